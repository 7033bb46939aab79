using System.Data;
using System.Linq;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    /// <summary>
    /// SQL helpers for data tables.
    /// </summary>
    public static class UtilDB
    {
        /// <summary>
        /// An INSERT into the table named by TableName with every column, each value a parameter
        /// named "@" + column name, so one command inserts each row by changing parameter values.
        /// </summary>
        public static string CreateInsertSQLForTable(DataTable table)
        {
            var columns = table.Columns.Cast<DataColumn>().ToList();
            return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})",
                table.TableName,
                string.Join(", ", columns.Select(c => "[" + c.ColumnName + "]")),
                string.Join(", ", columns.Select(c => "@" + c.ColumnName)));
        }
    }
}
