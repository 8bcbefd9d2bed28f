namespace MTImportConfig
{
	/// <summary>
	/// 自动导入配置接口
	/// </summary>
	public interface IImportConfig
	{
		/// <summary>
		/// Read-only identifier for this configuration.
		/// </summary>
		string Code { get; }

		/// <summary>
		/// 解析方法名
		/// </summary>
		string ParseMethod {set; get; }

		/// <summary>
		/// 解析类名
		/// </summary>
		string ParseAssembly { set; get; }

		/// <summary>
		/// 导入方法名
		/// </summary>
		string ImportMethod { set; get; }

		/// <summary>
		/// 导入类名
		/// </summary>
		string ImportAssembly { set; get; }

		/// <summary>
		/// 输出方法名
		/// </summary>
		string OutputMethod { set; get; }

		/// <summary>
		/// 输出类名
		/// </summary>
		string OutputAssembly { set; get; }

		/// <summary>
		/// 导入时是否隐藏提示窗口
		/// </summary>
		bool IsDlgHide { set; get; }

		/// <summary>
		/// 文件有变化时，是否延时导入
		/// </summary>
		bool IsStartDelay { set; get; }

		/// <summary>
		/// 延时导入的时间
		/// </summary>
		int DelayTime { set; get; }

		/// <summary>
		/// Looks up a field by its display caption; the other lookup uses the field name, so
		/// callers must pick the key that matches what they hold.
		/// </summary>
		FieldEntity GetFieldEntityFromFieldCaption(string fieldCaption);

		/// <summary>
		/// Looks up a field by its column name, the name StandardRelation compares against
		/// DataColumn.ColumnName.
		/// </summary>
		FieldEntity GetFieldEntityFromFieldName(string fieldName);

		/// <summary>
		/// 加载配置
		/// </summary>
		/// <returns></returns>
		bool LoadSettings();

		/// <summary>
		/// 进行配置的保存
		/// </summary>
		/// <returns></returns>
		bool SaveSettings();

	}
}
