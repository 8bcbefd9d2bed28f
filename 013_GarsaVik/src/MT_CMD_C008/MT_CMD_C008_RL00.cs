/*
 * Builds the 8-byte MT_CMD_C008 buffer sent to the scale: a 2-byte menu code fixed at 1, then up
 * to six characters of shop number from offset 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace GarsaVik.MT_CMD_C008
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// 日印3000
    /// </summary>
    internal class MT_CMD_C008_RL00 : AbstractConvertScaleData<MT_CMD_C008>
    {
        public MT_CMD_C008_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_C008 scaledata, ref TransferDataParams<MT_CMD_C008> transferParam)
        {
            byte[] sendbuf = new byte[8];

            // This is set before the null check, so the caller sees a limit of 8 even when no
            // record is given; the buffer then stays all zeros.
            transferParam.MaxDataCount = 8;

            if (scaledata == null)
                return sendbuf;

            //菜单代码 默认为1
            BitConverter.GetBytes((short)1).CopyTo(sendbuf, 0);
            
            //店号
            int len = scaledata.ShopNo.Length < 6 ? scaledata.ShopNo.Length : 6;
            Encoding.Default.GetBytes(scaledata.ShopNo.Substring(0, len)).CopyTo(sendbuf, 2);

            return sendbuf;
        }
    }

}
