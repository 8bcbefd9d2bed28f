namespace PRIRONOR.Framework.LogManager
{
    /// <summary>
    /// The framework's log4net logger that the parsers call: the scale agent's GarsaVik.MTLogger,
    /// whose fallback logger name is this class's full name.
    /// </summary>
    internal class MTLogger : GarsaVik.MTLogger
    {
    }
}
