using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Data.Properties;
using GALMETRA.DataManagement.Data.Upgrading;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Base class from which all other DataProvider instances must derive.
    /// The DataProvider class provides the methods and properties used to access 
    /// the database.
    /// </summary>
    public abstract class DataProvider : IDisposable, IQueryParser
    {
        /// <summary>
        /// Use this class to interact with the DatabaseProperty Table. The
        /// only way to change entries in the DatabaseProperty table is 
        /// via the WriteProperty() and GetProperty() methods.
        /// </summary>
        private class DataBaseProperties
        {
            public const string LastModified = "LastModified";
            public const string ModifiedBy = "ModifiedBy";
            public const string InternalVersion = "InternalVersion";
        }

        /// <summary>
        /// Names of the internal tables that hold view information.
        /// </summary>
        private class InternalTables
        {
            public static List<string> ViewTableNames
            {
                get
                {
                    return new List<string>() { "ViewCategory", "ViewTable", "ViewField" };
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the last modified information is updated automatically
        /// after changes to the structure and the view records.
        /// </summary>
        public bool EnableAutoUpdateModifiedFields { get; set; }

        private int m_updateCheckDelay = 60;
        private int m_viewId = NO_VIEW;
        private Template m_template;
        private string m_sql = string.Empty;
        private readonly string m_userName = String.Empty;
        private readonly string m_password = String.Empty;
        private const int InternalTemplateVersion = 1;
        private bool m_throwOnTimeOut;
        private List<string> m_InternalTablesNames;
        public IQueryRetrier QueryRetrier { get; set; } = new QueryCanceler();

        /// <summary>
        /// A number that specifies what type of database this DataProvider is 
        /// being used with. This number is also used in the ChangeVersion tables
        /// for providers to identify version updates for their database.
        /// </summary>
        public abstract DataProviderType DataProviderType { get; }

        /// <summary>
        /// Identifies duplicated rows in the paramater and renames the specified column to match 
        /// other duplicated rows.
        /// </summary>
        /// <param name="table">DataTable that is being examined for duplicates.</param>
        /// <param name="fieldNameToColumnName">A dictionary that specifies what fields should be 
        /// used to compare rows. Key is the field name and Value is the string value corresponding 
        /// to the column name.</param>
        /// <param name="duplicatedColumnName">The name of the column to be modified.</param>
        public abstract void FindAndMarkDuplicates(ref DataTable table, Dictionary<string, string> fieldNameToColumnName, string duplicatedColumnName);

        /// <summary>
        /// Backs up the data and structure behind the provider.
        /// </summary>
        /// <param name="backupPath">The location where the data should be stored.</param>
        /// <param name="backupAcknowledger">The IAcknowledger that the provider can use to ask if it should try 
        /// to overwrite a database if one already exists as the backup path.</param>
        public abstract void Backup(string backupPath, IAcknowledger backupAcknowledger, params string[] options);

        /// <summary>
        /// Informs the DataProvider to update a table's nullabilty state. This should only be called
        /// by the public UpdateFieldNullableState() method.
        /// </summary>
        /// <param name="field">The field to change the nullability value of.</param>
        /// <param name="allowNullNewValue">Whether or not the field should accept nulls if true, or
        /// not accept nulls if false.</param>
        /// <exception cref="InvalidOperationException">Cannot alter the nullability state of a field 
        /// if it is still part of a primary key.</exception>
        protected abstract void UpdateFieldNullableStateBase(Field field, bool allowNullNewValue);

        /// <summary>
        /// Connects the DataProvider to the database.
        /// </summary>
        protected abstract void ConnectBase();

        /// <summary>
        /// Determines if a string can be used as a valid connection string.
        /// </summary>
        /// <param name="connectionString">String to test.</param>
        /// <returns>True if the string can be a valid connection string, false otherwise.</returns>
        public abstract bool IsValidConnectionString(string connectionString);

        /// <summary>
        /// Closes the connect that was established to the database opened with Connect().
        /// </summary>
        protected abstract void DisconnectBase();

        /// <summary>
        /// Converts from the generic data types into the specific provider's data types.
        /// </summary>
        /// <param name="type">Datatype (common) to convert from.</param>
        /// <param name="size">The size of the data type if it's a string or a binary.</param>
        /// <returns>The specific string representation of the data type for the specific provider.</returns>
        protected abstract string ConvertDataType(DataType type, int size);

        /// <summary>
        /// Returns a DataReader that can be used to iterate through the data set returned from the 
        /// Sql property.
        /// </summary>
        /// <returns>An IDataReader containing the results of the Sql statement.</returns>
        protected abstract IDataReader ExecuteDataReaderBase();

        /// <summary>
        /// Returns a Data Table returned from the Sql property.
        /// </summary>
        /// <returns>A DataTable containing the results of the Sql statement.</returns>
        protected abstract DataTable ExecuteDataTableBase();

        /// <summary>
        /// Executes the query stored in the Sql property and returns the number of rows that were afffected.
        /// </summary>
        /// <returns>The number of rows that were affected by the execution of the Sql property.</returns>
        protected abstract int ExecuteNonQueryBase();

        /// <summary>
        /// Executes the query stored in the Sql property and returns the value in the first column and row.
        /// if no value is returned from the query (null), returns DBNull.
        /// </summary>
        /// <returns>The value found in the first column and first row of the query stored in the Sql property.</returns>
        protected abstract object ExecuteScalarBase();

        /// <summary>
        /// Loads the table structure information from the specified database.
        /// </summary>
        /// <param name="template">The template to load the schema information into.</param>
        protected abstract void LoadTemplate(ITemplate template);

        /// <summary>
        /// Adds a value to the collection of parameters, and a name to identify this parameter to queries in the DataProvider.
        /// </summary>
        /// <param name="name">The name to be associated with the supplied reference object. 
        /// Used to identify parameter collection object in query.</param>
        /// <param name="value">The object representing an Int32 value which is to be the content of the parameter.</param>
        public abstract void AddParameter(string name, object value);

        /// <summary>
        /// Adds a value to the collection of parameters, a name to identify this parameter to queries in the DataProvider,
        /// and the database datatype used to represent this value.
        /// </summary>
        /// <param name="name">The name to be associated with the supplied reference object. 
        /// Used to identify parameter collection object in query.</param>
        /// <param name="value">The object representing an Int32 value which is to be the content of the parameter.</param>
        /// <param name="dataType">Specifies what underlying data structure should store the parameter.</param>
        public abstract void AddParameter(string name, object value, DataType dataType);

        /// <summary>
        /// Creates a datatable without any rows that matches the structure represented by tableName.
        /// </summary>
        /// <param name="tableName">The name of the table to use.</param>
        /// <returns>A data table that matches the specifications in the tableName table.</returns>
        public abstract DataTable GetEmptyTable(string tableName);

        /// <summary>
        /// Initializes a database transaction.
        /// </summary>
        /// <returns>An IDbTransaction ojbect that represents this transaction.</returns>
        public abstract IDbTransaction BeginTransaction();

        /// <summary>
        /// Initializes a database transaction at the specified level in isolation.
        /// </summary>
        /// <param name="isolationLevel">Specifies what level of concurrency should be used for this transaction.</param>
        /// <returns>An IDbTransaction object that represents the transaction that was created.</returns>
        public abstract IDbTransaction BeginTransaction(IsolationLevel isolationLevel);

        /// <summary>
        /// Commits a transaction that was initiated by BeginTransaction().
        /// </summary>
        /// <exception cref="InvalidOperationException">A call to CommitTransaction was made without a call 
        /// to Begin Transaction being called first.</exception>
        public abstract void CommitTransaction();

        /// <summary>
        /// Undoes any changes made within the transaction block initiated with BeginTransaction().
        /// </summary>
        /// <exception cref="InvalidOperationException">A call to RollbackTransaction was made without a call 
        /// to Begin Transaction being called first.</exception>
        public abstract void RollbackTransaction();

        /// <summary>
        /// Gets a boolean that represents the connection state of the DataProvider.
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Gets a boolean that represents whether or not the current data source is in a transaction.
        /// </summary>
        public abstract bool IsInTransaction { get; }

        /// <summary>
        /// Performs a bulk insert into the database using a native database structure for holding elements.
        /// </summary>
        /// <param name="table">The table to use as the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table. 
        /// If SQL Server and useIds = true, the table must contain the correct identity value.</param>
        /// <param name="useIds">If SQL Server and true, specifies the value of the identity should be 
        /// from the data source. If false, a new identity value will be determined by the database.</param>
        protected abstract void BulkInsertBase(Table table, DataTable data, bool useIds);

        /// <summary>
        /// Returns a user object for the current user.
        /// </summary>
        /// <returns>The User instance for the user that is currently using the DataProvider.</returns>
        public abstract User GetCurrentUser();

        /// <summary>
        /// Returns a collection of user of users who have permission to use the current database.
        /// </summary>
        /// <returns>Users who have been granted access to the database.</returns>
        public abstract List<User> GetUsers();

        /// <summary>
        /// Returns a user that matches the login name that was passed as a parameter.
        /// </summary>
        /// <param name="userName">The login name of the user to get information on.</param>
        /// <returns>The user instance that represents the login name used as a parameter.</returns>
        public abstract User GetUser(string userName);

        /// <summary>
        /// Gives the user permissions to use the database.
        /// </summary>
        /// <param name="userName">The login name of the user to add to the list of users.</param>
        /// <param name="permission">The permissions the user should have to access the database.</param>
        public abstract void AddWindowsUser(string userName, Permission permission);

        /// <summary>
        /// Adds a new user with the ability to access the database.
        /// </summary>
        /// <param name="userName">The login name of the user to add.</param>
        /// <param name="password">The password for the user being added.</param>
        /// <param name="permission">The permissions the user should have to access the database.</param>
        /// <param name="options">Optional parameters needed by providers.</param>
        public abstract void AddUser(string userName, string password, Permission permission, params string[] options);

        /// <summary>
        /// Removes a user from the list of users with the ability to access the database.
        /// </summary>
        /// <param name="userName">The login name of the user to remove.</param>
        public abstract void DeleteUser(string userName);

        /// <summary>
        /// Updates the permissions for a user with the specified login name.
        /// </summary>
        /// <param name="userName">The login name of the user to modify.</param>
        /// <param name="permission">The bitwise combination of permissions to give the user.</param>
        public abstract void SetUserPermissions(string userName, Permission permission);

        /// <summary>
        /// Determines if a database object with the specified name exists within the data source.
        /// </summary>
        /// <param name="viewName">The name of the database object to search for.</param>
        public abstract bool ContainsDatabaseView(string viewName);

        /// <summary>
        /// Performs a bulk insert into the database using a native database structure for holding elements.
        /// </summary>
        /// <param name="table">The table to use as the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table. 
        /// If useIds, the table must contain the correct identity value.</param>
        /// <param name="useIds">If SQL Server and true, specifies the value of the identity should be 
        /// from the data source. If false, a new identity value will be determined by the database.</param>
        public void BulkInsert(Table table, DataTable data, bool useIds)
        {
            while (true)
            {
                try
                {
                    BulkInsertBase(table, data, useIds);
                    break;
                }
                catch (QueryTimeoutException qte)
                {
                    if (!AskToRetryQuery())
                    {
                        throw new OperationCanceledException("Bulk import canceled", qte);
                    }
                    continue;
                }
                catch (QueryPermissionException pe)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowErrorMessage(Resources.DatabasePermissionError);
                    }
                    throw new OperationCanceledException("Bulk import canceled", pe);
                }
            }
        }

        /// <summary>
        /// Performs a bulk insert into the database using a native database structure for holding elements.
        /// </summary>
        /// <param name="table">The table to use as the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table.</param>
        public void BulkInsert(Table table, DataTable data)
        {
            BulkInsert(table, data, false);
        }

        /// <summary>
        /// Gives a Windows user permissions to use the database.
        /// </summary>
        /// <param name="userName">The login name of the user.</param>
        /// <param name="isAdmin">True to grant administrative permission.</param>
        /// <param name="isReader">True to grant read permission.</param>
        /// <param name="isWriter">True to grant write permission.</param>
        public void AddWindowsUser(string userName, bool isAdmin, bool isReader, bool isWriter)
        {
            Permission permission = Permission.None;
            if (isAdmin)
            {
                permission = Permission.Admin;
            }
            if (isReader)
            {
                permission |= Permission.Read;
            }
            if (isWriter)
            {
                permission |= Permission.Write;
            }
            AddWindowsUser(userName, permission);
        }

        /// <summary>
        /// Allows derived providers to perform configuration. The base implementation does nothing.
        /// </summary>
        public virtual void Configure()
        {
        }

        /// <summary>
        /// Updates the permissions for a user with the specified login name.
        /// </summary>
        /// <param name="userName">The login name of the user to modify.</param>
        /// <param name="isAdmin">True to grant administrative permission.</param>
        /// <param name="isReader">True to grant read permission.</param>
        /// <param name="isWriter">True to grant write permission.</param>
        public void SetUserPermissions(string userName, bool isAdmin, bool isReader, bool isWriter)
        {
            Permission permission = Permission.None;
            if (isAdmin)
            {
                permission = Permission.Admin;
            }
            if (isReader)
            {
                permission |= Permission.Read;
            }
            if (isWriter)
            {
                permission |= Permission.Write;
            }
            SetUserPermissions(userName, permission);
        }

        /// <summary>
        /// Returns true if the DataProvider can be used to perform pagination queries.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Various databases support pagination. It doesn't need to be static to the provider, but static to all instances of the provider.")]
        public bool PaginationSupported
        {
            get
            {
                return m_paginationSupported;
            }
        }

        /// <summary>
        /// Specifies whether or not the data provider is capable of modifying constraints like primary keys and foreign keys.
        /// </summary>
        public virtual bool ConstraintModificationSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or Sets a boolean that determines whether the DataProvider throws an exception 
        /// when a timeout occurs, or raises an event for external handlers to determine what to do.
        /// </summary>
        public bool ThrowOnTimeout
        {
            get
            {
                return m_throwOnTimeOut;
            }
            
            set
            {
                m_throwOnTimeOut = value;
            }
        }

        /// <summary>
        /// Specifies a read-only list of string that represent the names of the tables required for the
        /// internal operations of the data provider.
        /// </summary>
        public List<string> InternalTablesNames
        {
            get
            {
                return m_InternalTablesNames;
            }
        }

        /// <summary>
        /// Gets or Sets a value in seconds that represents the delay between queries that the 
        /// data provider is allowed to initiate for certain operations.
        /// </summary>
        public int UpdateCheckDelay
        {
            get
            {
                return m_updateCheckDelay;
            }
            
            set
            {
                m_updateCheckDelay = value;
            }
        }

        /// <summary>
        /// Gets the representation of the database structure for use internally
        /// within the framework.
        /// </summary>
        public ITemplate Template
        {
            get
            {
                if (!IsConnected)
                {
                    throw new InvalidOperationException("Cannot retrieve template from a disconnected data provider. Call Connect() first.");
                }
                return m_template;
            }
        }

        /// <summary>
        /// Gets the database ID of the view that is being used by the data provider.
        /// </summary>
        public int ViewId
        {
            get
            {
                return m_viewId;
            }
        }

        /// <summary>
        /// Gets or sets a query string that is used to interact with the database.
        /// </summary>
        public string Sql
        {
            get
            {
                return m_sql;
            }
            set
            {
                m_sql = value;
            }
        }

        /// <summary>
        /// If the template is a file view template, it's got no base.
        /// </summary>
        public bool UseBaseTemplate
        {
            get
            {
                return m_templateType != TemplateType.FileView;
            }
        }

        /// <summary>
        /// Gets the collection of values that have been specified to a parameterized query.
        /// </summary>
        public IDataParameterCollection Parameters
        {
            get
            {
                return m_command.Parameters;
            }
        }

        /// <summary>
        /// Gets or sets the time, in seconds, that a command is allowed to run.
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                if (m_command == null)
                {
                    return 0;
                }
                return m_command.CommandTimeout;
            }
            set
            {
                if (m_command != null)
                {
                    m_command.CommandTimeout = value;
                }
            }
        }

        /// <summary>
        /// The user that initiated the connection to the datasource.
        /// </summary>
        protected User m_currentLogin;

        /// <summary>
        /// The number of pages the paginated query results contain.
        /// </summary>
        protected int m_pageCount;

        /// <summary>
        /// The total number of rows the pagination query results would contain if it wasn't limited to a specific page.
        /// </summary>
        protected int m_totalRowCount;

        /// <summary>
        /// The database command that is initialized when connecting to the data source.
        /// </summary>
        protected IDbCommand m_command;

        /// <summary>
        /// Identifies the protocl type used to communicate with the database.
        /// </summary>
        protected TemplateType m_templateType = TemplateType.View;

        /// <summary>
        /// Specifies whether pagination is supported using the queries native to the specific database provider.
        /// </summary>
        protected bool m_paginationSupported = true;

        /// <summary>
        /// The default schema to use to qualify the table names with
        /// </summary>
        protected string m_defaultSchema = string.Empty;
        /// <summary>
        /// Gets or sets a boolean that determines whether a messagebox will be presented to the user 
        /// when a query does not execute due to permissions.
        /// </summary>
        public bool ShowDefaultPermissionError { get; set; } = true;

        public const int NO_VIEW = -1;
        private const string PAGINATE_COLUMN = "PAGINATE_ROW_NUM";

        /// <summary>
        /// Creates a new instance of the DataProvider class.
        /// </summary>
        protected DataProvider()
        {
            m_template = new Template();
            m_InternalTablesNames = new List<string>();
            m_InternalTablesNames.Add("DatabaseProperty");
            m_InternalTablesNames.Add("ViewCategory");
            m_InternalTablesNames.Add("ViewField");
            m_InternalTablesNames.Add("ViewTable");
            m_InternalTablesNames.Add("ViewList");
            m_InternalTablesNames.Add("ViewListItem");
        }

        /// <summary>
        /// Performs a bulk insert into the database.
        /// </summary>
        /// <param name="table">The table to use to be the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table.</param>
        public void InsertData(Table table, DataTable data)
        {
            InsertData(table, data, false);
        }

        /// <summary>
        /// Performs a bulk insert into the database.
        /// </summary>
        /// <param name="table">The table to use to be the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table. 
        /// If true, the table must contain the correct identity value.</param>
        /// <param name="useIds">A boolean that specifies if the data inserted should contain the identity column of the table param.
        /// If false, the identity column values will be ignored and a new identity will be generated by the Data Source.</param>
        public virtual void InsertData(Table table, DataTable data, bool useIds)
        {
            if (data == null || data.Rows.Count <= 0 || table == null)
            {
                return;
            }

            DataRow issueReportingHelper = null;

            try
            {
                data.PrimaryKey = null;

                string sqlString = "INSERT INTO [{0}] ({1}) VALUES({2})";
                string cols = string.Empty;
                string values = string.Empty;


                Dictionary<DataColumn, Field> columnToFieldMap = new Dictionary<DataColumn, Field>();

                for (int count = 0; count < data.Columns.Count; count++)
                {
                    Field f = table.GetFieldByName(data.Columns[count].ColumnName);

                    if (f == null)
                    {
                        throw new InvalidOperationException("Cannot map datatable column '" + data.Columns[count].ColumnName + "' to a field in the '" + table.ToString() + "' table.");
                    }

                    columnToFieldMap.Add(data.Columns[count], f);

                    if (f.Identity && !useIds)
                    {
                        data.Columns.RemoveAt(count);
                        count--;
                    }
                }

                foreach (DataRow row in data.Rows)
                {
                    issueReportingHelper = row;
                    values = string.Empty;
                    cols = string.Empty;
                    for (int count = 0; count < data.Columns.Count; count++)
                    {
                        Field f = columnToFieldMap[data.Columns[count]];
                        if (f.Identity && !useIds)
                        {
                            continue;
                        }

                        if (row[count] != DBNull.Value)
                        {
                            string param = "@" + f.Name.Replace('(', '_').Replace(')', '_');
                            values += param + ", ";
                            cols += "[" + f.Name + "], ";

                            if (row[count].GetType() == typeof(DateTime))
                            {
                                row[count] = ((DateTime)row[count]).AddTicks(((DateTime)row[count]).Ticks % 10000000 * -1);
                            }
                            AddParameter(param, row[count], f.DataType);
                        }
                    }

                    values = values.Remove(values.Length - 2);
                    cols = cols.Remove(cols.Length - 2);

                    Sql = string.Format(sqlString, table.Name, cols, values);
                    ExecuteNonQuery();
                }
            }
            catch (QueryPermissionException)
            {
                throw;
            }
            catch (Exception exceptionDetail)
            {
                string message = "An error occured while inserting data in to the table " + table.Name + ".";
                if (issueReportingHelper != null)
                {
                    message += "\nData: " + string.Join(",", Array.ConvertAll(issueReportingHelper.ItemArray, x => x.ToString()));
                }
                throw new DataException(message + Environment.NewLine + exceptionDetail.Message, exceptionDetail);
            }
        }


        /// <summary>
        /// Performs a delete of rows in the datasource as specified by parameter data.
        /// </summary>
        /// <param name="table">Specifies what table the information is from.</param>
        /// <param name="data">A set of rows that are to be deleted. If the datatable 
        /// includes the primary key of a table, will preform matching on that object, otherwise
        /// will match entire row structure.</param>
        public virtual void DeleteData(Table table, DataTable data)
        {
            if (data == null || data.Rows.Count <= 0 || table == null)
            {
                return;
            }

            string sqlString = "DELETE FROM {0} WHERE {1}";
            string valuePair = string.Empty;

            var columnsToFieldsMap = new Dictionary<string, Field>();

            if (table.PrimaryKeyFields != null && table.PrimaryKeyFields.Count > 0)
            {
                for (int count = 0; count < data.Columns.Count; count++)
                {
                    Field f = table.GetFieldByName(data.Columns[count].ColumnName);

                    if (f != null && f.PartOfPrimaryKey == true)
                    {
                        columnsToFieldsMap.Add(data.Columns[count].ColumnName, f);
                    }
                }
            }
            else
            {
                for (int count = 0; count < data.Columns.Count; count++)
                {
                    Field f = table.GetFieldByName(data.Columns[count].ColumnName);

                    if (f.DataType != DataType.Image)
                    {
                        columnsToFieldsMap.Add(data.Columns[count].ColumnName, f);
                    }
                }
            }
            data.RejectChanges();

            foreach (DataRow row in data.Rows)
            {
                valuePair = string.Empty;
                foreach (var pair in columnsToFieldsMap)
                {
                    valuePair += "[" + pair.Value.Name + "] = @" + pair.Value.Name + " AND ";
                    AddParameter("@" + pair.Value.Name, row[pair.Key], pair.Value.DataType);
                }
                valuePair = valuePair.Remove(valuePair.Length - 5);

                Sql = string.Format(sqlString, table.Name, valuePair);
                ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Performs an update into the database.
        /// </summary>
        /// <param name="table">The table to use to be the base structure, needs to match the structure in data.</param>
        /// <param name="data">Holds the set of rows that need to be inserted into the table.</param>
        /// <exception cref="InvalidOperationException">Cannot update a table that has no primary key.</exception>
        /// <exception cref="InvalidOperationException">Cannot use a DataTable with less than one non-primary key field.</exception>
        public void UpdateData(Table table, DataTable data)
        {
            if (data == null || data.Rows.Count <= 0 || table == null)
            {
                return;
            }

            if (!table.HasPrimaryKey)
            {
                throw new InvalidOperationException("Cannot update table " + table.Name + ". It has no primary key");
            }

            var columnsToFieldsMap = new Dictionary<Field, DataColumn>();
            var nonPrimaryKeyColumns = new List<Field>();
            int primaryKeyFieldCount = 0;

            for (int count = 0; count < data.Columns.Count; count++)
            {
                Field f = table.GetFieldByName(data.Columns[count].ColumnName);

                if (f != null)
                {
                    columnsToFieldsMap.Add(f, data.Columns[count]);

                    if (f.PartOfPrimaryKey == true)
                    {
                        primaryKeyFieldCount++;
                    }
                    else
                    {
                        nonPrimaryKeyColumns.Add(f);
                    }
                }
            }

            if (nonPrimaryKeyColumns.Count == 0)
            {
                throw new InvalidOperationException("Data table must include at least one non-primary key field belonging to table " + table.Name + ".");
            }

            if (primaryKeyFieldCount != table.PrimaryKeyFields.Count)
            {
                throw new InvalidOperationException("Data table must include all fields belonging to table " + table.Name + " primary key.");
            }

            object[] updateValues = new object[nonPrimaryKeyColumns.Count];
            foreach (DataRow row in data.Rows)
            {
                for (int count = 0; count < nonPrimaryKeyColumns.Count; count++)
                {
                    updateValues[count] = row[columnsToFieldsMap[nonPrimaryKeyColumns[count]]];
                }

                Condition[] whereConditions = new Condition[table.PrimaryKeyFields.Count];
                for (int count = 0; count < table.PrimaryKeyFields.Count; count++)
                {
                    whereConditions[count] = Condition.Equal(table.PrimaryKeyFields[count], row[columnsToFieldsMap[table.PrimaryKeyFields[count]]]);
                }

                var updateQuery = Query.Update(nonPrimaryKeyColumns.ToArray(), updateValues).Where(whereConditions);
                ExecuteNonQuery(updateQuery);
            }
        }

        /// <summary>
        /// Performs an insert into the database.
        /// </summary>
        /// <param name="category">The category to add the the view table.</param>
        /// <exception cref="InvalidOperationException">Thrown when no view is loaded or the category already has a record.</exception>
        public void AddViewCategoryRecord(Category category)
        {
            if (ViewId == NO_VIEW)
            {
                throw new InvalidOperationException("You cannot create a category without having a view");
            }

            if (category == null)
            {
                throw new ArgumentException("category", "Cannot add a null category to the data provider.");
            }

            if (category.Id != -1)
            {
                throw new InvalidOperationException(string.Format("Cannot create a record for a category ({0}:{1}) that already exists.", category.Name, category.Id));
            }

            string sqlString = "INSERT INTO [{0}] ({1}) VALUES({2})";
            StringBuilder cols = new StringBuilder("[Name], [Order], [View_Id], [Visible], [Description]");
            StringBuilder values = new StringBuilder("@Name, @Order, @ViewId, @Visible, @Description");

            Sql = string.Format(sqlString, "ViewCategory", cols, values);

            AddParameter("@Name", category.Name, DataType.String);
            AddParameter("@Order", category.Order, DataType.Integer);
            AddParameter("@ViewId", ViewId, DataType.Integer);
            AddParameter("@Visible", category.Visible, DataType.Boolean);

            if (string.IsNullOrWhiteSpace(category.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", category.Description, DataType.String);
            }

            if (ExecuteNonQuery() > 0)
            {
                AutoUpdateLastModified();
                sqlString = "SELECT [Id] FROM [{0}] where [Name] = @Name and [View_Id] = @ViewId";
                Sql = string.Format(sqlString, "ViewCategory");

                AddParameter("@Name", category.Name, DataType.String);
                AddParameter("@ViewId", ViewId, DataType.Integer);

                object result = ExecuteScalar();

                if (result == null)
                {
                    throw new System.NullReferenceException("DataProvider.AddCategory - reading id from ViewCategory returned null");
                }

                category.Id = Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// Deletes the view category record.
        /// </summary>
        /// <param name="category">Category.</param>
        public void DeleteViewCategoryRecord(Category category)
        {
            if (category == null)
            {
                throw new ArgumentException("category", "Cannot delete a null category from the data provider.");
            }

            DeleteViewCategoryRecord(category.Id);
        }

        /// <summary>
        /// Deletes the view category record.
        /// </summary>
        /// <param name="categoryId">Category id.</param>
        public void DeleteViewCategoryRecord(int categoryId)
        {
            if (ViewId == NO_VIEW)
            {
                throw new InvalidOperationException("Cannot delete category if you don't have a view");
            }

            // Used to make sure the template tables are assigned to the default Template.Tables
            Sql = "UPDATE [ViewTable] SET [ViewCategory_Id] = @DefaultViewCategory_Id WHERE [ViewCategory_Id] = @ViewCategory_Id";
            AddParameter("@DefaultViewCategory_Id", Template.DefaultCategory.Id, DataType.Integer);
            AddParameter("@ViewCategory_Id", categoryId, DataType.Integer);
            ExecuteNonQuery();

            Sql = "DELETE FROM [ViewCategory] WHERE [Id] = @Id";
            AddParameter("@Id", categoryId, DataType.Integer);
            ExecuteNonQuery();
            AutoUpdateLastModified();
        }

        /// <summary>
        /// Updates the view category record.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when the category being updated
        /// does not belong to a specified View.</exception>
        /// <exception cref="ArgumentNullException">If category is not defined.</exception>
        /// <param name="category">Category.</param>
        public void UpdateViewCategoryRecord(Category category)
        {
            if (ViewId == NO_VIEW)
            {
                throw new InvalidOperationException("Cannot update category if you don't have a view");
            }
            if (category == null)
            {
                throw new ArgumentNullException("category", "Cannot update a null category to the data provider.");
            }

            string sqlString = "UPDATE [{0}] SET {1} WHERE {2}";
            string values = "[Name] = @Name, [Order] = @Order, [Visible] = @Visible, [Description] = @Description";
            string query = "[Id] = @Id";

            Sql = string.Format(sqlString, "ViewCategory", values, query);

            AddParameter("@Name", category.Name, DataType.String);
            AddParameter("@Order", category.Order, DataType.Integer);
            AddParameter("@Visible", category.Visible, DataType.Boolean);
            if (string.IsNullOrWhiteSpace(category.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", category.Description, DataType.String);
            }

            AddParameter("@Id", category.Id, DataType.Integer);
            ExecuteNonQuery();
            AutoUpdateLastModified();
        }

        /// <summary>
        /// Sets the category to representative of the Template.Tables collection.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if attempt is made to set new default when
        /// the provider doesn't have a view applied.</exception>
        /// <param name="newDefaultCategory">New default category.</param>
        public void SetNewViewDefaultCategory(Category newDefaultCategory)
        {
            if (ViewId == NO_VIEW)
            {
                throw new InvalidOperationException("Cannot set new default category if you don't have a view");
            }

            string sqlString = "UPDATE [{0}] SET [Default] = @Default WHERE [View_Id] = @ViewId";
            Sql = string.Format(sqlString, "ViewCategory");

            AddParameter("@Default", false, DataType.Boolean);
            AddParameter("@ViewId", ViewId, DataType.Integer);
            if (ExecuteNonQuery() > 0)
            {
                foreach (Category cat in Template.Categories)
                {
                    cat.IsDefault = false;
                }
            }

            sqlString = "UPDATE [{0}] SET [Default] = @Default WHERE [Id] = @Id";
            Sql = string.Format(sqlString, "ViewCategory");

            AddParameter("@Default", true, DataType.Boolean);
            AddParameter("@Id", newDefaultCategory.Id, DataType.Integer);

            if (ExecuteNonQuery() > 0)
            {
                newDefaultCategory.IsDefault = true;
            }
        }

        /// <summary>
        /// Adds a new table, and its field, to the ViewTable table.
        /// </summary>
        /// <param name="table">The Table to add.</param>
        /// <param name="targetCategory">The category to add the table to; if null, the table's own category is used.</param>
        /// <exception cref="ArgumentException">Cannot add a null table.</exception>
        public void AddViewTableRecord(Table table, Category targetCategory = null)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (table == null)
            {
                throw new ArgumentException("table", "Cannot add a null table to the data provider.");
            }

            if (ViewTableRecordExists(table))
            {
                UpdateViewTableRecord(table);
                return;
            }


            string sqlString = "INSERT INTO [{0}] ({1}) VALUES({2})";
            StringBuilder cols = new StringBuilder("[ViewCategory_id], [Name], [Order], [Alias], [Visible], [Description]");
            StringBuilder values = new StringBuilder("@ViewCategory_id, @Name, @Order, @Alias, @Visible, @Description");

            Sql = string.Format(sqlString, "ViewTable", cols, values);

            // preference is to use the category of the table as it currently exists.
            // This is used for upgrading the database and adding a new table.
            int targetCategoryId = targetCategory == null ? table.Category.Id : targetCategory.Id;

            AddParameter("@ViewCategory_id", targetCategoryId, DataType.Integer);
            AddParameter("@Name", table.Name, DataType.String);
            AddParameter("@Order", table.Order, DataType.Integer);

            if (string.IsNullOrWhiteSpace(table.Alias))
            {
                AddParameter("@Alias", table.Name, DataType.String);
            }
            else
            {
                AddParameter("@Alias", table.Alias, DataType.String);
            }

            AddParameter("@Visible", table.Visible, DataType.Boolean);

            if (string.IsNullOrWhiteSpace(table.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", table.Description, DataType.String);
            }

            if (ExecuteNonQuery() > 0)
            {
                // get the id that we need to add the fields.
                Sql = "SELECT [Id] FROM [ViewTable] where [name] = @Name and ViewCategory_id = @ViewCategory_id";

                AddParameter("@Name", table.Name, DataType.String);
                AddParameter("@ViewCategory_id", targetCategoryId, DataType.Integer);

                object result = ExecuteScalar();

                if (result == null)
                {
                    throw new System.NullReferenceException("DataProvider.AddViewTableRecord - reading id from ViewTable returned null");
                }

                // this pertains to the ID of the record, rather than the ID of the underlying database object.
                table.Id = Convert.ToInt32(result);
            }

            foreach (Field field in table.Fields)
            {
                AddViewFieldRecord(field);
            }
        }

        /// <summary>
        /// Adds the table.
        /// </summary>
        /// <exception cref="ArgumentNullException">If attempt is made to add a null Table.</exception>
        /// <param name="table">Table.</param>
        public void AddTable(Table table)
        {
            AddTable(table, true);
        }

        /// <summary>
        /// Adds the table.
        /// </summary>
        /// <exception cref="ArgumentNullException">If attempt is made to add a null Table.</exception>
        /// <param name="table">Table.</param>
        /// <param name="applyView">If set to <c>true</c>, reload template.</param>
        public void AddTable(Table table, bool applyView)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the data provider.");
            }

            Logger.LogVerbose(string.Format("Creating new table '{0}'", table.Name));
            Sql = BuildAddTableQuery(table);
            try
            {
                ExecuteNonQuery();
                AutoUpdateLastModified();
            }
            catch
            {
                table.PrimaryKeyName = string.Empty;
                throw;
            }

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Updates the view record of the table; if there is no record then it creates a new one.
        /// </summary>
        /// <param name="table">Table object</param>
        public void UpdateViewTableRecord(Table table)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot update a null table to the data provider.");
            }

            if (table.Id == -1)
            {
                AddViewTableRecord(table, table.Category);
                return;
            }

            Sql = @"UPDATE [ViewTable] SET [ViewCategory_Id] = @ViewCategory_Id, [Name] = @Name, [Order] = @Order, [Alias] = @Alias, [Visible] = @Visible, 
                    [Description] = @Description WHERE [id] = @Id";

            AddParameter("@ViewCategory_Id", table.Category.Id, DataType.Integer);
            AddParameter("@Name", table.Name, DataType.String);
            AddParameter("@Order", table.Order, DataType.Integer);

            if (string.IsNullOrWhiteSpace(table.Alias))
            {
                AddParameter("@Alias", table.Name, DataType.String);
            }
            else
            {
                AddParameter("@Alias", table.Alias, DataType.String);
            }

            AddParameter("@Visible", table.Visible, DataType.Boolean);

            if (string.IsNullOrWhiteSpace(table.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", table.Description, DataType.String);
            }

            AddParameter("@Id", table.Id, DataType.Integer);

            ExecuteNonQuery();
            AutoUpdateLastModified();
        }

        /// <summary>
        /// Renames the table specified by parameter table to the name specified by newName.
        /// </summary>
        /// <param name="table">The table to rename.</param>
        /// <param name="newName">The new name of the table.</param>
        public void RenameTable(Table table, string newName)
        {
            RenameTable(table, newName, true);
        }

        /// <summary>
        /// Renames the table specified by parameter table to the name specified by newName.
        /// </summary>
        /// <param name="table">Table.</param>
        /// <param name="newName">New name.</param>
        /// <param name="applyView">If set to <c>true</c> update template.</param>
        public virtual void RenameTable(Table table, string newName, bool applyView)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the data provider.");
            }

            Sql = BuildRenameTableQuery(table, newName);
            ExecuteNonQuery();
            table.Name = newName;
            // Reset the realOriginalName
            table.OriginalName = newName;

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Update the Alias in viewTable, if there is no record then it creates a new one
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="newAlias">New alias</param>
        public void RenameTableAlias(Table table, string newAlias)
        {
            RenameTableAlias(table, newAlias, true);
        }

        /// <summary>
        /// Update the Alias in viewTable, if there is no record then it creates a new one
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="newAlias">New alias</param>
        /// <param name="applyView">Informs the DataProvider if the template should be refreshed after executing 
        /// the query or not. True to refresh, false to not.</param>
        public void RenameTableAlias(Table table, string newAlias, bool applyView)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the data provider.");
            }

            if (!m_template.Tables.Contains(table))
            {
                throw new ArgumentException("table", "Cannot rename table alias of a table that does not exist in the data provider.");
            }

            table.Alias = newAlias;
            if (table.Id <= 0)
            {
                AddViewTableRecord(table);
            }
            else
            {
                UpdateViewTableRecord(table);
            }

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Update the Description in viewTable.
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="newDescription">New description</param>
        public void RenameTableDescription(Table table, string newDescription)
        {
            RenameTableDescription(table, newDescription, true);
        }

        /// <summary>
        /// Update the Description in viewTable
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="newDescription">New name</param>
        /// <param name="applyView">Set to true to reload the template, set to false to not reload template</param>
        public void RenameTableDescription(Table table, string newDescription, bool applyView)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the data provider.");
            }

            if (!m_template.Tables.Contains(table))
            {
                throw new ArgumentException("table", "Cannot rename table Description of a table that does not exist in the data provider.");
            }

            table.Description = newDescription;
            UpdateViewTableRecord(table);

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Adds the foreign key.
        /// </summary>
        /// <param name="table">Table.</param>
        public void AddForeignKeys(Table table)
        {
            AddForeignKeys(table, true);
        }

        /// <summary>
        /// Adds the foreign key.
        /// </summary>
        /// <param name="table">Table.</param>
        /// <param name="applyView">If set to <c>true</c> update template.</param>
        public virtual void AddForeignKeys(Table table, bool applyView)
        {
            if (table == null || table.ForeignKeys.Count == 0)
            {
                return;
            }

            Logger.LogVerbose(string.Format("Adding foreign keys for table '{0}'", table.Name));

            Sql = BuildAddForeignKeysQuery(table);
            ExecuteNonQuery();

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Adds the unique key.
        /// </summary>
        /// <exception cref="ArgumentNullException">If uniqueKey parameter is null.</exception>
        /// <param name="uniqueKey">Unique key.</param>
        /// <param name="updateTemplate">If set to <c>true</c> update template.</param>
        public virtual void AddUniqueKey(UniqueKey uniqueKey, bool updateTemplate = true)
        {
            if (uniqueKey == null)
            {
                throw new ArgumentNullException("Cannot add a null unique key");
            }

            Sql = BuildAddUniqueKeyQuery(uniqueKey);
            try
            {
                ExecuteNonQuery();
                AutoUpdateLastModified();

                if (updateTemplate)
                {
                    ReloadTemplate();
                }
                else
                {
                    uniqueKey.Table.AddUniqueKey(uniqueKey);
                }
            }
            catch
            {
                uniqueKey.Name = string.Empty;
                throw;
            }
        }

        /// <summary>
        /// Adds the foreign key.
        /// </summary>
        /// <exception cref="ArgumentNullException">If the foreignKey parameter is null.</exception>
        /// <exception cref="InvalidOperationException">If reference field or fields doesn't have
        /// a unique index.</exception>
        /// <param name="foreignKey">Foreign key.</param>
        /// <param name="applyView">If set to <c>true</c> update template.</param>
        public virtual void AddForeignKey(ForeignKey foreignKey, bool applyView = true)
        {
            if (foreignKey == null)
            {
                throw new ArgumentNullException("Cannot add null Foreign Key");
            }

            Logger.LogVerbose(string.Format("Adding foreign key - {0}", foreignKey.ToString()));
            if (foreignKey.ReferencedFieldsHasUniqueIndex() == false)
            {
                string referencedFields = string.Empty;

                foreach (Field field in foreignKey.ReferencedFields)
                {
                    referencedFields += field.Name + ",";
                }
                referencedFields = referencedFields.TrimEnd(',', ' ');

                throw new InvalidOperationException(string.Format("Cannot create Foreign Key. Referenced field(s) '{0}' of table '{1}' must have a unique index", referencedFields, foreignKey.ReferencedTable.Name));
            }

            Sql = BuildAddForeignKeyQuery(foreignKey);
            try
            {
                ExecuteNonQuery();
                AutoUpdateLastModified();

                if (applyView)
                {
                    ReloadTemplate();
                }
                else
                {
                    foreignKey.ReferencingTable.AddForeignKey(foreignKey);
                }
            }
            catch
            {
                foreignKey.ForeignKeyName = string.Empty;
                throw;
            }
        }

        /// <summary>
        /// Removes the foreign key.
        /// </summary>
        /// <param name="foreignKey">Foreign key.</param>
        /// <param name="applyView">If set to <c>true</c> update template.</param>
        public virtual void RemoveForeignKey(ForeignKey foreignKey, bool applyView = true)
        {
            RemoveForeignKey(foreignKey, applyView, false);
        }

        /// <summary>
        /// Removes the foreign key.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when null Foreign key is passed in.</exception>
        /// <exception cref="ArgumentNullException">Thrown when foreign key does not have a referencing table, or when foreign key does not have a name.</exception>
        /// <exception cref="InvalidOperationException">Cannot remove foreign key of required table.</exception>
        /// <param name="foreignKey">Foreign key.</param>
        /// <param name="updateTemplate">If set to <c>true</c> update template.</param>
        /// <param name="overrideRequirement">If set to <c>true</c> override required table requirement.</param>
        protected void RemoveForeignKey(ForeignKey foreignKey, bool updateTemplate, bool overrideRequirement)
        {
            if (foreignKey == null)
            {
                throw new ArgumentNullException("Cannot remove null Foreign Key");
            }

            if (foreignKey.ReferencingTable == null)
            {
                throw new ArgumentNullException("Cannot delete foreign key. referencing table not defined in object");
            }

            if (foreignKey.IsRequired == true && overrideRequirement == false)
            {
                throw new InvalidOperationException("Cannot remove foreign key of required table");
            }

            // Use this check because this will fail for DataProviders that might not name
            // foreign keys. Maybe a flag would work or a more specific exception?
            if (string.IsNullOrWhiteSpace(foreignKey.ForeignKeyName))
            {
                throw new ArgumentNullException("Cannot delete foreign key with unknown name");
            }

            Sql = string.Format("ALTER TABLE [{0}] DROP CONSTRAINT {1}", foreignKey.ReferencingTable.Name, foreignKey.ForeignKeyName);
            ExecuteNonQuery();
            AutoUpdateLastModified();
            if (updateTemplate)
            {
                ReloadTemplate();
            }
            else
            {
                foreignKey.ReferencingTable.RemoveForeignKey(foreignKey);
            }
        }

        /// <summary>
        /// Removes the unique key.
        /// </summary>
        /// <param name="uniqueKey">Unique key.</param>
        /// <param name="updateTemplate">If set to <c>true</c> update template.</param>
        public virtual void RemoveUniqueKey(UniqueKey uniqueKey, bool updateTemplate = true)
        {
            RemoveUniqueKey(uniqueKey, updateTemplate, false);
        }

        /// <summary>
        /// Removes the unique key.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when null Unique key is passed in.</exception>
        /// <exception cref="ArgumentNullException">Thrown when unique key does not have a referencing table, or when unique key does not have a name.</exception>
        /// <exception cref="InvalidOperationException">Cannot remove unique key of required table.</exception>
        /// <param name="uniqueKey">Unique key.</param>
        /// <param name="updateTemplate">If set to <c>true</c> update template.</param>
        /// <param name="overrideRequirement">If set to <c>true</c> override requirement.</param>
        protected void RemoveUniqueKey(UniqueKey uniqueKey, bool updateTemplate, bool overrideRequirement)
        {
            if (uniqueKey == null)
            {
                throw new ArgumentNullException("Cannot remove null unique key.");
            }

            if (uniqueKey.Table == null)
            {
                throw new ArgumentNullException("Cannot delete unique key. The table is null.");
            }

            if (uniqueKey.Table.Required == true && overrideRequirement == false)
            {
                throw new InvalidOperationException("Cannot remove unique key of required table");
            }

            // Use this check because this will fail for DataProviders that might not name
            // foreign keys. Maybe a flag would work or a more specific exception?
            if (string.IsNullOrWhiteSpace(uniqueKey.Name))
            {
                throw new ArgumentNullException("Cannot delete unique key with unknown name");
            }

            Sql = string.Format("ALTER TABLE [{0}] DROP CONSTRAINT {1}", uniqueKey.Table.Name, uniqueKey.Name);
            ExecuteNonQuery();
            AutoUpdateLastModified();
            if (updateTemplate)
            {
                ReloadTemplate();
            }
            else
            {
                uniqueKey.Table.RemoveUniqueKey(uniqueKey);
            }
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        /// <exception cref="ArgumentNullException">If the table being deleted is null.</exception>
        /// <exception cref="ArgumentException">Thrown when attempting to delete a table
        /// that is not allower to be removed.</exception>
        /// <param name="table">Table.</param>
        public void DeleteTable(Table table)
        {
            DeleteTable(table, true);
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        /// <exception cref="ArgumentNullException">If the table being deleted is null.</exception>
        /// <exception cref="ArgumentException">Thrown when attempting to delete a table
        /// that is not allower to be removed.</exception>
        /// <param name="table">Table.</param>
        public void DeleteTable(Table table, bool applyView)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot delete null table");
            }

            if (table.Required == true)
            {
                throw new ArgumentException(string.Format("Cannot delete required table [{0}]", table.Alias), table.Alias);
            }

            Sql = BuildDeleteTableQuery(table);
            ExecuteNonQuery();
            AutoUpdateLastModified();

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Deletes the delete view table record.
        /// </summary>
        /// <param name="viewTableId">View table identifier.</param>
        public void DeleteViewTableRecord(int viewTableId)
        {
            Sql = @"DELETE FROM [ViewField] WHERE [ViewTable_Id] = @Id";
            AddParameter("@Id", viewTableId, DataType.Integer);
            ExecuteNonQuery();
            Sql = @"DELETE FROM [ViewTable] WHERE [Id] = @Id";
            AddParameter("@Id", viewTableId, DataType.Integer);
            ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes the view table record of the table. Does nothing if no view is loaded.
        /// </summary>
        /// <param name="table">Table.</param>
        public void DeleteViewTableRecord(Table table)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            DeleteViewTableRecord(table.Id);
        }

        private bool TablePrimaryKeyNeedsUpdate(Table table, List<Field> newPrimaryKey)
        {
            if (newPrimaryKey != null && table.PrimaryKeyFields.Count == newPrimaryKey.Count)
            {
                var oldKey = table.PrimaryKeyFields.ToList();

                bool different = false;

                foreach (Field field in newPrimaryKey)
                {
                    if (oldKey.Contains(field) == false)
                    {
                        different = true;
                        break;
                    }
                }
                return (different);
            }

            return true;
        }

        /// <summary>
        /// Removes the duplicated records.
        /// This will use identity column to remove duplicated records, but there is no way to control 
        /// which duplicated row will be keep, it will keep the duplicated row with the higher identity value,
        /// so it is very important to make sure that sort data first.
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="key">List of the fields that need to remove duplicates</param>
        public virtual void RemoveDuplicatedRecords(Table table, List<Field> key)
        {
            string keyStatement = string.Empty;
            foreach (Field field in key)
            {
                keyStatement += "[" + field.Name + "],";
            }
            keyStatement = keyStatement.TrimEnd(',');

            //search Identity column
            Field pk = table.Fields.Where(oo => oo.Identity).FirstOrDefault();

            bool createdColumn = false;

            if (pk == null)
            {
                createdColumn = true;

                string fieldName = "field_" + Guid.NewGuid().ToString().Replace("-", "");
                pk = table.AddNewField(fieldName, DataType.BigInteger);
                pk.Identity = true;
                pk.Nullable = false;

                this.AddField(pk, false);
            }

            try
            {

                Sql = string.Format(" DELETE FROM [{0}]  WHERE [{1}] NOT IN (  SELECT MAX([{1}])   FROM [{0}]   GROUP BY {2}) ",
                            table.Name, pk.Name, keyStatement);

                ExecuteNonQuery();
            }
            finally
            {
                if (createdColumn)
                {
                    this.DeleteField(pk, false);
                }
            }
        }

        /// <summary>
        /// Check if the table has duplicated records
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="Key">List of the fields that need to check duplicates</param>
        /// <returns>True:if there is duplicated data, there is no duplicated data</returns>
        public bool HasDuplicatedRecords(Table table, List<Field> Key)
        {
            string keyStatement = string.Empty;
            foreach (Field field in Key)
            {
                keyStatement += "[" + field.Name + "],";
            }
            keyStatement = keyStatement.TrimEnd(',');

            Sql = "SELECT " + keyStatement + ", COUNT(*) as [TotalCount] FROM [" + table.Name + "] GROUP BY " + keyStatement + " HAVING COUNT(*) > 1";

            DataTable result = ExecuteDataTable();

            if (result != null && result.Rows.Count > 0 && !String.IsNullOrWhiteSpace(result.Rows[0][0].ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether there is any record that references the specifed
        /// table object. If the item exist in the dataprovider, the table.Id will be
        /// updated to the value in the dataprovider.
        /// </summary>
        /// <param name="table">Table.</param>
        /// <returns>True if the specified table exists in the dataprovider; otherwise, False.</returns>
        /// <exception cref="ArgumentNullException">Table parameter is null.</exception>
        public bool ViewTableRecordExists(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot check if a null table exists in the data provider.");
            }

            Sql = string.Format(@"SELECT [{0}] FROM [{1}] WHERE [name] = @TableName AND [{2}]
                    IN (SELECT [{3}] FROM [{4}] WHERE [{5}] = {6})",
                    "Id", "ViewTable", "ViewCategory_Id", "Id", "ViewCategory", "View_Id", ViewId);

            AddParameter("@TableName", table.Name, DataType.String);

            DataTable result = ExecuteDataTable();
            if (result.Rows.Count == 0)
            {
                return false;
            }

            if (table.Id == -1)
            {
                table.Id = Convert.ToInt32(result.Rows[0][0]);
            }

            return (true);

        }

        /// <summary>
        /// Updates primary key information in the current template corresponding
        /// to the specified Table instnace.
        /// </summary>
        /// <param name="table">The Table whoes primary key needs to be updated.</param>
        /// <param name="newPrimaryKey">The new primary key if any; otherwise Null.</param>
        /// <param name="removeDuplicatedRows">Whether or not to remove duplicated rows even if the 
        /// table contains duplicated records that are going to violate the new primary key that is 
        /// specified.</param>
        /// <exception cref="ArgumentNullException">Table object cannot be null</exception>
        /// <exception cref="InvalidOperationException">1. Primary key cannonot be updated if the table is required
        /// 2. The specific primary key is nullable
        /// 3. The table has duplicate rows</exception>
        public void UpdateTablePrimaryKey(Table table, List<Field> newPrimaryKey, bool removeDuplicatedRows = false)
        {
            if (table == null)
            {
                throw new ArgumentNullException("Cannot update the primary key of a null table.");
            }
            newPrimaryKey = newPrimaryKey ?? new List<Field>();
            if (TablePrimaryKeyNeedsUpdate(table, newPrimaryKey))
            {
                if (table.Required == true)
                {
                    throw new ArgumentException(string.Format("The table {0} is required and the primary key cannot be changed.", table.Alias), table.Alias);
                }

                foreach (Field field in newPrimaryKey)
                {
                    if (field.Nullable)
                    {
                        throw new InvalidOperationException("A nullable field cannot be the primary key.");
                    }
                }

                string referencingTables = string.Empty;
                if (table.IsPKUsedAsFKToAnotherTable(out referencingTables))
                {
                    throw new InvalidOperationException(string.Format("The primary key this table is referenced by {0} and cannot be changed. Remove the reference first.", referencingTables));
                }
                else
                {
                    if (newPrimaryKey.Count > 0 && HasDuplicatedRecords(table, newPrimaryKey))
                    {
                        if (removeDuplicatedRows == false)
                        {
                            throw new InvalidOperationException("Changing the primary key would create duplicate keys. Remove the duplicate records first.");
                        }

                        RemoveDuplicatedRecords(table, newPrimaryKey);
                    }

                    string pkName = RunUpdatePrimaryKey(table, newPrimaryKey);
                    table.PrimaryKeyName = pkName;
                    table.SetPrimaryKey(newPrimaryKey.ToArray());
                }

            }
        }


        /// <summary>
        /// Drops original primary key and add new primary key
        /// </summary>
        /// <param name="table">target table</param>
        /// <param name="newPrimaryKey">new primary key field list</param>
        /// <returns>new primary key name</returns>
        protected virtual string RunUpdatePrimaryKey(Table table, List<Field> newPrimaryKey)
        {
            string keyName = string.Empty;

            bool implicitTransaction = !IsInTransaction;

            try
            {
                if (implicitTransaction)
                {
                    BeginTransaction();
                }

                if (table.PrimaryKeyFields != null && table.PrimaryKeyFields.Count > 0 && !string.IsNullOrWhiteSpace(table.PrimaryKeyName))
                {
                    // first go and remove the old key.
                    Sql = " ALTER TABLE [" + table.Name + "] DROP CONSTRAINT " + table.PrimaryKeyName;
                    ExecuteNonQuery();
                }

                if (newPrimaryKey != null && newPrimaryKey.Count > 0)
                {

                    string keyStatement = string.Empty;
                    foreach (Field field in newPrimaryKey)
                    {
                        keyStatement += "[" + field.Name + "],";
                        keyName += field.Name + "_";
                    }
                    keyName = keyName.TrimEnd('_');
                    keyName = "PK_" + table.Name + "_" + keyName;

                    // Keep the constraint name at most 50 characters.
                    if (keyName.Length > 50)
                    {
                        keyName = "PK_" + Guid.NewGuid().ToString().Replace("-", "");
                    }

                    keyStatement = keyStatement.TrimEnd(',');

                    Sql = " ALTER TABLE [" + table.Name + "]  ADD CONSTRAINT " + keyName + " PRIMARY KEY (" + keyStatement + ")";
                    ExecuteNonQuery();
                }

                if (implicitTransaction)
                {
                    CommitTransaction();
                }
            }
            catch (Exception)
            {
                if (implicitTransaction)
                {
                    RollbackTransaction();
                }
                throw;
            }

            return keyName;
        }

        /// <summary>
        /// Adds a new field to the table specified by parameter field.
        /// </summary>
        /// <param name="field">A field instance that contains information corresponding to
        /// the field to add.</param>
        /// <exception cref="ArgumentNullException">If the field parameter is null.</exception>
        public void AddField(Field field)
        {
            AddField(field, true);
        }

        /// <summary>
        /// Adds a new field to the table specified by parameter field.
        /// </summary>
        /// <param name="field">A field instance that contains information corresponding to
        /// the field to add.</param>
        /// <param name="applyView">Whether or not to update the template to reflect the change.</param>
        /// <exception cref="ArgumentNullException">If the field parameter is null.</exception>
        public void AddField(Field field, bool applyView)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field", "Cannot add a null field to a table");
            }

            Sql = BuildAddFieldQuery(field);
            ExecuteNonQuery();
            AutoUpdateLastModified();

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Adds the view field.
        /// </summary>
        /// <exception cref="ArgumentNullException">If field is null.</exception>
        /// <exception cref="InvalidOperationException">If the parent table has no view record.</exception>
        /// <param name="field">Field.</param>
        /// <remarks>If the field's parent table doesn't exist in the database, then this method will thrown an InvalidOperationException.</remarks>
        public void AddViewFieldRecord(Field field)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (field == null)
            {
                throw new ArgumentNullException("field", "Cannot add a null field");
            }

            if (field.Table.Id == -1)
            {
                throw new InvalidOperationException("Cannot add view information for field - parent table information is missing.");
            }

            if (ViewFieldRecordExists(field))
            {
                UpdateViewFieldRecordForAllViews(field);
                return;
            }

            string sqlString = "INSERT INTO [{0}] ({1}) VALUES({2})";
            StringBuilder cols = new StringBuilder("[Name], [Order], [ViewTable_Id], [Alias], [Visible], [Hyperlink], [Description], [UnitId], [DisplayFormat], [ViewList_Id], [ListRequired]");
            StringBuilder values = new StringBuilder("@Name, @Order, @ViewTable_Id, @Alias, @Visible, @Hyperlink, @Description, @UnitId, @DisplayFormat, @ViewList_Id, @ListRequired ");

            Sql = string.Format(sqlString, "ViewField", cols, values);

            AddParameter("@Name", field.Name, DataType.String);
            AddParameter("@Order", field.Order, DataType.Integer);
            AddParameter("@ViewTable_Id", field.Table.Id, DataType.Integer);

            if (string.IsNullOrWhiteSpace(field.Alias))
            {
                AddParameter("@Alias", field.Name, DataType.String);
            }
            else
            {
                AddParameter("@Alias", field.Alias, DataType.String);
            }

            AddParameter("@Visible", field.Visible, DataType.Boolean);
            AddParameter("@Hyperlink", field.Hyperlink, DataType.Boolean);

            if (string.IsNullOrWhiteSpace(field.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", field.Description, DataType.String);
            }

            AddParameter("@UnitId", field.UnitId, DataType.Integer);

            if (string.IsNullOrWhiteSpace(field.DisplayFormat))
            {
                AddParameter("@DisplayFormat", System.DBNull.Value);
            }
            else
            {
                AddParameter("@DisplayFormat", field.DisplayFormat, DataType.String);
            }

            if (field.ListId.HasValue)
            {
                AddParameter("@ViewList_Id", field.ListId.Value, DataType.Integer);
            }
            else
            {
                AddParameter("@ViewList_Id", System.DBNull.Value);
            }

            AddParameter("@ListRequired", field.ListStyle, DataType.Integer);

            ExecuteNonQuery();
            AutoUpdateLastModified();

            sqlString = "SELECT [Id] FROM [{0}] where [name] = @Name and ViewTable_id = @ViewTable_id";
            Sql = string.Format(sqlString, "ViewField");

            AddParameter("@Name", field.Name, DataType.String);
            AddParameter("@ViewTable_id", field.Table.Id, DataType.Integer);

            object result = ExecuteScalar();
            if (result == null)
            {
                throw new System.NullReferenceException("DataProvider.AddViewFieldRecord - reading id from ViewTable returned null");
            }

            field.Id = Convert.ToInt32(result);
        }

        /// <summary>
        /// Determines whether the field has a view record.
        /// </summary>
        /// <param name="field">Field.</param>
        /// <returns><c>true</c> if this instance view field record exists the specified field; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">If the field is null.</exception>
        public bool ViewFieldRecordExists(Field field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field", "Cannot check if a null field exists in the data provider.");
            }

            if (field.Table.Id == -1 || field.Id == -1)
            {
                return false;
            }

            Sql = "SELECT count(*) FROM [ViewField] WHERE [Name] = @Name AND [ViewTable_Id] = @ViewTable_id";

            AddParameter("@Name", field.OriginalName, DataType.String);
            AddParameter("@ViewTable_id", field.Table.Id, DataType.Integer);

            object result = ExecuteScalar();
            if (result != null && Convert.ToInt32(result) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the Field information specified in the parameter for the view that is currently loaded into the data provider.
        /// </summary>
        /// <param name="field">The field whose information should be updated to match its current property values.</param>
        /// <exception cref="ArgumentNullException">The field parameter is null.</exception>
        public void UpdateViewFieldRecordForCurrentView(Field field)
        {
            UpdateViewFieldRecord(field, false);
        }

        /// <summary>
        /// Updates the Field information specified in the parameter for all views.
        /// </summary>
        /// <exception cref="ArgumentNullException">The field parameter is null.</exception>
        /// <param name="field">The Field instance that should have it's view information updated.</param>
        public void UpdateViewFieldRecordForAllViews(Field field)
        {
            UpdateViewFieldRecord(field, true);
        }

        /// <summary>
        /// Updates the view information of a specific field.
        /// </summary>
        /// <param name="field">Field instance that should have it's view information updated.</param>
        /// <param name="applyToAllViews">Whether or not the field should be updated for this view or for all view.</param>
        private void UpdateViewFieldRecord(Field field, bool applyToAllViews)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            if (field == null)
            {
                throw new ArgumentNullException("field", "Cannot update a null field to the data provider.");
            }
            string sqlString = "UPDATE [{0}] SET {1} WHERE {2}";
            string values = " [Name] = @Name,  [Order] = @Order,  [ViewTable_Id] = @ViewTable_Id,  [Alias] = @Alias,  [Visible] = @Visible,  [Hyperlink] = @Hyperlink,  [Description] = @Description,  [UnitId] = @UnitId,  [DisplayFormat] = @DisplayFormat,  [ViewList_Id] = @ViewList_Id,  [ListRequired] = @ListRequired";
            string query = "[Id] = @Id";

            Sql = string.Format(sqlString, "ViewField", values, query);

            AddParameter("@Name", field.Name, DataType.String);
            AddParameter("@Order", field.Order, DataType.Integer);
            AddParameter("@ViewTable_Id", field.Table.Id, DataType.Integer);

            if (string.IsNullOrWhiteSpace(field.Alias))
            {
                AddParameter("@Alias", field.Name, DataType.String);
            }
            else
            {
                AddParameter("@Alias", field.Alias, DataType.String);
            }

            AddParameter("@Visible", field.Visible, DataType.Boolean);
            AddParameter("@Hyperlink", field.Hyperlink, DataType.Boolean);

            if (string.IsNullOrWhiteSpace(field.Description))
            {
                AddParameter("@Description", System.DBNull.Value);
            }
            else
            {
                AddParameter("@Description", field.Description, DataType.String);
            }

            AddParameter("@UnitId", field.UnitId, DataType.Integer);

            if (string.IsNullOrWhiteSpace(field.DisplayFormat))
            {
                AddParameter("@DisplayFormat", System.DBNull.Value);
            }
            else
            {
                AddParameter("@DisplayFormat", field.DisplayFormat, DataType.String);
            }

            if (field.ListId.HasValue)
            {
                AddParameter("@ViewList_Id", field.ListId.Value, DataType.Integer);
            }
            else
            {
                AddParameter("@ViewList_Id", System.DBNull.Value);
            }

            if (field.ListStyle == ListStyle.ListRequired)
            {
                AddParameter("@ListRequired", true, DataType.Boolean);
            }
            else
            {
                AddParameter("@ListRequired", false, DataType.Boolean);
            }

            AddParameter("@Id", field.Id, DataType.Integer);

            ExecuteNonQuery();

            if (applyToAllViews)
            {
                Sql = @"SELECT [ViewTable].[Id], [ViewField].[Id] FROM [ViewTable] INNER JOIN [ViewField] ON [ViewTable].[Id] = [ViewField].[ViewTable_Id] WHERE [ViewTable].[Name] = @TableName AND [ViewField].[Name] = @FieldName";
                AddParameter("@TableName", field.Table.Name);
                AddParameter("@FieldName", field.Name);
                DataTable result = ExecuteDataTable();

                values = " [Name] = @Name,  [ViewTable_Id] = @ViewTable_Id,  [Hyperlink] = @Hyperlink,  [UnitId] = @UnitId,  [ViewList_Id]=  @ViewList_Id,  [ListRequired] = @ListRequired";

                foreach (DataRow row in result.Rows)
                {
                    int viewTableId = -1;
                    if (int.TryParse(row[0].ToString(), out viewTableId))
                    {
                        int viewFieldId = -1;
                        if (int.TryParse(row[1].ToString(), out viewFieldId))
                        {
                            Sql = string.Format(sqlString, "ViewField", values, query);

                            AddParameter("@Name", field.Name, DataType.String);
                            AddParameter("@ViewTable_Id", viewTableId, DataType.Integer);
                            AddParameter("@Hyperlink", field.Hyperlink, DataType.Boolean);
                            AddParameter("@UnitId", field.UnitId, DataType.Integer);

                            if (field.ListId.HasValue)
                            {
                                AddParameter("@ViewList_Id", field.ListId.Value, DataType.Integer);
                            }
                            else
                            {
                                AddParameter("@ViewList_Id", System.DBNull.Value);
                            }

                            if (field.ListStyle == ListStyle.ListRequired)
                            {
                                AddParameter("@ListRequired", true, DataType.Boolean);
                            }
                            else
                            {
                                AddParameter("@ListRequired", false, DataType.Boolean);
                            }

                            AddParameter("@Id", viewFieldId, DataType.Integer);

                            ExecuteNonQuery();
                        }
                    }
                }
            }

            AutoUpdateLastModified();
        }

        /// <summary>
        /// Renames the field specified by parameter field to the name specified by newName.
        /// </summary>
        /// <param name="field">The field to rename.</param>
        /// <param name="newName">The new name of the field.</param>
        public void RenameField(Field field, string newName)
        {
            RenameField(field, newName, true);
        }

        public virtual void RenameField(Field field, string newName, bool applyView)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field", "Cannot add a null field to the data provider.");
            }

            Sql = BuildRenameFieldQuery(field, newName);
            ExecuteNonQuery();
            field.OriginalName = newName;
            AutoUpdateLastModified();

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Changes the default value of the designated Field. The base implementation only validates the field.
        /// </summary>
        /// <param name="field">Field instance whose default value should change.</param>
        /// <param name="newDefaultValue">The new default value.</param>
        /// <param name="reloadTemplate">Whether or not the new value should be reflected back into the template.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="field"/> has not been specified.</exception>
        public virtual void ModifyFieldDefaultValue(Field field, string newDefaultValue, bool reloadTemplate)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field", "cannot modify default value of null field");
            }
        }

        /// <summary>
        /// Changes the datatype and size of the desinated Field to match the specified DataType and size.
        /// </summary>
        /// <param name="field">Field instance indicating what field should have it's information to the value given in the parameter.</param>
        /// <param name="newDataType">The new DataType of the column.</param>
        /// <param name="size">The size of the new data type, only applies for string and binary data types.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="field"/> has not been specified.</exception>
        public virtual void ModifyFieldDataType(Field field, DataType newDataType, int size)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field", "cannot modify data type of null field");
            }

            string nullStatement = "NULL";
            if (field.Nullable == false)
            {
                nullStatement = "NOT NULL";
            }

            Sql = string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2} {3}", field.Table.Name, field.Name, ConvertDataType(newDataType, size), nullStatement);
            ExecuteNonQuery();
            AutoUpdateLastModified();
            field.DataType = newDataType;
            field.Size = size;
        }


        /// <summary>
        /// Deletes a field from a table.
        /// </summary>
        /// <param name="field">Field object in this table.</param>
        public void DeleteField(Field field)
        {
            DeleteField(field, true);
        }


        /// <summary>
        /// Deletes a field from a table.
        /// </summary>
        /// <param name="field">Field object in this table.</param>
        /// <exception cref="ArgumentException">If the field isn't allowed to be deleted.</exception>
        public virtual void DeleteField(Field field, bool applyView)
        {
            if (field == null)
            {
                return; //do nothing
            }

            if (field.Required == true)
            {
                throw new ArgumentException(string.Format("Cannot delete required field [{0}]", field.Alias), field.Alias);
            }

            Sql = BuildDeleteFieldQuery(field);
            ExecuteNonQuery();
            AutoUpdateLastModified();
            field.Table.RemoveField(field);

            if (applyView)
            {
                ReloadTemplate();
            }
        }

        public void DeleteViewFieldRecord(Field field)
        {
            if (m_viewId == NO_VIEW)
            {
                return; // do nothing if there is no view.
            }

            string sqlString = "DELETE FROM [{0}] WHERE [{1}] = @Name AND [{2}] = @ViewTableId";

            Sql = string.Format(sqlString, "ViewField", "Name", "ViewTable_Id");

            AddParameter("@Name", field.Name, DataType.String);
            AddParameter("@ViewTableId", field.Table.Id, DataType.Integer);

            ExecuteNonQuery();
            AutoUpdateLastModified();
        }

        /// <summary>
        /// Gets a boolean value representing whether the column has a single null value.
        /// </summary>
        /// <param name="field">The Field instance representing the field that should be tested.</param>
        /// <returns>True if n > 0 nulls, false otherwise</returns>
        public bool FieldHasNullValues(Field field)
        {
            Sql = string.Format("SELECT COUNT (*) FROM [{0}] WHERE [{1}] IS NULL", field.Table.Name, field.Name);
            return (Convert.ToInt32(ExecuteScalar()) > 0);
        }

        /// <summary>
        /// Modifies the nullable state of the specified field to allow (or disallow) nulls.
        /// </summary>
        /// <param name="field">The field whose nullability needs to be modified.</param>
        /// <param name="allowNullnewValue">The new value.</param>
        public void UpdateFieldNullabledState(Field field, bool allowNullnewValue)
        {
            if (field.Nullable != allowNullnewValue)
            {
                if (allowNullnewValue == false)
                {

                    if (FieldHasNullValues(field))
                    {
                        if (!string.IsNullOrEmpty(field.DefaultValue))
                        {
                            Sql = string.Format("UPDATE [{0}] SET [{1}]=@DefaultValue WHERE [{1}] IS NULL", field.Table.Name, field.Name);
                            AddParameter("@DefaultValue", field.DefaultValue);

                            ExecuteNonQuery();
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format("Cannot set field {0} to be Not Null. it currently has Null values", field.Name));
                        }
                    }
                }
                else
                {
                    if (field.Identity || field.PartOfPrimaryKey || field.PartOfUniqueKey)
                    {
                        throw new InvalidOperationException("Cannot set primary/unique key boolean or identity fields as null field.");
                    }
                }
                UpdateFieldNullableStateBase(field, allowNullnewValue);
                field.Nullable = allowNullnewValue;
                AutoUpdateLastModified();
            }
        }

        /// <summary>
        /// Reloads the table structure of the current template to reflect the current schema of the database.
        /// </summary>
        public void ReloadTemplate()
        {
            ReloadTemplate(m_viewId);
        }

        /// <summary>
        /// Reloads the table structure as ReloadTemplate() does, then applies the view with the
        /// given ID (none for NO_VIEW) and keeps it as the current view.
        /// </summary>
        public void ReloadTemplate(int viewId)
        {
            m_viewId = viewId;
            LoadTemplate(m_template);
            if (m_templateType == TemplateType.View)
            {
                // load up internal template information if need be
                if (ApplySystemTemplate())
                {
                    ReloadTemplate();
                }
            }

            m_template.LoadTime = DateTime.Now;

            if (m_viewId != NO_VIEW)
            {
                ApplyView(m_viewId);
            }
        }

        /// <summary>
        /// Creates a new template that is loaded with schema information from the current data source.
        /// </summary>
        /// <returns>An ITemplate implementation representing the table structures in the current DataSource.</returns>
        public ITemplate CreateTemplate()
        {
            Template template = new Template();

            LoadTemplate(template);

            return template;
        }

        public void SaveDatabaseAsTemplate(string filePath, List<Table> dataTables)
        {
            SaveDatabaseAsTemplate(filePath, dataTables, InternalTemplateVersion);
        }

        public void SaveDatabaseAsTemplate(string filePath, List<Table> dataTables, int versionNumber)
        {
            Dictionary<Table, Condition> whereConditions = new Dictionary<Table, Condition>();
            foreach (Table table in dataTables)
            {
                if (table != null)
                {
                    whereConditions[table] = null;
                }
            }
            SaveDatabaseAsTemplate(filePath, whereConditions, versionNumber);
        }

        /// <summary>
        /// Saves the template with the rows of each given table; a table's condition, where it is
        /// not null, keeps only the rows that meet it.
        /// </summary>
        public void SaveDatabaseAsTemplate(string filePath, Dictionary<Table, Condition> whereConditions, int versionNumber)
        {
            // write template to temp dir, pull it into the zip file and delete the temp file
            string dataTempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "data.xml");
            DataSet dataFile = new DataSet();
            foreach (KeyValuePair<Table, Condition> pair in whereConditions)
            {
                Table table = pair.Key;
                Query query = Query.SelectAllFrom(table);
                if (pair.Value != null)
                {
                    query = query.Where(pair.Value);
                }
                DataTable selectResults = ExecuteDataTable(query);
                selectResults.TableName = table.Name;
                dataFile.Tables.Add(selectResults);
            }

            // write the xml to the temp file.
            dataFile.WriteXml(dataTempPath, XmlWriteMode.WriteSchema);

            string structureTempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "structure.xml");
            int originalVersion = m_template.Version;
            try
            {
                m_template.Version = versionNumber;
                string xml = m_template.SerializeTemplate();
                System.IO.File.WriteAllText(structureTempPath, xml);

                TemplateFile.CreateTemplateFile(structureTempPath, dataTempPath, filePath);
            }
            finally
            {
                m_template.Version = originalVersion;

                // all cleanup temporary files, since they're in temp, they'd get cleaned, but
                // since we're using the full path, it's not straight forward to assume that the file
                // will be on windows path where the it will be cleaned up with the temp folder.
                System.IO.File.Delete(structureTempPath);
                System.IO.File.Delete(dataTempPath);
            }
        }

        /// <summary>
        /// Applies the template structure defined in the file at the specified path to the current DataProvider.
        /// Any template information that does not exist in the current database will be added, and if the database
        /// is connected, any information in the DataProvider that's not part of the new template will be removed.
        /// </summary>
        /// <exception cref="FileNotFoundException">If the template file defined at the designated file path does not exist.</exception>
        /// <exception cref="InvalidOperationException">If attempts are made to apply a structure incompatible with the template being used by the provider.</exception>
        /// <param name="filePath">Full path to the file containing template structure.</param>
        /// <returns>True if the specified template differs from the current structure information; otherwise, false.</returns>
        public bool ApplyTemplate(string filePath)
        {
            return ApplyTemplate(filePath, false);
        }

        public bool ApplyTemplate(string filePath, bool includeViewData)
        {
            // verify against our template.
            if (!IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            bool permitUpgrade = false;

            ITemplate apply = null;
            DataSet content = null;

            using (TemplateFile template = new TemplateFile(filePath))
            {
                apply = template.GetTemplate();
                content = template.GetData();
            }

            // added normalization due to generic updates not upgrading being properly.
            NormalizeTemplate(apply);

            TemplateUpgrade upgrade = m_template.GetUpgrade(apply);

            if (upgrade.UpgradeRequired)
            {
                ApplyUpgrade(upgrade);
                permitUpgrade = true;
            }
            else
            {
                return false;
            }

            // Apply the fields.
            m_template.Merge(apply);
            ApplyExtractedTemplateData(m_template, content, includeViewData);
            return permitUpgrade;
        }

        public void ApplyTemplateData(string filePath, bool includeViewData)
        {
            // verify against our template.
            if (!IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            ITemplate apply = null;
            DataSet content = null;

            using (TemplateFile template = new TemplateFile(filePath))
            {
                apply = template.GetTemplate();
                content = template.GetData();
            }

            // added normalization due to generic updates not upgrading being properly.
            NormalizeTemplate(apply);
            ApplyExtractedTemplateData(apply, content, includeViewData);
        }

        public void CopyDataProviderData(DataProvider dataProvider, ITemplate template, bool includeViewData)
        {
            foreach (Table table in template.TablesOrderedByReferences())
            {
                if (table.Name.Equals("DatabaseProperty"))
                {
                    continue;
                }

                if (InternalTables.ViewTableNames.Contains(table.Name) && !includeViewData)
                {
                    continue;
                }

                if (dataProvider.Template.GetTableByName(table.Name) != null)
                {
                    dataProvider.Sql = "select * from [" + table.Name + "]";
                    DataTable dataTable = dataProvider.ExecuteDataTable();
                    dataTable.TableName = table.Name;
                    this.BulkInsert(table, dataTable, true);
                }
            }
        }

        private void ApplyExtractedTemplateData(ITemplate template, DataSet data, bool includeViewData)
        {
            foreach (Table table in template.TablesOrderedByReferences())
            {
                if (table.Name.Equals("DatabaseProperty"))
                {
                    continue;
                }

                if (InternalTables.ViewTableNames.Contains(table.Name) && !includeViewData)
                {
                    continue;
                }

                if (data.Tables.Contains(table.Name))
                {
                    if (table.Name.Equals("UnitCategory"))
                    {
                        if (includeViewData)
                        {
                            // since the new template no longers stores a foreign key for the no unit category,
                            // and the old template put the value into the file. We need to clear the table
                            // to make sure the built in null category exists without having to have a foreign key.
                            Sql = "DELETE FROM [UnitCategory]";
                            ExecuteNonQuery();
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (!table.Name.Equals("Unit") || includeViewData) // Don't copy over the units table.
                    {
                        // this will break if the view has a modified table name.
                        data.Tables[table.Name].TableName = table.Name;
                        BulkInsert(table, data.Tables[table.Name], true);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a base structure using the information provided in the parameter.
        /// </summary>
        /// <param name="template">The Template from which to apply structure information to the database.</param>
        public void ApplyTemplateStructure(ITemplate template)
        {
            // Add each table.
            foreach (Table table in template.Tables)
            {
                AddTable(table, false);
            }

            // Add constraints last, to make sure all tables exist.
            foreach (Table table in template.Tables)
            {
                AddForeignKeys(table, false);
            }
        }

        /// <summary>
        /// Loads a view using the designated view ID.
        /// </summary>
        /// <param name="viewId">The ID number for the view.</param>
        /// <exception cref="InvalidOperationException">Cannot apply a view to the in-memory template if the DataProvider's template type is not a view template.</exception>
        public void ApplyView(int viewId)
        {
            ApplyViewToTemplate(viewId, m_template);
            m_viewId = viewId;
        }

        /// <summary>
        /// Applies the specified view from the current data source to the in-memory template represented by the first parameter.
        /// </summary>
        /// <param name="viewId">The ID of the view to apply.</param>
        /// <param name="template">The template instance to modify.</param>
        /// <exception cref="InvalidOperationException">Cannot apply a view to the in-memory template if the DataProvider's template type is not View Template.</exception>
        /// <exception cref="ArgumentException">The viewId specified is not associated with a valid view in the view table in the database.</exception>
        public void ApplyViewToTemplate(int viewId, ITemplate template)
        {
            if (m_templateType != TemplateType.View && m_templateType != TemplateType.FileView)
            {
                throw new InvalidOperationException("Cannot apply a view from a template that is not using the view template.");
            }

            Sql = string.Format("SELECT * FROM [{0}] WHERE [{1}] = @ViewId ORDER BY [Order]", "ViewCategory", "View_Id");

            AddParameter("@ViewId", viewId);
            DataTable result = ExecuteDataTable();

            if (result.Rows.Count == 0)
            {
                throw new ArgumentException(string.Format("No view with the viewId {0} exists in the data provider.", viewId));
            }

            ClearViewFromTemplate(template);
            bool categoryIsDefaultSpecified = false;

            foreach (DataRow categoryRow in result.Rows)
            {
                Category currentCategory = template.GetCategoryByName(categoryRow["Name"].ToString());

                if (currentCategory == null)
                {
                    currentCategory = template.AddNewCategory(categoryRow["Name"].ToString(), categoryRow["Description"].ToString(), Convert.ToInt32(categoryRow["Id"].ToString()));
                }
                currentCategory.Visible = (categoryRow["Visible"].ToString() == "True" ? true : false);
                currentCategory.Description = categoryRow["Description"].ToString();
                currentCategory.Id = Convert.ToInt32(categoryRow["Id"].ToString());
                bool isDefault = (categoryRow["Default"].ToString() == "True" ? true : false);

                if (isDefault)
                {
                    categoryIsDefaultSpecified = true;
                }

                int categoryOrder = Convert.ToInt32(categoryRow["order"]);

                while (currentCategory.Order > categoryOrder)
                {
                    currentCategory.MoveUp();
                }

                currentCategory.IsDefault = isDefault;
            }

            // Make sure we have a default category.
            if (!categoryIsDefaultSpecified)
            {
                m_template.DefaultCategory.IsDefault = true;
                Sql = "Update ViewCategory set [Default] = 1 where [id] = " + m_template.DefaultCategory.Id.ToString();
                ExecuteNonQuery();
            }

            Dictionary<int, Table> idsToTables = new Dictionary<int, Table>();
            foreach (Category category in template.Categories)
            {
                Sql = string.Format(@"SELECT * FROM [{0}] WHERE [{1}] = @CategoryId ORDER BY [Order]", "ViewTable", "ViewCategory_Id");

                AddParameter("@CategoryId", category.Id);
                DataTable resultTable = ExecuteDataTable();

                foreach (DataRow row in resultTable.Rows)
                {
                    string tableName = row["Name"].ToString();
                    int tableId = Convert.ToInt32(row["Id"]);
                    Table currentTable = template.GetTableByName(tableName);

                    if (currentTable != null)
                    {
                        currentTable.Alias = row["Alias"].ToString();
                        currentTable.Description = row["Description"].ToString();
                        currentTable.Visible = (row["Visible"].ToString() == "True" ? true : false);
                        currentTable.Id = tableId;
                        currentTable.MoveTo(Convert.ToInt32(row["order"]));
                        idsToTables.Add(Convert.ToInt32(row["Id"].ToString()), currentTable);
                        if (currentTable.Category != category)
                        {
                            category.AcquireTable(currentTable);
                        }
                    }
                    else
                    {
                        Logger.LogVerbose(string.Format("Removing view information for table '{0}'. Table does not exist.", tableName));
                        DeleteViewTableRecord(tableId);
                    }
                }
            }

            foreach (KeyValuePair<int, Table> pair in idsToTables)
            {
                Sql = string.Format(@"SELECT * FROM [{0}] WHERE [{1}] = @ViewTableId ORDER BY [Order]", "ViewField", "ViewTable_Id");

                AddParameter("@ViewTableId", pair.Key);
                DataTable resultTable = ExecuteDataTable();


                foreach (DataRow row in resultTable.Rows)
                {
                    Table currentTable = pair.Value;
                    if (currentTable != null)
                    {
                        Field currentField = currentTable.GetFieldByName(row["Name"].ToString());

                        if (currentField != null)
                        {
                            currentField.Id = Convert.ToInt32(row["id"]);

                            try
                            {
                                currentField.Alias = row["Alias"].ToString();
                            }
                            catch (DuplicateAliasException)
                            {
                                int i = 1;

                                while (true)
                                {
                                    try
                                    {
                                        currentField.Alias = row["Alias"].ToString() + i.ToString();

                                        //fix the duplicated alias issue in the database
                                        //since alias is supposed to be distinct in one view
                                        //otherwise always have issue if the duplicated alias has other order number

                                        Sql = string.Format(@"UPDATE [{0}] SET [{1}] = @distinctAlias WHERE ID = @fieldId", "ViewField", "Alias");
                                        AddParameter("@distinctAlias", currentField.Alias);
                                        AddParameter("@fieldId", currentField.Id);
                                        ExecuteNonQuery();
                                        break;
                                    }
                                    catch (DuplicateAliasException)
                                    {
                                        i++;
                                    }
                                }
                            }


                            currentField.Description = row["Description"].ToString();
                            currentField.UnitId = Convert.ToInt32(row["UnitId"].ToString());
                            currentField.DisplayFormat = row["DisplayFormat"].ToString();
                            currentField.Visible = (row["Visible"].ToString() == "True" ? true : false);
                            currentField.Hyperlink = (row["Hyperlink"].ToString() == "True" ? true : false);
                            currentField.ListId = (row["ViewList_Id"] == System.DBNull.Value ? null : (int?)Convert.ToInt32(row["ViewList_Id"].ToString()));
                            if (currentField.ListId != null)
                            {
                                currentField.ListStyle = (row["ListRequired"].ToString() == "True" ? ListStyle.ListRequired : ListStyle.ListOptional);
                            }
                            else
                            {
                                currentField.ListStyle = ListStyle.None;
                            }

                            currentField.MoveTo(Convert.ToInt32(row["order"]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the current view being used by the DataProvider.
        /// </summary>
        public void ClearView()
        {
            ClearViewFromTemplate(m_template);
            m_viewId = NO_VIEW;
        }

        /// <summary>
        /// Removes all view information, so that only the base structure remains.
        /// </summary>
        /// <param name="template">The template to modify.</param>
        public void ClearViewFromTemplate(ITemplate template)
        {
            Category defaultCategory = template.DefaultCategory;

            Table[] tables = template.Tables.ToArray();
            foreach (Table table in tables)
            {
                defaultCategory.AcquireTable(table);

                table.Alias = table.Name;

                //Reset description
                table.Description = string.Empty;

                foreach (Field field in table.Fields)
                {
                    try
                    {
                        field.Alias = field.Name;
                    }
                    catch (DuplicateAliasException)
                    {
                        field.Alias = field.Name + Guid.NewGuid().ToString();
                    }

                    field.DisplayFormat = string.Empty;
                    field.UnitId = -1;
                    // Reset description
                    field.Description = string.Empty;
                }
            }

            Category[] categories = template.Categories.ToArray();
            for (int i = 0; i < categories.Count(); ++i)
            {
                if (categories[i] != defaultCategory)
                {
                    template.RemoveCategory(categories[i]);
                }
            }
        }

        /// <summary>
        /// Gets a list of views defined in the current database.
        /// </summary>
        /// <returns>A type safe List containing Integers identifying the views in the current data source.</returns>
        public List<int> GetViewIds()
        {
            Sql = string.Format(@"SELECT DISTINCT [{0}] FROM [{1}]", "View_Id", "ViewCategory");

            DataTable results = ExecuteDataTable();

            List<int> values = new List<int>();

            foreach (DataRow row in results.Rows)
            {
                values.Add(Convert.ToInt32(row[0]));
            }

            return values;
        }

        private void DeleteRemovedCategories(int viewId, Table viewCategoryTable)
        {
            DataTable viewCategoryInDPTable = GetEmptyTable("ViewCategory");
            Sql = String.Format(@"select * from [{0}] where View_Id = @ViewId", "ViewCategory");
            AddParameter("@ViewId", viewId);
            DataTable viewCategoryInDB = ExecuteDataTable();
            if (viewCategoryInDB.Rows.Count != this.Template.Categories.Count)
            {
                foreach (DataRow row in viewCategoryInDB.Rows)
                {
                    if (!this.Template.ContainsCategory(row["name"].ToString()))
                    {
                        DataRow newRow = viewCategoryInDPTable.NewRow();
                        newRow.ItemArray = row.ItemArray.Clone() as object[];
                        viewCategoryInDPTable.Rows.Add(newRow);
                    }
                }
                viewCategoryInDPTable.AcceptChanges();
                DeleteData(viewCategoryTable, viewCategoryInDPTable);
            }
        }

        private void DeleteRemovedTables(int viewId, Table viewTableTable)
        {
            DataTable viewTablesInDPTable = GetEmptyTable("ViewTable");
            Sql = String.Format(@"select t.* from [{0}] t, [{1}] c where t.ViewCategory_Id = c.Id and c.View_Id = @ViewId", "ViewTable", "ViewCategory");
            AddParameter("@ViewId", viewId);
            DataTable viewTablesInDB = ExecuteDataTable();
            if (viewTablesInDB.Rows.Count != this.Template.Tables.Count)
            {
                foreach (DataRow row in viewTablesInDB.Rows)
                {
                    if (!this.Template.ContainsTable(row["name"].ToString()))
                    {
                        DataRow newRow = viewTablesInDPTable.NewRow();
                        newRow.ItemArray = row.ItemArray.Clone() as object[];
                        viewTablesInDPTable.Rows.Add(newRow);
                    }
                }
                viewTablesInDPTable.AcceptChanges();
                DeleteData(viewTableTable, viewTablesInDPTable);
            }
        }

        private void DeleteRemovedFields(int viewId, Table viewFieldTable, Table theTable)
        {
            DataTable viewFieldInDPTable = GetEmptyTable("ViewField");
            string sqlString =
@"select f.* from [{0}] f, [{1}] t, [{2}] c 
 where t.ViewCategory_Id = c.Id 
 and f.ViewTable_Id = t.id 
 and c.View_Id = @ViewId 
 and t.name = @tableName ";
            Sql = String.Format(sqlString, "ViewField", "ViewTable", "ViewCategory");
            AddParameter("@ViewId", viewId);
            AddParameter("@tableName", theTable.Name);
            DataTable viewFieldInDB = ExecuteDataTable();
            foreach (DataRow row in viewFieldInDB.Rows)
            {
                if (!theTable.ContainsFieldByOriginalName(row["name"].ToString()))
                {
                    DataRow newRow = viewFieldInDPTable.NewRow();
                    newRow.ItemArray = row.ItemArray.Clone() as object[];
                    viewFieldInDPTable.Rows.Add(newRow);
                }
            }
            viewFieldInDPTable.AcceptChanges();
            DeleteData(viewFieldTable, viewFieldInDPTable);
        }

        private void ApplyCategoriesChangesInTemplateToDB(int viewId, Table viewCategoryTable)
        {
            DataTable viewCategorysToBeUpdated = GetEmptyTable("ViewCategory");
            DataTable viewCategorysToBeCreated = GetEmptyTable("ViewCategory");
            foreach (Category category in m_template.Categories)
            {
                Sql = string.Format(@"select * from [{0}] where Id = @CategoryId AND View_Id = @ViewId", "ViewCategory");
                AddParameter("@CategoryId", category.Id);
                AddParameter("@ViewId", viewId);

                DataTable viewCategorysInDB = ExecuteDataTable();
                if (viewCategorysInDB.Rows.Count > 0)
                {
                    viewCategorysInDB.Rows[0]["Name"] = category.Name;
                    viewCategorysInDB.Rows[0]["Visible"] = category.Visible;
                    viewCategorysInDB.Rows[0]["Description"] = category.Description;
                    viewCategorysInDB.Rows[0]["Order"] = category.Order;
                    viewCategorysInDB.Rows[0]["Default"] = category.IsDefault;
                    viewCategorysInDB.Rows[0]["View_Id"] = viewId;
                    viewCategorysToBeUpdated.ImportRow(viewCategorysInDB.Rows[0]);
                }
                else
                {
                    DataRow newRow = viewCategorysToBeCreated.NewRow();
                    newRow["Name"] = category.Name;
                    newRow["Visible"] = category.Visible;
                    newRow["Description"] = category.Description;
                    newRow["Order"] = category.Order;
                    newRow["Default"] = category.IsDefault;
                    newRow["View_Id"] = viewId;
                    viewCategorysToBeCreated.Rows.Add(newRow);
                }
            }
            InsertData(viewCategoryTable, viewCategorysToBeCreated);
            UpdateData(viewCategoryTable, viewCategorysToBeUpdated);
        }

        private void ApplyTablesChangesInTemplateToDB(int viewId, Table viewFieldTable)
        {
            foreach (Category category in m_template.Categories)
            {
                if (category.Id <= 0)
                {
                    Sql = string.Format(@"select Id from [{0}] where [Name] = @CategoryName and View_Id = @ViewId", "ViewCategory");
                    AddParameter("@CategoryName", category.Name);
                    AddParameter("@ViewId", viewId);
                    DataTable dbCategoryId = ExecuteDataTable();
                    category.Id = Convert.ToInt32(dbCategoryId.Rows[0][0].ToString());
                }

                DataTable viewTablesToBeUpdated = GetEmptyTable("ViewTable");
                DataTable viewTablesToBeCreated = GetEmptyTable("ViewTable");

                foreach (Table table in category.Tables)
                {
                    Sql = string.Format(@"select * from [{0}] where [ViewCategory_Id] = @CategoryId and [Name] = @TableName", "ViewTable");
                    AddParameter("@CategoryId", category.Id);
                    AddParameter("@TableName", table.Name);
                    DataTable viewTableInDB = ExecuteDataTable();
                    if (viewTableInDB.Rows.Count > 0)
                    {
                        viewTableInDB.Rows[0]["Name"] = table.Name;
                        viewTableInDB.Rows[0]["Visible"] = table.Visible;
                        viewTableInDB.Rows[0]["Description"] = table.Description;
                        viewTableInDB.Rows[0]["Order"] = table.Order;
                        viewTableInDB.Rows[0]["Alias"] = table.Alias;
                        viewTableInDB.Rows[0]["ViewCategory_Id"] = category.Id;

                        viewTablesToBeUpdated.ImportRow(viewTableInDB.Rows[0]);
                    }
                    else
                    {
                        DataRow newTable = viewTablesToBeCreated.NewRow();
                        newTable["Name"] = table.Name;
                        newTable["Visible"] = table.Visible;
                        newTable["Description"] = table.Description;
                        newTable["Order"] = table.Order;
                        newTable["Alias"] = table.Alias;
                        newTable["ViewCategory_Id"] = category.Id;
                        viewTablesToBeCreated.Rows.Add(newTable);
                    }
                    DeleteRemovedFields(viewId, viewFieldTable, table);
                }

                InsertData(this.Template.GetTableByName("ViewTable"), viewTablesToBeCreated);
                UpdateData(this.Template.GetTableByName("ViewTable"), viewTablesToBeUpdated);
            }
        }

        private void ApplyFieldChangesInTemplateToDB(Table viewFieldTable)
        {
            foreach (Table table in m_template.Tables)
            {
                if (table.Id <= 0)
                {
                    Sql = string.Format(@"select Id from [{0}] where [Name] = @TableName and ViewCategory_Id = @ViewCategoryId", "ViewTable");
                    AddParameter("@TableName", table.Name);
                    AddParameter("@ViewCategoryId", table.Category.Id);
                    DataTable dbTableId = ExecuteDataTable();
                    table.Id = Convert.ToInt32(dbTableId.Rows[0][0].ToString());
                }

                DataTable viewFieldsToBeUpdated = GetEmptyTable("ViewField");
                DataTable viewFieldsToBeCreated = GetEmptyTable("ViewField");
                foreach (Field field in table.Fields)
                {
                    string sqlString =
@"select [field].* from [{0}] [field], [{1}] [table]
 where [field].[ViewTable_Id] = [table].[id]
 and [table].[ViewCategory_Id] = @ViewCategory_Id
 and [table].[id] = @TableId
 and [field].[Name] =  @FieldName ";
                    Sql = string.Format(sqlString, "ViewField", "ViewTable");
                    AddParameter("@ViewCategory_Id", table.Category.Id);
                    AddParameter("@TableId", table.Id);
                    AddParameter("@FieldName", field.Name);
                    DataTable viewFieldInDB = ExecuteDataTable();
                    if (viewFieldInDB.Rows.Count > 0)
                    {
                        viewFieldInDB.Rows[0]["Name"] = field.Name;
                        viewFieldInDB.Rows[0]["Visible"] = field.Visible;
                        viewFieldInDB.Rows[0]["Hyperlink"] = field.Hyperlink;
                        viewFieldInDB.Rows[0]["Description"] = field.Description;
                        viewFieldInDB.Rows[0]["Order"] = field.Order;
                        viewFieldInDB.Rows[0]["Alias"] = field.Alias;
                        viewFieldInDB.Rows[0]["UnitId"] = field.UnitId;
                        viewFieldInDB.Rows[0]["DisplayFormat"] = field.DisplayFormat;
                        viewFieldInDB.Rows[0]["ViewList_Id"] = (field.ListId == null ? DBNull.Value : (object)field.ListId);
                        if (field.ListId != null)
                        {
                            viewFieldInDB.Rows[0]["ListRequired"] = field.ListStyle == ListStyle.ListRequired;
                        }
                        else
                        {
                            viewFieldInDB.Rows[0]["ListRequired"] = false;
                        }

                        viewFieldsToBeUpdated.ImportRow(viewFieldInDB.Rows[0]);
                    }
                    else
                    {
                        DataRow newField = viewFieldsToBeCreated.NewRow();
                        newField["Name"] = field.Name;
                        newField["Visible"] = field.Visible;
                        newField["Hyperlink"] = field.Hyperlink;
                        newField["Description"] = field.Description;
                        newField["Order"] = field.Order;
                        newField["Alias"] = field.Alias;
                        newField["ViewTable_Id"] = table.Id;
                        newField["UnitId"] = field.UnitId;
                        newField["DisplayFormat"] = field.DisplayFormat;
                        newField["ViewList_Id"] = (field.ListId == null ? DBNull.Value : (object)field.ListId);
                        if (field.ListId != null)
                        {
                            newField["ListRequired"] = field.ListStyle == ListStyle.ListRequired;
                        }
                        else
                        {
                            newField["ListRequired"] = false;
                        }

                        viewFieldsToBeCreated.Rows.Add(newField);
                    }
                }
                InsertData(viewFieldTable, viewFieldsToBeCreated);
                UpdateData(viewFieldTable, viewFieldsToBeUpdated);
            }
        }

        /// <summary>
        /// Create view records in the datasource based upon the contained in the parameter.
        /// </summary>
        /// <param name="viewId">The ID of the view associated with the ITemplate instance.</param>
        /// <param name="template">The database schema to create the view records from.</param>
        /// <param name="useTransaction">Specifies whether or not a transaction should be encompassing
        /// the entire operation of reloading information into the database.</param>
        /// <exception cref="InvalidOperationException">If attempts are made to create view records while disconnected from a datasource.</exception>
        public void CreateView(int viewId, ITemplate template, bool useTransaction = true)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            DataTable viewCategoryTable = GetEmptyTable("ViewCategory");
            DataTable viewTableTable = GetEmptyTable("ViewTable");
            DataTable viewFieldTable = GetEmptyTable("ViewField");

            Sql = string.Format("select max([{0}]) from [{1}]", "Id", "ViewCategory");
            int tempCategoryId = 1;
            object result = ExecuteScalar();
            if (result != null && result != System.DBNull.Value)
            {
                tempCategoryId = Convert.ToInt32(result) + 1;
            }
            

            Sql = string.Format("select max([Id]) from [{0}]", "ViewTable");
            int tempTableId = 1;
            result = ExecuteScalar();
            if (result != null && result != System.DBNull.Value)
            {
                tempTableId = Convert.ToInt32(result) + 1;
            }

            Sql = string.Format("select max([Id]) from [{0}]", "ViewField");
            int tempFieldId = 1;
            result = ExecuteScalar();
            if (result != null && result != System.DBNull.Value)
            {
                tempFieldId = Convert.ToInt32(result) + 1;
            }

            var categories = template.Categories.ToList();
            foreach (Category category in categories)
            {
                DataRow newCategory = viewCategoryTable.NewRow();

                newCategory["Name"] = category.Name;
                newCategory["Visible"] = category.Visible;
                newCategory["Description"] = category.Description;
                newCategory["Order"] = category.Order;
                newCategory["View_Id"] = viewId;
                newCategory["Default"] = category.IsDefault;
                //Manually assign Id since ID -1 will be changed by upper proider
                newCategory["Id"] = tempCategoryId;
                viewCategoryTable.Rows.Add(newCategory);

                category.Id = tempCategoryId;
                tempCategoryId++;
            }

            var tables = template.Tables.ToList();
            foreach (Table table in tables)
            {
                DataRow newTable = viewTableTable.NewRow();
                newTable["Name"] = table.Name;
                newTable["Visible"] = table.Visible;
                newTable["Description"] = table.Description;
                newTable["Order"] = table.Order;
                newTable["Alias"] = table.Alias;
                newTable["ViewCategory_Id"] = table.Category.Id;
                //Manually assign Id since ID -1 will be changed by upper proider
                newTable["Id"] = tempTableId;
                viewTableTable.Rows.Add(newTable);

                table.Id = tempTableId;
                tempTableId++;

                List<string> tempFieldAliaslist = new List<string>();
                foreach (Field field in table.Fields)
                {
                    if (!tempFieldAliaslist.Contains(field.Alias))
                    {
                        DataRow newField = viewFieldTable.NewRow();
                        //Manually assign Id since ID -1 will be changed by upper proider
                        newField["Id"] = tempFieldId;
                        newField["Name"] = field.Name;
                        newField["Visible"] = field.Visible;
                        newField["Hyperlink"] = field.Hyperlink;
                        newField["Description"] = field.Description;
                        newField["Order"] = field.Order;
                        newField["Alias"] = field.Alias;
                        newField["ViewTable_Id"] = table.Id;
                        newField["UnitId"] = field.UnitId;
                        newField["DisplayFormat"] = field.DisplayFormat;
                        newField["ViewList_Id"] = (field.ListId == null ? DBNull.Value : (object)field.ListId);
                        if (field.ListId != null)
                        {
                            newField["ListRequired"] = field.ListStyle == ListStyle.ListRequired;
                        }
                        else
                        {
                            newField["ListRequired"] = false;
                        }
                        viewFieldTable.Rows.Add(newField);

                        tempFieldId++;
                        tempFieldAliaslist.Add(field.Alias);
                    }
                }
            }

            try
            {
                // Start the transaction to add views, because we don't want to have just view records added.
                if (useTransaction)
                {
                    BeginTransaction();
                }

                InsertData(this.Template.GetTableByName("ViewCategory"), viewCategoryTable, true);
                InsertData(this.Template.GetTableByName("ViewTable"), viewTableTable, true);
                InsertData(this.Template.GetTableByName("ViewField"), viewFieldTable, true);

                if (useTransaction)
                {
                    CommitTransaction();
                }
            }
            catch (Exception e)
            {
                if (useTransaction)
                {
                    RollbackTransaction();
                }
                throw e;
            }
        }

        /// <summary>
        /// Create view records in the datasource based upon the current instance of the database template.
        /// </summary>
        /// <param name="viewId">The ID of the view associated with the template.</param>
        public void CreateView(int viewId, bool useTransaction = true)
        {
            CreateView(viewId, this.m_template, useTransaction);
        }

        /// <summary>
        /// Remove the view records about views in the datasource
        /// </summary>
        /// <param name="viewId">ViewId</param>
        /// <exception cref="InvalidOperationException">If attempts are made to perform this method while disconnected from a datasource.</exception>
        public void DeleteView(int viewId)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            Sql = string.Format(@"select [Id] from [{0}] where [View_Id] = @viewId", "ViewCategory");
            AddParameter("@viewId", viewId);
            DataTable deleteIds = ExecuteDataTable();
            foreach (DataRow row in deleteIds.Rows)
            {
                int viewCategoryId = Convert.ToInt32(row[0]);
                Sql = string.Format(@"delete from [{0}] where [ViewTable_Id] in (select [Id] from [{1}] where [ViewCategory_Id] = @viewCategoryId)", "ViewField", "ViewTable");
                AddParameter("@viewCategoryId", viewCategoryId);
                ExecuteNonQuery();
                Sql = string.Format(@"delete from [{0}] where [ViewCategory_Id] = @viewCategoryId", "ViewTable");
                AddParameter("@viewCategoryId", viewCategoryId);
                ExecuteNonQuery();
            }
            Sql = string.Format(@"delete from [{0}] where [View_Id] = @viewId", "ViewCategory");
            AddParameter("@viewId", viewId);
            ExecuteNonQuery();
        }

        /// <summary>
        /// Reloads the specified template to the DataProvider with the modifications specified in the parameter.
        /// </summary>
        /// <exception cref="InvalidOperationException">If attempts are made to perform this method while disconnected from a datasource.</exception>
        public void ApplyUpgrade(TemplateUpgrade upgrade)
        {
            ApplyUpgrade(upgrade, true, null);
        }
        /// <summary>
        /// Reloads the specified template to the DataProvider with the modifications specified in the parameter.
        /// </summary>
        /// <exception cref="InvalidOperationException">If attempts are made to perform this method while disconnected from a datasource.</exception>
        /// <param name="upgrade">TemplateUpgrade instance containing information about what types of upgrades should be made.</param>
        /// <param name="useTransaction">Specifies whether or not a transaction should be encompassing the entire operation of reloading information into the database.</param>
        /// <param name="conflictAcknowledger">User interface responsible for notifying a user what should be done with given conflict.</param>
        /// <exception cref="OperationCanceledException">If the a conflict is detected and the user is prompted to abort the upgrade process.</exception>
        public virtual void ApplyUpgrade(TemplateUpgrade upgrade, bool useTransaction, IAcknowledger conflictAcknowledger)
        {
            if (!this.IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            try
            {
                // Begin a transaction to perform the upgrade of the schema, because we don't want to 
                // have half-applied upgrades resulting from errors.
                if (useTransaction)
                {
                    BeginTransaction();
                }
                List<Table> newTables = new List<Table>();

                foreach (ForeignKey foreignKey in upgrade.ForeignKeysToRemove)
                {
                    Logger.LogVerbose("Removing foreign key " + foreignKey.ToString());
                    RemoveForeignKey(foreignKey, false, true);
                }

                foreach (UniqueKey uniqueKey in upgrade.UniqueKeysToRemove)
                {
                    Logger.LogVerbose("Removing unique key " + uniqueKey.ToString());
                    RemoveUniqueKey(uniqueKey, false, true);
                }

                foreach (PrimaryKey primaryKey in upgrade.PrimaryKeysToRemove)
                {
                    Logger.LogVerbose("Removing primary key " + primaryKey.ToString());
                    primaryKey.Table.PrimaryKeyName = RunUpdatePrimaryKey(primaryKey.Table, new List<Field>());
                }

                foreach (TableUpgrade tblUpgrade in upgrade.TableUpgrades)
                {
                    if (tblUpgrade.NewName.Equals(tblUpgrade.NewTable.Name) == false)
                    {
                        //We modify database table name no matter whether the table is new or not
                        //Since we need to add alias logic into tableUgrade
                        Sql = BuildRenameTableQuery(tblUpgrade.NewTable, tblUpgrade.NewName);
                        ExecuteNonQuery();
                    }

                    // Create the table and foreign keys for the new tables.
                    if (tblUpgrade.TableToBeCreated)
                    {
                        Logger.LogVerbose("Creating new table " + tblUpgrade.NewTable.Name);
                        this.AddTable(tblUpgrade.NewTable, false);

                        if (ViewId != DataProvider.NO_VIEW)
                        {
                            Category newTablesCategory = Template.GetCategoryByName(tblUpgrade.NewTable.Category.Name);

                            if (newTablesCategory == null)
                            {
                                AddViewCategoryRecord(tblUpgrade.NewTable.Category);

                                // have to set the category id of the table to the new cateogry we're creating
                                newTablesCategory = tblUpgrade.NewTable.Category;
                                Template.AddNewCategory(newTablesCategory);
                            }

                            AddViewTableRecord(tblUpgrade.NewTable, newTablesCategory);
                        }

                        newTables.Add(tblUpgrade.NewTable);
                    }
                    else if (tblUpgrade.TableToBeRenamed)
                    {
                        // there are no other operations that can be performed on the desired table.
                        // since we've changed it's name.
                        Logger.LogVerbose("Renaming table " + tblUpgrade.NewTable.Name + " to " + tblUpgrade.NewName);

                        this.RenameTable(tblUpgrade.NewTable, tblUpgrade.NewName, false);
                    }
                    else // for existing tables that need to be updated.
                    {
                        // If we have to add any non-nullable columns to an existing table, they are 
                        // either marked as Nullable (i.e. exposed and safe to delete) or they must be default/identity.
                        // If they're default/identity the database will properly
                        // initialize the fields with valid data when we run the add statement.
                        // If the column is exposed and Nullable, we should simply do nothing.
                        // if we do need to add an exposed, non-nullable, non-default, non-identity column,
                        // the database will have to delete the entire table.
                        // if this is going to happen, present a conflict resolution scheme
                        // whether or not we want to delete the rows or escape.
                        if (tblUpgrade.TableToBeCreated == false && tblUpgrade.FieldsToAdd.Count > 0)
                        {
                            Sql = string.Format("SELECT * FROM [{0}]", tblUpgrade.MappedTable.Name);
                            List<string> fieldNames = new List<string>();
                            bool atLeastOneExposedField = false;
                            foreach (Field newField in tblUpgrade.FieldsToAdd)
                            {
                                if (!newField.Nullable && !newField.Identity)
                                {
                                    if (string.IsNullOrEmpty(newField.DefaultValue) || !newField.IsValidDefault(newField.DefaultValue))
                                    {
                                        fieldNames.Add(newField.Name);
                                        atLeastOneExposedField = (newField.Exposed ? true : atLeastOneExposedField);
                                    }
                                }
                            }

                            if (fieldNames.Count > 0)
                            {
                                DataTable tableData = ExecuteDataTable();
                                if (tableData.Rows.Count > 0)
                                {
                                    if (atLeastOneExposedField == false)
                                    {
                                        DeleteData(tblUpgrade.MappedTable, tableData);
                                        string message = string.Format("The system table '{0}' has data but requires the addition on of a non-nullable field with no default.", tblUpgrade.MappedTable.Name);
                                        Logger.LogWarning(message);
                                        throw new UpgradeException(message);
                                    }
                                    else
                                    {
                                        string confirmation = string.Format("The table '{0}' has data but requires the addition on of a non-nullable field with no default. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", tblUpgrade.MappedTable.Name);

                                        if (conflictAcknowledger.Confirm(confirmation, false, null, null) == AcknowledgeResult.Yes)
                                        {
                                            DeleteData(tblUpgrade.MappedTable, tableData);
                                        }
                                        else
                                        {
                                            throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                                        }
                                    }

                                }
                            }
                        }

                        // Add new columns.
                        foreach (Field newField in tblUpgrade.FieldsToAdd)
                        {
                            Logger.LogVerbose(string.Format("Adding new field {0}", newField));
                            Sql = BuildAddFieldQuery(newField);
                            ExecuteNonQuery();

                            // make sure we add information to the view table.
                            if (ViewId != DataProvider.NO_VIEW)
                            {
                                // this handles the condition wherein we add a new table
                                // with new fields.
                                if (ViewTableRecordExists(newField.Table) == false)
                                {
                                    Category newFieldCategory = Template.GetCategoryByName(newField.Table.Category.Name);
                                    if (newFieldCategory == null)
                                    {
                                        AddViewCategoryRecord(tblUpgrade.NewTable.Category);

                                        // have to set the category id of the table to the new cateogry we're creating
                                        newFieldCategory = tblUpgrade.NewTable.Category;
                                        Template.AddNewCategory(newFieldCategory);
                                    }

                                    AddViewTableRecord(tblUpgrade.NewTable, newFieldCategory);
                                }
                                else // this handles the condition wherein we add a new field to an existing
                                // table.
                                {
                                    AddViewFieldRecord(newField);
                                }
                            }
                        }

                        if (tblUpgrade.TableToBeCreated == false && tblUpgrade.FieldsToModify.Count > 0)
                        {
                            Sql = string.Format(@"SELECT * FROM [{0}] WHERE", tblUpgrade.MappedTable.Name);
                            List<string> fieldNames = new List<string>();
                            bool atLeastOneExposedField = false;
                            foreach (Field field in tblUpgrade.FieldsToModify)
                            {
                                if (field.Nullable == false)
                                {
                                    if (fieldNames.Count > 0)
                                    {
                                        Sql += " OR";
                                    }
                                    Sql += string.Format(@" [{0}] IS NULL", field.Name);
                                    fieldNames.Add(field.Name);
                                    atLeastOneExposedField = (field.Exposed ? true : atLeastOneExposedField);
                                }
                            }

                            if (fieldNames.Count > 0)
                            {
                                DataTable tableData = ExecuteDataTable();
                                if (tableData.Rows.Count > 0)
                                {
                                    string columns = string.Empty;
                                    foreach (string name in fieldNames)
                                    {
                                        columns += name + ", ";
                                    }
                                    columns = columns.Remove(columns.Length - 2);
                                    if (atLeastOneExposedField == false)
                                    {
                                        DeleteData(tblUpgrade.MappedTable, tableData);
                                        string message = string.Format("The system table '{0}' has NULL values in fields ({1}) that are now required to be NOT NULL.", tblUpgrade.MappedTable.Name, columns);
                                        Logger.LogWarning(message);
                                        throw new UpgradeException(message);
                                    }
                                    else
                                    {
                                        string confirmation = string.Format("The table '{0}' has NULL values in fields ({1}) that are now required to be NOT NULL. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", tblUpgrade.MappedTable.Name, columns);

                                        if (conflictAcknowledger.Confirm(confirmation, false, null, null) == AcknowledgeResult.Yes)
                                        {
                                            DeleteData(tblUpgrade.MappedTable, tableData);
                                        }
                                        else
                                        {
                                            throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                                        }
                                    }
                                }
                            }
                        }

                        // Modify data types and sizes.
                        ModifyFieldsInUpgrade(tblUpgrade);

                        // Modify field names.
                        foreach (KeyValuePair<Field, string> fieldToRename in tblUpgrade.FieldsToRename)
                        {
                            RenameField(fieldToRename.Key, fieldToRename.Value);
                        }
                    }
                }

                // Add primary keys.
                foreach (PrimaryKey primaryKey in upgrade.PrimaryKeysToAdd)
                {
                    Logger.LogVerbose("Re-adding primary key " + primaryKey.ToString());

                    // This has the additional overhead of running a bunch of queries.
                    ResolveUniqueKeyConflicts(primaryKey.Table, primaryKey.Fields, conflictAcknowledger);
                    primaryKey.Table.PrimaryKeyName = string.Empty;
                    primaryKey.Table.PrimaryKeyName = RunUpdatePrimaryKey(primaryKey.Table, primaryKey.Fields.ToList());
                }

                // Add unique keys.
                foreach (UniqueKey uniqueKey in upgrade.UniqueKeysToRemove)
                {
                    Logger.LogVerbose("Re-adding unique key " + uniqueKey.ToString());

                    ResolveUniqueKeyConflicts(uniqueKey.Table, uniqueKey.UniqueFields, conflictAcknowledger);
                    AddUniqueKey(uniqueKey, false);
                }

                foreach (UniqueKey uniqueKey in upgrade.UniqueKeysToAdd)
                {
                    Logger.LogVerbose("Adding missing unique key " + uniqueKey.ToString());

                    AddUniqueKey(uniqueKey, false);
                }

                // Add foreign keys.
                foreach (ForeignKey foreignKey in upgrade.ForeignKeysToRemove)
                {
                    Logger.LogVerbose("Re-adding foreign key " + foreignKey.ToString());

                    ResolveForeignKeyConflicts(foreignKey, conflictAcknowledger);
                    AddForeignKey(foreignKey, false);
                }

                foreach (ForeignKey foreignKey in upgrade.ForeignKeysToAdd)
                {
                    Logger.LogVerbose("Adding missing foreign key " + foreignKey.ToString());

                    ResolveForeignKeyConflicts(foreignKey, conflictAcknowledger);
                    AddForeignKey(foreignKey, false);
                }

                foreach (Table newTable in newTables)
                {
                    Logger.LogVerbose("Adding foreign keys for new table " + newTable.Name);
                    this.AddForeignKeys(newTable, false);
                }

                UpdateLastModified();

                if (useTransaction)
                {
                    CommitTransaction();
                }
            }
            catch
            {
                if (useTransaction)
                {
                    RollbackTransaction();
                }
                throw;
            }

        }

        #region Helper methods

        protected virtual void ModifyFieldsInUpgrade(TableUpgrade tableUpgrade)
        {
            if (tableUpgrade.FieldsToModify.Count == 0)
            {
                return;
            }

            foreach (Field newField in tableUpgrade.FieldsToModify)
            {
                Field originalField = null;
                foreach (FieldUpgrade fieldUpgrade in tableUpgrade.FieldUpgrades)
                {
                    if (fieldUpgrade.NewField == newField)
                    {
                        originalField = fieldUpgrade.MappedField;
                        Sql = BuildAlterFieldTypeQuery(originalField, newField);

                        // Sizes cannot be decreased, and we may have another size query from the unique/non-unique conversion
                        bool sizeModificationIssue = ((originalField.Size < newField.Size) || (originalField.Size > newField.Size && newField.Size == 0));
                        if (((originalField.DataType != newField.DataType) || (sizeModificationIssue)) && !string.IsNullOrWhiteSpace(Sql))
                        {
                            Logger.LogVerbose(string.Format("Updating datatype for field {0}", newField));
                            ExecuteNonQuery();
                        }

                        Sql = BuildAlterFieldDefault(originalField, newField);
                        if (originalField.DefaultValue.Equals(newField.DefaultValue) == false && !string.IsNullOrWhiteSpace(Sql))
                        {
                            Logger.LogVerbose(string.Format("Updating default value for field {0}", newField));
                            ExecuteNonQuery();
                        }


                        if (originalField.Nullable == newField.Nullable)
                        {
                            break;
                        }

                        Logger.LogVerbose(string.Format("Updating nullability for field {0}", newField));
                        UpdateFieldNullabledState(originalField, newField.Nullable);
                        break;
                    }
                }
            }
        }

        protected void AutoUpdateLastModified()
        {
            if (EnableAutoUpdateModifiedFields)
            {
                UpdateLastModified();
            }
        }

        /// <summary>
        /// Updates Data Provider Properties to refelct the last time (Date and time) that we modified
        /// the database. This should be called ONLY WHEN YOU MODIFY THE VERSION INFORMATION AND THE 
        ///  VIEW TABLE INFORMATION.
        /// </summary>
        protected void UpdateLastModified()
        {
            if (UseBaseTemplate)
            {
                this.WriteProperty(DataBaseProperties.LastModified, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                string user = string.IsNullOrWhiteSpace(m_currentLogin.LoginName) ? m_currentLogin.UserName : m_currentLogin.LoginName;
                this.WriteProperty(DataBaseProperties.ModifiedBy, user);
            }
        }

        public string GetLastModifiedBy()
        {
            if (UseBaseTemplate)
            {
                return this.GetProperty(DataBaseProperties.ModifiedBy);
            }

            throw new InvalidOperationException("ModifiedBy property is not supported for DataProviders that don't explicitly use the base template.");
        }

        public DateTime GetLastModifiedAt()
        {
            if (UseBaseTemplate)
            {
                return DateTime.Parse(this.GetProperty(DataBaseProperties.LastModified), CultureInfo.InvariantCulture);
            }

            throw new InvalidOperationException("LastModified property is not supported for DataProviders that don't explicitly use the base template.");
        }

        protected void ResolveForeignKeyConflicts(ForeignKey fk, IAcknowledger conflictAcknowledger)
        {
            string referencingFieldsList = string.Empty;
            string referencedFieldsList = string.Empty;
            string leftOuterContent = string.Empty;
            string fieldsMustntBeNull = string.Empty;
            for (int count = 0; count < fk.ReferencingFields.Count; count++)
            {
                leftOuterContent += string.Format("[{0}].[{1}] = [{2}].[{3}]", fk.ReferencingTable.Name, fk.ReferencingFields[count].Name, fk.ReferencedTable.Name, fk.ReferencedFields[count].Name);
                fieldsMustntBeNull += string.Format("[{0}].[{1}] IS NOT NULL", fk.ReferencingTable.Name, fk.ReferencingFields[count].Name);

                referencingFieldsList += fk.ReferencingFields[count].Name;
                referencedFieldsList += fk.ReferencedFields[count].Name;
                if (count < fk.ReferencedFields.Count - 1)
                {
                    leftOuterContent += " AND ";
                    fieldsMustntBeNull += " AND ";
                    referencingFieldsList += ", ";
                    referencedFieldsList += ", ";
                }

            }

            Sql = string.Format("SELECT * FROM [{0}] WHERE NOT EXISTS (SELECT 1 FROM [{1}] WHERE {2}) AND {3}", fk.ReferencingTable, fk.ReferencedTable, leftOuterContent, fieldsMustntBeNull);

            DataTable data = ExecuteDataTable();
            if (data.Rows.Count > 0)
            {
                string message = string.Format("The table '{0}' has values in fields ({1}) that are not in the ({2}) fields of the table '{3}'. A reference between these tables is now required. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", fk.ReferencingTable.Name, referencingFieldsList, referencedFieldsList, fk.ReferencedTable.Name);

                if (conflictAcknowledger.Confirm(message, false, null, null) == AcknowledgeResult.Yes)
                {
                    DeleteData(fk.ReferencingTable, data);
                }
                else
                {
                    throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                }
            }
        }

        protected void ResolveUniqueKeyConflicts(Table table, ReadOnlyCollection<Field> uniqueFields, IAcknowledger conflictAcknowledger)
        {
            Sql = "SELECT {0}, COUNT(*) AS TotalCount FROM [{1}] GROUP BY {0} HAVING COUNT(*) > 1";

            string fieldList = string.Empty;
            foreach (Field field in uniqueFields)
            {
                fieldList += "[" + field.Name + "], ";
            }
            fieldList = fieldList.Remove(fieldList.Length - 2);
            Sql = string.Format(Sql, fieldList, table.Name);
            DataTable data = ExecuteDataTable();
            if (data.Rows.Count > 0)
            {
                string uniqueFieldList = string.Empty;
                foreach (Field field in uniqueFields)
                {
                    uniqueFieldList += field.Name + ", ";
                }
                uniqueFieldList = uniqueFieldList.Remove(uniqueFieldList.Length - 2);

                string message = string.Format("The table '{0}' has duplicate values in fields ({1}) that are now required to be unique. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", table.Name, uniqueFieldList);

                if (conflictAcknowledger.Confirm(message, false, null, null) == AcknowledgeResult.Yes)
                {
                    Sql = String.Format(@"SELECT [{0}].* FROM [{0}] INNER JOIN ({1}) AS intermediateTable ON ", table.Name, Sql);

                    for (int count = 0; count < uniqueFields.Count; count++)
                    {
                        if (count > 0)
                        {
                            Sql += @" AND";
                        }
                        Sql += string.Format(@"[{0}].[{1}] = intermediateTable.[{1}]", table.Name, uniqueFields[count].Name);
                    }

                    data = ExecuteDataTable();
                    DeleteData(table, data);
                }
                else
                {
                    throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                }
            }
        }

        #endregion

        /// <summary>
        /// Connects the DataProvider to the database with a default configuration. 
        /// The default configuration will automatically reload template information,
        /// will attempt to store table structure information in the cache, and will
        /// utilize the internally defined retrial and monitor options.
        /// </summary>
        public void Connect()
        {
            this.Connect(true);
        }

        /// <summary>
        /// Connects the DataProvider to the database. It will reload the template
        /// information by default, and will assign a default timeout to all SQL statements issued.
        /// </summary>
        /// <param name="reloadTemplate">If true, not only will the template object be populated
        /// but the database schema will be scanned and the unit conversion information will be populated.</param>
        public void Connect(bool reloadTemplate)
        {
            this.Connect(reloadTemplate, 30, false);
        }

        /// <summary>
        /// Connects the DataProviders with the available information in the Connection string.
        /// </summary>
        /// <param name="reloadTemplate">If true, not only will the template object be populated
        /// but the database schema will be scanned and the unit conversion information will be populated.</param>
        /// <param name="timeout">The length of time, in seconds, to wait for the underlying connection to 
        /// property create itself before failing.</param>
        /// <param name="throwOnTimeout">True if timeouts when executing queries should be captured and automatically
        /// thrown by the command, false if the timeout should be ignored and queries should be retried.</param>
        public void Connect(bool reloadTemplate, int timeout, bool throwOnTimeout)
        {
            ConnectBase();
            m_currentLogin = GetCurrentUser();
            m_command.CommandTimeout = timeout;
            m_throwOnTimeOut = throwOnTimeout;

            if (reloadTemplate)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Closes the current connection to the datasource.
        /// </summary>
        public void Disconnect()
        {
            DisconnectBase();
            m_currentLogin = null;
            m_template = new Template();
        }

        public static ITemplate GetInternalTemplate()
        {
            ITemplate template = null;
            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

            using (Stream resourceStream = new MemoryStream(Resources.InternalTemplate))
            {
                using (Stream file = System.IO.File.Create(filePath))
                {
                    resourceStream.CopyTo(file);
                }
            }

            using (TemplateFile newTemplate = new TemplateFile(filePath))
            {
                template = newTemplate.GetTemplate();
            }

            System.IO.File.Delete(filePath);
            return template;
        }

        /// <summary>
        /// Writes a persisted property into the database.
        /// </summary>
        /// <param name="propertyName">A unique string that identifies this property.</param>
        /// <param name="value">The string value to assign to this property.</param>
        public void WriteProperty(string propertyName, string value)
        {
            m_template.GetTableByName("DatabaseProperty");

            Sql = string.Format("select * from [{0}] where [Key] = @PropertyName", "DatabaseProperty");
            AddParameter("@PropertyName", propertyName);
            DataTable property = ExecuteDataTable();
            if (property.Rows.Count == 0)
            {
                Sql = string.Format("INSERT INTO [{0}]([{1}], [{2}]) Values(@Value, @Key)", "DatabaseProperty", "Value", "Key");
                AddParameter("@Value", value);
                AddParameter("@Key", propertyName);
                ExecuteNonQuery();
            }
            else
            {
                Sql = string.Format("UPDATE [{0}] SET [{1}] = @Value WHERE [{2}] = @Key", "DatabaseProperty", "Value", "Key");
                AddParameter("@Value", value);
                AddParameter("@Key", propertyName);
                ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads a desingated persisted property into the database.
        /// </summary>
        /// <param name="propertyName">A unique string that identifies this property.</param>
        /// <returns>The property associated with the unique string.</returns>
        public string GetProperty(string propertyName)
        {
            Sql = string.Format("select [Value] from [{0}] where [Key] = @Key", "DatabaseProperty");
            AddParameter("@Key", propertyName);

            object result = ExecuteScalar();

            if (result != null)
            {
                return result.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Executes a forward only read only query cursor.
        /// </summary>
        /// <returns>An IDataReader pointing to the first row of the result
        /// of the Sql statement.</returns>
        public IDataReader ExecuteDataReader()
        {
            while (true)
            {
                try
                {
                    m_command.CommandText = Sql;
                    return ExecuteDataReaderBase();
                }
                catch (QueryTimeoutException)
                {
                    if (ThrowOnTimeout || IsInTransaction)
                    {
                        throw;
                    }
                    else
                    {
                        Logger.LogVerbose("Query timed out after {0} seconds: {1}", m_command.CommandTimeout.ToString(), Sql);
                        if (!this.AskToRetryQuery())
                        {
                            return null;
                        }
                        continue;
                    }
                }
                catch (QueryPermissionException)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowErrorMessage(Resources.DatabasePermissionError);
                    }
                    return null;
                }
                finally
                {
                    TableAlias.m_id = 0;
                }
            }
        }

        /// <summary>
        /// Gets a datatable from the data source.
        /// </summary>
        /// <returns>A DataTable object storing the result of the Sql statement.</returns>
        public DataTable ExecuteDataTable()
        {
            while (true)
            {
                try
                {
                    m_command.CommandText = Sql;
                    return ExecuteDataTableBase();
                }
                catch (QueryTimeoutException)
                {
                    if (ThrowOnTimeout || IsInTransaction)
                    {
                        throw;
                    }
                    else
                    {
                        if (!this.AskToRetryQuery())
                        {
                            return null;
                        }
                        continue;
                    }
                }
                catch (QueryPermissionException)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowErrorMessage(Resources.DatabasePermissionError);
                    }
                    return null;
                }
                finally
                {
                    TableAlias.m_id = 0;
                }
            }
        }

        /// <summary>
        /// Gets a pagination efficient subset of a larger datatable from the data source. This still 
        /// executes the query on the database, but it retrieves the minimum of rows in a well formed result
        /// set possible.
        /// </summary>
        /// <param name="numberOfRows">The number of rows to return. If the page is short (last page) or there 
        /// aren't enough rows to return for a particular page, the resulting DataTable will have fewer rows.</param>
        /// <param name="page">The 0 based page number.</param>
        /// <returns>A DataTable object containing at most numberOfRows rows returned from the query specified in sql.</returns>
        public DataTable ExecuteDataTable(int numberOfRows, int page)
        {
            while (true)
            {
                try
                {
                    //If the user create/update/delete a record. The query result is always a number of rows affected.
                    //we need to return this part instead of the whole result table since it will never return something.
                    if (Sql.StartsWith("DELETE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        DataTable nonQueryTable = new DataTable();
                        nonQueryTable.Columns.Add(Resources.NonQueryResultTitle);
                        int deletedRows = ExecuteNonQuery();
                        nonQueryTable.Rows.Add(string.Format(Resources.DeleteQueryResult, deletedRows));
                        return nonQueryTable;
                    }
                    else if (Sql.StartsWith("UPDATE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        DataTable nonQueryTable = new DataTable();
                        nonQueryTable.Columns.Add(Resources.NonQueryResultTitle);
                        int updatedRows = ExecuteNonQuery();
                        nonQueryTable.Rows.Add(string.Format(Resources.UpdateQueryResult, updatedRows));
                        return nonQueryTable;
                    }
                    else
                    {
                        m_command.CommandText = this.Paginate(numberOfRows, page);
                        DataTable paginationTable = ExecuteDataTableBase();
                        if (paginationTable.Columns.Contains(PAGINATE_COLUMN))
                        {
                            paginationTable.Columns.Remove(PAGINATE_COLUMN);
                        }
                        return paginationTable;
                    }
                }
                catch (QueryTimeoutException)
                {
                    if (ThrowOnTimeout || IsInTransaction)
                    {
                        throw;
                    }
                    else
                    {
                        if (!this.AskToRetryQuery())
                        {
                            return null;
                        }
                        continue;
                    }
                }
                catch (QueryPermissionException)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowErrorMessage(Resources.DatabasePermissionError);
                    }
                    return null;
                }
                finally
                {
                    TableAlias.m_id = 0;
                }

            }
        }

        /// <summary>
        /// Executes the query based upon the parameters passed into the method.
        /// </summary>
        /// <param name="query">The query representing the data that should be 
        /// returned.</param>
        /// <returns>A datatable containing the data represented by the SQL contained
        /// in the query parameter.</returns>
        public DataTable ExecuteDataTable(Query query)
        {
            List<DataProviderParameter> parameters = new List<DataProviderParameter>();
            this.Sql = ParseQuery(query, out parameters);
            parameters = this.SortParameters(parameters);
            foreach (DataProviderParameter parameter in parameters)
            {
                if (parameter.DataType != null)
                {
                    this.AddParameter(parameter.Name, parameter.Value, (Data.DataType)parameter.DataType);
                }
                else
                {
                    this.AddParameter(parameter.Name, parameter.Value);
                }
            }

            m_command.CommandText = Sql;
            return this.ExecuteDataTable();
        }

        /// <summary>
        /// Executes a non query statement.
        /// </summary>
        /// <returns>The number of rows affected by the SQL statement.</returns>
        public int ExecuteNonQuery()
        {
            while (true)
            {
                try
                {
                    m_command.CommandText = Sql;
                    return ExecuteNonQueryBase();
                }
                catch (QueryTimeoutException)
                {
                    if (ThrowOnTimeout || IsInTransaction)
                    {
                        throw;
                    }

                    if (!this.AskToRetryQuery())
                    {
                        return 0;
                    }

                    continue;
                }
                catch (QueryPermissionException)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowInformationMessage(Resources.DatabasePermissionError);
                    }
                    throw;
                }
                finally
                {
                    TableAlias.m_id = 0;
                }
            }
        }

        /// <summary>
        /// Executes a non query based upon the parameters passed into the method.
        /// </summary>
        /// <param name="query">Query object represting the SQL to issue to the DataProvider.</param>
        /// <returns>Number of rows affected from the Sql execution.</returns>
        public int ExecuteNonQuery(Query query)
        {
            List<DataProviderParameter> parameters = new List<DataProviderParameter>();
            try
            {
                if (query.AllowIdentityInsert)
                {
                    EnableIdentityInsert(true, query.Tables[0]);
                }

                this.Sql = ParseQuery(query, out parameters);
                parameters = this.SortParameters(parameters);
                foreach (DataProviderParameter parameter in parameters)
                {
                    if (parameter.DataType != null)
                    {
                        this.AddParameter(parameter.Name, parameter.Value, (Data.DataType)parameter.DataType);
                    }
                    else
                    {
                        this.AddParameter(parameter.Name, parameter.Value);
                    }
                }

                return ExecuteNonQuery();
            }
            finally
            {
                if (query.AllowIdentityInsert)
                {
                    EnableIdentityInsert(false, query.Tables[0]);
                }
                TableAlias.m_id = 0;
            }
        }

        /// <summary>
        /// Executes the SQL query issued by the data provider and returns the first column of the first row.
        /// </summary>
        /// <param name="query">Query object represting the SQL to issue to the DataProvider.</param>
        /// <returns>The value in the first column and first row of the SQL query.</returns>
        public object ExecuteScalar(Query query)
        {
            List<DataProviderParameter> parameters = new List<DataProviderParameter>();
            this.Sql = ParseQuery(query, out parameters);
            parameters = this.SortParameters(parameters);
            foreach (DataProviderParameter parameter in parameters)
            {
                if (parameter.DataType != null)
                {
                    this.AddParameter(parameter.Name, parameter.Value, (Data.DataType)parameter.DataType);
                }
                else
                {
                    this.AddParameter(parameter.Name, parameter.Value);
                }
            }

            return this.ExecuteScalar();
        }

        /// <summary>
        /// Executes the query stored in the Sql property and returns the value in the first 
        /// column and first row if a value exists, otherwise returns DBNull.
        /// </summary>
        /// <returns>The value in the first column and first row of the SQL stored in the Sql property.</returns>
        public object ExecuteScalar()
        {
            while (true)
            {
                try
                {
                    m_command.CommandText = Sql;
                    return ExecuteScalarBase();
                }
                catch (QueryTimeoutException)
                {
                    if (ThrowOnTimeout || IsInTransaction)
                    {
                        throw;
                    }
                    else
                    {
                        if (!this.AskToRetryQuery())
                        {
                            return null;
                        }

                        continue;
                    }
                }
                catch (QueryPermissionException)
                {
                    if (ShowDefaultPermissionError)
                    {
                        Messaging.ShowErrorMessage(Resources.DatabasePermissionError);
                    }
                    return null;
                }
                finally
                {
                    TableAlias.m_id = 0;
                }
            }
        }

        /// <summary>
        /// Gets the SQL statement that will be associated with the parameters.
        /// </summary>
        /// <param name="query">The Query instance used to build the the query.</param>
        /// <returns>The SQL statement that will be issued to the database.</returns>
        public string ParseQuery(Query query)
        {
            List<DataProviderParameter> parameters = new List<DataProviderParameter>();
            string sql = ParseQuery(query, out parameters);

            foreach (DataProviderParameter parameter in parameters)
            {
                Regex regex = new Regex(parameter.Name + @"\b");
                string parameterString = ParseParameter(parameter);
                sql = regex.Replace(sql, parameterString);
            }
            return sql;
        }

        /// <summary>
        /// Allows derived datasource providers to customize the way that parameters
        /// are output in a given SQL statement. For example, MS Access expects datetime parameters
        /// to exist like #12/12/05 1:00PM# vs. 'GETDATE()'.
        /// </summary>
        /// <param name="parameter">The DataProviderParameter to output.</param>
        /// <returns>A string representing the string form of the parameter.</returns>
        protected virtual string ParseParameter(DataProviderParameter parameter)
        {
            if (parameter.DataType != null)
            {
                DataType type = (DataType)parameter.DataType;

                if (type.IsNumeric())
                {
                    return parameter.Value.ToString();
                }

                if (type == DataType.String || type == DataType.DateTime || type == DataType.Time || type == DataType.Date)
                {
                    return string.Format("'{0}'", Convert.ToString(parameter.Value).Replace("'", "''"));
                }
            }

            return parameter.Value.ToString();
        }

        private bool AskToRetryQuery()
        {
            if (!this.QueryRetrier.AskToRetry(m_command.CommandText, m_command.CommandTimeout))
            {
                return false;
            }

            m_command.CommandTimeout = this.QueryRetrier.NewTimeout;
            return true;
        }

        /// <summary>
        /// Gets the default values for all fields in the specified table.
        /// </summary>
        /// <param name="table">TTable whose fields values needs to be determined.</param>
        /// <returns>Dictionary that maps Field instances to object representing what the default value should be.</returns>
        public Dictionary<Field, object> GetDefaultValues(Table table)
        {
            Dictionary<Field, object> result = new Dictionary<Field, object>();
            SelectQuery query = null;

            foreach (Field field in table.Fields)
            {
                if (string.IsNullOrWhiteSpace(field.DefaultValue) == false)
                {
                    if (query == null)
                    {
                        query = Query.Select(new Literal(field.DefaultValue).As(field.Name));
                    }
                    else
                    {
                        query = query.Select(new Literal(field.DefaultValue).As(field.Name));
                    }

                    result.Add(field, null);
                }
            }

            if (query != null)
            {
                DataTable values = ExecuteDataTable(query);
                foreach (Field key in result.Keys.ToArray())
                {
                    result[key] = values.Rows[0][key.Name];
                }
            }

            return result;
        }

        private bool ApplySystemTemplate()
        {
            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                using (Stream resourceStream = new MemoryStream(Resources.InternalTemplate))
                {
                    using (Stream file = System.IO.File.Create(filePath))
                    {
                        resourceStream.CopyTo(file);
                    }
                }

                bool wasTemplateUpgraded = ApplyTemplate(filePath);
                if (wasTemplateUpgraded)
                {
                    this.WriteProperty(DataBaseProperties.InternalVersion, InternalTemplateVersion.ToString());
                }
                return wasTemplateUpgraded;
            }
            finally
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Implemented by each DataProvider to specify how pagination should be performed against a given Microsoft based query.
        /// This routine will also calculate and populate the LastQueryPageCount variable, so it should be called once when
        /// attempting to perform pagination.
        /// </summary>
        /// <param name="rowCount">The number of rows to return.</param>
        /// <param name="pageNumber">The 0 based page number.</param>
        /// <returns>A SELECT SQL statement that has been modified to retrieve only one page of information when executed.</returns>
        protected virtual string Paginate(int rowCount, int pageNumber)
        {
            bool hasUnionClauses = false;

            if (!this.m_paginationSupported || !Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
            {
                m_pageCount = 1;
                return Sql;
            }

            // Workaround to avoid pagination on non paginable queries like @@version queries
            if (!Regex.IsMatch(Sql, @"\WFROM\W", RegexOptions.IgnoreCase))
            {
                m_pageCount = 1;
                return Sql;

            }

            if (Regex.IsMatch(Sql, @"\WUNION\W", RegexOptions.IgnoreCase))
            {
                hasUnionClauses = true;
            }

            this.GetQueryPageStats(rowCount, out m_pageCount, out m_totalRowCount);

            if (m_pageCount > 0 && (m_pageCount - 1) < pageNumber)
            {
                pageNumber = m_pageCount - 1;
            }

            bool hasDistinctClause = Sql.StartsWith("SELECT DISTINCT", StringComparison.InvariantCultureIgnoreCase);

            if (Sql.StartsWith("SELECT TOP", StringComparison.InvariantCultureIgnoreCase) || Sql.StartsWith("SELECT DISTINCT TOP", StringComparison.InvariantCultureIgnoreCase))
            {
                return Sql;
            }

            int offset = rowCount * pageNumber;

            if (offset < 0)
            {
                offset = 0;
            }

            string parsedQuery = Sql;

            if (NeedToHandleOrderBy(Sql))
            {
                parsedQuery += string.Format(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", offset, rowCount);
            }
            else if (hasUnionClauses)
            {
                parsedQuery = string.Format("SELECT * FROM ({0}) NestedUnionQuery ORDER BY (SELECT 1) OFFSET {1} ROWS FETCH NEXT {2} ROWS ONLY", Sql, offset, rowCount);
            }
            else if (!hasDistinctClause)
            {
                parsedQuery += string.Format(" ORDER BY (SELECT 1) OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", offset, rowCount);
            }
            else
            {
                int fromIndex = Sql.IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase);
                string orderBy = Sql.Substring(15, fromIndex - 15 - 1);
                if (orderBy.IndexOf(",") > 0)
                {
                    orderBy = orderBy.Substring(0, orderBy.IndexOf(","));
                }

                Match regMatch = Regex.Match(orderBy, @"\b(as|AS|As|aS)\b");
                if (regMatch.Captures.Count > 0)
                {
                    orderBy = orderBy.Substring(0, regMatch.Index);
                }

                parsedQuery += string.Format(" ORDER BY ({0}) OFFSET {1} ROWS FETCH NEXT {2} ROWS ONLY", orderBy, offset, rowCount);

            }

            return parsedQuery;
        }

        /// <summary>
        /// Determines the number of pages that would be created by paginating a give query based on a given number of rows per page.
        /// </summary>
        /// <param name="rowsPerPage">The number of rows to include in a page.</param>
        /// <param name="pageCount">The number of pages resulting from the given Sql statement.</param>
        /// <param name="totalRowCount">The total number of rows returned by the Sql statement.</param>
        protected void GetQueryPageStats(int rowsPerPage, out int pageCount, out int totalRowCount)
        {
            if (!m_paginationSupported)
            {
                pageCount = 1;
                totalRowCount = 0;
                return;
            }

            string sqlCopy = Sql;
            object[] oldParameters = new object[m_command.Parameters.Count];
            //Copy current parameters
            for (int count = 0; count < oldParameters.Length; count++)
            {
                oldParameters[count] = (m_command.Parameters as System.Collections.IList)[count];
            }

            //Get the last ORDER BY string from the query in case it exists
            int orderByIndex = Sql.LastIndexOf("ORDER BY", StringComparison.InvariantCultureIgnoreCase);
            if (NeedToHandleOrderBy(Sql))
            {
                Sql = Sql.Substring(0, orderByIndex);
            }

            Sql = string.Format("SELECT COUNT(*) FROM ({0}) AS a", Sql);


            double total = Convert.ToDouble(ExecuteScalar());
            totalRowCount = Convert.ToInt32(total);
            Sql = sqlCopy; //Restore current sql.
            foreach (object obj in oldParameters)
            {
                m_command.Parameters.Add(obj);
            }



            pageCount = (int)Math.Ceiling(total / rowsPerPage);

        }

        /// <summary>
        /// Gets the number of pages the last paginated query would have had.
        /// </summary>
        public int LastQueryPageCount
        {
            get
            {
                return m_pageCount;
            }
        }

        /// <summary>
        /// Gets the number of rows the last paged result returned.
        /// </summary>
        public int LastPagedQueryRowCount
        {
            get
            {
                return m_totalRowCount;
            }
        }

        /// <summary>
        /// Converts from a DataType enumeration to a Database type.
        /// </summary>
        /// <param name="dataType">The enumeration representing the cross platform type.</param>
        /// <returns>A database type that best represents the cross platform definition.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This routine should remain an instance member to minimize screen real estate and to avoid 'ugly'.")]
        internal DbType DataTypeToDbType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.BigInteger:
                    return DbType.Int64;
                case DataType.Binary:
                    return DbType.Binary;
                case DataType.Boolean:
                    return DbType.Boolean;
                case DataType.Byte:
                    return DbType.Byte;
                case DataType.Date:
                    return DbType.Date;
                case DataType.DateTime:
                    return DbType.DateTime;
                case DataType.Double:
                    return DbType.Double;
                case DataType.Image:
                    return DbType.Binary;
                case DataType.Integer:
                    return DbType.Int32;
                case DataType.Single:
                    return DbType.Single;
                case DataType.SmallInteger:
                    return DbType.Int16;
                case DataType.String:
                    return DbType.String;
                case DataType.Time:
                    return DbType.Time;
                default:
                    return DbType.Binary;
            }
        }

        private string ParseQuery(Query query, out List<DataProviderParameter> parameters)
        {
            parameters = new List<DataProviderParameter>();
            return ((IQueryParser)this).ParseSubQuery(query, parameters, 0);
        }

        string IQueryParser.ParseSubQuery(Query query, List<DataProviderParameter> parameters, int level)
        {
            string sqlCommand = string.Empty;
            switch (query.QueryCommand)
            {
                case Query.QueryType.Union:
                case Query.QueryType.UnionAll:
                    for (int count = 0; count < query.m_subQueries.Count; count++)
                    {
                        sqlCommand += ((IQueryParser)this).ParseSubQuery(query.m_subQueries[count], parameters, level + 1);

                        // This check is performed because this will always leave us short a union.
                        if (count == (query.m_subQueries.Count - 1))
                        {
                            break;
                        }

                        sqlCommand += " UNION ";

                        if (query.QueryCommand == Query.QueryType.UnionAll)
                        {
                            sqlCommand += "ALL ";
                        }
                    }
                    break;
                case Query.QueryType.Select:
                case Query.QueryType.SelectDistinct:
                    sqlCommand = @"SELECT";
                    if (query.QueryCommand == Query.QueryType.SelectDistinct)
                    {
                        sqlCommand += @" DISTINCT";
                    }

                    if (query.m_topCount > -1 && TopKeyWord.Equals("TOP"))
                    {
                        sqlCommand += string.Format(" {0} {1}", TopKeyWord, query.m_topCount);
                    }

                    List<Table> tables = new List<Table>();
                    Dictionary<string, int> fieldAliases = new Dictionary<string, int>();

                    foreach (Table table in query.m_selectAllFromTables)
                    {
                        if (query.ApplyDisplayFormats || query.ApplyAliases)
                        {
                            foreach (Field field in table.Fields)
                            {
                                query.Fields.Add(field);
                            }
                        }
                        else
                        {
                            sqlCommand += Environment.NewLine + "\t[" + table.Name + "].*,";
                        }

                        if (tables.Contains(table) == false)
                        {
                            tables.Add(table);
                        }
                    }

                    foreach (Table table in query.m_tables)
                    {
                        if (tables.Contains(table) == false)
                        {
                            tables.Add(table);
                        }
                    }

                    if (query.Fields.Count > 0)
                    {
                        foreach (IQueryField item in query.Fields)
                        {
                            Field field = item.BaseField;

                            if (fieldAliases.ContainsKey(item.Alias))
                            {
                                fieldAliases[item.Alias]++;
                            }
                            else
                            {
                                fieldAliases.Add(item.Alias, 1);
                            }

                            string fieldCommand = GetFieldCommand(item, parameters, level);

                            bool useFormat = false;
                            if (query.ApplyDisplayFormats)
                            {
                                if (string.IsNullOrWhiteSpace(field?.DisplayFormat) == false)
                                {
                                    fieldCommand = "FORMAT(" + fieldCommand + ", '" + field.DisplayFormat + "')";
                                    useFormat = true;
                                }
                            }

                            if (!query.ApplyAliases && !item.ForceAlias)
                            {
                                if (useFormat)
                                {
                                    sqlCommand += Environment.NewLine + "\t" + fieldCommand + " AS [" + item.BaseField.Name + "],";
                                }
                                else
                                {
                                    sqlCommand += Environment.NewLine + "\t" + fieldCommand + ",";
                                }
                            }
                            else if (fieldAliases[item.Alias] <= 1)
                            {
                                sqlCommand += Environment.NewLine + "\t" + fieldCommand + " AS [" + item.Alias + "],";
                            }
                            else
                            {
                                sqlCommand += string.Format("{0}\t{1} AS [{2} {3}],", Environment.NewLine, fieldCommand, item.Alias, fieldAliases[item.Alias]);
                            }

                            if (field != null && item.Parent != null && field.Table != null && !tables.Contains(field.Table) && field.Table.Name.Equals(item.Parent))
                            {
                                tables.Add(field.Table);
                            }
                        }
                    }

                    sqlCommand = sqlCommand.Remove(sqlCommand.Length - 1);

                    List<Query> subQueries = new List<Query>(query.m_subSelectQueries);
                    foreach (JoinParameters param in query.m_joinParameters)
                    {
                        if (tables.Contains(param.Table1))
                        {
                            tables.Remove(param.Table1);
                        }

                        if (param.TableJoin == true)
                        {
                            if (tables.Contains(param.Table2))
                            {
                                tables.Remove(param.Table2);
                            }
                        }
                        else
                        {
                            if (subQueries.Contains(param.m_subQuery2))
                            {
                                subQueries.Remove(param.m_subQuery2);
                            }
                        }
                    }

                    if (tables.Count > 0)
                    {
                        sqlCommand += Environment.NewLine + @"FROM";

                        foreach (Table table in tables)
                        {
                            if (table.Aliased)
                            {
                                sqlCommand += " [" + table.Alias + "] as [" + table.Name + "],";
                            }
                            else
                            {
                                sqlCommand += " [" + table.Name + "],";
                            }
                        }

                        sqlCommand = sqlCommand.TrimEnd(',');
                    }

                    // add subqueries here.
                    if (subQueries.Count > 0)
                    {
                        if (tables.Count == 0)
                        {
                            sqlCommand += Environment.NewLine + @"FROM";
                        }
                        else
                        {
                            sqlCommand += @",";
                        }

                        foreach (Query q in subQueries)
                        {
                            sqlCommand += " (" + ((IQueryParser)this).ParseSubQuery(q, parameters, level + 1) + ") as [" + q.Name + "],";
                        }

                        sqlCommand = sqlCommand.TrimEnd(',');
                    }

                    if (query.m_joinParameters.Count > 0)
                    {
                        if (tables.Count > 0)
                        {
                            if (query.m_joinParameters[0].Table1 != null)
                            {
                                sqlCommand += @",";
                            }
                        }
                        else
                        {
                            sqlCommand += Environment.NewLine + @"FROM ";
                        }

                        sqlCommand += GetJoinCommand(query.m_joinParameters, parameters, level);
                    }
                    break;
                case Query.QueryType.Delete:
                    sqlCommand = string.Format(@"DELETE FROM [{0}]", query.Tables[0].Name);
                    break;
                case Query.QueryType.Insert:

                    if (query.m_subSelectQueries.Count > 0)
                    {
                        string columns = string.Empty;
                        string sep = "";
                        foreach (KeyValuePair<Field, object> pair in query.InsertValues)
                        {
                            columns += sep + "[" + pair.Key.Name + "]";
                            sep = ", ";
                        }

                        sqlCommand = @"INSERT INTO [" + query.Tables[0].Name + "](" + columns + ") ";
                        sqlCommand += ((IQueryParser)this).ParseSubQuery(query.m_subSelectQueries[0], parameters, level + 1);
                    }
                    else
                    {
                        string columns = string.Empty;
                        string values = string.Empty;
                        string sep = "";
                        foreach (KeyValuePair<Field, object> pair in query.InsertValues)
                        {
                            string parameterName = "@" + pair.Key.Name;
                            parameters.Add(new DataProviderParameter(parameterName, pair.Value, level, pair.Key.DataType));
                            columns += string.Format("{0}[{1}]", sep, pair.Key.Name);
                            values += string.Format("{0}{1}", sep, parameterName);
                            sep = ", ";
                        }
                        sqlCommand = string.Format(@"INSERT INTO [{0}]({1}) VALUES({2})", query.Tables[0].Name, columns, values);
                    }
                    break;
                case Query.QueryType.Update:
                    sqlCommand = @"UPDATE [" + query.Tables[0].Name + "]";
                    string setClause = string.Empty;
                    string sep2 = "";
                    var isAccess = DataProviderType == DataProviderType.MSAccess2010;
                    var charpString = "";
                    if (DataProviderType == DataProviderType.SQLite)
                    {
                        charpString = @"F";                        
                    }
                    foreach (KeyValuePair<Field, object> pair in query.InsertValues)
                    {
                        if (pair.Value is Field)
                        {
                            setClause += string.Format("{0} {1}={2}", sep2, pair.Key.ToString(charpString), pair.Value);
                        }
                        else
                        {
                            string parameterName = "@" + pair.Key.Name;
                            parameters.Add(new DataProviderParameter(parameterName, pair.Value, level, pair.Key.DataType));
                            setClause += sep2 + " " + pair.Key.ToString(charpString) + "=" + parameterName;
                        }
                        sep2 = ", ";
                    }

                    if (!isAccess)
                    {
                        sqlCommand += Environment.NewLine + @"SET " + setClause + "";
                    }


                    List<Table> tablesUpdate = new List<Table>();

                    foreach (JoinParameters param in query.m_joinParameters)
                    {
                        if (tablesUpdate.Contains(param.Table1))
                        {
                            tablesUpdate.Remove(param.Table1);
                        }

                        if (param.TableJoin == true && tablesUpdate.Contains(param.Table2))
                        {
                            tablesUpdate.Remove(param.Table2);
                        }
                    }

                    if (tablesUpdate.Count > 0)
                    {
                        if (!isAccess)
                        {
                            sqlCommand += " FROM";
                        }

                        foreach (Table table in tablesUpdate)
                        {
                            if (table.Aliased)
                            {
                                sqlCommand += " [" + table.Alias + "] as [" + table.Name + "],";
                            }
                            else
                            {
                                sqlCommand += " [" + table.Name + "],";
                            }
                        }

                        sqlCommand = sqlCommand.TrimEnd(',');
                    }
                    if (query.m_joinParameters.Count > 0)
                    {
                        if (tablesUpdate.Count > 0)
                        {
                            if (query.m_joinParameters[0].Table1 != null)
                            {
                                sqlCommand += @",";
                            }
                        }
                        else if (!isAccess)
                        {
                            sqlCommand += " FROM ";
                        }
                        sqlCommand += GetJoinCommand(query.m_joinParameters, parameters, level);
                    }

                    if (isAccess)
                    {
                        sqlCommand += Environment.NewLine + @"SET " + setClause + "";
                    }

                    break;
            }

            if (query.Conditions != null && query.Conditions.Count > 0)
            {
                sqlCommand += Environment.NewLine + @"WHERE ";
                bool first = true;
                foreach (Condition condition in query.Conditions)
                {
                    if (first == false)
                    {
                        sqlCommand += " AND ";
                    }

                    first = false;

                    sqlCommand += Environment.NewLine + "\t" + condition.ToSQL(parameters, this, level);
                }
            }

            bool aggregateFunctionFound = false;
            List<IQueryField> nonAggregatedQueryField = new List<IQueryField>();
            if (query.m_groupByfields.Count > 0)
            {
                nonAggregatedQueryField.AddRange(query.m_groupByfields);
                aggregateFunctionFound = true;
            }
            else
            {
                foreach (IQueryField field in query.Fields)
                {
                    if (field.Type.IsAggregate())
                    {
                        aggregateFunctionFound = true;
                    }
                    else if (field.Type != FunctionType.Constant)
                    {
                        nonAggregatedQueryField.Add(field);
                    }
                }
            }


            if (aggregateFunctionFound && nonAggregatedQueryField.Count > 0)
            {
                sqlCommand += Environment.NewLine + @"GROUP BY";

                bool firstQueryField = true;
                foreach (IQueryField field in nonAggregatedQueryField)
                {
                    if (firstQueryField == false)
                    {
                        sqlCommand += @",";
                    }

                    firstQueryField = false;
                    sqlCommand += Environment.NewLine + "\t" + this.GetFieldCommand(field, parameters, level);
                }

                if (query.m_havingConditions.Count > 0)
                {
                    sqlCommand += Environment.NewLine + @"HAVING";

                    firstQueryField = true;
                    foreach (Condition condition in query.m_havingConditions)
                    {
                        if (firstQueryField == false)
                        {
                            sqlCommand += " AND";
                        }

                        firstQueryField = false;
                        sqlCommand += Environment.NewLine + "\t" + condition.ToSQL(parameters, this, level);
                    }
                }
            }

            if (query.OrderByClauses.Count > 0)
            {
                sqlCommand += Environment.NewLine + @"ORDER BY";

                bool first = true;
                foreach (OrderBy orderBy in query.OrderByClauses)
                {
                    if (first == false)
                    {
                        sqlCommand += @",";
                    }

                    first = false;
                    sqlCommand += Environment.NewLine + "\t" + GetFieldCommand(orderBy.Field, parameters, level) + " " + orderBy.Type.ToSql();
                }
            }

            if (query.m_topCount > -1 && TopKeyWord.Equals("TOP") == false)
            {
                sqlCommand += string.Format(" {0} {1}", TopKeyWord, query.m_topCount);
            }

            return sqlCommand;
        }


        public static bool NeedToHandleOrderBy(string sql)
        {
            var OverOrderByRegex = new System.Text.RegularExpressions.Regex("OVER\\W*\\(\\W*ORDER\\W*BY.*\\)", RegexOptions.IgnoreCase);
            var orderByRegex = new System.Text.RegularExpressions.Regex(@"ORDER\W*BY", RegexOptions.IgnoreCase);
            var overwriteOrderByCount = OverOrderByRegex.Matches(sql).Count;
            var orderByCount = orderByRegex.Matches(sql).Count;
            return orderByCount > overwriteOrderByCount;
        }


        public string GetFieldCommand(IQueryField queryField, List<DataProviderParameter> parameters, int level, bool isCondition)
        {
            //if the field is in a condition and the field is a resuable field we need to return the
            //parent + alias not parent + [field].name, otherwise it would not
            //be recognized as the same field or wouldnt be associated (join) to the same
            //parent table field that is result from the joined query.
            if (isCondition && queryField is ReparentedField)
            {
                return "[" + queryField.Parent + "].[" + queryField.Alias + "]";
            }
            //it is not a condition statement so we will use default method to retrieve.
            return GetFieldCommand(queryField, parameters, level);
        }

        public string GetFieldCommand(IQueryField queryField, List<DataProviderParameter> parameters, int level)
        {
            if (queryField is ReparentedField)// if the ref'd field wraps a field from a resused query
            {
                return "[" + queryField.Parent + "].[" + queryField.BaseField.Name + "]"; //it has the correct information so it can be used.
            }
            switch (queryField.Type)
            {
                case FunctionType.Count:
                    return "COUNT(" + GetFieldCommand(queryField.SupportFields[0], parameters, level) + ")";
                case FunctionType.Avg:
                    return "AVG(" + GetFieldCommand(queryField.SupportFields[0], parameters, level) + ")";
                case FunctionType.Max:
                    return "MAX(" + GetFieldCommand(queryField.SupportFields[0], parameters, level) + ")";
                case FunctionType.Min:
                    return "MIN(" + GetFieldCommand(queryField.SupportFields[0], parameters, level) + ")";
                case FunctionType.Sum:
                    return "SUM(" + GetFieldCommand(queryField.SupportFields[0], parameters, level) + ")";
                case FunctionType.Constant:
                    string parameterName = GetUniqueParameterName(parameters);
                    // constants use the current level unless they specify their own.
                    int constantLevel = level;
                    if (queryField is Constant && ((Constant)queryField).Level >= 0)
                    {
                        constantLevel = ((Constant)queryField).Level;
                    }
                    if (queryField.BaseField != null)
                    {
                        parameters.Add(new DataProviderParameter(parameterName, queryField.Value, constantLevel, queryField.BaseField.DataType));
                    }
                    else
                    {
                        parameters.Add(new DataProviderParameter(parameterName, queryField.Value, constantLevel));
                    }

                    return parameterName ?? "";
                case FunctionType.Literal:
                    return queryField.Value.ToString();
                case FunctionType.Add:
                    return string.Join(" + ", queryField.SupportFields.Select(f => GetFieldCommand(f, parameters, level)));
                case FunctionType.Subtract:
                    return string.Join(" - ", queryField.SupportFields.Select(f => GetFieldCommand(f, parameters, level)));
                case FunctionType.Multiply:
                    return string.Join(" * ", queryField.SupportFields.Select(f => GetFieldCommand(f, parameters, level)));
                case FunctionType.Divide:
                    return string.Join(" / ", queryField.SupportFields.Select(f => GetFieldCommand(f, parameters, level)));
                case FunctionType.If:
                    var condition = queryField.Condition.ToSQL(parameters, this, level);
                    var ifTrue = GetFieldCommand(queryField.SupportFields[0], parameters, level);
                    var ifFalse = GetFieldCommand(queryField.SupportFields[1], parameters, level);
                    return "IIF(" + condition + ", " + ifTrue + ", " + ifFalse + ")";
                default:
                    if (queryField is ReparentedField && queryField.ForceAlias)
                    {
                        return "[" + queryField.Parent + "].[" + queryField.Alias + "]";
                    }
                    return "[" + queryField.Parent + "].[" + queryField.BaseField.Name + "]";
            }
        }

        internal virtual string GetJoinCommand(List<JoinParameters> joins, List<DataProviderParameter> parameters, int level)
        {
            StringBuilder result = new StringBuilder();
            bool firstCommand = true;
            foreach (JoinParameters join in joins)
            {
                string leftEntity = join.GetLeftEntity(this, parameters, level);
                string rightEntity = join.GetRightEntity(this, parameters, level);

                string joinSequal = string.Empty;
                switch (join.Type)
                {
                    case JoinType.Inner:
                        joinSequal = "JOIN";
                        break;
                    case JoinType.Outer:
                        joinSequal = "FULL OUTER JOIN";
                        break;
                    case JoinType.Left:
                        joinSequal = "LEFT JOIN";
                        break;
                    case JoinType.Right:
                        joinSequal = "RIGHT JOIN";
                        break;
                    case JoinType.NaturalJoin:
                    case JoinType.None:
                    default:
                        return leftEntity + ", " + rightEntity;
                }

                if (firstCommand)
                {
                    result.Append(" " + leftEntity);
                }

                if (join.JoinCondition != null)
                {
                    result.Append(Environment.NewLine + joinSequal + " " + rightEntity + Environment.NewLine + "\t" + "ON ");
                    result.Append(join.JoinCondition.ToSQL(parameters, this, level));
                }
                else if (join.Field2.BaseField == null)
                {
                    result.Append(" " + joinSequal + " " + rightEntity + " ON [" + join.Field1.Parent + "].[" + join.Field1.BaseField.Name + "] = [" + join.Field2.Parent + "].[" + join.Field2.Alias + "]");
                }
                else
                {
                    result.Append(" " + joinSequal + " " + rightEntity + " ON [" + join.Field1.Parent + "].[" + join.Field1.BaseField.Name + "] = [" + join.Field2.Parent + "].[" + join.Field2.BaseField.Name + "]");
                }

                firstCommand = false;
            }
            return result.ToString();
        }

        /// <summary>
        /// Allows derivatives to modify parameters list. I.e Mysql parameters should be sorted.
        /// </summary>
        /// <param name="source">The parameters to sort.</param>
        /// <returns>The parameters in the order the provider needs.</returns>
        protected virtual List<DataProviderParameter> SortParameters(List<DataProviderParameter> source)
        {
            return source;
        }

        /// <summary>
        /// Gets a parameter name that is not yet used by the given parameters, of the form @param0, @param1, ...
        /// </summary>
        /// <param name="parameters">The parameters the database will be provided with that must be uniquely named</param>
        /// <returns>The unique name that should be used to represent the literal being processed.</returns>
        private static string GetUniqueParameterName(List<DataProviderParameter> parameters)
        {
            const string firstInstance = @"@param";
            string uniqueParameterName = firstInstance + "0";
            int parameterIndex = 0;

            bool unique = true;

            while (unique)
            {
                unique = false;
                foreach (DataProviderParameter x in parameters)
                {
                    if (x.Name.Equals(uniqueParameterName))
                    {
                        parameterIndex++;
                        uniqueParameterName = string.Format("{0}{1}", firstInstance, parameterIndex);
                        unique = true;
                        break;
                    }
                }
            }

            return uniqueParameterName;
        }

        /// <summary>
        /// Implemented by data source derivations to describe how a create table statement
        /// should look.
        /// </summary>
        /// <param name="table">The Table object that describes the base structure to use.</param>
        /// <returns>A SQL statement representing the a create table query for the table specified in table.</returns>
        protected virtual string BuildAddTableQuery(Table table)
        {
            string primaryKeys = "";
            string primaryKeyName = "";
            string fullTableName = "[" + table.Name + "]";
            if (!string.IsNullOrWhiteSpace(m_defaultSchema))
            {
                fullTableName = "[" + m_defaultSchema + "]." + fullTableName;
            }

            StringBuilder query = new StringBuilder("CREATE TABLE " + fullTableName);

            if (table.Fields.Count > 0)
            {
                query.Append(" (");
            }

            foreach (Field field in table.Fields)
            {
                Logger.LogVerbose(string.Format("  Adding field '{0}' of type {1}({2})", field.Name, field.DataType, field.Size));

                query.Append("[").Append(field.Name).Append("] ").Append(this.ConvertDataType(field.DataType, field.Size));

                if (field.Identity)
                {
                    query.Append(" IDENTITY(1, 1)");
                }

                if (!field.Nullable)
                {
                    query.Append(" NOT NULL");
                }

                if (!string.IsNullOrEmpty(field.DefaultValue))
                {
                    query.Append(GetDefaultString(field));
                }

                if (field.PartOfPrimaryKey)
                {
                    primaryKeys += "[" + field.Name + "], ";
                    primaryKeyName += field.Name.Replace(' ', '_') + "_";
                }

                if (field != table.Fields.Last())
                {
                    query.Append(", ");
                }
            }

            if (!string.IsNullOrEmpty(primaryKeys))
            {
                primaryKeys = primaryKeys.Remove(primaryKeys.Length - 2);
                primaryKeyName = primaryKeyName.TrimEnd('_');
                primaryKeyName = "PK_" + table.Name.Replace(' ', '_') + "_" + primaryKeyName;
                // Keep the constraint name unique and at most 50 characters.
                if (primaryKeyName.Length > 40)
                {
                    primaryKeyName = primaryKeyName.Substring(0, 40) + Guid.NewGuid().ToString().Replace("-", "");
                }
                else
                {
                    primaryKeyName += Guid.NewGuid().ToString().Replace("-", "");
                }

                if (primaryKeyName.Length > 50)
                {
                    primaryKeyName = primaryKeyName.Substring(0, 50);
                }

                query.Append(", CONSTRAINT ").Append(primaryKeyName).Append(" PRIMARY KEY CLUSTERED (").Append(primaryKeys).Append(")");

                table.PrimaryKeyName = primaryKeyName;
            }

            foreach (UniqueKey key in table.UniqueKeys)
            {
                string keyColumns = "(";
                foreach (Field keyField in key.UniqueFields)
                {
                    keyColumns += "[" + keyField.Name + "], ";
                }
                keyColumns = keyColumns.Remove(keyColumns.Length - 2);
                keyColumns += ")";

                key.Name = string.Format("UK_{0}_{1}", key.Table.Name.Replace(' ', '_'), Guid.NewGuid().ToString().Replace("-", ""));

                query.Append(", CONSTRAINT ").Append(key.Name).Append(" UNIQUE ").Append(keyColumns);
            }



            if (table.Fields.Count > 0)
            {
                query.Append(");");
            }

            return (query.ToString());
        }

        protected virtual string GetDefaultString(Field field)
        {
            if (field.DataType == DataType.Boolean)
            {
                bool defaultBool = false;
                int defaultBit = 0;
                if (!bool.TryParse(field.DefaultValue, out defaultBool))
                {
                    Int32.TryParse(field.DefaultValue, out defaultBit);
                    defaultBool = (defaultBit == 0 ? false : true);
                }

                defaultBit = Convert.ToInt32(defaultBool);
                return string.Format(" DEFAULT {0}", defaultBit);
            }

            return (" DEFAULT " + field.DefaultValue);
        }

        protected virtual string BuildAddForeignKeysQuery(Table table)
        {
            string initialQuery = string.Format("ALTER TABLE [{0}]", table.Name);
            StringBuilder query = new StringBuilder(initialQuery);

            bool firstCommand = false;
            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                Logger.LogVerbose(foreignKey.ToString());

                string joinClause = BuildAddForeignKeyQuery(foreignKey, firstCommand);
                joinClause = joinClause.Replace(initialQuery, "");

                query.Append(joinClause);
                firstCommand = true;
            }

            return query.ToString();
        }

        private static string BuildAddForeignKeyQuery(ForeignKey foreignKey, bool append = false)
        {
            StringBuilder query = new StringBuilder(string.Format("ALTER TABLE [{0}]", foreignKey.ReferencingTable.Name));

            string referencingFields = "(";

            foreach (Field field in foreignKey.ReferencingFields)
            {
                referencingFields += "[" + field.Name + "], ";
            }

            referencingFields = referencingFields.Remove(referencingFields.Length - 2);
            referencingFields += ") REFERENCES [" + foreignKey.ReferencedTable?.ToString() + "](";

            foreach (Field field in foreignKey.ReferencedFields)
            {
                referencingFields += "[" + field.Name + "], ";
            }

            referencingFields = referencingFields.Remove(referencingFields.Length - 2) + ") ";

            if (foreignKey.CascadeOnDelete == true)
            {
                referencingFields += "ON DELETE CASCADE ";
            }

            if (foreignKey.CascadeOnUpdate == true)
            {
                referencingFields += "ON UPDATE CASCADE ";
            }

            string constraintName = string.Format("FK_{0}_{1}_{2}", foreignKey.ReferencingTable.Name.Replace(' ', '_'), foreignKey.ReferencedTable.Name.Replace(' ', '_'), Guid.NewGuid().ToString().Replace("-", ""));

            if (constraintName.Length > 64)
            {
                constraintName = constraintName.Substring(0, 64);
            }
            if (append == false)
            {
                query.Append(" ADD");
            }
            else
            {
                query.Append(",");
            }

            query.Append(" CONSTRAINT ").Append(constraintName).Append(" FOREIGN KEY ").Append(referencingFields);

            foreignKey.ForeignKeyName = constraintName;
            return (query.ToString());


        }

        private static string BuildAddUniqueKeyQuery(UniqueKey uniqueKey, bool append = false)
        {
            StringBuilder query = new StringBuilder(string.Format("ALTER TABLE [{0}]", uniqueKey.Table.Name));

            string uniqueFields = "(";

            foreach (Field field in uniqueKey.UniqueFields)
            {
                uniqueFields += "[" + field.Name + "], ";
            }

            uniqueFields = uniqueFields.Remove(uniqueFields.Length - 2);
            uniqueFields += ")";

            string constraintName = string.Format("UK_{0}_{1}", uniqueKey.Table.Name.Replace(' ', '_'), Guid.NewGuid().ToString().Replace("-", ""));

            uniqueKey.Name = constraintName;

            query.Append(" ADD CONSTRAINT ").Append(constraintName).Append(" UNIQUE ").Append(uniqueFields);

            return (query.ToString());
        }

        /// <summary>
        /// Implemented by derviative DataProvider's to provide an SQL add default constraint.
        /// </summary>
        /// <param name="field">The field to add the default option to.</param>
        /// <returns>A SQL statement representing the addition of a default option to a field in the database.</returns>
        protected virtual string BuildAddFieldDefaultConstraintQuery(Field field, string defaultValue)
        {
            return BuildAddFieldDefaultConstraintQuery(field.Table.Name, field.Name, defaultValue);
        }

        protected virtual string BuildAddFieldDefaultConstraintQuery(string tableName, string fieldName, string defaultValue)
        {
            return (string.Format("ALTER TABLE [{0}] ADD DEFAULT ({1}) FOR [{2}]", tableName, defaultValue, fieldName));
        }

        protected virtual string BuildDeleteConstraintsQuery(string tableName, string constraintName)
        {
            return string.Format("alter table [{0}] drop constraint {1}", tableName, constraintName);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide a query that will remove table
        /// structure from the data source.
        /// </summary>
        /// <param name="table">Table to remove.</param>
        /// <returns>SQL statement representing the deletion of a table from the database.</returns>
        protected virtual string BuildDeleteTableQuery(Table table)
        {
            return string.Format("DROP TABLE [{0}]", table.OriginalName);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide a query that will delete a field
        /// from the data source.
        /// </summary>
        /// <param name="field">Field to remove.</param>
        /// <returns>SQL statement representing the deletion of a column from the database.</returns>
        protected virtual string BuildDeleteFieldQuery(Field field)
        {
            return string.Format("ALTER TABLE [{0}] DROP COLUMN [{1}]", field.Table.Name, field.Name);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide a query that will rename a table
        /// in the data source.
        /// </summary>
        /// <param name="table">The name of the table to modify</param>
        /// <param name="newName">The new name of the table.</param>
        /// <returns>A SQL statement representing the renaming of a table in the database.</returns>
        protected virtual string BuildRenameTableQuery(Table table, string newName)
        {
            return string.Format("sp_rename '[{0}]', '{1}'", table.OriginalName, newName);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide a query that will rename a field
        /// in the data source.
        /// </summary>
        /// <param name="field">The field to rename.</param>
        /// <param name="newName">The new name of the column</param>
        /// <returns>A SQL statement representing the renaming of a field in the database.</returns>
        protected virtual string BuildRenameFieldQuery(Field field, string newName)
        {
            return string.Format("exec sp_rename '[{0}].[{1}]', '{2}', 'COLUMN'", field.Table.Name, field.OriginalName, newName);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide functionality to add
        /// a field to a table in the data source.
        /// </summary>
        /// <param name="field">The field to add to the data source.</param>
        /// <returns>A SQL statement representing the addition of a field to the database.</returns>
        protected virtual string BuildAddFieldQuery(Field field)
        {
            StringBuilder query = new StringBuilder("ALTER TABLE [").Append(field.Table.Name);
            query.Append("] ADD [").Append(field.Name).Append("] ").Append(this.ConvertDataType(field.DataType, field.Size));

            if (field.Identity)
            {
                query.Append(" IDENTITY");
            }

            if (!field.Nullable)
            {
                query.Append(" NOT NULL");
            }

            if (!string.IsNullOrEmpty(field.DefaultValue))
            {
                query.Append(GetDefaultString(field));
            }

            return query.ToString();
        }

        /// <summary>
        /// Implemented by derivative data providers to provide functionality to change the datatype
        /// and size of a column in the data source.
        /// </summary>
        /// <param name="originalField">The original field configuration.</param>
        /// <param name="newField">The field instance that contains the new column's data type 
        /// and size semantics.</param>
        /// <returns>A SQL statement representing the modification of a column's data type and size.</returns>
        protected virtual string BuildAlterFieldTypeQuery(Field originalField, Field newField)
        {
            if (originalField.DataType == newField.DataType && (originalField.Size == newField.Size))
            {
                return string.Empty;
            }

            string nullStatement = "NULL";
            if (newField.Nullable == false)
            {
                nullStatement = "NOT NULL";
            }

            return string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2} {3}", newField.Table.Name, newField.Name, this.ConvertDataType(newField.DataType, newField.Size), nullStatement);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide functionality to alter a subset of a
        /// field.
        /// </summary>
        /// <param name="originalField">The original field configuration.</param>
        /// <param name="newField">The field instance that contains the new column's default
        /// semantics.</param>
        /// <returns>A SQL statement representing the deletion of the current default value and
        /// the addition of the new default value. If the two fields have identical default values,
        /// String.Empty will be returned.</returns>
        protected virtual string BuildAlterFieldDefault(Field originalField, Field newField)
        {
            if (string.IsNullOrWhiteSpace(originalField.DefaultValue) && !string.IsNullOrWhiteSpace(newField.DefaultValue))
            {
                return this.BuildAddColumnDefaultQuery(newField);
            }
            else if (!string.IsNullOrWhiteSpace(originalField.DefaultValue) && string.IsNullOrWhiteSpace(newField.DefaultValue))
            {
                return this.BuildDeleteColumnDefaultQuery(originalField);
            }
            else if (originalField.DefaultValue != newField.DefaultValue)
            {
                Sql = this.BuildDeleteColumnDefaultQuery(originalField);
                ExecuteNonQuery();
                return this.BuildAddColumnDefaultQuery(newField);
            }
            else
            {
                return string.Empty;
            }
        }

        private string BuildAddColumnDefaultQuery(Field field)
        {
            return string.Format("ALTER TABLE [{0}] ADD CONSTRAINT {1}_Default DEFAULT {2} FOR [{1}]", field.Table.Name, field.Name, field.DefaultValue);
        }

        private string BuildDeleteColumnDefaultQuery(Field field)
        {

            Sql =
@"SELECT default_constraints.name
FROM 
    sys.all_columns
        INNER JOIN
    sys.tables
        ON all_columns.object_id = tables.object_id

        INNER JOIN 
    sys.schemas
        ON tables.schema_id = schemas.schema_id
        INNER JOIN
    sys.default_constraints
        ON all_columns.default_object_id = default_constraints.object_id
WHERE 
    tables.name = @TableName
    AND all_columns.name = @FieldName";
            AddParameter("@TableName", field.Table.Name);
            AddParameter("@FieldName", field.Name);

            string defaultConstraintName = ExecuteScalar().ToString();

            return string.Format("ALTER TABLE [{0}] DROP CONSTRAINT {1}", field.Table.Name, defaultConstraintName);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide functionality to alter the nullability
        /// of a column in the data source.
        /// </summary>
        /// <param name="originalField">The original field configuration.</param>
        /// <param name="newField">The field instance that contains the new column's nullability semantics.</param>
        /// <returns>A SQL statement representing the modification of a column's nullability. If the nullability
        /// information does not differ between the two fields, String.Empty will be returned.</returns>
        protected virtual string BuildAlterFieldNullability(Field originalField, Field newField)
        {
            if (originalField.Nullable == newField.Nullable)
            {
                return string.Empty;
            }

            string nullStatement = "NULL";
            if (newField.Nullable == false)
            {
                nullStatement = "NOT NULL";
            }

            return string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2} {3}", newField.Table.Name, newField.Name, this.ConvertDataType(newField.DataType, newField.Size), nullStatement);
        }

        /// <summary>
        /// Implemented by derivative data providers to provide functionality that can copy the information from an 
        /// old column to a new column.
        /// </summary>
        /// <param name="field">The old field to operate against.</param>
        /// <param name="newField">The new field that we need to copy data to from the old field.</param>
        /// <returns>A SQL statement that results in field's data being copied from the field specified in field to the field
        /// specifed by parameter newField.</returns>
        protected virtual string BuildCloneFieldDataQuery(Field field, string newField)
        {
            return string.Format("UPDATE [{0}] SET [{1}] = [{2}]", field.Table.Name, newField, field.Name);
        }

        /// <summary>
        /// Builds an insert statement for each row of the data table and adds the values as parameters.
        /// Identity columns and empty values are left out.
        /// </summary>
        /// <param name="table">The table the rows are inserted into.</param>
        /// <param name="data">The rows to insert.</param>
        /// <returns>
        /// List of Insert query strings.
        /// </returns>
        protected List<string> BuildInsertQueries(Table table, DataTable data)
        {
            List<string> queryList = new List<string>();
            string insertSql = "INSERT INTO [{0}] ({1}) VALUES({2})";
            string cols = "";
            string values = "";

            Dictionary<DataColumn, Field> columnToFieldMap = new Dictionary<DataColumn, Field>();

            for (int count = 0; count < data.Columns.Count; count++)
            {
                Field f = table.GetFieldByName(data.Columns[count].ColumnName);
                columnToFieldMap.Add(data.Columns[count], f);

                if (f.Identity)
                {
                    data.Columns.RemoveAt(count);
                    count--;
                }
            }

            foreach (DataRow row in data.Rows)
            {
                values = "";
                cols = "";
                for (int count = 0; count < data.Columns.Count; count++)
                {
                    Field f = columnToFieldMap[data.Columns[count]];
                    if (!f.Identity && !string.IsNullOrEmpty(row[count].ToString()))
                    {
                        values += "@" + f.Name + ", ";
                        cols += "[" + f.Name + "], ";

                        AddParameter("@" + f.Name, row[count], f.DataType);
                    }
                }

                values = values.Remove(values.Length - 2);
                cols = cols.Remove(cols.Length - 2);

                queryList.Add(string.Format(insertSql, table.Name, cols, values));
            }

            return queryList;
        }

        /// <summary>
        /// Most DataSources can use the template structures loaded as is. Some, such as Pocket PC, require minor adjustments. Hence
        /// the provider can use the opportunity after before saving the template to the device to make any tweaks necessary to 
        /// make the template and those that follow interact with the data source in a way that will provide the least onerous
        /// upgrade story possible. (For instance, PocketPC DB will not like double type values, so we have to convert them to float
        /// in the template).
        /// </summary>
        /// <param name="template">Template instance that contains information about the underlying 
        /// database structure.</param>
        public virtual void NormalizeTemplate(ITemplate template)
        {
        }

        /// <summary>
        /// This method should allow the data source to provide methods for enabling the insertion of identity
        /// values in INSERT statements. If they do not (I.e. Pocket PC 2003) it should do nothing.
        /// </summary>
        /// <param name="enable">True to allow Identity inserts, False to disallow identity inserts.</param>
        /// <param name="table">Table to check against for identity columns.</param>
        protected virtual void EnableIdentityInsert(bool enable, Table table)
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting
        /// unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Retrieves an entire table from the data provider.
        /// </summary>
        /// <param name="tableName">The name of the table to retrieve.</param>
        /// <returns>An in-memory containing the specified table's record set.</returns>
        public virtual DataTable GetEntireTable(string tableName)
        {
            return this.ExecuteDataTable(Query.Select(this.Template.GetTableByName(tableName).Fields.ToArray()));
        }

        /// <summary>
        /// Determines if a particular string is valid for use as field's value.
        /// </summary>
        /// <param name="field">The field type to check the given value against.</param>
        /// <param name="value">The value to attempt to use as a value for the specified field.</param>
        /// <param name="ex">If the value cannot be used, this should be set to the reason the
        /// value could not be used.</param>
        /// <returns>True if the value can be used, false otherwise.</returns>
        public bool IsValidFieldValue(Field field, string value, out Exception ex)
        {
            try
            {
                Sql = string.Format("UPDATE {0} SET [{1}] = @Value WHERE 0 = 1", field.Table, field.Name);
                AddParameter("@Value", value);
                ExecuteNonQuery();
                ex = null;
                return true;
            }
            catch (Exception e)
            {
                ex = e;
                return false;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting
        /// unmanaged resources.
        /// </summary>
        /// <param name="disposing">If true, releases all resources, if false, does not release
        /// managed resources. Most classes will pass True all of the time.</param>
        protected virtual void Dispose(bool disposing)
        {
            DisconnectBase();
        }

        
        /// <summary>
        /// A string representation of how top count should be specified:  (I.e. TOP or LIMIT)
        /// </summary>
        virtual protected string TopKeyWord
        {
            get
            {
                return "TOP";
            }
        }
    }
}
