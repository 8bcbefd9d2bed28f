/*
 * Runs the A-command converters on several scale families through GarsaVikTests.Run, against a
 * process started by StartStandIn that writes the records it holds to dump.txt. Run turns flat
 * triples of command text, control and data into commands c0, c1 and so on. It keeps only the
 * ScaleTransferComplete events, as "c<i> succeeded failed". Output reads the XML a command left in
 * out\c<i>.xml back into typed items. Hex and Fit build expected record text, so tests compare
 * dumps as hex strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;

namespace Tests
{
    // The A-command converters run through ScaleAgent against the scale stand-in: what goes to the
    // scale (the stand-in's dump) and what a read brings back.
    public class GarsaVikCommandsATests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own GarsaVikTests and
        /// folder, released in Dispose.
        /// </summary>
        private readonly GarsaVikTests scale = new GarsaVikTests();
        private readonly List<string> events = new List<string>();
        /// <summary>
        /// Set by StartStandIn and used by every Run, so StartStandIn must come first.
        /// </summary>
        private int port;
        private ScaleTypeEnum type;

        public void Dispose()
        {
            scale.Dispose();
        }

        private void StartStandIn(ScaleTypeEnum scaleType, string options = "")
        {
            type = scaleType;
            port = scale.StartStandIn(scaleType, options + " --dump " + Path.Combine(scale.dir, "dump.txt"));
        }

        private string[] Dump()
        {
            return File.ReadAllLines(Path.Combine(scale.dir, "dump.txt"));
        }

        private static MT_CMD_Data<T> Data<T>(params T[] items)
        {
            return new MT_CMD_Data<T> { Items = items };
        }

        // One agent run of the given commands (text, control, data or null) on the stand-in's scale;
        // events gets "c<i> <succeeded> <failed>" per command.
        private bool Run(params object[] commands)
        {
            var list = new List<(MTStdCommand, object)>();
            // Arguments are read three at a time; a count that is not a multiple of three runs
            // past the end of the array. i / 3 numbers the commands, so the second triple is c1,
            // used as both CommandID and MTDataGuid.
            for (int i = 0; i < commands.Length; i += 3)
                list.Add((new MTStdCommand { CommandID = "c" + i / 3, CommandText = (string)commands[i], Control = (ControlTypeEnum)commands[i + 1], MTDataGuid = "c" + i / 3,
                    DecimalDigits = 2, IsClearData = true }, commands[i + 2]));
            // Cleared first so the filtered events below belong to this run only.
            scale.events.Clear();
            bool result = scale.Run(port, type, list.ToArray());
            events.Clear();
            // Substring(22) drops "ScaleTransferComplete " (21 letters and a space).
            events.AddRange(scale.events.Where(e => e.StartsWith("ScaleTransferComplete ")).Select(e => e.Substring(22)));
            return result;
        }

        private T[] Output<T>(int command)
        {
            // The file is named after the command's index, so a read that is the second command of
            // a run is Output(1).
            return ((MT_CMD_Data<T>)MTStdDataImport.DataImport("", Path.Combine(scale.dir, "out", "c" + command + ".xml"), typeof(MT_CMD_Data<T>))).Items;
        }

        internal static string Hex(Encoding encoding, string text)
        {
            // BitConverter.ToString gives pairs such as "54-77-6F"; removing the dashes gives
            // "54776F", uppercase with no separators.
            return BitConverter.ToString(encoding.GetBytes(text)).Replace("-", "");
        }

        // The characters of a text of one repeated character that fit in a field of the bytes given.
        internal static string Fit(string text, int bytes)
        {
            // Divides the byte count by the size of the first character and drops any partial one.
            // For a two-byte character, 138 bytes keep 69 characters; for a three-byte one, 46.
            return text.Substring(0, bytes / Encoding.Default.GetByteCount(text.Substring(0, 1)));
        }

        // Update (two records and one the converter rejects), read back, delete one, delete all.
        [Fact]
        public void A002ExtraTextsI15()
        {
            Func<int, int, string, MT_CMD_A002> et = (no, field, text) => new MT_CMD_A002 { ETNo = no, ET = new[] { new ExtraText { ETFieldID = field, ETText = text } } };
            Func<MT_CMD_A002, string> show = r => r.ETNo + " " + string.Join("|", r.ET.Select(e => e.ETText));
            StartStandIn(ScaleTypeEnum.I15);
            // The field-5 record is refused: two succeed and one fails, so the run returns false
            // and the refused record comes back in c0.
            Assert.False(Run("MT_CMD_A002", ControlTypeEnum.UpdateData, Data(et(7, 5, "Bad"), et(1, 1, "Keep cool"), et(2, 3, "Made here"))));
            Assert.Equal(new[] { "c0 2 1" }, events);
            Assert.Equal(7, Output<MT_CMD_A002>(0).Single().ETNo);
            Assert.Equal(new[] { "02 0100 01000000", "02 0200 02000000" }, Dump().Select(l => l.Substring(0, 16)));
            Assert.StartsWith("1A00" + Hex(Encoding.Default, "Keep cool") + "1A001A001A0000", Dump()[0].Substring(16));

            // A read for ETNo 1 still returns both stored records. Each shows four text slots,
            // with a text in the slot of its field id.
            Assert.True(Run("MT_CMD_A002", ControlTypeEnum.ReadData, Data(new MT_CMD_A002 { ETNo = 1 })));
            Assert.Equal(new[] { "1 Keep cool|||", "2 ||Made here|" }, Output<MT_CMD_A002>(0).Select(show));

            // Update and delete in one run leave only record 2.
            Assert.True(Run("MT_CMD_A002", ControlTypeEnum.UpdateData, Data(et(1, 1, "A"), et(2, 1, "B")),
                "MT_CMD_A002", ControlTypeEnum.DeleteData, Data(new MT_CMD_A002 { ETNo = 1 })));
            Assert.Equal("02 0200", Dump().Single().Substring(0, 7));
            Assert.True(Run("MT_CMD_A002", ControlTypeEnum.DeleteAll, null));
            Assert.Empty(Dump());

            // block 26 has the separator byte 0x1A in its number
            Assert.True(Run("MT_CMD_A002", ControlTypeEnum.UpdateData, Data(et(26, 2, "Day")), "MT_CMD_A002", ControlTypeEnum.ReadData, Data(new MT_CMD_A002 { ETNo = 26 })));
            // The read is the second command, so its result is in c1.
            Assert.Equal(new[] { "26 |Day||" }, Output<MT_CMD_A002>(1).Select(show));
        }

        // Update and read back on each family (I15 and bPro read the first receipt text).
        [Theory]
        [InlineData(ScaleTypeEnum.bTwin, "01000000", "unicode", 2)]
        [InlineData(ScaleTypeEnum.I15, "00000000", "default", 1)]
        [InlineData(ScaleTypeEnum.bPro_bc, "0000", "unicode", 1)]
        public void A003ReceiptTexts(ScaleTypeEnum scale, string head, string encoding, int texts)
        {
            Encoding e = encoding == "unicode" ? Encoding.Unicode : Encoding.Default;
            StartStandIn(scale, "--key 03=0:0");
            var receipt = new MT_CMD_A003 { ReceiptID = 1, ReceiptContent = new[] { new ReceiptType { TypeID = 0, Text = "Thank you" }, new ReceiptType { TypeID = 1, Text = "Come again" } } };
            Assert.True(Run("MT_CMD_A003", ControlTypeEnum.UpdateData, Data(receipt)));
            string record = Dump().Single();
            // The record starts with the family's head and the first text in that family's
            // encoding; the second text follows somewhere after.
            Assert.StartsWith("03 - " + head + Hex(e, "Thank you"), record);
            Assert.Contains(Hex(e, "Come again"), record);
            Assert.True(Run("MT_CMD_A003", ControlTypeEnum.ReadData, Data(receipt)));
            Assert.Equal(new[] { "Thank you", "Come again" }.Take(texts), Output<MT_CMD_A003>(0).Single().ReceiptContent.Select(r => r.Text));
        }

        // Texts of multi-byte characters are cut to the 138 bytes of their record.
        [Fact]
        public void A003LongReceiptTextsI15()
        {
            string first = new string('谢', 138), second = new string('欢', 138);
            StartStandIn(ScaleTypeEnum.I15, "--key 03=0:0");
            Assert.True(Run("MT_CMD_A003", ControlTypeEnum.UpdateData, Data(new MT_CMD_A003 { ReceiptID = 1,
                ReceiptContent = new[] { new ReceiptType { TypeID = 0, Text = first }, new ReceiptType { TypeID = 1, Text = second } } })));
            // Each text is cut by Fit and padded with '0' to 276 hex digits, that is 138 bytes,
            // with the second text's 8-digit head between them.
            Assert.Equal("03 - 00000000" + Hex(Encoding.Default, Fit(first, 138)).PadRight(276, '0') + "01000000" + Hex(Encoding.Default, Fit(second, 138)).PadRight(276, '0'),
                Dump().Single());
        }

        [Theory]
        [InlineData(ScaleTypeEnum.I15, PasswordTypeEnum.ScalePassword)]
        [InlineData(ScaleTypeEnum.RL00_X600, PasswordTypeEnum.动物密码)]
        public void A004Passwords(ScaleTypeEnum scale, PasswordTypeEnum passwordType)
        {
            StartStandIn(scale, "--key 04=0:0");
            var password = new MT_CMD_A004 { TypeID = passwordType, TypeValue = "123450" };
            Assert.True(Run("MT_CMD_A004", ControlTypeEnum.UpdateData, Data(password)));
            // Both families and password types give this same record, and a read returns the value
            // unchanged.
            Assert.Equal(new[] { "04 - 01020304050084FC" }, Dump());
            Assert.True(Run("MT_CMD_A004", ControlTypeEnum.ReadData, Data(password)));
            Assert.Equal("123450", Output<MT_CMD_A004>(0).Single().TypeValue);
            Assert.True(Run("MT_CMD_A004", ControlTypeEnum.DeleteAll, null));
            Assert.Empty(Dump());
        }

        // A text over the 100 characters the record holds is cut.
        [Fact]
        public void A005RunningTextBPro()
        {
            // Twelve repeats of 12 characters make 144; only the first 100 are written, as 200
            // bytes of UTF-16.
            string text = string.Concat(Enumerable.Repeat("Fresh bread ", 12));
            StartStandIn(ScaleTypeEnum.bPro_bc, "--key 05=0:0");
            Assert.True(Run("MT_CMD_A005", ControlTypeEnum.UpdateData, Data(new MT_CMD_A005 { RunningText = text })));
            Assert.Equal("05 - " + Hex(Encoding.Unicode, text.Substring(0, 100)), Dump().Single());
            Assert.True(Run("MT_CMD_A005", ControlTypeEnum.ReadData, Data(new MT_CMD_A005())));
            Assert.Equal(text.Substring(0, 100), Output<MT_CMD_A005>(0).Single().RunningText);
        }

        [Theory]
        [InlineData(ScaleTypeEnum.bPro_bc, "01000000" + "540077006F00", 95)]
        [InlineData(ScaleTypeEnum.RL00_X600, "0100" + "54776F", 54)]
        [InlineData(ScaleTypeEnum.I15, "01000000" + "54776F", 95)]
        public void A009SpecialOffers(ScaleTypeEnum scale, string head, int length)
        {
            StartStandIn(scale);
            var offers = new[] {
                new MT_CMD_A009 { SpecialNo = 1, SpecialText = "Two for one", StartDateTime = new DateTime(2026, 12, 1, 8, 30, 0), EndDateTime = new DateTime(2026, 12, 24, 18, 45, 0), Status = "1" },
                new MT_CMD_A009 { SpecialNo = 2, SpecialText = "Half price", StartDateTime = new DateTime(2027, 1, 2, 9, 0, 0), EndDateTime = new DateTime(2027, 1, 31, 20, 15, 0), Status = "0" } };
            Func<MT_CMD_A009, string> show = o => o.SpecialNo + " " + o.SpecialText + " " + o.StartDateTime.ToString("s") + " " + o.EndDateTime.ToString("s") + " " + o.Status;
            Assert.True(Run("MT_CMD_A009", ControlTypeEnum.UpdateData, Data(offers)));
            // The head ends with the start of "Two for one": two bytes per character on bPro_bc,
            // one byte on the others.
            Assert.StartsWith("09 0100 " + head, Dump()[0]);
            // The second line after its 8-character prefix "09 0200 " holds length bytes as twice
            // as many hex digits: 95 bytes, or 54 on RL00_X600.
            Assert.Equal(length * 2, Dump()[1].Length - 8);
            Assert.True(Run("MT_CMD_A009", ControlTypeEnum.ReadData, Data(new MT_CMD_A009 { SpecialNo = 1 })));
            // A read for offer 1 returns both offers, with times equal to the second and status
            // kept.
            Assert.Equal(offers.Select(show), Output<MT_CMD_A009>(0).Select(show));
            Assert.True(Run("MT_CMD_A009", ControlTypeEnum.UpdateData, Data(offers), "MT_CMD_A009", ControlTypeEnum.DeleteData, Data(offers[0])));
            Assert.StartsWith("09 0200", Dump().Single());
        }

        [Theory]
        [InlineData(ScaleTypeEnum.RL00_X600, "10 0100 01000D000000", "10 0300 0300C8000000")]
        [InlineData(ScaleTypeEnum.bPro_bc, "10 0100 0100000082000000", "10 0300 03000000D0070000")]
        public void A010TareTable(ScaleTypeEnum scale, string first, string second)
        {
            StartStandIn(scale);
            var tares = new[] { new MT_CMD_A010 { TareNo = 1, TareWeight = 13 }, new MT_CMD_A010 { TareNo = 3, TareWeight = 200 } };
            Assert.True(Run("MT_CMD_A010", ControlTypeEnum.UpdateData, Data(tares)));
            Assert.Equal(new[] { first, second }, Dump());
            // A read for tare 1 returns both tares; deleting tare 1 then leaves only the second
            // record.
            Assert.True(Run("MT_CMD_A010", ControlTypeEnum.ReadData, Data(new MT_CMD_A010 { TareNo = 1 })));
            Assert.Equal(new[] { "1 13", "3 200" }, Output<MT_CMD_A010>(0).Select(t => t.TareNo + " " + t.TareWeight));
            Assert.True(Run("MT_CMD_A010", ControlTypeEnum.UpdateData, Data(tares), "MT_CMD_A010", ControlTypeEnum.DeleteData, Data(tares[0])));
            Assert.Equal(new[] { second }, Dump());
        }

        // Replace (clearing the vendor the scale held), delete two, delete all.
        [Fact]
        public void A012VendorsReplaceDeleteAndDeleteAll()
        {
            // The --record option preloads a record, which ReplaceData must remove along with the
            // rest.
            StartStandIn(ScaleTypeEnum.RL00_X600, "--record 12:0900:0900" + new string('0', 40));
            var vendors = new[] { new MT_CMD_A012 { VendorNo = 1, VendorName = "Alpha" }, new MT_CMD_A012 { VendorNo = 2, VendorName = "Beta" }, new MT_CMD_A012 { VendorNo = 5, VendorName = "Gamma" } };
            Assert.True(Run("MT_CMD_A012", ControlTypeEnum.ReplaceData, Data(vendors), "MT_CMD_A012", ControlTypeEnum.DeleteData, Data(vendors[0], vendors[2])));
            Assert.Equal(new[] { "c0 3 0", "c1 2 0" }, events);
            // Replacing three vendors and deleting 1 and 5 leaves only Beta, its name padded to 40
            // hex digits (20 bytes).
            Assert.Equal(new[] { "12 0200 0200" + Hex(Encoding.Default, "Beta").PadRight(40, '0') }, Dump());
            Assert.True(Run("MT_CMD_A012", ControlTypeEnum.DeleteAll, null));
            Assert.Empty(Dump());

            string name = new string('供', 15);
            Assert.True(Run("MT_CMD_A012", ControlTypeEnum.UpdateData, Data(new MT_CMD_A012 { VendorNo = 3, VendorName = name })));
            // Fifteen multi-byte characters are cut to the whole characters that fit 20 bytes.
            Assert.Equal(new[] { "12 0300 0300" + Hex(Encoding.Default, Fit(name, 20)).PadRight(40, '0') }, Dump());
        }

        [Fact]
        public void A013ClockBTwin()
        {
            StartStandIn(ScaleTypeEnum.bTwin, "--key 13=0:0");
            Assert.True(Run("MT_CMD_A013", ControlTypeEnum.UpdateData, Data(new MT_CMD_A013 { CurrentTime = new DateTime(2026, 12, 13, 9, 8, 7) })));
            // The time goes out as one record of 12 hex digits, six bytes.
            Assert.Equal(new[] { "13 - 0D0C1A090807" }, Dump());
        }

        [Fact]
        public void A014BarcodeFormatsRL00()
        {
            StartStandIn(ScaleTypeEnum.RL00_X600, "--key 14=0:1");
            var formats = new[] { new MT_CMD_A014 { Barcodeno = 1, Barcodetype = 2, Barcodeformat = "FFIIIIIPPPPPC" }, new MT_CMD_A014 { Barcodeno = 2, Barcodetype = 5, Barcodeformat = "IIIIIIWWWWWC" } };
            Func<MT_CMD_A014, string> show = f => f.Barcodeno + " " + f.Barcodetype + " " + f.Barcodeformat;
            Assert.True(Run("MT_CMD_A014", ControlTypeEnum.UpdateData, Data(formats)));
            // The format text is padded to 36 hex digits, 18 bytes. Deleting format 1 leaves
            // format 2, and DeleteAll leaves none.
            Assert.Equal("14 01 0102" + Hex(Encoding.Default, "FFIIIIIPPPPPC").PadRight(36, '0'), Dump()[0]);
            Assert.True(Run("MT_CMD_A014", ControlTypeEnum.ReadData, Data(new MT_CMD_A014 { Barcodeno = 1 })));
            Assert.Equal(formats.Select(show), Output<MT_CMD_A014>(0).Select(show));
            Assert.True(Run("MT_CMD_A014", ControlTypeEnum.UpdateData, Data(formats), "MT_CMD_A014", ControlTypeEnum.DeleteData, Data(formats[0])));
            Assert.Equal("14 02", Dump().Single().Substring(0, 5));
            Assert.True(Run("MT_CMD_A014", ControlTypeEnum.DeleteAll, null));
            Assert.Empty(Dump());
        }

        // The report records the scale holds in its three parts, read part after part.
        [Fact]
        public void A017PluSalesReportBPro()
        {
            // Builds one --record option of a report part: four fixed bytes, PLU and total as
            // 4-byte integers, the name in UTF-16 padded to 20 characters, then 1, the count, the
            // total again and 104 zero bytes. The key is "17:00", the part in two hex digits and
            // the PLU's bytes.
            Func<int, int, int, string, int, string> record = (part, plu, total, name, count) =>
            {
                var data = new List<byte> { 0, 26, 12, 13 };
                data.AddRange(BitConverter.GetBytes(plu).Concat(BitConverter.GetBytes(total)));
                data.AddRange(Encoding.Unicode.GetBytes(name.PadRight(20, '\0')).Concat(BitConverter.GetBytes(1)).Concat(BitConverter.GetBytes(count)).Concat(BitConverter.GetBytes(total)));
                data.AddRange(new byte[104]);
                return " --record 17:00" + part.ToString("X2") + BitConverter.ToString(BitConverter.GetBytes(plu)).Replace("-", "") + ":" + BitConverter.ToString(data.ToArray()).Replace("-", "");
            };
            StartStandIn(ScaleTypeEnum.bPro_bc, "--key 17=0:6:4" + record(0, 1, 12300, "Apples", 25) + record(0, 2, 999, "Bread", 20) + record(1, 5, 4000, "Cheese", 1234) + record(2, 3, 150, "Milk", 10));
            Assert.True(Run("MT_CMD_A017", ControlTypeEnum.ReadData, Data(new MT_CMD_A017())));
            // Results follow the parts in order, so PLU 5 of part 1 comes before PLU 3 of part 2.
            // Totals lose their last two digits: 12300 gives 123 and 999 gives 9. Counts are
            // divided by ten: 25 gives 2.5 and 1234 gives 123.4.
            Assert.Equal(new[] { "1 123 Apples 2.5", "2 9 Bread 2", "5 40 Cheese 123.4", "3 1 Milk 1" },
                Output<MT_CMD_A017>(0).Select(r => r.PluReportData.PluNo + " " + r.PluReportData.TotalPrice + " " + r.PluReportData.PluData[0].PluName + " " + r.PluReportData.PluData[0].PluData.Counts));
        }
    }
}
