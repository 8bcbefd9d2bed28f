/*
 * Passes a field value through unchanged, except that an empty value, or one equal to Description
 * ignoring case, is returned as "-999".
 */
using System.Data;
using MTImportConfig.Regular.RegularAttribute;
using BrasaLor;
using System.ComponentModel;

namespace MTImportConfig.Regular
{
    [AttributeForDataGridView( true, false )]
    public class SellByDaysRegular : IRegular
    {
        private string _toolTip = MulUtilty.GetPrompt( "Str_SellByDaysRegularToolTip" );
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
            // The empty check comes first, so an empty value gives "-999" even when Description is
            // empty.
            if ( string.IsNullOrEmpty( fieldValue ) )
            {
                return "-999";
            }
            else if ( string.IsNullOrEmpty( this.Description ) )
            {
                return fieldValue;
            }
            else
            {
                // For example, with Description "none", "NONE" returns "-999" and "7" returns "7".
                // An empty Description switches the match off entirely.
                if ( string.Compare( fieldValue, Description, true ) == 0 )
                {
                    return "-999";
                }
                else
                {
                    return fieldValue;
                }
            }
        }

        #endregion
    }
}
