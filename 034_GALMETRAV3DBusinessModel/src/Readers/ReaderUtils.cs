/*
 * Parses reader text as a double under the invariant culture, so a period is the decimal separator
 * on any locale. The Float style accepts signs, exponents and surrounding white space, but not
 * thousands separators.
 */
using System;
using System.Globalization;

namespace GALMETRA.V3D.Business.Model.Readers
{
    public static class ReaderUtils
    {
        public static double DoubleParseInvariantCulture(String valueString)
        {
            return Double.Parse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static bool DoubleTryParseInvariantCulture(String valueString, out double value)
        {
            return Double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture,
                                    out value);
        }

        /// <summary>
        /// Unlike the Parse variant, a null string gives 0 here instead of an exception.
        /// </summary>
        public static double ConvertToDoubleInvariantCulture(String valueString)
        {
            return Convert.ToDouble(valueString, CultureInfo.InvariantCulture);
        }
    }
}
