/*
 * Reads one table from SQL Server, where DataSource is a connection string rather than a file
 * path. Both methods list tables from the connection's "Tables" schema collection, sorted by name.
 * ReadData then picks the selected or the first table and looks up its schema. It fills a
 * DataTable from the schema-qualified name with the same TOP limit, start-row and split handling
 * as the Access reader, but without removing empty rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public class SQLServerReader : DataReader
    {
        public SQLServerReader(string sourceFilePath) : base(sourceFilePath)
        {
            this.m_sourceType = DataReaderTypes.SQLServerReader;
        }
        #region Overrides of DataReader


        protected override void LoadTableNames()
        {
            m_tableNames = new List<string>();
            // An empty connection string gives an empty list without connecting.
            if (string.IsNullOrWhiteSpace(DataSource))
            {
                return;
            }
            using (SqlConnection con = new SqlConnection(DataSource))
            {
                con.Open();

                // No type restriction is passed, so views appear in the list alongside base
                // tables.
                DataTable schema = con.GetSchema("Tables");
                schema.DefaultView.Sort = "TABLE_NAME";
                foreach (DataRow row in schema.DefaultView.ToTable().Rows)
                {
                    m_tableNames.Add(row["TABLE_NAME"].ToString());
                }
                return;
            }
        }

        public override DataTable ReadData()
        {
            DataTable resultDataTable = new DataTable();
            string baseQuery = "SELECT * FROM [{0}]";
            if (MaxRecords > 0)
            {
                baseQuery = "SELECT TOP " + MaxRecords.ToString() + " * FROM [{0}]";
            }
            else
            {
                // A non-positive limit is replaced on the reader by int.MaxValue so Fill is
                // unbounded; a positive one caps the query before Fill skips StartDataRow - 1
                // rows.
                MaxRecords = int.MaxValue;
            }
            using (SqlConnection con = new SqlConnection(DataSource))
            {
                con.Open();
                DataTable schema = con.GetSchema("Tables");
                schema.DefaultView.Sort = "TABLE_NAME";
                DataTable sorted = schema.DefaultView.ToTable();
                m_tableNames = new List<string>();
                foreach (DataRow row in sorted.Rows)
                {
                    m_tableNames.Add(row["TABLE_NAME"].ToString());
                }
                if (TableNames.Count > 0)
                {
                    //Get Datatable
                    if (string.IsNullOrWhiteSpace(SelectedTableName) || (!TableNames.Contains(SelectedTableName)))
                    {
                        SelectedTableName = TableNames[0];
                    }
                    // The schema comes from the first sorted row with that name, so when two
                    // schemas hold a table of the same name, the one listed first is read. A match
                    // always exists because the selection was taken from these same rows.
                    string tableSchema = sorted.Rows.Cast<DataRow>().First(r => r["TABLE_NAME"].ToString() == SelectedTableName)["TABLE_SCHEMA"].ToString();
                    // A closing bracket is doubled so the schema and table names stay inside their [ ] quoting.
                    using (SqlDataAdapter ad = new SqlDataAdapter(string.Format(baseQuery, tableSchema.Replace("]", "]]") + "].[" + SelectedTableName.Replace("]", "]]")), con))
                    {
                        DataSet dataSet = new DataSet();
                        // The start record is zero-based, so StartDataRow 2 skips one row. The
                        // result is stored under the bare table name, not the qualified one, which
                        // the lookup on the next line relies on.
                        ad.Fill(dataSet, StartDataRow - 1,MaxRecords, SelectedTableName);
                        resultDataTable = dataSet.Tables[SelectedTableName];
                    }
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
