using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Runs one import: read the source, map it to tables, validate, resolve problems, then write.
    /// The order matters because validation and Import work on the mapped tables.
    /// </summary>
    public interface IDataImport
    {
        ITemplate ProjectTemplate { get; }

        /// <summary>
        /// CancelOnFailure stops on the first failing record; CancelImport can be set during the
        /// run to stop it.
        /// </summary>
        bool CancelOnFailure { get; set; }
        bool CancelImport { get; set; }

        bool UpdateParameterGroups { get; set; }
        /// <summary>
        /// False when no source has been set or the source has no rows.
        /// </summary>
        bool DataSourceHasData { get; }
        bool IsSampleAnalysisTableMapped { get; }
        /// <summary>
        /// These checks show which follow-up mappings are needed, such as units, samples or
        /// parameters, before the import can run.
        /// </summary>
        bool AnyMappedTableHasUnitFK();
        bool AnyMappedTableHasSampleFK();
        bool AnyMappedTableHasParameterFK();

        /// <summary>
        /// Returns all problems found; entries marked as needing a user choice must go through
        /// ResolveProblems before Import.
        /// </summary>
        List<ValidationLog> ValidateMapping(ImportMappingSettings settings = null);

        ImportTypes ImportType { get; set; }
        DataReaderTypes DataReaderType { get; }

        #region External Input File
        /// <summary>
        /// Setting a file makes the reader load from disk; SetDataSource uses an in-memory table
        /// instead.
        /// </summary>
        string DataSourceFile { get; set; }
        void SetDataSource(DataTable dataTable);
        #endregion

        #region Data Mapping

        ImportData.IDataMapping DataMapping { get; set; }

        /// <summary>
        /// Adds the mapping grid of one template table, filled from the saved mapping when given.
        /// </summary>
        DataTable CreateMappingTable(Table tableTemplate, ImportMappingSettings savedMapping);

        /// <summary>
        /// Builds the mapped tables from the mapping grids, for every file of the import.
        /// </summary>
        void SyncDataMapping();

        /// <summary>
        /// True once more than one file is imported with the same mapping.
        /// </summary>
        bool IsMultiFileImport { get; }

        /// <summary>
        /// Choices given beforehand by action type; they answer the logs of every file.
        /// </summary>
        Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> ResolutionSettings { get; }

        #endregion

        #region Coordinate Transformation

        /// <summary>
        /// When true, source XY values are converted to the project coordinate system, starting
        /// from SourceCoordinateSystem.
        /// </summary>
        bool CoordinateTransformationNeeded { get; set; }
        bool CoordinateVerificationNeeded { get; set; }
        ICoordinateSystem SourceCoordinateSystem { get; set; }

        #endregion

        #region Providing Resolutions of Problems
        /// <summary>
        /// Groups that new stations are added to when the user chooses to append missing stations.
        /// </summary>
        List<String> GroupsToAddNewStations { get; }
        /// <summary>
        /// Applies the user choices held in each log, such as append, replace or reject, to the
        /// mapped data.
        /// </summary>
        void ResolveProblems(IList<ValidationLog> problems);

        #region LookupSqlLgGr Data management
        bool HasDataToBeImported();
        #endregion

        #endregion

        #region Mapping Save and Reload


        /// <summary>
        /// gets the saved chemistry mapping settings (xml file) by TableMapping.TableAlias.
        /// The generated file will be saved in the current opened project
        /// </summary>
        List<ImportSettingsStore> GetSavedMappingSettings();

        /// <summary>
        /// saves current import settings to (xml file)
        /// by TableMapping.TableAlias.
        /// The generated file will be saved in the current opened project
        /// as "Default Settings.gwsx"
        /// </summary>
        void SaveImportSettings(string fileName);

        /// <summary>
        /// match  Project.ImportMappingSettings with current Source DataTable.
        /// </summary>
        ImportSettingsState IsValidImportSettings(ImportMappingSettings settings);
        #endregion

        #region New Implementation Import & QA
        /// <summary>
        /// Gets all names of tables in the opened databases (WaterLite and WaterLite registry)
        /// Includes name of templates (linked tables)
        /// </summary>
        ReadOnlyCollection<string> TableNames { get; }

        /// <summary>
        /// Gets the current data table if one exists
        /// </summary>
        DataTable ReadData();

        /// <summary>
        /// Gets the data table specified by <see cref="selectedTable"/> if it exists
        /// </summary>
        /// <param name="selectedTable">the Table to read from the file</param>
        /// <returns>the Data from the file</returns>
        DataTable ReadData(string selectedTable);

        /// <summary>
        /// Gets the data table specified by <see cref="selectedTable"/> if it exists
        /// </summary>
        /// <param name="selectedTable">the Table to read from the file</param>
        /// <returns>the Data from the file</returns>
        DataTable ReadData(string selectedTable, int maxRowsNumber);

        /// <summary>
        /// Gives the reader behind this import, so its header row, start row and table choice can
        /// be set directly.
        /// </summary>
        GALMETRA.DataManagement.DataSourceReader.IDataReader GetDataReader();

        /// <summary>
        /// ResetMapping clears table mappings only; ResetImport also clears source and state.
        /// </summary>
        void ResetMapping();
        void ResetImport();

        #region import methods
        /// <summary>
        /// Returns null when the name matches no station; the disambiguator picks one when several
        /// match.
        /// </summary>
        int? GetStationIdOptimized(string stationName, IStationDisambiguator stationDisambiguator);

        /// <summary>
        /// The summary holds one result per imported file, each with its table results.
        /// </summary>
        ImportSummary Import(
            IStationDisambiguator stationDisambiguator,
            ISampleDisambiguator sampleDisambiguator);

        #region OnImportProgress Event
        /// <summary>
        /// Raised while Import runs so callers can show progress.
        /// </summary>
        event ImportProgress ImportProgressEvent;
        #endregion

        #endregion

        #region Post import Methods


        #region Check source/destination types
        /// <summary>
        /// Used for GIMSWin WaterLoading import;
        /// to prevent LookupSqlLgGr data overwriting in case of source data can include
        /// existing data (non-unique primary keys).
        /// User can abort the import process or delete the wrong lines in the grid
        /// or delete the LookupSqlLgGr data.
        /// </summary>
        bool SourceDataIsDuplicatedInDatabase(DataTable sourceData, Field targetField);

        /// <summary>
        /// to prevent Lookup data (table) overwriting in case data exists
        /// </summary>
        bool SourceDataHasExistingPK(DataTable sourceData, Table targetTable);

        /// <summary>
        /// Translate XY to match the coordinate system of the data source (CGDB_ImportXXX).
        /// The translation will be done from the valid set value in Top Panel Toolbar to the
        /// data sources original XY (source)
        /// </summary>
        /// <param name="sourceData">the source data</param>
        /// <param name="xField">the source data name of X field</param>
        /// <param name="yField">the source data name of Y field</param>
        void ConvertTableCoordinates(DataTable sourceData, string xField, string yField);

        #endregion
        #endregion

        #endregion
    }
}
