/*
 * Declares a scale link: Open takes scale info, SendData and RecvData move byte buffers with
 * explicit sizes, and Close ends it, reporting success as bool.
 */
using System;
using MTStdDataExchange.Entity;

namespace GarsaVik.Communication
{
    internal interface ICommunication
    {
        bool Connected
        {
            get;
            set;
        }

        bool SendData(byte[] sendbuf, Int32 sendsize);

        bool Open(MTStdScaleInfo scaleInfo);

        bool Close();

        bool RecvData(out byte[] recvbuf, out Int32 recvsize);

        void Dispose();
    }
}
