using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BrasaLor;
using MTAutoImportConfiguration;
using Xunit;

namespace Tests
{
    // Each parse plug-in (009-012) through an import of its section, started as the program in bin/: the
    // plug-ins read Import.csv beside it, where the fetch puts it. bin/'s config and Config.ini are restored.
    public class ParsePluginTests
    {
        // lines: the source file's lines, "|" between them (a workbook's rows for ParseExcelFile). The
        // section is Std's with the plug-in as ParseAssembly. Returns the parse counts and Export_PLU.csv.
        private static string Import(string section, string method, string lines)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, src = Path.Combine(Path.GetTempPath(), "pp" + Guid.NewGuid().ToString("N"));
            string[] shipped = { "MTAutoImport.config", Path.Combine("Config", "Config.ini") };
            Directory.CreateDirectory(Path.Combine(src, "Data"));
            foreach (string file in shipped)
                File.Copy(Path.Combine(bin, file), Path.Combine(src, Path.GetFileName(file)));
            try
            {
                if (method == "ParseExcelFile")
                {
                    using (ZipArchive zip = new ZipArchive(File.Create(Path.Combine(src, "In")), ZipArchiveMode.Create))
                        foreach (string[] part in new[] {
                            new[] { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"In\" sheetId=\"1\" r:id=\"s\"/></sheets></workbook>" },
                            new[] { "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"s\" Target=\"worksheets/in.xml\"/></Relationships>" },
                            new[] { "xl/worksheets/in.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                                + string.Concat(lines.Split('|').Select(l => "<row>" + string.Concat(l.Split(',').Select(v => "<c t=\"inlineStr\"><is><t>" + v + "</t></is></c>")) + "</row>")) + "</sheetData></worksheet>" } })
                            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part[0]).Open()))
                                writer.Write(part[1]);
                }
                else
                    File.WriteAllText(Path.Combine(src, "In"), lines.Replace("|", "\r\n") + "\r\n");
                File.Copy(Path.Combine(bin, "..", "stubs", "OleDb", "Data.sql"), Path.Combine(src, "Data", "Data.sql"));
                foreach (string[] key in new[] { new[] { "URL", src }, new[] { "SourceFileName", "In" }, new[] { "DbFilePath", src } })
                    Utility.WriteIniData("Import", key[0], key[1], Utility.ConfigIniPath);
                ConfigCollection<GeneralConfigElement> std = ConfigManager<GeneralConfigElement>.ReadSection(Utility.ConfigFilePath, "Std");
                for (int i = 0; i < std.Count; i++)
                    ConfigManager<GeneralConfigElement>.WriteConfig(Utility.ConfigFilePath, section, new GeneralConfigElement(std[i].Key,
                        std[i].Key == "ParseAssembly" ? "MTParseFileFor" + section : std[i].Key == "ParseMethod" ? "MTParseFile." + method : std[i].Value));

                // The program's own start: the entry assembly's folder is bin/, where 010 and 011 read.
                Process run = Process.Start(new ProcessStartInfo("mono", "MTAutoImport.exe " + section) { UseShellExecute = false, WorkingDirectory = bin });
                run.WaitForExit();
                Assert.Equal(0, run.ExitCode);
                return File.ReadAllText(Path.Combine(bin, "MTAutoImport.log")).Split(':').Last().Trim() + "\n" + File.ReadAllText(Path.Combine(bin, "Export_PLU.csv"));
            }
            finally
            {
                foreach (string file in shipped)
                    File.Copy(Path.Combine(src, Path.GetFileName(file)), Path.Combine(bin, file), true);
                Directory.Delete(src, true);
            }
        }

        // One line of each is refused (a short line, a wrong command letter) and counted as failed.
        [Theory]
        [InlineData("VALVAVIK", "ParseCSVFile", "A,2100420000007,,2.49,Apples,,Y,7|A,2100460000008,x|D,2100440000001,,12.50,Cheese,,N,3",
            "success 2 error 1\n0,42,2100420000007,2.49,Apples,0,7,0\n1,44,2100440000001,12.5,Cheese,1,3,0\n")]
        [InlineData("PelnoZo", "ParseExcelFile", "0,2000001000017,1,1001,Apples,,1,,,,,249,7|8,,1,1001,Fresh apples|X,2000003000011,2,1003,Wrong|1,2000002000014,1,1002,Pears,,0,,,,,1999,0",
            "success 3 error 1\n0,1,1001,2000001,Apples,1,249,7,1001\n1,1,1002,2000002,Pears,0,1999,0,1002\n")]
        [InlineData("ShenZhenBridaRa", "ParseCSVFile", "A,,1,,1001,Apples,2000001000017,0,7,2.49,,Fresh apples|X,,2,,1004,Wrong|D,,2,,1003,Cheese,2000001000031,1,3,12.50,,Aged cheese",
            "success 2 error 1\n0,1,1001,Apples,2000001000017,1,7,2.49,Fresh apples,0\n1,2,1003,Cheese,2000001000031,0,3,12.5,Aged cheese,0\n")]
        [InlineData("PridaRix", "ParseCSVFile", "100123,Apples,2.49,,0,1,Fresh,apples|100126,Bread|10024,Pears,19.99,,1,1",
            "success 2 error 1\n100123,100123,Apples,2.49,0,1,1,1,0\n10024,10024,Pears,19.99,1,1,0,4,0\n")]
        public void PluginParsesTheImportOfItsSection(string section, string method, string lines, string result)
        {
            Assert.Equal(result, Import(section, method, lines));
        }
    }
}
