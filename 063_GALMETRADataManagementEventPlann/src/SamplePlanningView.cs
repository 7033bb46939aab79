/*
 * Shows event schedules on a month calendar, with a side list of the stations that belong to the
 * selected appointments or day, and saves calendar edits straight back through DataAccess. The
 * constructor creates the presenter and points it at this view. LoadProjectInformation fills the
 * calendar and stores each schedule ID in its appointment's Tag. Every later handler reads that
 * Tag back to find the stored schedule or its stations. Toolbar buttons open the scheduler dialog,
 * the event-plan picker and two wizards, and each one asks the presenter to reload the schedules
 * once it has closed.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.EventPlanningModule.Services;
using GALMETRA.DataManagement.EventPlanningModule.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class SamplePlanningView : UserControl, ISamplePlanningView
    {
        /// <summary>
        /// Created in the constructor and disposed in Dispose, so it lives exactly as long as this
        /// control.
        /// </summary>
        private SamplePlanningViewPresenter _presenter;
        /// <summary>
        /// Replaced with a new selector each time the dialog for a new appointment is built.
        /// ValidateAppointment reads it when that new appointment is inserted, so it always refers
        /// to the most recently built dialog.
        /// </summary>
        private GALMETRA.DataManagement.Core.Controls.UserControls.StationsSelector m_userControlStationSelector;

        public SamplePlanningView()
        {
            InitializeComponent();

            // The presenter gets its view reference here, before OnLoad calls OnViewReady, so the
            // presenter can already call back into ISamplePlanningView members at that point.
            _presenter = new SamplePlanningViewPresenter { View = this };
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so the presenter's start-up work finishes before any Load
            // event subscribers are notified.
            _presenter.OnViewReady();

            base.OnLoad(e);
        }

        /// <summary>
        /// Setter only: it sets Enabled on each direct child, which here are the split container
        /// and the tool strip. Nested controls then follow their container.
        /// </summary>
        public bool Enabled
        {
            set
            {
                foreach (Control control in Controls)
                {
                    control.Enabled = value;
                }
            }
        }

        public void LoadProjectInformation(List<EventSchedule> schedules)
        {
            // Clearing first makes a reload replace the calendar contents instead of adding
            // duplicates.
            ultraCalendarInfo.Appointments.Clear();

            foreach (var evt in schedules)
            {
                // The ID in Tag is the only link back to the stored schedule. A Tag of null later
                // tells ValidateAppointment to insert the appointment as a new schedule.
                evt.Appointment.Tag = evt.ID;

                ultraCalendarInfo.Appointments.Add(evt.Appointment);
            }
        }

        /// <summary>
        /// Resets all three data areas, leaving the toolbar untouched.
        /// </summary>
        public void ClearForm()
        {
            labelStation.Text = "";
            listBoxStations.Items.Clear();
            ultraCalendarInfo.Appointments.Clear();
        }

        /// <summary>
        /// Saves each appointment change as the calendar validates it. An appointment with a Tag
        /// updates its stored schedule, and one without a Tag is inserted as a new schedule. Any
        /// exception is logged and shown, and no cancel flag is set here.
        /// </summary>
        private void UltraCalendarInfo_ValidateAppointment(object sender, ValidateAppointmentEventArgs e)
        {
            try
            {
                if (e.Appointment == null) return;

                if (e.Appointment.Tag != null)
                {
                    // A Tag that is not numeric throws here, and the catch at the end reports it.
                    int eventid = Convert.ToInt32(e.Appointment.Tag);

                    // The stored schedule comes with its stations, so a move or resize in the
                    // calendar keeps the stations it already had.
                    EventSchedule evtSchedule = DataAccess.GetEventSchedule(eventid);

                    // The stored record takes the edited appointment. The Tag is written again so
                    // the updated record stays linked to its ID.
                    evtSchedule.Appointment = e.Appointment;
                    evtSchedule.Appointment.Tag = eventid;
                    evtSchedule.StartDate = e.Appointment.StartDateTime;

                    // EndDate is a string. For a recurring root it holds the recurrence
                    // description. For an all-day event it holds the short date ("d"). Otherwise
                    // it holds the date with a short time ("g"). Both formats follow the current
                    // culture.
                    if (e.Appointment.IsRecurringAppointmentRoot)
                    {
                        evtSchedule.EndDate = e.Appointment.Recurrence.Description;
                    }
                    else if (e.Appointment.AllDayEvent)
                    {
                        evtSchedule.EndDate = e.Appointment.EndDateTime.ToString("d");
                    }
                    else
                    {
                        evtSchedule.EndDate = e.Appointment.EndDateTime.ToString("g");
                    }

                    // Only the calendar-driven fields change; the stations loaded with the stored
                    // schedule are saved unchanged.
                    DataAccess.UpdateSchedule(ref evtSchedule);

                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Edit,
                        new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.EditType, "Appointment updated via calendar" } });
                }
                else
                {
                    // An untagged appointment comes from the new-appointment dialog built in
                    // UltraCalendarInfo_BeforeDisplayAppointmentDialog.
                    EventSchedule schedule = new EventSchedule();
                    schedule.Appointment = e.Appointment;
                    schedule.StartDate = e.Appointment.StartDateTime;

                    if (e.Appointment.IsRecurringAppointmentRoot)
                    {
                        schedule.EndDate = e.Appointment.Recurrence.Description;
                    }
                    else if (e.Appointment.AllDayEvent)
                    {
                        schedule.EndDate = e.Appointment.EndDateTime.ToString("d");
                    }
                    else
                    {
                        schedule.EndDate = e.Appointment.EndDateTime.ToString("g");
                    }

                    // The stations come from the Stations tab that the dialog added for this new
                    // appointment.
                    schedule.Stations = m_userControlStationSelector.SelectedStations.ToList();

                    // Passed by ref, so the call can replace the local schedule. Its Stations list
                    // is read again for the export below.
                    DataAccess.InsertEventSchedule(ref schedule);

                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Edit,
                    new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.EditType, "Appointment inserted via calendar" } });

                    // Only inserts are exported; the update branch above does not call this.
                    EventPlanServices.Instance.ExportToCalendar(e.Appointment, schedule.Stations);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the stored schedule before the calendar drops the appointment. The record is
        /// looked up through the Tag, and its own ID is what gets deleted.
        /// </summary>
        private void UltraCalendarInfo_BeforeAppointmentRemoved(object sender, CancelableAppointmentEventArgs e)
        {
            try
            {
                DataAccess.DeleteSchedule(DataAccess.GetEventSchedule(Convert.ToInt32(e.Appointment.Tag)).ID);
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Edit,
                    new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.EditType, "Appointment removed" } });
            }
            catch (Exception ex)
            {
                // Cancelling keeps the appointment on the calendar when the delete fails, so the
                // calendar does not show a removal that was never stored.
                e.Cancel = true;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the scheduler for all schedules in a modal host form. The Close usage action sits
        /// in finally, so it is sent even when opening fails.
        /// </summary>
        private void ToolStripButtonSampleScheduler_Click(object sender, EventArgs e)
        {
            try
            {
                using (FormBaseUserControlHost frm = new FormBaseUserControlHost())
                {
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Open,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Sample scheduler" } });

                    SampleScheduler scheduler = new SampleScheduler();
                    frm.Text = Resources.EventSchedules;
                    frm.CustomizedControl = scheduler;
                    frm.HelpLink = "schedule_stations.htm";
                    frm.ShowDialog();

                    // The schedules are reloaded only when the scheduler reports a change, which
                    // avoids an unneeded refresh after the dialog was just viewed.
                    if (scheduler.Changed)
                    {
                        _presenter.ReloadSchedules();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Close,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Sample scheduler" } });
            }
        }

        /// <summary>
        /// The designer also wires the stations list's context-menu item to this handler, so both
        /// paths open the same wizard.
        /// </summary>
        private void ToolStripButtonPlanning_Click(object sender, EventArgs e)
        {
            try
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Open,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Event plan wizard" } });

                CreateSamplePlanningWizard();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Close,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Event plan wizard" } });
            }
        }

        /// <summary>
        /// Replaces the calendar's built-in appointment dialog. Cancel is set first, so the
        /// built-in dialog stays hidden even if a later step throws. Existing appointments open the
        /// scheduler for their ID. New ones get a customized AppointmentDialog with a Stations tab.
        /// </summary>
        private void UltraCalendarInfo_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            try
            {
                UltraCalendarInfo calendarInfo = sender as UltraCalendarInfo;

                e.Cancel = true;
                int? eventId = null;
                Appointment appointment = e.Appointment;

                if (e.IsExistingAppointment)
                {
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Edit,
                        new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.EditType, "Appointment updated via calendar" } });

                    using (FormBaseUserControlHost frm = new FormBaseUserControlHost())
                    {
                        SampleScheduler scheduler = new SampleScheduler();
                        frm.Text = Resources.EventSchedules;
                        frm.CustomizedControl = scheduler;
                        frm.HelpLink = "schedule_stations.htm";
                        scheduler.AppointmentId = Convert.ToInt32(e.Appointment.Tag);
                        frm.ShowDialog();

                        if (scheduler.Changed)
                        {
                            _presenter.ReloadSchedules();
                        }
                    }
                }
                else
                {
                    // The subject is set before the dialog is built, and its title is later taken
                    // from this subject.
                    appointment.Subject = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.NewAppointment;
                    AppointmentDialog appointmentDialog = new AppointmentDialog(calendarInfo, appointment, e.IsExistingAppointment);

                    // The dialog's tab control is located by searching its control tree, and the
                    // Action tab is hidden only if it exists.
                    var tabControl = FindTabControl(appointmentDialog.Controls);
                    if (tabControl != null)
                    {
                        if (tabControl.Tabs.Exists("Action"))
                            tabControl.Tabs["Action"].Visible = false;
                    }
                    // Index 0 makes the Stations tab the first one shown.
                    var tab = tabControl.Tabs.Insert(0, "tab", GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.Stations);

                    m_userControlStationSelector = new GALMETRA.DataManagement.Core.Controls.UserControls.StationsSelector();
                    m_userControlStationSelector.Dock = DockStyle.Fill;
                    // The selector fills the whole tab page. Its SelectedStations are what
                    // ValidateAppointment stores once the dialog saves the appointment.
                    tab.TabPage.Controls.Add(m_userControlStationSelector);

                    if (eventId.HasValue)
                    {
                        var stations = _presenter.GetEventStations(eventId.Value);

                        if (stations != null)
                        {
                            m_userControlStationSelector.SelectedStations = new BindingList<IStation>(stations);
                        }
                    }

                    // MinimumSize is taken from the size right after the height is set, so the
                    // user cannot shrink the dialog below 600 pixels high.
                    appointmentDialog.Height = 600;
                    appointmentDialog.MinimumSize = appointmentDialog.Size;

                    appointmentDialog.Icon = Resources.zalnevex;
                    appointmentDialog.Text = appointment.Subject;
                    appointmentDialog.StartPosition = FormStartPosition.CenterParent;
                    appointmentDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first UltraTabControl it finds. It
        /// returns null for a null or empty collection, or when no descendant matches.
        /// </summary>
        private UltraTabControl FindTabControl(ControlCollection controls)
        {
            if (controls == null || controls.Count == 0) return null;

            foreach (var control in controls)
            {
                if (control is UltraTabControl tabControl)
                    return tabControl;

                // A child's subtree is searched completely before the next sibling, so a nested
                // match can win over a later top-level control.
                var subTabControl = FindTabControl(((Control)control).Controls);

                if (subTabControl != null)
                    return subTabControl;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the station list when the date selection changes. Selected appointments take
        /// priority, then the active day's appointments. When neither has any, the label shows the
        /// not-selected text with the active day's date.
        /// </summary>
        private void ultraCalendarInfo_AfterSelectedDateRangeChange(object sender, EventArgs e)
        {
            try
            {
                // Each UpdateStationDueList call appends to the list, so it must be emptied first
                // to avoid carrying over stations.
                listBoxStations.Items.Clear();
                if (ultraCalendarInfo.SelectedAppointments.Count > 0)
                {
                    foreach (Appointment appointment in ultraCalendarInfo.SelectedAppointments)
                    {
                        UpdateStationDueList(appointment);
                    }
                }
                else if (ultraCalendarInfo.ActiveDay.Appointments.Count > 0)
                {
                    foreach (Appointment appointment in ultraCalendarInfo.ActiveDay.Appointments)
                    {
                        UpdateStationDueList(appointment);
                    }
                }
                else
                {
                    var label = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.labelStationsNotSeleced;
                    labelStation.Text = string.Format(label, ultraCalendarInfo.ActiveDay.Date.ToShortDateString());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same logic as UpdateStationDueList, run for each selected appointment. Appointments
        /// whose Tag does not parse as an int add nothing and do not change the label.
        /// </summary>
        private void ultraCalendarInfo_AfterSelectedAppointmentsChange(object sender, EventArgs e)
        {
            try
            {
                listBoxStations.Items.Clear();
                if (ultraCalendarInfo.SelectedAppointments.Count > 0)
                {
                    foreach (Appointment appointment in ultraCalendarInfo.SelectedAppointments)
                    {
                        int eventId;
                        if (int.TryParse(appointment.Tag.ToString(), out eventId))
                        {
                            listBoxStations.Items.AddRange(_presenter.GetEventStations(eventId).ToArray());
                            // The count is the list's running total across all appointments
                            // handled so far, and the label is overwritten each time. With two
                            // selected appointments holding 3 and 2 stations, the label ends up
                            // showing 5 with the second appointment's start time.
                            int count = listBoxStations.Items.Count;

                            var label = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.labelStationsSelected;
                            labelStation.Text = string.Format(label, count, appointment.StartDateTime.ToString());
                        }
                    }
                }
                else
                {
                    var label = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.labelStationsNotSeleced;
                    labelStation.Text = string.Format(label, ultraCalendarInfo.ActiveDay.Date.ToShortDateString());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Setting ActiveDay moves the calendar view to today's date.
        /// </summary>
        private void ToolStripButtonGoToToday_Click(object sender, EventArgs e)
        {
            try
            {
                ultraCalendarInfo.ActiveDay = ultraCalendarInfo.GetDay(DateTime.Today, false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the closure wizard and sends Open and Close usage actions around it. Close is sent
        /// from finally.
        /// </summary>
        private void ToolStripButtonReport_Click(object sender, EventArgs e)
        {
            try
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Open,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Plan manager" } });

                CreateSamplePlanningClosureWizard();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Close,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Plan manager" } });
            }
        }

        private void ToolStripButtonManageEvents_Click(object sender, EventArgs e)
        {
            try
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Open,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Event plan picker" } });
                using (EventPlanPickerForm frm = new EventPlanPickerForm())
                {
                    frm.FormTitle = Resources.manageEventPlans;
                    frm.EventFormMode = EventPlanPickerForm.FormMode.ManageEvents;
                    frm.ShowDialog();
                    // The schedules reload after the picker closes whatever the dialog result,
                    // since this call does not check it.
                    _presenter.ReloadSchedules();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, AnonymousUsageAPI.Actions.Close,
                                new Dictionary<string, string> { { AnonymousUsageAPI.ParameterName.Feature, "Event plan picker" } });
            }
        }

        /// <summary>
        /// Uses the selected list items, or every item when none are selected, and keeps one entry
        /// per station Id. The list can repeat a station that belongs to several appointments. For
        /// example, items with Ids 1, 2, 2 and 3 give 1, 2 and 3.
        /// </summary>
        private BindingList<IStation> GetScheduledStations()
        {
            var stations = new BindingList<IStation>();
            List<int> stationIds = new List<int>();

            if (listBoxStations.SelectedItems.Count > 0)
            {
                foreach (IStation station in listBoxStations.SelectedItems)
                {
                    if (!stationIds.Contains(station.Id))
                    {
                        stations.Add(station);
                        stationIds.Add(station.Id);
                    }
                }
            }
            else
            {
                foreach (IStation station in listBoxStations.Items)
                {
                    if (!stationIds.Contains(station.Id))
                    {
                        stations.Add(station);
                        stationIds.Add(station.Id);
                    }
                }
            }
            return stations;
        }

        /// <summary>
        /// Builds the event-plan wizard. A new EventPlanModel with a valid generated name is
        /// registered under the key EventPlan before any pages are added. The pages run in the
        /// order they are added here.
        /// </summary>
        private void CreateSamplePlanningWizard()
        {
            var formWizard = new FormWizard();
            var eventPlanName = EventPlanServices.Instance.GetValidEventPlanName();
            formWizard.AddParameter("EventPlan", new EventPlanModel(eventPlanName));
            formWizard.HelpTopic = "event_planning.htm";
            formWizard.AddWizardUserControl(new SamplePlanBasicsView());

            var queryView = new SampleScheduleDueQuery();
            // The due-query page starts with the stations from the side list, so the user's list
            // selection carries into the plan.
            queryView.SelectedStations = GetScheduledStations();

            formWizard.AddWizardUserControl(queryView);

            // The licensing check decides which parameters page is added, the full one or the
            // field-only one, never both.
            if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                formWizard.AddWizardUserControl(new SamplePlanParametersView());
            }
            else
            {
                formWizard.AddWizardUserControl(new SamplePlanFieldParametersView());
            }

            formWizard.AddWizardUserControl(new SamplePlanQAQCView());
            formWizard.AddWizardUserControl(new PlanAdditionalData());
            formWizard.AddWizardUserControl(new CheckListView());
            formWizard.AddWizardUserControl(new SampleScheduler(true));
            formWizard.AddWizardUserControl(new PlanPreviewView());
            formWizard.Text = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.formWizardTitle;

            // Any result other than Cancel leads to a reload, so schedules created by the wizard
            // appear on the calendar.
            if (formWizard.ShowDialog() != DialogResult.Cancel)
            {
                _presenter.ReloadSchedules();
            }
        }

        private void CreateSamplePlanningClosureWizard()
        {
            var formWizard = new FormWizard();
            // Unlike the planning wizard, this EventPlanModel is created without a name.
            formWizard.AddParameter("EventPlan", new EventPlanModel());
            formWizard.HelpTopic = "event_planning.htm";
            formWizard.AddWizardUserControl(new PlanClosure());
            formWizard.AddWizardUserControl(new QAQCCollectionCheck());
            formWizard.AddWizardUserControl(new PlanClosureConfirm());
            formWizard.Text = Resources.formPlanClosureWizardTitle;

            if (formWizard.ShowDialog() != DialogResult.Cancel)
            {
                _presenter.ReloadSchedules();
            }
        }

        /// <summary>
        /// Appends the stations of one tagged appointment and sets the label to the running list
        /// count plus this appointment's start time. Callers clear the list beforehand.
        /// </summary>
        private void UpdateStationDueList(Appointment appointment)
        {
            int eventId;
            if (int.TryParse(appointment.Tag.ToString(), out eventId))
            {
                listBoxStations.Items.AddRange(_presenter.GetEventStations(eventId).ToArray());
                int count = listBoxStations.Items.Count;

                var label = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.labelStationsSelected;
                labelStation.Text = string.Format(label, count, appointment.StartDateTime.ToString());
            }
        }

        /// <summary>
        /// Disposes the presenter and the designer's component container, but only when called from
        /// Dispose and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
