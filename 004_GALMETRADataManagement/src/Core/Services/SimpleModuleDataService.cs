/*
 * Stores and reads back a list of items of type T for one module and the current project. Each
 * item is a row of the module data table holding an id, a name, an optional folder id and the item
 * serialized to JSON. A subclass passes its module id once at construction. Every read, insert and
 * delete then goes through the base service's query execution and its ProjectId. Reads come back
 * ordered by name. Saving picks insert or update from the record's Id, so a new record must keep a
 * negative Id until it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Keeps one module's items of type <typeparamref name="T"/> in SYS_ModuleData, serialized as
    /// JSON, for the current project.
    /// </summary>
    public abstract class SimpleModuleDataService<T> : DataService
    {
        /// <summary>
        /// Module id that scopes every read and is written into every inserted row; it is fixed for
        /// the life of the service.
        /// </summary>
        private readonly int m_moduleDataId;

        protected SimpleModuleDataService(IDatabaseAccessor databaseAccessor, int moduleDataId)
            : base(databaseAccessor)
        {
            m_moduleDataId = moduleDataId;
        }

        protected List<ModuleDataRecord<T>> GetAllModuleData()
        {
            var records = new List<ModuleDataRecord<T>>();
            // Rows are filtered by both the current project and this module, so other modules' and
            // projects' rows are never returned; sorting by name gives an alphabetical list.
            var query = Query.SelectAllFrom(KnownTables.ModuleData)
                .Where(Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId),
                       Condition.Equal(KnownFields.ModuleData.ModuleId, m_moduleDataId))
                .OrderByAscending(KnownFields.ModuleData.Name);
            DataTable table = ExecuteDataTable(query);
            // A null table yields an empty list rather than null, so callers can iterate the
            // result without a check.
            if (table == null)
                return records;

            foreach (DataRow row in table.Rows)
            {
                // The Data column may be null or empty; such rows still produce a record, with
                // Data left at default(T) instead of being deserialized.
                string json = row["Data"] as string;
                records.Add(new ModuleDataRecord<T>
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Name = row["Name"].ToString(),
                    FolderId = row["Folder_Id"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["Folder_Id"]),
                    Data = string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json)
                });
            }
            return records;
        }

        /// <summary>
        /// Inserts a record whose Id is -1 (and gives it the next Id), else updates it.
        /// </summary>
        protected void SaveModuleData(ModuleDataRecord<T> record)
        {
            string json = JsonConvert.SerializeObject(record.Data);
            // A missing folder is written as DBNull so the column holds SQL NULL, which is what
            // the DBNull test in GetAllModuleData reads back as a null FolderId.
            object folder = record.FolderId.HasValue ? (object)record.FolderId.Value : DBNull.Value;
            // Any negative Id, not only -1, takes the insert path.
            if (record.Id < 0)
            {
                // The new Id is one above the largest Id the Max query returns; an empty result
                // (null or DBNull) gives 1, and a largest Id of 41 gives 42, which is written back
                // into the caller's record.
                object max = ExecuteScalar(Query.Select(Function.Max(KnownFields.ModuleData.Id)));
                record.Id = max == null || max == DBNull.Value ? 1 : Convert.ToInt32(max) + 1;
                var insert = Query.Insert(
                    new Field[] { KnownFields.ModuleData.Id, KnownFields.ModuleData.ProjectId, KnownFields.ModuleData.Name,
                                  KnownFields.ModuleData.FolderId, KnownFields.ModuleData.ModuleId, KnownFields.ModuleData.Data },
                    new object[] { record.Id, ProjectId, record.Name, folder, m_moduleDataId, json });
                ExecuteNonQuery(insert);
            }
            else
            {
                // Only name, folder and data are updated; the row is matched by Id alone and keeps
                // its project and module.
                var update = Query.Update(
                    new Field[] { KnownFields.ModuleData.Name, KnownFields.ModuleData.FolderId, KnownFields.ModuleData.Data },
                    new object[] { record.Name, folder, json })
                    .Where(Condition.Equal(KnownFields.ModuleData.Id, record.Id));
                ExecuteNonQuery(update);
            }
        }

        protected void DeleteModuleData(int id)
        {
            // Deletes by Id alone, without the project and module filter used when reading.
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.ModuleData)
                .Where(Condition.Equal(KnownFields.ModuleData.Id, id)));
        }
    }
}
