/*
 * Imports tabular data from a spreadsheet, Access or text file, a SQL Server connection string or
 * an in-memory table into the project database. A reader chosen from the source string supplies
 * rows to a lazily built DataMapping, which maps source columns onto template tables and validates
 * them. ResolveProblems applies the user's choices, and then ImportSelf writes the mapped rows
 * inside a transaction begun on the import helper. Stations are written first, then samples, then
 * every other mapped table after its parent tables. Per-table counts and failed rows collect in
 * m_importResults, and the first failing row can roll the whole import back when CancelOnFailure
 * is set. Further files become child DataImport instances in FileImporters, and a multi-file
 * import reuses this instance's mapping settings for each child.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.ImportData.Interfaces;
using IDataReader = GALMETRA.DataManagement.DataSourceReader.IDataReader;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using static GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// One instance serves one source; the instance that receives the first file also owns the
    /// child importers and their shared mapping settings.
    /// </summary>
    public class DataImport : IDataImport
    {
        private const int FAKE_STATION_ID = -999;

        // Used for import from the same file using copy values (workaround, while we have no DB transaction)
        public Dictionary<string, DataImport> FileImporters { get; set; } = new Dictionary<string, DataImport>();

        /// <summary>
        /// Maps an action-required type to a user choice; ImportChildren copies these choices onto
        /// each child's validation logs before ResolveProblems, so one answer applies to every
        /// file. Only the reference is read-only, so callers fill the dictionary itself.
        /// </summary>
        public Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> ResolutionSettings { get; private set; } = new Dictionary<ValidationLogActionRequiredType, ValidationUserSelection>();
        /// <summary>
        /// Only ImportTypes.Samples makes IsSampleAnalysisTableMapped true, which turns on the
        /// sample analysis checks and the key rewrite done before that table is imported.
        /// </summary>
        public ImportTypes ImportType { get; set; } = ImportTypes.General;
        // new station Groups to add
        public List<string> GroupsToAddNewStations { get; private set; } = new List<string>();
        /// <summary>
        /// Null until a source is set; the DataSourceFile setter and SetDataSource replace it, and
        /// ResetImport clears it.
        /// </summary>
        private IDataReader m_reader;
        /// <summary>
        /// Set by AddImportTableResult whenever a failure is recorded and cleared at the start of
        /// ImportSelf; together with CancelOnFailure it decides between commit and rollback.
        /// </summary>
        private bool m_hasRecordsWithProblems = false;
        /// <summary>
        /// Keyed by table alias, with one entry per table that is updated in place as rows are
        /// processed; ImportSelf returns this same dictionary.
        /// </summary>
        private Dictionary<string, ITableImportResult> m_importResults = new Dictionary<string, ITableImportResult>();
        private string m_dataSourceFile = string.Empty;
        /// <summary>
        /// Name-to-ID cache for GetStationIdOptimized, compared case-insensitively under the
        /// current culture; ResetImport and RollbackImport clear it.
        /// </summary>
        private Dictionary<string, int> m_stationIdNameList = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Station cache for GetStationOptimized, keyed by the station name as stored in the
        /// database and compared with the default case-sensitive comparer.
        /// </summary>
        private Dictionary<string, IStation> m_stationList = new Dictionary<string, IStation>();
        /// <summary>
        /// Sample cache for GetSampleOptimized, keyed by the stored sample name with the default
        /// comparer.
        /// </summary>
        private Dictionary<string, ISample> m_sampleList = new Dictionary<string, ISample>();

        /// <summary>
        /// Template table names, not aliases, written in the current ImportSelf run;
        /// ImportParentsAndTable and the main loop check it so that no table is imported twice.
        /// </summary>
        private List<string> m_alreadyImportedTableNames = new List<string>();
        private IImportHelper _importHelper;
        private DataMapping _dataMapping;

        /// <summary>
        /// Creates neither a reader nor a mapping; the template and helper given here are handed
        /// unchanged to every child importer that AddFile creates.
        /// </summary>
        public DataImport(GALMETRA.DataManagement.Data.ITemplate projectTemplate, IImportHelper importHelper)
        {
            ProjectTemplate = projectTemplate;
            _importHelper = importHelper;
        }

        #region Properties

        /// <summary>
        /// Becomes true once a second file has been added through AddFile, which routes Import
        /// through ImportChildren.
        /// </summary>
        public bool IsMultiFileImport { get { return FileImporters.Count > 0; } }

        public IDataMapping DataMapping
        {
            get
            {
                // Built on first access, so every caller works on one mapping instance that holds
                // a reference back to this importer.
                if (_dataMapping == null)
                {
                    _dataMapping = new DataMapping(this, ProjectTemplate);
                }
                return _dataMapping;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// The first non-blank file becomes this importer's own source; each later file gets a
        /// child importer keyed by its path. Dictionary.Add throws ArgumentException when the same
        /// child path is added twice.
        /// </summary>
        public void AddFile(string file)
        {
            if (string.IsNullOrWhiteSpace(m_dataSourceFile))
            {
                DataSourceFile = file;
            }
            else
            {
                DataImport fileImporter = new DataImport(ProjectTemplate, _importHelper);
                fileImporter.DataSourceFile = file;
                FileImporters.Add(file, fileImporter);
            }
        }

        public bool CancelImport { get; set; }

        /// <summary>
        /// if false, the behavior is invalid data will be skipped from import, and 
        /// among valid data,rows that have problem with chemdb db constraint will be skipped.
        /// if true, as soon as we reach a row that has problem importing data into db, we stop immediatly.
        /// </summary>
        public bool CancelOnFailure { get; set; }
        /// <summary>
        /// When set, ImportSelf calls Parameters.UpdateAllAutoGroups after the transaction has been
        /// committed or rolled back.
        /// </summary>
        public bool UpdateParameterGroups { get; set; }
        /// <summary>
        /// Set only by ReadData; it keeps its previous value when ReadData runs without a reader.
        /// </summary>
        public bool DataSourceHasData { get; private set; }
        /// <summary>
        /// If SampleAnalysis is being imported, the value unit must be mapped
        /// </summary>
        public bool IsSampleAnalysisTableMapped
        {
            // Both conditions must hold: an import of type Samples and a mapping table registered
            // under the sample analysis alias.
            get { return ImportType == ImportTypes.Samples && DataMapping.MappingTables.ContainsKey(KnownTables.SampleAnalysis.Alias); }
        }
        public bool AnyMappedTableHasParameterFK()
        {
            // Each of these three checks asks AnyMappedTableWithFieldFk about one well-known key
            // field.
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
        /// Walks each mapped table's template fields that are part of a foreign key and returns
        /// true on the first referenced field whose name matches fkField's name, ignoring case.
        /// Only names are compared, so a mapped field referencing any field named like the
        /// parameter Id field counts. With no mapped tables the result is false.
        /// </summary>
        private bool AnyMappedTableWithFieldFk(Field fkField)
        {
            foreach (string key in DataMapping.MappedTables.Keys)
            {
                foreach (Field field in ProjectTemplate.GetTableByAlias(key).Fields)
                {
                    if (!field.PartOfForeignKey)
                    {
                        continue;
                    }
                    foreach (ForeignKey fk in field.ForeignKeys)
                    {
                        foreach (Field refField in fk.ReferencedFields)
                        {
                            if (refField.Name.Equals(fkField.Name, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public ITemplate ProjectTemplate { get; private set; }

        public DataReaderTypes DataReaderType
        {
            get
            {
                // Reports Unknown before any source has been set or after ResetImport.
                return m_reader != null ? m_reader.Type : DataReaderTypes.Unknown;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> TableNames
        {
            get
            {
                // Returns an empty read-only collection rather than null, so callers can enumerate
                // table names before a source is chosen.
                if (m_reader != null)
                {
                    return m_reader.TableNames;
                }
                else
                {
                    return new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
                }
            }
        }

        public string DataSourceFile
        {
            get
            {
                return m_dataSourceFile;
            }
            set
            {
                // A blank value resets the whole import, and CreateDataReader then returns null
                // for it.
                if (string.IsNullOrWhiteSpace(value))
                {
                    ResetImport();
                }

                // Changing from one non-blank file to a different one also resets the mapping,
                // results and caches. Assigning the same path again keeps the mapping and only
                // recreates the reader.
                if (!string.IsNullOrWhiteSpace(m_dataSourceFile))
                {
                    if (value != m_dataSourceFile)
                    {
                        ResetImport();
                    }
                }

                // The path is stored before the reader is built, so an unsupported extension makes
                // CreateDataReader throw while m_dataSourceFile already holds the new value.
                m_dataSourceFile = value;
                m_reader = CreateDataReader(m_dataSourceFile);
            }
        }

        /// <summary>
        /// ResetImport restores the defaults of the two coordinate flags: transformation false and
        /// verification true.
        /// </summary>
        public bool CoordinateTransformationNeeded { get; set; }
        public bool CoordinateVerificationNeeded { get; set; }

        /// <summary>
        /// The project coordinate system
        /// </summary>
        public ICoordinateSystem SourceCoordinateSystem { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// ResetImport replaces the null path with string.Empty and clears the reader, so the
        /// in-memory reader has to be assigned after the reset.
        /// </summary>
        public void SetDataSource(DataTable dataTable)
        {
            m_dataSourceFile = null;
            ResetImport();
            m_reader = new InMemoryReader(dataTable);
        }

        public DataTable ReadData()
        {
            return ReadData(string.Empty, -1);
        }

        public DataTable ReadData(string selectedTable)
        {
            return ReadData(selectedTable, -1);
        }

        /// <summary>
        /// The two shorter overloads pass an empty table name and -1 as the row limit. Without a
        /// reader an empty DataTable is returned. selectedTable must not be null, because Equals is
        /// called on it.
        /// </summary>
        public DataTable ReadData(string selectedTable, int maxRowsNumber)
        {
            var data = new DataTable();
            if (m_reader != null)
            {
                if (!selectedTable.Equals(m_reader.SelectedTableName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // if user changed source table for source data mapping, existing mapping is invalid now
                    ResetMapping();
                }

                m_reader.SelectedTableName = selectedTable;
                m_reader.MaxRecords = maxRowsNumber;
                data = m_reader.ReadData();
                // For example, a source with a header but no rows leaves DataSourceHasData false.
                DataSourceHasData = data != null && data.Rows.Count > 0;
            }

            return data;
        }

        // Get reader for he current import. Used in Copy Values, Import from same file.
        public IDataReader GetDataReader()
        {
            return m_reader;
        }

        /// <summary>
        /// Returns this importer to its state before any source was set: the mapping is reset,
        /// results, station caches, imported table names and station groups are cleared, and the
        /// reader and path are dropped. Child importers in FileImporters are kept;
        /// ClearChildImporters removes them.
        /// </summary>
        public void ResetImport()
        {
            ResetMapping();
            // A new dictionary is assigned, so a results dictionary already returned by ImportSelf
            // is left untouched.
            m_importResults = new Dictionary<string, ITableImportResult>();
            m_stationIdNameList.Clear();
            m_stationList.Clear();
            m_alreadyImportedTableNames.Clear();
            m_reader = null;
            m_dataSourceFile = string.Empty;
            GroupsToAddNewStations = new List<string>();
            CoordinateTransformationNeeded = false;
            CoordinateVerificationNeeded = true;
            CancelImport = false;
            // The coordinate system falls back to the project's system each time the import is
            // reset.
            SourceCoordinateSystem = _importHelper.ProjectCoordinateSystem;
        }

        public void ClearChildImporters()
        {
            FileImporters.Clear();
        }

        public void ResetMapping()
        {
            // Does nothing when DataMapping has never been accessed, since there is no mapping to
            // reset yet.
            if (_dataMapping != null)
            {
                _dataMapping.Reset();
            }
        }

        /// <summary>
        /// This method and the next three pass their arguments straight to the import helper and
        /// add no logic of their own.
        /// </summary>
        public bool SourceDataIsDuplicatedInDatabase(DataTable sourceData, Field targetField)
        {
            return _importHelper.SourceDataIsDuplicatedInDatabase(sourceData, targetField);
        }

        public bool SourceDataHasExistingPK(DataTable sourceData, Data.Table targetTable)
        {
            return _importHelper.SourceDataHasExistingPK(sourceData, targetTable);
        }

        public void ConvertTableCoordinates(DataTable sourceData, string xField, string yField)
        {
            _importHelper.ConvertTableCoordinates(sourceData, xField, yField);
        }

        public List<ImportSettingsStore> GetSavedMappingSettings()
        {
            return _importHelper.GetImportSettings();
        }

        /// <summary>
        /// The format is detected from the content: text that does not begin with "&lt;?xml" is
        /// read as JSON ImportMappingSettings. When that JSON result is null, the same file is read
        /// again as a legacy XML list and converted.
        /// </summary>
        public ImportMappingSettings LoadImportSettings(string fileName)
        {
            string loadedData = File.ReadAllText(fileName);
            if (!loadedData.StartsWith("<?xml")) //if it does not start with <?xml it is json
            {
                var newSettings = JsonConvert.DeserializeObject<ImportMappingSettings>(loadedData);
                if (newSettings != null)
                    return newSettings;
            }

            // and then will be applied a transformation for compatibility when an importing on a new app version.

            List<ImportSettings> legacySettings = new List<ImportSettings>();
            // The legacy format is a serialized List<ImportSettings> holding one flat record per
            // mapped field; the file is opened a second time for this.
            XmlSerializer ser = new XmlSerializer(typeof(List<ImportSettings>));
            using (StreamReader sr = new StreamReader(fileName))
            {
                legacySettings = (List<ImportSettings>)ser.Deserialize(sr);
            }

            // A null list yields empty settings, which IsValidImportSettings reports as Empty.
            if (legacySettings == null)
            {
                return new ImportMappingSettings();
            }

            var settings = ConvertFromLegacyImportSettings(legacySettings);

            return settings;
        }

        /// <summary>
        /// Groups the flat legacy records by target table alias, taking the tables in order of
        /// their first appearance. For example, records (A,x), (B,y), (A,z) become table A with
        /// fields x and z, followed by table B with field y.
        /// </summary>
        private ImportMappingSettings ConvertFromLegacyImportSettings(List<ImportSettings> legacySettings)
        {
            ImportMappingSettings result = new ImportMappingSettings();

            var distinctTableAliasSettings = legacySettings.Select(s => s.TargetTableAlias).Distinct().ToList();
            foreach (var tableAlias in distinctTableAliasSettings)
            {
                TableMappingSettings tableMappingSettings = new TableMappingSettings
                                                            {
                                                                TargetTableAlias = tableAlias,
                                                                FieldsMappingSettings = new List<FieldMappingSettings>()
                                                            };

                // Each record carries its source column, source unit and target field alias into
                // one FieldMappingSettings entry.
                foreach (var settings in legacySettings.Where(s => s.TargetTableAlias.Equals(tableAlias, StringComparison.CurrentCultureIgnoreCase)).ToList())
                {
                    FieldMappingSettings fieldMappingSettings = new FieldMappingSettings
                                                                {
                                                                    SourceColumnName = settings.SourceFieldName,
                                                                    SourceUnit = settings.SourceUnit,
                                                                    TargetFieldAlias = settings.TargetFieldAlias
                                                                };
                    tableMappingSettings.FieldsMappingSettings.Add(fieldMappingSettings);
                }

                result.TableMappingSettings.Add(tableMappingSettings);
            }

            return result;
        }

        /// <summary>
        /// The checks run in order and the first failure is returned: no tables gives Empty, an
        /// alias unknown to the template gives InvalidTableAlias, and a source column missing from
        /// DataMapping.SourceTable gives DoenstMatchSource. A source table must therefore have been
        /// loaded into the mapping before this is called.
        /// </summary>
        public ImportSettingsState IsValidImportSettings(ImportMappingSettings settings)
        {
            if (settings == null || settings.TableMappingSettings.Count == 0)
            {
                return ImportSettingsState.Empty;
            }
            foreach (var tableMapSetting in settings.TableMappingSettings)
            {
                Data.Table mappedTable = ProjectTemplate.GetTableByAlias(tableMapSetting.TargetTableAlias);
                if (mappedTable == null)
                {
                    return ImportSettingsState.InvalidTableAlias;
                }
                foreach (var fieldMapSetting in tableMapSetting.FieldsMappingSettings)
                {
                    if (!DataMapping.SourceTable.Columns.Contains(fieldMapSetting.SourceColumnName))
                    {
                        return ImportSettingsState.DoenstMatchSource;
                    }
                }
            }
            return ImportSettingsState.MatchSource;
        }

        public void SaveImportSettings(string settingsName)
        {
            // Saves a snapshot of the current mapping under the given name through the helper.
            ImportMappingSettings importSettings = DataMapping.GetImportSettings();
            _importHelper.SaveImportSettings(importSettings, settingsName);
        }

        /// <summary>
        /// Returns false both when no table is mapped and when every mapped table is empty.
        /// </summary>
        public bool HasDataToBeImported()
        {
            foreach (var item in DataMapping.MappedTables)
            {
                if (item.Value.Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public GALMETRA.DataManagement.Core.Import.ImportSummary Import(IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            ImportSummary summary;
            ImportFileResult result;

            // This instance goes first in the list, followed by its children in dictionary order,
            // and all of them go through ImportChildren.
            if (IsMultiFileImport)
            {
                List<DataImport> lstImporters = new List<DataImport>() { this };
                lstImporters.AddRange(FileImporters.Values.ToArray());
                summary = ImportChildren(lstImporters, unambiguousStation, unambiguousSample);
            }
            else
            {
                // For a single file, the table results of ImportSelf are wrapped in one file
                // result for this source.
                summary = new ImportSummary();
                result = new ImportFileResult { Result = FileImportResult.Success, File = DataSourceFile };
                result.TableResults = ImportSelf(unambiguousStation, unambiguousSample);
                summary.Results.Add(result);
            }
            return summary;
        }

        /// <summary>
        /// Settings are taken once from this importer's mapping and every importer, including this
        /// one, is checked against them. A file with mapping errors is reported as MappingError and
        /// skipped while the others continue. An exception from ImportSelf is rethrown and stops
        /// the remaining files.
        /// </summary>
        private ImportSummary ImportChildren(List<DataImport> importers, IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            ImportMappingSettings mappingSettings = DataMapping.GetImportSettings();
            ImportSummary summary = new ImportSummary();

            foreach (DataImport dataImport in importers)
            {
                var validationResults = dataImport.ValidateMapping(mappingSettings);

                if (validationResults != null && validationResults.Count > 0)
                {
                    var errorResult = new ImportFileResult { Result = FileImportResult.MappingError, File = dataImport.DataSourceFile };
                    errorResult.ValidationErrors.AddRange(validationResults);
                    summary.Results.Add(errorResult);
                    continue;
                }

                // Mapped data is validated per file, and the stored user choices are then copied
                // onto logs of matching types so that each file is resolved without asking again.
                validationResults = dataImport.DataMapping.ValidateMappedData(unambiguousStation);
                foreach (var log in validationResults)
                {
                    if (ResolutionSettings.ContainsKey(log.ValidationLogResultActionRequiredType))
                    {
                        log.ValidationUserSelection = ResolutionSettings[log.ValidationLogResultActionRequiredType];
                    }
                }

                dataImport.ResolveProblems(validationResults);

                var result = new ImportFileResult { Result = FileImportResult.Success, File = dataImport.DataSourceFile };
                result.TableResults = dataImport.ImportSelf(unambiguousStation, unambiguousSample);
                // The file result is set by each table with failures, and later tables override
                // earlier ones. For example, table A with 3 failed and 5 imported gives
                // PartialSuccess, and a later table B with 2 failed and 0 imported turns the
                // result into DataError.
                foreach (var item in result.TableResults.Values)
                {
                    if (item.NumberOfFailedRecords > 0)
                    {
                        if (item.NumberOfImportedRecords > 0)
                        {
                            result.Result = FileImportResult.PartialSuccess;
                        }
                        else
                        {
                            result.Result = FileImportResult.DataError;
                        }
                    }
                }

                summary.Results.Add(result);
            }

            return summary;
        }

        /// <summary>
        /// Import existing data into database
        /// </summary>
        /// <returns>A dictionary of Table and ImportTableResult</returns>
        private Dictionary<string, ITableImportResult> ImportSelf(IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            Logger.LogMessage("Import In Progress...");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            try
            {
                // Everything written below, including stations created on the fly by GetStationId,
                // belongs to this transaction until it is committed or rolled back.
                _importHelper.BeginTransaction();
                m_hasRecordsWithProblems = false;
                m_importResults.Clear();
                m_alreadyImportedTableNames.Clear();
                // Both tables are looked up by name; a template without them makes the Alias
                // access throw, and the catch below rolls back and rethrows.
                Table stationTable = ProjectTemplate.GetTableByName("station");
                Table sampleTable = ProjectTemplate.GetTableByName("SYS_Sample");

                // Stations and samples have their own insert-or-update routines and are handled
                // first, so that later tables can resolve station and sample names to IDs already
                // in the database.
                if (DataMapping.MappedTables.Keys.Contains(stationTable.Alias))
                {
                    Logger.LogMessage("Importing stations...");
                    InsertOrUpdateStationsInStationTable(DataMapping.MappedTables[stationTable.Alias], unambiguousStation);
                    // The template names are recorded so that the generic loop below skips these
                    // two tables.
                    m_alreadyImportedTableNames.Add("station");
                    Logger.LogMessage(string.Format("Stations imported. Elapsed time (s): {0}", stopWatch.Elapsed.TotalSeconds));
                }

                if (DataMapping.MappedTables.Keys.Contains(sampleTable.Alias))
                {
                    Logger.LogMessage("Importing samples...");
                    InsertOrUpdateSamplesInSampleTable(DataMapping.MappedTables[sampleTable.Alias], unambiguousStation, unambiguousSample);
                    m_alreadyImportedTableNames.Add("SYS_Sample");
                    Logger.LogMessage(string.Format("Samples imported. Elapsed time (s): {0}", stopWatch.Elapsed.TotalSeconds));
                }

                // Cancellation is checked between tables here and between rows inside each import
                // routine. A table already imported as the parent of an earlier table is skipped.
                foreach (string mappedTableAlias in DataMapping.MappedTables.Keys)
                {
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    Table genericTable = ProjectTemplate.GetTableByAlias(mappedTableAlias);
                    if (!m_alreadyImportedTableNames.Contains(genericTable.Name))
                    {
                        Logger.LogMessage(string.Format("Importing [{0}] data...", genericTable));
                        ImportParentsAndTable(genericTable, unambiguousStation, unambiguousSample);
                        Logger.LogMessage(string.Format("[{0}] data imported. Elapsed time (s): {1}", genericTable, stopWatch.Elapsed.TotalSeconds));
                    }
                }
                // Progress is reported only once, as complete, after all tables have been
                // processed.
                FireImportProgressEvent(new ImportProgressEvent(100, 100));

                // Row failures alone do not throw: the transaction is rolled back only when
                // CancelOnFailure is set, and otherwise the rows that succeeded are committed.
                if (m_hasRecordsWithProblems)
                {
                    if (CancelOnFailure)
                    {
                        RollbackImport();
                        Logger.LogMessage("Imported was rollbacked because there were records with errors and user choose to cancel import on failure");
                    }
                    else
                    {
                        _importHelper.CommitTransaction();
                        Logger.LogMessage("Imported was committed");
                    }
                }
                else
                {
                    _importHelper.CommitTransaction();
                    Logger.LogMessage("Imported was committed");
                }

                if (UpdateParameterGroups)
                {
                    Parameters.UpdateAllAutoGroups();
                }
            }
            catch (OperationCanceledException)
            {
                RollbackImport();
                Logger.LogMessage("Imported was canceled!", LoggingLevel.Warning);
                throw;
            }
            catch (Exception e)
            {
                RollbackImport();
                Logger.LogException(e, "Unable to complete Import");
                throw;
            }
            finally
            {
                // Elapsed time is logged as hh:mm:ss plus hundredths, for example 1 h 2 min 3 s
                // 456 ms becomes 01:02:03.45.
                stopWatch.Stop();
                // Get the elapsed time as a TimeSpan value.
                TimeSpan ts = stopWatch.Elapsed;

                // Format and display the TimeSpan value.
                string elapsedTime = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}.{ts.Milliseconds / 10:00}";
                Logger.LogMessage(" - Total Import time => " + elapsedTime);
            }
            // The same dictionary this importer keeps is returned, so the next ImportSelf call on
            // this instance clears it.
            return m_importResults;
        }

        /// <summary>
        /// event to report import progress back to caller
        /// </summary>
        public event ImportProgress ImportProgressEvent;

        /// <summary>
        /// Update data based on user's selection
        /// </summary>
        public void ResolveProblems(IList<ValidationLog> problems)
        {
            // data table, parameter, and sample need extra attention since we need to delete mapped records
            foreach (ValidationLog log in problems.Where(oo => oo.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
            {
                // Tag holds the template table and Tag2 the duplicated rows; the as-casts give
                // null when a log carries other types.
                if (log.ValidationUserSelection == ValidationUserSelection.Reject)
                {
                    DataMapping.RemoveSourceDuplicates(log.Tag as Data.Table, log.Tag2 as DataTable);
                }
            }

            foreach (ValidationLog log in problems.Where(oo => oo.ValidationLogResultActionRequiredType != ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
            {
                // Duplicated station rows are removed whatever the user selected.
                if (log.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.StationNameDuplication_Remove)
                {
                    DataMapping.RemoveDuplicatedStationsFromStationDataTable(log.ValidationData);
                }
                else if (log.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject)
                {
                    if (log.ValidationUserSelection == ValidationUserSelection.Reject)
                    {
                        DataMapping.RemoveSourceDuplicates(log.Tag as Data.Table, log.Tag2 as DataTable);
                    }
                }
                else if (log.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.ListItem_AppendOrReject)
                {
                    // Append writes the unknown values into the field's list; any other choice
                    // removes the source records that use them, with the values read from the
                    // first column of ValidationData.
                    if (log.ValidationUserSelection == ValidationUserSelection.Append)
                    {
                        AddListItemsIntoDB(log);
                    }
                    else
                    {
                        List<string> duplicates = log.ValidationData.AsEnumerable().Select(col => col[0].ToString()).ToList();
                        DataMapping.RemoveRecordsWithInvalidListItems(log.Tag as Field, duplicates);
                    }
                }
                else if (log.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors)
                {
                    // Here Tag holds the alias of the mapped table whose failing rows are dropped.
                    DataMapping.RemoveMappedTableRowsWithErrors(log.Tag as String);
                }
                else if (log.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors)
                {
                    DataMapping.RemoveSourceTableRowsWithErrors();
                }
            }
        }

        /// <summary>
        /// Adds the values in the log's data table as new items of the field's list and writes them
        /// through the helper against the ViewListItem table. The log's own DataTable is changed in
        /// place: its first column is renamed and two columns are added.
        /// </summary>
        private void AddListItemsIntoDB(ValidationLog log)
        {
            // The tag must be the Field whose list receives the values; anything else throws.
            Field field = log.Tag as Field;
            if (field == null)
            {
                throw new ArgumentNullException("validation log tag is not a Field!");
            }
            // create a new list if missing 
            if (!field.ListId.HasValue)
            {
                // A field without a list gets one before its items are written.
                Lists.AddListToField(field);
            }
            // add invalid list items into db
            DataTable sourceTable = log.ValidationData;
            // Rows that already exist take each new column's DefaultValue, so every value gets the
            // field's list ID and is made visible.
            sourceTable.Columns[0].ColumnName = "Value";
            DataColumn idDataColumn = new DataColumn("List_Id", typeof(int))
            {
                DefaultValue = field.ListId
            };
            sourceTable.Columns.Add(idDataColumn);

            DataColumn visDataColumn = new DataColumn("Visible", typeof(bool))
            {
                DefaultValue = true
            };
            sourceTable.Columns.Add(visDataColumn);

            // The ViewListItem table comes from the global template service, not from
            // ProjectTemplate.
            Data.Table viewTable = BaseServices.TemplateService.Template.GetTableByName("ViewListItem");

            _importHelper.CommitTableChanges(viewTable, sourceTable);
        }
        #endregion Public methods

        #region Private methods

        // Rolls back the import transaction and clears the cached station lists.
        private void RollbackImport()
        {
            _importHelper.RollbackTransaction();
            // Cached IDs may point to stations created inside the rolled-back transaction, so both
            // station caches are emptied.
            m_stationIdNameList.Clear();
            m_stationList.Clear();
        }

        private void FireImportProgressEvent(ImportProgressEvent e)
        {
            // Subscribers are checked first, so raising the event with none attached does nothing.
            if (ImportProgressEvent != null)
                ImportProgressEvent(this, e);
        }

        /// <summary>
        /// Both substrings must be present, ignoring case. For example "Data
        /// Source=srv;Database=db" is a connection string, while "Server=srv;Database=db" is not
        /// and is treated as a file path.
        /// </summary>
        private static bool SourceIsConnectionString(string dataSource)
        {
            if (dataSource.ToLower().Contains("data source=") && dataSource.ToLower().Contains("database="))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Static so that callers can build a reader without an importer. A blank source gives
        /// null, a connection string gives a SQL Server reader, and files are matched on their
        /// extension ignoring case, so "wells.XLSX" gets the XLSX reader. Any other extension,
        /// including none, throws ArgumentException.
        /// </summary>
        public static IDataReader CreateDataReader(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                return null;
            }
            IDataReader reader;
            if (SourceIsConnectionString(dataSource))
            {
                reader = new SQLServerReader(dataSource);
            }
            else
            {
                string ext = Path.GetExtension(dataSource).TrimStart(new Char[] { '.' });

                switch (ext.ToLower())
                {
                    case "xls":
                        reader = new ExcelReader(dataSource);
                        break;

                    case "xlsx":
                    case "xlsm":
                        reader = new ExcelXLSXReader(dataSource);
                        break;

                    case "mdb":
                    case "accdb":
                        reader = new MSAccessReader(dataSource);
                        break;

                    case "txt":
                    case "csv":
                        reader = new TextDataReader(dataSource);
                        break;

                    default:
                        throw new ArgumentException(ext + " is not supported in this wizard");
                }
            }
            return reader;
        }

        /// <summary>
        /// Inserts data in the station table
        /// </summary>
        /// <param name="sourceTable">DataTable that contains station data to be imported</param>
        private void InsertOrUpdateStationsInStationTable(DataTable sourceTable, IStationDisambiguator unambiguousStation)
        {
            Data.Table genericTable = ProjectTemplate.GetTableByName("station");

            // Returns without writing anything when the table given is not named like the
            // template's station table.
            if (!sourceTable.TableName.Equals(genericTable.Name))
            {
                return;
            }
            // Converting from importTable's column names to station's table field names
            List<string> listStationColumns = new List<string>();

            Data.Field nameField = genericTable.GetFieldByName("Name");
            Data.Field stationIdField = genericTable.GetFieldByName("ID");

            // Builds the database column names in source column order, leaving out the duplicate
            // flag column. A source column with no matching field alias throws here, before the
            // row loop's try, so the exception reaches ImportSelf and rolls the import back.
            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                {
                    if (sourceTable.Columns[i].ColumnName == "zalnevex_internal_duplicated")
                    {
                        continue;
                    }
                }
                Field field = genericTable.GetFieldByAlias(sourceTable.Columns[i].ColumnName);
                listStationColumns.Add(field.Name);
            }

            // The position of the ID column among the mapped columns, or -1 when ID is not mapped.
            var idIndex = listStationColumns.IndexOf(stationIdField.Name);
            string stationNameColumnAlias = nameField.Alias;

            int rowIndex = 0;
            int inserts = 0, updates = 0;

            try
            {
                List<string> importedStationNames = new List<string>();
                Logger.LogVerbose(string.Format("Adding {0} stations...", sourceTable.Rows.Count));
                foreach (DataRow dataRow in sourceTable.Rows)
                {
                    // rowIndex is the 1-based position of this row in sourceTable, as
                    // AddImportTableResult expects.
                    rowIndex++;
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }
                    string stationName = string.Empty;

                    // need to replace row as not ID on Dtable due to ID required on GetNextID
                    if (DataMapping.MapStationIdsInsteadOfNames)
                    {
                        stationName = dataRow[stationIdField.Alias] as string;
                    }
                    else
                    {
                        stationName = dataRow[stationNameColumnAlias] as string;
                    }

                    // Keys are compared case-sensitively against those already handled in this
                    // call. For example, a second "W1" is skipped while "w1" is processed.
                    if (string.IsNullOrWhiteSpace(stationName) || importedStationNames.Contains(stationName))
                    {
                        continue;
                    }
                    List<object> objData = new List<object>(dataRow.ItemArray.ToList());
                    // remove extra column that is used to skip duplicated stations
                    if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                    {
                        // The flag value is dropped by position, so "zalnevex_internal_duplicated" must
                        // be the last column of the source table for objData to match
                        // listStationColumns.
                        objData.RemoveAt(objData.Count - 1); //remove last object ,which is 'zalnevex_internal_duplicated'
                    }

                    // insert station row into database if it is not a duplicated station
                    if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated") || !Convert.ToBoolean(dataRow["zalnevex_internal_duplicated"]))
                    {
                        try
                        {
                            // When matching by name, a new ID is generated for every row. The
                            // shared column list gains "ID" only once, while each row's value list
                            // gets its own leading ID.
                            if (!DataMapping.MapStationIdsInsteadOfNames)
                            {
                                //insert Station ID number, if not using the station_ID field to match with an existing Station
                                if (!listStationColumns.Contains("ID"))
                                {
                                    listStationColumns.Insert(0, "ID");
                                }
                                objData.Insert(0, _importHelper.GetNextStationId());
                            }

                            _importHelper.InsertDataIntoDB("station", listStationColumns.ToArray(), objData.ToArray());

                            //now link this station to the current project and current selected groups:
                            int justInsertedStationId = _importHelper.GetNextStationId() - 1; //retrieve the max+1 value
                            _importHelper.InsertDataIntoDB("pstation", new string[] { "ID", "SID" },
                                new object[] { _importHelper.CurrentProjectId, justInsertedStationId });

                            _importHelper.AddStationToGroups(justInsertedStationId, GroupsToAddNewStations);

                            inserts++;
                        }
                        catch (Exception e)
                        {
                            AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                            Logger.LogException(e, string.Format("unable to insert station '{0}'", stationName));
                        }
                    }
                    else
                    {
                        try
                        {
                            IStation updatedStation = null;
                            // In ID mode the key is parsed as an integer, and a non-numeric key
                            // throws FormatException, which is caught below as a failed row. In
                            // name mode the cached lookup is used.
                            if (DataMapping.MapStationIdsInsteadOfNames)
                            {
                                var stationId = Convert.ToInt32(stationName);
                                updatedStation = Stations.GetStationById(stationId, true);
                            }
                            else
                            {
                                updatedStation = GetStationOptimized(stationName, unambiguousStation);
                            }

                            //remove the station_Id FK data
                            if (idIndex > -1)
                            {
                                objData.RemoveAt(idIndex);
                            }
                            // Keeps the column list aligned with objData after the ID value is
                            // dropped. A copy is used so later rows keep the shared list intact.
                            var updateColumns = new List<string>(listStationColumns);
                            updateColumns.Remove(stationIdField.Name);

                            // The update is keyed by the found station's Id. When no station is
                            // found, updatedStation is null and the Id access throws, so the row
                            // is recorded as failed.
                            _importHelper.UpdateDataInDB("station", updateColumns.ToArray(), objData.ToArray(), new string[] { "ID" }, new object[] { updatedStation.Id });
                            updates++;
                        }
                        catch (Exception e)
                        {
                            AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                            Logger.LogException(e, string.Format("unable to update station '{0}'", stationName));
                        }
                    }
                    // The key is remembered even when its insert or update failed, so later rows
                    // with the same key are skipped.
                    importedStationNames.Add(stationName);
                }
                // Records the final counts for the table; without an error argument nothing is
                // added to the failure totals.
                AddImportTableResult(genericTable.Alias, inserts, updates);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage("Imported was canceled during InsertOrUpdateStationsInStationTable");
                throw;
            }
            catch (Exception e)
            {
                AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                Logger.LogException(e);
            }
            finally
            {
                Logger.LogMessage(string.Format("'{0}' station rows added and '{1}' updated out of '{2}'.",
                    inserts, updates, sourceTable.Rows.Count));
            }
        }

        /// <summary>
        /// Inserts data in the sample table
        /// </summary>
        /// <param name="sourceTable">DataTable that contains sample data to be imported</param>
        private void InsertOrUpdateSamplesInSampleTable(DataTable sourceTable, IStationDisambiguator stationDisambiguator, ISampleDisambiguator unambiguousSample)
        {
            Data.Table genericTable = ProjectTemplate.GetTableByName("SYS_Sample");

            if (!sourceTable.TableName.Equals(genericTable.Name))
            {
                return;
            }
            // Converting from importTable's column names to sample's table field names
            List<string> listColumns = new List<string>();

            Field nameField = genericTable.GetFieldByName("Name");
            Field idField = genericTable.GetFieldByName("Id");
            Field stationField = genericTable.GetFieldByName("Station");

            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                {
                    if (sourceTable.Columns[i].ColumnName == "zalnevex_internal_duplicated")
                    {
                        continue;
                    }
                }
                Field field = genericTable.GetFieldByAlias(sourceTable.Columns[i].ColumnName);
                listColumns.Add(field.Name);
            }

            // The Station column must be mapped: with an index of -1 the indexing below throws
            // inside the outer try, so the whole sample table stops at the first row.
            var stationIdIndex = listColumns.IndexOf(stationField.Name);

            string sampleNameColumnAlias = nameField.Alias;
            int rowIndex = 0;
            int inserts = 0, updates = 0;

            try
            {
                List<string> importedSampleNames = new List<string>();
                Logger.LogVerbose(string.Format("Adding {0} samples...", sourceTable.Rows.Count));
                foreach (DataRow dataRow in sourceTable.Rows)
                {
                    // rowIndex is the 1-based position of this row in sourceTable.
                    rowIndex++;
                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }
                    string sampleName = string.Empty;
                    // The sample name is always read from the name column, whatever the station
                    // matching mode.
                    sampleName = dataRow[sampleNameColumnAlias] as string;
                    if (string.IsNullOrWhiteSpace(sampleName) || importedSampleNames.Contains(sampleName))
                    {
                        continue;
                    }
                    List<object> objData = new List<object>(dataRow.ItemArray.ToList());

                    // remove extra column that is used to skip duplicated samples
                    if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                    {
                        objData.RemoveAt(objData.Count - 1); //remove last object ,which is 'zalnevex_internal_duplicated'
                    }

                    // The station name or ID is replaced by a database ID, and GetStationId
                    // creates a station for a value it cannot find, even when this row fails
                    // afterwards.
                    objData[stationIdIndex] = GetStationId(objData[stationIdIndex].ToString(), stationDisambiguator);

                    // insert sample row into database if it is not a duplicated sample
                    if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated") || !Convert.ToBoolean(dataRow["zalnevex_internal_duplicated"]))
                    {
                        try
                        {
                            _importHelper.InsertDataIntoDB("SYS_Sample", listColumns.ToArray(), objData.ToArray());
                            inserts++;
                        }
                        catch (Exception e)
                        {
                            AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                            Logger.LogException(e, string.Format("unable to insert sample '{0}'", sampleName));
                        }
                    }
                    else
                    {
                        try
                        {
                            ISample updatedSample = null;
                            var updateColumns = new List<string>(listColumns);
                            // In ID mode the sample name value is parsed as the sample Id and used
                            // to load the sample. The Id column is then removed from both lists at
                            // the same position, so the update does not write the key column.
                            if (DataMapping.MapStationIdsInsteadOfNames)
                            {
                                int stationId = Convert.ToInt32(sampleName);
                                updatedSample = Samples.GetSampleById(stationId);
                                int idColumnIndex = updateColumns.IndexOf(idField.Name);
                                if (idColumnIndex > -1)
                                {
                                    updateColumns.RemoveAt(idColumnIndex);
                                    objData.RemoveAt(idColumnIndex);
                                }
                            }
                            else
                            {
                                updatedSample = GetSampleOptimized(sampleName, unambiguousSample);
                            }
                            // The existing sample's Id is the update key; a sample that cannot be
                            // found throws here and the row is recorded as failed.
                            _importHelper.UpdateDataInDB("SYS_Sample", updateColumns.ToArray(), objData.ToArray(), new string[] { "Id" }, new object[] { updatedSample.Id });
                            updates++;
                        }
                        catch (Exception e)
                        {
                            AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                            Logger.LogException(e, string.Format("unable to update sample '{0}'", sampleName));
                        }
                    }
                    importedSampleNames.Add(sampleName);
                }
                AddImportTableResult(genericTable.Alias, inserts, updates);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage("Imported was canceled during InsertOrUpdateSamplesInSampleTable");
                throw;
            }
            catch (Exception e)
            {
                AddImportTableResult(genericTable.Alias, inserts, updates, e.Message, rowIndex);
                Logger.LogException(e);
            }
            finally
            {
                Logger.LogMessage(string.Format("'{0}' sample rows added and '{1}' updated out of '{2}'.",
                    inserts, updates, sourceTable.Rows.Count));
            }
        }

        /// <summary>
        /// Imports the table and its parents
        /// </summary>
        private void ImportParentsAndTable(Data.Table table, IStationDisambiguator stationDisambiguator, ISampleDisambiguator sampleDisambiguator)
        {
            foreach (Data.Table parent in table.GetParentTables())
            {
                if (!m_alreadyImportedTableNames.Contains(parent.Name))
                {
                    ImportParentsAndTable(parent, stationDisambiguator, sampleDisambiguator);
                }
            }
            ImportTable(table, stationDisambiguator, sampleDisambiguator);
            m_alreadyImportedTableNames.Add(table.Name);
        }

        /// <summary>
        /// Replaces the sample names and parameter columns of the mapped sample analysis table with their database ids
        /// </summary>
        private bool UpdateFKsForSampleAnalysis(ISampleDisambiguator sampleDisambiguator)
        {
            // No need to process if it's not Sample Analysis table (ex. multi-site table)
            if (!IsSampleAnalysisTableMapped)
            {
                return true;
            }
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                Logger.LogVerbose("executing UpdateFKsForSampleAnalysis...");

                // check if we have records in mapped table
                var mappedTable = DataMapping.MappedTables[KnownTables.SampleAnalysis.Alias];
                if (mappedTable.Rows.Count == 0)
                {
                    Logger.LogMessage(
                        "DataImport. Sample Analysis table is empty. Make sure your data source is not filterd.",
                        LoggingLevel.Error);
                    return false;
                }

                // The parameter unit column is only used during mapping and is dropped before the
                // names are matched to fields.
                if (mappedTable.Columns.Contains("colParameterUnit"))
                {
                    mappedTable.Columns.Remove("colParameterUnit");
                }

                string[] colsNames = GetAllMappedFieldNames(KnownTables.SampleAnalysis, mappedTable);

                string sampleIdField = KnownFields.SampleAnalysis.SampleId.Name;
                string sampleIdAlias = KnownFields.SampleAnalysis.SampleId.Alias;

                if (!colsNames.Contains(sampleIdField))
                {
                    AddImportTableResult(KnownTables.SampleAnalysis.Alias, 0, 0, Core.Properties.Resources.SampleAnalysisImportFailed);
                    return false;
                }

                // Sample FK Dic matching all sample ids and names that are in the sms table column
                List<string> sampleIDs = mappedTable.AsEnumerable().Select(r => r.Field<string>(sampleIdAlias)).Distinct().ToList();

                DataTable sampleDataTable = _importHelper.GetSamplesFromNames(sampleIDs);
                var samplesFkDic = new Dictionary<string, Int64>(StringComparer.OrdinalIgnoreCase);

                // Fewer database rows than names means some name has no sample. For example, names
                // S1, S2 and S3 returning only two rows fail the whole table with a single result
                // entry.
                if (sampleDataTable.Rows.Count < sampleIDs.Count)
                {
                    AddImportTableResult(KnownTables.SampleAnalysis.Alias, 0, 0, Core.Properties.Resources.SampleAnalysisImportFailed);
                    return false;
                }
                // More rows than names means some names exist several times in the database. The
                // first row for a name supplies its ID, and each further row for that name asks
                // the disambiguator to choose among all samples of that name, overwriting the
                // entry.
                if (sampleDataTable.Rows.Count > sampleIDs.Count)
                {
                    //means there are samples with matching names found in db
                    var dicDuplicates = new Dictionary<string, int>();
                    foreach (DataRow row in sampleDataTable.AsEnumerable()) //each row in db having matching name
                    {
                        String strName = row[0].ToString();
                        if (!samplesFkDic.ContainsKey(strName))
                        {
                            samplesFkDic.Add(strName, Convert.ToInt32(row[1]));
                        }
                        else
                        {
                            if (dicDuplicates.ContainsKey(strName))
                            {
                                samplesFkDic[strName] = dicDuplicates[strName];
                            }
                            else
                            {
                                List<ISample> samples = _importHelper.GetSamplesByName(strName);
                                if (samples?.Count <= 1)
                                {
                                    throw new InvalidOperationException("How did it end up here if not duplicated?");
                                }
                                ISample unambiguousSample = sampleDisambiguator.GetUnambiguousSample(samples);
                                samplesFkDic[strName] = unambiguousSample.Id;
                            }
                        }
                    }
                }
                else
                {
                    // With exactly one row per name, each name maps directly to its sample ID.
                    foreach (DataRow row in sampleDataTable.AsEnumerable()) //each row in db having matching name
                    {
                        samplesFkDic.Add(row[0].ToString(), Convert.ToInt64(row[1]));
                    }
                }

                // The IDs go into a temporary column that later takes over the sample column's
                // alias. Rows whose name has no dictionary entry keep DBNull there.
                string fkFieldNameOnChemDB = sampleIdField + "FK";
                mappedTable.Columns.Add(fkFieldNameOnChemDB, typeof(int));

                foreach (DataRow row in mappedTable.Rows)
                {
                    string sampleName = row[sampleIdAlias].ToString().Trim();
                    if (samplesFkDic.ContainsKey(sampleName))
                    {
                        row[fkFieldNameOnChemDB] = samplesFkDic[sampleName];
                    }
                    else
                    {
                        Logger.LogVerbose("UpdateFKsForSampleAnalysis - Dictionary doesn't include '" + sampleName + "'");
                    }
                }

                // Remove Sample column as it is no longer required
                mappedTable.AcceptChanges();
                // After the name column is removed, the ID column is renamed to the sample alias,
                // so the field mapping stays the same while the values are now IDs.
                mappedTable.Columns.Remove(sampleIdAlias);

                // rename fk column with real sample id field name
                mappedTable.Columns[fkFieldNameOnChemDB].ColumnName = sampleIdAlias;

                // rename parameter column so system recognize this column can be inserted into db sms table
                mappedTable.Columns.Remove(KnownFields.SampleAnalysis.ParameterId.Alias);
                // The parameter column is replaced the same way by "colParameterIdPK", which must
                // already be present in the mapped table.
                mappedTable.Columns["colParameterIdPK"].ColumnName = KnownFields.SampleAnalysis.ParameterId.Alias;
            }
            finally
            {
                stopWatch.Stop();
                Logger.LogVerbose(string.Format("UpdateFKsForSampleAnalysis - Time elapsed = {0} (seconds)", stopWatch.Elapsed.TotalSeconds));
            }
            return true;
        }

        /// <summary>
        /// Imports the mapped data of a table into the database
        /// </summary>
        /// <param name="table">Table whose mapped data is imported</param>
        private void ImportTable(Data.Table table, IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            if (table == null)
            {
                throw new ArgumentNullException("Cannot import Null table");
            }
            if (!DataMapping.MappedTables.Keys.Contains(table.Alias))
            {
                Logger.LogMessage(string.Format("Tried to import table '{0}' but it was not mapped", table.Alias), LoggingLevel.Error);
                return;
            }
            Logger.LogVerbose("ImportTable('" + table.Name + "')");

            bool isSampleAnalysisTable = table.IsSampleAnalysisTable();

            // The key rewrite must run before the mapped table is read below, since it reshapes
            // that table's columns; false skips the table.
            if (isSampleAnalysisTable)
            {
                if (!UpdateFKsForSampleAnalysis(unambiguousSample))
                {
                    return;
                }
            }

            DataTable mappedTable = DataMapping.MappedTables[table.Alias];
            string[] colsNames = GetAllMappedFieldNames(table, mappedTable);
            bool isSampleTable = table.IsSampleTable();
            // For the sample table the sample name acts as a key, so existing samples are updated
            // by name.
            string sampleNameField = KnownFields.Sample.Name.Name;

            int rowIndex = 0;
            int inserts = 0, updates = 0;

            try
            {
                Logger.LogMessage(string.Format("Adding {0} records into table '{1}'...", mappedTable.Rows.Count, table.Name));
                foreach (DataRow dataRow in mappedTable.Rows)
                {
                    rowIndex++;

                    if (CancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    List<object> pkData = new List<object>();
                    List<string> pkColNames = new List<string>();
                    object[] rowItemArray = new object[colsNames.Length];
                    for (int i = 0; i < colsNames.Length; i++)
                    {
                        Field field = table.GetFieldByName(colsNames[i]);
                        // Station foreign keys are resolved to IDs, and GetStationId creates
                        // stations that do not exist yet.
                        if (field.IsStationFK())
                        {
                            // dataRow is read by position i, but colsNames comes from
                            // GetAllMappedFieldNames, which skips columns that have no template
                            // field. Positions only line up when every column of the mapped table
                            // maps to a field, in the same order.
                            rowItemArray[i] = GetStationId(dataRow[i].ToString(), unambiguousStation);
                        }
                        else
                        {
                            rowItemArray[i] = dataRow[i];
                        }

                        // The key columns are the template primary key fields, plus the sample
                        // Name for the sample table, plus parameter and sample IDs for the sample
                        // analysis table. For example, a sample analysis row is matched on its
                        // sample ID and parameter ID together with any primary key fields.
                        if (field.PartOfPrimaryKey
                            || (isSampleTable && field.Name.Equals(sampleNameField, StringComparison.CurrentCultureIgnoreCase))
                            || (isSampleAnalysisTable
                                && (field.Name.Equals(KnownFields.SampleAnalysis.ParameterId.Name, StringComparison.CurrentCultureIgnoreCase)
                                    || field.Name.Equals(KnownFields.SampleAnalysis.SampleId.Name, StringComparison.CurrentCultureIgnoreCase))))
                        {
                            pkColNames.Add(field.Name);
                            pkData.Add(rowItemArray[i]);
                        }
                    }
                    try
                    {
                        if (table.PKIsIdentityField() && !DataMapping.IsIdentityPKMapped(table) && !isSampleTable && !isSampleAnalysisTable)
                        {
                            _importHelper.InsertDataIntoDB(table.Name, colsNames, rowItemArray);
                            inserts++;
                        }
                        else
                        {
                            // Any existing row with the same key values is updated in place;
                            // otherwise the row is inserted.
                            if (_importHelper.SelectFromTable(table.Name, pkColNames.ToList(), pkData).Rows.Count == 0)
                            {
                                _importHelper.InsertDataIntoDB(table.Name, colsNames, rowItemArray);
                                inserts++;
                            }
                            else
                            {
                                _importHelper.UpdateDataInDB(table.Name, colsNames, rowItemArray, pkColNames.ToArray(), pkData.ToArray());
                                updates++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed row is recorded against its 1-based position, and the loop goes
                        // on with the next row.
                        AddImportTableResult(table.Alias, inserts, updates, e.Message, rowIndex);
                        Logger.LogException(e, string.Format("'{0}' could not be imported into '{1}'", string.Join(";", rowItemArray), table.Name));
                    }
                }

                AddImportTableResult(table.Alias, inserts, updates);
            }
            catch (OperationCanceledException)
            {
                Logger.LogVerbose("Imported was canceled during ImportTable '" + table.Name + "'");
                throw;
            }
            catch (Exception e)
            {
                AddImportTableResult(table.Alias, inserts, updates, e.Message, rowIndex);
                Logger.LogException(e, "Could not import data for table " + table.Name);
            }
            finally
            {
                Logger.LogVerbose(string.Format("'{0}' rows added and '{1}' updated out of '{2}' into table '{3}'",
                    inserts, updates, mappedTable.Rows.Count, table.Name));
            }
        }

        /// <summary>
        /// Resolves a station value to an ID and creates the station when it cannot be found. In ID
        /// mode "17" is parsed and checked; if station 17 is missing it is created with ID 17 and
        /// the name "Station17". A non-numeric value in ID mode, or an unknown name in name mode,
        /// creates a station with the next free ID under that exact name.
        /// </summary>
        private int? GetStationId(string stationName, IStationDisambiguator unambiguousStation)
        {
            int? stationId = null;
            bool stationNotFound = false;
            if (DataMapping.MapStationIdsInsteadOfNames)
            {
                try
                {
                    stationId = Convert.ToInt32(stationName);
                    if (Stations.GetStationById(stationId.Value, true) == null)
                    {
                        stationNotFound = true;
                    }
                }
                catch
                {
                    stationId = null;
                    stationNotFound = true;
                }
            }
            else
            {
                stationId = GetStationIdOptimized(stationName, unambiguousStation);
                if (!stationId.HasValue)
                {
                    stationNotFound = true;
                }
            }

            if (stationNotFound)
            {
                int id = -1;
                if (DataMapping.MapStationIdsInsteadOfNames && stationId.HasValue)
                {
                    id = AddNewStation("Station" + stationName, stationId.Value);
                }
                else
                {
                    id = AddNewStation(stationName);
                }

                return id;
            }

            return stationId;
        }

        /// <summary>
        /// Caches stations to prevent multiple database calls. Keeps a records of stations
        /// that have already been retrieved from the database.
        /// </summary>
        public int? GetStationIdOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            // The cache is keyed by the name stored in the database and compared
            // case-insensitively, so a lookup of "WELL-1" also serves later rows written "well-1".
            // Names that are not found are not cached, so each of their lookups reaches the helper
            // again.
            if (m_stationIdNameList.Keys.Contains(stationName))
            {
                return m_stationIdNameList[stationName];
            }

            var station = _importHelper.GetStationByName(stationName, unambiguousStation);
            if (station == null)
            {
                return null;
            }
            m_stationIdNameList[station.Name] = station.Id;
            return station.Id;
        }

        /// <summary>
        /// Returns the full station for updates. It caches under the stored name with
        /// case-sensitive keys and does not cache misses.
        /// </summary>
        private IStation GetStationOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            if (m_stationList.Keys.Contains(stationName))
            {
                return m_stationList[stationName];
            }

            var station = _importHelper.GetStationByName(stationName, unambiguousStation);
            if (station == null)
            {
                return null;
            }
            m_stationList.Add(station.Name, station);
            return station;
        }

        /// <summary>
        /// Sample counterpart of GetStationOptimized; the disambiguator is used by the helper when
        /// a name matches several samples.
        /// </summary>
        private ISample GetSampleOptimized(string sampleName, ISampleDisambiguator unambiguousSample)
        {
            if (m_sampleList.Keys.Contains(sampleName))
            {
                return m_sampleList[sampleName];
            }

            var sample = _importHelper.GetSampleByName(sampleName, unambiguousSample);
            if (sample == null)
            {
                return null;
            }
            m_sampleList.Add(sample.Name, sample);
            return sample;
        }

        private int AddNewStation(string stationName)
        {
            // The new ID is taken from the helper's next free station ID.
            var stationId = _importHelper.GetNextStationId();
            return AddNewStation(stationName, stationId);
        }

        /// <summary>
        /// Writes only the ID and Name columns and links the station to the current project; unlike
        /// rows from the station import, it is not added to GroupsToAddNewStations.
        /// </summary>
        private int AddNewStation(string stationName, int stationId)
        {
            string[] columns = new string[2];
            object[] values = new object[2];
            columns[0] = "ID";
            columns[1] = "Name";
            values[0] = stationId;
            values[1] = stationName;
            _importHelper.InsertDataIntoDB("station", columns, values);

            //now also link this station to the current project:
            _importHelper.InsertDataIntoDB("pstation", new string[] { "ID", "SID" },
                                        new object[] { _importHelper.CurrentProjectId, stationId });

            return stationId;
        }

        /// <summary>
        /// Get the template field names of the mapped table's columns.
        /// </summary>
        /// <param name="primaryKeyFieldsOnly">if true, returns only Primary Key fields</param>
        /// <returns>list of field names</returns>
        private string[] GetAllMappedFieldNames(Data.Table tempTable, DataTable mappedTable, bool primaryKeyFieldsOnly = false)
        {
            List<string> mappedColNames = new List<string>();
            if (primaryKeyFieldsOnly && tempTable.IsStationTable())
            {
                mappedColNames.Add("Name");
            }
            else
            {
                for (int i = 0; i < mappedTable.Columns.Count; i++)
                {
                    Field field = tempTable.GetFieldByAlias(mappedTable.Columns[i].ColumnName);
                    if (field == null)
                    {
                        continue;
                    }

                    if (primaryKeyFieldsOnly)
                    {
                        if (field.PartOfPrimaryKey)
                        {
                            mappedColNames.Add(field.Name);
                        }
                    }
                    else
                    {
                        mappedColNames.Add(field.Name);
                    }
                }
            }
            return mappedColNames.ToArray();
        }

        /// <summary>
        /// Adds an ImportTableResult to the list of results
        /// </summary>
        /// <param name="tableAlias">Alias of the table the results apply to</param>
        /// <param name="inserts">The number of inserts for the table</param>
        /// <param name="updates">The number of updates for the table</param>
        /// <param name="importExceptionMessage">If an exception occurred, the exception message along with the record in error, will be logged in the results</param>
        /// <param name="rowWithErrorIndex">If an exception occurred, record or row index where it occured</param>
        private void AddImportTableResult(string tableAlias, int inserts, int updates, string importExceptionMessage = null, int rowWithErrorIndex = -1)
        {
            ITableImportResult tableResult;
            if (m_importResults.ContainsKey(tableAlias))
            {
                tableResult = m_importResults[tableAlias];
            }
            else
            {
                tableResult = new TableImportResult();
                tableResult.TableName = tableAlias;
            }

            tableResult.NumberOfInserts = inserts;
            tableResult.NumberOfUpdates = updates;
            DataTable mappedDataTable = DataMapping.MappedTables[tableAlias];
            // The mapped table for the alias must exist, since its row count and columns are read
            // for every result.
            tableResult.NumberOfSourceRecords = mappedDataTable.Rows.Count;

            if (!string.IsNullOrWhiteSpace(importExceptionMessage) || rowWithErrorIndex != -1)
            {
                m_hasRecordsWithProblems = true;
                tableResult.NumberOfFailedRecords++;
                // All callers pass a 1-based index. Raising 0 to 1 makes an error raised before
                // the first row resolve to Rows[0].
                if (rowWithErrorIndex <= 0)
                {
                    rowWithErrorIndex = 1;
                }
                // The row index is 1-based against the mapped table. For example, a failure on the
                // third station row copies Rows[2], which matches because the station and sample
                // routines are given the mapped table itself.
                DataRow errorRecord = mappedDataTable.Rows[rowWithErrorIndex - 1];

                DataTable errorTable;
                // The check runs before this call stores the result, so a table's first error
                // always gets a new error table with ErrorColumn followed by copies of the mapped
                // columns.
                if (m_importResults.ContainsKey(tableAlias))
                {
                    errorTable = m_importResults[tableAlias].ImportingErrors;
                }
                else
                {
                    errorTable = new DataTable();
                    errorTable.Columns.Add("ErrorColumn", typeof(string));
                    errorTable.Columns["ErrorColumn"].Caption = Core.Properties.Resources.Error;
                    foreach (DataColumn colName in mappedDataTable.Columns)
                    {
                        var col = errorTable.Columns.Add(colName.ColumnName, colName.DataType);
                        col.Caption = colName.Caption;
                    }
                }

                DataRow newRow = errorTable.NewRow();
                var errorMsg = importExceptionMessage;
                // The SQL Server geography error is replaced by a message about coordinate
                // conversion, and line breaks are flattened so the message fits in one cell.
                if (errorMsg.Contains(@"A .NET Framework error occurred during execution of user-defined routine or aggregate ""geography"""))
                {
                    errorMsg = "Could not convert X/Y coordinate to appropriate Lat/Long coordinate.";
                }
                newRow["ErrorColumn"] = errorMsg.Replace(Environment.NewLine, " ");
                foreach (DataColumn colName in mappedDataTable.Columns)
                {
                    newRow[colName.ColumnName] = errorRecord[colName.ColumnName];
                }
                errorTable.Rows.Add(newRow);

                tableResult.ImportingErrors = errorTable;
            }
            m_importResults[tableAlias] = tableResult;
        }

        #endregion Private methods

        #region Helpers

        /// <summary>
        /// Collects mapping problems in a fixed order: the sample analysis parameter unit and value
        /// checks when that table is mapped, then required fields, fields and units for the project
        /// coordinate type, type mismatches and consistency with the optional saved settings. Each
        /// check gets the number of logs found so far. Absent problems add nothing, so an empty
        /// list means the mapping is valid.
        /// </summary>
        public List<ValidationLog> ValidateMapping(ImportMappingSettings settings = null)
        {
            var validationResult = new List<ValidationLog>();

            var stopWatch = new Stopwatch();
            stopWatch.Start();
            if (IsSampleAnalysisTableMapped)
            {
                // The mapping is cast to its sample analysis interface for the two checks that
                // only apply to sample imports.
                var outSampleData = this.DataMapping as IDataMappingSampleAnalysis;
                var valLog = outSampleData.ValidateSampleImportParameterUnitSourceColumnNameMapping();
                if (valLog != null)
                {
                    validationResult.Add(valLog);
                }
                valLog = outSampleData.ValidateSampleImportValueMappedMapping();
                if (valLog != null)
                {
                    validationResult.Add(valLog);
                }
            }

            var vlog = DataMapping.ValidateRequiredFieldAreMapped(validationResult.Count);
            if (vlog != null)
            {
                validationResult.Add(vlog);
            }

            stopWatch.Stop();
            TimeSpan ts = stopWatch.Elapsed;
            string elapsedTime = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}.{ts.Milliseconds / 10:00}";
            Logger.LogMessage("ValidateRequiredFieldAreMapped time => " + elapsedTime);

            // The stopwatch is stopped and restarted without a reset, so each logged time is
            // cumulative since the first start.
            stopWatch.Start();
            var coord = _importHelper.ProjectCoordinateSystem.CoordinateType;
            vlog = DataMapping.ValidateFieldAndUnitsAreMapped(validationResult.Count, coord);
            if (vlog != null)
            {
                validationResult.Add(vlog);
            }

            stopWatch.Stop();
            ts = stopWatch.Elapsed;
            elapsedTime = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}.{ts.Milliseconds / 10:00}";
            Logger.LogVerbose("ValidateFieldAndUnitsAreMapped time => " + elapsedTime);

            stopWatch.Start();

            vlog = DataMapping.ValidateMappedTypesMismatch(validationResult.Count);
            if (vlog != null)
            {
                validationResult.Add(vlog);
            }

            stopWatch.Stop();

            var validationLog = DataMapping.VerifyConsistency(settings);
            if (validationLog != null)
            {
                validationResult.Add(validationLog);
            }

            ts = stopWatch.Elapsed;
            elapsedTime = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}.{ts.Milliseconds / 10:00}";
            Logger.LogVerbose("ValidateMappedTypesMismatch time => " + elapsedTime);

            return validationResult;
        }

        /// <summary>
        /// This importer's file comes first when set, followed by the child paths in dictionary
        /// order.
        /// </summary>
        public List<string> AllSourceFiles
        {
            get
            {
                List<string> files = new List<string>();
                if (!string.IsNullOrWhiteSpace(m_dataSourceFile))
                {
                    files.Add(m_dataSourceFile);
                }
                foreach (string child in FileImporters.Keys)
                {
                    files.Add(child);
                }
                return files;
            }
        }

        /// <summary>
        /// Index 0 is this importer and index n is the n-th child; an index past the last child
        /// makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public DataImport GetImporter(int index)
        {
            if (index == 0)
            {
                return this;
            }
            return FileImporters.Values.ElementAt(index - 1);
        }

        /// <summary>
        /// Paths are compared ignoring case through ToLower. The result is null for a blank name,
        /// when this importer has no file, or when no file matches.
        /// </summary>
        public DataImport GetImporter(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || string.IsNullOrWhiteSpace(m_dataSourceFile))
            {
                return null;
            }
            if (fileName.ToLower().Equals(m_dataSourceFile.ToLower()))
            {
                return this;
            }
            foreach (var file in FileImporters.Keys)
            {
                if (fileName.ToLower().Equals(file.ToLower()))
                {
                    return FileImporters[file];
                }
            }
            return null;
        }

        /// <summary>
        /// Loads this importer's source into its mapping and copies this reader's settings onto
        /// each child's reader before reading the child's data, so every file is read the same way.
        /// m_reader must be set, and each child must have a reader from AddFile.
        /// </summary>
        public void SyncFileImporters()
        {
            Logger.LogVerbose(string.Format("Syncing {0} file importers", FileImporters.Count));
            DataMapping.SourceTable = m_reader.ReadData();
            foreach (var file in FileImporters.Keys)
            {
                DataImport fileImporter = FileImporters[file];
                // Children share the parent's source coordinate system, so their coordinates are
                // interpreted alike.
                fileImporter.SourceCoordinateSystem = this.SourceCoordinateSystem;

                IDataReader reader = fileImporter.GetDataReader();
                reader.CopySettings(this.m_reader); //so that columns are read correctly in case table mapping is commited
                fileImporter.DataMapping.SourceTable = reader.ReadData();
            }
        }

        /// <summary>
        /// Creates a mapping table from saved settings
        /// </summary>
        public DataTable CreateMappingTable(Data.Table tableTemplate, ImportMappingSettings savedMapping)
        {
            // Goes through the field rather than the property, so DataMapping must already have
            // been created by an earlier access.
            return _dataMapping.CreateMappingTable(tableTemplate, savedMapping);
        }

        /// <summary>
        /// Rebuilds this importer's mapped tables and then makes each child mirror them. Settings
        /// are captured before the rebuild, and each child's mapping is reset, given one mapping
        /// table per parent alias from those settings, given the parent's station matching and
        /// duplicate-check flags, and rebuilt.
        /// </summary>
        public void SyncDataMapping()
        {
            var mappingSettings = _dataMapping.GetImportSettings();
            _dataMapping.CreateMappedTables();
            foreach (var fileImporter in this.FileImporters.Values)
            {
                // Accessing fileImporter.DataMapping here creates the child's mapping if needed,
                // which CreateMappingTable below depends on.
                fileImporter.DataMapping.Reset();
                foreach (var fileAlias in _dataMapping.MappingTables.Keys)
                {
                    Data.Table table = fileImporter.ProjectTemplate.GetTableByAlias(fileAlias);
                    fileImporter.CreateMappingTable(table, mappingSettings);
                }
                fileImporter.DataMapping.MapStationIdsInsteadOfNames = _dataMapping.MapStationIdsInsteadOfNames;
                fileImporter.DataMapping.SkipDuplicateCheck = _dataMapping.SkipDuplicateCheck;
                fileImporter.DataMapping.CreateMappedTables();
            }
        }

        #endregion Helpers
    }
}
