/*
 * Static helpers shared by the program: a Win32 window-to-process lookup, a loader that creates
 * instances of every concrete subclass of a type found in the DLLs of a folder, a check on the
 * launch arguments, and a logger that appends to one file per day under the entry assembly's Log
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
namespace TraceManager
{
    public static class MTUtils
    {
        /// <summary>
        /// Win32 call that returns the thread that created the window and writes the owning process
        /// ID to ID.
        /// </summary>
        [DllImport("User32.dll", CharSet=CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        public static T[] LoadComponents<T>(string path)
        {
            List<T> list = new List<T>();
            if (!Directory.Exists(path))
                return list.ToArray();

            // Only DLLs directly inside path are scanned; subfolders are ignored.
            string[] fileFullNames = Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly);
            Type tBase = typeof(T);

            foreach (string fileFullname in fileFullNames)
            {
                try
                {
                    Assembly dllFile = Assembly.LoadFrom(fileFullname);
                    foreach (Type type in dllFile.GetTypes())
                    {
                        // IsSubclassOf holds only for classes derived from T, so T itself and
                        // types that merely implement T as an interface are not picked up;
                        // CreateInstance by name needs a public parameterless constructor.
                        if ((type.IsClass) && (!type.IsAbstract) && (type.IsSubclassOf(tBase)))
                        {
                            T component = (T)dllFile.CreateInstance(type.FullName);
                            list.Add(component);
                        }
                    }
                }
                catch(Exception)
                {
                    // A DLL that fails to load, or a type that throws while being created, skips
                    // the rest of that file; components already created from it stay in the list.
                    continue;
                }
            }
            return list.ToArray();
        }

        public static bool AllowRun(string[] strArgs)
        {
            if (strArgs == null)
                return false;
            if (strArgs.Length == 0)
                return false;
            // Launch is allowed only when the first argument is exactly BW, compared
            // case-sensitively.
            if (strArgs[0] != "BW")
                return false;
            return true;
        }


        /// <summary>
        /// 追溯码日志
        /// </summary>
        /// <param name="strLogMessage"></param>
        public static void WriteLog(int nLogType, string strLogMessage)
        {
            string strLogFolder = string.Empty;
            if (nLogType == (int)LogType.Trace)
                strLogFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Log\Trace";

            if (nLogType == (int)LogType.PLUTrace)
                strLogFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Log\PLUTrace";

            if (!Directory.Exists(strLogFolder))
                Directory.CreateDirectory(strLogFolder);

            DateTime dt = DateTime.Now;

            // File name is year-month-day without zero padding, so each day gets its own log and
            // later writes on that day append to it.
            string filepath = string.Format("{0}\\{1}-{2}-{3}.log", strLogFolder, dt.Date.Year, dt.Date.Month, dt.Date.Day);

            // Any I/O failure while appending is swallowed so logging never interrupts the caller.
            try
            {
                FileStream fs = new FileStream(filepath, FileMode.Append);
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(string.Format("{0} {1}   {2}", dt.ToShortDateString(), dt.ToLongTimeString(), strLogMessage));
                sw.Close();
                fs.Close();
            }
            catch
            {
            }
        }
    }
}
