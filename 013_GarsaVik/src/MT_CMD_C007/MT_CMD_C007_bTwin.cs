/*
 * Converts a record holding ID, TraceNo, AbattoirNo, Weight and SaleWeight to and from a 32-byte
 * frame, and builds a zeroed 12-byte delete-all command. Sending also sets MaxDataCount to 8 on
 * transferParam. The reply overload decodes one verified frame and asks for the next ID, so
 * records are read in sequence. Either a decode error or a Finished result from VerifyData ends
 * the read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_C007
{
    using MTStdDataExchange.Entity;

    class MT_CMD_C007_bTwin : AbstractConvertScaleData<MT_CMD_C007>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_C007_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_C007 scaledata, ref TransferDataParams<MT_CMD_C007> transferParam)
        {
            byte[] bytes = new byte[32];

            // This is set before the null check, so even an empty send carries MaxDataCount 8.
            transferParam.MaxDataCount = 8;

            if (scaledata == null)
            {
                return bytes;
            }

            // If anything throws, such as a null string, it goes on to the caller, which counts the
            // record failed instead of sending a partly zeroed one.
            try
            {
                BitConverter.GetBytes(scaledata.ID).CopyTo(bytes, 0);
                // TraceNo is cut to 10 characters and written from offset 4; its field runs to
                // byte 13.
                int length = (scaledata.TraceNo.Length < 10) ? scaledata.TraceNo.Length : 10;
                Encoding.Default.GetBytes(scaledata.TraceNo.Substring(0, length)).CopyTo(bytes, 4);

                length = (scaledata.AbattoirNo.Length < 6) ? scaledata.AbattoirNo.Length : 6;
                // AbattoirNo is cut to 6 characters and padded on the left with '0', so "123" is
                // sent as "000123" in bytes 14 to 19. Bytes 20 to 23 stay zero.
                Encoding.Default.GetBytes(scaledata.AbattoirNo.Substring(0, length).PadLeft(6, '0')).CopyTo(bytes, 14);
                // Weight at 24 and SaleWeight at 28 each go through Utility.TransWeight with 10
                // and are sent as unsigned 32-bit values.
                BitConverter.GetBytes((UInt32)Utility.TransWeight(scaledata.Weight, 10)).CopyTo(bytes, 24);

                BitConverter.GetBytes((UInt32)Utility.TransWeight(scaledata.SaleWeight, 10)).CopyTo(bytes, 28);
            }
            catch (Exception)
            {
                throw;
            }
            return bytes;
        }

        /// <summary>
        /// 将报文中返回的返回包转换为服务器使用的返回包
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="size"></param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override MT_CMD_C007 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_C007> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // One record is 32 bytes, and this is set before VerifyData checks the reply.
            transferParam.DataLength = 32;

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

            MT_CMD_C007 entity = new MT_CMD_C007();

            try
            {
                entity.ID = BitConverter.ToInt32(temp, 0);
                entity.TraceNo = Encoding.Default.GetString(temp, 4, 10).Trim(new char[] { '\0' });
                // NULs are trimmed but padding zeros stay, so "000123" is read back unchanged.
                entity.AbattoirNo = Encoding.Default.GetString(temp, 14, 6).Trim(new char[] { '\0' });
                entity.Weight = Utility.TransWeight(BitConverter.ToInt32(temp, 24), 10d);
                entity.SaleWeight = Utility.TransWeight(BitConverter.ToInt32(temp, 28), 10d);
            }
            catch (Exception)
            {
                // A frame that cannot be decoded ends the whole read and returns null, rather than
                // moving on to the next ID.
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }

            //为下批查找做准备
            transferParam.NextData = new MT_CMD_C007();
            // The next request asks for ID + 1, and Finished stays false until VerifyData reports
            // Finished.
            transferParam.NextData.ID = entity.ID + 1;
            transferParam.Finished = false;
            return entity;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            byte[] bytes = new byte[12];

            try
            {
                // The array is already all zero, so the result is 12 zero bytes.
                bytes.Initialize();
            }
            catch (Exception)
            { }

            return bytes;
        }
    }
}
