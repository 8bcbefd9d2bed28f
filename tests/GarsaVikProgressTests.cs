using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarsaVik;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.Entity;
using Xunit;

namespace Tests
{
    // The agent's progress window (Run with showWindow), used as its user does, against scale stand-ins.
    public class GarsaVikProgressTests : IDisposable
    {
        /// <summary>
        /// A fresh temp directory per test instance, holding the input files and the agent's
        /// output.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "garsavik-progress-" + Guid.NewGuid())).FullName;
        private readonly List<Process> standIns = new List<Process>();
        /// <summary>
        /// Filled from the agent's threads, so every access locks it.
        /// </summary>
        private readonly List<string> events = new List<string>();
        /// <summary>
        /// One agent per test; the last test runs it twice.
        /// </summary>
        private readonly ScaleAgent agent = new ScaleAgent();
        private Thread run;
        private bool showWindow = true;

        public void Dispose()
        {
            foreach (Process p in standIns) if (!p.HasExited) p.Kill();
            Directory.Delete(dir, true);
        }

        private int StandIn()
        {
            // GarsaVikTests.StandIn starts the process and reports the port it listens on.
            standIns.Add(GarsaVikTests.StandIn("RL00_X600", out int port));
            return port;
        }

        // Scales 11, 12, ... (devices "1", "2", ...) on the given ports, each with one vendor update of
        // `records` records; the agent runs blocking with its window on a thread of its own.
        private void Start(int records, params int[] ports)
        {
            string input = Path.Combine(dir, "in");
            Directory.CreateDirectory(input);
            // Scale IDs start at 11 and device IDs at 1, so row "11" belongs to device "1".
            MTCommonDataExport.ScaleInfoExport(Path.Combine(input, "ScaleList.xml"), ports.Select((port, i) =>
                new MTStdScaleInfo { ScaleID = 11 + i, DeviceID = (1 + i).ToString(), NetworkIPAddress = "127.0.0.1", NetworkPort = port, ScaleType = ScaleTypeEnum.RL00_X600 }).ToArray());
            for (int i = 1; i <= ports.Length; i++)
            {
                // Command file i.xml per device, whose single update points by MTDataGuid at data
                // file g{i}.xml.
                MTCommonDataExport.CommandDataExport(Path.Combine(input, i + ".xml"), new[] { new MTStdCommand { CommandText = "MT_CMD_A012", Control = ControlTypeEnum.UpdateData, MTDataGuid = "g" + i } });
                MTStdDataExport.Export("MT_CMD_A012", Path.Combine(input, "g" + i + ".xml"), new MT_CMD_Data<MT_CMD_A012>
                    { Items = Enumerable.Range(1, records).Select(n => new MT_CMD_A012 { VendorNo = n, VendorName = "V" + n }).ToArray() });
            }
            // The first handler argument is recorded, and the tests match it against the device
            // IDs.
            agent.ScaleTransferData += (d, c, t, s, f) => { lock (events) events.Add("Data " + d); };
            agent.ScaleTransferComplete += (d, c, t, s, f) => { lock (events) events.Add("Complete " + d); };
            // Run blocks until the window closes, so run.Join tells when the agent has finished.
            run = new Thread(() => agent.Run(Path.Combine(input, "ScaleList.xml"), Path.Combine(dir, "out", "ScaleList.xml"), showWindow, true));
            run.Start();
        }

        private int Count(string e)
        {
            lock (events) return events.Count(x => x == e);
        }

        private void WaitFor(Func<bool> condition)
        {
            // Polls every 100 ms for up to 600 tries, about 60 seconds, then asserts once more so
            // that a timeout fails the test.
            for (int i = 0; i < 600 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        private Form Window()
        {
            // The field still holds the form after Run returns, which the last test uses to keep
            // the first window.
            return (Form)typeof(ScaleAgent).GetField("_frmProgress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(agent);
        }

        private void Click(string button, string selectScaleID = null)
        {
            Form form = Window();
            // Invoke runs the selection and the click on the form's own thread.
            form.Invoke(new Action(() =>
            {
                // A row is selected only if its scale ID matches, so a null ID selects none, as
                // for btnClose.
                foreach (ListViewItem item in ((ListView)form.Controls["lvProgress"]).Items) item.Selected = item.SubItems[0].Text == selectScaleID;
                ((Button)form.Controls[button]).PerformClick();
            }));
        }

        // Status column of each row, by scale ID.
        private Dictionary<string, string> Rows()
        {
            // Sub-item 0 holds the scale ID and sub-item 6 the status text.
            return ((ListView)Window().Controls["lvProgress"]).Items.Cast<ListViewItem>().ToDictionary(i => i.SubItems[0].Text, i => i.SubItems[6].Text);
        }

        [Fact]
        public void TwoScalesCompleteAndTheWindowClosesItself()
        {
            Start(40, StandIn(), StandIn());
            // Run returns within 60 seconds with no click, so the window closed by itself.
            Assert.True(run.Join(60000));
            Assert.True(agent.GetResult());
            Assert.Equal(new Dictionary<string, string> { ["11"] = "Transfer complete", ["12"] = "Transfer complete" }, Rows());
        }

        [Fact]
        public void StopStopsTheSelectedScaleOnly()
        {
            // 4000 records keep both transfers running long enough to click Stop in the middle.
            Start(4000, StandIn(), StandIn());
            WaitFor(() => Count("Data 1") > 0 && Count("Data 2") > 0);
            Click("btnStop", "12");
            // Half a second lets data events already under way for device 2 arrive before its
            // count is taken.
            Thread.Sleep(500);
            int stopped = Count("Data 2");
            WaitFor(() => Count("Complete 1") == 1);
            // Device 2 sent no more data after the stop, while device 1 went on to complete.
            Assert.Equal(stopped, Count("Data 2"));
            Assert.True(run.IsAlive);   // the stopped scale never reports, so the window stays open
            Click("btnClose");
            Assert.True(run.Join(10000));
            Assert.False(agent.GetResult());
        }

        [Fact]
        public void CloseStopsAllScales()
        {
            Start(4000, StandIn(), StandIn());
            WaitFor(() => Count("Data 1") > 0 && Count("Data 2") > 0);
            Click("btnClose");
            Assert.True(run.Join(10000));
            // Counts taken once Run returned must not grow over the next second, showing that no
            // transfer kept going.
            int data = Count("Data 1") + Count("Data 2");
            Thread.Sleep(1000);
            Assert.Equal(data, Count("Data 1") + Count("Data 2"));
            Assert.Equal(0, Count("Complete 1") + Count("Complete 2"));
            Assert.False(agent.GetResult());
        }

        [Fact]
        public void ScaleNotReachableShowsTheErrorText()
        {
            Start(1, GarsaVikTests.FreePort());
            Assert.True(run.Join(60000));
            Assert.Equal("Cannot connect to the scale", Rows()["11"]);
            Assert.False(agent.GetResult());
        }

        [Fact]
        public void RunWithoutWindowAfterOneWithItShowsNone()
        {
            int port = StandIn();
            Start(1, port);
            Assert.True(run.Join(60000));
            // The first run's form, kept to check that the second run adds nothing to it.
            Form first = Window();
            showWindow = false;
            Start(1, port);
            Assert.True(run.Join(60000));
            Assert.True(agent.GetResult());
            // Still one row: the run without a window put nothing into the first form.
            Assert.Single(((ListView)first.Controls["lvProgress"]).Items);
        }
    }
}
