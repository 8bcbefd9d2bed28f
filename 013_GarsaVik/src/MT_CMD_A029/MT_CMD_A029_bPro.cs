/*
 * Builds the byte requests for writing, range-deleting and clearing label formats on the scale. A
 * format record is 84 bytes: the format number at offset 0, then up to 40 characters of UTF-16
 * text from offset 4, which fills exactly 80 bytes. Both delete requests are 12 bytes, and
 * DeleteAll's is all zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarsaVik.MT_CMD_A029
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A029_bPro : AbstractConvertScaleData<MT_CMD_A029>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_A029_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_A029 scaledata, ref TransferDataParams<MT_CMD_A029> transferParam)
        {
            byte[] sendbuf = new byte[84];

            // A null format yields an all-zero 84-byte record.
            if (scaledata == null)
                return sendbuf;

            BitConverter.GetBytes(scaledata.FormatNo).CopyTo(sendbuf, 0);

            // Longer text is cut to 40 characters, e.g. 50 characters become the first 40; shorter
            // text leaves the rest of the record zero.
            int len = scaledata.FormatText.Length < 40 ? scaledata.FormatText.Length : 40;
            Encoding.Unicode.GetBytes(scaledata.FormatText.Substring(0, len)).CopyTo(sendbuf, 4);

            return sendbuf;
        }
        /// <summary>
        /// 刪除一段的格式資料
        /// </summary>
        /// <param name="scaledata">標準格式資料</param>
        /// <param name="from">讓顆始號</param>
        /// <param name="to">讓顆終號</param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A029 scaledata, int from, int to)
        {
            byte[] LF_SndBuf = new byte[12];
            // FormatNo is written at offset 0, the range start at 4 and the range end at 8.
            BitConverter.GetBytes(scaledata.FormatNo).CopyTo(LF_SndBuf, 0);
            BitConverter.GetBytes(from).CopyTo(LF_SndBuf, 4);
            BitConverter.GetBytes(to).CopyTo(LF_SndBuf, 8);
            return LF_SndBuf;
        }
        /// <summary>
        /// 刪除全部的格式資料
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            // A newly allocated byte array is already zero, so the request is twelve zero bytes.
            byte[] LF_SentBuf = new byte[12];
            LF_SentBuf.Initialize();
            return LF_SentBuf;
        }
    }
}
