/*
 * Parses strings as numbers with invariant-culture rules, returning 0 in place of any parse error.
 */
using System;
using System.Globalization;

namespace Velroren.MONDTS
{
    public class CustConverter
    {
        /// <summary>
        /// An en-US culture for other callers; neither converter here uses it.
        /// </summary>
        public static CultureInfo culture = new CultureInfo("en-US");

        public CustConverter()
        {
        }

        /// <summary>
        /// A non-integer such as "1.5", an out-of-range value or null all yield 0.
        /// </summary>
        public static Int32 ToInt32E(string str)
        {
            int nValue = 0;
            try
            {
                nValue = Convert.ToInt32(str, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return nValue;
        }

        public static double ToDoubleE(string str)
        {
            double dValue = 0;
            try
            {
                dValue = Convert.ToDouble(str, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return dValue;
        }
    }
}
