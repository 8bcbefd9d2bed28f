/*
 * COM-visible agent that reads a scale list from the input XML file, copies that file to the
 * output path and, on a background DoWork thread, starts one TransferThread worker per scale.
 * Worker events go both to an optional progress dialog and to the agent's own events, keyed by
 * DeviceID and CommandID strings. completethread and totalthread count finished workers, and the
 * handler that finishes the last one exports the scales whose DeviceID.xml exists in the output
 * directory, then raises TransferComplete. The auto-reset _waitHandle makes those handlers and the
 * Stop overloads take turns. isSuccess, read by GetResult, is cleared by any error, stop or
 * nonzero failed count.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using System.Reflection;

namespace GarsaVik
{
    //实现ScaleAgent接口并且导出类型
    //GarsaVik组件的对外接口类，包含了组件主要功能的实现

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IScaleAgentEventHandler))]
    [Guid("4EF5E861-875C-41b6-93E8-7C754331395F")]
    public class ScaleAgent : IScaleAgent
    {
        #region Event

        /// <summary>
        /// Subscribers receive DeviceID and CommandID strings rather than the scale and command
        /// objects; handlers run on whichever thread raises them, and each Raise method sleeps 1 ms
        /// after a handler returns.
        /// </summary>
        public event ScaleAgentEventHandler.OnScaleTransferData ScaleTransferData = null;

        public event ScaleAgentEventHandler.OnScalePrepareData ScalePrepareData = null;

        public event ScaleAgentEventHandler.OnScaleTransferComplete ScaleTransferComplete = null;

        public event ScaleAgentEventHandler.OnScaleTransferError ScaleTransferError = null;

        /// <summary>
        /// Raised by whichever worker completion handler brings completethread up to totalthread,
        /// after the handle is released.
        /// </summary>
        public event ScaleAgentEventHandler.OnTransferComplete TransferComplete = null;

        /// <summary>
        /// Raised only for run-level failures: a missing input directory in Run or an exception
        /// caught in DoWork.
        /// </summary>
        public event ScaleAgentEventHandler.OnTransferError TransferError = null;

        /// <summary>
        /// Raised from DoWork before the scale list is imported.
        /// </summary>
        public event ScaleAgentEventHandler.OnPrepareData PrepareData = null;

        #endregion

        #region Field

        /// <summary>
        /// 进度对话框
        /// </summary>
        private FrmProgress _frmProgress = null;

        /// <summary>
        /// 工作线程
        /// </summary>
        private List<TransferThread> _threadList = new List<TransferThread>();

        /// <summary>
        /// 已经完成的电子秤列表
        /// </summary>
        private List<MTStdScaleInfo> _scaleList = new List<MTStdScaleInfo>();

        /// <summary>
        /// 等待句柄
        /// Auto-reset, so that WaitOne lets one thread in at a time; two workers finishing
        /// together both passed a manual one and both wrote the output scale list.
        /// </summary>
        private AutoResetEvent _waitHandle = new AutoResetEvent(true);

        /// <summary>
        /// 完成线程数
        /// </summary>
        private int completethread = 0;

        /// <summary>
        /// 总线程数
        /// </summary>
        private int totalthread = 0;

        /// <summary>
        /// 是否发生了错误
        /// </summary>
        private bool isSuccess = true;

        #endregion

        //==========================================================================

        #region FrmProgress Events

        private void _frmProgress_StopTransfer()
        {
            //停止所有Transfer线程
            foreach (TransferThread thread in _threadList)
            {
                // Each disposal is wrapped on its own, so an exception from one worker does not
                // stop the rest from being disposed.
                try
                {
                    if (thread != null)
                    {
                        thread.Dispose();
                        Thread.Sleep(1);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Unlike Stop(), this path takes no wait handle and leaves _threadList as it is;
            // GetResult returns false afterwards.
            isSuccess = false;
            MTLogger.WriteLog("GarsaVik Stop ", LogLevel.Info);
        }

        private void _frmProgress_StopScaleTransfer(Int32 scaleID)
        {
            //停止电子秤Transfer线程
            foreach (TransferThread thread in _threadList)
            {
                try
                {
                    // Only the first worker with a matching ScaleID is disposed; the break skips
                    // any later ones.
                    if (thread.ScaleInfo.ScaleID == scaleID)
                    {
                        thread.Dispose();
                        Thread.Sleep(1);

                        break;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Clears isSuccess even if no worker matched the ID.
            isSuccess = false;
            MTLogger.WriteLog("GarsaVik Stop " + scaleID.ToString(), LogLevel.Info);
        }

        #endregion

        //==========================================================================

        #region Thread交互的方法 重点

        /// <summary>
        /// 当Thread因为错误停止的时候执行
        /// </summary>
        /// <param name="sender">线程</param>
        /// <param name="scaleInfo">秤信息</param>
        /// <param name="errorcode">错误码</param>
        private void thread_TransferError(TransferThread sender, MTStdScaleInfo scaleInfo, ErrorCodeEnum errorcode)
        {
            // WaitOne on the auto-reset event admits one caller and closes it again, so this
            // handler, thread_TransferComplete and both Stop overloads update counters and lists
            // one at a time.
            _waitHandle.WaitOne();
            _waitHandle.Reset();
            bool complete = false;

            try
            {
                if (_frmProgress != null)
                {
                    // The whole scale is reported failed on the dialog under command ID "ALL".
                    _frmProgress.ScaleTransferError(scaleInfo.DeviceID, "ALL", errorcode);
                }

                // An errored worker counts as finished, so the run can still reach totalthread and
                // complete.
                completethread++;

                // A scale is exported only if its DeviceID.xml exists in the output directory,
                // whether it ended by error or by success.
                if (File.Exists(ScaleAgentSettings.Instance.OutputDirectory + scaleInfo.DeviceID + ".xml"))
                {
                    _scaleList.Add(scaleInfo);
                }

                // The null command makes subscribers see "ALL", and the call clears isSuccess.
                RaiseScaleTransferError(scaleInfo, null, errorcode);

                // Whichever worker finishes last, by error or by success, triggers the final
                // export and the TransferComplete event, once the wait handle is released so a
                // handler may call Stop.
                complete = completethread >= totalthread;
            }
            finally
            {
                _waitHandle.Set();
            }
            if (complete)
            {
                RaiseTransferComplete();
            }
        }

        /// <summary>
        /// 所有指令执行完毕执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="scaleInfo"></param>
        private void thread_TransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo)
        {
            _waitHandle.WaitOne();
            _waitHandle.Reset();
            bool complete = false;

            try
            {
                // Same counting and list update as thread_TransferError, without touching
                // isSuccess.
                completethread++;

                if (File.Exists(ScaleAgentSettings.Instance.OutputDirectory + scaleInfo.DeviceID + ".xml"))
                {
                    _scaleList.Add(scaleInfo);
                }

                // With three scales, only the call that makes completethread 3 sees 3 >= 3 and
                // triggers the export; the earlier calls just release the handle.
                complete = completethread >= totalthread;
            }
            finally
            {
                _waitHandle.Set();
            }
            if (complete)
            {
                RaiseTransferComplete();
            }
        }

        /// <summary>
        /// ？准备线程？
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="scaleInfo"></param>
        private void thread_PrepareData(TransferThread sender, MTStdScaleInfo scaleInfo)
        {
        }

        #region Preparing Transferring

        /// <summary>
        /// 主要的线程执行函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="scaleInfo">操作的秤</param>
        /// <param name="command">当前的指令</param>
        private void thread_ScalePrepareData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command)
        {
            if (_frmProgress != null)
            {
                // AddScale runs before ScalePrepare for the same DeviceID and CommandID.
                _frmProgress.AddScale(scaleInfo, command);//加数据到ListView表里
                _frmProgress.ScalePrepare(scaleInfo.DeviceID, command.CommandID);
            }

            // Subscribers hear of the command only after the dialog is updated.
            RaiseScalePrepareData(scaleInfo, command);
        }

        /// <summary>
        /// 接收过程中的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="scaleInfo"></param>
        /// <param name="command"></param>
        /// <param name="total"></param>
        /// <param name="successed"></param>
        /// <param name="failed"></param>
        private void thread_ScaleTransferData(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            if (_frmProgress != null)
            {
                // The counts pass through unchanged to both the dialog and ScaleTransferData.
                _frmProgress.ScaleProgress(scaleInfo.DeviceID, command.CommandID, total, successed, failed);
            }

            RaiseScaleTransferData(scaleInfo, command, total, successed, failed);
        }

        private void thread_ScaleTransferError(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, ErrorCodeEnum errorcode)
        {
            // A per-command error neither counts the worker finished nor touches _scaleList; only
            // thread_TransferError and thread_TransferComplete advance completethread.
            if (_frmProgress != null)
            {
                _frmProgress.ScaleTransferError(scaleInfo.DeviceID, command.CommandID, errorcode);
            }

            RaiseScaleTransferError(scaleInfo, command, errorcode);
        }

        private void thread_ScaleTransferComplete(TransferThread sender, MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            if (_frmProgress != null)
            {
                // The dialog and subscribers get the same totals; RaiseScaleTransferComplete also
                // folds the failed count into isSuccess.
                _frmProgress.ScaleTransferComplete(scaleInfo.DeviceID, command.CommandID, total, successed, failed);
            }

            RaiseScaleTransferComplete(scaleInfo, command, total, successed, failed);
        }

        #endregion

        #endregion

        //============================================================================

        #region Raise Event

        private void RaiseScaleTransferData(MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            if (ScaleTransferData != null)
            {
                // A null command is reported as command ID "ALL".
                if (command == null)
                {
                    ScaleTransferData(scaleInfo.DeviceID, "ALL", total, successed, failed);
                }
                else
                {
                    ScaleTransferData(scaleInfo.DeviceID, command.CommandID, total, successed, failed);
                }
                Thread.Sleep(1);
            }
        }

        private void RaiseScalePrepareData(MTStdScaleInfo scaleInfo, MTStdCommand command)
        {
            if (ScalePrepareData != null)
            {
                if (command == null)
                {
                    ScalePrepareData(scaleInfo.DeviceID, "ALL");
                }
                else
                {
                    ScalePrepareData(scaleInfo.DeviceID, command.CommandID);
                }
                Thread.Sleep(1);
            }
        }

        private void RaiseScaleTransferComplete(MTStdScaleInfo scaleInfo, MTStdCommand command, int total, int successed, int failed)
        {
            // isSuccess only goes from true to false here: failed 2 clears it, and a later command
            // with failed 0 cannot set it back.
            if (isSuccess)
            {
                isSuccess = failed == 0;
            }
            if (ScaleTransferComplete != null)
            {
                if (command == null)
                {
                    // The null-command ID here is "ALLCommand", not the "ALL" used by the other
                    // events.
                    ScaleTransferComplete(scaleInfo.DeviceID, "ALLCommand", total, successed, failed);
                }
                else
                {
                    ScaleTransferComplete(scaleInfo.DeviceID, command.CommandID, total, successed, failed);
                }
                Thread.Sleep(1);
            }
        }

        private void RaiseTransferComplete()
        {
            // When no scale has an output file, nothing is exported and Output keeps the copy of
            // the input list made in DoWork.
            if (_scaleList.Count > 0)
            {
                MTCommonDataExport.ScaleInfoExport(ScaleAgentSettings.Instance.Output, _scaleList.ToArray());
            }

            if (_frmProgress != null)
            {
                _frmProgress.TransferComplete();
            }

            // Raised after the export and the dialog update, so handlers see the Output file as
            // the export left it.
            if (TransferComplete != null)
            {
                TransferComplete();
                Thread.Sleep(1);
            }
        }

        private void RaiseScaleTransferError(MTStdScaleInfo scaleInfo, MTStdCommand command, ErrorCodeEnum errorcode)
        {
            // Any scale or command error marks the whole run failed, whether or not anyone
            // subscribes.
            isSuccess = false;
            if (ScaleTransferError != null)
            {
                if (command == null)
                {
                    ScaleTransferError(scaleInfo.DeviceID, "ALL", errorcode);
                }
                else
                {
                    ScaleTransferError(scaleInfo.DeviceID, command.CommandID, errorcode);
                }
                Thread.Sleep(1);
            }
        }

        [ComVisible(false)]
        private void RaiseTransferError(ErrorCodeEnum errorcode)
        {
            // Run-level errors also clear isSuccess before subscribers are told.
            isSuccess = false;
            if (TransferError != null)
            {
                TransferError(errorcode);
                Thread.Sleep(1);
            }
        }

        private void RaisePrepareData()
        {
            if (PrepareData != null)
            {
                PrepareData();
                Thread.Sleep(1);
            }
        }

        #endregion

        //===================================================================================================

        #region IScaleAgent 成员

        public void Stop()
        {
            MTLogger.WriteLog("GarsaVik Stop ", LogLevel.Info);

            // isSuccess is cleared first, even when there are no workers to stop.
            isSuccess = false;

            if (_threadList == null)
                return;

            // Waits for any completion handler holding the handle, so disposal never runs between
            // that handler's counting and its list update.
            _waitHandle.WaitOne();
            _waitHandle.Reset();

            try
            {
                if (_frmProgress != null)
                {
                    _frmProgress.TransferComplete();
                }

                //停止所有Transfer线程
                foreach (TransferThread thread in _threadList)
                {
                    if (thread != null)
                    {
                        thread.Dispose();
                    }
                }

                // The fresh list drops the disposed workers, so a second Stop or a stop from the
                // dialog finds none; completethread and totalthread are left as they are.
                _threadList = new List<TransferThread>();

            }
            catch (Exception) { }
            finally
            {
                // In finally: called from a worker's own event handler, Stop aborts that worker,
                // and the abort goes on past the catch above.
                _waitHandle.Set();
            }
        }

        public void Stop(string scaleID)
        {
            MTLogger.WriteLog("GarsaVik Stop " + scaleID, LogLevel.Info);
            isSuccess = false;

            if (_threadList == null)
                return;

            _waitHandle.WaitOne();
            _waitHandle.Reset();

            try
            {
                List<Int32> scaleIDlist = new List<Int32>();

                // scaleID is a comma-separated list; entries that do not parse are skipped, so
                // "1,x,3" stops the workers for scales 1 and 3.
                foreach (String strID in scaleID.Split(','))
                {
                    Int32 intID = 0;
                    if (Int32.TryParse(strID, out intID))
                        scaleIDlist.Add(intID);
                }
                //停止所有Transfer线程
                foreach (TransferThread thread in _threadList)
                {
                    // Unlike Stop(), disposed workers stay in _threadList and the dialog is not
                    // told the transfer is complete.
                    if (thread != null && scaleIDlist.Contains(thread.ScaleInfo.ScaleID))
                    {
                        thread.Dispose();
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                _waitHandle.Set();
            }
        }

        public void Run()
        {
            // The default files are Data\Input\ScaleList.xml and Data\Output\ScaleList.xml beside
            // the executing assembly, joined with backslashes.
            String input = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Input\\ScaleList.xml";
            String output = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Output\\ScaleList.xml";
            Run(input, output, false);
        }

        public void Run(Boolean showWindow)
        {
            String input = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Input\\ScaleList.xml";
            String output = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Output\\ScaleList.xml";
            Run(input, output, showWindow);
        }

        public void Run(String input, String output, Boolean showWindow)
        {
            // Without a blocking argument, the call returns as soon as DoWork has started.
            Run(input, output, showWindow, false);
        }

        public void Run(Boolean showWindow, Boolean blocking)
        {
            String input = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Input\\ScaleList.xml";
            String output = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data\\Output\\ScaleList.xml";
            Run(input, output, showWindow, blocking);
        }

        public void Run(String input, String output, Boolean showWindow, Boolean blocking)
        {
            // The paths go into the shared settings singleton, which the later directory checks,
            // DoWork and the completion handlers read.
            ScaleAgentSettings.Instance.Input = input;
            ScaleAgentSettings.Instance.Output = output;

            MTLogger.WriteLog("GarsaVik Start", LogLevel.Info);
            MTLogger.WriteLog("Input Directory = " + input, LogLevel.Debug);
            MTLogger.WriteLog("Output Directory = " + output, LogLevel.Debug);
            //验证是否存在目录
            if (!Directory.Exists(ScaleAgentSettings.Instance.InputDirectory))
            {
                MTLogger.WriteLog("Input Directory is not exist", LogLevel.Error);

                // A missing input directory fails the run on the caller's thread, before any
                // dialog, worker or DoWork thread exists.
                RaiseTransferError(ErrorCodeEnum.DirectoryError);
                return;
            }
            if (!Directory.Exists(ScaleAgentSettings.Instance.OutputDirectory))
            {
                Directory.CreateDirectory(ScaleAgentSettings.Instance.OutputDirectory);
            }

            // A run without the window must not reuse the window of an earlier run.
            _frmProgress = null;
            if (showWindow)
            {
                // Each windowed run gets a new dialog whose StopTransfer and StopScaleTransfer
                // events lead to the two handlers above.
                _frmProgress = new FrmProgress();
                _frmProgress.StopTransfer += new FrmProgress.OnStopTransfer(_frmProgress_StopTransfer);
                _frmProgress.StopScaleTransfer += new FrmProgress.OnStopScaleTransfer(_frmProgress_StopScaleTransfer);
            }

            // Reset for each run; errors, stops or failed counts clear it again.
            isSuccess = true;

            Thread thread = new Thread(new ThreadStart(DoWork));
            thread.Start();
            if (blocking)
            {
                // Join returns once DoWork ends: after the dialog closes, after every worker has
                // counted itself finished, or after DoWork's catch block.
                thread.Join();
                Thread.Sleep(500);
            }
        }

        public Boolean GetResult()
        {
            // Read without the wait handle, so a non-blocking caller may see true while workers
            // are still running.
            return isSuccess;
        }

        #endregion

        //======================================================================================

        #region MyRegion

        private void DoWork()
        {
            try
            {
                //初始变量
                _threadList = new List<TransferThread>();
                // Fresh lists and counters each run, so an earlier run's workers and exported
                // scales do not carry over.
                _scaleList = new List<MTStdScaleInfo>();//存放传送成功的秤数据

                totalthread = 0;
                completethread = 0;

                //开始传输数据
                RaisePrepareData();//这一步是为了激活界面
                MTLogger.WriteLog("Prepare Data", LogLevel.Info);

                //根据皮秤数据建立多个线程
                MTStdScaleInfo[] scaleList = MTCommonDataImport.ScaleInfoImport(ScaleAgentSettings.Instance.Input);
                MTLogger.WriteLog("Scale List = " + scaleList.Length.ToString(), LogLevel.Info);
                // Every scale is counted before any worker starts, so a quick worker cannot see
                // completethread reach totalthread while scales are still to be started.
                totalthread = scaleList.Length;

                // Output starts as an overwritten copy of the input list; RaiseTransferComplete
                // exports to the same path only if some scale produced its XML file.
                File.Copy(ScaleAgentSettings.Instance.Input, ScaleAgentSettings.Instance.Output, true);

                // The window and its controls get their handles here, on the thread that shows it,
                // so the workers' updates wait in Invoke for the dialog. Under Mono the list would
                // otherwise get its handle on the first worker that fills it, and the update
                // methods of the next one would call themselves until the stack overflows.
                if (_frmProgress != null)
                {
                    IntPtr handle = _frmProgress.Handle;
                    foreach (System.Windows.Forms.Control control in _frmProgress.Controls) handle = control.Handle;
                }

                foreach (MTStdScaleInfo scaleInfo in scaleList)
                {
                    // Handlers are attached before Execute, so no event raised from Execute onward
                    // is missed.
                    TransferThread worker = new TransferThread(scaleInfo);
                    worker.PrepareData += new TransferThread.OnPrepareData(thread_PrepareData);
                    worker.TransferComplete += new TransferThread.OnTransferComplete(thread_TransferComplete);
                    worker.TransferError += new TransferThread.OnTransferError(thread_TransferError);
                    worker.ScalePrepareData += new TransferThread.OnScalePrepareData(thread_ScalePrepareData);
                    worker.ScaleTransferData += new TransferThread.OnScaleTransferData(thread_ScaleTransferData);
                    worker.ScaleTransferComplete += new TransferThread.OnScaleTransferComplete(thread_ScaleTransferComplete);
                    worker.ScaleTransferError += new TransferThread.OnScaleTransferError(thread_ScaleTransferError);

                    _threadList.Add(worker);
                    worker.Execute();
                }

                if (_frmProgress != null)
                {
                    // ShowDialog holds this thread until the dialog closes; it does not wait on
                    // the counters.
                    _frmProgress.ShowDialog();
                }
                else
                {
                    // Without a dialog, this polls every millisecond; an empty scale list makes
                    // totalthread 0, so the loop ends at once and TransferComplete is never
                    // raised.
                    while (completethread < totalthread)
                    {
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)//重点捕获错误
            {
                // Failures here, such as File.Copy finding no input file, dispose every worker
                // started so far and the dialog before reporting.
                MTLogger.WriteLog("Program Error", ex, LogLevel.Fatal);

                foreach (TransferThread thread in _threadList)
                {
                    if (thread != null)
                    {
                        thread.Dispose();
                    }
                }
                if (_frmProgress != null)
                {
                    _frmProgress.Dispose();
                }

                // Subscribers get ProgramError, and GetResult returns false.
                RaiseTransferError(ErrorCodeEnum.ProgramError);
            }
        }

        #endregion
    }
}
