/*
 * Converts the scale's print and display settings to and from a 20-byte frame in which most
 * options are single bits. Sending clamps PaperType to 5 and RunMsg to 2, packs the yes/no options
 * into bytes 12 to 15, and leaves every other byte zero. The reply overload unpacks the same bits
 * and finishes after one record. Delete puts only PaperType into a 20-byte frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A034
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A034_bPro : AbstractConvertScaleData<MT_CMD_A034>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A034_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A034 scaledata, ref TransferDataParams<MT_CMD_A034> transferParam)
        {
            byte[] bytes = new byte[20];

            if (scaledata == null)
            {
                return bytes;
            }


            // PaperType above 5 is sent as 5, and only the first byte of the value is kept.
            bytes[2] = BitConverter.GetBytes((scaledata.PaperType > 5) ? 5 : scaledata.PaperType)[0];

            bytes[9] = BitConverter.GetBytes(scaledata.ScreenSaveInterval)[0];
            bytes[10] = BitConverter.GetBytes(scaledata.DrawingInterval)[0];

            bytes[11] = BitConverter.GetBytes(scaledata.PrintPlu)[0];

            // Bit 0 takes BarcodeOnTicket as given, while bits 1 to 6 take 1 for any non-zero
            // option. For example, BarcodeOnTicket 1, Weight 1 and Foot 1 give 1 + 4 + 64 = 69.
            int temp = scaledata.BarcodeOnTicket
                + (((scaledata.BarcodeOnStub == 0) ? 0 : 1) << 1)
                + (((scaledata.Weight == 0) ? 0 : 1) << 2)
                + (((scaledata.ShopName == 0) ? 0 : 1) << 3);
            temp += (((scaledata.Stub == 0) ? 0 : 1) << 4)
                + (((scaledata.Head == 0) ? 0 : 1) << 5)
                + (((scaledata.Foot == 0) ? 0 : 1) << 6);
            bytes[12] = BitConverter.GetBytes(temp)[0];

            // RunMsg goes in the top two bits after clamping to 2, so a value of 2 or more gives 2
            // << 6 = 128, while 1 gives 64.
            temp = ((scaledata.RunMsg > 2) ? 2 : scaledata.RunMsg) << 6;
            bytes[13] = BitConverter.GetBytes(temp)[0];

            // ChangePrice is bit 4 of byte 14. StartMode and Tare, below, are bits 3 and 6 of byte
            // 15.
            temp = ((scaledata.ChangePrice == 0) ? 0 : 1) << 4;
            bytes[14] = BitConverter.GetBytes(temp)[0];

            temp = (((scaledata.StartMode == 0) ? 0 : 1) << 3)
                + (((scaledata.Tare == 0) ? 0 : 1) << 6);
            bytes[15] = BitConverter.GetBytes(temp)[0];

            return bytes;
        }

        /// <summary>
        /// 将报文中返回的返回包转换为服务器使用的返回包
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="size"></param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override MT_CMD_A034 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A034> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // Settings arrive as one 20-byte record.
            transferParam.DataLength = 20;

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

            MT_CMD_A034 entity = new MT_CMD_A034();

            entity.PaperType = temp[2];
            entity.ScreenSaveInterval = temp[9];
            entity.DrawingInterval = temp[10];
            entity.PrintPlu = temp[11];

            entity.BarcodeOnTicket = temp[12] & 1;
            entity.BarcodeOnStub = (temp[12] >> 1) & 1;
            entity.Weight = (temp[12] >> 2) & 1;
            entity.ShopName = (temp[12] >> 3) & 1;
            entity.Stub = (temp[12] >> 4) & 1;
            entity.Head = (temp[12] >> 5) & 1;
            entity.Foot = (temp[12] >> 6) & 1;

            // The two-bit field value, 0 to 3, is mapped back to 0, 1 or 2. A value of 3 gives 3 &
            // 2 = 2, matching the clamp applied when sending.
            if ((temp[13] >> 6) > 1)
            {
                entity.RunMsg = ((temp[13] >> 6) & 2);
            }
            else
            {
                entity.RunMsg = ((temp[13] >> 6) & 1);
            }
            entity.ChangePrice = ((temp[14] >> 4) & 1);
            entity.StartMode = ((temp[15] >> 3) & 1);
            entity.Tare = ((temp[15] >> 6) & 1);

            // Settings are a single record, so there is no next request and the read ends here.
            transferParam.NextData = null;
            transferParam.Finished = true;
            return entity;
        }


        public override byte[] Delete(MT_CMD_A034 scaledata, int from, int to)
        {
            byte[] bytes = new byte[20];

            // Only the bytes of PaperType are written, at offset 0; the rest stay zero.
            BitConverter.GetBytes(scaledata.PaperType).CopyTo(bytes, 0);

            return bytes;
        }
    }
}
