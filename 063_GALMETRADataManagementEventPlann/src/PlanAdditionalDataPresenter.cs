/*
 * Lets the user choose, per event-plan station, which template table fields are kept as additional
 * data, and shows the choice in a grid. The grid gets a DataSet with one dummy root table, and
 * each chosen table is related to it under a relation named table name, separator and a new GUID;
 * that relation name is the key that GetBandHeader and RemoveField take apart. After each edit the
 * DataSet is turned back into column-only AdditionalData tables and stored on the selected
 * station. Edits made while a station with Id -1 is selected are repeated on every other station,
 * each rebuilt from its own stored collection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class PlanAdditionalDataPresenter : Core.Presenter<IPlanAdditionalData>
    {
        /// <summary>
        /// Splits a relation name into the table name before it and a GUID suffix after it, which
        /// keeps relation names unique across rebuilds.
        /// </summary>
        private const string TABLE_NAME_SEPARATOR = "***";
        /// <summary>
        /// Parent table of every relation; it is never stored on a station.
        /// </summary>
        private const string DUMMY_ROOT_TABLE = "DUMMY_ROOT_TABLE";
        /// <summary>
        /// Single column in the root table and in each child table; it is the key column of every
        /// relation and is dropped when data is stored.
        /// </summary>
        private const string DUMMY_ROOT_COLUMN = "DUMMY_ROOT_COLUMN";

        public EventPlanModel EventPlan { get; set; }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Returns the table name part of a relation name, e.g. "Samples***&lt;guid&gt;" gives
        /// "Samples". A key with no separator, or one starting with it, gives an empty string.
        /// </summary>
        public string GetBandHeader(string bandKey)
        {
            var index = bandKey.IndexOf(TABLE_NAME_SEPARATOR, StringComparison.CurrentCultureIgnoreCase);
            if (index > 0)
            {
                return bandKey.Substring(0, index);
            }
            return "";
        }
        /// <summary>
        /// Inject the DataPresentationTemplate view object into the Shell object
        /// </summary>
        /// <param name="treeViewTemplate">Object of tree view template</param>
        public void LoadTreeView(ref TemplateTreeView treeViewTemplate)
        {
            CoreServices.Shell.RegisterTemplateTreeView(treeViewTemplate);
        }

        /// <summary>
        /// Refills the existing Stations list in place rather than replacing it, so anything
        /// already bound to that list keeps its reference; then redraws the grid for the selected
        /// station.
        /// </summary>
        public void UpdateView()
        {
            if (base.View.Stations == null)
                base.View.Stations = new System.ComponentModel.BindingList<EventPlanStation>();
            else
                base.View.Stations.Clear();

            foreach (var station in EventPlan.Stations)
            {
                base.View.Stations.Add(station);
            }

            UpdateViewWithSelectedStation();
        }

        /// <summary>
        /// Always reports success; no checks are made here.
        /// </summary>
        public bool PerformValidation()
        {
            return true;
        }

        /// <summary>
        /// A grid source holding only the root table still counts as having data, and its
        /// conversion is null, so every station's collection is then set to null. Otherwise all
        /// stations are given one and the same list instance.
        /// </summary>
        public void ApplySelectedFieldsToAllStations()
        {
            var stationAdditionData = base.View.GetGridDataSource();
            if (HasAdditionalData(stationAdditionData))
            {
                var stationDataCollection = ConvertDataSetToListOfAdditionalData(stationAdditionData);
                foreach (var station in EventPlan.Stations)
                {
                    station.AdditionalDataCollection = stationDataCollection;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the stored column schemas by re-adding each column name through
        /// AddField, so relations get fresh GUID names on every selection change. No selection
        /// (index below zero) leaves the grid as it is.
        /// </summary>
        public void UpdateViewWithSelectedStation()
        {
            if (base.View.StationSelectedIndex < 0)
                return;

            DataSet dataSet = new DataSet();
            InitializeDataSet(ref dataSet);

            if (EventPlan.Stations[base.View.StationSelectedIndex].AdditionalDataCollection != null)
            {
                foreach (AdditionalData stationAdditionalData in EventPlan.Stations[base.View.StationSelectedIndex].AdditionalDataCollection)
                {
                    foreach (DataColumn source in stationAdditionalData.Table.Columns)
                    {
                        AddField(source.ColumnName, stationAdditionalData.Table.TableName, ref dataSet);
                    }
                }
                base.View.SetGridDataSource(dataSet, DUMMY_ROOT_COLUMN);
            }
            else
            {
                base.View.SetGridDataSource(null, DUMMY_ROOT_COLUMN);
            }
        }

        /// <summary>
        /// Adds one field to the selected station's grid, creating the root table first if the grid
        /// has no source yet, then stores the result on the station before handing the same DataSet
        /// back to the grid.
        /// </summary>
        public void AddField(string fieldName, string tableName)
        {
            var dataSet = base.View.GetGridDataSource();
            if (dataSet == null)
                InitializeDataSet(ref dataSet);

            AddField(fieldName, tableName, ref dataSet);
            EventPlan.Stations[base.View.StationSelectedIndex].AdditionalDataCollection = ConvertDataSetToListOfAdditionalData(dataSet);
            // An Id of -1 marks the station whose edits are also applied to all the others.
            if (EventPlan.Stations[base.View.StationSelectedIndex].Id == -1)
            {
                AddAdditionalDataToAllStations(fieldName, tableName);
            }
            base.View.SetGridDataSource(dataSet, DUMMY_ROOT_COLUMN);
        }

        /// <summary>
        /// Creates the table and its relation on first use, then adds the template's visible
        /// primary-key fields (except one named "station", any case) ahead of the requested field.
        /// Columns already present are not added twice. If the template has no such table, the
        /// table and relation stay but no fields are added.
        /// </summary>
        private void AddField(string fieldName, string tableName, ref DataSet dataSet)
        {
            if (!dataSet.Tables.Contains(tableName))
            {
                dataSet.Tables.Add(tableName);
                dataSet.Tables[tableName].Columns.Add(DUMMY_ROOT_COLUMN);
                // The single child row gives the relation something to link to the root table's
                // single row.
                dataSet.Tables[tableName].Rows.Add(dataSet.Tables[tableName].NewRow());
                dataSet.Tables[tableName].AcceptChanges();

                DataRelation relation = new DataRelation($"{tableName}{TABLE_NAME_SEPARATOR}{Guid.NewGuid().ToString()}", dataSet.Tables[DUMMY_ROOT_TABLE].Columns[0], dataSet.Tables[tableName].Columns[0], false);
                dataSet.Relations.Add(relation);
            }

            var table = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (null == table) return;

            foreach (Field tableField in table.Fields.Where(oo => oo.PartOfPrimaryKey && oo.Visible && !oo.Name.ToLower().Equals("station")))
            {
                if (!dataSet.Tables[table.Name].Columns.Contains(tableField.Name))
                {
                    dataSet.Tables[table.Name].Columns.Add(tableField.Name);
                }
            }

            if (!dataSet.Tables[table.Name].Columns.Contains(fieldName))
            {
                dataSet.Tables[table.Name].Columns.Add(fieldName);
            }

            dataSet.AcceptChanges();
        }

        public void RemoveField(string fieldName, string tableName)
        {
            var dataSet = base.View.GetGridDataSource();
            RemoveField(fieldName, tableName, dataSet);
            EventPlan.Stations[base.View.StationSelectedIndex].AdditionalDataCollection = ConvertDataSetToListOfAdditionalData(dataSet);
            
            if (EventPlan.Stations[base.View.StationSelectedIndex].Id == -1)
            {
                foreach (var station in EventPlan.Stations)
                {
                    if (station.Id != -1)
                    {
                        var stationData = GetStationAdditionData(station);
                        RemoveField(fieldName, tableName, stationData);
                        station.AdditionalDataCollection = ConvertDataSetToListOfAdditionalData(stationData);
                    }
                }
            }
            base.View.SetGridDataSource(dataSet, DUMMY_ROOT_COLUMN);
        }

        /// <summary>
        /// tableName here must be a relation name holding the separator; the table name is cut from
        /// its front and the full name is used to find the relation.
        /// </summary>
        private void RemoveField(string fieldName, string tableName, DataSet dataSet)
        {
            var originalTableName = tableName;
            var index = tableName.IndexOf(TABLE_NAME_SEPARATOR, StringComparison.CurrentCultureIgnoreCase);
            tableName = tableName.Substring(0, index);
            if (!dataSet.Tables.Contains(tableName))
                return;

            if (!dataSet.Tables[tableName].Columns.Contains(fieldName))
                return;

            dataSet.Tables[tableName].Columns.Remove(fieldName);
            // One column left means only the dummy column remains; e.g. a table with the dummy
            // column, key "Code" and "Depth" keeps its table after "Depth" goes, because "Code" is
            // still there.
            if (dataSet.Tables[tableName].Columns.Count <= 1)
            {
                // Remove relation and table if no column is present column in table.
                if (dataSet.Relations.Contains(originalTableName))
                {
                    // The relation must go first, as a DataTable still used by a relation cannot
                    // be removed from the DataSet.
                    dataSet.Relations.Remove(originalTableName);
                    if (dataSet.Tables.Contains(tableName))
                    {
                        dataSet.Tables.Remove(tableName);
                    }
                }
            }
            dataSet.AcceptChanges();
        }

        /// <summary>
        /// Does nothing unless the selected station has Id -1; the station itself was already
        /// updated by the caller and is skipped.
        /// </summary>
        private void AddAdditionalDataToAllStations(string fieldName, string tableName)
        {
            if (EventPlan.Stations[base.View.StationSelectedIndex].Id != -1)
                return;

            foreach (var station in EventPlan.Stations)
            {
                if (station.Id != -1)
                {
                    var stationData = GetStationAdditionData(station);
                    AddField(fieldName, tableName, ref stationData);
                    station.AdditionalDataCollection = ConvertDataSetToListOfAdditionalData(stationData);
                }
            }
        }

        /// <summary>
        /// Builds a fresh grid-shaped DataSet for a station from its stored schemas, the same way
        /// UpdateViewWithSelectedStation does.
        /// </summary>
        private DataSet GetStationAdditionData(EventPlanStation station)
        {
            var dataSet = new DataSet();
            InitializeDataSet(ref dataSet);

            if (station.AdditionalDataCollection != null)
            {
                foreach (AdditionalData stationAdditionalData in station.AdditionalDataCollection)
                {
                    foreach (DataColumn source in stationAdditionalData.Table.Columns)
                    {
                        AddField(source.ColumnName, stationAdditionalData.Table.TableName, ref dataSet);
                    }
                }
            }
            return dataSet;
        }


        /// <summary>
        /// Always replaces the caller's variable with a new DataSet; whatever was passed in is
        /// discarded.
        /// </summary>
        private void InitializeDataSet(ref DataSet dataSet)
        {
            dataSet = new DataSet();
            dataSet.Tables.Add(DUMMY_ROOT_TABLE);
            dataSet.Tables[DUMMY_ROOT_TABLE].Columns.Add(DUMMY_ROOT_COLUMN);
            dataSet.Tables[DUMMY_ROOT_TABLE].Rows.Add(dataSet.Tables[DUMMY_ROOT_TABLE].NewRow());
            dataSet.Tables[DUMMY_ROOT_TABLE].AcceptChanges();
        }

        private bool HasAdditionalData(DataSet dataSet)
        {
            if (dataSet == null || dataSet.Tables.Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when only the root table exists. Clone copies structure only, so the stored
        /// AdditionalData tables carry columns and no rows.
        /// </summary>
        private List<AdditionalData> ConvertDataSetToListOfAdditionalData(DataSet dataSet)
        {
            List<AdditionalData> list = null;
            if (dataSet.Tables.Count > 1)
            {
                list = new List<AdditionalData>();
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    if (!dataTable.TableName.Equals(DUMMY_ROOT_TABLE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var tableToAdd = dataTable.Clone();
                        tableToAdd.Columns.Remove(DUMMY_ROOT_COLUMN);
                        AdditionalData item = new AdditionalData(tableToAdd);
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }
}
