/*
 * Sends every product trace code to the scales by writing input files for the scale agent and then
 * running it. SendTraceInfo reads TraceNo and TraceInfo from the TraceInfo table. For each scale
 * it writes a data file with the whole code list and a command file with a close command followed
 * by a data command. After the loop it writes the scale list file and passes it to
 * ScaleAgentRunner, which logs each scale's outcome. The result reports only whether the database
 * read worked, not whether the scales took the codes.
 */
using MTStdDataExchange.DataExport;
using MTStdDataExchange.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;


namespace TraceManager
{
    /// <summary>
    /// Product trace counterpart of PLUTraceSender: reads every trace code of TraceInfo and writes,
    /// per scale, a close command and a data command (MT_CMD_A040) sharing the same code list, then
    /// starts the agent.
    /// </summary>
    class TraceSender
    {
        #region Field
        /// <summary>
        /// The same file name is used in the input folder, where it is written, and in the output
        /// folder handed to the agent.
        /// </summary>
        private const string m_strScaleList = "ScaleList.xml";

        /// <summary>
        /// Used as the CommandText of both commands and as the command name given to the data
        /// export.
        /// </summary>
        private const string m_strTraceCMD = "MT_CMD_A040";
        private List<MTStdScaleInfo> m_ScaleInfoList;
        private string m_strDBConnectString;
        private string m_strInputPath;
        private string m_strOutputPath;
        #endregion

        public TraceSender(List<MTStdScaleInfo> ScaleInfoList)
        {
            // Both folders are under the program folder; only the input folder is created by this
            // class.
            m_strInputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Data\Welnevo\Input\";
            m_strOutputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Data\Welnevo\Output\";

            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\TraceManager.mdb";
            // The same database file as the main window, in the entry assembly's folder.
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;" +
                "Data Source=" + m_strDBConnectString;

            // Kept by reference and used for the command files, the scale list file and the
            // runner's per-scale log.
            m_ScaleInfoList = ScaleInfoList;
        }

        public bool SendTraceInfo()
        {
            List<MT_CMD_A040> TraceInfoList = new List<MT_CMD_A040>();

            OleDbConnection conn = new OleDbConnection(m_strDBConnectString);
            try
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandText = "Select TraceNo,TraceInfo from TraceInfo";
                    // Rows with an empty or null TraceNo are skipped; a null TraceInfo becomes
                    // empty text.
                    OleDbDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        string strTraceNo = DataAdaptor.GetAString(reader, reader.GetOrdinal("TraceNo"));
                        if (!string.IsNullOrEmpty(strTraceNo))
                        {
                            MT_CMD_A040 TraceInfo = new MT_CMD_A040();
                            TraceInfo.TraceNo = strTraceNo;
                            TraceInfo.TraceText = DataAdaptor.GetAString(reader, reader.GetOrdinal("TraceInfo"));
                            TraceInfoList.Add(TraceInfo);
                        }
                    }
                }
            }
            catch
            {
                // Any failure to open or read means nothing is sent and the caller gets false;
                // codes read before the failure are discarded.
                return false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }

            //无追溯码数据，直接返回
            if (TraceInfoList.Count == 0)
                return true;

            // Creates the input folder if it is missing; it is not reached when no codes were
            // found.
            Directory.CreateDirectory(m_strInputPath);
            foreach (MTStdScaleInfo ScaleInfo in m_ScaleInfoList)
            {
                // Each scale gets two commands in this order: a ScaleClose command and then a Data
                // command, both with the same command text, two decimal digits and a fresh GUID
                // each.
                MTStdCommand[] Commands = new MTStdCommand[2];
                MTStdCommand CloseCommand = new MTStdCommand();
                CloseCommand.CommandText = m_strTraceCMD;
                CloseCommand.Control = ControlTypeEnum.ScaleClose;
                CloseCommand.MTDataGuid = Guid.NewGuid().ToString();
                CloseCommand.DecimalDigits = 2;
                Commands[0] = CloseCommand;

                MTStdCommand SendCommand = new MTStdCommand();
                SendCommand.CommandText = m_strTraceCMD;
                SendCommand.Control = ControlTypeEnum.Data;
                // This GUID also names the data file exported below, which links the command to
                // its data.
                SendCommand.MTDataGuid = Guid.NewGuid().ToString();
                SendCommand.DecimalDigits = 2;
                Commands[1] = SendCommand;

                MT_CMD_Data<MT_CMD_A040> data = new MT_CMD_Data<MT_CMD_A040>();
                // Every scale gets the same array of codes, written to a separate file of its own.
                data.Items = TraceInfoList.ToArray();

                // The logging sits inside the scale loop, so with three scales and five codes the
                // header and the five code lines are each written three times.
                MTUtils.WriteLog((int)LogType.Trace, string.Format("开始发送{0}条追溯码!", TraceInfoList.Count));
                for (int i = 0; i < TraceInfoList.Count; i++)
                {
                    MTUtils.WriteLog((int)LogType.Trace, string.Format("第{0}条追溯码,追溯码号：{1}，追溯码:{2}!", i + 1, TraceInfoList[i].TraceNo, TraceInfoList[i].TraceText));
                }
                // The data file name is the data command's GUID plus .xml, in the input folder.
                MTStdDataExport.Export(SendCommand.CommandText, m_strInputPath + SendCommand.MTDataGuid + ".xml", data);

                // One command file per scale, named by its DeviceID.
                MTCommonDataExport.CommandDataExport(m_strInputPath + ScaleInfo.DeviceID + ".xml", Commands);
            }
            // Written once after all command files and listing every scale; its path is what the
            // runner hands to the agent.
            MTCommonDataExport.ScaleInfoExport(m_strInputPath + m_strScaleList, m_ScaleInfoList.ToArray());

            ScaleAgentRunner runner = new ScaleAgentRunner(m_strInputPath + m_strScaleList, m_strOutputPath + m_strScaleList, m_ScaleInfoList, (int)LogType.Trace);
            runner.Run();

            // True even when scales failed; those outcomes reach only the Trace log.
            return true;
        }
    }
}
