using System;
using System.IO;
using System.Xml.Serialization;
using MTStdDataExchange.Entity;

namespace MTStdDataExchange.DataExport
{
    /// <summary>
    /// Writes the scale list and the command lists; an error throws.
    /// </summary>
    public static class MTCommonDataExport
    {
        public static void ScaleInfoExport(string path, MTStdScaleInfo[] scaleList)
        {
            Write(path, scaleList);
        }

        public static void CommandDataExport(string path, MTStdCommand[] commandList)
        {
            Write(path, commandList);
        }

        internal static void Write(string path, object data)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(data.GetType()).Serialize(stream, data);
            }
        }
    }

    /// <summary>
    /// Writes a command's data (an MT_CMD_Data of its entity) with the XmlSerializer.
    /// </summary>
    public static class MTStdDataExport
    {
        /// <returns>0 when the file is written, -1 on an error</returns>
        public static int Export(string commandText, string path, object data)
        {
            try
            {
                MTCommonDataExport.Write(path, data);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
