/*
 * Converts numbers to and from strings with fixed cultures, so results don't depend on the
 * machine's regional settings. The plain methods use one shared en-US culture (LCID 1033), and the
 * E-suffixed ones use the invariant culture. The parse methods return 0 for text they can't
 * convert instead of throwing.
 */
using System;
using System.Globalization;

namespace Welnenex.CoordUtil
{
    public class CustConverter
    {
        /// <summary>
        /// Shared by all methods. ToString(double, int) changes its number format for the length of
        /// the call.
        /// </summary>
        static CultureInfo culture = new System.Globalization.CultureInfo(1033);
        public CustConverter()
        {
        }

        public static int ToInt32(string str)
        {
            int n = 0;
            try
            {
                n = System.Convert.ToInt32(str, culture);
            }
            catch
            {
            }

            return n;
        }

        public static int ToInt32E(string str)
        {
            int n = 0;
            try
            {
                n = System.Convert.ToInt32(str, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            return n;
        }

        public static double ToDouble(string str)
        {
            double n = 0.0;
            try
            {
                n = System.Convert.ToDouble(str, culture);
            }
            catch
            {
            }

            return n;
        }

        public static double ToDoubleE(string str)
        {
            double n = 0.0;
            try
            {
                n = System.Convert.ToDouble(str, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            return n;
        }

        public static string ToString(int n)
        {
	        return System.Convert.ToString(n, culture);
        }

        public static string ToStringE(int n)
        {
            return System.Convert.ToString(n, CultureInfo.InvariantCulture);
        }

        public static string ToString(uint n)
        {
            return System.Convert.ToString(n, culture);
        }

        public static string ToStringE(uint n)
        {
            return System.Convert.ToString(n, CultureInfo.InvariantCulture);
        }

        public static string ToString(double f)
        {
            return System.Convert.ToString(f, culture);
        }

        public static string ToStringE(double f)
        {
            return System.Convert.ToString(f, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats with the "N" pattern at a fixed number of decimals and no group separator:
        /// 1234.5678 with nDecimal 2 gives "1234.57".
        /// </summary>
        public static string ToString(double f, int nDecimal)
        {
            string str1 = culture.NumberFormat.NumberGroupSeparator;
            int nOldDecimal = culture.NumberFormat.NumberDecimalDigits;

            // The group separator and decimal digits of the shared culture are changed only for
            // this format call. The old values are restored afterwards, so the other methods see
            // the original settings.
            culture.NumberFormat.NumberGroupSeparator = "";
            culture.NumberFormat.NumberDecimalDigits = nDecimal;
            string str = f.ToString("N", culture.NumberFormat);

            culture.NumberFormat.NumberGroupSeparator = str1;
            culture.NumberFormat.NumberDecimalDigits = nOldDecimal;

            return str;
        }
    }
}
