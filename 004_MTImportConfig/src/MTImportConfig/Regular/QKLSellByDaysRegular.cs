/*
 * Converts a four-digit code into a number: the first two digits are a count, and the last two
 * choose how it is read (00 keeps the count as it is, 01 multiplies it by 30).
 */
namespace MTImportConfig.Regular
{
    using System;
    using System.Data;
    using MTImportConfig.Regular.RegularAttribute;
    using BrasaLor;

    /// <summary>
    /// 浅口料QKL售卖时间转换正则
    /// </summary>
    [AttributeForDataGridView(false, false)]
    public class QKLSellByDaysRegular : IRegular
    {
        private string _description;
        private string _toolTip = MulUtilty.GetPrompt("Str_QKLSellByDaysRegularToolTip");

        /// <inheritdoc/>
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        /// <inheritdoc/>
        public string ToolTip
        {
            get
            {
                return _toolTip;
            }
        }

        /// <inheritdoc/>
        public string Execue(string fieldValue, FieldEntity fieldEntity, DataSet dataSet)
        {
            // Null becomes "0000" and short values are zero-padded, so "601" is read as "0601" and
            // gives 6 × 30 = "180", while "1500" gives "15".
            fieldValue = (fieldValue ?? string.Empty).PadLeft(4, '0');
            if (fieldValue.Length == 4)
            {
                if (Convert.ToInt16(fieldValue.Substring(2)) == 0)
                {
                    return Convert.ToInt32(fieldValue.Substring(0, 2)).ToString();
                }
                else if (Convert.ToInt16(fieldValue.Substring(2)) == 1)
                {
                    int days = Convert.ToInt32(fieldValue.Substring(0, 2)) * 30;
                    return days.ToString();
                }
            }

            // Other unit digits, such as "0012", and values longer than four characters come back
            // as the padded text unconverted; non-digit characters make Convert throw a
            // FormatException to the caller.
            return fieldValue;
        }
    }
}
