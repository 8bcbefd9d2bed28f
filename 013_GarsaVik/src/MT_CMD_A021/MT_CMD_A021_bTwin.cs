/*
 * Packs the scale number of an A021 command into a two-byte send buffer; a null entity gives two
 * zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A021
{
    internal class MT_CMD_A021_bTwin : AbstractConvertScaleData<MTStdDataExchange.Entity.MT_CMD_A021>
    {
        public MT_CMD_A021_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MTStdDataExchange.Entity.MT_CMD_A021 scaledata, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_A021> transferParam)
        {
            byte[] sendbuf = new byte[2];

            if (scaledata == null)
            {
                return sendbuf;
            }
            // The short cast keeps only the low 16 bits, so scale number 70000 is sent as 4464.
            BitConverter.GetBytes((short)scaledata.ScaleNo).CopyTo(sendbuf, 0);

            return sendbuf;
        }
    }
}
