/*
 * Reads PLU trace records from the local Access database and pushes them to every configured scale
 * through exchange files and an external scale agent. SendTraceInfo first loads all rows into
 * memory, packing the PLU number and trace number into one integer per row, and closes the
 * connection before any file work. Then, for each scale, it writes a data file holding every trace
 * entry and a command file pairing a close command with a data command. After that it writes the
 * scale list and runs ScaleAgentRunner on the input and output list paths. A database or parse
 * failure returns false before any file is written.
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
    class PLUTraceSender
    {
        #region Field
        /// <summary>
        /// File name shared by the input and output scale lists handed to ScaleAgentRunner.
        /// </summary>
        private const string m_strScaleList = "ScaleList.xml";

        /// <summary>
        /// Command code used for both the close and the data command and as the export name of the
        /// trace payload.
        /// </summary>
        private const string m_strBatchCodeCMD = "MT_CMD_A039";
        private List<MTStdScaleInfo> m_ScaleInfoList;
        private string m_strDBConnectString;
        private string m_strInputPath;
        private string m_strOutputPath;
        #endregion

        public PLUTraceSender(List<MTStdScaleInfo> ScaleInfoList)
        {
            // Paths sit under the entry assembly's folder; the trailing backslash matters because
            // file names are appended by plain concatenation.
            m_strInputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Data\Welnevo\Input\";
            m_strOutputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Data\Welnevo\Output\";

            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\TraceManager.mdb";
            // Jet 4.0 OLE DB connection to TraceManager.mdb beside the executable; the variable
            // first holds the file path and is then wrapped into the full connection string.
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;" +
                "Data Source=" + m_strDBConnectString;

            m_ScaleInfoList = ScaleInfoList;
        }
        public bool SendTraceInfo()
        {
            List<PLUTraceInfoTable> TraceInfoTableList = new List<PLUTraceInfoTable>();

            OleDbConnection conn = new OleDbConnection(m_strDBConnectString);
            try
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandText = "Select TraceNo,TraceInfo,PLUNo from PLUTraceInfo";
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            string strTraceNo = DataAdaptor.GetAString(reader, reader.GetOrdinal("TraceNo"));
                            // Rows with an empty trace number are skipped.
                            if (!string.IsNullOrEmpty(strTraceNo))
                            {
                                // Puts PLUNo above the low 10 bits and TraceNo in them: PLUNo 5
                                // and TraceNo 3 give 5 << 10 | 3 = 5123. A TraceNo above 1023
                                // shares bits with PLUNo, and a non-numeric value throws, which
                                // lands in the catch and returns false.
                                int nTraceNo = (int.Parse(DataAdaptor.GetAString(reader, reader.GetOrdinal("PLUNo"))) << 10) | int.Parse(strTraceNo);
                                PLUTraceInfoTable TraceInfo = new PLUTraceInfoTable();
                                TraceInfo.PLUTraceNo = nTraceNo;
                                TraceInfo.TraceInfo = DataAdaptor.GetAString(reader, reader.GetOrdinal("TraceInfo"));
                                TraceInfoTableList.Add(TraceInfo);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any database or parse error reports failure; nothing has been written to disk at
                // this point.
                return false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }

            //无追溯码数据，直接返回
            if (TraceInfoTableList.Count == 0)
                return true;

            // CreateDirectory does nothing when the folder already exists, so this only ensures
            // the exports below have a target.
            Directory.CreateDirectory(m_strInputPath);
            foreach (MTStdScaleInfo ScaleInfo in m_ScaleInfoList)
            {
                // The close command comes first and the data command second, each with a fresh
                // GUID; the data command's GUID also names the payload file written below.
                MTStdCommand[] Commands = new MTStdCommand[2];
                MTStdCommand CloseCommand = new MTStdCommand();
                CloseCommand.CommandText = m_strBatchCodeCMD;
                CloseCommand.Control = ControlTypeEnum.ScaleClose;
                CloseCommand.MTDataGuid = Guid.NewGuid().ToString();
                CloseCommand.DecimalDigits = 2;
                Commands[0] = CloseCommand;

                MTStdCommand SendCommand = new MTStdCommand();
                SendCommand.CommandText = m_strBatchCodeCMD;
                SendCommand.Control = ControlTypeEnum.Data;
                SendCommand.MTDataGuid = Guid.NewGuid().ToString();
                SendCommand.DecimalDigits = 2;
                Commands[1] = SendCommand;

                MT_CMD_Data<MT_CMD_A039> data = new MT_CMD_Data<MT_CMD_A039>();
                data.Items = new MT_CMD_A039[TraceInfoTableList.Count];

                MTUtils.WriteLog((int)LogType.PLUTrace, string.Format("开始发送{0}条追溯码!", TraceInfoTableList.Count));

                //填写追溯码信息
                for (int i = 0; i < TraceInfoTableList.Count; i++)
                {
                    MT_CMD_A039 TraceInfo = new MT_CMD_A039();
                    TraceInfo.TraceNo = TraceInfoTableList[i].PLUTraceNo;
                    TraceInfo.TraceText = TraceInfoTableList[i].TraceInfo;
                    data.Items[i] = TraceInfo;
                    MTUtils.WriteLog((int)LogType.PLUTrace, string.Format("第{0}条追溯码,追溯码号：{1}，追溯码:{2}!", i + 1, TraceInfo.TraceNo, TraceInfo.TraceText));
                }
                // The payload file is named after the data command's GUID, which ties it to the
                // command file written next.
                MTStdDataExport.Export(SendCommand.CommandText, m_strInputPath + SendCommand.MTDataGuid + ".xml", data);

                // Each scale gets a command file named by its device ID, and every scale receives
                // the same full set of trace entries.
                MTCommonDataExport.CommandDataExport(m_strInputPath + ScaleInfo.DeviceID + ".xml", Commands);
            }
            // The scale list is written once after the loop, then the agent is run with the input
            // and output list paths and the PLU trace log type.
            MTCommonDataExport.ScaleInfoExport(m_strInputPath + m_strScaleList, m_ScaleInfoList.ToArray());

            ScaleAgentRunner runner = new ScaleAgentRunner(m_strInputPath + m_strScaleList, m_strOutputPath + m_strScaleList, m_ScaleInfoList, (int)LogType.PLUTrace);
            runner.Run();

            return true;
        }
    }
}
