/*
 * Holds one serializable record class per command, each deriving from the empty MTStdData base and
 * carrying only public get/set properties, which is what the XmlSerializer used by MTStdDataExport
 * and MTStdDataImport writes and reads. No class has logic, so values pass in and out unchanged.
 * Every string and array property starts as an empty value, not null, because the initializers run
 * in the constructor the XmlSerializer calls. A record built in code, or read from a file that
 * lacks the element, therefore still holds a usable value. Enum properties are written by member
 * name, so a file must name an existing member to load.
 */
using System;

namespace MTStdDataExchange.Entity
{
    /// <summary>
    /// Extra texts.
    /// </summary>
    [Serializable]
    public class MT_CMD_A002 : MTStdData
    {
        public int ETNo { get; set; }
        /// <summary>
        /// Starts empty rather than null, so code that loops over ET needs no null check; the
        /// XmlSerializer writes each item as an ExtraText element inside ET.
        /// </summary>
        public ExtraText[] ET { get; set; } = new ExtraText[0];
    }

    /// <summary>
    /// Receipt texts.
    /// </summary>
    [Serializable]
    public class MT_CMD_A003 : MTStdData
    {
        public int ReceiptID { get; set; }
        /// <summary>
        /// Each ReceiptType entry is one text of the receipt with its own font size and layout; an
        /// empty array writes an empty ReceiptContent element.
        /// </summary>
        public ReceiptType[] ReceiptContent { get; set; } = new ReceiptType[0];
    }

    /// <summary>
    /// Scale password.
    /// </summary>
    [Serializable]
    public class MT_CMD_A004 : MTStdData
    {
        /// <summary>
        /// An enum, so the file carries the member name; a name that is not a member of
        /// PasswordTypeEnum makes deserialization fail.
        /// </summary>
        public PasswordTypeEnum TypeID { get; set; }
        public string TypeValue { get; set; } = "";
    }

    /// <summary>
    /// Running text.
    /// </summary>
    [Serializable]
    public class MT_CMD_A005 : MTStdData
    {
        public string RunningText { get; set; } = "";
    }

    /// <summary>
    /// Special offer.
    /// </summary>
    [Serializable]
    public class MT_CMD_A009 : MTStdData
    {
        public int SpecialNo { get; set; }
        public string SpecialText { get; set; } = "";
        /// <summary>
        /// An unset DateTime stays DateTime.MinValue and is still written, since the XmlSerializer
        /// does not leave out value types; a reader cannot tell an unset period from a real one.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public string Status { get; set; } = "";
    }

    /// <summary>
    /// Tare.
    /// </summary>
    [Serializable]
    public class MT_CMD_A010 : MTStdData
    {
        public int TareNo { get; set; }
        /// <summary>
        /// A double, so the weight goes through the XML in invariant form with a dot as decimal
        /// separator, whatever the machine's culture.
        /// </summary>
        public double TareWeight { get; set; }
    }

    /// <summary>
    /// Vendor.
    /// </summary>
    [Serializable]
    public class MT_CMD_A012 : MTStdData
    {
        public int VendorNo { get; set; }
        public string VendorName { get; set; } = "";
    }

    /// <summary>
    /// Scale clock.
    /// </summary>
    [Serializable]
    public class MT_CMD_A013 : MTStdData
    {
        /// <summary>
        /// Both fields are always written; a record whose CurrentTime was never assigned carries
        /// DateTime.MinValue.
        /// </summary>
        public bool AdjustTime { get; set; }
        public DateTime CurrentTime { get; set; }
    }

    /// <summary>
    /// Barcode format.
    /// </summary>
    [Serializable]
    public class MT_CMD_A014 : MTStdData
    {
        public int Barcodeno { get; set; }
        /// <summary>
        /// Barcodetype is a raw int, not an enum, so any number round-trips and nothing here limits
        /// it; Barcodeformat is kept as text as given.
        /// </summary>
        public int Barcodetype { get; set; }
        public string Barcodeformat { get; set; } = "";
    }

    /// <summary>
    /// PLU sales report request and record.
    /// </summary>
    [Serializable]
    public class MT_CMD_A017 : MTStdData
    {
        /// <summary>
        /// The file holds Part0, Part1 or Part2 by name, not a number; any other text fails to
        /// load.
        /// </summary>
        public PluReportPartEnum Part { get; set; }
        public int Day { get; set; }
        public int PluNo { get; set; }
        public int TotalPrice { get; set; }
        /// <summary>
        /// Has no initializer, so it is null on a new record; the XmlSerializer then writes no
        /// PluReportData element, and a file without one reads back as null, so readers must check
        /// it.
        /// </summary>
        public PluReportData PluReportData { get; set; }
    }

    /// <summary>
    /// Scale number.
    /// </summary>
    [Serializable]
    public class MT_CMD_A021 : MTStdData
    {
        public int ScaleNo { get; set; }
    }

    /// <summary>
    /// Pricer memo.
    /// </summary>
    [Serializable]
    public class MT_CMD_A022 : MTStdData
    {
        public int PricerNo { get; set; }
        public string PricerMemo { get; set; } = "";
    }

    /// <summary>
    /// Trace text.
    /// </summary>
    [Serializable]
    public class MT_CMD_A028 : MTStdData
    {
        public int TraceNo { get; set; }
        public string TraceText { get; set; } = "";
        /// <summary>
        /// TypeID here is a free string, unlike the enum TypeID of the scale password record, so
        /// any text loads.
        /// </summary>
        public string TypeID { get; set; } = "";
        public string TypeName { get; set; } = "";
    }

    /// <summary>
    /// Format text.
    /// </summary>
    [Serializable]
    public class MT_CMD_A029 : MTStdData
    {
        public int FormatNo { get; set; }
        public string FormatText { get; set; } = "";
    }

    /// <summary>
    /// Passwords.
    /// </summary>
    [Serializable]
    public class MT_CMD_A032 : MTStdData
    {
        public string CodePassword { get; set; } = "";
        public string ManagerPassword { get; set; } = "";
        public string ScalePassword { get; set; } = "";
        public string PricePassword { get; set; } = "";
        public string DiscountPassword { get; set; } = "";
    }

    /// <summary>
    /// Print settings.
    /// </summary>
    [Serializable]
    public class MT_CMD_A034 : MTStdData
    {
        /// <summary>
        /// Every print setting is a bare int with no range check; the value written is the value
        /// read back.
        /// </summary>
        public int Mode { get; set; }
        public int PaperType { get; set; }
        public int BarcodeOnTicket { get; set; }
        public int BarcodeOnStub { get; set; }
        public int Weight { get; set; }
        public int PLUNo { get; set; }
        public int Stub { get; set; }
        public int Head { get; set; }
        public int Foot { get; set; }
        public int RunMsg { get; set; }
        public int ChangePrice { get; set; }
        public int TicketNumber { get; set; }
        public int StartMode { get; set; }
        public int Tare { get; set; }
        public int ScreenSaveInterval { get; set; }
        public int DrawingInterval { get; set; }
        public int PrintPlu { get; set; }
        public int ShopName { get; set; }
    }

    /// <summary>
    /// Discount.
    /// </summary>
    [Serializable]
    public class MT_CMD_A036 : MTStdData
    {
        public int DiscountID { get; set; }
        public int Discount { get; set; }
    }

    /// <summary>
    /// Key password.
    /// </summary>
    [Serializable]
    public class MT_CMD_A038 : MTStdData
    {
        /// <summary>
        /// PasswordType is an int here, not PasswordTypeEnum, so its numbers are not tied to that
        /// enum's members.
        /// </summary>
        public int PasswordType { get; set; }
        public int SubCode { get; set; }
        public string Password { get; set; } = "";
    }

    /// <summary>
    /// PLU trace code.
    /// </summary>
    [Serializable]
    public class MT_CMD_A039 : MTStdData
    {
        /// <summary>
        /// TraceNo is an int here but a string in the traceability code record below, so only this
        /// class drops leading zeros and fails on text that is not a number when read.
        /// </summary>
        public int TraceNo { get; set; }
        public string TraceText { get; set; } = "";
    }

    /// <summary>
    /// Traceability code.
    /// </summary>
    [Serializable]
    public class MT_CMD_A040 : MTStdData
    {
        public string TraceNo { get; set; } = "";
        public string TraceText { get; set; } = "";
    }

    /// <summary>
    /// Shop.
    /// </summary>
    [Serializable]
    public class MT_CMD_C003 : MTStdData
    {
        /// <summary>
        /// ShopNo is an int here and a string in the shop number and name record, so a value such
        /// as 007 reads back as 7 only in this class.
        /// </summary>
        public int ShopNo { get; set; }
        public string ICCardNo { get; set; } = "";
        public string ShopName { get; set; } = "";
    }

    /// <summary>
    /// Trace or slaughter record.
    /// </summary>
    [Serializable]
    public class MT_CMD_C007 : MTStdData
    {
        public int ID { get; set; }
        public int PluNo { get; set; }
        public string TraceNo { get; set; } = "";
        public string AbattoirNo { get; set; } = "";
        public DateTime GenerateTime { get; set; }
        /// <summary>
        /// Weight and SaleWeight are doubles written in invariant form; GenerateTime is always
        /// written, as DateTime.MinValue when unset.
        /// </summary>
        public double Weight { get; set; }
        public double SaleWeight { get; set; }
    }

    /// <summary>
    /// Shop number and name.
    /// </summary>
    [Serializable]
    public class MT_CMD_C008 : MTStdData
    {
        public string ShopNo { get; set; } = "";
        public string ShopName { get; set; } = "";
    }

    /// <summary>
    /// Market number and name.
    /// </summary>
    [Serializable]
    public class MT_CMD_C009 : MTStdData
    {
        public string MarketNo { get; set; } = "";
        public string MarketName { get; set; } = "";
    }

    /// <summary>
    /// Abattoir number and name.
    /// </summary>
    [Serializable]
    public class MT_CMD_C010 : MTStdData
    {
        public string AbattoirNo { get; set; } = "";
        public string AbattoirName { get; set; } = "";
    }

    /// <summary>
    /// Device information.
    /// </summary>
    [Serializable]
    public class MT_CMD_C013 : MTStdData
    {
        public int InfoNr { get; set; }
        public string Version { get; set; } = "";
        public string Describe { get; set; } = "";
        public int PluUsed { get; set; }
        public int PluLeft { get; set; }
        public int RamSpace { get; set; }
        /// <summary>
        /// LabelPrintLengthL and LabelPrintLengthH are kept as two separate ints; this class does
        /// not combine them.
        /// </summary>
        public int LabelPrintLengthL { get; set; }
        public int LabelPrintLengthH { get; set; }
    }

    /// <summary>
    /// PLU master record.
    /// </summary>
    [Serializable]
    public class MT_CMD_VALVAVIK : MTStdData
    {
        public int PLUNo { get; set; }
        /// <summary>
        /// ItemNo is text, so unlike PLUNo it keeps leading zeros and letters.
        /// </summary>
        public string ItemNo { get; set; } = "";
        /// <summary>
        /// PLUName, Price, PrintOut and LabelNo are lists of typed entries, a TypeID enum with a
        /// TypeValue, so one PLU can carry several names, prices or labels, each tagged by its
        /// kind.
        /// </summary>
        public PLUDesc[] PLUName { get; set; } = new PLUDesc[0];
        public PLUPrice[] Price { get; set; } = new PLUPrice[0];
        /// <summary>
        /// PLUPrintOut has no properties, so each PrintOut entry serializes as an empty element and
        /// only the count of entries survives a round trip.
        /// </summary>
        public PLUPrintOut[] PrintOut { get; set; } = new PLUPrintOut[0];
        public PLULabel[] LabelNo { get; set; } = new PLULabel[0];
        public int VATNo { get; set; }
        public int TareNo { get; set; }
        public int SpecialMsgNo { get; set; }
        public int SANo { get; set; }
        public int GroupNo { get; set; }
        public int ByCount { get; set; }
        public int BestDate { get; set; }
        public int SellDate { get; set; }
        public int ETNo { get; set; }
        public int NFNo { get; set; }
        public double FixWeight { get; set; }
        /// <summary>
        /// When not set, PriceMethod holds the first member of PriceMethodEnum, value 0, and is
        /// written by name.
        /// </summary>
        public PriceMethodEnum PriceMethod { get; set; }
        /// <summary>
        /// ChangePrice and Discount are written as true or false, unlike the print settings record,
        /// where ChangePrice is an int.
        /// </summary>
        public bool ChangePrice { get; set; }
        public bool Discount { get; set; }
    }
}
