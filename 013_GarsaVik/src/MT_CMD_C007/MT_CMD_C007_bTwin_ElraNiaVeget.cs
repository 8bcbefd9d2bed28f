/*
 * Converts C007 trace records to and from a 36-byte layout: PLU number and ID packed into one int
 * at offset 0, weight at 4, 20 bytes of trace number text at 8, a four-byte date at 28 and sale
 * weight at 32. Sending produces a single record. Receiving checks each reply with VerifyData,
 * decodes it with GetTraceCode and, while that succeeds, asks for the record with the next ID.
 * WriteConvertData decodes one reply into the caller's record instead of driving that sequence.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_C007
{
    internal class MT_CMD_C007_bTwin_ElraNiaVeget : AbstractConvertScaleData<MTStdDataExchange.Entity.MT_CMD_C007>
    {
        public MT_CMD_C007_bTwin_ElraNiaVeget(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MTStdDataExchange.Entity.MT_CMD_C007 scaledata, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_C007> transferParam)
        {
            byte[] sendbuf = new byte[36];
            transferParam.MaxDataCount = 1;
            if (scaledata == null)
            {
                return sendbuf;
            }
            // ID goes in the low byte and PluNo above it: PluNo 5 with ID 3 gives 5*256+3 = 1283.
            BitConverter.GetBytes((scaledata.PluNo << 8) + scaledata.ID).CopyTo(sendbuf, 0);
            // Up to 20 characters go into bytes 8 to 27, written in the system default encoding.
            int len = scaledata.TraceNo.Length < 20 ? scaledata.TraceNo.Length : 20;
            Encoding.Default.GetBytes(scaledata.TraceNo.Substring(0, len)).CopyTo(sendbuf, 8);
            // The year is split into a century byte and a remainder byte, which GetTraceCode joins
            // back as byte28*100+byte29.
            sendbuf[28] = (byte)(scaledata.GenerateTime.Year / 100);
            sendbuf[29] = (byte)(scaledata.GenerateTime.Year % 100);
            sendbuf[30] = (byte)scaledata.GenerateTime.Month;
            sendbuf[31] = (byte)scaledata.GenerateTime.Day;
            // Both weights pass through Utility.TransWeight with factor 10 and go out as unsigned
            // 32-bit values at offsets 4 and 32; GetTraceCode reads them back with the same
            // factor.
            BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.Weight, 10L)).CopyTo(sendbuf, 4);
            BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.SaleWeight, 10L)).CopyTo(sendbuf, 32);
            return sendbuf;
        }

        public override MTStdDataExchange.Entity.MT_CMD_C007 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_C007> transferParam)
        {
            // Set before VerifyData, which gets transferParam by reference, so the check sees the
            // NF finish code and a 36-byte record length.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 36;
            byte[] bytScaleData;
            VerifyResult verifyResult = VerifyData(scaledata, size, out bytScaleData, ref transferParam);
            if (verifyResult == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            else if (verifyResult != VerifyResult.Success)
            {
                transferParam.Finished = false;
                return null;
            }
            MTStdDataExchange.Entity.MT_CMD_C007 recvData = new MTStdDataExchange.Entity.MT_CMD_C007();
            // A reply that fails to decode ends the exchange the same way as Finished, with no
            // record returned.
            try
            {
                recvData = GetTraceCode(bytScaleData);
            }
            catch (Exception)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            // Requests the next ID: a reply with ID 7 asks for ID 8 next, and Finished stays
            // false.
            transferParam.NextData = new MTStdDataExchange.Entity.MT_CMD_C007();
            transferParam.NextData.ID = recvData.ID + 1;
            transferParam.Finished = false;

            return recvData;
        }

        public override byte[] DeleteAll()
        {
            byte[] sendbuf = new byte[12];
            try
            {
                sendbuf.Initialize();
            }
            catch (Exception)
            {
            }
            return sendbuf;
        }

        /// <summary>
        /// Same verification as the read path, but the record goes out through recvData, NextData
        /// is left alone and decoding exceptions are not caught.
        /// </summary>
        public override bool WriteConvertData(byte[] scaledata, int size, ref MTStdDataExchange.Entity.MT_CMD_C007 recvData, ref TransferDataParams<MTStdDataExchange.Entity.MT_CMD_C007> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 36;
            byte[] bytScaleData;
            VerifyResult verifyResult = VerifyData(scaledata, size, out bytScaleData, ref transferParam);
            if (verifyResult == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return false;
            }
            else if (verifyResult != VerifyResult.Success)
            {
                transferParam.Finished = false;
                return false;
            }
            recvData = GetTraceCode(bytScaleData);
            return true;
        }

        private MTStdDataExchange.Entity.MT_CMD_C007 GetTraceCode(byte[] data)
        {
            MTStdDataExchange.Entity.MT_CMD_C007 recvData = new MTStdDataExchange.Entity.MT_CMD_C007();
            // Reverses the packing of the first int: 1283 gives ID 3 and PluNo 5.
            recvData.ID = BitConverter.ToInt32(data, 0) & 0xff;
            recvData.PluNo = BitConverter.ToInt32(data, 0) >> 8;
            recvData.TraceNo = Encoding.Default.GetString(data, 8, 20).Trim('\0');
            System.IFormatProvider theCultureInfo = new System.Globalization.CultureInfo("zh-CN", false);
            String strDate = ((data[28] * 100) + data[29]).ToString() + "-" + data[30].ToString() + "-" + data[31].ToString();
            strDate += " 00:00:00";
            DateTime genDate;
            // Bytes that do not form a valid date, such as all zeros giving "0-0-0", yield
            // DateTime.MinValue instead of throwing.
            if (!DateTime.TryParse(strDate, theCultureInfo, System.Globalization.DateTimeStyles.None, out genDate))
            {
                genDate = DateTime.MinValue;
            }
            recvData.GenerateTime = genDate;
            recvData.Weight = Utility.TransWeight(BitConverter.ToInt32(data, 4), 10d);
            recvData.SaleWeight = Utility.TransWeight(BitConverter.ToInt32(data, 32), 10d);
            return recvData;
        }
    }
}
