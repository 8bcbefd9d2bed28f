using System.Data;
using MTAutoImportManager;
using MTImport;


namespace MTParseFile
{
    /// <summary>
    /// 解析文件出错
    /// </summary>
    /// <param name="errorLine">发生错误的行</param>
    public delegate void ParseError(long errorLine);

	/// <summary>
	/// 正在解析文件
	/// </summary>
	/// <param name="parsedLine">已解析的行</param>
	/// <param name="errorLine">发生错误的行</param>
	public delegate void ParsingFileHandler(long parsedLine, long errorLine);

	/// <summary>
	/// 文件解析完毕
	/// </summary>
	/// <param name="parsedLine">已解析的行</param>
	/// <param name="errorLine">发生错误的行</param>
	public delegate void ParsedFileHandler(long parsedLine, long errorLine);


	/// <summary>
	/// 文件访问接口
	/// </summary>
	public interface IParseFile
	{
		/// <summary>
		/// 解析文件时触发
		/// </summary>
        event ParsingFileHandler OnParsingFile;

		/// <summary>
		/// 解析完文件触发
		/// </summary>
        event ParsedFileHandler OnParsedFile;

        /// <summary>
        /// 出错时触发，须实现IParseFile的类需要触发本事件
        /// </summary>
        event ParseError OnParseError;

        /// <summary>
        /// 解析文件
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        DataSet ParseFile(object args);
        /// <summary>
        /// Overload taking parsed-file information instead of an untyped argument; implementers
        /// must raise OnParseError for bad lines.
        /// </summary>
        DataSet ParseFile(MTAutoImportParsedInfo parsedInfo);
	}
}
