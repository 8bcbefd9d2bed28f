/*
 * Wraps a TCP socket for talking to a scale at the IP address and port in its scale info, with one
 * 3000 ms limit on connecting, sending and receiving. Open must run first: it stores ScaleInfo,
 * which every other method reads for its log prefix, and it builds a new socket for each connect
 * attempt. Open starts an asynchronous connect and blocks on TimeoutObject until CallBackMethod
 * sets it, so a hung connect is cut off after the timeout. SendData and RecvData then move raw
 * bytes over that socket and log each byte as two hex digits. Close, or Dispose through it, shuts
 * the socket down.
 */
using System;
using System.IO.Ports;
using MTStdDataExchange.Entity;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace GarsaVik.Communication
{
    class Communication_Network : AbstractCommunication
    {

        #region Public Methods

        #region Constructors

        /// <summary>
        /// 建構函式
        /// </summary>
        public Communication_Network()
            :
            base()
        {
            // Open replaces this socket with a fresh one on every connect attempt, so these
            // timeout settings are repeated there.
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_socket.ReceiveTimeout = m_timeout;
            m_socket.SendTimeout = m_timeout;
            Connected = false;
            this.ScaleInfo = null;
        }

        #endregion Constructors
        #endregion Public Methods

        #region Overridden Methods

        #region Methods

        /// <summary>
        /// 傳送資料
        /// </summary>
        /// <param name="sendbuf">傳送資料陣列</param>
        /// <param name="sendsize">傳送資料長度</param>
        /// <returns>是否成功</returns>
        public override bool SendData(byte[] sendbuf, int sendsize)
        {
            // The prefix reads ScaleInfo.DeviceID, so this method expects Open to have stored
            // ScaleInfo first.
            string prefix = "Scale (" + this.ScaleInfo.DeviceID + ") ";

            if (m_socket == null)
            {
                MTLogger.WriteLog(prefix + "SendData Error", LogLevel.Error);
                return false;
            }

            try
            {
                // Only the first sendsize bytes of sendbuf are passed, so a larger buffer can be
                // reused; Send may accept fewer bytes than asked for.
                int sentsize = m_socket.Send(sendbuf, sendsize, SocketFlags.None);
                string hex = "";
                // Builds a log string such as "0A FF 01 ", with each byte as two uppercase hex
                // digits followed by a space.
                for (int i = 0; i < sendsize; i++)
                {
                    hex += sendbuf[i].ToString("X2") + " ";
                }
                MTLogger.WriteLog(prefix + " Send Data = " + hex, LogLevel.Debug);
                // Success means the socket accepted every requested byte; a partial send returns
                // false and is not retried.
                return (sendsize == sentsize);
            }
            catch (ObjectDisposedException)
            {
                // A socket already shut by Close, or by a failed Open, ends up here rather than in
                // the general handler.
                MTLogger.WriteLog(prefix + "SendData Error Socket Null", LogLevel.Error);
                return false;
            }
            catch (Exception ex)
            {
                // Other failures, such as a send that runs past the 3000 ms SendTimeout, are
                // logged with the exception and reported as false.
                MTLogger.WriteLog(prefix + "SendData Error", ex, LogLevel.Error);
                return false;
            }
        }
        /// <summary>
        /// 連接
        /// </summary>
        /// <param name="scaleInfo">連接參數</param>
        /// <returns>是否成功</returns>
        public override bool Open(MTStdScaleInfo scaleInfo)
        {
            string prefix = "Scale (" + scaleInfo.DeviceID + ") ";
            this.ScaleInfo = scaleInfo;
            try
            {
                int count = 0;
                // Makes up to RepeatTime attempts, each on a brand-new socket, since a closed
                // socket cannot connect again.
                while (count < RepeatTime)
                {
                    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    m_socket.ReceiveTimeout = m_timeout;
                    m_socket.SendTimeout = m_timeout;
                    // The event starts unset; CallBackMethod sets it once the connect attempt
                    // completes, whether it succeeded or failed.
                    TimeoutObject = new ManualResetEvent(false);
                    // IPAddress.Parse throws on a malformed address, which lands in the catch
                    // below, so Open returns false without retrying.
                    m_socket.BeginConnect(IPAddress.Parse(scaleInfo.NetworkIPAddress), scaleInfo.NetworkPort, new AsyncCallback(CallBackMethod), m_socket);
                    // WaitOne returns true when the callback fired within m_timeout (3000 ms) and
                    // false when the time ran out.
                    if (TimeoutObject.WaitOne(m_timeout, false))
                    {
                        // The callback also fires on a refused connection, so Connected is checked
                        // to tell success from failure.
                        if (m_socket.Connected)
                        {
                            Connected = true;
                            MTLogger.WriteLog(prefix + "Connected", LogLevel.Debug);
                            return true;
                        }
                        count++;
                        Thread.Sleep(SleepTime);
                    }
                    else
                    {
                        // On timeout the pending connect is abandoned by closing the socket before
                        // the next attempt.
                        m_socket.Close();
                        count++;
                        Thread.Sleep(SleepTime);
                    }
                }
                // All attempts are used up, so the last socket is closed and failure is reported.
                m_socket.Close();
                MTLogger.WriteLog(prefix + "Connect Error", LogLevel.Error);
                Connected = false;
                return false;
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(prefix + "Connect Error", ex, LogLevel.Error);
                Connected = false;
                return false;
            }
        }
        /// <summary>
        /// Completion callback for BeginConnect; its AsyncState is the socket that Open passed in.
        /// </summary>
        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                Socket socket = asyncresult.AsyncState as Socket;
                if (socket.Connected)
                {
                    socket.EndConnect(asyncresult);
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Setting the event in finally releases the WaitOne in Open even when EndConnect
                // throws, so Open does not sit out the full timeout.
                TimeoutObject.Set();
            }

        }
        /// <summary>
        /// 關閉
        /// </summary>
        /// <returns>是否成功</returns>
        public override bool Close()
        {
            // Also reads ScaleInfo, so Close, and Dispose through it, expect Open to have run.
            string prefix = "Scale (" + this.ScaleInfo.DeviceID + ") ";
            try
            {
                // The socket is disposed after this, so later SendData or RecvData calls fail
                // through their ObjectDisposedException handlers until Open builds a new socket.
                m_socket.Close();
                MTLogger.WriteLog(prefix + "Closed", LogLevel.Debug);
                Connected = false;
                return true;
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(prefix + "Close Error", ex, LogLevel.Error);
                return false;
            }
        }
        /// <summary>
        /// 接收資料
        /// </summary>
        /// <param name="recvbuf">接收的byte陣列</param>
        /// <param name="recvsize">接收的資料長度</param>
        /// <returns>是否成功</returns>
        public override bool RecvData(out byte[] recvbuf, out int recvsize)
        {
            string prefix = "Scale (" + this.ScaleInfo.DeviceID + ") ";

            // Each call allocates a fresh 2048-byte buffer, so one receive returns at most 2048
            // bytes and the caller owns the array.
            recvbuf = new byte[2048];
            recvsize = 0;

            if (m_socket == null)
            {
                MTLogger.WriteLog(prefix + "Receive Error", LogLevel.Error);
                return false;
            }

            try
            {
                // A single Receive returns whatever has arrived so far, which may be only part of
                // a message, and a return of 0 bytes still counts as success here; if nothing
                // arrives within the 3000 ms ReceiveTimeout it throws.
                recvsize = m_socket.Receive(recvbuf);
                string hex = "";

                for (int i = 0; i < recvsize; i++)
                {
                    hex += recvbuf[i].ToString("X2") + " ";
                }
                MTLogger.WriteLog(prefix + "Receive Data = " + hex, LogLevel.Debug);
                return true;
            }
            catch (ObjectDisposedException)
            {
                MTLogger.WriteLog(prefix + "Receive Error Socket Null", LogLevel.Error);
                return false;
            }
            catch (Exception ex)
            {
                // Receive timeouts and connection errors come here and return false, with recvsize
                // still 0.
                MTLogger.WriteLog(prefix + "Receive Data Error", ex, LogLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// 執行與釋放或重設非控資源相關的應用程式定義工作。
        /// </summary>
        public override void Dispose()
        {
            // Disposing only closes the socket through Close.
            this.Close();
        }

        #endregion Methods
        #endregion Overridden Methods

        #region Private Fields

        //網路連線
        Socket m_socket = null;
        /// <summary>
        /// A single timeout in milliseconds, shared by the send limit, the receive limit and the
        /// wait for a connect.
        /// </summary>
        private const int m_timeout = 3000;
        /// <summary>
        /// Shared by Open, which waits on it, and CallBackMethod, which sets it; Open replaces it
        /// on every attempt.
        /// </summary>
        ManualResetEvent TimeoutObject;

        #endregion Private Fields
    }
}
