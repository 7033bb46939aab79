/*
 * Imports tabular data from .xls, .xlsx, .mdb, .accdb, .txt or .csv files, or from a database
 * connection string, into the project database through one shared instance. The DataSource string
 * selects a reader and ReadData fills it. DataMapping holds the mapped tables, keyed by target
 * table alias, and changing the source or the selected table resets that mapping. Import opens a
 * transaction, writes the station table first, then imports each other mapped table after its
 * parent tables, creating missing stations and turning sample names into sample ids on the way.
 * Row failures are collected per table in result objects with error tables, and the transaction is
 * rolled back on cancellation, on an unhandled error, or when a row failed and CancelOnFailure is
 * set. Mapping settings are saved as JSON and can be loaded from JSON or from an older XML list
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.DataSourceReader.Constants;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Keeps the whole import session as mutable state on one instance: reader, mapping, station
    /// caches and results persist across calls until ResetImport, so an unrelated import needs a
    /// reset or a new DataSource first.
    /// </summary>
    public class DataImport : IDataImport
    {
        private const int FAKE_STATION_ID = -999;

        /// <summary>
        /// GetSavedMappingSettings lists only files with this extension, and SaveImportSettings
        /// gives it to every file it writes.
        /// </summary>
        private const string IMPORT_SETTINGS_EXTENSION = ".dts"; //previously known as .ims

        /// <summary>
        /// Created on first access of Instance; the constructor is private, so every caller shares
        /// this object and its state.
        /// </summary>
        private static DataImport m_instance;

        private string m_dataSource = String.Empty;
        /// <summary>
        /// Keyed by target table alias. Import returns this dictionary itself and clears it at the
        /// start of the next run, while ResetImport swaps in a new one.
        /// </summary>
        private Dictionary<string, IDataImportResult> m_importResults = new Dictionary<string, IDataImportResult>();

        private IDataReader m_reader;
        /// <summary>
        /// Station name to id cache for GetStationIdOptimized, compared ignoring case in the
        /// current culture; it is cleared by ResetImport and whenever the import transaction rolls
        /// back.
        /// </summary>
        private Dictionary<string, int> m_stationIdNameList = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Station name to station cache for GetStationOptimized; unlike the id cache, its keys are
        /// compared case-sensitively.
        /// </summary>
        private Dictionary<string, IStation> m_stationList = new Dictionary<string, IStation>();

        /// <summary>
        /// Set by AddImportTableResult whenever a failure is recorded, and read at the end of
        /// Import to choose between commit and rollback.
        /// </summary>
        private bool m_hasRecordsWithProblems;
        /// <summary>
        /// Holds template table names, not aliases, so every check against it uses table.Name or
        /// the literal "station".
        /// </summary>
        private List<string> m_alreadyImportedTableNames = new List<string>();

        public ImportTypes ImportType { get; set; } = ImportTypes.General;

        /// <summary>
        /// Every station inserted from the mapped station table is added to each group named here;
        /// stations created on the fly for foreign keys in other tables are not.
        /// </summary>
        public List<string> GroupsToAddNewStations { get; private set; } = new List<string>();


        /// <summary>
        /// The static template and data access service are taken from the global services only
        /// while still null, so values assigned before the first Instance access take precedence.
        /// </summary>
        private DataImport()
        {
            if (ProjectTemplate == null)
                ProjectTemplate = BaseServices.TemplateService.Template;

            if (DataAccessService == null)
                DataAccessService = CoreServices.Data;

            DataMapping = new DataMapping(ProjectTemplate);
        }

        public static IDataImport Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DataImport();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Set by the caller; Import and ResetImport never clear it, so it stays set for later
        /// imports until the caller resets it.
        /// </summary>
        public bool CancelImport { get; set; }
        public bool CancelOnFailure { get; set; }
        public bool UpdateParameterGroups { get; set; }

        /// <summary>
        /// Set by ReadData from whether its last read returned at least one row.
        /// </summary>
        public bool DataSourceHasData { get; private set; }

        /// <summary>
        /// True only for a Samples import whose mapping includes the sample analysis table;
        /// UpdateFKsForSampleAnalysis returns at once otherwise.
        /// </summary>
        public bool IsSampleAnalysisTableMapped
        {
            get
            {
                return ImportType == ImportTypes.Samples &&
                       DataMapping.MappingTables.ContainsKey(KnownTables.SampleAnalysis.Alias);
            }
        }

        /// <summary>
        /// Checks if one of the tables in the mapping has a FK with a parameter PK
        /// </summary>
        /// <returns></returns>
        public bool AnyMappedTableHasParameterFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Parameter.Id);
        }

        /// <summary>
        /// Checks if one of the tables in the mapping has a FK with a sample PK
        /// </summary>
        /// <returns></returns>
        public bool AnyMappedTableHasSampleFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Sample.Id);
        }

        /// <summary>
        /// Checks if one of the tables in the mapping has a FK with a unit PK
        /// </summary>
        /// <returns></returns>
        public bool AnyMappedTableHasUnitFK()
        {
            return AnyMappedTableWithFieldFk(KnownFields.Unit.Id);
        }

        /// <summary>
        /// Walks every field of every mapped table's template and returns true at the first foreign
        /// key whose referenced field has fkField's name, ignoring case. Only the field name is
        /// compared, not its table, so any referenced field with that name counts. Instance is this
        /// same object, since the constructor runs only from Instance.
        /// </summary>
        private bool AnyMappedTableWithFieldFk(GALMETRA.DataManagement.Data.Field fkField)
        {
            foreach (string tableAlias in Instance.DataMapping.MappedTables.Keys)
            {
                Table tempTable = ProjectTemplate.GetTableByAlias(tableAlias);
                foreach (GALMETRA.DataManagement.Data.Field field in tempTable.Fields)
                {
                    if (field.PartOfForeignKey)
                    {
                        foreach (GALMETRA.DataManagement.Data.ForeignKey fk in field.ForeignKeys)
                        {
                            foreach (GALMETRA.DataManagement.Data.Field refField in fk.ReferencedFields)
                            {
                                if (refField.Name.Equals(fkField.Name, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    return true; //there is a PK with parameter fk
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
        public static ITemplate ProjectTemplate { get; set; }

        public static IDataAccessService DataAccessService { get; set; }

        public static IProject CurrentProject { get; set; }

        /// <summary>
        /// Reports None while no reader exists, for example before DataSource is set or after
        /// ResetImport.
        /// </summary>
        public DataReaderTypes DataReaderType
        {
            get
            {
                if (m_reader != null)
                {
                    return m_reader.Type;
                }

                return DataReaderTypes.None;
            }
        }

        public string DataSource
        {
            get { return m_dataSource; }

            // A blank value, or a change from a non-blank value, calls ResetImport, which also
            // drops the reader and the mapping. Setting the same value again keeps the mapping but
            // still builds a new reader. CreateDataReader returns null for a blank value and
            // throws for an unsupported extension, after m_dataSource has been assigned.
            set
            {
                //when we reset this to empty we also should clear import mapping state
                if (String.IsNullOrWhiteSpace(value))
                    ResetImport();

                //when it has been set and now is being modified
                if (!String.IsNullOrWhiteSpace(m_dataSource) && value != m_dataSource)
                    ResetImport();

                m_dataSource = value;
                m_reader = CreateDataReader(m_dataSource);
            }
        }

        public bool CoordinateTransformationNeeded { get; set; }

        public bool CoordinateVerificationNeeded { get; set; }

        public Core.Services.ICoordinateSystem SourceCoordinateSystem { get; set; }

        /// <summary>
        /// An empty read-only list when no reader exists, so callers never get null.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> TableNames
        {
            get
            {
                if (m_reader != null)
                {
                    return m_reader.TableNames;
                }

                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
            }
        }

        public DataTable ReadData()
        {
            return ReadData(String.Empty);
        }

        public DataTable ReadData(string selectedTable)
        {
            return ReadData(selectedTable, -1);
        }

        /// <summary>
        /// maxRowsNumber goes to the reader as MaxRecords; the shorter overloads pass -1 and an
        /// empty table name. Without a reader the result is an empty table and DataSourceHasData
        /// keeps its previous value.
        /// </summary>
        public DataTable ReadData(string selectedTable, int maxRowsNumber)
        {
            //If there are changes in station or sample and the table is changed 
            //Then the mapping tables should be cleared to prevent mapping wrong data or importing old data at all


            DataTable result = new DataTable();
            if (m_reader != null)
            {
                // Choosing another table discards the mapping, so rows mapped from the old table
                // are never imported; switching "Sheet1" to "Sheet2" resets, "sheet1" to "SHEET1"
                // does not.
                if (!selectedTable.Equals(m_reader.SelectedTableName, StringComparison.CurrentCultureIgnoreCase))
                    ResetMapping();

                m_reader.SelectedTableName = selectedTable;
                m_reader.MaxRecords = maxRowsNumber;
                result = m_reader.ReadData();

                DataSourceHasData = result != null && result.Rows.Count > 0;
            }

            return result;
        }

        public IDataReader GetDataReader()
        {
            return m_reader;
        }

        public IDataMapping DataMapping { get; set; }

        /// <summary>
        /// Returns the instance to its starting state, except caller options such as CancelImport,
        /// CancelOnFailure, UpdateParameterGroups and ImportType. Coordinate options return to no
        /// transformation, verification on, and the project's coordinate system.
        /// </summary>
        public void ResetImport()
        {
            ResetMapping();

            // A new dictionary rather than Clear, so a results dictionary already returned by
            // Import keeps its contents.
            m_importResults = new Dictionary<string, IDataImportResult>();
            this.m_stationIdNameList.Clear();
            this.m_stationList.Clear();
            this.m_alreadyImportedTableNames.Clear();

            this.m_reader = null;
            this.m_dataSource = String.Empty;

            GroupsToAddNewStations = new List<string>();
            CoordinateTransformationNeeded = false;
            CoordinateVerificationNeeded = true;

            SourceCoordinateSystem = CoreServices.Projection.ProjectCoordinateSystem;
        }

        /// <summary>
        /// The old mapping is emptied before it is replaced, so a caller still holding the previous
        /// DataMapping sees neither tables nor settings in it.
        /// </summary>
        public void ResetMapping()
        {
            if (DataMapping != null)
            {
                DataMapping.MappedTables.Clear();
                DataMapping.ImportMappingSettings = null;
            }

            DataMapping = new DataMapping(ProjectTemplate);
        }

        /// <summary>
        /// Returns pairs of full path and name without extension for each settings file in the
        /// settings folder, newest creation time first.
        /// </summary>
        public List<KeyValuePair<string, string>> GetSavedMappingSettings()
        {
            List<KeyValuePair<string, string>> savedFilesInfo = new List<KeyValuePair<string, string>>();

            DirectoryInfo directoryInfo = new DirectoryInfo(FilesAndFolders.ImportMappingSettingsFolderPath);
            foreach (var fileInfo in directoryInfo.GetFiles("*" + IMPORT_SETTINGS_EXTENSION).OrderByDescending(p => p.CreationTime).ToArray())
            {
                KeyValuePair<string, string> savedFilesInfoData = new KeyValuePair<string, string>(fileInfo.FullName, Path.GetFileNameWithoutExtension(fileInfo.Name));
                savedFilesInfo.Add(savedFilesInfoData);
            }

            return savedFilesInfo;
        }

        /// <summary>
        /// Forces the settings extension inside the settings folder: "site" becomes "site.dts" and
        /// "site.xml" becomes "site.dts". A file of the same name is overwritten, and the final
        /// path is recorded as the last settings used.
        /// </summary>
        public void SaveImportSettings(string fileName)
        {
            var importSettings = DataMapping.GetImportSettings();
            string finalFileName = Path.Combine(FilesAndFolders.ImportMappingSettingsFolderPath, fileName);
            if (!Path.HasExtension(finalFileName))
            {
                finalFileName = finalFileName + IMPORT_SETTINGS_EXTENSION;
            }
            else
            {
                finalFileName = Path.ChangeExtension(finalFileName, IMPORT_SETTINGS_EXTENSION);
            }

            var jsonString = JsonConvert.SerializeObject(importSettings);
            File.WriteAllText(finalFileName, jsonString);

            Properties.Settings.Default.LastImportSettingsUsed = finalFileName;
        }

        /// <summary>
        /// Content that does not start with "&lt;?xml" is read as JSON, and a null JSON result
        /// falls through to the XML path. XML content is read as a flat list of per-field legacy
        /// settings and converted to the grouped form; a null list gives empty settings.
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
            // The XML path reads the file again through a stream instead of using loadedData.
            XmlSerializer ser = new XmlSerializer(typeof(List<ImportSettings>));
            using (StreamReader sr = new StreamReader(fileName))
            {
                legacySettings = (List<ImportSettings>)ser.Deserialize(sr);
            }

            if (legacySettings == null)
            {
                return new ImportMappingSettings();
            }

            var settings = ConvertFromLegacyImportSettings(legacySettings);

            return settings;
        }

        /// <summary>
        /// True as soon as any mapped table holds a row; false when nothing is mapped or all mapped
        /// tables are empty.
        /// </summary>
        public bool HasDataToBeImported()
        {
            foreach (var mappedTableValue in DataMapping.MappedTables)
            {
                if (mappedTableValue.Value.Rows.Count > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The order matters: the transaction opens first, flags and lists are cleared, the station
        /// table is written before every other table so their station keys can find those stations,
        /// and the remaining tables are written parents first.
        /// </summary>
        public Dictionary<string, IDataImportResult> Import(IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            Logger.LogMessage("Import In Progress...");
            Stopwatch stopWatchTime = new Stopwatch();
            stopWatchTime.Start();
            try
            {
                CoreServices.Data.General.BeginTransaction();

                m_hasRecordsWithProblems = false;
                m_importResults.Clear();
                m_alreadyImportedTableNames.Clear();

                Table station = ProjectTemplate.GetTableByName("station");
                // The mapping is keyed by the station table's alias, while the done list records
                // its name "station", so the loop below skips it.
                if (this.DataMapping.MappedTables.Keys.Contains(station.Alias))
                {
                    // Import station----------------------------------------------------------------------
                    InsertOrUpdateStationsInStationTable(this.DataMapping.MappedTables[station.Alias], unambiguousStation);
                    m_alreadyImportedTableNames.Add("station");
                }

                foreach (var tableAlias in DataMapping.MappedTables.Keys)
                {
                    // Checked between tables, and the row loops check it before each row; the
                    // exception reaches the catch below, which rolls back and rethrows.
                    if (CancelImport)
                        throw new OperationCanceledException();

                    Table table = ProjectTemplate.GetTableByAlias(tableAlias);
                    if (!m_alreadyImportedTableNames.Contains(table.Name))
                        ImportParentsAndTable(table, unambiguousStation, unambiguousSample);
                }

                // Progress is reported once, as complete, after all tables.
                FireImportProgressEvent(new ImportProgressEvent(100, 100));

                // A failed row alone never aborts the import: failed rows are skipped and the rest
                // committed, unless CancelOnFailure asks to discard the whole transaction.
                if (this.m_hasRecordsWithProblems && CancelOnFailure)
                {
                    DataAccessService.General.RollbackTransaction();
                    // The caches may hold ids of stations written inside the rolled-back
                    // transaction, so both are emptied.
                    m_stationIdNameList.Clear();
                    m_stationList.Clear();
                    Logger.LogMessage("Imported was rollbacked because there were records with errors and user choose to cancel import on failure");
                }
                else
                {
                    DataAccessService.General.CommitTransaction();
                    Logger.LogMessage("Imported was committed");
                }

                // Runs after the commit or rollback, outside the import transaction.
                if (this.UpdateParameterGroups)
                    ChemicalServices.Parameters.UpdateAllAutoGroups();

                return m_importResults;
            }
            catch (OperationCanceledException)
            {
                CoreServices.Data.General.RollbackTransaction();
                m_stationIdNameList.Clear();
                m_stationList.Clear();
                Logger.LogMessage("Imported was canceled!", LoggingLevel.Warning);
                throw;
            }
            catch (Exception ex)
            {
                CoreServices.Data.General.RollbackTransaction();
                m_stationIdNameList.Clear();
                m_stationList.Clear();
                Logger.LogException(ex, "Unable to complete Import");
                throw;
            }
            finally
            {
                stopWatchTime.Stop();
                TimeSpan ts = stopWatchTime.Elapsed;
                // Hours, minutes, seconds and hundredths: 65.437 seconds gives "00:01:05.43".
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                    ts.Hours, ts.Minutes, ts.Seconds,
                    ts.Milliseconds / 10);
                Logger.LogMessage(" - Total Import time => " + elapsedTime);
            }
        }

        public event ImportProgress ImportProgressEvent;

        /// <summary>
        /// Applies the user's choice for each validation problem to the mapped data before Import
        /// runs. Source clean-ups chosen as KeepDisposeRecord run in a pass of their own before
        /// every other action; other selections on those logs do nothing.
        /// </summary>
        public void ResolveProblems(IList<ValidationLog> problems)
        {
            // we iterate problems with ValidationLogResultActionRequiredType.Dispose first, as they may contain duplicated stations that can raise a user request to delete some of them
            foreach (ValidationLog item in problems.Where(oo => oo.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RequiredCleanSource))
            {
                if (item.ValidationUserSelection == ValidationUserSelection.KeepDisposeRecord)
                    DataMapping.RemoveSourceDuplicates(item.Tag as Table, item.Tag2 as DataTable);
            }

            foreach (ValidationLog item in problems.Where(oo => oo.ValidationLogResultActionRequiredType != ValidationLogActionRequiredType.RequiredCleanSource))
            {
                // Runs for this action type whatever the user selected.
                if (item.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RequiredCleanTargetStationTable)
                    DataMapping.RemoveDuplicatedStationsFromStationDataTable(item.ValidationData);

                if (item.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RequiredCleanSource)
                {
                    if (item.ValidationUserSelection == ValidationUserSelection.KeepDisposeRecord)
                        DataMapping.RemoveSourceDuplicates(item.Tag as Table, item.Tag2 as DataTable);
                }
                else if (item.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.PersistChanges)
                {
                    // AddValuesToLookupList adds the invalid values to the field's lookup list in
                    // the database, so the rows holding them are kept; any other selection drops
                    // those source rows.
                    if (item.ValidationUserSelection == ValidationUserSelection.AddValuesToLookupList)
                    {
                        AddListItemsIntoDB(item);
                    }
                    else//ValidationUserSelection.KeepDisposeRecord
                    {
                        //remove rows from source having source value like validation log invalid value
                        List<string> invalidItemValues =
                            item.ValidationData.AsEnumerable().Select(col => col[0].ToString()).ToList();
                        // Column 0 of ValidationData holds the invalid values, compared here as
                        // strings.
                        DataMapping.RemoveRecordsWithInvalidListItems(item.Tag as Field, invalidItemValues);
                    }
                }
                else if (item.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RequiredCleanMappedTable)
                {
                    DataMapping.RemoveMappedTableRowsWithErrors(item.Tag as string);
                }
                else if (item.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RequiredCleanSourceTableAndMappedTable)
                {
                    DataMapping.RemoveSourceTableRowsWithErrors();
                }
            }
        }

        /// <summary>
        /// Groups the flat legacy entries, one per mapped field, by target table alias: each
        /// distinct alias gives one TableMappingSettings listing the source column, source unit and
        /// target field alias of its entries in their original order.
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
        /// Adds the values in log.ValidationData to the field's lookup list. The validation table
        /// is changed in place: column 0 is renamed to Value, and List_Id and Visible columns are
        /// appended, their default values filling every existing row, before the whole table is
        /// committed to ViewListItem.
        /// </summary>
        private void AddListItemsIntoDB(ValidationLog log)
        {
            Field currentField = log.Tag as Field;
            //validate if field listId is null. If that so then we need to create a new list based on column name and then to add list items into
            if (currentField == null)
            {
                throw new ArgumentNullException("validation log tag is not a Field!");
            }

            // ListId is read right after this call, so AddListToField must leave the new list's id
            // on currentField.
            if (!currentField.ListId.HasValue)
            {
                //Create a new list and set the created list id to currentField
                BaseServices.Lists.AddListToField(currentField);
            }

            DataTable sourceDataTable = log.ValidationData;

            sourceDataTable.Columns[0].ColumnName = "Value";

            DataColumn listIdColumn = new DataColumn("List_Id", typeof(int));
            listIdColumn.DefaultValue = currentField.ListId;
            sourceDataTable.Columns.Add(listIdColumn);

            DataColumn visibleColumn = new DataColumn("Visible", typeof(bool));
            visibleColumn.DefaultValue = true;
            sourceDataTable.Columns.Add(visibleColumn);

            Table table = BaseServices.TemplateService.Template.GetTableByName("ViewListItem");

            CoreServices.Data.General.CommitTableChanges(table, sourceDataTable);
        }

        /// <summary>
        /// Handlers run synchronously on the importing thread, and only when at least one is
        /// attached.
        /// </summary>
        private void FireImportProgressEvent(ImportProgressEvent e)
        {
            if (this.ImportProgressEvent != null)
            {
                this.ImportProgressEvent(this, e);
            }
        }

        /// <summary>
        /// Both markers must appear, in any letter case: "Data Source=srv;Database=db" qualifies,
        /// while "Data Source=srv" alone falls through to the extension check.
        /// </summary>
        private static bool SourceIsConnectionString(string dataSource)
        {
            if (dataSource.ToLower().Contains("data source=") && dataSource.ToLower().Contains("database="))
                return true;

            return false;
        }

        /// <summary>
        /// Connection strings are checked before extensions. The extension is compared without its
        /// dot and ignoring case, so "C:\in\data.CSV" gets a TextDataReader, and a path with no
        /// extension gives "" and the ArgumentException.
        /// </summary>
        public static IDataReader CreateDataReader(string dataSource)
        {
            if (String.IsNullOrWhiteSpace(dataSource))
                return null;

            if (SourceIsConnectionString(dataSource))
            {
                return new SQLServerReader(dataSource);
            }

            string extension = Path.GetExtension(dataSource).TrimStart(new char[] { '.' });
            switch (extension.ToLower())
            {
                case "xls":
                    return new ExcelReader(dataSource);

                case "xlsx":
                    return new ExcelXLSXReader(dataSource);

                case "mdb":
                case "accdb":
                    return new MSAccessReader(dataSource);

                case "txt":
                case "csv":
                    return new TextDataReader(dataSource);

                default:
                    throw new ArgumentException(extension + " is not supported in this wizard");
            }
        }

        /// <summary>
        ///   Method to import stations with expection of any with the same name
        /// </summary>
        private void InsertOrUpdateStationsInStationTable(DataTable sourceTable, IStationDisambiguator unambiguousStation)
        {
            // Writes one station per distinct key, inserting or updating it. Nothing happens
            // unless the mapped table's name equals the template station table's name, compared
            // case-sensitively.
            Table stationTable = ProjectTemplate.GetTableByName("station");

            if (!sourceTable.TableName.Equals(stationTable.Name))
                return;

            List<string> itemColumns = new List<string>();

            GALMETRA.DataManagement.Data.Field nameField = stationTable.GetFieldByName("Name");
            GALMETRA.DataManagement.Data.Field idField = stationTable.GetFieldByName("ID");

            // Turns each mapped column alias into its template field name, in column order and
            // without the internal marker column, so the list lines up with a row's values once
            // that column's value is dropped.
            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                if (sourceTable.Columns.Contains("zalnevex_internal_duplicated") &&
                    sourceTable.Columns[i].ColumnName == "zalnevex_internal_duplicated")
                    continue;

                Field field = stationTable.GetFieldByAlias(sourceTable.Columns[i].ColumnName);
                itemColumns.Add(field.Name);
            }

            // Position of the ID field among the mapped columns, -1 when ID is not mapped; it is
            // used only by the update-by-id branch.
            int indexOfIdColumn = itemColumns.IndexOf(idField.Name);

            string nameFieldAlias = nameField.Alias;

            int currentRowIndex = 0;
            int stationDataRowsInserted = 0;
            int stationsDataRowsUpdated = 0;
            try
            {
                // Tracks names already handled in this batch so a repeated name in the source is
                // processed only once. Later occurrences are ignored silently.
                List<string> readyToInsertedStationNames = new List<string>();

                Logger.LogVerbose($"Adding {sourceTable.Rows.Count} stations...");
                foreach (DataRow item in sourceTable.Rows)
                {
                    // currentRowIndex is the 1-based position of this row in sourceTable.
                    currentRowIndex++;
                    if (CancelImport)
                        throw new OperationCanceledException();

                    string currentStationName = String.Empty;

                    // The key is the mapped ID value when stations are matched by id, otherwise
                    // the Name value. Because of the as cast, a value that is not a string, such
                    // as DBNull or a number, gives null and the row is skipped.
                    if (this.DataMapping.MapStationIdsInsteadOfNames)
                    {
                        currentStationName = item[idField.Alias] as string;
                    }
                    else
                    {
                        currentStationName = item[nameFieldAlias] as string;
                    }

                    if (!String.IsNullOrWhiteSpace(currentStationName) && !readyToInsertedStationNames.Contains(currentStationName))
                    {
                        List<object> itemValues = new List<object>();
                        itemValues.AddRange(item.ItemArray.ToList());

                        // This drops the last value, so it relies on the marker column being the
                        // last column of the table.
                        if (sourceTable.Columns.Contains("zalnevex_internal_duplicated"))
                            itemValues.RemoveAt(itemValues.Count - 1);// == sourceTable.Columns.Count - 1

                        //as that column is internal, we need to remove it from importing values otherwise we'll fail
                        if (!sourceTable.Columns.Contains("zalnevex_internal_duplicated") ||
                            !Convert.ToBoolean(item["zalnevex_internal_duplicated"]))
                        {
                            // Rows without the marker, or with it false, are inserted as new
                            // stations; rows marked true go to the update branch below.
                            try
                            {
                                List<string> insertColumns = new List<string>(itemColumns);
                                if (!this.DataMapping.MapStationIdsInsteadOfNames)
                                {
                                    // "ID" is added to this row's copy of the column list, and a
                                    // new id value is prepended, keeping columns and values
                                    // aligned.
                                    if (!insertColumns.Contains("ID"))
                                    {
                                        insertColumns.Insert(0, "ID");
                                    }

                                    // In name mode a new id is put first, so columns Name, X with
                                    // values "W1", 3 become ID, Name, X with new id, "W1", 3. In
                                    // id mode the mapped ID value is inserted as it stands.
                                    itemValues.Insert(0, DataAccessService.Stations.GetNewStationId());
                                }

                                DataAccessService.General.InsertDataIntoDB("station",
                                    insertColumns.ToArray(),
                                    itemValues.ToArray());

                                // The inserted station's id is taken as one less than the id
                                // GetNewStationId reports after the insert, and that id is linked
                                // to the current project in pstation and to the selected groups.
                                var stationIdInserted = DataAccessService.Stations.GetNewStationId() - 1;
                                DataAccessService.General.InsertDataIntoDB("pstation",
                                                                          new string[] { "ID", "SID" },
                                                                          new object[] { CurrentProject.Id, stationIdInserted });
                                AddStationToSelectedStationGroups(stationIdInserted);

                                stationDataRowsInserted++;
                            }
                            catch (Exception ex)
                            {
                                // A failed row is recorded with its 1-based index and the loop
                                // goes on; the project and group links for that row are skipped if
                                // the insert itself failed, since they come after it.
                                AddImportTableResult(stationTable.Alias, stationDataRowsInserted, stationsDataRowsUpdated, ex.Message, currentRowIndex);
                                Logger.LogException(ex, $"unable to insert station '{currentStationName}'");
                            }
                        }
                        else //update the existing station
                        {
                            try
                            {
                                IStation station = null;
                                List<string> updateColumns = new List<string>(itemColumns);
                                if (this.DataMapping.MapStationIdsInsteadOfNames)
                                {
                                    // Works on this row's copy of the column list: "ID" and its
                                    // value are appended and the mapped ID column and its value
                                    // removed, so columns and values stay paired.
                                    updateColumns.Add("ID");
                                    // Example with columns Name, ID, X, values "W1", "5", 3 and
                                    // indexOfIdColumn 1: appending gives Name, ID, X, ID with
                                    // "W1", "5", 3, 5; Remove drops the first ID and RemoveAt(1)
                                    // drops "5", leaving Name, X, ID with "W1", 3, 5.
                                    int stationId = Convert.ToInt32(currentStationName);
                                    itemValues.Add(stationId);
                                    station = BaseServices.Stations.GetStationById(stationId, true);
                                    updateColumns.Remove(idField.Name);
                                    itemValues.RemoveAt(indexOfIdColumn);
                                }
                                else
                                {
                                    // In name mode the existing station comes from the cached name
                                    // lookup with the disambiguator, and its id selects the row to
                                    // update.
                                    station = GetStationOptimized(currentStationName, unambiguousStation);
                                }

                                CoreServices.Data.General.UpdateDataInDB("station",
                                    updateColumns.ToArray(),
                                    itemValues.ToArray(),
                                    new string[] { "ID" },
                                    new object[] { station.Id });

                                stationsDataRowsUpdated++;
                            }
                            catch (Exception ex)
                            {
                                AddImportTableResult(stationTable.Alias, stationDataRowsInserted, stationsDataRowsUpdated, ex.Message, currentRowIndex);
                                Logger.LogException(ex, $"unable to update station '{currentStationName}'");
                            }
                        }

                        // Recorded after both success and failure, so any later row with the same
                        // key is skipped either way.
                        readyToInsertedStationNames.Add(currentStationName);
                    }
                }

                // The closing call for the table; it overwrites the counts left by any failure
                // entries above with the final totals.
                AddImportTableResult(stationTable.Alias, stationDataRowsInserted, stationsDataRowsUpdated);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage("Imported was canceled during InsertOrUpdateStationsInStationTable");
                throw;
            }
            catch (Exception ex)
            {
                AddImportTableResult(stationTable.Alias, stationDataRowsInserted, stationsDataRowsUpdated, ex.Message, currentRowIndex);
                Logger.LogException(ex);
            }
            finally
            {
                Logger.LogMessage($"'{stationDataRowsInserted}' station rows added and '{stationsDataRowsUpdated}' updated out of '{sourceTable.Rows.Count}'.");
            }
        }

        /// <summary>
        /// Adds the station to each selected group that does not already contain it, but only when
        /// GetStations with the id as text returns exactly one station.
        /// </summary>
        private void AddStationToSelectedStationGroups(int stationId)
        {
            foreach (var groupName in GroupsToAddNewStations)
            {
                var stationGroup = BaseServices.Stations.GetStationGroupByName(groupName, true);
                if (!BaseServices.Stations.StationGroupContainsStation(stationGroup, stationId))
                {
                    if (DataAccessService.Stations.GetStations(stationId.ToString()).Count == 1)
                    {
                        List<int> selectedStationIdsForNewGroup = new List<int>();
                        selectedStationIdsForNewGroup.Add(stationId);

                        DataAccessService.Stations.AddStationsToStationGroup(stationGroup.Id, selectedStationIdsForNewGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Depth first: each parent table not yet handled is imported before the table itself, so
        /// foreign keys can point at rows already written. A table is recorded as handled once
        /// ImportTable returns, even when it was not mapped and nothing was written.
        /// </summary>
        private void ImportParentsAndTable(Table table, IStationDisambiguator stationDisambiguator, ISampleDisambiguator sampleDisambiguator)
        {
            foreach (var parentTable in table.GetParentTables())
            {
                if (!m_alreadyImportedTableNames.Contains(parentTable.Name)) ImportParentsAndTable(parentTable, stationDisambiguator, sampleDisambiguator);
            }

            ImportTable(table, stationDisambiguator, sampleDisambiguator);
            m_alreadyImportedTableNames.Add(table.Name);
        }

        /// <summary>
        /// Rewrites the mapped sample analysis table so its sample column holds sample ids instead
        /// of names. Returns true when the table is not mapped, and false after recording a failure
        /// when the sample id field is not mapped or names cannot all be matched. The mapped table
        /// is changed in place.
        /// </summary>
        private bool UpdateFKsForSampleAnalysis(ISampleDisambiguator sampleDisambiguator)
        {
            if (!IsSampleAnalysisTableMapped)
                return true;

            Stopwatch s = new Stopwatch();
            s.Start();
            try
            {
                Logger.LogVerbose("executing UpdateFKsForSampleAnalysis...");

                DataTable sampleAnalysisSourceTable = DataMapping.MappedTables[GALMETRA.DataManagement.Core.Data.KnownTables.SampleAnalysis.Alias];
                // A working column of the mapping, removed so it is neither looked up as a field
                // nor sent to the database.
                if (sampleAnalysisSourceTable.Columns.Contains("colParameterUnit"))
                    sampleAnalysisSourceTable.Columns.Remove("colParameterUnit");

                string[] importingSampleAnalysisTableFields = GetAllMappedFieldNames(KnownTables.SampleAnalysis, sampleAnalysisSourceTable);

                string sampleIdColumnName = KnownFields.SampleAnalysis.SampleId.Name;
                string sampleIdColumnAlias = KnownFields.SampleAnalysis.SampleId.Alias;

                if (!importingSampleAnalysisTableFields.Contains(sampleIdColumnName))
                {
                    AddImportTableResult(Core.Data.KnownTables.SampleAnalysis.Alias, 0, 0, Resources.SampleAnalysisImportFailed);
                    return false;
                }

                // Distinct names, compared case-sensitively, from the sample id column, which at
                // this point still holds sample names.
                List<string> sampleNameValues =
                    sampleAnalysisSourceTable.AsEnumerable().Select(r => r.Field<string>(sampleIdColumnAlias)).Distinct().ToList();

                // Names are queried 2000 at a time to bound each IN list. With 4500 names the
                // ranges are 0 to 2000, 2000 to 4000 and 4000 to 4500, then limit becomes 0 and
                // the loop ends; with no names the body still runs once with an empty range.
                int bufferSize = 2000;
                int servedItemsCount = 0;
                int limit = Math.Min(sampleNameValues.Count, bufferSize);
                System.Data.DataTable targetSampleTable = new DataTable();

                do
                {
                    Logger.LogVerbose($"querying ({servedItemsCount} - {limit}) of {sampleNameValues?.Count}...");
                    List<string> sampleNameBuffer = sampleNameValues.GetRange(servedItemsCount, limit);

                    Query query = ((Query)Query.SelectDistinct(KnownFields.Sample.Name, KnownFields.Sample.Id))
                        .Where(Condition.In(KnownFields.Sample.Name, sampleNameBuffer))
                        .OrderByAscending(KnownFields.Sample.Name);

                    var tempTargetSampleTable = CoreServices.QueryExecuter.ExecuteDataTable(query);
                    targetSampleTable.Merge(tempTargetSampleTable);

                    servedItemsCount += limit;
                    limit = servedItemsCount + bufferSize > sampleNameValues.Count ? sampleNameValues.Count - servedItemsCount : bufferSize;
                } while (limit > 0);

                Dictionary<string, long> sampleTableNameIdDictionary = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
                // Fewer returned rows than distinct names is treated as missing samples, and the
                // whole table is skipped.
                if (targetSampleTable.Rows.Count < sampleNameValues.Count) //all samples could not be fetched by name
                {
                    AddImportTableResult(Core.Data.KnownTables.SampleAnalysis.Alias, 0, 0, Resources.SampleAnalysisImportFailed);
                    return false;
                }

                // More rows than names means some names match several samples. The first row for a
                // name fills the dictionary; each further row for it asks sampleDisambiguator to
                // pick among all samples of that name and stores the chosen id.
                if (targetSampleTable.Rows.Count > sampleNameValues.Count) //here is the magic of validate the duplicates
                {
                    Dictionary<string, int> sampleDuplicatesPriority = new Dictionary<string, int>();

                    foreach (DataRow row in targetSampleTable.Rows)
                    {
                        string sampleName = row[0].ToString();

                        if (!sampleTableNameIdDictionary.ContainsKey(sampleName))
                        {
                            sampleTableNameIdDictionary.Add(sampleName, Convert.ToInt32(row[1]));
                            continue;
                        }

                        if (sampleDuplicatesPriority.ContainsKey(sampleName))
                        {
                            sampleTableNameIdDictionary[sampleName] = sampleDuplicatesPriority[sampleName];
                            continue;
                        }

                        List<ISample> duplicatedSamples = ChemistryServices.Samples.GetSamplesByName(sampleName);
                        if (duplicatedSamples?.Count <= 1)
                            throw new InvalidOperationException("How did it end up here if not duplicated?");

                        ISample unambiguousSample = sampleDisambiguator.GetUnambiguousSample(duplicatedSamples);
                        sampleTableNameIdDictionary[sampleName] = unambiguousSample.Id;
                    }
                }
                else
                {
                    // Equal counts: each returned name maps straight to its id.
                    foreach (DataRow row in targetSampleTable.Rows)
                        sampleTableNameIdDictionary.Add(row[0].ToString(), Convert.ToInt64(row[1]));
                }

                //update FKs
                string FKsampleIdColumnName = sampleIdColumnName + "FK";
                // The ids go into a new int column because the existing column holds names; it is
                // swapped in under the original alias below.
                sampleAnalysisSourceTable.Columns.Add(FKsampleIdColumnName, typeof(int));

                foreach (DataRow row in sampleAnalysisSourceTable.Rows)
                {
                    // Names are trimmed and matched ignoring case; unmatched rows keep a null id
                    // and are only logged.
                    string sampleName = row[sampleIdColumnAlias].ToString().Trim();
                    if (sampleTableNameIdDictionary.ContainsKey(sampleName))
                    {
                        row[FKsampleIdColumnName] = sampleTableNameIdDictionary[sampleName];
                    }
                    else
                    {
                        Logger.LogVerbose($"UpdateFKsForSampleAnalysis - Dictionary doesn't include '{sampleName}'");
                    }
                }

                sampleAnalysisSourceTable.AcceptChanges();

                // Removing and renaming moves the sample id column, and below the parameter id
                // column, to the end of the table; ImportTable reads the field names only after
                // this call, so its index-based reading follows the new order.
                sampleAnalysisSourceTable.Columns.Remove(sampleIdColumnAlias);
                sampleAnalysisSourceTable.Columns[FKsampleIdColumnName].ColumnName = sampleIdColumnAlias;

                sampleAnalysisSourceTable.Columns.Remove(KnownFields.SampleAnalysis.ParameterId.Alias);
                // Relies on a colParameterIdPK column already in the mapped table; it replaces the
                // parameter id column under that column's alias.
                sampleAnalysisSourceTable.Columns["colParameterIdPK"].ColumnName = KnownFields.SampleAnalysis.ParameterId.Alias;

                return true;
            }
            finally
            {
                s.Stop();
                Logger.LogVerbose($"UpdateFKsForSampleAnalysis - Time elapsed = {s.Elapsed.TotalSeconds} (seconds)");
            }

        }

        /// <summary>
        /// Writes each row of one mapped table. A row's values are built field by field, station
        /// foreign keys are resolved or new stations created, and key fields are gathered to choose
        /// between insert and update. Row failures are recorded and skipped, while cancellation is
        /// rethrown.
        /// </summary>
        private void ImportTable(Table table, IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample)
        {
            if (table == null)
                throw new ArgumentNullException("Cannot import Null table");

            if (!this.DataMapping.MappedTables.Keys.Contains(table.Alias))
            {
                Logger.LogMessage($"Tried to import table '{table.Alias}' but it was not mapped", LoggingLevel.Error);
                return;
            }
            Logger.LogVerbose($"ImportTable('{table.Name}')");

            bool isSampleAnalysisTable = table.IsSampleAnalysisTable();
            // A failed sample id rewrite skips this table; the failure has already been recorded.
            if (isSampleAnalysisTable && !UpdateFKsForSampleAnalysis(unambiguousSample))
            {
                return;
            }

            DataTable sourceTable = this.DataMapping.MappedTables[table.Alias];
            // Field order follows the mapped table's columns, and row[i] is read by that same
            // index. This relies on every column of the mapped table resolving to a template
            // field, because GetAllMappedFieldNames skips unknown columns and would shift indexes.
            string[] fields = GetAllMappedFieldNames(table, sourceTable);

            bool isSampleTable = table.IsSampleTable();
            string sampleNameColumn = KnownFields.Sample.Name.Name;

            int currentSourceRowIndex = 0;
            int importedRowCount = 0;
            int updatedRowCount = 0;
            try
            {
                Logger.LogMessage($"Adding {sourceTable.Rows.Count} records into table '{table.Name}'...");
                foreach (DataRow row in sourceTable.Rows)
                {
                    currentSourceRowIndex++;
                    if (CancelImport)
                        throw new OperationCanceledException();

                    List<object> itemValues = new List<object>();
                    List<string> primaryKeyFieldsList = new List<string>();
                    object[] valuesArray = new object[fields.Length];
                    for (int i = 0; i < fields.Length; i++)
                    {
                        Field field = table.GetFieldByName(fields[i]);
                        // The source value is a station name, or an id when
                        // MapStationIdsInsteadOfNames is set, and is replaced by the id of an
                        // existing or newly created station.
                        if (field.IsStationFK())
                        {
                            //try to get identifier for this station
                            int? stationId = null;
                            bool createANewStationId = false;

                            if (this.DataMapping.MapStationIdsInsteadOfNames)
                            {
                                //validate if a station with this id exist in the database
                                try
                                {
                                    // A value that does not parse as an int creates a station
                                    // named after the raw value with a new id; an int with no
                                    // station creates one with that id, named "Station" plus the
                                    // value, so 17 gives "Station17".
                                    stationId = Convert.ToInt32(row[i].ToString());

                                    if (BaseServices.Stations.GetStationById(stationId.Value, true) == null)
                                    {
                                        //no stationId then we need to create a this stationId base on station exchange code
                                        createANewStationId = true;
                                    }
                                }
                                catch
                                {
                                    stationId = null;
                                    createANewStationId = true;
                                }
                            }
                            else
                            {
                                // Name lookups go through the cache, passing the disambiguator to
                                // the station service on a miss.
                                stationId = GetStationIdOptimized(row[i].ToString(), unambiguousStation);
                                if (stationId == null)
                                {
                                    createANewStationId = true;
                                }
                            }

                            //if no station matched in the database, then create a new one. 
                            if (createANewStationId)
                            {
                                int createdStationId = -1;

                                if (this.DataMapping.MapStationIdsInsteadOfNames && stationId != null)
                                {
                                    createdStationId = AddNewStation($"Station{row[i]}", stationId.Value);
                                }
                                else
                                {
                                    createdStationId = AddNewStation(row[i].ToString());
                                }

                                valuesArray[i] = createdStationId;
                            }
                            else
                            {
                                valuesArray[i] = stationId;
                            }
                        }
                        else
                        {
                            valuesArray[i] = row[i];
                        }

                        // Key fields for finding an existing row: primary key fields, plus Name
                        // for the sample table, plus parameter id and sample id for the sample
                        // analysis table. Only fields present in the mapped table take part.
                        if (field.PartOfPrimaryKey || ((isSampleTable && field.Name.Equals(sampleNameColumn, StringComparison.CurrentCultureIgnoreCase)) ||
                                                       (isSampleAnalysisTable && (field.Name.Equals(KnownFields.SampleAnalysis.ParameterId.Name, StringComparison.CurrentCultureIgnoreCase) || field.Name.Equals(KnownFields.SampleAnalysis.SampleId.Name, StringComparison.CurrentCultureIgnoreCase)))))
                        {
                            primaryKeyFieldsList.Add(field.Name);
                            itemValues.Add(valuesArray[i]);
                        }
                    }

                    try
                    {
                        // When the identity primary key is not mapped, every row is new and no
                        // lookup is made. Sample and sample analysis rows are always looked up,
                        // since they are matched by name or by sample and parameter.
                        if (table.PKIsIdentityField() && !DataMapping.IsIdentityPKMapped(table) && !isSampleTable && !isSampleAnalysisTable)
                        {
                            // Do not to need to check before inserrting the data in DB
                            CoreServices.Data.General.InsertDataIntoDB(table.Name, fields, valuesArray);
                            importedRowCount++;
                        }
                        else
                        {
                            // No match for the key values inserts the row; otherwise the row is
                            // updated, selected by the same key fields and values.
                            DataTable dataTable = CoreServices.Data.General.SelectFromTable(table.Name, primaryKeyFieldsList.ToList(), itemValues);
                            if (dataTable.Rows.Count == 0)
                            {
                                CoreServices.Data.General.InsertDataIntoDB(table.Name, fields, valuesArray);
                                importedRowCount++;
                            }
                            else//update it
                            {
                                CoreServices.Data.General.UpdateDataInDB(table.Name, fields, valuesArray, primaryKeyFieldsList.ToArray(), itemValues.ToArray());
                                updatedRowCount++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The 1-based row index lets AddImportTableResult copy this source row
                        // into the table's error table.
                        AddImportTableResult(table.Alias, importedRowCount, updatedRowCount, ex.Message, currentSourceRowIndex);
                        Logger.LogException(ex, $"'{string.Join(";", valuesArray)}' could not be imported into '{table.Name}'");
                    }
                }
                AddImportTableResult(table.Alias, importedRowCount, updatedRowCount);
            }
            catch (OperationCanceledException)
            {
                Logger.LogMessage($"Imported was canceled during ImportTable '{table.Name}'");
                throw;
            }
            catch (Exception ex)
            {
                AddImportTableResult(table.Alias, importedRowCount, updatedRowCount, ex.Message, currentSourceRowIndex);
                Logger.LogException(ex, $"Could not import data for table {table.Name}");
            }
            finally
            {
                Logger.LogMessage($"'{importedRowCount}' rows added and '{updatedRowCount}' updated out of '{sourceTable.Rows.Count}' into table '{table.Name}'");
            }
        }

        /// <summary>
        /// Returns the cached id for a known name, ignoring case; otherwise asks the station
        /// service. The result is cached under the station's stored name, and a null result is not
        /// cached, so an unknown name is looked up again on each call.
        /// </summary>
        public int? GetStationIdOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            //this way the station id is fetche only once from database and then retrieved from memory in the coming uses 

            if (m_stationIdNameList.Keys.Contains(stationName))
            {
                return m_stationIdNameList[stationName];
            }

            IStation station = BaseServices.Stations.GetStationByName(stationName, unambiguousStation);
            if (station == null)
            {
                return null;
            }

            m_stationIdNameList[station.Name] = station.Id;

            return station.Id;
        }

        /// <summary>
        /// Same caching scheme as GetStationIdOptimized, but it stores the station object and its
        /// keys are case-sensitive.
        /// </summary>
        private IStation GetStationOptimized(string stationName, IStationDisambiguator unambiguousStation)
        {
            //this way the station id is fetche only once from database and then retrieved from memory in the coming uses 

            if (m_stationList.Keys.Contains(stationName))
            {
                return m_stationList[stationName];
            }

            IStation station = BaseServices.Stations.GetStationByName(stationName, unambiguousStation);
            if (station == null)
            {
                return null;
            }

            m_stationList.Add(station.Name, station);

            return station;
        }

        /// <summary>
        /// Takes the next id from the data access service and creates the station with it.
        /// </summary>
        private int AddNewStation(string stationName)
        {
            int newStationID = DataAccessService.Stations.GetNewStationId();
            return AddNewStation(stationName, newStationID);
        }

        /// <summary>
        /// Inserts a station with only ID and Name set and links it to the current project through
        /// pstation; returns the id it was given.
        /// </summary>
        private int AddNewStation(string stationName, int stationId)
        {
            string[] stationColumns = new string[] { "ID", "Name" };
            object[] stationValues = new object[] { stationId, stationName };

            DataAccessService.General.InsertDataIntoDB("station", stationColumns, stationValues);
            DataAccessService.General.InsertDataIntoDB("pstation",
                                                      new string[] { "ID", "SID" },
                                                      new object[] { CurrentProject.Id, stationId });

            return stationId;
        }

        /// <summary>
        /// Turns mapped column aliases into template field names in column order, skipping columns
        /// with no matching field. With primaryKeyFieldsOnly only primary key fields are kept, and
        /// for the station table only Name is returned.
        /// </summary>
        private string[] GetAllMappedFieldNames(Table tempTable, DataTable mappedTable, bool primaryKeyFieldsOnly = false)
        {
            List<string> fields = new List<string>();

            if (primaryKeyFieldsOnly && tempTable.IsStationTable())
            {
                fields.Add("Name");
            }
            else
            {
                for (int i = 0; i < mappedTable.Columns.Count; i++)
                {
                    Field field = tempTable.GetFieldByAlias(mappedTable.Columns[i].ColumnName);

                    if (field == null)
                        continue;

                    if (!primaryKeyFieldsOnly)
                    {
                        fields.Add(field.Name);
                    }
                    else
                    {
                        if (field.PartOfPrimaryKey)
                        {
                            fields.Add(field.Name);
                        }
                    }
                }
            }

            return fields.ToArray();
        }

        /// <summary>
        /// Creates or updates the result for one table, with inserts and updates overwriting
        /// earlier values. A call with no message and index -1 sets imported and source counts to
        /// the mapped row count; any other call counts one failure and appends the failing source
        /// row to the error table.
        /// </summary>
        private void AddImportTableResult(string tableAlias, int inserts, int updates,
            string importExceptionMessage = null, int rowWithErrorIndex = -1)
        {
            IDataImportResult importTableResult;

            if (this.m_importResults.ContainsKey(tableAlias))
            {
                importTableResult = this.m_importResults[tableAlias];
            }
            else
            {
                importTableResult = new DataImportResult();
                importTableResult.TableName = tableAlias;
            }

            importTableResult.NumberOfInserts = inserts;
            importTableResult.NumberOfUpdates = updates;

            // The alias must be a key of MappedTables; the dictionary indexer throws otherwise.
            var mappedTable = this.DataMapping.MappedTables[tableAlias];

            if (String.IsNullOrWhiteSpace(importExceptionMessage) && rowWithErrorIndex == -1)
            {
                importTableResult.NumberOfImportedRecords = mappedTable.Rows.Count;
                importTableResult.NumberOfSourceRecords = mappedTable.Rows.Count;
            }
            else
            {
                m_hasRecordsWithProblems = true;

                importTableResult.NumberOfFailedRecords++;
                importTableResult.NumberOfImportedRecords = inserts;
                importTableResult.NumberOfSourceRecords = mappedTable.Rows.Count;

                // A failure before any row was reached, with index 0 or -1, is reported against
                // row 1.
                if (rowWithErrorIndex <= 0)
                    rowWithErrorIndex = 1;

                DataRow errorRow = mappedTable.Rows[rowWithErrorIndex - 1];

                // The error table has an ErrorColumn followed by a copy of each mapped column; it
                // is built on the table's first failure and reused after that.
                DataTable table;
                if (m_importResults.ContainsKey(tableAlias))
                {
                    table = m_importResults[tableAlias].ImportingErrors;
                }
                else
                {
                    table = new DataTable();
                    table.Columns.Add("ErrorColumn", typeof(string));
                    table.Columns["ErrorColumn"].Caption = Resources.Error;

                    foreach (DataColumn mappedColumn in mappedTable.Columns)
                    {
                        table.Columns.Add(mappedColumn.ColumnName, mappedColumn.DataType);
                    }
                }

                DataRow row = table.NewRow();

                string erroDescription = importExceptionMessage;
                // A database geography routine error is replaced with a message about converting
                // coordinates.
                if (erroDescription.Contains("A .NET Framework error occurred during execution of user-defined routine or aggregate \"geography\""))
                {
                    erroDescription = "Could not convert X/Y coordinate to appropriate Lat/Long coordinate.";
                }

                row["ErrorColumn"] = erroDescription;

                foreach (DataColumn column in mappedTable.Columns)
                {
                    row[column.ColumnName] = errorRow[column.ColumnName];
                }
                table.Rows.Add(row);

                importTableResult.ImportingErrors = table;
            }

            m_importResults[tableAlias] = importTableResult;
        }
    }
}
