using System;
using System.Globalization;

namespace GALMETRA.Common
{
  /// <summary>
  /// Number/text helpers. Methods with an E suffix use the invariant culture, the others the fixed
  /// culture below. Every parse swallows errors and returns 0.
  /// </summary>
  public class UtilConverter
  {
    // Converts a string to an integer.  Returns 0 if there's any
    // problems reading the string (not a number, or is null, etc.)
    public static int ToInt32(string str)
    {
      int number = 0;
      // A 0 result cannot be told apart from a failed parse; overflow also ends as 0.
      try { number = Convert.ToInt32(str, culture); }
      catch {}
      return number;
    }

    // Converts the string using the exact numeric formatting information of the Invariant Culture
    // Use this when you need to translate to/from XML or to/from a database (etc.)
    public static int ToInt32E(string str)
    {
      int number = 0;
      try { number = Convert.ToInt32(str, CultureInfo.InvariantCulture); }
      catch {}
      return number;
    }

    // Converts a string to an double.  Returns 0 if there's any 
    // problems reading the string (not a number, or is null, etc.)
    public static double ToDouble(string str)
    {
      double number = 0.00;
      try { number = Convert.ToDouble(str, culture); }
      catch {}
      return number;
    }

    // Converts the string using the exact numeric formatting information of the Invariant Culture
    // Use this when you need to translate to/from XML or to/from a database (etc.)
    public static double ToDoubleE(string str)
    {
      double number = 0.00;
      try { number = Convert.ToDouble(str, System.Globalization.CultureInfo.InvariantCulture); }
      catch {}
      return number;
    }

    // Converts a string to an integer while assuming that it's a hex number.
    // Returns 0 if there's any problems reading the string (not a number, or is null, etc.)
    public static int HexStringToInt32(string str)
    {
      int number = 0;
      // HexNumber accepts no "0x" prefix and no sign, so "0x1F" yields 0. "FFFFFFFF" parses to -1.
      try { number = int.Parse(str, System.Globalization.NumberStyles.HexNumber); }
      catch {}
      return number;
    }

    // Converts an integer to a string
    public static string ToString(int n)
    {
      return Convert.ToString(n, culture);
    }

    // Converts the int using the exact numeric formatting information of the Invariant Culture
    // Use this when you need to translate to/from XML or to/from a database (etc.)
    public static string ToStringE(int n) {
      return Convert.ToString(n, System.Globalization.CultureInfo.InvariantCulture);
    }


    // Converts a string to an unsigned integer.  Returns 0 if there's any
    // problems reading the string (not a number, or is null, etc.)
    public static uint ToUInt32(string str)
    {
      uint number = 0;
      // Negative text such as "-1" overflows uint and yields 0.
      try { number = Convert.ToUInt32(str, culture); }
      catch {}
      return number;
    }

    // Converts an unsigned integer to a string
    public static string ToString(uint n) {
      return Convert.ToString(n, culture);
    }
    // Converts the uint using the exact numeric formatting information of the Invariant Culture
    // Use this when you need to translate to/from XML or to/from a database (etc.)
    public static string ToStringE(uint n) {
      return Convert.ToString(n, System.Globalization.CultureInfo.InvariantCulture);
    }

    // Converts a double to string
    public static string ToString(double f)
    {
      return Convert.ToString(f, culture);
    }
    // Converts the double using the exact numeric formatting information of the Invariant Culture
    // Use this when you need to translate to/from XML or to/from a database (etc.)
    public static string ToStringE(double f)
    {
      return Convert.ToString(f, System.Globalization.CultureInfo.InvariantCulture);
    }

    // Same as above, only will format the number out to the specified number of digits
    public static string ToStringE(double f, int nDecimal)
    {
      // The invariant NumberFormat is read-only, so it is cloned before its digit count is set.
      // Example: 3.14159 with 2 digits gives "3.14".
      System.Globalization.NumberFormatInfo nf = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
      nf.NumberDecimalDigits = nDecimal;
      return f.ToString("F", nf);
    }

    /// <summary>
    /// Unlike ToStringE this uses "N", which adds group separators: 1234.5 with 1 decimal gives
    /// "1,234.5".
    /// </summary>
    public static string ToString(double f, int nDecimal)
    {
      // remember the old precision value
      int nDigits = culture.NumberFormat.NumberDecimalDigits;

      // set new precision value and create formatted string
      culture.NumberFormat.NumberDecimalDigits = nDecimal;
      // The shared culture's digit count is changed only for this call and restored below, so the
      // other ToString methods keep their default.
      string s = f.ToString("N", culture.NumberFormat);

      // restore the old precision value and return created string
      culture.NumberFormat.NumberDecimalDigits = nDigits;
      return s;
    }

    /// <summary>
    /// Parses a printf-like spec "w.pf" without case sensitivity: "10.3F" gives width 10 and
    /// precision 3. Without a period before the f both stay 0. Null input throws from ToLower.
    /// </summary>
    public static void ParseFloatingFormattedString(string strFormatted, out int width, out int precision)
    {
      width = 0;
      precision = 0;
      int iPeriod, iF;

      string s = strFormatted.ToLower();
      iPeriod = s.IndexOf(".");
      iF = s.IndexOf("f");

      if ((iPeriod>=0) && (iF>iPeriod))
      {
        string sWidth = s.Substring(0, iPeriod);
        string sPrecision = s.Substring(iPeriod+1, iF-iPeriod-1);

        width = UtilConverter.ToInt32E(sWidth);
        precision = UtilConverter.ToInt32E(sPrecision);
      }
    }

    // Use this culture information when none is available
    static CultureInfo culture = new CultureInfo(1033);
  }
}
