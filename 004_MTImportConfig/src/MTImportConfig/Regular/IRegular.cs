namespace MTImportConfig.Regular
{
    /// <summary>
    /// 正则表达式接口
    /// </summary>
    public interface IRegular
    {
        /// <summary>
        /// 描述
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// 遍历文件时，可以知道该文件如果要使用本映射规则的话，需要输入的变量是什么
        /// </summary>
        string ToolTip { get; }

        /// <summary>
        /// 执行规则
        /// </summary>
        /// <param name="fieldValue">记录来自文件中的数据</param>
        /// <param name="fieldEntity"></param>
        /// <param name="dataSet">已经处理过数据被存放在该DataSet中，供后续处理时查询</param>
        /// <returns></returns>
        string Execue(string fieldValue, FieldEntity fieldEntity, System.Data.DataSet dataSet);
    }
}
