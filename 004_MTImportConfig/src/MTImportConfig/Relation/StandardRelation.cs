/*
 * Finds a field's current value by scanning the data set's tables and columns for a column named
 * like the field, then reading that column in the table's last row as a string.
 */
using System.Data;
using MTImportConfig.Relation;

namespace MTImportConfig.Relation
{
    /// <summary>
    /// 无变化的映射关系
    /// </summary>
    public class StandardRelation : IRelation
    {
        /// <summary>
        /// 查询关系的具体实现
        /// </summary>
        /// <param name="dataSet">输入的数据集</param>
        /// <param name="fieldEntity"></param>
        /// <returns>如果数据集中没有需要查询的字段则返回空值</returns>
        public string Execue(DataSet dataSet, FieldEntity fieldEntity)
        {
            // If several tables share the column name, the first match in table order wins.
            foreach(DataTable dt in dataSet.Tables)
                foreach (DataColumn dc in dt.Columns)
                {
                    // The name match is exact and case-sensitive.
                    if (dc.ColumnName == fieldEntity.FieldName)
                        return dt.Rows[dt.Rows.Count-1][dc].ToString();
                }
            // An empty string means no column matched.
            return "";
        }
    }
}
