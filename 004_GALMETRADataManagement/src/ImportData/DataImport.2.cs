/*
 * Imports rows from a tabular source (Excel, Access, text or CSV files, a SQL Server connection
 * string, or an in-memory DataTable) into project tables, using a DataMapping that holds one
 * mapped DataTable per target table alias. A caller sets DataSourceFile or calls SetDataSource to
 * get a reader, and ReadData loads one source table. ValidateMapping and ResolveProblems then
 * check and trim the mapped data, and Import writes it inside one transaction through
 * IImportHelper: stations first, then samples, then every other mapped table after its parent
 * tables. Per-table outcomes build up in a results dictionary, and station and sample lookups are
 * cached in dictionaries shared by the import methods. ResetImport clears this state, and Import's
 * rollback paths clear the station caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using System.IO;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using IDataReader = GALMETRA.DataManagement.DataSourceReader.IDataReader;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Helper class to import data into a project by using a source table and mapping it into a target table
    /// </summary>
    public class DataImport : IDataImport
    {
        private const int FAKE_STATION_ID = -999;

        /// <summary>
        /// Every station inserted by InsertOrUpdateStationsInStationTable is added to these groups.
        /// Stations created by AddNewStation while resolving foreign keys are not added.
        /// ResetImport replaces the list with an empty one.
        /// </summary>
        public List<string> GroupsToAddNewStations { get; private set; } = new List<string>();

        private string m_dataSourceFile = string.Empty;
        /// <summary>
        /// Null until a source is set. The DataSourceFile setter and SetDataSource replace it, and
        /// ResetImport sets it back to null.
        /// </summary>
        private IDataReader m_reader;
        private IImportHelper _importHelper;
        /// <summary>
        /// Keyed by target table alias and filled only by AddImportTableResult. Import clears it at
        /// the start of each run and returns this same instance, so a caller's reference is emptied
        /// by the next Import; ResetImport replaces it with a new dictionary instead.
        /// </summary>
        private Dictionary<string, IDataImportResult> m_importResults = new Dictionary<string, IDataImportResult>();

        /// <summary>
        /// Set by AddImportTableResult whenever it records an error and reset at the start of
        /// Import. Import combines it with CancelOnFailure to choose between commit and rollback.
        /// </summary>
        private bool m_hasRecordsWithProblems;

        // Use a dictionary to store stations's name and Id to avoid query db all the time.
        private Dictionary<string, int> m_stationIdNameList = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Station objects keyed by their stored name, filled by GetStationOptimized. Unlike the id
        /// cache declared above, this dictionary uses the default case-sensitive comparer. Import's
        /// rollback paths and ResetImport clear both station caches.
        /// </summary>
        private Dictionary<string, IStation> m_stationList = new Dictionary<string, IStation>();
        /// <summary>
        /// Sample objects keyed by their stored name, filled by GetSampleOptimized and compared
        /// case-sensitively. Neither ResetImport nor Import's rollback paths clear it.
        /// </summary>
        private Dictionary<string, ISample> m_sampleList = new Dictionary<string, ISample>();

        /// <summary>
        /// IsSampleAnalysisTableMapped is true only when this is Samples, so the sample analysis
        /// foreign-key rewrite in ImportTable and the extra checks in ValidateMapping depend on it.
        /// </summary>
        public Constants.ImportTypes ImportType { get; set; } = Constants.ImportTypes.General;

        /// <summary>
        /// The mapping is built from this instance and the template, the same way ResetMapping
        /// rebuilds it. SourceCoordinateSystem is not set here; it is first set when ResetImport
        /// runs.
        /// </summary>
        public DataImport(ITemplate projectTemplate, IImportHelper importHelper)
        {
            ProjectTemplate = projectTemplate;
            DataMapping = new DataMapping(this, ProjectTemplate);
            _importHelper = importHelper;
        }

        /// <summary>
        /// Checked before each table in Import and before each row in the row loops. When it is
        /// true, OperationCanceledException is thrown and Import rolls back the transaction.
        /// ResetImport sets it back to false.
        /// </summary>
        public bool CancelImport { get; set; }

        /// <summary>
        /// When true and at least one row error was recorded, Import rolls back the whole
        /// transaction instead of committing the rows that did succeed.
        /// </summary>
        public bool CancelOnFailure { get; set; }

        /// <summary>
        /// When true, Import rebuilds all automatic parameter groups after it commits, and also
        /// after it rolls back because of CancelOnFailure.
        /// </summary>
        public bool UpdateParameterGroups { get; set; }

        /// <summary>
        /// Set only by ReadData, and only when a reader exists. It stays unchanged if ReadData is
        /// called with no reader.
        /// </summary>
        public bool DataSourceHasData { get; private set; }

        public bool IsSampleAnalysisTableMapped
        {
            get
            {
                // Checks MappingTables, not MappedTables, so it reflects the table mapping setup
                // rather than the data tables already produced for import.
                return ImportType == Constants.ImportTypes.Samples && DataMapping.MappingTables.ContainsKey(KnownTables.SampleAnalysis.Alias);
            }
        }

        /// <summary>
        /// These three checks share AnyMappedTableWithFieldFk and ask whether any mapped table
        /// holds a foreign key to the parameter, sample or unit key field.
        /// </summary>
        public bool AnyMappedTableHasParameterFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Parameter.Id);
        }

        public bool AnyMappedTableHasSampleFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Sample.Id);
        }
        public bool AnyMappedTableHasUnitFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Unit.Id);
        }

        /// <summary>
        /// Walks every mapped table's fields, and every foreign key of those fields, and returns
        /// true at the first referenced field whose name equals fkField.Name, ignoring case. Only
        /// the field name is compared, not the referenced table, so if two tables give their key
        /// fields the same name, a reference to either one matches. It returns false when nothing
        /// is mapped.
        /// </summary>
        private bool AnyMappedTableWithFieldFk(Field fkField)
        {
            foreach (var mappedTableName in DataMapping.MappedTables.Keys)
            {
                // Each key of MappedTables must resolve to a template table, or the field loop
                // fails on a null table.
                var mappedTable = ProjectTemplate.GetTableByAlias(mappedTableName);
                foreach (var field in mappedTable.Fields)
                {
                    if (field.PartOfForeignKey)
                    {
                        foreach (var fk in field.ForeignKeys)
                        {
                            foreach (var refField in fk.ReferencedFields)
                            {
                                if (refField.Name.Equals(fkField.Name, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public ITemplate ProjectTemplate { get; private set; }

        public Core.Import.DataReaderTypes DataReaderType
        {
            get
            {
                // With no data source set, Unknown is returned rather than throwing.
                if (this.m_reader != null)
                {
                    return this.m_reader.Type;
                }
                return Core.Import.DataReaderTypes.Unknown;
            }
        }

        public string DataSourceFile
        {
            get
            {
                return this.m_dataSourceFile;
            }
            // A blank value always resets the import. A different, non-blank value also resets it
            // when a file was already set. Setting the same path again keeps the mapping and only
            // recreates the reader.
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    ResetImport();
                }

                // Example: current "a.xlsx", new "b.csv": the mapping, results and caches are
                // cleared before a text reader is created for "b.csv".
                if (!string.IsNullOrWhiteSpace(m_dataSourceFile) && value != this.m_dataSourceFile)
                {
                    ResetImport();
                }

                // The path is stored before the reader is created. If CreateDataReader throws for
                // an unsupported extension, the new path is kept while the reader keeps its
                // previous value, or stays null after a reset.
                this.m_dataSourceFile = value;
                this.m_reader = CreateDataReader(this.m_dataSourceFile);
            }
        }
        /// <summary>
        /// Has the Source Coordinate been resolve if not, the project coordinate will assume as the source so no transformation needed
        /// </summary>        
        public bool CoordinateTransformationNeeded { get; set; }
        /// <summary>
        /// Before finish import, Verify if the destination has been resolved because we might import data without saving coordinates
        /// </summary>
        public bool CoordinateVerificationNeeded { get; set; }
        public ICoordinateSystem SourceCoordinateSystem { get; set; }

        public ReadOnlyCollection<string> TableNames
        {
            get
            {
                if (m_reader != null)
                {
                    return m_reader.TableNames;
                }
                else
                {
                    // Returns an empty collection, never null, so callers can enumerate it without
                    // a data source.
                    return new ReadOnlyCollection<string>(new List<string>());
                }
            }
        }


        public void SetDataSource(DataTable dataTable)
        {
            // ResetImport then sets the file name to an empty string. The in-memory reader has to
            // be created after the reset, because ResetImport sets the reader to null.
            this.m_dataSourceFile = null;
            ResetImport();
            this.m_reader = new InMemoryReader(dataTable);
        }

        /// <summary>
        /// Read the source of the data and returns a data table containing all records from the first table
        /// </summary>
        public DataTable ReadData()
        {
            // Empty table name and -1 row limit are forwarded to the reader unchanged; their
            // meaning is left to the reader.
            return ReadData(string.Empty, -1);
        }

        /// <summary>
        /// Read the source of the data and returns a data table containing all records from the specified table
        /// </summary>
        public DataTable ReadData(string selectedTable)
        {
            return ReadData(selectedTable, -1);
        }

        /// <summary>
        /// Read the source of the data and return a data table containing records from the selected table only up to 
        /// the specified maximum
        /// </summary>
        public DataTable ReadData(string selectedTable, int maxRowsNumber)
        {
            // With no reader, an empty DataTable is returned and DataSourceHasData is left as it
            // was.
            DataTable sourceData = new DataTable();
            if (this.m_reader != null)
            {
                // selectedTable must not be null, because Equals is called on it. Switching to
                // another table, compared ignoring case, discards the current mapping, since that
                // mapping was built from the old table's columns.
                if (!selectedTable.Equals(m_reader.SelectedTableName, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.ResetMapping();
                }
                this.m_reader.SelectedTableName = selectedTable;
                this.m_reader.MaxRecords = maxRowsNumber;
                sourceData = this.m_reader.ReadData();

                // False when the reader returns null or a table with zero rows.
                this.DataSourceHasData = sourceData != null && sourceData.Rows.Count > 0;
            }

            return sourceData;
        }

        public IDataReader GetDataReader()
        {
            return this.m_reader;
        }

        #region Validate DataSource and Mapping

        public IDataMapping DataMapping { get; set; }

        public void ResetImport()
        {
            // Clears everything tied to the previous source: mapping, results, station caches,
            // imported table names, reader and file name. The reader is set to null, so callers
            // that need one must create it after this call, as the DataSourceFile setter and
            // SetDataSource do.
            this.ResetMapping();
            this.m_importResults = new Dictionary<string, IDataImportResult>();
            this.m_stationIdNameList.Clear();
            this.m_stationList.Clear();
            this.m_alreadyImportedTableNames.Clear();
            this.m_reader = null;
            this.m_dataSourceFile = string.Empty;
            this.GroupsToAddNewStations = new List<string>();
            this.CoordinateTransformationNeeded = false;
            // Verification is switched back on and the source coordinate system returns to the
            // project's, so a new source starts with no transformation assumed.
            this.CoordinateVerificationNeeded = true;
            this.CancelImport = false;
            this.SourceCoordinateSystem = _importHelper.ProjectCoordinateSystem;
        }


        /// <summary>
        /// Reset Mapping from a previous import process
        /// </summary>
        public void ResetMapping()
        {
            // The old mapping's tables and settings are cleared before it is replaced, so code
            // that still holds the old DataMapping instance sees it empty rather than stale.
            if (this.DataMapping != null)
            {
                this.DataMapping.MappedTables.Clear();
                this.DataMapping.ImportMappingSettings = null;
            }

            this.DataMapping = new DataMapping(this, ProjectTemplate);
        }

        /// <summary>
        /// The duplicate check, primary-key check and coordinate conversion below pass straight
        /// through to the import helper.
        /// </summary>
        public bool SourceDataIsDuplicatedInDatabase(DataTable sourceData, Field targetField)
        {
            return _importHelper.SourceDataIsDuplicatedInDatabase(sourceData, targetField);
        }

        public bool SourceDataHasExistingPK(DataTable sourceData, Table targetTable)
        {
            return _importHelper.SourceDataHasExistingPK(sourceData, targetTable);
        }

        /// <summary>
        /// Convert x and y values to a different projection and update Coordinate in DataTable
        /// </summary>        
        public void ConvertTableCoordinates(DataTable sourceData, string xField, string yField)
        {
            _importHelper.ConvertTableCoordinates(sourceData, xField, yField);
        }

        #endregion

        #region Import Settings

        /// <summary>
        /// Get settings used in the past for this destin/source
        /// (limted to only one setting per destin/source combination)
        /// </summary>
        public List<ImportSettingsStore> GetSavedMappingSettings()
        {
            return _importHelper.GetImportSettings();
        }

        /// <summary>
        /// Checks if the settings are valid    
        /// </summary>        
        public ImportSettingsState IsValidImportSettings(ImportMappingSettings settings)
        {
            // Checks run in order and the first failure is returned: no settings, a target alias
            // the template does not know, then a source column missing from the current source
            // table. Example: with two table settings, a valid first one and an unknown alias in
            // the second, the result is InvalidTableAlias. DataMapping.SourceTable must be set
            // whenever field settings exist.
            if (settings?.TableMappingSettings == null || settings.TableMappingSettings.Count == 0)
            {
                //Empty
                return ImportSettingsState.Empty;
            }

            foreach (var tableSettings in settings.TableMappingSettings)
            {
                var table = ProjectTemplate.GetTableByAlias(tableSettings.TargetTableAlias);
                //Invalid
                if (table == null)
                {
                    return ImportSettingsState.InvalidTableAlias;
                }

                foreach (var fieldSetting in tableSettings.FieldsMappingSettings)
                {
                    if (!DataMapping.SourceTable.Columns.Contains(fieldSetting.SourceColumnName))
                    {
                        //Doesn't match source data
                        return ImportSettingsState.DoenstMatchSource;
                    }
                }
            }
            //Compatible
            return ImportSettingsState.MatchSource;
        }

        public void SaveImportSettings(string settingsName)
        {
            // Saves the settings of the current mapping, so it should be called after the user has
            // finished mapping.
            var mappingSettings = DataMapping.GetImportSettings();
            _importHelper.SaveImportSettings(mappingSettings, settingsName);
        }

        #endregion

        #region Import data

        public bool HasDataToBeImported()
        {
            // True as soon as any mapped table has at least one row. False when nothing is mapped
            // or every mapped table is empty.
            foreach (var tableToImport in this.DataMapping.MappedTables)
            {
                if (tableToImport.Value.Rows.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Import the data from the data source and inserting them into the project tables
        /// </summary>
        /// <returns>the import results keyed by table alias</returns>
        public Dictionary<string, IDataImportResult> Import(IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            // Control flow: open a transaction, import stations, then samples, then every
            // remaining mapped table after its parents, then commit or roll back. Row-level
            // failures are recorded in the results and do not stop the run. Cancellation and any
            // other escaping exception roll back and are rethrown.
            Logger.LogMessage("Import In Progress...");
            Stopwatch timer = new Stopwatch();
            timer.Start();
            try
            {
                _importHelper.BeginTransaction();

                //Reset the result object
                this.m_hasRecordsWithProblems = false;
                this.m_importResults.Clear();
                this.m_alreadyImportedTableNames.Clear();

               

                // The template must contain tables named "station" and "SYS_Sample"; otherwise
                // these lookups yield null and the alias checks below throw, which rolls back the
                // import.
                var stations = ProjectTemplate.GetTableByName("station");
                var samples = ProjectTemplate.GetTableByName("SYS_Sample");

                // Stations go first so that samples and other tables can resolve station foreign
                // keys. The literal table name is recorded so the loop below and the parent
                // recursion skip it.
                if (this.DataMapping.MappedTables.Keys.Contains(stations.Alias))
                {
                    Logger.LogMessage("Importing stations...");
                    this.InsertOrUpdateStationsInStationTable(this.DataMapping.MappedTables[stations.Alias], unambiguousStation);
                    this.m_alreadyImportedTableNames.Add("station");
                    Logger.LogMessage($"Stations imported. Elapsed time (s): {timer.Elapsed.TotalSeconds}");
                }
                // Samples go second because sample analysis rows are turned into sample ids by
                // looking up existing samples.
                if (this.DataMapping.MappedTables.Keys.Contains(samples.Alias))
                {
                    Logger.LogMessage("Importing samples...");
                    this.InsertOrUpdateSamplesInSampleTable(this.DataMapping.MappedTables[samples.Alias], unambiguousStation, unambiguousSample);
                    this.m_alreadyImportedTableNames.Add("SYS_Sample");
                    Logger.LogMessage($"Samples imported. Elapsed time (s): {timer.Elapsed.TotalSeconds}");
                }

                // Remaining tables follow MappedTables key order. ImportParentsAndTable brings in
                // any unimported parent first, so order among the keys does not decide foreign-key
                // order.
                foreach (string tableAlias in this.DataMapping.MappedTables.Keys)
                {
                    if (CancelImport)
                    {
                        // This check runs between tables; the row loops check the same flag before
                        // each row.
                        throw new OperationCanceledException();
                    }
                    //Resolved by Alias
                    var table = ProjectTemplate.GetTableByAlias(tableAlias);
                    if (!this.m_alreadyImportedTableNames.Contains(table.Name))
                    {
                        Logger.LogMessage($"Importing [{table}] data...");
                        this.ImportParentsAndTable(table, unambiguousStation, unambiguousSample);
                        Logger.LogMessage($"[{table}] data imported. Elapsed time (s): {timer.Elapsed.TotalSeconds}");
                    }
                }

                // Progress is reported once, as complete, after all tables are done; no
                // intermediate progress is raised here.
                FireImportProgressEvent(new ImportProgressEvent(100, 100));

                // The row errors were already recorded by AddImportTableResult. The station caches
                // are cleared on rollback because the ids they hold may belong to rows that were
                // just rolled back.
                if(this.m_hasRecordsWithProblems && CancelOnFailure)
                {
                    _importHelper.RollbackTransaction();
                    this.m_stationIdNameList.Clear();
                    this.m_stationList.Clear();
                    Logger.LogMessage("Imported was rollbacked because there were records with errors and user choose to cancel import on failure");
                }
                else
                {
                    _importHelper.CommitTransaction();
                    Logger.LogMessage("Imported was committed");
                }

                // This runs after both the commit and the CancelOnFailure rollback, but not when
                // an exception left the try block.
                if (this.UpdateParameterGroups)
                {
                    ChemicalServices.Parameters.UpdateAllAutoGroups();
                }
            }
            catch (OperationCanceledException)
            {
                // Rolled back and rethrown, so the caller sees the cancellation and gets no
                // results dictionary.
                _importHelper.RollbackTransaction();
                this.m_stationIdNameList.Clear();
                this.m_stationList.Clear();
                Logger.LogMessage($"Imported was canceled!", LoggingLevel.Verbose);
                throw;
            }
            catch (Exception ex)
            {
                // Only exceptions that escape the per-table and per-row handlers reach here, for
                // example a failure in the sample analysis foreign-key rewrite or an unresolvable
                // table alias.
                _importHelper.RollbackTransaction();
                this.m_stationIdNameList.Clear();
                this.m_stationList.Clear();
                Logger.LogException(ex, "Unable to complete Import");
                throw;
            }
            finally
            {
                timer.Stop();
                var ts = timer.Elapsed;
                // Formats hours, minutes, seconds and hundredths. Example: 83.456 s elapsed gives
                // "00:01:23.45", since 456 ms / 10 = 45. Whole days are not shown.
                var elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                                                ts.Hours, ts.Minutes, ts.Seconds,
                                                ts.Milliseconds / 10);
                Logger.LogMessage(" - Total Import time => " + elapsedTime);
            }

            // This is the shared field, not a copy, so the next Import call clears what this call
            // returned.
            return this.m_importResults;
        }

        private void FireImportProgressEvent(ImportProgressEvent e)
        {
            // No subscribers means nothing is raised; the null check avoids a
            // NullReferenceException.
            if (this.ImportProgressEvent != null)
            {
                this.ImportProgressEvent(this, e);
            }
        }

        private static bool SourceIsConnectionString(string dataSource)
        {
            // Both substrings must be present, compared in lower case. Example: "Data
            // Source=srv;Database=db" is a connection string, while "Data Source=srv;Initial
            // Catalog=db" is not and goes on to the file-extension check.
            if (dataSource.ToLower().Contains("data source=") && dataSource.ToLower().Contains("database="))
            {
                return true;
            }
            return false;
        }

        public static IDataReader CreateDataReader(string dataSource)
        {
            // Blank input gives no reader, which is how the DataSourceFile setter ends up with a
            // null reader after being cleared.
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                return null;
            }

            if (SourceIsConnectionString(dataSource))
            {
                return new SQLServerReader(dataSource);
            }

            // GetExtension returns the extension with its leading dot, for example ".XLSX", which
            // is trimmed to "XLSX" and then matched in lower case as "xlsx". A path with no
            // extension gives an empty string and so reaches the default branch.
            var extension = Path.GetExtension(dataSource).TrimStart('.');
            switch (extension.ToLower())
            {
                case "xls":
                    return new ExcelReader(dataSource);
                case "xlsx":
                case "xlsm":
                    return new ExcelXLSXReader(dataSource);
                case "mdb":
                case "accdb":
                    return new MSAccessReader(dataSource);
                case "txt":
                case "csv":
                    return new TextDataReader(dataSource);
                default:
                    // An unsupported extension throws instead of returning null, so the
                    // DataSourceFile setter fails after storing the path.
                    throw new ArgumentException(extension + " is not supported in this wizard");
            }
        }

        /// <summary>
        /// Inserts new stations and updates existing ones from the mapped station table, one row at
        /// a time. Rows whose marker column is true update the matching existing station; all other
        /// rows are inserted, together with a project link and group membership. A failing row is
        /// recorded and the loop goes on. Only a failure outside the per-row handlers, or a
        /// cancellation, ends the loop early.
        /// </summary>
        private void InsertOrUpdateStationsInStationTable(DataTable sourceTable, IStationDisambiguator unambiguousStation)
        {
            var stationTable = this.ProjectTemplate.GetTableByName("station");
            // The source DataTable's name has to equal the template table name exactly, compared
            // with case; otherwise nothing is imported and no result is recorded.
            if (!sourceTable.TableName.Equals(stationTable.Name))
            {
                return;
            }

            List<string> columnNames = new List<string>();

            // The station table is expected to have fields named "Name" and "ID"; a missing field
            // makes the uses below fail.
            Field stationNameField = stationTable.GetFieldByName("Name");
            Field stationIdField = stationTable.GetFieldByName("ID");

            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                // The zalnevex_internal_duplicated marker column is excluded from the field list, and
                // the matching value is removed from each row below; it is assumed to be the last
                // column of the source table.
                if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated")
                    || sourceTable.Columns[i].ColumnName != "zalnevex_internal_duplicated")
                {
                    // This runs before the try block. If no station field has this alias, field is
                    // null and the exception reaches Import, which rolls back everything.
                    var field = stationTable.GetFieldByAlias(sourceTable.Columns[i].ColumnName);
                    columnNames.Add(field.Name);
                }
            }

            // columnNames follows the source column order, so this is also the position of the ID
            // value in each row's value list; it is -1 when ID is not mapped.
            var stationIdColumnIndex = columnNames.IndexOf(stationIdField.Name);
            string stationColumnAlias = stationNameField.Alias;
            // natRows counts inserts, updatedRows counts updates, and processedRows counts
            // distinct identifiers handled, which becomes the error position if the whole loop
            // fails.
            int natRows = 0, updatedRows = 0, processedRows = 0;

            try
            {
                // Keep added stations to avoid duplicated stations in source table
                List<string> addedStations = new List<string>();
                // List.Contains compares case-sensitively, so "Well-1" and "well-1" are treated as
                // two stations here.
                Logger.LogVerbose($"Adding {sourceTable.Rows.Count} stations...");
                foreach (DataRow row in sourceTable.Rows)
                {
                    // Abort import
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    // The identifier is the ID column when stations are matched by id, otherwise
                    // the name column. Because of "as string", a non-string cell such as a numeric
                    // ID becomes null, and the row is then skipped as blank.
                    string stationName = string.Empty;
                    if (DataMapping.MapStationIdsInsteadOfNames)
                        stationName = row[stationIdField.Alias] as string;
                    else
                        stationName = row[stationColumnAlias] as string;

                    // Blank identifiers and identifiers already seen earlier in this source are
                    // skipped without being counted or reported.
                    if (!string.IsNullOrWhiteSpace(stationName) && !addedStations.Contains(stationName))
                    {
                        var values = new List<object>();
                        // values starts as a copy of the row in source column order, parallel to
                        // rowColumnNames, so removing an entry from one list has to be mirrored in
                        // the other.
                        values.AddRange(row.ItemArray.ToList());
                        var rowColumnNames = new List<string>(columnNames);

                        if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                        {
                            values.RemoveAt(values.Count - 1);
                        }

                        // A DBNull in the marker column makes Convert.ToBoolean throw outside the
                        // per-row handlers, so the outer catch records one error and the remaining
                        // rows are not processed.
                        if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated") ||
                                !Convert.ToBoolean(row["zalnevex_internal_duplicated"]))
                        {
                            // Insert new Station
                            try
                            {
                                if (!DataMapping.MapStationIdsInsteadOfNames)
                                {
                                    // When stations are matched by name, the ID is generated here
                                    // and prepended; the column name is added to this row's copy
                                    // of the column names, and a new id value is prepended to
                                    // each row.
                                    if (!rowColumnNames.Contains("ID"))
                                        rowColumnNames.Insert(0, "ID");

                                    // GetNextStationId is asked for the new key here and asked
                                    // again after the insert to derive the id for the project
                                    // link.
                                    values.Insert(0, _importHelper.GetNextStationId());
                                }

                                _importHelper.InsertDataIntoDB("station", rowColumnNames.ToArray(), values.ToArray());

                                // The inserted id is taken as one less than the next id reported
                                // after the insert. Example: station inserted as 41, next id now
                                // 42, so 41 is linked to the project and to the groups.
                                int currentIndex = _importHelper.GetNextStationId() - 1;
                                _importHelper.InsertDataIntoDB("pstation", new string[] { "ID", "SID" }, new object[] { _importHelper.CurrentProjectId, currentIndex });

                                _importHelper.AddStationToGroups(currentIndex, GroupsToAddNewStations);

                                natRows++;
                            }
                            catch (Exception ex)
                            {
                                // The 1-based position of the failed row in the source table is
                                // passed as its index.
                                AddImportTableResult(stationTable.Alias, natRows, updatedRows, ex.Message, sourceTable.Rows.IndexOf(row) + 1);
                                Logger.LogException(ex, $"unable to insert station '{stationName}'");
                            }
                        }
                        else
                        {
                            //Update existing
                            try
                            {
                                // Without a matching station, station.Id throws inside this
                                // handler, so that row is recorded as failed rather than ending
                                // the import.
                                IStation station = null;
                                if (this.DataMapping.MapStationIdsInsteadOfNames)
                                {
                                    // This branch updates this row's copy of the column names.
                                    int stationId = Convert.ToInt32(stationName);
                                    station = BaseServices.Stations.GetStationById(stationId, true);
                                    // The ID entry is removed from both lists so it is used only
                                    // in the WHERE key, not in the updated columns. If ID is not
                                    // mapped, the index is -1 and RemoveAt throws, which is
                                    // recorded for the row.
                                    rowColumnNames.RemoveAt(stationIdColumnIndex);
                                    values.RemoveAt(stationIdColumnIndex);
                                }
                                else
                                {
                                    // With name matching, the cached lookup may go to the
                                    // disambiguator when several stations share the name.
                                    station = this.GetStationOptimized(stationName, unambiguousStation);
                                }

                                _importHelper.UpdateDataInDB("station", rowColumnNames.ToArray(), values.ToArray(), new string[] { "ID" }, new object[] { station.Id });

                                updatedRows++;
                            }
                            catch (Exception exUpdate)
                            {
                                AddImportTableResult(stationTable.Alias, natRows, updatedRows, exUpdate.Message, sourceTable.Rows.IndexOf(row) + 1);
                                Logger.LogException(exUpdate, $"unable to update station '{stationName}'");
                            }
                        }

                        // The identifier is recorded even when its insert or update failed, so
                        // later rows with the same identifier are skipped instead of retried.
                        addedStations.Add(stationName);
                        processedRows++;
                    }
                }

                // The closing call overwrites the insert and update counts. Because it carries no
                // error, AddImportTableResult sets the imported and source counts to the mapped
                // table's row count.
                AddImportTableResult(stationTable.Alias, natRows, updatedRows);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage($"Imported was canceled during InsertOrUpdateStationsInStationTable");
                throw;
            }
            catch (Exception ex)
            {
                // processedRows is used as a 1-based position. When it is 0, AddImportTableResult
                // reports the first row.
                AddImportTableResult(stationTable.Alias, natRows, updatedRows, ex.Message, processedRows);
                Logger.LogException(ex);
            }
            finally
            {
                Logger.LogMessage($"'{natRows}' station rows added and '{updatedRows}' updated out of '{sourceTable.Rows.Count}'.");
            }
        }

        /// <summary>
        /// Inserts or updates samples in the same way as stations, but each row's station value is
        /// first turned into a station id through GetStationId, which can create missing stations.
        /// Matching for updates uses the sample name column, or a numeric sample id when
        /// MapStationIdsInsteadOfNames is set.
        /// </summary>
        private void InsertOrUpdateSamplesInSampleTable(DataTable sourceTable, IStationDisambiguator stationDisambiguator, ISampleDisambiguator unambiguousSample)
        {
            var sampleTable = this.ProjectTemplate.GetTableByName("SYS_Sample");

            // As for stations, the source table's name must equal "SYS_Sample"'s template name
            // exactly, or the method does nothing.
            if (!sourceTable.TableName.Equals(sampleTable.Name))
            {
                return;
            }

            List<string> columnNames = new List<string>();

            // Fields named "Name", "Id" and "Station" are expected on the sample table.
            var sampleNameField = sampleTable.GetFieldByName("Name");
            var sampleIdField = sampleTable.GetFieldByName("Id");
            var stationField = sampleTable.GetFieldByName("Station");

            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated")
                    || sourceTable.Columns[i].ColumnName != "zalnevex_internal_duplicated")
                {
                    var field = sampleTable.GetFieldByAlias(sourceTable.Columns[i].ColumnName);
                    columnNames.Add(field.Name);
                }
            }

            // The Station field has to be mapped. Otherwise this index is -1 and the foreign-key
            // step below throws inside the outer try, which records one error and stops processing
            // samples.
            int stationColumnIndex = columnNames.IndexOf(stationField.Name);
            string sampleColumnAlias = sampleNameField.Alias;
            
            int natRows = 0, updatedRows = 0, processedRows = 0;

            try
            {
                // Keep added objects to avoid duplicated rows
                List<string> addedObjects = new List<string>();
                Logger.LogVerbose($"Adding {sourceTable.Rows.Count} samples...");
                foreach (DataRow row in sourceTable.Rows)
                {
                    // Abort import
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    string sampleName = string.Empty;
                    // The name column is always used as the identifier here, even when
                    // MapStationIdsInsteadOfNames is set; in that mode it is then parsed as a
                    // numeric sample id for updates.
                    sampleName = row[sampleColumnAlias] as string;

                    if (!string.IsNullOrWhiteSpace(sampleName) && !addedObjects.Contains(sampleName))
                    {
                        var values = new List<object>();
                        values.AddRange(row.ItemArray.ToList());
                        var rowColumnNames = new List<string>(columnNames);

                        // Dropping the marker value keeps values aligned with columnNames, which
                        // leave the marker out.
                        if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                        {
                            values.RemoveAt(values.Count - 1);
                        }

                        // Resolve FK on Station
                        values[stationColumnIndex] = GetStationId(values[stationColumnIndex].ToString(), stationDisambiguator);

                        if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated") ||
                                !Convert.ToBoolean(row["zalnevex_internal_duplicated"]))
                        {
                            // Insert new Sample
                            try
                            {                        
                                // In the insert path rowColumnNames is never changed, so
                                // columnNames and the value list still line up.
                                _importHelper.InsertDataIntoDB("SYS_Sample", columnNames.ToArray(), values.ToArray());
                                natRows++;
                            }
                            catch (Exception ex)
                            {
                                AddImportTableResult(sampleTable.Alias, natRows, updatedRows, ex.Message, sourceTable.Rows.IndexOf(row) + 1);
                                Logger.LogException(ex, $"unable to insert sample '{sampleName}'");
                            }
                        }
                        else
                        {
                            //Update existing
                            try
                            {
                                ISample sample = null;
                                // The station flag also decides how samples are matched: by
                                // numeric id when set, otherwise by name through the sample cache
                                // and disambiguator.
                                if (this.DataMapping.MapStationIdsInsteadOfNames)
                                {
                                    int sampleId = Convert.ToInt32(sampleName);
                                    sample = ChemicalServices.Samples.GetSampleById(sampleId);
                                    // The Id column is removed only if mapped, so it is not
                                    // written as an updated column; the existing Id is used as the
                                    // WHERE key instead.
                                    int sampleIdColumnIndex = rowColumnNames.IndexOf(sampleIdField.Name);
                                    if (sampleIdColumnIndex >= 0)
                                    {
                                        rowColumnNames.RemoveAt(sampleIdColumnIndex);
                                        values.RemoveAt(sampleIdColumnIndex);
                                    }
                                }
                                else
                                {
                                    sample = this.GetSampleOptimized(sampleName, unambiguousSample);
                                }

                                // A missing sample makes sample.Id throw inside this handler, so
                                // the row is recorded as failed.
                                _importHelper.UpdateDataInDB("SYS_Sample", rowColumnNames.ToArray(), values.ToArray(), new string[] { "Id" }, new object[] { sample.Id });

                                updatedRows++;
                            }
                            catch (Exception exUpdate)
                            {
                                AddImportTableResult(sampleTable.Alias, natRows, updatedRows, exUpdate.Message, sourceTable.Rows.IndexOf(row) + 1);
                                Logger.LogException(exUpdate, $"unable to update sample '{sampleName}'");
                            }
                        }

                        addedObjects.Add(sampleName);
                        processedRows++;
                    }
                }

                AddImportTableResult(sampleTable.Alias, natRows, updatedRows);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage($"Imported was canceled during InsertOrUpdateSamplesInSampleTable");
                throw;
            }
            catch (Exception ex)
            {
                AddImportTableResult(sampleTable.Alias, natRows, updatedRows, ex.Message, processedRows);
                Logger.LogException(ex);
            }
            finally
            {
                // Logged for both success and failure; on cancellation it still runs before the
                // exception leaves the method.
                Logger.LogMessage($"'{natRows}' sample rows added and '{updatedRows}' updated out of '{sourceTable.Rows.Count}'.");
            }
        }

        /// <summary>
        /// Names of tables already imported in this run. The station and sample steps, the main
        /// loop and the parent recursion use it to import each table once. Import and ResetImport
        /// clear it.
        /// </summary>
        private List<string> m_alreadyImportedTableNames = new List<string>();

        /// <summary>
        /// Depth-first import: each parent not yet imported is handled recursively before the table
        /// itself, so rows that reference a parent find their parent rows already written. Example:
        /// importing sample analysis with parents Sample (already done) and Parameter imports
        /// Parameter first. A parent with no mapped data is only logged by ImportTable, but it is
        /// still marked as imported.
        /// </summary>
        private void ImportParentsAndTable(Table table, IStationDisambiguator stationDisambiguator, ISampleDisambiguator sampleDisambiguator)
        {
            //Import parent tables first
            foreach (Table parentTable in table.GetParentTables())
            {
                if (!this.m_alreadyImportedTableNames.Contains(parentTable.Name))
                {
                    this.ImportParentsAndTable(parentTable, stationDisambiguator, sampleDisambiguator);
                }
            }

            this.ImportTable(table, stationDisambiguator, sampleDisambiguator);

            this.m_alreadyImportedTableNames.Add(table.Name);
        }

        #region Sample analysis helpers

        /// <summary>
        /// For the SampleAnalysis table, we have to go from the src data sample id (ideally it is an ID but we support to add a name)
        /// to the PK which is an ID and FK to the Sample table.  We update the sample analysis DataTable with a new FK column for sample ID with the 
        /// sample ID as the value.
        /// </summary>
        /// <param name="sampleDisambiguator">this helps disambiguate between to or more sample ids forthe given sample name string</param>
        /// <returns>false means the mapped columns for sample analysis tble did not include PK/FK of sample.</returns>
        private bool UpdateFKsForSampleAnalysis(ISampleDisambiguator sampleDisambiguator)
        {
            // Returns true when sample analysis is not mapped, so ImportTable treats that as
            // nothing to rewrite rather than as a failure.
            if (!this.IsSampleAnalysisTableMapped)
            {
                return true;
            }
            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            try
            {
                Logger.LogVerbose("executing UpdateFKsForSampleAnalysis...");
                // The mapped DataTable is changed in place. After this runs, its sample id column
                // holds database ids instead of source names.
                DataTable mappedTable = this.DataMapping.MappedTables[KnownTables.SampleAnalysis.Alias];
                //Remove unused Column
                if (mappedTable.Columns.Contains("colParameterUnit"))
                {
                    mappedTable.Columns.Remove("colParameterUnit");
                }
                // Field names come in column order, with columns that have no matching field left
                // out.
                string[] mapColNames = this.GetAllMappedFieldNames(KnownTables.SampleAnalysis, mappedTable, false);
                string sampleIdField = KnownFields.SampleAnalysis.SampleId.Name;
                string sampleIdAlias = KnownFields.SampleAnalysis.SampleId.Alias;

                if (!mapColNames.Contains(sampleIdField))
                {
                    AddImportTableResult(KnownTables.SampleAnalysis.Alias, 0, 0, Core.Properties.Resources.SampleAnalysisImportFailed);
                    return false;
                }
                // Distinct here compares case-sensitively, while the dictionary below ignores
                // case. Example: "S1" and "s1" count as two names, but end up under one key.
                var sampleNames = mappedTable.AsEnumerable().Select(r => r.Field<string>(sampleIdAlias)).Distinct().ToList();
                var sampleNameAndIdTable = _importHelper.GetSamplesFromNames(sampleNames);
                var sampleNameIdDictionary = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase); //samples can have same case diffs but nothing else unique so we ignore case.
                //hold on- rows and distinct sampleNames count mismatch means a sample con:
                //1. Not exist
                //2. be duplicated!
                if (sampleNameAndIdTable.Rows.Count < sampleNames.Count)
                {
                    AddImportTableResult(KnownTables.SampleAnalysis.Alias, 0, 0, Core.Properties.Resources.SampleAnalysisImportFailed);
                    return false;
                }
                else if (sampleNameAndIdTable.Rows.Count > sampleNames.Count)
                {
                    //In case of duplicates... which one the user intended?  
                    //-this will have substantial performance hit but the scenario is quite rare.
                    Dictionary<string,int> resolvedSampleNameToId = new Dictionary<string, int>();
                    // The first row for a name stores its id. The second row for the same name
                    // triggers one disambiguation, whose choice replaces the stored id. Any
                    // further rows for that name reuse the choice. Example: rows A→5, A→9, B→7: A
                    // is first set to 5, then set to whatever the disambiguator picks from A's
                    // samples, and B is set to 7.
                    foreach (DataRow row in sampleNameAndIdTable.Rows)
                    {
                        //row[0] = name, row[1] = id
                        //check to see if we already added dups- only search once...
                        string currentSampleWithPotentialDuplicates = row[0].ToString();
                        //first check to see if we already have added this sample with dup
                        if (!sampleNameIdDictionary.ContainsKey(currentSampleWithPotentialDuplicates))
                        {
                            //new Sample name string!
                            sampleNameIdDictionary.Add(currentSampleWithPotentialDuplicates, Convert.ToInt32(row[1]));
                        }
                        else if(resolvedSampleNameToId.ContainsKey(currentSampleWithPotentialDuplicates))
                        {
                            //The Sample dup was already resolved so just assign the chosen sample ID (lookup in memory dictionary)!
                            sampleNameIdDictionary[currentSampleWithPotentialDuplicates] = resolvedSampleNameToId[currentSampleWithPotentialDuplicates];
                        }
                        else
                        {
                            //resolve sample dup based on sample disambiguator service and save the result for possible next use (still faster than hitting database again)
                            var samples = _importHelper.GetSamplesByName(currentSampleWithPotentialDuplicates);
                            if (samples?.Count <= 1)
                            {
                                //this is bad-
                                throw new InvalidOperationException("How did it end up here if not duplicated?");
                            }
                            // The disambiguator gets every sample with that name and its pick is
                            // remembered, so the database is asked at most once per duplicated
                            // name.
                            var uniqueSample = sampleDisambiguator.GetUnambiguousSample(samples);
                            resolvedSampleNameToId.Add(currentSampleWithPotentialDuplicates, uniqueSample.Id);
                            sampleNameIdDictionary[currentSampleWithPotentialDuplicates] = uniqueSample.Id;
                        }
                    }
                }
                else
                {
                    //this means rows == sample dict count- all match 1 to 1!
                    foreach (DataRow row in sampleNameAndIdTable.Rows)
                    {
                        // The dictionary ignores case, so two returned names that differ only in
                        // case make Add throw. That exception is not caught in ImportTable and
                        // reaches Import, which rolls back.
                        sampleNameIdDictionary.Add(row[0].ToString(), Convert.ToInt64(row[1]));
                    }
                }
                string newCoolName = sampleIdField + "FK"; //a column we will add
                // A new int column receives the resolved ids. Rows whose trimmed name is not in
                // the dictionary keep DBNull there and are only logged.
                mappedTable.Columns.Add(newCoolName, typeof(int));
                foreach (DataRow dataRow in mappedTable.Rows)
                {
                    string sampleName = dataRow[sampleIdAlias].ToString().Trim();
                    if (sampleNameIdDictionary.ContainsKey(sampleName))
                    {
                        dataRow[newCoolName] = sampleNameIdDictionary[sampleName];
                    }
                    else { Logger.LogVerbose($"UpdateFKsForSampleAnalysis - Dictionary doesn't include '{sampleName}'"); }
                }
                // Changes are accepted before the column swap. The source name column is then
                // dropped and the id column takes over its alias, so later code that reads by
                // alias sees ids.
                mappedTable.AcceptChanges();
                mappedTable.Columns.Remove(sampleIdAlias);
                mappedTable.Columns[newCoolName].ColumnName = sampleIdAlias;

                //And to avoid problems with dupes (which are allowed unlike sample's names...) remove the parameter ID column assuming user sourced col is good.
                //AND the parameter FK was from the destination so the tuple(sampleid,parameterid pair) won't be dup even if that is allowed in destination!
                mappedTable.Columns.Remove(KnownFields.SampleAnalysis.ParameterId.Alias);
                mappedTable.Columns["colParameterIdPK"].ColumnName = KnownFields.SampleAnalysis.ParameterId.Alias;
                return true;
            }
            finally
            {
                timer.Stop();
                Logger.LogVerbose($"UpdateFKsForSampleAnalysis - Time elapsed = {timer.Elapsed.TotalSeconds} (seconds)");
            }
        }

        #endregion

        /// <summary>
        /// Writes every row of one mapped table. Station foreign-key values are turned into station
        /// ids, then each row is either inserted directly or checked for an existing row by key
        /// columns and inserted or updated. A failing row is recorded and the loop continues;
        /// cancellation is rethrown to Import.
        /// </summary>
        private void ImportTable(Table table, IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            if (table == null)
            {
                throw new ArgumentNullException("Cannot import Null table");
            }

            // An unmapped table is only warned about. ImportParentsAndTable still marks it as
            // imported afterwards.
            if (!this.DataMapping.MappedTables.Keys.Contains(table.Alias))
            {
                Logger.LogMessage($"Tried to import table '{table.Alias}' but it was not mapped", LoggingLevel.Warning);
                return;
            }

            Logger.LogVerbose("ImportTable('" + table.Name + "')");
            bool isSampleAnalysisTable = table.IsSampleAnalysisTable();
            //Check for special cases with conditions that abort this import.
            if (isSampleAnalysisTable)
            {
                // Sample analysis needs its sample names rewritten to ids before any row is
                // written; on failure the table is skipped, and the failure is already in the
                // results.
                bool canImportPs = this.UpdateFKsForSampleAnalysis(unambiguousSample);
                if (!canImportPs)
                {
                    return; //ABORT IMPORT of sample analysis if mapping doesn't include required fields:
                    //Bad data was provided and/or combination or sample name AND parameter name was unambiguous.
                }
            }

            var existingDataTable = this.DataMapping.MappedTables[table.Alias];
            // mapCodeNames is built after the sample analysis rewrite, so it reflects the renamed
            // columns.
            var mapCodeNames = this.GetAllMappedFieldNames(table, existingDataTable);
            //check what is going on -i mean are we trying to sample table? if so skip the update!
            bool isSampleTable = table.IsSampleTable();
            string sampleNameField = KnownFields.Sample.Name.Name; //normal match
            // natRows counts rows seen and serves as the 1-based error position; updatedRows
            // counts inserts and failedRows counts updates. They are passed to
            // AddImportTableResult in that order, as inserts and updates.
            int natRows = 0, updatedRows = 0, failedRows = 0;
            try
            {
                Logger.LogMessage($"Adding {existingDataTable.Rows.Count} records into table '{table.Name}'...");
                foreach (DataRow row in existingDataTable.Rows)
                {
                    // Incremented before the cancel check, so it always equals the position of the
                    // row being handled.
                    natRows++;
                    // Abort import
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    var rowValues = new List<object>();
                    var columnToCheck = new List<string>();
                    object[] values = new object[mapCodeNames.Length];

                    // Source column i is paired with mapCodeNames[i] by position, so
                    // GetAllMappedFieldNames must return names in the same column order as the
                    // mapped DataTable and must not skip any columns.
                    for (int i = 0; i < mapCodeNames.Length; i++)
                    {
                        // Each name from mapCodeNames must resolve to a field, or f is null and
                        // the outer catch stops the table.
                        var f = table.GetFieldByName(mapCodeNames[i]);
                        if (f.IsStationFK())
                        {
                            // A station value with no matching station makes GetStationId create
                            // one, outside the per-row handler.
                            values[i] = GetStationId(row[i].ToString(), unambiguousStation);
                        }
                        else
                        {
                            values[i] = row[i];
                        }
                        //Keep Primary Key columns to verify if the new data will be an insert or an update
                        //HACK: For sample table we want to udpate existing samples not generate new ones...
                        if (f.PartOfPrimaryKey || (isSampleTable && f.Name.Equals(sampleNameField, StringComparison.CurrentCultureIgnoreCase)
                                                    || (isSampleAnalysisTable && (f.Name.Equals(KnownFields.SampleAnalysis.ParameterId.Name, StringComparison.CurrentCultureIgnoreCase) 
                                                                                || f.Name.Equals(KnownFields.SampleAnalysis.SampleId.Name, StringComparison.CurrentCultureIgnoreCase)
                                                                                )
                                                                                )
                                                                             )
                                                )
                        {
                            // These columns form the WHERE clause both for the existence check and
                            // for the update: primary-key fields, plus Name for the sample table,
                            // plus the parameter and sample ids for sample analysis.
                            columnToCheck.Add(f.Name);
                            rowValues.Add(values[i]);
                        }
                    }

                    try
                    {
                        // An identity key that is not mapped has no source value to look up, so
                        // such rows are always inserted. Sample and sample analysis tables are
                        // excluded so that their natural keys are checked first.
                        if (table.PKIsIdentityField() && !this.DataMapping.IsIdentityPKMapped(table) && !isSampleTable && (!isSampleAnalysisTable))
                        {
                            _importHelper.InsertDataIntoDB(table.Name, mapCodeNames, values);
                            updatedRows++;
                        }
                        else if (_importHelper.SelectFromTable(table.Name, columnToCheck.ToList(), rowValues).Rows.Count == 0)
                        {
                            _importHelper.InsertDataIntoDB(table.Name, mapCodeNames, values);
                            updatedRows++;
                        }
                        else
                        {
                            _importHelper.UpdateDataInDB(table.Name, mapCodeNames, values, columnToCheck.ToArray(), rowValues.ToArray());
                            failedRows++;
                        }
                    }
                    catch (Exception rowImportException)
                    {
                        //Log the error
                        AddImportTableResult(table.Alias, updatedRows, failedRows, rowImportException.Message, natRows);
                        Logger.LogException(rowImportException, $"'{String.Join(";", values)}' could not be imported into '{table.Name}'");
                    }
                }
                AddImportTableResult(table.Alias, updatedRows, failedRows);
            }
            catch (OperationCanceledException)
            {
                Logger.LogVerbose("Imported was canceled during ImportTable '" + table.Name + "'");
                throw;
            }
            catch (Exception ex)
            {
                // Reached when a field lookup or station resolution throws outside the row
                // handler; the rows after that point are not imported.
                AddImportTableResult(table.Alias, updatedRows, failedRows, ex.Message, natRows);
                Logger.LogException(ex, "Could not import data for table " + table.Name);
            }
            finally
            {
                Logger.LogVerbose($"'{updatedRows}' rows added and '{failedRows}' updated out of '{existingDataTable.Rows.Count}' into table '{table.Name}'");
            }
        }

        /// <summary>
        /// Returns a station id for a source value, creating the station when none exists. In id
        /// mode, a numeric value with no station becomes a new station named "Station" plus the
        /// value, using that id; example "12" gives "Station12" with id 12. A value that cannot be
        /// parsed, such as "abc", becomes a station named "abc" with the next id. In name mode, an
        /// unknown name becomes a new station with that name and the next id.
        /// </summary>
        private int? GetStationId(string stationName, IStationDisambiguator unambiguousStation)
        {
            int? stationId = null;
            bool insertNewStation = false;

            if (DataMapping.MapStationIdsInsteadOfNames)
            {
                try
                {
                    stationId = Convert.ToInt32(stationName);

                    if (BaseServices.Stations.GetStationById((int)stationId, true) == null)
                    {
                        insertNewStation = true;
                    }
                }
                catch
                {
                    stationId = null;
                    insertNewStation = true;
                }
            }
            else
            {
                stationId = GetStationIdOptimized(stationName, unambiguousStation);
                if (!stationId.HasValue)
                {
                    insertNewStation = true;
                }
            }

            // Add new Station
            if (insertNewStation)
            {
                int newStationId = -1;
                if (DataMapping.MapStationIdsInsteadOfNames && stationId.HasValue)
                {
                    newStationId = AddNewStation("Station" + stationName, (int)stationId);
                }
                else
                {
                    newStationId = AddNewStation(stationName);
                }

                // New stations are not added to the caches here. A later row with the same value
                // goes back through the lookup, and through the database, again.
                return newStationId;
            }

            return stationId;
        }

        /// <summary>
        /// The cache ignores case and is keyed by the name stored in the database. Example: asking
        /// for "well1" when "Well1" is stored finds it, on the first call through the database and
        /// on later calls through the cache. Not-found results are not cached, so each miss queries
        /// again.
        /// </summary>
        public int? GetStationIdOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            if (m_stationIdNameList.Keys.Contains(stationName))
            {
                return m_stationIdNameList[stationName];
            }
            else
            {
                // Get Station 
                var station = BaseServices.Stations.GetStationByName(stationName, unambiguousStation);
                if (station == null)
                {
                    return null;
                }

                m_stationIdNameList[station.Name] = station.Id;
                return station.Id;
            }
        }

        /// <summary>
        /// This cache uses the default case-sensitive comparer and is keyed by the stored name.
        /// Dictionary.Add throws if the stored name is already a key, and callers record that as a
        /// row error.
        /// </summary>
        private IStation GetStationOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            if (m_stationList.Keys.Contains(stationName))
            {
                return m_stationList[stationName];
            }
            else
            {
                // Get Station 
                var station = BaseServices.Stations.GetStationByName(stationName, unambiguousStation);
                if (station == null)
                {
                    return null;
                }

                m_stationList.Add(station.Name, station);
                return station;
            }
        }

        /// <summary>
        /// Same pattern for samples: keyed by the stored name, compared case-sensitively, with
        /// misses not cached.
        /// </summary>
        private ISample GetSampleOptimized(string sampleName, ISampleDisambiguator unambiguousSample)
        {
            if (m_sampleList.Keys.Contains(sampleName))
            {
                return m_sampleList[sampleName];
            }
            else
            {
                // Get Sample 
                var sample = ChemicalServices.Samples.GetSampleByName(sampleName, unambiguousSample);
                if (sample == null)
                {
                    return null;
                }

                m_sampleList.Add(sample.Name, sample);
                return sample;
            }
        }

        private int AddNewStation(string stationName)
        {
            // The next id is taken from the helper before the insert, so the insert and the
            // project link below both use it.
            var stationId = _importHelper.GetNextStationId();

            return AddNewStation(stationName, stationId);
        }

        private int AddNewStation(string stationName, int stationId)
        {
            // Only ID and Name are written; every other station column is left to database
            // defaults.
            var stationColumns = new string[] { "ID", "Name" };
            var newStationValues = new object[] { stationId, stationName };
            //Insert new station
            _importHelper.InsertDataIntoDB("station", stationColumns, newStationValues);
            //Asociate the new station with the project
            _importHelper.InsertDataIntoDB("pstation", new string[] { "ID", "SID" }, new object[] { _importHelper.CurrentProjectId, stationId });

            // Stations created this way are linked to the current project but not added to
            // GroupsToAddNewStations.
            return stationId;
        }



        private string[] GetAllMappedFieldNames(GALMETRA.DataManagement.Data.Table tempTable, DataTable mappedTable, bool primaryKeyFieldsOnly = false)
        {
            List<string> _mapColNames = new List<string>();

            // For the station table with primaryKeyFieldsOnly, only "Name" is returned, whatever
            // columns are mapped.
            if (primaryKeyFieldsOnly && tempTable.IsStationTable())
            {
                _mapColNames.Add("Name");
            }
            else
            {
                for (int i = 0; i < mappedTable.Columns.Count; i++)
                {
                    // Columns whose alias matches no field are left out, so the result can be
                    // shorter than the column count.
                    var field = tempTable.GetFieldByAlias(mappedTable.Columns[i].ColumnName);
                    if (field != null)
                    {
                        if (!primaryKeyFieldsOnly)
                        {
                            _mapColNames.Add(field.Name);
                        }
                        else
                        {
                            if (field.PartOfPrimaryKey)
                            {
                                _mapColNames.Add(field.Name);
                            }
                        }
                    }
                }
            }

            return _mapColNames.ToArray();
        }

        /// <summary>
        /// Creates or updates the result for a table alias. When an error message or row position
        /// is given, it also copies the failing source row into that result's errors table.
        /// tableAlias must be a key of MappedTables, and a given position must not be beyond its
        /// row count.
        /// </summary>
        private void AddImportTableResult(string tableAlias, int inserts, int updates, string importExceptionMessage = null, int rowWithErrorIndex = -1)
        {
            IDataImportResult result;

            if (this.m_importResults.ContainsKey(tableAlias))
            {
                result = this.m_importResults[tableAlias];
            }
            else
            {
                result = new DataImportResult();
                result.TableName = tableAlias;
            }

            // Counts are overwritten, not added, so each call should pass running totals.
            result.NumberOfInserts = inserts;
            result.NumberOfUpdates = updates;

            var mappedTable = this.DataMapping.MappedTables[tableAlias];

            // Any message, or any position other than -1, counts as an error.
            // NumberOfFailedRecords grows by one per call, and the problem flag is set for
            // Import's CancelOnFailure check.
            if (!String.IsNullOrWhiteSpace(importExceptionMessage) || rowWithErrorIndex != -1)
            {
                this.m_hasRecordsWithProblems = true;
                result.NumberOfFailedRecords++;
                result.NumberOfImportedRecords = inserts;
                result.NumberOfSourceRecords = mappedTable.Rows.Count;

                // A position of zero or less is reported as the first row. Example: an outer
                // failure with processedRows 0 points at row 1.
                if (rowWithErrorIndex <= 0)
                {
                    rowWithErrorIndex = 1;
                }

                var rowError = mappedTable.Rows[rowWithErrorIndex - 1];
                DataTable errorsTable;

                // The errors table is reused from the existing result, so errors add up across
                // calls. A new one copies the mapped table's current columns after a leading error
                // column.
                if (this.m_importResults.ContainsKey(tableAlias))
                {
                    errorsTable = this.m_importResults[tableAlias].ImportingErrors;
                }
                else
                {
                    errorsTable = new DataTable();
                    errorsTable.Columns.Add("ErrorColumn", typeof(string));
                    errorsTable.Columns["ErrorColumn"].Caption = Core.Properties.Resources.Error;

                    foreach (DataColumn column in mappedTable.Columns)
                    {
                        errorsTable.Columns.Add(column.ColumnName, column.DataType);
                    }
                }

                var newErrorRow = errorsTable.NewRow();
                var errorMessage = importExceptionMessage;
                // The SQL Server geography CLR error text is replaced with a coordinate conversion
                // message.
                if (errorMessage.Contains("A .NET Framework error occurred during execution of user-defined routine or aggregate \"geography\""))
                {
                    errorMessage = "Could not convert X/Y coordinate to appropriate Lat/Long coordinate.";
                }

                newErrorRow["ErrorColumn"] = errorMessage;
                foreach (DataColumn column in mappedTable.Columns)
                {
                    newErrorRow[column.ColumnName] = rowError[column.ColumnName];
                }

                errorsTable.Rows.Add(newErrorRow);

                result.ImportingErrors = errorsTable;
            }
            else
            {
                // On the error-free closing call, imported and source counts are both set to the
                // row count. Failed counts and errors recorded earlier stay on the reused result.
                result.NumberOfImportedRecords = mappedTable.Rows.Count;
                result.NumberOfSourceRecords = mappedTable.Rows.Count;
            }

            this.m_importResults[tableAlias] = result;
        }

        #endregion

        public event ImportProgress ImportProgressEvent;

        #region Check for Validation Problems
        public List<ValidationLog> ValidateMapping()
        {
            // Collects validation logs in order: sample analysis checks when that table is mapped,
            // then required fields, then field and unit mapping against the project coordinate
            // type, then type mismatches. Each validator receives the current number of logs, and
            // only non-null logs are added.
            var logs = new List<ValidationLog>();
            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            {
                if (IsSampleAnalysisTableMapped)
                {
                    // When sample analysis is mapped, DataMapping must implement
                    // IDataMappingSampleAnalysis; otherwise the cast gives null and the next call
                    // throws.
                    IDataMappingSampleAnalysis samplesMap = this.DataMapping as IDataMappingSampleAnalysis;
                    var parameterUnitColumnNameLog = samplesMap.ValidateSampleImportParameterUnitSourceColumnNameMapping();
                    if (parameterUnitColumnNameLog != null)
                    {
                        logs.Add(parameterUnitColumnNameLog);
                    }

                    var sampleAnalysisContainsParamLog = samplesMap.ValidateSampleImportValueMappedMapping();
                    if (sampleAnalysisContainsParamLog != null)
                    {
                        logs.Add(sampleAnalysisContainsParamLog);
                    }

                }

            }

            //base validation- home rules with text messages & user action.
            var requiredFieldAreMappedLog = this.DataMapping.ValidateRequiredFieldAreMapped(logs.Count);
            if (requiredFieldAreMappedLog != null)
            {
                logs.Add(requiredFieldAreMappedLog);
            }

            // Start after Stop resumes a Stopwatch without resetting it, so each logged time is
            // cumulative from the start. Example: 1 s and then 2 s of work log 00:00:01 and then
            // 00:00:03.
            timer.Stop();
            var ts = timer.Elapsed;
            var elapsedTime1 = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
            Logger.LogMessage("ValidateRequiredFieldAreMapped time => " + elapsedTime1);

            timer.Start();

            var coordSys = _importHelper.ProjectCoordinateSystem.CoordinateType;
            var fieldAndUnitAreMappedLog = this.DataMapping.ValidateFieldAndUnitsAreMapped(logs.Count, coordSys);
            if (fieldAndUnitAreMappedLog != null)
            {
                logs.Add(fieldAndUnitAreMappedLog);
            }

            timer.Stop();
            ts = timer.Elapsed;
            var elapsedTime2 = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
            Logger.LogVerbose("ValidateFieldAndUnitsAreMapped time => " + elapsedTime2);

            timer.Start();

            var mappedTypesMismatchLog = this.DataMapping.ValidateMappedTypesMismatch(logs.Count);
            if (mappedTypesMismatchLog != null)
            {
                logs.Add(mappedTypesMismatchLog);
            }

            timer.Stop();
            ts = timer.Elapsed;
            var elapsedTime3 = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
            Logger.LogVerbose("ValidateMappedTypesMismatch time => " + elapsedTime3);

            return logs;
        }
        #endregion
        #region ResolveProblems
        /// <summary>
        /// Abstraction for potentialy complex import logic for issues/validation.
        /// Here is where the user's actions on the validation screen are carried out to ensure the data installed
        /// to a nice consistent schemaaware database.
        /// </summary>
        /// <param name="problems">the validation logs with the user's selections</param>
        public void ResolveProblems(IList<ValidationLog> problems)
        {
            //Resolve table (value) duplication problems needs to be done before any resolve station rule error
            //as the removal or mapping needs to be done before we can be sure what station rule is done.
            //Once the user had selected a duplicate rule value the source table was scrubbed AND the Station rule validator
            //would not convert duplicates it saw b/c it had been removed from the table already, so duplicates are
            //resolved BEFORE resolving station rule (or any other rule) to ensure all is handled
            foreach (var log in problems.Where(oo => oo.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
            {
                // Only Reject changes anything; a duplication log with any other selection leaves
                // the duplicates in place.
                if (log.ValidationUserSelection == ValidationUserSelection.Reject)
                {
                    this.DataMapping.RemoveSourceDuplicates(log.Tag as Table, log.Tag2 as DataTable);
                }
            }

            foreach (var validationLog in problems.Where(oo => oo.ValidationLogResultActionRequiredType != ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
            {
                // Removes the stations listed in the log's data from the station data table.
                if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.StationNameDuplication_Remove)
                {
                    this.DataMapping.RemoveDuplicatedStationsFromStationDataTable(validationLog.ValidationData);
                }
                else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject)
                {
                    //Duplicated values are resolved at the TOP of this function as they need to be resolved BEFORE
                    //Station rule resolution so we don't remove a station as our 'selected' 1 of the duplicates already removed
                    if (validationLog.ValidationUserSelection == ValidationUserSelection.Reject)
                    {
                        this.DataMapping.RemoveSourceDuplicates(validationLog.Tag as Table, validationLog.Tag2 as DataTable);
                    }
                }
                else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.ListItem_AppendOrReject)
                {
                    //If APPEND is selected then the user's data values not in the destin. list are inserted into it
                    //and the import does the rest.
                    if (validationLog.ValidationUserSelection == ValidationUserSelection.Append)
                    {
                        // Append writes the unknown values into the field's list, so the rows that
                        // use them no longer fail the list check.
                        AddListItemsIntoDB(validationLog);
                    }
                    else
                    {
                        // The first column of the log's data holds the unknown values, and rows
                        // that use any of them are removed from the mapped data.
                        var sourceListItems = validationLog.ValidationData.AsEnumerable().Select(col => col[0].ToString()).ToList();
                        this.DataMapping.RemoveRecordsWithInvalidListItems(validationLog.Tag as Field, sourceListItems);
                    }
                }
                else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors)
                {
                    // The log's Tag is passed on as a string, presumably naming the table whose
                    // failing rows are removed.
                    this.DataMapping.RemoveMappedTableRowsWithErrors(validationLog.Tag as string);
                }
                else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors)
                {
                    this.DataMapping.RemoveSourceTableRowsWithErrors();
                }
            }
        }

        /// <summary>
        /// The validation log is saving the field which needs to import the list items contained in the user data.
        /// If the list does not exist then it will be created on the fly.
        /// </summary>
        /// <param name="log">The log. Tag is used to save the field and ValidationData holds the list items.</param>
        private void AddListItemsIntoDB(ValidationLog log)
        {
            // Tag has to be a Field, or ArgumentNullException is thrown.
            Field field = log.Tag as Field;

            if (field == null)
            {
                throw new ArgumentNullException("validation log tag is not a Field!");
            }


            //Create a new list if the field doesn't have one
            if (!field.ListId.HasValue)
            {
                // The list is created before ListId is read below, so the new list's id becomes
                // the default for the added column.
                BaseServices.Lists.AddListToField(field);
            }

            //The validationData is the user source data which holds the list items to insert into the destin item (ListItem) table

            var dataTable = log.ValidationData;
            // The log's own DataTable is changed in place: its first column is renamed and two
            // columns are added. Calling this twice for the same log throws, because the added
            // columns already exist.
            dataTable.Columns[0].ColumnName = "Value";
            DataColumn listIdColumn = new DataColumn("List_Id", typeof(Int32));
            listIdColumn.DefaultValue = field.ListId;
            dataTable.Columns.Add(listIdColumn);
            DataColumn visibleColumn = new DataColumn("Visible", typeof(Boolean));
            visibleColumn.DefaultValue = true;
            dataTable.Columns.Add(visibleColumn);
            // The list items are written to the template's "ViewListItem" table; every new row
            // gets the field's list id and Visible set to true through the column defaults.
            Table listItemTable = (BaseServices.TemplateService.Template as ITemplate).GetTableByName("ViewListItem"); //Previous name "ListItem"
            _importHelper.CommitTableChanges(listItemTable, dataTable);
        }


        #endregion

    }
}
