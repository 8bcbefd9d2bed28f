/*
 * Declares shared contracts for moving data to scales: a COM event interface for host
 * applications, the internal command-execution interface, log levels, scale response codes and a
 * packed command header. Events report both overall transfer progress and per-device progress
 * keyed by device ID and command.
 */
using System;
using System.Xml.Serialization;
using MTStdDataExchange.Entity;
using GarsaVik.Communication;
using System.Runtime.InteropServices;
using log4net.Appender;

namespace GarsaVik
{
    /// <summary>
    /// 事件处理接口
    /// </summary>
    [Guid("17FD40FE-008E-444a-851D-A4BA802944F1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IScaleAgentEventHandler
    {
        /// <summary>
        /// IDispatch clients bind to these numbers, so renumbering or reusing a DispId breaks
        /// existing late-bound event sinks.
        /// </summary>
        [DispId(1)]
        void PrepareData();
        [DispId(2)]
        void TransferComplete();
        [DispId(3)]
        void TransferError(ErrorCodeEnum errorcode);
        [DispId(4)]
        void ScalePrepareData(string deviceID, string command);
        [DispId(5)]
        void ScaleTransferData(string deviceID, string command, Int32 total, Int32 successed, Int32 failed);
        [DispId(6)]
        void ScaleTransferComplete(string deviceID, string command, Int32 total, Int32 successed, Int32 failed);
        [DispId(7)]
        void ScaleTransferError(string deviceID, string command, ErrorCodeEnum errorcode);
    }

    /// <summary>
    /// 处理命令的方法
    /// </summary>
    internal interface ITransferScaleData
    {
        #region 事件
        event TransferDataEventHandler.OnTransferData TransferData;

        event TransferDataEventHandler.OnTransferComplete TransferComplete;

        event TransferDataEventHandler.OnTransferError TransferError;
        #endregion

        MTStdCommand Command
        {
            get;
        }

        MTStdScaleInfo ScaleInfo
        {
            get;
        }

        ICommunication Comm
        {
            get;
        }

        bool Execute();
    }

    /// <summary>
    /// 日志开关设置
    /// </summary>
    internal enum LogLevel
    {
        /// <summary>
        /// Members get default values 0 to 6, rising from OFF to All, so levels compare by number.
        /// </summary>
        OFF,
        Fatal,
        Error,
        Warning,
        Info,
        Debug,
        All
    };

    /// <summary>
    /// 电子秤反馈码
    /// </summary>
    internal enum ResponseEnum : int
    {
        /// <summary>
        /// Failure codes are negative multiples of 0x1000 whose magnitudes fit MASK_CTRL_RESPONSE,
        /// e.g. FC is -0x3000; Err_ZeroLength and Err_ACK are small negatives outside that pattern.
        /// </summary>
        MASK_CTRL_RESPONSE = 0xF000,
        MASK_CTRL_SCALE_TYPE = 0x0FF0,

        OK = 0x0000,  //成功

        FNC = -0x1000,  //成本不同
        NFR = -0x2000,  //商品编码不同
        FC = -0x3000,  //成本与商品编码均不同
        NF = -0x4000,  //编号不合法
        WK = -0x5000,  //键盘故障
        DK = -0x6000,  //托盘故障
        BP = -0xC000,  //电池电压低
        GE = -0xD000,  //AD故障
        UC = -0xE000,  //未校准
        UP = -0xF000,  //未加电

        BSY = -0x8000,  //客户机忙碌
        ENET = -0x7000,  //客户机网络故障
        ETIMEOUT = -0x9000,  //客户机传送超时
        ETYP = -0xB000,  //客户机类型错误

        Err_ZeroLength = -1,
        Err_ACK = -2,
    };

    // 命令包基本结构
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ScaleData_Command_Header
    {
        /// <summary>
        /// Pack = 1 removes padding, so the header marshals to exactly 15 bytes (1+2+2+2+1+2+2+2+1)
        /// and field order sets byte order.
        /// </summary>
        public byte Start;
        public UInt16 TotalLength;
        public UInt16 PageNum;
        public UInt16 PageLength;
        public byte cmdrsp;
        public UInt16 Command;
        public UInt16 Control;
        public UInt16 DepartNo;
        public byte DeviceNo;
    };
}
