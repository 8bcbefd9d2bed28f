/*
 * Packs special-price records into 54-byte scale messages, unpacks them and builds delete
 * requests. Each decoded record sets NextData to the following SpecialNo with Finished false, so
 * the transfer can move on number by number until VerifyData reports Finished. Dates take one byte
 * each for years after 2000, month, day, hour and minute.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A009
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A009_RL00 : AbstractConvertScaleData<MT_CMD_A009>
    {
        private string strEnter = Encoding.Default.GetString(new byte[] { 0x0A });
        private string strBr = Encoding.Default.GetString(new byte[] { 0x3C, 0x62, 0x72, 0x3E });
        public MT_CMD_A009_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {

        }

        #region 重载父类

        /// <summary>
        /// 下发的数据是：
        /// 特价序号2bytes、特价类型能码 40bytes、特价开始日期、特价结束日期、特价状态 1byte
        /// 共54bytes
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="transferParam"></param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A009 scaledata, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            byte[] command = new byte[54];

            // Null data yields 54 zero bytes.
            if (scaledata == null)
                return command;

            //特价编码 2bytes
            BitConverter.GetBytes((Int16)scaledata.SpecialNo).CopyTo(command, 0);

            //特价类型能码 
            int count = scaledata.SpecialText.Length < 20 ? scaledata.SpecialText.Length : 20;
            Encoding.Default.GetBytes(scaledata.SpecialText.Substring(0, count)).CopyTo(command, 2);

            //特价开始日期
            DateTime start = scaledata.StartDateTime;
            //year
            if (start.Year > 2000)
                command[42] = BitConverter.GetBytes(((Int16)start.Year) - 2000)[0];
            else
                command[42] = 0;
            command[43] = BitConverter.GetBytes((Int16)start.Month)[0];
            command[44] = BitConverter.GetBytes((Int16)start.Day)[0];
            command[45] = BitConverter.GetBytes((Int16)start.Hour)[0];
            command[46] = BitConverter.GetBytes((Int16)start.Minute)[0];

            //特价结束日期
            DateTime end = scaledata.EndDateTime;
            // The end time uses the same five-byte form at offsets 47 to 51.
            if (end.Year > 2000)
                command[47] = BitConverter.GetBytes(((Int16)end.Year) - 2000)[0];
            else
                command[47] = 0;
            command[48] = BitConverter.GetBytes((Int16)end.Month)[0];
            command[49] = BitConverter.GetBytes((Int16)end.Day)[0];
            command[50] = BitConverter.GetBytes((Int16)end.Hour)[0];
            command[51] = BitConverter.GetBytes((Int16)end.Minute)[0];
            //特价状态            
            command[52] = Encoding.Default.GetBytes(scaledata.Status + "\0")[0];

            return command;
        }

        /// <summary>
        /// 转换秤返回的特价数据，每个报文54bytes
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="size"></param>
        /// <param name="transferParam"></param> 
        /// <returns></returns>
        public override MT_CMD_A009 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            // DataLength tells VerifyData how many payload bytes one scale reply holds: the
            // 54-byte record as it was written.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 54;

            byte[] db;
            VerifyResult result = this.VerifyData(scaledata, size, out db, ref transferParam);
            //刷数据完成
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

            MT_CMD_A009 ret = new MT_CMD_A009();

            //特价类别
            ret.SpecialNo = BitConverter.ToInt16(db, 0);
            //特价类型                  
            ret.SpecialText = Encoding.Default.GetString(db, 2, 40).Trim('\0');
            //开始时间
            IFormatProvider ifp = new System.Globalization.CultureInfo("zh-CN", false);
            DateTime start = DateTime.MinValue;

            // The bytes are joined as text, so 24, 3, 15, 8, 30 become "24-3-15 8:30:00", which is
            // parsed with zh-CN rules. Text that does not parse gives DateTime.MinValue.
            string strStart = db[42] + "-" + db[43] + "-" + db[44];
            string temp = strStart + " " + db[45] + ":" + db[46] + ":00";
            if (!DateTime.TryParse(temp, ifp, System.Globalization.DateTimeStyles.None, out start))
            {
                start = DateTime.MinValue;
            }
            ret.StartDateTime = start;

            //结束时间
            string strEnd = db[47] + "-" + db[48] + "-" + db[49];
            // The variable start is reused to hold the end time.
            temp = strEnd + " " + db[50] + ":" + db[51] + ":00";
            if (!DateTime.TryParse(temp, ifp, System.Globalization.DateTimeStyles.None, out start))
            {
                start = DateTime.MinValue;
            }
            ret.EndDateTime = start;

            //特价状态
            ret.Status = Encoding.Default.GetString(db, 52, 1);

            transferParam.NextData = new MT_CMD_A009();
            // The cast wraps, so after SpecialNo 32767 the next request is -32768.
            transferParam.NextData.SpecialNo = (short)(ret.SpecialNo + 1);
            transferParam.Finished = false;
            return ret;
        }

        /// <summary>
        /// 删除特价数据
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A009 scaledata, int from, int to)
        {
            // The delete layout is SpecialNo's bytes at 0, from at 4 and to at 8, each in the
            // machine's byte order; the bytes in between stay zero.
            byte[] command = new byte[12];
            BitConverter.GetBytes(scaledata.SpecialNo).CopyTo(command, 0);
            BitConverter.GetBytes(from).CopyTo(command, 4);
            BitConverter.GetBytes(to).CopyTo(command, 8);
            return command;
        }
        #endregion
    }
}
