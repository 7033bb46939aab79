// Stands in for Infragistics.Win.UltraWinSchedule.AppointmentDialog: the form that edits an
// appointment (subject, location, times, all-day flag, description and recurrence) on the tabs of an
// UltraTabControl, and on Save adds it to the calendar and raises the calendar's events.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// A WinForms form that loads an appointment into text boxes, date pickers and a recurrence
    /// tab, which is built only when the calendar allows recurring appointments. Save &amp; Close
    /// refuses an end before the start. Otherwise it writes the fields back, adds the appointment
    /// to the calendar or reports a change, and calls the calendar's validate hook. Delete removes
    /// the appointment and closes with Abort. Closing the form always calls the calendar's
    /// dialog-closed hook.
    /// </summary>
    public class AppointmentDialog : Form
    {
        readonly UltraCalendarInfo calendarInfo;
        readonly Appointment appointment;
        readonly bool existing;
        readonly TextBox subject = new TextBox(), location = new TextBox(), description = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
        readonly DateTimePicker start = Picker(), end = Picker(), until = new DateTimePicker { Format = DateTimePickerFormat.Short };
        readonly CheckBox allDay = new CheckBox { Text = "All day event", AutoSize = true };
        readonly ComboBox frequency = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly NumericUpDown interval = new NumericUpDown { Minimum = 1, Maximum = 999, Value = 1 };
        readonly CheckBox hasEnd = new CheckBox { Text = "End by", AutoSize = true };

        static DateTimePicker Picker() => new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, Width = 180 };

        public AppointmentDialog(UltraCalendarInfo calendarInfo, Appointment appointment, bool isExistingAppointment)
        {
            this.calendarInfo = calendarInfo ?? throw new ArgumentNullException(nameof(calendarInfo));
            this.appointment = appointment ?? throw new ArgumentNullException(nameof(appointment));
            existing = isExistingAppointment;
            Text = string.IsNullOrEmpty(appointment.Subject) ? "Appointment" : appointment.Subject;
            Size = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;

            var tabs = new UltraTabControl { Dock = DockStyle.Fill };
            var main = tabs.Tabs.Add("Appointment", "Appointment").TabPage;
            Table(main, ("Subject:", subject), ("Location:", location), ("Start:", start), ("End:", end), ("", allDay));
            description.Dock = DockStyle.Bottom; description.Height = 140;
            main.Controls.Add(description);
            if (calendarInfo.AllowRecurringAppointments)
            {
                frequency.Items.AddRange(new object[] { "None", "Daily", "Weekly", "Monthly", "Yearly" });
                Table(tabs.Tabs.Add("Recurrence", "Recurrence").TabPage, ("Repeats:", frequency), ("Every:", interval), ("", hasEnd), ("Until:", until));
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var save = new Button { Text = "Save && Close", Width = 100 };
            save.Click += (s, e) => Save();
            buttons.Controls.Add(cancel); buttons.Controls.Add(save);
            if (existing)
            {
                var delete = new Button { Text = "Delete" };
                delete.Click += (s, e) => { if (calendarInfo.Appointments.Remove(appointment)) { DialogResult = DialogResult.Abort; } };
                buttons.Controls.Add(delete);
            }
            Controls.Add(tabs); Controls.Add(buttons);
            AcceptButton = save; CancelButton = cancel;

            subject.Text = appointment.Subject; location.Text = appointment.Location; description.Text = appointment.Description;
            start.Value = Clamp(appointment.StartDateTime); end.Value = Clamp(appointment.EndDateTime); allDay.Checked = appointment.AllDayEvent;
            var r = appointment.Recurrence as DateRecurrence;
            // The frequency list begins with None, so entry i + 1 stands for pattern value i.
            frequency.SelectedIndex = r == null ? 0 : (int)r.PatternFrequency + 1;
            interval.Value = r == null ? 1 : Math.Max(1, Math.Min(999, r.PatternInterval));
            hasEnd.Checked = r != null && r.RangeLimit == RecurrenceRangeLimit.LimitByDate;
            until.Value = Clamp(r != null && r.RangeLimit == RecurrenceRangeLimit.LimitByDate ? r.RangeEndDate : appointment.StartDateTime.AddMonths(1));
        }

        static DateTime Clamp(DateTime t) => t < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : t > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : t;

        static void Table(Control page, params (string label, Control control)[] rows)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(6) };
            foreach (var (label, control) in rows)
            {
                table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                if (control is TextBox) control.Width = 320;
                table.Controls.Add(control);
            }
            page.Controls.Add(table);
        }

        void Save()
        {
            if (end.Value < start.Value) { MessageBox.Show(this, "The end time cannot be before the start time.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            appointment.Subject = subject.Text; appointment.Location = location.Text; appointment.Description = description.Text;
            appointment.StartDateTime = start.Value; appointment.EndDateTime = end.Value; appointment.AllDayEvent = allDay.Checked;
            if (calendarInfo.AllowRecurringAppointments)
                appointment.Recurrence = frequency.SelectedIndex <= 0 ? null : new DateRecurrence
                {
                    PatternFrequency = (RecurrencePatternFrequency)(frequency.SelectedIndex - 1), PatternInterval = (int)interval.Value,
                    RangeLimit = hasEnd.Checked ? RecurrenceRangeLimit.LimitByDate : RecurrenceRangeLimit.NoLimit, RangeEndDate = hasEnd.Checked ? until.Value.Date : DateTime.MaxValue
                };
            if (!calendarInfo.Appointments.Contains(appointment)) calendarInfo.Appointments.Add(appointment);
            else calendarInfo.OnChanged("Appointment");
            calendarInfo.OnValidate(appointment);
            DialogResult = DialogResult.OK;
        }


        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            calendarInfo.OnDialogClosed(appointment);
        }
    }
}
