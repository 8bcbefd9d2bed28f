/*
 * Converts MT_CMD_A012 vendor records to and from 22-byte blocks holding a 16-bit vendor number
 * and then 20 bytes of name in the default code page. Reading goes record by record, and each
 * result sets NextData to the next vendor number until VerifyData reports Finished. Delete builds
 * a 12-byte request and DeleteAll a 22-byte one.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A012
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A012_RL00 : AbstractConvertScaleData<MT_CMD_A012>
    {
        public MT_CMD_A012_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        { }

        public override byte[] ConvertData(MT_CMD_A012 scaledata, ref TransferDataParams< MT_CMD_A012> transferParam)
        {
            byte[] sSendBuf = new byte[22];
            if (scaledata == null)
            {
                // clear out the data
                return sSendBuf;
            }

            // The cast keeps only the low 16 bits, so 70000 is sent as 4464.
            BitConverter.GetBytes((short)scaledata.VendorNo).CopyTo(sSendBuf, 0);

            // The name is cut to the 20 bytes left, which hold fewer characters in a multi-byte
            // code page.
            int maxCopy = (scaledata.VendorName.Length < 20 ? scaledata.VendorName.Length : 20);
            while (Encoding.Default.GetByteCount(scaledata.VendorName.Substring(0, maxCopy)) > 20) maxCopy--;
            Encoding.Default.GetBytes(scaledata.VendorName.Substring(0, maxCopy)).CopyTo(sSendBuf, 2);

            return sSendBuf;
        }

        public override MT_CMD_A012 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A012> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 22;

            byte[] buffer;
            switch (VerifyData(scaledata, size, out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        MT_CMD_A012 dataRet = new MT_CMD_A012();
                        dataRet.VendorNo = BitConverter.ToInt16(buffer, 0);
                        // NUL padding is trimmed; a name that fills all 20 bytes has none.
                        dataRet.VendorName = Encoding.Default.GetString(buffer, 2, 20).Trim(new char[] { '\0' });
                        // Asks for VendorNo + 1 next and keeps the transfer open.
                        transferParam.NextData = new MT_CMD_A012();
                        transferParam.NextData.VendorNo = dataRet.VendorNo + 1;
                        transferParam.Finished = false;

                        return dataRet;
                    }
                case VerifyResult.Finished:
                    transferParam.NextData = null;
                    transferParam.Finished = true;
                    return null;
                default:
                    transferParam.Finished = false;

                    return null;
            }
        }

        public override byte[] Delete(MT_CMD_A012 scaledata, int from, int to)
        {
            byte[] sSendBuf = new byte[12];
            // VendorNo goes at offset 0 in the width of its own type, then from and to as 4-byte
            // ints at offsets 4 and 8.
            BitConverter.GetBytes(scaledata.VendorNo).CopyTo(sSendBuf, 0);
            BitConverter.GetBytes(from).CopyTo(sSendBuf, 4);
            BitConverter.GetBytes(to).CopyTo(sSendBuf, 8);
            return sSendBuf;
        }

        public override byte[] DeleteAll()
        {
            // A zero block the size of one record.
            byte[] sSendBuf = new byte[22];
            //set all bytes in the array to 0
            sSendBuf.Initialize();
            return sSendBuf;
        }
    }
}
