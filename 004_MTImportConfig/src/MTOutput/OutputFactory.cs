using System;

namespace MTOutput
{
    /// <summary>
    /// 导出数据工厂类
    /// </summary>
    public class OutputFactory
    {
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="className"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static IOutput CreateInstance(string assemblyName, string className, string code)
        {
            try
            {
                // Null for an unknown class name or a failed load; callers must check. The code
                // parameter is not used.
                return (IOutput)System.Reflection.Assembly.Load(assemblyName).CreateInstance(className);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
