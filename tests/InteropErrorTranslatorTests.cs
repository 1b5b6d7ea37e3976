using Belrilor.BrickInterop.CanOpen;
using Xunit;

namespace norlatia.Tests
{
    public class InteropErrorTranslatorTests
    {
        [Fact]
        public void ListedFailureCodeGetsItsOwnText()
        {
            // 0x80070002 is STG_E_FILENOTFOUND
            Assert.Equal("The file was not found.", ErrorTranslator.HRESULTtoMessage(unchecked((int)0x80070002)));
        }

        [Fact]
        public void UnlistedCodeGetsTheDefaultText()
        {
            Assert.Equal("An unknown error occurred.", ErrorTranslator.HRESULTtoMessage(0x12345678));
        }

        [Fact]
        public void SuccessCodeGetsTheSuccessText()
        {
            Assert.Equal("The operation succeeded.", ErrorTranslator.HRESULTtoMessage(0));
        }
    }
}
