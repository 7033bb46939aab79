/*
 * Stores report settings as rows in the report settings table and maps them to ReportSettings
 * objects. Reads by type and by name are scoped to the current project, while lookup by id filters
 * on the id alone. The object overloads of update, insert and delete validate their argument and
 * then delegate to the field-based overloads, which build a Query and run it through
 * CoreServices.QueryExecuter. Any write that reports at least one affected row raises
 * ReportSettingsItemsChanged, so listeners can refresh.
 */
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface.Services;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Registered with the CompositeUI container under IReportSettingsService, so consumers receive
    /// it through that interface.
    /// </summary>
    [Service(typeof(IReportSettingsService))]
    public class ReportSettingsService : IReportSettingsService
    {
        /// <summary>
        /// Raised after a successful update, insert or delete; reads never raise it.
        /// </summary>
        public event ReportSettingsItemsChangedHandler ReportSettingsItemsChanged;

        /// <summary>
        /// Returns every stored setting of the given type for the current project, and an empty
        /// list rather than null when none match.
        /// </summary>
        public List<IReportSettings> GetReportSettingsByType(int type)
        {
            List<IReportSettings> reportSettingsList = new List<IReportSettings>();

            // Both conditions must hold, so settings of the same type from other projects are
            // excluded; CurrentProject must be set because its Id is read here.
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(Condition.And(Condition.Equal(KnownFields.ReportSettings.Type, type),
                                                                                               Condition.Equal(KnownFields.ReportSettings.ProjectId, CoreServices.Project.CurrentProject.Id)));
            DataTable settingsTable = CoreServices.QueryExecuter.ExecuteDataTable(query);

            foreach (DataRow rst in settingsTable.Rows)
            {
                IReportSettings settings = DataRowToReportSettings(rst);
                reportSettingsList.Add(settings);
            }

            return reportSettingsList;
        }

        /// <summary>
        /// Looks up one setting by type and name within the current project and returns null when
        /// there is no match; if several rows match, the first row is used.
        /// </summary>
        public IReportSettings GetReportSettingsByName(string name, int type)
        {
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(Condition.And(Condition.Equal(KnownFields.ReportSettings.Type, type),
                                                                                               Condition.Equal(KnownFields.ReportSettings.Name, name),
                                                                                                Condition.Equal(KnownFields.ReportSettings.ProjectId, CoreServices.Project.CurrentProject.Id)));
            DataTable settingsTable = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (settingsTable == null || settingsTable.Rows.Count == 0)
            {
                return null;
            }

            return DataRowToReportSettings(settingsTable.Rows[0]);
        }

        /// <summary>
        /// Fetches by id alone, with no project or type condition, and returns null when no row has
        /// that id.
        /// </summary>
        public IReportSettings GetReportSettingById(int id)
        {
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(Condition.Equal(KnownFields.ReportSettings.Id, id));
            DataTable settingsTable = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (settingsTable == null || settingsTable.Rows.Count == 0)
            {
                return null;
            }

            return DataRowToReportSettings(settingsTable.Rows[0]);
        }

        /// <summary>
        /// Builds a ReportSettings from one row. A DBNull FolderId becomes a null folder, so
        /// settings outside any folder come back with FolderId null. ProjectId is filled from the
        /// current project, not from the row.
        /// </summary>
        private IReportSettings DataRowToReportSettings(DataRow row)
        {
            int? folderId = null;

            if (row["FolderId"] != DBNull.Value)
            {
                folderId = Convert.ToInt32(row["FolderId"]);
            }

            return new ReportSettings
            {
                Id = Convert.ToInt32(row["Id"]),
                FolderId = folderId,
                Name = row["Name"].ToString(),
                Data = row["Data"].ToString(),
                ProjectId = CoreServices.Project.CurrentProject.Id,
                Type = Convert.ToInt32(row["Type"])
            };
        }

        /// <summary>
        /// Requires an object that is already stored (Id above zero); a new object with Id 0 must
        /// go through InsertReportSettings instead.
        /// </summary>
        public int UpdateReportSettings(IReportSettings reportSettings)
        {
            if (reportSettings == null || reportSettings.Id <= 0)
            {
                throw new Exception("Report settings cannot be null or have invalid id");
            }

            return UpdateReportSettings(reportSettings.Id,
                    reportSettings.Type,
                    reportSettings.Name,
                    reportSettings.FolderId,
                    reportSettings.Data);
        }

        /// <summary>
        /// Writes name, folder and data to the row with the given id; type is not written, so the
        /// stored type stays. Throws on a blank name or blank data or an id of 0 or below, and
        /// returns the affected row count, which is 0 when no row has that id.
        /// </summary>
        public int UpdateReportSettings(int id, int type, string name, int? folderId, string data)
        {
            if (string.IsNullOrWhiteSpace(name) || id <= 0 || string.IsNullOrWhiteSpace(data))
            {
                throw new Exception("Cannot update, invalid data.");
            }

            // Unboxes the nullable into a plain object: the folder id value, or null when there is
            // no folder.
            object folderIdObj = null;

            if (folderId != null)
            {
                folderIdObj = folderId.Value;
            }

            // Fields and values are matched by position, so both arrays must keep the same order.
            Field[] fields = new Field[] { KnownFields.ReportSettings.Name, KnownFields.ReportSettings.FolderId, KnownFields.ReportSettings.Data };
            object[] values = new object[] { name, folderIdObj, data };
            Query query = Query.Update(fields, values).Where(Condition.Equal(KnownFields.ReportSettings.Id, id));

            int rowsAffected = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            if (rowsAffected > 0)
            {
                FireReportSettingsChangedEvent();
            }

            return rowsAffected;
        }

        /// <summary>
        /// Only accepts objects not yet stored (Id of 0 or below), so an existing row cannot be
        /// inserted again through this overload.
        /// </summary>
        public int InsertReportSettings(IReportSettings reportSettings)
        {
            if (reportSettings == null || reportSettings.Id > 0)
            {
                throw new Exception("Cannot insert report settings. Invalid report settings object");
            }

            return InsertReportSettings(reportSettings.Name,
                                  reportSettings.Type,
                                  reportSettings.FolderId,
                                  reportSettings.Data);
        }

        /// <summary>
        /// Inserts a row owned by the current project. Type 0 is allowed; only a negative type, a
        /// blank name or blank data is rejected. Returns the affected row count, not the new id.
        /// </summary>
        public int InsertReportSettings(string name, int type, int? folderId, string jsonData)
        {
            if (string.IsNullOrWhiteSpace(name) || type < 0 || string.IsNullOrWhiteSpace(jsonData))
            {
                throw new Exception("Cannot insert report settings. Invalid data");
            }

            object folderIdObj = null;

            if (folderId != null)
            {
                folderIdObj = folderId.Value;
            }

            // ProjectId comes from the current project rather than a parameter, so a caller cannot
            // store settings for another project here.
            Field[] fields = new Field[] { KnownFields.ReportSettings.ProjectId, KnownFields.ReportSettings.Name, KnownFields.ReportSettings.Type, KnownFields.ReportSettings.FolderId, KnownFields.ReportSettings.Data };
            object[] values = new object[] { CoreServices.Project.CurrentProject.Id, name, type, folderIdObj, jsonData };
            Query query = Query.Insert(fields, values);

            int rowsAffected = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            if (rowsAffected > 0)
            {
                FireReportSettingsChangedEvent();
            }

            return rowsAffected;
        }

        /// <summary>
        /// Deletes by id with no validation; an unknown or non-positive id affects 0 rows and
        /// raises no event.
        /// </summary>
        public int DeleteReportSettings(int id)
        {
            Query query = Query.DeleteFrom(KnownTables.ReportSettings).Where(Condition.Equal(KnownFields.ReportSettings.Id, id));

            int rowsAffected = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            if (rowsAffected > 0)
            {
                FireReportSettingsChangedEvent();
            }

            return rowsAffected;
        }

        /// <summary>
        /// Throws ArgumentException for null, then deletes by the object's Id.
        /// </summary>
        public int DeleteReportSettings(IReportSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("Cannot delete report settings, invalid object");
            }

            return DeleteReportSettings(settings.Id);
        }

        /// <summary>
        /// The null-conditional invoke skips the call when nobody is subscribed.
        /// </summary>
        private void FireReportSettingsChangedEvent()
        {
            ReportSettingsItemsChanged?.Invoke(this, new EventArgs());
        }
    }
}
