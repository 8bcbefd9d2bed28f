/*
 * Converts a PLU record to and from a 73-byte frame. The frame holds the number, item code, name,
 * unit price and fixed weight, then five 16-bit values, then label, price method and tare number
 * as single bytes. Sending picks entries out of the PLUName, Price and LabelNo arrays by type, and
 * reading fills a one-element array of each. Price is scaled by ten to the power
 * Command.DecimalDigits in both directions, and weight goes through Utility.TransWeight with 10.
 * Each decoded reply requests the next PLU number until VerifyData reports Finished. Delete and
 * DeleteAll build 12-byte commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_VALVAVIK
{
    using MTStdDataExchange.Entity;

    class MT_CMD_VALVAVIK_bTwin : AbstractConvertScaleData<MT_CMD_VALVAVIK>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_VALVAVIK_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_VALVAVIK scaledata, ref TransferDataParams<MT_CMD_VALVAVIK> transferParam)
        {
            byte[] bytes = new byte[73];

            // Null input gives 73 zero bytes.
            if (scaledata == null)
            {
                return bytes;
            }

            BitConverter.GetBytes(scaledata.PLUNo).CopyTo(bytes, 0);
            // ItemNo is cut to 13 characters and written from offset 4 in the default encoding.
            int length = (scaledata.ItemNo.Length < 13) ? scaledata.ItemNo.Length : 13;
            Encoding.Default.GetBytes(scaledata.ItemNo.Substring(0, length)).CopyTo(bytes, 4);

            foreach (PLUDesc item in scaledata.PLUName)
            {
                // Only the first 菜品名称 entry is used; break stops the search.
                if (item.TypeID == PLUDescTypeEnum.菜品名称)
                {
                    // Up to 16 characters in UTF-16 is at most 32 bytes, filling bytes 20 to 51.
                    length = (item.TypeValue.Length < 16) ? item.TypeValue.Length : 16;
                    Encoding.Unicode.GetBytes(item.TypeValue.Substring(0, length)).CopyTo(bytes, 20);
                    break;
                }
            }

            foreach (PLUPrice item in scaledata.Price)
            {
                // There is no break here, so if several 商品单价 entries exist, the last one is
                // written.
                if (item.TypeID == PLUPriceTypeEnum.商品单价)
                {
                    // The price is scaled and then truncated to an integer: 12.345 with
                    // DecimalDigits 2 gives 1234.5, which is sent as 1234.
                    BitConverter.GetBytes((int)(item.TypeValue * (decimal)(int)Math.Pow(10, Command.DecimalDigits))).CopyTo(bytes, 52);
                }
            }

            BitConverter.GetBytes((UInt32)Utility.TransWeight(scaledata.FixWeight, 10)).CopyTo(bytes, 56);

            // These five values are each cut to 16 bits and fill bytes 60 to 69 in pairs.
            BitConverter.GetBytes((UInt16)scaledata.ByCount).CopyTo(bytes, 60);

            BitConverter.GetBytes((UInt16)scaledata.GroupNo).CopyTo(bytes, 62);

            BitConverter.GetBytes((UInt16)scaledata.BestDate).CopyTo(bytes, 64);

            BitConverter.GetBytes((UInt16)scaledata.SellDate).CopyTo(bytes, 66);

            BitConverter.GetBytes((UInt16)scaledata.ETNo).CopyTo(bytes, 68);            

            foreach (PLULabel item in scaledata.LabelNo)
            {
                // As with the price, the last 打印标签 entry wins, and only its first byte is kept.
                if (item.TypeID == PLULabelEnum.打印标签)
                {
                    bytes[70] = BitConverter.GetBytes(item.TypeValue)[0];
                }
            }

            // PriceMethod and TareNo each keep only their first byte, at offsets 71 and 72.
            bytes[71] = BitConverter.GetBytes((int)(scaledata.PriceMethod))[0];

            bytes[72] = BitConverter.GetBytes(scaledata.TareNo)[0];

            return bytes;
        }

        /// <summary>
        /// 将报文中返回的返回包转换为服务器使用的返回包
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="size"></param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override MT_CMD_VALVAVIK ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_VALVAVIK> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // One PLU record is 73 bytes, and this is set before VerifyData checks the reply.
            transferParam.DataLength = 73;

            byte[] temp;
            VerifyResult result = this.VerifyData(scaledata, size, out temp, ref transferParam);
            if (result == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            if (result != VerifyResult.Success)
            {
                transferParam.Finished = false;
                return null;
            }
            MT_CMD_VALVAVIK entity = new MT_CMD_VALVAVIK();
            // Each collection gets one entry so the fields below can be filled in by index.
            entity.Price = new PLUPrice[1] { new PLUPrice() };
            entity.PLUName = new PLUDesc[1] { new PLUDesc() };
            entity.PrintOut = new PLUPrintOut[0];  //PrintOut字段暂时保留，先增加上一个空数组
            entity.LabelNo = new PLULabel[1] { new PLULabel() };

            entity.PLUNo = BitConverter.ToInt32(temp, 0);
            entity.ItemNo = Encoding.Default.GetString(temp, 4, 13).Trim(new char[] { '\0' });

            entity.PLUName[0].TypeID = PLUDescTypeEnum.菜品名称;
            // The 32 bytes of UTF-16 give up to 16 characters, and NUL padding is trimmed.
            entity.PLUName[0].TypeValue = Encoding.Unicode.GetString(temp, 20, 32).Trim(new char[] { '\0' });

            entity.Price[0].TypeID = PLUPriceTypeEnum.商品单价;
            // Reverses the send scaling: 1234 with DecimalDigits 2 gives 12.34.
            entity.Price[0].TypeValue = BitConverter.ToInt32(temp, 52) / (decimal)Math.Pow(10, Command.DecimalDigits);

            entity.FixWeight = Utility.TransWeight(BitConverter.ToInt32(temp, 56), 10d);

            entity.ByCount = BitConverter.ToUInt16(temp, 60);
            entity.GroupNo = BitConverter.ToUInt16(temp, 62);
            entity.BestDate = BitConverter.ToUInt16(temp, 64);
            entity.SellDate = BitConverter.ToUInt16(temp, 66);
            entity.ETNo = BitConverter.ToUInt16(temp, 68);
            entity.LabelNo[0].TypeID = PLULabelEnum.打印标签;
            entity.LabelNo[0].TypeValue = temp[70];

            // A byte that is not a defined PriceMethodEnum value falls back to 固定价格.
            Int32 intTemp = temp[71];
            entity.PriceMethod = PriceMethodEnum.固定价格;
            if (Enum.IsDefined(typeof(PriceMethodEnum), intTemp))
            {
                entity.PriceMethod = (PriceMethodEnum)intTemp;
            }

            entity.TareNo = temp[72];

            //为下批查找做准备
            transferParam.NextData = new MT_CMD_VALVAVIK();
            // The next request asks for PLU number + 1, and Finished stays false so reading
            // continues.
            transferParam.NextData.PLUNo = entity.PLUNo + 1;
            transferParam.Finished = false;
            return entity;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_VALVAVIK scaledata, int from, int to)
        {
            byte[] bytes = new byte[12];

            // PLU number at 0, then from and to as 32-bit integers at 4 and 8.
            BitConverter.GetBytes(scaledata.PLUNo).CopyTo(bytes, 0);
            BitConverter.GetBytes(from).CopyTo(bytes, 4);
            BitConverter.GetBytes(to).CopyTo(bytes, 8);

            return bytes;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            byte[] bytes = new byte[12];

            // The array is already all zero, so DeleteAll sends 12 zero bytes.
            bytes.Initialize();

            return bytes;
        }
    }
}
