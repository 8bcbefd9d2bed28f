using System.Data;

namespace MTParseFile
{
    /// <summary>
    /// 解析转换文件的抽象类
    /// </summary>
    public abstract class AbstractParseFile
    {
        /// <summary>
        /// The name passed in is kept for subclasses, and ParseCSVFile passes its business code
        /// here.
        /// </summary>
        public AbstractParseFile(string name)
        {
            ParseName = name;
        }

        /// <summary>
        /// 解析文件返回DataSet，成功与错误的条数记录在parsedInfo中
        /// </summary>
        /// <param name="parsedInfo"></param>
        /// <returns></returns>
        public abstract DataSet ParseFile(MTAutoImportManager.MTAutoImportParsedInfo parsedInfo);

        /// <summary>
        /// 解析文件返回DataSet，不包含错误信息
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public abstract DataSet ParseFile(object args);

        /// <summary>
        /// 解析文件出错通知
        /// </summary>
        public _ParseError ParseError;

        /// <summary>
        /// 解析文件完毕通知
        /// </summary>
        public _ParsedFile ParsedFile;

        protected string ParseName;
    }
}
