using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GarsaVik;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;

namespace Tests
{
    // The scale agent run through ScaleAgent as its host runs it, against the scale stand-in.
    public class GarsaVikTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder named by a new Guid, and xUnit makes one instance per
        /// test, so tests never share input or output files.
        /// </summary>
        internal readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "garsavik-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// Appended by Run's event handlers; UpdateUntilTheScaleGoesAway also reads its Count from
        /// another thread to time the kill.
        /// </summary>
        internal readonly List<string> events = new List<string>();
        /// <summary>
        /// Written as the CODName of the single scale that Run lists.
        /// </summary>
        internal string codName = "";
        private Process standIn;
        /// <summary>
        /// Called by Run's TransferComplete handler after the event is logged, so a test can act on
        /// the agent from inside that handler; by default it does nothing.
        /// </summary>
        private Action<ScaleAgent> onComplete = a => { };

        public void Dispose()
        {
            if (standIn != null && !standIn.HasExited) standIn.Kill();
            Directory.Delete(dir, true);
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once, so the
            // returned port has nothing listening on it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // The stand-in picks a free port and says which once it listens.
        internal static Process StandIn(string arguments, out int port)
        {
            Process p = Process.Start(new ProcessStartInfo("mono", "ScaleStandIn.exe 0 " + arguments)
                { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true });
            string line = p.StandardOutput.ReadLine();
            p.StandardOutput.BaseStream.CopyToAsync(Stream.Null); // its frame log must not fill the pipe
            // The port is the text after the last colon, e.g. a line ending in ":40123" gives
            // 40123.
            port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
            return p;
        }

        internal int StartStandIn(ScaleTypeEnum type, string options = "")
        {
            // The arguments are the scale type's enum name, a space, then the options.
            standIn = StandIn(type + " " + options, out int port);
            return port;
        }

        private static MTStdCommand Command(string text, ControlTypeEnum control, string guid)
        {
            return new MTStdCommand { CommandText = text, Control = control, MTDataGuid = guid };
        }

        private static MT_CMD_Data<MT_CMD_A012> Vendors(params string[] names)
        {
            // Vendor numbers are positions counted from 1: Vendors("Alpha", "Beta") gives 1 Alpha
            // and 2 Beta, and Vendors("") is a one-item payload for a read.
            return new MT_CMD_Data<MT_CMD_A012> { Items = names.Select((n, i) => new MT_CMD_A012 { VendorNo = i + 1, VendorName = n }).ToArray() };
        }

        // Writes the input files of one scale and runs the agent blocking on them.
        internal bool Run(int port, ScaleTypeEnum listed, params (MTStdCommand command, object data)[] commands)
        {
            string input = Path.Combine(dir, "in"), output = Path.Combine(dir, "out");
            Directory.CreateDirectory(input);
            MTCommonDataExport.ScaleInfoExport(Path.Combine(input, "ScaleList.xml"), new[] {
                new MTStdScaleInfo { ScaleID = 1, DeviceID = "1", NetworkIPAddress = "127.0.0.1", NetworkPort = port, ScaleType = listed, CODName = codName } });
            // Each command's data goes to a file named by its MTDataGuid, the same name the tests
            // later read back under out.
            MTCommonDataExport.CommandDataExport(Path.Combine(input, "1.xml"), commands.Select(c => c.command).ToArray());
            foreach (var c in commands)
                MTStdDataExport.Export(c.command.CommandText, Path.Combine(input, c.command.MTDataGuid + ".xml"), c.data);

            var agent = new ScaleAgent();
            // The handlers log only the command text plus, on completion, the s and f arguments,
            // or the error on failure.
            agent.TransferComplete += () => { events.Add("TransferComplete"); onComplete(agent); };
            agent.ScalePrepareData += (d, c) => events.Add("ScalePrepareData " + c);
            agent.ScaleTransferData += (d, c, t, s, f) => events.Add("ScaleTransferData " + c);
            agent.ScaleTransferComplete += (d, c, t, s, f) => events.Add("ScaleTransferComplete " + c + " " + s + " " + f);
            agent.ScaleTransferError += (d, c, e) => events.Add("ScaleTransferError " + c + " " + e);
            // The out folder is not made here, so anything found under out was written by the
            // agent.
            agent.Run(Path.Combine(input, "ScaleList.xml"), Path.Combine(output, "ScaleList.xml"), false, true);
            return agent.GetResult();
        }

        private MTStdScaleInfo[] OutputScales()
        {
            return MTCommonDataImport.ScaleInfoImport(Path.Combine(dir, "out", "ScaleList.xml"));
        }

        [Fact]
        public void Rl00VendorsUpdateThenReadBack()
        {
            int port = StartStandIn(ScaleTypeEnum.RL00_X600);
            Assert.True(Run(port, ScaleTypeEnum.RL00_X600,
                (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors("Alpha", "Beta", "Gamma")),
                (Command("MT_CMD_A012", ControlTypeEnum.ReadData, "rd"), Vendors(""))));

            // The read command's file under out holds what the scale sent back, parsed with the
            // same entity type used for export.
            var read = (MT_CMD_Data<MT_CMD_A012>)MTStdDataImport.DataImport("MT_CMD_A012", Path.Combine(dir, "out", "rd.xml"), typeof(MT_CMD_Data<MT_CMD_A012>));
            Assert.Equal(new[] { "1 Alpha", "2 Beta", "3 Gamma" }, read.Items.Select(v => v.VendorNo + " " + v.VendorName));
            Assert.Contains("ScalePrepareData MT_CMD_A012_ReadData", events);
            Assert.Contains("ScaleTransferData MT_CMD_A012_UpdateData", events);
            // The two trailing numbers are the handler's s and f arguments: 3 and 0 for the three
            // vendors sent.
            Assert.Contains("ScaleTransferComplete MT_CMD_A012_UpdateData 3 0", events);
            Assert.Contains("ScaleTransferComplete MT_CMD_A012_ReadData 3 0", events);
            Assert.Equal("TransferComplete", events.Last());
            Assert.Equal(1, OutputScales().Single().ScaleID);
        }

        [Fact]
        public void TypeProbeSetsTheScaleType()
        {
            // Listed as an I15, which has no vendor converter: the update works only as the RL00 the scale reports.
            int port = StartStandIn(ScaleTypeEnum.RL00_X650);
            Assert.True(Run(port, ScaleTypeEnum.I15, (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors("Alpha"))));
            Assert.Contains("ScaleTransferComplete MT_CMD_A012_UpdateData 1 0", events);
            // The agent writes the reported type into the output list.
            Assert.Equal(ScaleTypeEnum.RL00_X650, OutputScales().Single().ScaleType);
        }

        [Fact]
        public void ScaleNotListeningIsAConnectError()
        {
            // Nothing listens on a port from FreePort, so the connection fails and the error names
            // ALL instead of a single command.
            Assert.False(Run(FreePort(), ScaleTypeEnum.RL00_X600, (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors("Alpha"))));
            Assert.Contains("ScaleTransferError ALL ConnectError", events);
        }

        [Fact]
        public void CommandNamingNoEntityIsSkipped()
        {
            int port = StartStandIn(ScaleTypeEnum.RL00_X600);
            Assert.True(Run(port, ScaleTypeEnum.RL00_X600,
                (Command("MT_CMD_NONE", ControlTypeEnum.UpdateData, "none"), Vendors("Alpha")),
                (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors("Alpha"))));
            // The unknown command raises no transfer event, and the command after it is still
            // sent.
            Assert.DoesNotContain(events, e => e.StartsWith("ScaleTransfer") && e.Contains("MT_CMD_NONE"));
            Assert.Contains("ScaleTransferComplete MT_CMD_A012_UpdateData 1 0", events);
        }

        [Fact]
        public void StopFromTheTransferCompleteHandlerLeavesTheAgentUsable()
        {
            // Stop there ends the worker that runs the handler, which has nothing left to do.
            ScaleAgent agent = null;
            // Stop runs inside the TransferComplete handler, on the agent's own worker.
            onComplete = a => { agent = a; a.Stop(); };
            int port = StartStandIn(ScaleTypeEnum.RL00_X600);
            Run(port, ScaleTypeEnum.RL00_X600, (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors("Alpha")));
            // A second Stop from another thread must return within 5 seconds, otherwise Wait
            // returns false and the test fails.
            Assert.True(System.Threading.Tasks.Task.Run(() => agent.Stop()).Wait(5000));
        }

        // An update of many vendors during which the scale goes away: the records not sent stay for a resend.
        private bool UpdateUntilTheScaleGoesAway(int records)
        {
            int port = StartStandIn(ScaleTypeEnum.RL00_X600);
            var kill = new System.Threading.Thread(() => { while (events.Count < 2) System.Threading.Thread.Sleep(1); standIn.Kill(); });
            kill.Start();
            // Vendors are named V1 to Vn, and their numbers run 1 to n.
            return Run(port, ScaleTypeEnum.RL00_X600, (Command("MT_CMD_A012", ControlTypeEnum.UpdateData, "up"), Vendors(Enumerable.Range(1, records).Select(n => "V" + n).ToArray())));
        }

        [Fact]
        public void UpdateCutOffKeepsEveryUnsentRecord()
        {
            Assert.False(UpdateUntilTheScaleGoesAway(2000));
            // The third word of the single completion event is its s argument, taken as the number
            // of records sent.
            int sent = int.Parse(events.Single(e => e.StartsWith("ScaleTransferComplete")).Split(' ')[2]);
            // The range rules out a cut at the very start or the very end of the 2000 records.
            Assert.InRange(sent, 8, 1992);
            var unsent = (MT_CMD_Data<MT_CMD_A012>)MTStdDataImport.DataImport("MT_CMD_A012", Path.Combine(dir, "out", "up.xml"), typeof(MT_CMD_Data<MT_CMD_A012>));
            // The kept file must list exactly the records after the sent ones, in order: e.g. 500
            // sent leaves numbers 501 to 2000, 1500 items.
            Assert.Equal(Enumerable.Range(sent + 1, 2000 - sent), unsent.Items.Select(v => v.VendorNo));
        }

        [Fact]
        public void UpdateCutOffWithoutRoomForTheUnsentKeepsTheInput()
        {
            // A folder stands where the error file goes (one in it too: Mono copies a file into a folder).
            Directory.CreateDirectory(Path.Combine(dir, "out", "up.xml", "up.xml"));
            Assert.False(UpdateUntilTheScaleGoesAway(2000));
            Assert.Contains("ScaleTransferError MT_CMD_A012_UpdateData OutputError", events);
            // With no place to write the unsent records, the input data file is kept.
            Assert.True(File.Exists(Path.Combine(dir, "in", "up.xml")));
        }
    }
}
