/*
 * Converts tare entries between the standard object and the scale's fixed 6-byte record, which
 * holds a tare number followed by a 4-byte weight. The outbound ConvertData builds the request
 * record. The inbound one decodes a reply and sets NextData to the following tare number, so the
 * caller keeps reading until VerifyData reports the end. Delete builds a 12-byte range-delete
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarsaVik.MT_CMD_A010
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A010_RL00 : AbstractConvertScaleData<MT_CMD_A010>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_A010_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_A010 scaledata, ref TransferDataParams<MT_CMD_A010> transferParam)
        {
            // With no data the request is six zero bytes.
            byte[] sendbuf = new byte[6];

            if (scaledata == null)
                return sendbuf;

            // Only the low byte of TareNo is sent, e.g. 300 is sent as 44; byte 1 is written as
            // zero.
            sendbuf[0] = BitConverter.GetBytes(scaledata.TareNo)[0];

            sendbuf[1] = BitConverter.GetBytes(0)[0];

            // Bytes 2 to 5 hold the Utility.TransWeight result as an unsigned 32-bit value in the
            // machine's byte order.
            BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.TareWeight, 1L)).CopyTo(sendbuf, 2);
            return sendbuf;
        }
        /// <summary>
        /// 將秤格式轉換成標準格式
        /// </summary>
        /// <param name="scaledata">秤資料</param>
        /// <param name="size">轉換長度</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>標準格式物件</returns>
        public override MT_CMD_A010 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A010> transferParam)
        {
            // Sets the expected record length before VerifyData runs; on OK, tempbuf holds that
            // record.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 6;
            byte[] tempbuf;
            VerifyResult res = VerifyData(scaledata, size, out tempbuf, ref transferParam);
            // Finished marks the end of the list: there is no next request and the transfer is
            // done.
            if (res == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            else if (res != VerifyResult.OK)
            {
                // Any other non-OK result returns nothing but leaves the transfer open.
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A010 LF_Data = new MT_CMD_A010();

            // The tare number is read back as 16 bits from bytes 0 and 1, wider than the single
            // byte written on send.
            LF_Data.TareNo = BitConverter.ToInt16(tempbuf, 0);
            LF_Data.TareWeight = Utility.TransWeight(BitConverter.ToInt32(tempbuf, 2), 1);

            transferParam.NextData = new MT_CMD_A010();
            // Queues a request for the next tare number, e.g. reading tare 5 queues tare 6.
            transferParam.NextData.TareNo = LF_Data.TareNo + 1;
            transferParam.Finished = false;

            return LF_Data;
        }
        /// <summary>
        /// 刪除一段的皮重資料
        /// </summary>
        /// <param name="scaledata">標準格式資料</param>
        /// <param name="from">讓顆始號</param>
        /// <param name="to">讓顆終號</param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A010 scaledata, int from, int to)
        {
            byte[] LF_SndBuf = new byte[12];

            // TareNo is written from offset 0, the range start at 4 and the range end at 8, each
            // in the machine's byte order.
            BitConverter.GetBytes(scaledata.TareNo).CopyTo(LF_SndBuf, 0);
            BitConverter.GetBytes(from).CopyTo(LF_SndBuf, 4);
            BitConverter.GetBytes(to).CopyTo(LF_SndBuf, 8);
            return LF_SndBuf;
        }
    }
}
