using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A039
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// Builds the 84 byte PLU trace record: a 4 byte trace number (the PLU number above the low 10
    /// bits, the trace number below), then up to 40 UTF-16 characters (80 bytes) of text.
    /// </summary>
    class MT_CMD_A039_bPro : AbstractConvertScaleData<MT_CMD_A039>
    {
        public MT_CMD_A039_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A039 scaledata, ref TransferDataParams<MT_CMD_A039> transferParam)
        {
            byte[] command = new byte[84];

            // At most one record is sent per batch.
            transferParam.MaxDataCount = 1;

            if (scaledata == null)
            {
                return command;
            }

            BitConverter.GetBytes(scaledata.TraceNo).CopyTo(command, 0);

            int count = scaledata.TraceText.Length < 40 ? scaledata.TraceText.Length : 40;
            Encoding.Unicode.GetBytes(scaledata.TraceText.Substring(0, count)).CopyTo(command, 4);

            return command;
        }

        public override byte[] Delete(MT_CMD_A039 scaledata, int from, int to)
        {
            // The trace number, then the from and to range, 4 bytes each.
            byte[] command = new byte[12];
            BitConverter.GetBytes(scaledata.TraceNo).CopyTo(command, 0);
            BitConverter.GetBytes(from).CopyTo(command, 4);
            BitConverter.GetBytes(to).CopyTo(command, 8);
            return command;
        }

        public override byte[] DeleteAll()
        {
            return new byte[12];
        }
    }
}
