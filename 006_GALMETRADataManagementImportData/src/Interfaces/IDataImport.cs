using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.DataSourceReader.Constants;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Contract for the import wizard: choose a data source, read and map tables, resolve
    /// validation problems, then Import, which returns results per table alias.
    /// </summary>
    public interface IDataImport
    {
        /// <summary>
        /// Checked between rows during Import; setting it rolls back everything imported so far.
        /// </summary>
        bool CancelImport { get; set; }
        /// <summary>
        /// When true, any recorded row error rolls back the whole import instead of committing the
        /// rows that succeeded.
        /// </summary>
        bool CancelOnFailure { get; set; }
        bool DataSourceHasData { get; }
        bool IsSampleAnalysisTableMapped { get; }

        DataReaderTypes DataReaderType { get; }
        /// <summary>
        /// Changing it resets the mapping and results and creates a reader chosen by extension or
        /// connection string.
        /// </summary>
        string DataSource { get; set; }
        ReadOnlyCollection<string> TableNames { get; }

        /// <summary>
        /// If the Import class is handling floating location or floating station, this is required
        /// </summary>
        ICoordinateSystem SourceCoordinateSystem { get; set; }

        /// <summary>
        /// If the Import class is handling floating location or floating station this is required
        /// </summary>
        bool CoordinateTransformationNeeded { get; set; }

        /// <summary>
        /// If the Import class is handling floating location or floating station this is required
        /// </summary>
        bool CoordinateVerificationNeeded { get; set; }
        bool UpdateParameterGroups { get; set; }

        IDataMapping DataMapping { get; set; }

        event ImportProgress ImportProgressEvent;

        bool AnyMappedTableHasParameterFK();
        bool AnyMappedTableHasSampleFK();
        bool AnyMappedTableHasUnitFK();

        GALMETRA.DataManagement.DataSourceReader.IDataReader GetDataReader();
        List<KeyValuePair<string, string>> GetSavedMappingSettings();
        /// <summary>
        /// Runs in one transaction and returns results keyed by table alias; rethrows on
        /// cancellation or on an unexpected error after rolling back.
        /// </summary>
        Dictionary<string, IDataImportResult> Import(IStationDisambiguator unambiguousStation, ISampleDisambiguator unambiguousSample);
        DataTable ReadData();
        DataTable ReadData(string selectedTable);
        DataTable ReadData(string selectedTable, int maxRowsNumber);
        void ResetImport();

        /// <summary>
        /// Resets current mapping and creates a new one based on the ProjectTemplate
        /// </summary>
        void ResetMapping();

        void SaveImportSettings(string fileName);

        /// <summary>
        /// Loads an import settings file (JSON or legacy XML) and returns an ImportMappingSettings instance.
        /// </summary>
        ImportMappingSettings LoadImportSettings(string fileName);

        bool HasDataToBeImported();

        void ResolveProblems(IList<ValidationLog> problems);
        List<string> GroupsToAddNewStations { get; }

        ImportTypes ImportType { get; set; }
    }
}
