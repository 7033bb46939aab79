// Stands in for Infragistics.Win.UltraWinSchedule.Appointment, AppointmentRecurrence and DateRecurrence:
// an appointment (times, subject, description, all-day flag, tag, recurrence) that saves to bytes and
// is read back from them; a recurrence repeats it daily, weekly, monthly or yearly.
using System;
using System.Globalization;
using System.IO;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// An appointment with start and end times, text fields, an all-day flag, a tag and an optional
    /// recurrence. OccursOn decides whether the appointment covers a day: it finds the last day
    /// covered, counting an end at midnight as ending the day before, then tests each day of that
    /// span, walking back from the date, against the recurrence. Save writes a marker string and
    /// then each field in a fixed order with BinaryWriter, and FromBytes has to read them back in
    /// that same order.
    /// </summary>
    public class Appointment
    {
        public Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            if (endDateTime < startDateTime) throw new ArgumentException("The end of an appointment cannot be before its start.", nameof(endDateTime));
            StartDateTime = startDateTime; EndDateTime = endDateTime;
        }

        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public string Subject { get; set; } = "";
        public string Description { get; set; } = "";
        public string Location { get; set; } = "";
        public bool AllDayEvent { get; set; }
        public object Tag { get; set; }
        public AppointmentRecurrence Recurrence { get; set; }
        public bool IsRecurringAppointmentRoot => Recurrence != null;
        /// <summary>The text shown for the appointment: its subject.</summary>
        public string Text => Subject;
        public UltraCalendarInfo CalendarInfo { get; internal set; }

        /// <summary>Whether the appointment (or one of its recurrences) falls on a day.</summary>
        public bool OccursOn(DateTime date)
        {
            date = date.Date;
            DateTime last = AllDayEvent || EndDateTime.TimeOfDay == TimeSpan.Zero && EndDateTime > StartDateTime ? EndDateTime.AddTicks(-1).Date : EndDateTime.Date;
            if (last < StartDateTime.Date) last = StartDateTime.Date;
            if (Recurrence == null) return date >= StartDateTime.Date && date <= last;
            int span = (last - StartDateTime.Date).Days;
            for (int back = 0; back <= span; back++)
                if (Recurrence.OccursOn(StartDateTime.Date, date.AddDays(-back))) return true;
            return false;
        }

        /// <summary>The appointment as bytes (for a database column); FromBytes reads them back.</summary>
        public byte[] Save()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write("IGAPPT1");
            w.Write(StartDateTime.ToBinary()); w.Write(EndDateTime.ToBinary());
            w.Write(Subject ?? ""); w.Write(Description ?? ""); w.Write(Location ?? ""); w.Write(AllDayEvent);
            WriteTag(w, Tag);
            var r = Recurrence as DateRecurrence;
            w.Write(r != null);
            if (r != null)
            {
                w.Write((int)r.PatternFrequency); w.Write(r.PatternInterval); w.Write((int)r.RangeLimit);
                w.Write(r.RangeEndDate.ToBinary()); w.Write(r.RangeMaxOccurrences);
            }
            return ms.ToArray();
        }

        public static Appointment FromBytes(byte[] bytes)
        {
            var rd = new BinaryReader(new MemoryStream(bytes));
            if (rd.ReadString() != "IGAPPT1") throw new InvalidDataException("The bytes do not hold a saved appointment.");
            var a = new Appointment(DateTime.FromBinary(rd.ReadInt64()), DateTime.FromBinary(rd.ReadInt64()))
            {
                Subject = rd.ReadString(), Description = rd.ReadString(), Location = rd.ReadString(), AllDayEvent = rd.ReadBoolean(), Tag = ReadTag(rd)
            };
            if (rd.ReadBoolean())
                a.Recurrence = new DateRecurrence
                {
                    PatternFrequency = (RecurrencePatternFrequency)rd.ReadInt32(), PatternInterval = rd.ReadInt32(), RangeLimit = (RecurrenceRangeLimit)rd.ReadInt32(),
                    RangeEndDate = DateTime.FromBinary(rd.ReadInt64()), RangeMaxOccurrences = rd.ReadInt32()
                };
            return a;
        }

        static void WriteTag(BinaryWriter w, object tag)
        {
            if (tag == null) { w.Write((byte)0); return; }
            // Only tags whose type code is a simple one, such as a number, string or date, can be
            // saved in this stub; ReadTag rebuilds them from invariant-culture text with
            // Convert.ChangeType.
            if (!(tag is IConvertible c) || c.GetTypeCode() == TypeCode.Object || c.GetTypeCode() == TypeCode.DBNull)
                throw new InvalidOperationException($"An appointment tag of type {tag.GetType()} cannot be saved.");
            w.Write((byte)c.GetTypeCode()); w.Write(c.ToString(CultureInfo.InvariantCulture));
        }

        static object ReadTag(BinaryReader rd)
        {
            var code = (TypeCode)rd.ReadByte();
            return code == 0 ? null : Convert.ChangeType(rd.ReadString(), code, CultureInfo.InvariantCulture);
        }
    }

    public enum RecurrencePatternFrequency { Daily, Weekly, Monthly, Yearly }
    public enum RecurrenceRangeLimit { NoLimit, LimitByDate, LimitByNumberOfOccurrences }

    public abstract class AppointmentRecurrence
    {
        public abstract string Description { get; }
        /// <summary>Whether an occurrence of a series that starts on <paramref name="start"/> begins on <paramref name="date"/>.</summary>
        public abstract bool OccursOn(DateTime start, DateTime date);
    }

    public class DateRecurrence : AppointmentRecurrence
    {
        public RecurrencePatternFrequency PatternFrequency { get; set; } = RecurrencePatternFrequency.Weekly;
        public int PatternInterval { get; set; } = 1;
        public RecurrenceRangeLimit RangeLimit { get; set; }
        public DateTime RangeEndDate { get; set; } = DateTime.MaxValue;
        public int RangeMaxOccurrences { get; set; } = 10;

        int StepsFrom(DateTime start, DateTime date)
        {
            switch (PatternFrequency)
            {
                case RecurrencePatternFrequency.Daily: return (date - start).Days;
                case RecurrencePatternFrequency.Weekly: return (date - start).Days % 7 == 0 ? (date - start).Days / 7 : -1;
                case RecurrencePatternFrequency.Monthly:
                    int months = (date.Year - start.Year) * 12 + date.Month - start.Month;
                    return months >= 0 && start.AddMonths(months) == date ? months : -1;
                default:
                    int years = date.Year - start.Year;
                    return years >= 0 && start.AddYears(years) == date ? years : -1;
            }
        }

        public override bool OccursOn(DateTime start, DateTime date)
        {
            start = start.Date; date = date.Date;
            if (date < start) return false;
            int steps = StepsFrom(start, date);
            int interval = Math.Max(1, PatternInterval);
            if (steps < 0 || steps % interval != 0) return false;
            if (RangeLimit == RecurrenceRangeLimit.LimitByDate && date > RangeEndDate.Date) return false;
            if (RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences && steps / interval >= RangeMaxOccurrences) return false;
            return true;
        }

        static readonly string[] Units = { "day", "week", "month", "year" };

        public override string Description
        {
            get
            {
                int n = Math.Max(1, PatternInterval);
                string unit = Units[(int)PatternFrequency];
                string text = n == 1 ? $"Occurs every {unit}" : $"Occurs every {n} {unit}s";
                if (RangeLimit == RecurrenceRangeLimit.LimitByDate) text += $" until {RangeEndDate.ToString("d", CultureInfo.CurrentCulture)}";
                else if (RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) text += $" for {RangeMaxOccurrences} occurrences";
                return text;
            }
        }

        /// <summary>The iCalendar RRULE value of this recurrence.</summary>
        internal string ToRRule()
        {
            string rule = "FREQ=" + PatternFrequency.ToString().ToUpperInvariant() + ";INTERVAL=" + Math.Max(1, PatternInterval);
            if (RangeLimit == RecurrenceRangeLimit.LimitByDate) rule += ";UNTIL=" + RangeEndDate.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "T235959";
            else if (RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences) rule += ";COUNT=" + RangeMaxOccurrences;
            return rule;
        }
    }
}
