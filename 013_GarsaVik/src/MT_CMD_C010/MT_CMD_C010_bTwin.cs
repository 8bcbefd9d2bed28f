/*
 * Packs an abattoir number and name into a 46-byte scale record and sets MaxDataCount to 8.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_C010
{
    using MTStdDataExchange.Entity;

    class MT_CMD_C010_bTwin : AbstractConvertScaleData<MT_CMD_C010>
    {
        public MT_CMD_C010_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {

        }

        public override byte[] ConvertData(MT_CMD_C010 scaledata, ref TransferDataParams<MT_CMD_C010> transferParam)
        {
            byte[] command = new byte[46]; // 长度
            transferParam.MaxDataCount = 8;

            if (scaledata == null)
            {
                return command;
            }

            int count = scaledata.AbattoirNo.Length < 6 ? scaledata.AbattoirNo.Length : 6;
            // Takes up to 6 characters and pads them on the left with '0', so "123" becomes
            // "000123".
            Encoding.Default.GetBytes(scaledata.AbattoirNo.Substring(0, count).PadLeft(6, '0')).CopyTo(command, 0);
            count = scaledata.AbattoirName.Length < 20 ? scaledata.AbattoirName.Length : 20;
            // At most 20 characters as UTF-16 take 40 bytes, exactly filling offsets 6 to 45.
            Encoding.Unicode.GetBytes(scaledata.AbattoirName.Substring(0, count)).CopyTo(command, 6);

            return command;
        }
    }
}
