/*
 * Shared model behind the station views. It reads categories and tables from the project template
 * and runs coordinate and unit conversion through StationDataController before edits and updates.
 * Edits, deletes, group removals and exports are forwarded to the core services.
 * StationDataController hands its edits and deletes to this class, so the two shared instances
 * call each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.StationManager
{
    [Serializable]
    public class StationModel : Presenter<IStationDataView>
    {
        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        static StationModel m_StationModel;

        private ITemplate m_template;
        /// <summary>
        /// While no template is assigned, each read returns the template service's current template
        /// without storing it, so a change of template is picked up; assigning null restores this
        /// fallback.
        /// </summary>
        public ITemplate ProjectTemplate
        {
            get
            {
                // If m_template is null then assign the project template
                if (m_template == null)
                {
                    return BaseServices.TemplateService.Template;
                }
                return m_template;
            }
            set { m_template = value; }
        }

        public static StationModel Instance
        {
            get
            {
                if (m_StationModel == null)
                {
                    m_StationModel = new StationModel();
                }

                return m_StationModel;
            }
        }

        private StationModel() { }

        public Table GetStationTable()
        {
            return ProjectTemplate.GetTableByName("station");
        }

        /// <summary>
        /// A category is kept once if it is visible, contains visible tables, and at least one of
        /// its visible, exposed tables matches the requested kind: station-related for
        /// StationRelated, not station-related for NonStationRelated. The break stops after the
        /// first match, so no category repeats. Any other categoryType adds nothing, since
        /// &amp;&amp; binds tighter than ||.
        /// </summary>
        public List<Category> GetCategoriesWithTables(CategoryListType categoryType)
        {
            List<Category> categoryList = new List<Category>();

            foreach (Category category in ProjectTemplate.Categories)
            {
                if (!category.Visible || !category.ContainsVisibleTables())
                {
                    continue;
                }

                foreach (Table table in category.Tables)
                {
                    if (!table.Visible || !table.Exposed)
                    {
                        continue;
                    }

                    // the table is valid and now check the category type
                    if (categoryType == CategoryListType.NonStationRelated && !table.IsStationRelatedTable()
                        || categoryType == CategoryListType.StationRelated && table.IsStationRelatedTable())
                    {
                        categoryList.Add(category);
                        break;
                    }
                }
            }

            return categoryList;
        }

        /// <summary>
        /// Edit station records
        /// </summary>
        /// <param name="editedRecords"></param>
        public void EditRecords(DataTable editedRecords)
        {
            // Same order as StationDataController.AddRecords: coordinates for station tables, then
            // units for every table, then the store.
            if (editedRecords.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                StationDataController.Instance.ConvertProjectionToLatLong(editedRecords);
            }
            StationDataController.Instance.ConvertToDBUnit(editedRecords);

            CoreServices.Data.Stations.EditStation(editedRecords);
        }

        public void DeletedSelectedRecordsFromDB(DataTable dataTable)
        {
            // Passes -1 as stationId; StationDataController uses this overload for station tables
            // and when no station is active.
            DeletedSelectedRecordsFromDB(dataTable, -1);
        }
        
        public void DeletedSelectedRecordsFromDB(DataTable dataTable, int stationId)
        {
            // The catch rethrows with the original stack, so exceptions from the data service
            // reach the caller unchanged.
            try
            {
                // Delete data from DataTable
                CoreServices.Data.Stations.DeleteStationDataFromDB(dataTable, stationId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Update data from station tab and non-station tab
        /// </summary>
        /// <returns></returns>
        public bool UpdateStationDataWithoutPK(DataTable tbl)
        {
            // Returns false only for null or empty input, and otherwise true once the update call
            // returns. An active station is required, since its Id is read before the table name
            // is checked.
            if (tbl == null || tbl.Rows.Count <= 0)
                return false;

            int stationId = BaseServices.Stations.ActiveStation.Id;
            if (tbl.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                StationDataController.Instance.ConvertProjectionToLatLong(tbl);
            }
            StationDataController.Instance.ConvertToDBUnit(tbl);
            // AcceptChanges runs after the conversions and before the update. Every row therefore
            // reaches UpdateStationDataWithoutPK as Unchanged, with its original values equal to
            // the converted ones, and rows marked Deleted are removed from the table.
            tbl.AcceptChanges();
            CoreServices.Data.Stations.UpdateStationDataWithoutPK(tbl, stationId);

            return true;
        }
        
        public void RemoveStationsFromGroup(List<int> stationIds, int stationGroupID)
        {
            CoreServices.Data.Stations.RemoveStationFromGroup(stationIds, stationGroupID);
        }
        
        public void RemoveStationsFromGroup(DataTable dataTable, int stationGroupID)
        {
            // GetChanges returns only the rows marked Deleted, or null when there are none; that
            // result is passed on as it is.
            DataTable removedDataTable = dataTable.GetChanges(DataRowState.Deleted);
            CoreServices.Data.Stations.RemoveStationFromGroup(removedDataTable, stationGroupID);
        }
        
        /// <summary>
        /// Exports a datatable to a specified location in a specified format
        /// </summary>
        /// <param name="exportDataTable"></param>
        /// <param name="type"></param>
        /// <param name="file"></param>
        public void ExportToFile(DataTable exportDataTable, Core.Services.ExportFileType type, string file)
        {
            CoreServices.Export.ExportDataTableToFile(exportDataTable, type, file);
        }

        public bool ContainsIDField(DataTable tbl)
        {
            // A table counts as having an ID without a template lookup only on an exact,
            // case-sensitive match to station. Any other name is decided by the template table's
            // identity field.
            if (tbl == null)
                return false;
            else if (tbl.TableName == "station")
                return true;

            return ProjectTemplate.GetTableByName(tbl.TableName).HasIdentityField();
        }

        /// <summary>
        /// FolderId is nullable on groups, so groups at the root never match a folder id.
        /// </summary>
        public List<IStationGroup> GetStationGroups(int folderId)
        {
            return BaseServices.Stations.GetAllStationGroups()
                .Where(stationGroup => stationGroup.FolderId == folderId).ToList();
        }
    }
}
