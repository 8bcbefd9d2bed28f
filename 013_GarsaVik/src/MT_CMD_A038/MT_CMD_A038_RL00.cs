/*
 * Builds the write and delete blocks for MT_CMD_A038 passwords. Each is 22 bytes: password type,
 * sub-code and up to 20 characters of password text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A038
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A038_RL00 : AbstractConvertScaleData<MT_CMD_A038>
    {
        public MT_CMD_A038_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        { }

        public override byte[] ConvertData(MT_CMD_A038 scaledata, ref TransferDataParams<MT_CMD_A038> transferParam)
        {
            byte[] sSendBuf = new byte[22];
            // single transfer here
            transferParam.MaxDataCount = 1;
                          
            if (scaledata == null)
            {
                // clear out the data
                return sSendBuf;
            }

            // Only the low bytes of PasswordType and SubCode are sent, at offsets 0 and 1.
            sSendBuf[0] = (BitConverter.GetBytes(scaledata.PasswordType))[0];
            sSendBuf[1] = (BitConverter.GetBytes(scaledata.SubCode))[0];
            // The password is cut to 20 characters and placed from byte 2 on.
            int maxCopy = (scaledata.Password.Length < 20 ? scaledata.Password.Length : 20);
            Encoding.Default.GetBytes(scaledata.Password.Substring(0, maxCopy)).CopyTo(sSendBuf, 2);

            return sSendBuf;
        }

        public override byte[] Delete(MT_CMD_A038 scaledata, int from, int to)
        {
            byte[] sSendBuf = new byte[22];
            if (scaledata == null)
            {
                // clear out the data
                return sSendBuf;
            }

            // Deletion sends the same layout with the password bytes left zero; from and to are
            // not written.
            sSendBuf[0] = (BitConverter.GetBytes(scaledata.PasswordType))[0];
            sSendBuf[1] = (BitConverter.GetBytes(scaledata.SubCode))[0];
            
            return sSendBuf;
        }
        public override byte[] DeleteAll()
        {
            // A block of the record size with every byte zero.
            byte[] sSendBuf = new byte[22];
            //set all bytes in the array to 0
            sSendBuf.Initialize();
            return sSendBuf;
        }
    }
}
