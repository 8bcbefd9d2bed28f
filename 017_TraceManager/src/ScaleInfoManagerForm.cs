/*
 * A Windows Forms dialog lists the scales stored in the ScaleInfo table of an Access database next
 * to the executable, lets the user tick rows, and hands the ticked scales to a trace sender. The
 * Load handler builds the Jet connection string and fills the bound dataset; every later database
 * action reuses that string and opens and closes its own connection. Import reads a text file of
 * section, key and value entries through INIFileAccessor (numbered sections 1 to Count plus a
 * Scale section holding Count), inserts or updates rows by ScaleID, and then refills the grid.
 * Save As writes the table back out in that same layout. Send turns each ticked row into an
 * MTStdScaleInfo, maps the type and command strings through the two dictionaries built in the
 * constructor, then hides the form, runs the sender chosen by the trace type, and closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;

using MTStdDataExchange.Entity;

namespace TraceManager
{
    /// <summary>
    /// m_strDBConnectString stays null until the Load handler runs, so every button that touches
    /// the database depends on the form having been shown first.
    /// </summary>
    public class ScaleInfoManagerForm : Form
    {
        // 定义数据库连接串
        private string m_strDBConnectString;

        // 定义导入文件路径
        private string m_strImportFilePath;

        // 定义系统参数配置文件路径
        private string m_strConfigINIPath;

        // 定义电子秤信息
        private List<MTStdScaleInfo> m_ScaleInfoList;

        // 定义电子秤型号映射字典
        private Dictionary<string, ScaleTypeEnum> m_dictScaleType;

        // 定义命令类型映射字典
        private Dictionary<string, CommandTypeEnum> m_dictCommandType;

        // 定义追踪类型
        // 0 - 商品追溯
        // 1 - PLU追溯
        private int m_nTraceType; 

        /// <summary>
        /// nTraceType chooses the sender in buttonSend: 0 sends through TraceSender, and any other
        /// value goes to PLUTraceSender.
        /// </summary>
        public ScaleInfoManagerForm(int nTraceType)
        {
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterParent;

            // Both lookup tables are built here, before the form is shown, because buttonSend
            // reads them but never builds them itself.
            FillScaleTypeDict();

            FillCommandTypeDict();

            m_nTraceType = nTraceType;

            // Filled in buttonSend with one entry per ticked row that has a ScaleID.
            m_ScaleInfoList = new List<MTStdScaleInfo>();

        }

        private void ScaleInfoManagerForm_Load(object sender, EventArgs e)
        {
            // The database file is looked up next to the entry assembly, not in the working
            // directory: for an executable in folder D, the data source is D\TraceManager.mdb.
            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\TraceManager.mdb";
            // The path built above becomes the Data Source of a Jet 4.0 OLE DB string, and the
            // same string is passed to every OleDbConnection this form opens.
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;"
                                      + "User ID=Admin;"
                                      + "Jet OLEDB:Database Password=<DB_PASSWORD>;"
                                      + "Data Source=" + m_strDBConnectString;
            // Fill, Update and every refill after an import or a clear go through this connection,
            // so they all use the same file.
            this.scaleInfoTableAdapter.Connection = new OleDbConnection(m_strDBConnectString);
            // ClearBeforeFill is set on the adapter, so each Fill replaces the grid's rows instead
            // of adding to them.
            this.scaleInfoTableAdapter.Fill(this.scaleInfoDataSet.ScaleInfo);

            m_strConfigINIPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\config\\TraceManager.ini";

            // An empty path tells buttonImport that no earlier file should be preselected in the
            // open dialog.
            m_strImportFilePath = string.Empty;

        }

        /// <summary>
        /// Writes grid edits back through the table adapter. The designer sets this button's
        /// Visible to false.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // 保存电子秤信息
            try
            {
                // The grid's source is the BindingSource whose DataSource is scaleInfoDataSet, so
                // ds is the same dataset the adapter fills. Any other binding would make this cast
                // throw into the catch.
                DataSet ds = (DataSet)((BindingSource)this.dataGridViewScaleInfo.DataSource).DataSource;

                // When there are no pending changes nothing is written, but the success message
                // below still appears.
                if (ds.HasChanges())
                {
                    // Update sends the inserted, changed and deleted rows of the ScaleInfo table
                    // to the database as commands, using the adapter's connection.
                    this.scaleInfoTableAdapter.Update(this.scaleInfoDataSet.ScaleInfo);
                    // Marks every row unchanged, so a second click does not send the same edits
                    // again.
                    ds.AcceptChanges();
                }
            }
            catch
            {
                // Any exception from the cast, the check or the update lands here, and the return
                // skips the success message.
                MessageBox.Show("保存电子秤信息失败!");
                return;
            }

            MessageBox.Show("保存电子秤信息成功!");
        }

        /// <summary>
        /// Exports the ScaleInfo table, ordered by ScaleID, to a text file in the section and key
        /// layout that ImportScaleInfo reads back. This button is also hidden by the designer.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            // 另存为
            if (DialogResult.OK != saveFileDialog.ShowDialog())
            {
                return;
            }

            string strSaveFilePath = saveFileDialog.FileName;

            // A separate connection on the same string, closed in the finally below whichever path
            // is taken.
            OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString);

            try
            {
                dbConnection.Open();
                using (OleDbCommand dbCommand = new OleDbCommand())
                {
                    dbCommand.Connection = dbConnection;
                    // Ordering by ScaleID makes section 1 the lowest ID, so an export followed by
                    // an import keeps that order.
                    dbCommand.CommandText = "Select * from ScaleInfo order by ScaleID";
                    OleDbDataReader dataReader = dbCommand.ExecuteReader();
                    // When the table is empty no file is written, and control falls through to the
                    // success message.
                    if (dataReader.HasRows)
                    {
                        try
                        {
                            // The file is overwritten rather than appended to. It uses the system
                            // default code page, the same encoding ImportScaleInfo reads with.
                            using (StreamWriter sw = new StreamWriter(strSaveFilePath, false, Encoding.Default))
                            {
                                INIFileAccessor accessor = new INIFileAccessor();

                                // Counts rows as they are read. The count also serves as the
                                // section name, so records go to sections "1", "2" and so on in
                                // read order.
                                int nScaleCount = 0;
                                while (dataReader.Read())
                                {
                                    nScaleCount++;

                                    // Each record gets the same ten keys that the import reads.
                                    // For example, the third row read, with ScaleID 7, becomes
                                    // ScaleID=7 under section "3".
                                    accessor.Add(nScaleCount.ToString(),
                                        "ScaleID",
                                        DataAdaptor.GetAInt(dataReader, dataReader.GetOrdinal("ScaleID")).ToString());

                                    accessor.Add(nScaleCount.ToString(),
                                        "ScaleIP",
                                        DataAdaptor.GetAString(dataReader, dataReader.GetOrdinal("ScaleIP")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "ScaleType",
                                        DataAdaptor.GetAString(dataReader, dataReader.GetOrdinal("ScaleType")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "ScaleName",
                                        DataAdaptor.GetAString(dataReader, dataReader.GetOrdinal("ScaleName")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "Port",
                                        DataAdaptor.GetAInt(dataReader, dataReader.GetOrdinal("Port")).ToString());

                                    // GetBoolean gives True or False, which is exactly the text
                                    // that bool.Parse in ImportScaleInfo accepts.
                                    accessor.Add(nScaleCount.ToString(),
                                        "Enabled",
                                        dataReader.GetBoolean(dataReader.GetOrdinal("Enabled")).ToString());

                                    // MacAddress and ServerIP are read with GetString directly. A
                                    // DBNull in either throws, and the catch below reports it as a
                                    // possibly empty field.
                                    accessor.Add(nScaleCount.ToString(),
                                        "MacAddress",
                                        dataReader.GetString(dataReader.GetOrdinal("MacAddress")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "ScaleCommType",
                                        DataAdaptor.GetAString(dataReader, dataReader.GetOrdinal("ScaleCommType")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "ServerIP",
                                        dataReader.GetString(dataReader.GetOrdinal("ServerIP")));

                                    accessor.Add(nScaleCount.ToString(),
                                        "ServerPort",
                                        DataAdaptor.GetAInt(dataReader, dataReader.GetOrdinal("ServerPort")).ToString());
                           
                                }
                                // Count goes into its own Scale section after the loop, so it
                                // equals the number of numbered sections written; the import loops
                                // from 1 to this value.
                                accessor.Add("Scale", "Count", nScaleCount.ToString());
                                // The StreamWriter has already created the file, so an exception
                                // in the loop above leaves that file behind without these entries.
                                accessor.SaveToStream(sw);
                            }
                        }
                        catch
                        {
                            // Catches failures while reading rows or building the file. The return
                            // skips the success message, and the outer finally still closes the
                            // connection.
                            MessageBox.Show("保存电子秤信息失败,请检查是否有数据为空！");
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Catches failures in opening the connection or running the query.
                MessageBox.Show("保存电子秤信息失败!");
                return;
            }
            finally
            {
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                }
            }

            MessageBox.Show("保存电子秤信息成功！");
        }

        /// <summary>
        /// Lets the user pick a file, imports it, and refreshes the grid.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            // 导入
            if (!string.IsNullOrEmpty(m_strImportFilePath))
            {
                // Reopens the dialog at the file chosen last time; on the first click the dialog
                // keeps its own defaults.
                openFileDialog.InitialDirectory = Path.GetDirectoryName(m_strImportFilePath);
                openFileDialog.FileName = m_strImportFilePath;
            }
            if (DialogResult.OK != openFileDialog.ShowDialog())
            {
                return;
            }

            // The path is kept even if the import then fails, so the next click starts from the
            // same file.
            m_strImportFilePath = openFileDialog.FileName;
 
            // When Count is zero the user sees two messages: first the one from ImportScaleInfo,
            // then this failure message.
            if (ImportScaleInfo())
            {
                MessageBox.Show("电子秤信息文件导入成功!");
            }
            else
            {
                MessageBox.Show("电子秤信息导入失败!");
            }

            // The grid is refilled after success and after failure alike, because records stored
            // before a failure are already in the table.
            this.scaleInfoTableAdapter.Fill(this.scaleInfoDataSet.ScaleInfo);
        }

        /// <summary>
        /// Inserts or updates every scale in the import file, keyed by ScaleID. It returns false
        /// when the file cannot be read, its Count is missing, zero or not a number, or a record
        /// could not be stored.
        /// </summary>
        private bool ImportScaleInfo()
        {
            // One connection object serves the lookup and the write for every record, and it is
            // opened and closed around each step.
            OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString);
            // Becomes false as soon as any record's lookup or write fails and that record is
            // skipped.
            bool bAllStored = true;
            try
            {
                // Read with the same default encoding that Save As writes with.
                using (StreamReader sr = new StreamReader(m_strImportFilePath, Encoding.Default))
                {
                    INIFileAccessor accessor = new INIFileAccessor(sr);
                    int nScaleCount = int.Parse(accessor.GetValue("Scale", "Count", "0"));
                    if (nScaleCount == 0)
                    {
                        MessageBox.Show("不存在电子秤!");
                        // Returning inside the using disposes the reader; the connection has not
                        // been opened at this point.
                        return false;
                    }

                    // Sections are numbered from 1, so a Count of 3 reads sections "1", "2" and
                    // "3".
                    for (int i = 1; i <= nScaleCount; ++i)
                    {
                        // 获取电子秤编号
                        string strScaleID = accessor.GetValue(i.ToString(), "ScaleID", "0");
                        // Each record opens and closes the connection for itself, so a failure in
                        // the lookup or the write skips only that record. The import returns false
                        // afterwards.
                        bool isScaleExist = false;

                        // 判断当前电子编号是否存在
                        try
                        {
                            // Because the connection is opened per step, a failure here still
                            // leaves it closed for the next record.
                            dbConnection.Open();
                            using (OleDbCommand dbCommand = new OleDbCommand())
                            {
                                dbCommand.Connection = dbConnection;
                                // Finding any row with this ID makes the record an update rather
                                // than an insert.
                                dbCommand.CommandText = "Select * from ScaleInfo where ScaleID=:ScaleID";
                                dbCommand.Parameters.AddWithValue("ScaleID", strScaleID);
                                OleDbDataReader dataReader = dbCommand.ExecuteReader();
                                // Only HasRows is used; the rows themselves are never read.
                                isScaleExist = dataReader.HasRows;
                            }
                        }
                        catch
                        {
                            bAllStored = false;
                            // continue still runs the finally, so the connection is closed before
                            // the next record.
                            continue;
                        }
                        finally
                        {
                            if (dbConnection.State == ConnectionState.Open)
                            {
                                dbConnection.Close();
                            }
                        }

                        // Every column except ScaleID is rewritten from the file, each with the
                        // fallback passed to GetValue, so this overwrites the whole row rather
                        // than merging with the old values.
                        if (isScaleExist) //更新纪录
                        {
                            try
                            {
                                dbConnection.Open();
                                using (OleDbCommand dbCommand = new OleDbCommand())
                                {
                                    dbCommand.Connection = dbConnection;
                                    dbCommand.CommandText = "Update ScaleInfo Set ScaleIP=:ScaleIP,ScaleType=:ScaleType,ScaleName=:ScaleName,Port=:Port,Enabled=:Enabled,MacAddress=:MacAddress,ScaleCommType=:ScaleCommType,ServerIP=:ServerIP,ServerPort=:ServerPort where ScaleID=:ScaleID";
                                    dbCommand.Parameters.AddWithValue("ScaleIP", accessor.GetValue(i.ToString(), "ScaleIP",""));
                                    // The fallbacks are RL00_X600 for ScaleType, 3001 for Port,
                                    // Network for ScaleCommType and 5000 for ServerPort. The type
                                    // and command fallbacks match the ones buttonSend uses.
                                    dbCommand.Parameters.AddWithValue("ScaleType", accessor.GetValue(i.ToString(), "ScaleType","RL00_X600"));
                                    dbCommand.Parameters.AddWithValue("ScaleName", accessor.GetValue(i.ToString(), "ScaleName", ""));
                                    dbCommand.Parameters.AddWithValue("Port", accessor.GetValue(i.ToString(), "Port", "3001"));
                                    // Enabled is stored as "1" or "0". bool.Parse accepts only
                                    // "True" or "False" in any case and throws on anything else,
                                    // which the catch below turns into skipping this record and a
                                    // failed import.
                                    dbCommand.Parameters.AddWithValue("Enabled", bool.Parse(accessor.GetValue(i.ToString(), "Enabled", "True")) ? "1" : "0");
                                    dbCommand.Parameters.AddWithValue("MacAddress", accessor.GetValue(i.ToString(), "MacAddress", ""));
                                    dbCommand.Parameters.AddWithValue("ScaleCommType", accessor.GetValue(i.ToString(), "ScaleCommType", "Network"));
                                    dbCommand.Parameters.AddWithValue("ServerIP", accessor.GetValue(i.ToString(), "ServerIP", ""));
                                    dbCommand.Parameters.AddWithValue("ServerPort", accessor.GetValue(i.ToString(), "ServerPort", "5000"));
                                    // OLE DB matches parameters by position rather than by name,
                                    // so ScaleID is added last to fill the WHERE clause at the end
                                    // of the statement.
                                    dbCommand.Parameters.AddWithValue("ScaleID", strScaleID);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                            catch
                            {
                                bAllStored = false;
                                continue;
                            }
                            finally
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                dbConnection.Open();
                                using (OleDbCommand dbCommand = new OleDbCommand())
                                {
                                    dbCommand.Connection = dbConnection;
                                    dbCommand.CommandText = "Insert into ScaleInfo (ScaleID,ScaleIP,ScaleType,ScaleName,Port,Enabled,MacAddress,ScaleCommType,ServerIP,ServerPort) values (:ScaleID,:ScaleIP,:ScaleType,:ScaleName,:Port,:Enabled,:MacAddress,:ScaleCommType,:ServerIP,:ServerPort)";
                                    // Here ScaleID is added first because it is the first column
                                    // in the values list.
                                    dbCommand.Parameters.AddWithValue("ScaleID", strScaleID);
                                    dbCommand.Parameters.AddWithValue("ScaleIP", accessor.GetValue(i.ToString(), "ScaleIP", ""));
                                    dbCommand.Parameters.AddWithValue("ScaleType", accessor.GetValue(i.ToString(), "ScaleType", "RL00_X600"));  
                                    dbCommand.Parameters.AddWithValue("ScaleName", accessor.GetValue(i.ToString(), "ScaleName", ""));
                                    dbCommand.Parameters.AddWithValue("Port", accessor.GetValue(i.ToString(), "Port", "3001"));
                                    dbCommand.Parameters.AddWithValue("Enabled", bool.Parse(accessor.GetValue(i.ToString(), "Enabled", "True")) ? "1" : "0");
                                    dbCommand.Parameters.AddWithValue("MacAddress", accessor.GetValue(i.ToString(), "MacAddress", ""));
                                    dbCommand.Parameters.AddWithValue("ScaleCommType", accessor.GetValue(i.ToString(), "ScaleCommType", "Network"));
                                    dbCommand.Parameters.AddWithValue("ServerIP", accessor.GetValue(i.ToString(), "ServerIP", ""));
                                    dbCommand.Parameters.AddWithValue("ServerPort", accessor.GetValue(i.ToString(), "ServerPort", "5000"));
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                            catch
                            {
                                bAllStored = false;
                                continue;
                            }
                            finally
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                }
                            }
                        }
                    }
               }

            }
            catch
            {
                // Reached for errors outside the per-record catches, such as a file that cannot be
                // opened or a Count that is not an integer.
                return false;
            }

            // Returns false when at least one record was skipped, even if all the others were
            // stored.
            return bAllStored;
        }

        /// <summary>
        /// Attaching a handler, even an empty one, stops the DataGridView from showing its default
        /// error dialog, so a bad cell value, such as a ScaleType missing from the combo list, is
        /// passed over silently.
        /// </summary>
        private void dataGridViewScaleInfo_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Hidden by the designer; closing here sends nothing.
        /// </summary>
        private void buttonReturn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the send list from the ticked rows, then passes it to one of the two senders.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            // 下发所有选中的电子秤

            //1. 获得需要下发的电子秤列表
            for (int nRow = 0; nRow < this.dataGridViewScaleInfo.Rows.Count; ++nRow)
            {
                // The check cell is compared as text: a row counts as ticked only when
                // DataAdaptor.ToAString of its value equals "True".
                if ("True" != DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.SelectedColumn.Index, nRow].Value))
                {// 判断是否选中
                    continue;
                }

                // A ticked row with no ScaleID is passed over.
                if (!string.IsNullOrEmpty(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleIDDataGridViewTextBoxColumn.Index, nRow].Value)))
                {// 判断电子秤ID是否为空
                    MTStdScaleInfo scaleInfo = new MTStdScaleInfo();
                    // int.Parse and bool.Parse run here without any try, so a ScaleID, Port,
                    // ServerPort or Enabled value that does not parse throws out of the click
                    // handler before anything is sent.
                    scaleInfo.ScaleID = int.Parse(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleIDDataGridViewTextBoxColumn.Index, nRow].Value));
                    // DeviceID is the decimal text of ScaleID; for example, ScaleID 12 gives "12".
                    scaleInfo.DeviceID = scaleInfo.ScaleID.ToString();
                    scaleInfo.ScaleName = DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleNameDataGridViewTextBoxColumn.Index, nRow].Value);
                    scaleInfo.Enabled = bool.Parse(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.enabledDataGridViewCheckBoxColumn.Index, nRow].Value));
                    scaleInfo.NetworkIPAddress = DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleIPDataGridViewTextBoxColumn.Index, nRow].Value);
                    scaleInfo.NetworkPort = int.Parse(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.portDataGridViewTextBoxColumn.Index, nRow].Value));
                    scaleInfo.ServerIPAddr = DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.serverIPDataGridViewTextBoxColumn.Index, nRow].Value);

                    // 获取命令类型
                    if (m_dictCommandType.ContainsKey(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleCommTypeDataGridViewTextBoxColumn.Index, nRow].Value)))
                    {
                        scaleInfo.ScaleCommType = m_dictCommandType[DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleCommTypeDataGridViewTextBoxColumn.Index, nRow].Value)];
                    }
                    else
                    {
                        // Command text that is not one of the seven dictionary keys is sent as
                        // Network.
                        scaleInfo.ScaleCommType = CommandTypeEnum.Network;
                    }

                    // 获取秤类型
                    if (m_dictScaleType.ContainsKey(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleTypeDataGridViewTextBoxColumn.Index, nRow].Value)))
                    {
                        scaleInfo.ScaleType = m_dictScaleType[DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleTypeDataGridViewTextBoxColumn.Index, nRow].Value)];
                    }
                    else
                    {
                        // For example, the combo list offers "Others", which is not a dictionary
                        // key, so such a row is sent as RL00_X600.
                        scaleInfo.ScaleType = ScaleTypeEnum.RL00_X600;
                    }

                    scaleInfo.ServerPort = int.Parse(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.serverPortDataGridViewTextBoxColumn.Index, nRow].Value));

                    m_ScaleInfoList.Add(scaleInfo);
                }
            }

            // This check runs before the form is hidden, so an empty selection leaves the dialog
            // open for another try.
            if (m_ScaleInfoList.Count == 0)
            {
                MessageBox.Show("下发电子秤列表为空！");
                return;
            }

            // The form stays hidden while the sender runs and is closed after the sender returns.
            this.Hide();

            //2. 下发电子秤追溯
            if (0 == m_nTraceType)
            {// 下发商品信息
                // Both senders receive the same list built above.
                TraceSender traceSender = new TraceSender(m_ScaleInfoList);
                traceSender.SendTraceInfo();
            }
            else
            {// 下发PLU信息
                PLUTraceSender pluTraceSender = new PLUTraceSender(m_ScaleInfoList);
                pluTraceSender.SendTraceInfo();
            }

            this.Close();
        }

        /// <summary>
        /// Maps the ScaleType text stored in the table to the enum. Some texts share a value:
        /// "bPro(bc)" and "bPro(bc)_T2_A" both give bPro_bc, and "bCom" and "bCom_T2_A" both give
        /// bCom_T.
        /// </summary>
        private void FillScaleTypeDict()
        {
            // 32 is only the starting capacity; the dictionary grows to hold all 38 keys added
            // below.
            m_dictScaleType = new Dictionary<string, ScaleTypeEnum>(32);

            m_dictScaleType["I15"] = ScaleTypeEnum.I15;
            m_dictScaleType["RL00_X600"] = ScaleTypeEnum.RL00_X600;
            m_dictScaleType["RL00_X650"] = ScaleTypeEnum.RL00_X650;
            m_dictScaleType["RL00_X610"] = ScaleTypeEnum.RL00_X610;
            m_dictScaleType["RL00_X680"] = ScaleTypeEnum.RL00_X680;
            m_dictScaleType["RL00_X690"] = ScaleTypeEnum.RL00_X690;
            m_dictScaleType["RL00_F610"] = ScaleTypeEnum.RL00_F610;
            m_dictScaleType["RL00_X660"] = ScaleTypeEnum.RL00_X660;

            m_dictScaleType["_8442_X600"] = ScaleTypeEnum._8442_X600;
            m_dictScaleType["_8442_X650"] = ScaleTypeEnum._8442_X650;
            m_dictScaleType["_8442_X610"] = ScaleTypeEnum._8442_X610;
            m_dictScaleType["_8442_F610"] = ScaleTypeEnum._8442_F610;
            m_dictScaleType["_8442_X611"] = ScaleTypeEnum._8442_X611;

            m_dictScaleType["bK_ET"] = ScaleTypeEnum.bK_ET;
            m_dictScaleType["bK_EU"] = ScaleTypeEnum.bK_EU;
            m_dictScaleType["bK_EC"] = ScaleTypeEnum.bK_EC;
            m_dictScaleType["bK_EH"] = ScaleTypeEnum.bK_EH;

            m_dictScaleType["bPro(bc)"] = ScaleTypeEnum.bPro_bc;
            m_dictScaleType["bPro(bc)_T2_A"] = ScaleTypeEnum.bPro_bc;
            m_dictScaleType["bPro(bc)_U2_A"] = ScaleTypeEnum.bPro_bc_U2_A;
            m_dictScaleType["bPro(bc)_C2_A"] = ScaleTypeEnum.bPro_bc_C2_A;
            m_dictScaleType["bPro(bc)_U3_A"] = ScaleTypeEnum.bPro_bc_U3_A;
            m_dictScaleType["bPro(bc)_H2_A"] = ScaleTypeEnum.bPro_bc_H2_A;
            m_dictScaleType["bPro(bc)_U4_A"] = ScaleTypeEnum.bPro_bc_U4_A;
            m_dictScaleType["bPro(bc)_T2_B"] = ScaleTypeEnum.bPro_bc_T2_B;
            m_dictScaleType["bPro(bc)_U2_B"] = ScaleTypeEnum.bPro_bc_U2_B;
            m_dictScaleType["bPro(bc)_C2_B"] = ScaleTypeEnum.bPro_bc_C2_B;
            m_dictScaleType["bPro(bc)_U3_B"] = ScaleTypeEnum.bPro_bc_U3_B;
            m_dictScaleType["bPro(bc)_H2_B"] = ScaleTypeEnum.bPro_bc_H2_B;
            m_dictScaleType["bPro(bc)_U4_B"] = ScaleTypeEnum.bPro_bc_U4_B;

            m_dictScaleType["bCom"] = ScaleTypeEnum.bCom_T;
            m_dictScaleType["bCom_T2_A"] = ScaleTypeEnum.bCom_T;
            m_dictScaleType["bCom_T2_B"] = ScaleTypeEnum.bCom_T2_B;

            m_dictScaleType["bTwin"] = ScaleTypeEnum.bTwin;
            m_dictScaleType["bHigh"] = ScaleTypeEnum.bHigh;

            m_dictScaleType["Access_Point"] = ScaleTypeEnum.Access_Point;
            m_dictScaleType["POS_Terminal"] = ScaleTypeEnum.POS_Terminal;
            m_dictScaleType["Computer"] = ScaleTypeEnum.Computer;
        }

        /// <summary>
        /// The seven keys are the same seven items as in the command combo column, so any value
        /// picked there is found by buttonSend.
        /// </summary>
        private void FillCommandTypeDict()
        {
            m_dictCommandType = new Dictionary<string, CommandTypeEnum>(7);

            m_dictCommandType["Network"] = CommandTypeEnum.Network;
            m_dictCommandType["Internet"] = CommandTypeEnum.Internet;
            m_dictCommandType["RemovableDisk"] = CommandTypeEnum.RemovableDisk;
            m_dictCommandType["PDA"] = CommandTypeEnum.PDA;
            m_dictCommandType["RS232C"] = CommandTypeEnum.RS232C;
            m_dictCommandType["RS485"] = CommandTypeEnum.RS485;
            m_dictCommandType["USB"] = CommandTypeEnum.USB;
        }

        /// <summary>
        /// Ticks every row that has a ScaleID and leaves other rows as they are; buttonSelectNone
        /// does the same with false.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            //全选
            for (int nRow = 0; nRow < this.dataGridViewScaleInfo.Rows.Count; ++nRow)
            {
                if (!string.IsNullOrEmpty(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleIDDataGridViewTextBoxColumn.Index, nRow].Value)))
                {
                    this.dataGridViewScaleInfo[this.SelectedColumn.Index, nRow].Value = true;
                }  
            }
        }

        private void buttonSelectNone_Click(object sender, EventArgs e)
        {
            //全不选
            for (int nRow = 0; nRow < this.dataGridViewScaleInfo.Rows.Count; ++nRow)
            {
                if (!string.IsNullOrEmpty(DataAdaptor.ToAString(this.dataGridViewScaleInfo[this.scaleIDDataGridViewTextBoxColumn.Index, nRow].Value)))
                {
                    this.dataGridViewScaleInfo[this.SelectedColumn.Index, nRow].Value = false;
                }  
            }
        }

        /// <summary>
        /// Deletes every ScaleInfo row without asking for confirmation, then refills the grid.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString);

            try
            {
                dbConnection.Open();
                using (OleDbCommand dbCommand = new OleDbCommand())
                {
                    dbCommand.Connection = dbConnection;
                    // This is Jet's DELETE syntax, and with no WHERE clause it removes all rows.
                    dbCommand.CommandText = "Delete * from ScaleInfo";
                    dbCommand.ExecuteNonQuery();
                }
            }
            catch
            {
                MessageBox.Show("清空电子秤列表失败！");
            }
            finally
            {
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                }
            }

            // Refilled even after a failure, so the grid matches the table again.
            this.scaleInfoTableAdapter.Fill(this.scaleInfoDataSet.ScaleInfo);
        }

        /// <summary>
        /// Holds components such as the BindingSource, which are disposed together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// DataPropertyName ties each grid column to a ScaleInfo field. Enabled, MacAddress,
        /// ScaleCommType, ServerIP and ServerPort are bound but hidden, and buttonSend still reads
        /// Enabled, ScaleCommType, ServerIP and ServerPort from those hidden cells. The ScaleID,
        /// ScaleIP, ScaleType, ScaleName and Port columns are read-only, and adding or deleting
        /// rows in the grid is turned off, so rows come only from Fill.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridViewScaleInfo = new System.Windows.Forms.DataGridView();
            this.SelectedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.scaleIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scaleIPDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scaleTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.scaleNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.portDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.enabledDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.macAddressDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scaleCommTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.serverIPDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serverPortDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scaleInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.scaleInfoDataSet = new TraceManager.ScaleInfoDataSet();
            this.scaleInfoTableAdapter = new TraceManager.ScaleInfoDataSetTableAdapters.ScaleInfoTableAdapter();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonReturn = new System.Windows.Forms.Button();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewScaleInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleInfoBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleInfoDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewScaleInfo
            // 
            this.dataGridViewScaleInfo.AllowUserToAddRows = false;
            this.dataGridViewScaleInfo.AllowUserToDeleteRows = false;
            this.dataGridViewScaleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewScaleInfo.AutoGenerateColumns = false;
            this.dataGridViewScaleInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewScaleInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectedColumn,
            this.scaleIDDataGridViewTextBoxColumn,
            this.scaleIPDataGridViewTextBoxColumn,
            this.scaleTypeDataGridViewTextBoxColumn,
            this.scaleNameDataGridViewTextBoxColumn,
            this.portDataGridViewTextBoxColumn,
            this.enabledDataGridViewCheckBoxColumn,
            this.macAddressDataGridViewTextBoxColumn,
            this.scaleCommTypeDataGridViewTextBoxColumn,
            this.serverIPDataGridViewTextBoxColumn,
            this.serverPortDataGridViewTextBoxColumn});
            this.dataGridViewScaleInfo.DataSource = this.scaleInfoBindingSource;
            this.dataGridViewScaleInfo.Location = new System.Drawing.Point(12, 49);
            this.dataGridViewScaleInfo.Name = "dataGridViewScaleInfo";
            this.dataGridViewScaleInfo.Size = new System.Drawing.Size(584, 365);
            this.dataGridViewScaleInfo.TabIndex = 0;
            this.dataGridViewScaleInfo.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewScaleInfo_DataError);
            // 
            // SelectedColumn
            // 
            this.SelectedColumn.HeaderText = "选中";
            this.SelectedColumn.Name = "SelectedColumn";
            this.SelectedColumn.Width = 40;
            // 
            // scaleIDDataGridViewTextBoxColumn
            // 
            this.scaleIDDataGridViewTextBoxColumn.DataPropertyName = "ScaleID";
            this.scaleIDDataGridViewTextBoxColumn.HeaderText = "秤号";
            this.scaleIDDataGridViewTextBoxColumn.Name = "scaleIDDataGridViewTextBoxColumn";
            this.scaleIDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // scaleIPDataGridViewTextBoxColumn
            // 
            this.scaleIPDataGridViewTextBoxColumn.DataPropertyName = "ScaleIP";
            this.scaleIPDataGridViewTextBoxColumn.HeaderText = "IP地址";
            this.scaleIPDataGridViewTextBoxColumn.Name = "scaleIPDataGridViewTextBoxColumn";
            this.scaleIPDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // scaleTypeDataGridViewTextBoxColumn
            // 
            this.scaleTypeDataGridViewTextBoxColumn.DataPropertyName = "ScaleType";
            this.scaleTypeDataGridViewTextBoxColumn.DropDownWidth = 15;
            this.scaleTypeDataGridViewTextBoxColumn.HeaderText = "类型系列";
            this.scaleTypeDataGridViewTextBoxColumn.Items.AddRange(new object[] {
            "RL00_X600",
            "RL00_X650",
            "RL00_X610",
            "RL00_X680",
            "RL00_X690",
            "RL00_F610",
            "RL00_X660",
            "I15",
            "_8442_X600",
            "_8442_X650",
            "_8442_X610",
            "_8442_F610",
            "_8442_X611",
            "bK_ET",
            "bK_EU",
            "bK_EC",
            "bK_EH",
            "bPro(bc)_T2_A",
            "bPro(bc)_U2_A",
            "bPro(bc)_C2_A",
            "bPro(bc)_U3_A",
            "bPro(bc)_H2_A",
            "bPro(bc)_U4_A",
            "bPro(bc)_T2_B",
            "bPro(bc)_U2_B",
            "bPro(bc)_C2_B",
            "bPro(bc)_U3_B",
            "bPro(bc)_H2_B",
            "bPro(bc)_U4_B",
            "bCom_T2_A",
            "bCom_T2_B",
            "bTwin",
            "bHigh",
            "Access_Point",
            "POS_Terminal",
            "Computer",
            "Others"});
            this.scaleTypeDataGridViewTextBoxColumn.MaxDropDownItems = 80;
            this.scaleTypeDataGridViewTextBoxColumn.Name = "scaleTypeDataGridViewTextBoxColumn";
            this.scaleTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.scaleTypeDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scaleTypeDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // scaleNameDataGridViewTextBoxColumn
            // 
            this.scaleNameDataGridViewTextBoxColumn.DataPropertyName = "ScaleName";
            this.scaleNameDataGridViewTextBoxColumn.HeaderText = "秤名称";
            this.scaleNameDataGridViewTextBoxColumn.Name = "scaleNameDataGridViewTextBoxColumn";
            this.scaleNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // portDataGridViewTextBoxColumn
            // 
            this.portDataGridViewTextBoxColumn.DataPropertyName = "Port";
            this.portDataGridViewTextBoxColumn.HeaderText = "通讯端口";
            this.portDataGridViewTextBoxColumn.Name = "portDataGridViewTextBoxColumn";
            this.portDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // enabledDataGridViewCheckBoxColumn
            // 
            this.enabledDataGridViewCheckBoxColumn.DataPropertyName = "Enabled";
            this.enabledDataGridViewCheckBoxColumn.HeaderText = "启用";
            this.enabledDataGridViewCheckBoxColumn.Name = "enabledDataGridViewCheckBoxColumn";
            this.enabledDataGridViewCheckBoxColumn.Visible = false;
            // 
            // macAddressDataGridViewTextBoxColumn
            // 
            this.macAddressDataGridViewTextBoxColumn.DataPropertyName = "MacAddress";
            this.macAddressDataGridViewTextBoxColumn.HeaderText = "Mac地址";
            this.macAddressDataGridViewTextBoxColumn.Name = "macAddressDataGridViewTextBoxColumn";
            this.macAddressDataGridViewTextBoxColumn.Visible = false;
            // 
            // scaleCommTypeDataGridViewTextBoxColumn
            // 
            this.scaleCommTypeDataGridViewTextBoxColumn.DataPropertyName = "ScaleCommType";
            this.scaleCommTypeDataGridViewTextBoxColumn.HeaderText = "命令类型";
            this.scaleCommTypeDataGridViewTextBoxColumn.Items.AddRange(new object[] {
            "Network",
            "Internet",
            "RemovableDisk",
            "PDA",
            "RS232C",
            "RS485",
            "USB"});
            this.scaleCommTypeDataGridViewTextBoxColumn.Name = "scaleCommTypeDataGridViewTextBoxColumn";
            this.scaleCommTypeDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scaleCommTypeDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.scaleCommTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // serverIPDataGridViewTextBoxColumn
            // 
            this.serverIPDataGridViewTextBoxColumn.DataPropertyName = "ServerIP";
            this.serverIPDataGridViewTextBoxColumn.HeaderText = "服务器IP";
            this.serverIPDataGridViewTextBoxColumn.Name = "serverIPDataGridViewTextBoxColumn";
            this.serverIPDataGridViewTextBoxColumn.Visible = false;
            // 
            // serverPortDataGridViewTextBoxColumn
            // 
            this.serverPortDataGridViewTextBoxColumn.DataPropertyName = "ServerPort";
            this.serverPortDataGridViewTextBoxColumn.HeaderText = "服务器端口";
            this.serverPortDataGridViewTextBoxColumn.Name = "serverPortDataGridViewTextBoxColumn";
            this.serverPortDataGridViewTextBoxColumn.Visible = false;
            // 
            // scaleInfoBindingSource
            // 
            this.scaleInfoBindingSource.DataMember = "ScaleInfo";
            this.scaleInfoBindingSource.DataSource = this.scaleInfoDataSet;
            // 
            // scaleInfoDataSet
            // 
            this.scaleInfoDataSet.DataSetName = "ScaleInfoDataSet";
            this.scaleInfoDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // scaleInfoTableAdapter
            // 
            this.scaleInfoTableAdapter.ClearBeforeFill = true;
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(37, 13);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(75, 23);
            this.buttonImport.TabIndex = 1;
            this.buttonImport.Text = "导入";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(535, 12);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Visible = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Location = new System.Drawing.Point(488, 12);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(75, 23);
            this.buttonSaveAs.TabIndex = 3;
            this.buttonSaveAs.Text = "另存为";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Visible = false;
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "文本文件(*.txt)|*.txt";
            this.saveFileDialog.Title = "另存为";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "文本文件(*.txt)|*.txt";
            this.openFileDialog.Title = "请选择导入电子秤数据的文件！";
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(129, 13);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 4;
            this.buttonSend.Text = "确定";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonReturn
            // 
            this.buttonReturn.Location = new System.Drawing.Point(521, 13);
            this.buttonReturn.Name = "buttonReturn";
            this.buttonReturn.Size = new System.Drawing.Size(75, 23);
            this.buttonReturn.TabIndex = 5;
            this.buttonReturn.Text = "返回";
            this.buttonReturn.UseVisualStyleBackColor = true;
            this.buttonReturn.Visible = false;
            this.buttonReturn.Click += new System.EventHandler(this.buttonReturn_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(221, 13);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAll.TabIndex = 6;
            this.buttonSelectAll.Text = "全选";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Location = new System.Drawing.Point(311, 12);
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectNone.TabIndex = 7;
            this.buttonSelectNone.Text = "全清";
            this.buttonSelectNone.UseVisualStyleBackColor = true;
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(407, 12);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 23);
            this.buttonClear.TabIndex = 8;
            this.buttonClear.Text = "清空";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // ScaleInfoManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 430);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonSelectNone);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.buttonReturn);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.dataGridViewScaleInfo);
            this.Name = "ScaleInfoManagerForm";
            this.Text = "ScaleInfoManagerForm";
            this.Load += new System.EventHandler(this.ScaleInfoManagerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewScaleInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleInfoBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleInfoDataSet)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewScaleInfo;
        private ScaleInfoDataSet scaleInfoDataSet;
        private System.Windows.Forms.BindingSource scaleInfoBindingSource;
        private TraceManager.ScaleInfoDataSetTableAdapters.ScaleInfoTableAdapter scaleInfoTableAdapter;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Button buttonReturn;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.Button buttonClear;
        /// <summary>
        /// Has no DataPropertyName, so ticks are never stored in the table; buttonSend reads them
        /// from the grid cells.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn scaleIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn scaleIPDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn scaleTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn scaleNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn portDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn enabledDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn macAddressDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn scaleCommTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverIPDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverPortDataGridViewTextBoxColumn;
    }
}
