using System.Data;

namespace MTImportConfig.Relation
{
    /// <summary>
    /// 关系接口
    /// </summary>
    public interface IRelation
    {
        /// <summary>
        /// 查询关系的具体实现
        /// </summary>
        /// <param name="dataSet">输入的数据集</param>
        /// <param name="fieldEntity"></param>
        /// <returns>如果数据集中没有需要查询的字段则返回空值</returns>
        string Execue(DataSet dataSet, FieldEntity fieldEntity);
    }
}
