/*
 * Reads one typed value out of a DataRow without throwing. Each getter follows the same steps. A
 * missing column, a DBNull cell or a value that cannot be converted yields the caller's default,
 * or null in the nullable variants. Conversion failures are logged as warnings. Rows already
 * deleted are read through their Original version.
 */
using System;
using System.Linq;
using System.Data;
using GALMETRA.Common;

namespace System.Data
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// The default int.MinValue serves as a marker for a missing, null or unconvertible value
        /// when the caller gives none.
        /// </summary>
        public static int GetValueAsInteger(this DataRow row, string fieldName, int defaultValue = int.MinValue)
        {
            if (!row.Table.Columns.Contains(fieldName))
                return defaultValue;

            DataRowVersion dataRowVersion = DataRowVersion.Current;
            // A deleted row has no Current version and reading it throws
            // DeletedRowInaccessibleException, so the value it held before deletion is read
            // instead.
            if (row.RowState == DataRowState.Deleted)
                dataRowVersion = DataRowVersion.Original;

            int value = defaultValue;
            if (!row[fieldName, dataRowVersion].Equals(DBNull.Value))
            {
                try
                {
                    // Convert.ToInt32 rounds fractional numbers to even (12.5 gives 12, 12.6 gives
                    // 13) but parses strings strictly, so a cell holding the text "12.6" throws,
                    // is logged, and the default is returned.
                    value = Convert.ToInt32(row[fieldName, dataRowVersion]);
                }
                catch
                {
                    GALMETRA.Common.Logger.LogWarning("Failed to convert data row value to an integer.");
                }
            }
            return value;
        }

        /// <summary>
        /// Every failure case returns null, so null means missing column, DBNull or unconvertible
        /// value alike.
        /// </summary>
        public static int? GetValueAsNullableInteger(this DataRow row, string fieldName)
        {
            if (!row.Table.Columns.Contains(fieldName))
                return null;

            DataRowVersion dataRowVersion = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
                dataRowVersion = DataRowVersion.Original;

            if (row[fieldName, dataRowVersion].Equals(DBNull.Value))
                return null;

            try
            {
                return Convert.ToInt32(row[fieldName, dataRowVersion]);
            }
            catch
            {
                GALMETRA.Common.Logger.LogWarning("Failed to convert data row value to integer.");
                return null;
            }
        }

        public static double? GetValueAsNullableDouble(this DataRow row, string fieldName)
        {
            if (!row.Table.Columns.Contains(fieldName))
                return null;

            DataRowVersion dataRowVersion = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
                dataRowVersion = DataRowVersion.Original;

            if (row[fieldName, dataRowVersion].Equals(DBNull.Value))
                return null;

            try
            {
                return Convert.ToDouble(row[fieldName, dataRowVersion]);
            }
            catch
            {
                GALMETRA.Common.Logger.LogWarning("Failed to convert data row value to double.");
                return null;
            }
        }

        /// <summary>
        /// double.MinValue is the default marker here, as int.MinValue is for integers.
        /// </summary>
        public static double GetValueAsDouble(this DataRow row, string fieldName, double defaultValue = double.MinValue)
        {
            if (!row.Table.Columns.Contains(fieldName))
                return defaultValue;

            DataRowVersion dataRowVersion = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
                dataRowVersion = DataRowVersion.Original;

            double value = defaultValue;
            if (!row[fieldName, dataRowVersion].Equals(DBNull.Value))
            {
                try
                {
                    value = Convert.ToDouble(row[fieldName, dataRowVersion]);
                }
                catch
                {
                    GALMETRA.Common.Logger.LogWarning("Failed to convert data row value to a double.");
                }
            }
            return value;
        }

        public static string GetValueAsString(this DataRow row, string fieldName, string defaultValue = "")
        {
            if (!row.Table.Columns.Contains(fieldName))
                return defaultValue;

            DataRowVersion dataRowVersion = DataRowVersion.Current;
            if (row.RowState == DataRowState.Deleted)
                dataRowVersion = DataRowVersion.Original;

            string value = defaultValue;
            if (!row[fieldName, dataRowVersion].Equals(DBNull.Value))
            {
                // The cell is turned into text with its own ToString, so numbers and dates are
                // formatted with the current culture.
                if (row[fieldName, dataRowVersion] != null)
                    value = row[fieldName, dataRowVersion].ToString();
            }

            return value;
        }
    }
}
