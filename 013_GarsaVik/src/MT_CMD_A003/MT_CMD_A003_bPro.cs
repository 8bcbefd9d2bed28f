/*
 * Converts receipt header and footer text between MT_CMD_A003 objects and the scale's byte layout.
 * Going out, the entries with TypeID 0 and 1 become two 406-byte blocks. Coming in, one 406-byte
 * block becomes a result with a single entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A003
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A003_bPro : AbstractConvertScaleData<MT_CMD_A003>
    {
        public MT_CMD_A003_bPro(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        public override byte[] ConvertData(MT_CMD_A003 scaledata, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            // With no data, one empty 406-byte block is returned instead of the usual pair.
            if (scaledata == null)
            {
                //406长度
                return new byte[406];
            }


            ReceiptType fromType = new ReceiptType();
            ReceiptType toType = new ReceiptType();
            // If several entries share a TypeID, the last one wins; entries with any other TypeID
            // are ignored.
            foreach (ReceiptType type in scaledata.ReceiptContent)
            {
                if (type.TypeID == 0)
                    fromType = type;
                if (type.TypeID == 1)
                    toType = type;
            }

            //812长度
            byte[] command = new byte[812];

            // Each block holds TypeID at +0, text as UTF-16 at +2 (up to 200 characters, 400
            // bytes), font size at +402 and layout at +403; +1, +404 and +405 stay zero. Only the
            // first byte of each int's BitConverter bytes is kept, its lowest byte on a
            // little-endian machine.
            command[0] = BitConverter.GetBytes(fromType.TypeID)[0];
            int count = fromType.Text.Length < 200 ? fromType.Text.Length : 200;
            Encoding.Unicode.GetBytes(fromType.Text.Substring(0, count)).CopyTo(command, 2);
            //fontsize
            command[402] = BitConverter.GetBytes((int)fromType.FontSize)[0];
            //layout
            command[403] = BitConverter.GetBytes((int)fromType.Layout)[0];
            // The second block starts at 406, so its fields sit at 406, 408, 808 and 809.
            command[406] = BitConverter.GetBytes(toType.TypeID)[0];
            count = toType.Text.Length < 200 ? toType.Text.Length : 200;
            Encoding.Unicode.GetBytes(toType.Text.Substring(0, count)).CopyTo(command, 408);
            //fontsize
            command[808] = BitConverter.GetBytes((int)toType.FontSize)[0];
            //layout
            command[809] = BitConverter.GetBytes((int)toType.Layout)[0];
            return command;
        }

        public override MT_CMD_A003 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A003> transferParam)
        {
            // Both values are set on transferParam before it is passed to VerifyData.
            transferParam.FinishChar = (int)ResponseEnum.NF;
            transferParam.DataLength = 406;

            byte[] command;
            VerifyResult result = this.VerifyData(scaledata, size, out command, ref transferParam);
            //刷数据完成
            if (result == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }

            // Any result other than Success or Finished returns null and leaves Finished false.
            if (result != VerifyResult.Success)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A003 ret = new MT_CMD_A003();
            ret.ReceiptID = 1;
            ret.ReceiptContent = new ReceiptType[1];
            ret.ReceiptContent[0] = new ReceiptType();
            ret.ReceiptContent[0].TypeID = command[0];
            // The 400 bytes decode to 200 UTF-16 characters, with NUL padding trimmed from both
            // ends.
            ret.ReceiptContent[0].Text = Encoding.Unicode.GetString(command, 2, 400).Trim('\0');
            // An undefined font size or layout byte leaves that property at its default.
            if (Enum.IsDefined(typeof(FontSizeEnum), (int)command[402]))
                ret.ReceiptContent[0].FontSize = (FontSizeEnum)command[402];
            if (Enum.IsDefined(typeof(LayoutEnum), (int)command[403]))
                ret.ReceiptContent[0].Layout = (LayoutEnum)command[403];

            // One block is a whole reply, so the transfer ends here.
            transferParam.NextData = null;
            transferParam.Finished = true;
            return ret;
        }
    }
}
