/*
 * Checks UtilConverter's lenient parsing, hex reading and number formatting helpers.
 */
using GALMETRA.Common;
using Xunit;

namespace GALMETRA.Tests.Common
{
    public class UtilConverterTests
    {
        [Fact]
        public void ParsesWithZeroForBadTextAndFormatsDigits()
        {
            // Text with trailing letters parses to 0, not to its leading digits.
            Assert.Equal(0, UtilConverter.ToInt32("12abc"));
            // Hex 1F is 16 + 15 = 31.
            Assert.Equal(31, UtilConverter.HexStringToInt32("1F"));
            Assert.Equal(2.5, UtilConverter.ToDoubleE("2.5"));
            Assert.Equal("3.14", UtilConverter.ToStringE(3.14159, 2));
            Assert.Equal("1,234.5", UtilConverter.ToString(1234.5, 1));
            // The digit count set for one call does not stay on the shared culture.
            Assert.Equal("1,234.50", UtilConverter.ToString(1234.5, 2));

            // "10.3F" splits into a width of 10 and a precision of 3.
            UtilConverter.ParseFloatingFormattedString("10.3F", out int width, out int precision);
            Assert.Equal((10, 3), (width, precision));
        }
    }
}
