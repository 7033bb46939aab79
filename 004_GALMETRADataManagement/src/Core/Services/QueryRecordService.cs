/*
 * Stores, loads and builds query records for the current project and manages query folders through
 * the folder service. Records live in the query table, where FolderID links a query to a folder.
 * Methods that change the stored queries or folders raise QueryCollectionModified, some only when
 * something actually changed. Filtered queries are built in memory by filling a record's Design
 * with display fields, a source condition and where clauses, then rebuilding its SQL. Each new
 * QueryXML receives whatever station service SetStationService has stored, or null if it has not
 * been called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	internal class QueryRecordService : DataService, IQueryRecordService
	{
		/// <summary>
		/// Null until SetStationService is called; NewQueryXml passes it into every QueryXML it
		/// creates.
		/// </summary>
		private IStationService _stationService;
		private IFolderService _folderService;
		/// <summary>
		/// Carries no details of what changed, so handlers must reload whatever they show.
		/// </summary>
		public event EventHandler QueryCollectionModified;
		public bool EditorAvailable { get; set; }

		public QueryRecordService(IDatabaseAccessor queryExecuter, IFolderService folderService) : base(queryExecuter)
		{
			_folderService = folderService;
		}

		public DataTable ExecuteQuery(IExecutable query)
		{
			return ExecuteDataTable(query);
		}

		public void SetStationService(IStationService stationService)
		{
			_stationService = stationService;
		}

		/// <summary>
		/// The transaction is rolled back in every case, so an error from the query still reaches
		/// the caller but anything the query changed is discarded.
		/// </summary>
		public void TestQuery(IExecutable query)
		{
			try
			{
				BeginTransaction();
				ExecuteDataTable(query);
			}
			finally
			{
				RollbackTransaction();
			}
		}

		/// <summary>
		/// Returns a single page of rows; totalPages is filled by the paged ExecuteDataTable
		/// overload.
		/// </summary>
		public DataTable ExecuteQuery(IQueryRecord query, int currentPage, out int totalPages)
		{
			return ExecuteDataTable(query, currentPage, out totalPages);
		}

		public IQueryRecord GetNewQueryRecord(bool isDesigned)
		{
			return new QueryRecord(ProjectId, NewQueryXml(), false);
		}

		/// <summary>
		/// The id lookup is not limited to the current project; only the first matching row is
		/// read, and null means not found.
		/// </summary>
		public IQueryRecord GetQuery(int queryId)
		{
			Query aquery = Query.SelectAllFrom(KnownTables.Query)
				.Where(Condition.Equal(KnownFields.Query.Id, queryId));
			DataTable queryResults = ExecuteDataTable(aquery);
			if (queryResults != null && queryResults.Rows.Count > 0)
			{
				return ReadQueryRecord(queryResults.Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// The name lookup is limited to the current project; null when no query there has that
		/// name.
		/// </summary>
		public IQueryRecord GetQuery(String queryName)
		{
			Query aquery = Query.SelectAllFrom(KnownTables.Query).Where(
				Condition.Equal(KnownFields.Query.Name, queryName),
				Condition.Equal(KnownFields.Query.Project, ProjectId));
			DataTable queryResults = ExecuteDataTable(aquery);
			if (queryResults != null && queryResults.Rows.Count > 0)
			{
				return ReadQueryRecord(queryResults.Rows[0]);
			}
			return null;
		}

		public List<IQueryRecord> GetQueriesList()
		{
			List<IQueryRecord> queries = new List<IQueryRecord>();

			foreach (DataRow row in GetQueries().Rows)
			{
				IQueryRecord query = ReadQueryRecord(row);
				queries.Add(query);
			}

			return queries;
		}

		public DataTable GetQueries()
		{
			Query aquery = Query.SelectAllFrom(KnownTables.Query).Where(
				Condition.Equal(KnownFields.Query.Project, ProjectId));
			return ExecuteDataTable(aquery);
		}

		public IFolder CreateNewFolder(string folderName, IFolder parentFolder = null)
		{
			IFolder newFolder = _folderService.CreateNewFolder(folderName, (int)ModuleId.Query, parentFolder);

			if (newFolder != null)
			{
				// Raised only when the folder service returned a folder.
				QueryCollectionModified?.Invoke(this, new EventArgs());
			}
			return newFolder;
		}

		public void DeleteFolder(IFolder folder)
		{
			// Queries in the folder are deleted first, so none is left pointing at a removed
			// folder id.
			DeleteQueriesInFolder(folder.Id);
			_folderService.DeleteFolder(folder, (int)ModuleId.Query);
			QueryCollectionModified?.Invoke(this, new EventArgs());
		}

		public void DeleteFolderAndMoveChildrenToRoot(IFolder folder)
		{
			if (folder == null)
				return;

			// The queries are kept: their FolderID is cleared before the folder itself is removed.
			RemoveQueriesFromFolder(folder.Id);
			_folderService.DeleteFolder(folder, (int)ModuleId.Query);
			QueryCollectionModified?.Invoke(this, new EventArgs());
		}

		public void DeleteQuery(IQueryRecord query)
		{
			if (query == null)
				return;

			Query aquery = Query.DeleteFrom(KnownTables.Query)
				.Where(Condition.Equal(KnownTables.Query["ID"], query.Id));
			ExecuteNonQuery(aquery);
			QueryCollectionModified?.Invoke(this, new EventArgs());
		}

		public List<IFolder> GetAllFolders()
		{
			return _folderService.GetFolderList((int)ModuleId.Query);
		}

		/// <summary>
		/// Builds a record flagged as a union that lists station names joined to pstation for the
		/// current project. It adds one display field aliased Source name and rebuilds the design
		/// before storing the record. A blank name returns null and nothing is stored.
		/// </summary>
		public IQueryRecord CreateNewUnionQuery(string name, IFolder folder)
		{
			if (string.IsNullOrWhiteSpace(name))
				return null;

			string alias = KnownFields.Station.Name.Alias;

			QueryRecord record = new QueryRecord(ProjectId, NewQueryXml(), true)
			{
				Name = name,
				FolderId = folder?.Id
			};
			// The project id is written into the SQL text; with ProjectId 7 this gives "... RIGHT
			// JOIN[pstation] ON[station].[ID] = [pstation].[SID] WHERE[pstation].[ID] = 7".
			record.SQL = string.Format("SELECT[{0}].[{2}] AS[{3}] FROM [{0}] RIGHT JOIN[{4}] ON[{0}].[{1}] = [{4}].[{6}] WHERE[{4}].[{5}] = {7}",
				"station",
				"ID",
				"Name",
				alias,
				"pstation",
				"ID",
				"SID",
				ProjectId);
			// The generated SQL is embedded in the SQL attribute of the stored XML.
			record.Xml = string.Format("<root SQL='{0}' Convert='Yes' IsUnion='Yes'><Where Group='Project'/></root>",
				record.SQL,
				"station",
				"Name",
				alias);

			DataRow row = record.Design.DisplayFields.NewRow();
			row["Alias"] = "Source name";
			record.Design.DisplayFields.Rows.Add(row);
			record.Design.RebuildXML(this);

			return CreateNewQuery(record);
		}

		/// <summary>
		/// Uses the same station-name SQL as the union version, but the XML holds an explicit
		/// Select item instead of a display field row, and the record is not flagged as a union.
		/// </summary>
		public IQueryRecord CreateNewQuery(string name, IFolder folder)
		{
			if (string.IsNullOrWhiteSpace(name))
				return null;

			string alias = KnownFields.Station.Name.Alias;

			QueryRecord record = new QueryRecord(ProjectId, NewQueryXml(), false)
			{
				Name = name,
				FolderId = folder?.Id
			};
			record.SQL = string.Format("SELECT[{0}].[{2}] AS[{3}] FROM[{0}] RIGHT JOIN[{4}] ON[{0}].[{1}] = [{4}].[{6}] WHERE[{4}].[{5}] = {7}",
				"station",
				"ID",
				"Name",
				alias,
				"pstation",
				"ID",
				"SID",
				ProjectId);
			record.Xml = string.Format("<root SQL='{0}' Convert='Yes'><Select><Item Value='[{1}].[{2}]' Alias='{3}'/></Select><Where Group='Project'/></root>",
				record.SQL,
				"station",
				"Name",
				alias);

			return CreateNewQuery(record);
		}
		public IQueryRecord CreateNewQuery(IQueryRecord query)
		{
			if (query == null)
				return null;

			// The new id is the maximum id across all projects plus one, or 1 when the table is
			// empty (MAX gives DBNull). Example: if the largest id is 41, the new query gets 42.
			// The maximum comes back as Int64 from SQLite and Int32 from SQL Server. Two inserts
			// running at once can compute the same id.
			Query idQuery = Query.Select(Function.Max(KnownFields.Query.Id));
			object result = ExecuteScalar(idQuery);
			if (result != null && result != DBNull.Value)
			{
				query.Id = Convert.ToInt32(result) + 1;
			}
			else
			{
				query.Id = 1;
			}

			// The field and value arrays are matched by position; reordering one without the other
			// writes values into the wrong columns.
			Field[] queryFields = {
									KnownFields.Query.Id,
									KnownFields.Query.Name,
									KnownFields.Query.Project,
									KnownFields.Query.XML,
									KnownFields.Query.SQL,
									KnownFields.Query.FolderId,
									KnownFields.Query.TimeStamp
								};

			// ProjectId is taken from the service, not from the record, so the query is stored
			// under the open project.
			object[] queryFieldValues = {
											query.Id,
											query.Name,
											ProjectId,
											query.Xml,
											query.SQL,
											query.FolderId,
											DateTime.Now
										};

			Query aquery = Query.Insert(queryFields, queryFieldValues);
			int rowsAffected = ExecuteNonQuery(aquery);

			// The design is committed even when no row was inserted; only the event depends on
			// rowsAffected.
			if (query.Design != null)
				query.Design.CommitChanges();

			if (rowsAffected > 0)
			{
				QueryCollectionModified?.Invoke(this, new EventArgs());
			}
			return query;
		}

		/// <summary>
		/// Renames by id and updates the record in memory; the event fires whether or not a row
		/// changed.
		/// </summary>
		public void RenameQuery(IQueryRecord queryRecord, string newName)
		{
			Query aquery = Query.Update(KnownTables.Query["Name"], newName)
								.Where(Condition.Equal(KnownTables.Query["ID"], queryRecord.Id));
			ExecuteNonQuery(aquery);
			queryRecord.Name = newName;

			QueryCollectionModified?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Creates a query record which is not stored in the database
		/// </summary>
		public IQueryRecord GetTemporaryQueryRecord()
		{
			return new QueryRecord(ProjectId, NewQueryXml(), false);
		}

		public IQueryRecord GetFilteredQuery(IQueryRecord existingQuery, List<WhereCondition> conditions)
		{
			// Clone the existing record, so we can modify it
			IQueryRecord query = existingQuery.Clone();
			if (conditions != null)
			{
				// The conditions are added to the clone's design; with null conditions the clone
				// is returned unchanged.
				query.Design.AddWhereClauses(conditions);
			}
			return query;
		}

		public IQueryRecord GetFilteredQuery(IStationGroup stationGroup, List<WhereCondition> conditions)
		{
			return GetFilteredQuery(KnownTables.Station, stationGroup, conditions);
		}

		/// <summary>
		/// Builds an unsaved record over every exposed field of the table with the source condition
		/// Database. The rebuilt SQL and the design's string form become the record's SQL and Xml.
		/// </summary>
		public IQueryRecord GetFilteredQueryFromDatabase(Table table, List<WhereCondition> conditions)
		{
			QueryRecord query = new QueryRecord(ProjectId, NewQueryXml(), false);
			query.Design.SourceCondition = "Database";
			foreach (Field field in table.Fields)
			{
				if (field.Exposed)
				{
					query.Design.AddDisplayField(table.Name, field.Name);
				}
			}
			if (conditions != null)
			{
				query.Design.AddWhereClauses(conditions);
			}
			query.SQL = query.Design.RebuildXML(this);
			query.Xml = query.Design.ToString();
			return query;
		}

		/// <summary>
		/// Like the Database variant, but it uses the Project source and marks the design as a
		/// data-filter query before rebuilding the SQL.
		/// </summary>
		public IQueryRecord GetFilteredQueryFromProject(Table table, List<WhereCondition> conditions)
		{
			QueryRecord query = new QueryRecord(ProjectId, NewQueryXml(), false);
			query.Design.SourceCondition = "Project";
			foreach (Field field in table.Fields)
			{
				if (field.Exposed)
				{
					query.Design.AddDisplayField(table.Name, field.Name);
				}
			}
			if (conditions != null)
			{
				query.Design.AddWhereClauses(conditions);
			}

			query.Design.DataFilterBasedQuery = true;
			query.SQL = query.Design.RebuildXML(this);
			query.Xml = query.Design.ToString();
			return query;
		}

		public IQueryRecord GetFilteredQuery(Table table, IStationGroup stationGroup, List<WhereCondition> conditions)
		{
			// The all-stations group needs no group filter, so it falls back to the project-wide
			// query.
			if (stationGroup.IsAllStationsGroup())
				return GetFilteredQueryFromProject(table, conditions);

			QueryRecord query = new QueryRecord(ProjectId, NewQueryXml(), false);
			// Any group that is not a station group is treated as a sample set.
			if (stationGroup.IsStationGroup)
			{
				query.Design.SourceCondition = "Station_Groups";
				query.Design.SourceConditionStationGroup = stationGroup;
			}
			else
			{
				query.Design.SourceCondition = "Sample_Set";
				query.Design.SourceConditionSampleSet = stationGroup;
			}
			foreach (Field field in table.Fields)
			{
				if (field.Exposed)
				{
					query.Design.AddDisplayField(table.Name, field.Name);
				}
			}
			if (conditions != null)
			{
				query.Design.AddWhereClauses(conditions);
			}

			query.Design.DataFilterBasedQuery = true;
			query.SQL = query.Design.RebuildXML(this);
			// Unlike the two builders above, this one commits the design instead of copying its
			// string form into Xml.
			query.Design.CommitChanges();
			return query;
		}

		/// <summary>
		/// Updates the stored columns by id, writing Project from the record rather than from the
		/// open project. Returns false for a null record or when no row matched.
		/// </summary>
		public bool SaveQuery(IQueryRecord query)
		{
			if (query == null)
			{
				return false;
			}

			Field[] queryFields = {
									KnownFields.Query.Name,
									KnownFields.Query.Project,
									KnownFields.Query.XML,
									KnownFields.Query.SQL,
									KnownFields.Query.TimeStamp,
									KnownFields.Query.FolderId
								};

			object[] queryFieldValues = {
											query.Name,
											query.ProjectId,
											query.Xml,
											query.SQL,
											DateTime.Now,
											query.FolderId
										};

			Query aquery = Query.Update(queryFields, queryFieldValues)
								.Where(Condition.Equal(KnownFields.Query.Id, query.Id));

			int affected = ExecuteNonQuery(aquery);

			if (query.Design != null)
				query.Design.CommitChanges();

			if (affected != 0)
			{
				QueryCollectionModified?.Invoke(this, new EventArgs());
			}
			return (affected != 0);
		}

		public bool QueryNameExists(string queryName)
		{
			Query aquery = Query.SelectAllFrom(KnownTables.Query).Where(
				Condition.Equal(KnownFields.Query.Name, queryName),
				Condition.Equal(KnownFields.Query.Project, ProjectId));

			DataTable queryResults = ExecuteDataTable(aquery);
			// Only the current project is checked, so the same name can still exist in another
			// project.
			return queryResults.Rows.Count > 0;
		}

		public void DeleteQueriesInFolder(int folderId)
		{
			// Deletes only the current project's queries in that folder.
			Query aquery = Query.DeleteFrom(KnownTables.Query).Where(
				Condition.Equal(KnownFields.Query.Project, ProjectId),
				Condition.Equal(KnownFields.Query.FolderId, folderId));

			ExecuteNonQuery(aquery);
		}

		private IQueryRecord ReadQueryRecord(DataRow row)
		{
			QueryRecord queryRecord = null;
			if (row != null)
			{
				// The record is built under the project stored in the row, not the open one; a
				// null row gives null.
				queryRecord = new QueryRecord(Convert.ToInt32(row["Project"]), NewQueryXml(), false);
				queryRecord.Id = Convert.ToInt32(row["ID"]);

				queryRecord.Name = row.GetValueAsString("Name", "");
				queryRecord.Xml = row.GetValueAsString("XML", "");
				if (!queryRecord.IsDesigned)
				{
					// For designed records the Source column is not copied into SQL.
					queryRecord.SQL = row.GetValueAsString("Source", "");
				}
				// A NULL FolderID stays null, which is how a query with no folder is represented.
				queryRecord.FolderId = row.GetValueAsNullableInteger("FolderID");
			}
			return queryRecord;
		}

		private IQueryXML NewQueryXml()
		{
			return new QueryXML(ProjectId, Template, _stationService);
		}

		/// <summary>
		/// Removes the given folder from all queries that reference it.
		/// </summary>
		/// <param name="folderId">Folder ID to be removed from all queries.</param>
		private void RemoveQueriesFromFolder(int folderId)
		{
			// The update is not limited to the current project, so every query with this folder id
			// is cleared.
			Query aquery = Query.Update(KnownFields.Query.FolderId, DBNull.Value)
							   .Where(Condition.Equal(KnownFields.Query.FolderId, folderId));
			ExecuteNonQuery(aquery);
		}
	}
}
