/*
 * Converts PLU items to and from the scale's 68-byte record. Sending writes, at fixed offsets, the
 * PLU number, item number, first ITEM name, PRICE entry, VAT, tare, message, fixed weight, group,
 * a packed flag word and three 16-bit fields. Reading decodes the same offsets into a standard
 * object with one name and one price, and queues the next PLU number until VerifyData reports
 * Finished. Prices are kept as integers scaled by 10^DecimalDigits, and the flag word packs price
 * method, change price and discount into separate bits. Delete builds a 12-byte range request, and
 * DeleteAll sends twelve zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarsaVik.MT_CMD_VALVAVIK
{
    using MTStdDataExchange.Entity;

    class MT_CMD_VALVAVIK_I15 : AbstractConvertScaleData<MT_CMD_VALVAVIK>
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="scaleInfo">秤資訊</param>
        /// <param name="command">命令資訊</param>
        public MT_CMD_VALVAVIK_I15(MTStdScaleInfo scaleInfo, MTStdCommand command)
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
        public override byte[] ConvertData(MT_CMD_VALVAVIK scaledata, ref TransferDataParams<MT_CMD_VALVAVIK> transferParam)
        {
            //I15: 68Byte
            byte[] sendbuf = new byte[68];

            // A null item gives an all-zero 68-byte record.
            if (scaledata == null)
                return sendbuf;

            BitConverter.GetBytes(scaledata.PLUNo).CopyTo(sendbuf, 0);

            // The item number is cut to 13 characters and written in the system default encoding
            // from offset 4, ahead of the name at 17.
            int len = scaledata.ItemNo.Length < 13 ? scaledata.ItemNo.Length : 13;
            Encoding.Default.GetBytes(scaledata.ItemNo.Substring(0, len)).CopyTo(sendbuf, 4);

            foreach (PLUDesc LF_Desc in scaledata.PLUName)
            {
                if (LF_Desc.TypeID == PLUDescTypeEnum.ITEM)
                {
                    // Only the first ITEM name is used, cut to the 28 bytes 17 to 44.
                    len = LF_Desc.TypeValue.Length < 28 ? LF_Desc.TypeValue.Length : 28;
                    while (Encoding.Default.GetByteCount(LF_Desc.TypeValue.Substring(0, len)) > 28) len--;
                    // The shortening loop above drops characters until the encoded text is at most
                    // 28 bytes, so multi-byte characters cannot run past offset 44.
                    Encoding.Default.GetBytes(LF_Desc.TypeValue.Substring(0, len)).CopyTo(sendbuf, 17);
                    break;
                }
            }

            // The loop has no break, so the last PRICE entry wins when there are several.
            foreach (PLUPrice LF_Price in scaledata.Price)
            {
                if (LF_Price.TypeID == PLUPriceTypeEnum.PRICE)
                {
                    // The price is scaled to an integer, e.g. 12.34 with 2 decimal digits becomes
                    // 1234 in bytes 46 to 49.
                    BitConverter.GetBytes((int)(LF_Price.TypeValue * (int)Math.Pow(10, Command.DecimalDigits))).CopyTo(sendbuf, 46);
                }
            }

            // VAT and tare numbers get one byte each, and only their low byte is sent.
            sendbuf[50] = BitConverter.GetBytes(scaledata.VATNo)[0];

            sendbuf[51] = BitConverter.GetBytes(scaledata.TareNo)[0];

            // SpecialMsgNo goes at 52-53, the TransWeight fixed weight at 54-57 and GroupNo at
            // 58-59.
            BitConverter.GetBytes((short)scaledata.SpecialMsgNo).CopyTo(sendbuf, 52);

            BitConverter.GetBytes((uint)Utility.TransWeight(scaledata.FixWeight, 1)).CopyTo(sendbuf, 54);

            BitConverter.GetBytes((ushort)scaledata.GroupNo).CopyTo(sendbuf, 58);

            {
                // The PriceMethod value goes in bit 0, ChangePrice in bit 1 and Discount in bit 5;
                // e.g. method 1 with both flags true gives 1 + 2 + 32 = 35.
                int LC_Temp = (int)scaledata.PriceMethod + (Convert.ToInt32(scaledata.ChangePrice) << 1) +
                                                        (Convert.ToInt32(scaledata.Discount) << 5);

                BitConverter.GetBytes((ushort)LC_Temp).CopyTo(sendbuf, 60);

                // ByCount, SellDate and ETNo follow as unsigned 16-bit values at 62, 64 and 66,
                // ending the record at 68.
                BitConverter.GetBytes((ushort)scaledata.ByCount).CopyTo(sendbuf, 62);
                
                BitConverter.GetBytes((ushort)scaledata.SellDate).CopyTo(sendbuf, 64);

                BitConverter.GetBytes((ushort)scaledata.ETNo).CopyTo(sendbuf, 66);


                return sendbuf;
            }
        }
        /// <summary>
        /// 將秤格式轉換成標準格式
        /// </summary>
        /// <param name="scaledata">秤資料</param>
        /// <param name="size">轉換長度</param>
        /// <param name="transferParam">傳輸參數</param>
        /// <returns>標準格式物件</returns>
        public override MT_CMD_VALVAVIK ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_VALVAVIK> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // Matches the 68-byte send layout, so both directions use the same offsets.
            transferParam.DataLength = 68;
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

            MT_CMD_VALVAVIK LF_Data = new MT_CMD_VALVAVIK();
            // One-element arrays are created so the decoded name and price can be stored at index 0.
            LF_Data.Price = new PLUPrice[1] { new PLUPrice() };
            LF_Data.PLUName = new PLUDesc[1] { new PLUDesc() };
            // The print-out and label lists come back empty, since the record carries neither.
            LF_Data.PrintOut = new PLUPrintOut[0];
            LF_Data.LabelNo = new PLULabel[0];

            LF_Data.PLUNo = BitConverter.ToInt32(tempbuf, 0);

            // Text fields are read with the same default encoding and widths as on send, with null
            // padding trimmed.
            LF_Data.ItemNo = Encoding.Default.GetString(tempbuf, 4, 13).Trim('\0');

            LF_Data.PLUName[0].TypeID = PLUDescTypeEnum.ITEM;
            LF_Data.PLUName[0].TypeValue = Encoding.Default.GetString(tempbuf, 17, 28).Trim('\0');

            LF_Data.Price[0].TypeID = PLUPriceTypeEnum.PRICE;
            // Reverses the send scaling, e.g. 1234 with 2 digits gives 12.34.
            LF_Data.Price[0].TypeValue = (decimal)BitConverter.ToInt32(tempbuf, 46) / (decimal)Math.Pow(10, Command.DecimalDigits);

            LF_Data.VATNo = tempbuf[50];

            LF_Data.TareNo = tempbuf[51];

            LF_Data.SpecialMsgNo = BitConverter.ToInt16(tempbuf, 52);

            LF_Data.FixWeight= Utility.TransWeight(BitConverter.ToInt32(tempbuf, 54), 1);

            LF_Data.GroupNo = BitConverter.ToUInt16(tempbuf, 58);

            {
                // Only bit 0 is read for the price method, and a value not defined in
                // PriceMethodEnum leaves it at 0.
                int LC_Temp = tempbuf[60] & 0x01;
                LF_Data.PriceMethod = 0;

                if (Enum.IsDefined(typeof(PriceMethodEnum), LC_Temp))
                {
                    LF_Data.PriceMethod = (PriceMethodEnum)LC_Temp;
                }

                // Bits 1 and 5 give ChangePrice and Discount, mirroring the send packing; e.g. a
                // flag byte of 35 gives method 1 with both true.
                LF_Data.ChangePrice = ((tempbuf[60] >> 1) & 0x01) == 1 ? true : false;
                LF_Data.Discount = ((tempbuf[60] >> 5) & 0x01) == 1 ? true : false;

                LF_Data.ByCount = BitConverter.ToUInt16(tempbuf, 62);
                LF_Data.SellDate = BitConverter.ToUInt16(tempbuf, 64);
                LF_Data.ETNo = BitConverter.ToUInt16(tempbuf, 66);
            }

            transferParam.NextData = new MT_CMD_VALVAVIK();
            // Queues the next PLU number, e.g. after PLU 100 the next request asks for PLU 101.
            transferParam.NextData.PLUNo = LF_Data.PLUNo + 1;
            transferParam.Finished = false;

            return LF_Data;

        }
        /// <summary>
        /// 刪除一段的PLU格式
        /// </summary>
        /// <param name="scaledata">標準格式資料</param>
        /// <param name="from">讓顆始號</param>
        /// <param name="to">讓顆終號</param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_VALVAVIK scaledata, int from, int to)
        {
            byte[] LF_SndBuf = new byte[12];
            
            // PLUNo is written at offset 0, the range start at 4 and the range end at 8.
            BitConverter.GetBytes(scaledata.PLUNo).CopyTo(LF_SndBuf, 0);

            BitConverter.GetBytes(from).CopyTo(LF_SndBuf, 4);

            BitConverter.GetBytes(to).CopyTo(LF_SndBuf, 8);
            return LF_SndBuf;
        }
        /// <summary>
        /// 刪除全部的PLU格式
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
