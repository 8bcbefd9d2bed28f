/*
 * Builds the 50-byte store frame for this scale type: a record count of 1, the store number and
 * the store name at fixed offsets, with unused bytes left zero.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace GarsaVik.MT_CMD_C008
{
    using MTStdDataExchange.Entity;

    class MT_CMD_C008_bTwin : AbstractConvertScaleData<MT_CMD_C008>
    {
        public MT_CMD_C008_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        #region MT_CMD_C008_bTwin
        /// <summary>
        /// 轉換店家資料
        /// </summary>
        public override byte[] ConvertData(
            MT_CMD_C008 scaledata,
            ref TransferDataParams<MT_CMD_C008> transferParam)
        {
            #region 固定格式
            //[資料格式] 
            //Offset      | bTwin (bytes) 
            //            |  50
            
            //Offset|   Data
            //   00 - 01    筆數
            //   02 - 03    保留
            //   04 - 09    店號
            //   0A - 31    店名 (Unicode)
            #endregion

            byte[] buff = new byte[50];

            // Set before the null check, so UpdateData sees this cap even for a null record; it
            // sends a batch once eight frames are pending.
            transferParam.MaxDataCount = 8;     // 每8筆轉成一個command (不然可能會超過GPRS傳輸最大量)

            //00 --> 固定1筆
            if (scaledata == null) return buff;

            // The count 1 is written as a 16-bit value in the platform's byte order; bytes 2-3
            // stay zero.
            BitConverter.GetBytes((short)1).CopyTo(buff, 0);       //固定傳輸為1筆，單獨判斷     

            //ShopNo
            int count = 0;
            if (scaledata.ShopNo.Length < 6)
            {
                count = scaledata.ShopNo.Length;
            }
            else
            {
                count = 6;
            }
            // Up to six characters of the store number go to offset 4 in the system default
            // encoding.
            Encoding.Default.GetBytes(scaledata.ShopNo.Substring(0, count)).CopyTo(buff, 4); 

            //ShopName
            if (scaledata.ShopName.Length < 20)
            {
                count = scaledata.ShopName.Length;
            }
            else
            {
                count = 20;
            }
            // At most 20 characters in UTF-16 fill at most 40 bytes, offsets 10 to 49, which is
            // the end of the buffer.
            Encoding.Unicode.GetBytes(scaledata.ShopName.Substring(0, count)).CopyTo(buff, 10);

            return buff;

        }
        #endregion
    }
}
