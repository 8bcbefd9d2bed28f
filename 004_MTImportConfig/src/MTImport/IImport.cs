namespace MTImport
{
	/// <summary>
	/// 数据导入接口
	/// </summary>
	public interface IImport
	{
		/// <summary>
		/// 导入执行器
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		object Import(object args);
	}
}
