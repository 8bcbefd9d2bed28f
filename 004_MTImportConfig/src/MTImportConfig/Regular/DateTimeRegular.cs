/*
 * Turns a field value into date-time text in the pattern "yyyy-MM-dd HH:mm:ss" when its template
 * field is a date type. For other field types, or for values that cannot be parsed, it returns
 * DateTime.MinValue in that same pattern.
 */
namespace MTImportConfig.Regular
{
    using System;
    using System.Data;
    using System.Globalization;
    using MTImportConfig.Regular.RegularAttribute;
    using BrasaLor;

    /// <summary>
    /// 转换时间格式。
    /// </summary>
    [AttributeForDataGridView(false, false)]
    public class DateTimeRegular : IRegular
    {
        private string _description;
        private string _toolTip = MulUtilty.GetPrompt("Str_DateTimeRegularToolTip");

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
            // FieldType is matched case-insensitively against System.DateTime with the namespace
            // put in front, so "DateTime" or "datetime" pass and anything else takes the fallback
            // below.
            string type = "system." + fieldEntity.FieldType;

            if (type.ToLower() != typeof(System.DateTime).ToString().ToLower())
            {
                return DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
            }

            string result;
            try
            {
                // Parsing with en-US rules means slash forms are read month first, whatever the
                // machine's culture.
                IFormatProvider culture = new CultureInfo("en-US", true);
                DateTime date = System.DateTime.Parse(fieldValue, culture);
                result = date.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception)
            {
                // A null, empty or malformed value raises no error to the caller; it becomes the
                // MinValue text.
                result = DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
            }

            return result;
        }
    }
}
