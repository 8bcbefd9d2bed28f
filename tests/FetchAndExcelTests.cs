/*
 * Checks that fetching the sample by FTP or HTTP, or reading it from a generated workbook, exports
 * the same text as the local CSV import. Import wraps AutoImportTests.InRunFolder, builds an
 * ImportManagerForFile directly, and lets a test edit the copied files before the run and the
 * settings after creation. It returns both export files joined, or null on failure. FetchBy starts
 * a python3 server in the run folder, points Config.ini at it and kills the server afterwards.
 * Workbook writes a minimal xlsx package and switches the parser and sheet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using BrasaLor;
using MTAutoImportManager;
using MTImportConfig;
using Xunit;

namespace Tests
{
    // The "Std" import on a copy of the run files (BaseDir and working folder), fetching Sample\PLU.csv by FTP or
    // HTTP from servers of Debian's python3 on 127.0.0.1, or parsing it as a workbook through the Excel stand-in.
    public class FetchAndExcelTests
    {
        // Export_PLU.csv and Export_ET.csv of a run, or null when the run failed; edit changes the copied files,
        // set changes the settings after they are read.
        private static string Import(Action<string> edit, List<string> errors = null, Action<ImportConfigForFile> set = null)
        {
            string export = null;
            AutoImportTests.InRunFolder(dir =>
            {
                edit(dir);
                ImportManagerForFile manager = new ImportManagerForFile("Std");
                set?.Invoke(MTAutoImportSetting.Setting.Config);
                manager.OnNotify += (s, e) => errors?.Add(e.ErrorInfo);
                // The exports are read by bare name from the working folder InRunFolder set, and
                // inside the job, because the folder is deleted when the job returns.
                export = manager.Execute(null) ? File.ReadAllText("Export_PLU.csv") + File.ReadAllText("Export_ET.csv") : null;
            });
            return export;
        }

        private static string Local()
        {
            // Checking the first row guards the comparisons: two failed runs would both be null
            // and would compare equal.
            string export = Import(dir => { });
            Assert.StartsWith("1001,Apples,2.49,", export);
            return export;
        }

        // Serves the run folder on a free port ({0} in the arguments) until the returned process is killed.
        private static Process Serve(string dir, string args, out int port)
        {
            port = GarsaVikTests.FreePort();
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format(args, port)) { UseShellExecute = false, WorkingDirectory = dir });
            // Polls a TCP connection every 100 ms until the server listens. The filter stops
            // catching once i reaches 100, so roughly ten seconds of refusals let the
            // SocketException escape.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return server; }
                catch (SocketException) when (i < 100) { System.Threading.Thread.Sleep(100); }
            }
        }

        private static string FetchBy(string method, string args, string password, List<string> errors = null, Action<ImportConfigForFile> set = null)
        {
            // Declared outside the lambda so the finally block can kill the server even when an
            // edit or the import throws. It is still null if Serve never ran.
            Process server = null;
            try
            {
                return Import(dir =>
                {
                    server = Serve(dir, args, out int port);
                    AutoImportTests.Replace(dir, "Config/Config.ini", "FetchMethod=Local", "FetchMethod=" + method);
                    AutoImportTests.Replace(dir, "Config/Config.ini", "URL=Sample", "URL=" + method.ToLower() + "://127.0.0.1:" + port + "/Sample");
                    AutoImportTests.Replace(dir, "Config/Config.ini", "UserName=\r\nPassword=", "UserName=scale\r\nPassword=" + password);
                }, errors, set);
            }
            finally { server?.Kill(); }
        }

        private const string Ftp = "-m pyftpdlib -i 127.0.0.1 -p {0} -d . -u scale -P secret";

        [Theory]
        [InlineData("Ftp", Ftp, false)]
        [InlineData("Http", "-m http.server {0} --bind 127.0.0.1", false)]
        [InlineData("Ftp", Ftp, true)]   // the source path written with forward slashes
        public void FetchedFileExportsAsTheLocalOne(string method, string args, bool slashes)
        {
            // The slash case rewrites the source path after the settings are read. It must still
            // export the same text as the local run.
            Assert.Equal(Local(), FetchBy(method, args, "secret", null, c => { if (slashes) c.ImportParam.SourceFilePath = c.ImportParam.SourceFilePath.Replace('\\', '/'); }));
        }

        [Fact]
        public void WrongFtpPasswordFailsTheFetch()
        {
            List<string> errors = new List<string>();
            Assert.Null(FetchBy("Ftp", Ftp, "wrong", errors));
            Assert.Equal(MulUtilty.GetPrompt("Str_GetFileErr"), errors.Last());
        }

        // Sample\PLU.xlsx: an empty first sheet, then the sample CSV's rows (whole numbers as numbers); sheet is read.
        private static void Workbook(string dir, int sheet)
        {
            // Empty values give no cell; the check comes first because "".All(char.IsDigit) is
            // true. All-digit values become numeric cells and others inline strings.
            Func<string, string> cell = v => v == "" ? "" : v.All(char.IsDigit) ? "<c><v>" + v + "</v></c>" : "<c t=\"inlineStr\"><is><t>" + v + "</t></is></c>";
            string rows = string.Concat(File.ReadAllLines(Path.Combine(dir, "Sample", "PLU.csv")).Select(l => "<row>" + string.Concat(l.Split(',').Select(cell)) + "</row>"));
            string rels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">{0}</Relationships>";
            string rel = "<Relationship Id=\"r{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/{1}\" Target=\"{2}\"/>";
            string sheetXml = "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>{0}</sheetData></worksheet>";
            using (ZipArchive zip = new ZipArchive(File.Create(Path.Combine(dir, "Sample", "PLU.xlsx")), ZipArchiveMode.Create))
            {
                // Content types, the package relation to the workbook, a workbook of two sheets
                // (Notes, then PLU), their relations, and the two sheets: the first empty, the
                // second the sample rows.
                foreach (string[] part in new[] {
                    new[] { "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/></Types>" },
                    new[] { "_rels/.rels", string.Format(rels, string.Format(rel, 1, "officeDocument", "xl/workbook.xml")) },
                    new[] { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Notes\" sheetId=\"1\" r:id=\"r1\"/><sheet name=\"PLU\" sheetId=\"2\" r:id=\"r2\"/></sheets></workbook>" },
                    new[] { "xl/_rels/workbook.xml.rels", string.Format(rels, string.Format(rel, 1, "worksheet", "worksheets/sheet1.xml") + string.Format(rel, 2, "worksheet", "worksheets/sheet2.xml")) },
                    new[] { "xl/worksheets/sheet1.xml", string.Format(sheetXml, "") },
                    new[] { "xl/worksheets/sheet2.xml", string.Format(sheetXml, rows) } })
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part[0]).Open()))
                        writer.Write(part[1]);
                }
            }
            AutoImportTests.Replace(dir, "Config/Config.ini", "SourceFileName=PLU.csv", "SourceFileName=PLU.xlsx");
            AutoImportTests.Replace(dir, "MTAutoImport.config", "MTParseFile.ParseCSVFile", "MTParseFile.ParseExcelFile");
            // The copied config has SheetIndex 0. These tests pass 2 for the data sheet and 1 for
            // the empty first sheet.
            AutoImportTests.Replace(dir, "MTAutoImport.config", "key=\"SheetIndex\" value=\"0\"", "key=\"SheetIndex\" value=\"" + sheet + "\"");
        }

        [Fact]
        public void SheetExportsAsTheCsv()
        {
            Assert.Equal(Local(), Import(dir => Workbook(dir, 2)));
        }

        [Fact]
        public void EmptySheetExportsNothing()
        {
            // An empty string, not null, means the run succeeded and wrote two empty exports.
            Assert.Equal("", Import(dir => Workbook(dir, 1)));
        }

        [Fact]
        public void NoteBeyondTheTemplateColumnsLeavesTheRowsValid()
        {
            Assert.Equal(Local(), Import(dir =>
            {
                // Adds an empty cell and a note past the template's columns; the exports must
                // still match the local CSV.
                AutoImportTests.Replace(dir, "Sample/PLU.csv", "part_a", "part_a,,note");
                Workbook(dir, 2);
            }));
        }

        [Fact]
        public void SheetReadInBatchesParsesEachRowOnce()
        {
            // Batches of 2 over the sheet must still give every row exactly once.
            Assert.Equal(Local(), Import(dir => Workbook(dir, 2), null, c => c.ImportParam.ParsedLinesOnce = 2));
        }
    }
}
