/*
 * Hosts the editable station list: a pageable Infragistics grid bound, through a BindingSource, to
 * a copy of the station service's current page, with a context menu and toolbar for add, delete,
 * save, find, export and group membership. Edits stay in the local DataTable, highlighted row by
 * row, until SaveChanges hands modified and added rows to the presenter and reloads the list.
 * AskUserToCommitChangesIfAny guards refresh, export and closing by offering save, discard or
 * cancel. Sort and active-row changes go to the shared station services, and a flag or a detached
 * handler stops the view's own updates from echoing back. Grid layout is saved to and loaded from
 * a per-project settings file.
 */
using Infragistics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.StationManager.Properties;
using Field = GALMETRA.DataManagement.Data.Field;
using SqlException = System.Data.SqlClient.SqlException;
using Resources = GALMETRA.DataManagement.StationManager.Properties.Resources;
using GridResources = Infragistics.Win.UltraWinGrid.Resources;
using ErrorEventArgs = Infragistics.Win.UltraWinGrid.ErrorEventArgs;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace GALMETRA.DataManagement.StationManager
{
    public partial class StationManagerView : UserControl, IStationManagerView, ICanCloseView
    {
        /// <summary>
        /// Set for the whole of SaveChanges. While it is set, RefreshStationList skips its commit
        /// prompt.
        /// </summary>
        private bool m_savingStationData = false;
        /// <summary>
        /// Set only while Station_StationListSorted applies a sort that came from the station
        /// service. UltraGrid_AfterSortChange then returns early, so that sort is not sent back to
        /// the service.
        /// </summary>
        private bool m_disableSortPropagation = false;
        /// <summary>
        /// Created in the constructor with View pointing back here. It does the database work:
        /// validation, edit, add, delete, group changes and report creation. It is disposed in
        /// Dispose.
        /// </summary>
        private StationManagerViewPresenter _presenter;
        /// <summary>
        /// Refilled after the column chooser closes, with the header captions of every hidden
        /// band-0 column.
        /// </summary>
        private readonly List<string> m_hiddenColumns = new List<string>();
        /// <summary>
        /// The non-modal find dialog. It is created on first use and again after it has been
        /// disposed. Its FindNext event drives FindNext below.
        /// </summary>
        private FormStationManagerFind m_findForm;
        /// <summary>
        /// True once LoadGridSettings has run for the current binding. UpdateGridDataSource only
        /// saves the layout before rebinding when this is set, and ClearView resets it.
        /// </summary>
        private bool m_gridSettingsLoaded = false;
        /// <summary>
        /// Worked example: three adds give IDs -1, -2, -3, named Station1, Station2, Station3.
        /// SaveChanges and RejectGridChanges set it back to 0.
        /// </summary>
        private int m_newStationId = 0; // used for new station id so the id is always new, then get updated with real id after saving to database

        #region Properties
        /// <summary>
        /// Reads whatever table the pageable grid currently holds. Change checks, search bounds,
        /// row copies and exports all go through it.
        /// </summary>
        public DataTable StationDataTable => pageableGrid.DataTable;
        /// <summary>
        /// Left null until LoadGridSettings fills it from the open project. Only the load path uses
        /// it to build the settings file path.
        /// </summary>
        public string ProjectName { get; set; } = null;
        /// <summary>
        /// The pageable grid's current filter conditions. The remove-from-list handler reuses them
        /// when it reloads the list.
        /// </summary>
        public List<WhereCondition> Conditions => pageableGrid.Conditions;

        #endregion
        /// <summary>
        /// Builds the controls, creates the presenter, wires grid events and subscribes to two
        /// shared services. It starts with the editing buttons off, because nothing is bound yet.
        /// </summary>
        public StationManagerView()
        {
            InitializeComponent();

            // Object-initialiser syntax sets View right after construction, so the presenter can
            // reach this view before OnLoad calls OnViewReady.
            _presenter = new StationManagerViewPresenter { View = this };
            pageableGrid.UltraGrid.AfterRowInsert += UltraGrid_AfterRowInsert;
            pageableGrid.UltraGrid.AfterRowsDeleted += UltraGrid_AfterRowsDeleted;
            pageableGrid.UltraGrid.AfterExitEditMode += UltraGrid_AfterExitEditMode;
            pageableGrid.UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
            pageableGrid.UltraGrid.AfterRowUpdate += UltraGrid_AfterRowUpdate;
            pageableGrid.UltraGrid.AfterSortChange += UltraGrid_AfterSortChange;
            pageableGrid.UltraGrid.BeforeCellListDropDown += UltraGrid_BeforeCellListDropDown;
            pageableGrid.UltraGrid.BeforeColumnChooserDisplayed += UltraGrid_BeforeColumnChooserDisplayed;
            pageableGrid.UltraGrid.BeforeRowsDeleted += UltraGrid_BeforeRowsDeleted;
            pageableGrid.UltraGrid.CellDataError += UltraGrid_CellDataError;
            pageableGrid.UltraGrid.DoubleClickCell += UltraGrid_DoubleClickCell;
            pageableGrid.UltraGrid.AfterCellUpdate += UltraGrid_AfterCellUpdate;
            pageableGrid.UltraGrid.Error += UltraGrid_Error;
            pageableGrid.UltraGrid.MouseDoubleClick += UltraGrid_MouseDoubleClick;
            pageableGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
            pageableGrid.UltraGrid.MouseDown += UltraGrid_MouseDown;
            // Leaving the grid does not commit a pending cell edit. HasChanges and SaveChanges
            // commit it themselves with ExitEditMode before reading the table.
            pageableGrid.UltraGrid.ExitEditModeOnLeave = false;

            // Both are shared service events. Sorts made in other views and list updates reach
            // this grid through them.
            CoreServices.Station.StationListSorted += Station_StationListSorted;
            BaseServices.Lists.ListUpdated += Lists_ListUpdated;

            // With false, only the buttons gated by an active station group can be enabled.
            // Delete, save and cancel stay off, and the context menu is detached.
            UpdateControls(false);
        }

        #region Overrides
        /// <summary>
        /// Any exception, from the presenter or from base loading, is logged and shown instead of
        /// escaping the load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {

                // The presenter gets its ready call before base.OnLoad raises the Load event. The
                // controller is only pointed at the presenter once both have succeeded.
                _presenter.OnViewReady();
                base.OnLoad(e);
                StationDataController.Instance.Presenter = this._presenter;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region IStationManagerView Implementation
        /// <summary>
        /// Returns the view to an unbound state: no context menu, empty grid, no sort and no data
        /// source.
        /// </summary>
        public void ClearView()
        {
            pageableGrid.UltraGrid.ContextMenuStrip = null;
            pageableGrid.Clear();
            if (bindingSourceStation != null)
            {
                // Clearing the sort before removing the data source stops a stale sort expression
                // being applied to the next table bound here.
                bindingSourceStation.Sort = string.Empty;
            }

            bindingSourceStation.DataSource = null;
            // The next UpdateGridDataSource then skips saving the layout of this cleared grid over
            // the stored file.
            m_gridSettingsLoaded = false;
        }
        /// <summary>
        /// The layout is saved on every call, even if closing is then refused. Cancel from the
        /// commit prompt, or any exception from it, keeps the view open. None, Yes after a
        /// successful save, and No all let it close.
        /// </summary>
        public bool CanCloseView()
        {
            SaveGridSettings();

            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return false;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
                return false;
            }

            return true;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Continues a search from the active cell, using the options read from the find dialog.
        /// Matching and moving the active cell are left to the SearchInDataGridView overloads.
        /// </summary>
        public void FindNext()
        {
            try
            {
                int currentRowIndex = pageableGrid.UltraGrid.ActiveRow.Index < 0 ? pageableGrid.UltraGrid.ActiveRow.Index : pageableGrid.UltraGrid.ActiveRow.Index;

                int currentColumnIndex = pageableGrid.UltraGrid.ActiveCell == null ? 0 : pageableGrid.UltraGrid.ActiveCell.Column.Index;

                // Search text comes from the dialog's SelectedCell property. The find handler
                // pre-fills it with the text of the active cell.
                object value = m_findForm.SelectedCell;
                string lookIn = m_findForm.LookIn;
                string match = m_findForm.Match;
                string search = m_findForm.Search;
                bool matchcase = m_findForm.MatchCase;
                bool firstClickFindNext = m_findForm.FirstClickFindNext;
                int firstVisibleColumnIndex = FirstVisibleColumn();
                int firstRowIndex = 0;
                bool up = false;

                // The direction is chosen by comparing against resource strings. Any Search value
                // other than the "up" resource scans downward.
                if (search.Equals(Properties.Resources.StationManagerFindSearchUp))
                {
                    up = true;
                }

                // With no active cell, the search starts from row 0 at the first visible column.
                // FirstVisibleColumn returns -1 when every column is hidden, so that case has no
                // valid column to start from.
                if (pageableGrid.UltraGrid.ActiveCell == null)
                {
                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[firstRowIndex].Cells[firstVisibleColumnIndex];
                }

                // On the first Find Next with the "all" option, the start point is reset to the
                // top-left visible cell whatever was active before.
                if (firstClickFindNext && search.Equals(Properties.Resources.StationManagerFindSearchAll))
                {
                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[firstRowIndex].Cells[firstVisibleColumnIndex];
                }

                // LookIn is either the "all columns" resource string or a column key. For a column
                // key, only that column is tested.
                if (lookIn.Equals(Properties.Resources.StationManagerFindLookInAllColumns))
                {
                    SearchInDataGridView(pageableGrid.UltraGrid.ActiveCell.Column.Index, pageableGrid.UltraGrid.ActiveRow.Index, value, match, matchcase, up);
                }
                else
                {
                    // The key is looked up in band 0. An unknown key fails inside the try block
                    // and ends up in the error message below.
                    int selectedColumnIndex = pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[lookIn].Index;

                    if (selectedColumnIndex >= 0)
                    {
                        SearchInDataGridView(pageableGrid.UltraGrid.ActiveCell.Column.Index, pageableGrid.UltraGrid.ActiveRow.Index, value, selectedColumnIndex, match, matchcase, up);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns copies of the selected rows, or the whole table when nothing is selected. Rows
        /// are taken from the data row bound to each grid row, so grid sorting does not matter.
        /// </summary>
        public DataTable GetCurrentSelectedRowsOnStationList()
        {
            // Clone copies only the schema, so selected rows can be imported into an empty table
            // of the same shape.
            DataTable dataTableSelectedStations = StationDataTable.Clone();

            if (pageableGrid.UltraGrid.Selected.Rows.Count <= 0)
            {
                dataTableSelectedStations = StationDataTable.Copy();
                return dataTableSelectedStations;
            }

            foreach (UltraGridRow row in pageableGrid.UltraGrid.Selected.Rows)
            {
                // ImportRow copies values and row state. Added or modified rows keep that state in
                // the copy.
                dataTableSelectedStations.ImportRow(((DataRowView)row.ListObject).Row);
            }

            return dataTableSelectedStations;
        }

        /// <summary>
        /// Updates active station to the station with the specified id
        /// If the station id is already active the active row is not changed
        /// </summary>
        /// <param name="stationId">The id of the station</param>
        public void UpdateSelectedStation(int stationId)
        {
            // Raises AfterRowActivate, so the station service is told of the change as well.
            UpdateSelectedStation(stationId, true);
        }

        /// <summary>
        /// Updates active station to the station with the specified id
        /// If the station id is already active the active row is not changed
        /// </summary>
        /// <param name="stationId">The id of the station</param>
        /// <param name="fireEvent">true to fire the active row event handler; otherwise, false</param>
        public void UpdateSelectedStation(int stationId, bool fireEvent)
        {
            // -1 is the "no station" value used by GetGridActiveStationId. With no data source
            // there are no rows to search.
            if (pageableGrid.UltraGrid.DataSource == null || stationId == -1)
            {
                return;
            }

            // Stays -1 when no row is active or the active index is outside the current rows. Any
            // valid stationId then counts as a change.
            int activeStationId = -1;
            if (pageableGrid.UltraGrid.ActiveRow != null && pageableGrid.UltraGrid.ActiveRow.Index < pageableGrid.UltraGrid.Rows.Count && pageableGrid.UltraGrid.ActiveRow.Index >= 0)
            {
                // Reads the ID cell through the row collection by index, using the active row's
                // position.
                activeStationId = Convert.ToInt32(pageableGrid.UltraGrid.Rows[pageableGrid.UltraGrid.ActiveRow.Index].Cells["ID"].Value);
            }

            // Looked up before the comparison. For IDs of 0 or below, or IDs not on this page, the
            // result is null.
            UltraGridRow selectedRowByStationID = GetGridRowByStationID(stationId);
            // Nothing changes when the station is already active, so the existing selection is
            // kept.
            if (activeStationId != stationId)
            {
                // Detaching the handler makes the ActiveRow assignment silent. Without it,
                // UltraGrid_AfterRowActivate would push this station back to the service as the
                // active one.
                if (!fireEvent)
                {
                    pageableGrid.UltraGrid.AfterRowActivate -= UltraGrid_AfterRowActivate;
                }

                pageableGrid.UltraGrid.ActiveRow = selectedRowByStationID;

                if (!fireEvent)
                {
                    pageableGrid.UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
                }

                // Clearing the selection leaves only the activated row highlighted. It also means
                // later multi-row actions see no selected rows.
                pageableGrid.UltraGrid.Selected.Rows.Clear();
            }
        }

        /// <summary>
        /// Rebinds the grid to the service's current page. Order matters: save the old layout,
        /// bind, set the active row without events, then format and reload the saved layout.
        /// </summary>
        public void UpdateGridDataSource()
        {
            try
            {
                if (BaseServices.StationList == null || BaseServices.StationList.Data == null)
                {
                    return;
                }

                // Works on a copy, so grid edits stay local until SaveChanges sends them through
                // the presenter. A reload replaces the copy.
                DataTable dtblStationList = BaseServices.StationList.Data.Copy();
                dtblStationList.DefaultView.AllowEdit = true;
                dtblStationList.DefaultView.AllowDelete = true;

                // The layout is saved only if one was loaded for the previous binding, so a fresh
                // or cleared grid does not overwrite the stored file.
                if (m_gridSettingsLoaded)
                {
                    SaveGridSettings();
                }

                // The grid is bound through the BindingSource. Its Sort property is what
                // UltraGrid_AfterSortChange and ClearView adjust.
                bindingSourceStation.DataSource = dtblStationList;
                pageableGrid.UltraGrid.DataSource = bindingSourceStation;
                pageableGrid.UltraGrid.ContextMenuStrip = contextMenuStripStationManager;
                // While SetDataSource rebinds, AfterRowActivate is detached, so activating the
                // first bound row does not change the service's active station.
                pageableGrid.UltraGrid.AfterRowActivate -= UltraGrid_AfterRowActivate;
                // Passes the active group's name and the paging values, so the status strip and
                // page controls match the loaded page.
                pageableGrid.SetDataSource(dtblStationList, BaseServices.Stations.ActiveStationGroup.Name, BaseServices.StationList.CurrentPage, BaseServices.StationList.TotalPages);
                pageableGrid.DataTypeImage = GetActiveStationGroupImage();
                pageableGrid.UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;

                // The service's active station is reselected quietly. If it is not on this page,
                // GetGridRowByStationID returns null and the grid ends with no active row.
                if (BaseServices.Stations.ActiveStation != null)
                {
                    UpdateSelectedStation(BaseServices.Stations.ActiveStation.Id, false);
                }

                // Runs after binding because the formatter and the loaded layout need band 0's
                // columns to exist.
                FormatUltraGridSettings();
                // Editing buttons are enabled only when the new page has rows. An empty page
                // leaves delete, save and cancel off.
                bool dataCheck = dtblStationList != null && dtblStationList.Rows.Count > 0;
                pageableGrid.ShowSaveWarning(false);
                UpdateControls(dataCheck);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Loads the saved layout, then applies field formatting from the station table template.
        /// Whatever happens, the ID column ends up read-only.
        /// </summary>
        public void FormatUltraGridSettings()
        {
            try
            {
                Table stationTable = StationModel.Instance.GetStationTable();

                if (stationTable == null)
                {
                    // Thrown before the layout is loaded. The finally block still locks the ID
                    // column, and callers catch and show the exception.
                    throw new ArgumentNullException("Station table is missing!!");
                }

                // The layout is loaded first so that the formatter's settings are applied on top
                // of it.
                LoadGridSettings();

                // Formats each grid column from the matching field definition in the template
                // table.
                UltraGridFormatter.Format(pageableGrid.UltraGrid, StationDataTable, stationTable);
            }
            finally
            {
                // Hack, because we don't want the value to be overwritten in the database.
                if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Exists("ID"))
                {
                    pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;
                }
            }
        }
        /// <summary>
        /// Returns None when nothing changed, and Cancel when a cell holds invalid input or saving
        /// fails. Otherwise it returns the user's Yes or No. Callers stop only on Cancel.
        /// </summary>
        public DialogResult AskUserToCommitChangesIfAny()
        {
            try
            {
                // HasChanges also commits a pending cell edit, so an edit still being typed counts
                // as a change.
                if (!HasChanges())
                    return DialogResult.None;
            }
            catch (InvalidGridDataException)
            {
                return DialogResult.Cancel; // user will not be asked to save
            }

            // The false argument is passed straight to the messaging helper. The three buttons map
            // to save, discard and abort.
            DialogResult result = Messaging.ShowYesNoCancelMessage(Resources.msgAksUserToSave, false);

            switch (result)
            {
                case DialogResult.Yes:
                    // A save that fails validation or finds an invalid cell returns false. That
                    // becomes Cancel, so the caller does not go on and drop the edits.
                    if (!SaveChanges())
                        return DialogResult.Cancel;
                    break;
                case DialogResult.No:
                    // Discards every pending add and edit before the caller reloads or closes.
                    RejectGridChanges();
                    break;
            }

            // For Yes or No, the user's own choice is returned. Yes only gets this far after a
            // successful save.
            return result;
        }

        /// <summary>
        /// Reloads the current page from the service after offering to commit edits. The reload is
        /// expected to come back through UpdateGridDataSource.
        /// </summary>
        public void RefreshStationList()
        {
            if (pageableGrid.UltraGrid.DataSource == null)
            {
                return;
            }
            try
            {
                // A failure to save the layout is shown but does not stop the refresh.
                SaveGridSettings();
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

            // Only a bound table named "station" with columns, under an active group, is
            // refreshed. Other tables return quietly.
            if (BaseServices.Stations.ActiveStationGroup == null || !StationDataTable.TableName.Equals("station") || StationDataTable.Columns.Count <= 0)
            {
                return;
            }

            // SaveChanges has already written the edits while the flag is set, so prompting again
            // would be redundant.
            if (!m_savingStationData)
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }
            }

            // Reloads with no arguments. The remove-from-list handler instead passes the grid's
            // conditions.
            BaseServices.StationList.ReloadList();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Hides the list buttons first, then shows them only for a static station group. With no
        /// active group they stay hidden.
        /// </summary>
        private void EnableDisableAddRemoveToListButtons()
        {
            toolStripSeparatorListLeft.Visible = false;
            toolStripSeparatorListRight.Visible = false;
            toolStripButtonAddToList.Visible = false;
            toolStripButtonRemoveStationFromList.Visible = false;
            if (BaseServices.Stations.ActiveStationGroup == null)
            {
                return;
            }
            // Only static groups get explicit membership buttons. Dynamic groups and other group
            // types leave them hidden.
            if (BaseServices.Stations.ActiveStationGroup.Type == StationGroupType.Static)
            {
                toolStripButtonAddToList.Visible = true;
                toolStripButtonRemoveStationFromList.Visible = true;
                toolStripSeparatorListLeft.Visible = true;
                toolStripSeparatorListRight.Visible = true;
            }
        }

        /// <summary>
        /// Determines if the user has made changes to the grid
        /// </summary>
        private bool HasChanges()
        {
            // With nothing bound there is no table to compare, so the answer is "no changes".
            if (pageableGrid.UltraGrid.DataSource == null)
            {
                return false;
            }

            // forces the data in the grid to update
            pageableGrid.UltraGrid.PerformAction(UltraGridAction.ExitEditMode);

            // check for any errors
            if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
            {
                // If exiting edit mode left the cell in edit mode, the grid refused the value.
                // AskUserToCommitChangesIfAny turns this exception into Cancel without prompting.
                throw new InvalidGridDataException("Cannot check for changes while a cell is in edit mode with errors.");
            }

            // Pushes the active row's pending values into the DataTable, so GetChanges sees them.
            pageableGrid.UltraGrid.UpdateData();

            // GetChanges returns null when no row is added, modified or deleted, so both the null
            // and the empty case mean "no changes".
            DataTable dtblChanged = StationDataTable.GetChanges();
            if (dtblChanged == null || dtblChanged.Rows.Count <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the ID of the row the user is on, or -1 if no row is found or the ID is not an
        /// integer.
        /// </summary>
        private int GetGridActiveStationId()
        {
            if (pageableGrid.UltraGrid.Rows.Count < 0)
            {
                return -1;
            }

            // Precedence: the active cell's row, then the active row, then the first selected row.
            // The first one present wins.
            int rowIndex = -1;

            if (pageableGrid.UltraGrid.ActiveCell != null)
            {
                rowIndex = pageableGrid.UltraGrid.ActiveCell.Row.Index;
            }
            else if (pageableGrid.UltraGrid.ActiveRow != null)
            {
                rowIndex = pageableGrid.UltraGrid.ActiveRow.Index;
            }
            else if (pageableGrid.UltraGrid.Selected.Rows != null && pageableGrid.UltraGrid.Selected.Rows.Count > 0)
            {
                rowIndex = pageableGrid.UltraGrid.Selected.Rows[0].Index;
            }

            int stationId;
            // Parses the ID cell as text, so a DBNull or other non-numeric value gives -1 instead
            // of throwing.
            if (rowIndex >= 0 && int.TryParse(pageableGrid.UltraGrid.ActiveRow.Cells["ID"].Value.ToString(), out stationId))
            {
                return stationId;
            }

            return -1;
        }

        /// <summary>
        /// Appends a row with a temporary negative ID and a generated name. It shows the wait
        /// cursor and enables the editing controls whatever the outcome.
        /// </summary>
        public void AddNewStation()
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                if (bindingSourceStation.DataSource == null)
                {
                    return;
                }

                // Rows are only added to a bound table named "station" that has columns. Any other
                // table is left untouched.
                if (StationDataTable.TableName.Equals("station") && StationDataTable.Columns.Count > 0)
                {
                    // May show up to two informational dialogs before the row is added. The row is
                    // added whatever the user picks.
                    WarningIfNotStaticStationGroup();

                    // Adds through band 0 of the grid, so AfterRowInsert highlights the new row
                    // and updates the status strip.
                    UltraGridRow row = pageableGrid.UltraGrid.DisplayLayout.Bands[0].AddNew();
                    // The decrement happens before assignment. From 0, the first row gets -1 and
                    // the name Station1. Negative IDs cannot clash with saved IDs, which
                    // GetGridRowByStationID only accepts when above 0.
                    row.Cells["ID"].Value = --m_newStationId;
                    row.Cells["Name"].Value = "Station" + Math.Abs(m_newStationId).ToString();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex, Resources.msgErrorAddingNewStation);
            }
            finally
            {
                // Runs even when nothing was bound or an error was shown, so the save, cancel and
                // delete buttons become enabled.
                UpdateControls(true);
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        ///  Wrning the user that the samples are created into a not static station group
        /// </summary>
        private void WarningIfNotStaticStationGroup()
        {
            // Both checks read ActiveStationGroup, so this needs an active group. AddNewStation's
            // catch reports the error if there is none.
            if (BaseServices.Stations.ActiveStationGroup.IsDynamic && UserSettings.Default.ShowDynamicStationGroupStationCreationWarning)
            {
                using (System.Windows.Forms.CustomMessageBox message = new System.Windows.Forms.CustomMessageBox(Resources.WarnStationCreatedWithDynamicStationGroup, CustomMessageBox.LinkType.LinkLabel, Properties.Resources.Information, MessageBoxIcon.Information))
                {
                    message.CheckBoxMessage = Resources.DontShowThisMessageAgain;
                    message.ShowDialog();

                    // Ticking the dialog's check box stores false, so this warning is not shown on
                    // later adds. The setting is saved at once.
                    UserSettings.Default.ShowDynamicStationGroupStationCreationWarning = !message.CheckBoxChecked;
                    UserSettings.Default.Save();
                }
            }

            // Independent of the dynamic check. A group that is both dynamic and not a station
            // group can show both dialogs in turn.
            if (!BaseServices.Stations.ActiveStationGroup.IsStationGroup && UserSettings.Default.ShowSampleSetStationCreationWarning)
            {
                using (System.Windows.Forms.CustomMessageBox message = new System.Windows.Forms.CustomMessageBox(Resources.WarnStationCreatedWithSampleSet, CustomMessageBox.LinkType.LinkLabel, Properties.Resources.Information, MessageBoxIcon.Information))
                {
                    message.CheckBoxMessage = Resources.DontShowThisMessageAgain;
                    message.ShowDialog();

                    UserSettings.Default.ShowSampleSetStationCreationWarning = !message.CheckBoxChecked;
                    UserSettings.Default.Save();
                }
            }
        }
        /// <summary>
        /// Writes modified rows first and then added rows, each after name validation. A validation
        /// failure returns false before anything else is written. The flag is set for the whole save so
        /// that RefreshStationList, reached through the reload, does not ask the user to commit
        /// again. The finally block always clears it.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                m_savingStationData = true;
                // An unbound or empty grid has nothing to save, so the warning is cleared and the
                // call counts as a success.
                if (pageableGrid.UltraGrid.DataSource == null || pageableGrid.UltraGrid.Rows.Count <= 0)
                {
                    pageableGrid.ShowSaveWarning(false);
                    return true;
                }

                bool modified = false;
                int lastEditedId = -1;

                // forces the data in the grid to update
                pageableGrid.UltraGrid.PerformAction(UltraGridAction.ExitEditMode);

                // check for any errors
                if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
                {
                    // The grid kept the cell in edit mode because the value was invalid. Returning
                    // false makes AskUserToCommitChangesIfAny return Cancel.
                    return false;
                }

                pageableGrid.UltraGrid.UpdateData();

                //get station table
                Table stationTable = StationModel.Instance.GetStationTable();

                // A true result stops the save before anything is written. The message lists the
                // fields named by GetMandatoryFieldsAsOneString.
                if (StationDataController.DoMandatoryFieldsHaveValue(StationDataTable, stationTable))
                {
                    string MandatoryFields = StationDataController.GetMandatoryFieldsAsOneString(StationDataTable, stationTable);
                    Messaging.ShowInformationMessage(string.Format(Resources.msgErrRequiredFieldContainsNull, MandatoryFields));
                    return false;
                }

                // Modified rows are validated and written before added rows. If the added rows
                // then fail validation, the edits are already saved.
                DataTable dtblChangesUpdated = StationDataTable.GetChanges(DataRowState.Modified);
                if (dtblChangesUpdated != null && dtblChangesUpdated.Rows.Count > 0)
                {
                    string msgGeneratedFromValidation;
                    if (!_presenter.ValidateUpdatedStationNames(dtblChangesUpdated, out msgGeneratedFromValidation))
                    {
                        Messaging.ShowInformationMessage(msgGeneratedFromValidation);
                        return false;
                    }

                    // lastEditedId is the value the presenter returns. If added rows follow, their
                    // result replaces it.
                    lastEditedId = _presenter.EditStations(dtblChangesUpdated);
                    modified = true;
                }

                // New rows still hold temporary negative IDs here. The presenter is expected to
                // return the real ID used for the reselection below.
                DataTable dtblChangesNew = StationDataTable.GetChanges(DataRowState.Added);
                if (dtblChangesNew != null && dtblChangesNew.Rows.Count > 0)
                {
                    string msgGeneratedFromValidation;
                    if (!_presenter.ValidateNewStationNames(dtblChangesNew, out msgGeneratedFromValidation))
                    {
                        Messaging.ShowInformationMessage(msgGeneratedFromValidation);
                        return false;
                    }

                    lastEditedId = _presenter.AddStations(dtblChangesNew);
                    modified = true;
                }

                // When no rows were modified or added, no layout save, reload or reselection
                // happens, but the method still returns true.
                if (modified)
                {
                    try
                    {
                        SaveGridSettings();
                    }
                    catch (Exception ex)
                    {
                        Messaging.LogAndShowErrorMessage(ex);
                    }
                    
                    // Only when no station is active does the last edited or added one become the
                    // active station.
                    if (BaseServices.Stations.ActiveStation == null)
                    {
                        BaseServices.Stations.SetActiveStation(lastEditedId, false);
                    }

                    // The reload replaces the grid's table, so the highlight and temporary IDs of
                    // the old table no longer apply. The counter is reset so the next add starts
                    // at -1 again.
                    BaseServices.StationList.ReloadList();
                    m_newStationId = 0;

                    // select active station id row
                    UltraGridRow row = GetGridRowByStationID(lastEditedId);
                    // A null row means lastEditedId is 0 or below, or not on the reloaded page. In
                    // that case the selection is left as the reload set it.
                    if (row != null)
                    {
                        pageableGrid.UltraGrid.ActiveRow = row;
                        pageableGrid.UltraGrid.Selected.Rows.Clear();
                        pageableGrid.UltraGrid.Rows[row.Index].Selected = true;
                    }

                    // Clears the row highlight and the save warning on the rebound rows.
                    ResetUltraGridRowsAndCellAppearance();
                }
                return true;
            }
            finally
            {
                m_savingStationData = false;
            }
        }

        /// <summary>
        /// Linear scan of the top-level rows by ID cell. Only saved, positive IDs can match.
        /// </summary>
        private UltraGridRow GetGridRowByStationID(int stationID)
        {
            // Temporary IDs of unsaved rows are negative, and -1 means "none", so both return null
            // without scanning.
            if (stationID <= 0)
            {
                return null;
            }

            foreach (UltraGridRow row_gridRow in pageableGrid.UltraGrid.Rows)
            {
                if (Convert.ToInt32(row_gridRow.Cells["ID"].Value) == stationID)
                {
                    return row_gridRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Two inputs: "enabled" says whether there is editable data, and an active station group
        /// enables the non-editing commands on its own.
        /// </summary>
        public void UpdateControls(bool enabled)
        {
            // Example: with an active group and enabled false, add, refresh, column chooser and
            // both exports are on, while delete, save and cancel are off.
            bool enableEverything = (BaseServices.Stations.ActiveStationGroup != null);

            this.bindingNavigatorAddNewItem.Enabled = enableEverything || enabled;
            this.bindingNavigatorDeleteItem.Enabled = enabled;
            this.toolStripButtonSave.Enabled = enabled;
            this.buttonCancelChanges.Enabled = enabled;

            buttonCancelChanges.Enabled = enabled;
            toolStripButtonRefresh.Enabled = enableEverything || enabled;
            this.toolStripButtonColumnChooser.Enabled = enableEverything || enabled;
            this.toolStripButtonExport.Enabled = enableEverything || enabled;
            this.toolStripButtonExportToExcel.Enabled = enableEverything || enabled;
            // The separator follows the pageable grid's static paging-controls setting, not the
            // arguments.
            this.bindingNavigatorSeparator.Visible = PageableGrid.ShowPagingControls;

            // Without editable data the context menu is detached and row selector headers are
            // hidden.
            if (!enabled)
            {
                pageableGrid.UltraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.None;
                pageableGrid.UltraGrid.ContextMenuStrip = null;
            }
            else
            {
                pageableGrid.UltraGrid.ContextMenuStrip = contextMenuStripStationManager;
            }

            // Runs last, so the list buttons' visibility depends only on the active group type.
            EnableDisableAddRemoveToListButtons();
        }

        /// <summary>
        /// True only when the active row is the grid's filter row, which holds filter criteria, not
        /// a station.
        /// </summary>
        private bool FilterRowSelected()
        {
            return pageableGrid.UltraGrid.ActiveRow != null && pageableGrid.UltraGrid.ActiveRow is UltraGridFilterRow;
        }
        /// <summary>
        /// Deletes the selected rows, or the active row when none are selected. Confirmation and
        /// the database delete happen in the BeforeRowsDeleted and AfterRowsDeleted handlers.
        /// </summary>
        private void DeleteStationFromGrid()
        {
            if (pageableGrid.UltraGrid.DataSource == null || pageableGrid.UltraGrid.Rows.Count <= 0)
            {
                return;
            }

            // added to fix bug where stations could be deleted without meaning to due to 
            // * on grid selecting the {filter row}
            if (FilterRowSelected())
            {
                return;
            }

            // With nothing selected, the active row, or else the active cell's row, is selected so
            // there is something to delete.
            if (pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count == 0) // activation.multiselect
            {
                if (pageableGrid.UltraGrid.ActiveRow != null)
                {
                    pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveRow);
                }
                else if (pageableGrid.UltraGrid.ActiveCell != null)
                {
                    pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveCell.Row);
                }
            }

            // false turns off the grid's built-in prompt. UltraGrid_BeforeRowsDeleted shows its
            // own confirmation and can cancel.
            pageableGrid.UltraGrid.DeleteSelectedRows(false);
        }

        /// <summary>
        /// Returns the index of the first band-0 column not hidden, or -1 when all are hidden.
        /// </summary>
        private int FirstVisibleColumn()
        {
            int firstVisibleColumnIndex = -1;
            for (int i = 0; i < pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                if (!pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[i].Hidden)
                {
                    firstVisibleColumnIndex = i;
                    break;
                }
            }

            return firstVisibleColumnIndex;
        }
        /// <summary>
        /// Shows the column chooser, then records which columns are hidden.
        /// </summary>
        private void ToolStripButtonColumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                if (pageableGrid.UltraGrid.DataSource == null)
                {
                    return;
                }

                // The hidden list is rebuilt after this call, so it reflects the columns as the
                // chooser left them.
                pageableGrid.UltraGrid.ShowColumnChooser(true);

                m_hiddenColumns.Clear();
                foreach (UltraGridColumn column in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    if (column.Hidden)
                    {
                        m_hiddenColumns.Add(column.Header.Caption);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clears the per-row highlight set by the cell-update, row-update and row-insert handlers,
        /// then hides the save warning.
        /// </summary>
        private void ResetUltraGridRowsAndCellAppearance()
        {
            foreach (UltraGridRow row in pageableGrid.UltraGrid.Rows)
            {
                row.Appearance.BackColor = Color.Empty;
            }

            pageableGrid.UltraGrid.Refresh();
            pageableGrid.ShowSaveWarning(false);
        }

        /// <summary>
        /// Discards all pending edits and additions, and resets the temporary ID counter so the
        /// next add starts at -1.
        /// </summary>
        private void RejectGridChanges()
        {
            m_newStationId = 0;
            // Cancels the active cell's pending edit first, so an uncommitted value is not written
            // back after the table is restored.
            pageableGrid.UltraGrid.ActiveCell?.CancelUpdate();
            // RejectChanges removes added rows and restores the original values of modified rows
            // in the bound table.
            StationDataTable.RejectChanges();
            ResetUltraGridRowsAndCellAppearance();
        }

        /// <summary>
        /// Only resets the appearance. The table's row states are not changed here.
        /// </summary>
        private void AcceptGridChanges()
        {
            ResetUltraGridRowsAndCellAppearance();
        }

        /// <summary>
        /// Searches every visible column from just past the current cell, in the given direction,
        /// and activates the first match. With no match the active cell stays where it is, and
        /// there is no wrap-around.
        /// </summary>
        private void SearchInDataGridView(int currentColumnIndex, int currentRowIndex, object value, string match, bool matchcase, bool up)
        {
            // Match case compares with the current culture exactly; otherwise case is ignored
            // under the same culture.
            StringComparison stringComparison = matchcase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;

            if (up)
            {
                // Upward scan: rows from the current one down to 0, columns right to left inside
                // each row.
                for (int row_Index = currentRowIndex; row_Index >= 0; row_Index--)
                {
                    for (int column_Index = pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count - 1; column_Index >= 0; column_Index--)
                    {
                        if (!pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[column_Index].Hidden)
                        {
                            // Skips the current cell and every cell after it. Example from row 3,
                            // column 2: row 3's columns 1 and 0 are tried first, then row 2 from
                            // its last visible column.
                            if (row_Index < currentRowIndex || (row_Index == currentRowIndex && column_Index < currentColumnIndex))
                            {
                                object sourceValue = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index].Text;

                                if (CheckMatch(match, sourceValue, value, stringComparison))
                                {
                                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index];
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Downward scan: rows from the current one to the table's row count, columns left
                // to right.
                for (int row_Index = currentRowIndex; row_Index < StationDataTable.Rows.Count; row_Index++)
                {
                    for (int column_Index = 0; column_Index < pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count; column_Index++)
                    {
                        if (!pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[column_Index].Hidden)
                        {
                            // Skips the current cell and every cell before it. Example from row 3,
                            // column 2: row 3's columns 3 onward are tried first, then row 4 from
                            // column 0.
                            if (row_Index > currentRowIndex || (row_Index == currentRowIndex && column_Index > currentColumnIndex))
                            {
                                object sourceValue = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index].Text;

                                if (CheckMatch(match, sourceValue, value, stringComparison))
                                {
                                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index];
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scan as the overload above, but only the cell in selectedColumnIndex is tested in
        /// each row, hidden or not.
        /// </summary>
        private void SearchInDataGridView(int currentColumnIndex, int currentRowIndex, object value, int selectedColumnIndex, string match, bool matchcase, bool up)
        {
            StringComparison stringComparison = matchcase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            if (up)
            {
                for (int row_Index = currentRowIndex; row_Index >= 0; row_Index--)
                {
                    for (int column_Index = pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count - 1; column_Index >= 0; column_Index--)
                    {
                        // Only one column index passes this test, so each row offers at most one
                        // candidate cell.
                        if (column_Index == selectedColumnIndex)
                        {
                            if (row_Index < currentRowIndex || (row_Index == currentRowIndex && column_Index < currentColumnIndex))
                            {
                                object sourceValue = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index].Text;

                                if (CheckMatch(match, sourceValue, value, stringComparison))
                                {
                                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index];
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int row_Index = currentRowIndex; row_Index < StationDataTable.Rows.Count; row_Index++)
                {
                    for (int column_Index = 0; column_Index < pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count; column_Index++)
                    {
                        if (column_Index == selectedColumnIndex)
                        {
                            if (row_Index > currentRowIndex || (row_Index == currentRowIndex && column_Index > currentColumnIndex))
                            {
                                object sourceValue = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index].Text;

                                if (CheckMatch(match, sourceValue, value, stringComparison))
                                {
                                    pageableGrid.UltraGrid.ActiveCell = pageableGrid.UltraGrid.Rows[row_Index].Cells[column_Index];
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the cell's displayed text with the search value using the mode's resource
        /// string. An unrecognised mode returns false.
        /// </summary>
        private bool CheckMatch(string match, object sourceValue, object selectedValue, StringComparison stringComparison)
        {
            bool _match = false;
            // Any-part mode: a match anywhere. Example: "Station12" against "tion1" is found at
            // index 3.
            if (match.Equals(Properties.Resources.StationManagerFindMatchAnyPart))
            {
                if (sourceValue.ToString().IndexOf(selectedValue.ToString(), stringComparison) >= 0)
                {
                    _match = true;
                }
            }
            else if (match.Equals(Properties.Resources.StationManagerFindMatchStart))
            {
                // Start mode needs the match at index 0. "Station12" against "tion1" fails here
                // but would pass in any-part mode.
                if (sourceValue.ToString().IndexOf(selectedValue.ToString(), stringComparison) == 0)
                {
                    _match = true;
                }
            }
            else if (match.Equals(Properties.Resources.StationManagerFindMatchWhole))
            {
                // Whole mode needs equal full strings under the chosen comparison, so "station12"
                // matches "Station12" only when case is ignored.
                if (sourceValue.ToString().Equals(selectedValue.ToString(), stringComparison))
                {
                    _match = true;
                }
            }

            return _match;
        }
        /// <summary>
        /// Builds the table passed to the print-ready export: a copy of all rows, laid out to match
        /// what the grid shows.
        /// </summary>
        private DataTable GetDataTableWithSelectedColumns()
        {
            DataTable stationDataTableSelectedColumns = StationDataTable.Copy();

            foreach (UltraGridColumn col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.IsVisibleInLayout)
                {
                    // Visible columns are moved to their header position and renamed to their
                    // captions, so the export follows the grid's order and titles.
                    stationDataTableSelectedColumns.Columns[col.Key].SetOrdinal(col.Header.VisiblePosition);
                    stationDataTableSelectedColumns.Columns[col.Key].ColumnName = col.Header.Caption;
                }
            }

            foreach (UltraGridColumn col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Hidden)
                {
                    // Hidden columns are then removed from the copy, using their keys.
                    stationDataTableSelectedColumns.Columns.Remove(col.Key);
                }
            }

            return stationDataTableSelectedColumns;
        }

        /// <summary>
        ///   Use instead of PerformAction to prevent exceptions
        ///   http://www.infragistics.com/community/forums/t/16640.aspx
        /// </summary>
        private bool CanPerformAction(UltraGridAction action)
        {
            // Checks the key action mappings against the grid's current state bits, so copy, cut
            // and paste run only when the grid allows them.
            return pageableGrid.UltraGrid.KeyActionMappings.IsActionAllowed(action, (long)pageableGrid.UltraGrid.CurrentState);
        }

        /// <summary>
        /// Loads the grid settings from the default grid layout file if it exists
        /// </summary>
        private void LoadGridSettings()
        {
            // Set before the file check, so a missing file still counts as loaded and the next
            // rebind saves a layout.
            m_gridSettingsLoaded = true;
            // Fills the project name only when it is blank and a project is open. Otherwise the
            // path is built from whatever value ProjectName holds.
            if (string.IsNullOrWhiteSpace(this.ProjectName) && CoreServices.Project.ProjectIsOpened)
            {
                this.ProjectName = CoreServices.Project.CurrentProject.Name;
            }

            // The layout file is per project. With no file the grid keeps its current layout and
            // the controls are not updated.
            string gridSettingsFile = FilesAndFolders.GridStationListViewSettingsFilePath(ProjectName);
            if (!File.Exists(gridSettingsFile))
            {
                return;
            }

            using (FileStream fs = new FileStream(gridSettingsFile, FileMode.OpenOrCreate))
            {
                fs.Seek(0, SeekOrigin.Begin);

                try
                {
                    // A corrupt or incompatible layout file is reported but not thrown, and the
                    // method carries on to update the controls.
                    pageableGrid.UltraGrid.DisplayLayout.Load(fs);
                    // Reapplied after Load, so multi-cell copy, paste and delete stay on whatever
                    // the saved layout held.
                    pageableGrid.UltraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex, string.Format(Resources.msgErrorProblemLoadignGridDefaults, "Station List"));
                }

                fs.Close();
            }

            // Lets the pageable grid sync its own controls with the layout just loaded.
            pageableGrid.UpdateControls();
        }

        /// <summary>
        /// Saves the current grid settings to the default grid layout file
        /// </summary>
        private void SaveGridSettings()
        {
            // With nothing bound there is no layout worth keeping, so the existing file is left
            // alone.
            if (pageableGrid.UltraGrid.DataSource == null)
            {
                return;
            }

            try
            {
                // Make sure any fields "unhidden" by users from the grid's column chooser is saved correctly
                // i.e. make sure it's not overwritten by template/mandatory fields check later
                if (GridSettings.UnhiddenFields != null && GridSettings.UnhiddenFields.ContainsKey(KnownTables.Station))
                {
                    foreach (Field field in GridSettings.UnhiddenFields[KnownTables.Station])
                    {
                        // Each field listed for the station table is forced visible in band 0
                        // before the layout is written.
                        pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[field.Name].Hidden = false;
                    }
                }

                // Create truncates: with OpenOrCreate a shorter layout left the old file's tail
                // after it, and the next load failed on it.
                using (FileStream fs = new FileStream(FilesAndFolders.GridStationListViewSettingsFilePath(CoreServices.Project.CurrentProject.Name), FileMode.Create))
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    // The file path comes from the current project's name. Every error, including
                    // having no open project, is shown here and not thrown.
                    pageableGrid.UltraGrid.DisplayLayout.Save(fs);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrErrorSavingStationListGridSettings);
            }
        }

        /// <summary>
        /// Opens the image dialog for the active cell when its column is styled as an image. OK
        /// writes the chosen image back into the cell.
        /// </summary>
        private void ShowImageView()
        {
            if (pageableGrid.UltraGrid.ActiveCell == null)
            {
                return;
            }

            // Other column styles return quietly, so a click on a normal cell does nothing here.
            if (pageableGrid.UltraGrid.ActiveCell.Column.Style == ColumnStyle.Image)
            {
                using (ImageInputBox imageInputBox = new ImageInputBox())
                {
                    imageInputBox.HelpTopicName = "import_images.htm";

                    // The dialog is pre-filled only when the cell already holds image bytes.
                    // DBNull and other values start it empty.
                    if (pageableGrid.UltraGrid.ActiveCell.Value is byte[])
                    {
                        imageInputBox.SelectedImage = (byte[])pageableGrid.UltraGrid.ActiveCell.Value;
                    }

                    if (imageInputBox.ShowDialog() == DialogResult.OK)
                    {
                        // OK on an empty cell with no image chosen skips the assignment, so the
                        // cell stays DBNull and is not marked as edited.
                        if (pageableGrid.UltraGrid.ActiveCell.Value == (object)DBNull.Value && imageInputBox.SelectedImage == null)
                        {
                            return;
                        }

                        // Assigning the value marks the cell as edited, and the cell-update
                        // handler then highlights the row.
                        pageableGrid.UltraGrid.ActiveCell.Value = imageInputBox.SelectedImage;
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests the grid layout at a client point. Returns the cell under it, or null for
        /// headers, row selectors and empty space.
        /// </summary>
        private UltraGridCell GetCellAtPoint(System.Drawing.Point point)
        {
            UIElement element = pageableGrid.UltraGrid.DisplayLayout.UIElement.ElementFromPoint(point);
            UltraGridCell cell = null;
            // SelectableItem is the item the UI element belongs to. Only cells are returned.
            if (element.SelectableItem is UltraGridCell)
            {
                cell = (UltraGridCell)element.SelectableItem;
            }

            return cell;
        }

        /// <summary>
        /// Chooses the project-tree icon for the active group. It reads ActiveStationGroup without
        /// a null check, so a group must be active.
        /// </summary>
        private Image GetActiveStationGroupImage()
        {
            // Groups that are not station groups get the dynamic or static sample-set icon.
            if (!BaseServices.Stations.ActiveStationGroup.IsStationGroup)
            {
                if (BaseServices.Stations.ActiveStationGroup.IsDynamic)
                {
                    return ProjectTreeImageList.Images["DynamicSampleSet"];
                }
                else
                {
                    return ProjectTreeImageList.Images["StaticSampleSet"];
                }
            }
            else
            {
                // The all-stations group is checked before IsDynamic, so it keeps its own icon
                // whatever its dynamic flag says.
                if (BaseServices.Stations.ActiveStationGroup.IsAllStationsGroup())
                {
                    return ProjectTreeImageList.Images["AllStationsGroup"];
                }
                else if (BaseServices.Stations.ActiveStationGroup.IsDynamic)
                {
                    return ProjectTreeImageList.Images["DynamicStationGroup"];
                }
                else
                {
                    return ProjectTreeImageList.Images["StaticStationGroup"];
                }
            }
        }

        /// <summary>
        /// Copies sort indicators from another grid's sorted columns onto the matching columns
        /// here.
        /// </summary>
        public void UpdateGridSortedColumns(SortedColumnsCollection sortedColumns)
        {
            // The current sort is cleared first, so only the incoming columns stay sorted.
            pageableGrid.UltraGrid.DisplayLayout.Bands[0].SortedColumns.Clear();

            if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count <= 0)
            {
                return;
            }

            // Columns are matched by key. A key missing from this grid gives a null lookup and is
            // skipped.
            foreach (UltraGridColumn column in sortedColumns)
            {
                if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[column.Key] != null)
                {
                    // Setting SortIndicator is what applies the sort on this grid, column by
                    // column in the incoming order.
                    pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[column.Key].SortIndicator = column.SortIndicator;
                }
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Applies a sort made in another station list view to this grid.
        /// </summary>
        private void Station_StationListSorted(object sender, SortedColumnsCollection e)
        {
            try
            {
                // The sort came from this grid's own AfterSortChange, so it is already applied.
                if (sender == pageableGrid.UltraGrid)
                {
                    return;
                }

                // Set for the duration of the update and cleared in finally, even when applying
                // the sort fails.
                m_disableSortPropagation = true;
                UpdateGridSortedColumns(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableSortPropagation = false;
            }
        }

        /// <summary>
        /// Shared lists changed, so formatting is applied again, for example to refresh value lists
        /// from the template.
        /// </summary>
        private void Lists_ListUpdated(object sender, EventArgs e)
        {
            try
            {
                FormatUltraGridSettings();
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Opens or reuses the find dialog, pre-filled from the active cell.
        /// </summary>
        private void ToolStripMenuItemFind_Click(object sender, EventArgs e)
        {
            try
            {
                // A disposed dialog cannot be shown again, so a new one is created when the user
                // has closed it.
                if (m_findForm == null || m_findForm.IsDisposed)
                {
                    m_findForm = new FormStationManagerFind();
                    // Wired only when the dialog is created, so one dialog never calls FindNext
                    // twice per click.
                    m_findForm.FindNext += (object s, EventArgs eventArgs) =>
                    {
                        FindNext();
                    };
                }

                // With no active cell, the dialog keeps the search text and column from its
                // previous use.
                if (pageableGrid.UltraGrid.ActiveCell != null)
                {
                    m_findForm.SelectedCell = pageableGrid.UltraGrid.ActiveCell.Text;
                    // LookIn gets the column key, which FindNext looks up again in band 0.
                    m_findForm.LookIn = pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[pageableGrid.UltraGrid.ActiveCell.Column.Index].Key;
                }

                // The dialog gets a reference to the grid itself. Show keeps it modeless, so the
                // grid stays usable while searching.
                m_findForm.DataGridViewStationList = pageableGrid.UltraGrid;
                m_findForm.BringToFront();
                m_findForm.Show();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemAdd_Click(object sender, EventArgs e)
        {
            try
            {
                AddNewStation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The wait cursor is restored in finally, even when the delete fails.
        /// </summary>
        private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                DeleteStationFromGrid();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorDeletingStation);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ToolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Inside an editor, the menu copies text itself, because the grid's Copy action
                // works on selected cells, not on editor text.
                if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
                {
                    object value = null;
                    // For string values only the highlighted text in the editor is copied. Other
                    // types copy their whole value as text.
                    if (pageableGrid.UltraGrid.ActiveCell.Value is string)
                    {
                        value = pageableGrid.UltraGrid.ActiveCell.SelText;
                    }
                    else
                    {
                        value = pageableGrid.UltraGrid.ActiveCell.Value.ToString();
                    }

                    Clipboard.SetDataObject(value);
                }
                else if (CanPerformAction(UltraGridAction.Copy))
                {
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.Copy);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            try
            {
                // CanPerformAction is checked first because running a paste the grid does not
                // allow in its current state can throw.
                if (CanPerformAction(UltraGridAction.Paste))
                {
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.Paste);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemCut_Click(object sender, EventArgs e)
        {
            try
            {
                if (CanPerformAction(UltraGridAction.Cut))
                {
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.Cut);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Gathers the integer IDs of the selected rows and asks the presenter to make a new group
        /// from them.
        /// </summary>
        private void ToolStripMenuItemAddStationGroup_Click(object sender, EventArgs e)
        {
            try
            {
                List<int> stationIDsToAdd = new List<int>();
                foreach (UltraGridRow row in pageableGrid.UltraGrid.Selected.Rows)
                {
                    int stationID;
                    // Rows whose ID does not parse as an integer are skipped. Temporary negative
                    // IDs of unsaved rows do parse and are included.
                    if (int.TryParse(row.Cells["ID"].Value.ToString(), out stationID))
                    {
                        stationIDsToAdd.Add(stationID);
                    }
                }

                if (stationIDsToAdd.Count > 0)
                {
                    _presenter.AddNewStationGroup(stationIDsToAdd);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same ID gathering as the handler above, but the stations are added to the group that is
        /// active now.
        /// </summary>
        private void ToolStripMenuItemAddToStationGroup_Click(object sender, EventArgs e)
        {
            try
            {
                List<int> stationIDsToAdd = new List<int>();
                foreach (UltraGridRow row in pageableGrid.UltraGrid.Selected.Rows)
                {
                    int stationID;
                    if (int.TryParse(row.Cells["ID"].Value.ToString(), out stationID))
                    {
                        stationIDsToAdd.Add(stationID);
                    }
                }

                // Read before the count check. The presenter receives it even when it is null.
                IStationGroup stationGroup = BaseServices.Stations.ActiveStationGroup;
                if (stationIDsToAdd.Count > 0)
                {
                    _presenter.AddToStationGroup(stationGroup, stationIDsToAdd);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only rows that pass the current filter, and are not group-by rows, are selected.
        /// Filtered-out rows stay unselected.
        /// </summary>
        private void ToolStripMenuItemSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                pageableGrid.UltraGrid.Selected.Rows.AddRange(pageableGrid.UltraGrid.Rows.GetFilteredInNonGroupByRows());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Hides the selected rows in the grid only. The data and the saved list are not changed.
        /// </summary>
        private void ToolStripMenuItemHideSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Indexes are gathered into a separate list first, so the hiding loop walks a
                // fixed list, not the live selection.
                List<int> indexesToHide = new List<int>();
                foreach (UltraGridRow gridRow in pageableGrid.UltraGrid.Selected.Rows)
                {
                    indexesToHide.Add(gridRow.Index);
                }

                // The active cell is cleared before hiding, so no hidden row is left holding it.
                pageableGrid.UltraGrid.ActiveCell = null;

                foreach (int indexToHide in indexesToHide)
                {
                    pageableGrid.UltraGrid.Rows[indexToHide].Hidden = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Flips each top-level row's selection. Example: with 5 rows and rows 1 and 3 selected,
        /// rows 0, 2 and 4 end up selected.
        /// </summary>
        private void ToolStripMenuItemInvertSelection_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (UltraGridRow gridRow in pageableGrid.UltraGrid.Rows)
                {
                    if (pageableGrid.UltraGrid.Selected.Rows.Contains(gridRow))
                    {
                        gridRow.Selected = false;
                    }
                    else
                    {
                        gridRow.Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Makes every top-level row visible again, undoing Hide Selected.
        /// </summary>
        private void ToolStripMenuItemShowAll_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (UltraGridRow gridRow in pageableGrid.UltraGrid.Rows)
                {
                    gridRow.Hidden = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemRefresh_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // Normally the prompt appears only here. After Yes or No, RefreshStationList finds
                // no changes and returns None without asking again.
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }

                RefreshStationList();
            }
            catch (QueryPermissionException permissionEx)
            {
                Logger.LogException(permissionEx);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Pending edits are offered for saving first, so the export reflects the stored data.
        /// Cancel aborts the export.
        /// </summary>
        private void ToolStripMenuItemExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }

                // The user picks whether hidden columns go into the file before the export service
                // writes it.
                bool exportHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(pageableGrid.UltraGrid);

                CoreServices.Export.Export(pageableGrid.UltraGrid, exportHiddenColumns);
            }
            catch (QueryPermissionException)
            {
                // already logged.
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Drops all unsaved edits and additions without asking.
        /// </summary>
        private void ButtonCancelChanges_Click(object sender, EventArgs e)
        {
            try
            {
                RejectGridChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Enables each menu command from the current table and selection just before the menu
        /// appears.
        /// </summary>
        private void ContextMenuStripStationManager_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // enabled export and station list whenever a project is opened. I.e. a row could exist in the database but 
                // the user could have created a new station manager view and this is still the active tool window. In this case they should be
                // able to drag new stations to the grid from the exporer.
                bool projectOrDataIsOpen = false;
                // Set whenever the table has at least one column, including the zero-row case
                // described above.
                if (StationDataTable.Rows.Count >= 0 && StationDataTable.Columns.Count > 0)
                {
                    projectOrDataIsOpen = true;
                }

                bool haveDataInStationGrid = false;
                if (StationDataTable.Rows.Count > 0)
                {
                    haveDataInStationGrid = true;
                }

                bool rowsSelected = false;
                if (pageableGrid.UltraGrid.Selected.Rows.Count > 0)
                {
                    rowsSelected = true;
                }

                bool filterRowSelected = FilterRowSelected();

                this.toolStripMenuItemAdd.Enabled = projectOrDataIsOpen;
                this.toolStripMenuItemRefresh.Enabled = projectOrDataIsOpen;
                this.toolStripMenuItemExport.Enabled = projectOrDataIsOpen;
                this.toolStripMenuItemFind.Enabled = haveDataInStationGrid;
                // Delete is off while the filter row is active, matching the guard in
                // DeleteStationFromGrid.
                this.toolStripMenuItemDelete.Enabled = haveDataInStationGrid && !filterRowSelected;
                this.toolStripMenuItemSelectAll.Enabled = haveDataInStationGrid;
                this.toolStripMenuItemShowAll.Enabled = haveDataInStationGrid;
                // Group commands and hide or invert selection need at least one selected row.
                this.toolStripMenuItemAddStationGroup.Enabled = rowsSelected;
                this.toolStripMenuItemAddToStationGroup.Enabled = rowsSelected;
                this.toolStripMenuItemHideSelected.Enabled = rowsSelected;
                this.toolStripMenuItemInvertSelection.Enabled = rowsSelected;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            try
            {
                AddNewStation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The toolbar delete differs from the menu delete only in logging permission failures
        /// silently.
        /// </summary>
        private void BindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                DeleteStationFromGrid();
            }
            catch (QueryPermissionException permissionEx)
            {
                Logger.LogException(permissionEx);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorDeletingStation);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Refreshes without its own commit prompt. RefreshStationList still asks when there are
        /// unsaved edits.
        /// </summary>
        private void ToolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                RefreshStationList();
            }
            catch (QueryPermissionException permissionEx)
            {
                Logger.LogException(permissionEx);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves through SaveChanges. A false result is not reported here, because SaveChanges
        /// already showed its validation message.
        /// </summary>
        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                CoreServices.Shell.SetStatusText("Saving data....");
                SaveChanges();
            }
            catch (QueryPermissionException permissionEx)
            {
                Logger.LogException(permissionEx);
            }
            catch (Exception ex)
            {
                CoreServices.Shell.SetStatusText(Resources.msgErrorUnableToSave);
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorUnableToSave);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Runs after the try block on every path, including after an error.
            CoreServices.Shell.ResetStatusText();
        }

        private void ToolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }

                bool exportHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(pageableGrid.UltraGrid);

                CoreServices.Export.Export(pageableGrid.UltraGrid, exportHiddenColumns);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Offers to commit first, then hands a table of the visible columns, in grid order and
        /// with captions, to the presenter's report builder.
        /// </summary>
        private void ToolStripButtonExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }

                _presenter.CreatePrintReadyDocument(GetDataTableWithSelectedColumns());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens a station picker and adds the chosen stations to the active group, then refreshes
        /// the list.
        /// </summary>
        private void ToolStripButtonAddToList_Click(object sender, EventArgs e)
        {
            try
            {
                IStationGroup activeGroup = BaseServices.Stations.ActiveStationGroup;
                if (activeGroup == null)
                {
                    return;
                }

                using (var stationPicker = new StationPicker(false))
                {
                    // Returns when the picker is cancelled or returns an empty selection.
                    if (stationPicker.ShowDialog() != DialogResult.OK || stationPicker.SelectedStations?.Count <= 0)
                    {
                        return;
                    }

                    // The picked stations' IDs go to the shared controller, which adds them to the
                    // group. The refresh then shows the new members.
                    StationDataController.Instance.AddToStationsToGroup(BaseServices.Stations.ActiveStationGroup, stationPicker.SelectedStations.Select(station => station.Id).ToList());
                    RefreshStationList();
                } // using stationPicker
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Removes the selected stations from the active group after an OK or Cancel confirmation,
        /// then reloads the page with the current filter.
        /// </summary>
        private void ToolStripButtonRemoveStationFromList_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is removed without a selection; the user is told why.
                if (pageableGrid.UltraGrid.Selected.Rows?.Count <= 0)
                {
                    Messaging.ShowInformationMessage(Resources.errMsgNoStationRecordsToBeRemoved);
                    return;
                }
                int rowCount = pageableGrid.UltraGrid.Selected.Rows.Count;
                string msg = string.Format(Resources.msgConfirmDeletionStationFromGroup, rowCount, BaseServices.Stations.ActiveStationGroup.Name);
                if (Messaging.ShowOkCancelMessage(msg, false) != DialogResult.OK)
                {
                    return;
                }

                List<int> stationIds = new List<int>();
                foreach (UltraGridRow row in pageableGrid.UltraGrid.Selected.Rows)
                {
                    // Rows the grid already marks as deleted are skipped, so only live rows are
                    // sent.
                    if (!row.IsDeleted)
                    {
                        stationIds.Add(Convert.ToInt32(row.Cells["ID"].Value));
                    }
                }

                StationModel.Instance.RemoveStationsFromGroup(stationIds, BaseServices.Stations.ActiveStationGroup.Id);
                // The reload passes the grid's conditions, so the filter applied before the
                // removal is kept.
                BaseServices.StationList.ReloadList(this.pageableGrid.Conditions);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The check state, already toggled by CheckOnClick, picks between fit-to-width and fixed
        /// column widths.
        /// </summary>
        private void SetEqualWidthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (toolStripMenuItemSetEqualWidth.Checked)
            {
                pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            }
            else
            {
                pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

                foreach (UltraGridColumn column in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // When fit-to-width is turned off, every band-0 column is reset to a fixed
                    // width of 100.
                    column.Width = 100;
                }
            }
        }

        #region UltraGrid Events
        /// <summary>
        /// Sets band layout defaults each time the grid initialises a layout for a new data source.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;
                e.Layout.ViewStyle = ViewStyle.SingleBand; // would still like to get the parent-child relationship up
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = RowSizing.Fixed;
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);   //select rows appearance
                // Clicking a header sorts by that single column, which raises AfterSortChange and
                // so propagates the sort.
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

                // With fewer than six columns they are stretched to fill the grid, and the menu
                // item is checked to show it.
                if(pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count < 6)
                {
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    toolStripMenuItemSetEqualWidth.Checked = true;
                }

                e.Layout.Override.RowSelectors = DefaultableBoolean.True;
                GridResources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Resources.ultraGridToolTipText);
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                //Enable Option Set
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A click on a data cell may open the image editor. A right click also selects the row
        /// under the pointer, so the context menu acts on it.
        /// </summary>
        private void UltraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraGridCell cellClicked = GetCellAtPoint(new Point(e.X, e.Y));
                // ShowImageView acts on the grid's active cell and only opens for image-style
                // columns.
                if (cellClicked != null && cellClicked.IsDataCell)
                {
                    ShowImageView();
                }

                if (e.Button == MouseButtons.Right)
                {
                    if (cellClicked != null && cellClicked.IsDataCell)  //Activation.MultiSelect
                    {
                        // An already selected row is left alone, so a right click inside a
                        // multi-row selection keeps the whole selection.
                        if (!cellClicked.Row.Selected)
                        {
                            cellClicked.Row.Activate();
                            cellClicked.Row.Selected = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Makes the station in the newly active row the service's active station, sending no event
        /// back.
        /// </summary>
        private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                int stationID = GetGridActiveStationId();
                // A negative ID, such as a temporary one or "none", is not sent to the service.
                if (stationID >= 0 && !BaseServices.Stations.SetActiveStation(stationID, false))
                { // station with non existing id has been selected, then reverting the active station
                    // When the service rejects the ID, the grid is moved back to the service's
                    // active station without raising this handler again.
                    UpdateSelectedStation(BaseServices.Stations.ActiveStation.Id, false);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the column order, title and position of the column chooser dialog
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event arguments object</param>
        private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            try
            {
                e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.SameAsGrid;
                e.Dialog.Text = Resources.ultraGridToolTipText;
                e.Dialog.StartPosition = FormStartPosition.CenterScreen;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Walks up from the element under the pointer to its row element. The row found is not
        /// passed on from here.
        /// </summary>
        private void UltraGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraGridRow currentRow=null;
                var grid = sender as UltraGrid;
                var ui = grid?.DisplayLayout.UIElement;
                var element = ui?.ElementFromPoint(e.Location);
                while (element != null)
                {
                    if (element is RowUIElement)
                    {
                        currentRow = ((RowUIElement)element).Row;
                        break;
                    }

                    element = element.Parent;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Confirms a grid delete. If unsaved edits exist it first offers to save them, then asks
        /// the user to confirm the database delete. Cancel stops the grid from deleting.
        /// </summary>
        private void UltraGrid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                // Turns off the grid's own prompt so that only this handler's messages appear.
                e.DisplayPromptMsg = false;

                // this handles the case where the user has a modified grid selected and goes to project properties which spawns a project -> refresh where the 
                // grid still has the selected rows and the user choses to delete them the grid is empty but the selected rows have a value
                if (pageableGrid.UltraGrid.Rows.Count <= 0 || pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count <= 0 || StationDataTable == null)
                {
                    Messaging.ShowErrorMessage(Resources.errMsgNoStationRecordsToBeDeleted);
                    e.Cancel = true;
                    return;
                }
                bool l_isNew = false;

                // HasChanges commits any open cell edit first. An invalid cell throws and is shown
                // by the general catch.
                if (HasChanges())
                {
                    if (Messaging.ShowOkCancelMessage(Resources.msgSaveEditsBeforeDeletion, false) == DialogResult.OK)
                    {
                        // After OK, modified rows are written with the presenter and added rows
                        // one at a time, without the name validation SaveChanges runs.
                        pageableGrid.UltraGrid.UpdateData();
                        // save edits
                        // update existing (and new) done through the grid
                        DataTable dtblStationsUpdated = StationDataTable.GetChanges(DataRowState.Modified);
                        if (dtblStationsUpdated != null && dtblStationsUpdated.Rows.Count > 0)
                        {
                            _presenter.EditStations(dtblStationsUpdated);
                        }

                        // add new
                        DataTable dtblStationsNew = StationDataTable.GetChanges(DataRowState.Added);
                        if (dtblStationsNew != null && dtblStationsNew.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtblStationsNew.Rows)
                            {
                                // Finds the grid row holding each new row's temporary ID and
                                // replaces that ID with the one AddStations returns.
                                for (int row_index = pageableGrid.UltraGrid.Rows.Count - 1; row_index >= 0; row_index--)
                                {
                                    if ((int)pageableGrid.UltraGrid.Rows[row_index].Cells["ID"].Value == (int)row["ID"])
                                    {
                                        pageableGrid.UltraGrid.Rows[row_index].Cells["ID"].Value = _presenter.AddStations(row);
                                    }
                                }
                            }
                        }

                        // Marks every row unchanged, so the deletion that follows is not mixed
                        // with the saved edits.
                        pageableGrid.DataTable.AcceptChanges();
                        l_isNew = true;
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                int rowCount = pageableGrid.UltraGrid.Selected.Rows.Count;
                string msg = string.Format(Resources.msgConfirmDeletionStationFromDB, rowCount);
                // When edits were just saved, the handler returns with e.Cancel still false, so
                // the delete goes ahead without the yes/no question.
                if (l_isNew) return;
                // The message includes the number of rows. Anything but Yes cancels the delete.
                if (Messaging.ShowYesNoMessage(msg, false) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            catch (QueryPermissionException)
            {

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Highlights the edited row and shows the save warning.
        /// </summary>
        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Filter-row entries are not station data, so they do not highlight anything or
                // set the save warning.
                if (FilterRowSelected())
                {
                    return;
                }
                // The colour stays until ResetUltraGridRowsAndCellAppearance sets the back colour
                // to Color.Empty.
                e.Cell.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                pageableGrid.ShowSaveWarning(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                pageableGrid.ShowSaveWarning(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sends a user sort to the station service, so other views follow, and mirrors it on the
        /// BindingSource.
        /// </summary>
        private void UltraGrid_AfterSortChange(object sender, BandEventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // Returns early while a sort coming from the service is being applied, and when
                // nothing is bound.
                if (m_disableSortPropagation || pageableGrid.UltraGrid.DataSource == null)
                {
                    return;
                }
                
                SortedColumnsCollection sortedColumns = e.Band.SortedColumns;
                // The grid is passed as sender. Station_StationListSorted compares against it to
                // ignore this view's own event.
                CoreServices.Station.SortStationList(pageableGrid.UltraGrid, sortedColumns);

                // Each assignment replaces the previous Sort string. Example: sorted by Name
                // ascending then ID descending leaves "ID DESC".
                foreach (UltraGridColumn col in sortedColumns)
                {
                    bool desc = col.SortIndicator == SortIndicator.Descending;
                    string sortCol = col.Key + (desc ? " DESC" : " ASC");
                    bindingNavigator1.BindingSource.Sort = sortCol;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorUnableToPropagateOnGridColumnSortedEvent);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Runs after the grid removed the rows. The presenter deletes the matching records from
        /// the database.
        /// </summary>
        private void UltraGrid_AfterRowsDeleted(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                _presenter.DeleteSelectedRecords();
            }
            catch (Exception ex)
            {
                SqlException sqlEx = ex as SqlException;
                // SQL Server error number 547 is reported with the foreign-key resource message.
                // Every other failure gets the generic delete message.
                if (sqlEx != null && sqlEx.Number == 547)
                {
                    Messaging.LogAndShowErrorMessage(ex, Resources.CannotDeleteRecordDueToFK);
                }
                else
                {
                    Messaging.LogAndShowErrorMessage(ex, Resources.errMsgDeletingStation);
                }
            }
            finally
            {
                // The status strip is refreshed on success and on failure, so the row counts match
                // the grid.
                pageableGrid.UpdateStatusStrip();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// New rows get the same highlight as edited rows, and the status strip counts are
        /// refreshed.
        /// </summary>
        private void UltraGrid_AfterRowInsert(object sender, RowEventArgs e)
        {
            try
            {
                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                pageableGrid.UpdateStatusStrip();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Switches a double-clicked cell to hyperlink style when its template field is marked as a
        /// hyperlink.
        /// </summary>
        private void UltraGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            try
            {
                Table stationTable = StationModel.Instance.GetStationTable();

                if (stationTable == null)
                {
                    Logger.LogMessage("StationManagerView.UltraGrid_DoubleClickCell - station table not found on template!!");
                    return;
                }

                Field field = stationTable.GetFieldByName(e.Cell.Column.Key);

                if (field == null)
                {
                    Logger.LogMessage($"StationManagerView.UltraGrid_DoubleClickCell - FIELD {e.Cell.Column.Key} not found on station table template!!");
                    return;
                }

                // Only the clicked cell is restyled here; UltraGrid_AfterExitEditMode applies the
                // style to the whole column.
                if (field.Hyperlink)
                {
                    e.Cell.Style = ColumnStyle.Hyperlink;
                }
            }
            catch (Exception ex)
            {
                // On any failure the cell is still styled as a hyperlink before the error is
                // shown.
                e.Cell.Style = ColumnStyle.Hyperlink;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// After an edit, reapplies hyperlink styling to the column when its template field is a
        /// hyperlink.
        /// </summary>
        private void UltraGrid_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {

                if (pageableGrid.UltraGrid.DataSource == null)
                {
                    return;
                }

                // Exiting edit mode without an active cell only logs at debug level.
                if (pageableGrid.UltraGrid.ActiveCell == null)
                {
                    Logger.LogMessage("StationManagerView.UltraGrid_AfterExitEditMode - pageableGrid.UltraGrid.ActiveCell == null", LoggingLevel.Debug);
                    return;
                }

                Table stationTable = StationModel.Instance.GetStationTable();

                if (stationTable == null)
                {
                    Logger.LogMessage("StationManagerView.UltraGrid_AfterExitEditMode - station table not found on template!!");
                    return;
                }

                Field field = stationTable.GetFieldByName(pageableGrid.UltraGrid.ActiveCell.Column.Key);

                if (field == null)
                {
                    Logger.LogMessage($"StationManagerView.UltraGrid_AfterExitEditMode - FIELD {pageableGrid.UltraGrid.ActiveCell.Column.Key} not found on station table template!!");
                    return;
                }

                // Fields that are not hyperlinks keep their current style.
                if (field.Hyperlink)
                {
                    UltraGridHelper.ApplyHyperlinkColumn(pageableGrid.UltraGrid, field.Name);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sizes a drop-down to its cell before it opens, and refreshes foreign-key value lists.
        /// </summary>
        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                UltraDropDown ultraDropDown = e.Cell.ValueListResolved as UltraDropDown;
                if (ultraDropDown != null)
                {
                    // The list opens as wide as the cell; this only applies to UltraDropDown value
                    // lists.
                    ultraDropDown.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
                Field field = StationModel.Instance.GetStationTable().GetFieldByName(e.Cell.Column.Key);

                if (field == null)
                {
                    return;
                }

                // Foreign-key fields reload their values on each opening, so rows added elsewhere
                // appear in the list.
                if (field.PartOfForeignKey)
                {
                    ultraDropDown.DataSource = field.GetUpdatedListOfForeignKeyValues();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Accepts date-and-time text in DateTime template columns by storing only its time-of-day
        /// part.
        /// </summary>
        private void UltraGrid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            try
            {
                UltraGridCell cell = pageableGrid.UltraGrid.ActiveCell;

                if (cell == null)
                {
                    return;
                }

                // Because activecellcoloringform does not seem to handle the conversion from TimeSpan to DateTime correctly
                if (StationModel.Instance.GetStationTable().GetFieldByName(cell.Column.Key).DataType == DataType.DateTime)
                {
                    // Text that does not parse leaves the grid's normal error handling in place.
                    DateTime date;
                    bool dateParsed = DateTime.TryParse(cell.Text, out date);

                    if (!dateParsed)
                    {
                        return;
                    }

                    // All three flags are cleared, so no error is raised, the typed text is not
                    // reverted, and the cell leaves edit mode.
                    e.RaiseErrorEvent = false;
                    e.RestoreOriginalValue = false;
                    e.StayInEditMode = false;
                    // Example: the text "14:30" parses to today at 14:30, and the cell receives
                    // the TimeSpan 14:30:00.
                    cell.Value = date.TimeOfDay;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Replaces the grid's error dialog with an information message built from the error type.
        /// </summary>
        private void UltraGrid_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                string errorMessage = "";
                // For data errors the message combines the rejected value with the active column's
                // caption.
                if (e.ErrorType == ErrorType.Data)
                {
                    errorMessage = string.Format(Resources.InvalidEntry, e.DataErrorInfo.InvalidValue, pageableGrid.UltraGrid.ActiveCell?.Column.Header.Caption);

                }
                else if (e.ErrorType == ErrorType.MultiCellOperation)
                {
                    // Continuable delete and paste errors are only logged and cancelled, so the
                    // operation continues with the other cells without a dialog.
                    if (e.MultiCellOperationErrorInfo.CanContinueWithRemainingCells)
                    {
                        if (e.MultiCellOperationErrorInfo.Operation == MultiCellOperation.Delete || e.MultiCellOperationErrorInfo.Operation == MultiCellOperation.Paste)
                        {
                            // The Exception occur when applying the changes done by the user and so it's not something to log.
                            // Logging will present the message in a buttonless-timled-out modal dialog - useless to the user
                            Logger.LogException(e.MultiCellOperationErrorInfo.Exception);
                            // Returns before the message, so no dialog appears for that case.
                            e.Cancel = true;
                            return;
                        }
                    }

                    errorMessage = e.MultiCellOperationErrorInfo.Exception.Message;
                }
                else
                {
                    errorMessage = e.ErrorText;
                }

                // Suppress the standard error dialog
                e.Cancel = true;
                Messaging.ShowInformationMessage(errorMessage); // we do show informational messages when the validation is on truncated values, when the locking threshold is lower than 5 for example.
            }
            catch (Exception exception)
            {
                // If building the message fails, the grid dialog is still suppressed and the
                // failure is shown with the event arguments' text.
                e.Cancel = true;
                Messaging.ShowErrorMessage(exception, e.ToString());
            }
        }
        #endregion
        #endregion

        #region private events
        /// <summary>
        /// Moves the station service to the page chosen in the grid's paging controls.
        /// </summary>
        private void PageableGrid_PageChanged(object sender, EventArgs e)
        {
            try
            {
                // GoToPage returns false when the move did not happen. The grid's indicator is
                // then set back to the service's current page.
                if (!BaseServices.StationList.GoToPage(pageableGrid.CurrentPage))
                {
                    pageableGrid.SetCurrentPage(BaseServices.StationList.CurrentPage);
                }
            }
            catch (QueryPermissionException permissionEx)
            {
                Logger.LogException(permissionEx);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
