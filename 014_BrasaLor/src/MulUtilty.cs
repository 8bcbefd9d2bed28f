using System;
using System.Data;
using System.Resources;
using System.Text;
using System.Threading;
using System.Reflection;

namespace BrasaLor
{
    public class MulUtilty
    {
        /// <summary>
        /// 支持的语种 
        /// </summary>
        private enum SupportMul
        { 
            zh_CN,
            en_US,
            pl_PL,
            fa_IR
            ,
            ru_RU
        }
        /// <summary>
        /// 资源管理器
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("BrasaLor.MulPrompt", Assembly.GetExecutingAssembly());

        /// <summary>
        /// 系统支持的默认语种
        /// </summary>
        private static string defaultCulture = "en_US";
        /// <summary>
        /// 获取当前系统的语种
        /// </summary>
        public static string GetCurrentCulture()
        {
            // IETF tags use hyphens and enum names use underscores, so "pl-PL" becomes "pl_PL"
            // before matching against SupportMul.
            string cultureName = Thread.CurrentThread.CurrentCulture.IetfLanguageTag.Replace('-', '_');

            // Any culture not listed in SupportMul makes Enum.Parse throw, and the catch maps it
            // to defaultCulture ("en_US").
            try
            {
                //parse from string
                SupportMul culture = (SupportMul)Enum.Parse(typeof(SupportMul), cultureName);
                return culture.ToString();
            }
            catch
            {
                //parse error
                return defaultCulture;
            }

        }

        /// <summary>
        /// 根据语种获取提示内容
        /// </summary>
        public static string GetPrompt(string key)
        {
            return resourceManager.GetString(key, Thread.CurrentThread.CurrentCulture);
        }
    }
}
