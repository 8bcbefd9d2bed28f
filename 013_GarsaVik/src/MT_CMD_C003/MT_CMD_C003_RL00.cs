/*
 * Converts the MT_CMD_C003 shop record (shop number, IC card number and shop name) to and from a
 * 62-byte buffer. The other readers here fetch a list, but this one expects a single record. After
 * VerifyData accepts the reply, it decodes the fields and marks the transfer Finished with no
 * NextData, so no follow-up request is made.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_C003
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// 日印3000
    /// </summary>
    internal class MT_CMD_C003_RL00 : AbstractConvertScaleData<MT_CMD_C003>
    {
        public MT_CMD_C003_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        /// <summary>
        /// Layout of the 62 bytes: shop number as a 4-byte int at offset 0, IC card number of up to
        /// 18 characters at 4, and shop name of up to 40 bytes at 22. Null data gives 62 zero
        /// bytes.
        /// </summary>
        public override byte[] ConvertData(MT_CMD_C003 scaledata, ref TransferDataParams<MT_CMD_C003> transferParam)
        {
            byte[] sendbuf = new byte[62];

            if (scaledata == null)
                return sendbuf;

            //店号
            BitConverter.GetBytes(scaledata.ShopNo).CopyTo(sendbuf, 0);
            
            //IC卡号
            int len = scaledata.ICCardNo.Length < 18 ? scaledata.ICCardNo.Length : 18;
            // The IC card number is limited to 18 characters, the space between offsets 4 and 22.
            Encoding.Default.GetBytes(scaledata.ICCardNo.Substring(0, len)).CopyTo(sendbuf, 4);
            
            //店名
            len = scaledata.ShopName.Length < 40 ? scaledata.ShopName.Length : 40;
            while (Encoding.Default.GetByteCount(scaledata.ShopName.Substring(0, len)) > 40) len--;
            // The name is first cut to 40 characters, then shortened one character at a time until
            // its encoded form fits in 40 bytes. In a code page with two bytes per character, a
            // long name would keep 20 characters and still end by byte 61.
            Encoding.Default.GetBytes(scaledata.ShopName.Substring(0, len)).CopyTo(sendbuf, 22);

            return sendbuf;
        }

        public override MT_CMD_C003 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_C003> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 62;
            byte[] trimdata;
            VerifyResult result = VerifyData(scaledata, size, out trimdata, ref transferParam);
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

            MT_CMD_C003 value = new MT_CMD_C003();
            value.ShopNo = BitConverter.ToInt32(trimdata, 0);
            value.ICCardNo = Encoding.Default.GetString(trimdata, 4, 18).Trim('\0');
            value.ShopName = Encoding.Default.GetString(trimdata, 22, 40).Trim('\0');

            // One reply holds the whole record, so reading ends here.
            transferParam.NextData = null;
            transferParam.Finished = true;
            return value;
        }
    }
}
