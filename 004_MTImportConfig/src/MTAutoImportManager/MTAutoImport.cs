/*
 * Defines plain data types for the automatic import. MTAutoImportParams carries the settings of
 * one import run: paths, fetch login, export options, a DB field set and a matching set with the
 * Bak suffix, and store and app fields. MTAutoImportParsedInfo holds the line counters of a run.
 * ImportManagerEventArgs, used with the ImportManagerEventHandler delegate, carries percent,
 * progress text and error text to listeners. None of these types checks or links its values. The
 * caller that fills MTAutoImportParams decides which fields matter, and any field left untouched
 * keeps its initializer default. There is no static or shared state.
 */
using System;
using System.Windows.Forms;

using BrasaLor;
using MTImport;
using MTOutput;
using PRIRONOR.Framework.LogManager;
using MTImportConfig;
using MTAutoImportConfiguration;

namespace MTAutoImportManager
{
    /// <summary>
    /// Every string starts as string.Empty rather than null, so an untouched instance passes
    /// empty-string checks until a caller assigns null explicitly.
    /// </summary>
    public class MTAutoImportParams
    {
        public MTAutoImportParams()
        {

        }
        private string _code = string.Empty;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _paramFilePath = string.Empty;
        public string ParamFilePath
        {
            get { return _paramFilePath; }
            set { _paramFilePath = value; }
        }

        /// <summary>
        /// Defaults to 10000. It is a long, and no setter checks that it is positive.
        /// </summary>
        private long _parsedLinesOnce = 10000;
        public long ParsedLinesOnce
        {
            get { return _parsedLinesOnce; }
            set { _parsedLinesOnce = value; }
        }

        private string _sourceFilePath = string.Empty;
        public string SourceFilePath
        {
            get { return _sourceFilePath; }
            set { _sourceFilePath = value; }
        }

        private string _fetchMethod = string.Empty;
        public string FetchMethod
        {
            get { return _fetchMethod; }
            set { _fetchMethod = value; }
        }

        private string _userName = string.Empty;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _password = string.Empty;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private string _pluFileName = string.Empty;
        public string PluFileName
        {
            get { return _pluFileName; }
            set { _pluFileName = value; }
        }

        private string _etFileName = string.Empty;
        public string EtFileName
        {
            get { return _etFileName; }
            set { _etFileName = value; }
        }

        private bool _enableSSL;
        public bool EnableSSL
        {
            get { return _enableSSL; }
            set { _enableSSL = value; }
        }

        /// <summary>
        /// Defaults to a single comma. The type is string, so a longer value is not rejected.
        /// </summary>
        private string _exportSplit = ",";
        public string ExportSplit
        {
            get { return _exportSplit; }
            set { _exportSplit = value; }
        }

        /// <summary>
        /// Defaults to true, unlike the other bool settings here, which default to false.
        /// </summary>
        private bool _isMultipleModual = true;
        public bool IsMultipleModual
        {
            get { return _isMultipleModual; }
            set { _isMultipleModual = value; }
        }

        /// <summary>
        /// Defaults to 2500, with no range check on assignment.
        /// </summary>
        private int _etMaxLength = 2500;
        public int EtMaxLength
        {
            get { return _etMaxLength; }
            set { _etMaxLength = value; }
        }

        private string _dbFilePath = string.Empty;
        public string DbFilePath
        {
            get { return _dbFilePath; }
            set { _dbFilePath = value; }
        }

        /// <summary>
        /// Read once, when the instance is created, from the current thread's culture. For example,
        /// it is 2 under en-US and 0 under ja-JP. Later culture changes do not update it.
        /// </summary>
        private int _decimalDigits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        public int DecimalDigits
        {
            get { return _decimalDigits; }
            set { _decimalDigits = value; }
        }

        private bool _importPLUForDelete;
        public bool ImportPLUForDelete
        {
            get { return _importPLUForDelete; }
            set { _importPLUForDelete = value; }
        }

        private string _DBSource = string.Empty;
        public string DBSource
        {
            get
            {
                return _DBSource;
            }
            set
            {
                _DBSource = value;
            }
        }

        private string _DBName = string.Empty;
        public string DBName
        {
            get
            {
                return _DBName;
            }
            set
            {
                _DBName = value;
            }
        }
        private string _DBUserID = string.Empty;
        public string DBUserID
        {
            get
            {
                return _DBUserID;
            }
            set
            {
                _DBUserID = value;
            }
        }
        private string _DBPassword = string.Empty;
        public string DBPassword
        {
            get
            {
                return _DBPassword;
            }
            set
            {
                _DBPassword = value;
            }
        }
        /// <summary>
        /// Defaults to true. ConnectByParamBak defaults to true as well, but the two are separate
        /// fields, and setting one never changes the other.
        /// </summary>
        private bool _ConnectByParam = true;
        public bool ConnectByParam
        {
            get
            {
                return _ConnectByParam;
            }
            set
            {
                _ConnectByParam = value;
            }
        }

        /// <summary>
        /// The Bak fields mirror DBSource, DBName, DBUserID and DBPassword one for one. They are
        /// stored independently and are never copied from the primary set.
        /// </summary>
        private string _DBSourceBak = string.Empty;
        public string DBSourceBak
        {
            get
            {
                return _DBSourceBak;
            }
            set
            {
                _DBSourceBak = value;
            }
        }

        private string _DBNameBak = string.Empty;
        public string DBNameBak
        {
            get
            {
                return _DBNameBak;
            }
            set
            {
                _DBNameBak = value;
            }
        }
        private string _DBUserIDBak = string.Empty;
        public string DBUserIDBak
        {
            get
            {
                return _DBUserIDBak;
            }
            set
            {
                _DBUserIDBak = value;
            }
        }
        private string _DBPasswordBak = string.Empty;
        public string DBPasswordBak
        {
            get
            {
                return _DBPasswordBak;
            }
            set
            {
                _DBPasswordBak = value;
            }
        }

        private bool _ConnectByParamBak = true;
        public bool ConnectByParamBak
        {
            get
            {
                return _ConnectByParamBak;
            }
            set
            {
                _ConnectByParamBak = value;
            }
        }

        private string _OperatorFlag = string.Empty;
        public string OperatorFlag
        {
            get
            {
                return _OperatorFlag;
            }
            set
            {
                _OperatorFlag = value;
            }
        }

        private string _StoreCode = string.Empty;
        public string StoreCode
        {
            get
            {
                return _StoreCode;
            }
            set
            {
                _StoreCode = value;
            }
        }

        private string _AppType = string.Empty;
        public string AppType
        {
            get
            {
                return _AppType;
            }
            set
            {
                _AppType = value;
            }
        }

        private string _BaseDir = string.Empty;
        public string BaseDir
        {
            get
            {
                return _BaseDir;
            }
            set
            {
                _BaseDir = value;
            }
        }
    }

    /// <summary>
    /// RepeatTimes starts at 1, while both line counters start at 0.
    /// </summary>
    public class MTAutoImportParsedInfo
    {
        /// <summary>
        /// Field initializers run before this body, so the values set here are the ones a new
        /// instance ends up with. To change a default, change it both here and in the initializer.
        /// </summary>
        public MTAutoImportParsedInfo()
        {
            _succeedLines = 0;
            _failedLines = 0;
            _repeatTimes = 1;
        }

        private long _repeatTimes = 1;
        public long RepeatTimes
        {
            get { return _repeatTimes; }
            set { _repeatTimes = value; }
        }

        private long _succeedLines = 0;
        public long SucceedLines
        {
            get { return _succeedLines; }
            set { _succeedLines = value; }
        }

        private long _failedLines = 0;
        public long FailedLines
        {
            get { return _failedLines; }
            set { _failedLines = value; }
        }
    }

    /// <summary>
    /// Percent is a plain int, and nothing limits it to 0..100. ProcessInfo and ErrorInfo start
    /// empty, not null.
    /// </summary>
    public class ImportManagerEventArgs : EventArgs
    {
        private int _percent = 0;
        public int Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        private string _procInfo = string.Empty;
        public string ProcessInfo
        {
            get { return _procInfo; }
            set { _procInfo = value; }
        }

        private string _errorInfo = string.Empty;
        public string ErrorInfo
        {
            get { return _errorInfo; }
            set { _errorInfo = value; }
        }
    }

    /// <summary>
    /// The class exists only to hold the nested delegate, which is referenced as
    /// ImportManagerEvent.ImportManagerEventHandler.
    /// </summary>
    public class ImportManagerEvent
    {
        public delegate void ImportManagerEventHandler(object sender, ImportManagerEventArgs e);
    }

}
