/*
 * Builds the 92-byte record that writes the market number and name to the scale; this converter
 * has no read or delete side.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_C009
{
    using MTStdDataExchange.Entity;

    class MT_CMD_C009_bTwin : AbstractConvertScaleData<MT_CMD_C009>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_C009_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            :
            base(scaleInfo, command)
        {
        }

        /// <summary>
        /// 轉換成秤的格式
        /// </summary>
        /// <param name="scaledata">標準格式</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>秤格式byte陣列</returns>
        public override byte[] ConvertData(MT_CMD_C009 scaledata, ref TransferDataParams<MT_CMD_C009> transferParam)
        {
            byte[] sendbuf = new byte[92];
            // Set before the null check, so MaxDataCount is 8 even when an empty record is
            // returned.
            transferParam.MaxDataCount = 8;

            if (scaledata == null)
                return sendbuf;

            // Bytes 0 and 1 always hold 1 as a 16-bit value.
            BitConverter.GetBytes((short)1).CopyTo(sendbuf, 0);

            int len = scaledata.MarketNo.Length < 8 ? scaledata.MarketNo.Length : 8;
            // MarketNo is cut to 8 characters and written in the system default encoding from
            // offset 4.
            Encoding.Default.GetBytes(scaledata.MarketNo.Substring(0, len)).CopyTo(sendbuf, 4);

            len = scaledata.MarketName.Length < 20 ? scaledata.MarketName.Length : 20;
            // MarketName is cut to 20 characters in UTF-16, so it fills at most bytes 12 to 51.
            Encoding.Unicode.GetBytes(scaledata.MarketName.Substring(0, len)).CopyTo(sendbuf, 12);
            return sendbuf;
        }
    }
}
