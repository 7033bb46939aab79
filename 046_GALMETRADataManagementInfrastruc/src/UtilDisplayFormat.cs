using System;
using System.Collections.Generic;
using System.Text;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    /// <summary>
    /// Display formats of template fields. A field stores its format the traditional (Access/VB)
    /// way: the named formats ("Short Date", "Standard", ...) or a pattern in which "m" is a month
    /// unless it follows an hour, "n" a minute and "AM/PM" the day half.
    /// </summary>
    public static class UtilDisplayFormat
    {
        private static readonly Dictionary<string, string> s_namedFormats = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "General Number", "G" },
            { "Currency", "C" },
            { "Fixed", "F2" },
            { "Standard", "N2" },
            { "Percent", "P2" },
            { "Scientific", "0.00E+00" },
            { "General Date", "G" },
            { "Long Date", "D" },
            { "Medium Date", "dd-MMM-yy" },
            { "Short Date", "d" },
            { "Long Time", "T" },
            { "Medium Time", "hh:mm tt" },
            { "Short Time", "HH:mm" }
        };

        /// <summary>
        /// The .NET format string for a traditional display format; an empty string for none.
        /// Numeric patterns ("0.00", "#,##0.0", "0.00E+00", "0%") read the same in both.
        /// </summary>
        public static string ConvertFormatTraditionToNET(string traditionalFormat)
        {
            if (string.IsNullOrWhiteSpace(traditionalFormat))
            {
                return string.Empty;
            }

            string named;
            if (s_namedFormats.TryGetValue(traditionalFormat.Trim(), out named))
            {
                return named;
            }

            string format = traditionalFormat;
            bool twelveHour = format.IndexOf("AM/PM", StringComparison.OrdinalIgnoreCase) >= 0
                || format.IndexOf("A/P", StringComparison.OrdinalIgnoreCase) >= 0;
            var result = new StringBuilder();
            bool afterHour = false;
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i];
                if (c == '"' || c == '\'')
                {
                    // Quoted literal text is kept as it is, quotes included.
                    int end = format.IndexOf(c, i + 1);
                    end = end < 0 ? format.Length - 1 : end;
                    result.Append(format, i, end - i + 1);
                    i = end + 1;
                    continue;
                }
                if (string.Compare(format, i, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.Append("tt");
                    i += 5;
                    continue;
                }
                if (string.Compare(format, i, "A/P", 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.Append("t");
                    i += 3;
                    continue;
                }

                int run = 1;
                while (i + run < format.Length && char.ToLowerInvariant(format[i + run]) == char.ToLowerInvariant(c))
                {
                    run++;
                }

                switch (char.ToLowerInvariant(c))
                {
                    case 'h':
                        result.Append(twelveHour ? 'h' : 'H', Math.Min(run, 2));
                        afterHour = true;
                        break;
                    case 'n':
                        result.Append('m', Math.Min(run, 2));
                        break;
                    case 'm':
                        // A minute when it follows an hour and has at most two letters, else a month.
                        result.Append(afterHour && run <= 2 ? 'm' : 'M', run);
                        afterHour = false;
                        break;
                    case 'y':
                    case 'd':
                    case 's':
                        result.Append(char.ToLowerInvariant(c), run);
                        if (c != 's' && c != 'S')
                        {
                            afterHour = false;
                        }
                        break;
                    default:
                        result.Append(c, run);
                        break;
                }
                i += run;
            }

            return result.ToString();
        }

        /// <summary>
        /// A display format offered in a format list: the text shown, the format stored (the same
        /// traditional pattern for numbers), and the kind of value it formats.
        /// </summary>
        public class FieldFormat
        {
            public string DisplayFormat { get; set; }

            public string Format { get; set; }

            public string Type { get; set; }

            /// <summary>
            /// A list that shows the object itself (a combo with no display member) shows the format.
            /// </summary>
            public override string ToString() => Format;
        }

        /// <summary>
        /// The usual number formats: fixed decimals, thousands separators, scientific and percent.
        /// With includeEmptyFormat, an empty format (none) comes first.
        /// </summary>
        public static List<FieldFormat> GetDefaultListOfNumericFormats(bool includeEmptyFormat)
        {
            var formats = new List<FieldFormat>();
            if (includeEmptyFormat)
            {
                formats.Add(new FieldFormat { DisplayFormat = string.Empty, Format = string.Empty, Type = "Numeric" });
            }
            foreach (string format in new[] { "0", "0.0", "0.00", "0.000", "0.0000", "#,##0", "#,##0.00", "0.00E+00", "0.0%" })
            {
                formats.Add(new FieldFormat { DisplayFormat = format, Format = format, Type = "Numeric" });
            }
            return formats;
        }

        private static readonly DateTime s_sampleDate = new DateTime(2020, 12, 31, 13, 45, 30);

        /// <summary>
        /// The date formats (.NET patterns), an empty format (none) first; each shown as a sample date.
        /// </summary>
        public static List<FieldFormat> GetDefaultListOfDateFormats()
        {
            return DateFormats("Date", "yyyy-MM-dd", "dd/MM/yyyy", "MM/dd/yyyy", "dd-MMM-yy", "MMM yyyy", "yyyy");
        }

        public static List<FieldFormat> GetDefaultListOfDateTimeFormats()
        {
            return DateFormats("DateTime", "yyyy-MM-dd HH:mm", "dd/MM/yyyy HH:mm", "MM/dd/yyyy hh:mm tt");
        }

        public static List<FieldFormat> GetDefaultListOfTimeFormats()
        {
            return DateFormats("Time", "HH:mm", "HH:mm:ss", "hh:mm tt");
        }

        /// <summary>
        /// The default list entry (numbers, dates, date-times, times) with the given format; null
        /// when none has it.
        /// </summary>
        public static FieldFormat GetFieldFormatByFormat(string format)
        {
            var all = new List<FieldFormat>(GetDefaultListOfNumericFormats(false));
            all.AddRange(GetDefaultListOfDateFormats());
            all.AddRange(GetDefaultListOfDateTimeFormats());
            all.AddRange(GetDefaultListOfTimeFormats());
            return all.Find(f => f.Format == (format ?? string.Empty));
        }

        private static List<FieldFormat> DateFormats(string type, params string[] formats)
        {
            var list = new List<FieldFormat> { new FieldFormat { DisplayFormat = string.Empty, Format = string.Empty, Type = type } };
            foreach (string format in formats)
            {
                list.Add(new FieldFormat { DisplayFormat = s_sampleDate.ToString(format), Format = format, Type = type });
            }
            return list;
        }
    }
}
