using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;
using static MTStdDataExchange.Entity.ControlTypeEnum;

namespace Tests
{
    // The C commands and VALVAVIK through ScaleAgent (GarsaVikTests' helpers) against a scale stand-in per scale.
    public class GarsaVikCommandsCTests : IDisposable
    {
        /// <summary>
        /// Every harness a test starts, so a test with several scales disposes all of them.
        /// </summary>
        private readonly List<GarsaVikTests> scales = new List<GarsaVikTests>();

        public void Dispose()
        {
            scales.ForEach(s => s.Dispose());
        }

        // A scale of the type and CODName, played by a stand-in of its own that keeps its records in a dump file.
        private (GarsaVikTests t, ScaleTypeEnum type, int port) Scale(ScaleTypeEnum type, string cod = "", string options = "")
        {
            var t = new GarsaVikTests { codName = cod };
            scales.Add(t);
            // Returned as one tuple so that Run, Read and Dump each take a single value naming the
            // harness, scale type and port.
            return (t, type, t.StartStandIn(type, "--dump " + Path.Combine(t.dir, "dump") + " " + options));
        }

        private static (MTStdCommand, object) Cmd<T>(string guid, ControlTypeEnum control, params T[] items)
        {
            // The GUID serves as CommandID, which the events carry, and as MTDataGuid, which names
            // the output file. DecimalDigits is 2 for every command.
            return (new MTStdCommand { CommandID = guid, CommandText = typeof(T).Name, Control = control, MTDataGuid = guid, DecimalDigits = 2 },
                new MT_CMD_Data<T> { Items = items });
        }

        private static bool Run((GarsaVikTests t, ScaleTypeEnum type, int port) s, params (MTStdCommand, object)[] commands)
        {
            // Returns the harness result, which is false when a command fails, as the C009 case on
            // RL00 shows.
            return s.t.Run(s.port, s.type, commands);
        }

        private static T[] Read<T>((GarsaVikTests t, ScaleTypeEnum, int) s, string guid)
        {
            // Imports the output written for the command with this GUID.
            return ((MT_CMD_Data<T>)MTStdDataImport.DataImport("", Path.Combine(s.t.dir, "out", guid + ".xml"), typeof(MT_CMD_Data<T>))).Items;
        }

        private static string[] Dump((GarsaVikTests t, ScaleTypeEnum, int) s)
        {
            // Raw lines, each with table, key and data hex separated by spaces.
            return File.ReadAllLines(Path.Combine(s.t.dir, "dump"));
        }

        private static string Hex(Encoding encoding, string text) => GarsaVikCommandsATests.Hex(encoding, text);

        [Fact]
        public void C003ShopsWrittenAndReadBack()
        {
            var rl = Scale(ScaleTypeEnum.RL00_X600);
            var shops = new[] { new MT_CMD_C003 { ShopNo = 1, ICCardNo = "IC0001", ShopName = "Shop One" }, new MT_CMD_C003 { ShopNo = 2, ICCardNo = "IC0002", ShopName = "Shop Two" } };
            // The update and the read share one batch, and the read names both shops.
            Assert.True(Run(rl, Cmd("up", UpdateData, shops), Cmd("rd", ReadData, new MT_CMD_C003 { ShopNo = 1 }, new MT_CMD_C003 { ShopNo = 2 })));
            // Shops are compared through a string of number, card and name.
            Func<MT_CMD_C003, string> show = s => s.ShopNo + " " + s.ICCardNo + " " + s.ShopName;
            Assert.Equal(shops.Select(show), Read<MT_CMD_C003>(rl, "rd").Select(show));
            // The first 28 characters are table C3, the 2-byte key, then data starting with a
            // 4-byte shop number and the ANSI card number. For shop 1 that is "C3 0100 01000000"
            // followed by the 12 hex digits of IC0001.
            Assert.Equal(shops.Select(s => "C3 0" + s.ShopNo + "00 0" + s.ShopNo + "000000" + Hex(Encoding.Default, s.ICCardNo)),
                Dump(rl).Select(l => l.Substring(0, 28)));
            // a name of double-byte characters is cut to the 40 bytes of its field
            string name = new string('店', 20);
            Assert.True(Run(rl, Cmd("cn", UpdateData, new MT_CMD_C003 { ShopNo = 3, ShopName = name }), Cmd("rdcn", ReadData, new MT_CMD_C003 { ShopNo = 3 })));
            // The expected name comes from GarsaVikCommandsATests.Fit at the field's 40 bytes.
            Assert.Equal(GarsaVikCommandsATests.Fit(name, 40), Read<MT_CMD_C003>(rl, "rdcn").Single().ShopName);
        }

        [Fact]
        public void C007ConverterChosenByCODNameWritesReadsAndClears()
        {
            // Two records that differ by i: record 1 has PluNo 5, AbattoirNo 000012, Weight 12 and
            // SaleWeight 3.
            var records = new[] { 1, 2 }.Select(i => new MT_CMD_C007 { ID = i, PluNo = 4 + i, TraceNo = "TR000" + i, AbattoirNo = "00001" + (i + 1),
                GenerateTime = new DateTime(2024, 5, 17), Weight = 12 * i, SaleWeight = 3 * i }).ToArray();
            // scale, record length of its converter, the first record as it reads back
            foreach (var x in new[] {
                (Scale(ScaleTypeEnum.bTwin, "std"), 32, "1 0 TR0001 000012 0001-01-01 12 3"),
                (Scale(ScaleTypeEnum.bTwin, "ElraNiaVeget", "--key C7=0:1"), 36, "1 5 TR0001  2024-05-17 12 3"),
                (Scale(ScaleTypeEnum.RL00_X600, "ElraNiaMeat"), 34, "1 0 TR0001  2024-05-17 12 3") })
            {
                // Reading with ID 1 brings back both records, as the next assertion requires.
                Assert.True(Run(x.Item1, Cmd("up", UpdateData, records), Cmd("rd", ReadData, new MT_CMD_C007 { ID = 1 })));
                var read = Read<MT_CMD_C007>(x.Item1, "rd");
                Assert.Equal(new[] { 1, 2 }, read.Select(r => r.ID));
                // The expected strings show which fields each converter carries. The std one
                // returns PluNo 0 and the default date but keeps AbattoirNo. ElraNiaVeget keeps
                // PluNo and the date but not AbattoirNo. ElraNiaMeat keeps only the date of those
                // three.
                Assert.Equal(x.Item3, string.Join(" ", read[0].ID, read[0].PluNo, read[0].TraceNo, read[0].AbattoirNo, read[0].GenerateTime.ToString("yyyy-MM-dd"), read[0].Weight, read[0].SaleWeight));
                // One data column per record, twice the converter's record length in hex digits,
                // e.g. 64 for the 32-byte std record.
                Assert.Equal(records.Select(r => x.Item2 * 2), Dump(x.Item1).Select(l => l.Split(' ')[2].Length));
                // Every record must carry the trace number's ANSI bytes.
                Assert.All(Dump(x.Item1), l => Assert.Contains(Hex(Encoding.Default, "TR000"), l));
                // DeleteAll must leave this scale's dump empty before the next converter is tried.
                Assert.True(Run(x.Item1, Cmd<MT_CMD_C007>("da", DeleteAll)));
                Assert.Empty(Dump(x.Item1));
            }
        }

        [Fact]
        public void C008C009C010WrittenAndAMissingConverterReported()
        {
            var rl = Scale(ScaleTypeEnum.RL00_X600, "", "--key C8=2:6");
            // RL00 has no C009 converter: that command alone fails, and nothing of it reaches the scale.
            Assert.False(Run(rl, Cmd("rl9", UpdateData, new MT_CMD_C009 { MarketNo = "MK000001", MarketName = "Market A" }),
                Cmd("rl8", UpdateData, new MT_CMD_C008 { ShopNo = "000101" }, new MT_CMD_C008 { ShopNo = "000102" })));
            // The failed command is reported as a program error, and the C008 command in the same
            // batch still completes.
            Assert.Contains("ScaleTransferError rl9 ProgramError", rl.t.events);
            Assert.Contains("ScaleTransferComplete rl8 2 0", rl.t.events);
            // With --key C8=2:6 the key is data bytes 2 through 7, so data 0100303030313031 gives
            // key 303030313031.
            Assert.Equal(new[] { "C8 303030313031 0100303030313031", "C8 303030313032 0100303030313032" }, Dump(rl));
            // On bTwin each of the three tables has its own key option, placing the number at
            // offset 4, 4 and 0.
            var bt = Scale(ScaleTypeEnum.bTwin, "", "--key C8=4:6 --key C9=4:8 --key CA=0:6");
            Assert.True(Run(bt, Cmd("bt8", UpdateData, new MT_CMD_C008 { ShopNo = "000201", ShopName = "Shop A" }, new MT_CMD_C008 { ShopNo = "000202", ShopName = "Shop B" }),
                Cmd("bt9", UpdateData, new MT_CMD_C009 { MarketNo = "MK000001", MarketName = "Market A" }, new MT_CMD_C009 { MarketNo = "MK000002", MarketName = "Market B" }),
                Cmd("bt10", UpdateData, new MT_CMD_C010 { AbattoirNo = "000031", AbattoirName = "Abattoir A" }, new MT_CMD_C010 { AbattoirNo = "000032", AbattoirName = "Abattoir B" })));
            // table, number, name: the record holds the number in ANSI and the name in UTF-16
            var expected = new[] { "C8 000201 Shop A", "C8 000202 Shop B", "C9 MK000001 Market A", "C9 MK000002 Market B", "CA 000031 Abattoir A", "CA 000032 Abattoir B" }
                .Select(e => e.Split(new[] { ' ' }, 3)).ToArray();
            // Dropping the last space-separated part leaves table and key, and the key must be the
            // number in ANSI.
            Assert.Equal(expected.Select(e => e[0] + " " + Hex(Encoding.Default, e[1])), Dump(bt).Select(l => l.Substring(0, l.LastIndexOf(' '))));
            // Zip pairs expected entries and dump lines by position, so the dump must hold the
            // records in write order. Each data column must contain the number, and each line must
            // contain the UTF-16 name.
            Assert.All(expected.Zip(Dump(bt), (e, l) => l.Split(' ')[2].Contains(Hex(Encoding.Default, e[1])) && l.Contains(Hex(Encoding.Unicode, e[2]))), Assert.True);
        }

        [Fact]
        public void C013DeviceInformationRead()
        {
            // 58 bytes: version text at 4, description at 24, then from 44 two ints and three
            // ushorts, 8 + 6 bytes ending exactly at 58.
            byte[] info = new byte[58];
            Encoding.Default.GetBytes("V1.23").CopyTo(info, 4);
            Encoding.Default.GetBytes("RL00 X600").CopyTo(info, 24);
            new[] { BitConverter.GetBytes(12), BitConverter.GetBytes(3988), BitConverter.GetBytes((ushort)512), BitConverter.GetBytes((ushort)60), BitConverter.GetBytes((ushort)40) }
                .SelectMany(b => b).ToArray().CopyTo(info, 44);
            var rl = Scale(ScaleTypeEnum.RL00_X600, "", "--record CD:0000:" + BitConverter.ToString(info).Replace("-", ""));
            Assert.True(Run(rl, Cmd("rd", ReadData, new MT_CMD_C013())));
            var d = Read<MT_CMD_C013>(rl, "rd").Single();
            // InfoNr reads back 0, and each number returns as written, e.g. PluLeft 3988.
            Assert.Equal("0 V1.23 RL00 X600 12 3988 512 60 40", string.Join(" ", d.InfoNr, d.Version, d.Describe, d.PluUsed, d.PluLeft, d.RamSpace, d.LabelPrintLengthL, d.LabelPrintLengthH));
        }

        [Theory]
        [InlineData(ScaleTypeEnum.bTwin)]
        [InlineData(ScaleTypeEnum.I15)]
        public void ValvavikPluWrittenDeletedReadAndCleared(ScaleTypeEnum type)
        {
            // I15 differs in its name and price type IDs, in the fields show compares, and in
            // storing the name in ANSI rather than UTF-16.
            bool i15 = type == ScaleTypeEnum.I15;
            Func<int, MT_CMD_VALVAVIK> plu = no => new MT_CMD_VALVAVIK { PLUNo = no, ItemNo = "IT" + no,
                PLUName = new[] { new PLUDesc { TypeID = i15 ? PLUDescTypeEnum.ITEM : PLUDescTypeEnum.菜品名称, TypeValue = "Item " + no } },
                Price = new[] { new PLUPrice { TypeID = i15 ? PLUPriceTypeEnum.PRICE : PLUPriceTypeEnum.商品单价, TypeValue = 12.34m * no } },
                LabelNo = new[] { new PLULabel { TypeID = PLULabelEnum.打印标签, TypeValue = 3 } },
                VATNo = 1, SpecialMsgNo = 2, TareNo = 4, GroupNo = 6, ByCount = 7, BestDate = 8, SellDate = 9, ETNo = 10, FixWeight = 2, PriceMethod = PriceMethodEnum.Unitnprice, ChangePrice = true, Discount = no == 1 };
            // Each family has its own set of fields compared after a read-back; fields outside a
            // family's set stay out of its comparison.
            Func<MT_CMD_VALVAVIK, string> show = p => string.Join(" ", p.PLUNo, p.ItemNo, p.PLUName[0].TypeValue, p.Price[0].TypeValue, p.TareNo, p.GroupNo, p.SellDate, p.FixWeight, p.PriceMethod,
                i15 ? string.Join(" ", p.ChangePrice, p.Discount, p.VATNo, p.SpecialMsgNo, p.ByCount, p.ETNo) : p.ByCount + " " + p.BestDate + " " + p.ETNo + " " + p.LabelNo[0].TypeValue);
            var scale = Scale(type);
            // Deleting plu(2) leaves PLUs 1 and 3.
            Assert.True(Run(scale, Cmd("up", UpdateData, plu(1), plu(2), plu(3)), Cmd("del", DeleteData, plu(2))));
            // 22 characters: table 01, the 2-byte key, the 4-byte PLU number and ItemNo in ANSI,
            // e.g. "01 0100 01000000" followed by the hex of IT1.
            Assert.Equal(new[] { 1, 3 }.Select(no => "01 0" + no + "00 0" + no + "000000" + Hex(Encoding.Default, "IT" + no)), Dump(scale).Select(l => l.Substring(0, 22)));
            Assert.All(Dump(scale), l => Assert.Contains(Hex(i15 ? Encoding.Default : Encoding.Unicode, "Item "), l));
            // a read takes the records off the scale; a clear takes what was written after
            Assert.True(Run(scale, Cmd("rd", ReadData, plu(1)), Cmd("up4", UpdateData, plu(4)), Cmd<MT_CMD_VALVAVIK>("da", DeleteAll)));
            // The read of plu(1) brings back both stored PLUs.
            Assert.Equal(new[] { plu(1), plu(3) }.Select(show), Read<MT_CMD_VALVAVIK>(scale, "rd").Select(show));
            // up4's completion shows PLU 4 reached the scale, so the empty dump means the clear
            // removed it too.
            Assert.Contains("ScaleTransferComplete up4 1 0", scale.t.events);
            Assert.Empty(Dump(scale));
            // Only I15 is checked for the cut to the name field's bytes.
            if (!i15)
                return;
            // a name of double-byte characters is cut to the 28 bytes of its field
            var named = plu(5);
            named.PLUName[0].TypeValue = new string('菜', 28);
            Assert.True(Run(scale, Cmd("cn", UpdateData, named)));
            // The cut name must be followed by a zero byte in the record.
            Assert.Contains(Hex(Encoding.Default, GarsaVikCommandsATests.Fit(named.PLUName[0].TypeValue, 28)) + "00", Dump(scale).Single());
        }
    }
}
