using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;
using static MTStdDataExchange.Entity.ControlTypeEnum;

namespace Tests
{
    // The commands A021-A040 through ScaleAgent against the scale stand-in of each family:
    // what the scale holds after updates and deletes, what a read brings back, a clear.
    public class GarsaVikCommandsBTests : IDisposable
    {
        private GarsaVikTests scale;
        private ScaleTypeEnum type;
        private int port, runs;

        public void Dispose()
        {
            // Null-conditional because a test can fail before its first StartScale.
            scale?.Dispose();
        }

        // A stand-in of the type (a new one each call), keeping its records in a dump file.
        private void StartScale(ScaleTypeEnum scaleType, string options = "")
        {
            Dispose();
            scale = new GarsaVikTests();
            type = scaleType;
            port = scale.StartStandIn(type, "--dump " + Path.Combine(scale.dir, "dump") + " " + options);
        }

        private static (string, ControlTypeEnum, object) Cmd<T>(ControlTypeEnum control, params T[] items)
        {
            // The command text is the item type's name, e.g. MT_CMD_A022, and the items are
            // wrapped in MT_CMD_Data<T> as the command's data.
            return (typeof(T).Name, control, new MT_CMD_Data<T> { Items = items });
        }

        // Runs the commands on the scale through ScaleAgent; each must complete with no record failed.
        // Returns the output file of the first.
        private string Run(params (string text, ControlTypeEnum control, object data)[] cmds)
        {
            // Cleared so that the completion count below sees only this batch's events.
            scale.events.Clear();
            runs++;
            // CommandID "c"+index ties each completion event to this batch, and MTDataGuid
            // "r{runs}g{index}" names its output file, so the first command of the second run
            // writes r2g0.xml.
            Assert.True(scale.Run(port, type, cmds.Select((c, i) => (new MTStdCommand { CommandID = "c" + i, CommandText = c.text, Control = c.control,
                MTDataGuid = "r" + runs + "g" + i }, c.data)).ToArray()));
            var done = scale.events.Where(e => e.StartsWith("ScaleTransferComplete c")).ToList();
            // Exactly one completion event per command, and each must end in a zero failure count.
            Assert.Equal(cmds.Length, done.Count);
            Assert.All(done, e => Assert.EndsWith(" 0", e));
            // Only the first command's output is returned; AssertRead relies on this because its
            // read is the batch's sole command.
            return Path.Combine(scale.dir, "out", "r" + runs + "g0.xml");
        }

        // Updates the records, deletes those given, then checks the records the scale holds.
        private void Job<T>(T[] update, T[] delete, params string[] held)
        {
            // Both commands go in one batch, the delete after the update. An empty delete array
            // still sends a DeleteData command, as in A021.
            Run(Cmd(UpdateData, update), Cmd(DeleteData, delete));
            // held lists the table and data of each remaining record in dump order; for A022, the
            // records numbered 1 and 5 remain after 9 is deleted.
            Assert.Equal(held, Dump());
        }

        private void Clear<T>()
        {
            // DeleteAll is sent with no items, and the dump must then be empty.
            Run(Cmd<T>(DeleteAll));
            Assert.Empty(Dump());
        }

        private void AssertRead<T>(T start, params T[] expected)
        {
            // Only the start record is sent; the output of this sole command is imported as
            // MT_CMD_Data<T>.
            var read = (MT_CMD_Data<T>)MTStdDataImport.DataImport(typeof(T).Name, Run(Cmd(ReadData, start)), typeof(MT_CMD_Data<T>));
            // Items are compared by their XML form, which checks every serialized field without
            // needing value equality on the entity types.
            Assert.Equal(Xml(expected), Xml(read.Items));
            Assert.Empty(Dump()); // a read takes the records off the scale
        }

        private static string Xml(object o)
        {
            var w = new StringWriter();
            // Serializing by runtime type makes both sides serialize as T[].
            new XmlSerializer(o.GetType()).Serialize(w, o);
            return w.ToString();
        }

        private string[] Dump()
        {
            // Each dump line is split on spaces, and parts 0 and 2 are kept. This drops the middle
            // key part, so a line becomes table plus data hex, the form Rec builds.
            return File.ReadAllLines(Path.Combine(scale.dir, "dump")).Select(l => l.Split(' ')).Select(p => p[0] + " " + p[2]).ToArray();
        }

        // A stored record as the dump shows it: table, then length bytes, zero but for the fields (offset, hex).
        private static string Rec(string table, int length, params (int at, string hex)[] fields)
        {
            // Two hex digits per byte, so a length of 11 gives 22 zeros.
            var data = new StringBuilder(new string('0', 2 * length));
            // Remove then Insert overwrites in place and keeps the length. Rec("34", 11, (2,
            // "03"), (7, "55801040")) puts 03 at digits 4–5 and the second field at digits 14–21.
            foreach (var f in fields)
                data.Remove(2 * f.at, f.hex.Length).Insert(2 * f.at, f.hex);
            return table + " " + data;
        }

        /// <summary>
        /// Hex of the text in the system default (ANSI) encoding.
        /// </summary>
        private static string A(string text) => GarsaVikCommandsATests.Hex(Encoding.Default, text);

        /// <summary>
        /// Hex of the text in UTF-16 little-endian.
        /// </summary>
        private static string U(string text) => GarsaVikCommandsATests.Hex(Encoding.Unicode, text);

        [Fact]
        public void A021ScaleNumberBTwin()
        {
            StartScale(ScaleTypeEnum.bTwin, "--key 21=0:0");
            // ScaleNo 42 is 0x2A, stored little-endian in two bytes as 2A00.
            Job(new[] { new MT_CMD_A021 { ScaleNo = 42 } }, new MT_CMD_A021[0], Rec("21", 2, (0, "2A00")));
        }

        [Fact]
        public void A022MemosRl00()
        {
            // The <br> in the second memo is expected in the record as its literal characters.
            var memos = new[] { new MT_CMD_A022 { PricerNo = 1, PricerMemo = "one" }, new MT_CMD_A022 { PricerNo = 5, PricerMemo = "two<br>lines" },
                new MT_CMD_A022 { PricerNo = 9, PricerMemo = "nine" } };
            StartScale(ScaleTypeEnum.RL00_X600, "--key 22=0:4");
            // Records are keyed on their first four bytes (--key 22=0:4). PricerNo sits there
            // little-endian, and the memo sits at offset 4 of a 44-byte record.
            Job(memos, new[] { memos[2] }, Rec("22", 44, (0, "01000000"), (4, A("one"))), Rec("22", 44, (0, "05000000"), (4, A("two<br>lines"))));
            // A read from an empty start record returns both remaining memos.
            AssertRead(new MT_CMD_A022(), memos[0], memos[1]);
        }

        [Fact]
        public void A028TraceTextsRl00AndBPro()
        {
            var texts = new[] { new MT_CMD_A028 { TraceNo = 1, TraceText = "Farm A", TypeID = "T1", TypeName = "Beef" },
                new MT_CMD_A028 { TraceNo = 2, TraceText = "Farm B", TypeID = "T2", TypeName = "Pork" } };
            StartScale(ScaleTypeEnum.RL00_X600);
            // The RL00 record is 46 bytes: a 2-byte TraceNo, then the text at 2, the type ID at 22
            // and the type name at 34.
            Job(texts, new[] { texts[1] }, Rec("28", 46, (0, "0100"), (2, A("Farm A")), (22, A("T1")), (34, A("Beef"))));
            Clear<MT_CMD_A028>();
            // Twenty and twelve double-byte characters are longer than the 20- and 12-byte fields;
            // the expected bytes come from GarsaVikCommandsATests.Fit with those widths.
            string text = new string('牛', 20), name = new string('肉', 12);
            Job(new[] { new MT_CMD_A028 { TraceNo = 3, TraceText = text, TypeID = "T3", TypeName = name } }, new MT_CMD_A028[0],
                Rec("28", 46, (0, "0300"), (2, A(GarsaVikCommandsATests.Fit(text, 20))), (22, A("T3")), (34, A(GarsaVikCommandsATests.Fit(name, 12)))));
            Clear<MT_CMD_A028>();
            StartScale(ScaleTypeEnum.bPro_bc, "--key 28=0:4");
            // On bPro the record is 84 bytes, with a 4-byte number and the text in UTF-16. The
            // type fields are left out of the expected record, so they must stay zero.
            Job(texts, new[] { texts[1] }, Rec("28", 84, (0, "01000000"), (4, U("Farm A"))));
            Clear<MT_CMD_A028>();
        }

        [Fact]
        public void A029FormatTextsBPro()
        {
            StartScale(ScaleTypeEnum.bPro_bc, "--key 29=0:4");
            // The delete gives only FormatNo, so matching is on the key alone, and record 2
            // remains.
            Job(new[] { new MT_CMD_A029 { FormatNo = 1, FormatText = "Fmt one" }, new MT_CMD_A029 { FormatNo = 2, FormatText = "Fmt two" } },
                new[] { new MT_CMD_A029 { FormatNo = 1 } }, Rec("29", 84, (0, "02000000"), (4, U("Fmt two"))));
            Clear<MT_CMD_A029>();
        }

        [Fact]
        public void A032PasswordsRl00AndBPro()
        {
            StartScale(ScaleTypeEnum.RL00_X600, "--key 32=0:0");
            Job(new[] { new MT_CMD_A032 { CodePassword = "1234" } }, new MT_CMD_A032[0], Rec("32", 8, (0, "00000102030484FC")));
            Clear<MT_CMD_A032>();
            StartScale(ScaleTypeEnum.bPro_bc, "--key 32=0:0");
            // bPro keeps five 8-character passwords back to back in 40 bytes.
            Job(new[] { new MT_CMD_A032 { ManagerPassword = "manager1", ScalePassword = "scale002", CodePassword = "code0003",
                PricePassword = "price004", DiscountPassword = "discnt05" } }, new MT_CMD_A032[0],
                Rec("32", 40, (0, A("manager1scale002code0003price004discnt05"))));
            // A later update replaces the whole record. Fields not given come back as zeros, not
            // as the earlier passwords: mgr at 0 and 12 at 16 fill only their first bytes.
            Job(new[] { new MT_CMD_A032 { ManagerPassword = "mgr", CodePassword = "12" } }, new MT_CMD_A032[0], Rec("32", 40, (0, A("mgr")), (16, A("12"))));
            Clear<MT_CMD_A032>();
        }

        [Fact]
        public void A034PrintSettingsRl00AndBPro()
        {
            var rl00 = new MT_CMD_A034 { PaperType = 3, BarcodeOnTicket = 1, Weight = 1, Stub = 1, Foot = 1, RunMsg = 1, ChangePrice = 1, Tare = 1 };
            StartScale(ScaleTypeEnum.RL00_X600, "--key 34=0:0");
            // The RL00 record is 11 bytes, with paper type at offset 2 and the flag bytes from
            // offset 7. The read must give back every field that was set.
            Job(new[] { rl00 }, new MT_CMD_A034[0], Rec("34", 11, (2, "03"), (7, "55801040")));
            AssertRead(new MT_CMD_A034(), rl00);
            var bPro = new MT_CMD_A034 { PaperType = 2, ScreenSaveInterval = 5, DrawingInterval = 7, PrintPlu = 1, BarcodeOnTicket = 1,
                ShopName = 1, Head = 1, RunMsg = 2, StartMode = 1 };
            StartScale(ScaleTypeEnum.bPro_bc, "--key 34=0:0");
            // On bPro the record is 20 bytes, with paper type at 2 and the rest from offset 9. The
            // read compares against the same object.
            Job(new[] { bPro }, new MT_CMD_A034[0], Rec("34", 20, (2, "02"), (9, "05070129800008")));
            AssertRead(new MT_CMD_A034(), bPro);
        }

        [Fact]
        public void A036DiscountsRl00()
        {
            var discounts = new[] { new MT_CMD_A036 { DiscountID = 1, Discount = 15 }, new MT_CMD_A036 { DiscountID = 2, Discount = -20 },
                new MT_CMD_A036 { DiscountID = 7, Discount = 30 } };
            StartScale(ScaleTypeEnum.RL00_X600);
            // Discount is a signed two-byte value at offset 42: -20 is ECFF and 30 is 1E00 in
            // little-endian two's complement.
            Job(discounts, new[] { discounts[0] }, Rec("36", 44, (0, "0200"), (42, "ECFF")), Rec("36", 44, (0, "0700"), (42, "1E00")));
            // After discount 1 is deleted, the read returns 2 and 7.
            AssertRead(new MT_CMD_A036(), discounts[1], discounts[2]);
            // The read left the scale empty, so all three are written again to give the clear
            // records to remove.
            Run(Cmd(UpdateData, discounts));
            Clear<MT_CMD_A036>();
        }

        [Fact]
        public void A038KeyPasswordsRl00()
        {
            StartScale(ScaleTypeEnum.RL00_X600);
            // Records are keyed by type and subcode (0102 for the first). Deleting (1, 3) leaves
            // only the abc password.
            Job(new[] { new MT_CMD_A038 { PasswordType = 1, SubCode = 2, Password = "abc" }, new MT_CMD_A038 { PasswordType = 1, SubCode = 3, Password = "defg" } },
                new[] { new MT_CMD_A038 { PasswordType = 1, SubCode = 3 } }, Rec("38", 22, (0, "0102"), (2, A("abc"))));
            Clear<MT_CMD_A038>();
        }

        [Fact]
        public void A040TraceabilityBPro()
        {
            StartScale(ScaleTypeEnum.bPro_bc, "--key 40=0:8");
            // TraceNo ab12 is stored upper-cased as AB12 in the 8-byte key, with the UTF-16 text
            // after it, in a 172-byte record.
            Job(new[] { new MT_CMD_A040 { TraceNo = "ab12", TraceText = "Origin X" }, new MT_CMD_A040 { TraceNo = "cd34", TraceText = "Origin Y" } },
                new[] { new MT_CMD_A040 { TraceNo = "cd34" } }, Rec("40", 172, (0, A("AB12")), (8, U("Origin X"))));
            Clear<MT_CMD_A040>();
        }
    }
}
