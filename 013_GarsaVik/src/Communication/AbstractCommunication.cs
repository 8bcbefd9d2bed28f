/*
 * Declares the contract each scale transport fulfils: open with a scale's settings, send, receive,
 * close and dispose. It also holds the connect-retry constants, 3 tries and a 3000 ms pause, that
 * Communication_Internet uses.
 */
using MTStdDataExchange.Entity;

namespace GarsaVik.Communication
{
    abstract class AbstractCommunication:ICommunication
    {
        protected const int RepeatTime = 3;
        protected const int SleepTime = 3000;

        public abstract bool SendData(byte[] sendbuf, int sendsize);

        protected MTStdScaleInfo ScaleInfo { get; set; }

        public bool Connected { get; set; }

        public abstract bool Open(MTStdScaleInfo scaleInfo);

        public abstract bool Close();

        public abstract bool RecvData(out byte[] recvbuf, out int recvsize);

        public abstract void Dispose();
    }
}
