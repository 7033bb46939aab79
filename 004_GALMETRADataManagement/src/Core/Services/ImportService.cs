/*
 * Serves a data import as its database-facing helper. It stores named import mapping settings as
 * JSON rows, hands importers a DataImport bound to the current template, and delegates sample,
 * station and coordinate lookups to the injected services. The insert, update and select helpers
 * resolve table and field names through Template before building Query objects. Duplicate checks
 * mark matching rows of the caller's DataTable through its zalnevex_internal_duplicated column,
 * querying text values in batches of at most 2000 or primary keys one row at a time. Transaction
 * begin, commit and rollback are reachable only through the IImportHelper interface and forward to
 * the base DataService.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Xml.XPath;

using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Both interfaces sit on one DataService base, so every query here runs through the base
    /// class's execute methods and shares its ProjectId and Template.
    /// </summary>
    public class ImportService : DataService, IImportService, IImportHelper
    {
        private IProjectionService _projectionService;
        private ISampleService _sampleService;
        private IStationService _stationService;

        /// <summary>
        /// The three services are stored without null checks; each is first used when a lookup,
        /// coordinate conversion or station-group call reaches it.
        /// </summary>
        internal ImportService(IDatabaseAccessor queryExecuter, IProjectionService projectionService, IStationService stationService, ISampleService sampleService)
            : base(queryExecuter)
        {
            _projectionService = projectionService;
            _sampleService = sampleService;
            _stationService = stationService;
        }

        #region IImportHelper Interface

        /// <summary>
        /// Returns a collection of saved import settings
        /// </summary>
        /// <returns></returns>
        public List<ImportSettingsStore> GetImportSettings()
        {

            List<ImportSettingsStore> settings = new List<ImportSettingsStore>();

            // Reads only this project's rows tagged with module id 16, the same id
            // SaveImportSettings writes, so rows of other projects or modules are not returned.
            Query query = Query.SelectAllFrom(KnownTables.ModuleData).Where(Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId), Condition.Equal(KnownFields.ModuleData.ModuleId, 16));

            foreach (System.Data.DataRow r in ExecuteDataTable(query).Rows)
            {
                int id = Convert.ToInt32(r["Id"]);
                string name = r["Name"].ToString();
                string data = r["Data"].ToString();
                // Data holds the JSON written by SaveImportSettings and is turned back into
                // ImportMappingSettings; malformed JSON in any row makes JsonConvert throw and
                // ends the whole call.
                ImportSettingsStore dbSettings = new ImportSettingsStore() { Id = id, Name = name, Data = JsonConvert.DeserializeObject<ImportMappingSettings>(data.ToString()) };
                settings.Add(dbSettings);
            }

            return settings;
        }

        /// <summary>
        /// Save custom import settings to the Global database
        /// </summary>
        /// <param name="settings">The import mapping settings</param>
        /// <param name="settingsName">The import settings name</param>
        public void SaveImportSettings(ImportMappingSettings settings, string settingsName)
        {
            // The new store's Id is left at the type's initial value; the overload below inserts
            // only when that Id is negative and otherwise updates the row with that Id.
            SaveImportSettings(new ImportSettingsStore()
            {
                Name = settingsName,
                Data = settings
            });
        }

        /// <summary>
        /// Save custom import settings to the Global database
        /// </summary>
        /// <param name="settings">The import settings to store</param>
        public void SaveImportSettings(ImportSettingsStore settings)
        {
            string settingsString = JsonConvert.SerializeObject(settings.Data);

            Field[] fields = new Field[] { KnownFields.ModuleData.Name, KnownFields.ModuleData.ProjectId, KnownFields.ModuleData.ModuleId, KnownFields.ModuleData.Data };
            object[] values = new object[] { settings.Name, ProjectId, 16, settingsString };
            // A negative Id marks settings not yet stored. After the insert, the row is read back
            // by project, module 16 and name, and its Id is written into the settings object, so
            // saving the same object again takes the update branch.
            if (settings.Id < 0)
            {
                ExecuteNonQuery(Query.Insert(fields, values));
                object newId = ExecuteScalar(Query.Select(KnownFields.ModuleData.Id).Where(Condition.Equal(KnownFields.ModuleData.ModuleId, 16), Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId), Condition.Equal(KnownFields.ModuleData.Name, settings.Name)));
                settings.Id = Convert.ToInt32(newId);
            }
            else
            {
                // Only the Data column is rewritten; the stored Name keeps its value even if
                // settings.Name has changed.
                ExecuteNonQuery(Query.Update(KnownFields.ModuleData.Data, settingsString).Where(Condition.Equal(KnownFields.ModuleData.Id, settings.Id)));
            }
        }

        /// <summary>
        /// Delete custom import settings from the Global database
        /// </summary>
        /// <param name="settings">The import settings to delete</param>
        public void DeleteImportSettings(ImportSettingsStore settings)
        {
            // Deletes by Id alone, without the project and module filters used when reading.
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.ModuleData).Where(Condition.Equal(KnownFields.ModuleData.Id, settings.Id)));
        }

        /// <summary>
        /// Returns a DataImport object for the current template.
        /// </summary>
        /// <returns></returns>
        public DataImport GetImporter()
        {
            // Each call builds a new DataImport over the current Template with this service as its
            // helper, giving the importer the transaction, lookup and write methods below.
            return new DataImport(this.Template, this); // for insert or update
        }

        /// <summary>
        /// Service Call 
        /// Returns a list of samples that match the name. 
        /// </summary>
        /// <param name="sampleName">Name of Sample</param>
        /// <returns>List of matching samples</returns>
        public List<ISample> GetSamplesByName(string sampleName)
        {
            return _sampleService.GetSamplesByName(sampleName);
        }

        public IStation GetStationByName(string stationName, IStationDisambiguator unambiguousStation)
        {
            return _stationService.GetStationByName(stationName, unambiguousStation);
        }

        public ISample GetSampleByName(string sampleName, ISampleDisambiguator unambiguousSample)
        {
            return _sampleService.GetSampleByName(sampleName, unambiguousSample);
        }


        /// <summary>
        /// Converts the X and Y fields from the current coordinate system to lat/long coordinates.
        /// </summary>
        /// <param name="sourceData"></param>
        /// <param name="xField">name of the X column (must be contained within the datatable).</param>
        /// <param name="yField">name of the Y column (must be contained within the datatable).</param>
        public void ConvertTableCoordinates(DataTable sourceData, string xField, string yField)
        {
            // Nothing is returned, so the converted values end up in sourceData itself. The
            // project's current coordinate system is the source of the conversion.
            _projectionService.ConvertToLatLongForTable(_projectionService.ProjectCoordinateSystem, sourceData, xField, yField, -1);
        }

        /// <summary>
        /// This method will begin the import transaction.
        /// </summary>
        void IImportHelper.BeginTransaction()
        {
            // Explicit interface members like this one forward to the DataService transaction
            // methods, so callers must hold an IImportHelper reference to reach them.
            BeginTransaction();
        }

        /// <summary>
        /// This method will commit the import transaction.
        /// </summary>
        void IImportHelper.CommitTransaction()
        {
            CommitTransaction();
        }

        /// <summary>
        /// This method will rollback import transaction.
        /// </summary>
        void IImportHelper.RollbackTransaction()
        {
            RollbackTransaction();
        }

        void IImportHelper.CommitTableChanges(GALMETRA.DataManagement.Data.Table table, DataTable data)
        {
        }

        /// <summary>
        /// This is the Coordinate system of the project in which the import will be done.
        /// </summary>
        public ICoordinateSystem ProjectCoordinateSystem
        {
            get
            {
                // The system is read through on every access, so the value always comes from the
                // projection service at call time.
                return _projectionService.ProjectCoordinateSystem;
            }
        }

        /// <summary>
        /// This is the id of the Project in which the import will be done
        /// </summary>
        public int CurrentProjectId
        {
            get
            {
                return ProjectId;
            }
        }

        /// <summary>
        /// Gets the next unused station id 
        /// </summary>
        /// <returns></returns>
        public int GetNextStationId()
        {
            int intValue = 0;
            // Get MAX ID from Location Master
            object val = ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id)));
            if ((val != null) || (val == DBNull.Value))
            {
                // Convert its value to an integer
                int.TryParse(val.ToString(), out intValue);
            }
            // Returns one past the highest station id: with a highest id of 41 the result is 42.
            // If the value read cannot be parsed as an integer, intValue stays 0 and the result is
            // 1.
            return intValue + 1;
        }


        /// <summary>
        /// Update a database record(s) with the specified field and field value. 
        /// </summary>
        /// <param name="tableName">Database table name</param>
        /// <param name="fieldNames">New field names</param>
        /// <param name="fieldValues">New field values</param>
        /// <param name="whereFieldNames">Key field names</param>
        /// <param name="whereFieldValues">Key field values</param>
        public void UpdateDataInDB(string tableName, string[] fieldNames, object[] fieldValues, string[] whereFieldNames = null, object[] whereFieldValues = null)
        {
            // Names and values are paired by index, so both arrays must exist and have the same
            // length; the where arrays are paired the same way.
            if (fieldNames == null || fieldValues == null)
            {
                throw new ArgumentNullException("field name array and field values array must be not null");
            }
            if (fieldNames.Length != fieldValues.Length)
            {
                throw new ArgumentException("field name and field value array must have same size!");
            }
            if (whereFieldNames != null && whereFieldValues != null && whereFieldValues.Length != whereFieldNames.Length)
            {
                throw new ArgumentException("whereFieldValues and whereFieldNames must have same size!");
            }
            List<Field> fieldNameList = new List<Field>();
            List<object> fieldValueList = new List<object>();
            GALMETRA.DataManagement.Data.Table targetTable = this.Template.GetTableByName(tableName);
            for (int i = 0; i < fieldNames.Length; i++)
            {
                Field field = targetTable.GetFieldByName(fieldNames[i]);
                // Primary-key fields are dropped from the SET list, so this update never changes
                // keys. With names {Id, Depth} and Id in the key, only Depth is set.
                if (!field.PartOfPrimaryKey)
                {
                    fieldNameList.Add(field);
                    fieldValueList.Add(fieldValues[i]);
                }
            }
            // No need to update table as every fields are primary key fields.
            if (fieldNameList.Count <= 0)
            {
                return;
            }
            Query query = Query.Update(fieldNameList.ToArray(), fieldValueList.ToArray());
            // Adds one equality condition for each where field, each through its own Where call on
            // the query.
            for (int i = 0; i < whereFieldValues.Length; i++)
            {
                query = query.Where(Condition.Equal(targetTable.GetFieldByName(whereFieldNames[i]), whereFieldValues[i]));
            }
            ExecuteNonQuery(query);
        }

        public void InsertDataIntoDB(string tableName, string[] fieldNames, object[] fieldValues)
        {
            GALMETRA.DataManagement.Data.Table table = Template.GetTableByName(tableName);
            List<Field> fields = new List<Field>();
            List<object> values = new List<object>();
            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Null or empty-text values, names the template does not resolve and identity
                // fields are all left out of the insert, so the column list can be shorter than
                // fieldNames.
                if (fieldValues[i] == null || fieldValues[i].ToString().Equals(string.Empty))
                {
                    continue;
                }
                Field field = table.GetFieldByName(fieldNames[i]);
                if (field == null || field.Identity  )
                {
                    continue;
                }
                fields.Add(field);
                values.Add(fieldValues[i]);
            }
            Query query = Query.Insert(fields.ToArray(), values.ToArray());
            ExecuteNonQuery(query);
        }

        /// <summary>
        /// Selects data from a table based on the fieldNames and fieldValues specified.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldNames"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public DataTable SelectFromTable(string tableName, List<string> fieldNames, List<object> fieldValues)
        {
            // Missing, empty or mismatched arguments return an empty DataTable with no columns
            // instead of throwing; only an unknown table name throws.
            if (string.IsNullOrEmpty(tableName) || fieldNames == null || fieldNames.Count == 0 || fieldValues == null || fieldValues.Count == 0 || fieldNames.Count != fieldValues.Count)
            {
                return new DataTable();
            }
            GALMETRA.DataManagement.Data.Table table = Template.GetTableByName(tableName);
            if (table == null)
            {
                throw new ArgumentException($"Table {tableName} doesn't belong to the template!");
            }
            Query query = Query.SelectAllFrom(table);
            for (int i = 0; i < fieldNames.Count; i++)
            {
                // Pairs fieldNames[i] with fieldValues[i], adding one Where call for each pair.
                query = query.Where(Condition.Equal(table.GetFieldByName(fieldNames[i]), fieldValues[i]));
            }
            return ExecuteDataTable(query);
        }
        
        /// <summary>
        /// Queries data table for all names provided
        /// </summary>
        /// <param name="sourceSampleNames"></param>
        /// <returns></returns>
        public DataTable GetSamplesFromNames(List<string> sourceSampleNames)
        {
            // Names are sent in IN lists of at most 2000. When the next full batch would reach the
            // end, the batch size becomes what remains: 4500 names go as 2000, 2000 and 500, then
            // the size becomes 0 and the loop stops.
            int maxSelectCount = 2000;
            int currentIndex = 0;
            int currentSelectCount = Math.Min(sourceSampleNames.Count, maxSelectCount);
            DataTable dataTable = new DataTable();

            do
            {
                Logger.LogVerbose($"querying ({currentIndex} - {currentSelectCount}) of {sourceSampleNames?.Count}...");
                List<string> currentNames = sourceSampleNames.GetRange(currentIndex, currentSelectCount);
                Query existingSampleQuery = Query.SelectDistinct(KnownFields.Sample.Name, KnownFields.Sample.Id)
                                                  .Where((Condition.In(KnownFields.Sample.Name, currentNames)))
                                                  .OrderByAscending(KnownFields.Sample.Name);


                DataTable newData = ExecuteDataTable(existingSampleQuery);

                // Each batch's rows are merged into one table, and the first merge gives the empty
                // result table its columns. The name ordering holds only within each batch.
                dataTable.Merge(newData);

                currentIndex += currentSelectCount;
                currentSelectCount = currentIndex + currentSelectCount >= sourceSampleNames.Count ? sourceSampleNames.Count - currentIndex : maxSelectCount;
            }
            while (currentSelectCount > 0);
            return dataTable;
        }

        /// <summary>
        /// Flags the source rows whose value in the given text field already exists in the database
        /// </summary>
        /// <returns></returns>
        public bool SourceDataIsDuplicatedInDatabase(DataTable sourceData, Field stringField)
        {
            // Only string fields are accepted, because source values are read as strings and
            // matched by text.
            if (stringField.DataType != DataType.String)
            {
                throw new InvalidOperationException("This method is intended for string fields only");
            }

            Logger.LogVerbose("Executing CheckforFieldDuplicatioInDB (" + stringField.Name + ")...");

            Stopwatch clock = new Stopwatch();

            try
            {
                clock.Start();

                // get distinct sample names
                List<string> sourceNames = sourceData
                                            .AsEnumerable()
                                            .Select(r => r.Field<string>(stringField.Alias))
                                            .Distinct()
                                            .ToList();


                // Batches the distinct source values the same way as GetSamplesFromNames: IN lists
                // of at most 2000, the last one shrinking to the remainder, then a size of 0.
                int maxSelectCount = 2000;
                int currentIndex = 0;
                int currentSelectCount = Math.Min(sourceNames.Count, maxSelectCount);
                List<string> samples = new List<string>();

                do
                {
                    Logger.LogVerbose($"querying ({currentIndex} - {currentSelectCount}) of {sourceNames?.Count}...");
                    List<string> currentNames = sourceNames.GetRange(currentIndex, currentSelectCount);
                    Query query = Query.SelectDistinct(stringField)
                                        .Where((Condition.In(stringField, currentNames)));
                    

                    try
                    {
                        foreach (DataRow row in ExecuteDataTable(query).Rows)
                        {
                            // Result rows are read by the field's Name, while the source rows
                            // above and below are read by its Alias.
                            samples.Add(row[stringField.Name].ToString());
                        }

                        currentIndex += currentSelectCount;
                        currentSelectCount = currentIndex + currentSelectCount >= sourceNames.Count ? sourceNames.Count - currentIndex : maxSelectCount;
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged with the field name and the source count, then
                        // rethrown unchanged.
                        Logger.LogException(ex, $"Field name {stringField.Name}; sourceNames count = {sourceNames?.Count}");
                        throw;
                    }
                }
                while (currentSelectCount > 0);


                // Returns false when no source value was found in the database. Otherwise every
                // source row holding a found value is flagged, and the method returns true.
                if (samples.Count <= 0)
                {
                    return false;
                }
                else
                {
                    foreach (string name in samples)
                    {
                        // The source table must have a writable zalnevex_internal_duplicated column; a
                        // row whose field is null is not matched.
                        foreach (DataRow item in sourceData.AsEnumerable().Where(r => name.Equals(r.Field<string>(stringField.Alias))))
                        {
                            item["zalnevex_internal_duplicated"] = true;
                        }
                    }
                }
                return true;
            }
            finally
            {
                // Runs on success and on failure, so the elapsed time is always logged.
                clock.Stop();
                Logger.LogVerbose($"CheckforFieldDuplicatioInDB ({stringField.Name}) - Time elapsed = {clock.Elapsed.TotalSeconds} (seconds)");
            }

        }

        /// <summary>
        /// Gets distinct string values for a field that match values on a list
        /// </summary>
        /// <param name="stringField"></param>
        /// <param name="sourceNames"></param>
        /// <returns></returns>
        public List<string> GetFieldDuplicates(Field stringField, List<string> sourceNames)
        {
            // Returns the database values of stringField that appear in sourceNames, using the
            // same batches of at most 2000. Unlike SourceDataIsDuplicatedInDatabase, it flags no
            // rows.
            int maxSelectCount = 2000;
            int currentIndex = 0;
            int currentSelectCount = Math.Min(sourceNames.Count, maxSelectCount);
            List<string> returnSamples = new List<string>();

            do
            {
                Logger.LogVerbose($"querying ({currentIndex} - {currentSelectCount}) of {sourceNames?.Count}...");
                List<string> currentNames = sourceNames.GetRange(currentIndex, currentSelectCount);
                Query query = Query.SelectDistinct(stringField)
                                   .Where((Condition.In(stringField, currentNames)));
                try
                {
                    foreach (DataRow row in ExecuteDataTable(query).Rows)
                    {
                        returnSamples.Add(row[stringField.Name].ToString());
                    }
                    currentIndex += currentSelectCount;
                    currentSelectCount = currentIndex + currentSelectCount >= sourceNames.Count ? sourceNames.Count - currentIndex : maxSelectCount;
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex, $"Field name {stringField.Name}; sourceNames count = {sourceNames?.Count}");
                    throw;
                }
            }
            while (currentSelectCount > 0);

            return returnSamples;
        }


        /// <summary>
        /// Check if the sample id with the date already exists in DB.
        /// </summary>
        /// <returns></returns>
        public bool SourceDataHasExistingPK(DataTable dataTableWithDuplicationFlag, GALMETRA.DataManagement.Data.Table table)
        {
            // Tables with an identity field or with no primary key are skipped: no row is flagged
            // and the result is false.
            if (table.HasIdentityField())
            {
                Logger.LogVerbose("Table " + table.Name + " has an identify field and will not be checked for duplication.");
                return false;
            }
            if (table.PrimaryKeyFields.Count == 0)
            {
                Logger.LogVerbose("Table " + table.Name + " has no primary key and will not be checked for duplication.");
                return false;
            }

            Logger.LogVerbose("Executing CheckForPKDuplication (" + table.Name + ")...");

            Stopwatch clock = new Stopwatch();

            bool duplicationExists = false;

            try
            {
                clock.Start();

                //Query stationIDs from the stationName in the workspace's source data, and compare against
                //the target DB's sample id table.
                foreach (DataRow row in dataTableWithDuplicationFlag.Rows)
                {
                    // Builds one query per source row, so the cost grows with the row count. A row
                    // counts as a duplicate when any stored row meets its key conditions.
                    Query query = Query.SelectAllFrom(table);

                    foreach (Field pkField in table.PrimaryKeyFields)
                    {
                        // A station foreign-key column holds a station name in the source data, so
                        // it is matched through a subquery that turns that name into station ids.
                        if (pkField.IsStationFK())
                        {
                            query = query.Where(Condition.In(pkField, Query.Select(KnownFields.Station.Id)
                                                                            .Where(Condition.Equal(KnownFields.Station.Name, row[pkField.Alias]))));
                        }
                        else
                        {
                            query = query.Where(Condition.Equal(pkField, row[pkField.Alias]));
                        }
                    }

                    if (this.ExecuteDataTable(query).Rows.Count > 0)
                    {
                        // The flag is written into the caller's table, which must have a writable
                        // zalnevex_internal_duplicated column.
                        row["zalnevex_internal_duplicated"] = true;
                        duplicationExists = true;
                    }
                }

                return duplicationExists;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Error occured while checking for duplicate data during import.");
                // Any failure, including a source row lacking a key column, is logged and replaced
                // by DuplicateDataCheckException. Callers then see one exception type, and the
                // original exception appears only in the log.
                throw new DuplicateDataCheckException();
            }
            finally
            {
                clock.Stop();
                Logger.LogVerbose($"CheckForPKDuplication ({table.Name}) - Time elapsed = {clock.Elapsed.TotalSeconds} (seconds)");
            }
        }

        public void AddStationToGroups(int stationId, List<string> stationGroupNames)
        {
            foreach (string groupName in stationGroupNames)
            {
                // Each group name is resolved through the station service; a group that already
                // holds the station is left as it is.
                IStationGroup stationGroup = _stationService.GetStationGroupByName(groupName, true);
                if (!_stationService.StationGroupContainsStation(stationGroup, stationId))
                {
                    //check stationId exists in Station Master Table first
                    if (_stationService.GetStationById(stationId, true) != null)
                        _stationService.AddStationsToStationGroup(stationGroup, new List<int> { stationId });
                    else
                        continue;
                }
            }
        }

        #endregion //IImportHelper Implementation
    }
}
