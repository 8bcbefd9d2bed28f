/*
 * Maps a field value to "1" or "0" for Boolean fields. The result is "1" only when the value
 * equals Description, ignoring case.
 */
using System;
using MTImportConfig.Regular.RegularAttribute;
using BrasaLor;
using System.Data;
using System.ComponentModel;

namespace MTImportConfig.Regular
{
    [AttributeForDataGridView( true, false )]
    public class BooleanRegular : IRegular
    {
        private string _toolTip = MulUtilty.GetPrompt( "Str_BooleanRegularToolTip" );
        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        #region IRegular 成员

        public string ToolTip
        {
            get { return _toolTip; }
        }

        public string Execue( string fieldValue, FieldEntity fieldEntity, DataSet dataSet )
        {
            // For example, FieldType "Boolean" gives "system.boolean", which matches the lowered
            // typeof(bool) name. Any other field type yields "0" whatever the value is.
            string fieldType = "system." + fieldEntity.FieldType;

            if ( fieldType.ToLower() != typeof( System.Boolean ).ToString().ToLower() )
            {
                return "0";
            }

            // fieldValue and Description must be non-null here. For example, with Description
            // "Yes", "YES" gives "1" and "No" gives "0".
            if ( fieldValue.ToLower() == Description.ToLower() )
            {
                return "1";
            }

            return "0";
        }

        #endregion
    }
}
