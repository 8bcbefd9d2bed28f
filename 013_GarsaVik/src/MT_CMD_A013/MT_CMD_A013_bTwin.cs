/*
 * Builds a 6-byte clock-setting frame for the scale, taking the time from the record or, when
 * AdjustTime is set, from the local clock.
 */
using System;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A013
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A013_bTwin : AbstractConvertScaleData<MT_CMD_A013>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A013_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A013 scaledata, ref TransferDataParams<MT_CMD_A013> transferParam)
        {
            byte[] bytes = new byte[6];

            // Null input sends six zero bytes.
            if (scaledata == null)
            {
                return bytes;
            }
            DateTime time;
            if (scaledata.AdjustTime)
            {
                time = DateTime.Now;
            }
            else
            {
                time = scaledata.CurrentTime;
            }
            bytes[0] = (byte)time.Day;            
            bytes[1] = (byte)time.Month;
            // The year is sent as its last two digits, so a year ending in 07 sends 7. Day and
            // month come before it in the frame.
            bytes[2] = Convert.ToByte(time.ToString("yy"));

            // Hour, minute and second follow, with the hour in 24-hour form.
            bytes[3] = (byte)time.Hour;
            bytes[4] = (byte)time.Minute;
            bytes[5] = (byte)time.Second;

            return bytes;
        }
    }
}
