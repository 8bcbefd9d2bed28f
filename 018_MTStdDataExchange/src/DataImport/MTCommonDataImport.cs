using System;
using System.IO;
using System.Xml.Serialization;
using MTStdDataExchange.Entity;

namespace MTStdDataExchange.DataImport
{
    /// <summary>
    /// Reads the scale list and the command lists. A missing or unreadable file throws.
    /// </summary>
    public static class MTCommonDataImport
    {
        public static MTStdScaleInfo[] ScaleInfoImport(string path)
        {
            return (MTStdScaleInfo[])MTStdDataImport.DataImport("ScaleList", path, typeof(MTStdScaleInfo[]));
        }

        public static MTStdCommand[] CommandImport(string path)
        {
            return (MTStdCommand[])MTStdDataImport.DataImport("CommandList", path, typeof(MTStdCommand[]));
        }
    }

    /// <summary>
    /// Reads a command's data file (an MT_CMD_Data of its entity) with the XmlSerializer.
    /// </summary>
    public static class MTStdDataImport
    {
        public static object DataImport(string commandText, string path, Type type)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }
}
