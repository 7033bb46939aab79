/*
 * Fronts a DataProvider: it builds the provider from connection settings, passes queries,
 * transactions and view-record writes on to it, and adds paging with total row counts.
 * ConnectToDatabase sets the shared m_dataProvider and CloseDatabaseConnection clears it; most
 * members dereference it directly, so they need a connection first. Timeout and ThrowOnTimeout are
 * kept on this object, pushed into any current provider when set, and passed to Connect. Instance
 * hands out one shared object, created on first access.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Convert = System.Convert;
using Exception = System.Exception;
using DataProvider = GALMETRA.DataManagement.Data.DataProvider;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;


namespace GALMETRA.DataManagement.Core.Data
{
    /// <summary>
    /// The class which acts as the model for all data stored in EDT.  It handles the
    /// building and running of queries, and so on.
    /// </summary>
    public class DataAccess : IDatabaseAccessor, IQueryExecuter
	{
        /// <summary>
        /// When an exception is thrown, is the exception handled here or thrown to the calling method?
        /// </summary>
        bool m_throwOnTimeout;

        /// <summary>
        /// The value is stored even with no provider, so a later ConnectToDatabase passes it to
        /// Connect.
        /// </summary>
        public bool ThrowOnTimeout
        {
            get => m_throwOnTimeout; set
            {
                m_throwOnTimeout = value;
                if (m_dataProvider != null)
                    m_dataProvider.ThrowOnTimeout = value;
            }
        }

        /// <summary>
        /// The default of 30 is stored in m_timeout; it reaches the provider as CommandTimeout when
        /// set, and through Connect on connecting.
        /// </summary>
        public int Timeout
        {
            get => m_timeout;
            set
            {
                m_timeout = value;
                if (m_dataProvider != null)
                    m_dataProvider.CommandTimeout = value;
            }
        }

        /// <summary>
        /// The number of rows per page that the paged ExecuteDataTable overloads ask the provider
        /// for.
        /// </summary>
        protected int m_pageSize = DEFAULT_PAGE_SIZE;
        const int DEFAULT_PAGE_SIZE = 1000;
        int m_timeout = 30;

        public string ConnectionString
        {
            get => m_connectionString;
        }

        public string ClassicConnectionString
        {
            get => m_classicConnectionString;
            set => m_classicConnectionString = value;
        }

        public ITemplate Template
        {
            get
            {
                // Returns null before ConnectToDatabase or after CloseDatabaseConnection.
                if (m_dataProvider != null)
                    return m_dataProvider.Template;
                return null;
            }
        }

        public int PageSize
        {
            get => m_pageSize;
            set => m_pageSize = value;
        }

        /// <summary>
        /// The Data Provider object
        /// </summary>
        DataProvider m_dataProvider;
        

        public DataProvider DataProvider
        {
            get => m_dataProvider;
            set => m_dataProvider = value;
        }

        protected DataProviderType m_dataProviderType;
        protected string m_connectionString;
        protected string m_classicConnectionString;
        /// <summary>
        /// The shared instance behind Instance; null until Instance is first read.
        /// </summary>
        protected static DataAccess m_dataAccess = null;
        protected int m_templateID;

        /// <summary>
        /// These fields are static, so each constructed DataAccess overwrites them when a current
        /// product exists.
        /// </summary>
        static byte[] m_demoTemplateBinary;
        static bool m_enforceTimeStampFields = false;
		
        /// <summary>
        /// Constructor for a DataAccess object
        /// </summary>
        public DataAccess()
		{
            if (Product.CurrentProduct != null)
            {
                m_demoTemplateBinary = Product.CurrentProduct.DemoTemplate;
                m_enforceTimeStampFields = Product.CurrentProduct.EnforceDataTimeStamps;
            }
        }
        
        /// <summary>
        /// Returns a reference to the singleton instance of DataAccess.
        /// </summary>
        public static DataAccess Instance
        {
            get 
            {
                if (m_dataAccess == null)
                {
                    // The first read creates the instance, stores it and returns it; later reads
                    // return that same object.
                    return m_dataAccess = new DataAccess();
                }
                return m_dataAccess;
            }
        }

        public void Dispose()
        {
            CloseDatabaseConnection();
        }

        /// <summary>
        /// Connects to the database and sets up the application for access
        /// </summary>
        /// <param name="settings">Data Source, location, user name and password</param>
        public void ConnectToDatabase(IConnectionSettings settings, bool useInternalTemplate)
        {
            // A connected provider is disconnected before it is replaced, so only one connection
            // stays open.
            if (m_dataProvider != null && m_dataProvider.IsConnected)
                m_dataProvider.Disconnect();
            
            m_connectionString = ConnectionSettings.BuildConnectionString(settings.DataSourceType,
                settings.DataSource, settings.Database, settings.UserName, settings.Password);
            m_dataProviderType = GetDataProviderType(settings.DataSourceType);

            // The provider type is derived a second time from the same source type name, so it
            // matches m_dataProviderType.
            m_dataProvider = DataManager.GetDataProvider(m_connectionString,
                GetDataProviderType(settings.DataSourceType), useInternalTemplate);

            // Connect receives the stored timeout and throw flag, so values set before connecting
            // take effect.
            m_dataProvider.Connect(true, m_timeout, m_throwOnTimeout);

            // Only with the internal template are the UnitCategory and Unit tables read and loaded
            // into the unit manager; these are the tables CoreTemplate declares.
            if (useInternalTemplate)
            {
                DataTable unitCategories = m_dataProvider.GetEntireTable("UnitCategory");
                DataTable units = m_dataProvider.GetEntireTable("Unit");
                UnitManagerExtensions.Reload(unitCategories, units);
            }
        }

        public void ApplyView(int viewId)
        {
            m_dataProvider.ApplyView(viewId);
        }

        /// <summary>
        /// Close the connection to the database (if one is open)
        /// </summary>
        
        public void CloseDatabaseConnection()
        {
            if (m_dataProvider != null)
            {
                m_dataProvider.Disconnect();
                // Afterwards Template returns null, IsInTransaction is false and
                // RollbackTransaction does nothing; the other members need ConnectToDatabase
                // again.
                m_dataProvider = null;
            }
        }

        public void BeginTransaction()
        {
            m_dataProvider.BeginTransaction();
        }

        public void CommitTransaction()
        {
            m_dataProvider.CommitTransaction();
        }

        public bool IsInTransaction
        {
            get => m_dataProvider != null && m_dataProvider.IsInTransaction;
        }

        public void RollbackTransaction()
        {
            // Without an active transaction the call returns without touching the provider.
            if (m_dataProvider != null && m_dataProvider.IsInTransaction)
                m_dataProvider.RollbackTransaction();
        }

        /// <summary>
        /// Execute the SQL string in the current record and return the data as a DataTable
        /// </summary>
        public DataTable ExecuteDataTable(IExecutable queryRecord)
        {
            // A null query gives a null table, not an error.
            if (queryRecord == null)
                return null;

            // A stale query has its design XML rebuilt first and its SQL regenerated from that
            // design, so the SQL run matches the current design.
            if (queryRecord.IsStale)
            {
                queryRecord.Design.RebuildXML(this);
                queryRecord.SQL = queryRecord.Design.GenerateSQL(this);
            }

            m_dataProvider.Sql = queryRecord.SQL;
            return m_dataProvider.ExecuteDataTable();
        }

        public DataTable ExecuteDataTable(IExecutable query, int pageNumber, out int totalPages)
        {
            // Without provider paging the whole result comes back as a single page, and totalPages
            // is 1.
            if (!m_dataProvider.PaginationSupported)
            {
                totalPages = 1;
                return ExecuteDataTable(query);
            }

            if (query.IsStale)
            {
                query.Design.RebuildXML(this);
                query.SQL = query.Design.GenerateSQL(this);
            }

            m_dataProvider.Sql = query.SQL;
            // One page of m_pageSize rows is fetched for pageNumber; the page count and total row
            // count are then read from the provider's last paged query.
            DataTable results = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
            totalPages = m_dataProvider.LastQueryPageCount;
            int rowCount = m_dataProvider.LastPagedQueryRowCount;

            // The total is stamped only on SELECT statements with a FROM clause: "SELECT 1"
            // returns plain, while "SELECT a FROM t" matches " FROM ".
            if (!m_dataProvider.Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
                return results;

            if (!Regex.IsMatch(m_dataProvider.Sql, @"\WFROM\W", RegexOptions.IgnoreCase))
                return results;

            results.SetDataBaseRecordNumber(rowCount);
            
            return results;

        }

        public DataTable ExecuteDataTable(Query query, int pageNumber, out int totalPages)
        {
            if (!m_dataProvider.PaginationSupported)
            {
                totalPages = 1;
                return ExecuteDataTable(query);
            }

            m_dataProvider.Sql = m_dataProvider.ParseQuery(query);
            DataTable results = m_dataProvider.ExecuteDataTable(m_pageSize, pageNumber);
            totalPages = m_dataProvider.LastQueryPageCount;

            if (!(m_dataProvider.Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase)))
                return results;

            // The count wraps the SQL up to the first ORDER BY, since SQL Server rejects ORDER BY
            // in a derived table without TOP; "SELECT * FROM t ORDER BY x" becomes "SELECT
            // COUNT(*) FROM (SELECT * FROM t ) a".
            int orderByIndex = m_dataProvider.Sql.IndexOf("ORDER BY", 0, StringComparison.InvariantCultureIgnoreCase);
            if (orderByIndex > 0)
                m_dataProvider.Sql = String.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql.Substring(0, orderByIndex));
            else
                m_dataProvider.Sql = String.Format("SELECT COUNT(*) FROM ({0}) a", m_dataProvider.Sql);
            // The count costs a second round trip, and afterwards the provider's Sql holds the
            // count query, not the page query.
            int rowCount = Convert.ToInt32(m_dataProvider.ExecuteScalar());
            
            results.SetDataBaseRecordNumber(rowCount);
            return results;
        }

        public DataTable ExecuteDataTable(Query query)
        {
            return m_dataProvider.ExecuteDataTable(query);
        }

        public int ExecuteNonQuery(Query query)
        {
            return m_dataProvider.ExecuteNonQuery(query);
        }

        public object ExecuteScalar(Query query)
        {
            return m_dataProvider.ExecuteScalar(query);
        }

        public string ParseQuery(Query query)
        {
            return m_dataProvider.ParseQuery(query);
        }

        #region Field Updates

        /// <summary>
        /// If the view record write throws, the old flag is restored before rethrowing, so the
        /// Field object keeps matching the database.
        /// </summary>
        public void UpdateFieldHyperlink(Field field, bool isHyperlink)
        {
            bool oldSetting = field.Hyperlink;
            try
            {
                field.Hyperlink = isHyperlink;
                UpdateFieldViewRecord(field);
            }
            catch
            {
                field.Hyperlink = oldSetting;
                throw;
            }
        }

        public void UpdateFieldAlias(Field field, string newAlias)
        {
            string oldAlias = field.Alias;
            // The alias is set before the try; any failure in the update restores the old alias
            // and rethrows.
            field.Alias = newAlias;
            try
            {
                UpdateFieldViewRecord(field);
            }
            catch
            {
                field.Alias = oldAlias;
                throw;
            }
        }

        public void UpdateFieldUnit(Field field, int unitID)
        {
            int oldUnit = field.UnitId;
            try
            {
                field.UnitId = unitID;
                UpdateFieldViewRecord(field);
            }
            catch
            {
                field.UnitId = oldUnit;
                throw;
            }
        }

        /// <summary>
        /// The caller must already have changed the field; this only writes its current state to
        /// the view records.
        /// </summary>
        public void UpdateFieldDisplayFormat(Field field)
        {
            UpdateFieldViewRecord(field);
        }

        public void UpdateFieldListStyle(Field field)
        {
            UpdateFieldViewRecord(field);
        }

        public void UpdateFieldListIdInAllViews(Field field)
        {
            UpdateFieldViewRecord(field);
        }

        public void UpdateFieldDescription(Field field)
        {
            UpdateFieldViewRecord(field);
        }

        public void UpdateFieldVisibility(Field field)
        {
            UpdateFieldViewRecord(field);
        }

        public void UpdateFieldsOrder(Table table)
        {
            // Every field of the table is written in the order of table.Fields, creating records
            // that are missing.
            foreach (Field field in table.Fields)
            {
                UpdateFieldViewRecord(field);
            }
        }

        #endregion Field Updates

        #region View Record Updates

        public void UpdateFieldViewRecord(Field field)
        {
            // An existing ViewField record is updated in all views; otherwise the ViewTable record
            // is created first, with no category, because CoreTemplate makes
            // ViewField.ViewTable_Id a required foreign key.
            if (m_dataProvider.ViewFieldRecordExists(field))
                m_dataProvider.UpdateViewFieldRecordForAllViews(field);
            else
            {
                if (!m_dataProvider.ViewTableRecordExists(field.Table))
                    m_dataProvider.AddViewTableRecord(field.Table, (Category)null);
                m_dataProvider.AddViewFieldRecord(field);
            }
        }

        internal static DataProviderType GetDataProviderType(string dataSourceTypeName)
        {
            // Maps the display names of source types to provider types; both local database names
            // map to LocalDB, and any other name throws ArgumentException.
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
                default:
                    throw new ArgumentException("Unsupported data source type provided.");
            }
        }

        #endregion View Record Updates
    }
}
