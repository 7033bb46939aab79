/*
 * Reads one named field of a DataRow as an integer, double or string. It falls back to a default,
 * or to null, when the table has no such column, the value is DBNull or the conversion throws.
 * Every reader picks the row version the same way, so deleted rows are read from their original
 * values. Conversion failures are logged as warnings and not rethrown.
 */
using System.Linq;
using System.Data;
using GALMETRA.Common;

namespace System.Data
{
    public static class CommonDataRowExtensions
    {
        /// <summary>
        /// With no default given, a missing, DBNull or unconvertible value yields int.MinValue.
        /// </summary>
        public static int GetValueAsInteger(this DataRow row, string fieldName, int defaultValue = int.MinValue)
        {
            //Check if the field exists
            if (!row.Table.Columns.Contains(fieldName))
            {
                return defaultValue;
            }

            DataRowVersion version = DataRowVersion.Current;
            // A deleted row has no Current version and reading it throws, so the Original version,
            // the values before deletion, is read instead.
            if (row.RowState == DataRowState.Deleted)
            {
                version = DataRowVersion.Original;
            }

            int output = defaultValue;

            if (!row[fieldName, version].Equals(DBNull.Value))
            {
                try
                {
                    // Convert.ToInt32 accepts numeric types and numeric strings; a double 2.5
                    // becomes 2 by banker's rounding, while text such as "abc" throws and leaves
                    // the default in place.
                    output = Convert.ToInt32(row[fieldName, version]);
                }
                catch
                {
                    Logger.LogWarning("Failed to convert data row value to an integer.");
                }
            }

            return output;
        }

        /// <summary>
        /// Same lookup as GetValueAsInteger, but a missing column, DBNull and a failed conversion
        /// all return null instead of a sentinel.
        /// </summary>
        public static int? GetValueAsNullableInteger(this DataRow row, string fieldName)
        {
            //Check if the field exists
            if (!row.Table.Columns.Contains(fieldName))
            {
                return null;
            }

            DataRowVersion version = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
            {
                version = DataRowVersion.Original;
            }

            if (row[fieldName, version].Equals(DBNull.Value))
            {
                return null;
            }

            try
            {
                return Convert.ToInt32(row[fieldName, version]);
            }
            catch
            {
                Logger.LogWarning("Failed to convert data row value to integer.");
            }

            // Reached only when the conversion threw.
            return null;
        }

        public static double? GetValueAsNullableDouble(this DataRow row, string fieldName)
        {
            //Check if the field exists
            if (!row.Table.Columns.Contains(fieldName))
            {
                return null;
            }

            DataRowVersion version = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
            {
                version = DataRowVersion.Original;
            }

            if (row[fieldName, version].Equals(DBNull.Value))
            {
                return null;
            }

            try
            {
                return Convert.ToDouble(row[fieldName, version]);
            }
            catch
            {
                Logger.LogWarning("Failed to convert data row value to double.");
            }

            return null;
        }

        /// <summary>
        /// Without a caller default, double.MinValue marks a missing, DBNull or unconvertible
        /// value.
        /// </summary>
        public static double GetValueAsDouble(this DataRow row, string fieldName, double defaultValue = double.MinValue)
        {
            //Check if the field exists
            if (!row.Table.Columns.Contains(fieldName))
            {
                return defaultValue;
            }

            DataRowVersion version = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
            {
                version = DataRowVersion.Original;
            }

            double output = defaultValue;

            if (!row[fieldName, version].Equals(DBNull.Value))
            {
                try
                {
                    output = Convert.ToDouble(row[fieldName, version]);
                }
                catch
                {
                    Logger.LogWarning("Failed to convert data row value to a double.");
                }
            }

            return output;
        }

        public static string GetValueAsString(this DataRow row, string fieldName, string defaultValue = "")
        {
            //Check if the field exists
            if (!row.Table.Columns.Contains(fieldName))
            {
                return defaultValue;
            }

            DataRowVersion version = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
            {
                version = DataRowVersion.Original;
            }

            string value = defaultValue;

            // A present value is returned through its ToString, so numbers and dates come back as
            // text, and only DBNull or null keeps the default.
            if (!row[fieldName, version].Equals(DBNull.Value) && row[fieldName, version] != null)
            {
                value = row[fieldName, version].ToString();
            }

            return value;
        }
    }
}
