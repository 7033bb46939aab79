// Stands in for Infragistics.Win.UltraWinSchedule.UltraCalendarInfo and its collections, Day, data
// bindings and event arguments: the calendar data that month views show, the appointment dialog
// flow, appointment events, and the export of an appointment as iCalendar (RFC 5545) text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarInfo : Component
    {
        Day activeDay;

        public UltraCalendarInfo() { Appointments = new AppointmentsCollection(this); SelectedAppointments = new SelectedAppointmentsCollection(this); DataBindingsForAppointments.Owner = this; }
        public UltraCalendarInfo(IContainer container) : this() { container?.Add(this); }

        public AppointmentsCollection Appointments { get; }
        public SelectedAppointmentsCollection SelectedAppointments { get; }
        public bool AllowRecurringAppointments { get; set; } = true;
        public string SettingsKey { get; set; } = "";
        public CalendarInfoDataBindings DataBindingsForAppointments { get; } = new CalendarInfoDataBindings();
        public CalendarInfoDataBindings DataBindingsForOwners { get; } = new CalendarInfoDataBindings();

        public event AppointmentEventHandler AfterAppointmentAdded;
        public event CancelableAppointmentEventHandler BeforeAppointmentRemoved;
        public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;
        public event AppointmentEventHandler AfterCloseAppointmentDialog;
        public event EventHandler AfterSelectedAppointmentsChange;
        public event EventHandler AfterSelectedDateRangeChange;
        public event CalendarInfoChangedEventHandler CalendarInfoChanged;
        public event ValidateAppointmentEventHandler ValidateAppointment;

        /// <summary>The day that has the focus; setting it raises AfterSelectedDateRangeChange.</summary>
        public Day ActiveDay
        {
            get => activeDay ?? (activeDay = GetDay(DateTime.Today, true));
            set { if (value == null || (activeDay != null && activeDay.Date == value.Date)) return; activeDay = value; AfterSelectedDateRangeChange?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// The create argument is ignored in this stub, which always builds and returns a new Day
        /// for the date, so two calls for one date give two different objects. In UltraWinSchedule,
        /// GetDay with create set to false returns null for a day that has not been created yet.
        /// </summary>
        public Day GetDay(DateTime date, bool create) => new Day(this, date.Date);

        /// <summary>Opens the appointment dialog for a new appointment over the given times.</summary>
        public void DisplayAppointmentDialog(DateTime start, DateTime end, bool allDayEvent) =>
            ShowDialog(new Appointment(start, end < start ? start : end) { AllDayEvent = allDayEvent }, false);

        /// <summary>Opens the appointment dialog for an appointment of this calendar.</summary>
        public void DisplayAppointmentDialog(Appointment appointment) => ShowDialog(appointment, Appointments.Contains(appointment));

        void ShowDialog(Appointment appointment, bool existing)
        {
            var e = new DisplayAppointmentDialogEventArgs(appointment, existing);
            BeforeDisplayAppointmentDialog?.Invoke(this, e);
            if (e.Cancel) return;
            using (var dialog = new AppointmentDialog(this, appointment, existing)) dialog.ShowDialog();
        }

        internal void OnAppointmentAdded(Appointment a) { AfterAppointmentAdded?.Invoke(this, new AppointmentEventArgs(a)); OnChanged("Appointments"); }
        internal bool OnBeforeRemove(Appointment a) { var e = new CancelableAppointmentEventArgs(a); BeforeAppointmentRemoved?.Invoke(this, e); return !e.Cancel; }
        internal void OnChanged(string property) => CalendarInfoChanged?.Invoke(this, new CalendarInfoChangedEventArgs(property));
        internal void OnValidate(Appointment a) => ValidateAppointment?.Invoke(this, new ValidateAppointmentEventArgs(a));
        internal void OnDialogClosed(Appointment a) => AfterCloseAppointmentDialog?.Invoke(this, new AppointmentEventArgs(a));
        internal void OnSelectionChanged() => AfterSelectedAppointmentsChange?.Invoke(this, EventArgs.Empty);

        /// <summary>The appointment as the text of an iCalendar (.ics) file with one event.</summary>
        public static string ExportICalendar(Appointment appointment)
        {
            if (appointment == null) throw new ArgumentNullException(nameof(appointment));
            var sb = new StringBuilder();
            Action<string> line = s => sb.Append(Fold(s)).Append("\r\n");
            line("BEGIN:VCALENDAR");
            line("VERSION:2.0");
            line("PRODID:-//Infragistics stand-in//UltraWinSchedule//EN");
            line("METHOD:PUBLISH");
            line("BEGIN:VEVENT");
            line("UID:" + Guid.NewGuid().ToString("N"));
            line("DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
            if (appointment.AllDayEvent)
            {
                DateTime end = appointment.EndDateTime.Date > appointment.StartDateTime.Date ? appointment.EndDateTime.Date : appointment.StartDateTime.Date.AddDays(1);
                line("DTSTART;VALUE=DATE:" + appointment.StartDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                line("DTEND;VALUE=DATE:" + end.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            }
            else
            {
                line("DTSTART:" + Utc(appointment.StartDateTime));
                line("DTEND:" + Utc(appointment.EndDateTime));
            }
            if (appointment.Recurrence is DateRecurrence r) line("RRULE:" + r.ToRRule());
            line("SUMMARY:" + Escape(appointment.Subject));
            if (!string.IsNullOrEmpty(appointment.Location)) line("LOCATION:" + Escape(appointment.Location));
            line("DESCRIPTION;ENCODING=QUOTED-PRINTABLE:" + QuotedPrintable(appointment.Description ?? ""));
            line("END:VEVENT");
            line("END:VCALENDAR");
            return sb.ToString();
        }

        static string Utc(DateTime t) => (t.Kind == DateTimeKind.Utc ? t : t.ToUniversalTime()).ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");

        static string QuotedPrintable(string s)
        {
            var sb = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                bool plain = b >= 33 && b <= 126 && b != '=' || b == ' ' && i < bytes.Length - 1;
                if (plain) sb.Append((char)b); else sb.Append('=').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>Folds a content line longer than 75 characters (RFC 5545 3.1).</summary>
        static string Fold(string s)
        {
            if (s.Length <= 75) return s;
            var sb = new StringBuilder(s.Substring(0, 75));
            for (int i = 75; i < s.Length; i += 74) sb.Append("\r\n ").Append(s.Substring(i, Math.Min(74, s.Length - i)));
            return sb.ToString();
        }
    }

    public class AppointmentsCollection : IEnumerable<Appointment>
    {
        readonly UltraCalendarInfo owner;
        readonly List<Appointment> items = new List<Appointment>();
        internal AppointmentsCollection(UltraCalendarInfo owner) { this.owner = owner; }

        public int Count => items.Count;
        public Appointment this[int index] => items[index];
        public bool Contains(Appointment a) => items.Contains(a);

        public Appointment Add(Appointment appointment)
        {
            if (owner != null && appointment.Recurrence != null && !owner.AllowRecurringAppointments) throw new InvalidOperationException("The calendar does not allow recurring appointments.");
            items.Add(appointment);
            appointment.CalendarInfo = owner;
            owner?.OnAppointmentAdded(appointment);
            owner?.DataBindingsForAppointments.AddItemFor(appointment);
            return appointment;
        }

        public Appointment Add(DateTime start, DateTime end, string subject) => Add(new Appointment(start, end) { Subject = subject });

        /// <summary>Removes an appointment unless a BeforeAppointmentRemoved handler cancels it.</summary>
        public bool Remove(Appointment appointment)
        {
            if (!items.Contains(appointment) || (owner != null && !owner.OnBeforeRemove(appointment))) return false;
            items.Remove(appointment);
            appointment.CalendarInfo = null;
            if (owner != null) { owner.SelectedAppointments.Remove(appointment); owner.OnChanged("Appointments"); }
            return true;
        }

        public void Clear()
        {
            foreach (var a in items) a.CalendarInfo = null;
            items.Clear();
            if (owner != null) { owner.SelectedAppointments.Clear(); owner.OnChanged("Appointments"); }
        }

        internal void ReplaceBound(IEnumerable<Appointment> bound, Func<Appointment, bool> isBound)
        {
            items.RemoveAll(a => isBound(a));
            foreach (var a in bound) { a.CalendarInfo = owner; items.Add(a); }
            owner.OnChanged("Appointments");
        }

        public IEnumerator<Appointment> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedAppointmentsCollection : IEnumerable<Appointment>
    {
        readonly UltraCalendarInfo owner;
        readonly List<Appointment> items = new List<Appointment>();
        internal SelectedAppointmentsCollection(UltraCalendarInfo owner) { this.owner = owner; }
        public int Count => items.Count;
        public Appointment this[int index] => items[index];
        public void Add(Appointment a) { if (!items.Contains(a)) { items.Add(a); owner.OnSelectionChanged(); } }
        public void Remove(Appointment a) { if (items.Remove(a)) owner.OnSelectionChanged(); }
        public void Clear() { if (items.Count == 0) return; items.Clear(); owner.OnSelectionChanged(); }
        public IEnumerator<Appointment> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A date of the calendar and the appointments that fall on it.</summary>
    public class Day
    {
        readonly UltraCalendarInfo owner;
        internal Day(UltraCalendarInfo owner, DateTime date) { this.owner = owner; Date = date; }
        public DateTime Date { get; }
        public IReadOnlyList<Appointment> Appointments => owner.Appointments.Where(a => a.OccursOn(Date)).OrderBy(a => a.StartDateTime.TimeOfDay).ToList();
    }

    /// <summary>Binds the calendar's appointments to a list: one appointment per item, from its start and subject members.</summary>
    public class CalendarInfoDataBindings
    {
        object dataSource;
        string startMember, subjectMember;
        internal UltraCalendarInfo Owner;
        public Control BindingContextControl { get; set; }
        public string StartDateTimeMember { get => startMember; set { startMember = value; Refresh(); } }
        public string SubjectMember { get => subjectMember; set { subjectMember = value; Refresh(); } }
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= ListChanged;
                dataSource = value;
                if (dataSource is IBindingList list) list.ListChanged += ListChanged;
                Refresh();
            }
        }

        void ListChanged(object sender, ListChangedEventArgs e) => Refresh();

        readonly List<Appointment> bound = new List<Appointment>();
        readonly Dictionary<object, Appointment> added = new Dictionary<object, Appointment>();

        /// <summary>
        /// An appointment added to the calendar (not one of the bound list's) gets a new item in a
        /// bound list that takes new items: the list raises ItemAdded, the item takes the
        /// appointment's start and subject, and the appointment stands for it from then on.
        /// </summary>
        internal void AddItemFor(Appointment appointment)
        {
            if (!(dataSource is IBindingList list) || !list.AllowNew || string.IsNullOrEmpty(startMember) || bound.Contains(appointment)) return;
            bound.Add(appointment);
            object item = list.AddNew();
            added[item] = appointment;
            var props = TypeDescriptor.GetProperties(item);
            if (props[startMember] != null && !props[startMember].IsReadOnly && !(props[startMember].GetValue(item) is DateTime d && d == appointment.StartDateTime)) props[startMember].SetValue(item, appointment.StartDateTime);
            if (subjectMember != null && props[subjectMember] != null && !props[subjectMember].IsReadOnly && props[subjectMember].GetValue(item) == null) props[subjectMember].SetValue(item, appointment.Subject);
            (list as ICancelAddNew)?.EndNew(list.IndexOf(item));
            Refresh();
        }

        void Refresh()
        {
            if (Owner == null || string.IsNullOrEmpty(startMember)) return;
            IEnumerable items = dataSource is IListSource src ? src.GetList() : dataSource as IEnumerable;
            var made = new List<Appointment>();
            if (items != null)
                foreach (object item in items)
                {
                    if (added.TryGetValue(item, out var own)) { made.Add(own); continue; }
                    var props = TypeDescriptor.GetProperties(item);
                    if (!(props[startMember]?.GetValue(item) is DateTime start)) continue;
                    made.Add(new Appointment(start, start.AddHours(1)) { Subject = subjectMember == null ? "" : Convert.ToString(props[subjectMember]?.GetValue(item)), Tag = item });
                }
            var previous = new HashSet<Appointment>(bound);
            bound.Clear(); bound.AddRange(made);
            Owner.Appointments.ReplaceBound(made, previous.Contains);
        }
    }

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

    public class CancelableAppointmentEventArgs : CancelEventArgs
    {
        public CancelableAppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void CancelableAppointmentEventHandler(object sender, CancelableAppointmentEventArgs e);

    public class ValidateAppointmentEventArgs : EventArgs
    {
        public ValidateAppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void ValidateAppointmentEventHandler(object sender, ValidateAppointmentEventArgs e);

    public class DisplayAppointmentDialogEventArgs : CancelEventArgs
    {
        public DisplayAppointmentDialogEventArgs(Appointment appointment, bool isExisting) { Appointment = appointment; IsExistingAppointment = isExisting; }
        public Appointment Appointment { get; }
        public bool IsExistingAppointment { get; }
    }
    public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);

    public class CalendarInfoChangedEventArgs : EventArgs
    {
        public CalendarInfoChangedEventArgs(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }
    public delegate void CalendarInfoChangedEventHandler(object sender, CalendarInfoChangedEventArgs e);
}
