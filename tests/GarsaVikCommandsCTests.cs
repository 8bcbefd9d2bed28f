using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using GarsaVik;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;
using static MTStdDataExchange.Entity.ControlTypeEnum;

namespace Tests
{
    // The C commands and VALVAVIK run through ScaleAgent, as its host runs it, against scale stand-ins.
    public class GarsaVikCommandsCTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "garsavikc-" + Guid.NewGuid())).FullName;
        private readonly List<Process> standIns = new List<Process>();
        private readonly List<string> events = new List<string>();

        public void Dispose()
        {
            foreach (Process p in standIns)
                if (!p.HasExited) p.Kill();
            Directory.Delete(dir, true);
        }

        // Starts a stand-in of the model (its records go to <device>.dump) and gives the scale that points at it.
        private MTStdScaleInfo Scale(string device, ScaleTypeEnum type, string cod = "", string options = "")
        {
            var p = Process.Start(new ProcessStartInfo("mono", "ScaleStandIn.exe 0 " + type + " " + options + " --dump " + Path.Combine(dir, device + ".dump"))
                { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true });
            standIns.Add(p);
            int port = int.Parse(p.StandardOutput.ReadLine().Split(':')[1]);
            p.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            return new MTStdScaleInfo { ScaleID = standIns.Count, DeviceID = device, NetworkIPAddress = "127.0.0.1", NetworkPort = port, ScaleType = type, CODName = cod };
        }

        private static (MTStdScaleInfo, MTStdCommand, object) Cmd<T>(MTStdScaleInfo scale, string guid, ControlTypeEnum control, params T[] items)
        {
            var command = new MTStdCommand { CommandID = guid, CommandText = typeof(T).Name, Control = control, MTDataGuid = guid, DecimalDigits = 2 };
            return (scale, command, control == DeleteAll ? null : new MT_CMD_Data<T> { Items = items });
        }

        // Writes the scales' input files and runs the agent blocking; events are "<CommandID> <succeeded> <failed>" or "<CommandID> <error>".
        private bool Run(params (MTStdScaleInfo scale, MTStdCommand command, object data)[] commands)
        {
            string input = Directory.CreateDirectory(Path.Combine(dir, "in")).FullName;
            MTCommonDataExport.ScaleInfoExport(Path.Combine(input, "ScaleList.xml"), commands.Select(c => c.scale).Distinct().ToArray());
            foreach (var g in commands.GroupBy(c => c.scale))
                MTCommonDataExport.CommandDataExport(Path.Combine(input, g.Key.DeviceID + ".xml"), g.Select(c => c.command).ToArray());
            foreach (var c in commands.Where(c => c.data != null))
                MTStdDataExport.Export(c.command.CommandText, Path.Combine(input, c.command.MTDataGuid + ".xml"), c.data);
            var agent = new ScaleAgent();
            agent.ScaleTransferComplete += (d, c, t, s, f) => { lock (events) events.Add(c + " " + s + " " + f); };
            agent.ScaleTransferError += (d, c, e) => { lock (events) events.Add(c + " " + e); };
            agent.Run(Path.Combine(input, "ScaleList.xml"), Path.Combine(dir, "out", "ScaleList.xml"), false, true);
            return agent.GetResult();
        }

        private T[] Read<T>(string guid)
        {
            return ((MT_CMD_Data<T>)MTStdDataImport.DataImport("", Path.Combine(dir, "out", guid + ".xml"), typeof(MT_CMD_Data<T>))).Items;
        }

        private string[] Dump(MTStdScaleInfo scale)
        {
            return File.ReadAllLines(Path.Combine(dir, scale.DeviceID + ".dump"));
        }

        private static string Hex(Encoding encoding, string text)
        {
            return BitConverter.ToString(encoding.GetBytes(text)).Replace("-", "");
        }

        [Fact]
        public void C003ShopsWrittenAndReadBack()
        {
            var rl = Scale("rl", ScaleTypeEnum.RL00_X600);
            var shops = new[] { new MT_CMD_C003 { ShopNo = 1, ICCardNo = "IC0001", ShopName = "Shop One" }, new MT_CMD_C003 { ShopNo = 2, ICCardNo = "IC0002", ShopName = "Shop Two" } };
            Assert.True(Run(Cmd(rl, "up", UpdateData, shops), Cmd(rl, "rd", ReadData, new MT_CMD_C003 { ShopNo = 1 }, new MT_CMD_C003 { ShopNo = 2 })));
            Func<MT_CMD_C003, string> show = s => s.ShopNo + " " + s.ICCardNo + " " + s.ShopName;
            Assert.Equal(shops.Select(show), Read<MT_CMD_C003>("rd").Select(show));
            Assert.Equal(shops.Select(s => "C3 0" + s.ShopNo + "00 0" + s.ShopNo + "000000" + Hex(Encoding.Default, s.ICCardNo)),
                Dump(rl).Select(l => l.Substring(0, 28)));
        }

        [Fact]
        public void C007ConverterChosenByCODNameWritesReadsAndClears()
        {
            // scale, record length of its converter, the first record as it reads back
            var table = new[] {
                (Scale("plain", ScaleTypeEnum.bTwin), 32, "1 0 TR0001 000012 0001-01-01 12 3"),
                (Scale("std", ScaleTypeEnum.bTwin, "std"), 32, "1 0 TR0001 000012 0001-01-01 12 3"),
                (Scale("veget", ScaleTypeEnum.bTwin, "ElraNiaVeget", "--key C7=0:1"), 36, "1 5 TR0001  2024-05-17 12 3"),
                (Scale("meat", ScaleTypeEnum.RL00_X600, "ElraNiaMeat"), 34, "1 0 TR0001  2024-05-17 12 3") };
            var records = new[] { 1, 2 }.Select(i => new MT_CMD_C007 { ID = i, PluNo = 4 + i, TraceNo = "TR000" + i, AbattoirNo = "00001" + (i + 1),
                GenerateTime = new DateTime(2024, 5, 17), Weight = 12 * i, SaleWeight = 3 * i }).ToArray();
            Assert.True(Run(table.SelectMany(x => new[] { Cmd(x.Item1, x.Item1.DeviceID + "up", UpdateData, records),
                Cmd(x.Item1, x.Item1.DeviceID + "rd", ReadData, new MT_CMD_C007 { ID = 1 }) }).ToArray()));
            foreach (var x in table)
            {
                var read = Read<MT_CMD_C007>(x.Item1.DeviceID + "rd");
                Assert.Equal(new[] { 1, 2 }, read.Select(r => r.ID));
                Assert.Equal(x.Item3, string.Join(" ", read[0].ID, read[0].PluNo, read[0].TraceNo, read[0].AbattoirNo, read[0].GenerateTime.ToString("yyyy-MM-dd"), read[0].Weight, read[0].SaleWeight));
                Assert.Equal(records.Select(r => x.Item2 * 2), Dump(x.Item1).Select(l => l.Split(' ')[2].Length));
                Assert.All(Dump(x.Item1), l => Assert.Contains(Hex(Encoding.Default, "TR000"), l));
            }
            Assert.True(Run(table.Select(x => Cmd<MT_CMD_C007>(x.Item1, x.Item1.DeviceID + "da", DeleteAll)).ToArray()));
            Assert.All(table, x => Assert.Empty(Dump(x.Item1)));
        }

        [Fact]
        public void C008C009C010WrittenAndAMissingConverterReported()
        {
            var rl = Scale("rl", ScaleTypeEnum.RL00_X600, "", "--key C8=2:6");
            var bt = Scale("bt", ScaleTypeEnum.bTwin, "", "--key C8=4:6 --key C9=4:8 --key CA=0:6");
            Assert.False(Run(
                Cmd(rl, "rl9", UpdateData, new MT_CMD_C009 { MarketNo = "MK000001", MarketName = "Market A" }),
                Cmd(rl, "rl8", UpdateData, new MT_CMD_C008 { ShopNo = "000101" }, new MT_CMD_C008 { ShopNo = "000102" }),
                Cmd(bt, "bt8", UpdateData, new MT_CMD_C008 { ShopNo = "000201", ShopName = "Shop A" }, new MT_CMD_C008 { ShopNo = "000202", ShopName = "Shop B" }),
                Cmd(bt, "bt9", UpdateData, new MT_CMD_C009 { MarketNo = "MK000001", MarketName = "Market A" }, new MT_CMD_C009 { MarketNo = "MK000002", MarketName = "Market B" }),
                Cmd(bt, "bt10", UpdateData, new MT_CMD_C010 { AbattoirNo = "000031", AbattoirName = "Abattoir A" }, new MT_CMD_C010 { AbattoirNo = "000032", AbattoirName = "Abattoir B" })));
            // RL00 has no C009 converter: that command alone fails, and nothing of it reaches the scale.
            Assert.Contains("rl9 ProgramError", events);
            Assert.Superset(new HashSet<string> { "rl8 2 0", "bt8 2 0", "bt9 2 0", "bt10 2 0" }, new HashSet<string>(events));
            Assert.Equal(new[] { "C8 303030313031 0100303030313031", "C8 303030313032 0100303030313032" }, Dump(rl));
            var expected = new[] { "C8 000201 Shop A", "C8 000202 Shop B", "C9 MK000001 Market A", "C9 MK000002 Market B", "CA 000031 Abattoir A", "CA 000032 Abattoir B" }
                .Select(e => e.Split(new[] { ' ' }, 3));
            Assert.Equal(expected.Select(e => e[0] + " " + Hex(Encoding.Default, e[1])), Dump(bt).Select(l => l.Substring(0, l.LastIndexOf(' '))));
            Assert.All(expected.Zip(Dump(bt), (e, l) => l.Split(' ')[2].Contains(Hex(Encoding.Default, e[1])) && l.Contains(Hex(Encoding.Unicode, e[2]))), Assert.True);
        }

        [Fact]
        public void C013DeviceInformationRead()
        {
            byte[] info = new byte[58];
            Encoding.Default.GetBytes("V1.23").CopyTo(info, 4);
            Encoding.Default.GetBytes("RL00 X600").CopyTo(info, 24);
            new[] { BitConverter.GetBytes(12), BitConverter.GetBytes(3988), BitConverter.GetBytes((ushort)512), BitConverter.GetBytes((ushort)60), BitConverter.GetBytes((ushort)40) }
                .SelectMany(b => b).ToArray().CopyTo(info, 44);
            var rl = Scale("rl", ScaleTypeEnum.RL00_X600, "", "--record CD:0000:" + BitConverter.ToString(info).Replace("-", ""));
            Assert.True(Run(Cmd(rl, "rd", ReadData, new MT_CMD_C013())));
            var d = Read<MT_CMD_C013>("rd").Single();
            Assert.Equal("0 V1.23 RL00 X600 12 3988 512 60 40", string.Join(" ", d.InfoNr, d.Version, d.Describe, d.PluUsed, d.PluLeft, d.RamSpace, d.LabelPrintLengthL, d.LabelPrintLengthH));
        }

        [Theory]
        [InlineData(ScaleTypeEnum.bTwin)]
        [InlineData(ScaleTypeEnum.I15)]
        public void ValvavikPluWrittenDeletedReadAndCleared(ScaleTypeEnum type)
        {
            bool i15 = type == ScaleTypeEnum.I15;
            Func<int, MT_CMD_VALVAVIK> plu = no => new MT_CMD_VALVAVIK { PLUNo = no, ItemNo = "IT" + no,
                PLUName = new[] { new PLUDesc { TypeID = i15 ? PLUDescTypeEnum.ITEM : PLUDescTypeEnum.菜品名称, TypeValue = "Item " + no } },
                Price = new[] { new PLUPrice { TypeID = i15 ? PLUPriceTypeEnum.PRICE : PLUPriceTypeEnum.商品单价, TypeValue = 12.34m * no } },
                LabelNo = new[] { new PLULabel { TypeID = PLULabelEnum.打印标签, TypeValue = 3 } },
                TareNo = 4, GroupNo = 6, ByCount = 7, BestDate = 8, SellDate = 9, ETNo = 10, FixWeight = 2, PriceMethod = PriceMethodEnum.Unitnprice, ChangePrice = true, Discount = no == 1 };
            Func<MT_CMD_VALVAVIK, string> show = p => string.Join(" ", p.PLUNo, p.ItemNo, p.PLUName[0].TypeValue, p.Price[0].TypeValue, p.TareNo, p.GroupNo, p.SellDate, p.FixWeight, p.PriceMethod,
                i15 ? p.ChangePrice + " " + p.Discount : p.ByCount + " " + p.BestDate + " " + p.ETNo + " " + p.LabelNo[0].TypeValue);
            var scale = Scale("plu", type);
            Assert.True(Run(Cmd(scale, "up", UpdateData, plu(1), plu(2), plu(3)), Cmd(scale, "del", DeleteData, plu(2))));
            Assert.Equal(new[] { 1, 3 }.Select(no => "01 0" + no + "00 0" + no + "000000" + Hex(Encoding.Default, "IT" + no)), Dump(scale).Select(l => l.Substring(0, 22)));
            Assert.All(Dump(scale), l => Assert.Contains(Hex(i15 ? Encoding.Default : Encoding.Unicode, "Item "), l));
            Assert.True(Run(Cmd(scale, "rd", ReadData, plu(1)), Cmd(scale, "up4", UpdateData, plu(4)), Cmd(scale, "da", DeleteAll, plu(4))));
            Assert.Equal(new[] { plu(1), plu(3) }.Select(show), Read<MT_CMD_VALVAVIK>("rd").Select(show));
            Assert.Contains("up4 1 0", events);
            Assert.Empty(Dump(scale));
        }
    }
}
