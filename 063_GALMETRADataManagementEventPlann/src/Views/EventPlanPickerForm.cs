/*
 * Shows event plans from DataAccess in a grid, either to pick one plan or to manage several by
 * reopening, deleting or printing them. The Load handler sets the show-closed checkbox from
 * EventFormMode, then calls UpdateView. UpdateView binds the grid to GetListOfEventPlan and sets
 * which buttons are visible and enabled. The grid's InitializeLayout handler reads EventFormMode
 * to choose the selection type, so the mode must be set before the form is shown. The reopen,
 * delete and print handlers each check the selection with ValidRowSelected and then act on every
 * selected row's EventPlanModel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.EventPlanningModule.Services;
using System.Linq;

using Resources = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources;
namespace GALMETRA.DataManagement.EventPlanningModule.Views
{
    public partial class EventPlanPickerForm : Form
    {
        /// <summary>
        /// PickOne shows OK and Cancel with single-row selection. ManageEvents shows reopen, delete
        /// and print, hides Cancel and the checkbox, relabels OK as Close, and allows extended
        /// multi-row selection.
        /// </summary>
        public enum FormMode
        {
            PickOne,
            ManageEvents
        }

        /// <summary>
        /// The title used for the form
        /// </summary>
        public string FormTitle { get { return this.Text;} set { this.Text = value; } }

        /// <summary>
        /// Gets or sets the mode of the form
        /// </summary>
        public FormMode EventFormMode { get; set; }

        /// <summary>
        /// Returns the ID of the selected event model 
        /// </summary>
        public int ID
        {
            get
            {
                // Cell 0 of the active row is converted through its text, so the first bound
                // column must hold a whole number or Convert.ToInt32 throws.
                if (ultraGridEventPlan.ActiveRow != null)
                    return Convert.ToInt32(ultraGridEventPlan.ActiveRow.Cells[0].Value.ToString());

            
                // -1 means there is no active row, for example when the list is empty.
                return -1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventPlanPickerForm"/> class.
        /// </summary>
        public EventPlanPickerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        private void UpdateView()
        {
            // Each call queries the data again, so the row counts below reflect the current filter
            // and any change just saved.
            ultraGridEventPlan.DataSource = GetListOfEventPlan();

            // The report, reopen and delete buttons are enabled only when the grid has rows, and
            // are visible only in ManageEvents.
            buttonPrintReport.Enabled = (ultraGridEventPlan.Rows.Count > 0);
            buttonPrintReport.Visible = (EventFormMode == FormMode.ManageEvents);

            buttonReopen.Enabled = (ultraGridEventPlan.Rows.Count > 0);
            buttonReopen.Visible = (EventFormMode == FormMode.ManageEvents);

            buttonDelete.Enabled = (ultraGridEventPlan.Rows.Count > 0);
            buttonDelete.Visible = (EventFormMode == FormMode.ManageEvents);

            // Hidden in ManageEvents, where the Load handler has already checked it so that closed
            // plans are listed too.
            checkBoxShowClosedEvents.Visible = (EventFormMode != FormMode.ManageEvents);

            buttonCancel.Visible = (EventFormMode == FormMode.PickOne);
            buttonOK.Text = (EventFormMode == FormMode.PickOne) ? GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.OK : GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.Close;
            // In PickOne, OK needs at least one row to choose from. In ManageEvents it reads Close
            // and stays enabled even on an empty list, which is detected by comparing the button
            // text.
            buttonOK.Enabled = ultraGridEventPlan.Rows.Count > 0 || buttonOK.Text.Equals(GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.Close);
        }

        /// <summary>
        /// Checks whether a valid row of the first band is selected
        /// </summary>
        /// <returns>true if a valid row is selected</returns>
        private bool ValidRowSelected(string noRowSelectedWarningMessage)
        {
            // An unbound or empty grid returns false without showing any message.
            if (ultraGridEventPlan.DataSource == null || ultraGridEventPlan.Rows.Count <= 0)
                return false;

            // Nothing selected shows the caller's own message as information.
            if (ultraGridEventPlan.Selected.Rows.Count <= 0)
            {
                Messaging.ShowInformationMessage(noRowSelectedWarningMessage);
                return false;
            }

            // Only the first selected row's band is checked. Band 0 holds the plans, so a selected
            // child-band row is rejected, and the caller's message is formatted into the
            // InvalidRowSelected text.
            if (ultraGridEventPlan.Selected.Rows[0].Band.Index != 0)
            {
                Messaging.ShowWarningMessage(string.Format(GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.InvalidRowSelected, noRowSelectedWarningMessage));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the list of event
        /// </summary>
        /// <returns>List of EventPlanModel</returns>
        private List<EventPlanModel> GetListOfEventPlan()
        {
            // The whole collection is fetched and, when closed plans are not wanted, filtered in
            // memory by the Closed flag.
            var collections = DataAccess.GetEventPlanCollection();

            if (!checkBoxShowClosedEvents.Checked)
            {
                collections = collections.Where(oo => !oo.Closed).ToList();
            }

            return collections;
        }

        #region Events

        /// <summary>
        /// Handles the InitializeLayout event of the ultraGridEventPlan control.
        /// </summary>
        private void ultraGridEventPlan_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                // The grid is read-only: no add, delete or edit, and clicking a cell selects its
                // row.
                e.Layout.Override.AllowColSizing = AllowColSizing.Free;
                e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToFill;
                e.Layout.Override.RowSizing = RowSizing.AutoFree;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.RowConnectorStyle = RowConnectorStyle.Dotted;

                // The selection type depends on the mode, so EventFormMode must already be set
                // when the grid lays out.
                if (EventFormMode == FormMode.PickOne)
                    e.Layout.Override.SelectTypeRow = SelectType.Single;
                else if (EventFormMode == FormMode.ManageEvents)
                    e.Layout.Override.SelectTypeRow = SelectType.ExtendedAutoDrag;


                // Only five columns are shown, each matched by key without regard to case and
                // given a localized caption. Every other column, including the ID, is hidden.
                foreach (var col in e.Layout.Bands[0].Columns)
                {
                    if (col.Key.Equals("EventPlanName", StringComparison.CurrentCultureIgnoreCase))
                    {
                        col.Header.Caption = Resources.GridColumnPlan;
                    }
                    else if (col.Key.Equals("Closed", StringComparison.CurrentCultureIgnoreCase))
                        col.Header.Caption = Resources.GridColumnStatus;
                    else if (col.Key.Equals("StartDate", StringComparison.CurrentCultureIgnoreCase))
                    {
                        col.Header.Caption = Resources.GridColumnStartDate;
                    }
                    else if (col.Key.Equals("EndDate", StringComparison.CurrentCultureIgnoreCase))
                    {
                        col.Header.Caption = Resources.GridColumnEndDate;
                    }
                    else if (col.Key.Equals("Comments", StringComparison.CurrentCultureIgnoreCase))
                    {
                        col.Header.Caption = Resources.GridColumnComments;
                    }
                    else col.Hidden = true;

                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Handles the Load event of the EventPlanPickerForm control.
        /// </summary>
        private void EventPlanPickerForm_Load(object sender, EventArgs e)
        {
            try
            {
                //update event hanlder to show all event when form mode is manage event and vice versa
                checkBoxShowClosedEvents.CheckedChanged -= checkBoxShowClosedEvents_CheckedChanged;
                // The handler is detached around this assignment so that setting Checked does not
                // call UpdateView early. UpdateView then runs exactly once below. ManageEvents
                // starts with closed plans shown.
                checkBoxShowClosedEvents.Checked = EventFormMode == FormMode.ManageEvents;
                checkBoxShowClosedEvents.CheckedChanged += checkBoxShowClosedEvents_CheckedChanged;

                UpdateView();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the checkBoxShowClosedEvents control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void checkBoxShowClosedEvents_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateView();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonReopen control.
        /// </summary>
        private void buttonReopen_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset in finally, which also covers the early return.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // An invalid selection ends here, after ValidRowSelected has shown any message.
                if (!ValidRowSelected(Resources.NoPlanSelectedForReopen))
                    return;

                if (Messaging.ShowYesNoMessage(Resources.msgReopenPlanConfirmation, false) == DialogResult.Yes)
                {
                    // Each selected plan is marked open and saved one at a time. Rows without an
                    // EventPlanModel are skipped. An exception partway through leaves the rows
                    // before it already saved and skips the refresh.
                    foreach (var aRow in ultraGridEventPlan.Selected.Rows)
                    {
                        var model = aRow.ListObject as EventPlanModel;
                        if (model != null)
                        {
                            model.Closed = false;
                            DataAccess.UpdateEventPlan(model);
                        }
                    }

                    // The grid is rebound so that the reopened plans show their new status.
                    UpdateView();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonDelete control.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Uses the same selection check as reopen, with the delete-specific message.
                if(!ValidRowSelected(Resources.NoPlanSelectedForDelete))
                    return;

                if (Messaging.ShowYesNoMessage(Resources.msgDeletePlanConfirmation, false) == DialogResult.Yes)
                {
                    // Plans are deleted by ID one row at a time, and rows without an
                    // EventPlanModel are skipped.
                    foreach (var aRow in ultraGridEventPlan.Selected.Rows)
                    {
                        var model = aRow.ListObject as EventPlanModel;
                        if (model != null)
                            DataAccess.DeleteEventPlan(model.ID);
                    }

                    // The grid is rebound so that deleted plans disappear and the button states
                    // follow the new row count.
                    UpdateView();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonPrintReport control.
        /// </summary>
        private void buttonPrintReport_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (!ValidRowSelected(Resources.NoPlanSelectedForPrintReport))
                    return;

                // One report is printed per selected plan, in selection order. Nothing is changed,
                // so the grid is not refreshed.
                foreach (var aRow in ultraGridEventPlan.Selected.Rows)
                {
                    var model = aRow.ListObject as EventPlanModel;
                    if (model != null)
                    {
                        EventPlanServices.Instance.PrintReport(model);
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
