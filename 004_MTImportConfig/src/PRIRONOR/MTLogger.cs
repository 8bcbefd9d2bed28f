using System;
using System.Diagnostics;
using System.Reflection;

namespace PRIRONOR.Framework.LogManager
{
    /// <summary>
    /// The framework's log4net logger that the parsers call. It is the scale agent's logger,
    /// GarsaVik.MTLogger (whose fallback logger name is this class's full name), reached by name so
    /// that this assembly needs no reference to the agent program. Like it, the logger is named
    /// after the calling class. Where GarsaVik is not beside this assembly nothing is logged.
    /// </summary>
    public class MTLogger
    {
        private static readonly Type _logger = Type.GetType("GarsaVik.MTLogger, GarsaVik");

        public static void WriteLog(string logMsg)
        {
            if (_logger != null)
            {
                _logger.GetMethod("WriteLog", new Type[] { typeof(string), typeof(string) })
                    .Invoke(null, new object[] { new StackFrame(1).GetMethod().DeclaringType.FullName, logMsg });
            }
        }
    }
}
