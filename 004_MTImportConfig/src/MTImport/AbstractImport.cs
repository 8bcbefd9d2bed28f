using System;
using System.IO;
using BrasaLor;
using MTAutoImportManager;

namespace MTImport
{
    /// <summary>
    /// 导入数据基类
    /// </summary>
    public abstract class AbstractImport : IImport
    {
        /// <summary>
        /// 导入后的本地文件
        /// </summary>
        protected string toFile = Utility.BaseDir + "\\Import.csv";

        /// <summary>
        /// Local copy that the rest of the process reads, overwritten on each import.
        /// </summary>
        protected AbstractImport()
        {
        }

        public abstract object Import(object args);

        /// <summary>
        /// 确保地址以"/"结尾
        /// </summary>
        /// <param name="urlName"></param>
        /// <returns></returns>
        protected virtual string CheckUrlName(string urlName)
        {
            string url = urlName;
            // Throws on an empty string, since Substring starts at -1.
            if (!string.Equals(url.Substring(url.Length - 1, 1), "/"))
            {
                url += "/";
            }
            return url;
        }

        /// <summary>
        /// 从配置中获取导入文件信息
        /// </summary>
        /// <returns></returns>
        protected virtual ImportFileEntity GetImportFileEntity()
        {
            string sourceFilePath = MTAutoImportSetting.Setting.Config.ImportParam.SourceFilePath;
            // Keeps the leading separator (backslash or slash): "C:\in\a.csv" gives "\a.csv";
            // GetFileName below strips it.
            string fileName = sourceFilePath.Substring(sourceFilePath.LastIndexOfAny(new char[] { '\\', '/' }));
            // Without a separator LastIndexOfAny is -1 and Substring throws, so the empty-folder
            // fallback only runs for paths starting with one.
            string importUrl = sourceFilePath.Substring(0, sourceFilePath.LastIndexOfAny(new char[] { '\\', '/' }));
            string userName = MTAutoImportSetting.Setting.Config.ImportParam.UserName;
            string password = MTAutoImportSetting.Setting.Config.ImportParam.Password;
            bool enableSsl = MTAutoImportSetting.Setting.Config.ImportParam.EnableSSL;

            ImportFileEntity entity = new ImportFileEntity();
            entity.FileName = Path.GetFileName(fileName);
            entity.ImportURL = importUrl;
            if (entity.ImportURL == "")
            {
                entity.ImportURL = Path.GetDirectoryName(fileName);
            }
            entity.UserName = userName;
            entity.Password = password;
            entity.EnableSsl = enableSsl;
            return entity;
        }
    }
}
