/*
 * Declares the helper surface an import needs: transactions, committing DataTable changes to a
 * Table, new station ids, import settings, raw insert, update and select by table name, station
 * and sample lookup, duplicate and primary-key checks, and coordinate conversion.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.ImportData;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IImportHelper
    {
        int CurrentProjectId { get; }

        /// <summary>
        /// Begin, commit and rollback carry no transaction handle, so the implementer keeps the
        /// open transaction as its own state between these calls.
        /// </summary>
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();

        void CommitTableChanges(Table table, DataTable data);

        int GetNextStationId();

        void SaveImportSettings(ImportMappingSettings settings, string settingsName);

        List<ImportSettingsStore> GetImportSettings();

        ICoordinateSystem ProjectCoordinateSystem { get; }

        /// <summary>
        /// Field names and values travel as separate arrays; when the where arrays are omitted both
        /// default to null.
        /// </summary>
        void UpdateDataInDB(string tableName, string[] fieldNames, object[] fieldValues, string[] whereFieldNames = null, object[] whereFieldValues = null);

        void InsertDataIntoDB(string tableName, string[] fieldNames, object[] fieldValues);

        void AddStationToGroups(int stationId, List<string> stationGroupNames);

        /// <summary>
        /// Unlike the update and insert calls, the selection criteria here are lists rather than
        /// arrays.
        /// </summary>
        DataTable SelectFromTable(string tableName, List<string> fieldNames, List<object> fieldValues);

        /// <summary>
        /// Returns a DataTable for many names, while the next overload returns typed ISample
        /// objects for one name.
        /// </summary>
        DataTable GetSamplesFromNames(List<string> sourceSampleNames);
        List<ISample> GetSamplesByName(string name);

        /// <summary>
        /// The station of the given name (or id); where several match, the disambiguator chooses.
        /// </summary>
        IStation GetStationByName(string stationName, IStationDisambiguator unambiguousStation);

        /// <summary>
        /// The sample of the given name; where several match, the disambiguator chooses.
        /// </summary>
        ISample GetSampleByName(string sampleName, ISampleDisambiguator unambiguousSample);

        /// <summary>
        /// Checks a DataTable against one target Field, whereas the next check works against a
        /// whole Table.
        /// </summary>
        bool SourceDataIsDuplicatedInDatabase(DataTable sourceData, Field targetField);

        bool SourceDataHasExistingPK(DataTable sourceData, Table targetTable);

        /// <summary>
        /// Returns nothing, so any converted values can only land in the DataTable passed in, in
        /// the named x and y columns.
        /// </summary>
        void ConvertTableCoordinates(DataTable sourceData, string xField, string yField);
    }
}
