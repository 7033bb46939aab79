/*
 * Declares station operations: id allocation, loading, reading station-linked tables, editing,
 * deleting and group membership. It extends IDataAccessGeneral, so every implementer also provides
 * the general table and transaction operations.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccessStationManager : IDataAccessGeneral, IProjectPropertyProvider, IQueryExecuter
    {
        int GetNewStationId();

        List<IStation> GetStations(string ids);
        /// <summary>
        /// Optional arguments default to an empty field list, no station-name column and Station as
        /// the foreign-key field.
        /// </summary>
        DataTable GetStationRelatedTableRecords(string tableName, string fieldsSeparatedWithComma = "", bool includeStationNameField = false, string stationFKField = "Station");
        void DeleteStationDataFromDB(DataTable tbl);
        void DeleteStationDataFromDB(DataTable tbl, int idStation);
        void EditStation(DataTable editedRecords);

        void DeleteDataFromDB(Table tableName, List<string> pkFieldNames, List<object> pkFieldValues);
        void EditStationColumns(DataRow editedRecords, List<string> fieldsToChange);
        /// <summary>
        /// This overload also takes the original rows and returns a DataTable, unlike the void
        /// overload above.
        /// </summary>
        DataTable EditStation(DataTable editedRecords, DataTable editedRecordsOriginal);

        void UpdateStationDataWithoutPK(DataTable tbl, int idStation);
        void RemoveStationFromGroup(List<int> stationIds, int stationGroupId);
        void RemoveStationFromGroup(DataTable deletedRecords, int stationGroupID);
        void AddNewRecordsToTable(DataTable addedRecords);
    }

}
