/*
 * Converts MT_CMD_A002 extra-text records to and from this scale's byte layout: a 4-byte ETNo,
 * then four fields, each made of a 0x1A separator byte, a font byte and the field's text.
 * ConvertData(record) builds a 204-byte buffer. ConvertData(bytes) parses a verified buffer back
 * into four ExtraText entries and sets transferParam.NextData to the following ETNo, so reading
 * goes record by record until VerifyData reports Finished. Delete and DeleteAll build 12-byte
 * delete requests.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A002
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A002_I15 : AbstractConvertScaleData<MT_CMD_A002>
    {
        // text seperator
        private byte bytETSep = 0x1A;
        private string strETEnter = Encoding.ASCII.GetString(new byte[] { 0x0a });
        /// <summary>
        /// Marker inside ETText that is swapped for strETEnter before sending; the reader does not
        /// swap it back.
        /// </summary>
        private string strETBr = Encoding.ASCII.GetString(new byte[] { 0x3c, 0x62, 0x72, 0x3E });

        public MT_CMD_A002_I15(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A002 scaledata, ref TransferDataParams<MT_CMD_A002> transferParam)
        {
            // 4 bytes of ETNo plus 200 bytes of text; a null record sends this buffer all zero.
            byte[] sSendBuf = new byte[204];

            if (scaledata==null)
            {
                // clear out the data
                return sSendBuf;
            }

            BitConverter.GetBytes(scaledata.ETNo).CopyTo(sSendBuf, 0);

            string tempstr = "";

            // Fields default to empty text and SMALL font, so a record with fewer than four
            // ExtraText entries still writes all four separators.
            string[] strETs = new string[4] {"","","",""};
            ETFontSizeEnum[] intETFonts = new ETFontSizeEnum[4] { ETFontSizeEnum.SMALL, ETFontSizeEnum.SMALL, ETFontSizeEnum.SMALL, ETFontSizeEnum.SMALL };

            foreach (ExtraText et in scaledata.ET)
            {
                // ETFieldID must be 1 to 4 because it picks the slot; a later entry with the same
                // ID overwrites an earlier one.
                strETs[et.ETFieldID - 1] = et.ETText;
                intETFonts[et.ETFieldID - 1] = et.ETFont;
            }

            // build combined data string
            for (int i = 0; i < 4; i++)
            {
                // Each field adds a separator and its font byte, then its text if it has any.
                // Example: field 1 is "AB" and the others are empty, so the text area holds 0x1A,
                // font, 'A', 'B', then 0x1A, font three more times, which is 10 bytes in all.
                byte[] bytEx = new byte[2]{bytETSep,(byte) intETFonts[i]};
                tempstr += Encoding.Default.GetString(bytEx);
                if (!strETs[i].Equals(""))
                {
                    tempstr += strETs[i].Replace(strETBr, strETEnter);
                }
            }
            // convert to byte string
            byte[] bytETs = Encoding.Default.GetBytes(tempstr);
            // Text past 200 bytes is dropped, which may cut a field short or lose later
            // separators; the rest of the buffer stays zero.
            int maxCopy =200;
            if (bytETs.Length<200)
            {
                maxCopy = bytETs.Length;
            }

            for (int i=0;i<maxCopy;i++)
            {
                sSendBuf[4 + i] = bytETs[i];
            }

            return sSendBuf;
        }

        public override MT_CMD_A002 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A002> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 4;

            byte[] buffer;
            switch (VerifyData(scaledata, size ,out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        MT_CMD_A002 dataRet = new MT_CMD_A002();
                        dataRet.ET = new ExtraText[4] { new ExtraText(),new ExtraText(),new ExtraText(),new ExtraText()};
                        // ETNo comes from the first 4 bytes in machine byte order, as BitConverter
                        // wrote it.
                        dataRet.ETNo = BitConverter.ToInt32(buffer, 0);
                        byte[] bytebuffer = (byte[])buffer.Clone();
                        int temppointer = 0;
                        int pointerCount = 0;
                        int[] ETPointer = new int[4] { 0,0,0,0 };
                        // Records the offset of every separator byte after the 4-byte ETNo, whose
                        // bytes may hold 0x1A too (ETNo 26). A fifth 0x1A, one inside text, makes the
                        // pointerCount index throw.
                        foreach (byte ch in bytebuffer)
                        {
                            if (ch == 0x1A && temppointer >= 4)
                            {
                                ETPointer[pointerCount] = temppointer;
                                pointerCount++;
                            }
                            temppointer++;
                        }

                        for (int i = 0; i < 4; i++)
                        {
                            dataRet.ET[i].ETFieldID = i + 1;
                            // An entry of 0 means no separator was found for that field, since
                            // real offsets are at least 4, and its font and text stay unset.
                            if (ETPointer[i] > 0)
                            {
                                dataRet.ET[i].ETFont = (ETFontSizeEnum)buffer[ETPointer[i] + 1];
                                // Text runs from two bytes past the separator up to the next
                                // separator. The fourth field, or the last one found, runs to the
                                // end of the buffer, and NUL padding is trimmed.
                                if (i == 3)
                                {
                                    dataRet.ET[i].ETText = Encoding.Default.GetString(buffer, ETPointer[i] + 2, (buffer.Length - ETPointer[i] - 2)).Trim(new char[] { '\0' });  // Last data
                                }
                                else if (ETPointer[i + 1] == 0)
                                {
                                    dataRet.ET[i].ETText = Encoding.Default.GetString(buffer, ETPointer[i] + 2, (buffer.Length - ETPointer[i] - 2)).Trim(new char[] { '\0' });
                                }
                                else if (ETPointer[i] == ETPointer[i + 1] - 2)  // check for blank line
                                {
                                    dataRet.ET[i].ETText = "";
                                }
                                else
                                {
                                    dataRet.ET[i].ETText = Encoding.Default.GetString(buffer, ETPointer[i] + 2, (ETPointer[i + 1] - ETPointer[i] - 2)).Trim(new char[] { '\0' });
                                }
                            }
                        }
                        // NextData asks for the record with the following ETNo, and Finished stays
                        // false so the caller keeps reading.
                        transferParam.NextData = new MT_CMD_A002();
                        transferParam.NextData.ETNo = dataRet.ETNo + 1;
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

        public override byte[] Delete(MT_CMD_A002 scaledata, int from, int to)
        {
            byte[] sSendBuf = new byte[12];
            // 12-byte request: ETNo at offset 0, then from and to as 4-byte ints at offsets 4 and
            // 8.
            BitConverter.GetBytes(scaledata.ETNo).CopyTo(sSendBuf, 0);
            BitConverter.GetBytes(from).CopyTo(sSendBuf, 4);
            BitConverter.GetBytes(to).CopyTo(sSendBuf, 8);
            return sSendBuf;
        }

        public override byte[] DeleteAll()
        {
            // Same 12-byte size as a Delete request, with every byte zero.
            byte[] sSendBuf = new byte[12];
            //set all bytes in the array to 0
            sSendBuf.Initialize();
            return sSendBuf;
        }
    }
}
