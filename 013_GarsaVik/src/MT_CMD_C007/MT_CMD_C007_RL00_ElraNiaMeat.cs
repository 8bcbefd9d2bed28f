/*
 * Converts one MT_CMD_C007 record to and from the 34-byte fixed layout the scale uses: ID, weight,
 * trace code, production date and sale quantity. The outbound ConvertData packs the fields at
 * fixed offsets. The inbound ConvertData first lets the base VerifyData check the frame, then
 * unpacks a record and puts the next ID into NextData so the caller asks for the following record.
 * DeleteAll returns a 12-byte buffer of zeros.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MTStdDataExchange.Entity;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using System.Globalization;

namespace GarsaVik.MT_CMD_C007
{
    class MT_CMD_C007_RL00_ElraNiaMeat : AbstractConvertScaleData<MTStdDataExchange.Entity.MT_CMD_C007>
    {
        public MT_CMD_C007_RL00_ElraNiaMeat(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {

        }
        public override byte[] ConvertData(MTStdDataExchange.Entity.MT_CMD_C007 scaledata, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_C007> transferParam)
        {
            //数据共34字节
            //1-2位为数据ID
            //3-6位为净重
            //7-26位为追溯码
            //27-28位为生产日期的年份
            //29位为生产日期的月份
            //30位为生产日期日份
            //31-34位为销售数量
            byte[] buffer = new byte[34];
            // The batch size is set to one record before the null check, so it also holds when an
            // all-zero buffer is returned for a null record.
            transferParam.MaxDataCount = 1;
            // A null record yields the 34 zero bytes unchanged.
            if (scaledata == null) return buffer;

            //1
            System.BitConverter.GetBytes((short)scaledata.ID).CopyTo(buffer, 0);
            //2
            System.BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.Weight, 1)).CopyTo(buffer, 2);
            //3
            int len = scaledata.TraceNo.Length < 20 ? scaledata.TraceNo.Length : 20;
            // The trace code is cut to 20 characters and encoded with the system default code
            // page. A shorter code leaves the rest of bytes 6–25 zero, and the reader strips those
            // zeros with Trim('\0').
            System.Text.Encoding.Default.GetBytes(scaledata.TraceNo.Substring(0, len)).CopyTo(buffer, 6);
            //4
            buffer[26] = (byte)(scaledata.GenerateTime.Year / 100);
            // The year is split into century and two-digit year; for example, 2024 is stored as 20
            // and 24.
            buffer[27] = (byte)(scaledata.GenerateTime.Year % 100);
            //5
            buffer[28] = (byte)scaledata.GenerateTime.Month;
            //6
            buffer[29] = (byte)scaledata.GenerateTime.Day;
            //7
            System.BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.SaleWeight, 1)).CopyTo(buffer, 30);

            return buffer;
        }
        public override MTStdDataExchange.Entity.MT_CMD_C007 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_C007> transferParam)
        {
            //FA 8D 00 D2 04 00 5C 8F F6 00 20 C8 00 00 00 00 00 00 DF 5D 00 00 41 30 30 30 30 30 30 30 30 30 30 30 30 30 30 33 30 31 33 31 30 30 30 30 30 30 30 33 09 D5 33 03 D5 AB 33 05 01

            transferParam.FinishChar = (int)ResponseEnum.NF;
            // The expected frame length matches the 34 bytes written by the outbound converter.
            transferParam.DataLength = 34;
            byte[] payload = null;
            // VerifyData extracts the 34-byte payload. Finished ends the download with no record,
            // and any other non-OK result returns null with Finished left false.
            VerifyResult retVal = this.VerifyData(scaledata, size, out payload, ref transferParam);
            if (retVal == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            if (retVal != VerifyResult.OK)
            {
                transferParam.Finished = false;
                return null;
            }
            MTStdDataExchange.Entity.MT_CMD_C007 retData = new MTStdDataExchange.Entity.MT_CMD_C007();
            //1
            retData.ID = BitConverter.ToInt16(payload, 0);
            //2
            retData.TraceNo = (Encoding.Default.GetString(payload, 6, 20)).Trim(new char[1] { '\0' });
            //3
            IFormatProvider frmt = new System.Globalization.CultureInfo("zh-CN", false);
            // The date is rebuilt as text; for example, bytes 20, 24, 3, 5 give "2024-3-5", then "
            // 00:00:00" is appended.
            string date = (payload[26] * 100 + payload[27]).ToString() + "-" + payload[28] + "-" + payload[29];
            date += " 00:00:00";
            DateTime tmpDateTime;
            // The text is parsed with the zh-CN culture, so year-month-day order is expected; an
            // impossible date such as month 0 becomes DateTime.MinValue.
            if (!DateTime.TryParse(date, frmt, DateTimeStyles.None, out tmpDateTime))
            {
                tmpDateTime = DateTime.MinValue;
            }
            retData.GenerateTime = tmpDateTime;
            //4
            retData.Weight = Utility.TransWeight(BitConverter.ToInt32(payload, 2), 1);
            //5
            retData.SaleWeight = Utility.TransWeight(BitConverter.ToInt32(payload, 30), 1);
            // NextData carries the following ID, so record 5 asks for record 6 next.
            transferParam.NextData = new MTStdDataExchange.Entity.MT_CMD_C007();
            transferParam.NextData.ID = retData.ID + 1;
            transferParam.Finished = false;
            return retData;
        }

        public override byte[] DeleteAll()
        {
            // DeleteAll sends 12 zero bytes and takes no parameters from the record.
            byte[] buffer = new byte[12];
            buffer.Initialize();
            return buffer;
        }
    }
}
