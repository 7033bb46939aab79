/*
 * Shows a list of event schedules in a grid and mirrors them as appointments in a non-visual
 * calendar component; new and edited schedules both pass through that calendar's appointment
 * dialog. A presenter is created in OnLoad with this control as its view. It holds the optional
 * event plan and handles inserts, updates, deletes and list refreshes, while the grid and calendar
 * event handlers here forward user actions to it. When the calendar adds an appointment, the
 * appointment is kept in a field until the bound list raises ItemAdded; there it is copied into
 * the new schedule together with the stations chosen in a station selector shared by all dialogs.
 * One flag decides whether closing the dialog exports the appointment to a calendar. The Changed
 * flag makes the parent form's closing push every row back through the presenter when no event
 * plan is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using GALMETRA.Common;
using System.Collections;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.Common.WinForms;

using ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle;
namespace GALMETRA.DataManagement.EventPlanningModule
{
    /// <summary>
    /// Grid and calendar actions rely on the Schedules setter having run, because that setter binds
    /// both the grid and the calendar appointments to the same list.
    /// </summary>
    public class SampleScheduler : WizardUserControl, ISampleScheduler
    {
        #region Variables Declaration

        /// <summary>
        /// Set when an appointment is added, a schedule is opened for editing or rows are deleted,
        /// and never cleared here; ParentForm_Closing reads it to decide whether to save every row.
        /// </summary>
        public bool Changed { get; private set; }

        /// <summary>
        /// Snapshot of the selector's station ids taken as the dialog opens; HasStationListChanged
        /// compares the selector's current ids against it.
        /// </summary>
        private IList<int> m_selectedStationIds;

        /// <summary>
        /// Last appointment the calendar added. value_ListChanged copies it into the schedule on
        /// ItemAdded, and it is not cleared afterwards.
        /// </summary>
        private Appointment m_newAppointment;

        /// <summary>
        /// These column-name fields are filled from EventSchedule property names in ShowUserColumns
        /// and matched against grid column keys without regard to case.
        /// </summary>
        private string m_startDateColumnName;

        private string m_endDateColumnName;

        private string m_appointmentColumnName;

        private string m_eventNameColumnName;

        //add specified appointment id to edit
        public int? AppointmentId;

        //add specified event id to edit
        public int? EventId;

        /// <summary>
        /// Null until OnLoad runs, so every handler and UpdateView that use it depend on the
        /// control having loaded first.
        /// </summary>
        private SampleSchedulerPresenter _presenter;

        /// <summary>
        /// When true, closing the appointment dialog exports the appointment. Opening the dialog or
        /// removing an appointment clears it, and any CalendarInfoChanged, such as an edit made
        /// inside the dialog, sets it again.
        /// </summary>
        private bool m_askToExportToOutlook = true;    

        /// <summary>
        /// A single selector instance is reused by every dialog. Its SelectedStations are
        /// overwritten before each new or edit dialog and read again afterwards, so its contents
        /// carry over from one dialog to the next.
        /// </summary>
        private readonly StationsSelector m_userControlStationSelector = new StationsSelector();

        #endregion

        #region Constructor

        public SampleScheduler()
        {
            Init(false);
        }
        public SampleScheduler(bool showHeader)
        {
            Init(showHeader);
        }

        /// <summary>
        /// Builds the designer controls first so the fields exist, then docks the shared selector
        /// and shows the header panel only when asked.
        /// </summary>
        public void Init(bool showHeader)
        {
            InitializeComponent();

            // Add station selector control to station selector tab (2.5.1 enhancement)
            m_userControlStationSelector.Dock = DockStyle.Fill;

            // Set whether to show step title header
            panelTop.Visible = showHeader;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Form Load event
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The presenter receives this control as its view before anything else uses it.
            _presenter = new SampleSchedulerPresenter {View = this};

            #region Set event plan parent for schedules

            // Wizard Parameters take precedence over EventId; with neither, EventPlan keeps the
            // presenter's default and the control works as a standalone sample scheduler.
            if (Parameters != null)
                _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;
            else if (EventId.HasValue)
                _presenter.EventPlan = DataAccess.GetEventPlan(EventId.Value);

            // Runs only after EventPlan is assigned, so whatever the presenter loads already sees
            // the plan.
            _presenter.OnViewReady();

            #endregion

            // Create the new appointment in case user selected station from grid 
            // or edit the selected appointment
            if (SelectedStations != null && SelectedStations.Count > 0)
                NewAppointment();
            else if (AppointmentId.HasValue)
            {
                // Activates the row whose schedule ID matches. If none matches, no row becomes
                // active and EditEvent shows the "select a schedule" message when the grid has
                // rows.
                SetEventActiveRow(AppointmentId.Value);
                EditEvent();
            }

            // Called last, after any modal dialog opened above has closed and the presenter
            // exists.
            base.OnLoad(e);
        }

        /// <summary>
        /// Cancels the calendar's own removal and deletes the selected grid rows through the
        /// presenter, without a confirmation prompt.
        /// </summary>
        private void ultraCalendarInfo1_BeforeAppointmentRemoved(object sender, CancelableAppointmentEventArgs e)
        {
            try
            {
                e.Cancel = true;

                DeleteSampleSchedule(false);

                // 2.7 to track which actions users take most often
                Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.EventPlanner, "Edit", new Dictionary<string, string> { { "Feature", "Appointment removed" } });

                // Stops the next dialog close from exporting.
                m_askToExportToOutlook = false;   
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc, exc.Message);
            }
        }

        private void ultraCalendarInfo1_CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e)
        {
            try
            {
                // Any calendar change sets the export flag again, including edits made while the
                // dialog is open.
                m_askToExportToOutlook = true;    
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Wired to the schedule grid's InitializeLayout: single band, sorting by one column from
        /// the header, whole-row selection and no cell editing.
        /// </summary>
        private void UltraGridStationList_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;

                e.Layout.Override.AllowUpdate = DefaultableBoolean.False;

                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

                e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;
                // Targets the grid field directly instead of e.Layout; both refer to the same grid
                // here.
                ultraGridSampleSchedule.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

                e.Layout.Override.RowSelectors = DefaultableBoolean.True;

                Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Properties.Resources.ultraGridToolTipText);

                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;

                // DateTime columns use the culture's "g" format (short date plus short time).
                // EndDate is not affected because value_ListChanged stores it as text that is
                // already formatted.
                foreach (UltraGridColumn column in e.Layout.Bands[0].Columns)
                {
                    if (column.DataType == typeof(DateTime))
                    {
                        column.Format = "g";
                        column.FormatInfo = CultureInfo.CurrentCulture;
                    }
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Cancels the built-in dialog and shows an AppointmentDialog in its place, with the Action
        /// tab hidden and, where needed, a station tab added.
        /// </summary>
        private void UltraCalendarInfo1_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            try
            {
                var calendarInfo = sender as UltraCalendarInfo;

                e.Cancel = true;

                if (!e.IsExistingAppointment)
                {
                    if (_presenter.EventPlan != null)
                    {
                        // Example: for a plan that already has 2 schedules, the subject becomes
                        // the Task resource, then "3 - ", then the plan name.
                        e.Appointment.Subject = $"{Properties.Resources.Task} {_presenter.EventPlan.Schedules.Count + 1} - {_presenter.EventPlan.EventPlanName}";

                        e.Appointment.Description =
                            EventPlanServices.Instance.GetAppointmentDescription(e.Appointment, _presenter.EventPlan);
                    }
                    else
                    {
                        e.Appointment.Subject = Properties.Resources.NewAppointment;
                    }

                }

                var dialog = new AppointmentDialog(calendarInfo, e.Appointment, e.IsExistingAppointment);

                // Searches the dialog's control tree depth-first for the first tab control.
                UltraTabControl tab = FindTabControl(dialog.Controls);
                if (tab?.Tabs.Exists("Action") == true)
                    tab.Tabs["Action"].Visible = false;

                // Insert new tab for station selector control
                // Event plan will add tasks for all stations, so new sample scheduler can hide this
                if (_presenter.EventPlan == null || IsReschedulingStations)
                    tab.Tabs.Insert(0, "tab", "Stations").TabPage.Controls.Add(m_userControlStationSelector);

                // The snapshot is taken before the dialog shows, so the later comparison is
                // against the stations present when it opened.
                m_selectedStationIds = m_userControlStationSelector.SelectedStations?.Select(oo => oo.Id).ToList();
                // Cleared so that a dialog closed without calendar changes does not export unless
                // its stations changed.
                m_askToExportToOutlook = false;   

                dialog.Height = 600;
                // Sets the minimum size after the height becomes 600, so the dialog cannot shrink
                // below that.
                dialog.MinimumSize = dialog.Size;
                dialog.Icon = Properties.Resources.zalnevex;
                dialog.Text = e.Appointment.Subject;
                dialog.StartPosition = FormStartPosition.CenterParent;
                // Modal; AfterCloseAppointmentDialog makes the export decision after this returns.
                dialog.ShowDialog();
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void UltraGridSampleSchedule_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                // Adds the active row to the selection, because DeleteSampleSchedule works on
                // selected rows, not on the active one.
                ultraGridSampleSchedule.Selected.Rows.Add(ultraGridSampleSchedule.ActiveRow);
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void UltraCalendarInfo1_AfterAppointmentAdded(object sender, AppointmentEventArgs e)
        {
            try
            {
                // Kept until the bound list's ItemAdded is handled in value_ListChanged.
                m_newAppointment = e.Appointment;
                Changed = true;
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void UltraGridSampleSchedule_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                EditEvent();
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }

        }

        private void UltraCalendarInfo1_AfterCloseAppointmentDialog(object sender, AppointmentEventArgs e)
        {
            try
            {
                // Return nothing if it is not a 'new' appointment
                if (e.Appointment == null || (!m_askToExportToOutlook && !HasStationListChanged()))
                    return;

                // With a plan, the export uses the plan; without one, it uses the stations picked
                // in the selector.
                if (_presenter.EventPlan != null)
                {
                    // Event Plan
                    EventPlanServices.Instance.ExportToCalendar(e.Appointment, _presenter.EventPlan);
                }
                else
                {
                    // Sample Scheduler
                    EventPlanServices.Instance.ExportToCalendar(e.Appointment, m_userControlStationSelector?.SelectedStations);
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void UltraGridSampleSchedule_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                // Suppresses the grid's own prompt and deletion so that DeleteSampleSchedule
                // prompts and deletes through the presenter.
                e.DisplayPromptMsg = false;
                e.Cancel = true;

                DeleteSampleSchedule(true);
            }

            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                // DeleteSampleSchedule sets the wait cursor and never restores it, so callers
                // reset it here.
                Cursor = Cursors.Default;
            }
        }

        private void UltraGridSampleSchedule_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                NewAppointment();
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            try
            {
                EditEvent();
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteSampleSchedule(true);
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc, Properties.Resources.errMsgDeletingSelectedSchedule);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles changes in the bound schedule list: an added row takes on the pending
        /// appointment and selected stations, and a changed row is updated through the presenter.
        /// </summary>
        private void value_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                {
                    // Only items added after a calendar appointment are filled in; while
                    // m_newAppointment is still null, added items are left as they are.
                    if (m_newAppointment != null)
                    {
                        var list = sender as BindingList<EventSchedule>;

                        var schedule = list[e.NewIndex];
                        schedule.Appointment = m_newAppointment;

                        schedule.StartDate = m_newAppointment.StartDateTime;

                        if (_presenter.EventPlan != null && _presenter.EventPlan.ID > 0)
                            schedule.EventPlanId = _presenter.EventPlan.ID;

                        // EndDate holds text: the recurrence description for a recurring root, the
                        // short date "d" for an all-day event, otherwise "g".
                        if (m_newAppointment.IsRecurringAppointmentRoot)
                            schedule.EndDate = ((DateRecurrence)m_newAppointment.Recurrence).Description;
                        else
                        {
                            if (m_newAppointment.AllDayEvent)
                                schedule.EndDate = m_newAppointment.EndDateTime.ToString("d");
                            else
                                schedule.EndDate = m_newAppointment.EndDateTime.ToString("g");
                        }

                        // Get station/stations selected in dialog
                        schedule.Stations = m_userControlStationSelector.SelectedStations.ToList();

                        // Only a standalone scheduler inserts right away; with a plan, the
                        // schedule just stays in the list with the plan's ID when that ID is
                        // positive.
                        if (_presenter.EventPlan == null)
                            _presenter.InsertEventSchedule(ref schedule);

                        // The setter looks the schedule up by ID and activates its row.
                        SelectedSchedule = schedule;
                    }
                }
                else if (e.ListChangedType == ListChangedType.ItemChanged)
                {
                    var list = sender as BindingList<EventSchedule>;

                    var schedule = list[e.OldIndex];

                    // Get station/stations selected in dialog
                    schedule.Stations = m_userControlStationSelector.SelectedStations.ToList();

                    // The selector's stations replace the schedule's stations before the update.
                    _presenter.UpdateSchedule(ref schedule);
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Subscribes on every parent change, once a parent form exists.
            if (ParentForm != null)
                ParentForm.Closing += ParentForm_Closing;
        }

        private void ParentForm_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Saves every row only when something changed and there is no event plan, then
                // detaches the handler; otherwise the handler stays attached.
                if (Changed && _presenter.EventPlan == null)
                {
                    // Update source file here
                    foreach (UltraGridRow row in ultraGridSampleSchedule.Rows)
                    {
                        EventSchedule schedule = row.ListObject as EventSchedule;
                        _presenter.UpdateSchedule(ref schedule);
                    }

                    ParentForm.Closing -= ParentForm_Closing;
                }
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Check whether list of station id selected is modified
        /// </summary>
        private bool HasStationListChanged()
        {
            // Example: snapshot {1,2} and current {2,3}. The counts match at 2, but the
            // intersection {2} has 1 element, not 2, so the result is true.
            var currentStations = m_userControlStationSelector.SelectedStations.Select(oo => oo.Id).ToList();

            // Check if counter is different between initial list with current list of Ids,
            // If yes then has station IDs list changed
            if (currentStations.Count != m_selectedStationIds.Count)
                return true;

            // Check if the Ids list is different
            return (currentStations.Intersect(m_selectedStationIds).Count() != currentStations.Count());
        }

        #endregion

        #region Functions

        private void NewAppointment()
        {
            // Clears the selector, then replaces it with the caller's preselected stations when
            // there are any.
            m_userControlStationSelector.SelectedStations?.Clear();

            if (SelectedStations != null)
                m_userControlStationSelector.SelectedStations = new BindingList<IStation>(SelectedStations);

            DateTime startDate;
            DateTime endDate;
            bool isAllDayEvent;

            if (_presenter.EventPlan == null)
            {
                // New sample scheduler without event plan parent
                DateTime sampleDate = ultraCalendarInfo1.ActiveDay.Date;

                // Uses the calendar's active day with the current clock time. For example, at
                // 14:30:10 the start is 14:30:10 on that day and the end is 15:30:10.
                startDate = new DateTime(sampleDate.Year, sampleDate.Month, sampleDate.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                endDate = startDate.AddHours(1);
                isAllDayEvent = false;
            }
            else
            {
                // New sample scheduler with event plan parent
                startDate = _presenter.EventPlan.StartDate < DateTime.Today ? DateTime.Today : _presenter.EventPlan.StartDate;
                endDate = _presenter.EventPlan.StartDate < DateTime.Today ? DateTime.Today : _presenter.EventPlan.EndDate;
                isAllDayEvent = true;
            }

            // The calendar's BeforeDisplayAppointmentDialog handler replaces the default dialog.
            ultraCalendarInfo1.DisplayAppointmentDialog(startDate, endDate, isAllDayEvent);
        }

        private void DeleteSampleSchedule(bool showMessage)
        {
            // The wait cursor is set before the early returns, so every exit leaves it set for the
            // caller to reset.
            Cursor = Cursors.WaitCursor;

            // An empty grid returns without a message; a grid with rows but no selection shows a
            // prompt.
            if (ultraGridSampleSchedule.Rows.Count == 0)
                return;

            if (ultraGridSampleSchedule.Selected.Rows.Count == 0)
            {
                Common.Messaging.ShowInformationMessage(Properties.Resources.msgSelectASchedule);
                return;
            }

            // With showMessage false, the deletion runs without asking.
            if (!showMessage
                || Common.Messaging.ShowYesNoMessage(Properties.Resources.msgDeleteSchedulesConfirmation) == DialogResult.Yes)
            {
                foreach (UltraGridRow ultraGridRow in ultraGridSampleSchedule.Selected.Rows)
                {
                    var schedule = ultraGridRow.ListObject as EventSchedule;
                    _presenter.DeleteEventSchedule(schedule);
                }

                // Refreshes once after all selected rows have been deleted.
                _presenter.RefreshListOfSchedules();
                Changed = true;
            }
        }

        /// <summary>
        /// Depth-first search that returns the first UltraTabControl found, or null when the tree
        /// has none.
        /// </summary>
        private UltraTabControl FindTabControl(ControlCollection controls)
        {
            if (controls == null || controls.Count == 0)
                return null;

            foreach (Control control in controls)
            {
                var tabControl = control as UltraTabControl;
                if (tabControl != null)
                    return tabControl;

                tabControl = FindTabControl(control.Controls);

                if (tabControl != null)
                    return tabControl;
            }

            return null;
        }

        /// <summary>
        /// Linear scan that activates the first row whose schedule ID matches and leaves ActiveRow
        /// alone when none does.
        /// </summary>
        private void SetEventActiveRow(int eventId)
        {
            foreach (UltraGridRow row in ultraGridSampleSchedule.Rows)
            {
                EventSchedule eventData = row.ListObject as EventSchedule;

                if (eventData != null && eventData.ID == eventId)
                {
                    ultraGridSampleSchedule.ActiveRow = row;
                    return;
                }
            }
        }

        private void EditEvent()
        {
            if (ultraGridSampleSchedule.Rows.Count == 0)
                return;

            // If schedule is selected, edit the selected schedule
            if (ultraGridSampleSchedule.ActiveRow != null)
            {
                var schedule = ultraGridSampleSchedule.ActiveRow.ListObject as EventSchedule;
                // Opens only rows whose schedule carries an appointment. The selector is loaded
                // with the schedule's stations first, so the dialog's snapshot starts from them.
                if (schedule?.Appointment != null)
                {
                    m_userControlStationSelector.SelectedStations = new BindingList<IStation>(schedule.Stations);
                    ultraCalendarInfo1.DisplayAppointmentDialog(schedule.Appointment);
                    Changed = true;
                }
            }
            // Otherwise, check to see if any 
            else
            {
                // Rows exist here but none is active, so the user is asked to pick one.
                if (ultraGridSampleSchedule.Rows.Count > 0)
                    Common.Messaging.ShowInformationMessage(Properties.Resources.msgSelectASchedule);
            }
        }

        #endregion

        #region Public Properties (Interface Implementation)

        /// <summary>
        /// Lets the dialog show the station tab even when an event plan is set.
        /// </summary>
        public bool IsReschedulingStations { get; set; }

        /// <summary>
        /// The getter returns null when the grid is bound to something else.
        /// </summary>
        public BindingList<EventSchedule> Schedules

        {
            get
            {
                return ultraGridSampleSchedule.DataSource as BindingList<EventSchedule>;
            }
            set
            {
                ultraGridSampleSchedule.DataSource = value;
                // Each assignment subscribes to the new list's ListChanged; the value is
                // dereferenced here, so null throws.
                value.ListChanged += value_ListChanged;

                // Used only to read property names for the calendar binding members: start time
                // from StartDate and subject from EventName.
                EventSchedule eventSchedule = new EventSchedule();
                ultraCalendarInfo1.DataBindingsForAppointments.DataSource = value;
                ultraCalendarInfo1.DataBindingsForAppointments.StartDateTimeMember = ReflectionHelper.GetPropertyName(() => eventSchedule.StartDate);
                ultraCalendarInfo1.DataBindingsForAppointments.SubjectMember = ReflectionHelper.GetPropertyName(() => eventSchedule.EventName);
            }
        }

        /// <summary>
        /// Stations preselected by the caller; a non-empty list makes OnLoad open a new
        /// appointment.
        /// </summary>
        public List<IStation> SelectedStations { get; set; }

        public EventSchedule SelectedSchedule
        {
            get
            {
                // The getter reads the active row, while the setter matches by ID.
                return ultraGridSampleSchedule.ActiveRow?.ListObject as EventSchedule;
            }

            set
            {
                // Clears the selection and then activates the first row with the same ID; the
                // value is dereferenced, so null throws.
                ultraGridSampleSchedule.Selected.Rows.Clear();
                foreach (UltraGridRow row in ultraGridSampleSchedule.Rows)
                {
                    var schedule = row.ListObject as EventSchedule;
                    if (schedule?.ID == value.ID)
                    {
                        ultraGridSampleSchedule.ActiveRow = row;
                        return;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows only the name, start date and end date columns with resource captions, and hides
        /// every other column, including any added later.
        /// </summary>
        public void ShowUserColumns()
        {
            EventSchedule eventSchedule = new EventSchedule();
            m_startDateColumnName = ReflectionHelper.GetPropertyName(() => eventSchedule.StartDate);
            m_endDateColumnName = ReflectionHelper.GetPropertyName(() => eventSchedule.EndDate);
            m_appointmentColumnName = ReflectionHelper.GetPropertyName(() => eventSchedule.Appointment);
            m_eventNameColumnName = ReflectionHelper.GetPropertyName(() => eventSchedule.EventName);

            foreach (UltraGridColumn col in ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key.Equals(m_eventNameColumnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    col.Header.Caption = Properties.Resources.columnNameLabel;
                    col.Hidden = false;
                }
                else if (col.Key.Equals(m_startDateColumnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    col.Header.Caption = Properties.Resources.columnStartDateLabel;
                    col.Hidden = false;
                }
                else if (col.Key.Equals(m_endDateColumnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    col.Header.Caption = Properties.Resources.columnEndDateLabel;
                    col.Hidden = false;
                }
                else
                {
                    // This helps to hide/show any new added column
                    col.Hidden = true;
                }
            }
        }

        #region Public Methods (Interface Implementation)

        public override string Title => labelStep.Text;

        /// <summary>
        /// Reads the plan from Parameters again before refreshing, so a plan changed in an earlier
        /// wizard step is picked up.
        /// </summary>
        public override void UpdateView()
        {
            if (Parameters != null)
                _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;

            _presenter.RefreshListOfSchedules();
        }

        public override bool PerformValidation()
        {
            // Validation always passes for this step.
            return true;
        }

        /// <summary>
        /// Completes the step at once with success.
        /// </summary>
        public override void StartAction()
        {
            // Event Plan is running now, which will displays below station grid
            // and others which will be part of the scheduler
            FinishAction(true);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the presenter and the designer components only on explicit disposal, then
            // the base control.
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleScheduler));
            this.ultraGridSampleSchedule = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraCalendarInfo1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonNew = new System.Windows.Forms.ToolStripButton();
            this.buttonEdit = new System.Windows.Forms.ToolStripButton();
            this.buttonDelete = new System.Windows.Forms.ToolStripButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelStep = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSampleSchedule)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGridSampleSchedule
            // 
            this.ultraGridSampleSchedule.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridSampleSchedule.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridSampleSchedule.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            resources.ApplyResources(this.ultraGridSampleSchedule, "ultraGridSampleSchedule");
            this.ultraGridSampleSchedule.Name = "ultraGridSampleSchedule";
            this.ultraGridSampleSchedule.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGridStationList_InitializeLayout);
            this.ultraGridSampleSchedule.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.UltraGridSampleSchedule_InitializeRow);
            this.ultraGridSampleSchedule.AfterRowActivate += new System.EventHandler(this.UltraGridSampleSchedule_AfterRowActivate);
            this.ultraGridSampleSchedule.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.UltraGridSampleSchedule_BeforeRowsDeleted);
            this.ultraGridSampleSchedule.DoubleClick += new System.EventHandler(this.UltraGridSampleSchedule_DoubleClick);
            // 
            // ultraCalendarInfo1
            // 
            this.ultraCalendarInfo1.AllowRecurringAppointments = true;
            // 
            // 
            // 
            this.ultraCalendarInfo1.DataBindingsForAppointments.BindingContextControl = this;
            this.ultraCalendarInfo1.SettingsKey = "SampleScheduler.ultraCalendarInfo1";
            this.ultraCalendarInfo1.CalendarInfoChanged += new Infragistics.Win.UltraWinSchedule.CalendarInfoChangedEventHandler(this.ultraCalendarInfo1_CalendarInfoChanged);
            this.ultraCalendarInfo1.BeforeDisplayAppointmentDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventHandler(this.UltraCalendarInfo1_BeforeDisplayAppointmentDialog);
            this.ultraCalendarInfo1.AfterCloseAppointmentDialog += new Infragistics.Win.UltraWinSchedule.AppointmentEventHandler(this.UltraCalendarInfo1_AfterCloseAppointmentDialog);
            this.ultraCalendarInfo1.AfterAppointmentAdded += new Infragistics.Win.UltraWinSchedule.AppointmentEventHandler(this.UltraCalendarInfo1_AfterAppointmentAdded);
            this.ultraCalendarInfo1.BeforeAppointmentRemoved += new Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventHandler(this.ultraCalendarInfo1_BeforeAppointmentRemoved);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonNew,
            this.buttonEdit,
            this.buttonDelete});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // buttonNew
            // 
            this.buttonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNew.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Click += new System.EventHandler(this.ButtonNew_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonEdit.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.pencil_16;
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.ButtonEdit_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelStep);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelStep
            // 
            resources.ApplyResources(this.labelStep, "labelStep");
            this.labelStep.Name = "labelStep";
            // 
            // SampleScheduler
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGridSampleSchedule);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panelTop);
            this.Name = "SampleScheduler";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSampleSchedule)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSampleSchedule;
        /// <summary>
        /// Non-visual component created into the components container, so disposing components
        /// disposes it as well.
        /// </summary>
        private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo ultraCalendarInfo1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton buttonNew;
        private System.Windows.Forms.ToolStripButton buttonEdit;
        private System.Windows.Forms.ToolStripButton buttonDelete;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelStep;
    }
}
