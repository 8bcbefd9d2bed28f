using Xunit;

namespace Tests
{
    // Each database output through the section that selects it and that section's parser, imported twice: the second
    // time a changed price (a 2 put before it) updates its row. A row breaking a field rule (a PLU number out of range)
    // is skipped and logged, once for the FennoVel outputs and once for AutoDown. 008, fed by 004's parser, gets PLU
    // rows only: an ET extra_txt can't be mapped from the file, MulPrompt having no caption for it.
    public class OutputPluginTests
    {
        // The fields 006 and 008 read that the shipped field list lacks, but for the piece count, the delete flag and 008's extra_txt.
        const string Fields = "EAN_Nr Art_Bez2 Wgr VK_Preis2 PriceRuleNr Tara_Nr ByCounts Fest_Gew Label_Nr Label_Nr2 Verk_Dat_Offset PackOnPrintFlag BestBeforeFlag PriceOpenFlag DiscountFlag NF_Nr SafeHandlingID GraphicID Barcode_No ";
        const string BrimeNex = Fields + "StoreLogoID ET:nr ET:part_b ET:part_c ET:part_d ET:font_a ET:font_b ET:font_c ET:font_d ";

        [Theory]
        [InlineData("FennoVel", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel.OutputFennoVelDatabase", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,Fresh apples|2,Pear,250,7,Ripe pears|3,Plum,300,7,|9999999999,Fig,100,7,", "250",
            "success 4 error 0 field:plu_nr\n1|1||Apple||1.99|0|1|0\n2|1||Pear||22.5|0|2|0\n3|1||Plum||3|0|0|0\n1|1|<p font=0>Fresh apples\n2|1|<p font=0>Ripe pears")]
        [InlineData("FennoVelBrimeNex", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel_BrimeNex.OutputFennoVelDatabase", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,|2,Pear,250,7,|3,Plum,300,7,|9999999999,Fig,100,7,", "250",
            "success 4 error 0 field:plu_nr\n1|1||Apple||1.99|1||0\n2|1||Pear||22.5|1||0\n3|1||Plum||3|1||0")]
        [InlineData("PridaRix", "MTParseFileForPridaRix", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", "100123,Apples,2.49,,0,1,Fresh,apples|100124,Pears,1.99,,0,1,Ripe,pears|100125,Plums,3.10,,0,1|123456789,Figs,1.00,,0,1", "1.99",
            "success 4 error 0 field:plu_nr\n100123|1|100123|Apples||2.49|0|1|0\n100124|1|100124|Pears||21.99|0|2|0\n100125|1|100125|Plums||3.1|0|0|0\n1|1|<p font=21>Fresh<p font=28>apples<p font=21><p font=21>\n2|1|<p font=21>Ripe<p font=28>pears<p font=21><p font=21>")]
        [InlineData("VALVAVIK", "MTParseFileForVALVAVIK", "ParseCSVFile", "MTOutputFennoVel_VALVAVIK.OutputFennoVelDatabase", "A,2100420000007,,2.49,Apples,,Y,7|A,2100430000004,,3.10,Pears,,Y,7|A,2100440000001,,12.50,Cheese,,N,3", "3.10",
            "success 3 error 0\n42|0|2100420000007|Apples||2.49|0|0|0\n43|0|2100430000004|Pears||23.1|0|0|0\n44|0|2100440000001|Cheese||12.5|1|0|0")]
        [InlineData("PelnoZo", "MTParseFileForPelnoZo", "ParseExcelFile", "MTOutputFennoVel_PelnoZo.OutputFennoVelDatabase", "0,2000001000017,1,1001,Apples,,G,,,,,249,7|8,,1,1001,Fresh apples|0,2000002000014,1,1002,Pears,,ST,,,,,1999,0|8,,1,1002,Ripe pears|0,2000003000011,1,1003,Plums,,G,,,,,310,0", "1999",
            "success 5 error 0\n1001|1|2000001||Apples|2.49|0|1001|0\n1002|1|2000002||Pears|219.99|1|1002|0\n1003|1|2000003||Plums|3.1|0|1003|0\n1001|1|<p font=0>Fresh apples<p font=0><p font=0><p font=0>\n1002|1|<p font=0>Ripe pears<p font=0><p font=0><p font=0>")]
        public void OutputUpdatesTheRowOfAChangedPrice(string section, string parser, string method, string output, string lines, string price, string result)
        {
            Assert.Equal(result, ParsePluginTests.Import(section, parser, method, output, lines + "#" + lines.Replace(price, "2" + price),
                section == "FennoVelBrimeNex" ? BrimeNex + "stueck=1 DelFlag ET:extra_txt" : section == "FennoVel" ? Fields + "stueck DelFlag" : ""));
        }

        // Rows that pass the field rules are written though a field is awkward: a price above 999.99 in cents (001), an
        // empty flag (005), an empty PLU or text number or piece count (008). A row whose piece count, delete flag
        // (on an update) or ET department can't be stored is skipped and logged, and the rest of the import is written.
        [Theory]
        [InlineData("PelnoZo", "MTParseFileForPelnoZo", "ParseExcelFile", "MTOutputFennoVel_PelnoZo.OutputFennoVelDatabase", "", "0,2000002000014,1,1002,Ham,,ST,,,,,150000,0|8,,x,1002,Smoked ham",
            "success 2 error 0 field:DepartmentNO\n1002|1|2000002||Ham|1500|1|1002|0")]
        [InlineData("PridaRix", "MTParseFileForPridaRix", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", "", "100123,Apples,2.49,,0,1,Fresh,apples|100124,Crates,9.99,,300,1|100125,Plums,3.10,,0,x,Ripe,plums|100126,Pears,1.99,,0,1",
            "success 4 error 0 field:stueck field:DepartmentNO field:DepartmentNO\n100123|1|100123|Apples||2.49|0|1|0\n100126|1|100126|Pears||1.99|0|0|0\n1|1|<p font=21>Fresh<p font=28>apples<p font=21><p font=21>")]
        [InlineData("VALVAVIK", "MTParseFileForPridaRix", "ParseCSVFile", "MTOutputFennoVel_VALVAVIK.OutputFennoVelDatabase", "", "100123,Apples,2.49,,0,1,Fresh,apples|100124,Crates,9.99,,300,1|100125,Plums,3.10,,0,x,Ripe,plums|100126,Pears,1.99,,0,1",
            "success 4 error 0 field:stueck field:DepartmentNO field:DepartmentNO\n100123|1|100123|Apples||2.49|0|1|0\n100126|1|100126|Pears||1.99|0|0|0\n1|1|<p font=21>Fresh<p font=28>apples<p font=21><p font=21>")]
        [InlineData("PridaRix", "MTAutoImportManager", "ParseCSVFile", "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase", "pr_ue_schr rab_zul", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,",
            "success 1 error 0\n1|1||Apple||1.99|0|0|0")]
        [InlineData("FennoVel", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel.OutputFennoVelDatabase", Fields + "stueck=300 DelFlag", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,Fresh apples|9999999999,Fig,100,7,Dried figs",
            "success 2 error 0 field:stueck field:plu_nr field:nr\n1|1|<p font=0>Fresh apples")]
        [InlineData("FennoVel", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel.OutputFennoVelDatabase", Fields + "stueck DelFlag=300", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,",
            "success 1 error 0 field:DelFlag")]
        [InlineData("FennoVelBrimeNex", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel_BrimeNex.OutputFennoVelDatabase", BrimeNex + "stueck DelFlag=300 ET:extra_txt=Text",
            "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,|,Kiwi,120,7,#plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,|,Kiwi,120,7,",
            "success 2 error 0 field:DelFlag field:DelFlag\n0|1||Kiwi||1.2|0||\n1|1||Apple||1.99|0||\n0|1|Text")]
        [InlineData("FennoVelBrimeNex", "MTAutoImportManager", "ParseCSVFile", "MTOutputFennoVel_BrimeNex.OutputFennoVelDatabase", BrimeNex + "stueck=300 DelFlag ET:extra_txt", "plu_nr,Art_Bez,VK_Preis,Halt_Dat_Offset,part_a|1,Apple,199,7,",
            "success 1 error 0 field:stueck")]
        public void OutputSkipsOnlyTheRowsItCannotStore(string section, string parser, string method, string output, string more, string lines, string result)
        {
            Assert.Equal(result, ParsePluginTests.Import(section, parser, method, output, lines, more));
        }
    }
}
