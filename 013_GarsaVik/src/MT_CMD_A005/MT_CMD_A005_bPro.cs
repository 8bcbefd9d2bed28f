/*
 * Converts MT_CMD_A005 running text to and from a 200-byte UTF-16 block. Writing zero-pads text of
 * up to 100 characters. Reading trims the NUL padding and ends the transfer after one block.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A005
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A005_bPro:AbstractConvertScaleData<MT_CMD_A005>
    {
        public MT_CMD_A005_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        { }

        public override byte[] ConvertData(MT_CMD_A005 scaledata, ref TransferDataParams<MT_CMD_A005> transferParam)
        {
            // A null record or a null RunningText sends the block all zero.
            byte[] sSendBuf = new byte[200];

            if (scaledata == null || scaledata.RunningText == null)
            {
                // clear out the data
                return sSendBuf;
            }

            // UTF-16 needs two bytes per character, so only 100 characters fit; longer text is cut.
            int maxCopy = (scaledata.RunningText.Length < 100 ? scaledata.RunningText.Length : 100);
            // Characters are written from offset 0, two bytes each, and any bytes after them stay
            // zero as padding.
            Encoding.Unicode.GetBytes(scaledata.RunningText.Substring(0, maxCopy)).CopyTo(sSendBuf, 0);

            return sSendBuf;
        }

        public override MT_CMD_A005 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A005> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 200;

            byte[] buffer;
            switch (VerifyData(scaledata, size, out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        MT_CMD_A005 dataRet = new MT_CMD_A005();
                        // NUL characters are trimmed from both ends, so text shorter than 100
                        // characters reads back unchanged.
                        dataRet.RunningText = Encoding.Unicode.GetString(buffer, 0, 200).Trim(new char[] { '\0' });
                        transferParam.NextData = null;
                        transferParam.Finished = true ;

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

    }
}
