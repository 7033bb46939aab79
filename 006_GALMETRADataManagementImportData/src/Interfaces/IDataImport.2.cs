using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.DataSourceReader.Constants;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData.DAO;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Drives one import, from reading the source, through mapping and validation, to writing and
    /// reporting results.
    /// </summary>
    public interface IDataImport
    {
        /// <summary>
        /// When true, a failure stops the import instead of continuing with the remaining records.
        /// </summary>
        bool CancelOnFailure { get; set; }
        /// <summary>
        /// Can be set while an import runs to request that it stop.
        /// </summary>
        bool CancelImport { get; set; }
        bool UpdateParameterGroups { get; set; }
        bool DataSourceHasData { get; }
        bool IsSampleAnalysisTableMapped { get; }
        bool AnyMappedTableHasUnitFK();
        bool AnyMappedTableHasSampleFK();
        bool AnyMappedTableHasParameterFK();
        ImportTypes ImportType { get; set; }
        DataReaderTypes DataReaderType { get; }
        string DataSource { get; set; }
        IDataMapping DataMapping { get; set; }
        bool CoordinateTransformationNeeded { get; set; }
        bool CoordinateVerificationNeeded { get; set; }
        ICoordinateSystem SourceCoordinateSystem { get; set; }
        /// <summary>
        /// Names of the groups that newly created stations are added to.
        /// </summary>
        List<string> GroupsToAddNewStations { get;}
        /// <summary>
        /// Applies the resolutions chosen for validation problems before the import runs.
        /// </summary>
        void ResolveProblems(IList<ValidationLog> problems);
        /// <returns>Returns true if Any source table has a value on it</returns>
        bool HasDataToBeImported();
        /// <summary>
        /// Gets list of table alias and file as a sting separated by equal sign, 
        /// so we can use ordinary dictionaries for persisting them in xml
        /// </summary>
        /// <returns>List of table alias and file separated by equal sign</returns>
        List<KeyValuePair<string, string>> GetSavedMappingSettings();
        /// <summary>
        /// Save the mapping settings so it can be reloaded later and imported to different databse and etc.
        /// </summary>
        /// <param name="fileName">Full path to a file name without extension</param>
        void SaveImportSettings(string fileName);
        /// <summary>
        /// Reads a mapping settings from an xml file
        /// </summary>
        /// <param name="fileName">File Name with full path withour template and extension</param>
        /// <returns>Import Mapping Settings</returns>
        ImportMappingSettings LoadImportSettings(string fileName);
        ReadOnlyCollection<string> TableNames { get; }
        DataTable ReadData();
        DataTable ReadData(string selectedTable);
        /// <summary>
        /// Reads at most maxRowsNumber rows, for example to preview a source without loading all of
        /// it.
        /// </summary>
        DataTable ReadData(string selectedTable, int maxRowsNumber);
        DataSourceReader.IDataReader GetDataReader();
        /// <summary>
        /// Clears the current column mapping; ResetImport clears the import state.
        /// </summary>
        void ResetMapping();
        void ResetImport();
        /// <summary>
        /// Returns null when no station id can be settled for the name; the disambiguator decides
        /// between several matches.
        /// </summary>
        int? GetStationIdOptimized(string stationName, IStationDisambiguator stationDisambiguator);
        /// <summary>
        /// Returns results keyed by table name, one entry for each imported table.
        /// </summary>
        Dictionary<string, IDataImportResult> Import( IStationDisambiguator stationDisambiguator, ISampleDisambiguator sampleDisambiguator);
        event ImportProgress ImportProgressEvent;
    }
}
