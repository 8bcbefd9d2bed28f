using System.IO;
using PRIRONOR.RTPO.Contract;
using Xunit;

namespace Tests
{
    public class ContractTests
    {
        [Fact]
        public void IniFileAccessorReadsKeysOfSections()
        {
            var ini = new INIFileAccessor(new StringReader("; comment\n[TraceNo]\nReadOnly=1\nVisible = 0\n[Other]\nKey=V\n"), true);
            Assert.Equal("1", ini.GetValue("TraceNo", "ReadOnly"));
            Assert.Equal("0", ini.GetValue("TraceNo", "Visible"));
            Assert.Equal("dflt", ini.GetValue("Other", "Missing", "dflt"));
            var saved = new StringWriter();
            ini.SaveToStream(saved);
            Assert.Equal("V", new INIFileAccessor(new StringReader(saved.ToString()), true).GetValue("Other", "Key"));
        }
    }
}
