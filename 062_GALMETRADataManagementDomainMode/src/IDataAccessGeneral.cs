/*
 * Declares the general table, transaction, schema-check, backup, script and raw insert and update
 * operations that the more specific data-access interfaces extend. Paged reads depend on PageSize,
 * and the transaction members let a caller begin, commit or roll back a transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccessGeneral: IProjectPropertyProvider, IQueryExecuter
    {
        #region tables

        /// <summary>
        /// Takes the table by ref, so an implementation may hand a different DataTable instance
        /// back to the caller.
        /// </summary>
        void CreateTemporaryDuplicatedTable(
            ref DataTable dataTable,
            Dictionary<string,
            string> pkfieldNamesAndAlias,
            string duplicatedColumnName);

        bool RecordAlreadyExists(DataRow row);
        /// <summary>
        /// The names and values lists pair up by index, one value per primary-key field.
        /// </summary>
        bool PKAlreadyExistsOnDB(
            string tableName,
            List<string> pkFieldNames,
            List<object> pkFieldValues);

        bool ClassicModulesSupported { get; }
        void UpdateData(Table table, DataTable data);
        DataTable GetTableData(string tableName);
        /// <summary>
        /// Returns one page and reports the page count through totalPages, with page length taken
        /// from PageSize.
        /// </summary>
        DataTable GetTableData(string tableName, int pageNumber, out int totalPages);
        /// <summary>
        /// Rows per page of the paged reads; the shell sets it from the program settings.
        /// </summary>
        int PageSize { get; set; }
        void CommitTableChanges(Table table, DataTable data);
        DataTable GetTable(string tableName);
        #endregion tables



        #region transactions

        bool IsInTransaction { get; }
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
        #endregion

        bool TableExists(string tableName, bool checkViews = false);
        bool FieldExists(string tableName, string fieldName);
        bool DatabaseExists(string dataSourceType, string databaseName, string instanceName, string userName, string password);
        void BackupDatabase(string backupPath, string dataSourceType, string serverName, string databaseName, string[] options, string userName, string password);
        void RunScripts(List<string> scripts, bool useTransaction);
        string GetDatabaseProperty(string propertyName);
        void SetDatabaseProperty(string propertyName, string propertyValue);
        void EnableAutoModifiedPropertyUpdates(bool enabled);
        /// <summary>
        /// fieldNames and fieldValues are parallel arrays matched by position.
        /// </summary>
        void InsertDataIntoDB(string tableName, string[] fieldNames, object[] fieldValues);
        void InsertData(Table destinationTable, DataTable sourceData);
        /// <summary>
        /// The where arrays default to null when omitted; when given, they pair names and values by
        /// position like the field arrays.
        /// </summary>
        void UpdateDataInDB(string tableName, string[] fieldNames, object[] fieldValues, string[] whereFieldNames = null, object[] whereFieldValues = null);
        int GetNextValidId(Field field);
        Dictionary<string, int> GetDefaultSoilLists();
        void LoadDefaultUnits();

    }
}
