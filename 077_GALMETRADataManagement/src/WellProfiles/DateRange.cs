using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// A class representing a date range.
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// The inclusive lower bound of the date range. Only used when Specified is set to Yes.
        /// </summary>
        [DisplayName("\tMin Date")]
        [Description("The inclusive lower bound of the date range. Only used when Specified is set to Yes.")]
        public DateTime MinDate { get; set; }

        /// <summary>
        /// The inclusive upper bound of the date range. Only used when Specified is set to Yes.
        /// </summary>
        [DisplayName("\tMax Date")]
        [Description("The inclusive upper bound of the date range. Only used when Specified is set to Yes.")]
        public DateTime MaxDate { get; set; }

        /// <summary>
        /// When set to Yes, water levels will be restricted to a date range as specified by the other Date Range settings.
        /// </summary>
        [DisplayName("\t\t\tUse date range")]
        [Description("When set to Yes, water levels will be restricted to a date range as specified by the other Date Range settings.")]
        public bool UseDateRange { get; set; }

        /// <summary>
        /// When set to Yes, water levels will be restricted to a date range as specified by the Min Date and Max Date settings.
        /// </summary>
        [DisplayName("\t\tSpecified")]
        [Description("When set to Yes, water levels will be restricted to a date range as specified by the Min Date and Max Date settings.")]
        public bool Specified { get; set; } = true;

        /// <summary>
        /// Starts at one so a relative range always covers at least one unit.
        /// </summary>
        private int m_intervalCount = 1;

        /// <summary>
        /// The number of past days, months, or years to restrict the date range to. Only used when Specified is set to No.
        /// </summary>
        [DisplayName("Count")]
        [Description("The number of past days, months, or years to restrict the date range to. Only used when Specified is set to No.")]
        public int IntervalCount
        {
            get => m_intervalCount;
            // Zero and negative values are raised to one, so "Last 0 days" can never be stored;
            // for example, setting -3 gives 1.
            set => m_intervalCount = Math.Max(1, value);
        }

        /// <summary>
        /// The type of date component to count when using a date range. Only used when Specified is set to No.
        /// </summary>
        [DisplayName("Date component")]
        [Description("The type of date component to count when using a date range. Only used when Specified is set to No.")]
        public DateComponent DateComponent { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateRange"/> class.
        /// </summary>
        public DateRange()
        {
            // By default the fixed range covers the last seven days, counted from midnight today
            // back to midnight seven days earlier.
            MinDate = DateTime.Today.AddDays(-7);
            MaxDate = DateTime.Today;
        }

        /// <summary>
        /// Override method ToString. Returns a string representing the date range.
        /// </summary>
        public override string ToString()
        {
            // The checks run in order: if the range is off, the Specified and interval settings
            // are ignored.
            if (!UseDateRange)
            {
                return "Any date";
            }

            if (Specified)
            {
                return $"{MinDate.ToShortDateString()} - {MaxDate.ToShortDateString()}";
            }

            // Any component other than Month or Year, including undefined enum values, is
            // summarised as days.
            var units = "day";
            if (DateComponent == DateComponent.Month)
            {
                units = "month";
            }
            else if (DateComponent == DateComponent.Year)
            {
                units = "year";
            }

            // The plural form is only used above one, so the default count of 1 gives "Last day"
            // and a count of 3 months gives "Last 3 months".
            if (IntervalCount > 1)
            {
                return $"Last {IntervalCount} {units}s";
            }

            return $"Last {units}";
        }
    }

    /// <summary>
    /// Type of date components
    /// </summary>
    public enum DateComponent
    {
        /// <summary>
        /// Day
        /// </summary>
        Day = 0,
        /// <summary>
        /// Month
        /// </summary>
        Month = 1,
        /// <summary>
        /// Year
        /// </summary>
        Year = 2
    }
}
