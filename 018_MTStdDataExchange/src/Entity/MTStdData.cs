using System;
using System.Runtime.InteropServices;

namespace MTStdDataExchange.Entity
{
    /// <summary>
    /// Base of every command entity; the agent creates entities by the name in a command's
    /// CommandText, so each needs a public parameterless constructor.
    /// </summary>
    [Serializable]
    public abstract class MTStdData
    {
    }

    /// <summary>
    /// The records of one command, as stored in its data file &lt;MTDataGuid&gt;.xml.
    /// </summary>
    [Serializable]
    public class MT_CMD_Data<T>
    {
        public T[] Items { get; set; } = new T[0];
    }

    /// <summary>
    /// One queued command of a scale, as listed in &lt;DeviceID&gt;.xml.
    /// </summary>
    [Serializable]
    public class MTStdCommand
    {
        public string CommandID { get; set; } = "";
        public string CommandText { get; set; } = "";
        public ControlTypeEnum Control { get; set; }
        public string MTDataGuid { get; set; } = "";
        public bool IsClearData { get; set; }
        public bool IsMergeData { get; set; }
        public int DecimalDigits { get; set; }
    }

    /// <summary>
    /// One scale of ScaleList.xml: its address, link and model.
    /// </summary>
    [Serializable]
    public class MTStdScaleInfo
    {
        public int ScaleID { get; set; }
        public string DeviceID { get; set; } = "";
        public string ScaleName { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public string NetworkIPAddress { get; set; } = "";
        public int NetworkPort { get; set; }
        public string ServerIPAddr { get; set; } = "";
        public int ServerPort { get; set; }
        public CommandTypeEnum ScaleCommType { get; set; }
        public ScaleTypeEnum ScaleType { get; set; }
        public string CODName { get; set; } = "";
    }
}
