/*
 * Converts discount entries to and from the scale's 44-byte record. Only the discount ID in bytes
 * 0 and 1 and the discount value in bytes 42 and 43 are used; bytes 2 to 41 are sent as zero and
 * ignored on reading. Reading returns one entry per reply and queues the next discount ID until
 * VerifyData reports Finished. Delete packs the ID and the range as 16-bit values, and DeleteAll
 * sends twelve zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarsaVik.MT_CMD_A036
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A036_RL00 : AbstractConvertScaleData<MT_CMD_A036>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_A036_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_A036 scaledata, ref TransferDataParams<MT_CMD_A036> transferParam)
        {
            byte[] sendbuf = new byte[44];

            if (scaledata == null)
                return sendbuf;

            // The ID goes out as unsigned 16 bits and the value as signed 16 bits, both in the
            // machine's byte order.
            BitConverter.GetBytes((ushort)scaledata.DiscountID).CopyTo(sendbuf, 0);
            BitConverter.GetBytes((short)scaledata.Discount).CopyTo(sendbuf, 42);
            return sendbuf;
        }

        /// <summary>
        /// 將秤格式轉換成標準格式
        /// </summary>
        /// <param name="scaledata">秤資料</param>
        /// <param name="size">轉換長度</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>標準格式物件</returns>
        public override MT_CMD_A036 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A036> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // Matches the 44-byte send layout, so replies decode at the same offsets.
            transferParam.DataLength = 44;
            byte[] tempbuf;
            VerifyResult res = VerifyData(scaledata, size, out tempbuf, ref transferParam);
            if (res == VerifyResult.Finished)
            {
                // Finished ends the listing with no further request.
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            else if (res != VerifyResult.OK)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A036 LF_Data = new MT_CMD_A036();
            LF_Data.DiscountID = BitConverter.ToUInt16(tempbuf, 0);
            LF_Data.Discount = BitConverter.ToInt16(tempbuf, 42);
            transferParam.NextData = new MT_CMD_A036();
            // Queues the next ID, e.g. after discount 3 the next request asks for discount 4.
            transferParam.NextData.DiscountID = LF_Data.DiscountID + 1;
            transferParam.Finished = false;
            return LF_Data;
        }
        /// <summary>
        /// 刪除一段的折扣資料
        /// </summary>
        /// <param name="scaledata">標準格式資料</param>
        /// <param name="from">讓顆始號</param>
        /// <param name="to">讓顆終號</param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A036 scaledata, int from, int to)
        {
            byte[] LF_SndBuf = new byte[12];
            // Only bytes 0 to 5 are filled, with the ID, the range start and the range end at 2
            // bytes each; bytes 6 to 11 stay zero.
            BitConverter.GetBytes((short)scaledata.DiscountID).CopyTo(LF_SndBuf, 0);
            BitConverter.GetBytes((short)from).CopyTo(LF_SndBuf, 2);
            BitConverter.GetBytes((short)to).CopyTo(LF_SndBuf, 4);
            return LF_SndBuf;
        }
        /// <summary>
        /// 刪除全部的折扣資料
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            byte[] LF_SentBuf = new byte[12];
            // The fresh array is already zeroed, so every byte sent is 0.
            LF_SentBuf.Initialize();
            return LF_SentBuf;
        }
    }
}
