/*
 * Packs a numeric code password into an 8-byte frame: one digit value per byte, then a two-byte
 * end code. It also supplies a 4-byte all-zero frame for clearing all data.
 */
using System;

namespace GarsaVik.MT_CMD_A032
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A032_RL00 : AbstractConvertScaleData<MT_CMD_A032>
    {
        public MT_CMD_A032_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        #region MT_CMD_A032_RL00
        public override byte[] ConvertData(
            MT_CMD_A032 scaledata,
            ref TransferDataParams<MT_CMD_A032> transferParam)
        {
            #region 固定格式
            //[資料格式] 
            //Offset      | RL00 (bytes) 
            //            |  8

            //Offset| Bit|   Data
            //   00 - 05  |  密碼，每個byte存一位數字
            //   06 - 07  |  結束碼 0x84 0xFC

            #endregion

            byte[] buff = new byte[8];

            // A null record gives eight zero bytes, without the end code.
            if (scaledata == null) return buff;

            int nCode = 0;
            int.TryParse(scaledata.CodePassword, out nCode);
            // An unparsable password leaves nCode at 0, giving "000000"; "42" becomes "000042" and
            // so the bytes 0,0,0,0,4,2.
            string strCode = nCode.ToString("000000");

            //00~05 轉換碼
            //一個byte存一個數字 ex:0x01
            for (int i = 0; i < 6; i++)
            {
                // Each digit is stored as its numeric value, not as a character; with more than
                // six digits only the first six are used.
                buff[i] = Convert.ToByte(strCode.Substring(i, 1));
            }

            //06~07 結束碼
            buff[6] = 0x84;
            buff[7] = 0xFC;


            return buff;
        }

        /// <summary>
        /// command == 清除資料時使用
        /// </summary>
        /// <returns>清除資料</returns>
        public override byte[] DeleteAll()
        {
            // New arrays are zero-filled, so the frame is four 0x00 bytes.
            byte[] nbuff = new byte[4];

            nbuff.Initialize();

            return nbuff;
        }
        #endregion
    }
}
