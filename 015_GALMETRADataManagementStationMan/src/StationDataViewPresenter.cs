/*
 * Keeps a station data view in step with the active project, station, station page and station
 * group, loading the category list and the current station's data when any of them changes.
 * Navigation, reports and exports first ask the view to commit pending edits, and a Cancel answer
 * stops the action. Reports write the shown table to a temporary Access file and hand a query on
 * it to the report editor. TransferRecords copies or moves one table's records between stations
 * through the query executer, skipping records the target station already holds.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using System.Data;
using System.Windows.Forms;
using System;
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using Resources = GALMETRA.DataManagement.StationManager.Properties.Resources;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.StationManager.Properties;
using System.IO;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.IO;

namespace GALMETRA.DataManagement.StationManager
{
    /// <summary>
    /// Each handler that loads data sets a status text before its try block, so the finally block
    /// resets it even when loading throws.
    /// </summary>
    public class StationDataViewPresenter : Presenter<IStationDataView>
    {
        /// <summary>
        /// Created once in the constructor and passed to the report editor with every query report,
        /// so each report uses the same callback instance.
        /// </summary>
        private ReportCallbackDelegate m_delegateReportCallback;
        /// <summary>
        /// Remembered so UpdateSelectedCategory can skip rebuilding the tabs when the same category
        /// is chosen again; PopulateCategoryList sets it to the first category it loads.
        /// </summary>
        private Category m_currentSelectedCategory = null;

        /// <summary>
        /// The subscriptions are made here, so these handlers run for every later station, page,
        /// group and page-size change raised by the services.
        /// </summary>
        public StationDataViewPresenter()            
        {
            m_delegateReportCallback = new ReportCallbackDelegate(this.ReportCallback);
            BaseServices.Stations.ActiveStationChanging += Station_ActiveStationChanging;
            BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
            BaseServices.Stations.ActiveStationGroupChanged += Station_ActiveStationGroupChanged;
            BaseServices.StationList.StationPageChanging += StationList_StationPageChanging;
            BaseServices.StationList.StationPageChanged += StationList_StationPageChanged;
            CoreServices.Shell.PageSizeChanged += new EventHandler(OnRowsToLoadChangeHandler);
        }

        public override void OnViewReady()
        {
            CoreServices.Shell.SetStatusText(Resources.PopulatingCategoryList);

            try
            {
                base.OnViewReady();

                if (CoreServices.Project.ProjectIsOpened)
                {
                    // A non-station tab needs only its categories, while a station tab needs an
                    // active station group before anything can be loaded.
                    if (View.IsNonStationDataTab)
                    {
                        PopulateCategoryList();
                        View.RefreshStationRelatedTabs();
                        View.UpdateControls(true, false);
                    }
                    else
                    {

                        // With no active group nothing is loaded and the controls are left as they
                        // were.
                        if (BaseServices.Stations.ActiveStationGroup != null)
                        {
                            PopulateCategoryList();
                            PopulateCurrentStation();

                            View.UpdateControls(true, false);
                        }
                    }

                }
                else
                {
                    // With no open project the controls are disabled.
                    View.UpdateControls(false, false);
                }
            }
            catch (Exception ex)
            {
                //Catches data access exceptions
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                 CoreServices.Shell.ResetStatusText();
            }
                
        }

        /// <summary>
        /// Exceptions from the view are not caught here; every caller that catches them logs and
        /// shows them instead.
        /// </summary>
        private void PopulateCurrentStation()
        {
            CoreServices.Shell.SetStatusText(Resources.RefreshStationDataViewData);

            try
            {
                View.PopulateCurrentStation(BaseServices.Stations.ActiveStation);
            }
            finally
            {
                // This clears the text with an empty string, and the callers' own finally blocks
                // then reset it.
                CoreServices.Shell.SetStatusText(string.Empty);
            }

        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        #region Events

        /// <summary>
        /// Triggered when the user changes the row settings, this event may not be the best candiate for
        /// repopulation based on the loaded station
        /// </summary>
        public void OnRowsToLoadChangeHandler(object sender, System.EventArgs e)
        {
            // There is no try block here, so a failure while loading goes back to whoever raised
            // PageSizeChanged.
            PopulateCurrentStation();
        }

        void Station_ActiveStationChanging(object sender, StationSelectedEventArgs e)
        {
            //Do not navigate to different stations if the user has currently modified any data. Cancel the request.
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                // Any answer other than Cancel leaves e.Cancel as it was.
                e.Cancel = true;
            }
        }

        void StationList_StationPageChanging(object sender, PageChangingEventArgs e)
        {
            //Do not navigate to different stations if the user has currently modified any data. Cancel the request.
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void StationList_StationPageChanged(object sender, EventArgs e)
        {
            // Non-station tabs show no per-station data, so a page change has nothing to reload.
            if (View.IsNonStationDataTab)
                return;

            CoreServices.Shell.SetStatusText(Resources.RefreshStationDataViewData);

            try
            {

                PopulateCurrentStation();

            }
            catch (Exception ex)
            {
                //Catches data access exceptions
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                 CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// Only the category list is loaded here; station data is loaded by the station, page and
        /// group handlers.
        /// </summary>
        protected override void OnProjectOpened()
        {

            try
            {
                CoreServices.Shell.SetStatusText(Resources.PopulatingCategoryList);

                PopulateCategoryList();

                View.UpdateControls(true, false);
                if (View.IsNonStationDataTab)
                {
                    View.RefreshStationRelatedTabs();
                }
            }
            catch (Exception ex)
            {
                //Catches data access exceptions
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                 CoreServices.Shell.ResetStatusText();
            }


        }

        /// <summary>
        /// Runs only while the view reports its categories as not yet loaded, so repeated calls do
        /// not rebuild the tree. When the list comes back empty, the earlier selected category
        /// stays in place.
        /// </summary>
        private void PopulateCategoryList()
        {
            if (!View.IsCategoryPopulated)
            {
                var categoryListType = CategoryListType.StationRelated;

                if (View.IsNonStationDataTab)
                {
                    categoryListType = CategoryListType.NonStationRelated;
                }
                //Populate the treeview with the existing categories and tables with data
                List<Category> stationCategories = StationModel.Instance.GetCategoriesWithTables(categoryListType);

                View.PopulateCategoryList(stationCategories);

                // Guarding the index avoids an out-of-range error on a project with no categories
                // of this kind.
                if (stationCategories.Count > 0)
                {
                    m_currentSelectedCategory = stationCategories[0];
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not touch the status text.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                //Sets the whole view to initial, not clients related
                View.UpdateControls(false, true);
                View.ClearView();
            }
            catch (Exception ex)
            {
                //Catches data access exceptions
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Update the current Station if its new
        /// </summary>
        void Station_ActiveStationChanged(object sender, EventArgs e)
        {

            CoreServices.Shell.SetStatusText(Resources.RefreshStationDataViewData);

            try
            {
                //If we load the same Station again, there is no need to repopulate.
                if ( (View.CurrentStation != null) && (View.CurrentStation.Id == BaseServices.Stations.ActiveStation.Id) )
                {
                    return;
                }

                PopulateCurrentStation();

            }
            catch (Exception ex)
            {
                //Catches data access exceptions
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                 CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// A group change reloads the current station only on a station data tab.
        /// </summary>
        void Station_ActiveStationGroupChanged(object sender, EventArgs e)
        {
            // If the current tab is a non station data then change the selected Category GUI
            if (View.IsNonStationDataTab)
                return;

            IStationGroup stationGroup = BaseServices.Stations.ActiveStationGroup;
            // Stays empty when no group is active, so no status text is set and the error message
            // is formatted with an empty name.
            string groupName = "";

            //Update status bar because this might take a while
            if (stationGroup != null)
            {
                groupName = stationGroup.Name;
                CoreServices.Shell.SetStatusText(string.Format(Resources.LoadStationDataViewData, groupName));
            }

            try
            {
                PopulateCurrentStation();
            }
            catch (Exception exc)
            {
                // The message goes both to the status bar and to the error dialog; the finally
                // block then resets the status text.
                string msg = string.Format(Resources.msgErrorOpeningGroup, groupName);
                CoreServices.Shell.SetStatusText(msg);
                Messaging.LogAndShowErrorMessage(exc, msg);
            }
            finally
            {
                 CoreServices.Shell.ResetStatusText();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the order of category.Tables; an empty category gives an empty list.
        /// </summary>
        public List<Table> GetStationTables(Category category)
        {
            List<Table> tablesToShow = new List<Table>();

            foreach (Table table in category.Tables)
            {
                if (table.Visible && table.Exposed && table.IsStationRelatedTable())
                {
                    tablesToShow.Add(table);
                }
            }

            return tablesToShow;
        }

        /// <summary>
        /// Same filter as GetStationTables but with the station-related test negated, so between
        /// them the two methods split a category's visible, exposed tables.
        /// </summary>
        public List<Table> GetNONStationTables(Category category)
        {
            List<Table> tablesToShow = new List<Table>();

            foreach (Table table in category.Tables)
            {
                if (table.Visible && table.Exposed && !table.IsStationRelatedTable())
                {
                    tablesToShow.Add(table);
                }
            }

            return tablesToShow;
        }

        /// <summary>
        /// Rebuilds when the tab control is empty, nothing is selected yet, the name differs, or a
        /// refresh is forced. Names are compared ignoring case under the current culture, so
        /// choosing "Wells" while "WELLS" is current does nothing unless forceRefreshing is true.
        /// </summary>
        public void UpdateSelectedCategory(Category selectedCategory, int selectedTab, bool forceRefreshing = false)
        {
            if ((!View.IsTabControlCategoryPopulated ||
                (m_currentSelectedCategory == null) ||
                !(m_currentSelectedCategory.Name.Equals(selectedCategory.Name, StringComparison.CurrentCultureIgnoreCase))) || forceRefreshing
                )
            {
                //Save the current selected Category
                m_currentSelectedCategory = selectedCategory;

                //Get the corresponding Tables
                List<Table> tablesWithData; 
                // The tab type decides which half of the category's tables is shown.
                if(View.IsNonStationDataTab)
                    tablesWithData = GetNONStationTables(selectedCategory);
                else
                    tablesWithData = GetStationTables(selectedCategory);

                View.UpdateSelectedCategoryGUI(selectedCategory, selectedTab, tablesWithData);
            }
        }

        /// <summary>
        /// Returns false and leaves the active station unchanged when the user cancels the commit
        /// prompt; otherwise it returns true after asking the station service to activate the id.
        /// </summary>
        public bool SetAsCurrentSelectedStation(int stationId)
        {
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                return false;
            }

            BaseServices.Stations.SetActiveStation(stationId, false);
            return true;
        }

        /// <summary>
        /// Shows an information message and returns early when no station is active or there is no
        /// data.
        /// </summary>
        public void ReportStationData(DataTable data)
        {
            if (BaseServices.Stations.ActiveStation == null)
            {
                Messaging.ShowInformationMessage(Resources.msgNoStationSelected);
                return;
            }

            if (data == null)
            {
                Messaging.ShowInformationMessage(Resources.msgNoCurrentStationData);
                return;
            }

            //Save the current station data as MDB in the temporal directory
            var tempFilePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, "temp_sreport.mdb");

            //Create the data source to be the query       
            ExportStationData2MDB(data, tempFilePath);

            //Set the report title, it consists of the table name (description) and the station name
            string reportTitle = string.Format("{0} ({1})", data.TableName, BaseServices.Stations.ActiveStation.Name);

            // Closing brackets are doubled so the name stays inside the bracketed identifier: a
            // table named A]B is queried as [A]]B].
            string selectQuery = string.Format("Select * from [{0}]", data.TableName.Replace("]", "]]"));
            // Opens the temporary file through the Jet OLE DB 4.0 provider.
            string connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Persist Security Info=False;Data Source={0}", tempFilePath);

            //Pass the information to the report editor to create a new query report
            CoreServices.ReportEditor.NewQueryReport(connectionString, selectQuery, reportTitle, m_delegateReportCallback);
        }

        /// <summary>
        /// A null table from the view reaches the overload above, which shows the no-data message.
        /// </summary>
        public void ReportStationData()
        {
            //Do not export if the user has currently modified any data
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                return;
            }

            DataTable currentStationData;
            View.GetCurrentData(out currentStationData);

            ReportStationData(currentStationData);
        }

        /// <summary>
        /// Export the current data station
        /// </summary>
        public void ExportStationData()
        {
            //Do not export if the user has currently modified any data
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                return;
            }

            UltraGrid currentDataGrid;
            View.GetCurrentUltraGrid(out currentDataGrid);

            // An empty grid is left unexported without a message.
            if (currentDataGrid.Rows.Count <= 0)
            {
                return;
            }

            //Check if the grid has extra columns that let the users choose to be excluded when exporting the data
            bool includeHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(currentDataGrid);

            // The answer from the hidden-columns prompt decides whether hidden grid columns are
            // written too.
            CoreServices.Export.Export(currentDataGrid, includeHiddenColumns);
        }

        public bool ReportCallback()
        {
            //Currently, not doing anything
            return true;
        }

        /// <summary>
        /// Unlike the report path, the table is not checked for null here.
        /// </summary>
        public void ExportToExcelTemplate(DataTable stationDataTable, string category)
        {
            //Do not export if the user has currently modified any data
            if (View.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                return;
            }

            CoreServices.Export.ExportToExcelTemplate(stationDataTable, category);
        }

        #endregion

        /// <summary>
        /// Copies or moves records of a station table from one station to another: all records of
        /// the source station, or the selected ones (their values in the order of the table's
        /// exposed fields, as the grid shows them). A record the target station already holds (same
        /// key values) is skipped; records that other tables refer to are not moved.
        /// </summary>
        public StationDataTransferResult TransferRecords(StationDataTransferRequest request)
        {
            // Candidates are read from the database rather than the grid, then narrowed to the
            // selection if needed. A move is refused as a whole if any candidate has child
            // records. Each remaining candidate is then skipped as a duplicate or written with one
            // insert or update.
            Table table = request.Table;
            Field stationField = table.GetStationIdField();
            if (stationField == null)
            {
                // Tables without a station id field cannot be transferred, so this throws before
                // any query runs.
                throw new InvalidOperationException(string.Format("The table {0} holds no station records.", table.Alias));
            }

            List<DataRow> candidates = ReadStationRecords(table, stationField, request.SourceStation.Id).Rows.Cast<DataRow>().ToList();
            if (request.Scope == StationDataTransferScope.Selected)
            {
                // A selected row is an array of values in the order of the table's exposed fields.
                // Example: exposed [StationId, Date, Value], primary key [StationId, Date] and a
                // row {7, d, 3.5} match the candidate whose StationId is 7 and Date is d. The
                // primary key is used only when every key field is exposed.
                List<Field> exposed = table.Fields.Where(f => f.Exposed).ToList();
                List<Field> rowKey = table.PrimaryKeyFields.Count > 0 && table.PrimaryKeyFields.All(exposed.Contains)
                    ? table.PrimaryKeyFields.ToList() : GetRecordKeyFields(table, stationField);
                // A key field missing from the exposed list or beyond the row array's length never
                // matches, and a null selection matches nothing, leaving no candidates.
                candidates = candidates.Where(row => (request.SelectedRows ?? new List<object[]>()).Any(values =>
                    rowKey.All(f => exposed.IndexOf(f) >= 0 && exposed.IndexOf(f) < values.Length
                        && SameValue(row[f.Name], values[exposed.IndexOf(f)])))).ToList();
            }

            // Nothing is changed in this case: the result carries the candidate count, zero
            // transferred and zero skipped, with the child-records flag set.
            if (request.Mode == StationDataTransferMode.Move && HasChildRecords(table, candidates))
            {
                return new StationDataTransferResult(candidates.Count, 0, 0, true);
            }

            // Duplicates are judged by the record key fields, which leave out the station field,
            // so a record counts as present when the target station already holds the same key
            // values.
            List<Field> keyFields = GetRecordKeyFields(table, stationField);
            DataTable targetRecords = ReadStationRecords(table, stationField, request.TargetStation.Id);
            int transferred = 0;
            int skipped = 0;
            foreach (DataRow candidate in candidates)
            {
                bool duplicate = targetRecords.Rows.Cast<DataRow>().Any(target => keyFields.All(f => SameValue(target[f.Name], candidate[f.Name])));
                if (duplicate)
                {
                    skipped++;
                    continue;
                }

                if (request.Mode == StationDataTransferMode.Copy)
                {
                    // Identity fields are left out of the insert so the database assigns them, and
                    // the station field takes the target station's id.
                    Field[] fields = table.Fields.Where(f => !f.Identity).ToArray();
                    object[] values = fields.Select(f => f == stationField ? request.TargetStation.Id : candidate[f.Name]).ToArray();
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(fields, values));
                }
                else
                {
                    // A move rewrites only the station field in place. Without a primary key the
                    // row is found by its record key fields plus the station field, matched
                    // against the source station's id.
                    List<Field> rowKey = table.PrimaryKeyFields.Count > 0 ? table.PrimaryKeyFields.ToList() : keyFields.Concat(new[] { stationField }).ToList();
                    Condition[] where = rowKey.Select(f => Condition.Equal(f, f == stationField ? request.SourceStation.Id : candidate[f.Name])).ToArray();
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { stationField }, new object[] { request.TargetStation.Id }).Where(where));
                }
                // Counted per statement issued; the number of affected rows is not checked.
                transferred++;
            }

            // The count is taken after selection filtering, and transferred plus skipped always
            // equals it.
            return new StationDataTransferResult(candidates.Count, transferred, skipped, false);
        }

        private static DataTable ReadStationRecords(Table table, Field stationField, int stationId)
        {
            // Reads every column of the records whose station field equals stationId.
            return CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(table).Where(Condition.Equal(stationField, stationId)));
        }

        /// <summary>
        /// The fields that tell two records of one station apart: the key fields other than an
        /// identity or the station; for a table keyed by an identity alone, every plain field.
        /// </summary>
        private static List<Field> GetRecordKeyFields(Table table, Field stationField)
        {
            // Example: a primary key [StationId, Date] gives [Date]; a key made only of an
            // identity Id leaves nothing, so every field except the identity, the station field,
            // image fields and binary fields is used.
            List<Field> key = table.PrimaryKeyFields.Where(f => !f.Identity && f != stationField).ToList();
            if (key.Count == 0)
            {
                key = table.Fields.Where(f => !f.Identity && f != stationField && f.DataType != DataType.Image && f.DataType != DataType.Binary).ToList();
            }
            return key;
        }

        private static bool HasChildRecords(Table table, List<DataRow> records)
        {
            // Returns on the first referencing row found, and otherwise issues one query per
            // record for each foreign key of each child table that points at this table.
            foreach (Table child in BaseServices.TemplateService.Template.GetChildTables(table))
            {
                // The referenced table is matched by name ignoring case.
                foreach (ForeignKey key in child.ForeignKeys.Where(k => k.ReferencedTable.Name.Equals(table.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    foreach (DataRow record in records)
                    {
                        // Referencing and referenced fields are paired by position, so the i-th
                        // referencing field must equal the record's value in the i-th referenced
                        // field.
                        Condition[] where = key.ReferencingFields.Select((f, i) => Condition.Equal(f, record[key.ReferencedFields[i].Name])).ToArray();
                        if (CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(child).Where(where)).Rows.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the invariant-culture text of both values, so the integer 5 and the string "5"
        /// are equal, and null, DBNull and an empty string all match one another.
        /// </summary>
        private static bool SameValue(object a, object b)
        {
            return string.Equals(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(b, System.Globalization.CultureInfo.InvariantCulture));
        }

        private void ExportStationData2MDB(DataTable data, string fileName)
        {
            // The old file is deleted first so the export writes a new file rather than adding to
            // an earlier report's data.
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }

            StationModel.Instance.ExportToFile(data, ExportFileType.MDB, fileName);
        }
    }
}
