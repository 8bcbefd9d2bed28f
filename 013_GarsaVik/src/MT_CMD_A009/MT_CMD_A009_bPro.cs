/*
 * Converts a special-message record to and from a 95-byte frame holding a number, up to 20 UTF-16
 * characters of text, start and end times of five bytes each, and one status byte. The reply
 * overload decodes one verified frame. It then puts the following number in transferParam.NextData
 * and leaves Finished false, so records are read one after another until VerifyData reports
 * Finished. Delete packs the number with a from/to range into 12 bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A009
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A009_bPro : AbstractConvertScaleData<MT_CMD_A009>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A009_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        String strEnter = Encoding.Default.GetString(new byte[] { 10 });
        String strBr = Encoding.Default.GetString(new byte[] { 60, 98, 114, 62 });
        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A009 scaledata, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            // Layout: SpecialNo at 0, text at 4 to 43, start time at 84 to 88, end time at 89 to
            // 93 and status at 94. Bytes 44 to 83 are left zero when sending.
            byte[] bytes = new byte[95];

            // A null record gives 95 zero bytes.
            if (scaledata == null)
            {
                return bytes;
            }

            BitConverter.GetBytes(scaledata.SpecialNo).CopyTo(bytes, 0);
            // Text is cut to 20 characters; in UTF-16 that is at most 40 bytes, which fits the
            // field at 4 to 43.
            int length = (scaledata.SpecialText.Length < 20) ? scaledata.SpecialText.Length : 20;
            Encoding.Unicode.GetBytes(scaledata.SpecialText.Substring(0, length)).CopyTo(bytes, 4);

            DateTime tempdt = scaledata.StartDateTime;
            // The year is stored as its offset from 2000 in one byte, so year 2000+n gives n, and
            // years up to 2000 give 0. Month, day, hour and minute each keep only the first byte
            // of their value.
            bytes[84] = (tempdt.Year > 2000) ? BitConverter.GetBytes(tempdt.Year - 2000)[0] : (byte)0;
            bytes[85] = BitConverter.GetBytes(tempdt.Month)[0];
            bytes[86] = BitConverter.GetBytes(tempdt.Day)[0];
            bytes[87] = BitConverter.GetBytes(tempdt.Hour)[0];
            bytes[88] = BitConverter.GetBytes(tempdt.Minute)[0];
            tempdt = scaledata.EndDateTime;
            bytes[89] = (tempdt.Year > 2000) ? BitConverter.GetBytes(tempdt.Year - 2000)[0] : (byte)0;
            bytes[90] = BitConverter.GetBytes(tempdt.Month)[0];
            bytes[91] = BitConverter.GetBytes(tempdt.Day)[0];
            bytes[92] = BitConverter.GetBytes(tempdt.Hour)[0];
            bytes[93] = BitConverter.GetBytes(tempdt.Minute)[0];
            // Appending "\0" guarantees at least one byte, so an empty or null Status sends 0.
            // Otherwise only the first byte of Status in the default encoding is kept.
            bytes[94] = Encoding.Default.GetBytes(scaledata.Status + "\0")[0];

            return bytes;
        }

        /// <summary>
        /// 将报文中返回的返回包转换为服务器使用的返回包
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="size"></param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override MT_CMD_A009 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // These are set before VerifyData, so the 95-byte record size and the terminator are
            // in place when the reply is checked.
            transferParam.DataLength = 95;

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

            MT_CMD_A009 entity = new MT_CMD_A009();

            entity.SpecialNo = BitConverter.ToInt32(temp, 0);
            // The 40 text bytes are decoded as UTF-16, and NUL padding at either end is trimmed.
            entity.SpecialText = Encoding.Unicode.GetString(temp, 4, 40).Trim(new char[] { '\0' });

            System.IFormatProvider provid = new System.Globalization.CultureInfo("zh-CN", false);
            string strTemp;
            System.DateTime dt;
            // The five bytes are rebuilt as year-month-day hour:minute text with seconds fixed at
            // 00, then parsed with the zh-CN culture.
            strTemp = temp[84].ToString() + "-" + temp[85].ToString() + "-" + temp[86].ToString();
            strTemp = strTemp + " " + temp[87].ToString() + ":" + temp[88].ToString() + ":00";
            // Any text the parse rejects, such as a zero month or day from a blank record, becomes
            // DateTime.MinValue instead of failing.
            if (System.DateTime.TryParse(strTemp, provid, System.Globalization.DateTimeStyles.None, out dt) == false)
            {
                dt = System.DateTime.MinValue;
            }
            entity.StartDateTime = dt;

            strTemp = temp[89].ToString() + "-" + temp[90].ToString() + "-" + temp[91].ToString();
            strTemp = strTemp + " " + temp[92].ToString() + ":" + temp[93].ToString() + ":00";
            if (System.DateTime.TryParse(strTemp, provid, System.Globalization.DateTimeStyles.None, out dt) == false)
            {
                dt = System.DateTime.MinValue;
            }
            entity.EndDateTime = dt;

            // Status is one byte decoded with the default encoding.
            entity.Status = Encoding.Default.GetString(temp, 94, 1);

            //为下批查找做准备
            transferParam.NextData = new MT_CMD_A009();
            // The next request asks for the following number. The sum is cut to 16 bits, so 32767
            // leads to -32768.
            transferParam.NextData.SpecialNo = (Int16)(entity.SpecialNo + 1);
            // Finished stays false so another record is fetched; the run ends when VerifyData
            // returns Finished.
            transferParam.Finished = false;
            return entity;
        }
        /// <summary>
        /// Builds a 12-byte delete command: the record number at 0, then from and to as 32-bit
        /// integers at 4 and 8.
        /// </summary>
        public override byte[] Delete(MT_CMD_A009 scaledata, int from, int to)
        {
            byte[] bytes = new byte[12];

            BitConverter.GetBytes(scaledata.SpecialNo).CopyTo(bytes, 0);
            BitConverter.GetBytes(from).CopyTo(bytes, 4);
            BitConverter.GetBytes(to).CopyTo(bytes, 8);

            return bytes;
        }
    }
}
