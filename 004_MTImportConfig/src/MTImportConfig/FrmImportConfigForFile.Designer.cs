namespace MTImportConfig
{
    partial class FrmImportConfigForFile
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmImportConfigForFile));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gbParseParams = new System.Windows.Forms.GroupBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.lblHint = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSaveAsParams = new System.Windows.Forms.Button();
            this.btnSelectParams = new System.Windows.Forms.Button();
            this.tbParseParams = new System.Windows.Forms.TabControl();
            this.tpFileFormat = new System.Windows.Forms.TabPage();
            this.grdFileFormat = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblParamFile = new System.Windows.Forms.Label();
            this.tbParams = new System.Windows.Forms.TabControl();
            this.tpFileFormatSelect = new System.Windows.Forms.TabPage();
            this.gbFileFormat = new System.Windows.Forms.GroupBox();
            this.chkSeperate = new System.Windows.Forms.CheckBox();
            this.txtCSVDataStart = new System.Windows.Forms.TextBox();
            this.lblCSVDataStart = new System.Windows.Forms.Label();
            this.txtExcelDataStart = new System.Windows.Forms.TextBox();
            this.lblExcelDataStart = new System.Windows.Forms.Label();
            this.txtSeperator = new System.Windows.Forms.TextBox();
            this.txtSheetIndex = new System.Windows.Forms.TextBox();
            this.lblSheetIndex = new System.Windows.Forms.Label();
            this.rbCSV = new System.Windows.Forms.RadioButton();
            this.rbExcel = new System.Windows.Forms.RadioButton();
            this.tpOther = new System.Windows.Forms.TabPage();
            this.gbOtherParams = new System.Windows.Forms.GroupBox();
            this.btnBakFile = new System.Windows.Forms.Button();
            this.txtBakFolder = new System.Windows.Forms.TextBox();
            this.chkBackup = new System.Windows.Forms.CheckBox();
            this.txtDelayTime = new System.Windows.Forms.TextBox();
            this.chkDelay = new System.Windows.Forms.CheckBox();
            this.tpExample = new System.Windows.Forms.TabPage();
            this.gbExample = new System.Windows.Forms.GroupBox();
            this.txtUserText = new System.Windows.Forms.TextBox();
            this.txtSeperateText = new System.Windows.Forms.RichTextBox();
            this.lblSeperatedText = new System.Windows.Forms.Label();
            this.lblUserText = new System.Windows.Forms.Label();
            this.gbParseParams.SuspendLayout();
            this.tbParseParams.SuspendLayout();
            this.tpFileFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFileFormat)).BeginInit();
            this.tbParams.SuspendLayout();
            this.tpFileFormatSelect.SuspendLayout();
            this.gbFileFormat.SuspendLayout();
            this.tpOther.SuspendLayout();
            this.gbOtherParams.SuspendLayout();
            this.tpExample.SuspendLayout();
            this.gbExample.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // gbParseParams
            // 
            resources.ApplyResources(this.gbParseParams, "gbParseParams");
            this.gbParseParams.BackColor = System.Drawing.Color.Transparent;
            this.gbParseParams.Controls.Add(this.btnDefault);
            this.gbParseParams.Controls.Add(this.lblHint);
            this.gbParseParams.Controls.Add(this.btnClear);
            this.gbParseParams.Controls.Add(this.btnSaveAsParams);
            this.gbParseParams.Controls.Add(this.btnSelectParams);
            this.gbParseParams.Controls.Add(this.tbParseParams);
            this.gbParseParams.Controls.Add(this.btnClose);
            this.gbParseParams.Controls.Add(this.btnSave);
            this.gbParseParams.Name = "gbParseParams";
            this.gbParseParams.TabStop = false;
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // lblHint
            // 
            resources.ApplyResources(this.lblHint, "lblHint");
            this.lblHint.Name = "lblHint";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSaveAsParams
            // 
            resources.ApplyResources(this.btnSaveAsParams, "btnSaveAsParams");
            this.btnSaveAsParams.Name = "btnSaveAsParams";
            this.btnSaveAsParams.UseVisualStyleBackColor = true;
            this.btnSaveAsParams.Click += new System.EventHandler(this.btnSaveAsParams_Click);
            // 
            // btnSelectParams
            // 
            resources.ApplyResources(this.btnSelectParams, "btnSelectParams");
            this.btnSelectParams.Name = "btnSelectParams";
            this.btnSelectParams.UseVisualStyleBackColor = true;
            this.btnSelectParams.Click += new System.EventHandler(this.btnSelectParams_Click);
            // 
            // tbParseParams
            // 
            resources.ApplyResources(this.tbParseParams, "tbParseParams");
            this.tbParseParams.Controls.Add(this.tpFileFormat);
            this.tbParseParams.Name = "tbParseParams";
            this.tbParseParams.SelectedIndex = 0;
            // 
            // tpFileFormat
            // 
            resources.ApplyResources(this.tpFileFormat, "tpFileFormat");
            this.tpFileFormat.Controls.Add(this.grdFileFormat);
            this.tpFileFormat.Name = "tpFileFormat";
            this.tpFileFormat.UseVisualStyleBackColor = true;
            // 
            // grdFileFormat
            // 
            resources.ApplyResources(this.grdFileFormat, "grdFileFormat");
            this.grdFileFormat.AllowUserToAddRows = false;
            this.grdFileFormat.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdFileFormat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdFileFormat.Name = "grdFileFormat";
            this.grdFileFormat.RowTemplate.Height = 23;
            this.grdFileFormat.VirtualMode = true;
            this.grdFileFormat.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.GridCellMouseMove);
            this.grdFileFormat.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdFileFormat_CellValidated);
            this.grdFileFormat.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdFileFormat_CellValidating);
            this.grdFileFormat.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.HideWhenColumnWidthChanged);
            this.grdFileFormat.CurrentCellChanged += new System.EventHandler(this.CellShowList);
            this.grdFileFormat.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grdFileFormat_EditingControlShowing);
            this.grdFileFormat.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.grdFileFormat_RowPostPaint);
            this.grdFileFormat.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HideWhenScroll);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblParamFile
            // 
            resources.ApplyResources(this.lblParamFile, "lblParamFile");
            this.lblParamFile.Name = "lblParamFile";
            // 
            // tbParams
            // 
            resources.ApplyResources(this.tbParams, "tbParams");
            this.tbParams.Controls.Add(this.tpFileFormatSelect);
            this.tbParams.Controls.Add(this.tpOther);
            this.tbParams.Controls.Add(this.tpExample);
            this.tbParams.Name = "tbParams";
            this.tbParams.SelectedIndex = 0;
            // 
            // tpFileFormatSelect
            // 
            resources.ApplyResources(this.tpFileFormatSelect, "tpFileFormatSelect");
            this.tpFileFormatSelect.BackColor = System.Drawing.Color.Transparent;
            this.tpFileFormatSelect.Controls.Add(this.gbFileFormat);
            this.tpFileFormatSelect.Name = "tpFileFormatSelect";
            this.tpFileFormatSelect.UseVisualStyleBackColor = true;
            // 
            // gbFileFormat
            // 
            resources.ApplyResources(this.gbFileFormat, "gbFileFormat");
            this.gbFileFormat.BackColor = System.Drawing.Color.Transparent;
            this.gbFileFormat.Controls.Add(this.chkSeperate);
            this.gbFileFormat.Controls.Add(this.txtCSVDataStart);
            this.gbFileFormat.Controls.Add(this.lblCSVDataStart);
            this.gbFileFormat.Controls.Add(this.txtExcelDataStart);
            this.gbFileFormat.Controls.Add(this.lblExcelDataStart);
            this.gbFileFormat.Controls.Add(this.txtSeperator);
            this.gbFileFormat.Controls.Add(this.txtSheetIndex);
            this.gbFileFormat.Controls.Add(this.lblSheetIndex);
            this.gbFileFormat.Controls.Add(this.rbCSV);
            this.gbFileFormat.Controls.Add(this.rbExcel);
            this.gbFileFormat.Name = "gbFileFormat";
            this.gbFileFormat.TabStop = false;
            // 
            // chkSeperate
            // 
            resources.ApplyResources(this.chkSeperate, "chkSeperate");
            this.chkSeperate.Name = "chkSeperate";
            this.chkSeperate.UseVisualStyleBackColor = true;
            this.chkSeperate.CheckedChanged += new System.EventHandler(this.chkSeperate_CheckedChanged);
            // 
            // txtCSVDataStart
            // 
            resources.ApplyResources(this.txtCSVDataStart, "txtCSVDataStart");
            this.txtCSVDataStart.Name = "txtCSVDataStart";
            this.txtCSVDataStart.Leave += new System.EventHandler(this.txtCSVDataStart_Leave);
            // 
            // lblCSVDataStart
            // 
            resources.ApplyResources(this.lblCSVDataStart, "lblCSVDataStart");
            this.lblCSVDataStart.Name = "lblCSVDataStart";
            // 
            // txtExcelDataStart
            // 
            resources.ApplyResources(this.txtExcelDataStart, "txtExcelDataStart");
            this.txtExcelDataStart.Name = "txtExcelDataStart";
            this.txtExcelDataStart.Leave += new System.EventHandler(this.txtExcelDataStart_Leave);
            // 
            // lblExcelDataStart
            // 
            resources.ApplyResources(this.lblExcelDataStart, "lblExcelDataStart");
            this.lblExcelDataStart.Name = "lblExcelDataStart";
            // 
            // txtSeperator
            // 
            resources.ApplyResources(this.txtSeperator, "txtSeperator");
            this.txtSeperator.Name = "txtSeperator";
            this.txtSeperator.Leave += new System.EventHandler(this.txtSeperate_Leave);
            // 
            // txtSheetIndex
            // 
            resources.ApplyResources(this.txtSheetIndex, "txtSheetIndex");
            this.txtSheetIndex.Name = "txtSheetIndex";
            this.txtSheetIndex.Leave += new System.EventHandler(this.txtSheetIndex_Leave);
            // 
            // lblSheetIndex
            // 
            resources.ApplyResources(this.lblSheetIndex, "lblSheetIndex");
            this.lblSheetIndex.Name = "lblSheetIndex";
            // 
            // rbCSV
            // 
            resources.ApplyResources(this.rbCSV, "rbCSV");
            this.rbCSV.Name = "rbCSV";
            this.rbCSV.UseVisualStyleBackColor = true;
            this.rbCSV.CheckedChanged += new System.EventHandler(this.rbExcel_CheckedChanged);
            // 
            // rbExcel
            // 
            resources.ApplyResources(this.rbExcel, "rbExcel");
            this.rbExcel.Checked = true;
            this.rbExcel.Name = "rbExcel";
            this.rbExcel.TabStop = true;
            this.rbExcel.UseVisualStyleBackColor = true;
            this.rbExcel.CheckedChanged += new System.EventHandler(this.rbExcel_CheckedChanged);
            // 
            // tpOther
            // 
            resources.ApplyResources(this.tpOther, "tpOther");
            this.tpOther.BackColor = System.Drawing.Color.Transparent;
            this.tpOther.Controls.Add(this.gbOtherParams);
            this.tpOther.Name = "tpOther";
            this.tpOther.UseVisualStyleBackColor = true;
            // 
            // gbOtherParams
            // 
            resources.ApplyResources(this.gbOtherParams, "gbOtherParams");
            this.gbOtherParams.Controls.Add(this.btnBakFile);
            this.gbOtherParams.Controls.Add(this.txtBakFolder);
            this.gbOtherParams.Controls.Add(this.chkBackup);
            this.gbOtherParams.Controls.Add(this.txtDelayTime);
            this.gbOtherParams.Controls.Add(this.chkDelay);
            this.gbOtherParams.Name = "gbOtherParams";
            this.gbOtherParams.TabStop = false;
            // 
            // btnBakFile
            // 
            resources.ApplyResources(this.btnBakFile, "btnBakFile");
            this.btnBakFile.Name = "btnBakFile";
            this.btnBakFile.UseVisualStyleBackColor = true;
            this.btnBakFile.Click += new System.EventHandler(this.btnBakFile_Click);
            // 
            // txtBakFolder
            // 
            resources.ApplyResources(this.txtBakFolder, "txtBakFolder");
            this.txtBakFolder.Name = "txtBakFolder";
            this.txtBakFolder.Leave += new System.EventHandler(this.txtBakFolder_Leave);
            // 
            // chkBackup
            // 
            resources.ApplyResources(this.chkBackup, "chkBackup");
            this.chkBackup.Name = "chkBackup";
            this.chkBackup.UseVisualStyleBackColor = true;
            this.chkBackup.CheckedChanged += new System.EventHandler(this.chkBackup_CheckedChanged);
            // 
            // txtDelayTime
            // 
            resources.ApplyResources(this.txtDelayTime, "txtDelayTime");
            this.txtDelayTime.Name = "txtDelayTime";
            this.txtDelayTime.Leave += new System.EventHandler(this.txtDelayTime_Leave);
            // 
            // chkDelay
            // 
            resources.ApplyResources(this.chkDelay, "chkDelay");
            this.chkDelay.Name = "chkDelay";
            this.chkDelay.UseVisualStyleBackColor = true;
            this.chkDelay.CheckedChanged += new System.EventHandler(this.chkDelay_CheckedChanged);
            // 
            // tpExample
            // 
            resources.ApplyResources(this.tpExample, "tpExample");
            this.tpExample.Controls.Add(this.gbExample);
            this.tpExample.Name = "tpExample";
            this.tpExample.UseVisualStyleBackColor = true;
            // 
            // gbExample
            // 
            resources.ApplyResources(this.gbExample, "gbExample");
            this.gbExample.Controls.Add(this.txtUserText);
            this.gbExample.Controls.Add(this.txtSeperateText);
            this.gbExample.Controls.Add(this.lblSeperatedText);
            this.gbExample.Controls.Add(this.lblUserText);
            this.gbExample.Name = "gbExample";
            this.gbExample.TabStop = false;
            // 
            // txtUserText
            // 
            resources.ApplyResources(this.txtUserText, "txtUserText");
            this.txtUserText.Name = "txtUserText";
            this.txtUserText.TextChanged += new System.EventHandler(this.txtUserText_TextChanged);
            // 
            // txtSeperateText
            // 
            resources.ApplyResources(this.txtSeperateText, "txtSeperateText");
            this.txtSeperateText.BackColor = System.Drawing.Color.White;
            this.txtSeperateText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSeperateText.DetectUrls = false;
            this.txtSeperateText.Name = "txtSeperateText";
            this.txtSeperateText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeperateText_KeyDown);
            this.txtSeperateText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSeperateText_KeyPress);
            // 
            // lblSeperatedText
            // 
            resources.ApplyResources(this.lblSeperatedText, "lblSeperatedText");
            this.lblSeperatedText.Name = "lblSeperatedText";
            // 
            // lblUserText
            // 
            resources.ApplyResources(this.lblUserText, "lblUserText");
            this.lblUserText.Name = "lblUserText";
            // 
            // FrmImportConfigForFile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbParams);
            this.Controls.Add(this.lblParamFile);
            this.Controls.Add(this.gbParseParams);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmImportConfigForFile";
            this.Load += new System.EventHandler(this.FrmConfig_Load);
            this.gbParseParams.ResumeLayout(false);
            this.tbParseParams.ResumeLayout(false);
            this.tpFileFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFileFormat)).EndInit();
            this.tbParams.ResumeLayout(false);
            this.tpFileFormatSelect.ResumeLayout(false);
            this.gbFileFormat.ResumeLayout(false);
            this.gbFileFormat.PerformLayout();
            this.tpOther.ResumeLayout(false);
            this.gbOtherParams.ResumeLayout(false);
            this.gbOtherParams.PerformLayout();
            this.tpExample.ResumeLayout(false);
            this.gbExample.ResumeLayout(false);
            this.gbExample.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.GroupBox gbParseParams;
        private System.Windows.Forms.Label lblParamFile;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TabControl tbParams;
        private System.Windows.Forms.TabPage tpFileFormatSelect;
        private System.Windows.Forms.GroupBox gbFileFormat;
        private System.Windows.Forms.TextBox txtCSVDataStart;
        private System.Windows.Forms.Label lblCSVDataStart;
        private System.Windows.Forms.TextBox txtExcelDataStart;
        private System.Windows.Forms.Label lblExcelDataStart;
        private System.Windows.Forms.TextBox txtSeperator;
        private System.Windows.Forms.TextBox txtSheetIndex;
        private System.Windows.Forms.Label lblSheetIndex;
        private System.Windows.Forms.RadioButton rbCSV;
        private System.Windows.Forms.RadioButton rbExcel;
        private System.Windows.Forms.TabPage tpOther;
        private System.Windows.Forms.GroupBox gbOtherParams;
        private System.Windows.Forms.Button btnBakFile;
        private System.Windows.Forms.TextBox txtBakFolder;
        private System.Windows.Forms.CheckBox chkBackup;
        private System.Windows.Forms.TextBox txtDelayTime;
        private System.Windows.Forms.CheckBox chkDelay;
        private System.Windows.Forms.TabControl tbParseParams;
        private System.Windows.Forms.TabPage tpFileFormat;
        private System.Windows.Forms.DataGridView grdFileFormat;
        private System.Windows.Forms.Button btnSaveAsParams;
        private System.Windows.Forms.Button btnSelectParams;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.CheckBox chkSeperate;
        private System.Windows.Forms.TabPage tpExample;
        private System.Windows.Forms.GroupBox gbExample;
        private System.Windows.Forms.Label lblSeperatedText;
        private System.Windows.Forms.Label lblUserText;
        private System.Windows.Forms.RichTextBox txtSeperateText;
        private System.Windows.Forms.TextBox txtUserText;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.Button btnDefault;
    }
}
