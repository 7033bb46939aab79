using System;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core.Constants
{
    /// <summary>
    /// The string names of data source types. They are compared with case-sensitive Equals and
    /// switch, so the exact spelling matters.
    /// </summary>
    public class DataSourceTypes
    {
        public const string MSSql = "Microsoft SQLServer";
        public const string MSSqlLocalDB = "Local Database";
        public const string MSAccess = "Microsoft Access";
        public const string Oracle = "Oracle";
        public const string SQLite = "SQLite";

        public const string CloudSQLDatabase = "CloudSQLDatabase";

        /// <summary>
        /// Determines if the data source type is file based.
        /// </summary>
        /// <param name="dataSourceType">The data source type.</param>
        public static bool IsFileBased(string dataSourceType)
        {
            // Only Access and SQLite are file based. A null type throws here.
            if (dataSourceType.Equals(MSAccess) || dataSourceType.Equals(SQLite))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if a database name is valid.
        /// </summary>
        /// <param name="dataSourceType">The type of data source that the database belongs to.</param>
        /// <param name="database">The name of the database.</param>
        /// <param name="message">Return the validation error messag if invalid.</param>
        public static bool ValidateDatabaseName(string dataSourceType, string database, out string message)
        {
            message = null;
            // An empty or whitespace name is rejected first, whatever the source type.
            if (string.IsNullOrWhiteSpace(database))
            {
                message = Resources.DatabaseNameCannotBeEmptry;

                return false;
            }
            else if (IsFileBased(dataSourceType))
            {
                //http://support.microsoft.com/kb/177506
                //This code provides a list of the characters that produce an error:
                //< > : " / \ | ? *
                //The characters in the range 0 through the ASCII space character (32) are not allowed. 
                //You cannot have a NULL extension (in other words, an empty string). 
                //You cannot end the name with a trailing space or a period.
                if (database.LastIndexOf('.') == 0)
                {
                    message = Resources.DatabaseNameCannotBeEmptry;
                    return false;
                }

                // The message is set before the match, so it is also filled on success. Read it
                // only when false is returned.
                message = Resources.BadFileDatabaseName;
                // Rejects only < > : " / \ | ? * and needs at least one character.
                return Regex.IsMatch(database, @"^[^<>:""/\\|?*]+$");
            }
            else
            {
                message = Resources.BadSQLServerDatabaseName;
                // The name must start with an ASCII letter followed by up to 127 word characters
                // or hyphens, so 128 at most. "Sales_01" passes and "1Sales" fails.
                return Regex.IsMatch(database, @"^[a-zA-Z][\w\-_]{0,127}$");
            }
        }

        /// <summary>
        /// Transforms a data source type name to a <see cref="DataProviderType"/>;
        /// </summary>
        /// <param name="dataSourceType">The data source type.</param>
        public static DataProviderType ToProviderType(string dataSourceType)
        {
            switch (dataSourceType)
            {
                case MSSql:
                    return DataProviderType.MSSQLServer2012;

                case MSSqlLocalDB:
                // Both spellings map to LocalDB.
                case "Local Database (MSSql 2012)":
                    return DataProviderType.MSSQLServer2012LocalDB;

                case MSAccess:
                    return DataProviderType.MSAccess2010;
                case SQLite:
                    return DataProviderType.SQLite;

                case CloudSQLDatabase:
                    return DataProviderType.CloudSQLDatabase;

                // Oracle has no provider mapping, so it throws like any unknown name. A null type
                // also reaches default.
                case Oracle:
                default:
                    throw new ArgumentException("Unsupported data source type provided.");
            }
        }
    }
}
