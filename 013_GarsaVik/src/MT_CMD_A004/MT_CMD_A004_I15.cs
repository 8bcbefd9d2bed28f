/*
 * Converts the MT_CMD_A004 scale password to and from an 8-byte block made of six digit bytes, a
 * display-size byte and a flag byte. Only ScalePassword records are encoded. Reading returns the
 * six digits as a string, and DeleteAll sends a 4-byte zero block.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace GarsaVik.MT_CMD_A004
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A004_I15 : AbstractConvertScaleData<MT_CMD_A004>
    {
        public MT_CMD_A004_I15(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        { }

        public override byte[] ConvertData(MT_CMD_A004 scaledata, ref TransferDataParams<MT_CMD_A004> transferParam)
        {
            byte[] sSendBuf = new byte[8];

            if (scaledata == null)
            {
                // clear out the data
                return sSendBuf;
            }

            if (scaledata.TypeID == PasswordTypeEnum.ScalePassword)
            {
                sSendBuf = new byte[8]{0,0,0,0,0,0,0,0};

                int pass;
                // If TypeValue is not a whole number, TryParse leaves pass at 0 and the password
                // becomes 000000.
                int.TryParse(scaledata.TypeValue, out pass);
                // Digits are padded on the right with zeros, and each is sent as its value 0-9,
                // not as a character. Example: "123" becomes bytes 1,2,3,0,0,0; with more than six
                // digits only the first six are sent.
                string tmp = pass.ToString().PadRight(6, '0');
                for (int i = 0; i < 6; i++)
                {
                    sSendBuf[i] = Convert.ToByte(tmp.Substring(i, 1));
                }
                sSendBuf[6] = 0x84;     // Display size 6 digit password.
                sSendBuf[7] = 0xFC;     // Bit0:Password Set Bit2:Password is Num(6Digit) Bit5:Password Lock  Bit6:Password Lock

            }
            else
            {
                // Any other password type sends an empty block.
                sSendBuf = new byte[0];
            }

            return sSendBuf;
        }

        public override MT_CMD_A004 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A004> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 8;

            byte[] buffer;
            switch (VerifyData(scaledata, size, out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        // Example: bytes 1,2,3,0,0,0 read back as "123000". Each byte is written
                        // in decimal, so a byte above 9 adds more than one character.
                        MT_CMD_A004 dataRet = new MT_CMD_A004();
                        dataRet.TypeID = PasswordTypeEnum.PasswordSeted;
                        // The six digit bytes, as written. The result is tagged PasswordSeted
                        // whatever the bytes contain.
                        dataRet.TypeValue = string.Join("", Array.ConvertAll(buffer, b => b.ToString()), 0, 6);
                        transferParam.NextData = null;
                        transferParam.Finished = true;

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


        public override byte[] DeleteAll()
        {
            byte[] sSendBuf = new byte[4];
            //set all bytes in the array to 0
            sSendBuf.Initialize();
            return sSendBuf;
        }
    }
}
