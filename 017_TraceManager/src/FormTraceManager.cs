/*
 * The window keeps one DataTable of holding rows for the chosen trace type, and m_nTraceType
 * picks, through TempTableName, the table every read and write uses. LoadTraceTemp refills that
 * DataTable and sets up the grid, and KeepTraceTemp writes the grid's edits back. The buttons, the
 * type switch and closing all call KeepTraceTemp first so edits are not lost. Those that change
 * the holding table (switching, import, save) call LoadTraceTemp afterwards. Importing and moving
 * rows to the trace table are done by ImportTraceToDB; sending is left to ScaleInfoManagerForm,
 * which receives the trace type.
 */
using PRIRONOR.RTPO.Contract;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TraceManager
{
    /// <summary>
    /// Main window: imports a product or PLU trace file into its holding table, shows the holding
    /// rows in a grid set up by the loaded adapter, saves them into the trace table and opens the
    /// scale dialog to send them.
    /// </summary>
    public class FormTraceManager : Form
    {
        // 定义数据库连接串
        private string m_strDBConnectString;

        // 定义追踪类型
        // 0 - 商品追溯
        // 1 - PLU追溯
        private int m_nTraceType;

        // 表格中的临时追溯码
        private DataTable m_tableTrace;

        public FormTraceManager()
        {
            InitializeComponent();

            // The database file sits in the entry assembly's folder; the next statement wraps that
            // path into an OLE DB connection string.
            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\TraceManager.mdb";
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;"
                                      + "User ID=Admin;"
                                      + "Jet OLEDB:Database Password=<DB_PASSWORD>;"
                                      + "Data Source=" + m_strDBConnectString;
        }

        private string TempTableName
        {
            // Type 0 maps to the product holding table and any other value to the PLU one, so
            // m_nTraceType must change only after KeepTraceTemp has written pending edits to the
            // table they came from.
            get { return 0 == m_nTraceType ? "TraceInfo_Temp" : "PLUTraceInfo_Temp"; }
        }

        private void FormTraceManager_Load(object sender, EventArgs e)
        {
            LoadTraceTemp();
        }

        private void radioButtonTrace_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so one switch raises it twice, once for the
            // button being unchecked; acting only on the checked one saves and reloads just once.
            if (!((RadioButton)sender).Checked)
                return;

            // Has to run before m_nTraceType changes, because KeepTraceTemp writes to
            // TempTableName, which follows the type.
            KeepTraceTemp();
            m_nTraceType = this.radioButtonTrace.Checked ? 0 : 1;
            LoadTraceTemp();
        }

        /// <summary>
        /// Fills the grid from the holding table and sets it up from the loaded adapter's
        /// ControlInfo; without an adapter every column shows and nothing can be changed.
        /// </summary>
        private void LoadTraceTemp()
        {
            // A fresh table each time, so if the read fails the grid is bound to an empty table
            // and never to the previous type's rows.
            m_tableTrace = new DataTable();
            try
            {
                using (OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString))
                {
                    // Fill opens and closes the connection itself; this column list fixes the
                    // DataTable's column order, which KeepTraceTemp relies on when it binds the
                    // first seven columns as text.
                    new OleDbDataAdapter("Select TraceNo,TraceInfo,PLUNo,PurchaseDate,PLUName,CustomerNo,CustomerName,Quantity,Weight from " + TempTableName, dbConnection).Fill(m_tableTrace);
                }
            }
            catch
            {
                MessageBox.Show("读取追溯码失败！");
            }
            this.dataGridViewTrace.DataSource = m_tableTrace;

            ControlInfo controlInfo = null;
            string strPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (0 == m_nTraceType)
            {
                // Only the first adapter found in the program folder is used; if none is found,
                // controlInfo stays null.
                AbstractTraceAdapter[] adapters = MTUtils.LoadComponents<AbstractTraceAdapter>(strPath);
                if (adapters.Length > 0)
                    controlInfo = adapters[0].GetControlInfo();
            }
            else
            {
                AbstractPLUTraceAdapter[] adapters = MTUtils.LoadComponents<AbstractPLUTraceAdapter>(strPath);
                if (adapters.Length > 0)
                    controlInfo = adapters[0].GetControlInfo();
            }

            this.dataGridViewTrace.ReadOnly = controlInfo == null;
            this.dataGridViewTrace.AllowUserToAddRows = controlInfo != null && controlInfo.AllowUserToAddRows;
            this.dataGridViewTrace.AllowUserToDeleteRows = controlInfo != null && controlInfo.AllowUserToDeleteRows;
            if (controlInfo != null)
            {
                foreach (ColumnInfo columnInfo in controlInfo.Column)
                {
                    // Columns are looked up by name, and a ColumnInfo naming a column the grid
                    // lacks is skipped.
                    DataGridViewColumn column = this.dataGridViewTrace.Columns[columnInfo.Name];
                    if (column != null)
                    {
                        column.ReadOnly = columnInfo.ReadOnly;
                        column.Visible = columnInfo.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the grid's rows back into the holding table when the user has changed, added or
        /// deleted any.
        /// </summary>
        private bool KeepTraceTemp()
        {
            // Committing the grid's open cell edit and then the binding's current row puts values
            // still being typed into m_tableTrace before its changes are checked.
            this.dataGridViewTrace.EndEdit();
            this.BindingContext[m_tableTrace].EndCurrentEdit();
            // 表格中新增而未填写的行（全空）不保存
            foreach (DataRow row in m_tableTrace.Select("", "", DataViewRowState.Added))
            {
                // Select returns a separate array, so rows can be removed from the table inside
                // this loop; a row counts as blank only when every one of its columns is DBNull.
                if (Array.TrueForAll(row.ItemArray, delegate(object value) { return value == DBNull.Value; }))
                    m_tableTrace.Rows.Remove(row);
            }
            // No remaining changes means nothing to write, which counts as success; because blank
            // rows were removed above, a lone untouched new row does not trigger a rewrite.
            if (m_tableTrace.GetChanges() == null)
                return true;

            OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString);
            try
            {
                dbConnection.Open();
                // The holding table is rewritten whole: all its rows are deleted, then every
                // current row is inserted again, so rows deleted in the grid are simply not
                // reinserted.
                using (OleDbCommand dbCommand = new OleDbCommand("Delete from " + TempTableName, dbConnection))
                {
                    dbCommand.ExecuteNonQuery();
                }
                // Select with no filter returns current rows only, leaving out rows marked
                // Deleted.
                foreach (DataRow row in m_tableTrace.Select())
                {
                    using (OleDbCommand dbCommand = new OleDbCommand())
                    {
                        dbCommand.Connection = dbConnection;
                        dbCommand.CommandText = "Insert into " + TempTableName + " (TraceNo,TraceInfo,PLUNo,PurchaseDate,PLUName,CustomerNo,CustomerName,Quantity,Weight) values (:TraceNo,:TraceInfo,:PLUNo,:PurchaseDate,:PLUName,:CustomerNo,:CustomerName,:Quantity,:Weight)";
                        // OLE DB binds parameters by position, so they must be added in the
                        // insert's column order. The first seven DataTable columns (TraceNo to
                        // CustomerName, in LoadTraceTemp's Select order) go as strings, with
                        // DBNull becoming an empty string; Quantity and Weight are passed as they
                        // are.
                        for (int i = 0; i < 7; i++)
                            dbCommand.Parameters.AddWithValue(m_tableTrace.Columns[i].ColumnName, DataAdaptor.ToAString(row[i]));
                        dbCommand.Parameters.AddWithValue("Quantity", row["Quantity"]);
                        dbCommand.Parameters.AddWithValue("Weight", row["Weight"]);
                        dbCommand.ExecuteNonQuery();
                    }
                }
                // Accepting only after every insert succeeds leaves the changes pending on
                // failure, so the next call attempts the whole rewrite again.
                m_tableTrace.AcceptChanges();
            }
            catch
            {
                MessageBox.Show("保存修改的追溯码失败！");
                // False stops buttonSave_Click before it moves rows into the trace table; the
                // other callers carry on regardless.
                return false;
            }
            finally
            {
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                }
            }
            return true;
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            // 导入追溯码文件
            if (DialogResult.OK != openFileDialog.ShowDialog())
            {
                return;
            }

            // Unsaved grid edits must reach the holding table first, because the LoadTraceTemp
            // after the import replaces m_tableTrace and would drop them.
            KeepTraceTemp();

            bool bImport;
            if (0 == m_nTraceType)
                bImport = ImportTraceToDB.ImportTrace(m_strDBConnectString, openFileDialog.FileName);
            else
                bImport = ImportTraceToDB.ImportPLUTrace(m_strDBConnectString, openFileDialog.FileName);

            // Reloads whether or not the import worked, so the grid shows what the holding table
            // now contains.
            LoadTraceTemp();

            MessageBox.Show(bImport ? "追溯码文件导入成功!" : "追溯码文件导入失败!");
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // 保存追溯码：临时表 -> 追溯码表
            if (!KeepTraceTemp())
                return;

            // Reached only once the grid's edits are stored; the checkbox state is passed on to
            // the save call.
            bool bSave;
            if (0 == m_nTraceType)
                bSave = ImportTraceToDB.ImportTraceTempToTrace(this.checkBoxSaveDelete.Checked, m_strDBConnectString);
            else
                bSave = ImportTraceToDB.ImportPLUTraceTempToTrace(this.checkBoxSaveDelete.Checked, m_strDBConnectString);

            LoadTraceTemp();

            MessageBox.Show(bSave ? "保存追溯码成功!" : "保存追溯码失败!");
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // 下发追溯码到电子秤
            KeepTraceTemp();

            // The dialog gets the current trace type; it is modal to this window and disposed when
            // it closes.
            using (ScaleInfoManagerForm form = new ScaleInfoManagerForm(m_nTraceType))
            {
                form.ShowDialog(this);
            }
        }

        private void FormTraceManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A failed write shows a message but does not cancel closing.
            KeepTraceTemp();
        }

        /// <summary>
        /// Handling DataError at all suppresses the grid's default error dialog for values that do
        /// not fit a column's type.
        /// </summary>
        private void dataGridViewTrace_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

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

        private void InitializeComponent()
        {
            this.radioButtonTrace = new System.Windows.Forms.RadioButton();
            this.radioButtonPLUTrace = new System.Windows.Forms.RadioButton();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.checkBoxSaveDelete = new System.Windows.Forms.CheckBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.dataGridViewTrace = new System.Windows.Forms.DataGridView();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrace)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonTrace
            // 
            this.radioButtonTrace.Checked = true;
            this.radioButtonTrace.Location = new System.Drawing.Point(12, 12);
            this.radioButtonTrace.Name = "radioButtonTrace";
            this.radioButtonTrace.Size = new System.Drawing.Size(90, 23);
            this.radioButtonTrace.TabIndex = 0;
            this.radioButtonTrace.TabStop = true;
            this.radioButtonTrace.Text = "商品追溯";
            this.radioButtonTrace.CheckedChanged += new System.EventHandler(this.radioButtonTrace_CheckedChanged);
            // 
            // radioButtonPLUTrace
            // 
            this.radioButtonPLUTrace.Location = new System.Drawing.Point(108, 12);
            this.radioButtonPLUTrace.Name = "radioButtonPLUTrace";
            this.radioButtonPLUTrace.Size = new System.Drawing.Size(90, 23);
            this.radioButtonPLUTrace.TabIndex = 1;
            this.radioButtonPLUTrace.Text = "PLU追溯";
            this.radioButtonPLUTrace.CheckedChanged += new System.EventHandler(this.radioButtonTrace_CheckedChanged);
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(210, 12);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(75, 23);
            this.buttonImport.TabIndex = 2;
            this.buttonImport.Text = "导入";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(295, 12);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // checkBoxSaveDelete
            // 
            this.checkBoxSaveDelete.Location = new System.Drawing.Point(380, 12);
            this.checkBoxSaveDelete.Name = "checkBoxSaveDelete";
            this.checkBoxSaveDelete.Size = new System.Drawing.Size(130, 23);
            this.checkBoxSaveDelete.TabIndex = 4;
            this.checkBoxSaveDelete.Text = "保存前清空追溯码";
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(520, 12);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 5;
            this.buttonSend.Text = "下发";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // dataGridViewTrace
            // 
            this.dataGridViewTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewTrace.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTrace.Location = new System.Drawing.Point(12, 45);
            this.dataGridViewTrace.Name = "dataGridViewTrace";
            this.dataGridViewTrace.Size = new System.Drawing.Size(776, 443);
            this.dataGridViewTrace.TabIndex = 6;
            this.dataGridViewTrace.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewTrace_DataError);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "追溯码文件(*.txt;*.csv)|*.txt;*.csv|所有文件(*.*)|*.*";
            // 
            // FormTraceManager
            // 
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.radioButtonTrace);
            this.Controls.Add(this.radioButtonPLUTrace);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.checkBoxSaveDelete);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.dataGridViewTrace);
            this.Name = "FormTraceManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "追溯码管理";
            this.Load += new System.EventHandler(this.FormTraceManager_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTraceManager_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrace)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonTrace;
        private System.Windows.Forms.RadioButton radioButtonPLUTrace;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.CheckBox checkBoxSaveDelete;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.DataGridView dataGridViewTrace;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
