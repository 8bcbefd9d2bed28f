/*
 * Converts MT_CMD_A009 special records to and from the fixed 95-byte layout exchanged with the
 * scale, and builds the request that deletes a range of them. The writer fills a zeroed buffer.
 * The reader first passes the raw reply to VerifyData with the expected length and finish code,
 * then decodes the same offsets. It also fills NextData with the following special number, so the
 * caller can keep reading record by record until VerifyData reports Finished.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A009
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// i15
    /// </summary>
    internal class MT_CMD_A009_I15 : AbstractConvertScaleData<MT_CMD_A009>
    {
        private string strEnter = ASCIIEncoding.ASCII.GetString(new byte[] { 0x0A});
        private string strBr = ASCIIEncoding.ASCII.GetString(new byte[] { 0x3c, 0x62, 0x72, 0x3e });
        public MT_CMD_A009_I15(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        /// <summary>
        /// Layout of the 95 bytes: special number at offset 0, up to 20 text characters at 4, start
        /// day, month, two-digit year, hour and minute at 44 to 48, end at 49 to 53, and the first
        /// byte of Status at 54 (0 when Status is empty).
        /// </summary>
        public override byte[] ConvertData(MT_CMD_A009 scaledata, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            byte[] sendbuf = new byte[95];

            if (scaledata == null)
                return sendbuf;

            BitConverter.GetBytes(scaledata.SpecialNo).CopyTo(sendbuf, 0);
            // The text is cut to 20 characters. The reader decodes 40 bytes from offset 4, the
            // room left before the start date at 44.
            int len = scaledata.SpecialText.Length < 20 ? scaledata.SpecialText.Length : 20;
            Encoding.Default.GetBytes(scaledata.SpecialText.Substring(0, len)).CopyTo(sendbuf, 4);
            
            sendbuf[44] = Convert.ToByte(scaledata.StartDateTime.Day);
            sendbuf[45] = Convert.ToByte(scaledata.StartDateTime.Month);
            // The year is sent as its two-digit value: 2024 formats to "24" and becomes the byte
            // 24.
            sendbuf[46] = Convert.ToByte(scaledata.StartDateTime.ToString("yy"));
            sendbuf[47] = Convert.ToByte(scaledata.StartDateTime.Hour);
            sendbuf[48] = Convert.ToByte(scaledata.StartDateTime.Minute);

            sendbuf[49] = Convert.ToByte(scaledata.EndDateTime.Day);
            sendbuf[50] = Convert.ToByte(scaledata.EndDateTime.Month);
            sendbuf[51] = Convert.ToByte(scaledata.EndDateTime.ToString("yy"));
            sendbuf[52] = Convert.ToByte(scaledata.EndDateTime.Hour);
            sendbuf[53] = Convert.ToByte(scaledata.EndDateTime.Minute);

            // Appending a null character keeps an empty or null Status from giving an empty byte
            // array, so byte 54 is then 0.
            sendbuf[54] = Encoding.Default.GetBytes(scaledata.Status + "\0")[0];

            return sendbuf;
        }

        public override MT_CMD_A009 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A009> transferParam)
        {
            // VerifyData reads these through the by-ref parameter, so they must be set before it
            // is called.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 95;
            byte[] trimdata;
            VerifyResult result = VerifyData(scaledata, size, out trimdata, ref transferParam);
            // Finished means the scale has no more records, and NextData is cleared so reading
            // stops. Any other non-OK result returns null with Finished false.
            if (result == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }
            else if (result != VerifyResult.OK)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A009 value = new MT_CMD_A009();

            value.SpecialNo = BitConverter.ToInt32(trimdata, 0);
            value.SpecialText = Encoding.Default.GetString(trimdata, 4, 40).Trim('\0');

            IFormatProvider format = new CultureInfo("zh-CN", false);
            // The bytes are rebuilt as year-month-day hour:minute text, so 15, 3, 24, 9, 5 at
            // offsets 44 to 48 give "24-3-15 9:5:00", parsed with the zh-CN culture. Text that
            // does not parse, such as all-zero bytes giving month 0, yields DateTime.MinValue.
            string strDateTime = trimdata[46].ToString() + "-" + trimdata[45].ToString() + "-" + trimdata[44].ToString() + " " + trimdata[47].ToString() + ":" + trimdata[48].ToString() + ":00";
            DateTime dDateTime;
            if( DateTime.TryParse(strDateTime,format, System.Globalization.DateTimeStyles.None, out dDateTime ))
            {
                value.StartDateTime = dDateTime;
            }
            else
            {
                value.StartDateTime = DateTime.MinValue;
            }
            strDateTime = trimdata[51].ToString() + "-" + trimdata[50].ToString()  + "-" + trimdata[49].ToString()  + " " + trimdata[52].ToString() + ":" + trimdata[53].ToString() + ":00";
            if (DateTime.TryParse(strDateTime, format, System.Globalization.DateTimeStyles.None, out dDateTime))
            {
                value.EndDateTime = dDateTime;
            }
            else
            {
                value.EndDateTime = DateTime.MinValue;
            }

            // Status is the single byte at offset 54, decoded as one character.
            value.Status = Encoding.Default.GetString(trimdata, 54, 1);

            transferParam.NextData = new MT_CMD_A009();
            // The next read asks for the special number after this one.
            transferParam.NextData.SpecialNo = (short)(value.SpecialNo + 1);
            transferParam.Finished = false;
            return value;
        }

        /// <summary>
        /// Builds a 12-byte delete request: the special number at offset 0, then from and to as
        /// 4-byte ints at offsets 4 and 8.
        /// </summary>
        public override byte[] Delete(MT_CMD_A009 scaledata, int from, int to)
        {
            byte[] senddata = new byte[12];
            BitConverter.GetBytes(scaledata.SpecialNo).CopyTo(senddata, 0);
            BitConverter.GetBytes(from).CopyTo(senddata, 4);
            BitConverter.GetBytes(to).CopyTo(senddata, 8);

            return senddata;
        }
    }
}
