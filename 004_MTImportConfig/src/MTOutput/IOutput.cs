using System.Data;


namespace MTOutput
{
	/// <summary>
	/// Keys for the parameter dictionary passed to Output; each value is "1" or "0" telling the
	/// scale whether PLU or ET tables must be refreshed.
	/// </summary>
	public static class OutputParamDictionaryKey
	{
		/// <summary>
		/// 1表示PLU需要更新，0形示PLU不需要更新
		/// </summary>
		public const string PLUNeedUpdate = "PLUNeedUpdate";

		/// <summary>
		/// 1表示ET需要更新，0形示ET不需要更新
		/// </summary>
		public const string ETNeedUpdate = "ETNeedUpdate";

	}

	/// <summary>
	/// 数据输出接口
	/// </summary>
	public interface IOutput
	{
		/// <summary>
		/// 将数据集中的数据输出到磅秤中
		/// </summary>
		/// <param name="dataSet">输入的数据集</param>
        /// <param name="succeedLines">导入到数据库中的成功记录数</param>
        /// <param name="failedLines">导入失败的记录数: 重复值</param>
        /// <param name="Parameters">参数</param>
		/// <returns></returns>
		bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters);
	}
}
