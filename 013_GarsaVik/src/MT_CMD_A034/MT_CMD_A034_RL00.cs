/*
 * Packs print and operation settings into an 11-byte scale record of bit flags and reads them
 * back. Most settings become single bits, with any nonzero value counting as 1. Reading returns
 * one record and ends the transfer.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarsaVik.MT_CMD_A034
{
    using MTStdDataExchange.Entity;

    class MT_CMD_A034_RL00 : AbstractConvertScaleData<MT_CMD_A034>
    {
        public MT_CMD_A034_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command)
        {
        }

        #region 重载父类
        public override byte[] ConvertData(MT_CMD_A034 scaledata, ref TransferDataParams<MT_CMD_A034> transferParam)
        {
            byte[] command = new byte[11];

            // Null data yields 11 zero bytes.
            if (scaledata == null)
            {
                return command;
            }

            //0,非称重，2；1,称重
            command[0] = BitConverter.GetBytes(scaledata.Mode == 0 ? 0 : 1)[0];
            //纸条类别
            command[2] = BitConverter.GetBytes(scaledata.PaperType > 5 ? 5 : scaledata.PaperType)[0];

            //打印内容 Bit0=条码信息；Bit1=条码显示；Bit2=商品重量显示；Bit3=商品编号显示；Bit4=存根显示；Bit5=打印条码信息；Bit6=商品脚注显示
            int printconent = scaledata.BarcodeOnTicket + ((scaledata.BarcodeOnStub == 0 ? 0 : 1) << 1) + ((scaledata.Weight == 0 ? 0 : 1) << 2) + ((scaledata.PLUNo == 0 ? 0 : 1) << 3);
            printconent += ((scaledata.Stub == 0 ? 0 : 1) << 4) + ((scaledata.Head == 0 ? 0 : 1) << 5) + ((scaledata.Foot == 0 ? 0 : 1) << 6);
            command[7] = BitConverter.GetBytes(printconent)[0];

            //动态帮助显示消息
            printconent = (scaledata.RunMsg > 1 ? 1 : scaledata.RunMsg) << 7;
            command[8] = BitConverter.GetBytes(printconent)[0];

            //变更单价
            printconent = (scaledata.ChangePrice == 0 ? 0 : 1) << 4;
            command[9] = BitConverter.GetBytes(printconent)[0];

            //打印功能 Bit1=票序号功能；Bit3=开始方式；Bit6=自动皮重功能；
            printconent = ((scaledata.TicketNumber == 0 ? 0 : 1) << 1) + ((scaledata.StartMode == 0 ? 0 : 1) << 3) + ((scaledata.Tare == 0 ? 0 : 1) << 6);
            command[10] = BitConverter.GetBytes(printconent)[0];

            return command;
        }

        public override MT_CMD_A034 ConvertData(byte[] scaledata, int size, ref TransferDataParams<MT_CMD_A034> transferParam)
        {
            transferParam.FinishChar = (int)ResponseEnum.NF;
            // The reply carries at least the 11-byte record written. Mode and TicketNumber are not decoded back.
            transferParam.DataLength = 11;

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

            MT_CMD_A034 ret = new MT_CMD_A034();

            //纸条类别
            ret.PaperType = db[2];

            //打印内容
            ret.BarcodeOnTicket = (db[7] & 0x01);
            ret.BarcodeOnStub = ((db[7] >> 1) & 0x01);
            ret.Weight = ((db[7] >> 2) & 0x01);
            ret.PLUNo = ((db[7] >> 3) & 0x01);
            ret.Stub = ((db[7] >> 4) & 0x01);
            ret.Head = ((db[7] >> 5) & 0x01);
            ret.Foot = ((db[7] >> 6) & 0x01);

            //动态帮助显示消息
            ret.RunMsg = ((db[8] >> 7) & 0x01);

            //打印功能
            ret.ChangePrice = ((db[9] >> 4) & 0x01);
            ret.StartMode = ((db[10] >> 3) & 0x01);
            ret.Tare = ((db[10] >> 6) & 0x01);
            // One record is the whole reply, so the transfer ends after it.
            transferParam.NextData = null;
            transferParam.Finished = true;
            return ret;
        }

        public override byte[] Delete(MT_CMD_A034 scaledata, int from, int to)
        {
            byte[] command = new byte[20];
            // A 20-byte request with PaperType's bytes from offset 0; from and to are not used.
            BitConverter.GetBytes(scaledata.PaperType).CopyTo(command, 0);
            return command;
        }

        #endregion
    }
}
