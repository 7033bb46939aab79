/*
 * Stores report settings in the ReportSettings table, each with a type number, a name, an optional
 * folder and a data string, and runs every query through CoreServices.QueryExecuter. Reads filter
 * by the open project, except the lookup by id, and map each row into a ReportSettings object.
 * Writes first check their input and throw on bad values, then run a non-query, and raise
 * ReportSettingsItemsChanged only when at least one row was affected. Reads and inserts take
 * CurrentProject.Id from CoreServices.Project, so a project must be open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public class ReportSettingService : IReportSettingsService
    {

        /// <summary>
        /// Raised synchronously after a successful insert, update or delete, carrying plain
        /// EventArgs.
        /// </summary>
        public event ReportSettingsItemsChangedHandler ReportSettingsItemsChanged;

        /// <summary>
        /// Returns every setting of the given type in the open project, and an empty list when none
        /// match.
        /// </summary>
        public List<IReportSettings> GetReportSettingsByType(int type)
        {
            List<IReportSettings> settings = new List<IReportSettings>();
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(
                Condition.And(
                    Condition.Equal(KnownFields.ReportSettings.Type, type),
                    Condition.Equal(KnownFields.ReportSettings.ProjectId, CoreServices.Project.CurrentProject.Id)
                )
            );
            

            foreach (DataRow r in CoreServices.QueryExecuter.ExecuteDataTable(query).Rows)
            {
                IReportSettings s = DataRowToReportSettings(r);

                settings.Add(s);
            }


            return settings;
        }

        /// <summary>
        /// Only the first matching row is returned if several share the name and type; null means
        /// no match.
        /// </summary>
        public IReportSettings GetReportSettingsByName(string name, int type)
        {
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(
                Condition.And(
                    Condition.Equal(KnownFields.ReportSettings.Type, type),
                    Condition.Equal(KnownFields.ReportSettings.Name, name),
                    Condition.Equal(KnownFields.ReportSettings.ProjectId, CoreServices.Project.CurrentProject.Id)
                )
            );

            DataTable table = CoreServices.QueryExecuter.ExecuteDataTable(query);
            if (table == null || table.Rows.Count == 0) { return null; }

           return DataRowToReportSettings(table.Rows[0]);
        }
        /// <summary>
        /// Matches on id alone, with no project filter; null when no row has that id.
        /// </summary>
        public IReportSettings GetReportSettingById(int id)
        {
            Query query = Query.SelectAllFrom(KnownTables.ReportSettings).Where(
                Condition.Equal(KnownFields.ReportSettings.Id, id)
            );

            DataTable table = CoreServices.QueryExecuter.ExecuteDataTable(query);
            if (table == null || table.Rows.Count == 0) { return null; }

            return DataRowToReportSettings(table.Rows[0]);
        }
        /// <summary>
        /// FolderId may be DBNull and maps to a null folder. ProjectId is taken from the open
        /// project, not from the row.
        /// </summary>
        IReportSettings DataRowToReportSettings(DataRow row)
        {
            int? folderId = null;
            if (row["FolderId"] != DBNull.Value)
            {
                folderId = Convert.ToInt32(row["FolderId"]);
            }
            return new ReportSettings()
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
        /// Stored records have positive ids, so a null object or an id of 0 or less is rejected
        /// before the overload below runs.
        /// </summary>
        public int UpdateReportSettings(IReportSettings reportSettings)
        {
            if(reportSettings == null || reportSettings.Id <= 0) { throw new Exception("Report settings cannot be null or have invalid id"); }
            return UpdateReportSettings(reportSettings.Id, reportSettings.Type, reportSettings.Name, reportSettings.FolderId, reportSettings.Data);
        }
        /// <summary>
        /// The type argument is validated by nothing and written nowhere: only Name, FolderId and
        /// Data change, in the row with this id. The method returns the affected row count. For
        /// example, id 5 on an existing row returns 1 and raises the event, while an id with no row
        /// returns 0 and raises nothing.
        /// </summary>
        public int UpdateReportSettings(int id, int type, string name, int? folderId, string data)
        {
            if(string.IsNullOrWhiteSpace(name) || id <= 0 || string.IsNullOrWhiteSpace(data))
            {
                throw new Exception("Cannot update, invalid data.");
            }
            // A null folderId is written as null, which detaches the setting from any folder.
            object folderIdentity = null;
            if (folderId  != null)
            {
                folderIdentity = folderId.Value;
            }
            Query query = Query.Update(
                new Field[]
                {
                    KnownFields.ReportSettings.Name,
                    KnownFields.ReportSettings.FolderId,
                    KnownFields.ReportSettings.Data
                },
                new object[]
                {
                    name,
                    folderIdentity,
                    data
                }
            ).Where(Condition.Equal(KnownFields.ReportSettings.Id, id));

            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            if(result > 0)
            {
                FireReportSettingsChangedEvent();
            }

            return result;
        }
        /// <summary>
        /// A new object must still carry an id of 0 or less; any positive id is rejected as already
        /// stored.
        /// </summary>
        public int InsertReportSettings(IReportSettings reportSettings)
        {
            if (reportSettings == null || reportSettings.Id > 0) { throw new Exception("Cannot insert report settings. Invalid report settings object"); }
            return InsertReportSettings(reportSettings.Name, reportSettings.Type, reportSettings.FolderId, reportSettings.Data);
        }
        /// <summary>
        /// A type of 0 is accepted and only negative types are refused. The row is bound to the
        /// open project, and the return value is the affected row count, not the new id.
        /// </summary>
        public int InsertReportSettings(string name, int type, int? folderId, string jsonData)
        {
            if (string.IsNullOrWhiteSpace(name) || type < 0 || string.IsNullOrWhiteSpace(jsonData)) { throw new Exception("Cannot insert report settings. Invalid data"); }

            Field[] fieldsToInsert = new Field[]
            {
                KnownFields.ReportSettings.ProjectId,
                KnownFields.ReportSettings.Name,
                KnownFields.ReportSettings.Type,
                KnownFields.ReportSettings.FolderId,
                KnownFields.ReportSettings.Data
            };

            object[] dataToInsert = new object[]
            {
                CoreServices.Project.CurrentProject.Id,
                name,
                type,
                folderId,
                jsonData
            };

            Query query = Query.Insert(
                fieldsToInsert,
                dataToInsert
                );

            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);
            if (result > 0)
            {
                FireReportSettingsChangedEvent();
            }

            return result;
        }
        /// <summary>
        /// The id is not checked: a missing or non-positive id deletes nothing, returns 0 and
        /// raises no event.
        /// </summary>
        public int DeleteReportSettings(int id)
        {
            Query query = Query.DeleteFrom(KnownTables.ReportSettings).Where(Condition.Equal(KnownFields.ReportSettings.Id, id));
            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            if(result > 0) { FireReportSettingsChangedEvent(); }
            return result;
        }
        public int DeleteReportSettings(IReportSettings settings)
        {
            // A null object throws ArgumentException, whereas the other methods throw a plain
            // Exception.
            if(settings == null) { throw new ArgumentException("Cannot delete report settings, invalid object"); }
            return DeleteReportSettings(settings.Id);
        }
        void FireReportSettingsChangedEvent()
        {
            ReportSettingsItemsChanged?.Invoke(this, new EventArgs());
        }
    }
}
