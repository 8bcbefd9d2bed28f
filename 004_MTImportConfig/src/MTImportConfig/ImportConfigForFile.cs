/*
 * Holds the import settings for file-based imports and moves them between an INI file, a sectioned
 * config file and a parse-parameter XML file. A constructor fills the shared MTAutoImportParams,
 * either from the INI "Import" section or from a caller's object, then calls Init. Init loads the
 * field catalog XML, reads the general settings and builds the list of field captions. In
 * single-module mode the file-handling values come from the config file's "File" section. In
 * multiple-module mode they come from the FileSetting row that LoadSettings reads. SaveSettings
 * writes the config sections first and then the XML, and the lookup methods turn catalog rows into
 * FieldEntity objects and reflection-created rule objects.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MTAutoImportManager;
using MTAutoImportManager.MTImportConfig;
using BrasaLor;
using MTAutoImportConfiguration;
using MTAutoImportConfiguration.Exceptions;
using System.Reflection;
using System.Data;
using MTImportConfig.Regular;

using MTImportConfig.Relation;

using System.Windows.Forms;


namespace MTImportConfig
{
    //用于文件类型的配置
    public class ImportConfigForFile:IImportConfig
    {
        /// <summary>
        /// Replaced by both constructors, so this default is never what Code returns after
        /// construction.
        /// </summary>
        private string _code = "File";

        /// <summary>
        /// Defaults for the general settings; LoadGeneralSettings or
        /// LoadMutipleModualGeneralSettings overwrite them wherever the config section named by
        /// _code supplies a value, and SaveGeneralSettings writes them back.
        /// </summary>
        private string _configFormAssembly = "MTAutoImportManager";
        private string _configForm = "MTImportConfig.FrmImportConfigForFile";
        private string _configAssembly = "MTAutoImportManager";
        private string _configClassName = "MTImportConfig.ImportConfigForFile";
        private string _importManagerAssembly = "MTAutoImportManager";
        private string _importManagerClassName = "MTAutoImportManager.ImportManagerForFile";
        private string _importAssembly = "MTAutoImportManager";
        private string _outputAssembly = "MTAutoImportManager";
        private string _parseAssembly = "MTAutoImportManager";
        private string _importMethod = "Local";
        private string _outputMethod = "MTOutput.OutputCSVFile";
        private string _parseMethod = "MTParseFile.ParseExcelFile";
        /// <summary>
        /// Written and read as a whole number by the config code; no unit conversion happens in
        /// this class.
        /// </summary>
        private int _delayTime = 30;
        /// <summary>
        /// File-handling defaults, from here to _useSeperator: single-module mode reads them from
        /// the config "File" section, while multiple-module mode reads them from the first
        /// FileSetting row in LoadSettings.
        /// </summary>
        private string _bakFolder = @"C:\Bak";
        /// <summary>
        /// A relative path, so it resolves against the process's current directory when read or
        /// written; LoadSettings switches it to a file under Utility.BaseDir if reading it fails.
        /// </summary>
        private string _paramFile = @".\ParseParam.xml";
        /// <summary>
        /// These start values reach the parse settings unchanged as integers; this class does not
        /// check them against a range.
        /// </summary>
        private int _excelDataStart = 2;
        private int _csvDataStart = 2;
        private string _seperator = ",";
        private bool _useSeperator = true;
        private bool _isDlgHide = false;
        private bool _isStartDelay = false;
        private bool _isBackup = false;
        /// <summary>
        /// Sheet的Index号，1代表第1个Sheet
        /// </summary>
        private int _sheetIndex = 1;

        #region IImportConfig 成员

        /// <summary>
        /// Read-only: set by the constructor and used as the config section name for the general
        /// settings.
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        public string OutputAssembly
        {
            get
            {
                return _outputAssembly;
            }
            set
            {
                _outputAssembly = value;
            }
        }

        public string ImportAssembly
        {
            get
            {
                return _importAssembly;
            }
            set
            {
                _importAssembly = value;
            }
        }
        public string ParseAssembly
        {
            get
            {
                return _parseAssembly;
            }
            set
            {
                _parseAssembly = value;
            }
        }

        public string Seperator
        {
            get
            {
                return _seperator;
            }
            set
            {
                _seperator = value;
            }
        }

        public int CSVDataStart
        {
            get
            {
                return _csvDataStart;
            }
            set
            {
                _csvDataStart = value;
            }
        }

        public int SheetIndex
        {
            get
            {
                return _sheetIndex;
            }
            set
            {
                _sheetIndex = value;
            }
        }

        public int ExcelDataStart
        {
            get
            {
                return _excelDataStart;
            }
            set
            {
                _excelDataStart = value;
            }
        }

        public string ParamFile
        {
            get
            {
                return _paramFile;
            }
            set
            {
                _paramFile = value;
            }
        }

        public string BakFolder
        {
            get
            {
                return _bakFolder;
            }
            set
            {
                _bakFolder = value;
            }
        }

        public bool IsBackup
        {
            get
            {
                return _isBackup;
            }
            set
            {
                _isBackup = value;
            }
        }

        public int DelayTime
        {
            get
            {
                return _delayTime;
            }
            set
            {
                _delayTime = value;
            }
        }

        public bool IsStartDelay
        {
            get
            {
                return _isStartDelay;
            }
            set
            {
                _isStartDelay = value;
            }
        }

        public bool IsDlgHide
        {
            get
            {
                return _isDlgHide;
            }
            set
            {
                _isDlgHide = value;
            }
        }

        public string ParseMethod
        {
            get
            {
                return _parseMethod;
            }
            set
            {
                _parseMethod = value;
            }
        }

        public string OutputMethod
        {
            get
            {
                return _outputMethod;
            }
            set
            {
                _outputMethod = value;
            }
        }

        public string ImportMethod
        {
            get
            {
                return _importMethod;
            }
            set
            {
                _importMethod = value;
            }
        }

        public bool UseSeperator
        {
            get
            {
                return _useSeperator;
            }
            set
            {
                _useSeperator = value;
            }
        }

        private List<string> _fieldList;
        /// <summary>
        /// No setter: the list is created in Init and filled by GetFieldList with localized
        /// captions, one per row of the field catalog.
        /// </summary>
        public List<string> FieldList
        {
            get
            {
                return _fieldList;
            }
        }

        private DataSet _paramFieldListDS;
        /// <summary>
        /// LoadSettings replaces this DataSet with a new instance, so a reference taken before that
        /// call does not see the loaded file.
        /// </summary>
        public DataSet ParamFieldListDS
        {
            get
            {
                return _paramFieldListDS;
            }
            set
            {
                _paramFieldListDS = value;
            }
        }

        /// <summary>
        /// The field catalog loaded from Utility.FieldListFilePath; the lookup methods and
        /// GetFieldList read it, and nothing in this class writes it back.
        /// </summary>
        private DataSet _fieldListDS;

        /// <summary>
        /// This default instance is used by the code-based constructor and is replaced by the
        /// caller's object in the other constructor.
        /// </summary>
        private MTAutoImportParams _param = new MTAutoImportParams();

        /// <summary>
        /// Returns the same object held in _param, so with the second constructor the caller and
        /// this class share one instance and see each other's changes.
        /// </summary>
        public MTAutoImportParams ImportParam
        {
            get
            {
                return _param;
            }
        }

        #endregion

        /// <summary>
        /// Builds the parameters from the INI file's "Import" section, with every key read from
        /// Utility.ConfigIniPath. The call to Init comes last because it depends on the
        /// IsMultipleModual flag set here.
        /// </summary>
        public ImportConfigForFile(String code)
        {
            _code = code;

            // Forces the single-module path in Init, so the general and "File" config sections are
            // read, not the FileSetting row.
            _param.IsMultipleModual = false;
            // Joins the folder and the file name with a backslash, e.g. URL "in" and
            // SourceFileName "a.xls" give "in\a.xls"; if both keys are missing the result is "\".
            _param.SourceFilePath = Utility.ReadIniData(
                "Import",
                "URL",
                string.Empty,
                Utility.ConfigIniPath) +
                "\\" +
             Utility.ReadIniData(
                 "Import",
                 "SourceFileName",
                 string.Empty,
                 Utility.ConfigIniPath);

            _param.UserName = Utility.ReadIniData(
                "Import", "UserName", string.Empty, Utility.ConfigIniPath);
            _param.Password = Utility.ReadIniData(
                "Import", "Password", string.Empty, Utility.ConfigIniPath);
            // Any value other than "0" means true; the fallback "0" makes a missing key false.
            _param.EnableSSL = Utility.ReadIniData(
                "Import", "EnableSsl", "0", Utility.ConfigIniPath) == "0" ? false : true;

            _param.FetchMethod = Utility.ReadIniData(
                "Import", "FetchMethod", string.Empty, Utility.ConfigIniPath);
            _param.PluFileName = Utility.ReadIniData(
                "Import", "PLUFileName", string.Empty, Utility.ConfigIniPath);
            _param.EtFileName = Utility.ReadIniData(
                "Import", "ETFileName", string.Empty, Utility.ConfigIniPath);

            // The current property value serves as the fallback text, so a missing key keeps it; a
            // non-numeric value makes int.Parse throw a FormatException out of the constructor.
            _param.EtMaxLength = int.Parse(Utility.ReadIniData(
                "Import", "EtMaxLength", _param.EtMaxLength.ToString(), Utility.ConfigIniPath));
            _param.DbFilePath = Utility.ReadIniData(
                "Import", "DbFilePath", _param.DbFilePath, Utility.ConfigIniPath);
            _param.DecimalDigits = int.Parse(Utility.ReadIniData(
                "Import", "DecimalDigits", _param.DecimalDigits.ToString(), Utility.ConfigIniPath));


            _param.DBSource = Utility.ReadIniData(
                "Import",
                "DBSource",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBName = Utility.ReadIniData(
                "Import",
                "DBName",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBUserID = Utility.ReadIniData(
                "Import",
                "DBUserID",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBPassword = Utility.ReadIniData(
                "Import",
                "DBPassword",
                string.Empty,
                Utility.ConfigIniPath);

            // Unlike EnableSsl, the fallback here is "1", so a missing key yields true; the backup
            // flag further down follows the same rule.
            _param.ConnectByParam = Utility.ReadIniData(
                "Import",
                "ConnectByParam",
                "1",
                Utility.ConfigIniPath) == "0" ? false : true;

            //备份数据库连接

            _param.DBSourceBak = Utility.ReadIniData(
                "Import",
                "DBSourceBak",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBNameBak = Utility.ReadIniData(
                "Import",
                "DBNameBak",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBUserIDBak = Utility.ReadIniData(
                "Import",
                "DBUserIDBak",
                string.Empty,
                Utility.ConfigIniPath);

            _param.DBPasswordBak = Utility.ReadIniData(
                "Import",
                "DBPasswordBak",
                string.Empty,
                Utility.ConfigIniPath);

            _param.ConnectByParamBak = Utility.ReadIniData(
                "Import",
                "ConnectByParamBak",
                "1",
                Utility.ConfigIniPath) == "0" ? false : true;


            _param.OperatorFlag = Utility.ReadIniData(
                "Import", "OperatorFlag", string.Empty, Utility.ConfigIniPath);
            _param.StoreCode = Utility.ReadIniData(
                "Import", "StoreCode", string.Empty, Utility.ConfigIniPath);
            _param.AppType = Utility.ReadIniData(
                "Import", "AppType", string.Empty, Utility.ConfigIniPath);

            // Must run after _param is filled, since Init branches on _param.IsMultipleModual.
            Init();
        }

        /// <summary>
        /// Takes over the caller's parameter object by reference instead of reading the INI file.
        /// </summary>
        public ImportConfigForFile(MTAutoImportParams Param)
        {
            _code = Param.Code;
            _param = Param;

            // Assigned before Init, so any Utility path built from BaseDir during Init sees this
            // directory.
            Utility.BaseDir = Param.BaseDir;

            Init();

            // Assigned after Init so that the caller's path wins over a ParamFile value that
            // LoadGeneralSettings may have read from the config "File" section.
            _paramFile = Param.ParamFilePath;
        }

        /// <summary>
        /// Replaces both DataSets and the caption list with new instances, so running it again
        /// discards earlier state.
        /// </summary>
        private void Init()
        {
            _paramFieldListDS = new ParseParamDS();
            _fieldList = new List<string>();
            _fieldListDS = new ParseParamDS();
            try
            {
                _fieldListDS.ReadXml(Utility.FieldListFilePath);
                // The catalog read and the settings load share one try block, so if ReadXml
                // throws, no settings are loaded and every field keeps its default.
                if (!_param.IsMultipleModual)
                {
                    LoadGeneralSettings();
                }
                else
                {
                    LoadMutipleModualGeneralSettings();
                }
            }
            catch (Exception)
            {

            }
            // Sits outside the try so the caption list is built even after a failed read; in that
            // case it stays empty.
            GetFieldList();
        }

        /// <summary>
        /// 加载多模块的通用设置
        /// </summary>
        public void LoadMutipleModualGeneralSettings()
        {
            // Reads the same general keys as LoadGeneralSettings from the _code section, but not
            // the "File" section or ImportAssembly; in this mode the file-handling values come
            // from LoadSettings. An exception stops the sequence, so fields assigned before the
            // failing key keep their new values and the rest keep their old ones.
            try
            {
                String configPath = Utility.ConfigFilePath;
                ConfigCollection<GeneralConfigElement> section = ConfigManager<GeneralConfigElement>.ReadSection(configPath, _code);

                _outputAssembly = section["OutputAssembly"].Value;
                _configFormAssembly = section["ConfigFormAssembly"].Value;
                _configForm = section["ConfigForm"].Value;
                _configAssembly = section["ConfigAssembly"].Value;
                _configClassName = section["ConfigClassName"].Value;
                _importManagerAssembly = section["ImportManagerAssembly"].Value;
                _importManagerClassName = section["ImportManagerClassName"].Value;
                _outputMethod = section["OutputMethod"].Value;
                // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                // throws and ends the load at this key.
                _isDlgHide = Convert.ToBoolean(section["IsDlgHide"].Value);
                _isStartDelay = Convert.ToBoolean(section["IsStartDelay"].Value);
                _delayTime = Convert.ToInt32(section["DelayTime"].Value);

                _parseMethod = section["ParseMethod"].Value;
                _parseAssembly = section["ParseAssembly"].Value;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <returns>加载成功否</returns>
        public bool LoadSettings()
        {
            // Returns true if either the configured parameter file or the fallback file was read.
            // In multiple-module mode it then copies the first FileSetting row into the
            // file-handling fields.
            bool loaded = false;
            try
            {
                _paramFieldListDS = new ParseParamDS();
                // InferSchema builds tables and columns from the XML itself, so column names must
                // match the ones indexed below.
                _paramFieldListDS.ReadXml(_paramFile, XmlReadMode.InferSchema);
                // Refreshes captions and removes FileFormat rows that have no caption as soon as
                // the file is loaded.
                DeleteNull();
                loaded = true;
            }
            catch (Exception)
            {
                try
                {
                    // The switch to the fallback path is permanent: later SaveSettings calls write
                    // to BaseDir\ParseParam.xml, even if this read also fails.
                    _paramFile = Utility.BaseDir + "\\ParseParam.xml";
                    _paramFieldListDS = new ParseParamDS();
                    _paramFieldListDS.ReadXml(_paramFile, XmlReadMode.InferSchema);
                    DeleteNull();
                    loaded = true;
                }
                catch (Exception)
                {
                    loaded = false;
                }
            }

            // This block sits outside both try blocks, so a missing FileSetting table or column,
            // or a failed conversion, throws out of LoadSettings instead of returning false.
            if (_paramFieldListDS.Tables["FileSetting"].Rows.Count > 0 && _param.IsMultipleModual)
            {
                DataRow dr = _paramFieldListDS.Tables["FileSetting"].Rows[0];
                _isBackup = Convert.ToBoolean(dr["IsBackup"]);
                _bakFolder = dr["BakFolder"].ToString();
                // Convert.ToInt16 needs the text to fit in a short (-32768 to 32767); larger
                // values throw an OverflowException.
                _excelDataStart = Convert.ToInt16(dr["ExcelDataStart"]);
                _sheetIndex = Convert.ToInt16(dr["SheetIndex"]);
                _csvDataStart = Convert.ToInt16(dr["CSVDataStart"]);
                _seperator = dr["Seperator"].ToString();
                _useSeperator = Convert.ToBoolean(dr["UseSeperator"]);
                _parseAssembly = dr["ParseAssembly"].ToString();
                // Removes any existing prefix and then adds it once, e.g. both "ParseExcelFile"
                // and "MTParseFile.ParseExcelFile" become "MTParseFile.ParseExcelFile".
                _parseMethod = "MTParseFile." + dr["ParseMethod"].ToString().Replace("MTParseFile.", "");

            }


            return loaded;
        }

        /// <summary>
        /// 加载通用设置
        /// </summary>
        public void LoadGeneralSettings()
        {
            // Reads two sections: the one named by _code for the general keys, then the fixed
            // "File" section for the file-handling keys, whatever _code holds. An exception ends
            // the load at the failing key and is swallowed.
            try
            {

                //读取通用设置
                String configPath = Utility.ConfigFilePath;
                ConfigCollection<GeneralConfigElement> section =
                    ConfigManager<GeneralConfigElement>.ReadSection(configPath, _code);


                _outputAssembly = section["OutputAssembly"].Value;
                _configFormAssembly = section["ConfigFormAssembly"].Value;
                _configForm = section["ConfigForm"].Value;
                _configAssembly = section["ConfigAssembly"].Value;
                _configClassName = section["ConfigClassName"].Value;
                _importManagerAssembly = section["ImportManagerAssembly"].Value;
                _importManagerClassName = section["ImportManagerClassName"].Value;
                _outputMethod = section["OutputMethod"].Value;
                _isDlgHide = Convert.ToBoolean(section["IsDlgHide"].Value);
                _isStartDelay = Convert.ToBoolean(section["IsStartDelay"].Value);
                _delayTime = Convert.ToInt32(section["DelayTime"].Value);

                _parseMethod = section["ParseMethod"].Value;
                _parseAssembly = section["ParseAssembly"].Value;


                //读取个自模块的设置
                section = ConfigManager<GeneralConfigElement>.ReadSection(configPath, "File");

                // These keys come from the literal "File" section, so every configuration code
                // shares one set of file-handling values.
                _isBackup = Convert.ToBoolean(section["IsBackup"].Value);
                _bakFolder = section["BakFolder"].Value;
                _paramFile = section["ParamFile"].Value;
                _excelDataStart = Convert.ToInt32(section["ExcelDataStart"].Value);
                _sheetIndex = Convert.ToInt32(section["SheetIndex"].Value);
                _csvDataStart = Convert.ToInt32(section["CSVDataStart"].Value);
                _seperator = section["Seperator"].Value;
                _useSeperator = Convert.ToBoolean(section["UseSeperator"].Value);

                // ImportAssembly is read only on this single-module path.
                _importAssembly = section["ImportAssembly"].Value;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns>保存成功否</returns>
        public bool SaveSettings()
        {
            // Writes the config sections, then updates the first FileSetting row, then writes the
            // XML to _paramFile. An exception from any step returns false, and later steps do not
            // run.
            try
            {
                // Runs first and rethrows on failure, so if a config write fails, the XML file is
                // not written at all.
                SaveGeneralSettings();
                // Drops FileFormat rows without a caption before the save, so they are not written
                // as kept rows.
                DeleteNull();


                // Only the first FileSetting row is updated; if the table has no rows, the
                // file-handling values go only to the config file.
                if (_paramFieldListDS.Tables["FileSetting"].Rows.Count > 0)
                {

                    DataRow dr = _paramFieldListDS.Tables["FileSetting"].Rows[0];

                    // Stored as text; bool.ToString gives "True"/"False", which Convert.ToBoolean
                    // in LoadSettings reads back.
                    dr["IsBackup"] = _isBackup.ToString();
                    dr["BakFolder"] = _bakFolder.ToString();
                    dr["ExcelDataStart"] = _excelDataStart.ToString();
                    dr["SheetIndex"] = _sheetIndex.ToString();
                    dr["CSVDataStart"] = _csvDataStart.ToString();
                    dr["Seperator"] = _seperator.ToString();
                    dr["UseSeperator"] = _useSeperator.ToString();
                    dr["ParseAssembly"] = _parseAssembly.ToString();
                    dr["ParseMethod"] = "MTParseFile." + _parseMethod.Replace("MTParseFile.", "");



                    dr["ParamFile"] = _paramFile.ToString();
                }

                // IgnoreSchema writes data only, which matches LoadSettings inferring the schema
                // on the next read.
                _paramFieldListDS.WriteXml(_paramFile, XmlWriteMode.IgnoreSchema);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 保存通用设置
        /// </summary>
        public void SaveGeneralSettings()
        {
            // Each key is written with its own WriteConfig call, so a failure partway leaves the
            // earlier keys already written.
            try
            {
                //保存通用设置
                String configPath = Utility.ConfigFilePath;
                GeneralConfigElement element =
                    new GeneralConfigElement("ImportMethod", _importMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ConfigFormAssembly", _configFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ConfigForm", _configForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ConfigAssembly", _configAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ConfigClassName", _configClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ImportManagerAssembly", _importManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("ImportManagerClassName", _importManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("OutputAssembly", _outputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("OutputMethod", _outputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("IsDlgHide", _isDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("IsStartDelay", _isStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element =
                    new GeneralConfigElement("DelayTime", _delayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                element = new GeneralConfigElement("ParseAssembly", _parseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);

                // Removes the prefix before adding it back, so the stored value never ends up with
                // a doubled prefix; the field keeps its own value.
                element = new GeneralConfigElement("ParseMethod", "MTParseFile." + _parseMethod.Replace("MTParseFile.", ""));
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, _code, element);


                //保存个自模块的设置
                element =
                    new GeneralConfigElement("ImportAssembly", _importAssembly);
                // The file-handling keys go to the fixed "File" section, which LoadGeneralSettings
                // reads them from.
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);


                element =
                    new GeneralConfigElement("IsBackup", _isBackup.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("BakFolder", _bakFolder);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("ParamFile", _paramFile);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("ExcelDataStart", _excelDataStart.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("SheetIndex", _sheetIndex.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("CSVDataStart", _csvDataStart.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("UseSeperator", _useSeperator.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

                element =
                    new GeneralConfigElement("Seperator", _seperator);
                ConfigManager<GeneralConfigElement>.WriteConfig(configPath, "File", element);

            }
            catch (Exception)
            {
                // SaveSettings reports the failed write.
                throw;
            }
        }
        public void DeleteNull()
        {
            // Only the "FileFormat" table is touched; all other tables keep their rows and
            // captions.
            foreach (DataTable t in _paramFieldListDS.Tables)
            {
                if (string.Equals(t.TableName, "FileFormat"))
                {
                    List<DataRow> deleteList = new List<DataRow>();

                    foreach (DataRow dr in t.Rows)
                    {
                        // Overwrites the stored caption with the localized prompt for "Field_"
                        // plus the field name, e.g. FieldName "Price" looks up "Field_Price".
                        dr["FieldCaption"] = MulUtilty.GetPrompt("Field_" + dr["FieldName"].ToString());

                        if (string.IsNullOrEmpty(dr["FieldCaption"].ToString()))
                        {
                            deleteList.Add(dr);
                        }
                    }
                    // Rows are deleted after the scan, not during it, so the Rows collection is
                    // not changed while the foreach is enumerating it.
                    foreach (DataRow row in deleteList)
                    {
                        row.Delete();
                    }
                }
            }

        }
        /// <summary>
        /// 另存配置
        /// </summary>
        /// <param name="fileName">配置路径</param>
        /// <returns>保存成功否</returns>
        public bool SaveSettingsAs(String fileName)
        {
            // SaveSettings reports its errors through its return value rather than by throwing; a
            // failed save returns false and keeps the previous _paramFile.
            string paramFile = _paramFile;
            try
            {
                _paramFile = fileName;
                if (SaveSettings())
                {
                    return true;
                }
                _paramFile = paramFile;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 根据领域名称字符串(FieldCaption)获得FieldEntity实体对象
        /// </summary>
        /// <param name="fieldCaption">领域名称字符串</param>
        /// <returns>FieldEntity实体对象</returns>
        public FieldEntity GetFieldEntityFromFieldCaption(String fieldCaption)
        {
            // Scans every table of the field catalog and compares each row's localized caption
            // with the argument; it returns on the first match and returns null if none matches.
            FieldEntity fieldEntity = null;
            foreach (DataTable table in _fieldListDS.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (MulUtilty.GetPrompt("Field_" + row["FieldName"].ToString()) == fieldCaption)
                    {

                        fieldEntity = new FieldEntity();
                        // Split on commas: "A,B" gives two entries, and an empty cell gives one
                        // empty string, not an empty array.
                        fieldEntity.FieldBelongs = row["FieldBelongs"].ToString().Split(',');
                        fieldEntity.FieldCaption = MulUtilty.GetPrompt("Field_" + row["FieldName"].ToString());
                        if (string.IsNullOrEmpty(row["FieldLength"].ToString()))
                        {
                            fieldEntity.FieldLength = 0;
                        }
                        else
                        {
                            // An empty length cell becomes 0; any other text must parse as a
                            // short, or Convert.ToInt16 throws to the caller.
                            fieldEntity.FieldLength = Convert.ToInt16(row["FieldLength"].ToString());
                        }
                        fieldEntity.FieldName = row["FieldName"].ToString();
                        if (string.IsNullOrEmpty(row["FieldRegular"].ToString()))
                        {
                            fieldEntity.FieldRegular = null;
                        }
                        else
                        {
                            // The cell holds a type name that is created from the
                            // MTAutoImportManager assembly; Assembly.CreateInstance returns null
                            // if no such type exists, and every call makes a new instance.
                            fieldEntity.FieldRegular = (IRegular)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRegular"].ToString());
                        }
                        fieldEntity.FieldRegularDesc = row["FieldRegularDesc"].ToString();
                        fieldEntity.FieldType = row["FieldType"].ToString();
                        fieldEntity.FieldDefault = row["FieldDefault"].ToString();
                        if (string.IsNullOrEmpty(row["FieldRelation"].ToString()))
                        {
                            fieldEntity.FieldRelation = null;
                        }
                        else
                        {
                            fieldEntity.FieldRelation = (IRelation)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRelation"].ToString());
                        }
                        return fieldEntity;
                    }
                }
            }
            return fieldEntity;
        }

        /// <summary>
        /// 根据领域名称(FieldName)获得FieldEntity实体对象
        /// </summary>
        /// <param name="fieldName">领域名称</param>
        /// <returns>FieldEntity实体对象</returns>
        public FieldEntity GetFieldEntityFromFieldName(String fieldName)
        {
            // Builds the same FieldEntity as the caption lookup, but matches the raw FieldName
            // column, so the result does not depend on the current language.
            FieldEntity fieldEntity = null;
            foreach (DataTable table in _fieldListDS.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row["FieldName"].ToString() == fieldName)
                    {
                        fieldEntity = new FieldEntity();
                        fieldEntity.FieldBelongs = row["FieldBelongs"].ToString().Split(',');
                        fieldEntity.FieldCaption = MulUtilty.GetPrompt("Field_" + row["FieldName"].ToString());
                        if (string.IsNullOrEmpty(row["FieldLength"].ToString()))
                        {
                            fieldEntity.FieldLength = 0;
                        }
                        else
                        {
                            fieldEntity.FieldLength = Convert.ToInt16(row["FieldLength"].ToString());
                        }
                        fieldEntity.FieldName = row["FieldName"].ToString();
                        if (string.IsNullOrEmpty(row["FieldRegular"].ToString()))
                        {
                            fieldEntity.FieldRegular = null;
                        }
                        else
                        {
                            fieldEntity.FieldRegular = (IRegular)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRegular"].ToString());
                        }
                        fieldEntity.FieldRegularDesc = row["FieldRegularDesc"].ToString();
                        fieldEntity.FieldType = row["FieldType"].ToString();
                        fieldEntity.FieldDefault = row["FieldDefault"].ToString();
                        if (string.IsNullOrEmpty(row["FieldRelation"].ToString()))
                        {
                            fieldEntity.FieldRelation = null;
                        }
                        else
                        {
                            fieldEntity.FieldRelation = (IRelation)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRelation"].ToString());
                        }
                        return fieldEntity;
                    }
                }
            }
            return fieldEntity;
        }

        public bool AddField(FieldEntity fieldEntity)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool DeleteField(FieldEntity fieldEntity)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool ModifyField(FieldEntity fieldEntity)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Empties every table except FileSetting, so the file-handling row survives; returns false
        /// if any exception occurs.
        /// </summary>
        public bool DeleteAll()
        {
            try
            {
                foreach (DataTable table in _paramFieldListDS.Tables)
                {
                    if (!table.TableName.Equals("FileSetting"))
                    {

                        // Accepting changes first leaves the rows Unchanged, so Delete only marks
                        // them and the foreach can continue; a newly added row would be removed at
                        // once. The second AcceptChanges then drops the marked rows.
                        table.AcceptChanges();
                        foreach (DataRow row in table.Rows)
                        {
                            row.Delete();
                        }
                        table.AcceptChanges();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends and never clears, so a second call adds every caption again; Init avoids this by
        /// creating a new list first.
        /// </summary>
        public void GetFieldList()
        {

            foreach (DataTable table in _fieldListDS.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    _fieldList.Add(MulUtilty.GetPrompt("Field_" + row["FieldName"].ToString()));
                }
            }
        }

        /// <summary>
        /// Matches by localized caption but does not stop at the first match, so the last matching
        /// row across all tables decides the result; returns null if none match or an exception
        /// occurs.
        /// </summary>
        public IRegular GetRegular(string fieldCaption)
        {
            try
            {
                IRegular regular = null;
                foreach (DataTable table in _fieldListDS.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (MulUtilty.GetPrompt("Field_" + row["FieldName"].ToString()) == fieldCaption)
                        {
                            // Each match creates a new instance that replaces the previous one.
                            regular = (IRegular)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRegular"].ToString());
                        }
                    }
                }
                return regular;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// The parameter is compared against FieldName, not against the caption. Returns null when
        /// no matching regular carries the attribute, and also on any error, including an empty
        /// FieldRegular that makes regular null.
        /// </summary>
        public Dictionary<string, Object> GetRegularAttribute(string fieldName, Type attributeType)
        {
            // Stays null if no row has the given FieldName, so that case also returns null.
            Dictionary<string, Object> attributes = null;
            try
            {
                foreach (DataTable table in _fieldListDS.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row["FieldName"].ToString() == fieldName)
                        {
                            // Each matching row starts a new dictionary, so with duplicate names
                            // the last match decides, unless an earlier match without the
                            // attribute has already returned null.
                            attributes = new Dictionary<string, object>();
                            IRegular regular = (IRegular)Assembly.Load("MTAutoImportManager").CreateInstance(
                                row["FieldRegular"].ToString());

                            Object[] customAttributes = regular.GetType().GetCustomAttributes(attributeType, false);
                            if (customAttributes.Length > 0)
                            {
                                // Only the first attribute instance of the requested type is read,
                                // and inherited attributes are excluded by the false argument
                                // above.
                                PropertyInfo[] properties = customAttributes[0].GetType().GetProperties();
                                foreach (PropertyInfo property in properties)
                                {
                                    // TypeId is a property that every Attribute has, so it is
                                    // skipped; an attribute with two properties of its own gives
                                    // two entries.
                                    if (property.Name != "TypeId")
                                    {
                                        // ChangeType converts each value to its declared property
                                        // type; a value it cannot convert throws, and the method
                                        // returns null.
                                        attributes.Add(property.Name, Convert.ChangeType(property.GetValue(
                                            customAttributes[0], null), property.PropertyType));
                                    }
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
                return attributes;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
