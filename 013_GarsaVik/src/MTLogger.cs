/*
 * Routes log messages to log4net loggers by severity. Overloads without a logger name look one
 * stack frame up and use the calling method's declaring type as the name, falling back to a fixed
 * name if that lookup fails. Overloads without a level use Info. Every overload ends in one of the
 * two four-argument methods, which choose the log4net call from the level.
 */
using System;
using log4net;
using System.Diagnostics;

// MTAutoImportManager's parsers log through this logger as PRIRONOR.Framework.LogManager.MTLogger.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MTAutoImportManager")]

namespace GarsaVik
{
    internal class MTLogger
    {
        public static void WriteLog(string logMsg)
        {
            // Used as the logger name when the caller's type cannot be found.
            string logger = "PRIRONOR.Framework.LogManager.MTLogger";
            try
            {
                StackTrace st = new StackTrace(true);
                StackFrame sf = st.GetFrame(1);
                if (sf != null)
                {
                    // DeclaringType can be null for some frames; the resulting exception is caught
                    // below and the fixed name is kept.
                    logger = sf.GetMethod().DeclaringType.FullName;
                }
            }
            catch (Exception)
            {
            }
            WriteLog(logger, logMsg, null, LogLevel.Info);
        }

        public static void WriteLog(string logMsg, LogLevel level)
        {
            string logger = "PRIRONOR.Framework.LogManager.MTLogger";
            try
            {
                StackTrace st = new StackTrace(true);
                // Frame 0 is this method and frame 1 is its caller. For example, a call from
                // Communication_Internet.Open gives the logger name
                // "GarsaVik.Communication.Communication_Internet".
                StackFrame sf = st.GetFrame(1);
                if (sf != null)
                {
                    logger = sf.GetMethod().DeclaringType.FullName;
                }
            }
            catch (Exception)
            {
            }
            WriteLog(logger, logMsg, null, level);
        }

        public static void WriteLog(string logger, string logMsg)
        {
            WriteLog(logger, logMsg, null, LogLevel.Info);
        }

        public static void WriteLog(string logger, string logMsg, LogLevel level)
        {
            WriteLog(logger, logMsg, null, level);
        }

        public static void WriteLog(string logMsg, Exception ex)
        {
            string logger = "PRIRONOR.Framework.LogManager.MTLogger";
            try
            {
                StackTrace st = new StackTrace(true);
                StackFrame sf = st.GetFrame(1);
                if (sf != null)
                {
                    logger = sf.GetMethod().DeclaringType.FullName;
                }
            }
            catch (Exception)
            {
            }
            WriteLog(logger, logMsg, ex, LogLevel.Info);
        }

        public static void WriteLog(string logMsg, Exception ex, LogLevel level)
        {
            string logger = "PRIRONOR.Framework.LogManager.MTLogger";
            try
            {
                StackTrace st = new StackTrace(true);
                StackFrame sf = st.GetFrame(1);
                if (sf != null)
                {
                    logger = sf.GetMethod().DeclaringType.FullName;
                }
            }
            catch (Exception)
            {
            }
            WriteLog(logger, logMsg, ex, level);
        }

        public static void WriteLog(string logger, string logMsg, Exception ex)
        {
            WriteLog(logger, logMsg, ex, LogLevel.Info);
        }

        /// <summary>
        /// OFF writes nothing and All writes at Fatal; a level outside the listed cases falls
        /// through the switch and is dropped without notice.
        /// </summary>
        public static void WriteLog(string logger, string logMsg, Exception ex, LogLevel level)
        {
            // The logger is looked up by name on every call; ex is null when an overload without
            // an exception forwards here.
            ILog log = LogManager.GetLogger(logger);

            switch (level)
            {
                case LogLevel.OFF:
                    return;
                case LogLevel.Fatal:
                    log.Fatal(logMsg, ex);
                    return;
                case LogLevel.Error:
                    log.Error(logMsg, ex);
                    return;
                case LogLevel.Warning:
                    log.Warn(logMsg, ex);
                    return;
                case LogLevel.Info:
                    log.Info(logMsg, ex);
                    return;
                case LogLevel.Debug:
                    log.Debug(logMsg, ex);
                    return;
                case LogLevel.All:
                    log.Fatal(logMsg, ex);
                    return;
            }
        }

        /// <summary>
        /// Takes the level as an int and compares it with LogLevel's values. There is no OFF case
        /// here, so a number matching none of the listed levels writes nothing.
        /// </summary>
        public static void WriteLog(string logger, string logMsg, Exception ex, int level)
        {
            ILog log = LogManager.GetLogger(logger);

            switch (level)
            {
                case (int)LogLevel.Fatal:
                    log.Fatal(logMsg, ex);
                    return;
                case (int)LogLevel.Error:
                    log.Error(logMsg, ex);
                    return;
                case (int)LogLevel.Warning:
                    log.Warn(logMsg, ex);
                    return;
                case (int)LogLevel.Info:
                    log.Info(logMsg, ex);
                    return;
                case (int)LogLevel.Debug:
                    log.Debug(logMsg, ex);
                    return;
                case (int)LogLevel.All:
                    log.Fatal(logMsg, ex);
                    return;
            }
        }
    }
}
