/*
 * Converts MT_CMD_A014 barcode format records to and from a 20-byte layout: barcode number in byte
 * 0, barcode type in byte 1, and up to 18 characters of format text from byte 2. Reading goes
 * through VerifyData. On success it fills NextData with the next barcode number, so records are
 * fetched one after another until the scale reports Finished. Delete builds a 12-byte range
 * request, and DeleteAll an all-zero one.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace GarsaVik.MT_CMD_A014
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// 日印3000
    /// </summary>
    internal class MT_CMD_A014_RL00 : AbstractConvertScaleData<MT_CMD_A014>
    {
        public MT_CMD_A014_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A014 scaledata, ref TransferDataParams<MT_CMD_A014> transferParam)
        {
            byte[] sendbuf = new byte[20];

            if (scaledata == null)
                return sendbuf;

            // Only the first byte from BitConverter is kept, which is the low byte on
            // little-endian machines, so a number of 300 is sent as 44.
            sendbuf[0] = BitConverter.GetBytes(scaledata.Barcodeno)[0];
            sendbuf[1] = BitConverter.GetBytes(scaledata.Barcodetype)[0];
            int len = scaledata.Barcodeformat.Length < 18 ? scaledata.Barcodeformat.Length : 18;
            Encoding.Default.GetBytes(scaledata.Barcodeformat.Substring(0, len)).CopyTo(sendbuf, 2);

            return sendbuf;
        }

        public override MT_CMD_A014 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A014> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 20;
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

            MT_CMD_A014 value = new MT_CMD_A014();

            value.Barcodeno = trimdata[0];
            value.Barcodetype = trimdata[1];
            // Trailing zero bytes left by a shorter format text are trimmed off.
            value.Barcodeformat = Encoding.Default.GetString(trimdata, 2, 18).Trim('\0');

            transferParam.NextData = new MT_CMD_A014();
            transferParam.NextData.Barcodeno = value.Barcodeno + 1;
            transferParam.Finished = false;
            return value;
        }

        /// <summary>
        /// Puts the barcode number at offset 0, then from and to as 4-byte ints at offsets 4 and 8.
        /// </summary>
        public override byte[] Delete(MT_CMD_A014 scaledata, int from, int to)
        {
            byte[] senddata = new byte[12];
            BitConverter.GetBytes(scaledata.Barcodeno).CopyTo(senddata, 0);
            BitConverter.GetBytes(from).CopyTo(senddata, 4);
            BitConverter.GetBytes(to).CopyTo(senddata, 8);
            
            return senddata;
        }

        /// <summary>
        /// A new byte array is already all zeros, and these 12 zero bytes form the delete-all
        /// request.
        /// </summary>
        public override byte[] DeleteAll()
        {
            byte[] value = new byte[12];
            value.Initialize();
            return value;
        }
    }
}
