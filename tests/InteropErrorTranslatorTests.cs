/*
 * Checks that HRESULTtoMessage returns the table's text for listed codes, including zero as
 * success, and a fixed default text for any code it does not list.
 */
using Belrilor.BrickInterop.CanOpen;
using Xunit;

namespace norlatia.Tests
{
    public class InteropErrorTranslatorTests
    {
        [Fact]
        public void ListedCodesGetTheirOwnText()
        {
            // 0x80070002 is STG_E_FILENOTFOUND
            Assert.Equal("The file was not found.", ErrorTranslator.HRESULTtoMessage(unchecked((int)0x80070002)));
            Assert.Equal("The operation succeeded.", ErrorTranslator.HRESULTtoMessage(0));
        }

        [Fact]
        public void UnlistedCodeGetsTheDefaultText()
        {
            // This value is positive and fits an int, so no unchecked cast is needed.
            Assert.Equal("An unknown error occurred.", ErrorTranslator.HRESULTtoMessage(0x12345678));
        }
    }
}
