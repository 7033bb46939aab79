/*
 * Maps the data-source labels shown to users onto provider kinds and checks database names by
 * kind. ValidateDatabaseName uses IsFileBased to choose between a file-name rule (Access, SQLite)
 * and a server identifier rule. ToProviderType turns a label into a DataProviderType and throws
 * for labels it does not support.
 */
using System;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Constants
{
    public class DataSourceTypes
    {
        public const string MSSql = "Microsoft SQLServer";
        public const string MSSqlLocalDB = "Local Database";
        public const string MSAccess = "Microsoft Access";
        public const string Oracle = "Oracle";
        public const string SQLite = "SQLite";

        /// <summary>
        /// The comparison is exact and case-sensitive, so the argument must be non-null and match a
        /// constant verbatim.
        /// </summary>
        public static bool IsFileBased(string dataSourceType)
        {
            if (dataSourceType.Equals(MSAccess) || dataSourceType.Equals(SQLite))
            {
                return true;
            }

            return false;
        }

        public static bool ValidateDatabaseName(string dataSourceType, string database, out string message)
        {
            message = null;

            if (string.IsNullOrWhiteSpace(database))
            {
                message = Resources.DatabaseNameCannotBeEmptry;
                return false;
            }

            if (IsFileBased(dataSourceType))
            {
                // A name whose only dot is its first character, such as ".db", has no base name
                // and is reported as empty.
                if (database.LastIndexOf('.') == 0)
                {
                    message = Resources.DatabaseNameCannotBeEmptry;
                    return false;
                }

                // The message is set before the match runs, so it holds this text even when the
                // name passes. Read it only when the method returns false.
                message = Resources.BadFileDatabaseName;
                return Regex.IsMatch(database, @"^[^<>:""/\|?*]+$");
            }
            else
            {
                message = Resources.BadSQLServerDatabaseName;
                // The name must start with a letter and have at most 128 letters, digits,
                // underscores or hyphens: "Sales_db-2" passes, "2Sales" fails.
                return Regex.IsMatch(database, @"^[a-zA-Z][\w\-_]{0,127}$");
            }
        }

        public static DataProviderType ToProviderType(string dataSourceType)
        {
            switch (dataSourceType)
            {
                case MSSql:
                    return DataProviderType.SqlServer;
                case MSSqlLocalDB:
                case "Local Database (MSSql 2012)":
                    return DataProviderType.SqlLocalDB;
                case MSAccess:
                    return DataProviderType.Access;
                case SQLite:
                    return DataProviderType.Sqlite;
                // Oracle has a label but no provider mapping, so it fails the same way as an
                // unknown label.
                case Oracle:
                default:
                    throw new ArgumentException("Unsupported data source type provided.");
            }
        }
    }
}
