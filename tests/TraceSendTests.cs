/*
 * Drives the scale dialog's import-and-send sequence inside TraceManagerTests' Host domain and
 * checks what a simulated bPro scale receives and what the dialog logs. Each test imports and
 * saves trace rows, starts one or two scale processes on local ports, then calls Run with "send"
 * so Call reaches Send. Send writes the scale list, imports it, refills the dialog's dataset,
 * ticks every scale and sends. The tests compare the scale's dumped records with bytes built by
 * Hex or by hand, and search the per-type log files for each scale's result line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scale dialog's Send as TraceManager runs it: scales imported from a scale list file, all ticked,
    /// trace codes sent through the agent to the scale stand-in (bin/ScaleStandIn.exe). The dialog runs in
    /// TraceManagerTests' Host domain, whose entry program stands where TraceManager.exe would.
    /// </summary>
    public class TraceSendTests
    {
        /// <summary>In the Host domain: args "send", trace type, the scale list file's text; 1 when the dialog closed.</summary>
        public static int Send(string[] args)
        {
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // The scale list is written in the system's default ANSI code page, the encoding the
            // dialog's import is given to read.
            File.WriteAllText(Path.Combine(dir, "scales.txt"), args[2], Encoding.Default);
            // args[1] is the trace type: the tests pass 1 for PLU traces and 0 for product traces.
            var form = new TraceManager.ScaleInfoManagerForm(int.Parse(args[1]));
            const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
            Func<string, object[], object> call = (name, values) => form.GetType().GetMethod(name, own).Invoke(form, values);
            form.Show();
            // 导入 with the file chosen, the grid refilled, 全选, 确定.
            form.GetType().GetField("m_strImportFilePath", own).SetValue(form, Path.Combine(dir, "scales.txt"));
            call("ImportScaleInfo", null);
            object adapter = form.GetType().GetField("scaleInfoTableAdapter", own).GetValue(form);
            // The table adapter refills the dataset's ScaleInfo table so the imported scales are
            // in the rows the select-all and send handlers work on.
            adapter.GetType().GetMethod("Fill").Invoke(adapter, new object[] { ((TraceManager.ScaleInfoDataSet)form.GetType().GetField("scaleInfoDataSet", own).GetValue(form)).ScaleInfo });
            call("buttonSelectAll_Click", new object[] { null, EventArgs.Empty });
            call("buttonSend_Click", new object[] { null, EventArgs.Empty });
            // Success is read from the dialog having disposed itself after sending.
            return form.IsDisposed ? 1 : 0;
        }

        private static string Scales(params int[] ports)
        {
            var text = new StringBuilder("[Scale]\nCount=" + ports.Length + "\n");
            for (int i = 0; i < ports.Length; i++)
                text.AppendFormat("[{0}]\nScaleID={0}\nScaleIP=127.0.0.1\nScaleType=bPro(bc)_U2_A\nScaleName=S{0}\nPort={1}\n", i + 1, ports[i]);
            return text.ToString();
        }

        /// <summary>The stand-in as a bPro scale, its records dumped to dir/scale.txt.</summary>
        private static Process StandIn(string dir, out int port)
        {
            return GarsaVikTests.StandIn("bPro_bc_U2_A --key 39=0:4 --key 40=0:8 --dump " + Path.Combine(dir, "scale.txt"), out port);
        }

        private static string Log(string dir, string type)
        {
            // Joins the text of every file in dir\Log\<type>, so results are found whatever the
            // log files are named.
            return string.Join("\n", Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "Log", type)), File.ReadAllText));
        }

        private static string Hex(int number, string text, int length)
        {
            // Builds a record of the given length: the number's bytes from BitConverter at offset
            // 0, the text in UTF-16 from offset 4, zeros after; for 3 << 10 | 5, which is 3077 or
            // 0x0C05, on a little-endian machine the hex starts 050C0000.
            var bytes = new byte[length];
            BitConverter.GetBytes(number).CopyTo(bytes, 0);
            Encoding.Unicode.GetBytes(text).CopyTo(bytes, 4);
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        [Fact]
        public void PluTraceCodesReachTheScaleAndTheLogNamesItsResult()
        {
            string dir = TraceManagerTests.Folder();
            TraceManagerTests.Run(dir, "ImportPLUTrace", "3\t5\tBeef A\n4\t1\tPork B\n");
            Assert.True(TraceManagerTests.Save("ImportPLUTraceTempToTrace", true, dir));
            int port;
            Process scale = StandIn(dir, out port);
            try
            {
                Assert.Equal(1, TraceManagerTests.Run(dir, "send", "1", Scales(port)));
            }
            finally
            {
                scale.Kill();
            }
            // Each dumped line is expected as command 39, the record's first four bytes as hex,
            // then the whole 84-byte record, one line per PLU trace in order.
            Assert.Equal(new[] { "39 " + Hex(3 << 10 | 5, "Beef A", 84).Substring(0, 8) + " " + Hex(3 << 10 | 5, "Beef A", 84),
                "39 " + Hex(4 << 10 | 1, "Pork B", 84).Substring(0, 8) + " " + Hex(4 << 10 | 1, "Pork B", 84) },
                File.ReadAllLines(Path.Combine(dir, "scale.txt")));
            Assert.Contains("电子秤1(127.0.0.1)下发成功", Log(dir, "PLUTrace"));
        }

        [Fact]
        public void ProductTraceReachesTheScaleThroughA040AndAScaleNobodyListensOnIsLoggedAsFailed()
        {
            string dir = TraceManagerTests.Folder();
            TraceManagerTests.Run(dir, "ImportTrace", "ab12\tChicken farm 7\n");
            Assert.True(TraceManagerTests.Save("ImportTraceTempToTrace", true, dir));
            // dead is a port with no listener, so the second scale's send fails and both failure
            // lines must be logged.
            int port, dead = GarsaVikTests.FreePort();
            Process scale = StandIn(dir, out port);
            try
            {
                Assert.Equal(1, TraceManagerTests.Run(dir, "send", "0", Scales(port, dead)));
            }
            finally
            {
                scale.Kill();
            }
            // The 172-byte record holds the trace code upper-cased in ASCII at offset 0 and the
            // trace text in UTF-16 from offset 8; its key is the code's first eight bytes,
            // 41423132 followed by four zero bytes.
            var record = new byte[172];
            Encoding.ASCII.GetBytes("AB12").CopyTo(record, 0);
            Encoding.Unicode.GetBytes("Chicken farm 7").CopyTo(record, 8);
            Assert.Equal(new[] { "40 4142313200000000 " + BitConverter.ToString(record).Replace("-", "") }, File.ReadAllLines(Path.Combine(dir, "scale.txt")));
            string log = Log(dir, "Trace");
            Assert.Contains("电子秤1(127.0.0.1)下发成功", log);
            Assert.Contains("电子秤2 ALL：下发错误ConnectError", log);
            Assert.Contains("电子秤2(127.0.0.1)下发失败", log);
        }

        [Fact]
        public void TwoScalesFinishingTogetherBothLogTheirResultOnEverySend()
        {
            string dir = TraceManagerTests.Folder();
            TraceManagerTests.Run(dir, "ImportTrace", "1\tA\n2\tB\n3\tC\n");
            Assert.True(TraceManagerTests.Save("ImportTraceTempToTrace", true, dir));
            int port1, port2;
            // The second scale dumps to its own folder so its records do not mix with the first
            // scale's dump file.
            Process scale1 = StandIn(dir, out port1), scale2 = StandIn(TraceManagerTests.Folder(), out port2);
            try
            {
                for (int i = 0; i < 4; i++)
                    Assert.Equal(1, TraceManagerTests.Run(dir, "send", "0", Scales(port1, port2)));
            }
            finally
            {
                scale1.Kill();
                scale2.Kill();
            }
            string log = Log(dir, "Trace");
            // Splitting on a line and subtracting one counts its occurrences, so each scale must
            // have logged 3 of 3 records on all four sends.
            foreach (string line in new[] { "电子秤1 MT_CMD_A040_UpdateData：共3条，成功3条", "电子秤2 MT_CMD_A040_UpdateData：共3条，成功3条" })
                Assert.Equal(4, log.Split(new[] { line }, StringSplitOptions.None).Length - 1);
        }
    }
}
