/*
 * Maps a field value to "-999" when it is empty, or when it equals Description ignoring case, and
 * otherwise passes it through. For example, with Description "none", "NONE" gives "-999" and "5"
 * gives "5". If Description is empty, only empty values are mapped.
 */
using System.Data;

using MTImportConfig.Regular.RegularAttribute;
using MTImportConfig.Regular;
using BrasaLor;

namespace MTImportConfig.Regular
{
    [AttributeForDataGridView(true, false)]
    public class BestBeforeDaysRegular : IRegular
    {
        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The tooltip text is fetched once, when the instance is constructed, by the key
        /// Str_BestBeforeDaysToolTip.
        /// </summary>
        private string _toolTip = MulUtilty.GetPrompt("Str_BestBeforeDaysToolTip");
        public string ToolTip
        {
            get { return _toolTip; }
        }

        public string Execue(string fieldValue, FieldEntity fieldEntity, DataSet dataSet)
        {
            if (string.IsNullOrEmpty(fieldValue)) { return "-999"; }
            // The empty check on fieldValue comes first, so an empty value gives "-999" even when
            // Description is unset.
            if (string.IsNullOrEmpty(Description)) { return fieldValue; }
            if (string.Compare(fieldValue, Description, true) == 0) { return "-999"; }
            return fieldValue;
        }
    }
}
