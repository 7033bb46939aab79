/*
 * Adds DataTable helpers for a record count kept in the table's extended properties, a
 * case-insensitive column check, and a comparison that returns the rows of one table with no
 * identical row in another. The record count is also copied into a static field shared by every
 * table. GetDatabaseRecordNumber returns that field for tables that were never given their own
 * count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using GALMETRA.Common;

namespace System.Data
{
    public static class CommonDataTableExtensions
    {
        private const string DataTableNumberOfRecords = "totalNumberOfRecords";
        /// <summary>
        /// Shared across all tables and threads; holds -1 until SetDataBaseRecordNumber is first
        /// called, then the last count set on any table.
        /// </summary>
        private static int m_realRecordNumber = -1;
        /// <summary>
        /// A table without the property returns the shared fallback, so its result depends on
        /// whichever table was set last.
        /// </summary>
        public static int GetDatabaseRecordNumber(this DataTable table)
        {
            if (table.ExtendedProperties.Contains(DataTableNumberOfRecords))
            {
                return Convert.ToInt32(table.ExtendedProperties[DataTableNumberOfRecords]);
            }
            else
            {
                return m_realRecordNumber;
            }
        }

        public static void SetDataBaseRecordNumber(this DataTable table, int recNumber)
        {
            if (!table.ExtendedProperties.Contains(DataTableNumberOfRecords))
            {
                table.ExtendedProperties.Add(DataTableNumberOfRecords, recNumber);
            }

            // After this line the property holds recNumber whether or not it existed before, and
            // the shared fallback is updated too.
            table.ExtendedProperties[DataTableNumberOfRecords] = recNumber;

            m_realRecordNumber = recNumber;
        }

        /// <summary>
        /// Check if a given column exists in the DataTable object. Note: Case insensitive.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static bool ContainsColumn(this DataTable table, string columnName)
        {
            if (table == null || table.Columns == null)
            {
                return false;
            }

            foreach (DataColumn column in table.Columns)
            {
                if (column.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns source rows only when no compared row equals them in every column, matched by
        /// column position. With source rows (1,"a") and (2,"b") and compared row (1,"a"), the
        /// result holds only (2,"b"). Duplicated unmatched source rows are each kept.
        /// </summary>
        public static DataTable GetDifferentRecords(this DataTable sourceDataTable, DataTable comparedDataTable)
        {
            //Create Empty Table
            DataTable ResultDataTable = new DataTable("ResultDataTable");
            StringBuilder builder = new StringBuilder();

            using (DataSet ds = new DataSet())
            {
                //use a Dataset to make use of a DataRelation object
                DataTable sourceCopy = sourceDataTable.Copy();
                sourceCopy.TableName = "SourceTable";
                DataTable comparedCopy = comparedDataTable.Copy();
                comparedCopy.TableName = "ComparedTable";
                ds.Tables.AddRange(new DataTable[] { sourceCopy, comparedCopy });

                //Create DataColumn objects of Source (Table0) as Parent Columns
                DataColumn[] parentCols = new DataColumn[ds.Tables[0].Columns.Count];
                builder.AppendLine("Table [" + comparedDataTable.TableName + "]");
                builder.Append("Source (");
                for (int i = 0; i < parentCols.Length; i++)
                {
                    parentCols[i] = ds.Tables[0].Columns[i];
                    builder.Append(parentCols[i].ColumnName + "[" + parentCols[i].DataType.ToString() + "],");
                }
                builder.AppendLine(")");
                builder.Append("Database (");
                //CreateDataColumn objects of Destination (Table1) as ChildColumns
                DataColumn[] childCols = new DataColumn[ds.Tables[1].Columns.Count];
                for (int i = 0; i < childCols.Length; i++)
                {
                    childCols[i] = ds.Tables[1].Columns[i];
                    builder.Append(childCols[i].ColumnName + "[" + childCols[i].DataType.ToString() + "],");
                }
                builder.Append(")");

                try
                {
                    //Create DataRelation
                    DataRelation relation = new DataRelation(string.Empty,
                                                             parentCols, childCols, false);
                    ds.Relations.Add(relation);
                    for (int i = 0; i < sourceDataTable.Columns.Count; i++)
                    {
                        ResultDataTable.Columns.Add(sourceDataTable.Columns[i].ColumnName, sourceDataTable.Columns[i].DataType);
                    }

                    ResultDataTable.BeginLoadData();
                    foreach (DataRow parentrow in ds.Tables[0].Rows)
                    {
                        DataRow[] childrows = parentrow.GetChildRows(relation);
                        if (null == childrows || 0 == childrows.Length)
                        {
                            // True accepts the loaded values, so the result rows are in Unchanged
                            // state.
                            ResultDataTable.LoadDataRow(parentrow.ItemArray, true);
                        }
                    }
                    ResultDataTable.EndLoadData();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    // Any failure in building the relation or loading rows is logged and rethrown
                    // with both tables' column names and types, as built above, appended.
                    throw new ArgumentException("The data types from your source and database does not match. " + builder, ex);
                }
            }
            return ResultDataTable;
        }
    }
}
