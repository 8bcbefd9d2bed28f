/*
 * Builds trace-code messages and sets MaxDataCount to 1. The messages are a 172-byte record, a
 * 12-byte delete keyed by trace number and a 12-byte delete-all of zeros.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A040
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A040_bPro : AbstractConvertScaleData<MT_CMD_A040>
    {
        public MT_CMD_A040_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A040 scaledata, ref TransferDataParams<MT_CMD_A040> transferParam)
        {
            byte[] command = new byte[172];

            // Set before the null check, so it also applies when no data is given.
            transferParam.MaxDataCount = 1;

            if (scaledata == null)
            {
                return command;
            }

            int count = scaledata.TraceNo.Length < 8 ? scaledata.TraceNo.Length : 8;
            // Writes at most 8 characters, upper-cased, at offset 0; the delete below encodes the
            // number the same way.
            Encoding.Default.GetBytes(scaledata.TraceNo.Substring(0, count).ToUpper()).CopyTo(command, 0);

            count = scaledata.TraceText.Length < 80 ? scaledata.TraceText.Length : 80;
            // At most 80 characters as UTF-16 fill 160 bytes from offset 8 to 167; the last 4
            // bytes stay zero.
            Encoding.Unicode.GetBytes(scaledata.TraceText.Substring(0, count)).CopyTo(command, 8);

            return command;
        }

        public override byte[] Delete(MT_CMD_A040 scaledata, int from, int to)
        {
            byte[] command = new byte[12];
            int count = scaledata.TraceNo.Length < 8 ? scaledata.TraceNo.Length : 8;
            Encoding.Default.GetBytes(scaledata.TraceNo.Substring(0, count).ToUpper()).CopyTo(command, 0);
            return command;
        }

        public override byte[] DeleteAll()
        {
            byte[] command = new byte[12];
            // A new byte array is already all zeros, and Initialize leaves it that way.
            command.Initialize();
            return command;
        }
    }
}
