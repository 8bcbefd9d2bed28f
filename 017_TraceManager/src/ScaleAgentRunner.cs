/*
 * Wraps one run of the scale agent. Handlers on its three events write each report to the log the
 * sender chose and collect the device IDs that had any failure; once agent.Run returns, each
 * listed scale gets one final success or failure line. A scale counts as failed when a completion
 * reports failed items, when it raises its own error, or when the agent raises a general error,
 * which marks every scale.
 */
using GarsaVik;
using MTStdDataExchange.Entity;
using System.Collections.Generic;

namespace TraceManager
{
    /// <summary>
    /// Runs the scale agent (GarsaVik.ScaleAgent) on the written input scale list, waits until it
    /// is done, and logs each scale's outcome to the sender's log.
    /// </summary>
    class ScaleAgentRunner
    {
        private string m_strInput;
        private string m_strOutput;
        private List<MTStdScaleInfo> m_ScaleInfoList;
        /// <summary>
        /// Passed straight to MTUtils.WriteLog; TraceSender gives (int)LogType.Trace.
        /// </summary>
        private int m_nLogType;

        // 下发失败的电子秤（DeviceID）
        private List<string> m_FailedList = new List<string>();

        // 各电子秤的事件在各自线程上触发，日志逐条写入
        private object m_LogLock = new object();

        public ScaleAgentRunner(string strInput, string strOutput, List<MTStdScaleInfo> ScaleInfoList, int nLogType)
        {
            m_strInput = strInput;
            m_strOutput = strOutput;
            m_ScaleInfoList = ScaleInfoList;
            m_nLogType = nLogType;
        }

        public void Run()
        {
            ScaleAgent agent = new ScaleAgent();
            agent.ScaleTransferComplete += delegate(string deviceID, string command, int total, int successed, int failed)
            {
                lock (m_LogLock)
                    MTUtils.WriteLog(m_nLogType, string.Format("电子秤{0} {1}：共{2}条，成功{3}条，失败{4}条", deviceID, command, total, successed, failed));
                // A transfer that finished but with any failed items still marks the scale failed.
                if (failed > 0)
                    Fail(deviceID);
            };
            agent.ScaleTransferError += delegate(string deviceID, string command, ErrorCodeEnum errorcode)
            {
                lock (m_LogLock)
                    MTUtils.WriteLog(m_nLogType, string.Format("电子秤{0} {1}：下发错误{2}", deviceID, command, errorcode));
                Fail(deviceID);
            };
            agent.TransferError += delegate(ErrorCodeEnum errorcode)
            {
                lock (m_LogLock)
                    MTUtils.WriteLog(m_nLogType, string.Format("下发错误{0}", errorcode));
                // An error not tied to a single scale marks every listed scale failed.
                foreach (MTStdScaleInfo ScaleInfo in m_ScaleInfoList)
                    Fail(ScaleInfo.DeviceID);
            };

            agent.Run(m_strInput, m_strOutput, false, true);

            // A scale that no event ever named is reported as sent.
            foreach (MTStdScaleInfo ScaleInfo in m_ScaleInfoList)
            {
                bool bFailed;
                lock (m_FailedList)
                    bFailed = m_FailedList.Contains(ScaleInfo.DeviceID);
                MTUtils.WriteLog(m_nLogType, string.Format("电子秤{0}({1})下发{2}!", ScaleInfo.DeviceID, ScaleInfo.NetworkIPAddress, bFailed ? "失败" : "成功"));
            }
        }

        /// <summary>
        /// Called from the event handlers; the lock keeps concurrent adds apart, and the Contains
        /// check keeps each device ID once even when several events report it.
        /// </summary>
        private void Fail(string strDeviceID)
        {
            lock (m_FailedList)
            {
                if (!m_FailedList.Contains(strDeviceID))
                    m_FailedList.Add(strDeviceID);
            }
        }
    }
}
