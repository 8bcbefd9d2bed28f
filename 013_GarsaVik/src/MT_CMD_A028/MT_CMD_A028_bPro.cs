/*
 * Builds A028 send buffers: an 84-byte record holding the trace number and trace text, a 12-byte
 * delete carrying the trace number with from and to, and a 12-byte zero buffer for deleting all.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A028
{

    internal class MT_CMD_A028_bPro : AbstractConvertScaleData<MTStdDataExchange.Entity.MT_CMD_A028>
    {
        public MT_CMD_A028_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MTStdDataExchange.Entity.MT_CMD_A028 scaledata, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_A028> transferParam)
        {
            byte[] sendbuf = new byte[84];
            // Set before the null check, so MaxDataCount is 1 even when scaledata is null.
            transferParam.MaxDataCount = 1;
            if (scaledata == null)
            {
                return sendbuf;
            }
            BitConverter.GetBytes(scaledata.TraceNo).CopyTo(sendbuf, 0);
            // At most 40 characters are kept, so 50 characters become their first 40; in UTF-16
            // these take 80 bytes and fill offsets 4 to 83 exactly.
            int len = scaledata.TraceText.Length < 40 ? scaledata.TraceText.Length : 40;
            Encoding.Unicode.GetBytes(scaledata.TraceText.Substring(0, len)).CopyTo(sendbuf, 4);
            return sendbuf;
        }

        public override byte[] Delete(MTStdDataExchange.Entity.MT_CMD_A028 scaledata, int from, int to)
        {
            byte[] sendbuf = new byte[12];
            BitConverter.GetBytes(scaledata.TraceNo).CopyTo(sendbuf, 0);
            BitConverter.GetBytes(from).CopyTo(sendbuf, 4);
            BitConverter.GetBytes(to).CopyTo(sendbuf, 8);

            return sendbuf;
        }

        public override byte[] DeleteAll()
        {
            byte[] sendbuf = new byte[12];
            sendbuf.Initialize();

            return sendbuf;
        }
    }
}
