/*
 * Reads a PLU sales report from the scale in parts, one 168-byte record at a time. The outbound
 * ConvertData builds a 10-byte request from the day, the current part, the PLU number and the
 * total price, and takes day and part from transferParam when no data is given. The inbound
 * ConvertData decodes a record with a header and three item entries, then queues a request for the
 * next PLU in the same part. When a part ends it moves on to the next part until CurrentPart
 * reaches m_PartCount, where the transfer finishes. DayOffset in transferParam carries the chosen
 * day from one part to the next.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A017
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A017_bPro : AbstractConvertScaleData<MT_CMD_A017>
    {
        /// <summary>
        /// When a part ends with CurrentPart at or above this value, the whole report is finished.
        /// </summary>
        private int m_PartCount = 2;

        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_A017_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_A017 scaledata, ref TransferDataParams<MT_CMD_A017> transferParam)
        {
            byte[] sendbuf = new byte[10];
            // A null request is rebuilt from the stored part and day, as happens after a part
            // change.
            if (scaledata == null)
            {
                scaledata = new MT_CMD_A017();
                scaledata.Part = (PluReportPartEnum)transferParam.CurrentPart;
                scaledata.Day = transferParam.DayOffset;
            }
            else
            {
                scaledata.Part = (PluReportPartEnum)transferParam.CurrentPart;
                // Saving the day here lets later parts, which are built from transferParam, ask
                // for the same day.
                transferParam.DayOffset = scaledata.Day;
            }
            // Byte 0 is the low byte of Day and byte 1 the low byte of the part number; PluNo
            // starts at offset 2 and TotalPrice at offset 6.
            sendbuf[0] = BitConverter.GetBytes(scaledata.Day)[0];
            sendbuf[1] = BitConverter.GetBytes((int)scaledata.Part)[0];
            BitConverter.GetBytes(scaledata.PluNo).CopyTo(sendbuf, 2);
            BitConverter.GetBytes(scaledata.TotalPrice).CopyTo(sendbuf, 6);

            return sendbuf;
        }

        /// <summary>
        /// 將秤格式轉換成標準格式
        /// </summary>
        /// <param name="scaledata">秤資料</param>
        /// <param name="size">轉換長度</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>標準格式物件</returns>
        public override MT_CMD_A017 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A017> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // 168 bytes is a 12-byte header plus three 52-byte item entries.
            transferParam.DataLength = 168;
            byte[] tempbuf;
            VerifyResult res = VerifyData(scaledata, size, out tempbuf, ref transferParam);
            if (res == VerifyResult.Finished)
            {
                // The current part has ended: either the report is done, or the next part is
                // requested with a fresh request whose PluNo is left as newly constructed.
                if (transferParam.CurrentPart >= m_PartCount)
                {
                    transferParam.NextData = null;
                    transferParam.Finished = true;
                }
                else
                {
                    transferParam.Finished = false;
                    transferParam.CurrentPart += 1;
                    transferParam.NextData = new MT_CMD_A017();
                    transferParam.NextData.Part = (PluReportPartEnum)transferParam.CurrentPart;
                    transferParam.NextData.Day = transferParam.DayOffset;
                }
                return null;
            }
            else if (res != VerifyResult.OK)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A017 LF_Data = new MT_CMD_A017();
            LF_Data.PluReportData = new PluReportData();
            LF_Data.PluReportData.PaperType = (PaperTypeEnum)tempbuf[0];
            LF_Data.PluReportData.Year = tempbuf[1];
            LF_Data.PluReportData.Month = tempbuf[2];
            LF_Data.PluReportData.Day = tempbuf[3];
            LF_Data.PluReportData.PluNo = BitConverter.ToInt32(tempbuf, 4);
            // The raw total is scaled down by 10^DecimalDigits and cut to an int, e.g. 12345 with
            // 2 digits gives 123.45 and then 123.
            LF_Data.PluReportData.TotalPrice = (int)((decimal)BitConverter.ToInt32(tempbuf, 8) / (decimal)Math.Pow(10, Command.DecimalDigits));

            LF_Data.PluReportData.PluData = new PluSalesData[3] { new PluSalesData(), new PluSalesData(), new PluSalesData() };
            // Entry i starts at 12 + i*52 and holds a 40-byte UTF-16 name (20 characters, trailing
            // nulls trimmed), then the price method, count and sum as 4-byte ints at 40, 44 and 48
            // within the entry.
            for (int i = 0; i < 3; i++)
            {
                LF_Data.PluReportData.PluData[i].PluName = Encoding.Unicode.GetString(tempbuf, 12 + i * 52, 40).Trim('\0');
                LF_Data.PluReportData.PluData[i].PriceMethod = (PriceMethodEnum)BitConverter.ToInt32(tempbuf, 52 + i * 52);
                LF_Data.PluReportData.PluData[i].PluData = new SalesData();
                if (LF_Data.PluReportData.PluData[i].PriceMethod == PriceMethodEnum.Unitnprice)
                {
                    // For unit-priced items the raw count is in tenths, so 25 becomes 2.5.
                    LF_Data.PluReportData.PluData[i].PluData.Counts = (decimal)BitConverter.ToInt32(tempbuf, 56 + i * 52) / 10;
                }
                else
                {
                    LF_Data.PluReportData.PluData[i].PluData.Counts = (decimal)(BitConverter.ToInt32(tempbuf, 56 + i * 52));
                }
                // Sums are scaled like the total price and are also cut to an int.
                LF_Data.PluReportData.PluData[i].PluData.Sum = (int)(((decimal)BitConverter.ToInt32(tempbuf, 60 + i * 52)) / (decimal)Math.Pow(10, Command.DecimalDigits));
            }

            transferParam.NextData = new MT_CMD_A017();
            // The next request continues from this record's PLU number plus one, in the same part
            // and day.
            transferParam.NextData.PluNo = LF_Data.PluReportData.PluNo + 1;
            transferParam.NextData.Part = (PluReportPartEnum)transferParam.CurrentPart;
            transferParam.NextData.Day = transferParam.DayOffset;
            transferParam.Finished = false;


            return LF_Data;

        }
    }
}
