namespace TraceManager
{
    /// <summary>
    /// The log a message goes to (MTUtils.WriteLog): Log\Trace or Log\PLUTrace.
    /// </summary>
    public enum LogType
    {
        Trace,
        PLUTrace
    }

    /// <summary>
    /// One PLU trace code as sent to the scales: PLUNo and TraceNo packed into one number.
    /// </summary>
    class PLUTraceInfoTable
    {
        public int PLUTraceNo { get; set; }

        public string TraceInfo { get; set; }
    }
}
