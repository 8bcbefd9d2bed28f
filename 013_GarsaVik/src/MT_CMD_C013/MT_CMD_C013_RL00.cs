/*
 * Requests and decodes the scale's information block. The outbound record is 62 bytes and carries
 * only InfoNr. The reply is a single 58-byte record, after which the transfer is marked finished,
 * so no follow-up request is ever queued.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_C013
{
    using MTStdDataExchange.Entity;

    class MT_CMD_C013_RL00 : AbstractConvertScaleData<MT_CMD_C013>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_C013_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_C013 scaledata, ref TransferDataParams<MT_CMD_C013> transferParam)
        {
            byte[] sendbuf = new byte[62];

            if (scaledata == null)
                return sendbuf;

            // InfoNr sits at the start of the record, and the remaining bytes are zero.
            BitConverter.GetBytes(scaledata.InfoNr).CopyTo(sendbuf,0);
            return sendbuf;
        }

        /// <summary>
        /// 將秤格式轉換成標準格式
        /// </summary>
        /// <param name="scaledata">秤資料</param>
        /// <param name="size">轉換長度</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>標準格式物件</returns>
        public override MT_CMD_C013 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_C013> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // Reply layout: InfoNr at 0-3, Version at 4-23, Describe at 24-43, PluUsed at 44-47,
            // PluLeft at 48-51, then RamSpace and the two label print length halves as 16-bit
            // values at 52, 54 and 56, ending at 58.
            transferParam.DataLength = 58;
            byte[] tempbuf;
            VerifyResult res = VerifyData(scaledata, size, out tempbuf, ref transferParam);
            if (res == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            else if (res != VerifyResult.OK)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_C013 LF_Data = new MT_CMD_C013();
            try
            {
                LF_Data.InfoNr = BitConverter.ToInt32(tempbuf, 0);
                // Both text fields are 20 bytes in the system default encoding, with trailing null
                // padding removed.
                LF_Data.Version = Encoding.Default.GetString(tempbuf, 4, 20).Trim('\0');
                LF_Data.Describe = Encoding.Default.GetString(tempbuf, 24, 20).Trim('\0');
                LF_Data.PluUsed = BitConverter.ToInt32(tempbuf, 44);
                LF_Data.PluLeft = BitConverter.ToInt32(tempbuf, 48);
                LF_Data.RamSpace = BitConverter.ToUInt16(tempbuf, 52);
                LF_Data.LabelPrintLengthL = BitConverter.ToUInt16(tempbuf, 54);
                LF_Data.LabelPrintLengthH = BitConverter.ToUInt16(tempbuf, 56);
            }
            catch (Exception)
            {
                // A decoding failure ends the transfer and returns null instead of throwing.
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            // One reply is the whole answer, so there is no next request.
            transferParam.NextData = null;
            transferParam.Finished = true;
            return LF_Data;
        }
    }
}
