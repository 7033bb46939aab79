/*
 * Reads one table from a Microsoft Access file through the ACE OLE DB provider. LoadTableNames
 * lists the user tables only. ReadData lists them again and falls back to the first table when the
 * selection is blank or unknown. It fills a DataTable starting at StartDataRow and limited by
 * MaxRecords, removes empty rows, and then either splits ColumnToSplit or runs RemoveSplitColumns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public class MSAccessReader : DataReader
    {
        public MSAccessReader(string sourceFilePath) : base(sourceFilePath)
        {
            this.m_sourceType = DataReaderTypes.MSAccessReader;
        }
        #region Overrides of DataReader


        protected override void LoadTableNames()
        {
            m_tableNames = new List<string>();
            // A blank path gives an empty list without opening a connection.
            if (string.IsNullOrWhiteSpace(DataSource))
            {
                return;
            }
            using (OleDbConnection con = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + DataSource))
            {
                con.Open();
                // The restriction array filters on the fourth field, TABLE_TYPE, so views and
                // system tables are not listed.
                DataTable schemaTable = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

                for (int i = 0; i < schemaTable.Rows.Count; i++)
                {
                    m_tableNames.Add(schemaTable.Rows[i]["TABLE_NAME"].ToString());
                }
            }
        }

        public override DataTable ReadData()
        {
            DataTable resultDataTable = new DataTable();
            string connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + DataSource;
            string sqlSelectFromTable = "SELECT * FROM [{0}]";
            // TOP limits the query before Fill skips leading rows, so MaxRecords 100 with
            // StartDataRow 3 yields at most 98 rows.
            if (MaxRecords > 0)
            {
                sqlSelectFromTable = "SELECT TOP " + MaxRecords.ToString() + " * FROM [{0}]";
            }
            else
            {
                // A non-positive limit is overwritten on the reader itself with int.MaxValue, so
                // the Fill below takes every row.
                MaxRecords = int.MaxValue;
            }
            using (OleDbConnection con = new OleDbConnection(connectionString))
            {

                con.Open();
                //Get List of tables and their number of records.             
                DataTable schemaTable = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                m_tableNames = new List<string>();
                for (int i = 0; i < schemaTable.Rows.Count; i++)
                {
                    m_tableNames.Add(schemaTable.Rows[i]["TABLE_NAME"].ToString());
                }

                
                // With no user tables, the empty DataTable created above is returned.
                if (TableNames.Count > 0)
                {
                    //Get Datatable
                    if (string.IsNullOrWhiteSpace(SelectedTableName) || (!TableNames.Contains(SelectedTableName)))
                    {
                        SelectedTableName = TableNames[0];
                    }
                    // The table name sits inside [ ] with each ] doubled, so a bracket in the name
                    // cannot end the quoting.
                    using (OleDbDataAdapter ad = new OleDbDataAdapter(string.Format(sqlSelectFromTable, SelectedTableName.Replace("]", "]]")), con))
                    {
                        DataSet dataSet = new DataSet();
                        // Fill's start record is zero-based, hence StartDataRow - 1: StartDataRow
                        // 2 skips one record. The result is stored under the selected name, which
                        // the next line looks up.
                        ad.Fill(dataSet, StartDataRow - 1, MaxRecords, SelectedTableName);
                        resultDataTable = dataSet.Tables[SelectedTableName];
                    }
                    RemoveEmptyRows(resultDataTable);

                    if (string.IsNullOrWhiteSpace(ColumnToSplit))
                    {
                        RemoveSplitColumns(resultDataTable);
                    }
                    else
                    {
                        SplitColumnInToOtherColumns(resultDataTable, ColumnToSplit);
                    }
                }
            }
            return resultDataTable;
        }


        #endregion
    }
}
