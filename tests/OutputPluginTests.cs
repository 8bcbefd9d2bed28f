using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MTAutoImportConfiguration;
using Xunit;

namespace Tests
{
    // Each database output as an import section selects it, fed by 004's CSV parser, run by the program's
    // start in a copy of the run folder: <scale folder>\bin beside the scale's Data\Data.sql and Config.ini.
    public class OutputPluginTests
    {
        private const string Fields = "plu_nr:PLU,EAN_Nr:PLU,Art_Bez:PLU,Art_Bez2:PLU,VK_Preis:PLU,DepartmentNO:PLU+ET,Extra_Text_Nr:PLU+ET,extra_text:ET,extra_txt:ET,part_a:ET";
        // The fields the outputs read beyond the shipped field list: table, name, default, relation.
        private const string MoreFields = "PLU EAN_Nr,PLU Art_Bez2,PLU Wgr,PLU VK_Preis2,PLU PriceRuleNr,PLU Stueck 1,PLU Tara_Nr,PLU ByCounts,PLU Fest_Gew,PLU Label_Nr,"
            + "PLU Label_Nr2,PLU Verk_Dat_Offset,PLU PackOnPrintFlag,PLU BestBeforeFlag,PLU PriceOpenFlag,PLU DiscountFlag,PLU NF_Nr,PLU SafeHandlingID,PLU GraphicID,"
            + "PLU StoreLogoID,PLU Barcode_No,PLU DelFlag 0,ET part_b,ET part_c,ET part_d,ET font_a 0,ET font_b 0,ET font_c 0,ET font_d 0,ET extra_txt,ET extra_text,ET nr 0 ExtraNrRelation";
        private const string Csv = "plu,ean,name,name2,price,dep,et,text,tagged,part\n"
            + "1,2000001000001,Apple,Apple red,199,1,11,Fresh apples,<p font=21>Fresh apples,Fresh apples\n"
            + "2,2000002000001,Pear,Pear green,250,1,12,Ripe pears,<p font=21>Ripe pears,Ripe pears\n"
            + "3,2000003000001,Plum,Plum blue,300,1,0,,,\n";
        private const string BadRow = "9999999999,2000009000001,Fig,Fig,100,1,0,,,\n";

        // Imports the csv twice (the second time with the pear's price changed) through the section `code`
        // that selects `output` (assembly name = namespace); returns the PLU rows and the ET rows and log.
        private static string[] ImportTwice(string code, string output, string csv)
        {
            string scale = Path.Combine(Path.GetTempPath(), "op" + Guid.NewGuid().ToString("N")), dir = Path.Combine(scale, "bin");
            string bin = AppDomain.CurrentDomain.BaseDirectory, config = Path.Combine(dir, "MTAutoImport.config");
            IEnumerable<string> program = new[] { "*.dll", "*.exe", "*.exe.config", "*.so" }.SelectMany(p => Directory.GetFiles(bin, p)).Select(Path.GetFileName);
            try
            {
                foreach (string file in program.Concat(new[] { "MTAutoImport.config", "Config/Config.ini", "FieldList/FieldList.xml", "Sample/PLU.csv", "../Data/Data.sql", "../Config.ini" }))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                    File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));
                }
                string path = Path.Combine(dir, "FieldList", "FieldList.xml"), list = "";
                foreach (string[] f in MoreFields.Split(',').Select(f => (f + "  ").Split(' ')))
                    list += string.Format("<{0}><FieldName>{1}</FieldName><FieldBelongs>{0}</FieldBelongs><FieldDefault>{2}</FieldDefault><FieldRelation>{3}</FieldRelation></{0}>",
                        f[0], f[1], f[2], f[3] == "" ? "" : "MTImportConfig.Relation." + f[3]);
                File.WriteAllText(path, File.ReadAllText(path).Replace("</FieldList>", list + "</FieldList>"));
                File.WriteAllText(Path.Combine(dir, "ParseParam.xml"), "<ParseParamDS>" + string.Concat(Fields.Split(',').Select(f =>
                    "<FileFormat><FieldName>" + f.Split(':')[0] + "</FieldName><FieldBelongs>" + f.Split(':')[1].Replace('+', ',') + "</FieldBelongs></FileFormat>")) + "</ParseParamDS>");
                foreach (GeneralConfigElement e in ConfigManager<GeneralConfigElement>.ReadSection(config, "Std").Cast<GeneralConfigElement>().ToList())
                    ConfigManager<GeneralConfigElement>.WriteConfig(config, code, new GeneralConfigElement(e.Key,
                        e.Key == "OutputAssembly" ? output : e.Key == "OutputMethod" ? output + (output.Contains("AutoDown") ? ".OutputAutoDownDatabase" : ".OutputFennoVelDatabase") : e.Value));
                foreach (string text in new[] { csv, csv.Replace("Pear green,250", "Pear green,260") })
                {
                    File.WriteAllText(Path.Combine(dir, "Sample", "PLU.csv"), text);
                    // The start command: cd bin && mono MTAutoImport.exe <code>
                    Process run = Process.Start(new ProcessStartInfo("mono", "MTAutoImport.exe " + code) { WorkingDirectory = dir, UseShellExecute = false });
                    run.WaitForExit();
                    Assert.Equal(0, run.ExitCode);
                }
                List<string> rows = new List<string>();
                using (OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(scale, "Data", "Data.mdb")))
                {
                    connection.Open();
                    foreach (string sql in new[] { "select plu_nr, VK_Preis, Art_Bez, Art_Bez2 from bpro_plu_data_rec1a order by plu_nr", "select nr, extra_txt from bpro_extra_txt_rec order by nr" })
                        using (OleDbDataReader reader = new OleDbCommand(sql, connection).ExecuteReader())
                            while (reader.Read())
                                rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i])));
                }
                rows.Add(File.ReadAllText(Path.Combine(dir, "MTAutoImport.log")));
                return rows.ToArray();
            }
            finally
            {
                Directory.Delete(scale, true);
            }
        }

        [Fact]
        public void PelnoZo001WritesPricesInMinorUnitsAndSkipsAPluNumberOutOfRange()
        {
            string[] rows = ImportTwice("PelnoZo", "MTOutputFennoVel_PelnoZo", Csv + BadRow);
            Assert.Equal(new[] { "1|1.99||Apple red", "2|2.6||Pear green", "3|3||Plum blue", "11|<p font=0>Fresh apples<p font=0><p font=0><p font=0>", "12|<p font=0>Ripe pears<p font=0><p font=0><p font=0>" }, rows.Take(5));
            Assert.Contains("field:plu_nr", rows[5]);
        }

        [Fact]
        public void PridaRix005WritesTheTaggedTextAndSkipsAPluNumberOutOfRange()
        {
            string[] rows = ImportTwice("PridaRix", "MTOutputAutoDown_PridaRix", Csv + BadRow);
            Assert.Equal(new[] { "1|199|Apple|Apple red", "2|260|Pear|Pear green", "3|300|Plum|Plum blue", "11|<p font=21>Fresh apples", "12|<p font=21>Ripe pears" }, rows.Take(5));
            Assert.Contains("field:plu_nr", rows[5]);
        }

        [Fact]
        public void FennoVel006WritesTheEtRowsThatHaveText()
        {
            string[] rows = ImportTwice("FennoVel", "MTOutputFennoVel", Csv);
            Assert.Equal(new[] { "1|199|Apple|Apple red", "2|260|Pear|Pear green", "3|300|Plum|Plum blue", "11|<p font=0>Fresh apples<p font=0><p font=0><p font=0>", "12|<p font=0>Ripe pears<p font=0><p font=0><p font=0>" }, rows.Take(5));
        }

        [Fact]
        public void Valvavik007WritesPluAndEt()
        {
            string[] rows = ImportTwice("VALVAVIK", "MTOutputFennoVel_VALVAVIK", Csv);
            Assert.Equal(new[] { "1|199|Apple|Apple red", "2|260|Pear|Pear green", "3|300|Plum|Plum blue", "11|<p font=21>Fresh apples", "12|<p font=21>Ripe pears" }, rows.Take(5));
        }

        [Fact]
        public void BrimeNex008WritesPluAndEt()
        {
            string[] rows = ImportTwice("BrimeNex", "MTOutputFennoVel_BrimeNex", Csv);
            Assert.Equal(new[] { "1|199|Apple|", "2|260|Pear|", "3|300|Plum|", "11|<p font=21>Fresh apples", "12|<p font=21>Ripe pears" }, rows.Take(5));
        }
    }
}
