using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Maps one source table onto the target tables and validates the result before import.
    /// </summary>
    public interface IDataMapping
    {
        bool CancelValidation { get; set; }
        DataTable SourceTable { get; set; }
        /// <summary>
        /// Mapping grids keyed by table alias; the read-only wrapper keeps callers from adding or
        /// removing entries directly.
        /// </summary>
        ReadOnlyDictionary<string, DataTable> MappingTables { get; }
        /// <summary>
        /// Source data already mapped into the shape of the target tables; CreateMappedTables fills
        /// it.
        /// </summary>
        Dictionary<string, DataTable> MappedTables { get; }
        bool MapStationIdsInsteadOfNames { get; set; }
        bool XYProjectionTransformationApplied { get; }
        /// <summary>
        /// When an identity primary key is mapped, the source supplies key values instead of the
        /// database generating them.
        /// </summary>
        bool IsIdentityPKMapped(Table table);
        DataTable CreateMappingTable(Table tableTemplate, ImportMappingSettings savedMapping);
        ImportMappingSettings ImportMappingSettings { get; set; }
        void RemoveMappingTable(String TableAlias);
        /// <summary>
        /// Gets a list of source table column names
        /// </summary>
        /// <param name="dataTypeStringOnly">When set to true it returns only string columns</param>
        /// <returns>List of column names if <paramref name="dataTypeStringOnly"/> is set to false, otherwise returns only string column names</returns>
        List<String> GetSourceColumnNames(bool dataTypeStringOnly = false);
        String GetSourceType(String sourceColumnName);
        /// <summary>
        /// Must run before the validations and the coordinate conversion that read MappedTables.
        /// </summary>
        void CreateMappedTables();
        void DoProjectionSystemConversionOnLocation();
        ImportMappingSettings GetImportSettings();
        /// <summary>
        /// The number passed in is the running error count; each returned log continues that
        /// numbering.
        /// </summary>
        ValidationLog ValidateRequiredFieldAreMapped(int errorCount);
        ValidationLog ValidateMappedTypesMismatch(int errorNumber);
        ValidationLog ValidateSourceDuplicateStationNameForStationTable(int errorNumber);
        /// <summary>
        /// Retrurns validation error if there are samples and analysis that have both the same sample name and same reference depth.
        /// </summary>
        /// <param name="errorNumber"></param>
        /// <returns>Returns validation error if there are samples and analysis that have both the same sample name and same reference depth </returns>
        ValidationLog ValidateSourceDuplicateSampleAnalysis(int errorNumber);
        /// <summary>
        /// Retrurns validation error if there are multiple samples that have the same sample name 
        /// </summary>
        /// <param name="errorNumber"></param>
        /// <returns>Returns validation error if there are multiple samples that have the same sample name </returns>
        ValidationLog ValidateSourceDuplicateSampleName(int errorNumber);
        /// <summary>
        /// Checks for empty XY values first; ValidateXYCoordinates checks the values that are
        /// filled in.
        /// </summary>
        ValidationLog ValidateEmptyXYCoordinate(int errorNumber);
        ValidationLog ValidateXYCoordinates(int errorNumber);
        /// <summary>
        /// Returns one log per table whose primary key values are empty in some rows.
        /// </summary>
        IList<ValidationLog> ValidateEmptyPrimaryKeys(int errorNumber);
        /// <summary>
        /// Validate if there are at least two duplicated rows in source after tranformations
        /// </summary>
        /// <returns>List with errors</returns>
        IList<ValidationLog> ValidateSourceHasDuplicateRecords();
        /// <summary>
        /// Limits the duplicate check to the table with this alias.
        /// </summary>
        IList<ValidationLog> ValidateSourceHasDuplicateRecords(string tableAlias);
        IList<ValidationLog> ValidateRequiredList(int errorNumber);
        ValidationLog ValidateFieldAndUnitsAreMapped(int errorNumber, CoordinateType projectCoordinateType);
        ValidationLog ValidateStationsToBeIncluded(int errorNumber, IStationDisambiguator unambiguousStation);
        /// <summary>
        /// Removes from the station data the stations listed in the given table.
        /// </summary>
        void RemoveDuplicatedStationsFromStationDataTable(DataTable stationsToRemove);
        /// <summary>
        /// Drops records whose value for the field is one of the rejected list items.
        /// </summary>
        void RemoveRecordsWithInvalidListItems(Field field, List<string> rejectedItems);
        void RemoveSourceDuplicates(Table table, DataTable dataTableCopy);
        /// <summary>
        /// Used to remove records that had any kind of error (i.e. duplicated records)
        /// NOTICE: Before the removal the error column values are written in the origianl source table rows for later 
        /// reference if needed
        /// </summary>
        /// <param name="tableAlias"></param>
        /// <remarks>If the <paramref name="tableAlias"/> is a location (i.e. Station table) the errors for the current import will be removed</remarks>
        void RemoveMappedTableRowsWithErrors(String tableAlias);
        /// <summary>
        /// Used to remove source data table records that had any kind of error (i.e. invalid data when transforming)
        /// </summary>
        void RemoveSourceTableRowsWithErrors();
    }
}
