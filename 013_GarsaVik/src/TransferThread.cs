/*
 * Runs the download job for one scale on its own thread. DoWork reads that scale's command XML
 * from the input directory, removes duplicates by CommandID, and writes the command list to the
 * output directory. It then opens a communication channel and probes the scale type. For each
 * command it builds a generic TransferScaleData over the entity named by CommandText and runs it.
 * Finally it rewrites the output list so it keeps only the commands whose data file exists. A
 * ManualResetEvent shared with Suspend and Resume gates the worker at fixed checkpoints.
 * Per-command events from the transfer objects are passed on as scale-level events under
 * lock(this). Setup failures raise TransferError, which also copies Read and Clear command files
 * to the output directory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MTStdDataExchange.Entity;
using System.IO;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using GarsaVik.Communication;
using System.Reflection;
using System.Threading;
using log4net;

namespace GarsaVik
{
    internal class TransferThread
    {
        /// <summary>
        /// 当任务开始传输数据(发送一条数据的时候)
        /// </summary>
        public delegate void OnScaleTransferData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed);
        /// <summary>
        /// 当任务开始传输数据(发送一条数据的时候)
        /// </summary>
        public event OnScaleTransferData ScaleTransferData;


        /// <summary>
        /// 当任务准备命令数据的时候
        /// </summary>
        public delegate void OnScalePrepareData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command);
        /// <summary>
        /// 当任务准备命令数据的时候
        /// </summary>
        public event OnScalePrepareData ScalePrepareData;


        /// <summary>
        /// 当传输完成
        /// </summary>
        public delegate void OnScaleTransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed);
        /// <summary>
        /// 当传输完成
        /// </summary>
        public event OnScaleTransferComplete ScaleTransferComplete;

        /// <summary>
        /// 当任务出现异常
        /// </summary>
        public delegate void OnScaleTransferError(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, ErrorCodeEnum errorcode);
        /// <summary>
        /// 当任务出现异常
        /// </summary>
        public event OnScaleTransferError ScaleTransferError;

        //############################################################
        /// <summary>
        /// 准备数据的时候，开始传输线程
        /// </summary>
        public delegate void OnPrepareData(TransferThread sender, MTStdScaleInfo scaleInfo);
        /// <summary>
        /// 准备数据的时候，开始传输线程
        /// </summary>
        public event OnPrepareData PrepareData;


        /// <summary>
        /// 传输完成
        /// </summary>
        public delegate void OnTransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo);
        /// <summary>
        /// 传输完成
        /// </summary>
        public event OnTransferComplete TransferComplete;



        /// <summary>
        /// 任务出现异常
        /// </summary>
        public delegate void OnTransferError(TransferThread sender, MTStdScaleInfo scaleInfo, ErrorCodeEnum errorcode);
        /// <summary>
        /// 任务出现异常
        /// </summary>
        public event OnTransferError TransferError;


        /// <summary>
        /// 传输线程
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// 衡器信息
        /// </summary>
        private MTStdScaleInfo _scaleInfo;

        /// <summary>
        /// 通讯实例
        /// </summary>
        private ICommunication _comm;

        /// <summary>
        /// 用于暂停线程
        /// </summary>
        private ManualResetEvent _waitHandle;

        /// <summary>
        /// 用于保存下载的数据命令
        /// </summary>
        private Dictionary<string, MTStdCommand> commandList;

        /// <summary>
        /// 记录日志时用的关键字
        /// </summary>
        private string _logScale;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="scaleInfo">衡器信息</param>
        public TransferThread(MTStdScaleInfo scaleInfo)
        {
            // The device ID becomes the prefix for every log line of this instance.
            _scaleInfo = scaleInfo;
            _logScale = "Scale (" + _scaleInfo.DeviceID + ") ";

            // The event starts signaled, so the worker runs freely until Suspend resets it.
            _waitHandle = new ManualResetEvent(true);

            // The thread is only created here and starts when Execute is called; because
            // Thread.Start may be called once, Execute works only once per instance.
            _thread = new Thread(new ThreadStart(DoWork));
            _thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            // The UI culture is taken from the caller's CurrentCulture, not its CurrentUICulture.
            _thread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            // DoWork replaces this dictionary before reading, so a new instance starts with no
            // commands.
            commandList = new Dictionary<string, MTStdCommand>();

        }

        /// <summary>
        /// 获取衡器信息
        /// </summary>
        public MTStdScaleInfo ScaleInfo
        {
            get { return _scaleInfo; }
        }

        /// <summary>
        /// 回收占用的资源
        /// </summary>
        public void Dispose()
        {
            // Every exception during shutdown, including a failing Close, is swallowed.
            try
            {
                if (_comm != null)
                {
                    // The channel is closed before the thread is aborted, and there is a 100 ms
                    // pause between the two.
                    _comm.Close();
                    Thread.Sleep(100);
                }

                if (_thread != null)
                {
                    // Abort raises ThreadAbortException in DoWork. The runtime rethrows it at the
                    // end of any catch (Exception) block there, so the worker still ends.
                    _thread.Abort();
                }
                MTLogger.WriteLog(_logScale + "Dispose", LogLevel.Info);
            }
            catch (Exception)
            {
                //Do nothing
            }
        }

        /// <summary>
        /// 挂起线程
        /// </summary>
        public void Suspend()
        {
            if (_thread == null) return;

            // Reset does not stop the work in progress; the worker blocks at its next WaitOne
            // checkpoint, for example before the next command.
            _waitHandle.Reset();
            MTLogger.WriteLog(_logScale + "Suspend", LogLevel.Info);
        }

        /// <summary>
        /// 从挂起状态恢复线程
        /// </summary>
        public void Resume()
        {
            if (_thread == null) return;

            // Set releases a worker blocked at any checkpoint and lets later checkpoints pass.
            _waitHandle.Set();
            MTLogger.WriteLog(_logScale + "Resume", LogLevel.Info);
        }

        /// <summary>
        /// 开始执行线程
        /// </summary>
        public void Execute()
        {
            if (_thread == null) return;
            _thread.Start();

            MTLogger.WriteLog(_logScale + "Execute", LogLevel.Info);
            MTLogger.WriteLog("Scale ID = " + _scaleInfo.ScaleID.ToString(), LogLevel.Debug);
            MTLogger.WriteLog("Scale CommType = " + _scaleInfo.ScaleCommType.ToString(), LogLevel.Debug);
            MTLogger.WriteLog("Scale IP = " + _scaleInfo.NetworkIPAddress.ToString() + ":" + _scaleInfo.NetworkPort.ToString(), LogLevel.Info);
            MTLogger.WriteLog("Scale CODName = " + _scaleInfo.CODName, LogLevel.Info);
        }

        /// <summary>
        /// 线程执行的代码
        /// </summary>
        private void DoWork()
        {
            // This is the first checkpoint, so a Suspend called before Execute holds the worker
            // before any event or file access.
            _waitHandle.WaitOne();
            //启动线程处理时发送任务已启动的事件
            RaisePrepareData(this, this._scaleInfo);

            // The check runs before any command is read, so commandList is still empty and the
            // error handler copies no files.
            if (!Directory.Exists(ScaleAgentSettings.Instance.InputDirectory))
            {
                MTLogger.WriteLog(_logScale + "Input Directory is not exist", LogLevel.Error);
                RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.DirectoryError);
                return;
            }

            this.commandList = new Dictionary<string, MTStdCommand>();

            #region 1读取数据生成命令
            try
            {
                // The path is built by plain concatenation, so InputDirectory must end with a path
                // separator; the file is named after the device ID.
                string fileName = ScaleAgentSettings.Instance.InputDirectory + this._scaleInfo.DeviceID + ".xml";

                MTStdCommand[] inputCommandList = MTCommonDataImport.CommandImport(fileName);

                for (int i = 0; i < inputCommandList.Length; i++)
                {
                    //线程暂停中
                    _waitHandle.WaitOne();

                    MTStdCommand command = inputCommandList[i];
                    // The default ID joins text and control; for example, "MT_CMD_C007" with
                    // control Read gives "MT_CMD_C007_Read".
                    string commandID = command.CommandText + "_" + command.Control;
                    if (command.CommandID == "" || command.CommandID == null)
                    {
                        command.CommandID = commandID;
                    }

                    // With duplicate IDs the first command is kept and later ones are dropped.
                    if (!this.commandList.ContainsKey(command.CommandID))
                    {
                        // The GUID names this command's data files in the input and output
                        // directories, so each kept command needs one.
                        if (command.MTDataGuid == "")
                            command.MTDataGuid = Guid.NewGuid().ToString();

                        this.commandList.Add(command.CommandID, command);
                    }
                }
            }
            catch (Exception ex)
            {
                // Commands added before the failure stay in commandList, so RaiseTransferError may
                // still copy their files.
                MTLogger.WriteLog(_logScale + "Input File Error", ex, LogLevel.Error);
                RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.FileError);
                return;
            }
            #endregion

            MTLogger.WriteLog(_logScale + "Command List = " + this.commandList.Count.ToString(), LogLevel.Info);

            // ScalePrepareData fires for every kept command before any connection is made.
            foreach (string commandID in this.commandList.Keys)
            {
                MTStdCommand command = this.commandList[commandID];
                RaiseScalePrepareData(this, _scaleInfo, command);
            }

            #region 2.1读写OutPut的xml的文件列表
            try
            {
                List<MTStdCommand> commandNewList = new List<MTStdCommand>();
                //生成下传输段数据所需的命令列表
                //之所以要生成命令列表是因为，传输程序需要根据命令中的MTDataGuid
                //来决定输入文件，和输出文件的名字
                //如果输入文件和输出文件的名字中有相同的，就会导致已经生成或者更新了的命令文件
                //在传输之前被删除的现象，这样就会导致命令文件从命令文件夹因为传输
                //而被删除的现象
                foreach (string commandID in this.commandList.Keys)
                {
                    commandNewList.Add(this.commandList[commandID]);
                }

                // An empty list writes no file, so an existing output list stays as it was.
                if (commandNewList.Count > 0)
                {
                    MTCommonDataExport.CommandDataExport(ScaleAgentSettings.Instance.OutputDirectory + _scaleInfo.DeviceID + ".xml", commandNewList.ToArray());
                }
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(_logScale + "Output File Error", ex, LogLevel.Error);
                RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.OutputError);
                return;
            }
            #endregion


            #region 3.根据需要进行传输的衡器的品牌类型 来创建相应的处理这种衡器 的实例
            // The channel type comes from the scale's comm type, and a null instance is reported
            // as ProgramError.
            _comm = CommunicationFactory.CreateInstance(_scaleInfo.ScaleCommType);

            if (_comm == null)
            {
                MTLogger.WriteLog(_logScale + "Comm instance Error", LogLevel.Error);
                RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.ProgramError);
                return;
            }
            else
            {
                // On a failed Open the channel is still closed and cleared, so Dispose will not
                // close it again.
                if (!_comm.Open(_scaleInfo))
                {
                    _comm.Close();
                    _comm = null;
                    RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.ConnectError);
                    return;
                }

                // The probe can change ScaleType; on any probe failure the configured type is
                // kept.
                _scaleInfo.ScaleType = GetScaleType(_scaleInfo);
                MTLogger.WriteLog(_logScale + "Scale Type = " + _scaleInfo.ScaleType.ToString(), LogLevel.Debug);

                //判断衡器是否在支持的衡器列表里面
                if (!ScaleAgentSettings.Instance.ScaleTypeList.ContainsKey(_scaleInfo.ScaleType))
                {
                    _comm.Close();
                    _comm = null;
                    MTLogger.WriteLog(_logScale + "ScaleType Error " , LogLevel.Error);
                    RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.ScaleTypeError);
                    return;
                }
            }
            #endregion

            #region 4迭代衡器命令列表进行下传
            // This checkpoint comes after the connection is made, so a pause here holds an open
            // channel.
            _waitHandle.WaitOne();
            foreach (string commandID in this.commandList.Keys)
            {
                MTStdCommand command = this.commandList[commandID];
                //线程暂停中
                _waitHandle.WaitOne();
                try
                {
                    //传输数据
                    Type generic = typeof(TransferScaleData<>);
                    // The entity type is found by loading MTStdDataExchange and creating the class
                    // named by CommandText; "MT_CMD_C007" gives TransferScaleData<MT_CMD_C007>. An
                    // unknown name makes CreateInstance return null, and GetType then throws,
                    // which the empty catch turns into a skipped command.
                    Type specType = generic.MakeGenericType(Assembly.Load("MTStdDataExchange").CreateInstance("MTStdDataExchange.Entity." + command.CommandText).GetType());
                    // The arguments must match a constructor of TransferScaleData taking scale
                    // info, command and channel, in that order.
                    ITransferScaleData transferData = Activator.CreateInstance(specType, _scaleInfo, command, _comm) as ITransferScaleData;
                    if (transferData == null)
                    {
                        MTLogger.WriteLog(_logScale + "Command = " + command.CommandID + " Error", LogLevel.Error);
                        continue;
                    }
                    // Handlers are attached before Execute so that events raised during the
                    // transfer are passed on as the scale-level events.
                    transferData.TransferComplete += new TransferDataEventHandler.OnTransferComplete(transferData_TransferComplete);
                    transferData.TransferData += new TransferDataEventHandler.OnTransferData(transferData_TransferData);
                    transferData.TransferError += new TransferDataEventHandler.OnTransferError(transferData_TransferError);
                    transferData.Execute();
                }
                catch (Exception)
                {
                }
            }
            // The channel is closed once, after all commands, whether or not any single command
            // failed.
            _comm.Close();
            _comm = null;
            #endregion

            #region 5.2 读写OutPut的xml的文件列表
            try
            {
                List<MTStdCommand> commandNewList = new List<MTStdCommand>();
                foreach (string commandID in this.commandList.Keys)
                {
                    // A command stays in the final list only if a data file named by its
                    // MTDataGuid exists in the output directory.
                    if (File.Exists(ScaleAgentSettings.Instance.OutputDirectory + commandList[commandID].MTDataGuid + ".xml"))
                    {
                        commandNewList.Add(this.commandList[commandID]);
                    }
                }

                MTLogger.WriteLog(_logScale + "Output Command List = " + commandNewList.Count.ToString(), LogLevel.Debug);

                // If no command produced output, the list written in step 2.1 is left unchanged.
                if (commandNewList.Count > 0)
                {
                    MTCommonDataExport.CommandDataExport(ScaleAgentSettings.Instance.OutputDirectory + _scaleInfo.DeviceID + ".xml", commandNewList.ToArray());
                }
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(_logScale + "Output File Error", ex, LogLevel.Error);
                RaiseTransferError(this, _scaleInfo, ErrorCodeEnum.OutputError);
                return;
            }
            #endregion

            // TransferComplete is reached only when no step before it returned with an error.
            RaiseTransferComplete(this, _scaleInfo);
        }

        #region 命令传输事件
        /// <summary>
        /// 任务出现异常
        /// </summary>
        private void transferData_TransferError(MTStdCommand command, ErrorCodeEnum errorcode)
        {
            RaiseScaleTransferError(this, _scaleInfo, command, errorcode);
        }

        /// <summary>
        /// 开始传输数据
        /// </summary>
        private void transferData_TransferData(MTStdCommand command, int total, int successed, int failed)
        {
            RaiseScaleTransferData(this, _scaleInfo, command, total, successed, failed);
        }

        /// <summary>
        /// 传输完成
        /// </summary>
        private void transferData_TransferComplete(MTStdCommand command, int total, int successed, int failed)
        {
            RaiseScaleTransferComplete(this, _scaleInfo, command, total, successed, failed);
        }
        #endregion

        /// <summary>
        /// 获取衡器类型
        /// </summary>
        private ScaleTypeEnum GetScaleType(MTStdScaleInfo scaleInfo)
        {
            // The configured type is the fallback for every failure path below.
            ScaleTypeEnum scaleType = scaleInfo.ScaleType;
            try
            {
                //read param
                byte[] buf = new byte[23]{
                        0x02, 0x0E, 0x00, 0x01, 0x00, 0x06, 0x00, 0x00,
                        0xEE, 0x00, 0xF2, 0x0F, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0xCF, 0xBB
                    };

                // The CRC is computed by CalcCRC16 from offset 1 with count buf.Length - 2. It is
                // then written high byte first into the last two bytes, replacing the preset
                // values there.
                ushort crc = Utility.CalcCRC16(buf, 1, buf.Length - 2);
                byte[] crcbyte = BitConverter.GetBytes(crc);
                buf[21] = crcbyte[1];
                buf[22] = crcbyte[0];

                // A failed send or receive keeps the configured type without logging.
                if (!_comm.SendData(buf, buf.Length))
                {
                    return scaleType;
                }

                byte[] recvbuf;
                int recvsize;
                if (!_comm.RecvData(out recvbuf, out recvsize))
                {
                    return scaleType;
                }

                // The reply decides the type only if CheckScaleType recognises it.
                scaleType = CheckScaleType(recvbuf, recvsize, scaleInfo.ScaleType);
                return scaleType;
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(_logScale + "Check Scale Type Error", ex, LogLevel.Error);
                return scaleType;
            }
        }

        /// <summary>
        /// 识别衡器类型
        /// </summary>
        private ScaleTypeEnum CheckScaleType(byte[] recvbuf, int bufsize, ScaleTypeEnum scaleType)
        {
            ScaleTypeEnum result = scaleType;
            try
            {
                // The reported size must not exceed the actual buffer.
                if (recvbuf.Length < bufsize) return result;

                // A reply whose first byte is not 0x66 leaves the type unchanged.
                if (recvbuf[0] != 0x66) return result;

                // The frame start is taken as the first 0x02 byte, and every later offset is
                // relative to it.
                int shift = 0;
                while (recvbuf[shift] != 0x02 && shift < bufsize)
                {
                    shift++;
                }

                // At least 15 bytes must follow the frame start so that the control word at offset
                // 10 can be read.
                if (recvbuf.Length - shift < 15) return result;

                // The control word is read in BitConverter's byte order from two bytes after the
                // frame start.
                ushort control = BitConverter.ToUInt16(recvbuf, 10 + shift);
                if (control == 0) return result;

                // Bits 4 to 11 hold the model code. For example, control 0x0123 gives (0x0123 &
                // 0x0FF0) >> 4 = 0x12 = 18.
                ushort typeCode = (ushort)((control & (int)ResponseEnum.MASK_CTRL_SCALE_TYPE) >> 4);

                // A code missing from ScaleTypeEnum keeps the configured type.
                if (Enum.IsDefined(typeof(ScaleTypeEnum), typeCode))
                {
                    result = (ScaleTypeEnum)typeCode;
                }
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(_logScale + "Check Scale Type Error", ex, LogLevel.Error);
            }

            return result;
        }


        /// <summary>
        /// 执行ScaleTransferData事件
        /// </summary>
        private void RaiseScaleTransferData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            // Every Raise method locks this instance, so logging and handlers never overlap.
            // Handlers run on the worker thread while the lock is held, and the 1 ms sleep yields
            // after each event.
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") Command = " + command.CommandID + " Total = " + total.ToString()
                    + " Succeed = " + successed.ToString() + " Failed = " + failed.ToString();
                MTLogger.WriteLog(msg, LogLevel.Debug);
                // The event is checked for null, so raising with no subscriber only logs.
                if (ScaleTransferData != null) ScaleTransferData(sender, scaleInfo, command, total, successed, failed);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 执行ScalePrepareData事件
        /// </summary>
        private void RaiseScalePrepareData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command)
        {
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") Command = " + command.CommandID + " PrepareData";
                MTLogger.WriteLog(msg, LogLevel.Info);
                // Subscribers receive each command once, before the scale is contacted.
                if (ScalePrepareData != null) ScalePrepareData(sender, scaleInfo, command);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 执行ScaleTransferComplete事件
        /// </summary>
        private void RaiseScaleTransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") Command = " + command.CommandID + " Transfer Complete,Total = " + total.ToString()
                    + " Succeed = " + successed.ToString() + ",Failed = " + failed.ToString();
                MTLogger.WriteLog(msg, LogLevel.Info);
                // This fires once per command, when its TransferScaleData reports completion with
                // final counts.
                if (ScaleTransferComplete != null) ScaleTransferComplete(sender, scaleInfo, command, total, successed, failed);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 执行ScaleTransferError事件
        /// </summary>
        private void RaiseScaleTransferError(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, ErrorCodeEnum errorcode)
        {
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") Command = " + command.CommandID + " Error=" + errorcode.ToString();
                MTLogger.WriteLog(msg, LogLevel.Info);
                // Command-level errors are logged and passed on but do not stop the loop over the
                // remaining commands.
                if (ScaleTransferError != null) ScaleTransferError(sender, scaleInfo, command, errorcode);
                Thread.Sleep(1);
            }
        }


        /// <summary>
        /// 执行PrepareData事件
        /// </summary>
        private void RaisePrepareData(TransferThread sender, MTStdScaleInfo scaleInfo)
        {
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") PrepareData";
                MTLogger.WriteLog(msg, LogLevel.Info);
                // PrepareData is raised from DoWork after the first checkpoint, so it marks the
                // start of the job on the worker thread.
                if (PrepareData != null) PrepareData(sender, scaleInfo);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 执行TransferComplete事件
        /// </summary>
        private void RaiseTransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo)
        {
            lock (this)
            {
                string msg = "Scale (" + scaleInfo.DeviceID + ") Transfer Complete";
                MTLogger.WriteLog(msg, LogLevel.Info);
                if (TransferComplete != null) TransferComplete(sender, scaleInfo);
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 执行TransferError事件
        /// </summary>
        private void RaiseTransferError(TransferThread sender, MTStdScaleInfo scaleInfo, ErrorCodeEnum errorcode)
        {
            lock (this)
            {
                List<MTStdCommand> newcommandlist = new List<MTStdCommand>();
                try
                {
                    foreach (string commandID in this.commandList.Keys)
                    {
                        MTStdCommand command = this.commandList[commandID];

                        // Only Read and Clear commands have their input data file copied to the
                        // output directory, overwriting any file of the same name.
                        if (command.Control == ControlTypeEnum.Read || command.Control == ControlTypeEnum.Clear)
                        {
                            File.Copy(ScaleAgentSettings.Instance.InputDirectory + command.MTDataGuid + ".xml", ScaleAgentSettings.Instance.OutputDirectory + command.MTDataGuid + ".xml", true);
                            newcommandlist.Add(command);
                        }

                        if (newcommandlist.Count > 0)
                        {
                            // The device list is rewritten after each command with the list built
                            // so far, so the last write contains every copied command.
                            MTCommonDataExport.CommandDataExport(ScaleAgentSettings.Instance.OutputDirectory + _scaleInfo.DeviceID + ".xml", newcommandlist.ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                }

                string msg = "Scale (" + scaleInfo.DeviceID + ") Error=" + errorcode.ToString();
                MTLogger.WriteLog(msg, LogLevel.Info);
                // TransferError fires after the copies even if copying threw, since that exception
                // is swallowed.
                if (TransferError != null) TransferError(sender, scaleInfo, errorcode);
                Thread.Sleep(1);
            }
        }
    }
}
