/*
 * Converts MT_CMD_A003 receipt text for two scale types. MT_CMD_A003_bTwin uses a 564-byte UTF-16
 * block: a 4-byte ID of 1, then the description text and the data text in 280 bytes each.
 * MT_CMD_A003_I15 writes two 142-byte records in the default code page, each with a type byte, a
 * font byte and 138 text bytes, but it reads back a single 142-byte record. Both encoders take the
 * ReceiptType entries with TypeID 0 and 1 from ReceiptContent, and both decoders end the transfer
 * after one block.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A003
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A003_bTwin:AbstractConvertScaleData<MT_CMD_A003>
    {
        public MT_CMD_A003_bTwin(MTStdScaleInfo scaleInfo, MTStdCommand command) : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A003 scaledata, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            if (scaledata == null)
            {
                // A null record sends a zeroed block of the full size.
                return new byte[564];
            }
            // If several entries share a TypeID the last one wins; an ID with no entry keeps a
            // fresh ReceiptType.
            ReceiptType typeDesc = new ReceiptType();
            ReceiptType typeData = new ReceiptType();
            foreach (ReceiptType rt in scaledata.ReceiptContent)
            {
                if (rt.TypeID == 0)
                {
                    typeDesc = rt;
                }
                if (rt.TypeID == 1)
                {
                    typeData = rt;
                }
            }
            byte[] sSendBuf = new byte[564];

            // Value 1 goes at offset 0 in machine byte order; the reader skips these 4 bytes and
            // sets ReceiptID to 1 itself.
            BitConverter.GetBytes((UInt32)1).CopyTo(sSendBuf, 0);   // Copy type ID 
            {
                // Each text is cut to at most 140 characters, or 280 UTF-16 bytes: the description
                // fills bytes 4-283 and the data fills 284-563, and shorter text leaves zero
                // padding.
                int maxCopy = (typeDesc.Text.Length < 140 ? typeDesc.Text.Length : 140);
                Encoding.Unicode.GetBytes(typeDesc.Text.Substring(0, maxCopy)).CopyTo(sSendBuf, 4);
                maxCopy = (typeData.Text.Length < 140 ? typeData.Text.Length : 140);
                Encoding.Unicode.GetBytes(typeData.Text.Substring(0, maxCopy)).CopyTo(sSendBuf, 284);
            }

            return sSendBuf;
        }

        public override MT_CMD_A003 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // The whole 564-byte block is expected in one response.
            transferParam.DataLength = 564;

            byte[] buffer;
            switch (VerifyData(scaledata, size, out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        MT_CMD_A003 dataRet = new MT_CMD_A003();
                        // Only the two texts come from the bytes; ReceiptID, FontSize and Layout
                        // are fixed values, and the leading 4 bytes are not read.
                        dataRet.ReceiptID = 1;
                        dataRet.ReceiptContent = new ReceiptType[2]{new ReceiptType(),new ReceiptType()};
                        dataRet.ReceiptContent[0].TypeID = 0;
                        dataRet.ReceiptContent[0].Text = Encoding.Unicode.GetString(buffer, 4, 280).Trim(new char[] { '\0' });
                        dataRet.ReceiptContent[0].FontSize = FontSizeEnum.LARGE;
                        dataRet.ReceiptContent[0].Layout = LayoutEnum.JAPANESE;
                        dataRet.ReceiptContent[1].TypeID = 1;
                        dataRet.ReceiptContent[1].Text = Encoding.Unicode.GetString(buffer, 284, 280).Trim(new char[] { '\0' });
                        dataRet.ReceiptContent[1].FontSize = FontSizeEnum.LARGE;
                        dataRet.ReceiptContent[1].Layout = LayoutEnum.JAPANESE;
                        // One block holds the whole receipt, so the transfer ends here.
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
    }

    class MT_CMD_A003_I15:AbstractConvertScaleData<MT_CMD_A003>
    {
        public MT_CMD_A003_I15(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        { }

        public override byte[] ConvertData(MT_CMD_A003 scaledata, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            if (scaledata == null)
            {
                // A null record sends one zeroed 142-byte record, half the size of a full write.
                return new byte[142];
            }
            ReceiptType typeDesc = new ReceiptType();
            ReceiptType typeData = new ReceiptType();
            foreach (ReceiptType rt in scaledata.ReceiptContent)
            {
                if (rt.TypeID == 0)
                {
                    typeDesc = rt;
                }
                if (rt.TypeID == 1)
                {
                    typeData = rt;
                }
            }
            // Two 142-byte records: bytes 0-141 hold the TypeID 0 entry and bytes 142-283 the
            // TypeID 1 entry; bytes 1-2 and 143-144 stay zero.
            byte[] sSendBuf = new byte[284];

            // Only the low bytes of TypeID and FontSize are sent, at offsets 0 and 3 of each
            // record.
            sSendBuf[0] = (BitConverter.GetBytes(typeDesc.TypeID))[0];   // Copy type ID Queue data
            {
                // Each text is cut to the 138 bytes of its record (bytes 4-141 and 146-283), which
                // hold fewer characters in a multi-byte code page.
                int maxCopy = (typeDesc.Text.Length < 138 ? typeDesc.Text.Length : 138);
                while (Encoding.Default.GetByteCount(typeDesc.Text.Substring(0, maxCopy)) > 138) maxCopy--;
                Encoding.Default.GetBytes(typeDesc.Text.Substring(0, maxCopy)).CopyTo(sSendBuf, 4);
                sSendBuf[3] = (BitConverter.GetBytes((int)typeDesc.FontSize))[0];
                sSendBuf[142] = (BitConverter.GetBytes(typeData.TypeID))[0];   // Copy type ID Queue data
                maxCopy = (typeData.Text.Length < 138 ? typeData.Text.Length : 138);
                while (Encoding.Default.GetByteCount(typeData.Text.Substring(0, maxCopy)) > 138) maxCopy--;
                Encoding.Default.GetBytes(typeData.Text.Substring(0, maxCopy)).CopyTo(sSendBuf, 146);
                sSendBuf[145] = (BitConverter.GetBytes((int)typeData.FontSize))[0];
            }

            return sSendBuf;
        }

        public override MT_CMD_A003 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // Each response is read as one 142-byte record with the same layout as the first
            // record written above.
            transferParam.DataLength = 142;

            byte[] buffer;
            switch (VerifyData(scaledata, size, out buffer, ref transferParam))
            {
                case VerifyResult.Normal:
                    {
                        MT_CMD_A003 dataRet = new MT_CMD_A003();
                        dataRet.ReceiptID = 1;
                        dataRet.ReceiptContent = new ReceiptType[1] { new ReceiptType() };
                        // TypeID is taken from byte 0, so a record of either type can be read.
                        dataRet.ReceiptContent[0].TypeID = buffer[0];
                        dataRet.ReceiptContent[0].Text = Encoding.Default.GetString(buffer, 4, 138).Trim(new char[] { '\0' });
                        dataRet.ReceiptContent[0].FontSize = FontSizeEnum.LARGE;    // default font : Large 48
                        // A font byte that is not a FontSizeEnum value keeps the LARGE default.
                        if (Enum.IsDefined(typeof(FontSizeEnum), (int)buffer[3]))
                        {
                            dataRet.ReceiptContent[0].FontSize = (FontSizeEnum)buffer[3];
                        }
                        dataRet.ReceiptContent[0].Layout = LayoutEnum.JAPANESE;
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
    }
}
