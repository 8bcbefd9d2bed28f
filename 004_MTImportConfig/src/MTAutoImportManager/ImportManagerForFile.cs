/*
 * Runs one file-based import: it fetches a source file, optionally backs it up, parses it and
 * hands the parsed data to an output step, reporting progress through Notify. Both constructors
 * initialise MTAutoImportSetting.Setting for the import code, delete the previous
 * MTAutoImport.log, load settings and recompute the static BrasaLor.Utility.HasET and HasPLU flags
 * from the field list. The parameter constructor also sets Utility.BaseDir first. The fetch, parse
 * and output objects come from factories, using assembly and class names held in the settings.
 * Execute refuses a second concurrent run through a named mutex, starts the worker thread and
 * pumps Windows messages until it ends.
 */
using System;
using System.IO;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using BrasaLor;

namespace MTAutoImportManager
{
    public class ImportManagerForFile : AbstractImportManager
    {
        /// <summary>
        /// _code is passed to every factory. _param is set only by the parameter constructor and
        /// stays null otherwise.
        /// </summary>
        private string _code;
        private MTAutoImportParams _param;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportManagerForFile( string code )
            : base( code )
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Sets the UI culture to the thread's current culture so that the two match.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Init runs before any use of Setting.Config below.
            MTAutoImportSetting.Setting.Init( code );
            _code = code;
            
            try
            {
                // Any error while deleting the previous run's log is ignored, so a locked log file
                // does not stop construction.
                File.Delete( BrasaLor.Utility.BaseDir + "\\MTAutoImport.log" );
            }
            catch( Exception )
            {

            }

            //加载设置
            MTAutoImportSetting.Setting.Config.LoadSettings();

            // HasET and HasPLU are static, so each construction overwrites the values left by the
            // previous one. A row sets HasET when its FieldName contains "part_" in any letter
            // case and its FieldBelongs contains "ET" in exactly that case. For example, FieldName
            // "Part_Nr" with FieldBelongs "ET" sets the flag, but FieldBelongs "et" does not.
            // HasPLU works the same way with "plu_nr" and "PLU".
            BrasaLor.Utility.HasET = false;
            BrasaLor.Utility.HasPLU = false;
            if ( MTAutoImportSetting.Setting.Config.ParamFieldListDS != null )
            {
                foreach ( DataRow dr in MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables[0].Rows )
                {
                    if ( dr["FieldName"].ToString().ToLower().Contains("part_") && dr["FieldBelongs"].ToString().Contains("ET") )
                    {
                        BrasaLor.Utility.HasET = true;
                    }
                    if ( dr["FieldName"].ToString().ToLower().Contains("plu_nr") && dr["FieldBelongs"].ToString().Contains("PLU") )
                    {
                        BrasaLor.Utility.HasPLU = true;
                    }
                }
            }
            else
            {
                // With no field list loaded, both flags default to true.
                BrasaLor.Utility.HasET = true;
                BrasaLor.Utility.HasPLU = true;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportManagerForFile( MTAutoImportParams Param )
            : base( Param )
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _code = Param.Code;
            _param = Param;
            // BaseDir comes from the parameters here, before the log path below is built from it.
            // The code-only constructor keeps whatever BaseDir already holds.
            BrasaLor.Utility.BaseDir = Param.BaseDir;
            MTAutoImportSetting.Setting.Init( Param );
            
            try
            {
                string logFilePath = BrasaLor.Utility.BaseDir + "\\MTAutoImport.log";

                File.Delete( logFilePath );
            }
            catch( Exception )
            {

            }

            //加载设置
            MTAutoImportSetting.Setting.Config.LoadSettings();

            BrasaLor.Utility.HasET = false;
            BrasaLor.Utility.HasPLU = false;
            if ( MTAutoImportSetting.Setting.Config.ParamFieldListDS != null )
            {
                foreach ( DataRow dr in MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables[0].Rows )
                {
                    if ( dr["FieldName"].ToString().ToLower().Contains("part_") && dr["FieldBelongs"].ToString().Contains("ET") )
                    {
                        BrasaLor.Utility.HasET = true;
                    }
                    if ( dr["FieldName"].ToString().ToLower().Contains("plu_nr") && dr["FieldBelongs"].ToString().Contains("PLU") )
                    {
                        BrasaLor.Utility.HasPLU = true;
                    }
                }
            }
            else
            {
                BrasaLor.Utility.HasET = true;
                BrasaLor.Utility.HasPLU = true;
            }
        }

        /// <summary>
        /// 导入的主线程处理函数
        /// </summary>
        protected override void DoWork()
        {
            // The config form's start delay (IsStartDelay, DelayTime in seconds in the import's section).
            if ( MTAutoImportSetting.Setting.Config.IsStartDelay )
                System.Threading.Thread.Sleep( MTAutoImportSetting.Setting.Config.DelayTime * 1000 );

            // One args object is reused for every Notify, and Percent accumulates. If it starts at
            // 0, the reports run 10, then 30 after the fetch and 40 when parsing starts. The last
            // parse pass then adds 60, 70 and 90, and the end reports 100. Every failure path sets
            // 100 and returns at once.
            ImportManagerEventArgs args = new ImportManagerEventArgs();

            string importMethod = MTAutoImportSetting.Setting.Config.ImportParam.FetchMethod;

            args.Percent += 10;
            args.ProcessInfo = string.Format( BrasaLor.MulUtilty.GetPrompt( "Str_GetFile" ), importMethod );
            args.ErrorInfo = string.Empty;
            Notify( this, args );

            System.Threading.Thread.Sleep( 100 );

            //为了获取数据源文件，根据导入方式创建对象
            string importClass;
            MTImport.IImport importer;
            bool fetched;

            //导入数据文件

            try
            {
                // The backup step copies Import.csv from BaseDir, so any earlier file is removed
                // before fetching. If the delete fails, the outer catch reports Str_GetFileErr.
                File.Delete( BrasaLor.Utility.BaseDir + "\\Import.csv" );

                // The class name is built from the fetch method; for example, FetchMethod "Ftp"
                // gives MTImport.ImportFtpFile.
                importClass = "MTImport.Import" + importMethod + "File";
                importer = MTImport.ImportFactory.CreateInstance( MTAutoImportSetting.Setting.Config.ImportAssembly, importClass, _code );

                // The importer returns its success as a boxed bool. ImportFtpFile ignores the
                // argument and returns false instead of throwing on any failure.
                fetched = (bool)importer.Import( "" );

                if ( fetched )
                {
                    args.Percent += 20;
                    args.ProcessInfo = BrasaLor.MulUtilty.GetPrompt( "Str_GotFile" );
                    args.ErrorInfo = string.Empty;
                }
                else
                {
                    args.Percent = 100;
                    args.ProcessInfo = string.Empty;
                    args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_GetFileErr" );

                    Notify( this, args );
                    return;
                }

                Notify( this, args );

                //备份
                try
                {
                    // Backup errors are swallowed by the inner catch, so they never abort the
                    // import.
                    if ( MTAutoImportSetting.Setting.Config.IsBackup )
                    {
                        // The backup name has one-second resolution and File.Copy overwrites, so
                        // two runs within the same second keep only the later copy.
                        string destFileName = "Import_" + DateTime.Now.ToString( "yyyyMMddHHmmss" ) + ".csv";

                        if ( !Directory.Exists( MTAutoImportSetting.Setting.Config.BakFolder ) )
                        {
                            Directory.CreateDirectory( MTAutoImportSetting.Setting.Config.BakFolder );
                        }

                        File.Copy( BrasaLor.Utility.BaseDir + "\\Import.csv", MTAutoImportSetting.Setting.Config.BakFolder + "\\" + destFileName, true );
                    }
                }
                catch ( Exception )
                {

                }
            }
            catch ( Exception )
            {
                args.Percent = 100;
                args.ProcessInfo = string.Empty;
                args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_GetFileErr" );

                Notify( this, args );
                return;
            }

            //分析数据文件
            MTParseFile.IParseFile parser = MTParseFile.ParseFileFactory.CreateInstance( MTAutoImportSetting.Setting.Config.ParseAssembly, MTAutoImportSetting.Setting.Config.ParseMethod, _code );

            args.Percent += 10;
            DataSet ds = new DataSet();

            args.ProcessInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseFile" );
            args.ErrorInfo = string.Empty;
            Notify( this, args );

            // Only ParseFile receives parsedInfo inside the loop, so the loop relies on it
            // changing RepeatTimes.
            MTAutoImportParsedInfo parsedInfo = new MTAutoImportParsedInfo();
            bool outputFailed = false;
            // The loop ends only when RepeatTimes reads 0 after a pass, and progress is reported
            // only on that last pass, so earlier passes run silently. If RepeatTimes starts at 0,
            // no pass runs and the run finishes at 100 with Result still false.
            while ( parsedInfo.RepeatTimes != 0 )
            {
                try
                {
                    ds.Clear();
                    // A null DataSet is reported as Str_ParseFileErr, but the run still goes on to
                    // the output step with it.
                    ds = parser.ParseFile( parsedInfo );
                    if ( ds != null )
                    {
                        if ( parsedInfo.RepeatTimes == 0 )
                        {
                            args.Percent += 20;
                            args.ProcessInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseFileOK" );
                            args.ErrorInfo = string.Empty;
                        }
                    }
                    else
                    {
                        if ( parsedInfo.RepeatTimes == 0 )
                        {
                            args.Percent += 20;
                            args.ProcessInfo = string.Empty;
                            args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseFileErr" );
                        }
                    }
                    if ( parsedInfo.RepeatTimes == 0 )
                    {
                        Notify( this, args );
                    }
                }
                catch ( Exception e )
                {
                    // An unexpected parser exception is logged and ends the whole run.
                    BrasaLor.Utility.WriteLog( e.Message );
                    args.Percent = 100;
                    args.ProcessInfo = string.Empty;
                    args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseFileErr_Break" );

                    Notify( this, args );
                    return;
                }

                if ( parsedInfo.RepeatTimes == 0 )
                {
                    args.Percent += 10;
                    args.ProcessInfo = string.Format( BrasaLor.MulUtilty.GetPrompt( "Str_ParseResult" ), "" );
                    args.ErrorInfo = string.Empty;

                    Notify( this, args );
                }

                //导出数据
                try
                {
                    // A new output object is created on every pass; a factory failure lands in the
                    // catch below.
                    MTOutput.IOutput output = MTOutput.OutputFactory.CreateInstance( MTAutoImportSetting.Setting.Config.OutputAssembly, MTAutoImportSetting.Setting.Config.OutputMethod, _code );

                    // Output runs on every pass, not only the last one; a pass that fails keeps
                    // Result false and is reported on the last pass.
                    bool written = output.Output( ds, parsedInfo.SucceedLines, parsedInfo.FailedLines, Parameters );
                    // Once any pass fails, outputFailed stays true. For example, passes returning
                    // true, false, true leave it true, so the last pass reports
                    // Str_ParseResultErr.
                    outputFailed |= !written;

                    if ( !outputFailed )
                    {
                        if ( parsedInfo.RepeatTimes == 0 )
                        {
                            args.Percent += 20;
                            args.ProcessInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseResultOK" );
                            args.ErrorInfo = string.Empty;
                        }
                    }
                    else
                    {
                        if ( parsedInfo.RepeatTimes == 0 )
                        {
                            args.Percent += 20;
                            args.ProcessInfo = string.Empty;
                            args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseResultErr" );
                        }
                    }

                    // Result is updated on every pass. If a later pass breaks out through the
                    // catch, Result keeps the value from the passes before it.
                    this.Result = !outputFailed;
                    if ( parsedInfo.RepeatTimes == 0 )
                    {
                        Notify( this, args );
                    }
                }
                catch ( Exception )
                {
                    // An exception while creating or running the output ends the run without
                    // changing Result.
                    args.Percent = 100;
                    args.ProcessInfo = string.Empty;
                    args.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_ParseResultErr_Break" );

                    Notify( this, args );
                    return;
                }
            }
            // Reached only after the last pass. The final message is Str_Over even when parse or
            // output errors were reported along the way.
            args.Percent = 100;
            args.ProcessInfo = BrasaLor.MulUtilty.GetPrompt( "Str_Over" );
            args.ErrorInfo = string.Empty;

            Notify( this, args );
        }

        /// <summary>
        /// 子线程开始函数，供外部调用
        /// </summary>
        public override bool Execute( object args )
        {
            // Result is reset so that a refused or failed run returns false.
            Result = false;

            bool createdNew = false;
            // The mutex has a fixed name and is requested as initially owned. If it already
            // exists, createdNew is false, this call owns nothing, and the run is refused.
            Mutex mutex = new Mutex( true, "Single Object", out createdNew );
            try
            {
                if ( !createdNew )
                {
                    ImportManagerEventArgs e = new ImportManagerEventArgs();
                    e.Percent = 100;
                    e.ProcessInfo = string.Empty;
                    e.ErrorInfo = BrasaLor.MulUtilty.GetPrompt( "Str_SingleRunning_Break" );

                    Notify( this, e );
                    mutex.Close();
                    return Result;
                }

                // Execute blocks until the worker finishes, calling Application.DoEvents every 20
                // ms so the calling UI thread keeps handling messages.
                this.WorkThread.Start();

                while ( this.IsAlive )
                {
                    Application.DoEvents();
                    Thread.Sleep( 20 );
                }

                // Released before the handle is closed: under Mono an owned named mutex outlives
                // its handle and would refuse every later run of this process. The refusal path
                // owns nothing and only closes its handle.
                mutex.ReleaseMutex();
                mutex.Close();
            }
            catch ( Exception )
            {
                // An exception after the thread has started returns false whatever the worker's
                // Result is.
                mutex.Close();
                return false;
            }

            return this.Result;
        }
    }
}
