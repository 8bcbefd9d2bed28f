using System.Globalization;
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
    }
}
