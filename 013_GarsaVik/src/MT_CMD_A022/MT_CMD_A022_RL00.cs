/*
 * Converts pricer records, a number and a memo, to and from 44-byte scale messages, and builds
 * delete requests. Decoding returns one record and points NextData at the next PricerNo with
 * Finished false, stopping when VerifyData reports Finished.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A022
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A022_RL00 : AbstractConvertScaleData<MT_CMD_A022>
    {
        private string strEnter = Encoding.Default.GetString(new byte[] { 0x0A });
        private string strBr = Encoding.Default.GetString(new byte[] { 0x3C, 0x62, 0x72, 0x3E });

        public MT_CMD_A022_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        #region 重载父类
        public override byte[] ConvertData(MT_CMD_A022 scaledata, ref TransferDataParams<MT_CMD_A022> transferParam)
        {
            byte[] command = new byte[44];
            if (scaledata == null)
            {
                return command;
            }
            // PricerNo takes bytes 0 to 3, and the memo follows from offset 4.
            BitConverter.GetBytes(scaledata.PricerNo).CopyTo(command, 0);
            byte[] memo = Encoding.Default.GetBytes(scaledata.PricerMemo);
            // The memo is cut by encoded bytes, not characters, so anything beyond the 40 bytes
            // left is dropped at byte 40.
            Array.Copy(memo, 0, command, 4, Math.Min(memo.Length, command.Length - 4));

            return command;
        }

        public override MT_CMD_A022 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A022> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // The value 44 matches the layout that the other ConvertData writes.
            transferParam.DataLength = 44;

            byte[] db;
            VerifyResult result = this.VerifyData(scaledata, size, out db, ref transferParam);
            //刷数据完成
            if (result == VerifyResult.Finished)
            {
                transferParam.NextData = null;
                transferParam.Finished = true;
                return null;
            }

            if (result != VerifyResult.Success)
            {
                transferParam.Finished = false;
                return null;
            }

            MT_CMD_A022 ret = new MT_CMD_A022();
            //编号
            ret.PricerNo = BitConverter.ToInt32(db, 0);
            // The memo is read from offset 4 to the end of whatever db VerifyData returned, with
            // NUL padding trimmed from both ends.
            string temp = Encoding.Default.GetString(db, 4, db.Length - 4).Trim('\0');
            // 帮助描述有换行，例：帮助描述1<enter>帮助描述2，减秤会自动将换行替换掉，我们下发的话判断有<br>就不做替换，如果<br>也替换的话，会替换成空。
            ret.PricerMemo = temp.Replace(strEnter, strBr);

            transferParam.NextData = new MT_CMD_A022();
            // Moves the transfer on to the next number; after record 7 it asks for 8.
            transferParam.NextData.PricerNo = ret.PricerNo + 1;
            transferParam.Finished = false;
            return ret;
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A022 scaledata, int from, int to)
        {
            // Uses the same 12-byte layout as the other deletes: PricerNo, from and to at offsets
            // 0, 4 and 8.
            byte[] command = new byte[12];
            BitConverter.GetBytes(scaledata.PricerNo).CopyTo(command, 0);
            BitConverter.GetBytes(from).CopyTo(command, 4);
            BitConverter.GetBytes(to).CopyTo(command, 8);
            return command;
        }
        #endregion
    }
}
