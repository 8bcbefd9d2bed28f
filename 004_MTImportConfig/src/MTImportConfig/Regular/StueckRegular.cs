/*
 * Turns a field into "0" or "1". It gives "0" only when the field's FieldType names Boolean and
 * the value equals Description ignoring case. For example, FieldType "Boolean", Description "yes"
 * and value "YES" give "0". Value "no", or any non-Boolean field type, gives "1".
 */
using System;
using System.Data;

using MTImportConfig.Regular.RegularAttribute;
using MTImportConfig.Regular;
using BrasaLor;

namespace MTImportConfig.Regular
{
    [AttributeForDataGridView(true, false)]
    public class StueckRegular : IRegular
    {
        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _toolTip = MulUtilty.GetPrompt("Str_StueckRegularToolTip");
        public string ToolTip
        {
            get { return _toolTip; }
        }

        public string Execue(string fieldValue, FieldEntity fieldEntity, DataSet dataSet)
        {
            // Prefixing "system." and lowering both sides lets a FieldType such as "Boolean" or
            // "boolean" match "System.Boolean".
            string type = "system." + fieldEntity.FieldType;
            if (type.ToLower() != typeof(System.Boolean).ToString().ToLower())
            {
                return "1";
            }
            // Both strings are lowered with the current culture before the comparison, which makes
            // the match case-insensitive.
            if (fieldValue.ToLower() == Description.ToLower())
            {
                return "0";
            }
            return "1";
        }
    }
}
