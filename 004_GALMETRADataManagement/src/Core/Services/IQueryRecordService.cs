/*
 * Declares saved-query management: running and testing queries, folders for them, create, copy,
 * rename, save and delete, name checks and lookups, and building filtered queries from a query,
 * station group or table with WhereCondition lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IQueryRecordService
    {
        event EventHandler QueryCollectionModified;

        /// <summary>
        /// Unlike most members, this flag is settable, so callers can change it.
        /// </summary>
        bool EditorAvailable { get; set; }
        void TestQuery(IExecutable query);

        DataTable ExecuteQuery(IExecutable query);
        /// <summary>
        /// The paged run takes an IQueryRecord and reports total pages through an out parameter,
        /// whereas ExecuteQuery above takes any IExecutable without paging.
        /// </summary>
        DataTable ExecuteQuery(IQueryRecord query, int pageNumber, out int totalPages);

        /// <summary>
        /// Omitting parentFolder passes null.
        /// </summary>
        IFolder CreateNewFolder(string folderName, IFolder parentFolder = null);
        void DeleteFolder(IFolder folder);

        /// <summary>
        /// Three deletion variants differ: the folder itself, only the queries of a folder id, or
        /// the folder while its children move to the root.
        /// </summary>
        void DeleteQueriesInFolder(int folderId);

        void DeleteFolderAndMoveChildrenToRoot(IFolder folder);

        void DeleteQuery(IQueryRecord query);

        List<IFolder> GetAllFolders();

        IQueryRecord CreateNewQuery(string name, IFolder folder);
        /// <summary>
        /// Same inputs as CreateNewQuery, returning a union query record instead.
        /// </summary>
        IQueryRecord CreateNewUnionQuery(string name, IFolder folder);
        
        /// <summary>
        /// Takes an existing record, unlike the name-and-folder overload.
        /// </summary>
        IQueryRecord CreateNewQuery(IQueryRecord query);

        void RenameQuery(IQueryRecord queryRecord, string newName);

        IQueryRecord GetTemporaryQueryRecord();
        /// <summary>
        /// Filtered overloads start from an existing query, a station group, a table, or a table
        /// with a station group; on the table variants the condition list defaults to null.
        /// </summary>
        IQueryRecord GetFilteredQuery(IQueryRecord existingQuery, List<WhereCondition> conditions);
        IQueryRecord GetFilteredQuery(IStationGroup stationGroup, List<WhereCondition> conditions);
        /// <summary>
        /// Database and project variants differ only in name, taking the same table and optional
        /// conditions.
        /// </summary>
        IQueryRecord GetFilteredQueryFromDatabase(Table table, List<WhereCondition> conditions = null);
        IQueryRecord GetFilteredQueryFromProject(Table table, List<WhereCondition> conditions = null);
        IQueryRecord GetFilteredQuery(Table table, IStationGroup stationGroup, List<WhereCondition> conditions = null);

        bool SaveQuery(IQueryRecord query);
        bool QueryNameExists(string queryName);

        /// <summary>
        /// The isDesigned flag selects the kind of new record.
        /// </summary>
        IQueryRecord GetNewQueryRecord(bool isDesigned);

        IQueryRecord GetQuery(int queryId);

        IQueryRecord GetQuery(string queryName);

        List<IQueryRecord> GetQueriesList();

        DataTable GetQueries();
    }
}
