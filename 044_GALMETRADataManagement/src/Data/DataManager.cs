/*
 * Maps Operator values to SQL keywords and chooses a concrete provider class for each
 * DataProviderType. Through that choice it opens, creates, deletes, checks and backs up databases.
 * The create-with-template overloads create the provider, then connect, apply the template and
 * disconnect inside try/finally. The other operations pass the connection string to static methods
 * of the chosen provider class.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public static class OperatorExtensions
    {
        /// <summary>
        /// Comparison operators become symbols, and the null, In and Like operators become
        /// keywords. Any value not listed returns an empty string, so a condition would render as
        /// "a  b" with no operator between the operands.
        /// </summary>
        public static string ToSql(this Operator op)
        {
            switch (op)
            {
                case Operator.Equal:
                    return "=";
                case Operator.NotEqual:
                    return "<>";
                case Operator.GreaterThan:
                    return ">";
                case Operator.GreaterThanOrEqual:
                    return ">=";
                case Operator.LessThan:
                    return "<";
                case Operator.LessThanOrEqual:
                    return "<=";
                case Operator.NotNull:
                    return "IS NOT NULL";
                case Operator.Null:
                    return "IS NULL";
                case Operator.In:
                    return "IN";
                case Operator.NotIn:
                    return "NOT IN";
                case Operator.Like:
                    return "LIKE";
                case Operator.NotLike:
                    return "NOT LIKE";
                default:
                    return string.Empty;
            }
        }
    }

    public static class DataManager
    {
        /// <summary>
        /// Display name for each provider type. An unlisted type returns an empty string.
        /// </summary>
        public static string DataProviderTypeName(DataProviderType type)
        {
            switch (type)
            {
                case DataProviderType.MSAccess2010:
                    return "Microsoft® Access";
                case DataProviderType.MSSQLServer2012:
                    return "Microsoft® SQL Server™ 2012";
                case DataProviderType.MSSQLServer2012LocalDB:
                    return "Microsoft® SQL Server™ 2012 Local DB";
                case DataProviderType.SQLite:
                    return "SQLite";
                default:
                    return string.Empty;
            }
        }

        public static DataProvider GetDataProvider(string source, DataProviderType type)
        {
            // Defaults enforceViewTemplate to true, which selects TemplateType.View.
            return GetDataProvider(source, type, true);
        }

        public static DataProvider GetDataProvider(string source, DataProviderType type, bool enforceViewTemplate)
        {
            if (enforceViewTemplate)
            {
                // True selects TemplateType.View and false selects TemplateType.Generic.
                return GetDataProvider(source, type, TemplateType.View);
            }
            return GetDataProvider(source, type, TemplateType.Generic);
        }

        /// <summary>
        /// Returns null for any type that is not listed, so callers must check the result before
        /// using it.
        /// </summary>
        public static DataProvider GetDataProvider(string source, DataProviderType type, TemplateType templateType)
        {
            DataProvider retval = null;

            switch (type)
            {
                case DataProviderType.MSAccess2010:
                    retval = new MSAccessDataProvider(source, templateType);
                    break;
                // Both SQL Server types use MSSQLServerDataProvider. They differ only in the extra
                // true argument passed for MSSQLServer2012.
                case DataProviderType.MSSQLServer2012:
                    retval = new MSSQLServerDataProvider(source, templateType, true);
                    break;
                case DataProviderType.MSSQLServer2012LocalDB:
                    retval = new MSSQLServerDataProvider(source, templateType);
                    break;
                case DataProviderType.SQLite:
                    retval = new SQLiteDataProvider(source, templateType);
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Both SQL Server types go to the same Create method, and only that branch receives
        /// options; Access and SQLite ignore them. An unlisted type returns null.
        /// </summary>
        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type, bool useBaseTemplate, Dictionary<string, string> options = null)
        {
            DataProvider retval = null;

            switch (type)
            {
                case DataProviderType.MSSQLServer2012:
                case DataProviderType.MSSQLServer2012LocalDB:
                    retval = MSSQLServerDataProvider.Create(connectionString, useBaseTemplate, options);
                    break;

                case DataProviderType.MSAccess2010:
                    retval = MSAccessDataProvider.Create(connectionString, useBaseTemplate);
                    break;

                case DataProviderType.SQLite:
                    retval = SQLiteDataProvider.Create(connectionString, useBaseTemplate);
                    break;

                default:
                    break;
            }

            return retval;
        }

        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type, bool useBaseTemplate, string templatePath, Dictionary<string, string> options = null)
        {
            // An unlisted type leaves retval null, so the Connect call below throws
            // NullReferenceException.
            var retval = CreateDataProvider(connectionString, type, useBaseTemplate, options);

            // The finally block disconnects even if applying the template throws, and the
            // exception then reaches the caller.
            try
            {
                retval.Connect();
                retval.ApplyTemplate(templatePath, true);
                retval.Disconnect();
            }
            finally
            {
                if (retval != null)
                {
                    retval.Disconnect();
                }
            }

            return retval;
        }

        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type, bool useBaseTemplate, ITemplate template)
        {
            // The null is cast to the dictionary type because a bare null would match the
            // Dictionary, string and ITemplate overloads alike and fail to compile as ambiguous.
            var retval = CreateDataProvider(connectionString, type, useBaseTemplate, (Dictionary<string, string>)null);

            try
            {
                retval.Connect();
                // Applies the ITemplate structure instead of a template file path.
                retval.ApplyTemplateStructure(template);
            }
            finally
            {
                if (retval != null)
                {
                    retval.Disconnect();
                }
            }

            return retval;
        }

        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type, bool useBaseTemplate, ITemplate template, Dictionary<string, string> options)
        {
            // Same as the overload above, but passes the options on to the SQL Server branch of
            // Create.
            var retval = CreateDataProvider(connectionString, type, useBaseTemplate, options);

            try
            {
                retval.Connect();
                retval.ApplyTemplateStructure(template);
            }
            finally
            {
                if (retval != null)
                {
                    retval.Disconnect();
                }
            }

            return retval;
        }

        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type, string templatePath)
        {
            // Defaults useBaseTemplate to true and passes no options.
            return CreateDataProvider(connectionString, type, true, templatePath);
        }

        public static DataProvider CreateDataProvider(string connectionString, DataProviderType type,
            ITemplate template)
        {
            // Defaults useBaseTemplate to true. This resolves to the ITemplate overload without
            // options.
            return CreateDataProvider(connectionString, type, true, template);
        }

        /// <summary>
        /// Types other than those listed are not handled here and are silently ignored.
        /// </summary>
        public static void DeleteDataProvider(string connectionString, DataProviderType type)
        {
            // Each handled type passes the connection string to its provider class's static
            // DeleteDatabase.
            switch (type)
            {
                case DataProviderType.MSSQLServer2012:
                case DataProviderType.MSSQLServer2012LocalDB:
                    MSSQLServerDataProvider.DeleteDatabase(connectionString);
                    break;

                case DataProviderType.MSAccess2010:
                    MSAccessDataProvider.DeleteDatabase(connectionString);
                    break;

                case DataProviderType.SQLite:
                    SQLiteDataProvider.DeleteDatabase(connectionString);
                    break;
            }
        }

        public static bool DataProviderExists(string connectionString, DataProviderType type)
        {
            switch (type)
            {
                case DataProviderType.MSSQLServer2012:
                case DataProviderType.MSSQLServer2012LocalDB:
                    return MSSQLServerDataProvider.DatabaseExists(connectionString);

                case DataProviderType.MSAccess2010:
                    return MSAccessDataProvider.DatabaseExists(connectionString);

                case DataProviderType.SQLite:
                    return SQLiteDataProvider.DatabaseExists(connectionString);
            }

            // An unlisted type reports false rather than throwing.
            return false;
        }

        public static void BackupDataProvider(string connectionString, DataProviderType type, string backupPath, IAcknowledger backupAcknowledger, string[] options)
        {
            // An unlisted type does nothing and raises no error. The acknowledger and options go
            // unchanged to the provider's BackupDatabase.
            switch (type)
            {
                case DataProviderType.MSSQLServer2012:
                case DataProviderType.MSSQLServer2012LocalDB:
                    MSSQLServerDataProvider.BackupDatabase(connectionString, backupPath, backupAcknowledger, options);
                    break;

                case DataProviderType.MSAccess2010:
                    MSAccessDataProvider.BackupDatabase(connectionString, backupPath, backupAcknowledger, options);
                    break;

                case DataProviderType.SQLite:
                    SQLiteDataProvider.BackupDatabase(connectionString, backupPath, backupAcknowledger, options);
                    break;
            }
        }
    }
}
