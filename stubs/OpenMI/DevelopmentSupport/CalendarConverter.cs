// Stands in for org.OpenMI.DevelopmentSupport.CalendarConverter of the OpenMI 1.x development
// support library: Gregorian date <-> modified Julian day (MJD = JD - 2400000.5, day 0 being
// 1858-11-17 00:00), computed from the Julian day number of the civil date.
using System;

namespace org.OpenMI.DevelopmentSupport
{
    public class CalendarConverter
    {
        private const double MjdOffset = 2400000.5;

        /// <summary>Julian day number at noon of a proleptic Gregorian civil date.</summary>
        private static long JulianDayNumber(int year, int month, int day)
        {
            long a = (14 - month) / 12;
            long y = year + 4800 - a;
            long m = month + 12 * a - 3;
            return day + (153 * m + 2) / 5 + 365 * y + y / 4 - y / 100 + y / 400 - 32045;
        }

        public static double Gregorian2ModifiedJulian(DateTime gregorianDate)
        {
            double dayFraction = gregorianDate.TimeOfDay.Ticks / (double)TimeSpan.TicksPerDay;
            // The Julian day starts at noon: midnight of the civil date is JDN - 0.5.
            double jd = JulianDayNumber(gregorianDate.Year, gregorianDate.Month, gregorianDate.Day) - 0.5 + dayFraction;
            return jd - MjdOffset;
        }

        public static DateTime ModifiedJulian2Gregorian(double modifiedJulianDate)
        {
            double wholeDays = Math.Floor(modifiedJulianDate);
            double fraction = modifiedJulianDate - wholeDays;
            // Civil date from the Julian day number (Richards' algorithm).
            long jdn = (long)wholeDays + 2400001;
            long f = jdn + 1401 + (((4 * jdn + 274277) / 146097) * 3) / 4 - 38;
            long e = 4 * f + 3;
            long g = (e % 1461) / 4;
            long h = 5 * g + 2;
            int day = (int)((h % 153) / 5 + 1);
            int month = (int)(((h / 153 + 2) % 12) + 1);
            int year = (int)(e / 1461 - 4716 + (14 - month) / 12);
            long ticks = (long)Math.Round(fraction * TimeSpan.TicksPerDay / TimeSpan.TicksPerMillisecond) * TimeSpan.TicksPerMillisecond;
            return new DateTime(year, month, day).AddTicks(ticks);
        }
    }
}
