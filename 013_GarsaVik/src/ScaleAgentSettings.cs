using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MTStdDataExchange.Entity;

namespace GarsaVik
{
    /// <summary>
    /// The agent's settings: the paths of the current run, and from GarsaVik.ini beside
    /// GarsaVik.dll the converter family of each scale type ([ScaleType]) and the frame command
    /// codes ([Command], keys CommandText.op with op read, update or delete; a key with a further
    /// .CODName or .ScaleType suffix overrides the code for that COD or model).
    /// </summary>
    internal class ScaleAgentSettings
    {
        public const string SettingsFileName = "GarsaVik.ini";

        private static readonly ScaleAgentSettings _instance = new ScaleAgentSettings();

        public static ScaleAgentSettings Instance
        {
            get { return _instance; }
        }

        private readonly Dictionary<string, ushort> _commands = new Dictionary<string, ushort>(StringComparer.OrdinalIgnoreCase);

        private ScaleAgentSettings()
        {
            ScaleTypeList = new Dictionary<ScaleTypeEnum, string>();
            // CodeBase, not Location: a shadow-copied assembly is still beside its settings file.
            string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ScaleAgentSettings).Assembly.CodeBase).LocalPath), SettingsFileName);
            try
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith(";"))
                        continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (eq <= 0)
                        continue;
                    string key = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    if (section == "ScaleType")
                        ScaleTypeList[(ScaleTypeEnum)Enum.Parse(typeof(ScaleTypeEnum), key)] = value;
                    else if (section == "Command")
                        _commands[key] = value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                            ? ushort.Parse(value.Substring(2), NumberStyles.HexNumber)
                            : ushort.Parse(value);
                }
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog("Settings " + file + " Error", ex, LogLevel.Error);
            }
        }

        /// <summary>
        /// Path of the input ScaleList.xml.
        /// </summary>
        public string Input { get; set; }

        /// <summary>
        /// Path of the output ScaleList.xml.
        /// </summary>
        public string Output { get; set; }

        public string InputDirectory
        {
            get { return DirectoryOf(Input); }
        }

        public string OutputDirectory
        {
            get { return DirectoryOf(Output); }
        }

        /// <summary>
        /// Supported scale types and the converter family (class name suffix) of each.
        /// </summary>
        public IDictionary<ScaleTypeEnum, string> ScaleTypeList { get; private set; }

        /// <summary>
        /// The frame command code of a command and operation ("read", "update" or "delete"); 0
        /// where none is set.
        /// </summary>
        public ushort GetCommand(string commandText, string codName, string op, string scaleTypeName)
        {
            string key = commandText + "." + op;
            ushort code;
            if ((!string.IsNullOrEmpty(codName) && _commands.TryGetValue(key + "." + codName, out code))
                || _commands.TryGetValue(key + "." + scaleTypeName, out code)
                || _commands.TryGetValue(key, out code))
            {
                return code;
            }
            MTLogger.WriteLog("No command code for " + key, LogLevel.Error);
            return 0;
        }

        private static string DirectoryOf(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }
    }
}
