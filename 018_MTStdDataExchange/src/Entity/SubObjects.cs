/*
 * Holds the nested record types that the command classes embed: receipt and extra-text lines, the
 * parts of a PLU sales report, and the typed name, price and label entries of a PLU record, all
 * plain serializable property bags.
 */
using System;

namespace MTStdDataExchange.Entity
{
    /// <summary>
    /// One text of a receipt (TypeID 0 or 1).
    /// </summary>
    [Serializable]
    public class ReceiptType
    {
        public int TypeID { get; set; }
        public string Text { get; set; } = "";
        /// <summary>
        /// FontSize and Layout each have one member, so a new entry always gets that member and any
        /// other name in a file fails to load.
        /// </summary>
        public FontSizeEnum FontSize { get; set; }
        public LayoutEnum Layout { get; set; }
    }

    /// <summary>
    /// One of the four fields (ETFieldID 1 to 4) of an extra text.
    /// </summary>
    [Serializable]
    public class ExtraText
    {
        public int ETFieldID { get; set; }
        public string ETText { get; set; } = "";
        public ETFontSizeEnum ETFont { get; set; }
    }

    /// <summary>
    /// One record of a PLU sales report.
    /// </summary>
    [Serializable]
    public class PluReportData
    {
        public PaperTypeEnum PaperType { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public int PluNo { get; set; }
        public int TotalPrice { get; set; }
        public PluSalesData[] PluData { get; set; } = new PluSalesData[0];
    }

    [Serializable]
    public class PluSalesData
    {
        public string PluName { get; set; } = "";
        public PriceMethodEnum PriceMethod { get; set; }
        public SalesData PluData { get; set; } = new SalesData();
    }

    [Serializable]
    public class SalesData
    {
        /// <summary>
        /// Counts is a decimal and keeps fractions exactly through the XML; Sum is a whole int.
        /// </summary>
        public decimal Counts { get; set; }
        public int Sum { get; set; }
    }

    [Serializable]
    public class PLUDesc
    {
        public PLUDescTypeEnum TypeID { get; set; }
        public string TypeValue { get; set; } = "";
    }

    [Serializable]
    public class PLUPrice
    {
        public PLUPriceTypeEnum TypeID { get; set; }
        /// <summary>
        /// The price is a decimal, so a value such as 12.35 is written and read without binary
        /// rounding.
        /// </summary>
        public decimal TypeValue { get; set; }
    }

    [Serializable]
    public class PLULabel
    {
        public PLULabelEnum TypeID { get; set; }
        public int TypeValue { get; set; }
    }

    [Serializable]
    public class PLUPrintOut
    {
    }
}
