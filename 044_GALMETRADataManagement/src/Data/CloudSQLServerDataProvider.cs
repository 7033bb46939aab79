using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// How to proceed with validation of data during a bulk import
    /// </summary>
    public enum BulkImportValidationStrategy
    {
        /// <summary>
        /// Perform validation during bulk import operation
        /// </summary>
        ValidateDuringImport,
        /// <summary>
        /// Perform validation after bulk import operation
        /// </summary>
        ValidateAfterImport
    }

    /// <summary>
    /// Groups the tuning settings; each section starts with its own defaults, so a new instance is
    /// never null inside.
    /// </summary>
    public sealed class CloudSQLOptions
    {
        public BulkImportOptions BulkImportOptions { get; set; } = new BulkImportOptions();
        public ResilienceOptions ResilienceOptions { get; set; } = new ResilienceOptions();
        public TimeOutOptions TimeOutOptions { get; set; } = new TimeOutOptions();
    }

    public sealed class BulkImportOptions
    {
        /// <summary>
        /// Choose how to proceed with validation of data during a bulk import
        /// </summary>
        /// <remarks>
        /// Both option are sensible depending on data volume.Please configure this setting by running performance tests aforeahead.
        /// </remarks>
        public BulkImportValidationStrategy BulkImportValidationStrategy { get; set; } = BulkImportValidationStrategy.ValidateAfterImport;
        /// <summary>
        /// Number of rows to insert in a given batch
        /// </summary>
        public int BulkCopyBatchSize { get; set; } = 1000;
        /// <summary>
        /// Whether or not to take out a table-level lock for the duration of the bulk copy operation.
        /// </summary>
        public bool UseTableLock { get; set; } = true;
    }

    public sealed class ResilienceOptions
    {
        /// <summary>
        /// Enables automatic retries of connections when transient errors are detected.
        /// </summary>
        public bool EnableTransientEntry { get; set; } = true;
        /// <summary>
        /// Maximum number of attempts to automatically retry a data entry operation.
        /// </summary>
        public int MaxRetryAttempts { get; set; } = 3;
    }

    public sealed class TimeOutOptions
    {
        /// <summary>
        /// Maximum number of seconds to wait on a command execution before timeout.
        /// </summary>
        public int CommandTimeOut { get; set; } = 300;
        /// <summary>
        /// Maximum number of seconds to wait on a connection before timeout.
        /// </summary>
        public int ConnectionTimeOut { get; set; } = 300;
    }

    internal class CloudSQLServerDataProvider : MSSQLServerDataProvider
    {
        #region Data Members

        private readonly CloudSQLOptions m_cloudSQLOptions;

        #endregion Data Members
        #region Constructors

        /// <summary>
        /// Only this constructor takes caller options; the others fall back to
        /// CreateDefaultCloudSQLOptions.
        /// </summary>
        public CloudSQLServerDataProvider(string connectionString, TemplateType templateType, CloudSQLOptions cloudSQLOptions) : base(connectionString, templateType)
        {
            m_cloudSQLOptions = cloudSQLOptions;
        }

        public CloudSQLServerDataProvider(string connectionString): base(connectionString)
        {
            m_cloudSQLOptions = CreateDefaultCloudSQLOptions();
        }

        /// <summary>
        /// Template type is assigned after the base constructor runs, since this base call does not
        /// take it.
        /// </summary>
        public CloudSQLServerDataProvider(string connectionString, TemplateType templateType) : base(connectionString)
        {
            m_templateType = templateType;
            m_cloudSQLOptions = CreateDefaultCloudSQLOptions();
        }

        #endregion Constructors
        #region Static Methods
        /// <summary>
        /// Creates a data provider at a specific location
        /// </summary>
        /// <param name="connectionString">The connection string. Database name as well as initial location is governed by what is specified in this string</param>
        /// <param name="options">Dictionary of options consumed by this method</param>
        /// <returns>The CloudSQLServerDataProvider object that encapsulates the newly created database</returns>
        public static DataProvider Create(string connectionString, bool useBaseTemplate, Dictionary<string, string> options, CloudSQLOptions cloudSQLOptions)
        {
            string dataSource = ExtractDataSourceFromConnectionString(connectionString);
            string databaseName = ExtractDataBaseFromConnectionString(connectionString);
            string userName = ExtractUserNameFromConnectionString(connectionString);
            string password = ExtractPasswordFromConnectionString(connectionString);
            // Closing brackets are doubled so the name stays inside the [ ] identifier quoting.
            string quotedDatabaseName = databaseName == null ? null : databaseName.Replace("]", "]]");
            
            //Make sure an existing copy of the database does not already exist
            DeleteDatabase(connectionString);

            //Build a connection string to the server (master) and use it to create the database
            string serverConnectionString = "Data Source=" + dataSource;
            // With no user name the server login falls back to Windows authentication.
            if (string.IsNullOrWhiteSpace(userName))
            {
                serverConnectionString += ";Integrated security=SSPI";
            }
            else
            {
                serverConnectionString += $";User Id={userName};Password={password}";
            }
            // The builder re-parses the string and applies timeout and retry settings;
            // ConnectRetryCount is limited to 0 to 255, so larger values throw.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(serverConnectionString)
            {
                ConnectTimeout = cloudSQLOptions.TimeOutOptions.ConnectionTimeOut,
                ConnectRetryCount = cloudSQLOptions.ResilienceOptions.MaxRetryAttempts,
                ConnectRetryInterval = 1 // if failure, retry every 1 second.
            };
            serverConnectionString = builder.ConnectionString;

            using (SqlConnection connection = new SqlConnection(serverConnectionString))
            {
                connection.Open();
                SqlCommand command = connection.CreateCommand();
                command.CommandText = "CREATE DATABASE [" + quotedDatabaseName + "]";
                // Without a file location the server's default data and log paths are used.
                if (options != null && options.ContainsKey(SQLServerCreateOptions.FileLocation))
                {
                    // The file names come from the unquoted database name, while the quoted name
                    // is used only inside brackets.
                    string mdfPath = Path.Combine(options[SQLServerCreateOptions.FileLocation], databaseName + ".mdf");
                    string ldfPath = Path.ChangeExtension(mdfPath, "ldf");
                    // Single quotes in the paths are doubled so they stay inside the T-SQL string
                    // literal.
                    command.CommandText += " ON (NAME = [" + quotedDatabaseName + "_dat], " + "FILENAME = '" + mdfPath.Replace("'", "''") + "')";
                    command.CommandText += " LOG ON (NAME = [" + quotedDatabaseName + "_log], " + "FILENAME = '" + ldfPath.Replace("'", "''") + "')";
                }
                command.ExecuteNonQuery();

                // Runs after CREATE on the same connection, because the database must exist before
                // it can be altered.
                command.CommandText = "ALTER DATABASE [" + quotedDatabaseName + "] SET ALLOW_SNAPSHOT_ISOLATION ON";
                command.ExecuteNonQuery();
            }
            //Test the connection string by opening it
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
            }

            // The base template maps to TemplateType.View, otherwise TemplateType.Generic is used.
            if (useBaseTemplate)
            {
                return new CloudSQLServerDataProvider(connectionString, TemplateType.View, cloudSQLOptions);
            }
            return new CloudSQLServerDataProvider(connectionString, TemplateType.Generic, cloudSQLOptions);
        }
        #endregion
        #region Setup from user options
        /// <summary>
        /// These defaults validate during import, while a plain new BulkImportOptions validates
        /// after import.
        /// </summary>
        private CloudSQLOptions CreateDefaultCloudSQLOptions()
        {
            // Implementation logic to initialize and return a default CloudSQLOptions instance
            return new CloudSQLOptions
            {
                BulkImportOptions = new BulkImportOptions
                {
                    BulkImportValidationStrategy = BulkImportValidationStrategy.ValidateDuringImport,
                    BulkCopyBatchSize = 1000,
                    UseTableLock = true
                },
                ResilienceOptions = new ResilienceOptions
                {
                    EnableTransientEntry = true,
                    MaxRetryAttempts = 3
                },
                TimeOutOptions = new TimeOutOptions
                {
                    CommandTimeOut = 300,
                    ConnectionTimeOut = 300
                }
            };
        }
        #endregion
        #region Imports
        protected override void BulkInsertBase(Table table, DataTable data, bool useIds)
        {
            try
            {
                if (data == null)
                {
                    return;
                }
                // An empty table is skipped, so no bulk copy or mapping lookup happens.
                if (data.Rows.Count <= 0)
                {
                    return;
                }

                // The rows are copied so the column type change below leaves the caller's table
                // untouched.
                DataTable dataClone = data.Copy();
                // The empty table supplies the destination column types to compare against the
                // incoming data.
                DataTable dataEmptyClone = GetEmptyTable(table.Name);

                SqlBulkCopyOptions copyOptions = CreateBulkCopyOptions(m_cloudSQLOptions, useIds);

                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(m_connection, copyOptions, m_transaction))
                {
                    // Set timeout and batch size
                    bulkCopy.BulkCopyTimeout = m_command.CommandTimeout;
                    bulkCopy.BatchSize = m_cloudSQLOptions.BulkImportOptions.BulkCopyBatchSize;

                    // Adjust data types if needed
                    foreach (DataColumn col in dataEmptyClone.Columns)
                    {
                        // Time values arriving as DateTime are converted only where the
                        // destination column is TimeSpan.
                        if (col.DataType == typeof(TimeSpan) &&
                            dataClone.Columns.Contains(col.ColumnName) &&
                            dataClone.Columns[col.ColumnName].DataType == typeof(DateTime))
                        {
                            ChangeColumnDataType(dataClone, col.ColumnName, typeof(TimeSpan));
                        }
                    }

                    // Create ColumnMappings
                    foreach (DataColumn col in dataClone.Columns)
                    {
                        // Maps each source column to the field name the table reports; an unknown
                        // column makes this lookup fail before anything is written.
                        string mapping = table.GetFieldByName(col.ColumnName).Name;
                        bulkCopy.ColumnMappings.Add(col.ColumnName, mapping);
                    }

                    bulkCopy.DestinationTableName = table.Name;
                    bulkCopy.WriteToServer(dataClone);

                }
            }
            catch (SqlException exception)
            {
                // Only timeouts are detected by message prefix and wrapped; every other
                // SqlException is rethrown unchanged.
                if (exception.Message.StartsWith("Timeout expired"))
                {
                    throw new QueryTimeoutException("The query failed to complete in the allotted time.", exception);
                }
                throw;
            }
        }
        #endregion

        #region Private Methods
        private SqlBulkCopyOptions CreateBulkCopyOptions(CloudSQLOptions cloudOptions, bool useIds)
        {
            SqlBulkCopyOptions copyOptions;

            // Set SqlBulkCopyOptions flags based on options
            switch (cloudOptions.BulkImportOptions.BulkImportValidationStrategy)
            {
                case BulkImportValidationStrategy.ValidateDuringImport:
                    // Validating during import fires triggers and checks constraints as rows are
                    // inserted.
                    copyOptions = SqlBulkCopyOptions.FireTriggers |
                                  SqlBulkCopyOptions.KeepNulls |
                                  SqlBulkCopyOptions.CheckConstraints;
                    break;

                case BulkImportValidationStrategy.ValidateAfterImport:
                    // Without CheckConstraints, SQL Server marks the checked constraints as not
                    // trusted after the load.
                    copyOptions = SqlBulkCopyOptions.KeepNulls; // No CheckConstraints
                    break;

                default:
                    throw new InvalidOperationException(
                        $"Unsupported BulkImportValidationStrategy: {cloudOptions.BulkImportOptions.BulkImportValidationStrategy}");
            }
            // Optional options
            if (cloudOptions.BulkImportOptions.UseTableLock)
            {
                // A table lock lets the bulk load run faster but blocks other writers for the
                // duration of the copy.
                copyOptions |= SqlBulkCopyOptions.TableLock;
            }

            if (useIds)
            {
                // KeepIdentity inserts the source identity values instead of letting the server
                // generate new ones.
                copyOptions |= SqlBulkCopyOptions.KeepIdentity;
            }

            return copyOptions;
        }


        #endregion
    }
}
