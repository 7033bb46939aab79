using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.Data.Upgrading;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Each instance owns its own connection, command, transaction and mutex, so two providers on
    /// the same file share none of this state.
    /// </summary>
    internal class SQLiteDataProvider : DataProvider
    {
    
        /// <summary>
        /// Created by ConnectBase and set back to null by DisconnectBase; IsConnected checks both
        /// that it exists and that it is open.
        /// </summary>
        SQLiteConnection m_connection = null;

        /// <summary>
        /// The same object as the base m_command, kept with its SQLite type because
        /// ExecuteDataTableBase needs it to build a SQLiteDataAdapter.
        /// </summary>
        SQLiteCommand m_sqliteCommand;

        /// <summary>
        /// Non-null only between BeginTransaction and Commit or Rollback; IsInTransaction is
        /// derived from it, so it must be cleared after each of those.
        /// </summary>
        SQLiteTransaction m_transaction = null;

        /// <summary>
        /// Path of the database file; ConnectBase, Backup and the file swap in ApplyUpgrade all
        /// work from it.
        /// </summary>
        readonly string m_filePath = "";
        string m_connectionString;

        /// <summary>
        /// Serializes use of the shared command across threads; each Execute*Base takes it before
        /// touching the command and releases it in a finally block.
        /// </summary>
        System.Threading.Mutex m_commandMutex = new System.Threading.Mutex();

        /// <summary>
        /// Returns false, reporting that constraints cannot be modified in place on this provider;
        /// RebuildTable recreates the table to change them.
        /// </summary>
        public override bool ConstraintModificationSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Pagination is switched off here, so Paginate returns Sql unchanged for this provider.
        /// </summary>
        public SQLiteDataProvider(string filePath)
        {
            m_filePath = filePath;
            m_paginationSupported = false;
        }

        /// <summary>
        /// Chains to the path constructor first, then records which template type the provider
        /// works with; Create picks View or Generic for it.
        /// </summary>
        public SQLiteDataProvider(string filePath, TemplateType templateType) : this (filePath)
        {
            m_templateType = templateType;
        }

        /// <summary>
        /// A database is taken to exist whenever a file is present at the path; its contents are
        /// not checked.
        /// </summary>
        public static bool DatabaseExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Deleting a missing file is skipped, so calling this on a path with no database does
        /// nothing.
        /// </summary>
        public static void DeleteDatabase(string filePath)
        {
            if (DatabaseExists(filePath)) {
                File.Delete(filePath);
            }
        }


        /// <summary>
        /// Delegates to the static method with this provider's own file path.
        /// </summary>
        public override void Backup(string backupPath, IAcknowledger backupAcknowledger, params string[] options)
        {
            BackupDatabase(m_filePath, backupPath, backupAcknowledger, options);
        }


        /// <summary>
        /// Copies the database file into backupPath under its base name with a .bak extension,
        /// overwriting any earlier backup; for example "data/site.db" becomes "site.bak" inside
        /// backupPath. The first argument is used as a file path, and if no file exists there, only
        /// the directory is created.
        /// </summary>
        public static void BackupDatabase(string connectionString, string backupPath, IAcknowledger backupAcknowledger, params string[] options)
        {
            if (!Directory.Exists(backupPath))
            {
                Directory.CreateDirectory(backupPath);
            }
            string backupFileName = Path.Combine(backupPath, Path.GetFileNameWithoutExtension(connectionString) + ".bak");

            if (File.Exists(connectionString))
                File.Copy(connectionString, backupFileName, true);
        }

        /// <summary>
        /// Any file already at the path is deleted first, so Create always starts from an empty
        /// database.
        /// </summary>
        public static DataProvider Create(string connectionString, bool enforceViewTemplate)
        {
            DeleteDatabase(connectionString);
            if (!Directory.Exists(Path.GetDirectoryName(connectionString))) {
                Directory.CreateDirectory(Path.GetDirectoryName(connectionString));
            }

            // Opening a SQLite connection on a missing file creates it, so this open and close
            // leaves an empty database file on disk.
            using (var m_connection = new SQLiteConnection("Data Source=" + connectionString + ";"))
            {
                m_connection.Open();
                m_connection.Close();
            }

            // The returned provider is not connected; callers still need to connect it before
            // running SQL.
            if (enforceViewTemplate)
            {
                return new SQLiteDataProvider(connectionString, TemplateType.View);
            }
            else
            {
                return new SQLiteDataProvider(connectionString, TemplateType.Generic);
            }
        }

        public override DataProviderType DataProviderType
        {
            get
            {
                return DataProviderType.SQLite;
            }
        }

        public override bool IsConnected
        {
            get
            {
                // True only when the connection object exists and reports Open; after
                // DisconnectBase it is null and this is false.
                return m_connection != null && m_connection.State == ConnectionState.Open;
            }
        }

        public override bool IsInTransaction
        {
            get
            {
                return m_transaction != null;
            }
        }

     
        /// <summary>
        /// Parameters are added to the shared command and are cleared after the next execution, so
        /// they must be added after any earlier command has run and before the one that uses them.
        /// </summary>
        public override void AddParameter(string name, object value)
        {
            SQLiteParameter parameter = new SQLiteParameter(name, value);
            m_command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Picks the DbType from the model's DataType, with spatial and time values turned into
        /// text first.
        /// </summary>
        public override void AddParameter(string name, object value, DataType dataType)
        {
            SQLiteParameter parameter;
            //geography and geometry data types need to be provided to SQLite as string
            //(same text that would be provided using STGeomFromText function from sql server)
            //but this conversion will be done automatically if we pass a "string" to the SQLiteParameter without specifying
            //the DbType.
            if (dataType == DataType.Geography || dataType == DataType.GEOGRAPHY_POINT || dataType == DataType.Geometry)
            {
                // The value is turned into text with ToString, so a geometry object passes its
                // textual form to the column.
                parameter = new SQLiteParameter(name, value.ToString());
                parameter.DbType = DbType.String;
            }else if(dataType == DataType.Time)
            {
                parameter = new SQLiteParameter(name, value.ToString());
                //It seems that the System.Data.SQLite library does not understand TimeSpan and string is the closest
                //it has.
                parameter.DbType = DbType.String;
            }
            else
            {
                // Other types keep the original value and take their DbType from DataTypeToDbType.
                parameter = new SQLiteParameter(name, value);
                parameter.DbType = DataTypeToDbType(dataType);

            }
            m_command.Parameters.Add(parameter);
        }

        public override IDbTransaction BeginTransaction()
        {
            // Passes IsolationLevel.Unspecified, leaving the isolation choice to the SQLite
            // library.
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public override IDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            // Only one transaction at a time is allowed; nesting throws instead of starting a
            // second one.
            if (IsInTransaction)
            {
                throw new InvalidOperationException("DataProvider is already in a transaction. Use IsInTransaction to check for a transaction before starting another.");
            }

            m_transaction = m_connection.BeginTransaction(isolationLevel);
            // Attaching the transaction to the shared command makes every later command on this
            // provider run inside it until commit or rollback.
            m_command.Transaction = m_transaction;

            return m_transaction;
        }

        public override void CommitTransaction()
        {
            // Committing without an open transaction throws rather than passing silently.
            if (m_transaction == null)
            {
                throw new InvalidOperationException("The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to commit.");
            }

            m_transaction.Commit();
            // Clearing the field is what makes IsInTransaction false again, allowing a new
            // BeginTransaction.
            m_transaction = null;
        }

        /// <summary>
        /// SQLite has no user accounts, so there is nothing to delete.
        /// </summary>
        public override void DeleteUser(string userName)
        {
            //NO Action
        }

        public override void FindAndMarkDuplicates(ref DataTable table, Dictionary<string, string> fieldNameToColumnName, string duplicatedColumnName)
        {
            throw new NotSupportedException("The SQLiteDataProvider does not provide a dedicated method to find duplicates.");
        }

        public override DataTable GetEmptyTable(string tableName)
        {
            // The WHERE 0 = 1 filter matches no rows, so the result carries the table's columns
            // and types with no data.
            Sql = "SELECT * FROM [" + tableName + "] WHERE 0 = 1";
            return ExecuteDataTable();
        }

        public override User GetCurrentUser()
        {
            // Built once and cached in m_currentLogin; the OS user name serves as both login and
            // user name, with every permission flag set.
            if (m_currentLogin == null)
                m_currentLogin = new User() { LoginName = System.Environment.UserName, UserName = System.Environment.UserName, IsDBOwner = true, IsSchemaEditor = true, IsReader = true, IsWriter = true};

            return m_currentLogin;
        }

        public override List<User> GetUsers()
        {
            // The list always holds exactly the one synthesized current user.
            return new List<User>() { GetCurrentUser() };
        }

        public override User GetUser(string userName)
        {
            // The userName argument is ignored; any name resolves to the current user.
            return GetCurrentUser();

        }

        /// <summary>
        /// Reports whether a connection with this string can be opened and closed; any exception
        /// during the attempt yields false.
        /// </summary>
        public override bool IsValidConnectionString(string connectionString)
        {
            SQLiteConnection conn = null;
            bool valid = false;
            try
            {
                using (conn = new SQLiteConnection(connectionString))
                {
                    conn.Open();
                    valid = true;
                    conn.Close();
                }
            }
            catch (Exception)
            {
                valid = false;
            }
            finally
            {
                if (conn != null)
                {
                    // Clearing the pool for this connection releases the pooled handle, so a test
                    // against a file does not keep that file open.
                    SQLiteConnection.ClearPool(conn);
                }
            }
            return valid;
        }

        public override void RollbackTransaction()
        {
            // Rolling back without an open transaction throws, matching CommitTransaction.
            if (m_transaction == null)
            {
                throw new InvalidOperationException("The DataProvider is not in a transaction. Use IsInTransaction to check for a transaction before attempting to rollback.");
            }

            m_transaction.Rollback();
            m_transaction = null;
        }

        protected override void BulkInsertBase(Table table, DataTable data, bool useIds)
        {
            // Bulk insert has no separate fast path here; it goes through InsertData with the same
            // useIds flag.
            InsertData(table, data, useIds);
        }

        protected override void ConnectBase()
        {
            try
            {
                // The datetimeformat option makes the library read and write dates using the
                // current culture's format.
                m_connectionString = "Data Source=" + m_filePath + ";Version=3;datetimeformat=CurrentCulture";
                m_connection = new SQLiteConnection(m_connectionString);

                m_connection.Open();

                // One command is created per connection and reused for every statement;
                // BeginTransaction and the Execute*Base methods all act on it.
                m_sqliteCommand = new SQLiteCommand("", m_connection);
                m_command = m_sqliteCommand;
                Sql = "PRAGMA foreign_keys=ON";
                ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new DataProviderConnectionException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Maps the model's DataType to the column type text written into CREATE TABLE;
        /// ConvertToDataType reads these names back when the schema is loaded.
        /// </summary>
        protected override string ConvertDataType(DataType type, int size)
        {
            switch (type)
            {
                case DataType.BigInteger:
                    return "bigint";

                case DataType.Binary:
                    // A size of zero or less gives an unsized column, so size -1 and size 0 both
                    // yield "varbinary".
                    if (size <= 0)
                    {
                        return "varbinary";
                    }
                    else
                    {
                        return $"varbinary({size})";
                    }

                case DataType.Boolean:
                    return "bit";

                case DataType.Byte:
                    return "tinyint";

                case DataType.Date:
                    return "date";

                case DataType.DateTime:
                    return "datetime";

                case DataType.Double:
                    return "double";

                case DataType.Image:
                    return "image";

                case DataType.Integer:
                    return "int";

                case DataType.Single:
                    return "float";

                case DataType.SmallInteger:
                    return "smallint";

                case DataType.String:
                    // Only size 0 yields the unsized form; any other value is written as given,
                    // for example size 50 gives "nvarchar(50)".
                    if (size == 0)
                    {
                        return ("nvarchar");
                    }
                    else
                    {
                        return ("nvarchar(" + size.ToString() + ")");
                    }

                case DataType.Time:
                    return "time";

                // Points and general geography share one column type, so a GEOGRAPHY_POINT field
                // is read back by LoadTemplate as Geography.
                case DataType.GEOGRAPHY_POINT:
                case DataType.Geography:
                    return "geography";

                case DataType.Geometry:
                    return "geometry";

                default:
                    // Any DataType without its own case is written as an int column.
                    return "int";
            }
        }

        protected override void DisconnectBase()
        {
            // Disconnecting when never connected does nothing.
            if (m_connection != null)
            {
                // The shared command is disposed before the connection it belongs to, and both
                // references are nulled so IsConnected turns false.
                m_command.Dispose();
                m_command = null;
                m_connection.Close();

                m_connection.Dispose();
                m_connection = null;

                // Clearing every pool frees the file handle, which ApplyUpgrade depends on when it
                // moves the database file after disconnecting.
                SQLiteConnection.ClearAllPools();
            }
        }

        protected override IDataReader ExecuteDataReaderBase()
        {
            try
            {
                m_commandMutex.WaitOne();
                // The text in Sql is copied into the shared command just before it runs.
                m_command.CommandText = Sql;
                return m_command.ExecuteReader();
            }
            finally
            {
                m_commandMutex.ReleaseMutex();
                // Parameters are removed in the finally block whether the command succeeds or
                // throws, so the next statement starts with none.
                m_command.Parameters.Clear();
            }
        }

        /// <summary>
        /// Returns the SQL to run for one page of rows and sets m_pageCount.
        /// </summary>
        protected override string Paginate(int rowCount, int pageNumber)
        {

            // Since the constructor turns pagination off, this branch is always taken on this
            // provider; it also covers SQL that is not a SELECT or has no " FROM ".
            if (!m_paginationSupported || 
                !(Sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase)) ||
                Sql.IndexOf(" FROM ", 0, StringComparison.InvariantCultureIgnoreCase) <= 0)
            {
                m_pageCount = 1;
                return Sql;
            }
           
            m_pageCount = 1;
            if((m_pageCount > 0) && (m_pageCount - 1 < pageNumber) )
                pageNumber = m_pageCount - 1;

            // A query that already limits its rows with TOP is returned as is, since a second
            // limit cannot be added.
            if (Sql.StartsWith("SELECT TOP", StringComparison.InvariantCultureIgnoreCase) ||
                Sql.StartsWith("SELECT DISTINCT TOP", StringComparison.InvariantCultureIgnoreCase)) // user specified TOP already. Can't paginate.
            {
                return Sql;
            }

            // The offset is the row count times the zero-based page; a negative result is raised
            // to 0, so rowCount 50 with page -1 gives OFFSET 0.
            int startRowIndex = rowCount * pageNumber;
            if (startRowIndex < 0)
            {
                startRowIndex = 0;
            }

            // The appended clause is SQLite's LIMIT/OFFSET form, for example " LIMIT 50 OFFSET 0".
            return Sql + string.Format(" LIMIT {0} OFFSET {1}", rowCount, startRowIndex);
        }

        protected override DataTable ExecuteDataTableBase()
        {
            DataTable dataTable = new DataTable();
            try
            {
                m_commandMutex.WaitOne();
                // The adapter runs the shared SQLite command, so the command must already carry
                // the statement and its parameters.
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(m_sqliteCommand);
                adapter.Fill(dataTable);
                // With no primary key and every column nullable and non-unique, the returned
                // DataTable never rejects rows because of constraints inferred from the query.
                dataTable.PrimaryKey = null;
                // Sqlite is very, very, very flexible with keys so we need to sort this out.
                foreach (DataColumn column in dataTable.Columns)
                {
                    column.AllowDBNull = true;
                    column.Unique = false;
                }
                return (dataTable);
            }
            finally
            {
                m_commandMutex.ReleaseMutex();
                m_command.Parameters.Clear();
            }
        }

        protected override int ExecuteNonQueryBase()
        {
            try
            {
                m_commandMutex.WaitOne();
                // Returns the number of rows affected as reported by SQLite.
                return m_command.ExecuteNonQuery();
            }
            finally
            {
                m_commandMutex.ReleaseMutex();
                m_command.Parameters.Clear();
            }
        }

        protected override object ExecuteScalarBase()
        {
            try
            {
                m_commandMutex.WaitOne();
                // Returns the first column of the first row, as reported by the SQLite command.
                return m_command.ExecuteScalar();
            }
            finally
            {
                m_commandMutex.ReleaseMutex();
                m_command.Parameters.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the template from the live database: first every table with its columns and
        /// primary key, then in a second pass the foreign and unique keys.
        /// </summary>
        protected override void LoadTemplate(ITemplate template)
        {
            template.Clear();
            // Only entries of type 'table' are listed, so views and indexes are not loaded as
            // tables.
            Sql = "SELECT name FROM sqlite_master WHERE type='table'";
            
            foreach (DataRow row in ExecuteDataTable().Rows)
            {
                Table table = template.AddNewTable(row[0].ToString());
                // table_info returns one row per column: cid, name, type, notnull, default value
                // and pk position, read below by index.
                Sql = "PRAGMA table_info([" + table.Name + "])";
                DataTable tableInfo = ExecuteDataTable();

                List<Field> primaryKeys = new List<Field>();
                foreach (DataRow infoRow in tableInfo.Rows)
                {
                    int size = 0;
                    string typeName = infoRow[2].ToString();
                    // The declared type text is mapped back to a DataType; size is filled only for
                    // sized nvarchar and varbinary.
                    DataType type = ConvertToDataType(infoRow[2].ToString(), out size);
                    Field field = table.AddNewField(infoRow[1].ToString(), type);

                    field.Size = size;
                    // Every field read from SQLite is marked as having a flexible data type.
                    field.FlexibleDataType = true;
                    // notnull is 1 for columns declared NOT NULL; otherwise the field keeps its
                    // default nullability.
                    if (Convert.ToInt32(infoRow[3]) == 1)
                    {
                        field.Nullable = false;
                    }
                    // A text default comes back as the quoted literal that BuildAddTableQuery wrote;
                    // the model holds it unquoted, as entered.
                    string defaultValue = infoRow[4].ToString();
                    // Only strings of two or more characters that start and end with a quote are
                    // unquoted, so 'O''Brien' becomes O'Brien.
                    if (defaultValue.Length > 1 && defaultValue.StartsWith("'") && defaultValue.EndsWith("'"))
                    {
                        defaultValue = defaultValue.Substring(1, defaultValue.Length - 2).Replace("''", "'");
                    }
                    field.DefaultValue = defaultValue;
                    // The pk column is the column's position within the primary key and is 0 for
                    // non-key columns.
                    if (Convert.ToInt32(infoRow[5]) > 0)
                    {
                        primaryKeys.Add(field);
                    }
                    // The case-sensitive match on "INTEGER" finds identity fields, because
                    // BuildAddTableQuery writes INTEGER PRIMARY KEY only for identities and writes
                    // ordinary integers as lowercase int.
                    if(typeName.Equals("INTEGER"))
                    {
                        field.Identity = true;
                    }
                }
                // Key fields are set in column order, and only when at least one was found.
                if (primaryKeys.Count > 0)
                    table.SetPrimaryKey(primaryKeys.ToArray());
            }

            //Load Foreign Keys
            foreach (Table table in template.Tables)
            {
                // foreign_key_list returns rows with the referenced table at index 2, the local
                // column at 3, the referenced column at 4, and the update and delete actions at 5
                // and 6.
                Sql = "PRAGMA foreign_key_list([" + table.Name + "])";
                foreach (DataRow row in ExecuteDataTable().Rows)
                {
                    Field fk = table[row[3].ToString()];
                    Table referenced = template.GetTableByName(row[2].ToString());
                    Field refField = referenced[row[4].ToString()];
                    ForeignKey foreignKey = new ForeignKey(table, referenced);

                    // When the referenced column is an identity whose type can be converted to the
                    // referencing column's type, it takes the referencing column's type so the two
                    // agree.
                    if(refField.Identity && refField.DataType.Convertible(fk.DataType)) //Integers no longer automatically use Int64 so we need to catch when we need to know a field might be Int64
                    {
                        refField.DataType = fk.DataType;
                    }

                    foreignKey.AddReferenceFields(fk, refField);

                    // Only the action text CASCADE sets the cascade flags; any other action leaves
                    // them false.
                    if (row[5].ToString().Equals("CASCADE"))
                        foreignKey.CascadeOnUpdate = true;

                    if (row[6].ToString().Equals("CASCADE"))
                        foreignKey.CascadeOnDelete = true;

                    table.AddForeignKey(foreignKey);
                }

                //load unique keys
                Sql = "PRAGMA index_list([" + table.Name + "])";
                // index_list reports the origin at index 3; "u" marks an index created by a UNIQUE
                // constraint, so indexes from CREATE INDEX or the primary key are skipped.
                foreach (DataRow row in ExecuteDataTable().Rows)
                {
                    if (row[3].ToString().Equals("u"))
                    {
                        UniqueKey uKey = new UniqueKey(table);
                        uKey.Name = row[1].ToString();
                        // index_xinfo lists the index's columns, including auxiliary entries.
                        Sql = "PRAGMA index_xinfo([" + uKey.Name + "])";
                        foreach (DataRow keyRow in ExecuteDataTable().Rows)
                        {
                            // The key column is 0 for auxiliary entries such as the rowid, so only
                            // real key columns are added to the unique key.
                            if (Convert.ToInt32(keyRow[5]) != 0)
                                uKey.AddField(table[keyRow[2].ToString()]);
                        }
                        table.AddUniqueKey(uKey);
                    }
                }
            }
        }

        public override void RemoveDuplicatedRecords(Table table, List<Field> key)
        {
            // Removing duplicates is not supported on this provider and always throws.
            throw new NotSupportedException("The SQLiteDataProvider does not provide a dedicated method to remove duplicates.");
        }

        /// <summary>
        /// Looks for the view by name among the views listed in sqlite_master.
        /// </summary>
        public override bool ContainsDatabaseView(string viewName)
        {
            Sql = "SELECT name FROM sqlite_master WHERE type='view'";

            foreach (DataRow row in ExecuteDataTable().Rows)
            {
                // The comparison is exact and case-sensitive, so a view named "Report" is not
                // found when asked for "report".
                if (row[0] != System.DBNull.Value && row[0] != null && row[0].ToString().Equals(viewName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a declared column type back into a DataType by prefix match on the lowercased
        /// name; unrecognized types fall back to Binary.
        /// </summary>
        private DataType ConvertToDataType(string typeName, out int size)
        {
            size = 0;
            string typeNameLowerCase = typeName.ToLower();
            if (typeNameLowerCase.StartsWith("nvarchar"))
            {
                if (typeNameLowerCase.Contains('('))
                {
                    // The size is the text between "nvarchar(" and the closing parenthesis:
                    // "nvarchar(50)" has length 12, so Substring(9, 2) gives "50".
                    size = int.Parse(typeNameLowerCase.Substring(9, typeNameLowerCase.Length - 10));
                }
                return DataType.String;

            }
            else if (typeNameLowerCase.StartsWith("tinyint"))
            {
                return DataType.Byte;
            }
            else if (typeNameLowerCase.StartsWith("smallint"))
            {
                return DataType.SmallInteger;
            }
            else if (typeNameLowerCase.StartsWith("bigint"))
            {
                return DataType.BigInteger;
            }
            else if (typeNameLowerCase.StartsWith("int"))
            {
                return DataType.Integer;
            }
            else if (typeNameLowerCase.StartsWith("bit"))
            {
                return DataType.Boolean;
            }
            else if (typeNameLowerCase.StartsWith("float"))
            {
                return DataType.Single;
            }
            else if (typeNameLowerCase.StartsWith("double"))
            {
                return DataType.Double;
            }
            else if (typeNameLowerCase.StartsWith("image"))
            {
                return DataType.Image;
            }
            else if (typeNameLowerCase.StartsWith("varbinary"))
            {
                if (typeNameLowerCase.Contains('('))
                {
                    // Same slicing as nvarchar, one character longer: "varbinary(100)" has length
                    // 14, so Substring(10, 3) gives "100".
                    size = int.Parse(typeNameLowerCase.Substring(10, typeNameLowerCase.Length - 11));
                }
               return DataType.Binary;
            }
            else if (typeNameLowerCase.StartsWith("datetime"))
            {
                return DataType.DateTime;
            }
            else if (typeNameLowerCase.StartsWith("date"))
            {
                return DataType.Date;
            }
            else if (typeNameLowerCase.StartsWith("time"))
            {
                return DataType.Time;
            }else if(typeNameLowerCase.StartsWith("geometry"))
            {
                return DataType.Geometry;
            }else if(typeNameLowerCase.StartsWith("geography"))
            {
                return DataType.Geography;
            }

            // Any unmatched type, including an empty declared type, is treated as Binary with size
            // 0.
            return DataType.Binary;
        }

        /// <summary>
        /// Changes nullability by updating the model and rebuilding the table, because SQLite
        /// cannot alter a column's NOT NULL in place.
        /// </summary>
        protected override void UpdateFieldNullableStateBase(Field field, bool allowNullNewValue)
        {
            // If the value is unchanged, nothing is rebuilt.
            if (field.Nullable == allowNullNewValue)
                return;
            field.Nullable = allowNullNewValue;
            // The template is reloaded afterwards, so the in-memory model matches the rebuilt
            // table.
            RebuildTable(field.Table, new List<Field>() { field }, FieldAction.ChangeType, true);
        }

        protected override string RunUpdatePrimaryKey(Table table, List<Field> newPrimaryKey)
        {
            // The new key is set on the model first, because RebuildTable creates the table from
            // the model.
            table.SetPrimaryKey(newPrimaryKey.ToArray());
            RebuildTable(table, newPrimaryKey, FieldAction.ChangeType, false);
            // The rebuild has already applied the change, and no query text is returned.
            return string.Empty;
        }

        /// <summary>
        /// Builds the CREATE TABLE statement from the model: columns, then a primary key clause,
        /// unique constraints and foreign keys. Example: Id identity plus Name string 50 NOT NULL
        /// gives CREATE TABLE [T] ([Id] INTEGER PRIMARY KEY, [Name] nvarchar(50) NOT NULL);.
        /// </summary>
        protected override string BuildAddTableQuery(Table table)
        {
            StringBuilder addTableQuery = new StringBuilder(String.Format("CREATE TABLE [" + table.Name + "]"));
            // Set once an identity column is written, because SQLite allows only one primary key
            // and the identity already carries it.
            bool addedPrimaryKeyAlready = false;

            if (table.Fields.Count > 0) { addTableQuery.Append(" ("); }
            foreach (Field field in table.Fields)
            {
                Internal.Logger.LogVerbose(string.Format("  Adding field '{0}' of type {1}({2})", field.Name, field.DataType, field.Size));
                if (field.Identity)
                {
                    addedPrimaryKeyAlready = true;
                    // INTEGER PRIMARY KEY makes the column SQLite's rowid alias, and LoadTemplate
                    // uses this exact type text to mark the field as an identity again.
                    addTableQuery.Append("[" + field.Name + "] INTEGER PRIMARY KEY");
                }
                else
                {
                    addTableQuery.Append("[" + field.Name + "] "
                    + ConvertDataType(field.DataType, field.Size)
                    );
                }

                if (!field.Nullable)
                {
                    addTableQuery.Append(" NOT NULL");
                }

                if (!string.IsNullOrEmpty(field.DefaultValue))
                {
                    switch (field.DataType)
                    {
                        // DateTime defaults are left out of the statement.
                        case DataType.DateTime:
                            break;
                        case DataType.Byte:
                        case DataType.SmallInteger:
                        case DataType.Integer:
                        case DataType.BigInteger:
                        case DataType.Single:
                        case DataType.Double:
                            // Numeric defaults are written without quotes, exactly as stored on
                            // the field.
                            addTableQuery.Append(" DEFAULT ").Append(field.DefaultValue);
                            break;
                        case DataType.Boolean:
                            bool boolVal = false;
                            int intVal = 0;
                            // Boolean defaults become 1 or 0: "true" gives 1, "5" gives 1, "0"
                            // gives 0, and text that is neither a bool nor a number parses to 0.
                            if (!bool.TryParse(field.DefaultValue, out boolVal)) //The string was not "true" or "false" so try and see if it was provided as a number.
                            {
                                int.TryParse(field.DefaultValue, out intVal);
                                boolVal = intVal == 0 ? false : true;
                            }

                            intVal = Convert.ToInt32(boolVal);
                            addTableQuery.Append(" DEFAULT ").Append(intVal);
                            break;
                        default:
                            // Other defaults are quoted with apostrophes doubled, so O'Brien
                            // becomes 'O''Brien'; LoadTemplate undoes this when reading.
                            addTableQuery.Append(" DEFAULT '").Append(field.DefaultValue.Replace("'", "''")).Append("'");
                            break;
                    }
                }

                // A separator is written after each field except the last.
                if (field != table.Fields.Last())
                {
                    addTableQuery.Append(", ");
                }
            }

            if (!addedPrimaryKeyAlready && table.PrimaryKeyFields.Count > 0)
            {
                string primaryKeyValue = String.Empty;
                foreach (Field field in table.PrimaryKeyFields)
                {
                    primaryKeyValue += "[" + field.Name + "], ";
                }
                // The trailing ", " is trimmed: "[A], [B], " becomes "[A], [B]".
                primaryKeyValue = primaryKeyValue.Remove(primaryKeyValue.Length - 2);
                addTableQuery.Append(", PRIMARY KEY ("
                    + primaryKeyValue
                    + ")");
            }

            foreach (UniqueKey uniqueKey in table.UniqueKeys)
            {
                string ukFields = "(";
                foreach (Field field in uniqueKey.UniqueFields)
                {
                    ukFields += "[" + field.Name + "], ";
                }
                ukFields = ukFields.Remove(ukFields.Length - 2) + ")";
                // Each unique key gets a fresh name from the table name, with spaces turned to
                // underscores, plus a GUID without dashes; the UNIQUE clause written to SQL
                // carries no name.
                uniqueKey.Name = string.Format("UK_{0}_{1}", uniqueKey.Table.Name.Replace(' ', '_'), Guid.NewGuid().ToString().Replace("-", ""));
                addTableQuery.Append(", UNIQUE ").Append(ukFields);
            }

            foreach (ForeignKey fk in table.ForeignKeys)
            {
                string referencedFields = string.Empty;
                string referencingFields = string.Empty;
                // Referencing and referenced fields are paired by index, so both lists must have
                // the same length.
                for (int i = 0; i < fk.ReferencingFields.Count; i++)
                {
                    referencingFields += "[" + fk.ReferencingFields[i].Name + "], ";
                    referencedFields += "[" + fk.ReferencedFields[i].Name + "], ";
                }

                //Remove additional commas and spaces
                referencingFields = referencingFields.Remove(referencingFields.Length - 2);
                referencedFields = referencedFields.Remove(referencedFields.Length - 2);

                // The stored key name uses underscores for spaces, while the constraint in the SQL
                // is named fk_ plus the referenced table name as written.
                fk.ForeignKeyName = fk.ReferencedTable.Name.Replace(' ', '_');
                addTableQuery.Append(", CONSTRAINT [fk_" + fk.ReferencedTable.Name + "] FOREIGN KEY ("
                        + referencingFields
                        + ") REFERENCES [" + fk.ReferencedTable.Name + "]("
                        + referencedFields + ")");
                if (fk.CascadeOnUpdate)
                {
                    addTableQuery.Append(" ON UPDATE CASCADE");
                }
                if (fk.CascadeOnDelete)
                {
                    addTableQuery.Append(" ON DELETE CASCADE");
                }
            }
            // The closing parenthesis pairs with the one opened only when the table has fields.
            if (table.Fields.Count > 0) { addTableQuery.Append(");"); }
            return addTableQuery.ToString();
        }

        /// <summary>
        /// OriginalName is used as the table's current name in the database, and newName is the
        /// target.
        /// </summary>
        protected override string BuildRenameTableQuery(Table table, string newName)
        {
            return string.Format("ALTER TABLE [{0}] RENAME TO [{1}]", table.OriginalName, newName);
        }

        /// <summary>
        /// A column is dropped by rebuilding the table without it.
        /// </summary>
        public override void DeleteField(Field field, bool applyView)
        {
            RebuildTable(field.Table, new List<Field>() { field }, FieldAction.Drop, applyView);
        }

        public override void RenameField(Field field, string newName, bool applyView)
        {
            // The new name goes on the model first; the rebuild copies from the old column, read
            // from OriginalName, into the new one.
            field.Name = newName;
            RebuildTable(field.Table, new List<Field>() { field }, FieldAction.Rename, applyView);
        }


        /// <summary>
        /// The default is part of the column definition, so changing it means recreating the table
        /// with the new value.
        /// </summary>
        public override void ModifyFieldDefaultValue(Field field, string newDefaultValue, bool reloadTemplate)
        {
            field.DefaultValue = newDefaultValue;
            RebuildTable(field.Table, new List<Field> { field }, FieldAction.ChangeType, reloadTemplate);
        }

        /// <summary>
        /// Type and size are set on the model, then the table is recreated; existing values are
        /// copied into the new column type by the INSERT ... SELECT.
        /// </summary>
        public override void ModifyFieldDataType(Field field, DataType newDataType, int size)
        {
            field.DataType = newDataType;
            field.Size = size;
            RebuildTable(field.Table, new List<Field>() { field }, FieldAction.ChangeType, false);
        }

        /// <summary>
        /// Tells RebuildTable how the listed fields differ between the old and new table.
        /// </summary>
        private enum FieldAction
        {
            Drop,
            Rename,
            ChangeType
        }

        /// <summary>
        /// Recreates a table from its model: rename it to name_drop, create it anew, copy the rows
        /// back, drop the copy. With fields Id, Name (renamed from Title) and Age dropped, it runs
        /// INSERT INTO [T] ([Id], [Name]) SELECT [Id], [Title] FROM T_drop.
        /// </summary>
        private void RebuildTable(Table table, List<Field> fieldsToChange, FieldAction action, bool reloadTemplate)
        {
            string columnNames = string.Empty;
            string columnNamesWithRename = string.Empty;
            foreach (Field field in table.Fields)
            {
                // Dropped fields are left out of both column lists, so their data is not copied.
                if (!(fieldsToChange.Contains(field) && action == FieldAction.Drop))
                {
                    if (fieldsToChange.Contains(field) && action == FieldAction.Rename)
                    {
                        // A renamed field is read from its old name in the copy and written under
                        // its new name.
                        columnNamesWithRename += "[" + field.OriginalName + "], ";
                    }
                    else
                    {
                        columnNamesWithRename += "[" + field.Name + "], ";
                    }
                    columnNames += "[" + field.Name + "], ";
                }
            }
            // Trims the trailing ", " left by the loop.
            columnNames = columnNames.TrimEnd(new char[] { ' ', ',' });
            columnNamesWithRename = columnNamesWithRename.TrimEnd(new char[] { ' ', ',' });

            string tempTableName = table.Name + "_drop";
            // The copy query is built here, before the model changes below, while the field lists
            // are complete.
            string insertIntoQuery = "INSERT INTO [" + table.Name + "] (" + columnNames + ") SELECT " + columnNamesWithRename + " FROM " + tempTableName;
            try
            {
                // Foreign keys are switched off and the legacy rename is used so that tables
                // referencing this one keep their keys on its name, not on the "_drop" copy, and
                // dropping the copy touches none of their rows; the finally block turns both back.
                // The connection option is used because the foreign_keys pragma does nothing inside
                // a transaction.
                m_connection.SetConfigurationOption(SQLiteConfigDbOpsEnum.SQLITE_DBCONFIG_ENABLE_FKEY, false);
                Sql = "PRAGMA legacy_alter_table = on";
                ExecuteNonQuery();
                Sql = BuildRenameTableQuery(table, tempTableName);
                ExecuteNonQuery();
                // Dropped fields leave the model before the CREATE TABLE is built, so the new
                // table does not have them.
                if (action == FieldAction.Drop)
                {
                    foreach (Field field in fieldsToChange)
                    {
                        table.RemoveField(field);
                    }
                }
                Sql = BuildAddTableQuery(table);
                ExecuteNonQuery();

                Sql = insertIntoQuery;
                ExecuteNonQuery();

                // The copy is dropped only after the rows have been copied across.
                Sql = "DROP TABLE [" + tempTableName + "]";
                ExecuteNonQuery();
            }
            finally
            {
                Sql = "PRAGMA legacy_alter_table = off";
                ExecuteNonQuery();
                m_connection.SetConfigurationOption(SQLiteConfigDbOpsEnum.SQLITE_DBCONFIG_ENABLE_FKEY, true);
            }
            // Last-modified is updated and the template reloaded only when the rebuild succeeds; a
            // failure skips both after the finally block.
            AutoUpdateLastModified();

            if (reloadTemplate)
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Gives the key a name and rebuilds its table; with an empty change list the table is
        /// recreated from its model, including the unique keys the model holds.
        /// </summary>
        public override void AddUniqueKey(UniqueKey uniqueKey, bool updateTemplate = true)
        {
            if (uniqueKey == null)
                throw new ArgumentNullException("Cannot add a null unique key");
            uniqueKey.Name = string.Format("UK_{0}_{1}", uniqueKey.Table.Name.Replace(' ', '_'), Guid.NewGuid().ToString().Replace("-", ""));
            RebuildTable(uniqueKey.Table, new List<Field>(), FieldAction.ChangeType, updateTemplate);
        }

        public override void RemoveUniqueKey(UniqueKey uniqueKey, bool updateTemplate = true)
        {
            if (uniqueKey == null)
                throw new ArgumentNullException("Cannot remove null Unique Key");
            // Both the key and its table must be set, and keys marked required cannot be removed.
            if (uniqueKey.Table == null)
                throw new ArgumentNullException("Cannot delete unique key. Table not defined in object");
            if (uniqueKey.IsRequired)
                throw new InvalidOperationException("Cannot remove unique key of required table");

            // The key leaves the model first so the rebuilt table is created without it.
            uniqueKey.Table.RemoveUniqueKey(uniqueKey);
            RebuildTable(uniqueKey.Table, new List<Field>(), FieldAction.ChangeType, updateTemplate);
        }

        /// <summary>
        /// Does nothing for a null table or one with no foreign keys in its model.
        /// </summary>
        public override void AddForeignKeys(Table table, bool applyView)
        {
            if (table == null || table.ForeignKeys.Count == 0)
                return;
            
            Sql = "PRAGMA foreign_key_list([" + table.Name + "])";
            // Returns early when the database already reports at least as many foreign-key rows as
            // the model has keys; for example 2 rows against 2 keys adds nothing.
            if (ExecuteDataTable().Rows.Count >=  table.ForeignKeys.Count)
            {
                return;
            }

            Internal.Logger.LogVerbose(string.Format("Adding foreign keys for table '{0}'", table.Name));
            Sql = BuildAddForeignKeysQuery(table);
            ExecuteNonQuery();

            if (applyView) 
            {
                ReloadTemplate();
            }
        }

        /// <summary>
        /// Adds a key by rebuilding the referencing table, so the key must already be part of that
        /// table's model when called.
        /// </summary>
        public override void AddForeignKey(ForeignKey foreignKey, bool applyView = true)
        {
            if (foreignKey == null)
                throw new ArgumentNullException("Cannot add null Foreign Key");

            Internal.Logger.LogVerbose(string.Format("Adding foreign key - {0}", foreignKey.ToString()));
            // The referenced fields must carry a unique index; otherwise the error lists them
            // comma-separated, for example 'A,B'.
            if (!foreignKey.ReferencedFieldsHasUniqueIndex())
            {
                string fields = string.Empty;
                foreach (var field in foreignKey.ReferencedFields)
                {
                    fields += field.Name + ",";
                }
                fields = fields.TrimEnd(new char[] { ',', ' ' });
                throw new InvalidOperationException(string.Format("Cannot create Foreign Key. Referenced field(s) '{0}' of table '{1}' must have a unique index", fields, foreignKey.ReferencedTable.Name));
            }
            RebuildTable(foreignKey.ReferencingTable, new List<Field>(), FieldAction.ChangeType, applyView);
        }

        /// <summary>
        /// Required keys cannot be removed, and the referencing table must be known.
        /// </summary>
        public override void RemoveForeignKey(ForeignKey foreignKey, bool applyView = true)
        {
            if (foreignKey == null)
                throw new ArgumentNullException("Cannot remove null Foreign Key");
            if (foreignKey.ReferencingTable == null)
                throw new ArgumentNullException("Cannot delete foreign key. referencing table not defined in object");
            if (foreignKey.IsRequired)
                throw new InvalidOperationException("Cannot remove foreign key of required table");

            // The key is removed from the model, then the table is recreated without it.
            foreignKey.ReferencingTable.RemoveForeignKey(foreignKey);
            RebuildTable(foreignKey.ReferencingTable, new List<Field>(), FieldAction.ChangeType, applyView);
        }

        /// <summary>
        /// Recreates a table under its new definition for upgrades: create name_temp, copy every
        /// row, drop the original, rename the copy back.
        /// </summary>
        protected override void ModifyFieldsInUpgrade(TableUpgrade tableUpgrade)
        {
            if (tableUpgrade.FieldsToModify.Count == 0)
            {
                return;
            }

            try
            {
                // Foreign keys are off during the copy so dropping the original table does not act
                // on rows that reference it; the finally block turns them back on.
                Sql = "PRAGMA foreign_keys = off";
                ExecuteNonQuery();

                string originalName = tableUpgrade.NewTable.Name;
                string NameWithPrefix = tableUpgrade.NewTable.Name + "_temp";
                // The new table's name is changed on the model object itself, so AddTable creates
                // it as name_temp.
                tableUpgrade.NewTable.Name = NameWithPrefix;

                AddTable(tableUpgrade.NewTable, false);

                // SELECT * copies by column position, so the new table must have the same number
                // of columns in the same order as the original.
                Sql = "INSERT INTO [" + NameWithPrefix + "] SELECT * FROM [" + originalName + "]";
                ExecuteNonQuery();
                Sql = "DROP TABLE [" + originalName + "]";
                ExecuteNonQuery();

                // BuildRenameTableQuery reads OriginalName as the current name, so it is pointed
                // at the temp table before renaming it back to the original name.
                tableUpgrade.NewTable.OriginalName = NameWithPrefix;
                RenameTable(tableUpgrade.NewTable, originalName);
            }
            finally
            {
                Sql = "PRAGMA foreign_keys = on";
                ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Applies an upgrade in two phases: per-table renames, creations, field additions and
        /// checks, optionally in one transaction; then, if fields or keys changed, a rebuild of the
        /// whole database into a new file swapped in place of the current one.
        /// </summary>
        public override void ApplyUpgrade(TemplateUpgrade upgrade, bool useTransaction, IAcknowledger conflictAcknowledger)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("DataProvider connection has not been open.");
            }

            // Path.GetTempFileName creates an empty temporary file and returns its path; the
            // rebuild phase fills it and moves it over the database.
            string tempFilePath = Path.GetTempFileName();
            try
            {
                if (useTransaction)
                {
                    BeginTransaction();
                }

                List<Table> newTables = new List<Table>();
                bool fieldsWereModified = false;

                // Each table upgrade is handled fully, in the order given, before the next one
                // starts.
                foreach (TableUpgrade tableUpgrade in upgrade.TableUpgrades)
                {
                    //rename first (so that renamed mapped table names work
                    //and so does old field names in renamed new tables
                    if (!tableUpgrade.NewName.Equals(tableUpgrade.NewTable.Name))
                    {
                        Sql = BuildRenameTableQuery(tableUpgrade.NewTable, tableUpgrade.NewName);
                        ExecuteNonQuery();
                    }


                    if (tableUpgrade.TableToBeCreated)
                    {
                        Internal.Logger.LogVerbose("Creating new table " + tableUpgrade.NewTable.Name);
                        AddTable(tableUpgrade.NewTable, false);
                        // View records are written only when ViewId is not -1.
                        if (ViewId != -1)
                        {
                            var existingCategory = Template.GetCategoryByName(tableUpgrade.NewTable.Category.Name); //if multiple tables added to a category we want to make sure the category is only added once
                            if (existingCategory == null)
                            {
                                AddViewCategoryRecord(tableUpgrade.NewTable.Category);
                                existingCategory = tableUpgrade.NewTable.Category;
                                Template.AddNewCategory(existingCategory);
                            }

                            AddViewTableRecord(tableUpgrade.NewTable, existingCategory);
                        }
                        // Newly created tables are collected in newTables.
                        newTables.Add(tableUpgrade.NewTable);
                    }
                    else if (tableUpgrade.TableToBeRenamed)
                    {
                        Internal.Logger.LogVerbose("Renaming table " + tableUpgrade.NewTable.Name + " to " + tableUpgrade.NewName);
                        RenameTable(tableUpgrade.NewTable, tableUpgrade.NewName, false);
                    }
                    else
                    {
                        // Before adding columns, the table is checked for rows that a new NOT NULL
                        // column without a valid default would leave invalid.
                        if (!tableUpgrade.TableToBeCreated && tableUpgrade.FieldsToAdd.Count > 0)
                        {
                            //We need to check existing rows are not violating new NOT NULL fields without a valid default...
                            Sql = string.Format("SELECT * FROM [{0}]", tableUpgrade.MappedTable.Name);
                            List<string> nullFieldNames = new System.Collections.Generic.List<string>();
                            bool fieldConflictExposed = false;
                            foreach (Field field in tableUpgrade.FieldsToAdd)
                            {
                                // Identity fields and nullable fields need no default, so only the
                                // others are checked.
                                if (!field.Nullable && !field.Identity)
                                {
                                    if (string.IsNullOrEmpty(field.DefaultValue) || !field.IsValidDefault(field.DefaultValue))
                                    {
                                        nullFieldNames.Add(field.Name);
                                        fieldConflictExposed = fieldConflictExposed || field.Exposed;
                                    }
                                }
                            }

                            // The SELECT of all rows runs only when some field lacks a usable
                            // default, and the conflict matters only if the table has rows.
                            if (nullFieldNames.Count > 0)
                            {
                                DataTable dt = ExecuteDataTable();
                                if (dt.Rows.Count > 0)
                                {
                                    // When no conflicting field is exposed, the rows are deleted
                                    // and an UpgradeException is thrown; with useTransaction, the
                                    // catch block rolls that deletion back.
                                    if (!fieldConflictExposed)
                                    {
                                        DeleteData(tableUpgrade.MappedTable, dt);
                                        string message = string.Format("The system table '{0}' has data but requires the addition on of a non-nullable field with no default.", tableUpgrade.MappedTable.Name);
                                        Internal.Logger.LogWarning(message);
                                        throw new UpgradeException(message);
                                    }
                                    else
                                    {
                                        string message = string.Format("The table '{0}' has data but requires the addition on of a non-nullable field with no default. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", tableUpgrade.MappedTable.Name);
                                        // The acknowledger decides for exposed fields; Yes deletes
                                        // the rows and continues, anything else cancels the whole
                                        // upgrade.
                                        if (conflictAcknowledger.Confirm(message, false) == AcknowledgeResult.Yes)
                                        {
                                            DeleteData(tableUpgrade.MappedTable, dt);
                                        }
                                        else
                                        {
                                            throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                                        }
                                    }
                                }
                            }
                        }

                        foreach (Field fieldToAdd in tableUpgrade.FieldsToAdd)
                        {
                            Internal.Logger.LogVerbose(string.Format("Adding new field {0}", fieldToAdd));

                            // Each new field is added with its own ALTER statement from
                            // BuildAddFieldQuery.
                            Sql = BuildAddFieldQuery(fieldToAdd);
                            ExecuteNonQuery();
                            //New field might be the only field to the table... in which case there will be no table record to represent it
                            //since table records are driven by fields
                            if (ViewId != -1)
                            {
                                // If the table has no view table record yet, one is created for
                                // it, adding its category first when the template lacks it;
                                // otherwise only a field record is added.
                                if (!ViewTableRecordExists(fieldToAdd.Table))
                                {
                                    var existingCategory = Template.GetCategoryByName(fieldToAdd.Table.Category.Name);
                                    if (existingCategory == null)
                                    {
                                        AddViewCategoryRecord(tableUpgrade.NewTable.Category);
                                        existingCategory = tableUpgrade.NewTable.Category;
                                        Template.AddNewCategory(existingCategory);
                                    }

                                    AddViewTableRecord(tableUpgrade.NewTable, existingCategory);
                                }
                                else
                                {
                                    AddViewFieldRecord(fieldToAdd);
                                }
                            }
                        }
                        // Modified fields are not altered here; they are applied in the rebuild
                        // phase below, so only a check for NULLs and the flag are set.
                        if (!tableUpgrade.TableToBeCreated && tableUpgrade.FieldsToModify.Count > 0)
                        {
                            fieldsWereModified = true;
                            //We need to check existing NULL fields are not violating new NOT NULL constraints...
                            Sql = string.Format("SELECT * FROM [{0}] WHERE", tableUpgrade.MappedTable.Name);
                            List<string> nullFieldNames = new System.Collections.Generic.List<string>();

                            bool fieldConflictExposed = false;
                            foreach (Field field in tableUpgrade.FieldsToModify)
                            {
                                if (!field.Nullable)
                                {
                                    if (nullFieldNames.Count > 0)
                                    {
                                        Sql += " OR";
                                    }

                                    Sql += string.Format(" [{0}] IS NULL",
                                    field.Name);

                                    nullFieldNames.Add(field.Name);
                                    fieldConflictExposed = fieldConflictExposed || field.Exposed;
                                }
                            }

                            // The query runs only when at least one modified field became NOT
                            // NULL, so an empty WHERE is never executed.
                            if (nullFieldNames.Count > 0)
                            {
                                DataTable dt = ExecuteDataTable();
                                if (dt.Rows.Count > 0)
                                {
                                    string nullFields = string.Empty;
                                    foreach (string s in nullFieldNames)
                                    {
                                        nullFields += s + ", ";
                                    }
                                    // The trailing ", " is removed, so names A and B are listed as
                                    // "A, B" in the message.
                                    nullFields = nullFields.Remove(nullFields.Length - 2);

                                    if (!fieldConflictExposed)
                                    {
                                        // Rows holding NULLs are deleted before the
                                        // UpgradeException is thrown, matching the handling of new
                                        // fields above.
                                        DeleteData(tableUpgrade.MappedTable, dt);
                                        string message = string.Format("The system table '{0}' has NULL values in fields ({1}) that are now required to be NOT NULL.", tableUpgrade.MappedTable.Name, nullFields);
                                        Internal.Logger.LogWarning(message);
                                        throw new UpgradeException(message);
                                    }
                                    else
                                    {
                                        string message = string.Format("The table '{0}' has NULL values in fields ({1}) that are now required to be NOT NULL. Do you want to delete these rows? If you select 'No', the upgrade will not take place and you can inspect these rows before upgrading.", tableUpgrade.MappedTable.Name, nullFields);
                                        if (conflictAcknowledger.Confirm(message, false) == AcknowledgeResult.Yes)
                                        {
                                            DeleteData(tableUpgrade.MappedTable, dt);
                                        }
                                        else
                                        {
                                            throw new OperationCanceledException("User declined to upgrade due to data conflicts.");
                                        }
                                    }
                                }
                            }
                        }

                        // Renames run last for the table, after additions and checks, through the
                        // two-argument RenameField.
                        foreach (KeyValuePair<Field, string> fieldAndOriginalName in tableUpgrade.FieldsToRename)
                        {
                            RenameField(fieldAndOriginalName.Key, fieldAndOriginalName.Value);
                        }

                    }
                }

                UpdateLastModified();

                // The commit covers only the per-table phase; failures in the rebuild phase after
                // it find no open transaction, so nothing is rolled back.
                if (useTransaction)
                {
                    CommitTransaction();
                }

                //Sqlite does not permit adding primary keys, adding unique keys, or adding or removing foreign keys, so we use an workaround here
                int totalKeyModifications = upgrade.PrimaryKeysToAdd.Count + upgrade.UniqueKeysToAdd.Count + upgrade.ForeignKeysToAdd.Count + upgrade.ForeignKeysToRemove.Count;
                if (fieldsWereModified || totalKeyModifications > 0)
                {
                    // The current template is cloned and merged with the target structure, giving
                    // the full schema the rebuilt database must have.
                    ITemplate mergedTargetTemplate = Template.Clone();
                    mergedTargetTemplate.Merge(upgrade.TargetStructure);

                    // The new database is created in the temporary file with the merged template.
                    DataProvider tempDataProvider = DataManager.CreateDataProvider(tempFilePath, DataProviderType.SQLite, false, mergedTargetTemplate);
                    tempDataProvider.Connect();
                    tempDataProvider.Sql = "PRAGMA foreign_keys = off"; //We want to import data regardless of anything being invalidated by FK or unique constraints
                    tempDataProvider.ExecuteNonQuery();
                    // Tables are copied in reference order, so referenced tables are filled before
                    // the tables that point at them.
                    foreach (Table targetTable in mergedTargetTemplate.TablesOrderedByReferences()) //table may be without reference tables because of table removal... so use target structure
                    {
                        // Only tables present in the current template are copied; tables without
                        // one there stay empty in the new file.
                        if (Template.GetTableByName(targetTable.Name) != null) //is a table with data or new table to be upgraded to
                        {
                            // Copied with their identity values, so rows keep their ids and the
                            // keys that refer to them.
                            System.Data.DataTable table = this.GetEntireTable(targetTable.Name);
                            tempDataProvider.InsertData(targetTable, table, true);
                        }
                    }
                    tempDataProvider.Sql = "PRAGMA foreign_keys = on";
                    tempDataProvider.ExecuteNonQuery();
                    tempDataProvider.Disconnect();
                    // Both providers are disconnected before the file moves, because an open
                    // connection keeps the database file in use.
                    Disconnect();

                    // The .bak goes next to the database; an existing one is deleted first, since
                    // File.Move does not overwrite.
                    string backupPath = Path.Combine(Path.GetDirectoryName(m_filePath), Path.GetFileNameWithoutExtension(m_filePath) + ".bak");
                    if (File.Exists(backupPath))
                    {
                        File.Delete(backupPath);
                    }
                    // The current file becomes the backup, then the rebuilt file takes its place,
                    // and reconnecting opens the new database.
                    File.Move(m_filePath, backupPath);
                    File.Move(tempFilePath, m_filePath);

                    Connect();
                }
            }
            catch
            {
                // Rolls back only when this call started a transaction that is still open on a
                // live connection; the exception is rethrown in all cases.
                if (useTransaction && IsConnected && IsInTransaction)
                {
                    RollbackTransaction();
                }
                throw;
            }
        }

        /// <summary>
        /// This provider does not build foreign-key statements for existing tables and always
        /// throws; keys are added by rebuilding the table instead.
        /// </summary>
        protected override string BuildAddForeignKeysQuery(Table table)
        {
            throw new NotSupportedException("Foreign keys cannot be added to existing SQLite database tables.");
        }

        /// <summary>
        /// SQLite has no users or permissions, so the user-management calls below do nothing.
        /// </summary>
        public override void AddWindowsUser(string userName, Permission permission) { }

        public override void AddUser(string userName, string password, Permission permission, params string[] options) { }

        public override void SetUserPermissions(string userName, Permission permission) { }

        /// <summary>
        /// The keyword used here to limit the number of returned rows is LIMIT.
        /// </summary>
        protected override string TopKeyWord
        {
            get { return "LIMIT"; }
        }
    }
}
