/*
 * Implements the project data layer: it connects to SQL Server, LocalDB, Access or SQLite
 * databases; creates, upgrades, restores, backs up and deletes project databases; and reads and
 * writes project settings, lists, views and station records. Every instance works through one
 * DataProvider held by the core data access singleton (the m_dataProvider property), so
 * connecting, disconnecting or replacing it here changes the connection for every caller. A
 * session normally calls ConnectToProject, which calls ConnectToDatabase and fixes m_projectId,
 * before the project, station and property methods are used. Creation, listing and deletion
 * methods instead build short-lived providers from explicit settings and dispose of them. Most
 * methods assign SQL to the provider's Sql property, add parameters and execute, and multi-row
 * writes run inside BeginTransaction/CommitTransaction with a rollback on failure.
 */
using Access = Microsoft.Office.Interop.Access.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using Core = GALMETRA.DataManagement.Core;
using ConnectionSettings = GALMETRA.DataManagement.DomainModel.Interface.ConnectionSettings;
using Permission = GALMETRA.DataManagement.Data.Permission;
using GALMETRA.DataManagement.Core.IO;
using FilesAndFolders = GALMETRA.DataManagement.Core.IO.FilesAndFolders;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Upgrading;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.DomainModel.Properties;
using GALMETRA.DataManagement.DomainModel.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// This class represents a project.
    /// </summary>
    class DataAccess : IDataAccessBHLP, GALMETRA.DataManagement.DomainModel.Interface.IDataAccess, IDataAccessProjects, IDataAccessGeneral, IProjectPropertyProvider, IQueryExecuter, IDataAccessStationManager, IDataAccessLegacyQueries
    {
        /// <summary>
        /// Set only by ConnectToDatabase, from the data source name through GetDataProviderType;
        /// ClassicModulesSupported reads it to decide whether classic modules can run.
        /// </summary>
        protected DataProviderType m_dataProviderType;
        /// <summary>
        /// Connection string of the shared provider. ConnectToDatabase builds it, and
        /// CreateDataProviderBaseOnTemplate stores it as its last step; it is exposed read-only
        /// through ConnectionString.
        /// </summary>
        protected string m_connectionString;
        /// <summary>
        /// OLE DB style connection string for classic modules. ConnectToProject builds it through
        /// BuildClassicConnectionString, or a caller assigns it through ClassicConnectionString.
        /// </summary>
        protected string m_classicConnectionString;

        #region Data members
        /// <summary>
        /// Backing field of the lazily created singleton returned by Instance; ConnectToDatabase
        /// also reads the current database user through it.
        /// </summary>
        protected static DataAccess m_dataAccess;
        protected int m_templateID;
        /// <summary>
        /// Rows per page handed to the provider's paged ExecuteDataTable calls. Only the PageSize
        /// setter gives it a value, so it stays 0 until a caller sets it.
        /// </summary>
        protected int m_pageSize;
        public int PageSize { get => m_pageSize; set => m_pageSize = value; }
        
        /// <summary>
        /// Static, so shared by all instances. Each constructor run copies the current product's
        /// demo template bytes here, SetDemoTemplate refuses to replace a non-null value, and
        /// CreateDemoProject writes these bytes to a temporary template file.
        /// </summary>
        private static byte[] m_demoTemplateBinary;
        /// <summary>
        /// Static switch read by GetCoreTemplate. When true, every table of the core template gets
        /// the LastModifiedBy and LastModifiedAt fields; the constructor copies it from the product
        /// and EnforceDataTimeStamps sets it.
        /// </summary>
        private static bool m_enforceTimeStampFields;
        /// <summary>
        /// Id of the open project. It scopes project settings, project locations, station lists and
        /// pstation writes. ConnectToProject and CreateDataProviderBaseOnTemplate set it, and
        /// UpgradeLegacyWellProfileSettings points it at each project in turn for a while.
        /// </summary>
        private int m_projectId;

        private const string Where = " Where ";
        private const string And = " And ";
        private const string ConditionPrefix = "cond_";
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Every construction copies the product's demo template and time-stamp rule into the
        /// static fields. A product must therefore be set before Instance is first read; otherwise
        /// construction throws and no singleton is stored.
        /// </summary>
        protected DataAccess()
        {
            if (Product.CurrentProduct != null)
            {
                m_demoTemplateBinary = Product.CurrentProduct.DemoTemplate;
                m_enforceTimeStampFields = Product.CurrentProduct.EnforceDataTimeStamps;
            }
            else
                throw new Exception("No product set!");
        }

        /// <summary>
        /// Creates the single DataAccess on first read and returns the same object afterwards. Its
        /// provider is the shared provider of the core data access singleton, not something it
        /// owns.
        /// </summary>
        public static GALMETRA.DataManagement.DomainModel.Interface.IDataAccess Instance
        {
            get
            {
                if (m_dataAccess == null)
                    return m_dataAccess = new DataAccess();
                else
                    return m_dataAccess;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// close the database connection and release the allocated resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose only closes the connection. Because the provider is shared, it is
            // disconnected and cleared for every user of it.
            CloseDatabaseConnection();
        }

        public void SaveWellProfileSettings(IWellProfileSettings settings)
        {
            // Writes for the open project with the shared provider and that provider's template,
            // which SetProjectProperty needs in order to find the ProjectSettings table.
            SaveWellProfileSettings(settings, m_projectId, m_dataProvider, m_dataProvider.Template);     
        }

        /// <summary>
        /// Stores the twenty well profile values as ProjectSettings rows keyed by name, each one
        /// inserted or updated by SetProjectProperty on the given provider. The key strings must
        /// stay identical to those read in GetWellProfileSettings and UpdateSoilList (e.g.
        /// WellProfileLithologyDiscription); otherwise the values are written but never found
        /// again.
        /// </summary>
        public void SaveWellProfileSettings(IWellProfileSettings settings, int projectId, DataProvider dataProvider, ITemplate template)
        {  
            SetProjectProperty("WellProfileLithologyTable",            settings.LithologyTable,            projectId, dataProvider, template);
            SetProjectProperty("WellProfileLithologyDiscription",      settings.LithologyDescription,      projectId, dataProvider, template);
            SetProjectProperty("WellProfileHydrogeologyTable",         settings.HydrogeologyTable,         projectId, dataProvider, template);
            SetProjectProperty("WellProfileHydrogeologyDescription",   settings.HydrogeologyDescription,   projectId, dataProvider, template);
            SetProjectProperty("WellProfileModelTable",                settings.ModelTable,                projectId, dataProvider, template);
            SetProjectProperty("WellProfileModelLayerType",            settings.ModelLayerType,            projectId, dataProvider, template);
            SetProjectProperty("WellProfileDrillingTable",             settings.DrillingTable,             projectId, dataProvider, template);
            SetProjectProperty("WellProfileDrillingMethod",            settings.DrillingMethod,            projectId, dataProvider, template);
            SetProjectProperty("WellProfileDrillingInclination",       settings.DrillingInclination,       projectId, dataProvider, template);
            SetProjectProperty("WellProfileDrillingAzimuth",           settings.DrillingAzimuth,           projectId, dataProvider, template);
            SetProjectProperty("WellProfileTrueDepthMethod",           settings.TrueVerticalDepthMethod,   projectId, dataProvider, template);
            SetProjectProperty("WellProfileCasingTable",               settings.CasingTable,               projectId, dataProvider, template);
            SetProjectProperty("WellProfileCasingMaterial",            settings.CasingMaterial,            projectId, dataProvider, template);
            SetProjectProperty("WellProfileScreenTable",               settings.ScreenTable,               projectId, dataProvider, template);
            SetProjectProperty("WellProfileScreenType",                settings.ScreenType,                projectId, dataProvider, template);
            SetProjectProperty("WellProfileFillingTable",              settings.FillingTable,              projectId, dataProvider, template);
            SetProjectProperty("WellProfileFillingMaterial",           settings.FillingMaterial,           projectId, dataProvider, template);
            SetProjectProperty("WellProfileWaterLevelTable",           settings.WaterLevelTable,           projectId, dataProvider, template);
            SetProjectProperty("WellProfileWaterLevelType",            settings.WaterLevelType,            projectId, dataProvider, template);
            SetProjectProperty("WellProfileWaterLevelDepth",           settings.WaterLevelDepth,           projectId, dataProvider, template);
        }

        /// <summary>
        /// Not a field: every read and write goes to the DataProvider of the core data access
        /// singleton. All DataAccess instances, and any other code using that singleton, therefore
        /// share one provider. Assigning it in ConnectToDatabase or
        /// CreateDataProviderBaseOnTemplate, or clearing it in CloseDatabaseConnection, changes the
        /// connection for all of them.
        /// </summary>
        private DataProvider m_dataProvider { get { return GALMETRA.DataManagement.Core.Data.DataAccess.Instance.DataProvider; } set { GALMETRA.DataManagement.Core.Data.DataAccess.Instance.DataProvider = value; } }

        /// <summary>
        /// if true, when connection timeout, it will throw exception, default is false;
        /// </summary>
        public bool ThrowOnTimeout
        {
            get { return m_throwOnTimeout; }
            set
            {
                // The value is kept here so that later Connect calls pass it on, and it is pushed
                // to the current provider at once when one exists.
                m_throwOnTimeout = value;
                if (m_dataProvider != null)
                {
                    m_dataProvider.ThrowOnTimeout = value;
                }
            }
        }

        /// <summary>
        /// set the command execution timeout. default is 30 seconds;
        /// </summary>
        public int Timeout
        {
            get { return m_timeout; }
            set
            {
                // Same pattern as ThrowOnTimeout. The value is kept for later Connect calls and
                // for the temporary providers that read Instance.Timeout, and it is applied to the
                // current provider's CommandTimeout when one exists.
                m_timeout = value;
                if (m_dataProvider != null)
                {
                    m_dataProvider.CommandTimeout = value;
                }
            }
        }

        /// <summary>
        /// Default command timeout of 30, which the Timeout documentation gives in seconds; every
        /// Connect call in this class passes it.
        /// </summary>
        private int m_timeout = 30;
        private bool m_throwOnTimeout;

        /// <summary>
        /// accessor to get the ConnectionString
        /// </summary>
        public string ConnectionString { get { return m_connectionString; } }


        /// <summary>
        /// accessor to get and set the ClassicConnString;
        /// </summary>
        public string ClassicConnectionString
        {
            get { return m_classicConnectionString; }
            set { m_classicConnectionString = value; }
        }

        /// <summary>
        /// Updates the given Datatable to the database.
        /// </summary>
        /// <param name="table">The target table.</param>
        /// <param name="data">The data to update.</param>
        public void UpdateData(Table table, DataTable data)
        {
            m_dataProvider.UpdateData(table, data);
        }

        public void CreateTemporaryDuplicatedTable(ref DataTable dataTable,
                                                      Dictionary<string, string> pkfieldNamesAndAlias,
                                                      string duplicatedColumnName)
        {
            m_dataProvider.FindAndMarkDuplicates(ref dataTable, pkfieldNamesAndAlias, duplicatedColumnName);
        }

        public bool ClassicModulesSupported { get {
                // Only the SQL Server and LocalDB provider types answer true; Access and SQLite
                // answer false. The type is the one ConnectToDatabase last stored.
                switch (m_dataProviderType)
                {
                    case DataProviderType.MSSQLServer2012:
                    case DataProviderType.MSSQLServer2012LocalDB:
                        return true;
                    default:
                        return false;
                }
            } }

        public bool HasIdentityField(string tableName)
        {
            // Looks the table up in the template of BaseServices.TemplateService, not the
            // provider's. An unknown table and a table without an identity field both give false.
            return (!string.IsNullOrEmpty(GetIdentityFieldForTable(tableName)));
        }

        public DataTable GetTableData(string tableName)
        {
            return m_dataProvider.GetEntireTable(tableName);
        }

        public DataTable GetTableData(string tableName, int pageNumber, out int totalPages)
        {
            // Reads page pageNumber of the whole table with m_pageSize rows per page. A second
            // count query then lets the returned DataTable carry the total number of records in
            // the database.
            string sqlStatement = string.Format("SELECT * FROM [{0}]", tableName);
            m_dataProvider.Sql = sqlStatement;
            var dataTable = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
            totalPages = m_dataProvider.LastQueryPageCount;
            // Turns the statement into a count, e.g. SELECT * FROM [wells] becomes SELECT count(*)
            // FROM [wells]. Replace changes every asterisk in the text, table name included.
            sqlStatement = sqlStatement.Replace("*", "count(*)");
            m_dataProvider.Sql = sqlStatement;
            var allRecords = m_dataProvider.ExecuteDataTable();
            // The record number is attached only when the count comes back above zero, so an empty
            // table leaves it unset on the returned DataTable.
            if (allRecords != null && allRecords.Rows.Count > 0 && Convert.ToInt32(allRecords.Rows[0][0]) > 0)
            {
                var dataBaseRecordNo = Convert.ToInt32(allRecords.Rows[0][0]);
                dataTable.SetDataBaseRecordNumber(dataBaseRecordNo);
            }
            return dataTable;
        }

        public int GetNextValidId(Field field)
        {
            // Returns the next id after the current maximum, e.g. a largest value of 41 gives 42.
            // An empty table, or a maximum that does not parse as int, makes GetMaxValue return 0
            // and this method return 1.
            return GetMaxValue(field) + 1;
        }

        /// <summary>
        /// Inserts the given Datatable into the database.
        /// </summary>
        /// <param name="destinationTable">The target table.</param>
        /// <param name="sourceData">The data to insert.</param>
        public void InsertData(Table destinationTable, DataTable sourceData)
        {
            m_dataProvider.InsertData(destinationTable, sourceData);
        }

        /// <summary>
        /// Writes the pending changes of data to the table in one transaction, in the order
        /// deleted, added, modified. GetChanges takes each set, so only rows in that state are
        /// sent. Because deletes run first, a key that was deleted can be added again in the same
        /// commit.
        /// </summary>
        public void CommitTableChanges(Table table, DataTable data)
        {
            try
            {
                m_dataProvider.BeginTransaction();

                // GetChanges returns null when no row is in the requested state, hence the null
                // check before each call to the provider.
                DataTable dataTable = data.GetChanges(DataRowState.Deleted);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    m_dataProvider.DeleteData(table, dataTable);
                }
                dataTable = data.GetChanges(DataRowState.Added);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    m_dataProvider.InsertData(table, dataTable);
                }
                dataTable = data.GetChanges(DataRowState.Modified);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    m_dataProvider.UpdateData(table, dataTable);
                }

                m_dataProvider.CommitTransaction();
                // AcceptChanges runs only after the commit succeeds, so a failed commit leaves the
                // row states in place and the caller can try again.
                data.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Any failure rolls back all three steps before the exception is rethrown, and
                // data keeps its pending changes.
                m_dataProvider.RollbackTransaction();
                throw ex;
            }
        }

        /// <summary>
        /// Execute the given query and return its values as a Datatable object.
        /// </summary>
        /// <param name="queryRecord">The query to execute.</param>
        /// <returns>DataTable.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteDataTable instead")]
        public DataTable ExecuteDataTable(IExecutable queryRecord)
        {
            // A null query gives null rather than an exception.
            if (queryRecord == null)
                return null;

            string sql = queryRecord.SQL;
            // A stale query has its design rebuilt and its SQL regenerated for this run only.
            // Unlike in the paged overload, queryRecord.SQL itself is not updated here.
            if (queryRecord.IsStale)
            {
                queryRecord.Design.RebuildXML(CoreServices.QueryExecuter);
                sql = queryRecord.Design.GenerateSQL(this);
            }
                

            m_dataProvider.Sql = sql;

            return m_dataProvider.ExecuteDataTable();
        }


        /// <summary>
        /// Execute the given query and return page number pageNumber as a Datatable object.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>DataTable.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteDataTable instead")]
        public DataTable ExecuteDataTable(IExecutable query, int pageNumber, out int totalPages)
        {
            // Without pagination support the whole result comes back as one page, and totalPages
            // is reported as 1.
            if (!m_dataProvider.PaginationSupported)
            {
                totalPages = 1;
                return ExecuteDataTable(query);
            }

            if (query.IsStale)
            {
                query.Design.RebuildXML(CoreServices.QueryExecuter);
                // The regenerated SQL is stored back on query.SQL before it is handed to the
                // provider.
                query.SQL = query.Design.GenerateSQL(this);
            }

            m_dataProvider.Sql = query.SQL;
            // Fetches one page of m_pageSize rows; the provider reports the page count of that
            // query through LastQueryPageCount.
            var dataTable = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
            totalPages = m_dataProvider.LastQueryPageCount;

            // A total record count is computed only for SELECT statements; any other statement
            // returns the page as it is.
            if (!m_dataProvider.Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
                return dataTable;

            // FROM must have a non-word character on both sides. "SELECT a FROM t" matches, while
            // "SELECT 1" and a column named FROMDATE do not. Without a FROM clause no count query
            // is built.
            if (!Regex.IsMatch(m_dataProvider.Sql, @"\WFROM\W", RegexOptions.IgnoreCase))
                return dataTable;


            // ORDER BY is cut off before the statement is wrapped, because SQL Server rejects
            // ORDER BY inside a derived table that has no TOP. Example: SELECT a FROM t ORDER BY a
            // becomes SELECT COUNT(*) FROM (SELECT a FROM t ) a.
            var indexOfOrderBy = m_dataProvider.Sql.IndexOf("ORDER BY", 0, StringComparison.InvariantCultureIgnoreCase);

            if (indexOfOrderBy > 0)
                m_dataProvider.Sql = string.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql.Substring(0, indexOfOrderBy));
            else
                m_dataProvider.Sql = string.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql);

            // After this method returns, the provider's Sql holds the count statement, not the
            // query.
            var recordCount = Convert.ToInt32(m_dataProvider.ExecuteScalar());
            dataTable.SetDataBaseRecordNumber(recordCount);
            return dataTable;
        }

        /// <summary>
        /// Execute the given query and return page number pageNumber as a Datatable object.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>DataTable.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteDataTable instead")]
        public DataTable ExecuteDataTable(Query query, int pageNumber, out int totalPages)
        {
            // Same paging and counting as the IExecutable overload, but the SQL comes from
            // ParseQuery and there is no check for a FROM clause before the count.
            if (!m_dataProvider.PaginationSupported)
            {
                totalPages = 1;
                return ExecuteDataTable(query);
            }

            // ParseQuery turns the Query object into SQL for the provider's engine; later steps
            // inspect that text.
            m_dataProvider.Sql = m_dataProvider.ParseQuery(query);
            var dataTable = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
            totalPages = m_dataProvider.LastQueryPageCount;

            if (!m_dataProvider.Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
                return dataTable;

            var indexOfOrderBy = m_dataProvider.Sql.IndexOf("ORDER BY", 0, StringComparison.InvariantCultureIgnoreCase);

            if (indexOfOrderBy > 0)
                m_dataProvider.Sql = string.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql.Substring(0, indexOfOrderBy));
            else
                m_dataProvider.Sql = string.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql);

            var recordCount = Convert.ToInt32(m_dataProvider.ExecuteScalar());
            dataTable.SetDataBaseRecordNumber(recordCount);
            return dataTable;
        }

        /// <summary>
        /// Execute the given query and return its values as a Datatable object.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>DataTable.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteDataTable instead")]
        public DataTable ExecuteDataTable(Query query)
        {
            // Runs the whole query with no paging and no record count.
            return m_dataProvider.ExecuteDataTable(query);
        }

        /// <summary>
        /// Execute the given SQL command on the database. No value is returning from this query. It is a good choice for executing Insert and Delete statement.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>int, Number of affected rows.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteNonQuery instead")]
        public int ExecuteNonQuery(Query query)
        {
            return m_dataProvider.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Executes a command against the database and returns the first column of the first row in the record set returned from the database.
        /// </summary>
        /// <param name="query"></param>
        /// <returns>object, any value on the first column and row of the record set returned.</returns>
        [Obsolete("Use CoreServices.QueryExecuter.ExecuteScalar instead")]
        public object ExecuteScalar(Query query)
        {
            return m_dataProvider.ExecuteScalar(query);
        }

        /// <summary>
        /// Parses a Query object to a SQL script specific to the underlying drivers SQL engine.
        /// </summary>
        /// <param name="query"></param>
        /// <returns>string, SQL script</returns>
        public string ParseQuery(Query query)
        {
            return m_dataProvider.ParseQuery(query);
        }

        public DataTable GetTable(string tableName)
        {
            return m_dataProvider.GetEntireTable(tableName);
        }

        public void BeginTransaction()
        {
            m_dataProvider.BeginTransaction();
        }

        public void CommitTransaction()
        {
            m_dataProvider.CommitTransaction();
        }

        public bool IsInTransaction { get { return (m_dataProvider != null && m_dataProvider.IsInTransaction); } }

        public void RollbackTransaction()
        {
            // With no provider, or no open transaction, the call does nothing, so cleanup paths
            // can call it without checking first.
            if (m_dataProvider != null && m_dataProvider.IsInTransaction)
            {
                m_dataProvider.RollbackTransaction();
            }
        }


        /// <summary>
        /// Returns true if a table with the specified table name is exist in the specified database, otherwise it returns false.
        /// </summary>
        /// <param name="tableName">A String which contains tableName.</param>
        /// <returns>boolean</returns>
        public bool TableExists(string tableName, bool checkViews = false)
        {
            // The provider's template is consulted first. Database views are queried only when
            // checkViews is true and no table of that name is found.
            var tableFound = m_dataProvider.Template.ContainsTable(tableName);
            if (!tableFound & checkViews)
                tableFound = ViewExists(tableName);
            return tableFound;
        }

        public bool ViewExists(string viewName)
        {
            return m_dataProvider.ContainsDatabaseView(viewName);

        }

        /// <summary>
        /// Returns true if the specified field name exists in the given table, other wise it returns false.
        /// </summary>
        /// <param name="tableName">string the name of table within the entire table</param>
        /// <param name="fieldName">string the name of the field you want to get if its exist within the entire table</param>
        /// <returns>If the given table has the given field it will returns true otherwise false.</returns>
        public bool FieldExists(string tableName, string fieldName)
        {
            // TOP 1 keeps the read to at most one row, since only the column set of the result is
            // needed. DataColumnCollection looks names up ignoring case when there is no exact
            // match, so fieldName need not match the column's case.
            var strSQL = string.Format("SELECT TOP 1 * FROM {0}", tableName);
            m_dataProvider.Sql = strSQL;
            var dt = m_dataProvider.ExecuteDataTable();
            if (dt.Columns[fieldName] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether an existing database.
        /// </summary>
        /// <param name="dataSourceType">Name of the data source.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="instanceName">Name of the SQL Server instance.</param>
        /// <param name="userName">SQL Server user name.</param>
        /// <param name="password">Password for the user.</param>
        /// <returns>Boolean.</returns>
        public virtual bool DatabaseExists(string dataSourceType, string databaseName,string instanceName,
            string userName, string password)
        {
            string connectionString = "";

            // An empty user name builds the connection string with empty credentials.
            // ConnectionSettings.BuildConnectionString decides how the source type uses them.
            if(String.IsNullOrEmpty(userName))
                connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, instanceName, databaseName, "", "");
            else
                connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, instanceName, databaseName, userName, password);

            try
            {
                // DataManager answers from the connection string and provider type; any exception
                // reaches the caller unchanged.
                return DataManager.DataProviderExists(connectionString, GetDataProviderType(dataSourceType));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the database create scripts.
        /// </summary>
        /// <param name="scripts">The scripts to run.</param>
        /// <param name="useTransaction">if set to <c>true</c> use a transaction to ensure atomicity.</param>
        public void RunScripts(List<string> scripts, bool useTransaction)
        {
            // Runs on the shared provider of the open connection.
            RunScripts(m_dataProvider, scripts, useTransaction);
        }

        /// <summary>
        /// Runs each script as a series of batches, optionally inside one transaction. When any
        /// batch fails, that transaction is rolled back and the exception is rethrown.
        /// </summary>
        public void RunScripts(DataProvider dataProvider, List<string> scripts, bool useTransaction)
        {
            try
            {
                // Run create script
                if (useTransaction)
                    dataProvider.BeginTransaction();

                // Run each script contained in the reult
                foreach (var script in scripts)
                {
                    // A batch ends at a line holding only GO, with optional whitespace around it.
                    // The match is case-sensitive, so a lower-case go stays inside its batch.
                    // Example: CREATE TABLE a(x int), a GO line, then CREATE VIEW v AS SELECT x
                    // FROM a, runs as two statements.
                    foreach (var s in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                    {
                        // Blank pieces, such as the text after a final GO line, are skipped.
                        if (s.Trim() != "")
                        {
                            dataProvider.Sql = s;
                            try
                            {
                                dataProvider.ExecuteNonQuery();
                            }
                            catch
                            {
                                throw;
                            }

                        }
                    }
                }
                
                if (useTransaction)
                    dataProvider.CommitTransaction();

            }

            catch (Exception)
            {
                if (useTransaction)
                    dataProvider.RollbackTransaction();
                throw;
            }
        }

        public void BackupDatabase(string backupPath, string dataSourceType, string serverName,
            string databaseName, string[] options, string userName, string password)
        {
            // The connection string is built from the given settings rather than from the open
            // connection, and a DefaultAcknowledger is passed to the backup.
            DataManager.BackupDataProvider(ConnectionSettings.BuildConnectionString(dataSourceType, serverName, databaseName, userName, password),
                GetDataProviderType(dataSourceType), backupPath,
                new GALMETRA.DataManagement.DomainModel.Views.DefaultAcknowledger(), options);
        }

        public string GetDatabaseProperty(string propertyName)
        {
            // With no provider the property reads as an empty string rather than throwing.
            if (m_dataProvider == null)
                return string.Empty;

            return m_dataProvider.GetProperty(propertyName);
        }
        public void SetDatabaseProperty(string propertyName, string propertyValue)
        {
            m_dataProvider.WriteProperty(propertyName, propertyValue);
        }

        public void EnableAutoModifiedPropertyUpdates(bool enabled)
        {
            // The flag lives on the shared provider, so it holds for every later write through it
            // until it is changed again.
            m_dataProvider.EnableAutoUpdateModifiedFields = enabled;
        }

        /// <summary>
        /// Reads the Value column of the ProjectSettings row whose Key and ProjectId match. The
        /// parameters bind by name to the statement just assigned to Sql.
        /// </summary>
        private string GetProjectProperty(DataProvider dataProvider, string propertyName, int projectId)
        {
            dataProvider.Sql = string.Format("select [{0}] from [{1}] where [{2}] = @Key AND [{3}] = @projectId",
                "Value", "ProjectSettings", "Key", "ProjectId");
            dataProvider.AddParameter("@Key", propertyName);
            dataProvider.AddParameter("@projectId", projectId);
            var value = dataProvider.ExecuteScalar();

            // No row gives null and a NULL Value gives DBNull, whose ToString is empty, so both
            // read back as an empty string.
            return value != null ? value.ToString() : string.Empty;
        }

        public string GetProjectProperty(string propertyName)
        {
            return GetProjectProperty(m_dataProvider, propertyName, m_projectId);
        }

        /// <summary>
        /// Inserts or updates the ProjectSettings row for propertyName and projectId. The template
        /// supplies the Table object that InsertData and UpdateData need; a missing template or
        /// table throws NoNullAllowedException before the database is touched.
        /// </summary>
        public static void SetProjectProperty(string propertyName, string propertyValue, int projectId, DataProvider dataProvider, ITemplate template)
        {
            if (template == null) throw new NoNullAllowedException("template cannot be null");
            var tableName = "ProjectSettings";
            var table = template.GetTableByName(tableName);
            if (table == null)
                throw new NoNullAllowedException("Template doesn't contains properties table!");

            dataProvider.Sql = string.Format("select * from [{0}] where [{1}] = @propertyName AND [{2}] = @projectId",
                                            tableName, "Key", "ProjectId");
            dataProvider.AddParameter("@propertyName", propertyName);
            dataProvider.AddParameter("@projectId", projectId);
            var dataTable = dataProvider.ExecuteDataTable();
            // With no existing row, a new row is built in the returned empty DataTable, so it has
            // the table's columns, and then inserted. Otherwise only the first row's Value is
            // changed and written back. Setting the same key twice therefore leaves one row
            // holding the second value.
            if (dataTable.Rows.Count == 0)
            {
                var row = dataTable.NewRow();
                row["ProjectId"] = projectId;
                row["Key"] = propertyName;
                row["Value"] = propertyValue;
                dataTable.Rows.Add(row);
                dataProvider.InsertData(table, dataTable);
            }
            else
            {
                dataTable.Rows[0]["Value"] = propertyValue;
                dataProvider.UpdateData(table, dataTable);
            }
        }

        public void SetProjectProperty(string propertyName, string propertyValue)
        {
            SetProjectProperty(propertyName, propertyValue, m_projectId, m_dataProvider, m_dataProvider.Template);
        }

        /// <summary>
        /// Inserts one row into tableName through the query executer, taking field definitions from
        /// the template of BaseServices.TemplateService. fieldValues is read at the same index as
        /// fieldNames, so it must be at least as long.
        /// </summary>
        public void InsertDataIntoDB(string tableName, string[] fieldNames, object[] fieldValues)
        {
            Table tbl = BaseServices.TemplateService.Template.GetTableByName(tableName);
            List<Field> fields = new List<Field>();
            List<object> values = new List<object>();
            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Null and empty-text values are left out of the insert, so the database supplies
                // those columns.
                if (fieldValues[i] == null)
                    continue;

                if (fieldValues[i].ToString().Equals(string.Empty))
                    continue;

                // Unknown field names and identity fields are skipped; the database fills identity
                // values itself.
                Field field = tbl.GetFieldByName(fieldNames[i]);
                if (field != null && !field.Identity)
                {
                    fields.Add(field);
                    values.Add(fieldValues[i]);
                }
            }

            Query query = Query.Insert(fields.ToArray(), values.ToArray());
            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Builds one UPDATE from the name/value pairs, adds an equality condition for each where
        /// pair, and runs it on the shared provider. Field definitions come from the template
        /// service, not the provider.
        /// </summary>
        public void UpdateDataInDB(string tableName, string[] fieldNames, object[] fieldValues, string[] whereFieldNames = null, object[] whereFieldValues = null)
        {
            if (fieldNames == null || fieldValues == null)
                throw new ArgumentNullException("field name array and field values array must be not null");
            if (fieldNames.Length != fieldValues.Length)
                throw new ArgumentException("field name and field value array must have same size!");
            if (whereFieldNames != null && whereFieldValues != null && whereFieldValues.Length != whereFieldNames.Length)
                throw new ArgumentException("whereFieldValues and whereFieldNames must have same size!");

            var fields = new List<Field>();
            var values = new List<object>();

            var table = BaseServices.TemplateService.GetTableByName(tableName);
            for (int i = 0; i < fieldNames.Length; i++)
            {
                var field = table.GetFieldByName(fieldNames[i]);
                // Primary key fields are never set, so a key cannot be changed through this
                // method. When only key fields are given, the method returns without running
                // anything.
                if (field.PartOfPrimaryKey == false)
                {
                    fields.Add(field);
                    values.Add(fieldValues[i]);
                }
            }

            if (fields.Count <= 0)
                return;

            var updateQuery = Query.Update(fields.ToArray(), values.ToArray());

            // The where conditions are added only when both where arrays are given.
            for (int i = 0; whereFieldNames != null && whereFieldValues != null && i < whereFieldValues.Length; i++)
            {
                updateQuery = (UpdateQuery)updateQuery.Where(
                    Condition.Equal(table.GetFieldByName(whereFieldNames[i]), whereFieldValues[i])
                    );
            }

            m_dataProvider.ExecuteNonQuery(updateQuery);
           
        }

        /// <summary>
        /// Replaces the shared provider with one from DataManager.CreateDataProvider for the given
        /// source and template path. It then applies the template file's properties and version and
        /// finds a project id. Any open connection is closed first, and m_connectionString is
        /// stored only after every earlier step has succeeded.
        /// </summary>
        public void CreateDataProviderBaseOnTemplate(string dataType, string dataSource, string database, string userName, string password, string templatePath, bool enforceBaseTemplate)
        {
            if (m_dataProvider != null && m_dataProvider.IsConnected)
            {
                m_dataProvider.Disconnect();
            }

            string connectionString = ConnectionSettings.BuildConnectionString(dataType, dataSource, database, userName, password);
            
            m_dataProvider = DataManager.CreateDataProvider(connectionString, GetDataProviderType(dataType), enforceBaseTemplate, templatePath);
            // The provider may already be connected when it comes back; otherwise Connect uses the
            // stored timeout settings.
            if (!m_dataProvider.IsConnected)
                m_dataProvider.Connect(true, m_timeout, m_throwOnTimeout);


            // The template file stays open only long enough to copy its properties and version
            // onto the provider's template; the using block then disposes of it.
            using (var templateFile = new TemplateFile(templatePath))
            {
                var template = templateFile.GetTemplate();
                m_dataProvider.Template.ApplyTemplateProperties(template);
                m_dataProvider.Template.Version = template.Version;
            }

            // With enforceBaseTemplate set, the first view id the provider lists is applied; when
            // there are no views, none is applied.
            if (enforceBaseTemplate)
            {
                var views = m_dataProvider.GetViewIds();
                if (views.Count > 0)
                    m_dataProvider.ApplyView(views.First());
            }



            try
            {
                // The ID of the first projects row becomes the project id. An empty result, or any
                // failure of the query, leaves it at 0.
                var projectFetchQuery = Query.Select(KnownFields.Project.Id);
                var table = m_dataProvider.ExecuteDataTable(projectFetchQuery);
                if (table != null && table.Rows.Count > 0)
                    m_projectId = Convert.ToInt32(table.Rows[0]["ID"]);
                else
                    m_projectId = 0;
            }
            catch
            {
                m_projectId = 0;
            }

            m_connectionString = connectionString;
        }
        
        /// <summary>
        /// Brings the database schema in line with the given template. The steps run in order:
        /// normalize and diff, optionally collect empty legacy tables and their module data,
        /// confirm with the user, back up on Yes, check permissions, let the mapper approve, drop
        /// legacy tables, apply the upgrade, reload, port the saved module data and apply template
        /// properties. Returns false when the user cancels or the mapper declines.
        /// </summary>
        private bool UpgradeDatabase(ITemplate template, IAcknowledger upgradeAcknowledger, IAcknowledger conflictAcknowledger, IUpgradeMapper mapper, string backupPath, bool cleanLegacyStructures)
        {
            Logger.LogMessage("Starting upgrade process.", LoggingLevel.Verbose);

            //Normalize the Db
            Logger.LogMessage("Normalizing template.", LoggingLevel.Verbose);
            // The provider normalizes the given template before it is compared with the database's
            // own template.
            m_dataProvider.NormalizeTemplate(template);

            Logger.LogMessage("Building base upgrade.", LoggingLevel.Verbose);
            var upgrade = m_dataProvider.Template.GetUpgrade(template, true);

            var legacyTables = new List<Table>();
            DataTable legacyTablesData = new DataTable();
            // Legacy tables and their module data are gathered before anything is dropped, so the
            // data can be written to SYS_ModuleData after the upgrade.
            if (cleanLegacyStructures)
            {
                legacyTables = GetLegacyTablesToRemove();
                legacyTablesData = ModuleDataPorter.GetDataToPort(m_dataProvider, legacyTables);
            }
            // Nothing is done, and the user is not asked, when the schema already matches and
            // there is no legacy table or legacy data.
            if (!upgrade.UpgradeRequired && legacyTables.Count == 0 && legacyTablesData.Rows.Count == 0)
            {
                Logger.LogMessage("No upgrade required.", LoggingLevel.Verbose);
                return true;
            }

            var response = upgradeAcknowledger.Confirm(string.Format(Properties.Resources.UpgradeRequired,
                Product.CurrentProduct.ProductName), true);

            if (response == AcknowledgeResult.Cancel)
            {
                Logger.LogMessage("Upgrade required, but declined by user.", LoggingLevel.Verbose);
                return false;
            }

            // Only a Yes answer takes a backup. An answer other than Cancel or Yes goes on
            // to upgrade without one.
            if (response == AcknowledgeResult.Yes)
            {
                // Backup database
                m_dataProvider.Backup(backupPath, new DefaultAcknowledger());
                Messaging.ShowLinkInfoMessageBox(Properties.Resources.ProjectBackupMessage, backupPath, string.Empty,
                           CustomMessageBox.LinkType.Path, Resources.ProjectBackupTitle);
            }

            // The permission check comes after the backup, so a user without rights still gets a
            // backup before the UnauthorizedAccessException.
            if (!m_dataProvider.GetCurrentUser().IsDBOwner || !m_dataProvider.GetCurrentUser().IsSchemaEditor)
            {
                Logger.LogMessage("Upgrade required, but user has insufficient permissions.", LoggingLevel.Verbose);
                throw new UnauthorizedAccessException("User does not have permission to perform required database upgrade.");
            }

            // With no mapper the upgrade is applied as computed. A mapper that returns false stops
            // it, and the method returns false.
            if (mapper == null || mapper.Map(upgrade))
            {
                Logger.LogVerbose("Applying upgrade.");

                var inTransaction = false;
                // For Access and SQLite, an open transaction is committed before the schema work.
                // A new one is begun after the upgrade, just before the template properties are
                // applied.
                if ((m_dataProvider.IsInTransaction))
                {
                    if (m_dataProvider.DataProviderType == DataProviderType.MSAccess2010
                        || m_dataProvider.DataProviderType == DataProviderType.SQLite)
                    {
                        m_dataProvider.CommitTransaction();    
                        inTransaction = true;
                    }
                }

                Logger.LogVerbose(string.Format("Removing {0} legacy tables.", legacyTables.Count));
                //Remove legacy structures that will cause upgrade conflict
                foreach (Table legacyTable in legacyTables)
                {
                    m_dataProvider.DeleteTable(legacyTable, false);
                }

                // Dropping tables changes the schema, so the template is reloaded and the upgrade
                // recomputed against it before it is applied.
                if (legacyTables.Count > 0)
                {
                    //Reload template
                    m_dataProvider.ReloadTemplate();
                    upgrade = m_dataProvider.Template.GetUpgrade(template, true);
                }

                if (upgrade.UpgradeRequired)
                    m_dataProvider.ApplyUpgrade(upgrade, false, conflictAcknowledger);

                //Reload template to make sure all data is refreshed.
                m_dataProvider.ReloadTemplate();

                //Add legacy data
                Logger.LogVerbose("Porting legacy module data.");
                // The ported module data is inserted only when the upgraded schema has a
                // SYS_ModuleData table; otherwise it is not written anywhere.
                Table table = m_dataProvider.Template.GetTableByName("SYS_ModuleData");
                if (table != null)
                {
                    m_dataProvider.InsertData(table, legacyTablesData);
                }

                Logger.LogVerbose("Applying Template requirements.");
                if (inTransaction)
                    m_dataProvider.BeginTransaction();
                m_dataProvider.Template.ApplyTemplateProperties(template);

                Logger.LogVerbose("Upgrade completed successfully.");
                return true;
            }
            else
            {
                Logger.LogVerbose("Upgrade complete unsuccessfully.");
                return false;
            }
        }

        public bool UpgradeDatabase(ITemplate template, IAcknowledger upgradeAcknowledger, IAcknowledger conflictAcknowledger, string backupPath, bool cleanLegacyStructures)
        {
            return UpgradeDatabase(template, upgradeAcknowledger, conflictAcknowledger, null, backupPath, cleanLegacyStructures);
        }

        /// <summary>
        /// Returns the listed legacy tables that exist and hold no rows. Only xtab is listed, and a
        /// listed table that holds rows is kept.
        /// </summary>
        private List<Table> GetLegacyTablesToRemove()
        {
            List<string> legacyTableNames = new List<string>();
            legacyTableNames.Add("xtab");
            var tables = new List<Table>();

            //Only empty legacy tables are eligible for deletion.
            foreach (string legacyTableName in legacyTableNames)
            {
                Table table = m_dataProvider.Template.GetTableByName(legacyTableName);
                if (table != null)
                {
                    DataTable data = m_dataProvider.ExecuteDataTable(Query.SelectAllFrom(table));
                    if (data.Rows.Count == 0)
                    {
                        tables.Add(table); // Empty table - Eligible for deletion.
                    }
                }
            }
            return tables;
        }

        /// <summary>
        /// Maps unit ids above 9000 in ViewField to internal unit ids through
        /// UnitManager.ExternalUnitToInternalUnit, with one UPDATE per distinct id found.
        /// </summary>
        public void UpdateViewFieldUnits()
        {
            m_dataProvider.Sql = "select distinct [unitid] from [ViewField] where [unitid] > 9000";
            var data = m_dataProvider.ExecuteDataTable();
            if (data != null && data.Rows.Count > 0 && !string.IsNullOrWhiteSpace(data.Rows[0][0].ToString()))
            {
                foreach (DataRow row in data.Rows)
                {
                    // Each distinct external id is read as an int and rewritten in every ViewField
                    // row that holds it.
                    var externalId = Convert.ToInt32(row["UnitId"]);
                    var zalnevexId = UnitManager.ExternalUnitToInternalUnit(externalId);
                    m_dataProvider.Sql = "Update [ViewField] set [UnitId] = @zalnevexUnitId where [UnitId] = @externalUnitId";
                    // Parameter names here have no @ prefix, while the SQL uses @zalnevexUnitId. The
                    // data provider must accept both forms.
                    m_dataProvider.AddParameter("zalnevexUnitId", zalnevexId);
                    m_dataProvider.AddParameter("externalUnitId", externalId);
                    m_dataProvider.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Applies the open project's view. An ArgumentException from ApplyView triggers a rebuild
        /// of the view lists from the core data and a fresh view for the project; other exceptions
        /// reach the caller. With a null acknowledger the rebuild runs without asking, and its
        /// failures are only logged.
        /// </summary>
        public void ApplyProjectView(IAcknowledger acknowledger)
        {
            try
            {
                m_dataProvider.ApplyView(m_projectId);
            }
            catch (ArgumentException ex)
            {
                Logger.LogException(ex);
                if (acknowledger != null)
                {
                    // Cancel stops opening the project, No skips the rebuild, and any other
                    // answer rebuilds the lists and view from core data.
                    var response = acknowledger.Confirm(Properties.Resources.LoadViewFailureMessage, true, ex);

                    if (response == AcknowledgeResult.Cancel)
                        throw new TerminationException("The project open operation was canceled.");
                    if (response == AcknowledgeResult.No)
                        return;
                }

                // Load the XML from the template and apply it.
                var core = GetCoreData();

                // The replacement lists come from the core data set in the resources, not from the
                // database.
                var viewListTable = core.Tables["ViewList"];
                var viewListItemTable = core.Tables["ViewListItem"];

                try
                {
                    // Items are deleted before the lists that own them, and lists are inserted
                    // before their items, all in one transaction. On failure the rollback keeps
                    // the old lists.
                    m_dataProvider.BeginTransaction();
                    // clear the lists from the database
                    m_dataProvider.Sql = "delete from ViewListItem";
                    m_dataProvider.ExecuteNonQuery();
                    m_dataProvider.Sql = "delete from ViewList";
                    m_dataProvider.ExecuteNonQuery();

                    // add the new lists
                    m_dataProvider.InsertData(m_dataProvider.Template.GetTableByName("ViewList"), viewListTable, true);
                    m_dataProvider.InsertData(m_dataProvider.Template.GetTableByName("ViewListItem"), viewListItemTable, true);
                    m_dataProvider.CommitTransaction();
                }
                catch (Exception listsException)
                {
                    Logger.LogException(listsException);
                    m_dataProvider.RollbackTransaction();

                    if (acknowledger != null)
                    {
                        var response = acknowledger.Confirm(Properties.Resources.CreateViewFailureMessage, false, listsException);

                        if (response != AcknowledgeResult.Yes)
                            throw new TerminationException("The project open operation was canceled.");
                    }
                }

                // The view is recreated whether or not the list rebuild succeeded, as long as the
                // user did not stop the open.
                try
                {
                    m_dataProvider.CreateView(m_projectId, true);
                }
                catch (Exception viewException)
                {
                    Logger.LogException(viewException);

                    if (acknowledger != null)
                    {
                        var response = acknowledger.Confirm(Properties.Resources.CreateViewFailureMessage, false, viewException);

                        if (response != AcknowledgeResult.Yes)
                            throw new TerminationException("The project open operation was canceled.");
                    }
                }
            }
        }

        public void ConnectToProject(IProject project, bool forceSelectProject)
        {
            // Built from the project settings before the connection opens; for LocalDB this starts
            // the instance in order to find its pipe.
            m_classicConnectionString = BuildClassicConnectionString(project);

            // Connect to the database - only copy the template if needed.
            ConnectToDatabase(project, true);

            // The project's id must appear in the connected database's projects table; otherwise
            // one is chosen below.
            var projects = GetProjects(m_dataProvider);
            bool found = false;
            foreach (DataRow row in projects.Rows)
            {
                if (Convert.ToInt32(row["ID"]) == project.Id)
                {
                    found = true;
                    break;
                }
            }

            if (!found) // check to make sure the project provided is in the database.
            {
                if(forceSelectProject)
                {
                    // Forced selection takes the first projects row, so the table must hold at
                    // least one row.
                    project.Id = Convert.ToInt32(projects.Rows[0]["ID"]);
                }
                else
                {
                    // show a project select form
                    var selectLocationForm = new SelectProjectForm(projects);
                    // SaveProjectFile then stores the chosen id with the project; a declined
                    // dialog ends the open with TerminationException.
                    if (selectLocationForm.ShowDialog() == DialogResult.OK)
                    {
                        project.Id = selectLocationForm.SelectedProjectId;
                        project.SaveProjectFile();
                    }
                    else
                        throw new TerminationException("The user declined to select an available project from the database.");   
                }
            }

            // From here on m_projectId scopes the project reads and writes of this class.
            m_projectId = project.Id;

            // The project file gets the shorter form from
            // BuildClassicConnectionStringForProjectFile, which leaves any password empty.
            project.ConnectionString = BuildClassicConnectionStringForProjectFile(project);

        }

        #endregion

        #region IProject

        /// <summary>
        /// Provides a virtual hook, AKA an EventHandler, for modules to connect to a database and setup any elements necessary to work with it.
        /// </summary>
        /// <param name="settings">an interface to retrieve the required connection settings for the database</param>
        /// <param name="useInternalTemplate"></param>
        public virtual void ConnectToDatabase(IConnectionSettings settings, bool useInternalTemplate = true)
        {
            // Opens the shared provider for the given settings. Any open connection is closed
            // first, the source type must be one the current product supports, and the connection
            // string and provider type are derived from the settings.
            if (m_dataProvider != null && m_dataProvider.IsConnected)
            {
                m_dataProvider.Disconnect();
            }

            if (!Product.CurrentProduct.GetSupportedDataSources().Contains(settings.DataSourceType))
            {
                throw new UnsupportedDataSourceException("Unsupported data source type: " + settings.DataSourceType);
            }

            m_connectionString = ConnectionSettings.BuildConnectionString(settings.DataSourceType, settings.DataSource,
                                                                      settings.Database, settings.UserName,
                                                                      settings.Password);
            m_dataProviderType = GetDataProviderType(settings.DataSourceType);
	        var providerType = GetDataProviderType(settings.DataSourceType);

            // useInternalTemplate is passed to DataManager and also decides whether the units are
            // reloaded from the database below.
            m_dataProvider = DataManager.GetDataProvider(m_connectionString, providerType, useInternalTemplate);
            m_dataProvider.Connect(true, m_timeout, m_throwOnTimeout);

            if (useInternalTemplate)
            {
                // The unit manager is reloaded from this database's UnitCategory and Unit tables.
                var unitCategories = m_dataProvider.GetEntireTable("UnitCategory");
                var units = m_dataProvider.GetEntireTable("Unit");
                Core.Units.UnitManagerExtensions.Reload(unitCategories, units);
            }
            // m_dataAccess is the singleton, and its provider is the shared one just connected, so
            // this reads the user of the new connection.
            var dbUser = m_dataAccess.GetCurrentUser();

            Logger.LogMessage("Connected as " + dbUser.UserName, LoggingLevel.Medium);
            Logger.LogMessage("Full permissions: " + dbUser.IsDBOwner, LoggingLevel.Medium);

            // Grid paging controls are shown only when this provider supports pagination.
            PageableGrid.ShowPagingControls = m_dataProvider.PaginationSupported;
        }

        /// <summary>
        /// Opens a temporary provider with its internal template, applies viewId when the database
        /// has such a view, and returns the provider's template. The provider is disconnected and
        /// disposed of in finally, and the shared provider is untouched.
        /// </summary>
        internal static ITemplate GetDatabaseTemplate(IConnectionSettings settings, int viewId)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(settings.DataSourceType, settings.DataSource,
                                                          settings.Database, settings.UserName,
                                                          settings.Password);
            var providerType = GetDataProviderType(settings.DataSourceType);
            var dataProvider = DataManager.GetDataProvider(connectionString, providerType, true);
            try
            {
                dataProvider.Connect(true, Instance.Timeout, Instance.ThrowOnTimeout);
                // Connect already received the same values; they are also set on the provider's
                // own properties.
                dataProvider.CommandTimeout = Instance.Timeout;
                dataProvider.ThrowOnTimeout = Instance.ThrowOnTimeout;
                if (dataProvider.GetViewIds().Contains(viewId))
                    dataProvider.ApplyView(viewId);
                return dataProvider.Template;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }
        public bool IsValidConnectionString(string connectionString)
        {
            // Needs a connected shared provider; otherwise it throws InvalidOperationException
            // rather than returning false.
            if (m_dataProvider != null && m_dataProvider.IsConnected)
                return m_dataProvider.IsValidConnectionString(connectionString);
            else
                throw new InvalidOperationException(
                    "Cannot check if connection is valid if dataprovider is null or not connected");
        }
        /// <summary>
        /// A successful Connect means true; any exception is logged and gives false. The temporary
        /// provider is disconnected in finally but not disposed of.
        /// </summary>
        public static bool IsValidConnection(IConnectionSettings settings)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(settings.DataSourceType, settings.DataSource,
                                                  settings.Database, settings.UserName,
                                                  settings.Password);
            var providerType = GetDataProviderType(settings.DataSourceType);
            var dataProvider = DataManager.GetDataProvider(connectionString, providerType, false);
            try
            {
                dataProvider.Connect(true, Instance.Timeout, Instance.ThrowOnTimeout);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "error when checking if is valid connection");
                return false;
            }
            finally
            {
                dataProvider.Disconnect();
            }
        }

        /// <summary>
        /// Provides a virtual hook, AKA an EventHandler, for modules to disconnect from a database and close any resources being used by the module that were opened in the ConnectToDatabase event.
        /// </summary>
        public void CloseDatabaseConnection()
        {
            // Disconnects and clears the shared provider, so later calls that use m_dataProvider
            // need a new ConnectToDatabase first.
            if (m_dataProvider != null)
            {
                m_dataProvider.Disconnect();
                m_dataProvider = null;
            }
        }

        public void RestoreDatabase(string backupPath, string dataSourceType, string serverName, string databaseName,
            string userName, string password, bool overwrite, string projectFolder)
        {
            // Only the two SQL Server source names restore anything; any other source type returns
            // without action.
            if (dataSourceType == "Microsoft SQLServer" || dataSourceType == "Local Database")
                RestoreDatabaseForMSSQL(backupPath, dataSourceType, serverName, databaseName, userName, password,
                    overwrite, projectFolder);
        }


        /// <summary>
        /// Restores the sql server database.
        /// </summary>
        /// <param name="backupPath">The backup path.</param>
        /// <param name="dataSourceType">Type of the data source.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="userName">User name of the admin.</param>
        /// <param name="password">The password of the admin.</param>
        /// <param name="overwrite">if set to <c>true</c> overwrite a database when dealing with already exists database name.</param>
        /// <param name="projectFolder">The project folder.</param>
        public void RestoreDatabaseForMSSQL(string backupPath, string dataSourceType, string serverName, string databaseName,
            string userName, string password, bool overwrite, string projectFolder)
        {
            // Restores a backup file into databaseName, moving its data and log files into the
            // server's data folder or, for LocalDB, into projectFolder. An existing database is
            // dropped only when overwrite is true; otherwise the method returns with nothing
            // restored. The connection names no database.
            Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL -> backup path = {0}; datasourcetype = {1}; serverName = {2}; databaseName = {3}; overwrite = {4}",
                backupPath, dataSourceType, serverName, databaseName, overwrite.ToString());
            // Check if backup exists
            if (!File.Exists(backupPath)) throw new FileNotFoundException("The supplied backup file could not be found.");
            
            // Escape single quotes
            var backupFile = backupPath.Replace("'", "''");
            // Doubling quotes and closing brackets keeps names valid inside the string literals
            // and bracketed identifiers below, e.g. O'Brien.bak becomes O''Brien.bak and a]b
            // becomes a]]b.
            var safeDatabaseName = databaseName.Replace("]", "]]");
            Func<string, string> quoteLiteral = value => (value ?? string.Empty).Replace("'", "''");

            // Build connection
            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, serverName, "", userName, password);
            
            // Declare variables.
            string logicalNameInBackup = null;
            string physicalNameInBackup = null;
            string logicalNameInBackupLog = null;
            string physicalNameInBackupLog = null;

            var cnn = new SqlConnection(connectionString);

            // Clearing the pools closes this process's idle pooled connections, which would
            // otherwise keep sessions open on the database being dropped or restored.
            SqlConnection.ClearAllPools();


            try
            {
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL before open connection ");
                cnn.Open();
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL after open connection ");

                var location = projectFolder;

                // For SQL Server the target folder is the folder of master.mdf, found by cutting
                // physical_name at master.mdf, e.g. D:\SQL\DATA\master.mdf gives D:\SQL\DATA\.
                // LocalDB keeps projectFolder.
                if (dataSourceType == "Microsoft SQLServer")
                {
                    //Retrieve SQL Server installed location
                    location = new SqlCommand(@"SELECT SUBSTRING(physical_name, 1, CHARINDEX(N'master.mdf', LOWER(physical_name)) - 1)
                    FROM master.sys.master_files
                    WHERE database_id = 1 AND file_id = 1", cnn).ExecuteScalar().ToString();
                }

                // Get logical names of the datafile and logfile.
                SqlCommand cmdbk = new SqlCommand(@"RESTORE FILELISTONLY FROM DISK = '" + backupFile + @"'", cnn);
                // RESTORE FILELISTONLY lists the files inside the backup, one row per file,
                // without restoring anything.
                SqlDataReader reader = cmdbk.ExecuteReader();
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL after restore command");

                while (reader.Read())
                {
                    // Type D rows are data files and type L rows are log files. When a backup
                    // holds several files of one type, the last row read wins.
                    if (reader["Type"].ToString() == "D")
                    {
                        logicalNameInBackup = reader["LogicalName"].ToString();
                        physicalNameInBackup = reader["PhysicalName"].ToString();
                        string physicalLocation = reader["PhysicalName"].ToString().Substring(0,
                            reader["PhysicalName"].ToString().LastIndexOf(@"\"));
                    }
                    else if (reader["Type"].ToString() == "L")
                    {
                        logicalNameInBackupLog = reader["LogicalName"].ToString();
                        physicalNameInBackupLog = reader["PhysicalName"].ToString();
                    }
                }
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL after sqlDataReader.Read loop");

                // The reader must be closed before another command can run on the same connection.
                reader.Close();
                SqlConnection.ClearAllPools();

                // If the database exists, drop it when overwriting, otherwise exit.
                if (DatabaseExists("Microsoft SQLServer", databaseName, serverName, userName, password))
                {
                    // With overwrite, the database is switched to single-user mode with immediate
                    // rollback, which ends other sessions, and is then dropped. Without it, the
                    // method returns and the existing database stays.
                    if (overwrite)
                    {
                        new SqlCommand(string.Format("ALTER DATABASE [{0}] set single_user with rollback immediate", safeDatabaseName), cnn).ExecuteNonQuery();
                        // Drop database.
                        new SqlCommand(string.Format("DROP DATABASE [{0}]", safeDatabaseName), cnn).ExecuteNonQuery();
                    }
                    else
                        return;
                }

                // Re-specify the physical name of datafile and logfile.
                physicalNameInBackup = location + @"\" + databaseName + @".mdf";
                // The backup's own file paths are replaced with location plus the database name. A
                // location of D:\P and a name of Wells give D:\P\Wells.mdf and D:\P\Wells_log.ldf.
                physicalNameInBackupLog = location + @"\" + databaseName + @"_log.ldf";

                // Restore database.
                string sqlStr = string.Format(@"restore database [{0}] from disk = '{1}' with file = 1, move '{2}' to '{3}', move '{4}' to '{5}', norewind, nounload, replace",
                    safeDatabaseName, backupFile, quoteLiteral(logicalNameInBackup), quoteLiteral(physicalNameInBackup), quoteLiteral(logicalNameInBackupLog), quoteLiteral(physicalNameInBackupLog));
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL before restore database from disk command with log and datafile");

                // The logical names read from the backup tell each MOVE which file it relocates,
                // and REPLACE lets the restore write over an existing database or files of that
                // name.
                var cmd = new SqlCommand(sqlStr, cnn);
                // A CommandTimeout of 0 sets no time limit, so a long restore is not cut off.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL after restore database from disk command");

                // Set database to multi user.
                new SqlCommand(string.Format(@"ALTER DATABASE [{0}] SET MULTI_USER", safeDatabaseName), cnn).ExecuteNonQuery();
                Logger.LogVerbose("DataAcces.RestoreDatabaseForMSSQL after ALTER DATABASE [{0}] SET MULTI_USER");
            }

            catch (Exception)
            {
                throw;
            }

            finally
            {
                // The pools are cleared on every exit, including after a failure.
                SqlConnection.ClearAllPools();
            }
        }


        public List<string> GetLocalDBInstances()
        {
            Logger.LogMessage("Retrieving list of localdb servers.", LoggingLevel.Medium);

            var instances = new List<string>();
            try
            {
                Process p = new System.Diagnostics.Process();
                {
                    p.StartInfo.FileName = @"sqllocaldb.exe";
                    p.StartInfo.Arguments = "i";
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                }

                // Every output line is taken as an instance name, read until the stream ends.
                while (!p.StandardOutput.EndOfStream)
                {
                    instances.Add(p.StandardOutput.ReadLine());
                }

                // The configured default LocalDB server is appended when it is set and not already
                // listed.
                var defaultInstance = DefaultServerSettings.GetDefaultServer("Local Database");
                if (!string.IsNullOrWhiteSpace(defaultInstance) && !instances.Contains(defaultInstance))
                {
                    instances.Add(defaultInstance);
                    Logger.LogMessage("\t" + defaultInstance + " (default)", LoggingLevel.Verbose);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as sqllocaldb.exe not being found, is logged, and the names
                // read so far are returned.
                Logger.LogException(ex, "Unable to retrieve a list of LocalDB instances.");
            }
            return instances;
        }

        /// <summary>
        /// Retrieves a list of available data servers serving SQL Server databases
        /// </summary>
        /// <returns>a list of available servers (including instances)</returns>
        public List<string> GetDataServers()
        {
            // Lists SQL Server instances found by the network enumerator plus the configured
            // default server. The default comes first. Enumerated entries without an instance name
            // are left out, and an entry equal to the default is not repeated.
            Logger.LogMessage("Retrieving list of data servers.", LoggingLevel.Medium);
            
            var servers = new List<string>();
            DataTable dataSources;
            try
            {
                dataSources = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources();
            }
            catch (NotImplementedException)
            {
                // Mono does not search the network for SQL Server instances: none is found.
                dataSources = new DataTable();
            }

            string serverName = "";

            string defaultServer = DefaultServerSettings.GetDefaultServer("Microsoft SQLServer");
            if (!string.IsNullOrWhiteSpace(defaultServer))
            {
                servers.Add(defaultServer);
                Logger.LogMessage("\t" + defaultServer + " (default)", LoggingLevel.Verbose);
            }
            

            foreach (DataRow row in dataSources.Rows)
            {
                
                if (!String.IsNullOrEmpty(row["InstanceName"].ToString()))
                {
                    // Entries are written as server\instance, e.g. DBHOST and SQLEXPRESS give
                    // DBHOST\SQLEXPRESS.
                    serverName = row["ServerName"].ToString() + "\\" + row["InstanceName"].ToString();

                    if (serverName != defaultServer)
                    {
                        servers.Add(serverName);
                        Logger.LogMessage("\t" + serverName, LoggingLevel.Verbose);
                    }
                }                  
            }

            return servers;
        }

        internal static bool DemoTemplateIsSet
        {
            get { return m_demoTemplateBinary != null; }
        }

        internal static void SetDemoTemplate(byte[] template)
        {
            // The demo template can be set only once. Since every constructor run copies the
            // product's template, this throws once the product or an earlier call has filled it.
            if (DemoTemplateIsSet)
                throw new InvalidOperationException("The demo template has already been set and cannot be overridden.");

            m_demoTemplateBinary = template;
        }

        internal static void EnforceDataTimeStamps(bool enforce)
        {
            // Affects templates that GetCoreTemplate builds later; the next constructor run
            // overwrites it with the product's setting.
            m_enforceTimeStampFields = enforce;
        }

        /// <summary>
        /// Each call loads a new DataSet, with its schema, from the coreData resource, so callers
        /// can change the result without affecting later calls.
        /// </summary>
        internal static DataSet GetCoreData()
        {
            var data = new DataSet();
            using (var strReader = new StringReader(Resources.coreData))
            {
                data.ReadXml(strReader, XmlReadMode.ReadSchema);
            }

            return data;
        }

        /// <summary>
        /// Builds the core template, passing whether the chemistry feature is licensed. When time
        /// stamps are enforced, it adds required, hidden LastModifiedBy (string, size 0) and
        /// LastModifiedAt (date-time) fields to every table.
        /// </summary>
        internal static ITemplate GetCoreTemplate()
        {
            var template = CoreTemplate.GetTemplate(Licensing.Instance.ChemistryFeatureAvailable());
            if (m_enforceTimeStampFields)
            {
                foreach (var table in template.Tables)
                {
                    var lastModifiedByField = table.AddNewField("LastModifiedBy", DataType.String);
                    lastModifiedByField.Size = 0;
                    lastModifiedByField.Required = true;
                    lastModifiedByField.Exposed = false;

                    var lastModifiedField = table.AddNewField("LastModifiedAt", DataType.DateTime);
                    lastModifiedField.Required = true;
                    lastModifiedField.Exposed = false;
                }
            }
            return template;
        }

        /// <summary>
        /// A database counts as a product database when, after the core template is normalized
        /// against it, no upgrade is needed to reach the core template. Connection failures throw,
        /// and the temporary provider is disconnected and disposed of on every exit.
        /// </summary>
        internal static bool IsProductDatabase(string dataSourceType, string serverName, string databaseName, string userName, string password)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, serverName, databaseName, userName, password);
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType), false);

            try
            {
                dataProvider.Connect(true, Instance.Timeout, Instance.ThrowOnTimeout);
                var coreTemplate = GetCoreTemplate();
                dataProvider.NormalizeTemplate(coreTemplate);
                var upgrade = dataProvider.Template.GetUpgrade(coreTemplate, true);

                return !upgrade.UpgradeRequired;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }

        public List<string> GetDatabases(string dataSourceType, string serverName, string userName, string password)
        {
            var databases = new List<string>();

            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, serverName, "", userName,
                password);
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType));

            try
            {
                dataProvider.Connect(false, m_timeout, m_throwOnTimeout);
                // Returns every database on the server except the four system databases, by name.
                dataProvider.Sql = @"SELECT name FROM sys.databases WHERE name NOT IN ('master', 'model', 'tempdb', 'msdb')";
                var dbTable = dataProvider.ExecuteDataTable();
                foreach (DataRow row in dbTable.Rows)
                    databases.Add(row[0].ToString());


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }

            return databases;
        }

        /// <summary>
        /// Lists the projects rows of the given database through a temporary provider. Any failure,
        /// including a failed connection, returns null rather than throwing.
        /// </summary>
        public DataTable GetProjects(string dataSourceType, string serverName, string databaseName, string userName,
            string password)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, serverName, databaseName, userName, password);
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType));

            try
            {
                dataProvider.Connect(false, m_timeout, m_throwOnTimeout);
                return GetProjects(dataProvider);
            }
            catch
            {
                return null;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }

        private DataTable GetProjects(DataProvider dataProvider)
        {
            // Returns every column of every projects row; callers read the ID column.
            dataProvider.Sql = string.Format("SELECT * FROM {0}", "projects");
            return dataProvider.ExecuteDataTable();
        }

        public void CompressDatabase(string dataSourceType, string serverName, string databaseName,
        string userName, string password)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, serverName, databaseName, userName, password);
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType));

            try
            {
                dataProvider.Connect(false, m_timeout, m_throwOnTimeout);

                // Runs DBCC SHRINKDATABASE on the named database, with any closing bracket in the
                // name doubled.
                dataProvider.Sql = string.Format("DBCC ShrinkDatabase([{0}])", databaseName.Replace("]", "]]"));
                dataProvider.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }
        public void DeleteDatabase(string dataSourceType, string server, string database, string userName, string password)
        {
            // Nothing happens when the database does not exist.
            if (!DatabaseExists(dataSourceType, database, server, userName, password))
                return;

            // The connection names no database, because a database in use by the connection cannot
            // be dropped.
            var connectionString = ConnectionSettings.BuildConnectionString(
                dataSourceType, 
                server, 
                string.Empty, 
                userName, 
                password
            );
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType));

            try
            {
                dataProvider.Connect(false, m_timeout, m_throwOnTimeout);

                // Single-user mode with immediate rollback ends other sessions, so the DROP in the
                // same batch can proceed.
                dataProvider.Sql = string.Format("ALTER DATABASE [{0}] SET single_user WITH ROLLBACK immediate;" +
                                                 "DROP DATABASE [{0}]", database.Replace("]", "]]"));
                dataProvider.ExecuteNonQuery();
            }

            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }

        /// <summary>
        /// Dispatches on the creation mode. Demo builds from the demo template and
        /// NewHydrogeologyModel always creates a new database. Any other mode adds the project to
        /// the database when it exists, or creates a new database when it does not.
        /// </summary>
        public void CreateProject(IProject project, INewProjectSettings settings)
        {
            try
            {
                if (project.CreationMode == ProjectCreationMode.Demo)
                    CreateDemoProject(project, settings);
                // The core's ProjectCreationMode holds no NewHydrogeologyModel value: the mode is matched by name.
                else if (project.CreationMode.ToString() == "NewHydrogeologyModel")
                    CreateNewProjectDatabase(project, settings);
                else
                {
                    if (DataManager.DataProviderExists(
                        ConnectionSettings.BuildConnectionString(
                            project.DataSourceType,
                            project.DataSource,
                            project.Database,
                            project.UserName,
                            project.Password),
                        GetDataProviderType(project.DataSourceType)))
                    {
                        CreateProjectOnExistingDatabase(project, settings);
                    }
                    else
                    {
                        CreateNewProjectDatabase(project, settings);    
                    }
                }
            }
            catch (Exception e)
            {
                // An exception whose message contains "The login failed" is logged and replaced by
                // the localized connection-failure message; all others are rethrown unchanged.
                if (e.Message.Contains("The login failed"))
                {
                    Logger.LogException(e);
                    throw new Exception(Properties.Resources.ErrorConnectionFailed);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a project from the built-in demo template. The bytes are written to a temporary
        /// file, a provider is created from it, and the project path is written into the database.
        /// When no new provider comes back but the database exists, the project is added to it and
        /// given a view instead. The temporary file is deleted on every exit.
        /// </summary>
        private void CreateDemoProject(IProject project, INewProjectSettings settings)
        {
            DataProvider dataProvider = null;

            //Copy the demo template to the temp folder - the path will be set to the temp folder for NOW.
            //Later, once the project path is known, we will reset the path.
            var templatePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, Guid.NewGuid().ToString());
            var currentConnectionString = ConnectionSettings.BuildConnectionString(
                project.DataSourceType,
                project.DataSource,
                project.Database,
                project.UserName,
                project.Password);
            // The project keeps the file form of its connection string, set before any database
            // work.
            project.ConnectionString = BuildClassicConnectionStringForProjectFile(project);
            try
            {
                // The demo template bytes must be non-null here, because MemoryStream throws on a
                // null buffer.
                using (var fStream = new MemoryStream(m_demoTemplateBinary))
                using (var resFileStream = File.Create(templatePath))
                {
                    fStream.CopyTo(resFileStream);
                }

                var sqlOptions = new Dictionary<string, string>();

                //this parameter only for localDB
                if (GetDataProviderType(project.DataSourceType) == DataProviderType.MSSQLServer2012LocalDB)
                    sqlOptions.Add(SQLServerCreateOptions.FileLocation, project.ProjectFolderPath);
                

                // sqlOptions holds FileLocation only for LocalDB, so LocalDB database files are
                // placed in the project folder.
                dataProvider = DataManager.CreateDataProvider(currentConnectionString, GetDataProviderType(project.DataSourceType), false, templatePath, sqlOptions);
                if (dataProvider != null)
                {
                    dataProvider.Connect(true, m_timeout, m_throwOnTimeout);

                    // ZALNEVEXTemplateVersion "1" is written by every creation path.
                    dataProvider.WriteProperty("ZALNEVEXTemplateVersion", "1");

                    // The demo database's project row gets this project's name and folder path.
                    UpdateProjectPathInDatabase(dataProvider, project);

                    dataProvider.Disconnect();
                }
                else if (DataManager.DataProviderExists(currentConnectionString,
                    GetDataProviderType(project.DataSourceType)))
                {
                    // The database already exists, so the project is appended to it with a new id
                    // and its own view.
                    dataProvider = DataManager.GetDataProvider(currentConnectionString, GetDataProviderType(project.DataSourceType), false);
                    dataProvider.Connect(true, m_timeout, m_throwOnTimeout);
                    
                    AddProjectToDatabase(dataProvider, project, settings);
                    dataProvider.CreateView(project.Id, true);
                    dataProvider.WriteProperty("ZALNEVEXTemplateVersion", "1");
                    dataProvider.Disconnect();
                }
            }
            finally
            {
                if (dataProvider != null)
                {
                    dataProvider.Disconnect();
                    dataProvider.Dispose();
                }
                if (File.Exists(templatePath))
                    File.Delete(templatePath);
            }
        }

        /// <summary>
        /// Adds the project to an existing database. One transaction writes the projects and
        /// plocation rows, the well profile settings copied from the lowest project id and,
        /// optionally, links to every station. The view and soil list follow after the commit, and
        /// anything still uncommitted is rolled back in finally.
        /// </summary>
        private void CreateProjectOnExistingDatabase(IProject project, INewProjectSettings settings)
        {
            DataProvider dataProvider = null;

            var templatePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, Guid.NewGuid().ToString());
            var currentConnectionString = ConnectionSettings.BuildConnectionString(
                project.DataSourceType,
                project.DataSource,
                project.Database,
                project.UserName,
                project.Password);
            project.ConnectionString = BuildClassicConnectionStringForProjectFile(project);
            try
            {
                dataProvider = DataManager.GetDataProvider(currentConnectionString, GetDataProviderType(project.DataSourceType), false);
                dataProvider.Connect(true, m_timeout, m_throwOnTimeout);

                dataProvider.BeginTransaction();
                AddProjectToDatabase(dataProvider, project, settings);
                ApplyDefaultWellProfileSettingsToProject(dataProvider, project.Id, settings.MergedTemplate);
                // CopyExistingStations links every station of the database to the new project
                // through pstation.
                if (settings.CopyExistingStations)
                    CopyAllStationsToProject(dataProvider, project.Id);
                dataProvider.WriteProperty("ZALNEVEXTemplateVersion", "1");
                dataProvider.CommitTransaction();
                // The view is built from the merged template once the project row is committed.
                dataProvider.CreateView(project.Id, settings.MergedTemplate, true);

                UpdateSoilList(dataProvider, project.Id, settings.SoilSpecificationName);
                dataProvider.Disconnect();
            }
            finally
            {
                if (dataProvider != null)
                {
                    // A transaction left open by a failure is rolled back before the provider is
                    // disconnected and disposed of.
                    if (dataProvider.IsInTransaction)
                        dataProvider.RollbackTransaction();
                    dataProvider.Disconnect();
                    dataProvider.Dispose();
                }
                if (File.Exists(templatePath))
                    File.Delete(templatePath);
            }
        }

        /// <summary>
        /// Copies the well profile settings of the project with the smallest id to newProjectId.
        /// The caller has already inserted the new project, so min(id) counts it too. Returns false
        /// only when min(id) is NULL, which happens when projects has no rows.
        /// </summary>
        private bool ApplyDefaultWellProfileSettingsToProject(DataProvider dataProvider, int newProjectId, ITemplate template)
        {
            //query for the smallest project id
            var projectIdSelectQuery = "SELECT min(id) from [projects]";
            dataProvider.Sql = projectIdSelectQuery;

            var projectData = dataProvider.ExecuteDataTable();

            // MIN over no rows gives NULL, whose text is empty.
            if (string.IsNullOrEmpty(projectData.Rows[0][0].ToString()))
                return false;

            var firstProjectId = Convert.ToInt32(projectData.Rows[0][0].ToString());
            var settings = GetWellProfileSettings(dataProvider, firstProjectId);
            SaveWellProfileSettings(settings, newProjectId, dataProvider, template);
            return true;
        }

        /// <summary>
        /// Reads each well profile key through GetProjectProperty, so a missing key comes back
        /// empty, then fills defaults. The true vertical depth method falls back to OilAndGas, and
        /// inclination and azimuth fall back to fields of those names when the drilling table has
        /// them.
        /// </summary>
        private IWellProfileSettings GetWellProfileSettings(DataProvider dataProvider, int projectId)
        {
            var settings = new WellProfileSettings();

            settings.LithologyTable = GetProjectProperty(dataProvider, "WellProfileLithologyTable", projectId);
            settings.LithologyDescription = GetProjectProperty(dataProvider, "WellProfileLithologyDiscription", projectId);
            settings.HydrogeologyTable = GetProjectProperty(dataProvider, "WellProfileHydrogeologyTable", projectId);
            settings.HydrogeologyDescription = GetProjectProperty(dataProvider, "WellProfileHydrogeologyDescription", projectId);
            settings.ModelTable = GetProjectProperty(dataProvider, "WellProfileModelTable", projectId);
            settings.ModelLayerType = GetProjectProperty(dataProvider, "WellProfileModelLayerType", projectId);
            settings.DrillingTable = GetProjectProperty(dataProvider, "WellProfileDrillingTable", projectId);
            settings.DrillingMethod = GetProjectProperty(dataProvider, "WellProfileDrillingMethod", projectId);
            settings.DrillingInclination = GetProjectProperty(dataProvider, "WellProfileDrillingInclination", projectId);
            settings.DrillingAzimuth = GetProjectProperty(dataProvider, "WellProfileDrillingAzimuth", projectId);
            settings.TrueVerticalDepthMethod = GetProjectProperty(dataProvider, "WellProfileTrueDepthMethod", projectId);
            if (string.IsNullOrWhiteSpace(settings.TrueVerticalDepthMethod))
                settings.TrueVerticalDepthMethod = TrueVerticalDepthMethods.OilAndGas;
            //If we are going to use the Drilling table, we should check for default drilling Inclination/drilling azimuth fields and load them if they exist.
            if (!string.IsNullOrWhiteSpace(settings.DrillingTable))
            {
                // The drilling table is looked up in the template of BaseServices.TemplateService,
                // not in dataProvider's template.
                var drillingTable = BaseServices.TemplateService.GetTableByName(settings.DrillingTable);
                if (string.IsNullOrWhiteSpace(settings.DrillingInclination) && drillingTable.GetFieldByName("inclination") != null)
                {
                    settings.DrillingInclination = "inclination";
                }
                if (string.IsNullOrWhiteSpace(settings.DrillingAzimuth) && drillingTable.GetFieldByName("azimuth") != null)
                {
                    settings.DrillingAzimuth = "azimuth";
                }
            }
            settings.CasingTable = GetProjectProperty(dataProvider, "WellProfileCasingTable", projectId);
            settings.CasingMaterial = GetProjectProperty(dataProvider, "WellProfileCasingMaterial", projectId);
            settings.FillingTable = GetProjectProperty(dataProvider, "WellProfileFillingTable", projectId);
            settings.FillingMaterial = GetProjectProperty(dataProvider, "WellProfileFillingMaterial", projectId);
            settings.ScreenTable = GetProjectProperty(dataProvider, "WellProfileScreenTable", projectId);
            settings.ScreenType = GetProjectProperty(dataProvider, "WellProfileScreenType", projectId);
            settings.WaterLevelTable = GetProjectProperty(dataProvider, "WellProfileWaterLevelTable", projectId);
            settings.WaterLevelType = GetProjectProperty(dataProvider, "WellProfileWaterLevelType", projectId);
            settings.WaterLevelDepth = GetProjectProperty(dataProvider, "WellProfileWaterLevelDepth", projectId);

            return settings;
        }

        private void CopyAllStationsToProject(DataProvider dataProvider, int projectId)
        {
            // Links every station to the project: projectId 5 and stations 1, 2 and 3 give
            // pstation rows (5, 1), (5, 2) and (5, 3). projectId is formatted into the text as a
            // number.
            dataProvider.Sql =
            string.Format("INSERT INTO [{0}]([{1}], [{2}]) SELECT {5}, [{4}] FROM [{3}]",
                "pstation",
                "ID",
                "SID",
                "station",
                "ID",
                projectId);
            dataProvider.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates a database for the project and fills it. The steps are: project rows, initial
        /// data from the template file or core data remapped to the new project id, units, core
        /// reference data, imported data, view, coordinates and soil list. Any failure disconnects,
        /// deletes the partly built database and rethrows, and finally disposes of the provider.
        /// </summary>
        private void CreateNewProjectDatabase(IProject project, INewProjectSettings settings)
        {
            Logger.LogVerbose("Starting new project creation");

            DataProvider dataprovider = null;
            var templatePath = settings.TemplatePath;

            var currentConnectionString = ConnectionSettings.BuildConnectionString(
                project.DataSourceType,
                project.DataSource,
                project.Database,
                project.UserName,
                project.Password);
            project.ConnectionString = BuildClassicConnectionStringForProjectFile(project);

            try
            {
                // With no merged template, the core template alone defines the schema.
                if (settings.MergedTemplate == null)
                    settings.MergedTemplate = GetCoreTemplate();

                Logger.LogVerbose("Creating data provider...");

                var sqlOptions = new Dictionary<string, string>();

                //this parameter only for localDB
                if (GetDataProviderType(project.DataSourceType) == DataProviderType.MSSQLServer2012LocalDB)
                    sqlOptions.Add(SQLServerCreateOptions.FileLocation, project.ProjectFolderPath);

                // The provider is created from the merged template object, with FileLocation set
                // only for LocalDB.
                dataprovider = DataManager.CreateDataProvider(currentConnectionString, GetDataProviderType(project.DataSourceType), false, settings.MergedTemplate, sqlOptions);

                Logger.LogVerbose("Connecting to provider...");
                dataprovider.Connect(true, m_timeout, m_throwOnTimeout);

                Logger.LogVerbose("Add basic project data...");
                // Add a new project along with the project initialization data defined in the template.
                AddProjectToDatabase(dataprovider, project, settings);

                // projects.ID is the field whose foreign keys are remapped to the new project id
                // below.
                var table = settings.MergedTemplate.GetTableByName("projects");
                var idField = table.GetFieldByName("ID");

                // Check if the data for the project was specified through an external template.
                DataSet projectData = null;
                // Initial data comes from the template file when one exists at templatePath, and
                // otherwise from the core data resource.
                if (!string.IsNullOrWhiteSpace(templatePath) && File.Exists(templatePath))
                {
                    using (var templateFile = new TemplateFile(templatePath))
                        projectData = templateFile.GetData();
                }
                else
                    projectData = GetCoreData();

                // This code will attempt to adjust the foreign keys to properly reference the project record.
                // If the foreign key can not be adjusted, the associated data record will be removed.
                foreach (Table tbl in settings.MergedTemplate.Tables)
                {
                    // Only tables that appear in both the template and the initial data, and have
                    // at least one row, are remapped.
                    if (!projectData.Tables.Contains(tbl.Name))
                        continue;

                    var data = projectData.Tables[tbl.Name];
                    if (data.Rows.Count == 0)
                        continue;

                    var foreignKeys = tbl.ForeignKeys;
                    foreach (var foreignKey in foreignKeys)
                    {
                        // Only foreign keys that point at the projects table are remapped; index
                        // tracks the position in the key's two field lists.
                        if (foreignKey.ReferencedTable != table)
                            continue;

                        var index = 0;
                        foreach (var referencedField in foreignKey.ReferencedFields)
                        {
                            if (referencedField != idField)
                            {
                                index++;
                                continue;
                            }

                            // The first row's value for the referencing column is taken as the
                            // template's project id. Example: values 7, 7, NULL and 3 with a new
                            // project id of 12 give 12, 12 and two rows marked for deletion.
                            var val = data.Rows[0][foreignKey.ReferencingFields[index].Name];
                            int val2;
                            // A first value that is NULL or not an integer leaves the table
                            // unchanged for this key field.
                            if (val != null && int.TryParse(val.ToString(), out val2))
                            {
                                var recordsToRemove = new List<DataRow>();
                                foreach (DataRow dataRow in data.Rows)
                                {
                                    if (dataRow[foreignKey.ReferencingFields[index].Name] == DBNull.Value)
                                    {
                                        recordsToRemove.Add(dataRow);
                                        continue;
                                    }

                                    if (Convert.ToInt32(dataRow[foreignKey.ReferencingFields[index].Name]) != val2)
                                    {
                                        recordsToRemove.Add(dataRow);
                                        continue;
                                    }

                                    dataRow[foreignKey.ReferencingFields[index].Name] = project.Id;
                                }
                                // Deletion waits until the loop over data.Rows has finished.
                                foreach (var dataRow in recordsToRemove)
                                {
                                    dataRow.Delete();
                                }
                            }

                            index++;
                        }
                    }

                }

                // Template data that still holds projects or station rows is rejected as an
                // invalid project template.
                if (TemplateHasProjectData(projectData))
                {
                    throw new Exception(Properties.Resources.InvalidProjectTemplate);
                }

                // Folder references that point at folders missing from the data are cleared before
                // the import.
                PurgeFolderReferences(projectData);

                // AcceptChanges drops the rows marked for deletion and marks the rest unchanged
                // before the bulk insert.
                projectData.AcceptChanges();

                Logger.LogVerbose("Importing project data...");
                // Import the initial project data
                foreach (Table tbl in dataprovider.Template.TablesOrderedByReferences())
                {
                    // Tables are imported in the order TablesOrderedByReferences gives, and
                    // DatabaseProperty is never imported from the template data.
                    if (!tbl.Name.Equals("DatabaseProperty") && projectData.Tables.Contains(tbl.Name))
                    {
                        Logger.LogVerbose("  Importing project data for table " + tbl.Name + "...");
                        dataprovider.BulkInsert(tbl, projectData.Tables[tbl.Name], true);
                    }
                }

                // Units are written only when UnitCategory is still empty after the import. The
                // template file's units are loaded when it has them, otherwise the default units
                // from the core data, and the unit manager then writes them to the database.
                dataprovider.Sql = string.Format("Select Count(*) From [{0}]", "UnitCategory");
                if (Convert.ToInt32(dataprovider.ExecuteScalar()) == 0)
                {
                    Logger.LogVerbose("Importing unit data...");
                    try
                    {
                        // See if the Template file is valid to load the units/unit categories from.
                        TemplateFile.LoadTemplateUnits(templatePath);
                    }
                    catch
                    {
                        // load the core data from the DLL.
                        LoadDefaultUnits();
                    }
                    UnitManager.WriteUnitsToDataProvider(dataprovider);
                }

                Logger.LogVerbose("Importing core data...");
                // Import "core" data every project needs to be functional.
                InsertCoreData(dataprovider);

                Logger.LogVerbose("Importing missing unit data...");
                // Adds the units the settings ask for; their new ids are written back into
                // settings.UnitIds.
                AddNewUnits(dataprovider, settings.UnitsToBeAdded, settings.UnitIds);

                ApplyImportChanges(dataprovider, project.Id, settings);

                // A view already in the imported data is taken over by the project; CreateView
                // runs only when the project still has none.
                AcquireProjectView(dataprovider, project.Id);
                // Data without a view (the core template alone) gives the project the view of its template.
                if (!dataprovider.GetViewIds().Contains(project.Id))
                    dataprovider.CreateView(project.Id, settings.MergedTemplate, true);

                // Only non-earth coordinate systems change anything in this step.
                UpdateProjectCoordinates(dataprovider, settings.CoordinateSystem.CoordinateType, settings.ProjectionUnit);

                UpdateSoilList(dataprovider, project.Id, settings.SoilSpecificationName);

                dataprovider.WriteProperty("ZALNEVEXTemplateVersion", "1");
                dataprovider.Disconnect();

                // For Access, DAO compacts the database file into a temporary file, which then
                // replaces the original. Here the connection string is used as the file path.
                if (dataprovider.DataProviderType == DataProviderType.MSAccess2010)
                {
                    Access.DBEngine dbEngine = new Access.DBEngine();
                    var compactedDbFilePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, "compactedDB" + Path.GetExtension(currentConnectionString));

                    if (File.Exists(compactedDbFilePath))
                        File.Delete(compactedDbFilePath);

                    dbEngine.CompactDatabase(currentConnectionString, compactedDbFilePath);
                    File.Copy(compactedDbFilePath, currentConnectionString, true);
                    if (File.Exists(compactedDbFilePath))
                        File.Delete(compactedDbFilePath);
                }
            }
            catch
            {
                if (dataprovider != null)
                    dataprovider.Disconnect();

                // The partly built database is deleted. A failure to delete it is only logged, so
                // the original exception is the one that reaches the caller.
                try { DataManager.DeleteDataProvider(currentConnectionString, GetDataProviderType(project.DataSourceType)); }

                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
                throw;
            }

            finally
            {
                if (dataprovider != null)
                {
                    dataprovider.Disconnect();
                    dataprovider.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts each requested unit into Unit with Default and Base set to 0, then reads its id
        /// back by ShortName and stores it in unitIds under the same key when that key is already
        /// present. Example: key Ft with a new row whose id is 88 sets unitIds["Ft"] to 88.
        /// </summary>
        private void AddNewUnits(DataProvider dataProvider, Dictionary<string, IUnitItem> newUnits, Dictionary<string, int> unitIds)
        {
            if (newUnits.Count > 0)
            {
                foreach (var unit in newUnits)
                {
                    var unitTable = dataProvider.Template.GetTableByName("Unit");
                    var fields = new[] { unitTable["ShortName"], unitTable["Name"], unitTable["Multiplier"], unitTable["Offset"], unitTable["UnitCategory_Id"], unitTable["Default"], unitTable["Base"] };
                    var values = new object[] { unit.Value.ShortName, unit.Value.Name, unit.Value.Multiplier, unit.Value.Offset, unit.Value.CategoryId, 0, 0 };
                    var query = Query.Insert(fields, values);

                    if (dataProvider.ExecuteNonQuery(query) > 0)
                    {
                        var queryForId = Query.Select(unitTable["Id"]).Where(Condition.Equal(unitTable["ShortName"], unit.Value.ShortName));
                        int unitId;
                        var newId = dataProvider.ExecuteScalar(queryForId);
                        // A missing or non-numeric id, or a key that unitIds does not hold, leaves
                        // unitIds unchanged.
                        if (int.TryParse(newId?.ToString(), out unitId) && unitIds.ContainsKey(unit.Key))
                            unitIds[unit.Key] = unitId;
                    }
                }
            }
        }

        /// <summary>
        /// True when the template data holds any projects or station row.
        /// </summary>
        private bool TemplateHasProjectData(DataSet data)
        {
            var tablesToCheck = new List<string> { "projects", "station" };

            foreach (var tableName in tablesToCheck)
            {
                if (data.Tables.Contains(tableName) && data.Tables[tableName].Rows.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps only folder references that point at a Folders row of the same data set;
        /// BHLP.FolderId and tQuery.FolderID values not among the Folders ids are set to NULL.
        /// Example: with Folders ids 1 and 2, a BHLP row that references 9 is left with no folder.
        /// </summary>
        private void PurgeFolderReferences(DataSet data)
        {
            var folderIdsToSave = new List<int>();
            if (data.Tables.Contains("Folders"))
            {
                foreach (DataRow folder in data.Tables["Folders"].Rows)
                {
                    if (folder["id"] != DBNull.Value)
                    {
                        folderIdsToSave.Add(Convert.ToInt32(folder["id"]));
                    }
                }
            }

            if (data.Tables.Contains("BHLP")
                    && data.Tables["BHLP"].ContainsColumn("FolderId"))
            {
                foreach (DataRow row in data.Tables["BHLP"].Rows)
                {
                    if (row["FolderId"] != DBNull.Value)
                    {
                        if (!folderIdsToSave.Contains(Convert.ToInt32(row["FolderId"])))
                        {
                            row["FolderId"] = DBNull.Value;
                        }
                    }
                }
            }

            const string CoreTQueries = "tQuery";

            if (data.Tables.Contains(CoreTQueries)
                     && data.Tables[CoreTQueries].ContainsColumn("FolderID"))
            {
                foreach (DataRow row in data.Tables[CoreTQueries].Rows)
                {
                    if (row["FolderID"] != DBNull.Value)
                    {
                        if (!folderIdsToSave.Contains(Convert.ToInt32(row["FolderID"])))
                        {
                            row["FolderID"] = DBNull.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the settings name an import source; AQCImporter then copies that source's
        /// data into the new project.
        /// </summary>
        private static void ApplyImportChanges(DataProvider dataProvider, int projectId, INewProjectSettings settings)
        {
            if (settings.ImportSource == null)
                return;

            Logger.LogVerbose("Applying import changes from AQC project...");
            var importer = new AQCImporter(dataProvider, settings, projectId);
            importer.Import();
        }

        /// <summary>
        /// Reads the number after "Par_ID =" in sql, e.g. WHERE Par_ID = 42 AND x = 1 gives 42. The
        /// marker is found ignoring case and must not sit at position 0. The number ends at the
        /// first " AND" in the text, matched with case. A value that does not parse gives -1.
        /// </summary>
        private static int ParseParameterId(string sql)
        {
            const string startingPoint = "Par_ID =";
            var startSeekPoint = sql.IndexOf(startingPoint, StringComparison.CurrentCultureIgnoreCase);
            if (startSeekPoint <= 0)
                return -1;

            startSeekPoint += startingPoint.Length;
            var andPoint = sql.IndexOf(" AND");
            int parseId;
            return int.TryParse(sql.Substring(startSeekPoint, andPoint - startSeekPoint).Trim(), out parseId) ? parseId : -1;
        }

        /// <summary>
        /// Writes the project's name and folder path into its projects row, and blanks plsd when
        /// that column exists. The row must already exist, since Rows[0] throws otherwise.
        /// </summary>
        private static void UpdateProjectPathInDatabase(DataProvider dataProvider, IProject project)
        {
            var tableName = "projects";
            var table = dataProvider.Template.GetTableByName(tableName);
            dataProvider.Sql = string.Format("SELECT * FROM [{0}] WHERE [{1}] = @ProjectId",
                tableName, "ID");
            dataProvider.AddParameter("@ProjectId", project.Id);
            var projectData = dataProvider.ExecuteDataTable();
            var projectRow = projectData.Rows[0];
            projectRow["Name"] = project.Name;
            projectRow["Path"] = project.ProjectFolderPath;
            if (projectData.Columns["plsd"] != null)
                projectRow["plsd"] = "";
            dataProvider.UpdateData(table, projectData);
        }

        /// <summary>
        /// Inserts the projects row for the new project with the next free id, then replaces its
        /// plocation row with the coordinate settings. project.Id is set here, and every later step
        /// of project creation uses it.
        /// </summary>
        private static void AddProjectToDatabase(DataProvider dataProvider, IProject project, INewProjectSettings settings)
        {
            var table = dataProvider.Template.GetTableByName("projects");

            //query for greatest current project id and add one. Empty id space doesn't matter.
            var projectIdSelectQuery = "SELECT max(id) + 1 from [projects]";
            dataProvider.Sql = projectIdSelectQuery;

            var projectData = dataProvider.ExecuteDataTable();
            // max(id) + 1 over an empty table is NULL, so the first project gets id 1; otherwise a
            // largest id of 4 gives 5. Gaps left by deleted projects are not reused.
            if (string.IsNullOrEmpty(projectData.Rows[0][0].ToString()))
            {
                project.Id = 1;
            }
            else
            {
                project.Id = Convert.ToInt32(projectData.Rows[0][0].ToString());
            }
            var queryStatement = "SELECT [Id] from [ViewList] where Name = @SoilSpecificationName";
            dataProvider.Sql = queryStatement;
            dataProvider.AddParameter("@SoilSpecificationName", settings.SoilSpecificationName);
            // The project's Soil column holds the id of the ViewList named by the settings.
            var soilSpecId = Convert.ToInt32(dataProvider.ExecuteScalar());

            projectData = dataProvider.GetEmptyTable("projects");

            // Every column accepts NULL, so a row with only some columns set can be added to the
            // empty table.
            foreach (DataColumn col in projectData.Columns)
                col.AllowDBNull = true;

            var nameMaxLength = table["Name"].Size;
            var name = project.Name;
            // Names longer than the field size are cut, e.g. a size of 50 keeps the first 50
            // characters, and plocation gets the same cut name.
            if (project.Name.Length > nameMaxLength)
                name = project.Name.Substring(0, nameMaxLength);

            var projectRow = projectData.NewRow();
            projectRow["ID"] = project.Id;
            projectRow["Name"] = name;
            projectRow["Path"] = project.ProjectFolderPath;
            projectRow["Soil"] = soilSpecId;
            if (projectData.Columns["plsd"] != null) projectRow["plsd"] = "";
            projectData.Rows.Add(projectRow);
            dataProvider.InsertData(table, projectData);

            var plocation = dataProvider.Template.GetTableByName("plocation");
            // Any plocation row with this id is deleted first, so the insert below does not clash
            // with it.
            dataProvider.Sql = string.Format("DELETE FROM [{0}] WHERE [{1}] = @projectId",
                "plocation", "ID");
            dataProvider.AddParameter("@projectId", project.Id);
            dataProvider.ExecuteNonQuery();
            projectData = dataProvider.GetEmptyTable("plocation");
            projectRow = projectData.NewRow();

            projectRow["ID"] = project.Id;
            projectRow["Name"] = name;
            projectRow["CoordinateType"] = (int)settings.CoordinateSystem.CoordinateType;
            projectRow["Projection"] = settings.CoordinateSystem.GetProjectionString();
            projectRow["Coordinate"] = settings.CoordinateSystem.Id;
            projectRow["Unit"] = settings.ProjectionUnit.UnitId;
            projectData.Rows.Add(projectRow);
            dataProvider.InsertData(plocation, projectData);

        }

        /// <summary>
        /// Hands the project the views already in the database when it has none of its own: every
        /// ViewCategory row is re-pointed at projectId. Nothing changes when the database has no
        /// view or the project already has one.
        /// </summary>
        public void AcquireProjectView(DataProvider dataProvider, int projectId)
        {
            var views = dataProvider.GetViewIds();
            if (views.Count == 0 || views.Contains(projectId))
                return;

            dataProvider.Sql = string.Format("update [ViewCategory] set [View_Id] = @projectId");
            dataProvider.AddParameter("@projectId", projectId);
            dataProvider.ExecuteScalar();
        }

        /// <summary>
        /// Switches the project to the soil list named soilSpecificationName. The projects row,
        /// every field of the project's view that used the old list, and the lithology description
        /// field all get the new list id. A blank name changes nothing.
        /// </summary>
        private static void UpdateSoilList(DataProvider dataProvider, int projectId, string soilSpecificationName)
        {
            if (string.IsNullOrWhiteSpace(soilSpecificationName))
                return;

            dataProvider.Sql = "SELECT Soil FROM projects WHERE ID = @ProjectId";
            dataProvider.AddParameter("@ProjectId", projectId);
            // The cast unboxes the projects.Soil value directly, so the value must come back as a
            // boxed int.
            int oldSoilListId = (int)dataProvider.ExecuteScalar();

            var table = dataProvider.Template.GetTableByName("projects");

            var queryStatement = "SELECT [Id] from [ViewList] where Name = @SoilSpecificationName";
            dataProvider.Sql = queryStatement;
            dataProvider.AddParameter("@SoilSpecificationName", soilSpecificationName);
            var soilListId = Convert.ToInt32(dataProvider.ExecuteScalar());

            dataProvider.Sql = string.Format("UPDATE [{0}] SET [{1}] = @SoilListId WHERE [{2}] = @ProjectId",
                "projects", "Soil", "ID");
            dataProvider.AddParameter("@SoilListId", soilListId);
            dataProvider.AddParameter("@ProjectId", projectId);
            dataProvider.ExecuteNonQuery();

            //change all fields that were using the default soil list
            dataProvider.Sql = string.Format("UPDATE ViewField SET ViewList_Id = {0} WHERE ", soilListId) +
                  "ViewField.ViewList_Id = @OldSoilId AND " +
                  string.Format("ViewField.ViewTable_Id IN (SELECT [id] FROM ViewTable WHERE ViewCategory_Id in (SELECT [Id] FROM ViewCategory where ViewCategory.View_Id = {0}))", projectId);
            // The update just built re-points, within this project's view only, every field that
            // still uses the old soil list.
            dataProvider.AddParameter("@OldSoilId", oldSoilListId);
            dataProvider.ExecuteNonQuery();


            //then change the lithology to use the selected soil list
            dataProvider.Sql = string.Format("SELECT [{0}].[{2}] FROM [{0}] WHERE [{0}].[{1}] = @ProjectId AND [{0}].[{3}] = @Key", 
                "ProjectSettings",
                "ProjectId",
                "Value",
                "Key"
                );

            // The lithology table name comes from the project's WellProfileLithologyTable setting,
            // falling back to lithology when the setting is missing or blank.
            dataProvider.AddParameter("@ProjectId", projectId);
            dataProvider.AddParameter("@Key", "WellProfileLithologyTable");
            var result = dataProvider.ExecuteScalar();
            string tableName = "lithology";
            if (result != null)
                tableName = result.ToString();
            if (string.IsNullOrWhiteSpace(tableName))
                tableName = "lithology";


            dataProvider.Sql = string.Format("SELECT [{0}].[{2}] FROM [{0}] WHERE [{0}].[{1}] = @ProjectId AND [{0}].[{3}] = @Key", 
                "ProjectSettings",
                "ProjectId",
                "Value",
                "Key"
                );

            // Same lookup for WellProfileLithologyDiscription, falling back to soil_type.
            dataProvider.AddParameter("@ProjectId", projectId);
            dataProvider.AddParameter("@Key", "WellProfileLithologyDiscription");
            result = dataProvider.ExecuteScalar();
            string fieldName = "soil_type";
            if (result != null)
                fieldName = result.ToString();
            if (string.IsNullOrWhiteSpace(fieldName))
                fieldName = "soil_type";

            // Finds the id of the ViewField named fieldName in the ViewTable named tableName,
            // searching only the categories of this project's view.
            dataProvider.Sql = string.Format(
                "SELECT [{0}].[{1}] FROM ([{0}] INNER JOIN [{4}] ON [{0}].[{2}] = [{4}].[{5}])\r\n" +
                "    INNER JOIN [{8}] ON [{4}].[{6}] = [{8}].[{9}]\r\n" +
                "    WHERE [{4}].[{7}] = @TableName AND [{0}].[{3}] = @FieldName AND [{8}].[{10}] = @ProjectId",
                "ViewField", "Id", "ViewTable_Id", "Name",
                "ViewTable", "Id", "ViewCategory_Id", "Name", 
                "ViewCategory", "Id", "View_Id");
            dataProvider.AddParameter("@SoilListId", soilListId);
            dataProvider.AddParameter("@ProjectId", projectId);
            dataProvider.AddParameter("@TableName", tableName);
            dataProvider.AddParameter("@FieldName", fieldName);
            var soilViewFieldId = Convert.ToInt32(dataProvider.ExecuteScalar());

            // That single field is pointed at the new soil list.
            dataProvider.Sql = string.Format("UPDATE [{0}] SET [{1}] = @SoilListId WHERE [{2}] = @ViewFieldId",
                "ViewField", "ViewList_Id", "Id");
            dataProvider.AddParameter("@SoilListId", soilListId);
            dataProvider.AddParameter("@ViewFieldId", soilViewFieldId);
            dataProvider.ExecuteNonQuery();
        }

        /// <summary>
        /// For a non-earth project, the X and Y view fields of the station table, in every view,
        /// get the unit's id. Other coordinate types change nothing.
        /// </summary>
        private static void UpdateProjectCoordinates(DataProvider dataProvider, Core.Services.CoordinateType projectionType, IUnitItem unit)
        {
            if (projectionType != CoordinateType.NonEarth)
                return;
            
            // The template is reloaded from the database before it is used.
            dataProvider.ReloadTemplate();
            var table = dataProvider.Template.GetTableByName("station");
            var xField = table.GetFieldByName("X");
            var yField = table.GetFieldByName("Y");

            
            //tell the viewfields table to use this unit.
            //we can assume that the id will be correct since the unit must be created as part of the project.
            
            dataProvider.Sql = "UPDATE ViewField Set UnitId = " + unit.UnitId +
                               " WHERE Id IN (SELECT ViewField.Id from ViewField inner join ViewTable on ViewField.ViewTable_Id = ViewTable.Id Where ViewTable.Name like 'station' and (ViewField.Name like 'x' or ViewField.Name like 'y'))";

            // The unit id is written into the SQL text. The LIKE patterns contain no wildcards, so
            // they act as equality under the database's collation.
            dataProvider.ExecuteNonQuery();
        }


        #endregion
        /// <summary>
        /// Deletes a project and all rows linked to it, in one transaction on a temporary provider.
        /// The order is: rows of every table with a foreign key to projects, then its folders, the
        /// projects row, and the view fields, tables and categories of the view numbered like the
        /// project. Any failure rolls everything back.
        /// </summary>
        public void DeleteProject(string dataSourceType, string server, string database, int projectID, string userName, string password)
        {
            var connectionString = ConnectionSettings.BuildConnectionString(dataSourceType, server, database, userName, password);
            var dataProvider = DataManager.GetDataProvider(connectionString, GetDataProviderType(dataSourceType));
            
            try
            {
                dataProvider.Connect(false, m_timeout, m_throwOnTimeout);
                dataProvider.BeginTransaction();

                // This T-SQL statement will enumerate tables that contain a foreign key with a PROJECTS primary table and return its columns.
                dataProvider.Sql = @"SELECT 
                                   DISTINCT C.TABLE_NAME AS TABLENAME, KCU.COLUMN_NAME AS COLUMNNAME
                                   FROM   INFORMATION_SCHEMA.TABLE_CONSTRAINTS C 
                                   INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU 
                                     ON C.CONSTRAINT_SCHEMA = KCU.CONSTRAINT_SCHEMA 
                                        AND C.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME 
                                   INNER JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC 
                                     ON C.CONSTRAINT_SCHEMA = RC.CONSTRAINT_SCHEMA 
                                        AND C.CONSTRAINT_NAME = RC.CONSTRAINT_NAME 
                                   INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS C2 
                                     ON RC.UNIQUE_CONSTRAINT_SCHEMA = C2.CONSTRAINT_SCHEMA 
                                        AND RC.UNIQUE_CONSTRAINT_NAME = C2.CONSTRAINT_NAME 
                                   INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU2 
                                     ON C2.CONSTRAINT_SCHEMA = KCU2.CONSTRAINT_SCHEMA 
                                        AND C2.CONSTRAINT_NAME = KCU2.CONSTRAINT_NAME 
                                        AND KCU.ORDINAL_POSITION = KCU2.ORDINAL_POSITION 
                                   WHERE  C.CONSTRAINT_TYPE = 'FOREIGN KEY' AND C2.TABLE_NAME = 'PROJECTS'";

                // Execute the query and iterate through the results.
                foreach (DataRow row in dataProvider.ExecuteDataTable().Rows)
                {
                    // The catalog query returns one row per referencing table and column, and each
                    // one gets a DELETE by project id.
                    var tableName = row[0].ToString();

                    // Don't delete the folders associated with a project - keep empty core project folders.
                    if (tableName.Equals("Folders", StringComparison.OrdinalIgnoreCase))
                        continue;
                    
                    // Table and column names come from the database catalog and are written into
                    // the statement; only the id is a parameter.
                    dataProvider.Sql = string.Format("DELETE FROM [{0}] WHERE [{1}] = @ProjectID", tableName, row[1]);
                    dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                    dataProvider.ExecuteNonQuery();
                }

                // Folders rows are deleted in a step of their own, after the other referencing
                // tables.
                dataProvider.Sql = "DELETE FROM [Folders] WHERE [Project] = @ProjectID";
                dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                dataProvider.ExecuteNonQuery();

                // Finally delete the project record.
                dataProvider.Sql = string.Format("DELETE FROM {0} WHERE {1} = @ProjectID",
                      "projects", "ID");
   
                // The project row is deleted after every row that references it, so no foreign key
                // blocks the delete.
                dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                dataProvider.ExecuteNonQuery();

                // The view is removed from the bottom up: fields, then tables, then categories,
                // each one selected through its parent's view id.
                dataProvider.Sql = "DELETE FROM ViewField WHERE ViewTable_Id IN (SELECT Id FROM ViewTable WHERE ViewCategory_Id IN (SELECT Id FROM ViewCategory WHERE View_Id = @ProjectID))";
                dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                dataProvider.ExecuteNonQuery();

                dataProvider.Sql = "DELETE FROM ViewTable WHERE ViewCategory_Id IN (SELECT Id FROM ViewCategory WHERE View_Id = @ProjectID)";
                dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                dataProvider.ExecuteNonQuery();

                dataProvider.Sql = "DELETE FROM ViewCategory WHERE View_Id = @ProjectID";
                dataProvider.AddParameter("ProjectID", projectID, DataType.Integer);
                dataProvider.ExecuteNonQuery();

                dataProvider.CommitTransaction();

            }
            catch (Exception)
            {
                dataProvider.RollbackTransaction();
                throw;
            }
            finally
            {
                dataProvider.Disconnect();
                dataProvider.Dispose();
            }
        }

        #region IProjectDataAdapter

        /// <summary>
        /// Gives every exposed table that lacks a primary key one. The first identity field becomes
        /// the key; when there is none, a new non-null identity integer field is added first. The
        /// template is reloaded at the end.
        /// </summary>
        public void EnforcePrimaryKeys()
        {
            var missingPks = new List<Table>();
            foreach (Table table in m_dataProvider.Template.Tables)
            {
                if (!table.HasPrimaryKey && table.Exposed)
                {
                    var fields = new List<Field>();
                    Field idField = null;
                    int i = 0;
                    string idFieldName = "Id";
                    foreach (Field field in table.Fields)
                    {
                        if (field.Identity)
                        {
                            idField = field;
                            break;
                        }
                        else if (field.Name.Equals(idFieldName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A field that already holds the candidate name pushes the name on, so
                            // fields Id and then Id1 lead to Id1 and then Id2.
                            i++;
                            idFieldName = "Id" + i;
                        }
                    }
                    if (idField == null)
                    {
                        // The new field is added to the template and then to the database before
                        // it becomes the key.
                        idField = table.AddNewField(idFieldName, DataType.Integer);
                        idField.Identity = true;
                        idField.Nullable = false;
                        m_dataProvider.AddField(idField, false);
                    }

                    fields.Add(idField);
                    m_dataProvider.UpdateTablePrimaryKey(table, fields, false);
                }
            }

            // Reloading brings the template in line with the changed schema.
            m_dataProvider.ReloadTemplate();
        }

        

        public User GetCurrentUser()
        {
            return m_dataProvider.GetCurrentUser();
        }

        public List<User> GetAllUsers()
        {
            return m_dataProvider.GetUsers();
        }

        public void DeleteUser(User user)
        {
            m_dataProvider.DeleteUser(user.UserName);
        }

        public void AddWindowsUser(string userName, Permission permission)
        {
            m_dataProvider.AddWindowsUser(userName, permission);
        }

        /// <summary>
        /// Contained users get no options. Otherwise the user is tied to the instance and, when
        /// createLogin is set, a login is created with it.
        /// </summary>
        public void AddUser(string userName, string password, Permission permission, bool createLogin, bool contained)
        {
            List<string> options = new List<string>();
            if (!contained)
            {
                options.Add(SQLServerNewUserOptions.INSTANCE);
                if (createLogin)
                    options.Add(SQLServerNewUserOptions.CREATE_LOGIN);
            }

            m_dataProvider.AddUser(userName, password, permission, options.ToArray());
        }

        public void UpdateUserPermissions(string userName, Permission permission)
        {
            m_dataProvider.SetUserPermissions(userName, permission);
        }

        public void ConfigureDatabase()
        {
            m_dataProvider.Configure();
        }

        #endregion

        /// <summary>
        /// Reads MAX of the field through the query executer. NULL, DBNull or a value that does not
        /// parse as int all give 0.
        /// </summary>
        private int GetMaxValue(Field field)
        {
            int value = 0;
            var query = Query.Select(Function.Max(field));
            var result = CoreServices.QueryExecuter.ExecuteScalar(query);
            if (result != null && result != DBNull.Value)
            {
                int.TryParse(result.ToString(), out value);
            }
            return value;
        }

        public ITemplate Template
        {
            get
            {
                // Null when no provider is open.
                return m_dataProvider?.Template;
            }
        }


        /// <summary>
        /// Names of the primary key fields from the template of BaseServices.TemplateService; an
        /// unknown table gives an empty list.
        /// </summary>
        private List<string> GetPrimaryKeyFieldsForTable(string tableName)
        {
            Table table = BaseServices.TemplateService.Template.GetTableByName(tableName);
            List<string> result = new List<string>();
            if (table != null)
            {
                foreach (Field field in table.PrimaryKeyFields)
                {
                    result.Add(field.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Name of the first identity field in that template's table, or an empty string when the
        /// table is unknown or has no identity field.
        /// </summary>
        private string GetIdentityFieldForTable(string tableName)
        {
            Table table = BaseServices.TemplateService.Template.GetTableByName(tableName);
           

            if (table != null)
            {
                foreach (Field field in table.Fields)
                {
                    if (field.Identity)
                        return field.Name;
                }
            }

            return "";
        }

        #region Private Methods

        /// <summary>
        /// Starts the given LocalDB instance and returns the named pipe path it is served on.
        /// </summary>
        /// <returns>String with the SQL connection path to the database</returns>
        private static string GetNamedPipe(string instanceName)
        {
            // Starts the LocalDB instance with sqllocaldb start and waits for it, then runs
            // sqllocaldb i for the instance and takes the pipe name from the output. The same
            // Process object is reused for the second run.
            var process = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    FileName = @"sqllocaldb.exe",
                    Arguments = string.Format("start {0}", instanceName)
                }
            };
            process.Start();
            process.WaitForExit();

            process.StartInfo.Arguments = string.Format("i {0}", instanceName);
            process.Start();
            var processOutput = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Matches text that starts with np:\\.\pipe\ and ends with \query; when nothing
            // matches, the result is an empty string.
            var pipelinePathRegex = new Regex(@"\bnp:\\\\\.\\pipe\\*.*\\query");
            string pipeline = pipelinePathRegex.Match(processOutput).ToString();

            return pipeline;
        }

        /// <summary>
        /// Builds a specifically formatted connection string to be used by classic products.
        /// </summary>
        /// <param name="project">The details for the connection.</param>
        /// <returns>A Connection String relative to the product.</returns>
        public virtual string BuildClassicConnectionString(IProject project)
        {
            // Builds an MSOLEDBSQL connection string for the project. LocalDB servers are replaced
            // by the instance's named pipe, integrated security uses SSPI, and otherwise the user
            // and password are quoted.
            string com = string.Empty;
            // For LocalDB the instance name is the text after the last backslash of the data
            // source, e.g. (localdb)\MSSQLLocalDB gives MSSQLLocalDB.
            var server = project.DataSource;

            //Format the server name for local DB
            if (project.DataSourceType == "Local Database")
                server = GetNamedPipe(server.Substring(server.LastIndexOf('\\') + 1));


            if (project.UsesIntegratedSecurity)
                com = "Provider=MSOLEDBSQL;Data Source=" + server +
                    ";Initial Catalog=" + project.Database +
                    ";Integrated Security=SSPI";
            else
            {
                // Each value is wrapped in double quotes with any inner quote doubled, e.g. a"b
                // becomes "a""b", so a semicolon in a value does not end the keyword.
                var user = "\"" + project.UserName.Replace("\"", "\"\"") + "\"";
                var password = "\"" + project.Password.Replace("\"", "\"\"") + "\"";
                com = "Provider=MSOLEDBSQL;Data Source=" + server + ";Initial Catalog="
                    + project.Database + ";User Id=" + user + ";Password=" + password;
            }
            return com;
        }

        /// <summary>
        /// Builds the connection string saved in the project file. For Access it is the database
        /// file path; otherwise it is an MSOLEDBSQL string with integrated security when no user
        /// name is set, or the user name with an empty password.
        /// </summary>
        public string BuildClassicConnectionStringForProjectFile(IProject project)
        {
            if (project.DataSourceType == "Microsoft Access")
            {
                return Path.Combine(project.DataSource, project.Database);
            }
            var sIntrgSecurity = "";
            if (string.IsNullOrEmpty(project.UserName))
            {
                sIntrgSecurity = "Integrated security=SSPI";
            }
            else
            {
                sIntrgSecurity = string.Format("User Id={0};Password=;", project.UserName);
            }
            return string.Format("Provider=MSOLEDBSQL;Data Source={0};Initial Catalog={1};{2}",
                project.DataSource, project.Database, sIntrgSecurity);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs the given script, split on GO separators.
        /// </summary>
        /// <param name="dataProvider">The data provider to run the script on.</param>
        /// <param name="script">The script to run.</param>
        /// <param name="useTransaction">if set to <c>true</c> use a transaction.</param>
        private void RunScript(DataProvider dataProvider, string script, bool useTransaction)
        {
            // Single-script form of RunScripts. It splits on GO lines, runs the non-blank batches,
            // and commits or rolls back only when useTransaction is set.
            try
            {
                // Run create script
                if (useTransaction)
                    dataProvider.BeginTransaction();

                foreach (var s in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                {
                    if (s.Trim() != "")
                    {
                        dataProvider.Sql = s;
                        dataProvider.ExecuteNonQuery();
                    }
                }

                if (useTransaction)
                    dataProvider.CommitTransaction();

            }

            catch (Exception)
            {
                if (useTransaction)
                    dataProvider.RollbackTransaction();
                throw;
            }
        }



        /// <summary>
        /// Gets the data provider type for a data source type name.
        /// </summary>
        /// <param name="dataSourceTypeName">The name of the data source type.</param>
        /// <returns>The provider of choice</returns>
        /// <exception cref="ArgumentException">thrown</exception>
        internal static DataProviderType GetDataProviderType(string dataSourceTypeName)
        {
            // Maps the data source names used in settings to provider types. LocalDB accepts two
            // names, and Oracle or any other name throws ArgumentException.
            switch (dataSourceTypeName)
            {
                case "Microsoft SQLServer":
                    return DataProviderType.MSSQLServer2012;

                case "Local Database":
                case "Local Database (MSSql 2012)":
                    return DataProviderType.MSSQLServer2012LocalDB;

                case "Microsoft Access":
                    return DataProviderType.MSAccess2010;

                case "SQLite":
                    return DataProviderType.SQLite;

                case "Oracle":
                default:
                    throw new ArgumentException("Unsupported data source type provided.");
            }
        }

        /// <summary>
        /// Builds a name-to-id map of the soil lists in the core data's ViewList. Rows with a NULL
        /// Type are skipped, and a repeated name would make Add throw.
        /// </summary>
        public Dictionary<string, int> GetDefaultSoilLists()
        {
            var soilLists = new Dictionary<string, int>();
            var coreData = GetCoreData();

            foreach (DataRow tableRow in coreData.Tables["ViewList"].Rows)
            {
                if ((tableRow["Type"] != DBNull.Value) && (Convert.ToInt32(tableRow["Type"]) == (int)ListType.Soil))
                {
                    soilLists.Add(tableRow["Name"].ToString(), Convert.ToInt32(tableRow["Id"]));
                }
            }
            return soilLists;
        }

        /// <summary>
        /// Reloads the unit manager from the core data's UnitCategory and Unit tables, and does
        /// nothing when either table is missing.
        /// </summary>
        public void LoadDefaultUnits()
        {
            var unitData = GetCoreData();

            if (!unitData.Tables.Contains("UnitCategory")) return;
            if (!unitData.Tables.Contains("Unit")) return;

            var unitCategory = unitData.Tables["UnitCategory"];
            var unit = unitData.Tables["Unit"];
            Core.Units.UnitManagerExtensions.Reload(unitCategory, unit);
        }

        public void InsertCoreData()
        {
            InsertCoreData(m_dataProvider);
        }

        /// <summary>
        /// Fills the core reference tables from the core data, but only when the database's
        /// UnitCategory table is empty. Then UnitCategory and Unit are always filled, and each of
        /// Parameter, ParameterGroup, ParameterGroup_Parameter and SYS_Function only when it is
        /// empty.
        /// </summary>
        public void InsertCoreData(DataProvider dataProvider)
        {
            dataProvider.Sql = "SELECT Count(*) FROM [UnitCategory]";
            if (Convert.ToInt32(dataProvider.ExecuteScalar()) > 0)
                return;

            // The two unit tables come first in the list, and the insert goes through the list in
            // order.
            var tableNames = new List<string>
            {
                "UnitCategory",
                "Unit"
            };

            foreach (string tableName in new[] { "Parameter", "ParameterGroup",
                                    "ParameterGroup_Parameter", "SYS_Function" })
            {
                dataProvider.Sql = "SELECT Count(*) FROM [" + tableName + "]";
                if (Convert.ToInt32(dataProvider.ExecuteScalar()) == 0)
                {
                    tableNames.Add(tableName);
                }
            }

            if (tableNames.Count > 0)
                InsertCoreData(dataProvider, tableNames);
        }

        /// <summary>
        /// Inserts the core data rows of each named table, skipping names that the core data set
        /// does not contain.
        /// </summary>
        private void InsertCoreData(DataProvider dataProvider, IEnumerable<string> tableNames)
        {
            if (tableNames == null || tableNames.Count() == 0)
                return;

            var coreData = GetCoreData();
            foreach (var tableName in tableNames)
            {
                if (!coreData.Tables.Contains(tableName))
                    continue;

                var table = dataProvider.Template.GetTableByName(tableName);
                dataProvider.InsertData(table, coreData.Tables[tableName], true);
            }
        }


        private DataTable GetDistinctListItems(int listId, int newListId)
        {
            return GetDistinctListItems(m_dataProvider, listId, newListId);
        }

        /// <summary>
        /// Returns a lists of distinct list items for a given list
        /// </summary>
        /// <param name="listId"></param>
        /// <returns></returns>
        private static DataTable GetDistinctListItems(DataProvider dataProvider, int listId, int newListId)
        {
            // Builds rows shaped for ViewListItem from the legacy list table: Id -1, List_Id set
            // to newListId written into the text, Value from Val, Description and Image cast to
            // the MAX types, and Visible from flag with NULL read as 1. ROW_NUMBER, partitioned by
            // Val and ordered by Field, runs over the whole list table, and only rows numbered 1
            // whose Field equals the bound id are returned.
            dataProvider.Sql = string.Format(
            "SELECT -1 as [{0}], {1} as [{2}], [Val] as [{3}], CAST(Description as VARCHAR(MAX)) as [{4}], CAST(Dib as VARBINARY(MAX)) as [{5}], \r\n" +
            "            CASE WHEN flag IS NULL THEN 1 ELSE flag END as [{6}] from " +
            "(SELECT [list].*, row_number() over (partition by [Val] order by [Field]) as seqnum from [list]) list " +
            "where seqnum = 1 and [Field] = @newListId",
                                            "Id", newListId, "List_Id", "Value", "Description", "Image", "Visible");

            // The parameter named @newListId carries listId, the legacy list's Field value.
            dataProvider.AddParameter("@newListId", listId);
            return dataProvider.ExecuteDataTable();
        }

        private static DataTable GetListItems(DataProvider dataProvider, int listId, int newListId)
        {
            // Same column shape as the distinct form, but every item of the list is returned and
            // no casts are applied.
            dataProvider.Sql = string.Format("SELECT -1 as [{0}], {1} as [{2}], Val as [{3}], Description as [{4}], Dib as [{5}], Flag as [{6}] from [list] where [Field] = @listId",
                "Id", newListId, "List_Id", "Value", "Description", "Image", "Visible");

            dataProvider.AddParameter("@listId", listId);
            return dataProvider.ExecuteDataTable();
        }

        private DataTable GetSoilLists()
        {
            return GetSoilLists(m_dataProvider);
        }

        private static DataTable GetSoilLists(DataProvider dataProvider)
        {
            // Reads the legacy soil lists from tsoil, each given Type 1 so that callers can parse
            // it into ListType.
            dataProvider.Sql = string.Format("SELECT ID as {0}, Name as {1}, {2} as {3}, Description as {4} FROM [tsoil]",
                "Id", "Name", 1, "Type", "Description");
            return dataProvider.ExecuteDataTable();
        }

        private DataTable GetDistinctSoilItems(int soilId, int newSoilId)
        {
            return GetDistinctSoilItems(m_dataProvider, soilId, newSoilId);
        }

        private static DataTable GetDistinctSoilItems(DataProvider dataProvider, int soilId, int newSoilId)
        {
            // Returns one item per soil name in the soil list: the join keeps, for each name, the
            // row with the smallest Id, and the result is ordered by name. Example: Clay (Id 4),
            // Clay (Id 9) and Sand (Id 6) give Clay from row 4, then Sand.
            dataProvider.Sql = string.Format(
            @"SELECT -1 as [{0}],
                                                     {1} as [{2}], 
                                                  AllSoils.[Name] as [{3}], 
                       CAST(Description as VARCHAR(MAX)) as [{4}], 
                             CAST(Dib as VARBINARY(MAX)) as [{5}], 
             CASE WHEN flag IS NULL THEN 1 ELSE flag END as [{6}] 
                                            FROM [soil] AllSoils
                                           inner join (select distinct min([Id]) as [id], [name] from [soil] WHERE [Type] = @soilListId group by [name]) as UniqueSoils
                                                on AllSoils.[{0}] = UniqueSoils.id and AllSoils.[Name] = UniqueSoils.name
											order by AllSoils.[Name]",
                                            "Id", newSoilId, "List_Id", "Value", "Description", "Image", "Visible");

            dataProvider.AddParameter("@soilListId", soilId);
            return dataProvider.ExecuteDataTable();
        }

        private static DataTable GetSoilItems(DataProvider dataProvider, int soilId, int newSoilId)
        {
            // Returns every soil of the list, with Visible true when flag is set and non-zero.
            dataProvider.Sql = string.Format("SELECT -1 as [{0}], {1} as [{2}], Name as [{3}], Description as [{4}], Dib as [{5}], \r\n" +
            "            (flag IS NOT NULL AND flag <> 0) as [{6}] from [soil] where [Type] = @soilListId",
                                            "Id", newSoilId, "List_Id", "Value", "Description", "Image", "Visible");

            dataProvider.AddParameter("@soilListId", soilId);
            return dataProvider.ExecuteDataTable();
        }

        /// <summary>
        /// Project-to-soil-list pairs, checked against the legacy tsoil ids.
        /// </summary>
        private Dictionary<int, int> GetSelectedSoils()
        {
            return GetProjectsSoilPairs("tsoil");
        }

        /// <summary>
        /// Project-to-soil-list pairs, checked against the current ViewList ids.
        /// </summary>
        private Dictionary<int, int> GetCurrentProjectSoils()
        {
            return GetProjectsSoilPairs("ViewList");
        }

        /// <summary>
        /// Maps each project id to its soil list id. A soil id missing from sourceTable is replaced
        /// by the first id found there, so sourceTable must then hold at least one id. Ids that do
        /// not convert are logged and left out.
        /// </summary>
        private Dictionary<int, int> GetProjectsSoilPairs(string sourceTable)
        {
            m_dataProvider.Sql = string.Format("SELECT ID, Soil FROM projects");
            
            var projects = m_dataProvider.ExecuteDataTable();

            m_dataProvider.Sql = string.Format("SELECT ID FROM [{0}]", sourceTable);
            var soils = m_dataProvider.ExecuteDataTable();
            var currentSoils = new List<int>();

            foreach (DataRow row in soils.Rows)
            {
                try
                {
                    var value = Convert.ToInt32(row[0]);
                    currentSoils.Add(value);
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex, "Unable to convert soil id to a number.");
                }
            }
            
            var pairs = new Dictionary<int, int>();
            foreach (DataRow row in projects.Rows)
            {
                var k = Convert.ToInt32(row[0]);
                var v = Convert.ToInt32(row[1]);
                if (!currentSoils.Contains(v))
                {
                    v = currentSoils.First();
                    Logger.LogMessage("Project soil list does not exist. Assigning a default.", LoggingLevel.Low);
                }
                pairs.Add(k, v);
            }
            return pairs;
        }

        public void UpgradeLegacyDatabase()
        {
            UpgradeLegacyDatabase(false);
        }

        /// <summary>
        /// Moves a legacy project database to the view model. View definitions are cleared, and
        /// legacy soil lists become ViewList rows unless only the template is upgraded. Then, for
        /// each project, the legacy template XML is applied to the template and its generic lists
        /// are converted before the view is created.
        /// </summary>
        private void UpgradeLegacyDatabase(bool upgradeTemplateOnly)
        {
            Logger.LogMessage("Upgrading legacy database", LoggingLevel.Medium);
            var soilId = new Dictionary<int, int>();
            // Template-only upgrades keep the current lists; otherwise each project is paired with
            // its legacy tsoil list.
            if (upgradeTemplateOnly)
                soilId = GetCurrentProjectSoils();
            else
                soilId = GetSelectedSoils();

            var viewListItems = m_dataProvider.Template.GetTableByName("ViewListItem");

            try
            {
                Logger.LogMessage("Clearing any existing view information", LoggingLevel.Verbose);
                // Clear out existing view definition data.
                m_dataProvider.Sql = "DELETE FROM ViewField";
                // Fields are cleared before tables and tables before categories, children before
                // their parents.
                m_dataProvider.ExecuteNonQuery();
                m_dataProvider.Sql = "DELETE FROM ViewTable";
                m_dataProvider.ExecuteNonQuery();
                m_dataProvider.Sql = "DELETE FROM ViewCategory";
                m_dataProvider.ExecuteNonQuery();

                IEnumerable<int> listIds;
                if (!upgradeTemplateOnly)
                {
                    // A full upgrade also clears the existing lists, items first.
                    m_dataProvider.Sql = "DELETE FROM ViewListItem";
                    m_dataProvider.ExecuteNonQuery();
                    m_dataProvider.Sql = "DELETE FROM ViewList";
                    m_dataProvider.ExecuteNonQuery();

                    Logger.LogMessage("Converting soil lists", LoggingLevel.Verbose);
                    foreach (DataRow row in GetSoilLists().Rows)
                    {
                        // Each legacy soil list becomes a new ViewList row, and the id returned is
                        // the new list's.
                        var id = AddList(m_dataProvider, row["Name"].ToString(), (ListType)Enum.Parse(typeof(ListType), row["Type"].ToString()), row["Description"].ToString());
                        var oldListId = Convert.ToInt32(row["Id"]);

                        // The list's items are copied under the new list id, one per soil name.
                        var table = GetDistinctSoilItems(oldListId, id);

                        m_dataProvider.InsertData(viewListItems, table);

                        // Projects that pointed at the old list now point at the new one, e.g.
                        // project 3 with soil list 5 ends up with list 17 when list 5 was copied
                        // as 17.
                        for (int i = 0; i < soilId.Count; i++)
                        {
                            if (soilId[soilId.ElementAt(i).Key] == oldListId)
                                soilId[soilId.ElementAt(i).Key] = id;
                        }
                    }
                }
                // Soil list ids are excluded from the generic list migration below.
                listIds = soilId.Values.ToList();

                Logger.LogMessage("Converting templates", LoggingLevel.Verbose);
                foreach (var item in soilId)
                {
                    var projectId = item.Key;
                    var soilListId = item.Value;

                    // The project's legacy template is the XML stored in tproject for that
                    // project, and its Data element drives the changes.
                    var templateString = GetTemplateXML(m_dataProvider.Template, projectId);
                    var templateXml = templateString.StringToXml();
                    Logger.LogMessage(templateString, LoggingLevel.Verbose);
                    var templateData = XElement.Load(new XmlNodeReader(templateXml)).Element("Data");

                    foreach (var category in templateData.Elements("Category"))
                    {
                        // Check to see if the category exists.. if not add it.
                        var name = (category.Attribute("Name") != null) ? (string)category.Attribute("Name") : "Name";
                        // Categories are matched by name and created when missing; a Category
                        // element without a Name attribute is treated as one named Name.
                        var tempCategory = m_dataProvider.Template.GetCategoryByName(name);

                        if (tempCategory == null)
                            tempCategory = m_dataProvider.Template.AddNewCategory(name);

                        // Visible is false only when the attribute reads No.
                        tempCategory.Visible = !(category.Attribute("Visible") != null && (string)category.Attribute("Visible") == "No");

                        foreach (var type in category.Elements("Type"))
                        {
                            var shortName = (type.Attribute("Short_Name") != null) ? (string)type.Attribute("Short_Name") : "ShortName";
                            
                            // Types without a matching table in the database template are skipped
                            // along with all their fields.
                            var table = m_dataProvider.Template.GetTableByName(shortName);

                            if (table != null)
                            {
                                table.Alias = (type.Attribute("Name") != null) ? (string)type.Attribute("Name") : "Name";
                                table.Visible = !(type.Attribute("Visible") != null && (string)type.Attribute("Visible") == "No");
                                // The table is moved into this category.
                                tempCategory.AcquireTable(table);

                                foreach (var field in type.Elements("Field"))
                                {
                                    var fieldShortName = (field.Attribute("Short_Name") != null)
                                        ? field.Attribute("Short_Name").Value
                                        : "ShortName";
                                    var tempField = table.GetFieldByName(fieldShortName);
                                    if (tempField != null)
                                    {
                                        var fieldName = (field.Attribute("Name") != null) ? field.Attribute("Name").Value : "Name";

                                        // Verify that the alias is "unique" - if not add a numeric change to the end of the name.
                                        var testFieldName = fieldName;
                                        // An alias that another field of the table already uses
                                        // gets a number appended, starting at 2, e.g. Depth, then
                                        // Depth2, then Depth3.
                                        var i = 1;
                                        while(table.GetFieldByAlias(testFieldName) != null && table.GetFieldByAlias(testFieldName) != tempField)
                                        {
                                            i++;
                                            testFieldName = fieldName + i.ToString();
                                        }

                                        tempField.Alias = testFieldName;
                                        tempField.DisplayFormat = (field.Attribute("Format") != null) ? field.Attribute("Format").Value : string.Empty;

                                        var listAttribute = 0;
                                        if (field.Attribute("List") != null)
                                            int.TryParse(field.Attribute("List").Value, out listAttribute);

                                        // A List attribute of 0, or none, means no list. A value
                                        // of 2 means the project's soil list. Any other value
                                        // means the list given by the ID attribute, or none when
                                        // that attribute is missing.
                                        if (listAttribute == 0)
                                        {
                                            tempField.ListId = null;
                                            tempField.ListStyle = ListStyle.None;
                                        }
                                        else if (listAttribute == 2) // This is a generic list.. find or create the needed structures.
                                        {
                                            tempField.ListId = soilListId;

                                            // Determine if this is a locked or exclusive list
                                            tempField.ListStyle = field.Attribute("OnlyList") != null &&
                                                                  field.Attribute("OnlyList").Value == "Yes"
                                                                      ? ListStyle.Required
                                                                      : ListStyle.Optional;
                                        }
                                        else
                                        {
                                            // process as a normal list
                                            tempField.ListId =
                                                field.Attribute("ID") != null
                                                    ? (int?)field.Attribute("ID")
                                                    : null;

                                            // Determine if this is a locked or exclusive list
                                            tempField.ListStyle = field.Attribute("OnlyList") != null &&
                                                                  field.Attribute("OnlyList").Value == "Yes"
                                                                      ? ListStyle.Required
                                                                      : ListStyle.Optional;
                                        }

                                        // Non-numeric fields get unit -1. Numeric fields take the
                                        // Unit attribute, or -1 when it is missing or empty,
                                        // mapped through ExternalUnitToInternalUnit.
                                        if (!DataTypeExtensions.IsNumeric(tempField.DataType))
                                        {
                                            tempField.UnitId = -1;
                                        }
                                        else
                                        {
                                            tempField.UnitId = field.Attribute("Unit") != null &&
                                                               field.Attribute("Unit").Value != string.Empty
                                                ? (int)field.Attribute("Unit")
                                                : -1;
                                            tempField.UnitId = UnitManager.ExternalUnitToInternalUnit(tempField.UnitId);
                                        }

                                        tempField.Visible = !(field.Attribute("Visible") != null &&
                                                              field.Attribute("Visible").Value == "No");
                                    }
                                }
                            }
                        }
                    }
                    // The default category is moved to the last position.
                    m_dataProvider.Template.DefaultCategory.MoveTo(m_dataProvider.Template.Categories.Count - 1);

                    Logger.LogMessage("migrating generic lists", LoggingLevel.Verbose);

                    //Add generic listids to viewlist and viewlistitems
                    foreach (Table table in m_dataProvider.Template.Tables)
                    {
                        foreach (Field field in table.Fields)
                        {
                            // Fields that use a list other than a soil list get a generic list of
                            // their own. Items are copied only when AddListToField had to create
                            // that list.
                            if (field.ListId.HasValue && !listIds.Contains(field.ListId.Value))
                            {
                                int oldListId = field.ListId.Value;
                                if (AddListToField(m_dataProvider, field))
                                {
                                    var viewItem = GetDistinctListItems(oldListId, field.ListId.Value);
                                    m_dataProvider.InsertData(viewListItems, viewItem);
                                }
                            }
                        }
                    }

                    // Update Project's soil list to given one.
                    m_dataProvider.Sql = "UPDATE projects set [soil] = @soil where [id] = @id";
                    // The project's Soil column is set to its soil list id, which is the new id
                    // after a full upgrade.
                    m_dataProvider.AddParameter("soil", soilListId, DataType.Integer);
                    m_dataProvider.AddParameter("id", projectId, DataType.Integer);
                    m_dataProvider.ExecuteNonQuery();

                    Logger.LogMessage("Creating view", LoggingLevel.Verbose);
                    // The view is built for this project from the template as changed above.
                    m_dataProvider.CreateView(projectId, false);
                }

                Logger.LogMessage("Upgrade of legacy database succeeded", LoggingLevel.Medium);
            }
            catch
            {
                Logger.LogMessage("Upgrade of legacy database failed", LoggingLevel.Medium);
                throw;
            }
        }

        /// <summary>
        /// Reads the legacy template XML of every project and rebuilds its well profile settings. A
        /// Type's Well attribute names the table for that role, and a Field with a Well attribute
        /// inside such a Type names the role's description, method, material or type field.
        /// </summary>
        public void UpgradeLegacyWellProfileSettings()
        {
            Logger.LogMessage("Upgrading legacy well profile settings", LoggingLevel.Medium);
            
            try
            {
                var projects = GetProjects(m_dataProvider);
                foreach (DataRow row in projects.Rows)
                {
                    var projectId = Convert.ToInt32(row["ID"]);
                    var templateString = GetTemplateXML(m_dataProvider.Template, projectId);
                    var templateXml = templateString.StringToXml();

                    Logger.LogMessage(templateString, LoggingLevel.Verbose);
                    var templateData = XElement.Load(new XmlNodeReader(templateXml)).Element("Data");
                   
                    WellProfileSettings settings = new WellProfileSettings();

                    foreach (var category in templateData.Elements("Category"))
                    {
                        foreach (var type in category.Elements("Type"))
                        {
                            var shortName = (type.Attribute("Short_Name") != null) ? (string)type.Attribute("Short_Name") : "ShortName";
                            // When several types carry the same Well value, the last one in the
                            // XML wins.
                            if (type.Attribute("Well") != null)
                            {
                                Logger.LogVerbose(string.Format("{0} table has Well attribute {1}", shortName, type.Attribute("Well")));
                                if (type.Attribute("Well").Value.Equals("Lithology"))
                                {
                                    settings.LithologyTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("Hydrogeology"))
                                {
                                    settings.HydrogeologyTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("Drilling"))
                                {
                                    settings.DrillingTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("Casing"))
                                {
                                    settings.CasingTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("Screen"))
                                {
                                    settings.ScreenTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("Filling"))
                                {
                                    settings.FillingTable = shortName;
                                }
                                if (type.Attribute("Well").Value.Equals("WaterLevel"))
                                {
                                    settings.WaterLevelTable = shortName;
                                }
                            }

                            foreach (var field in type.Elements("Field"))
                            {
                                var fieldShortName = (field.Attribute("Short_Name") != null) ?
                                    field.Attribute("Short_Name").Value : "ShortName";
                                if (field.Attribute("Well") != null
                                    && type.Attribute("Well") != null)
                                {
                                    if (type.Attribute("Well").Value.Equals("Lithology"))
                                    {
                                        settings.LithologyDescription = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("Hydrogeology"))
                                    {
                                        settings.HydrogeologyDescription = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("Drilling"))
                                    {
                                        settings.DrillingMethod = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("Casing"))
                                    {
                                        settings.CasingMaterial = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("Screen"))
                                    {
                                        settings.ScreenType = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("Filling"))
                                    {
                                        settings.FillingMaterial = fieldShortName;
                                    }
                                    if (type.Attribute("Well").Value.Equals("WaterLevel"))
                                    {
                                        // Water level fields also set the depth field to depth_.
                                        settings.WaterLevelType = fieldShortName;
                                        settings.WaterLevelDepth = "depth_";
                                    }
                                }
                            }
                        }
                    }

                    //defaults
                    settings.TrueVerticalDepthMethod = TrueVerticalDepthMethods.OilAndGas;
                    // The inclination and azimuth fields and the true vertical depth method are
                    // set to fixed defaults for every project.
                    settings.DrillingInclination = "inclination";
                    settings.DrillingAzimuth = "azimuth";

                    // SaveWellProfileSettings() writes for m_projectId, so the field is pointed at
                    // each project in turn and restored afterwards.
                    var tempProjectId = m_projectId;
                    m_projectId = projectId;
                    SaveWellProfileSettings(settings);
                    m_projectId = tempProjectId;
                }
                Logger.LogMessage("Upgrade of legacy well profile settings succeeded", LoggingLevel.Medium);
            }
            catch(Exception)
            {
                Logger.LogMessage("Upgrade of legacy well profile settings failed", LoggingLevel.Medium);
                throw;
            }

        }

        /// <summary>
        /// Converts a legacy template, an XML description plus an Access database, into a template
        /// file at outputFilePath. The work happens on a temporary copy of the database: soil and
        /// generic lists become ViewList rows, and the XML becomes a template merged with the
        /// internal one. TemplateFile.CreateTemplateFile then packages both, and mdbFilePath itself
        /// is not changed.
        /// </summary>
        public static void UpgradeLegacyTemplate(string xmlFilePath, string mdbFilePath, string outputFilePath)
        {
            var destinationPath = Path.Combine(FilesAndFolders.TemporaryFolderPath, Path.GetFileName(mdbFilePath));
            if (File.Exists(destinationPath))
            {
                try
                {
                    File.Delete(destinationPath);
                }
                catch
                {
                    // When an old copy cannot be deleted, a GUID name is used instead.
                    destinationPath = Path.Combine(FilesAndFolders.TemporaryFolderPath, Guid.NewGuid().ToString().Replace("-", ""));
                }
            }
            File.Copy(mdbFilePath, destinationPath);

            //for access, the file must be delete after.
            var copiedXmlFile = Path.Combine(FilesAndFolders.TemporaryFolderPath, Path.GetFileName(xmlFilePath));
            // A leftover XML file from an earlier run is deleted before the new one is written.
            if (File.Exists(copiedXmlFile))
                File.Delete(copiedXmlFile);

            DataProvider templateDataProvider = null;

            try
            {   
                templateDataProvider = DataManager.GetDataProvider(destinationPath, DataProviderType.MSAccess2010, true);
                templateDataProvider.Connect();

                var soilListTable = templateDataProvider.Template.GetTableByName("ViewListItem");
                // Soil and generic list rows are written in one transaction, which is committed
                // before the view is created.
                templateDataProvider.BeginTransaction();

                // Get all the soil lists
                foreach (DataRow row in GetSoilLists(templateDataProvider).Rows)
                {
                    var id = AddList(templateDataProvider, row["Name"].ToString(), (ListType) Enum.Parse(typeof (ListType), row["Type"].ToString()), row["Description"].ToString());
                    var oldListId = Convert.ToInt32(row["Id"]);

                    // Every soil item of the list is copied, not only one per name.
                    var table = GetSoilItems(templateDataProvider, oldListId, id);
                    templateDataProvider.InsertData(soilListTable, table);
                }

                var template = LegacyXMLToTemplate(File.ReadAllText(xmlFilePath));

                // The provider's internal template is merged into the template parsed from the
                // XML.
                template.Merge(DataProvider.GetInternalTemplate());

                // Get generic lists
                foreach (var table in template.Tables)
                {
                    foreach (var field in table.Fields)
                    {
                        // Each field with a legacy list gets a new generic ViewList named after
                        // its alias, the legacy items are copied under the new id, and the field
                        // is re-pointed at it.
                        if (field.ListId.HasValue)
                        {
                            var oldListId = field.ListId;
                            field.ListId = AddList(templateDataProvider, field.Alias, ListType.Generic, string.Empty);

                            var listItems = GetListItems(templateDataProvider, oldListId.Value, field.ListId.Value);
                            templateDataProvider.InsertData(soilListTable, listItems);
                        }
                    }
                }

                File.WriteAllText(copiedXmlFile, template.SerializeTemplate());

                templateDataProvider.CommitTransaction();       
          
                // View 0 is created from the finished template in the copied database before
                // packaging.
                templateDataProvider.CreateView(0, template, true);
                TemplateFile.CreateTemplateFile(copiedXmlFile, destinationPath, outputFilePath);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "error during UpgradeLegacyTemplate");
                throw;
            }
            finally
            {
                if (templateDataProvider != null)
                {
                    if (templateDataProvider.IsInTransaction)
                        templateDataProvider.RollbackTransaction();
                    templateDataProvider.Disconnect();
                    // DeleteDataProvider removes the temporary copy of the database.
                    DataManager.DeleteDataProvider(destinationPath, DataProviderType.MSAccess2010);
                }

                if (File.Exists(copiedXmlFile))
                    File.Delete(copiedXmlFile);
            }
        }


        /// <summary>
        /// Builds a template from legacy XML. Each Category becomes a category and each Type a
        /// table placed in it, with station keys added by AddStationField. Each Field with a
        /// parseable Type becomes a field whose size, identity, nullability, list, unit and
        /// visibility come from its attributes. Keys come from Index values containing PK, and
        /// foreign keys from the Constraint element once all tables exist.
        /// </summary>
        private static Template LegacyXMLToTemplate(string templateString)
        {
            var templateXml = templateString.StringToXml();
            var templateData = XElement.Load(new XmlNodeReader(templateXml)).Element("Data");
            var constraintNode = templateData.Element("Constraint");
            Field projectField = null;
            Template template = new Template();
            foreach (var category in templateData.Elements("Category"))
            {
                var name = (category.Attribute("Name") != null) ? (string)category.Attribute("Name") : "Name";
                var tempCategory = template.AddNewCategory(name);

                tempCategory.Visible = !(category.Attribute("Visible") != null && (string)category.Attribute("Visible") == "No");

                foreach (var type in category.Elements("Type"))
                {
                    // Check to see if the table exists.. if not add it.
                    var shortName = (type.Attribute("Short_Name") != null) ?(string)type.Attribute("Short_Name") : "ShortName";

                    var table = template.AddNewTable(shortName);
                    table.Alias = (type.Attribute("Name") != null) ? (string)type.Attribute("Name") : "Name";
                    table.Visible = !(type.Attribute("Visible") != null && (string)type.Attribute("Visible") == "No");
                    tempCategory.AcquireTable(table);
                    // The station table must come before every other table in the XML, since the
                    // other tables take their Station foreign key from the field it sets.
                    AddStationField(ref projectField, table);

                    List<Field> pkFields = new List<Field>();
                    foreach (var field in type.Elements("Field"))
                    {
                        // Add field into it
                        if (field.Attribute("Type") != null)
                        {
                            DataType dataType = DataType.String;
                            if (DataTypeExtensions.TryParseAsDataType(field.Attribute("Type").Value, out dataType))
                            {
                                var fieldShortName = (field.Attribute("Short_Name") != null)
                                     ? (string)field.Attribute("Short_Name")
                                     : "ShortName";

                                var tempField = table.AddNewField(fieldShortName, dataType);

                                var fieldName = (field.Attribute("Name") != null)
                                    ? (string)field.Attribute("Name")
                                    : "Name";

                                tempField.Alias = fieldName;

                                tempField.DisplayFormat = (field.Attribute("Format") != null)
                                    ? (string)field.Attribute("Format") : string.Empty;

                                // Index is compared in upper case, so pk and PK both mark a key
                                // field.
                                var index = (field.Attribute("Index") != null)
                                    ? field.Attribute("Index").Value.ToUpper() : string.Empty;
                                if (index.Contains("PK"))
                                {
                                    pkFields.Add(tempField);
                                }

                                var sql = (field.Attribute("SQL") != null)
                                            ? ((string)field.Attribute("SQL")).ToUpper() : string.Empty;

                                // A CHAR or VARCHAR size is the number between the brackets of the
                                // SQL attribute, e.g. VARCHAR(50) NOT NULL gives 50. Text that
                                // does not parse leaves the size unchanged.
                                if (dataType == DataType.String && sql.Contains("CHAR"))
                                {
                                    var numChars = sql.Remove(0, sql.IndexOf('(') + 1);
                                    numChars = numChars.Remove(numChars.IndexOf(')'));
                                    var size = 0;
                                    if (int.TryParse(numChars, out size))
                                    {
                                        tempField.Size = size;
                                    }
                                }
                                else if (dataType.IsInteger() && sql.Contains("IDENTITY"))
                                {
                                    // IDENTITY counts only for integer types.
                                    tempField.Identity = true;
                                }

                                if (sql.ToUpper().Contains("NOT NULL"))
                                {
                                    tempField.Nullable = false;
                                }
                                // List settings
                                var listAttribute = 0;
                                // A List value of 0 means no list. A value of 2 means a generic
                                // list with placeholder id 0, which UpgradeLegacyTemplate replaces
                                // later. Any other value means the list in the ID attribute.
                                if (field.Attribute("List") != null)
                                    int.TryParse(field.Attribute("List").Value, out listAttribute);

                                if (listAttribute == 0)
                                {
                                    tempField.ListId = null;
                                    tempField.ListStyle = ListStyle.None;
                                }
                                else if (listAttribute == 2) // This is a generic list.. find or create the needed structures.
                                {
                                    // This "generic list" will be replaced down the road with the actual list.
                                    tempField.ListId = 0;

                                    // Determine if this is a locked or exclusive list
                                    tempField.ListStyle = field.Attribute("OnlyList") != null &&
                                                          field.Attribute("OnlyList").Value == "Yes"
                                                              ? ListStyle.Required
                                                              : ListStyle.Optional;
                                }
                                else
                                {
                                    // process as a normal list
                                    tempField.ListId =
                                        field.Attribute("ID") != null
                                            ? (int?)field.Attribute("ID")
                                            : null;

                                    // Determine if this is a locked or exclusive list
                                    tempField.ListStyle = field.Attribute("OnlyList") != null &&
                                                          field.Attribute("OnlyList").Value == "Yes"
                                                              ? ListStyle.Required
                                                              : ListStyle.Optional;
                                }

                                // Units are kept as given in the XML, with -1 when missing; no
                                // mapping to internal units happens here.
                                tempField.UnitId = field.Attribute("Unit") != null &&
                                                   field.Attribute("Unit").Value != string.Empty ?
                                                        (int)field.Attribute("Unit") :
                                                        -1;
                                tempField.Visible = !(field.Attribute("Visible") != null &&
                                                      field.Attribute("Visible").Value == "No");
                            }
                        }
                    }
                    // The key is set from the fields marked PK, after AddStationField has already
                    // set one for the table.
                    table.SetPrimaryKey(pkFields.ToArray());

                }
            }

            // Foreign keys are added last, once every table exists.
            AddFKs(constraintNode, template);
            return template;
        }

        /// <summary>
        /// Parses each Alter SQL that holds FOREIGN KEY, e.g. ALTER TABLE [SAMPLE] ADD CONSTRAINT
        /// FK1 FOREIGN KEY (STATION) REFERENCES DBO.STATION(ID). The first bracketed name is the
        /// source table and the first parenthesised list its fields; the name after the last DBO.
        /// is the referenced table and the list after it its fields. The SQL is upper-cased first.
        /// </summary>
        private static void AddFKs(XElement constraintNode, Template template)
        {
            foreach (var field in constraintNode.Elements("Alter"))
            {
         
                var sql = (field.Attribute("SQL") != null)
                            ? ((string)field.Attribute("SQL")).ToUpper() : string.Empty;
                if (sql.Contains("FOREIGN KEY"))
                {
                    int tableNamePoint = sql.IndexOf('[') + 1;
                    int tableNamePoint2 = sql.IndexOf(']');
                    string tableName = sql.Substring(tableNamePoint, tableNamePoint2 - tableNamePoint);
                    var sourceTable = template.GetTableByName(tableName);

                    // Unknown source tables and unknown referenced tables are skipped.
                    if (sourceTable != null)
                    {
                        int pramsStart = sql.IndexOf('(') + 1;
                        int pramsEnd = sql.IndexOf(')');
                        var sourceFKSubstring = sql.Substring(pramsStart, pramsEnd - pramsStart);
                        // Field lists are split on commas without trimming.
                        var sourcesFKList = sourceFKSubstring.Split(',').ToList();
                        List<Field> sourceFields = new List<Field>();
                        foreach(var fieldName in sourcesFKList)
                            sourceFields.Add(sourceTable.GetFieldByName(fieldName));

                        int pramsStart2 = sql.LastIndexOf("DBO.") + 4;
                        int pramsEnd2 = sql.IndexOf('(', pramsStart2);
                        string sourceTableName = sql.Substring(pramsStart2, pramsEnd2 - pramsStart2);
                        var refTable = template.GetTableByName(sourceTableName);

                        if (refTable != null)
                        {
                            int startTableIndex = sql.IndexOf('(', pramsStart2) + 1;
                            int stopTableIndex = sql.IndexOf(')', pramsStart2);
                            var refFKSubstring = sql.Substring(startTableIndex, stopTableIndex - startTableIndex);
                            var refFKList = refFKSubstring.Split(',').ToList();
                            var refFields = new List<Field>();

                            foreach (var fieldName in refFKList)
                                refFields.Add(refTable.GetFieldByName(fieldName));
                            sourceTable.AddForeignKey(sourceFields, refTable, refFields);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// For the station table, stationIdField is set to its ID field, which is created as a
        /// hidden, required, non-null key named Id when missing. Any other table gets a hidden,
        /// non-null Station integer field, set as its key and linked to the table of
        /// stationIdField.
        /// </summary>
        private static void AddStationField(ref Field stationIdField, Table table)
        {
            if (table.IsStationTable())
            {
                table.Required = true;
                stationIdField = table.GetFieldByName("ID");
                if (stationIdField == null)
                {
                    stationIdField = table.AddNewField("Id", DataType.Integer);
                    stationIdField.Nullable = false;
                    stationIdField.Required = true;
                    stationIdField.Visible = false;
                    table.SetPrimaryKey(stationIdField);
                }
            }
            else
            { 
                Field foreignKeyField = table.AddNewField("Station", DataType.Integer);
                foreignKeyField.Description = "foreign key to station id of station table";
                foreignKeyField.Nullable = false;
                foreignKeyField.Visible = false;
                table.SetPrimaryKey(foreignKeyField);
                table.AddForeignKey(foreignKeyField, stationIdField.Table, stationIdField);
            }
        }

        /// <summary>
        /// True when every table and field of the LegacyTemplate resource exists in the current
        /// template; one missing name gives false.
        /// </summary>
        public bool CandidateForLegacyUpgrade()
        {
            ITemplate templateForUpgrade = GALMETRA.DataManagement.Data.Template.DeserializeTemplate(Properties.Resources.LegacyTemplate);
            Table upgradeTable = null;

            foreach (Table table in templateForUpgrade.Tables)
            {
                upgradeTable = Template.GetTableByName(table.Name);
                if (upgradeTable == null)
                    return false;
                foreach (Field field in table.Fields)
                {
                    if (upgradeTable.GetFieldByName(field.Name) == null)
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// The fdata and tdata views are always recreated; soil, tsoil and list are created only
        /// when missing.
        /// </summary>
        public void AddLegacyViews()
        {
            AddLegacyView("soil", Resources.soilItemView, false);
            AddLegacyView("tsoil", Resources.soilView, false);
            AddLegacyView("list", Resources.listView, false);
            AddLegacyView("fdata", Resources.fdataView, true);
            AddLegacyView("tdata", Resources.tdataView, true);
        }

        /// <summary>
        /// Only database owners change anything. A table with the legacy name is dropped so the
        /// view can take the name, and an existing view is dropped first when alterView is set.
        /// </summary>
        private void AddLegacyView(string legacyName, string script, bool alterView = false)
        {
            if (!m_dataProvider.GetCurrentUser().IsDBOwner) return;

            bool tableExists = m_dataProvider.Template.ContainsTable(legacyName);
            bool viewExists = ViewExists(legacyName);

            if (alterView & viewExists)
            {
                m_dataProvider.Sql = string.Format("DROP VIEW {0}", legacyName);
                m_dataProvider.ExecuteNonQuery();
                viewExists = false;
            }

            if (tableExists)
            {
                //Table not removed by schema update if empty.
                Table currentTable = m_dataProvider.Template.GetTableByName(legacyName);
                m_dataProvider.DeleteTable(currentTable, false);
            }

            // Create this views for the upgrade.
            if (!viewExists)
                RunScript(m_dataProvider, script, false);
        }

        /// <summary>
        /// Reads the xml column of tproject for the project through the query executer; a null
        /// result makes ToString throw.
        /// </summary>
        private string GetTemplateXML(ITemplate template, int projectId)
        {
            var projectTable = template.GetTableByName("tproject");
            var query = Query.Select(projectTable["xml"])
                .Where(Condition.Equal(projectTable["project"], projectId));
            return CoreServices.QueryExecuter.ExecuteScalar(query).ToString();
        }

        /// <summary>
        /// Inserts a ViewList row and returns its id, read back by name. When several lists share
        /// the name, the id is the one the scalar query returns.
        /// </summary>
        private static int AddList(DataProvider dataProvider, string name, ListType listType, string description)
        {
            var table = dataProvider.Template.GetTableByName("ViewList");
            Field[] fields = new Field[] { table["Name"], table["Type"], table["Description"] };
            dataProvider.ExecuteNonQuery(Query.Insert(fields, name, Convert.ToInt32(listType), description));
            var query = Query.Select(table["Id"])
                .Where(Condition.Equal(table["Name"], name));
            return Convert.ToInt32(dataProvider.ExecuteScalar(query));
        }

        /// <summary>
        /// Returns the id of the ViewList named table_field, e.g. station_Type for field Type of
        /// table station. Returns null when there is no such list or the lookup fails.
        /// </summary>
        private static int? GetFieldGenericListId(DataProvider dataProvider, string fieldName, string tableName)
        {
            var genericField = string.Format("{0}_{1}", tableName, fieldName);
            try
            {
                var viewListTable = dataProvider.Template.GetTableByName("ViewList");
                var selectListQuery = Query.Select(viewListTable["Id"]).Where(Condition.Equal(viewListTable["Name"], genericField));
                var exclusiveListId = dataProvider.ExecuteDataTable(selectListQuery);
                return exclusiveListId != null && exclusiveListId.Rows.Count > 0 ?
                    (int?)Convert.ToInt32(exclusiveListId.Rows[0]["Id"]) : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Points the field at its generic list, creating the list when none exists, and adds or
        /// updates its view records: an existing ViewField record is updated for all views,
        /// otherwise a new one is added, with its ViewTable record when that is also missing.
        /// Returns true only when a list was created.
        /// </summary>
        private static bool AddListToField(DataProvider dataProvider, Field field)
        {
            var listWasAdded = false;

            var existingListId = GetFieldGenericListId(dataProvider, field.Name, field.Table.Name);

            if (!existingListId.HasValue) // the list does not exist already
            {
                var listName = string.Format("{0}_{1}", field.Table.Name, field.Name);
                field.ListId = AddList(dataProvider, listName, ListType.Generic, null);
                listWasAdded = true;
            }
            else
            {
                field.ListId = existingListId;
            }

            if (dataProvider.ViewFieldRecordExists(field))
            {
                dataProvider.UpdateViewFieldRecordForAllViews(field);
            }
            else
            {
                if (!dataProvider.ViewTableRecordExists(field.Table))
                {
                    dataProvider.AddViewTableRecord(field.Table);
                }

                dataProvider.AddViewFieldRecord(field);
            }           

            return listWasAdded;
        }



        #endregion 

        #region IProjectProperty
        /// <summary>
        /// Returns the projection string of the open project's plocation row, or null when there is
        /// no row.
        /// </summary>
        public string GetCoordinateSystemString()
        {
            var query = Query.Select(KnownFields.ProjectLocation.Projection).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            var results = CoreServices.QueryExecuter.ExecuteScalar(query);
            return results?.ToString();
        }

        public int GetCoordinateSystemId()
        {
            var query = Query.Select(KnownFields.ProjectLocation.CoordinateId).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            var results = CoreServices.QueryExecuter.ExecuteScalar(query);
            // Convert.ToInt32 turns a null result into 0.
            return Convert.ToInt32(results);
        }

        public int GetCoordinateSystemUnitId()
        {
            var query = Query.Select(KnownFields.ProjectLocation.Unit).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            var results = CoreServices.QueryExecuter.ExecuteScalar(query);
            return Convert.ToInt32(results);
        }

        public int GetProjectSoilTypeCategory()
        {
            var query = Query.Select(KnownFields.Project.SoilListId).Where(Condition.Equal(KnownFields.Project.Id, m_projectId));
            var results = CoreServices.QueryExecuter.ExecuteScalar(query);
            return Convert.ToInt32(results);
        }

        public CoordinateType GetCoordinateType()
        {
            var query = Query.Select(KnownFields.ProjectLocation.CoordinateType).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            var result = CoreServices.QueryExecuter.ExecuteScalar(query);

            return (CoordinateType)Convert.ToInt32(result);
        }

        public string GetLocationName()
        {
            var query = Query.Select(KnownFields.ProjectLocation.Name).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            var result = CoreServices.QueryExecuter.ExecuteScalar(query);

            if (result == null || result == DBNull.Value)
                return string.Empty;

            return result.ToString();
        }

        /// <summary>
        /// Non-earth systems only rename the location; other types also rewrite the coordinate
        /// type, id, unit and projection.
        /// </summary>
        public void UpdateProjectLocations(string location, Core.Services.ICoordinateSystem coordinateSystem, int unit)
        {
            Field[] fields;
            object[] values;
            if (coordinateSystem.CoordinateType != CoordinateType.NonEarth)
            {
                fields = new[] { KnownFields.ProjectLocation.Name, KnownFields.ProjectLocation.CoordinateType, KnownFields.ProjectLocation.CoordinateId, KnownFields.ProjectLocation.Unit, KnownFields.ProjectLocation.Projection };
                values = new Object[] { location, coordinateSystem.CoordinateType, coordinateSystem.Id, unit, coordinateSystem.GetProjectionString() };
            }
            else
            {
                fields = new[] { KnownFields.ProjectLocation.Name };
                values = new Object[] { location };
            }
            var select = Query.Update(fields, values).Where(Condition.Equal(KnownFields.ProjectLocation.Id, m_projectId));
            m_dataProvider.ExecuteNonQuery(select);
        }

        public bool UserCanModifyDatabase()
        {
            return UserCanModifyDatabase(m_dataProvider);
        }

        /// <summary>
        /// Only schema editors may modify the database; no provider means false.
        /// </summary>
        public bool UserCanModifyDatabase(DataProvider dataProvider)
        {
            if (dataProvider == null)
                return false;

            return dataProvider.GetCurrentUser().IsSchemaEditor;
        }

        public bool SupportsGeoPoint()
        {
            // One product short name never supports geo points, whatever the provider.
            if (Product.CurrentProduct.ShortName.Equals("AQC"))
                return false;
            return SupportsGeoPoint(m_dataProvider);
        }

        /// <summary>
        /// Geo points need a SQL Server or LocalDB provider.
        /// </summary>
        public bool SupportsGeoPoint(DataProvider dataProvider)
        {
            if (dataProvider.DataProviderType == DataProviderType.MSSQLServer2012 ||
                dataProvider.DataProviderType == DataProviderType.MSSQLServer2012LocalDB)
                return true;

            return false;
        }

        public bool HasGeoPointSupport()
        {
            return HasGeoPointSupport(m_dataProvider);
        }

        /// <summary>
        /// Support counts as present only with a SQL Server provider, a geo_point field in station
        /// and the trigUpdateStations trigger.
        /// </summary>
        public bool HasGeoPointSupport(DataProvider dataProvider)
        {
            if (!SupportsGeoPoint(dataProvider))
                return false;

            var stationTable = dataProvider.Template.GetTableByName("station");
            var geoPointField = stationTable.GetFieldByName("geo_point");
            if (geoPointField == null)
                return false;

            dataProvider.Sql = "select * from sys.triggers where name = 'trigUpdateStations'";
            if (dataProvider.ExecuteDataTable().Rows.Count > 0)
                return true;

            return false;
        }

        public void AddGeoPointSupport()
        {
            AddGeoPointSupport(m_dataProvider);
        }

        /// <summary>
        /// Adds a geo_point column to station, kept current by the trigUpdateStations trigger, and
        /// fills it for existing rows. Earth coordinates use geography; if any plocation row is
        /// non-earth, geometry with SRID 0 is used instead.
        /// </summary>
        public void AddGeoPointSupport(DataProvider dataProvider)
        {
            if (HasGeoPointSupport(dataProvider))
                return;

            if (!SupportsGeoPoint(dataProvider))
                throw new InvalidOperationException("DataProvider does not support Geography fields.");

            if (!UserCanModifyDatabase(dataProvider))
                throw new UnauthorizedAccessException("User does not have permission to add GeoPoint support.");

            var fieldType = DataType.Geography;
            var zalnevexType = "geography";
            var srid = 4326; // WGS 84

            dataProvider.Sql = string.Format("SELECT [{0}] FROM [{1}]", "CoordinateType", "plocation");
            foreach (DataRow row in dataProvider.ExecuteDataTable().Rows)
            {
                // One non-earth project location is enough to switch to geometry.
                if (Enum.IsDefined(typeof(CoordinateType), row["CoordinateType"]) &&
                    (CoordinateType)row["CoordinateType"] == CoordinateType.NonEarth)
                {
                    fieldType = DataType.Geometry;
                    zalnevexType = "geometry";
                    srid = 0;
                    break;
                }
            }

            var stationTable = dataProvider.Template.GetTableByName("station");
            var geoPointField = stationTable.GetFieldByName("geo_point");
            // A missing column is added to the template, the database and the view records.
            if (geoPointField == null)
            {
                geoPointField = stationTable.AddNewField("geo_point",
                    fieldType, "GeoPoint");
                geoPointField.Visible = false;
                dataProvider.AddField(geoPointField, false);
                dataProvider.AddViewFieldRecord(geoPointField);
            }
            // A column of the wrong type is dropped and added again with the chosen type.
            if (geoPointField.DataType != fieldType)
            {
                dataProvider.DeleteField(geoPointField);
                geoPointField.DataType = fieldType;
                geoPointField = stationTable.AddNewField(geoPointField);
                dataProvider.AddField(geoPointField);
            }

            // The trigger recomputes geo_point for inserted or updated rows whose X and Y are both
            // set, building the point as Point(Y, X, srid).
            dataProvider.Sql = string.Format(@"Create Trigger trigUpdateStations on [{0}] for insert, update as begin Update [{0}]
set [{1}] = CASE WHEN Inserted.[{2}] Is not NULL And Inserted.[{3}] is not NULL
    Then {5}::Point(Inserted.[{3}], Inserted.[{2}], {6})
    ELSE NULL END
From Inserted inner join [{0}] on Inserted.[{4}] = [{0}].[{4}] where Inserted.[{2}] is not null and Inserted.[{3}] is not NULL end",
                "station", "geo_point", "X",
                "Y", "ID", zalnevexType, srid);
            dataProvider.ExecuteNonQuery();

            // Existing rows are filled the same way, and rows missing X or Y get NULL.
            dataProvider.Sql = string.Format(@"Update [{0}] set [{1}] = CASE WHEN [{0}].[{2}] Is not NULL And [{0}].[{3}] is not NULL
    Then {5}::Point([{0}].[{3}], [{0}].[{2}], {6}) ELSE NULL END",
                "station", "geo_point", "X",
                "Y", "ID", zalnevexType, srid);
            dataProvider.ExecuteNonQuery();
        }

        public void RemoveGeoPointSupport()
        {
            RemoveGeoPointSupport(m_dataProvider);
        }

        /// <summary>
        /// Removes the view record, the geo_point column and the trigger, and does nothing when
        /// support is not fully present.
        /// </summary>
        public void RemoveGeoPointSupport(DataProvider dataProvider)
        {
            if (!HasGeoPointSupport(dataProvider))
                return;

            if (!UserCanModifyDatabase(dataProvider))
                throw new UnauthorizedAccessException("User does not have permission to remove GeoPoint support.");

            var stationTable = dataProvider.Template.GetTableByName("station");
            if (stationTable == null)
                return;

            var geoPointField = stationTable.GetFieldByName("geo_point");
            if (geoPointField != null)
                dataProvider.DeleteViewFieldRecord(geoPointField);

            dataProvider.Sql = string.Format("ALTER TABLE [{0}] DROP COLUMN [{1}]", "station",
                "geo_point");
            dataProvider.ExecuteNonQuery();

            dataProvider.Sql = string.Format("DROP Trigger trigUpdateStations");
            dataProvider.ExecuteNonQuery();
        }

        public void RemoveStationFromGroup(List<int> stationIds,int stationGroupId)
        {
            // Deletes the group memberships of the given stations in one statement.
            var delete = Query.DeleteFrom(KnownTables.StationGroupStations).Where(Condition.Equal(KnownFields.StationGroupStations.GroupId, stationGroupId), Condition.In(KnownFields.StationGroupStations.StationId, (stationIds.Cast<Object>()).ToList()));
            m_dataProvider.ExecuteNonQuery(delete);
        }

        public void RemoveStationFromGroup(DataTable deletedRecords, int stationGroupId)
        {
            if (deletedRecords == null || deletedRecords.Rows.Count <= 0)
                return;

            // The rows arrive in the deleted state, whose values cannot be read; RejectChanges
            // restores them so the ID column can be read.
            deletedRecords.RejectChanges();

            List<int> stationIds = new List<int>();

            for (int i = 0; i < deletedRecords.Rows.Count; i++)
            {
                stationIds.Add(Convert.ToInt32(deletedRecords.Rows[i]["ID"]));
            }

            RemoveStationFromGroup(stationIds,stationGroupId);
        }

        public void DeleteStationDataFromDB(DataTable stationRelatedDataTable)
        {
            DeleteStationDataFromDB(stationRelatedDataTable, -1);
        }

        /// <summary>
        /// Writes the table's pending deletions to the database, choosing the method by key: by
        /// primary key, else by identity field, else by deleting all rows of the affected stations
        /// and inserting again the rows that were not deleted. An idStation of -1 means the
        /// stations are taken from the table's station column.
        /// </summary>
        public void DeleteStationDataFromDB(DataTable stationRelatedDataTable, int idStation)
        {

            if (stationRelatedDataTable == null || stationRelatedDataTable.Rows.Count <= 0)
                return;

            DataTable deletedRecords = stationRelatedDataTable.GetChanges(DataRowState.Deleted);
            if (deletedRecords == null || deletedRecords.Rows.Count <= 0)
                return;
            // Table definitions come from the template of BaseServices.TemplateService; an unknown
            // table name does nothing.
            Table tbl = BaseServices.TemplateService.Template.GetTableByName(stationRelatedDataTable.TableName);
            if (tbl == null)
                return;

            if (tbl.PrimaryKeyFields.Count > 0)
            {
                DeleteRecordsWithPKFromDB(deletedRecords);
                return;
            }

            if (HasIdentityField(stationRelatedDataTable.TableName))
            {
                DeleteRecordsFromDBUsingIDField(deletedRecords);
                return;
            }

            //station related, no pk, no id field: delete all records of the stations, then add the untouched records back.
            try
            {
                m_dataProvider.BeginTransaction();
                List<int> listOfStationIds = new List<int>();
                if (idStation == -1)
                    listOfStationIds = GetDistinctListOfStationIDs(stationRelatedDataTable);
                else
                    listOfStationIds.Add(idStation);

                DeleteAllDataFromStationRelatedTableByStationID(stationRelatedDataTable.TableName, listOfStationIds);
                AddUntouchedRecordsBack(stationRelatedDataTable);

                m_dataProvider.CommitTransaction();
            }
            catch (Exception ex)
            {
                m_dataProvider.RollbackTransaction();
                throw ex;
            }

        }

        /// <summary>
        /// Returns the distinct values of the station column as ints; a table without that column
        /// gives an empty list.
        /// </summary>
        private List<int> GetDistinctListOfStationIDs(DataTable table)
        {
            List<int> listOfStationIds = new List<int>();
            string stationID = "station";
            if (table.Columns.Contains(stationID) == false)
                return listOfStationIds;

            string[] fieldsNames = { stationID };

            foreach (DataRow dr in table.DefaultView.ToTable(true, fieldsNames).Rows)
            {
                int idStation = Convert.ToInt32(dr[stationID]);
                if (!listOfStationIds.Contains(idStation))
                    listOfStationIds.Add(idStation);
            }

            return listOfStationIds;
        }

        private void AddUntouchedRecordsBack(DataTable stationRelatedDataTable) 
        {
            // One INSERT built from the table's columns is reused for every row. Parameters are
            // added for the first row, and only their values change after that.
            var sqlStatement = Infrastructure.Library.UtilDB.CreateInsertSQLForTable(stationRelatedDataTable);
            this.m_dataProvider.Sql = sqlStatement;

            bool isFirstRow = true;
            foreach (DataRow editedRecord in stationRelatedDataTable.Rows)
            {
                // Deleted rows and unsaved added rows are skipped. RejectChanges then restores the
                // stored values of edited rows, so the original data is put back rather than
                // unsaved edits.
                if (editedRecord.RowState == DataRowState.Deleted || editedRecord.RowState == DataRowState.Added)
                    continue;
                editedRecord.RejectChanges();

                if (isFirstRow)
                {
                    foreach (DataColumn column in stationRelatedDataTable.Columns)
                    {
                        
                        string columnName = String.Format("@{0}",column.ColumnName);
                        this.m_dataProvider.AddParameter(columnName, editedRecord[column]);
                    }
                    isFirstRow = false;
                }
                else
                {
                    foreach (DataColumn column in stationRelatedDataTable.Columns)
                    {
                        string columnName = String.Format("@{0}", column.ColumnName);
                        ((System.Data.IDbDataParameter)this.m_dataProvider.Parameters[columnName]).Value = editedRecord[column];
                    }
                }

                this.m_dataProvider.ExecuteNonQuery();
            }

        }


        /// <summary>
        /// Returns the ids of the stations in dt that pstation also links to a project other than
        /// the open one.
        /// </summary>
        private List<int> GetStationsUsedInOtherProjects(DataTable dt)
        {
            var notUsedStations = new List<int>();

            if (dt == null || dt.Rows.Count <= 0)
                return notUsedStations;

            var param = new List<object>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                param.Add(dt.Rows[i]["ID"]);
            }
            var selqry = Query.Select(KnownFields.ProjectStations.StationId)
                .Where(Condition.NotEqual(KnownFields.ProjectStations.ProjectId, m_projectId), 
                    Condition.In(KnownFields.ProjectStations.StationId, param));

            foreach (DataRow row in m_dataProvider.ExecuteDataTable(selqry).Rows)
            {
                var value = Convert.ToInt32(row["SID"]);
                notUsedStations.Add(value);
            }

            return notUsedStations;
        }

        /// <summary>
        /// this function will delete based on primary key
        /// </summary>
        /// <param name="table"></param>
        /// <param name="pkFieldNames"></param>
        /// <param name="pkFieldValues"></param>
        public void DeleteDataFromDB(Table table, List<string> pkFieldNames, List<object> pkFieldValues)
        {
            if (pkFieldNames == null || pkFieldNames.Count <= 0)
                return;
            // Builds, e.g., Delete from [sample] Where 1=1 And station=@station And depth=@depth;
            // the 1=1 lets every key condition start with And. pkFieldValues is read at the same
            // index as pkFieldNames.
            string sqlSting = string.Format("Delete from [{0}] Where 1=1", table.Name);
            string condition = string.Empty;
            foreach (string fieldname in pkFieldNames)
                condition += And + fieldname + "=@" + fieldname;

            sqlSting += condition;
            m_dataProvider.Sql = sqlSting;

            for (int i = 0; i < pkFieldNames.Count; i++)
                m_dataProvider.AddParameter("@" + pkFieldNames[i], pkFieldValues[i]);

            m_dataProvider.ExecuteNonQuery();

        }

        /// <summary>
        /// Reads tableName, or the given field list from it, optionally joined to station so that
        /// the station name replaces the key column.
        /// </summary>
        public DataTable GetStationRelatedTableRecords(string tableName, string fieldsSeparatedWithComma = "", bool includeStationNameField = false, string stationFKField = "Station")
        {

            var resultDatatable = new DataTable();

            if (string.IsNullOrWhiteSpace(fieldsSeparatedWithComma))
                fieldsSeparatedWithComma = tableName + ".*";

            m_dataProvider.Sql = string.Format("SELECT {0} FROM {1}", fieldsSeparatedWithComma, tableName);
            
         
            if (includeStationNameField)
            {
                string oldStationField = string.Format("{0}", stationFKField);
                string newStationNameField = string.Format("{0}.{1}", "station", "Name");
                // Every occurrence of stationFKField in the field list is replaced, matching case,
                // e.g. Station, depth becomes station.Name, depth.
                fieldsSeparatedWithComma = fieldsSeparatedWithComma.Replace(oldStationField, newStationNameField);
                // The join is written in the WHERE clause, so only rows whose station key matches
                // a station id are returned.
                m_dataProvider.Sql = string.Format("SELECT {0} FROM {1}, {2} WHERE station.id = {2}.{3}", fieldsSeparatedWithComma, "station", tableName, stationFKField);
            }   

            resultDatatable = m_dataProvider.ExecuteDataTable();
            return resultDatatable;

        }

        /// <summary>
        /// if ids is empty, will return the whole station table
        /// otherwise, it will return the station table using the given ids
        /// </summary>
        /// <param name="ids">comma separated station ids</param>
        /// <returns></returns>
        private DataTable GetAllStationsByID(string ids, string queryConditions, int pageNumber, out int totalPages)
        {
            // Returns the stations linked to the open project through pstation, optionally limited
            // to the given ids and ordered by name. The result is paged when pageNumber is 0 or
            // more, and the returned table also carries the total count.
            DataTable resultDatatable = new DataTable();

            string strSQL = "SELECT * FROM station WHERE station.ID in (SELECT SID from pstation WHERE pstation.ID = @ProjectID ) {0} ORDER BY station.NAME";
            string strIDs = "AND 1 = 1";

            // Each id is converted to int before it is written into the IN list, so non-numeric
            // text throws before reaching the SQL. Example: " 4, 7" gives AND station.ID in (4,7).
            if (!string.IsNullOrWhiteSpace(ids))
                strIDs = "AND station.ID in (" + string.Join(",", ids.Split(',').Select(id => Convert.ToInt32(id.Trim()))) + ")";

            strSQL = string.Format(strSQL, strIDs);

            m_dataProvider.Sql = strSQL;
            m_dataProvider.AddParameter("ProjectID", m_projectId, DataType.Integer);
            if (pageNumber >= 0)
            {
                resultDatatable = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
                totalPages = m_dataProvider.LastQueryPageCount;

            }
            else
            {
                resultDatatable = m_dataProvider.ExecuteDataTable();
                totalPages = 1;
            }

            resultDatatable.TableName = "station";

            // The count statement is the same query with count(*) and without ORDER BY;
            // queryConditions are added to the count only.
            strSQL = strSQL.Replace("*", "count(*)");
            strSQL = strSQL.Substring(0, strSQL.ToUpper().IndexOf("ORDER BY"));
            if (!string.IsNullOrWhiteSpace(queryConditions))
            {
                strSQL += " AND " + queryConditions;
            }
            m_dataProvider.Sql = strSQL;
            m_dataProvider.AddParameter("ProjectID", m_projectId, DataType.Integer);

            var allRecords = m_dataProvider.ExecuteDataTable();
            if (allRecords != null && allRecords.Rows.Count > 0 && Convert.ToInt32(allRecords.Rows[0][0]) > 0)
            {
                var dataBaseRecordNo = Convert.ToInt32(allRecords.Rows[0][0]);
                resultDatatable.SetDataBaseRecordNumber(dataBaseRecordNo);
            }

            return resultDatatable;
        }

        private DataTable GetAllStationsByID(string ids, string queryConditions)
        {

            int pageNumber;
            // A pageNumber of -1 reads every row as one page.
            return GetAllStationsByID(ids, queryConditions, -1, out pageNumber);

        }

        private void RemoveGeoPointColumn(Table table, ref DataTable editedRecords)
        {
            // Geography and geometry columns are taken out of the DataTable.
            var geoFields = table.Fields.Where(f => f.DataType == DataType.Geography || f.DataType == DataType.Geometry);
            if (geoFields == null || (geoFields != null && geoFields.Count() <= 0))
                return;

            var fieldNames = geoFields.Select(f => f.Name).ToList();
            if (fieldNames == null || fieldNames.Count <= 0)
                return;

            RemoveColumns(editedRecords, fieldNames);
        }

        private void RemoveNotPKIdentityColumn(Table table, ref DataTable editedRecords)
        {
            // Identity columns outside the primary key are taken out.
            var identityFields = table.Fields.Where(f => f.Identity && f.PartOfPrimaryKey == false);
            if (identityFields == null || (identityFields != null && identityFields.Count() <= 0))
                return;

            var idFieldName = identityFields.Select(f => f.Name).ToList();
            if (idFieldName == null || idFieldName.Count <= 0)
                return;

            RemoveColumns(editedRecords, idFieldName);
        }

        private void RemoveDisabledFields(Table table, ref DataTable editedRecords)
        {
            // Hidden nullable columns are taken out.
            var disabledFields = table.Fields.Where(f => (f.Visible == false) & (f.Nullable == true));
            if (disabledFields == null || (disabledFields != null && disabledFields.Count() <= 0))
                return;

            var fieldNames = disabledFields.Select(f => f.Name).ToList();
            if (fieldNames == null || fieldNames.Count <= 0)
                return;

            RemoveColumns(editedRecords, fieldNames);
        }

        /// <summary>
        /// Walks from the last column down, so removing a column does not shift the ones still to
        /// be checked; names match ignoring case.
        /// </summary>
        private void RemoveColumns(DataTable editedRecords, IList<string> columnNames)
        {
            for (var i = editedRecords.Columns.Count - 1; i >= 0; i--)
            {
                if (columnNames.Contains(editedRecords.Columns[i].ColumnName,
                    StringComparer.CurrentCultureIgnoreCase))
                {
                    editedRecords.Columns.Remove(editedRecords.Columns[i]);
                }
            }
        }

        public int GetNewStationId()
        {
            return GetNextValidId(KnownFields.Station.Id);
        }

        /// <summary>
        /// Writes each row back as an UPDATE through the general query executer. The WHERE matches
        /// the primary key fields on the row's original values, and the SET holds the non-spatial,
        /// non-identity fields that are visible or required, except the station id. Row values are
        /// read by field position, so the DataTable's columns must follow the template's field
        /// order.
        /// </summary>
        public void EditStation(DataTable editedRecords)
        {
            var tableName = editedRecords.TableName;
            Table tbl = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (tbl == null)
                return;

            foreach (DataRow editedRecord in editedRecords.Rows)
            {
                var fieldsToChange = new List<Field>();
                var changeValues = new List<object>();
                var wherePKConditions = new List<Condition>();
                for (int i = 0; i < tbl.Fields.Count; i++)
                {
                    var fieldObj = tbl.Fields[i];
                    if (fieldObj.PartOfPrimaryKey)
                        wherePKConditions.Add(Condition.Equal(fieldObj, editedRecord[i, DataRowVersion.Original]));

                    if (!(fieldObj.DataType == DataType.Geography || fieldObj.DataType == DataType.Geometry))
                        if (fieldObj.Visible || fieldObj.Nullable == false)
                            if (!fieldObj.Identity && fieldObj != KnownFields.Station.Id)
                            {
                                fieldsToChange.Add(fieldObj);
                                changeValues.Add(editedRecord[i]);
                            }
                }

                var updateQuery = Query.Update(fieldsToChange.ToArray(), changeValues.ToArray());
                updateQuery = (UpdateQuery)updateQuery.Where(wherePKConditions.ToArray());

                ((IQueryExecuter)Core.Services.CoreServices.Data.General).ExecuteNonQuery(updateQuery);
            }
        }

        private void SetupUpdateStatementForSelectedFields(string tableName, List<string> fieldsToChange, out string sql, out List<string> fieldsToChangeWithIDs, out Table table)
        {
            table = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (table == null)
                throw new ArgumentException("ZALNEVEX could not find a definition for table {0}", tableName);

            sql = GetEditRecordsSqlStatement(table, fieldsToChange);
            // The list holds the fields to change and the station key name once. The caller reads
            // each entry from the row into a dictionary.
            fieldsToChangeWithIDs = GetFieldsToChange(table, fieldsToChange);

            var keyName = table.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase) ? "ID" : "station";
            if (!fieldsToChangeWithIDs.Contains(keyName, StringComparer.OrdinalIgnoreCase))
                fieldsToChangeWithIDs.Add(keyName);
            sql += string.Format(Where + "[{0}] = @{0}", keyName);
        }

        /// <summary>
        /// Runs that UPDATE for one row, binding each listed column of the row under its own name.
        /// </summary>
        public void EditStationColumns(DataRow editedRecord, List<string> fieldsToChange)
        {
            string executeString = "";
            List<string> fieldsToChangeWithIDs;
            Table tbl;
            SetupUpdateStatementForSelectedFields(editedRecord.Table.TableName, fieldsToChange, out executeString, out fieldsToChangeWithIDs, out tbl);

            Dictionary<string, object> fieldNamesValues = new Dictionary<string, object>();
            foreach (var item in fieldsToChangeWithIDs)
            {
                fieldNamesValues.Add(item, editedRecord[item]);
            }

            var fieldNamesValuesList = new List<Dictionary<string, object>>();
            fieldNamesValuesList.Add(fieldNamesValues);

            RunAddNewRecords(fieldNamesValuesList, executeString, tbl);
        }

        /// <summary>
        /// Updates each row by its station key and its original primary key or identity values. SET
        /// values come from editedRecords; the cond_ values come from the row at the same position
        /// in editedRecordsOriginal, so both tables must list their rows in the same order. Always
        /// returns a new, empty DataTable.
        /// </summary>
        public DataTable EditStation(DataTable editedRecords, DataTable editedRecordsOriginal)
        {
            DataTable resultDatatable = new DataTable();

            string sql = string.Empty;
            var tableName = editedRecords.TableName;
            Table tbl = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (tbl != null)
            {
                var fieldsToChange = new List<string>();
                foreach (Field field in tbl.Fields)
                {
                    if (!field.Identity)
                        if (field.Visible || GALMETRA.DataManagement.Data.FieldExtensions.IsStationFK(field))
                            fieldsToChange.Add(field.Name);
                }
                sql = GetEditRecordsSqlStatement(tbl);

                Dictionary<string, string> fieldNamesPK;
                string whereCondition = BuildWhereCondition(tbl, editedRecords, out fieldNamesPK);
                sql += whereCondition;
                var fieldNamesValuesList = new List<Dictionary<string, object>>();

                int count = 0;
                foreach (DataRow editedRecord in editedRecords.Rows)
                {
                    Dictionary<string, object> fieldNamesValues = new Dictionary<string, object>();
                    foreach (var item in fieldsToChange)
                    {
                        fieldNamesValues.Add(item, editedRecord[item]);
                    }

                    foreach (KeyValuePair<string, string> kvp in fieldNamesPK)//primary key
                    {
                        fieldNamesValues.Add(ConditionPrefix + kvp.Value, editedRecordsOriginal.Rows[count][kvp.Key]);
                    }
                    fieldNamesValuesList.Add(fieldNamesValues);
                    count++;
                }

                RunAddNewRecords(fieldNamesValuesList, sql, tbl);
            }

            return resultDatatable;
        }

        /// <summary>
        /// Replaces all rows of the station in the table's database table in one transaction: every
        /// row of idStation is deleted, then every row not marked deleted is inserted again. Empty
        /// image values are written as binary NULL.
        /// </summary>
        public void UpdateStationDataWithoutPK(DataTable tbl, int idStation)
        {
            if (tbl == null || tbl.Rows.Count <= 0)
                return;

            try
            {
                m_dataProvider.BeginTransaction();

                DeleteAllDataFromStationRelatedTableByStationID(tbl.TableName, idStation);
                string sqlStatement = Infrastructure.Library.UtilDB.CreateInsertSQLForTable(tbl);
                this.m_dataProvider.Sql = sqlStatement;

                bool bFirstRow = true;

                var table = BaseServices.TemplateService.Template.GetTableByName(tbl.TableName);

                foreach (DataRow editRow in tbl.Rows)
                {
                    if (editRow.RowState == DataRowState.Deleted)
                        continue;

                    // Need to handle image fields.
                    if (bFirstRow)
                    {
                        foreach (DataColumn column in tbl.Columns)
                        {
                            string columnName = String.Format("@{0}", column.ColumnName);

                            if (FieldIsImage(column.ColumnName, table) && editRow[column].ToString() == "")
                            {
                                m_dataProvider.AddParameter(columnName, System.DBNull.Value, DataType.Binary);
                            }
                            else
                            {
                                this.m_dataProvider.AddParameter(columnName, editRow[column]);
                            }

                        }
                        bFirstRow = false;
                    }
                    else
                    {
                        foreach (DataColumn column in tbl.Columns)
                        {
                            string columnName = String.Format("@{0}", column.ColumnName);
                            var param = ((System.Data.IDbDataParameter)this.m_dataProvider.Parameters[columnName]);
                            if (FieldIsImage(column.ColumnName, table) && editRow[column].ToString() == "")
                            {
                                param.Value = System.DBNull.Value;
                            }
                            else
                            {
                                param.Value = editRow[column];
                            }
                        }
                    }

                    this.m_dataProvider.ExecuteNonQuery();
                }

                this.m_dataProvider.CommitTransaction();
            }
            catch (Exception ex)
            {
                m_dataProvider.RollbackTransaction();
                throw ex;
            }

        }

        private string BuildWhereCondition(Table table, DataTable editedRecords, out Dictionary<string, string> fieldNamesPK)
        {
            var sbWhereCondition = new StringBuilder(Where);
            var tableName = editedRecords.TableName;
            var identityField = GetIdentityFieldForTable(tableName);
            var firstField = false;

            // The station table is matched on its ID column.
            if (table.IsStationTable())
            {
                sbWhereCondition.AppendFormat(" [{0}] = @id", "ID");
                firstField = true;
            }

            // Only the first foreign key to the station table is used, through its first
            // referencing field.
            foreach (ForeignKey fk in table.ForeignKeys)
            {
                if (fk.ReferencedTable.IsStationTable())
                {
                    sbWhereCondition.AppendFormat(" [{0}] = @station", fk.ReferencingFields[0].Name);
                    firstField = true;
                    break;
                }
            }

            fieldNamesPK = new Dictionary<string, string>();
            // The DataTable's own primary key wins; the template's identity field is used only
            // when the DataTable has no key.
            if (editedRecords.PrimaryKey.Length != 0)
            {
                foreach (DataColumn dataColumn in editedRecords.PrimaryKey)
                {
                    if (firstField)
                        sbWhereCondition.Append(" and");
                    sbWhereCondition.AppendFormat(" [{0}] = @{1}{0}", dataColumn.ColumnName, ConditionPrefix);
                    fieldNamesPK.Add(dataColumn.ColumnName, dataColumn.ColumnName);
                    firstField = true;
                }
            }
            else if (!string.IsNullOrEmpty(identityField))
            {
                if (firstField)
                    sbWhereCondition.Append(" and");
                sbWhereCondition.AppendFormat(" [{0}] = @{1}{0}", identityField, ConditionPrefix);
                fieldNamesPK.Add(identityField, identityField);
                firstField = true;
            }


            if (firstField)
                return sbWhereCondition.ToString();

            return string.Empty;
        }

        private List<Field> GetListOfVisibleFields(Table table)
        {
            var visibleFields = new List<Field>();
            foreach (Field field in table.Fields)
            {
                if (field.Visible || field.Nullable == false)
                    visibleFields.Add(field);
            }
            return visibleFields;
        }

        /// <summary>
        /// The first field with exactly that name decides, and an unknown name gives false; the
        /// geography and geometry checks below work the same way.
        /// </summary>
        private bool FieldIsImage(string fieldName, Table table)
        {
            foreach (var field in table.Fields.Where(oo => oo.Name == fieldName))
            {
                return (field.DataType == DataType.Image);
            }

            return false;
        }

        private bool FieldIsGeography(string fieldName, Table table)
        {
            foreach (var field in table.Fields.Where(oo => oo.Name == fieldName))
            {
                return (field.DataType == DataType.Geography);
            }

            return false;
        }

        private bool FieldIsGeometry(string fieldName, Table table)
        {
            foreach (var field in table.Fields.Where(oo => oo.Name == fieldName))
            {
                return (field.DataType == DataType.Geometry);
            }

            return false;
        }

        /// <summary>
        /// Inserts every row of changesDatatable into its table in one transaction, using the
        /// visible or required fields. For the station table, ids are handed out here, blank names
        /// become OW- plus the id, and a pstation row links each new station to the open project.
        /// </summary>
        public void AddNewRecordsToTable(DataTable changesDatatable)
        {
            var executeString = string.Empty;
            var tableName = changesDatatable.TableName;
            var table = BaseServices.TemplateService.GetTableByName(tableName);
            executeString = GetAddNewRecordsSqlStatement(table);
            var visibleFields = GetListOfVisibleFields(table);
            var m_dataProviderArgumentList = new List<Dictionary<string, object>>();
            var originStationID = 1;
            var lastModifiedStationName = string.Empty;

            foreach (DataRow dataRow in changesDatatable.Rows)
            {
                var dictionary = new Dictionary<string, object>();
                foreach (var field in visibleFields)
                {
                    // The station id is handed out here even where the template makes it an
                    // identity: the new id is written to pstation below.
                    if (field.Identity && !(table.IsStationTable() && field == KnownFields.Station.Id))
                    {
                        continue;
                    }
                    if (table.IsStationTable() && field == KnownFields.Station.Id)
                    {
                        // GetMaxValue reads the database, which does not change until the inserts
                        // run, so a counter adds the offset: a maximum of 40 gives 41, 42 and 43
                        // for three rows. The id is written back into the row for the pstation
                        // step.
                        var fieldMaxValue = GetMaxValue(field) + originStationID++;

                        dictionary.Add(field.Name, fieldMaxValue);
                        dataRow["ID"] = fieldMaxValue;
                    }
                    else
                    {
                        // Remembers the name field's name when a station row has a blank name, for
                        // the fill-in below.
                        if (table.IsStationTable() && (dataRow["Name"].ToString() == "") && field == KnownFields.Station.Name)
                        {
                            lastModifiedStationName = field.Name;
                        }
                        // Blank image values go in as NULL, and blank values of fields that have a
                        // default take the default text.
                        if (FieldIsImage(field.Name, table) && dataRow[field.Name].ToString() == "")
                        {
                            dictionary.Add(field.Name, System.DBNull.Value);
                        }
                        else if (dataRow[field.Name].ToString() == "" && field.DefaultValue != "")
                        {
                            dictionary.Add(field.Name, field.DefaultValue);
                        }
                        else
                        {
                            dictionary.Add(field.Name, dataRow[field.Name]);
                        }
                    }
                }

                if (changesDatatable.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A blank station name becomes OW- plus the new id, e.g. OW-41, in both the
                    // row and the insert values.
                    if ((dataRow["Name"].ToString() == "") && (lastModifiedStationName != string.Empty))
                    {
                        dataRow["Name"] = "OW-" + dataRow["ID"].ToString();
                        dictionary[lastModifiedStationName] = dataRow["Name"];
                    }
                }

                m_dataProviderArgumentList.Add(dictionary);

            }

            RunAddNewRecords(m_dataProviderArgumentList, executeString, table);

            if (table.IsStationTable())
            {
                executeString = GetAddRecordsToSStationTable();
                // Each new station is linked to the open project with its X and Y, and prj_sys
                // also gets the project id.
                m_dataProviderArgumentList = GetNewStationRecordsForSStationTable(changesDatatable);
                RunAddNewRecords(m_dataProviderArgumentList, executeString, table);
            }
        }

        private string GetAddRecordsToSStationTable()
        {
            return string.Format("INSERT INTO {0}({1},{2},{3},{4},{5}) VALUES(@{1},@{2},@{3},@{4},@{5})", 
                "pstation",
                "ID", "SID", 
                "x", "y", "prj_sys");
        }

        private List<Dictionary<string, object>> GetNewStationRecordsForSStationTable(DataTable addedRecords)
        {
            List<Dictionary<string, object>> m_dataProviderArgumentList = new List<Dictionary<string, object>>();

            foreach (DataRow row in addedRecords.Rows)
            {
                Dictionary<string, object> dictioDset = new Dictionary<string, object>();
                dictioDset.Add("ID", m_projectId);
                dictioDset.Add("SID", row["ID"]);
                dictioDset.Add("x", row["X"]);
                dictioDset.Add("y", row["Y"]);
                dictioDset.Add("prj_sys", m_projectId);
                m_dataProviderArgumentList.Add(dictioDset);
            }
            return m_dataProviderArgumentList;
        }


        private string GetAddNewRecordsSqlStatement(Table table)
        {
            string sqlStatement = string.Empty;
            if (table == null)
                return sqlStatement;

            var changeFieldsList = new List<string>();
            foreach (Field item in table.Fields.Where(oo => oo.Visible || oo.Nullable == false))
            {
                if (!item.Identity || (table.IsStationTable() && item == KnownFields.Station.Id))
                {
                    changeFieldsList.Add(item.Name);
                }
            }

            sqlStatement = "INSERT INTO [{0}] (";
            sqlStatement = string.Format(sqlStatement, table.Name);
            var flag = 0;
            var secondPart = " VALUES(";
            foreach (string itemStr in changeFieldsList)
            {
                if (flag == 0)
                {
                    sqlStatement = sqlStatement + "[" + itemStr + "]";
                    secondPart = secondPart + "@" + itemStr.Replace(' ', '_');
                }
                else
                {
                    sqlStatement = sqlStatement + ",[" + itemStr + "]";
                    secondPart = secondPart + ",@" + itemStr.Replace(' ', '_');
                }
                flag++;
            }

            sqlStatement += ")";
            sqlStatement = sqlStatement + secondPart + ")";
            return sqlStatement;
        }

        private void RunAddNewRecords(List<Dictionary<string, object>> fieldNamesValuesList, string sql, Table table)
        {

            try
            {
                m_dataProvider.BeginTransaction();
                foreach (Dictionary<string, object> fieldNamesValues in fieldNamesValuesList)
                {
                    // Sql is assigned again for each row before that row's parameters are added.
                    m_dataProvider.Sql = sql;
                    foreach (KeyValuePair<string, object> kvp in fieldNamesValues)
                    {
                        string tempStr = "@" + kvp.Key.Replace(' ', '_');
                        if (FieldIsImage(kvp.Key, table))
                        {
                            m_dataProvider.AddParameter(tempStr, kvp.Value, DataType.Binary);
                        }
                        else if (FieldIsGeography(kvp.Key, table))
                        {
                            m_dataProvider.AddParameter(tempStr, kvp.Value, DataType.Geography);
                        }
                        else if (FieldIsGeometry(kvp.Key, table))
                        {
                            m_dataProvider.AddParameter(tempStr, kvp.Value, DataType.Geometry);
                        }
                        else
                        {
                            m_dataProvider.AddParameter(tempStr, kvp.Value);
                        }
                    }

                    m_dataProvider.ExecuteNonQuery();
                }

                m_dataProvider.CommitTransaction();
            }
            catch (Exception)
            {
                m_dataProvider.RollbackTransaction();
                throw;
            }
        }

        private string GetEditRecordsSqlStatement(Table table)
        {
            string sqlStatement = string.Empty;

            if (table != null)
            {

                var changeFieldsList = new List<string>();
                GetIdentityFieldForTable(table.Name);

                foreach (Field item in table.Fields.Where(oo => oo.Visible || oo.Nullable == false))
                {
                    if (!item.Identity)
                        if (item.DataType != DataType.Geography)
                            changeFieldsList.Add(item.Name);
                }

                sqlStatement = "update [{0}] set ";
                sqlStatement = string.Format(sqlStatement, table.Name);
                var flag = 0;
                var tempStr = "";
                foreach (string itemStr in changeFieldsList)
                {
                    if (flag == 0)
                    {
                        tempStr = tempStr + "[" + itemStr + "]=@" + itemStr;
                    }
                    else
                    {
                        tempStr = tempStr + ",[" + itemStr + "]=@" + itemStr;
                    }
                    flag++;
                }

                sqlStatement = sqlStatement + tempStr;
            }

            return sqlStatement;
        }


        /// <summary>
        /// The names in fieldsToChange of the table's fields that are visible or not nullable and
        /// not identity, in the table's field order.
        /// </summary>
        private static List<string> GetFieldsToChange(Table table, List<string> fieldsToChange)
        {
            var changeFieldsList = new List<string>();
            foreach (Field item in table.Fields.Where(oo => oo.Visible || oo.Nullable == false))
            {
                if (!item.Identity && fieldsToChange.Contains(item.Name))
                {
                    changeFieldsList.Add(item.Name);
                }
            }
            return changeFieldsList;
        }

        /// <summary>
        /// Same SET list, limited to fieldsToChange, with spaces around each equals sign.
        /// </summary>
        private string GetEditRecordsSqlStatement(Table table, List<string> fieldsToChange)
        {
            string sqlStatement = string.Empty;

            if (table != null)
            {
                var changeFieldsList = GetFieldsToChange(table, fieldsToChange);

                sqlStatement = "update [{0}] set ";
                sqlStatement = string.Format(sqlStatement, table.Name);
                var flag = 0;
                var tempStr = "";
                foreach (string itemStr in changeFieldsList)
                {
                    if (flag == 0)
                    {
                        tempStr = tempStr + " [" + itemStr + "] = @" + itemStr;
                    }
                    else
                    {
                        tempStr = tempStr + ", [" + itemStr + "] = @" + itemStr;
                    }
                    flag++;
                }

                sqlStatement = sqlStatement + tempStr;
            }

            return sqlStatement;
        }


        private void DeleteAllDataFromStationRelatedTableByStationID(string tableName, int stationID)
        {
            var stationIDs = new List<int>();
            stationIDs.Add(stationID);
            DeleteAllDataFromStationRelatedTableByStationID(tableName, stationIDs);
        }

        private void DeleteAllDataFromStationRelatedTableByStationID(string tableName, List<int> stationIDs)
        {
            foreach (var stationID in stationIDs)
            {
                var strQuery = string.Format("delete from {0} where {1} = @StationID", tableName, "station");
                m_dataProvider.Sql = strQuery;
                m_dataProvider.AddParameter("@StationID", stationID, DataType.Integer);
                m_dataProvider.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// this is a fast delete sub for table which has id field but not primary key
        /// </summary>
        /// <param name="deletedRecords"></param>
        private void DeleteRecordsFromDBUsingIDField(DataTable deletedRecords)
        {
            // RejectChanges restores the deleted rows so their station and id values can be read,
            // and the station table is handed to DeleteStations.
            deletedRecords.RejectChanges();
            string idFieldName = GetIdentityFieldForTable(deletedRecords.TableName);
            if (deletedRecords == null || deletedRecords.Rows.Count <= 0)
                return;

            var tableName = deletedRecords.TableName;


            if (tableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                DeleteStations(deletedRecords);
                return;
            }

            // Rows are matched on both station and the identity field, e.g. delete from sample
            // where station = @station and RowId = @RowId.
            var sqlString = string.Format("delete from {0} where {1} = @{1} and {2} = @{2}", tableName, "station", idFieldName);
            string parameter1 = string.Format("@{0}", "station");
            string parameter2 = string.Format("@{0}", idFieldName);

            m_dataProvider.Sql = sqlString;
            m_dataProvider.BeginTransaction();

            try
            {
                foreach (DataRow row in deletedRecords.Rows)
                {
                    // The statement is set only once, so the previous row's parameters are removed
                    // before the new values are added.
                    if (m_dataProvider.Parameters.Contains(parameter1))
                        m_dataProvider.Parameters.Remove(m_dataProvider.Parameters[parameter1]);
                    // The station column must hold Int32 values for this cast to unbox.
                    m_dataProvider.AddParameter(parameter1, (Int32)row["station"]);

                    if (m_dataProvider.Parameters.Contains(parameter2))
                        m_dataProvider.Parameters.Remove(m_dataProvider.Parameters[parameter2]);
                    m_dataProvider.AddParameter(parameter2, row[idFieldName]);

                    m_dataProvider.ExecuteNonQuery();
                }
                m_dataProvider.CommitTransaction();

            }
            catch (Exception ex)
            {
                m_dataProvider.RollbackTransaction();
                throw ex;
            }

        }

        /// <summary>
        /// Unlinks the given stations from the open project only; the station rows stay.
        /// </summary>
        private void RemoveStationFromProject(List<int> stationIds)
        {
            if (stationIds == null || stationIds.Count <= 0)
                return;

            var stationIdObjs = (stationIds.Cast<Object>()).ToList();
            var delete = Query.DeleteFrom(KnownTables.ProjectStations).Where(
                Condition.Equal(KnownFields.ProjectStations.ProjectId, m_projectId), Condition.In(KnownFields.ProjectStations.StationId, stationIdObjs));
            m_dataProvider.ExecuteNonQuery(delete);
        }

        /// <summary>
        /// Stations linked to another project are only unlinked from this one; the rest are deleted
        /// with their project and group memberships in one transaction. Example: deleting stations
        /// 1, 2 and 3, where 2 is also in another project, unlinks 2 and deletes 1 and 3.
        /// </summary>
        private void DeleteStations(DataTable deletedStations)
        {
            if (deletedStations.Rows.Count <= 0)
                return;

            var notUsedStations = GetStationsUsedInOtherProjects(deletedStations);
            if (notUsedStations != null && notUsedStations.Count > 0)
            {
                RemoveStationFromProject(notUsedStations);
            }

            //all stations are used in other projects.
            if (notUsedStations != null && (notUsedStations.Count == deletedStations.Rows.Count))
                return;

            var usedStations = new List<Object>();
            foreach (var station in deletedStations.Rows)
            {
                var id = Convert.ToInt32(((DataRow)station)["ID"]);
                if (!notUsedStations.Contains(id))
                    usedStations.Add(id);
            }

            // Their memberships of projects and static groups go first: the core template's keys
            // to the station table do not cascade. One transaction, so a refused station delete
            // (its samples or data name it) leaves the memberships too.
            m_dataProvider.BeginTransaction();
            try
            {
                m_dataProvider.ExecuteNonQuery(Query.DeleteFrom(KnownTables.ProjectStations).Where(Condition.In(KnownFields.ProjectStations.StationId, usedStations)));
                m_dataProvider.ExecuteNonQuery(Query.DeleteFrom(KnownTables.StationGroupStations).Where(Condition.In(KnownFields.StationGroupStations.StationId, usedStations)));

                var deleteQuery = Query.DeleteFrom(KnownTables.Station).Where(Condition.In(KnownFields.Station.Id, usedStations));
                m_dataProvider.ExecuteNonQuery(deleteQuery);
                m_dataProvider.CommitTransaction();
            }
            catch (Exception)
            {
                m_dataProvider.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Deletes each restored row by its primary key fields in one transaction; the station
        /// table goes to DeleteStations.
        /// </summary>
        private void DeleteRecordsWithPKFromDB(DataTable deletedRecords)
        {
            if (deletedRecords == null || deletedRecords.Rows.Count <= 0)
                return;

            deletedRecords.RejectChanges();
            var tableName = deletedRecords.TableName;

            if (tableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                DeleteStations(deletedRecords);
                return;
            }

            m_dataProvider.Sql = BuildSqlStatement(deletedRecords);
            m_dataProvider.BeginTransaction();

            var pkFields = GetPrimaryKeyFieldsForTable(tableName);
            try
            {
                foreach (DataRow row in deletedRecords.Rows)
                {
                    foreach (string field in pkFields)
                    {
                        var parameter = string.Format("@{0}", field);

                        if (m_dataProvider.Parameters.Contains(parameter))
                            m_dataProvider.Parameters.Remove(m_dataProvider.Parameters[parameter]);

                        m_dataProvider.AddParameter(parameter, row[field]);
                    }

                    m_dataProvider.ExecuteNonQuery();
                }
                m_dataProvider.CommitTransaction();

            }
            catch (Exception ex)
            {
                m_dataProvider.RollbackTransaction();
                throw ex;
            }
        }

        private string BuildSqlStatement(DataTable deletedRecords)
        {
            var tableName = deletedRecords.TableName;
            var sqlStatement = string.Format("delete from {0} where 1 = 1 ", tableName);

            var subSql = string.Empty;
            var tbl = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (tbl == null)
                return string.Empty;

            if (tbl.PrimaryKeyFields.Count > 0)
            {
                var pkFields = GetPrimaryKeyFieldsForTable(tableName);
                foreach (string fieldname in pkFields)
                {
                    subSql = subSql + And + fieldname + "=@" + fieldname;
                }
                if (subSql.Equals(string.Empty) == false)
                    sqlStatement += subSql;

            }

            return sqlStatement;

        }

        /// <summary>
        /// True when a row with those key values exists; an empty list of key names gives false.
        /// </summary>
        public bool PKAlreadyExistsOnDB(string tableName, List<string> pkFieldNames, List<object> pkFieldValues)
        {
            if (pkFieldNames == null || pkFieldNames.Count <= 0)
                return false;

            var sqlStatement = string.Format("select count(*) from {0} where 1 = 1 ", tableName);
            var subSql = string.Empty;
            foreach (string fieldname in pkFieldNames)
            {
                subSql = subSql + And + fieldname + "=@" + fieldname;
            }
            sqlStatement += subSql;

            m_dataProvider.Sql = sqlStatement;
            for (var i = 0; i < pkFieldNames.Count; i++)
            {
                m_dataProvider.AddParameter("@" + pkFieldNames[i], pkFieldValues[i]);
            }

            var resultDatatable = m_dataProvider.ExecuteDataTable();
            if (resultDatatable == null || resultDatatable.Rows.Count <= 0 || Convert.ToInt32(resultDatatable.Rows[0][0]) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Same check, taking the key fields from the template and the values from the row; a table
        /// without a primary key gives false.
        /// </summary>
        public bool RecordAlreadyExists(DataRow row)
        {
            var tableName = row.Table.TableName;

            var tbl = BaseServices.TemplateService.GetTableByName(tableName);
            if (tbl.PrimaryKeyFields == null || tbl.PrimaryKeyFields.Count <= 0)
                return false;

            var sqlStatement = string.Format("select count(*) from {0} where 1 = 1 ", tableName);
            var subSql = string.Empty;
            var pkFields = GetPrimaryKeyFieldsForTable(tableName);
            foreach (string fieldname in pkFields)
            {
                subSql = subSql + And + fieldname + "=@" + fieldname;
            }
            if (subSql.Equals(string.Empty) == false)
                sqlStatement += subSql;

            m_dataProvider.Sql = sqlStatement;
            foreach (string field in pkFields)
            {
                m_dataProvider.AddParameter("@" + field, row[field]);
            }

            var resultDatatable = m_dataProvider.ExecuteDataTable();
            if (resultDatatable == null || resultDatatable.Rows.Count <= 0 || Convert.ToInt32(resultDatatable.Rows[0][0]) <= 0)
                return false;

            return true;
        }


        /// <summary>
        /// Converts the project's stations, all of them when ids is empty, into IStation objects.
        /// </summary>
        public List<IStation> GetStations(string ids)
        {
            return StationGroup.DataTableToStationList(GetAllStationsByID(ids, string.Empty));
        }

        #endregion



    }
}
