/*
 * Adds DataTable helpers: a record count kept beside the table, a case-insensitive column lookup,
 * and a comparison that returns the rows of one table with no identical row in another. The record
 * count is stored both in the table's ExtendedProperties and in one static field shared by every
 * table. The getter falls back to that field when the table has no count of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Data;

using GALMETRA.Common;

namespace System.Data
{
    public static class DataTableExtensions
    {
        /// <summary>
        /// Key under which the record count is stored in a table's ExtendedProperties.
        /// </summary>
        private const string DataTableNumberOfRecords = "totalNumberOfRecords";
        /// <summary>
        /// Last count set on any table, or -1 before any set; shared process-wide by all tables.
        /// </summary>
        private static int m_realRecordNumber = -1;

        public static int GetDatabaseRecordNumber(this DataTable table)
        {
            // Example: after SetDataBaseRecordNumber(500) on table A, a table B without its own
            // entry also reports 500.
            if (table.ExtendedProperties.Contains(DataTableNumberOfRecords))
                return Convert.ToInt32(table.ExtendedProperties[DataTableNumberOfRecords]);
            else
                return m_realRecordNumber;
        }

        public static void SetDataBaseRecordNumber(this DataTable table, int recNumber )
        {
            if (!table.ExtendedProperties.Contains(DataTableNumberOfRecords))
                table.ExtendedProperties.Add(DataTableNumberOfRecords, recNumber);
            table.ExtendedProperties[DataTableNumberOfRecords] = recNumber;
            m_realRecordNumber = recNumber;
        }

        /// <summary>
        /// A null table gives false. Names compare with the invariant culture ignoring case, so
        /// "OrderId" matches "orderid".
        /// </summary>
        public static bool ContainsColumn(this DataTable table, string columnName)
        {
            if ((table == null) || (table.Columns == null))
                return false;
            foreach (DataColumn column in table.Columns)
            {
                if (column.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        public static DataTable GetDifferentRecords(this DataTable sourceDataTable, DataTable comparedDataTable)
        {
            // compares two data tables on all their columns and returns the rows
            // of the source table that have no matching row in the compared table

            DataTable dtReturnedTable = new DataTable("ResultDataTable");
            StringBuilder dataTypeDisplay = new StringBuilder();
            using (DataSet ds = new DataSet())
            {
                // Copies are used because a table can belong to only one DataSet. Renaming keeps
                // the two names distinct, since a DataSet rejects duplicate table names.
                DataTable sourceCopy = sourceDataTable.Copy();
                sourceCopy.TableName = "SourceDataTable";
                DataTable comparedCopy = comparedDataTable.Copy();
                comparedCopy.TableName = "ComparedDataTable";
                ds.Tables.AddRange(new DataTable[] { sourceCopy, comparedCopy });                                        
                
                //Creating the columns for datatable relation
                DataColumn[] dtrelation1 = new DataColumn[ds.Tables[0].Columns.Count];
                // The column lists are built before the try so the catch can add them to its
                // message, for example "Source (Id[System.Int32],Name[System.String],)".
                dataTypeDisplay.AppendLine("Table [" + comparedDataTable.TableName + "]");
                dataTypeDisplay.Append("Source (");
                for (int i = 0; i < dtrelation1.Length; i++)
                {
                    dtrelation1[i] = ds.Tables[0].Columns[i];                    
                    dataTypeDisplay.Append(dtrelation1[i].ColumnName + "[" + dtrelation1[i].DataType.ToString() + "],");
                }                  
                dataTypeDisplay.AppendLine(")");

                
                dataTypeDisplay.Append("Database (");
                DataColumn[] dtrelation2 = new DataColumn[ds.Tables[1].Columns.Count];
                for (int i = 0; i < dtrelation2.Length; i++)
                {
                    dtrelation2[i] = ds.Tables[1].Columns[i];
                    dataTypeDisplay.Append(dtrelation2[i].ColumnName + "[" + dtrelation2[i].DataType.ToString() + "],");
                }
                dataTypeDisplay.Append(")");
                
                // Columns are paired by position, not by name. Column i of the source must match
                // column i of the compared table in type, and both tables need the same number of
                // columns; otherwise creating the relation throws. Passing false creates no
                // constraints, so duplicate rows are allowed in either table.
                try
                {
                    //Creating DataRelation
                    DataRelation relation1 = new DataRelation(String.Empty, dtrelation1, dtrelation2, false);                    
                    ds.Relations.Add(relation1);                    
                    
                    //adding the datacolumns in returning data table
                    for (int i = 0; i < sourceDataTable.Columns.Count; i++)
                    {
                        // The result takes only the source's column names and types, without keys
                        // or constraints.
                        dtReturnedTable.Columns.Add(sourceDataTable.Columns[i].ColumnName,sourceDataTable.Columns[i].DataType);
                    }

                    //looping through each row of source data table
                    dtReturnedTable.BeginLoadData();
                    foreach (DataRow parentrow in ds.Tables[0].Rows)
                    {
                        // Child rows are the compared rows equal to this row in every column.
                        // Example: source rows (1,a) and (2,b) against compared row (1,a) return
                        // only (2,b); duplicated unmatched source rows are each copied.
                        DataRow[] childrows = parentrow.GetChildRows(relation1);
                        // LoadDataRow with true accepts each row at once, so every returned row is
                        // in the Unchanged state.
                        if (childrows == null || childrows.Length == 0)                        
                            dtReturnedTable.LoadDataRow(parentrow.ItemArray, true);                        
                    }
                    dtReturnedTable.EndLoadData();
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex);
                    // Any failure, a type or column-count mismatch included, is logged and
                    // rethrown as ArgumentException with the original as inner exception.
                    throw new ArgumentException("The data types from your source and database does not match. " + dataTypeDisplay, ex);
                }                  
            }
            return dtReturnedTable;
        }        

    }
}
