/*
 * Keeps the station manager view in step with the shared station services and runs the view's
 * station edits. The constructor subscribes to the active-station, active-group, group-list and
 * page-change events, and Dispose removes those handlers again. Each handler refreshes or
 * reselects grid content and logs and shows its own errors instead of throwing. Before rows are
 * saved, names are checked against each other and against the current project in the database.
 * Adds, edits and deletes go to StationDataController, and the group dialogs end by making the
 * resulting group active.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Interface;
using DataTable = System.Data.DataTable;

namespace GALMETRA.DataManagement.StationManager
{
    /// <summary>
    /// Presenter layer of the station manager view.
    /// </summary>
    public class StationManagerViewPresenter : Presenter<IStationManagerView>
    {
        #region Constructors

        public StationManagerViewPresenter()
        {
            // The handlers are attached to services reached through BaseServices, not to the view.
            // They stay attached until Dispose removes them, so the presenter keeps reacting to
            // events until it is disposed.
            BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
            BaseServices.Stations.ActiveStationGroupChanged += Station_ActiveStationGroupChanged;
            BaseServices.Stations.StationGroupsChanged += Stations_StationGroupsChanged;
            BaseServices.StationList.StationPageChanged += StationList_StationPageChanged;

        }

        /// <summary>
        /// Paging only rebuilds the grid data source. Any exception is logged and shown here, so it
        /// does not reach the code that raised the event.
        /// </summary>
        private void StationList_StationPageChanged(object sender, EventArgs e)
        {
            try
            {
                View.UpdateGridDataSource();              
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The base class is disposed first, and then the four handlers added in the constructor
        /// are removed in the same order.
        /// </summary>
        public override void Dispose()
        {

            base.Dispose();

            BaseServices.Stations.ActiveStationChanged -= Station_ActiveStationChanged;
            BaseServices.Stations.ActiveStationGroupChanged -= Station_ActiveStationGroupChanged;
            BaseServices.Stations.StationGroupsChanged -= Stations_StationGroupsChanged;
            BaseServices.StationList.StationPageChanged -= StationList_StationPageChanged;
        }
        #endregion


        #region Overrides

        /// <summary>
        /// Three cases are handled. If a project is open and the grid already has rows, the project
        /// name is set and the controls are enabled. If a project is open but the grid is null or
        /// empty, the name is set and the grid is loaded for the active group, with no
        /// UpdateControls call here. If no project is open, the controls are disabled.
        /// </summary>
        public override void OnViewReady()
        {
            try
            {
                base.OnViewReady();

                if (CoreServices.Project.ProjectIsOpened == true && View.StationDataTable != null && View.StationDataTable.Rows.Count > 0)
                {
                    View.ProjectName = CoreServices.Project.CurrentProject.Name;
                    View.UpdateControls(true);
                }
                else
                {
                    if (CoreServices.Project.ProjectIsOpened == true && (View.StationDataTable == null || View.StationDataTable.Rows.Count <= 0))
                    {
                        View.ProjectName = CoreServices.Project.CurrentProject.Name;

                        SelectStationGroup(BaseServices.Stations.ActiveStationGroup);
 
                    }
                    else
                        View.UpdateControls(false);

                    
                }

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// A null active group ends the handler at once, before any status text is set.
        /// </summary>
        private void Station_ActiveStationGroupChanged(object sender, EventArgs e)
        {
            IStationGroup stationGroup = BaseServices.Stations.ActiveStationGroup;
            if (stationGroup == null)
            {
                return;
            }

            try
            { 
                // The view is asked to settle pending edits before the grid is rebuilt for the new
                // group.
                View.AskUserToCommitChangesIfAny();

                CoreServices.Shell.SetStatusText(string.Format(Properties.Resources.LoadStationLisvViewData	, 
                                                                   ((IGroupedItem)stationGroup).Name));

                SelectStationGroup(stationGroup);

            }
            catch (QueryPermissionException queryPermissionException)
            {
                GALMETRA.Common.Logger.LogException(queryPermissionException);
                // do not do anything
            }
            catch (Exception ex)
            {
                
                string message = string.Format(Properties.Resources.msgErrorOpeningGroup,
                                               ((IGroupedItem) stationGroup).Name);
                CoreServices.Shell.SetStatusText(message);
                Messaging.LogAndShowErrorMessage(ex);
            }
            // This runs on every path after the null check, whether the load succeeded, was
            // refused or failed.
            CoreServices.Shell.ResetStatusText();
        }

        /// <summary>
        /// The view is asked to select the row matching the active station's Id. A null active
        /// station changes nothing.
        /// </summary>
        private void Station_ActiveStationChanged(object sender, EventArgs e)
        {
            try
            {
                if (BaseServices.Stations.ActiveStation != null)
                {
                    View.UpdateSelectedStation(BaseServices.Stations.ActiveStation.Id);
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// The controls are disabled before the view is cleared, so the user cannot act on rows
        /// that are about to disappear.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                               
                View.UpdateControls(false);
                View.ClearView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only the project name is refreshed here. The grid is loaded in OnViewReady or when the
        /// active group changes.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                View.ProjectName = CoreServices.Project.CurrentProject.Name;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void Stations_StationGroupsChanged(object sender, EventArgs e)
        {
            RefreshStationGroups();
        }

        /// <summary>
        /// Reloads the grid for the current active group and does nothing when there is none. This
        /// is public and is also the handler for group-list changes. The group name is captured
        /// before loading so the error status can name it. The name stays empty if there is no
        /// group.
        /// </summary>
        public void RefreshStationGroups()
        {
            string oldStationGroupName = "";
            try
            {
                IStationGroup stationGroup = BaseServices.Stations.ActiveStationGroup;
                if (stationGroup != null)
                {
                    oldStationGroupName = ((IGroupedItem)stationGroup).Name;
                    CoreServices.Shell.SetStatusText(string.Format(Properties.Resources.msgRefreshingStationList,
                                                                   ((IGroupedItem)stationGroup).Name));

                    SelectStationGroup(stationGroup);
                }
            }
            catch (Exception exception)
            {
                string message = string.Format(Properties.Resources.msgErrorOpeningGroup, oldStationGroupName);
                CoreServices.Shell.SetStatusText(message);
                Messaging.LogAndShowErrorMessage(exception,
                                                 Properties.Resources.msgErrorRefreshingStationList);
            }
            CoreServices.Shell.ResetStatusText();
        }
        /// <summary>
        /// Returns the Hyperlink flag of the station table field named columnName. It returns false
        /// when the table or the field cannot be found.
        /// </summary>
        public bool ShowAsHyperlinkColumn(string columnName)
        {
            var stationTable = StationModel.Instance.GetStationTable();
            if (stationTable == null)
                return false;
            var field = stationTable.GetFieldByName(columnName);
            if (field == null)
                return false;
            return field.Hyperlink;
        }
        /// <summary>
        /// Validates in two phases. First it finds names repeated within the batch. For example,
        /// rows named A, B, A, A give changedNames [A, B] and duplicatedNames [A], so each repeat
        /// is reported once. Then it queries the current project for stations already using any of
        /// those names. A null or empty table passes with an empty message.
        /// </summary>
        private bool ValidateStationNames(bool IsUpdate,DataTable records, out string errorMessage)
        {
            errorMessage = "";

            // if the station list is empty, no need to check duplication
            if (records == null || records.Rows.Count == 0) {
                return true;
            }

            List<object> changedIDList = new List<object>();
            List<string> changedNames = new List<string>();
            List<string> duplicatedNames = new List<string>();


            foreach (DataRow row in records.Rows) {



                // List.Contains compares strings ordinally, so "north" and "North" count as
                // different names.
                if (!changedNames.Contains(row["Name"].ToString())) {
                    changedNames.Add(row["Name"].ToString());
                }
                else {
                    if (!duplicatedNames.Contains(row["Name"].ToString())) {
                        duplicatedNames.Add(row["Name"].ToString());
                    }
                }

                int id;

                // Only IDs that parse as positive integers are collected. Rows with no usable ID,
                // such as new rows, add nothing to changedIDList.
                if (int.TryParse(row["ID"]?.ToString(), out id)) {
                    if (id > 0)
                        changedIDList.Add(id);
                }
            }

            // Repeats inside the batch are reported before the database is queried.
            if(duplicatedNames.Count > 0) {
                errorMessage = string.Format(GALMETRA.DataManagement.StationManager.Properties.Resources.DuplicatedStationNames, String.Join(",", duplicatedNames));
                return false;
            }

            // check if the name exists in db
            var QueryByName = Query.SelectDistinct(
                    KnownFields.Station.Name,
                    KnownFields.ProjectStations.ProjectId
                    ).Where(
                        Condition.And(
                                 Condition.Equal(KnownFields.ProjectStations.StationId, KnownFields.Station.Id),
                                 Condition.In(KnownFields.Station.Name, changedNames),
                                 Condition.Equal(KnownFields.ProjectStations.ProjectId, CoreServices.Project.CurrentProject.Id)
                                )
                        );

            // For updates, the edited rows' own IDs are excluded so that a station keeping its
            // name is not matched against itself. For example, editing station 7 named North would
            // otherwise find station 7 in the database and fail. If no positive IDs were found,
            // the first query is used unchanged.
            if (IsUpdate && changedIDList.Count > 0) {
                QueryByName = Query.SelectDistinct(
                    KnownFields.Station.Name,
                    KnownFields.ProjectStations.ProjectId
                    ).Where(
                        Condition.And(
                                 Condition.Equal(KnownFields.ProjectStations.StationId, KnownFields.Station.Id),
                                 Condition.Equal(KnownFields.ProjectStations.ProjectId, CoreServices.Project.CurrentProject.Id),
                                 Condition.In(KnownFields.Station.Name, changedNames),
                                 Condition.NotIn(KnownFields.Station.Id, changedIDList)
                                )
                        );
            }

            var nameTable = CoreServices.QueryExecuter.ExecuteDataTable(QueryByName);

            // duplicatedNames is empty at this point because the earlier check returned on any
            // repeat. The message therefore lists only names that already exist in the project.
            if(nameTable!= null && nameTable.Rows.Count > 0) {
                foreach(DataRow row in nameTable.Rows) {
                    duplicatedNames.Add(row["Name"].ToString());
                }
                errorMessage = string.Format(GALMETRA.DataManagement.StationManager.Properties.Resources.DuplicatedStationNames, String.Join(",", duplicatedNames));
                return false;
            }

            return true;
        }
        /// <summary>
        /// Validates rows for insertion, so no IDs are excluded from the database check.
        /// </summary>
        public bool ValidateNewStationNames(DataTable records,out string errorMessage)
        {
            return ValidateStationNames(false, records, out errorMessage);
        }

        /// <summary>
        /// Validates edited rows, excluding their own IDs from the database name check.
        /// </summary>
        public bool ValidateUpdatedStationNames(DataTable records, out string errorMessage)
        {
            return ValidateStationNames(true, records, out errorMessage);
        }



        /// <summary>
        /// Passes the whole table to the controller and returns the count the controller reports.
        /// </summary>
        public int AddStations(DataTable addedRecords)
        {
            return StationDataController.Instance.AddStationRecords(addedRecords);
        }

        public int AddStations(DataRow addedRecord)
        {
            return StationDataController.Instance.AddStationRecords(addedRecord);
        }

        public int EditStations(DataTable editedRecords)
        {
            return StationDataController.Instance.EditStationRecords(editedRecords);
        }


        /// <summary>
        /// Returns -1 when the dialog is cancelled or yields no group. Otherwise the selected
        /// stations are added to the new group and its Id is returned. The group is then reloaded
        /// by Id and made active.
        /// </summary>
        public int AddNewStationGroup(List<int> selectedStationIdList)
        {
            int groupId = -1;
            var dialog = new FormNewStationGroup();
            dialog.NewStationGroup = true;
            dialog.SelectedStationIdList = selectedStationIdList;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (dialog.StationGroup != null)
                {
                    BaseServices.Stations.AddStationsToStationGroup(dialog.StationGroup, selectedStationIdList);
                    groupId = ((IGroupedItem)dialog.StationGroup).Id;
                }
            }
            dialog.Dispose();

            // Set the newly added item as active (current)
            if (groupId > 0)
            {
                IStationGroup stationGroupNew = BaseServices.Stations.GetStationGroupById(((IGroupedItem)dialog.StationGroup).Id);
                BaseServices.Stations.SetActiveStationGroup(stationGroupNew);
            }

            return groupId;
        }

        /// <summary>
        /// The controller receives the whole grid table and decides which rows to delete. The
        /// station list is reloaded afterwards so the grid reflects the deletion.
        /// </summary>
        public void DeleteSelectedRecords()
        {
            StationDataController.Instance.DeleteSelectedRecordsFromDB(View.StationDataTable);

            BaseServices.StationList.ReloadList();
        }

        /// <summary>
        /// The group is reloaded using the Id from the dialog, so it may differ from the group
        /// passed in. Only stations not already in that group are added. For example, selecting [3,
        /// 5, 9] for a group holding [5] adds [3, 9]. If the dialog is cancelled, the group passed
        /// in is still made active and its Id is returned.
        /// </summary>
        public int AddToStationGroup(IStationGroup stationGroup, List<int> selectedStationIdList)
        {
            var dialog = new FormNewStationGroup();
            dialog.NewStationGroup = false;
            dialog.SelectedStationIdList = selectedStationIdList;
            dialog.StationGroup = stationGroup;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // add station ids to the group
                if (dialog.StationGroup != null)
                {
                    stationGroup = BaseServices.Stations.GetStationGroupById(((IGroupedItem)dialog.StationGroup).Id);
                    // Get station ids in shown group
                    List<int> groupStationIds = BaseServices.Stations.GetGroupStationIds(stationGroup);

                    // Remove existing stations to avoid duplication
                    var stationIdsToAdd = new List<int>();
                    foreach (int selectedStationId in selectedStationIdList)
                    {
                        if (!groupStationIds.Contains(selectedStationId))
                        {
                            stationIdsToAdd.Add(selectedStationId);
                        }
                    }

                    BaseServices.Stations.AddStationsToStationGroup(stationGroup, stationIdsToAdd);
                }
            }
            dialog.Dispose();

            if (stationGroup != null)
            {
                BaseServices.Stations.SetActiveStationGroup(stationGroup);
            }

            return ((IGroupedItem)stationGroup).Id;
        }

        /// <summary>
        /// Returns the rows currently selected in the view's grid, as a table.
        /// </summary>
        public DataTable GetCurrentSelectedStationList()
        {
            return View.GetCurrentSelectedRowsOnStationList();
        }

        /// <summary>
        /// Passes the table and the StationList resource text to the export service's Excel
        /// template export.
        /// </summary>
        public void CreatePrintReadyDocument(DataTable stationDataTable)
        {
            CoreServices.Export.ExportToExcelTemplate(stationDataTable, Properties.Resources.StationList);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only asks the view to rebuild its grid data source. The stationGroup argument is not
        /// read here.
        /// </summary>
        private void SelectStationGroup(IStationGroup stationGroup)
        {
            View.UpdateGridDataSource();       
        }
        #endregion
    }
}
