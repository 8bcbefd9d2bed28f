/*
 * Converts a password record to and from the scale's 8-byte frame, which holds six single-digit
 * bytes followed by two fixed bytes. The sending overload builds a frame only for the 动物密码 type.
 * The reply overload reads any verified 8-byte reply back as that type and ends the exchange after
 * one record. DeleteAll gives a zeroed 4-byte command.
 */
using System;
using System.Text;
using System.Windows.Forms;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A004
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A004_RL00 : AbstractConvertScaleData<MT_CMD_A004>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A004_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A004 scaledata, ref TransferDataParams<MT_CMD_A004> transferParam)
        {
            byte[] bytes = new byte[8];

            // A null record yields eight zero bytes rather than an empty frame.
            if (scaledata == null)
            {
                return bytes;
            }

            //放动物密码的字节
            if (scaledata.TypeID == PasswordTypeEnum.动物密码)
            {
                bytes = new byte[8];
                int num = 0;
                // A TypeValue that does not parse leaves num at 0, so the digits become 000000.
                int.TryParse(scaledata.TypeValue, out num);
                // Going through int drops leading zeros, and padding is on the right, so "012"
                // becomes "120000" and is sent as bytes 1,2,0,0,0,0. Only the first six digits of
                // a longer number are used.
                string temp = num.ToString().PadRight(6, '0');
                for (int i = 0; i < 6; i++)
                {
                    bytes[i] = Convert.ToByte(temp.Substring(i, 1));
                }
                // These two trailer bytes are fixed and are written the same for every password.
                bytes[6] = 0x84;
                bytes[7] = 0xFC;
            }
            else
            {
                // Any other password type produces an empty array, so nothing is written for it.
                bytes = new byte[0];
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
        public override MT_CMD_A004 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A004> transferParam)
        {
            // These are set before VerifyData, which receives transferParam by ref and so sees the
            // terminator and the 8-byte record size.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 8;

            byte[] temp;
            VerifyResult result = this.VerifyData(scaledata, size, out temp, ref transferParam);
            // A Finished result ends the exchange with no entity. Any other non-success result
            // also returns null, but leaves Finished false.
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

            MT_CMD_A004 entity = new MT_CMD_A004();

            // Replies are always treated as the animal password, read from the six digit bytes.
            entity.TypeID = PasswordTypeEnum.动物密码;
            // Each of the first six bytes is written as its decimal text and joined, so bytes
            // 1,2,3,0,0,0 read back as "123000", padding zeros included.
            entity.TypeValue = string.Join("", Array.ConvertAll(temp, b => b.ToString()), 0, 6);

            transferParam.NextData = null;
            transferParam.Finished = true;
            return entity;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            // The new array is already all zero, so the command is four zero bytes.
            byte[] bytes = new byte[4];

            bytes.Initialize();

            return bytes;
        }
    }
}
