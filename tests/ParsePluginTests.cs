using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MTAutoImportConfiguration;
using Xunit;

namespace Tests
{
    // Each parse plug-in (009-012) through an import of the section that selects it and its database output,
    // started as the program in a copy of the run folder (<scale folder>\bin beside Data\Data.sql and Config.ini):
    // the plug-ins read Import.csv beside the program, where the fetch puts it.
    public class ParsePluginTests
    {
        // lines: the source file's lines, "|" between them (a workbook's rows for ParseExcelFile), "#" between
        // imports; more: fields added to FieldList.xml ([ET:]name[=default], PLU by default); encoding: the source file's, with its mark
        // and no line end after the last line. Returns the parse counts and the field errors of the last import's log, then the PLU
        // and ET rows of Data.mdb.
        internal static string Import(string section, string parser, string method, string output, string lines, string more = "", Encoding encoding = null)
        {
            string scale = Path.Combine(Path.GetTempPath(), "pp" + Guid.NewGuid().ToString("N")), dir = Path.Combine(scale, "bin");
            string bin = AppDomain.CurrentDomain.BaseDirectory, config = Path.Combine(dir, "MTAutoImport.config");
            try
            {
                foreach (string file in Directory.GetFiles(bin, "*.*").Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".so")).Select(Path.GetFileName)
                    .Concat(new[] { "MTAutoImport.config", "ParseParam.xml", "Config/Config.ini", "FieldList/FieldList.xml", "../Data/Data.sql", "../Config.ini" }))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                    File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));
                }
                // The section as the version dialog writes it: Std's, with the plug-in and the output named.
                Dictionary<string, string> named = new Dictionary<string, string> { { "ParseAssembly", parser }, { "ParseMethod", "MTParseFile." + method },
                    { "OutputAssembly", output.Substring(0, output.LastIndexOf('.')) }, { "OutputMethod", output } };
                foreach (GeneralConfigElement e in ConfigManager<GeneralConfigElement>.ReadSection(config, "Std").Cast<GeneralConfigElement>().ToList())
                    ConfigManager<GeneralConfigElement>.WriteConfig(config, section, new GeneralConfigElement(e.Key, named.ContainsKey(e.Key) ? named[e.Key] : e.Value));
                string list = Path.Combine(dir, "FieldList", "FieldList.xml"), log = Path.Combine(dir, "MTAutoImport.log");
                File.WriteAllText(list, File.ReadAllText(list).Replace("</FieldList>", string.Concat(more.Split(' ').Where(f => f != "").Select(f => (f.Contains(':') ? f : "PLU:" + f).Split(':', '='))
                    .Select(f => string.Format("<{0}><FieldName>{1}</FieldName><FieldBelongs>{0}</FieldBelongs><FieldDefault>{2}</FieldDefault></{0}>", f[0], f[1], f.Length > 2 ? f[2] : ""))) + "</FieldList>"));
                string source = Path.Combine(dir, "Sample", "PLU.csv");
                Directory.CreateDirectory(Path.GetDirectoryName(source));
                foreach (string text in lines.Split('#'))
                {
                    if (method == "ParseExcelFile")
                    {
                        using (ZipArchive zip = new ZipArchive(File.Create(source), ZipArchiveMode.Create))
                            foreach (string[] part in new[] {
                                new[] { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"In\" sheetId=\"1\" r:id=\"s\"/></sheets></workbook>" },
                                new[] { "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"s\" Target=\"worksheets/in.xml\"/></Relationships>" },
                                new[] { "xl/worksheets/in.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                                    + string.Concat(text.Split('|').Select(l => "<row>" + string.Concat(l.Split(',').Select(v => "<c t=\"inlineStr\"><is><t>" + v + "</t></is></c>")) + "</row>")) + "</sheetData></worksheet>" } })
                                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part[0]).Open()))
                                    writer.Write(part[1]);
                    }
                    else
                        File.WriteAllText(source, text.Replace("|", "\r\n") + (encoding == null ? "\r\n" : ""), encoding ?? new UTF8Encoding(false));
                    File.Delete(log);
                    // The start command: cd bin && mono MTAutoImport.exe <section>
                    Process run = Process.Start(new ProcessStartInfo("mono", "MTAutoImport.exe " + section) { WorkingDirectory = dir, UseShellExecute = false });
                    run.WaitForExit();
                    Assert.Equal(0, run.ExitCode);
                }
                List<string> rows = new List<string> { string.Join(" ", Regex.Matches(File.ReadAllText(log), @"success \d+ error \d+|field:\w+").Cast<Match>()) };
                using (OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(scale, "Data", "Data.mdb")))
                {
                    connection.Open();
                    foreach (string sql in new[] { "select plu_nr, DepartmentNO, EAN_Nr, Art_Bez, Art_Bez2, VK_Preis, stueck, Extra_Text_Nr, DelFlag from bpro_plu_data_rec1a order by plu_nr",
                        "select nr, DepartmentNO, extra_txt from bpro_extra_txt_rec order by nr" })
                        using (OleDbDataReader reader = new OleDbCommand(sql, connection).ExecuteReader())
                            while (reader.Read())
                                rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i])));
                }
                return string.Join("\n", rows);
            }
            finally
            {
                Directory.Delete(scale, true);
            }
        }

        // One line of each is refused (a short line, a wrong command letter) and counted as failed; VALVAVIK skips its header line,
        // refuses an offset that is no number and takes a command letter in either case; PridaRix refuses a code beyond an int.
        [Theory]
        [InlineData("VALVAVIK", "ParseCSVFile", "MTOutputFennoVel_VALVAVIK.OutputFennoVelDatabase", "Command,EAN,,Price,Name,,Weighed,Offset|A,2100420000007,,2.49,Apples,,Y,7|A,2100460000008,x|D,2100440000001,,12.50,Cheese,,N,3|d,2100450000004,,3.10,Plums,,Y,2|C,2100470000002,,1.00,Nuts,,Y,days", "success 3 error 2\n42|0|2100420000007|Apples||2.49|0|0|0\n44|0|2100440000001|Cheese||12.5|1|0|1\n45|0|2100450000004|Plums||3.1|0|0|1")]
        [InlineData("PelnoZo", "ParseExcelFile", "MTOutputFennoVel_PelnoZo.OutputFennoVelDatabase", "0,2000001000017,1,1001,Apples,,G,,,,,249,7|8,,1,1001,Fresh apples|8,,1,1001,from the valley|X,2000003000011,2,1003,Wrong|1,2000002000014,1,1002,Pears,,ST,,,,,1999,0", "success 4 error 1\n1001|1|2000001||Apples|2.49|0|1001|0\n1002|1|2000002||Pears|19.99|1|1002|1\n1001|1|<p font=0>Fresh apples\r\nfrom the valley<p font=0><p font=0><p font=0>")]
        [InlineData("ShenZhenBridaRa", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", "A,,1,,1001,Apples,2000001000017,0,7,2.49,,Fresh apples|X,,2,,1004,Wrong|D,,2,,1003,Cheese,2000001000031,1,3,12.50,,Aged cheese", "success 2 error 1\n1001|1|2000001000017|Apples|Fresh apples|2.49|1|0|0\n1003|2|2000001000031|Cheese|Aged cheese|12.5|0|0|1")]
        [InlineData("PridaRix", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", "100123,Apples,2.49,,0,1,Fresh,apples|100126,Bread|2100420000007,Barcode,1.00,,0,1|10024,Pears,19.99,,1,1|100125,Plums,3.10,,0,1,Fresh,apples", "success 3 error 2\n10024|1|10024|Pears||19.99|1|0|0\n100123|1|100123|Apples||2.49|0|1|0\n100125|1|100125|Plums||3.1|0|1|0\n1|1|<p font=21>Fresh<p font=28>apples<p font=21><p font=21>")]
        public void PluginParsesTheImportOfItsSection(string section, string method, string output, string lines, string result)
        {
            Assert.Equal(result, Import(section, "MTParseFileFor" + section, method, output, lines));
        }

        // The file's encoding is told from its bytes: an empty UTF-16 file (its mark alone), an ANSI file that ends in a letter beyond ASCII.
        [Theory]
        [InlineData(1200, "", "success 0 error 0")]
        [InlineData(28591, "100123,Apples,2.49,,0,1|100127,Café", "success 1 error 1\n100123|1|100123|Apples||2.49|0|0|0")]
        public void PluginTellsTheEncodingOfItsFile(int codePage, string lines, string result)
        {
            Assert.Equal(result, Import("PridaRix", "MTParseFileForPridaRix", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", lines, "", Encoding.GetEncoding(codePage)));
        }
    }
}
