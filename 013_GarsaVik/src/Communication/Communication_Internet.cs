/*
 * Talks to a scale over IPv4 TCP through a Socket with 3000 ms send and receive timeouts. Open
 * stores the scale settings and connects asynchronously, retrying up to RepeatTime times. Each
 * attempt blocks on a ManualResetEvent that the connect callback signals. SendData and RecvData
 * then move raw bytes and log them as hex. Close and Dispose release the socket and null it, so
 * later sends and receives return false. Every public method except Dispose reads
 * ScaleInfo.DeviceID for its log prefix, so Open must be called first.
 */
using System;
using System.Net;
using System.Net.Sockets;
using MTStdDataExchange.Entity;
using System.Threading;

namespace GarsaVik.Communication
{
    class Communication_Internet : AbstractCommunication
    {
        const int Timeout = 3000;

        /// <summary>
        /// Signalled by CallBackMethod when a connect attempt ends; Open creates a new one for each
        /// attempt and waits on it.
        /// </summary>
        private ManualResetEvent TimeoutObject;

        private Socket _socket;

        public Communication_Internet()
        {
            // This socket is never connected: Open closes it and makes a fresh one on its first
            // attempt.
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.ReceiveTimeout = Timeout;
            _socket.SendTimeout = Timeout;

            Connected = false;
            this.ScaleInfo = null;
        }

        #region 重写接口
        public override bool SendData(byte[] sendbuf, int sendsize)
        {
            string prefix = "Scale (" + ScaleInfo.DeviceID + ") ";

            if (_socket == null)
            {
                MTLogger.WriteLog(prefix + "SendData Error", LogLevel.Error);
                return false;
            }

            try
            {
                int nSend = _socket.Send(sendbuf, sendsize, SocketFlags.None);
                string hex = "";
                // Builds the debug text; for example, bytes 0x02 and 0x1F give "02 1F ".
                for (int i = 0; i < sendsize; i++)
                {
                    hex += sendbuf[i].ToString("X2") + " ";
                }

                MTLogger.WriteLog(prefix + " Send Data = " + hex, LogLevel.Debug);
                // True only when Send accepted all sendsize bytes; a shorter count returns false
                // without resending the rest.
                return sendsize == nSend;
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(prefix + "SendData Error", ex, LogLevel.Error);
                return false;
            }
        }

        public override bool Open(MTStdScaleInfo scaleInfo)
        {
            string prefix = "Scale (" + scaleInfo.DeviceID + ") ";
            this.ScaleInfo = scaleInfo;
            try
            {
                // In the worst case the method gives up after three attempts, each a 3000 ms wait
                // plus a 3000 ms sleep, about 18 seconds in all.
                for (int i = 0; i < RepeatTime; i++)
                {
                    // The socket from the constructor, an earlier connection or a failed attempt is
                    // closed first.
                    if (_socket != null) _socket.Close();
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    _socket.ReceiveTimeout = Timeout;
                    _socket.SendTimeout = Timeout;

                    TimeoutObject = new ManualResetEvent(false);
                    // IPAddress.Parse throws on a malformed address; the catch handles it and
                    // leaves Connected false.
                    _socket.BeginConnect(
                        IPAddress.Parse(scaleInfo.NetworkIPAddress),
                        scaleInfo.NetworkPort,
                        new AsyncCallback(CallBackMethod), _socket);

                    // WaitOne returns true once the callback has run, whether or not the
                    // connection succeeded, so Connected is checked separately.
                    if (TimeoutObject.WaitOne(Timeout, false))
                    {
                        if (_socket.Connected)
                        {
                            Connected = true;
                            MTLogger.WriteLog(prefix + "Connected", LogLevel.Debug);
                            return true;
                        }
                        else
                        {
                            Thread.Sleep(SleepTime);
                        }
                    }
                    else
                    {
                        // The wait timed out: the pending socket is closed before pausing, and the
                        // next attempt uses a new one.
                        _socket.Close();
                        Thread.Sleep(SleepTime);
                        
                    }
                }
                _socket.Close();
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
        /// Completes the asynchronous connect and swallows any exception from EndConnect. The event
        /// is set in finally, so Open's wait returns as soon as the attempt ends instead of running
        /// out its timeout.
        /// </summary>
        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                Socket socket = asyncresult.AsyncState as Socket;

                // EndConnect is called only when the socket reports connected.
                if (socket.Connected)
                    socket.EndConnect(asyncresult);
            }
            catch (Exception)
            {
 
            }
            finally
            {
                TimeoutObject.Set();
            }
        }

        public override bool Close()
        {
            string prefix = "Scale (" + ScaleInfo.DeviceID + ") ";
            try
            {
                // A second Close throws on the null socket; the catch logs it and returns false,
                // and Connected keeps its value.
                _socket.Close();
                _socket = null;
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

        public override bool RecvData(out byte[] recvbuf, out int recvsize)
        {
            string prefix = "Scale (" + ScaleInfo.DeviceID + ") ";
            // A single Receive call fills at most 2048 bytes, so a longer reply needs further
            // calls. A result of true with recvsize 0 means the peer closed without sending.
            recvbuf = new byte[2048];
            recvsize = 0;
            if (_socket == null)
            {
                MTLogger.WriteLog(prefix + "Receive Error", LogLevel.Error);
                return false;
            }
            try
            {
                // If no reply arrives within the 3000 ms ReceiveTimeout, Receive throws and the
                // method returns false with recvsize 0.
                recvsize = _socket.Receive(recvbuf);
                string hex = "";
                for (int i = 0; i < recvsize; i++)
                {
                    hex += recvbuf[i].ToString("X2") + " ";
                }
                MTLogger.WriteLog(prefix + "Receive Data = " + hex, LogLevel.Debug);
                return true;
            }
            catch (Exception ex)
            {
                MTLogger.WriteLog(prefix + "Receive Data Error", ex, LogLevel.Error);
                return false;
            }
        }

        public override void Dispose()
        {
            this.Close();
        }

        #endregion
    }
}
