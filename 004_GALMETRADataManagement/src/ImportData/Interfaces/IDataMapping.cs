/*
 * Declares the mapping step of an import. A source DataTable is paired with one mapping grid per
 * template table, held in MappingTables under a string key that RemoveMappingTable takes as a
 * table alias, and CreateMappedTables builds MappedTables from those grids. Validators return
 * ValidationLog entries, and the removal methods act on them by dropping rows, tables or stations.
 * Most validators take an error number from the caller. A second interface adds the chemistry
 * steps that tie source units and parameters to the database.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IDataMapping
    {

        IReadOnlyList<string> StationsToAdd { get; }

        bool CancelValidation { get; set; }
        bool SkipDuplicateCheck { get; set; }

        DataTable SourceTable { get; set; }

        /// <summary>
        /// MappingTables is read-only to callers, so grids are added and dropped through
        /// CreateMappingTable and RemoveMappingTable. MappedTables is a plain dictionary.
        /// </summary>
        ReadOnlyDictionary<string, DataTable> MappingTables { get; }
        Dictionary<string, DataTable> MappedTables { get; }

        bool MapStationIdsInsteadOfNames { get; set; }

        bool XYProjectionTransformationApplied { get; }

        bool IsIdentityPKMapped(Table table);

        /// <summary>
        /// The same call is exposed on IDataImport, where savedMapping is optional; when given, the
        /// grid is filled from it.
        /// </summary>
        DataTable CreateMappingTable(Table tableTemplate, ImportMappingSettings savedMapping);

        ImportMappingSettings ImportMappingSettings { get; set; }

        void RemoveMappingTable(string TableAlias);

        List<string> GetSourceColumnNames(bool dataTypeStringOnly=false);
        string GetSourceType(string sourceColumnName);
        void CreateMappedTables();

        void DoProjectionSystemConversionOnLocation();

        ImportMappingSettings GetImportSettings();

        /// <summary>
        /// This validator receives an error count, where the others receive an error number.
        /// </summary>
        ValidationLog ValidateRequiredFieldAreMapped(int errorCount);

        ValidationLog ValidateMappedTypesMismatch(int errorNumber);

        ValidationLog ValidateSourceDuplicateStationNameForStationTable(int errorNumber);

        ValidationLog ValidateSourceDuplicateSampleAnalysis(int errorNumber);

        ValidationLog ValidateSourceDuplicateSampleName(int errorNumber);

        ValidationLog ValidateEmptyXYCoordinate(int errorNumber);

        ValidationLog ValidateXYCoordinates(int errorNumber);

        /// <summary>
        /// The list-returning validators can yield several logs in one call, unlike those returning
        /// a single ValidationLog.
        /// </summary>
        IList<ValidationLog> ValidateEmptyPrimaryKeys(int errorNumber);

        /// <summary>
        /// One overload takes no argument, and the other takes a table alias that limits the check
        /// to that table.
        /// </summary>
        IList<ValidationLog> ValidateSourceHasDuplicateRecords();

        IList<ValidationLog> ValidateSourceHasDuplicateRecords(string tableAlias);

        IList<ValidationLog> ValidateRequiredList(int errorNumber);

        ValidationLog ValidateFieldAndUnitsAreMapped(int errorNumber, CoordinateType projectCoordinateType);

        ValidationLog ValidateStationsToBeIncluded(int errorNumber, IStationDisambiguator unambiguousStation);

        /// <summary>
        /// These removals answer validation logs; RemoveMappedTableRowsWithErrors and
        /// RemoveSourceTableRowsWithErrors match the action types of the same name in
        /// ValidationLogActionRequiredType.
        /// </summary>
        void RemoveDuplicatedStationsFromStationDataTable(DataTable stationsToRemove);

        void RemoveRecordsWithInvalidListItems(Field field, List<string> rejectedItems);

        void RemoveSourceDuplicates(Table table, DataTable dataTableCopy);

        void RemoveMappedTableRowsWithErrors(string tableAlias);

        void RemoveSourceTableRowsWithErrors();

        /// <summary>
        /// Validates the project's current mapped data
        /// </summary>
        /// <returns>A list of validation messages</returns>
        List<ValidationLog> ValidateMappedData(IStationDisambiguator unambiguousStation);
    }

    /// <summary>
    /// Adds the sample-analysis steps: naming the source column that holds units, listing source
    /// units, validating the unit and value mappings, writing parameter ids into the mapped table,
    /// and converting values.
    /// </summary>
    public interface IDataMappingSampleAnalysis
    {
        #region Unit Mapping connection for Chemistry

        string SourceParameterUnitColumnName { get; set; }

        string GetSourceColumnMappedToParameterId();

        List<string> GetSourceUnits();

        ValidationLog ValidateSampleImportParameterUnitSourceColumnNameMapping();

        ValidationLog ValidateSampleImportValueMappedMapping();

        ValidationLog ValidateSourceUnitMatches(int errorNumber);
        #endregion

        #region Parameter and Unit mapping to Water Lite DataBase

        void UpdateMappedTableWithParameterId(
            List<ChemicalParameterMapping> chemicalParameterMappings);

        /// <summary>
        /// Conversion warnings come back through the out string rather than as validation logs, and
        /// the list holds UnitMapping items.
        /// </summary>
        void ConvertSampleAnalysisValues(
            List<UnitMapping> chemicalParameterMappings,
            out string conversionWarnings);
        #endregion
    }
}
