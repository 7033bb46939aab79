/*
 * Covers small conversion helpers. Degrees, minutes and seconds with a sign flag are converted to
 * a decimal value and back. A "Name [key]" string is split into key and readable name. Numbers are
 * converted to and from text, and a geographic system's description is built as multi-line text.
 */
using ESRI.MapObjects2.Core;
using Welnenex.CoordUtil;
using Xunit;

namespace GALMETRA.Tests.CoordUtil
{
    public class ConversionTests
    {
        [Fact]
        public void Degree_DmsToDecimalAndBack()
        {
            Degree degree = new Degree();
            // 10 degrees 30 minutes 36 seconds is 10 + 0.5 + 0.01 = 10.51, negative because the
            // flag is false. Reading it back must give the same parts.
            degree.SetDegree(false, 10, 30, 36.0);

            bool positive = true;
            int dd = 0, mm = 0;
            double ss = 0;
            degree.GetDegree(ref positive, ref dd, ref mm, ref ss);

            Assert.False(positive);
            Assert.Equal(10, dd);
            Assert.Equal(30, mm);
            // Seconds are compared to six places because they are rebuilt from the stored decimal
            // value, which can carry rounding error.
            Assert.Equal(36.0, ss, 6);
        }

        [Fact]
        public void Degree_NegativePartsAreClampedAndSignComesFromFlag()
        {
            Degree degree = new Degree();
            // Negative degree and second parts are stored as 0, so the sign can only come from the
            // flag, here positive.
            degree.SetDegree(true, -5, 30, -1.0);

            bool positive = false;
            int dd = -1, mm = -1;
            double ss = -1;
            degree.GetDegree(ref positive, ref dd, ref mm, ref ss);

            Assert.True(positive);
            Assert.Equal(0, dd);
            Assert.Equal(30, mm);
            Assert.Equal(0.0, ss, 6);
        }

        [Fact]
        public void StripString2_SplitsNameAndKey()
        {
            // The number in brackets becomes the key, and underscores in the name before it become
            // spaces.
            UtilItem item = Util.StripString2("North_American_1983 [6269]");

            Assert.Equal(6269, item.Key);
            Assert.Equal("North American 1983", item.Value);
            // When the bracket comes first, with no name in front of it, the key is 0.
            Assert.Equal(0, Util.StripString2("[12] no name").Key);
        }

        [Fact]
        public void CustConverter_FixedDecimalsWithoutGrouping()
        {
            // A fixed two decimals with a dot and no thousands separator. A non-numeric string
            // gives 0 from ToInt32 rather than an exception.
            Assert.Equal("1234.50", CustConverter.ToString(1234.5, 2));
            Assert.Equal(2.5, CustConverter.ToDoubleE("2.5"));
            Assert.Equal(0, CustConverter.ToInt32("x"));
        }

        [Fact]
        public void UtilString_DescribesGeographicSystem()
        {
            GeoCoordSys geo = new GeoCoordSys();
            geo.Type = GeographicCoordSysConstants.moGeoCS_WGS1984;

            string text = UtilString.GeoSys2String(geo);

            // Lines are joined with CRLF. Unit and prime meridian show their factor or offset to
            // eight decimals: 0.01745329 is pi/180 radians per degree. The spheroid shows its
            // semi-major axis and inverse flattening.
            Assert.Equal("Name: WGS1984\r\nUnit: Degree (0.01745329)\r\nPrime Meridian: Greenwich (0.00000000)\r\n"
                + "Datum: WGS1984\r\nSpheroid: WGS1984 (6378137.00000000,  298.25722356)", text);
            // A null datum gives an empty string rather than an exception.
            Assert.Equal("", UtilString.Datum2String(null));
        }
    }
}
