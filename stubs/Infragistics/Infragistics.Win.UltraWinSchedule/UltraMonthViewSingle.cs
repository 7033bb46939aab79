// Stands in for Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle and UltraCalendarLook: a month
// grid of days showing the calendar's appointments. A click picks the active day or an appointment,
// a double click opens the appointment dialog, Delete removes the selected appointments, and the
// mouse wheel or Page Up/Down change the month.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public enum ViewStyle { Standard, Office2003, Office2007, Office2010 }
    public enum WeekHeaderDisplayStyle { None, WeekNumber, DateRange }
    public enum WeekendDisplayStyleEnum { Full, Compressed }

    public class UltraCalendarLook : Component
    {
        public UltraCalendarLook() { }
        public UltraCalendarLook(IContainer container) { container?.Add(this); }
        public string SettingsKey { get; set; } = "";
        /// <summary>
        /// ViewStyle is only stored and nothing in this stub reads it, so the month grid is drawn
        /// the same way for every style, unlike Infragistics, where the look's view style changes
        /// how the controls that use it are drawn.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }
    }

    public class UltraMonthViewSingle : Control, ISupportInitialize
    {
        const int TitleHeight = 22, DayHeaderHeight = 18, WeekHeaderWidth = 24, LineHeight = 15;
        UltraCalendarInfo info;
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public UltraMonthViewSingle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Size = new Size(400, 300);
        }

        public UltraCalendarInfo CalendarInfo
        {
            get => info;
            set
            {
                if (info != null) { info.CalendarInfoChanged -= Changed; info.AfterSelectedDateRangeChange -= Changed2; info.AfterSelectedAppointmentsChange -= Changed2; }
                info = value;
                if (info != null) { info.CalendarInfoChanged += Changed; info.AfterSelectedDateRangeChange += Changed2; info.AfterSelectedAppointmentsChange += Changed2; }
                Invalidate();
            }
        }
        void Changed(object sender, CalendarInfoChangedEventArgs e) => Invalidate();
        void Changed2(object sender, EventArgs e) => Invalidate();

        public UltraCalendarLook CalendarLook { get; set; }
        public DefaultableBoolean ShowClickToAddIndicator { get; set; }
        public WeekHeaderDisplayStyle WeekHeaderDisplayStyle { get; set; } = WeekHeaderDisplayStyle.DateRange;
        /// <summary>
        /// WeekendDisplayStyle is stored but never read here, so Compressed still draws seven full
        /// columns, unlike the real control, where Compressed puts Saturday and Sunday into one
        /// shared cell.
        /// </summary>
        public WeekendDisplayStyleEnum WeekendDisplayStyle { get; set; }

        /// <summary>The first day of the month shown.</summary>
        DateTime VisibleMonth { get => month; set { month = new DateTime(value.Year, value.Month, 1); Invalidate(); } }

        DateTime FirstShown
        {
            get
            {
                var first = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                return month.AddDays(-(((int)month.DayOfWeek - (int)first + 7) % 7));
            }
        }

        int WeekColumn => WeekHeaderDisplayStyle == WeekHeaderDisplayStyle.None ? 0 : WeekHeaderWidth;
        float CellWidth => (ClientSize.Width - WeekColumn) / 7f;
        float CellHeight => (ClientSize.Height - TitleHeight - DayHeaderHeight) / 6f;

        RectangleF CellBounds(int week, int dayIndex) =>
            new RectangleF(WeekColumn + dayIndex * CellWidth, TitleHeight + DayHeaderHeight + week * CellHeight, CellWidth, CellHeight);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.Clear(SystemColors.Window);
            var title = new Rectangle(0, 0, ClientSize.Width, TitleHeight);
            g.FillRectangle(SystemBrushes.Control, title);
            TextRenderer.DrawText(g, "<", Font, new Rectangle(0, 0, 24, TitleHeight), ForeColor);
            TextRenderer.DrawText(g, ">", Font, new Rectangle(ClientSize.Width - 24, 0, 24, TitleHeight), ForeColor);
            TextRenderer.DrawText(g, month.ToString("MMMM yyyy", CultureInfo.CurrentCulture), Font, title, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            DateTime day = FirstShown;
            var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (int d = 0; d < 7; d++)
                TextRenderer.DrawText(g, names[(int)day.AddDays(d).DayOfWeek], Font, Rectangle.Round(new RectangleF(WeekColumn + d * CellWidth, TitleHeight, CellWidth, DayHeaderHeight)), SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
            using (var boldFont = new Font(Font, FontStyle.Bold))
                for (int w = 0; w < 6; w++)
                {
                    if (WeekColumn > 0)
                    {
                        int week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(day, CalendarWeekRule.FirstFourDayWeek, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                        TextRenderer.DrawText(g, week.ToString(CultureInfo.CurrentCulture), Font, Rectangle.Round(new RectangleF(0, TitleHeight + DayHeaderHeight + w * CellHeight, WeekColumn, CellHeight)), SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
                    }
                    for (int d = 0; d < 7; d++, day = day.AddDays(1))
                    {
                        Rectangle r = Rectangle.Round(CellBounds(w, d));
                        bool active = info != null && info.ActiveDay.Date == day;
                        if (active) g.FillRectangle(Brushes.LightSteelBlue, r);
                        else if (day.Month != month.Month) g.FillRectangle(SystemBrushes.Control, r);
                        g.DrawRectangle(SystemPens.ControlDark, r);
                        TextRenderer.DrawText(g, day.Day.ToString(CultureInfo.CurrentCulture), day == DateTime.Today ? boldFont : Font, new Rectangle(r.X + 2, r.Y + 1, r.Width - 4, LineHeight), ForeColor, TextFormatFlags.Right);
                        if (info == null) continue;
                        int y = r.Y + LineHeight + 1;
                        foreach (var a in info.GetDay(day, true).Appointments)
                        {
                            if (y + LineHeight > r.Bottom) break;
                            var line = new Rectangle(r.X + 2, y, r.Width - 4, LineHeight - 1);
                            bool selected = info.SelectedAppointments.Count > 0 && Contains(info.SelectedAppointments, a);
                            g.FillRectangle(selected ? SystemBrushes.Highlight : Brushes.AliceBlue, line);
                            g.DrawRectangle(Pens.SteelBlue, line);
                            string text = a.AllDayEvent ? a.Subject : a.StartDateTime.ToString("t", CultureInfo.CurrentCulture) + " " + a.Subject;
                            TextRenderer.DrawText(g, text, Font, line, selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                            y += LineHeight;
                        }
                    }
                }
        }

        static bool Contains(SelectedAppointmentsCollection c, Appointment a) { foreach (var x in c) if (x == a) return true; return false; }

        /// <summary>The day and (when the point lies on one) the appointment at a point.</summary>
        bool HitTest(Point p, out DateTime day, out Appointment appointment)
        {
            day = default; appointment = null;
            if (p.Y < TitleHeight + DayHeaderHeight || p.X < WeekColumn) return false;
            int d = Math.Min(6, (int)((p.X - WeekColumn) / CellWidth)), w = Math.Min(5, (int)((p.Y - TitleHeight - DayHeaderHeight) / CellHeight));
            day = FirstShown.AddDays(w * 7 + d);
            if (info == null) return true;
            Rectangle r = Rectangle.Round(CellBounds(w, d));
            int index = (p.Y - r.Y - LineHeight - 1) / LineHeight;
            var list = info.GetDay(day, true).Appointments;
            if (p.Y >= r.Y + LineHeight + 1 && index >= 0 && index < list.Count) appointment = list[index];
            return true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Y < TitleHeight) { if (e.X < 24) VisibleMonth = month.AddMonths(-1); else if (e.X > ClientSize.Width - 24) VisibleMonth = month.AddMonths(1); return; }
            if (info == null || !HitTest(e.Location, out DateTime day, out Appointment a)) return;
            info.ActiveDay = info.GetDay(day, true);
            if ((ModifierKeys & Keys.Control) == 0) info.SelectedAppointments.Clear();
            if (a != null) info.SelectedAppointments.Add(a);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (info == null || !HitTest(e.Location, out DateTime day, out Appointment a)) return;
            if (a != null) info.DisplayAppointmentDialog(a);
            else info.DisplayAppointmentDialog(day.Date.AddHours(8), day.Date.AddHours(9), false);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); VisibleMonth = month.AddMonths(e.Delta > 0 ? -1 : 1); }

        protected override bool IsInputKey(Keys keyData) => keyData == Keys.Delete || keyData == Keys.PageUp || keyData == Keys.PageDown || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.PageUp) VisibleMonth = month.AddMonths(-1);
            else if (e.KeyCode == Keys.PageDown) VisibleMonth = month.AddMonths(1);
            else if (e.KeyCode == Keys.Delete && info != null)
                foreach (var a in new System.Collections.Generic.List<Appointment>(info.SelectedAppointments)) info.Appointments.Remove(a);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
