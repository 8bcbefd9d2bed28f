using System.Data;

namespace MTAutoImportManager.MTImportConfig
{
    /// <summary>
    /// The typed data set of the parse parameters (ParseParam.xml) and of the field list
    /// (FieldList.xml). FileFormat comes first: the import manager scans Tables[0] for the mapped
    /// fields. FileFormat and the field-list tables PLU and ET share the field columns.
    /// </summary>
    public class ParseParamDS : DataSet
    {
        private static readonly string[] FieldColumns = { "FieldCaption", "FieldName", "FieldBelongs", "FieldLength", "FieldType", "FieldRegular", "FieldRegularDesc", "FieldDefault", "FieldRelation" };

        private static readonly string[] FileSettingColumns = { "IsBackup", "BakFolder", "ExcelDataStart", "SheetIndex", "CSVDataStart", "Seperator", "UseSeperator", "ParseAssembly", "ParseMethod", "ParamFile" };

        public ParseParamDS()
        {
            this.DataSetName = "ParseParamDS";
            AddTable( "FileFormat", FieldColumns );
            AddTable( "FileSetting", FileSettingColumns );
            AddTable( "PLU", FieldColumns );
            AddTable( "ET", FieldColumns );
        }

        private void AddTable( string name, string[] columns )
        {
            DataTable table = this.Tables.Add( name );
            foreach ( string column in columns )
            {
                table.Columns.Add( column, typeof( string ) );
            }
        }
    }
}
