/*
 * Lets a user edit the settings for importing a file: Excel or CSV parsing, start rows, sheet
 * index, separator, start delay and backup folder, plus a grid that maps the file's columns to
 * fields. Each control writes straight into the shared Config reached through
 * MTAutoImportSetting.Setting: text boxes write when focus leaves them, check boxes and radio
 * buttons write when they change, and the Save buttons persist that object. A constructor must run
 * Setting.Init first; Load then calls ShowParseParams, which loads the settings, fills every
 * control, binds the grid to the FileFormat table and lays two hidden combo boxes over the grid.
 * CellShowList places those combos on the current cell, and their SelectedIndexChanged handlers
 * write the choice back into the cell and fill the row's hidden columns. Any code that moves,
 * fills or saves behind the combos first detaches those handlers, so they cannot write into the
 * grid, and re-attaches them in a finally block.
 */
using System;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;

using MTImportConfig;
using MTImportConfig.Regular;
using MTImportConfig.Regular.RegularAttribute;
using MTAutoImportManager;
using MTAutoImportManager.MTImportConfig;

using BrasaLor;

namespace MTImportConfig
{
    public partial class FrmImportConfigForFile : Form
    {
        /// <summary>
        /// Combo laid over the current FieldCaption cell to choose a field from Config.FieldList;
        /// it is created here but only becomes part of the grid when ShowParseParams adds it to
        /// grdFileFormat.Controls.
        /// </summary>
        ComboBox cboFieldList = new ComboBox();
        /// <summary>
        /// Combo laid over the current FieldRegularDesc cell, filled per row from the DropDownList
        /// entry of the row's rule attributes.
        /// </summary>
        ComboBox cboRegularDesc = new ComboBox();


        /// <summary>
        /// Kept from whichever constructor ran; the Param constructor also fills _param, while the
        /// code-only constructor leaves _param null.
        /// </summary>
        string _code;
        MTAutoImportManager.MTAutoImportParams _param;
        /// <summary>
        /// 手动调用或者程序调用初始化
        /// </summary>
        /// <param name="code"></param>
        public FrmImportConfigForFile(string code)
        {
            // Controls must exist before Init runs, because Load (and with it ShowParseParams)
            // reads the Config that Init prepares.
            this.InitializeComponent();
            _code = code;

            //初始化
            MTAutoImportManager.MTAutoImportSetting.Setting.Init(code);
        }

        /// <summary>
        /// 自动扫描时调用初始化
        /// </summary>
        /// <param name="Param"></param>
        public FrmImportConfigForFile(MTAutoImportManager.MTAutoImportParams Param)
        {
            // Same order as the other constructor: build the controls, keep the parameters, then
            // initialise the shared settings from the whole parameter object.
            this.InitializeComponent();
            _param = Param;
            // The code comes from the scan parameters, so both constructors leave _code set.
            _code = Param.Code;

            //初始化
            MTAutoImportManager.MTAutoImportSetting.Setting.Init(Param);
        }

        /// <summary>
        /// Appends the Comments entry from the version info of MTAutoImportManager.dll in
        /// Utility.BaseDir to the caption, hides both overlay combos and makes them pick-only
        /// before the settings are shown.
        /// </summary>
        private void FrmConfig_Load(object sender, EventArgs e)
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Utility.BaseDir + "\\MTAutoImportManager.dll");
            this.Text = this.Text + " " + versionInfo.Comments;

            cboFieldList.Visible = false;
            cboFieldList.DropDownStyle = ComboBoxStyle.DropDownList;

            this.cboRegularDesc.Visible = false;
            this.cboRegularDesc.DropDownStyle = ComboBoxStyle.DropDownList;

            ShowParseParams();
        }

        /// <summary>
        /// Copies the picked rule description into the grid's current cell; the combo's Parent is
        /// the grid because ShowParseParams added it there.
        /// </summary>
        private void cboRegularDesc_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((DataGridView)cboRegularDesc.Parent).CurrentCell.Value = cboRegularDesc.Text;
        }

        /// <summary>
        /// Runs when a field is picked in the overlay combo: stores the caption in the cell, then
        /// copies the matching FieldEntity's properties into the row's hidden columns.
        /// </summary>
        private void cboFieldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataGridView dgvFileFormat = (DataGridView)cboFieldList.Parent;

            dgvFileFormat.CurrentCell.Value = cboFieldList.Text;
            ShowToolTip(dgvFileFormat.CurrentCell);

            try
            {
                // Cell in the same row's FieldRegularDesc column; its RowIndex is used below to
                // address every other column of that row.
                DataGridViewCell dgvRegularDesc = dgvFileFormat[dgvFileFormat.Columns["FieldRegularDesc"].Index, dgvFileFormat.CurrentCell.RowIndex];

                Dictionary<string, Object> dicRegularAttribute
                    = MTAutoImportManager.MTAutoImportSetting.Setting.Config.GetRegularAttribute(dgvFileFormat.CurrentCell.Value.ToString(), typeof(AttributeForDataGridView));

                FieldEntity field = MTAutoImportManager.MTAutoImportSetting.Setting.Config.GetFieldEntityFromFieldCaption(dgvFileFormat.CurrentCell.Value.ToString());

                // Joins the tables the field belongs to with commas; e.g. two entries A and B give
                // "A,B," and the Remove below trims the last comma to "A,B". An empty list makes
                // Remove(-1) throw, which the catch reports in a message box.
                string belongs = "";
                foreach (string table in field.FieldBelongs)
                {
                    belongs += table + ",";
                }

                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldBelongs"].Value = belongs.Remove(belongs.Length - 1);
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldLength"].Value = field.FieldLength.ToString();
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldName"].Value = field.FieldName;
                // Only the type name of the rule object is stored in the grid, not the object; a
                // field without a rule or relation stores an empty name.
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldRegular"].Value = field.FieldRegular == null ? "" : field.FieldRegular.GetType().ToString();
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldRegularDesc"].Value = field.FieldRegularDesc;
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldType"].Value = field.FieldType;
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldRelation"].Value = field.FieldRelation == null ? "" : field.FieldRelation.GetType().ToString();
                dgvFileFormat.Rows[dgvRegularDesc.RowIndex].Cells["FieldDefault"].Value = field.FieldDefault;


                // When the rule's attributes say CanEdit is false the description cell is locked
                // and filled from the rule's own Description, so the user cannot type one.
                if (dicRegularAttribute != null)
                {
                    dgvRegularDesc.ReadOnly = !Convert.ToBoolean(dicRegularAttribute["CanEdit"]);
                    if (dgvRegularDesc.ReadOnly)
                    {
                        IRegular regular
                            = MTAutoImportManager.MTAutoImportSetting.Setting.Config.GetRegular(dgvFileFormat.CurrentCell.Value.ToString());
                        if (regular != null)
                        {
                            dgvRegularDesc.Value = regular.Description;
                        }
                    }
                }

                // Picking a field in the last row appends a new empty DataRow to the bound table,
                // so there is always a blank row left for the next field (the grid itself does not
                // add rows, AllowUserToAddRows is false).
                if (dgvFileFormat.CurrentCell.OwningRow.Index == dgvFileFormat.Rows.Count - 1)
                {
                    DataRow dataRow = ((DataTable)dgvFileFormat.DataSource).NewRow();
                    ((DataTable)dgvFileFormat.DataSource).Rows.Add(dataRow);
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling the row is shown to the user; the caption already
                // written into the cell stays.
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the settings and copies them into every control; it is run from Load and again
        /// after another parameter file is chosen.
        /// </summary>
        private void ShowParseParams()
        {
            //设置显示
            if (!MTAutoImportManager.MTAutoImportSetting.Setting.Config.LoadSettings())
            {
                // When loading fails, editing is disabled and only choosing another parameter file
                // stays possible; the method still goes on and fills the controls from whatever
                // Config holds.
                MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_FileFormatErr"), Application.ProductName
                        , MessageBoxButtons.OK, MessageBoxIcon.Error);

                gbFileFormat.Enabled = false;
                gbOtherParams.Enabled = false;

                btnSelectParams.Enabled = true;
                btnSaveAsParams.Enabled = false;
                btnSave.Enabled = false;
                btnClear.Enabled = false;
            }

            // Setting these raises rbExcel_CheckedChanged, which writes ParseMethod back; the
            // value written contains the same ParseExcel or ParseCSV part that was read here, so
            // the round trip keeps the method.
            rbExcel.Checked = MTAutoImportSetting.Setting.Config.ParseMethod.Contains("ParseExcel");
            rbCSV.Checked = MTAutoImportSetting.Setting.Config.ParseMethod.Contains("ParseCSV");

            txtCSVDataStart.Text = MTAutoImportSetting.Setting.Config.CSVDataStart.ToString();
            txtSeperator.Text = MTAutoImportSetting.Setting.Config.Seperator;

            txtExcelDataStart.Text = MTAutoImportSetting.Setting.Config.ExcelDataStart.ToString();
            txtSheetIndex.Text = MTAutoImportSetting.Setting.Config.SheetIndex.ToString();

            chkDelay.Checked = MTAutoImportSetting.Setting.Config.IsStartDelay;
            txtDelayTime.Text = MTAutoImportSetting.Setting.Config.DelayTime.ToString();
            chkBackup.Checked = MTAutoImportSetting.Setting.Config.IsBackup;
            txtBakFolder.Text = MTAutoImportSetting.Setting.Config.BakFolder;
            lblParamFile.Text = MTAutoImportSetting.Setting.Config.ParamFile;

            chkSeperate.Checked = MTAutoImportSetting.Setting.Config.UseSeperator;

            // CSV options are active only in CSV mode and Excel options only in Excel mode;
            // rbExcel_CheckedChanged keeps the same rule after this.
            chkSeperate.Enabled = rbCSV.Checked;
            txtSeperator.Enabled = rbCSV.Checked;
            txtCSVDataStart.Enabled = rbCSV.Checked;

            txtExcelDataStart.Enabled = rbExcel.Checked;
            txtSheetIndex.Enabled = rbExcel.Checked;

            grdFileFormat.DataSource =
                MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"];

            // Sorting is switched off so that row order in the grid stays the order of the rows in
            // the FileFormat table.
            foreach (DataGridViewColumn item in grdFileFormat.Columns)
            {
                SetColumn(item);
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Replaces the text set from ParamFile above with a prompt prefix, a line break and
            // the file path.
            lblParamFile.Text = BrasaLor.MulUtilty.GetPrompt("Str_ParmMode") + ":\r" + MTAutoImportSetting.Setting.Config.ParamFile;

            DataGridViewNewRow();

            cboFieldList.Visible = false;
            cboRegularDesc.Visible = false;

            // Adding the combos to the grid's Controls makes GetCellDisplayRectangle coordinates,
            // which are relative to the grid, usable as their position.
            this.grdFileFormat.Controls.Add(cboFieldList);
            cboFieldList.Items.Clear();

            foreach (string item in MTAutoImportSetting.Setting.Config.FieldList)
            {
                cboFieldList.Items.Add(item);
            }

            this.grdFileFormat.Controls.Add(cboRegularDesc);

            // Places the combos on the current cell; this is also where the combo handlers are
            // first attached, since CellShowList removes one subscription and adds one in its
            // finally block.
            CellShowList(grdFileFormat, null);
        }

        /// <summary>
        /// 保存设置后或读取设置后调用该方法，使grdFileFormet有空行
        /// </summary>
        private void DataGridViewNewRow()
        {
            DataRow newRow;
            // FileFormat, the table the grid shows, gets one blank row. Each call adds another one.
            // (A blank row in the field-list tables PLU and ET would be saved as an empty element,
            // which makes the next read take the file's root for a table.)
            foreach (DataTable dataTable in MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables)
            {
                if (dataTable.TableName.Equals("FileFormat"))
                {
                    newRow = dataTable.NewRow();
                    dataTable.Rows.Add(newRow);
                }
            }
        }

        /// <summary>
        /// Only FieldCaption and FieldRegularDesc are shown; FieldLength is also shown when parsing
        /// CSV without a separator. It reads Config.UseSeperator, so chkSeperate_CheckedChanged
        /// writes the config before calling it.
        /// </summary>
        private void SetColumn(DataGridViewColumn col)
        {
            if (col.Name != "FieldCaption" && col.Name != "FieldRegularDesc")
            {
                col.Visible = false;
            }

            if (col.Name == "FieldLength")
            {
                if (MTAutoImportSetting.Setting.Config.UseSeperator || rbExcel.Checked)
                {
                    col.Visible = false;
                }
                else
                {
                    col.Visible = true;
                }
            }

            // Header text comes from the prompt table by column name, e.g. the FieldLength column
            // asks for "Str_FieldLength".
            col.HeaderText = BrasaLor.MulUtilty.GetPrompt("Str_" + col.Name);
        }

        /// <summary>
        /// Wired to both radio buttons, so one switch raises it twice, once for the button turning
        /// off and once for the one turning on.
        /// </summary>
        private void rbExcel_CheckedChanged(object sender, EventArgs e)
        {
            chkSeperate.Enabled = rbCSV.Checked;
            txtCSVDataStart.Enabled = rbCSV.Checked;
            txtSeperator.Enabled = rbCSV.Checked;

            txtExcelDataStart.Enabled = rbExcel.Checked;
            txtSheetIndex.Enabled = rbExcel.Checked;

            // The example tab, which previews how text is cut by field lengths, is present only
            // for CSV without a separator and is removed in every other case.
            if (!chkSeperate.Checked && rbCSV.Checked)
            {
                if (!tbParams.TabPages.Contains(tpExample))
                {
                    tbParams.TabPages.Add(tpExample);
                }
            }
            else
            {
                if (tbParams.TabPages.Contains(tpExample))
                {
                    tbParams.TabPages.Remove(tpExample);
                }
            }

            // Only the button that is now checked writes the method name, built from its control
            // name: rbCSV gives "MTParseFile.ParseCSVFile" and rbExcel gives
            // "MTParseFile.ParseExcelFile".
            if (sender is RadioButton)
            {
                if (((RadioButton)sender).Checked)
                {
                    MTAutoImportSetting.Setting.Config.ParseMethod =
                        "MTParseFile.Parse" + ((RadioButton)sender).Name.Replace("rb", "") + "File";
                }
            }

            // Re-applies the column rules because the FieldLength column depends on the parse
            // method.
            foreach (DataGridViewColumn item in grdFileFormat.Columns)
            {
                SetColumn(item);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Detached for the save so that nothing that changes the combos during it can write
            // into the grid's current cell; the finally block restores exactly one subscription
            // each, even if saving throws.
            cboFieldList.SelectedIndexChanged -= new EventHandler(cboFieldList_SelectedIndexChanged);
            cboRegularDesc.SelectedIndexChanged -= new EventHandler(cboRegularDesc_SelectedIndexChanged);

            try
            {
                // SaveSettings reports success by its return value; after a successful save a
                // blank row is appended again.
                if (MTAutoImportSetting.Setting.Config.SaveSettings())
                {
                    MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmSave"), Application.ProductName
                        , MessageBoxButtons.OK, MessageBoxIcon.Information);

                    MTAutoImportSetting.Setting.Config.SaveSettings();
                    DataGridViewNewRow();
                }
                else
                {
                    MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmSaveErr"), Application.ProductName
                        , MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                cboFieldList.SelectedIndexChanged += new EventHandler(cboFieldList_SelectedIndexChanged);
                cboRegularDesc.SelectedIndexChanged += new EventHandler(cboRegularDesc_SelectedIndexChanged);
            }
        }

        #region 文件格式参数设置
        /// <summary>
        /// Convert.ToInt16 takes whole numbers from -32768 to 32767; empty or other text throws out
        /// of this handler and the config keeps its previous value. The same holds for the other
        /// numeric Leave handlers.
        /// </summary>
        private void txtSheetIndex_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.SheetIndex =
                Convert.ToInt16(txtSheetIndex.Text.Trim());
        }

        private void txtExcelDataStart_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.ExcelDataStart =
                Convert.ToInt16(txtExcelDataStart.Text.Trim());
        }

        /// <summary>
        /// Stored untrimmed, so leading or trailing spaces are kept in the separator.
        /// </summary>
        private void txtSeperate_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.Seperator = txtSeperator.Text;
        }

        private void txtCSVDataStart_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.CSVDataStart =
                Convert.ToInt16(txtCSVDataStart.Text.Trim());
        }
        #endregion

        #region 其它设置
        private void chkDelay_CheckedChanged(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.IsStartDelay = chkDelay.Checked;
        }

        private void chkBackup_CheckedChanged(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.IsBackup = chkBackup.Checked;
        }

        /// <summary>
        /// Same Int16 conversion as the start-row fields; the unit of DelayTime is decided where
        /// the config is used.
        /// </summary>
        private void txtDelayTime_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.DelayTime = Convert.ToInt16(txtDelayTime.Text.Trim());
        }

        /// <summary>
        /// A folder chosen in the dialog is written both to the text box and to the config;
        /// cancelling changes neither.
        /// </summary>
        private void btnBakFile_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    txtBakFolder.Text = folderBrowserDialog.SelectedPath;
                    MTAutoImportSetting.Setting.Config.BakFolder = txtBakFolder.Text;
                }
            }
        }

        /// <summary>
        /// Also commits folder paths typed by hand, which the dialog path above does not cover.
        /// </summary>
        private void txtBakFolder_Leave(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.BakFolder = txtBakFolder.Text;
        }
        #endregion

        #region 字段选择
        /// <summary>
        /// Runs whenever the current cell changes: hides both combos, then shows the matching one
        /// over the new cell if its column is FieldCaption, or FieldRegularDesc with an editable
        /// drop-down rule.
        /// </summary>
        private void CellShowList(object sender, EventArgs e)
        {
            // Setting Text and SelectedIndex below would otherwise raise the selection handlers
            // and write the combo's old content into the cell.
            cboFieldList.SelectedIndexChanged -= new EventHandler(cboFieldList_SelectedIndexChanged);
            cboRegularDesc.SelectedIndexChanged -= new EventHandler(cboRegularDesc_SelectedIndexChanged);

            try
            {
                DataGridView dgvFileFormat = (DataGridView)sender;
                DataGridViewCell currentCell = dgvFileFormat.CurrentCell;

                cboFieldList.Visible = false;
                cboRegularDesc.Visible = false;

                ShowToolTip(currentCell);

                if (currentCell != null)
                {
                    #region 表格里显示的是list
                    if (currentCell.OwningColumn.Name == "FieldCaption")
                    {
                        Rectangle rec = dgvFileFormat.GetCellDisplayRectangle(currentCell.ColumnIndex, currentCell.RowIndex, true);

                        // A caption that is not in the list leaves the pick-only combo without a
                        // selection; an empty caption clears the selection through SelectedIndex =
                        // -1.
                        cboFieldList.Text = currentCell.Value.ToString();

                        if (!string.IsNullOrEmpty(currentCell.Value.ToString()))
                        {
                            cboFieldList.Text = currentCell.Value.ToString();
                        }
                        else
                        {
                            cboFieldList.SelectedIndex = -1;
                        }

                        cboFieldList.Size = rec.Size;
                        cboFieldList.Top = rec.Top;
                        cboFieldList.Left = rec.Left;
                        cboFieldList.Visible = true;
                    }

                    #endregion

                    // The description combo depends on the rule of the field chosen in the same
                    // row, so the caption is read first and its attributes looked up.
                    if (currentCell != null && currentCell.OwningColumn.Name == "FieldRegularDesc")
                    {

                        Rectangle rec = dgvFileFormat.GetCellDisplayRectangle(currentCell.ColumnIndex, currentCell.RowIndex, true);
                        string currentFieldCaption = dgvFileFormat[dgvFileFormat.Columns["FieldCaption"].Index, currentCell.RowIndex].Value.ToString();
                        Dictionary<string, Object> dicRegularAttribute
                            = MTAutoImportSetting.Setting.Config.GetRegularAttribute(currentFieldCaption, typeof(AttributeForDataGridView));

                        if (dicRegularAttribute != null)
                        {
                            // The cell's ReadOnly follows CanEdit every time the cell is entered;
                            // an editable rule without a drop-down list gets no combo and is
                            // edited as plain text in the cell.
                            currentCell.ReadOnly = !Convert.ToBoolean(dicRegularAttribute["CanEdit"]);

                            if (!currentCell.ReadOnly)
                            {
                                if (Convert.ToBoolean(dicRegularAttribute["IsDropDownList"]))
                                {
                                    cboRegularDesc.Items.Clear();
                                    // The attribute dictionary must hold the choices as a string
                                    // array under DropDownList; another type makes the cast throw,
                                    // which the empty catch below swallows.
                                    string[] dropDownLists = (string[])dicRegularAttribute["DropDownList"];
                                    cboRegularDesc.Items.AddRange(dropDownLists);

                                    cboRegularDesc.Text = currentCell.Value.ToString();

                                    if (!string.IsNullOrEmpty(currentCell.Value.ToString()))
                                    {
                                        cboRegularDesc.Text = currentCell.Value.ToString();
                                    }
                                    else
                                    {
                                        cboRegularDesc.SelectedIndex = -1;
                                    }

                                    cboRegularDesc.Size = rec.Size;
                                    cboRegularDesc.Top = rec.Top;
                                    cboRegularDesc.Left = rec.Left;
                                    cboRegularDesc.Visible = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                cboFieldList.SelectedIndexChanged += new EventHandler(cboFieldList_SelectedIndexChanged);
                cboRegularDesc.SelectedIndexChanged += new EventHandler(cboRegularDesc_SelectedIndexChanged);
            }

        }

        /// <summary>
        /// The combo sits at fixed coordinates inside the grid, so after scrolling it would cover a
        /// different cell; hiding it keeps it off the moved cells.
        /// </summary>
        private void HideWhenScroll(object sender, ScrollEventArgs e)
        {
            cboFieldList.Visible = false;
        }

        /// <summary>
        /// A width change alters the cell rectangle, so the combos are placed again from scratch.
        /// </summary>
        private void HideWhenColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            CellShowList(sender, e);
        }

        private void GridCellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Negative indexes belong to the header row or header column, which have no field to
            // describe.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            try
            {
                DataGridView dgvFileFormat = (DataGridView)sender;
                DataGridViewCell dgvCell = dgvFileFormat[e.ColumnIndex, e.RowIndex];

                ShowToolTip(dgvCell);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Sets the tooltip of every cell in the row to the rule's ToolTip and shows the field's
        /// hint below the grid; rows whose caption has no rule leave the previous hint in place.
        /// </summary>
        private void ShowToolTip(DataGridViewCell currentCell)
        {
            if (currentCell == null || currentCell.OwningRow.IsNewRow)
            {
                return;
            }

            try
            {
                DataGridView dgvFileFormat = currentCell.DataGridView;
                string currentFieldCaption = dgvFileFormat[dgvFileFormat.Columns["FieldCaption"].Index, currentCell.RowIndex].Value.ToString();
                MTImportConfig.Regular.IRegular regular = MTAutoImportSetting.Setting.Config.GetRegular(currentFieldCaption);

                if (regular == null)
                {
                    return;
                }

                foreach (DataGridViewColumn col in dgvFileFormat.Columns)
                {
                    dgvFileFormat[col.Index, currentCell.RowIndex].ToolTipText = regular.ToolTip;
                }

                string fieldName = dgvFileFormat[dgvFileFormat.Columns["FieldName"].Index, currentCell.RowIndex].Value.ToString();

                // The prompt key is built from the hidden FieldName column, e.g. a field named X
                // asks for "Str_FieldX_Hint".
                lblHint.Text = BrasaLor.MulUtilty.GetPrompt("Str_Field" + fieldName + "_Hint");
            }
            catch (Exception ex)
            { }


        }
        #endregion

        #region 文件格式
        /// <summary>
        /// Switches to another parameter file: re-enables editing that a failed load switched off,
        /// reloads and shows it, then saves the settings.
        /// </summary>
        private void btnSelectParams_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = MTAutoImportSetting.Setting.Config.ParamFile;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                MTAutoImportSetting.Setting.Config.ParamFile = openFileDialog1.FileName;

                gbFileFormat.Enabled = true;
                gbOtherParams.Enabled = true;
                btnSelectParams.Enabled = true;
                btnSaveAsParams.Enabled = true;
                btnSave.Enabled = true;
                btnClear.Enabled = true;

                ShowParseParams();
                MTAutoImportSetting.Setting.Config.SaveSettings();
                DataGridViewNewRow();
            }
        }

        /// <summary>
        /// Writes the current settings to a file the user names; failures reported by the return
        /// value and thrown exceptions both end in an error message, the latter with the exception
        /// text.
        /// </summary>
        private void btnSaveAsParams_Click(object sender, EventArgs e)
        {
            cboFieldList.SelectedIndexChanged -= new EventHandler(cboFieldList_SelectedIndexChanged);
            cboRegularDesc.SelectedIndexChanged -= new EventHandler(cboRegularDesc_SelectedIndexChanged);

            try
            {
                saveFileDialog1.FileName = MTAutoImportSetting.Setting.Config.ParamFile;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string fileName = saveFileDialog1.FileName;

                        if (MTAutoImportManager.MTAutoImportSetting.Setting.Config.SaveSettingsAs(fileName))
                        {
                            MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmMode_SaveOK"), Application.ProductName
                            , MessageBoxButtons.OK, MessageBoxIcon.Information);

                            DataGridViewNewRow();
                        }
                        else
                        {
                            MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmMode_SaveFail"), Application.ProductName
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmMode_SaveFail") + ex.ToString(), Application.ProductName
                        , MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            finally
            {
                cboFieldList.SelectedIndexChanged += new EventHandler(cboFieldList_SelectedIndexChanged);
                cboRegularDesc.SelectedIndexChanged += new EventHandler(cboRegularDesc_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Paints a 1-based row number in the row header, e.g. row index 0 shows "1", right-aligned
        /// in the header width less 4 pixels.
        /// </summary>
        private void grdFileFormat_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            Rectangle bounds = e.RowBounds;
            Point location = bounds.Location;
            Rectangle rectangle
                = new Rectangle(location.X, e.RowBounds.Location.Y, grdFileFormat.RowHeadersWidth - 4, e.RowBounds.Height);

            TextRenderer.DrawText(
                e.Graphics
                , (e.RowIndex + 1).ToString()
                , grdFileFormat.RowHeadersDefaultCellStyle.Font
                , rectangle
                , grdFileFormat.RowHeadersDefaultCellStyle.ForeColor
                , TextFormatFlags.Right | TextFormatFlags.VerticalCenter
                );
        }
        #endregion

        /// <summary>
        /// Removes every field setting through DeleteAll and puts a blank row back so the grid
        /// still has a row to pick a field in.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            cboFieldList.SelectedIndexChanged -= new EventHandler(cboFieldList_SelectedIndexChanged);
            cboRegularDesc.SelectedIndexChanged -= new EventHandler(cboRegularDesc_SelectedIndexChanged);

            try
            {
                MTAutoImportSetting.Setting.Config.DeleteAll();
                DataGridViewNewRow();
            }
            finally
            {
                cboFieldList.SelectedIndexChanged += new EventHandler(cboFieldList_SelectedIndexChanged);
                cboRegularDesc.SelectedIndexChanged += new EventHandler(cboRegularDesc_SelectedIndexChanged);
            }
        }

        #region 测试区
        /// <summary>
        /// Writes the flag to Config before SetColumn runs, because SetColumn decides FieldLength's
        /// visibility from Config.UseSeperator, not from the check box.
        /// </summary>
        private void chkSeperate_CheckedChanged(object sender, EventArgs e)
        {
            MTAutoImportSetting.Setting.Config.UseSeperator = chkSeperate.Checked;

            if (!chkSeperate.Checked && rbCSV.Checked)
            {
                if (!tbParams.TabPages.Contains(tpExample))
                {
                    tbParams.TabPages.Add(tpExample);
                }
            }
            else
            {
                if (tbParams.TabPages.Contains(tpExample))
                {
                    tbParams.TabPages.Remove(tpExample);
                }
            }

            foreach (DataGridViewColumn item in grdFileFormat.Columns)
            {
                SetColumn(item);
            }
        }

        /// <summary>
        /// Every cell editor is treated as a text box: its content is selected and key filtering
        /// for FieldLength is attached.
        /// </summary>
        private void grdFileFormat_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewTextBoxEditingControl dataGridViewTextBox = (DataGridViewTextBoxEditingControl)e.Control;
            dataGridViewTextBox.SelectAll();
            dataGridViewTextBox.KeyPress += new KeyPressEventHandler(Cells_KeyPress);
        }

        /// <summary>
        /// In the FieldLength column only digits (character codes 48 to 57), Backspace (8) and
        /// Enter (13) get through; '.' (46) passes the first test but is blocked by the second, so
        /// lengths are whole numbers.
        /// </summary>
        private void Cells_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (grdFileFormat.Columns[grdFileFormat.CurrentCell.ColumnIndex].Name == "FieldLength")
            {
                if (Convert.ToInt32(e.KeyChar) < 48 || Convert.ToInt32(e.KeyChar) > 57)
                {
                    if (Convert.ToInt32(e.KeyChar) != 46 && Convert.ToInt32(e.KeyChar) != 8 && Convert.ToInt32(e.KeyChar) != 13)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                if (Convert.ToInt32(e.KeyChar) == 46)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void grdFileFormat_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Text that does not parse as an Int32, such as an empty cell, throws here; the
                // catch lets that value through without cancelling.
                if (grdFileFormat.Columns[grdFileFormat.CurrentCell.ColumnIndex].Name == "FieldLength")
                {
                    // Only values above 9999999 are rejected: the commit is cancelled and CancelEdit
                    // leaves the cell's previous value.
                    if (Convert.ToInt32(e.FormattedValue.ToString()) > 9999999)
                    {
                        e.Cancel = true;
                        grdFileFormat.CancelEdit();
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Swallowing every typed character makes the preview box read-only while its colours stay
        /// editable from code.
        /// </summary>
        private void txtSeperateText_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Keys 37 to 41 (Left, Up, Right, Down and Select in Keys) are let through so the caret
        /// can still move; all other keys are swallowed.
        /// </summary>
        private void txtSeperateText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue >= 37 && e.KeyValue <= 41)
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the sample text into the preview and colours consecutive spans by field length,
        /// in grid row order. E.g. text "ABCDEFGHIJ", row 0 length 3 and row 1 length 5: "ABC" red,
        /// "DEFGH" orange, "IJ" keeps the input box's colours.
        /// </summary>
        private void SeperateTextWithColor()
        {
            if (MTAutoImportSetting.Setting.Config.UseSeperator)
            {
                return;
            }

            // Resetting the whole text to the input box's colours first clears the spans of the
            // previous run.
            txtSeperateText.Text = txtUserText.Text;
            txtSeperateText.SelectionStart = 0;
            txtSeperateText.SelectionLength = txtSeperateText.Text.Length;
            txtSeperateText.SelectionBackColor = txtUserText.BackColor;
            txtSeperateText.SelectionColor = txtUserText.ForeColor;
            // Mono's RichTextBox does not paint SelectionBackColor, so there the fields are told
            // apart by the colour of their text.
            bool colourText = Type.GetType("Mono.Runtime") != null;

            Color[] colors = new Color[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan };

            int position = 0;

            DataTable fileFormat = MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"];

            // Rows without a caption are skipped; the colour index is the row index i, so skipped
            // rows still move the colour sequence on.
            for (int i = 0; i < fileFormat.Rows.Count; i++)
            {
                if (fileFormat.Rows[i]["FieldCaption"].ToString() == "")
                {
                    continue;
                }
                // An empty length is written back into the table as 0, which then makes the row
                // contribute no span.
                if (fileFormat.Rows[i]["FieldLength"].ToString() == "")
                {
                    fileFormat.Rows[i]["FieldLength"] = 0;
                }
                int length = Convert.ToInt32(fileFormat.Rows[i]["FieldLength"]);

                if (length == 0)
                {
                    continue;
                }

                // A span that would run past the end is cut to the text left, e.g. text length 6
                // with position 3 and length 5 gives length 3; once the text is used up later
                // spans get length 0.
                length = position + length > txtSeperateText.Text.Length ? txtSeperateText.Text.Length - position : length;

                txtSeperateText.SelectionStart = position;

                txtSeperateText.SelectionLength = length;

                txtSeperateText.SelectionBackColor = colors[i % colors.Length];
                if (colourText)
                {
                    txtSeperateText.SelectionColor = colors[i % colors.Length];
                }

                position += length;
            }
        }

        private void txtUserText_TextChanged(object sender, EventArgs e)
        {
            SeperateTextWithColor();
        }

        /// <summary>
        /// Runs after every cell is committed: refreshes the preview, then copies the rule
        /// description of a VK_Preis row into every VK_Preis2 row, so the two stay alike; with
        /// several VK_Preis rows the last one wins.
        /// </summary>
        private void grdFileFormat_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            SeperateTextWithColor();

            foreach (DataGridViewRow priceRow in grdFileFormat.Rows)
            {
                if (priceRow.Cells["FieldName"].Value.ToString() != "VK_Preis")
                {
                    continue;
                }

                foreach (DataGridViewRow price2Row in grdFileFormat.Rows)
                {
                    if (price2Row.Cells["FieldName"].Value.ToString() != "VK_Preis2")
                    {
                        continue;
                    }

                    price2Row.Cells["FieldRegularDesc"].Value = priceRow.Cells["FieldRegularDesc"].Value;
                }
            }
        }
#endregion
        /// <summary>
        /// 获取配置文件的全路径
        /// </summary>
        /// <returns></returns>
        public string GetConfigParamFilePath()
        {
            // Returns the file in Config at the time of the call, which btnSelectParams may have
            // changed while the form was open.
            return MTAutoImportSetting.Setting.Config.ParamFile;
        }
        /// <summary>
        /// 设置字段的默认值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Opens the default-value editor modally; this form waits until it is closed.
            FrmSetFieldDefaultValue frm = new FrmSetFieldDefaultValue();
            frm.ShowDialog();
        }
    }
}
