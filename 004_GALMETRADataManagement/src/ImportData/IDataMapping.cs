using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Interface IDataMapping
    /// </summary>
    public interface IDataMapping
    {
        /// <summary>
        /// list of stations which will be added from a mapping file where the station does not exist already
        /// </summary>
        IReadOnlyList<string> StationsToAdd { get; }
        /// <summary>
        /// Gets or sets a value indicating whether [cancel validation].
        /// </summary>
        /// <value><c>true</c> if [cancel validation]; otherwise, <c>false</c>.</value>
        bool CancelValidation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [skip duplicate check].
        /// </summary>
        /// <value><c>true</c> if [skip duplicate check]; otherwise, <c>false</c>.</value>
        bool SkipDuplicateCheck { get; set; }

        /// <summary>
        /// Gets or sets the source table.
        /// </summary>
        /// <value>The source table.</value>
        DataTable SourceTable { get; set; }

        /// <summary>
        /// Gets the mapping tables.
        /// </summary>
        /// <value>The mapping tables.</value>
        ReadOnlyDictionary<string, DataTable> MappingTables { get; }

        /// <summary>
        /// Gets the mapped tables.
        /// </summary>
        /// <value>The mapped tables.</value>
        Dictionary<string, DataTable> MappedTables { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [map station ids instead of names].
        /// </summary>
        /// <value><c>true</c> if [map station ids instead of names]; otherwise, <c>false</c>.</value>
        bool MapStationIdsInsteadOfNames { get; set; }

        /// <summary>
        /// Gets a value indicating whether [XY projection transformation applied].
        /// </summary>
        /// <value><c>true</c> if [XY projection transformation applied]; otherwise, <c>false</c>.</value>
        bool XYProjectionTransformationApplied { get; }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset();

        /// <summary>
        /// Determines whether [is identity pk mapped] [the specified table].
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns><c>true</c> if [is identity pk mapped] [the specified table]; otherwise, <c>false</c>.</returns>
        bool IsIdentityPKMapped(Table table);

        /// <summary>
        /// Creates the mapping table.
        /// </summary>
        /// <param name="tableTemplate">The table template.</param>
        /// <param name="savedMapping">The saved mapping.</param>
        /// <returns>DataTable.</returns>
        DataTable CreateMappingTable(Table tableTemplate,  ImportMappingSettings savedMapping);

        /// <summary>
        /// Gets or sets the import mapping settings.
        /// </summary>
        /// <value>The import mapping settings.</value>
        ImportMappingSettings ImportMappingSettings { get; set; }

        /// <summary>
        /// Removes the mapping table.
        /// </summary>
        /// <param name="TableAlias">The table alias.</param>
        void RemoveMappingTable(string TableAlias);

        /// <summary>
        /// Gets the source column names.
        /// </summary>
        /// <param name="dataTypeStringOnly">if set to <c>true</c>, only string columns are returned.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        List<string> GetSourceColumnNames(bool dataTypeStringOnly = false);

        /// <summary>
        /// Gets the source type.
        /// </summary>
        /// <param name="sourceColumnName">Name of the source column.</param>
        /// <returns>System.String.</returns>
        string GetSourceType(string sourceColumnName);

        /// <summary>
        /// Creates the mapped tables.
        /// </summary>
        void CreateMappedTables();

        /// <summary>
        /// Does the projection system conversion on location.
        /// </summary>
        void DoProjectionSystemConversionOnLocation();

        /// <summary>
        /// Gets the import settings.
        /// </summary>
        /// <returns>ImportMappingSettings.</returns>
        ImportMappingSettings GetImportSettings();

        /// <summary>
        /// This takes the settings as an argument rather than reading the ImportMappingSettings
        /// property. It returns a single log for the whole check.
        /// </summary>
        ValidationLog VerifyConsistency(ImportMappingSettings settings);

        /// <summary>
        /// Validates the required field are mapped.
        /// </summary>
        /// <param name="errorCount">The error count.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateRequiredFieldAreMapped(int errorCount);

        /// <summary>
        /// Validates the mapped types mismatch.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateMappedTypesMismatch(int errorNumber);

        /// <summary>
        /// Validates the source duplicate station name for station table.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateSourceDuplicateStationNameForStationTable(int errorNumber);

        /// <summary>
        /// Validates the source duplicate sample analysis.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateSourceDuplicateSampleAnalysis(int errorNumber);

        /// <summary>
        /// Validates the source duplicate name of the sample.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateSourceDuplicateSampleName(int errorNumber);

        /// <summary>
        /// Validates the empty XY coordinate.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateEmptyXYCoordinate(int errorNumber);

        /// <summary>
        /// Validates the XY coordinates.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>ValidationLog.</returns>
        ValidationLog ValidateXYCoordinates(int errorNumber);

        /// <summary>
        /// Validates the empty primary keys.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>IList&lt;ValidationLog&gt;.</returns>
        IList<ValidationLog> ValidateEmptyPrimaryKeys(int errorNumber);

        /// <summary>
        /// Validates the source has duplicate records.
        /// </summary>
        /// <returns>IList&lt;ValidationLog&gt;.</returns>
        IList<ValidationLog> ValidateSourceHasDuplicateRecords();

        /// <summary>
        /// Validates the source has duplicate records.
        /// </summary>
        /// <param name="tableAlias">The table alias.</param>
        /// <returns>IList&lt;ValidationLog&gt;.</returns>
        IList<ValidationLog> ValidateSourceHasDuplicateRecords(string tableAlias);

        /// <summary>
        /// Validates the required list.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>IList&lt;ValidationLog&gt;.</returns>
        IList<ValidationLog> ValidateRequiredList(int errorNumber);

        /// <summary>
        /// The result depends on the project coordinate type passed in, not only on the current
        /// mapping. Like the other validators, it takes an error number that numbers its log.
        /// </summary>
        ValidationLog ValidateFieldAndUnitsAreMapped(int errorNumber, CoordinateType projectCoordinateType);

        /// <summary>
        /// The station disambiguator is supplied by the caller on every call instead of being held
        /// by the mapping.
        /// </summary>
        ValidationLog ValidateStationsToBeIncluded(int errorNumber, IStationDisambiguator unambiguousStation);

        /// <summary>
        /// The stations to remove are given as a DataTable, not as a list of names.
        /// </summary>
        void RemoveDuplicatedStationsFromStationDataTable(DataTable stationsToRemove);

        /// <summary>
        /// Records are removed when their value for the given field is one of the rejected list
        /// items.
        /// </summary>
        void RemoveRecordsWithInvalidListItems(Field field, List<string> rejectedItems);

        /// <summary>
        /// The table template selects the target table. The DataTable copy is passed in separately
        /// from the mapped tables.
        /// </summary>
        void RemoveSourceDuplicates(Table table, DataTable dataTableCopy);
        /// <summary>
        /// This works on one mapped table, chosen by its alias.
        /// </summary>
        void RemoveMappedTableRowsWithErrors(string tableAlias);

        /// <summary>
        /// This acts on SourceTable instead of the mapped tables.
        /// </summary>
        void RemoveSourceTableRowsWithErrors();
        /// <summary>
        /// Unlike the numbered validators, this takes no error number and returns all of its logs
        /// as a list.
        /// </summary>
        List<ValidationLog> ValidateMappedData(IStationDisambiguator unambiguousStation);
    }
}
