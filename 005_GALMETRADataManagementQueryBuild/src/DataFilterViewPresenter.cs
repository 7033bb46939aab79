using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QueryBuilder.Properties;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// Presenter for the data filter screen. It keeps the grid's table, follows project open and
    /// close, and turns the current filter into a saved query.
    /// </summary>
    public class DataFilterViewPresenter : Presenter<IDataFilterView>
    {
        #region Public Property

        /// <summary>
        /// The queryColumns table is the used to assign the table as the datasource to the DataFilter grid. 
        /// </summary>
        public DataTable m_viewTable { get; set; }

        // to hold the rows selected in the grid
        public DataRow[] SelectedRows { get; set; }

        #region Control Life Cycle

        /// <summary>
        /// this is called when initialising the Presenter. 
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            if (CoreServices.Project.ProjectIsOpened)
            {
                View.UpdateControls(true);
                PopulateStationGroup();
            }
            else
            {
                View.UpdateControls(false);
            }
            // The handler is attached on every OnViewReady call. It does nothing while no project
            // is open.
            BaseServices.Stations.StationGroupsChanged -= Stations_StationGroupsChanged;
            BaseServices.Stations.StationGroupsChanged += Stations_StationGroupsChanged;            
        }

        /// <summary>
        /// this is called when this module is closed 
        /// </summary>
        public override void OnCloseView()
        {
            BaseServices.Stations.StationGroupsChanged -= Stations_StationGroupsChanged;
            CloseView();
        }
        #endregion

        void Stations_StationGroupsChanged(object sender, EventArgs e)
        {
            try
            {
                // Group changes can arrive while no project is open, and there is nothing to fill
                // then.
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }
                PopulateStationGroup();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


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

        protected override void OnProjectOpened()
        {
            try
            {
                PopulateStationGroup();
                // Opening a project always resets the filter to the Station table.
                View.SetTable(KnownTables.Station);
                View.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Datatable the data filter is based on. It is the same as the Datasource of the UltraGrid. 
        /// </summary>
        public DataTable ViewDataTable
        {
            get
            {
                return m_viewTable;
            }
            set
            {
                m_viewTable = value;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// returns true if the column is a Station reference column. 
        /// </summary>
        /// <param name="columnName">Alias of the column name</param>
        /// <returns>True if the column is a Station reference column</returns>
        public bool IsStationReference(string columnName)
        {
            // Needs m_viewTable to be set. A name the template does not know gives false.
            Field field = BaseServices.TemplateService.GetFieldByName(m_viewTable.TableName, columnName);
            return (field != null && field.IsStationFK());
        }

        public bool IsVisibleColumn(string columnName)
        {
            Field field = BaseServices.TemplateService.GetFieldByName(m_viewTable.TableName, columnName);
            return (field != null && field.Visible);
        }

        public bool ShowAsHyperlinkColumn(string columnName)
        {
            Field field = BaseServices.TemplateService.GetFieldByName(m_viewTable.TableName, columnName);
            return field != null && field.Hyperlink;
        }

        /// <summary>
        /// Determine whether the grid has records or not.
        /// </summary>
        /// <returns></returns>
        public bool HasDataOnGrid()
        {
            // False both for a null table and for one with no rows.
            return (m_viewTable != null && m_viewTable.Rows.Count > 0);
        }

        public void Export(DataTable selectedRows)
        {
            var tableToExport = m_viewTable;

            // A selection is exported only when it holds more than one row. One selected row, or
            // none, exports the whole view table. With no usable selection and an empty or null
            // view table it throws instead.
            if (selectedRows != null && selectedRows.Rows.Count > 1)
            {
                tableToExport = selectedRows;
            }
            else if(m_viewTable == null || m_viewTable.Rows.Count <= 0)
            {
                throw new InvalidOperationException(Resources.msgErrorCannotExportData);
            }
            CoreServices.Export.Export(tableToExport);
        }

        /// <summary>
        /// Get the query source condition.
        /// </summary>
        /// <param name="stationGroupName">The station group name.</param>
        /// <returns>The query source condition.</returns>
        public string GetQuerySourceCondition(string stationGroupName)
        {
            //determine whether it is DB, Project, or Station_Groups
            switch (stationGroupName)
            {
                // Any name not matched below counts as a user station group. For example "North"
                // gives "Station_Groups". A group named "Project" or "All Stations" maps to the
                // project source instead.
                case "Database":
                    return "Database";
                case "Project":
                case "All Stations":
                    return "Project";
                case "Station_Groups":
                    return stationGroupName;
                default:
                    return "Station_Groups";
            }
        }

        public void SaveAsQuery(List<string> columns, List<WhereCondition> whereConditions, string stationGroupName)
        {
            try
            {
                if (m_viewTable == null)
                {
                    return;
                }

                QueryItem queryItem;
                // queryItem comes back null when no new query was created, which the else branch
                // handles.
                CoreServices.QueryBuilder.OpenQueryBuilderWithNewQuery(QueryRecordSource.Instance, null, out queryItem);

                if (queryItem != null)
                {
                    var queryXml = queryItem.Design;
                    queryXml.SourceCondition = GetQuerySourceCondition(stationGroupName);
                    // The group object is looked up only for a station group source, by the same
                    // name given to the switch.
                    if (queryXml.SourceCondition == "Station_Groups")
                    {
                        queryXml.SourceConditionStationGroup = BaseServices.Stations.GetStationGroupByName(stationGroupName, false);
                    }
                    // Clear the display fields so the saved query shows exactly the grid's chosen
                    // columns.
                    queryXml.DisplayFields.Clear();
                    foreach (string column in columns)
                    {
                        queryXml.AddDisplayField(ViewDataTable.TableName, column);
                    }
                    queryXml.DataFilterBasedQuery = true;
                    foreach (WhereCondition where in whereConditions)
                    {
                        // Only conditions on an ID field are bound to the view table's name. Other
                        // conditions keep the table they already carry.
                        if (QueryXML.StripSquareBrackets(where.FieldName).Equals("ID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            where.TableName = ViewDataTable.TableName;
                        }
                    }
                    queryXml.AddWhereClauses(whereConditions);

                   
                    // The SQL is rebuilt only after the source, display fields and where clauses
                    // are set, so it reflects all of them. It must run before Save.
                    queryItem.QueryRecord.SQL = queryXml.RebuildXML(CoreServices.QueryExecuter);
                    queryItem.Save();

                    CoreServices.QueryBuilder.OpenQueryBuilder(queryItem);
                }
                else
                {
                    //no query was created so go back to the main window. 
                    CoreServices.Shell.SelectTab("DataFilter");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgCannotLoadModule);
            }
        }


        /// <summary>
        /// populate the station group combo box with the entire group from the database.
        /// </summary>
        public void PopulateStationGroup()
        {
            // Start from an empty list so the view is still refilled, and left empty, when loading
            // the groups fails.
            List<IStationGroup> listTest = new List<IStationGroup>();
            try
            {
                listTest = BaseServices.Stations.GetAllStationGroups(false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            
            View.PopulateStationGroup(listTest);
        }

        #region TreeView Registration

        public void RegisterTreeView(Data.Design.TemplateTreeView treeView)
        {
            CoreServices.Shell.RegisterTemplateTreeView(treeView);
        }
        #endregion

        /// <summary>
        /// Deletes the records that the user has selected, or the rows that they have edited. 
        /// </summary>
        public void DeleteSelectedRecords()
        {
            // Needs m_viewTable to be non-null.
            CoreServices.Data.Stations.DeleteStationDataFromDB(m_viewTable);

            // Accept changes only after the database delete, so the grid stops holding the deleted
            // rows as pending changes.
            m_viewTable.AcceptChanges();

            //Reload the list of project stations.
            BaseServices.StationList.ReloadList();
        }
        #endregion
    }
}
