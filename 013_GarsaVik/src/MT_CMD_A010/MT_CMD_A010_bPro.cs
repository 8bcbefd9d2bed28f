/*
 * Converts a tare record, a number plus a weight, to and from an 8-byte frame, and builds a
 * 12-byte delete command. The weight passes through Utility.TransWeight with 10 in both
 * directions. It is sent as an unsigned 32-bit value and read back as a signed one. Each decoded
 * reply sets NextData to the following tare number, so tares are read in sequence until VerifyData
 * returns Finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A010
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A010_bPro : AbstractConvertScaleData<MT_CMD_A010>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A010_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A010 scaledata, ref TransferDataParams<MT_CMD_A010> transferParam)
        {
            byte[] bytes = new byte[8];

            // Null input gives eight zero bytes.
            if (scaledata == null)
            {
                return bytes;
            }

            // The tare number goes at offset 0 and the weight at offset 4.
            BitConverter.GetBytes(scaledata.TareNo).CopyTo(bytes, 0);
            BitConverter.GetBytes((UInt32)Utility.TransWeight(scaledata.TareWeight, 10)).CopyTo(bytes, 4);

            return bytes;
        }

        /// <summary>
        /// 将报文中返回的返回包转换为服务器使用的返回包
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="size"></param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override MT_CMD_A010 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A010> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // The reply must be one 8-byte record, and these settings are in place before
            // VerifyData checks it.
            transferParam.DataLength = 8;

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

            MT_CMD_A010 entity = new MT_CMD_A010();

            entity.TareNo = BitConverter.ToInt32(temp, 0);
            entity.TareWeight = Utility.TransWeight(BitConverter.ToInt32(temp, 4), 10d);

            //为下批查找做准备
            transferParam.NextData = new MT_CMD_A010();
            // Prepares the request for the next tare number; Finished stays false so reading
            // continues.
            transferParam.NextData.TareNo = entity.TareNo + 1;
            transferParam.Finished = false;
            return entity;
        }

        public override byte[] Delete(MT_CMD_A010 scaledata, int from, int to)
        {
            byte[] bytes = new byte[12];

            // Tare number at 0, then from and to as 32-bit integers at 4 and 8.
            BitConverter.GetBytes(scaledata.TareNo).CopyTo(bytes, 0);
            BitConverter.GetBytes(from).CopyTo(bytes, 4);
            BitConverter.GetBytes(to).CopyTo(bytes, 8);

            return bytes;
        }
    }
}
