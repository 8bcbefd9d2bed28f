/*
 * Runs the "Std" import end to end in a throwaway copy of the run files and checks its exports,
 * notifications, backup, log and failures, plus the sections the FrmConfig dialog saves.
 * InRunFolder copies five files into a new temp folder, points Utility.BaseDir and the working
 * folder at it, runs the test body, then restores both and deletes the copy. Replace edits one
 * copied file, so each test changes a single setting. Import creates the manager through
 * Program.CreateImportManager, overrides the batch size in the shared MTAutoImportSetting.Setting
 * and records each notification as text. All of this state is process-wide, so the tests depend on
 * running one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrasaLor;
using MTAutoImport;
using MTAutoImportManager;
using Xunit;

namespace Tests
{
    // The program's run files (bin/) are copied to a folder of their own, which becomes BaseDir and
    // the working folder (Config.ini names the source file as Sample\PLU.csv).
    public class AutoImportTests
    {
        /// <summary>
        /// Expected Export_PLU.csv for the sample, with "\n" line ends. The fixed-width, lone-quote
        /// and batch tests compare against it too, since each of those inputs must export exactly
        /// these three rows.
        /// </summary>
        private const string ExportPLU = "1001,Apples,2.49,7,1,1,1001\n1002,Pears,19.99,0,0,1,0\n1003,Cheese,12.5,0,0,1,1003\n";

        internal static void InRunFolder(Action<string> job)
        {
            // The "N" format writes the GUID as 32 hex digits without dashes, so every call gets a
            // folder of its own.
            string dir = Path.Combine(Path.GetTempPath(), "ai" + Guid.NewGuid().ToString("N"));
            foreach (string file in new[] { "MTAutoImport.config", "ParseParam.xml", "Config/Config.ini", "FieldList/FieldList.xml", "Sample/PLU.csv" })
            {
                // The file's folder is created first because File.Copy does not create missing
                // folders; the sources come from the test output folder.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            }
            // The old working folder is kept so the finally block can restore it. That block also
            // clears BaseDir and deletes the copy even when the job throws, so a failed assertion
            // leaves nothing behind for the next test.
            string cwd = Environment.CurrentDirectory;
            Utility.BaseDir = dir;
            Environment.CurrentDirectory = dir;
            try { job(dir); }
            finally { Environment.CurrentDirectory = cwd; Utility.BaseDir = null; Directory.Delete(dir, true); }
        }

        internal static void Replace(string dir, string file, string from, string to)
        {
            string path = Path.Combine(dir, file);
            // Asserting the text is present first makes a stale edit fail loudly instead of
            // running the import on unchanged settings. Replace then changes every occurrence, not
            // only the first.
            Assert.Contains(from, File.ReadAllText(path));
            File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
        }

        // The import as the program starts it for "Std"; the notifications as "percent info".
        private static bool Import(List<string> notes, long linesOnce = 10000)
        {
            IImportManager manager = Program.CreateImportManager("Std");
            // Written after the manager is created, into settings shared by the whole process. The
            // default 10000 is far above the sample's three rows, so a plain run parses in one
            // batch; 2 splits the rows into two batches.
            MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce = linesOnce;
            // ProcessInfo and ErrorInfo are joined with no separator, so a note reads as "percent
            // text", for example "100 " followed by the Str_Over prompt.
            manager.OnNotify += (s, e) => notes.Add(e.Percent + " " + e.ProcessInfo + e.ErrorInfo);
            return manager.Execute(null);
        }

        [Fact]
        public void CsvImportWritesThePluAndEtExports()
        {
            InRunFolder(dir =>
            {
                List<string> notes = new List<string>();
                Assert.True(Import(notes));
                // A successful run gives seven notifications and ends at 100 percent with the
                // Str_Over prompt.
                Assert.Equal("100 " + MulUtilty.GetPrompt("Str_Over"), notes.Last());
                Assert.Equal(7, notes.Count);
                Assert.Equal(ExportPLU, File.ReadAllText(Path.Combine(dir, "Export_PLU.csv")));
                Assert.Equal("1,1001,<p font=0>Fresh apples\n1,0,<p font=0>\n1,1003,<p font=0>Aged cheese\n", File.ReadAllText(Path.Combine(dir, "Export_ET.csv")));
            });
        }

        [Fact]
        public void FixedWidthImportCutsTheFieldLengths()
        {
            InRunFolder(dir =>
            {
                // With UseSeperator off, the source is read as padded columns after a header line.
                // The result must still equal ExportPLU, which checks the field lengths the parser
                // cuts.
                Replace(dir, "MTAutoImport.config", "key=\"UseSeperator\" value=\"True\"", "key=\"UseSeperator\" value=\"False\"");
                File.WriteAllText(Path.Combine(dir, "Sample", "PLU.csv"), "header\r\n1001  Apples                   2497   Fresh apples\r\n"
                    + "1002  Pears                   1999\r\n1003  Cheese                  1250noneAged cheese\r\n");
                Assert.True(Import(new List<string>()));
                Assert.Equal(ExportPLU, File.ReadAllText(Path.Combine(dir, "Export_PLU.csv")));
            });
        }

        [Fact]
        public void BackupKeepsACopyOfTheFetchedFile()
        {
            InRunFolder(dir =>
            {
                // Backups are switched on and C:\Bak is moved into the run folder, so the backup
                // is deleted with the copy. It must be a single Import_*.csv whose text equals the
                // source.
                Replace(dir, "MTAutoImport.config", "key=\"IsBackup\" value=\"False\"", "key=\"IsBackup\" value=\"True\"");
                Replace(dir, "MTAutoImport.config", @"C:\Bak", dir + @"\Bak");
                Assert.True(Import(new List<string>()));
                string backup = Directory.GetFiles(Path.Combine(dir, "Bak"), "Import_*.csv").Single();
                Assert.Equal(File.ReadAllText(Path.Combine(dir, "Sample", "PLU.csv")), File.ReadAllText(backup));
            });
        }

        [Fact]
        public void LoneQuoteCellIsKeptAsText()
        {
            InRunFolder(dir =>
            {
                // The cheese ET text becomes a lone apostrophe. The PLU rows must not change, and
                // the ET line must keep the apostrophe as plain text.
                Replace(dir, "Sample/PLU.csv", "Aged cheese", "'");
                Assert.True(Import(new List<string>()));
                Assert.Equal(ExportPLU, File.ReadAllText(Path.Combine(dir, "Export_PLU.csv")));
                Assert.EndsWith("1,1003,<p font=0>'\n", File.ReadAllText(Path.Combine(dir, "Export_ET.csv")));
            });
        }

        [Fact]
        public void FieldListNamingAFieldTwiceFailsWithItsCauseLogged()
        {
            InRunFolder(dir =>
            {
                // Renaming the SellByPrintFlag entry makes Art_Bez appear twice. The run must
                // return false, and the log must name the repeated field.
                Replace(dir, "FieldList/FieldList.xml", "<FieldName>SellByPrintFlag</FieldName>", "<FieldName>Art_Bez</FieldName>");
                Assert.False(Import(new List<string>()));
                Assert.Contains("Art_Bez", File.ReadAllText(Path.Combine(dir, "MTAutoImport.log")));
            });
        }

        // An output that fails the first batch (of two lines).
        public class FirstBatchFails : MTOutput.IOutput
        {
            /// <summary>
            /// Public and nested, so the config can name it by reflection as
            /// Tests.AutoImportTests+FirstBatchFails. It returns false while the succeeded count it
            /// receives is 2 or less.
            /// </summary>
            public bool Output(System.Data.DataSet dataSet, long succeedLines, long failedLines, object Parameters) { return succeedLines > 2; }
        }

        [Fact]
        public void ImportInBatchesOutputsEveryBatch()
        {
            InRunFolder(dir =>
            {
                // Batches of 2 split the three rows, and the export must still hold all of them.
                Assert.True(Import(new List<string>(), 2));
                Assert.Equal(ExportPLU, File.ReadAllText(Path.Combine(dir, "Export_PLU.csv")));

                // An output failing on an earlier batch fails the run.
                Replace(dir, "MTAutoImport.config", "key=\"OutputAssembly\" value=\"MTAutoImportManager\"", "key=\"OutputAssembly\" value=\"Tests\"");
                // The "+" separates a nested type from its outer type in the name reflection
                // resolves; the output assembly was switched to Tests just before.
                Replace(dir, "MTAutoImport.config", "MTOutput.OutputCSVFile", "Tests.AutoImportTests+FirstBatchFails");
                List<string> notes = new List<string>();
                Assert.False(Import(notes, 2));
                Assert.Contains("90 " + MulUtilty.GetPrompt("Str_ParseResultErr"), notes);
            });
        }

        [Fact]
        public void MissingSourceFileFailsTheFetch()
        {
            InRunFolder(dir =>
            {
                // An unknown source name ends at 100 percent on Str_GetFileErr and writes no
                // export.
                Replace(dir, "Config/Config.ini", "SourceFileName=PLU.csv", "SourceFileName=Missing.csv");
                List<string> notes = new List<string>();
                Assert.False(Import(notes));
                Assert.Equal("100 " + MulUtilty.GetPrompt("Str_GetFileErr"), notes.Last());
                Assert.False(File.Exists(Path.Combine(dir, "Export_PLU.csv")));
            });
        }

        // Save on the version dialog; the saved message is a modal box: a timer of its message loop notes and closes it.
        private static List<string> Save(FrmConfig dialog)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks on this thread's message loop, which the modal box keeps
            // running inside PerformClick, so ticks fire while Save blocks. Each tick closes every
            // open form except the dialog, which ends the modal loop and lets PerformClick return.
            Timer timer = new Timer { Interval = 300 };
            // ToList copies the forms first, because closing one changes Application.OpenForms
            // while it is being enumerated.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList()) { shown.Add(f.Text); f.Close(); } };
            timer.Start();
            dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            timer.Stop();
            return shown;
        }

        [Fact]
        public void VersionDialogWritesTickedSectionsAndRemovesUnticked()
        {
            InRunFolder(dir =>
            {
                FrmConfig dialog = new FrmConfig();
                dialog.Show();
                ListView list = dialog.Controls.OfType<ListView>().Single();
                // A fresh config ticks only Std. Items 1 and 19 are the entries the reopened
                // dialog must show as FennoVel and PridaRix, and each Save must show exactly one
                // message.
                Assert.Equal(new[] { "Std" }, list.CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
                list.Items[0].Checked = false;
                list.Items[1].Checked = true;
                list.Items[19].Checked = true;
                Assert.Single(Save(dialog));
                dialog.Close();

                // Started again, it ticks the saved sections, so a second Save keeps them.
                dialog = new FrmConfig();
                dialog.Show();
                list = dialog.Controls.OfType<ListView>().Single();
                Assert.Equal(new[] { "FennoVel", "PridaRix" }, list.CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Single(Save(dialog));
                dialog.Close();
                string config = File.ReadAllText(Path.Combine(dir, "MTAutoImport.config"));
                Assert.Contains("<File>", config);
                Assert.Contains("<PridaRix>", config);
                Assert.DoesNotContain("Std", config);
            });
        }

        [Fact]
        public void StartDelayWaitsItsSecondsOnlyWhenSet()
        {
            InRunFolder(dir =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                Assert.True(Import(new List<string>()));
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30));   // IsStartDelay False: DelayTime 30 not waited
                // The delay is switched on and cut from 30 to 2 seconds, so the second run must
                // take at least 2 seconds.
                Replace(dir, "MTAutoImport.config", "key=\"IsStartDelay\" value=\"False\"", "key=\"IsStartDelay\" value=\"True\"");
                Replace(dir, "MTAutoImport.config", "key=\"DelayTime\" value=\"30\"", "key=\"DelayTime\" value=\"2\"");
                watch.Restart();
                Assert.True(Import(new List<string>()));
                Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(2));
            });
        }
    }
}
