/*
 * Serialises the MT_CMD_A032 password set into a 40-byte buffer for the scale. A null record gives
 * 40 zero bytes, and DeleteAll returns four zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A032
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// B-pro4000
    /// </summary>
    internal class MT_CMD_A032_bPro : AbstractConvertScaleData<MT_CMD_A032>
    {
        public MT_CMD_A032_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        /// <summary>
        /// Writes five 8-character passwords at offsets 0, 8, 16, 24 and 32; a shorter one leaves
        /// zeros after it.
        /// </summary>
        public override byte[] ConvertData(MT_CMD_A032 scaledata, ref TransferDataParams<MT_CMD_A032> transferParam)
        {
            byte[] sendbuf = new byte[40];

            if (scaledata == null)
                return sendbuf;

            // Padding with null characters before cutting to 8 fixes the size of each slot: "1234"
            // fills four bytes followed by four zeros, while "123456789" is cut to "12345678".
            Encoding.Default.GetBytes(scaledata.ManagerPassword.PadRight(8, '\0').Substring(0, 8)).CopyTo(sendbuf, 0);
            Encoding.Default.GetBytes(scaledata.ScalePassword.PadRight(8, '\0').Substring(0, 8)).CopyTo(sendbuf, 8);
            Encoding.Default.GetBytes(scaledata.CodePassword.PadRight(8, '\0').Substring(0, 8)).CopyTo(sendbuf, 16);
            Encoding.Default.GetBytes(scaledata.PricePassword.PadRight(8, '\0').Substring(0, 8)).CopyTo(sendbuf, 24);
            Encoding.Default.GetBytes(scaledata.DiscountPassword.PadRight(8, '\0').Substring(0, 8)).CopyTo(sendbuf, 32);

            return sendbuf;
        }

        public override byte[] DeleteAll()
        {
            byte[] value = new byte[4];
            value.Initialize();
            return value;
        }
    }
}
