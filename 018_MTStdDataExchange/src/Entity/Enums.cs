using System;
using System.Runtime.InteropServices;

namespace MTStdDataExchange.Entity
{
    /// <summary>
    /// Errors reported to the agent's host; each name is also a resource key of its messages.
    /// </summary>
    [ComVisible(true)]
    public enum ErrorCodeEnum
    {
        ProgramError,
        DirectoryError,
        FileError,
        OutputError,
        ConnectError,
        ScaleTypeError
    }

    /// <summary>
    /// What a command does with its records.
    /// </summary>
    public enum ControlTypeEnum
    {
        UpdateData,
        ReplaceData,
        DeleteData,
        DeleteAll,
        ReadData,
        ReadArticleData,
        ReadAllData,
        ReadPlu,
        ReadClassData,
        ReadErrorData,
        Read,
        Clear,
        ScaleClose,
        // TraceManager's name for sending records: the same as UpdateData.
        Data = UpdateData
    }

    /// <summary>
    /// How the agent reaches a scale.
    /// </summary>
    public enum CommandTypeEnum
    {
        Network,
        Internet,
        RemovableDisk,
        PDA,
        RS232C,
        RS485,
        USB
    }

    /// <summary>
    /// Scale models. A value is the model code a scale sends in bits 4-11 of its reply's Control
    /// word, which the agent checks as a ushort, hence the underlying type.
    /// </summary>
    public enum ScaleTypeEnum : ushort
    {
        I15 = 1,
        RL00_X600,
        RL00_X650,
        RL00_X610,
        RL00_X680,
        RL00_X690,
        RL00_F610,
        RL00_X660,
        _8442_X600,
        _8442_X650,
        _8442_X610,
        _8442_F610,
        _8442_X611,
        bK_ET,
        bK_EU,
        bK_EC,
        bK_EH,
        bPro_bc,
        bPro_bc_U2_A,
        bPro_bc_C2_A,
        bPro_bc_U3_A,
        bPro_bc_H2_A,
        bPro_bc_U4_A,
        bPro_bc_T2_B,
        bPro_bc_U2_B,
        bPro_bc_C2_B,
        bPro_bc_U3_B,
        bPro_bc_H2_B,
        bPro_bc_U4_B,
        bCom_T,
        bCom_T2_B,
        bTwin,
        bHigh,
        Access_Point,
        POS_Terminal,
        Computer
    }

    public enum FontSizeEnum { LARGE }

    public enum LayoutEnum { JAPANESE }

    public enum ETFontSizeEnum { SMALL }

    public enum PasswordTypeEnum { ScalePassword, PasswordSeted, 动物密码 }

    /// <summary>
    /// The part of a PLU report a request asks for (0 to 2).
    /// </summary>
    public enum PluReportPartEnum { Part0, Part1, Part2 }

    /// <summary>
    /// The paper type byte of a report; scales use 0 to 5.
    /// </summary>
    public enum PaperTypeEnum { Paper0, Paper1, Paper2, Paper3, Paper4, Paper5 }

    public enum PriceMethodEnum { 固定价格, Unitnprice }

    public enum PLUDescTypeEnum { ITEM, 菜品名称 }

    public enum PLUPriceTypeEnum { PRICE, 商品单价 }

    public enum PLULabelEnum { LABEL_NUMBER, 打印标签 }
}
