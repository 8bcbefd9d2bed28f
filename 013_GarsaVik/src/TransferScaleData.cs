/*
 * Runs one command against one scale. The constructor picks a converter class by reflection from
 * the command text, the scale-type suffix and an optional model name, and Execute dispatches on
 * Command.Control to the delete, clear, read or update routine. Each routine loads its records
 * from the input XML named by MTDataGuid and has the converter turn them into frames. It wraps
 * each frame with AssemblyData and a command code from ScaleAgentSettings, then sends it through
 * Transfer, which retries on the shared connection. Progress, completion and error events report
 * counts, and the completion and error paths delete, keep or copy the input file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using MTStdDataExchange.Entity;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.DataExport;
using GarsaVik.Communication;

namespace GarsaVik
{
    /// <summary>
    /// 電子秤資料傳輸類別，依電子秤型號載入不同的資料轉換類別讀取、寫入資料
    /// </summary>
    class TransferScaleData<T> : ITransferScaleData
        where T : MTStdData
    {
        /// <summary>
        /// 傳輸重試次數，單次傳輸重試此次數後回報程式端錯誤
        /// </summary>
        protected const int RepeatTime = 5;
        /// <summary>
        /// 傳輸重試區間， 單位 : ms
        /// </summary>
        protected const int SleepTime = 3000;
        /// <summary>
        /// 單次最大資料長度，避免超過GPRS最大長度 1024bytes
        /// </summary>
        protected const int MaxDataLength = 1000;
        /// <summary>
        /// 單次最大傳送資料筆數，避免超過GPRS最大長度 1024bytes
        /// </summary>
        protected const int MaxDataCount = 8;

        /// <summary>
        /// Both are set once by the constructor; Command.Control picks the path in Execute, and
        /// Command.MTDataGuid names the input and output XML files.
        /// </summary>
        public MTStdCommand Command { get; private set; }
        public MTStdScaleInfo ScaleInfo { get; private set; }

        /// <summary>
        /// 電子秤連線物件
        /// </summary>
        public ICommunication Comm { get; private set; }

        /// <summary>
        /// Backing delegates for the public events; the Raise methods check them for null, so
        /// raising with no subscribers does nothing.
        /// </summary>
        private event TransferDataEventHandler.OnTransferData _transferData;
        private event TransferDataEventHandler.OnTransferComplete _transferComplete;
        private event TransferDataEventHandler.OnTransferError _transferError;

        /// <summary>
        /// 資料傳輸進度事件
        /// </summary>
        public event TransferDataEventHandler.OnTransferData TransferData
        {
            add
            {
                _transferData += value;
            }
            remove
            {
                _transferData -= value;
            }
        }

        /// <summary>
        /// 資料傳輸完成事件
        /// </summary>
        public event TransferDataEventHandler.OnTransferComplete TransferComplete
        {
            add
            {
                _transferComplete += value;
            }
            remove
            {
                _transferComplete -= value;
            }
        }

        /// <summary>
        /// 資料傳輸中斷事件，發生於電子秤無法連線或重試次數上限
        /// </summary>
        public event TransferDataEventHandler.OnTransferError TransferError
        {
            add
            {
                _transferError += value;
            }
            remove
            {
                _transferError -= value;
            }
        }

        /// <summary>
        /// Filled only by UpdateData; at its end the error list, if not empty, is exported instead
        /// of the success list.
        /// </summary>
        private List<T> _errdataList;
        private List<T> _successdataList;
        /// <summary>
        /// Null when the constructor could not create the converter; every operation checks it
        /// first and reports ProgramError.
        /// </summary>
        private AbstractConvertScaleData<T> _convertData;
        private string _logScale;
        /// <summary>
        /// Failure count for Transfer. Only the constructor sets it to zero, so every Transfer call
        /// of this object shares the same five attempts. Once five failures have built up, later
        /// calls return false at once.
        /// </summary>
        private int TryTimes;
        /// <summary>
        /// Retry count for one frame in ReadData and UpdateData, for replies that arrive but cannot
        /// be used; both reset it to 0 after each frame.
        /// </summary>
        private int DataErrorTimes;

        /// <summary>
        /// 開始傳輸資料，根據控制指令執行不同傳輸方式
        /// </summary>
        /// <returns>執行成功回傳true，發生異常或控制指令無效時回傳false</returns>
        public bool Execute()
        {
            //control 為刪除資料
            if (Command.Control == ControlTypeEnum.DeleteData)
            {
                // DeleteData, ReadData and UpdateData return false only when the converter or the
                // input is missing or, for reads and updates, when the output file cannot be
                // written. Transfer failures are reported through events and still return true.
                return DeleteData();
            }

            //control 為清除資料
            if (Command.Control == ControlTypeEnum.DeleteAll)
            {
                // With events on, DeleteAll returns false only when no converter exists.
                return DeleteAll(true);
            }

            //control 為讀取資料
            if (Command.Control == ControlTypeEnum.ReadData
                || Command.Control == ControlTypeEnum.ReadArticleData
                || Command.Control == ControlTypeEnum.ReadAllData
                || Command.Control == ControlTypeEnum.ReadPlu
                || Command.Control == ControlTypeEnum.ReadClassData
                || Command.Control == ControlTypeEnum.ReadErrorData)
            {
                return ReadData();
            }

            //control 為更新資料
            if (Command.Control == ControlTypeEnum.UpdateData)
            {
                // ReplaceData below also ends here, after an optional DeleteAll(false). That call
                // raises no events and its result is ignored, so listeners see only the update's
                // counts.
                return UpdateData();
            }

            //control 為覆蓋資料
            if (Command.Control == ControlTypeEnum.ReplaceData )
            {
                //check 為清除
                if (Command.IsClearData)
                {
                    //清除資料，事件 flag 設為false
                    DeleteAll(false);
                }

                //更新資料
                return UpdateData();
            }

            // Any other control value returns false without raising an event.
            return false;
        }

        /// <summary>
        /// 根據輸入之電子秤資訊、Command設定與電子秤連線方式，建立傳輸資料物件
        /// </summary>
        /// <param name="scaleInfo">電子秤資訊</param>
        /// <param name="command">欲執行之Command設定</param>
        /// <param name="comm">電子秤連線物件</param>
        public TransferScaleData(MTStdScaleInfo scaleInfo, MTStdCommand command, ICommunication comm)
        {
            ScaleInfo = scaleInfo;
            Command = command;
            Comm = comm;

            _errdataList = new List<T>();
            _successdataList = new List<T>();
            // Prefix used in every log line of this object.
            _logScale = "Scale (" + scaleInfo.DeviceID + ") Command = " + command.CommandID + " ";
            TryTimes = 0;
            DataErrorTimes =  0;

            MTLogger.WriteLog(_logScale, LogLevel.Debug);
            MTLogger.WriteLog("Command Text = " + command.CommandText, LogLevel.Debug);
            MTLogger.WriteLog("Command Control = " + command.Control.ToString(), LogLevel.Debug);

            //建立資料傳輸處理類別名稱
            string strClassName = command.CommandText + "_" +
                ScaleAgentSettings.Instance.ScaleTypeList[
                    ScaleInfo.ScaleType];

            //wrap 指定電子秤型號
            if (scaleInfo.CODName != "" && scaleInfo.CODName.ToLower() != "std")
            {
                // A CODName other than empty or "std" selects a per-model class. For example,
                // CommandText "MT_CMD_C008" with type suffix "bTwin" and CODName "X" gives
                // "GarsaVik.MT_CMD_C008.MT_CMD_C008_bTwin_X".
                strClassName = "GarsaVik." + command.CommandText + "." + strClassName + "_" + scaleInfo.CODName;
            }

            //wrap 不支援之電子秤code轉為預設
            if (!FindClassName(strClassName))
            {
                // Falls back to the standard class
                // "GarsaVik.<CommandText>.<CommandText>_<suffix>". Without a CODName the
                // earlier name has no namespace, so this branch is always taken.
                strClassName = "GarsaVik." + command.CommandText + "." + command.CommandText + "_" +
                    ScaleAgentSettings.Instance.ScaleTypeList[
                        ScaleInfo.ScaleType];
            }

            // CreateInstance ignores case and passes scaleInfo and command to the converter's
            // two-argument constructor. It returns null when no such type exists, while a type of
            // another kind makes the cast throw out of this constructor.
            _convertData = (AbstractConvertScaleData<T>)Assembly.Load("GarsaVik").
                CreateInstance(strClassName, true, BindingFlags.Default, null, new object[] { scaleInfo, command }, null, null);

            // A missing converter is only logged here; the routines called from Execute report it.
            if (_convertData == null)
            {
                MTLogger.WriteLog(_logScale + "Get Convert Data Class Error", LogLevel.Debug);
            }
        }

        /// <summary>
        /// 檢查class是否存在
        /// </summary>
        /// <param name="strClassName">class名稱</param>
        /// <returns>存在時回傳true ，不存在則回傳false</returns>
        private bool FindClassName(string strClassName)
        {
            // Loads the assembly and scans all its types, comparing FullName exactly and
            // case-sensitively, so a name that differs only in case is not found here.
            Assembly asm = Assembly.Load("GarsaVik");
            Type[] types = asm.GetTypes();

            foreach (Type type in types)
            {
                if (type.IsClass && type.FullName == strClassName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 自動重試傳輸資料
        /// </summary>
        /// <param name="senddata">欲傳送之資料</param>
        /// <param name="recvdata">回傳之資料</param>
        /// <param name="recvsize">回傳資料長度</param>
        /// <returns>成功回傳true ， 任何異常回傳false</returns>
        protected bool Transfer(byte[] senddata , out byte[] recvdata ,out int recvsize)
        {
            // Each failed attempt (connect, send, receive or exception) counts one try and waits
            // 3000 ms. Starting from TryTimes 0, the worst case is five attempts and about 15
            // seconds before false.
            while (TryTimes < RepeatTime)
            {
                // A stop aborts this thread; Mono can lose that abort in a catch on the way (the
                // thread stays AbortRequested and goes on), so it is raised again here.
                if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0) { Thread.ResetAbort(); Thread.CurrentThread.Abort(); }
                MTLogger.WriteLog(_logScale + "Transfer Times = " + TryTimes.ToString(), LogLevel.Debug);

                //無法連線時
                if (!Comm.Connected)
                {
                    //重新連線
                    if (!Comm.Open(ScaleInfo))
                    {
                        //sleep time = 3秒
                        TryTimes++;
                        // A failed Open is counted without a Close call; the next pass checks
                        // Connected and tries Open again.
                        Thread.Sleep(SleepTime);
                        continue;
                    }
                }

                try
                {
                    //發送資料
                    if (!Comm.SendData(senddata, senddata.Length))
                    {
                        //sleep time = 3秒
                        TryTimes++;
                        // Closing makes the next pass reopen through the Connected check above.
                        Comm.Close();
                        Thread.Sleep(SleepTime);
                        continue;
                    }

                    //接收資料
                    if (!Comm.RecvData(out recvdata, out recvsize))
                    {
                        //sleep time = 3秒
                        TryTimes++;
                        Comm.Close();
                        Thread.Sleep(SleepTime);
                        continue;
                    }

                    // Success does not reset TryTimes, so earlier failures still count against
                    // later calls.
                    return true;

                }
                catch (ThreadAbortException)
                {
                    MTLogger.WriteLog(_logScale + "Transfer Stoped", LogLevel.Info);
                    // The abort goes on up so that the stopped worker ends; Mono does not re-raise
                    // it by itself after a return from here.
                    throw;
                }
                catch (Exception err)
                {
                    // Any other exception counts as a failed try, like a send or receive failure.
                    MTLogger.WriteLog(_logScale + "Transfer Error", err, LogLevel.Error);
                    //sleep time = 3秒
                    TryTimes++;
                    Comm.Close();
                    Thread.Sleep(SleepTime);
                    continue;
                }
            }

            // The out values must be set on every return; after the last try the caller gets null
            // and 0.
            recvdata = null;
            recvsize = 0;
            return false;
        }

        /// <summary>
        /// 觸發資料傳輸進度事件
        /// </summary>
        protected void RaiseTransferData(int total, int successed, int failed)
        {
            // ReadData passes a total of 0, as the number of records to read is not known in
            // advance.
            if (_transferData != null)
            {
                _transferData(Command, total, successed, failed);
            }
        }

        /// <summary>
        /// 觸發資料傳輸完成事件
        /// </summary>
        protected void RaiseTransferComplete(int total, int successed, int failed)
        {
            // The input file is kept only when some records failed and the command merges data; in
            // every other case it is deleted. Errors while deleting are ignored so the event is
            // still raised.
            try
            {
                if (failed > 0)
                {
                    //非合併資料時，刪除原始輸入檔
                    if (!Command.IsMergeData)
                    {
                        File.Delete(ScaleAgentSettings.Instance.InputDirectory + Command.MTDataGuid + ".xml");
                    }
                }
                else
                {
                    //刪除原始輸入檔   
                    File.Delete(ScaleAgentSettings.Instance.InputDirectory + Command.MTDataGuid + ".xml");
                }
            }
            catch (Exception)
            {

            }

            if (_transferComplete != null)
            {
                _transferComplete(Command, total, successed, failed);
            }
        }

        /// <summary>
        /// 觸發資料傳輸中斷事件
        /// </summary>
        protected void RaiseTransferError(ErrorCodeEnum errorcode)
        {
            // Starts true so that the input is still deleted for controls other than update and
            // replace, where nothing is copied.
            bool copied = true;
            try
            {
                if (Command.Control == ControlTypeEnum.UpdateData
                    || Command.Control == ControlTypeEnum.ReplaceData)
                {
                    //複製輸入檔案至輸出路徑，供Software判斷發生錯誤時保留的資料
                    File.Copy(ScaleAgentSettings.Instance.InputDirectory + Command.MTDataGuid + ".xml",
                              ScaleAgentSettings.Instance.OutputDirectory + Command.MTDataGuid + ".xml", true);
                }
            }
            catch (Exception)
            {
                // The input is kept when its copy could not be made, so its records are not lost.
                copied = false;
            }

            //非合併資料時，刪除原始輸入檔
            if (!Command.IsMergeData && copied)
            {
                File.Delete(ScaleAgentSettings.Instance.InputDirectory + Command.MTDataGuid + ".xml");
            }

            if (_transferError != null)
            {
                _transferError(Command, errorcode);
            }
        }

        /// <summary>
        /// 刪除資料，N刪1
        /// 轉換 ---> 組合 ---> 傳輸 loop
        /// </summary>
        /// <returns>成功回傳true ， 任何異常回傳false</returns>
        protected bool DeleteData()
        {
            // Each record is sent as its own delete frame, so one record maps to one frame and one
            // progress step.
            if (_convertData == null)
            {
                RaiseTransferError(ErrorCodeEnum.ProgramError);
                return false;
            }

            // With an empty MTDataGuid, GetScaleData returns null for deletes, which ends here
            // with FileError.
            T[] scaleData = GetScaleData();

            if (scaleData == null)
            {
                MTLogger.WriteLog(_logScale + "Input File Error", LogLevel.Error);
                RaiseTransferError(ErrorCodeEnum.FileError);
                return false;
            }

            int failed = 0;
            int success = 0;

            MTLogger.WriteLog(_logScale + "Scale Data List = " + scaleData.Length.ToString(), LogLevel.Debug);

            //轉換 ---> 組合 ---> 傳輸 loop
            for (int i = 0; i < scaleData.Length; i++)
            {
                T data = scaleData[i];
                byte[] convert;

                try
                {
                    MTLogger.WriteLog(_logScale + "Convert Data", LogLevel.Debug);

                    //轉換
                    convert = _convertData.Delete(data,
                        0,     //刪除資料不以起始點傳輸
                        0      //刪除資料不傳輸結束點
                        );  
                }
                catch (Exception err)
                {
                    //若資料讀取錯誤，則忽略此資料傳輸下一筆
                    MTLogger.WriteLog(_logScale + "Convert Data Error", err, LogLevel.Error);
                    // A record that cannot be converted counts as one failure, and the loop goes
                    // on with the next record.
                    failed++;
                    RaiseTransferData(scaleData.Length, success, failed);
                    continue;
                }

                //根據秤、指令取得command code
                ushort command = ScaleAgentSettings.Instance.GetCommand(
                    Command.CommandText,
                    ScaleInfo.CODName,
                    "delete",
                    ScaleInfo.ScaleType.ToString());

                MTLogger.WriteLog(_logScale + "Assembly Data", LogLevel.Debug);

                byte[] sData;
                //組合為ScaleAgent用之指令
                if (!_convertData.AssemblyData(
                    convert,                                    //格式轉換後資料
                    1,
                    _convertData.GetControl(Command.Control),   //對應control碼
                    command,                                    //對應command code
                    out sData                                   //傳輸資料
                    ))
                {
                    // An assembly failure likewise skips just this record.
                    failed++;
                    MTLogger.WriteLog(_logScale + "Assembly Data Error", LogLevel.Error);
                    RaiseTransferData(scaleData.Length, success, failed);
                    continue;
                }
                
                byte[] recvdata;
                int recvsize;

                MTLogger.WriteLog(_logScale + "Transfer Data", LogLevel.Debug);

                //傳輸
                if (!Transfer(
                    sData,          //欲傳送之資料
                    out recvdata,   //回傳之資料
                    out recvsize )) //回傳資料長度
                {
                    // After Transfer gives up, every record not yet sent counts as failed,
                    // including earlier skipped ones. With 10 records, 3 sent and 1 skipped,
                    // failed becomes 7, and the loop then stops.
                    failed = scaleData.Length - success;
                    MTLogger.WriteLog(_logScale + "Transfer Data Error", LogLevel.Error);
                    RaiseTransferData(scaleData.Length, success, failed);
                    break;
                }

                success++;
                RaiseTransferData(scaleData.Length, success, failed);
            }

            // Completion is raised even after a transfer failure, so the input file is handled by
            // RaiseTransferComplete's rules.
            RaiseTransferComplete(scaleData.Length, success, failed);

            // Once the input has been read, this returns true whatever the counts.
            return true;
        }

        /// <summary>
        /// 刪除所有資料
        /// </summary>
        /// <returns>成功回傳true ， 任何異常回傳false</returns>
        protected bool DeleteAll(bool events)
        {
            // events is false when ReplaceData clears before its update; then this method raises
            // no event of any kind.
            if (_convertData == null)
            {
                if (events)
                {
                    RaiseTransferError(ErrorCodeEnum.ProgramError);
                }

                return false;
            }

            int failed = 0;
            int success = 0;

            byte[] convert = null;

            try
            {
                MTLogger.WriteLog(_logScale + "Convert Data", LogLevel.Debug);

                //轉換
                convert = _convertData.DeleteAll();
            }
            catch (Exception err)
            {
                MTLogger.WriteLog(_logScale + "Convert Data Error", err, LogLevel.Error);

                //輸出中斷事件
                if (events)
                {
                    failed++;
                    RaiseTransferData(1, success, failed);
                    RaiseTransferComplete(1, success, failed);
                }

                // A conversion or assembly failure still returns true, so a ReplaceData goes on to
                // its update. With events on, the clear is reported as one failed record.
                return true;
            }

            //根據秤、指令取得command code
            ushort command = ScaleAgentSettings.Instance.GetCommand(
                Command.CommandText,
                ScaleInfo.CODName,
                "delete",    //清除所有資料使用刪除資料指令
                ScaleInfo.ScaleType.ToString());

            MTLogger.WriteLog(_logScale + "Assembly Data", LogLevel.Debug);

            byte[] sData;
            //組合為ScaleAgent用之指令
            if (!_convertData.AssemblyData(
                convert,
                1,
                _convertData.GetControl(ControlTypeEnum.DeleteAll), //對應control碼
                command,     //對應command code
                out sData))  //傳輸資料
            {
                MTLogger.WriteLog(_logScale + "Assembly Data Error", LogLevel.Error);

                //輸出中斷事件
                if (events)
                {
                    failed++;
                    RaiseTransferData(1, success, failed);
                    RaiseTransferComplete(1, success, failed);
                }

                return true;
            }

            byte[] recvdata;
            int recvsize;

            MTLogger.WriteLog(_logScale + "Transfer Data", LogLevel.Debug);

            //傳輸
            //清除所有資料允許任何傳輸異常
            if (!Transfer(
                sData,          //欲傳送之資料
                out recvdata,   //回傳之資料
                out recvsize))  //回傳資料長度
            {
                // A failed clear is tolerated, and the method still returns true.
                MTLogger.WriteLog(_logScale + "Transfer Data Error", LogLevel.Error);

                //輸出中斷事件
                if (events)
                {
                    failed++;
                    RaiseTransferData(1, success, failed);
                }
            }

            if (events)
            {
                success++;
                RaiseTransferData(1, success, failed);
                //清除所有資料後傳輸結束
                RaiseTransferComplete(1, success, failed);     
            }

            return true;
        }
        
        /// <summary>
        /// 讀取電子秤資料
        /// </summary>
        protected bool ReadData()
        {
            // Each input record starts one read sequence. The converter steers it through NextData
            // and Finished in transferParam, and each reply is decoded, checked, saved and then
            // deleted from the scale.
            if (_convertData == null)
            {
                RaiseTransferError(ErrorCodeEnum.ProgramError);
                return false;
            }

            // Holds every record read across all input records; it is exported after each saved
            // record and once more at the end.
            List<T> readList = new List<T>();

            // With an empty MTDataGuid, reads get one default element, so the loop below runs once
            // with NextData left at its default.
            T[] scaleData = GetScaleData();
            if (scaleData == null)
            {
                MTLogger.WriteLog(_logScale + "Input File Error", LogLevel.Error);
                RaiseTransferError(ErrorCodeEnum.FileError);
                return false;
            }

            int failed = 0;
            int success = 0;
            
            MT_CMD_Data<T> outfile = new MT_CMD_Data<T>();
            //讀取輸入佇列
            for (int i = 0; i < scaleData.Length ; i++) 
            {
                T data = scaleData[i];

                // A new parameter object for each input record, so Finished, NextData and BuffList
                // start over for each.
                TransferDataParams<T> transferParam = new TransferDataParams<T>();

                //將目前輸入的 data 放入當作第一筆
                transferParam.Finished = false;
                if (data != null)
                {
                    transferParam.NextData = data;
                }

                // Each pass builds one request frame from NextData; the loop ends when the
                // converter or an error path sets Finished.
                while (!transferParam.Finished)
                {
                    byte[] convert = null;

                    try
                    {
                        MTLogger.WriteLog(_logScale + "Convert Data", LogLevel.Debug);

                        //轉換，利用轉換存取target address、end address與結束領域
                        convert = _convertData.ConvertData(transferParam.NextData, ref transferParam);
                    }
                    catch (Exception err)
                    {
                        MTLogger.WriteLog(_logScale + "Convert Data Error", err, LogLevel.Error);

                        // Counts use a total of 0; setting Finished and continuing ends this input
                        // record's sequence.
                        failed++;
                        RaiseTransferData(0, success, failed);
                        transferParam.Finished = true;
                        continue;
                    }

                    //根據秤、指令取得command code
                    ushort command = ScaleAgentSettings.Instance.GetCommand(
                        Command.CommandText,
                        ScaleInfo.CODName,
                        "read",
                        ScaleInfo.ScaleType.ToString());

                    MTLogger.WriteLog(_logScale + "Assembly Data", LogLevel.Debug);

                    byte[] sData;

                    //組合為ScaleAgent用之指令
                    if (!_convertData.AssemblyData(
                        convert,    //格式轉換後資料
                        1,
                        _convertData.GetControl(Command.Control),//對應control碼
                        command,     //對應command code
                        out sData))  //傳輸資料
                    {
                        // An assembly failure ends this input record in the same way.
                        failed++;
                        MTLogger.WriteLog(_logScale + "Assembly Data Error", LogLevel.Error);

                        RaiseTransferData(0, success, failed);
                        transferParam.Finished = true;
                        continue;
                    }

                    byte[] recvdata;
                    int recvsize;

                    MTLogger.WriteLog(_logScale + "Transfer Data", LogLevel.Debug);
                    // Kept so that, after an empty reply, the code can tell whether the converter
                    // moved NextData on to a new request.
                    T requested = transferParam.NextData;

                    //傳輸
                    while (DataErrorTimes < RepeatTime)
                    {
                        //傳輸
                        if (!Transfer(
                            sData,          //欲傳送之資料
                            out recvdata,   //回傳之資料
                            out recvsize))  //回傳資料長度
                        {
                            // Setting DataErrorTimes to the limit leaves the retry loop and makes
                            // the check after it end this input record. TryTimes has then reached
                            // its limit, so later Transfer calls in this run fail at once.
                            failed++;
                            DataErrorTimes = RepeatTime;
                            break;
                        }

                        T received = default(T);

                        try
                        {
                            MTLogger.WriteLog(_logScale + "Read Data Convert", LogLevel.Debug);

                            //將傳輸回來的資料進行conver to obj
                            received = _convertData.ConvertData(recvdata, recvsize, ref transferParam);
                        }
                        catch (Exception err)
                        {
                            MTLogger.WriteLog(_logScale + "Read Data Convert Error", err, LogLevel.Error);

                            // A reply that cannot be decoded counts one failure and ends this
                            // input record.
                            failed++;
                            RaiseTransferData(0, success, failed);
                            transferParam.Finished = true;
                            break;
                        }

                        //空資料時判斷是否已讀取完畢
                        if (received == null)
                        {
                            // A null record has three meanings. If Finished is set, the read is
                            // complete and any records buffered by the converter are kept. If
                            // NextData has changed, a new request is due. Otherwise the same frame
                            // is sent again, up to five times.
                            MTLogger.WriteLog(_logScale + "Read Data Null", LogLevel.Debug);

                            if (transferParam.Finished)
                            {
                                //加入暫存資料
                                if (transferParam.BuffList.Count > 0)
                                {
                                    readList.AddRange(transferParam.BuffList);
                                }

                                RaiseTransferData(0, success, failed);
                                break;
                            }
                            else if (!ReferenceEquals(transferParam.NextData, requested))
                            {
                                // The converter has set up the next request (e.g. the next part of
                                // a report): the outer loop builds its frame from NextData.
                                break;
                            }
                            else
                            {
                                MTLogger.WriteLog(_logScale + "Read Data Error Repeat Read", LogLevel.Info);
                                // Each resend counts against RepeatTime; at the fifth, the loop
                                // ends and the check below stops this input record.
                                DataErrorTimes++;
                            }
                            continue;
                        }
                        else
                        {
                            // Success counts decoded records, not input records.
                            success++;
                            RaiseTransferData(0, success, failed);
                        }

                        //讀取資料時檢查
                        if (!_convertData.DataProcess(received, ref transferParam))
                        {
                            // A record that DataProcess rejects is neither saved nor deleted; the
                            // outer loop goes on unless Finished was set.
                            break;
                        }

                        MTLogger.WriteLog(_logScale + "Save Read Data", LogLevel.Debug);
                        // The saved record is transferParam.RecvData rather than received.
                        readList.Add(transferParam.RecvData);

                        // The full list is written out before anything is deleted from the scale,
                        // so a record removed from the scale is already in the output file. Each
                        // export rewrites the file with all records so far.
                        outfile.Items = readList.ToArray();
                        int ret = MTStdDataExport.Export(
                            Command.CommandText,
                            ScaleAgentSettings.Instance.OutputDirectory + Command.MTDataGuid + ".xml",
                            outfile);

                        // Export returns 0 on success; any other value stops the whole read.
                        if (ret == 0)
                        {
                            MTLogger.WriteLog(_logScale + "Delete Scale Data", LogLevel.Debug);

                            //已輸出之資料逐筆自電子秤刪除
                            List<byte[]> delList = _convertData.PrepareDeleteData(transferParam.RecvData);
                            foreach (byte[] deleteRequest in delList)
                            {
                                //根據秤、指令取得command code
                                command = ScaleAgentSettings.Instance.GetCommand(
                                    Command.CommandText,
                                    ScaleInfo.CODName,
                                    "delete",
                                    ScaleInfo.ScaleType.ToString());

                                byte[] deleteFrame;

                                //組合為ScaleAgent用之指令
                                if (_convertData.AssemblyData(
                                    deleteRequest,   //格式轉換後資料
                                    1,
                                    _convertData.GetControl(ControlTypeEnum.DeleteData),//對應control碼
                                    command,    //對應command code
                                    out deleteFrame))        //傳輸資料
                                {
                                    if (!Transfer(
                                        deleteFrame,          //欲傳送之資料
                                        out recvdata,   //回傳之資料
                                        out recvsize))  //回傳資料長度
                                    {
                                        // A failed delete transfer skips the remaining delete
                                        // requests, and an assembly failure skips only that
                                        // request; neither counts as a failure.
                                        break;
                                    }
                                }
                            }

                            // After saving, the retry loop ends and the outer loop builds the next
                            // request from transferParam.
                            break;
                        }
                        else
                        {
                            //輸出檔案時發生錯誤
                            MTLogger.WriteLog(_logScale + "Output File Error", LogLevel.Debug);

                            // RaiseTransferError copies nothing for reads, so the input is deleted
                            // unless the command merges data.
                            RaiseTransferError(ErrorCodeEnum.OutputError);
                            return false;
                        }
                    }

                    // Reached after a failed transfer or five unusable replies to one frame.
                    if (DataErrorTimes >= RepeatTime)
                    {
                        MTLogger.WriteLog(_logScale + "Transfer Data Error", LogLevel.Error);

                        RaiseTransferData(0, success, failed);
                        transferParam.Finished = true;
                    }

                    // Reset so that the next frame gets its own five resends.
                    DataErrorTimes = 0;
                }

                MTLogger.WriteLog(_logScale + "Read Data Finished", LogLevel.Debug);
            }

            //output list
            if (readList.Count > 0)
            {
                // Rewrites the output once more, now also holding any records taken from BuffList
                // when a read finished.
                outfile.Items = readList.ToArray();
                int ret = MTStdDataExport.Export(
                    Command.CommandText,
                    ScaleAgentSettings.Instance.OutputDirectory + Command.MTDataGuid + ".xml",
                    outfile);
                if (ret != 0)
                {
                    //輸出檔案時發生錯誤
                    MTLogger.WriteLog(_logScale + "Output File Error", LogLevel.Debug);
                    RaiseTransferError(ErrorCodeEnum.OutputError);
                    return false;
                }
            }

            // The total is 0, as in the progress events; the input file is then handled by
            // RaiseTransferComplete.
            RaiseTransferComplete(0, success, failed);

            return true;
        }

        /// <summary>
        /// 更新資料進行批次的處理
        /// </summary>
        protected bool UpdateData()
        {
            // Records are converted one by one and sent in batches, each batch being one frame
            // that holds several converted records; a failed transfer stops the whole run.
            if (_convertData == null)
            {
                RaiseTransferError(ErrorCodeEnum.ProgramError);
                return false;
            }

            T[] scaleData = GetScaleData();

            if (scaleData == null)
            {
                MTLogger.WriteLog(_logScale + "Input File Error", LogLevel.Error);
                RaiseTransferError(ErrorCodeEnum.FileError);
                return false;
            }

            MTLogger.WriteLog(_logScale + "Scale Data List = " + scaleData.Length.ToString(), LogLevel.Debug);

            int failed = 0;
            int success = 0;

            //輸入佇列
            List<T> dataList = new List<T>();
            //轉碼輸出佇列
            List<Byte[]> convertList = new List<byte[]>();

            // Set by each conversion; true means the pending batch must be sent now.
            bool splitTime = false;

            // One parameter object serves the whole run, so values the converter sets, such as
            // MaxDataCount, hold for every batch.
            TransferDataParams<T> transferParam = new TransferDataParams<T>();

            for (int i = 0; i < scaleData.Length; i++)
            {
                T data = scaleData[i];
                // Added before conversion, so a record that fails to convert is counted and listed
                // with the rest of its batch.
                dataList.Add(data);
                byte[] convert;

                //轉換，進行批次傳輸
                try
                {
                    // A batch is sent at the last record, when one more frame of the current size
                    // would reach 1000 bytes, or when the converter's or this class's count cap is
                    // reached. For 50-byte store frames the cap of 8 is hit first (9 × 50 = 450
                    // bytes), so 20 records go out as batches of 8, 8 and 4.
                    MTLogger.WriteLog(_logScale + "Convert Data", LogLevel.Debug);

                    //轉換，利用轉換存取target address、end address與結束領域
                    convert = _convertData.ConvertData(data, ref transferParam);

                    //add data in convert list
                    convertList.Add(convert);

                    //check if the end of data length or over max,or packet is over gprs limition then transfer
                    splitTime = i == (scaleData.Length - 1)
                            || (convert.Length * ((convertList.Count) + 1)) >= MaxDataLength
                            || convertList.Count >= transferParam.MaxDataCount
                            || convertList.Count >= MaxDataCount;
                }
                catch (Exception err)
                {
                    //若資料讀取錯誤，則忽略此資料傳輸下一筆
                    MTLogger.WriteLog(_logScale + "Convert Data Error", err, LogLevel.Error);

                    // The whole pending batch fails with it: with three records waiting, a fourth
                    // that will not convert adds four failures, and all four go to the error list.
                    failed += dataList.Count;
                    RaiseTransferData(scaleData.Length, success, failed);

                    AddErrorList(dataList);
                    dataList.Clear();
                    convertList.Clear();
                    continue;
                }

                //combine 封包傳輸 when split time==true
                if (splitTime)
                {
                    //set flag to next data must split new package
                    splitTime = false;

                    //assembly waited convert data
                    byte[] batch = new byte[convertList.Count * convertList[0].Length];
                    // Frames are laid end to end in a buffer sized count × first frame length,
                    // e.g. 8 × 50 = 400 bytes.
                    for (int j = 0; j < convertList.Count; j++)
                    {
                        convertList[j].CopyTo(batch, j * convertList[j].Length);
                    }

                    //根據秤、指令取得command code
                    ushort command = ScaleAgentSettings.Instance.GetCommand(
                        Command.CommandText,
                        ScaleInfo.CODName,
                        "update",
                        ScaleInfo.ScaleType.ToString());

                    MTLogger.WriteLog(_logScale + "Assembly Data", LogLevel.Debug);

                    byte[] sData;
                    //組合為ScaleAgent用之指令
                    if (!_convertData.AssemblyData(
                        batch,
                        (ushort)convertList.Count,
                        _convertData.GetControl(Command.Control),   //對應control碼
                        command,     //對應command code
                        out sData))  //傳輸資料
                    {
                        // An assembly failure fails every record of the batch, and the loop moves
                        // on to the next record.
                        failed += dataList.Count;
                        MTLogger.WriteLog(_logScale + "Assembly Data Error", LogLevel.Debug);

                        RaiseTransferData(scaleData.Length, success, failed);

                        AddErrorList(dataList);
                        dataList.Clear();
                        convertList.Clear();
                        continue;
                    }

                    byte[] recvdata;
                    int recvsize;

                    MTLogger.WriteLog(_logScale + "Transfer Data", LogLevel.Debug);

                    //傳輸
                    while (DataErrorTimes < RepeatTime)
                    {
                        // A failed Transfer ends this batch at once, and the check after the loop
                        // stops the run.
                        if (!Transfer(
                            sData,          //欲傳送之資料
                            out recvdata,   //回傳之資料
                            out recvsize))  //回傳資料長度
                        {
                            DataErrorTimes = RepeatTime;
                            break;
                        }

                        T written = default(T);
                        // WriteConvertData reads the reply. False with Finished set gives up the
                        // batch; false otherwise sends the same frame again, up to five times.
                        if (!_convertData.WriteConvertData(recvdata, recvsize, ref written, ref transferParam))
                        {
                            if (transferParam.Finished)
                            {
                                DataErrorTimes = RepeatTime;
                                break;
                            }

                            MTLogger.WriteLog(_logScale + "Update Data Error Repeat Read", LogLevel.Info);
                            DataErrorTimes++;
                        }
                        else
                        {
                            // A true return that leaves written null means no record is added to the
                            // success list.
                            if (written == null)
                            {
                                break;
                            }

                            // Only the record returned through written is kept as a success
                            // record, not the whole batch.
                            AddSuccessList(written);
                            break;
                        }
                    }

                    if (DataErrorTimes >= RepeatTime)
                    {
                        MTLogger.WriteLog(_logScale + "Transfer Data Error", LogLevel.Debug);

                        // Everything not yet sent counts as failed. With 20 records sent in
                        // batches of 8, a failing second batch gives success 8 and failed 12, and
                        // scaleData[8] to scaleData[19] go to the error list.
                        failed = scaleData.Length - success;
                        RaiseTransferData(scaleData.Length, success, failed);

                        // Marks the failed batch and everything after it as errors, then stops.
                        // The batch holds the dataList.Count records up to i; records that failed
                        // to convert were added to _errdataList already and are not in it.
                        AddErrorList(scaleData, i - dataList.Count + 1, scaleData.Length);

                        dataList.Clear();
                        convertList.Clear();

                        DataErrorTimes = 0;
                        // The remaining records are not sent.
                        break;
                    }

                    // The batch's records count as sent once a usable reply arrives.
                    success += dataList.Count;
                    RaiseTransferData(scaleData.Length, success, failed);

                    dataList.Clear();
                    convertList.Clear();

                    DataErrorTimes = 0;
                }
            }

            //Error list >0   output error list
            if (_errdataList.Count > 0)
            {
                // The unsent records are written to the output file so the calling software can
                // see what was not stored; when there are any, the success list is not exported.
                MT_CMD_Data<T> errorList = new MT_CMD_Data<T>();
                errorList.Items = _errdataList.ToArray();

                // As in ReadData, a file that cannot be written is an OutputError, so the input
                // is not dropped as if its unsent records were saved.
                if (MTStdDataExport.Export(
                    Command.CommandText,
                    ScaleAgentSettings.Instance.OutputDirectory + Command.MTDataGuid + ".xml",
                    errorList) != 0)
                {
                    MTLogger.WriteLog(_logScale + "Output File Error", LogLevel.Debug);
                    RaiseTransferError(ErrorCodeEnum.OutputError);
                    return false;
                }
            }
            else if (_successdataList.Count > 0)
            {
                // With no errors, the output holds the records gathered through WriteConvertData.
                MT_CMD_Data<T> successList = new MT_CMD_Data<T>();
                successList.Items = _successdataList.ToArray();

                MTStdDataExport.Export(
                    Command.CommandText,
                    ScaleAgentSettings.Instance.OutputDirectory + Command.MTDataGuid + ".xml",
                    successList);
            }

            // The input file is then deleted, unless records failed and the command merges data.
            RaiseTransferComplete(scaleData.Length, success, failed);

            return true;
        }

        private void AddSuccessList(T data)
        {
            _successdataList.Add(data);
        }
        private void AddErrorList(List<T> dataList)
        {
            foreach (T data in dataList)
            {
                _errdataList.Add(data);
            }
        }
        /// <summary>
        /// end is exclusive.
        /// </summary>
        private void AddErrorList(T[] dataList, int start, int end)
        {
            for (int i = start; i < end; i++)
            {
                _errdataList.Add(dataList[i]);
            }
        }

        /// <summary>
        /// 讀取輸入佇列， NULL 為無輸入資料
        /// 沒有 guid 時預設讀取一次 null
        /// </summary>
        protected T[] GetScaleData()
        {
            try
            {
                // An empty MTDataGuid means there is no input file. Update, delete and replace
                // need records and get null, which their callers report as FileError. Other
                // controls get one default element, so a read still runs once.
                if (Command.MTDataGuid == "")
                {
                    if (Command.Control == ControlTypeEnum.UpdateData
                        || Command.Control == ControlTypeEnum.DeleteData
                        || Command.Control == ControlTypeEnum.ReplaceData)
                    {
                        return null;
                    }
                    else
                    {
                        return new T[] { default(T) };
                    }
                }

                string fileName = ScaleAgentSettings.Instance.InputDirectory + Command.MTDataGuid + ".xml";
                // A missing input file also gives null.
                if (!File.Exists(fileName))
                {
                    return null;
                }

                // The command text is passed to the import together with the file name.
                MT_CMD_Data<T> infile = (MT_CMD_Data<T>)MTStdDataImport.DataImport(
                    Command.CommandText,
                    fileName,
                    typeof(MT_CMD_Data<T>));

                return infile.Items;
            }
            catch (Exception err)
            {
                // Any import failure is logged and also gives null, so callers report it as a file
                // error.
                MTLogger.WriteLog(_logScale + "GetScaleData Error", err, LogLevel.Error);
                return null;
            }
        }
    }
}
