/*
 * Holds one shared ImportConfigForFile behind the static Setting instance, and the private
 * constructor keeps that instance the only one. Config stays null until an Init overload runs, and
 * each Init call replaces it, so any code that reads Setting.Config needs an Init first.
 */
using System.Security.Cryptography;
using BrasaLor;
using MTImportConfig;

namespace MTAutoImportManager
{
    /// <summary>
    /// 获取Config的单例对象
    /// </summary>
    public class MTAutoImportSetting
    {
        public ImportConfigForFile Config;
        private MTAutoImportSetting()
        {
        }

        /// <summary>
        /// 实例化，用于获取整体的输出参数
        /// </summary>
        public void Init(string code)
        {
            Config = new ImportConfigForFile(code);
        }

        /// <summary>
        /// 实例化，用于获取整体的输出参数
        /// </summary>
        public void Init(MTAutoImportParams param)
        {
            Config = new ImportConfigForFile(param); 
        }

        public static readonly MTAutoImportSetting Setting = new MTAutoImportSetting();
        
    }
}
