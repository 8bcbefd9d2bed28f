/*
 * Tests TraceManager's trace import, save and grid behaviour by running each call inside a fresh
 * application domain whose entry program is an emitted Host.exe, so the code under test finds its
 * plug-ins, database and Config folder in a temporary folder. Folder builds that folder, and Run
 * emits Host.exe once per folder and executes it with arguments. Host's Main hands the arguments
 * back to Call, which dispatches to an import, a column query, a grid scenario or
 * TraceSendTests.Send. Save and Rows then run in the test's own domain against the same folder to
 * persist holding rows and read tables back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using PRIRONOR.RTPO.Contract;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TraceManager's import and save as its window calls them. ImportTraceToDB and the adapters find
    /// their plug-ins, TraceManager.mdb and Config\ beside the entry program, which a test host lacks,
    /// so each import runs in an application domain whose entry program is a small Host.exe in a
    /// folder of its own, as TraceManager.exe is in bin/.
    /// </summary>
    public class TraceManagerTests
    {
        /// <summary>
        /// The import and save methods are found by name on this type and invoked statically by
        /// reflection, so Call and Save hold no compile-time reference to them.
        /// </summary>
        private static readonly Type importer = typeof(TraceManager.FormTraceManager).Assembly.GetType("TraceManager.ImportTraceToDB");

        /// <summary>
        /// Each call makes a new uniquely named folder with an empty Config subfolder, then copies
        /// TraceManager.sql plus any listed files from the test's base directory, keeping relative
        /// paths such as Config\TraceAdapter.ini.
        /// </summary>
        internal static string Folder(params string[] files)
        {
            // A "N" Guid has no dashes, so folders look like tm-<32 hex digits> and never collide
            // between tests.
            string dir = Path.Combine(Path.GetTempPath(), "tm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            foreach (string file in new List<string>(files) { "TraceManager.sql" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            return dir;
        }

        private static string Db(string dir)
        {
            // The connection string points at TraceManager.mdb inside the folder, which is where
            // Rows later opens the same file with SQLite.
            return "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=pw;Data Source=" + dir + "\\TraceManager.mdb";
        }

        /// <summary>Runs Call(args) with dir\Host.exe as the entry program; 1 when the call returned true.</summary>
        internal static int Run(string dir, params string[] args)
        {
            // Host.exe is emitted only when the folder lacks it, so later calls in the same folder
            // reuse the file written by the first.
            string exe = Path.Combine(dir, "Host.exe");
            if (!File.Exists(exe))
            {
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Host"), AssemblyBuilderAccess.Save, dir);
                var type = assembly.DefineDynamicModule("Host", "Host.exe").DefineType("Program", TypeAttributes.Public);
                // Main takes string[] and returns int so ExecuteAssembly can pass the arguments
                // through and hand back Call's result.
                var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
                var il = main.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                // Main's only work is to load its argument array and call the public static Call,
                // returning its value unchanged.
                il.Emit(OpCodes.Call, typeof(TraceManagerTests).GetMethod("Call"));
                il.Emit(OpCodes.Ret);
                type.CreateType();
                assembly.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
                assembly.Save("Host.exe");
            }
            // ApplicationBase stays the test's base directory so the new domain can load this test
            // assembly and TraceManager, while Assembly.GetEntryAssembly inside it reports
            // Host.exe's folder.
            var domain = AppDomain.CreateDomain("Host", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                return domain.ExecuteAssembly(exe, args);
            }
            finally
            {
                // Unloading in finally drops everything the call loaded, so plug-ins and form
                // state never carry over to the next Run, even when the call throws.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The window's calls, in the Host domain: import (ImportTrace/ImportPLUTrace, a file), the grid's visible columns or its new row.</summary>
        public static int Call(string[] args)
        {
            // Every file path below is taken relative to the entry program's folder, which is the
            // temporary folder Run was given.
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (args[0] == "send")
                return TraceSendTests.Send(args);
            if (args[0] == "newrow")
                return NewRowLeftEmpty();
            if (args[0] == "columns")
            {
                int visible = 0;
                // Each column adds one bit, the first column ending up most significant; for nine
                // columns shown, shown, shown, shown, shown, hidden, shown, shown, shown the
                // result is binary 111110111, which is 503.
                foreach (ColumnInfo column in new TraceAdapter_DALROLIX.TraceAdapter().GetControlInfo().Column)
                    visible = visible * 2 + (column.Visible ? 1 : 0);
                return visible;
            }
            // For an import, args[0] is the ImportTraceToDB method name and args[1] the whole
            // trace text, written to trace.txt before the method gets the connection string and
            // that path.
            string file = Path.Combine(dir, "trace.txt");
            File.WriteAllText(file, args[1]);
            return (bool)importer.GetMethod(args[0]).Invoke(null, new object[] { Db(dir), file }) ? 1 : 0;
        }

        /// <summary>
        /// The window with the grid's new row clicked and left empty, the trace type switched there and back, the first
        /// row deleted (Delete key) and the type switched again; 1 when the grid showed every row of its table and the new row.
        /// </summary>
        private static int NewRowLeftEmpty()
        {
            var form = new TraceManager.FormTraceManager();
            // Reads a private instance field of the form by name, giving access to its grid and
            // radio buttons.
            Func<string, object> field = name => form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            var grid = (DataGridView)field("dataGridViewTrace");
            // Showing the form lets the grid build its rows, including the new row, before the
            // current cell is moved there.
            form.Show();
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
            ((RadioButton)field("radioButtonPLUTrace")).Checked = true;
            ((RadioButton)field("radioButtonTrace")).Checked = true;
            // In step means the grid has one row per table row plus the single new row, checked
            // after the two type switches and before the deletion.
            int inStep = grid.Rows.Count == ((System.Data.DataTable)grid.DataSource).Rows.Count + 1 ? 1 : 0;
            grid.Rows[0].Selected = true;
            // The delete and the last type switch are not checked here; the test afterwards reads
            // which rows remain in the table.
            typeof(DataGridView).GetMethod("ProcessDeleteKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Keys.Delete });
            ((RadioButton)field("radioButtonPLUTrace")).Checked = true;
            return inStep;
        }

        internal static bool Save(string method, bool clear, string dir)
        {
            // Save methods take the clear flag first and the connection string second, the reverse
            // of the import methods' file argument order.
            return (bool)importer.GetMethod(method).Invoke(null, new object[] { clear, Db(dir) });
        }

        internal static List<string> Rows(string dir, string sql)
        {
            var rows = new List<string>();
            // The database file is opened directly with SQLite, so the test reads what the import
            // wrote without going through TraceManager.
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, "TraceManager.mdb")))
            {
                connection.Open();
                using (var reader = new SqliteCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        // Each row becomes its values joined by "|", so a row with TraceNo 1001
                        // and TraceInfo A reads "1001|A" when only those columns are selected.
                        rows.Add(string.Join("|", values));
                    }
                }
            }
            return rows;
        }

        [Fact]
        public void BuiltInTraceImportUpdatesKnownTraceNumbersAndSkipsMalformedLines()
        {
            string dir = Folder();
            // The second import reuses trace number 1002 with new text and adds a line without a
            // tab, which must be skipped while the call still returns true.
            Assert.Equal(1, Run(dir, "ImportTrace", "1001\tA\n1002\tB\n1003\tC\n"));
            Assert.Equal(1, Run(dir, "ImportTrace", "1002\tB2\nmalformed\n"));
            Assert.Equal(new[] { "1001|A|0|0", "1002|B2|0|0", "1003|C|0|0" },
                Rows(dir, "select TraceNo,TraceInfo,PLUNo,Quantity from TraceInfo_Temp order by TraceNo"));
        }

        [Fact]
        public void DalrolixPlugInBesideTheProgramTakesOverTheImportAndSetsTheGrid()
        {
            string dir = Folder("TraceAdapter_DALROLIX.dll", "Config\\TraceAdapter.ini".Replace('\\', Path.DirectorySeparatorChar));
            // With the DALROLIX plug-in and its ini present, the import reads comma-separated
            // lines of nine fields instead of tab-separated pairs.
            Assert.Equal(1, Run(dir, "ImportTrace", "2001,2026-12-01,DX-A1,5,Beef,C1,Anna,2,1.5\n2002,2026-12-01,DX-B2,6,Pork,C2,Ben,1,0.5\n"));
            // a known trace code is updated by the next import, a short line skipped
            Assert.Equal(1, Run(dir, "ImportTrace", "2003, 2026-12-02 ,DX-A1,7,Lamb,C3,Cleo,4,2.25\n2004,DX-C3\n"));
            // 2003 shares trace code DX-A1 with 2001 and replaces it, its padded date field is
            // stored trimmed, and the two-field line for 2004 adds nothing.
            Assert.Equal(new[] { "2003|2026-12-02|DX-A1|7|Lamb|C3|Cleo|4|2.25", "2002|2026-12-01|DX-B2|6|Pork|C2|Ben|1|0.5" },
                Rows(dir, "select * from TraceInfo_Temp order by TraceInfo"));
            // TraceNo, TraceInfo, PLUNo, PurchaseDate, PLUName shown, CustomerNo hidden, CustomerName, Quantity, Weight shown.
            Assert.Equal(Convert.ToInt32("111110111", 2), Run(dir, "columns"));
        }

        [Fact]
        public void AnEmptyNewGridRowIsNotKeptOnSwitchingTheTraceTypeAndTheGridStaysInStep()
        {
            // The ini is edited so the grid allows adding rows; without that there is no new row
            // for the scenario to click.
            string ini = Path.Combine("Config", "TraceAdapter.ini"), dir = Folder("TraceAdapter_DALROLIX.dll", ini);
            File.WriteAllText(Path.Combine(dir, ini), File.ReadAllText(Path.Combine(dir, ini)).Replace("AllowUserToAddRows=false", "AllowUserToAddRows=true"));
            Run(dir, "ImportTrace", "2001,2026-12-01,DX-A1,5,Beef,C1,Anna,2,1.5\n2002,2026-12-01,DX-A2,6,Pork,C2,Ben,1,0.5\n");
            Assert.Equal(1, Run(dir, "newrow"));
            // Only 2002 remains, so the delete of the first grid row reached the table, and no row
            // was added from the empty new row.
            Assert.Equal(new[] { "2002" }, Rows(dir, "select TraceNo from TraceInfo_Temp"));
        }

        [Fact]
        public void PluTraceImportsBuiltInAndThroughTheAlbetecPlugIn()
        {
            string plain = Folder(), albetec = Folder("TraceAdapter_Albetec.dll");
            // The built-in import keeps leading zeros as written, giving PLU 007 and trace number
            // 01.
            Assert.Equal(1, Run(plain, "ImportPLUTrace", "007\t01\tX\n8\t1\tY\n"));
            Assert.Equal(1, Run(albetec, "ImportPLUTrace", "007\t01\tX\n8\t1\tY\n"));
            // Through Albetec, 7 matches the PLU stored from 007 and replaces its row, and the
            // line with a non-numeric PLU is skipped.
            Assert.Equal(1, Run(albetec, "ImportPLUTrace", "7\t1\tZ\nmalformed\t1\tW\n"));
            Assert.Equal(new[] { "01|X|007", "1|Y|8" }, Rows(plain, "select TraceNo,TraceInfo,PLUNo from PLUTraceInfo_Temp order by PLUNo"));
            Assert.Equal(new[] { "1|Z|7", "1|Y|8" }, Rows(albetec, "select TraceNo,TraceInfo,PLUNo from PLUTraceInfo_Temp order by PLUNo"));
        }

        [Fact]
        public void AnImportWhoseDatabaseCannotBeOpenedFailsBuiltInAndThroughEitherPlugIn()
        {
            // The three arrays are paired by index: import method, folder built with or without a
            // plug-in, and a line valid for that import.
            string[] imports = { "ImportTrace", "ImportPLUTrace", "ImportTrace", "ImportPLUTrace" };
            string[] dirs = { Folder(), Folder(), Folder("TraceAdapter_DALROLIX.dll"), Folder("TraceAdapter_Albetec.dll") };
            string[] lines = { "1\tA\n", "7\t1\tZ\n", "2001,2026-12-01,DX-A1,5,Beef,C1,Anna,2,1.5\n", "7\t1\tZ\n" };
            for (int i = 0; i < dirs.Length; i++)
            {
                // Removing TraceManager.sql leaves the import without its database, and each
                // import must then return false rather than throw.
                File.Delete(Path.Combine(dirs[i], "TraceManager.sql"));
                Assert.Equal(0, Run(dirs[i], imports[i], lines[i]));
            }
        }

        [Fact]
        public void SaveCopiesTheHoldingRowsAndEmptiesThemClearingTheOldRowsWhenChosen()
        {
            string dir = Folder();
            Run(dir, "ImportTrace", "1\tA\n2\tB\n");
            // Saving without clearing merges holding rows into TraceInfo, so the second save
            // updates trace 2 to B2 and adds 3.
            Assert.True(Save("ImportTraceTempToTrace", false, dir));
            Run(dir, "ImportTrace", "2\tB2\n3\tC\n");
            Assert.True(Save("ImportTraceTempToTrace", false, dir));
            Assert.Equal(new[] { "1|A", "2|B2", "3|C" }, Rows(dir, "select TraceNo,TraceInfo from TraceInfo order by TraceNo"));
            Run(dir, "ImportTrace", "4\tD\n");
            // Saving with clear replaces every old row, leaving only 4|D, and both saves empty the
            // holding table.
            Assert.True(Save("ImportTraceTempToTrace", true, dir));
            Assert.Equal(new[] { "4|D" }, Rows(dir, "select TraceNo,TraceInfo from TraceInfo"));
            Assert.Empty(Rows(dir, "select * from TraceInfo_Temp"));

            Run(dir, "ImportPLUTrace", "3\t5\tP\n");
            Assert.True(Save("ImportPLUTraceTempToTrace", true, dir));
            Assert.Equal(new[] { "5|P|3" }, Rows(dir, "select TraceNo,TraceInfo,PLUNo from PLUTraceInfo"));
            Assert.Empty(Rows(dir, "select * from PLUTraceInfo_Temp"));
        }
    }
}
