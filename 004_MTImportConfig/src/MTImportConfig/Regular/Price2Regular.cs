/*
 * Formatter for prices stored as integers with an implied decimal point. Description holds the
 * number of decimal places, and Execue divides by that power of ten. Its AttributeForDataGridView
 * sets CanEdit to false, unlike PriceRegular.
 */
using System;
using System.Data;
using MTImportConfig.Regular.RegularAttribute;
using System.ComponentModel;
using BrasaLor;
using MTImportConfig;

namespace MTImportConfig.Regular
{
    /// <summary>
    /// ==============================
    /// 价格2（vk_preis2）的转换，从xml中读取小数点的位置，并进行转换
    /// ==============================
    /// </summary>

    [AttributeForDataGridView(false, false)]
    public class Price2Regular : IRegular
    {
        private string _toolTip = MulUtilty.GetPrompt("Str_PriceRegularToolTip");
        private string _description;

        /// <summary>
        /// 价格小数点位置参数
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                try
                {
                    // int.Parse normalizes the text, so " 2" is stored as "2"; any non-integer,
                    // null included, becomes "0".
                    _description = int.Parse(value).ToString();
                }
                catch (Exception ex)
                {
                    _description = "0";
                }
            }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
        }

        /// <summary>
        /// 格式化数据
        /// </summary>
        /// <param name="fieldValue">字段值</param>
        /// <param name="fieldEntity">字段属性</param>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public string Execue(string fieldValue, FieldEntity fieldEntity, DataSet dataSet)
        {
            try
            {
                int integer = int.Parse(fieldValue);
                int decimalPoint = Convert.ToInt32(this._description);
                // Example: "1250" with Description "2" gives 1250 / 100 = 12.5. An unset
                // Description converts to 0 and leaves the number as it is.
                double price = integer / Math.Pow(10, decimalPoint);
                return price.ToString();
            }
            catch (Exception ex)
            {
                // Input that is not a whole number, such as "12.50" or "", comes back unchanged.
                return fieldValue;
            }
        }
    }
}
