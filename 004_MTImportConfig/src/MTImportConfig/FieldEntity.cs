/*
 * Plain data holder for one import field: its caption, name, owning tables, type, length and
 * default. It also carries two optional strategies, an IRegular that reformats a raw value and an
 * IRelation that recomputes the value after the row is stored.
 */
using MTImportConfig.Regular;
using MTImportConfig.Relation;

namespace MTImportConfig
{
    public class FieldEntity
    {
        private string _fieldCaption;       //字段说明
        private string _fieldName;          //字段名称
        /// <summary>
        /// Each name must be a destination table; ExecueRegular writes the formatted value into
        /// that table's new row.
        /// </summary>
        private string[] _fieldBelongs;     //字段所属表
        private string _fieldType;          //字段类型
        /// <summary>
        /// Set to 0 when the parameter row leaves the length blank.
        /// </summary>
        private int _fieldLength;           //字段长度
        /// <summary>
        /// Copied into FieldRegular.Description before each formatting call.
        /// </summary>
        private string _fieldRegularDesc;   //字段正则表达式说明
        private IRegular _fieldRegular;     //字段正则表达式
        private string _fieldDefault;       //字段默认值
        /// <summary>
        /// When null, the field keeps its formatted value; ParseValue only runs relations for
        /// fields that have one.
        /// </summary>
        private IRelation _fieldRelation;   //字段级联

        public string FieldCaption
        {
            get { return _fieldCaption; }
            set { _fieldCaption = value; }
        }
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        public string[] FieldBelongs
        {
            get { return _fieldBelongs; }
            set { _fieldBelongs = value; }
        }
        public string FieldType
        {
            get { return _fieldType; }
            set { _fieldType = value; }
        }
        public int FieldLength
        {
            get { return _fieldLength; }
            set { _fieldLength = value; }
        }
        public string FieldRegularDesc
        {
            get { return _fieldRegularDesc; }
            set { _fieldRegularDesc = value; }
        }
        public IRegular FieldRegular
        {
            get { return _fieldRegular; }
            set { _fieldRegular = value; }
        }
        public string FieldDefault
        {
            get { return _fieldDefault; }
            set { _fieldDefault = value; }
        }
        public IRelation FieldRelation
        {
            get { return _fieldRelation; }
            set { _fieldRelation = value; }
        }
    }
}
