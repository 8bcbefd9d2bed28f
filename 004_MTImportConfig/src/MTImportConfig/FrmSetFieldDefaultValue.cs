using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace MTAutoImportManager.MTImportConfig
{
    /// <summary>
    /// 设置字段的默认值: edits FieldDefault of the mapped fields, the FileFormat rows of the parse
    /// parameters in Setting.Config. Save in the parameter form writes them to the parameter file.
    /// </summary>
    public partial class FrmSetFieldDefaultValue : Form
    {
        /// <summary>
        /// The FileFormat rows in the order of the field list, one per list entry.
        /// </summary>
        List<DataRow> _fieldRows = new List<DataRow>();

        public FrmSetFieldDefaultValue()
        {
            InitializeComponent();
        }

        private void FrmSetFieldDefaultValue_Load(object sender, EventArgs e)
        {
            foreach (DataRow dr in MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"].Rows)
            {
                // Deleted rows and the blank entry row carry no field.
                if (dr.RowState == DataRowState.Deleted || string.IsNullOrEmpty(dr["FieldName"].ToString()))
                {
                    continue;
                }
                _fieldRows.Add(dr);
                cboField.Items.Add(dr["FieldCaption"].ToString());
            }

            if (cboField.Items.Count > 0)
            {
                cboField.SelectedIndex = 0;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtDefault.Text = _fieldRows[cboField.SelectedIndex]["FieldDefault"].ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _fieldRows[cboField.SelectedIndex]["FieldDefault"] = txtDefault.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
