using System;
using System.Globalization;
using System.IO;
using System.Threading;
using BrasaLor;
using Xunit;

namespace Tests
{
    public class BrasaLorTests
    {
        [Fact]
        public void PromptComesFromTheNeutralResource()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("Artikel 1", MulUtilty.GetPrompt("Field_Art_Bez"));
            Assert.Null(MulUtilty.GetPrompt("No_Such_Key"));
        }

        // Utility builds the ini path with backslashes from BaseDir, as on Windows.
        private static string WithIni(string text, Action<string> job)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ini" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            File.WriteAllText(Path.Combine(dir, "Config", "Config.ini"), text);
            Utility.BaseDir = dir;
            try { job(Utility.ConfigIniPath); return File.ReadAllText(Path.Combine(dir, "Config", "Config.ini")); }
            finally { Utility.BaseDir = null; Directory.Delete(dir, true); }
        }

        [Fact]
        public void ReadIniDataGivesTheKeyOrTheDefault()
        {
            WithIni("[Other]\r\nFetchMethod=Ftp\r\n[Import]\r\nFetchMethod = Local \r\n", ini =>
            {
                Assert.Equal("Local", Utility.ReadIniData("Import", "FetchMethod", "Ftp", ini));
                Assert.Equal("2500", Utility.ReadIniData("Import", "EtMaxLength", "2500", ini));
            });
        }

        [Fact]
        public void WriteIniDataChangesOrAddsTheKey()
        {
            string text = WithIni("[Import]\r\nURL=a\r\nPLUFileName=PLU.csv\r\n", ini =>
            {
                Assert.True(Utility.WriteIniData("Import", "URL", "b", ini));
                Assert.True(Utility.WriteIniData("ET", "MaxLength", "500", ini));
                Assert.Equal("b", Utility.ReadIniData("Import", "URL", "", ini));
                Assert.Equal("500", Utility.ReadIniData("ET", "MaxLength", "", ini));
            });
            Assert.Equal("[Import]\r\nURL=b\r\nPLUFileName=PLU.csv\r\n[ET]\r\nMaxLength=500\r\n", text);
        }
    }
}
