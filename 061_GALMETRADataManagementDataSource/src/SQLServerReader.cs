/*
 * Reads one table of a SQL Server database, using DataSource as the connection string. Names come
 * from the Tables schema collection, sorted by TABLE_NAME. ReadData rebuilds that list and picks
 * the selected or first table. It looks up the table's schema in the same sorted rows, queries it
 * as [schema].[name] with an optional TOP and start offset, then handles the split column. Unlike
 * the OLE DB readers, it does not remove empty rows.
 */
namespace GALMETRA.DataManagement.DataSourceReader
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Data source reader for SQL Server databases.
    /// </summary>
    public class SQLServerReader : DataReader
    {
        #region Constructors
        /// <summary>
        /// Default constructor for this reader.
        /// </summary>
        /// <param name="sourceFilePath">Connection string to the SQL Server database.</param>
        public SQLServerReader(string sourceFilePath)
            : base(sourceFilePath)
        {
            this.m_sourceType = Constants.DataReaderTypes.SQLServerReader;
        }
        #endregion Constructors

        #region Methods

        protected override void LoadTableNames()
        {
            this.m_tableNames = new List<string>();

            if (string.IsNullOrWhiteSpace(this.DataSource))
                return;

            using (SqlConnection connection = new SqlConnection(this.DataSource))
            {
                connection.Open();

                // Get and sort records by Table Name
                DataTable dataTable = connection.GetSchema("Tables");
                // Sorting through DefaultView and copying with ToTable keeps the names in
                // alphabetical order.
                dataTable.DefaultView.Sort = "TABLE_NAME";
                foreach (DataRow dataRow in dataTable.DefaultView.ToTable().Rows)
                {
                    this.m_tableNames.Add(dataRow["TABLE_NAME"].ToString());
                }
            }
        }

        public override DataTable ReadData()
        {
            DataTable dataTable = new DataTable();

            string selectSQLFormat = @"SELECT * FROM [{0}]";
            // TOP caps the rows before Fill skips StartDataRow - 1 of them: MaxRecords 5 with
            // StartDataRow 2 gives at most 4 rows. With no cap, MaxRecords becomes int.MaxValue
            // for Fill.
            if (this.MaxRecords > 0)
                selectSQLFormat = @"SELECT TOP " + this.MaxRecords.ToString() + @" * FROM [{0}]";
            else
                this.MaxRecords = int.MaxValue;

            using (SqlConnection connection = new SqlConnection(DataSource))
            {
                connection.Open();

                // Get and sort records by Table Name
                DataTable schemaTable = connection.GetSchema("Tables");
                schemaTable.DefaultView.Sort = "TABLE_NAME";
                DataTable sortedSchemaTable = schemaTable.DefaultView.ToTable();

                this.m_tableNames = new List<string>();
                foreach (DataRow dataRow in sortedSchemaTable.Rows)
                {
                    this.m_tableNames.Add(dataRow["TABLE_NAME"].ToString());
                }

                // TableNames wraps the list just built, so LoadTableNames is not called again.
                if (this.TableNames.Count <= 0)
                    return dataTable;

                // An unset or unknown selection falls back to the alphabetically first table. When
                // two schemas hold tables with the same name, IndexOf below finds the first one,
                // so that table's schema is used.
                if (string.IsNullOrWhiteSpace(this.SelectedTableName) || !this.TableNames.Contains(this.SelectedTableName))
                    this.SelectedTableName = this.TableNames[0];

                // The names list follows the sorted schema rows, so its index gives the table's schema.
                string tableSchema = sortedSchemaTable.Rows[this.TableNames.IndexOf(this.SelectedTableName)]["TABLE_SCHEMA"].ToString();
                // A ] inside a name is doubled so it cannot end the bracketed identifier early.
                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(string.Format(selectSQLFormat, tableSchema.Replace("]", "]]") + "].[" + this.SelectedTableName.Replace("]", "]]")), connection))
                {
                    DataSet resultDataSet = new DataSet();

                    // Fill names the result table after SelectedTableName, which is how the next
                    // line finds it.
                    dataAdapter.Fill(resultDataSet, this.StartDataRow - 1, this.MaxRecords, this.SelectedTableName);

                    dataTable = resultDataSet.Tables[this.SelectedTableName];
                }
                if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
                    this.RemoveSplitColumns(dataTable);
                else
                    this.SplitColumnInToOtherColumns(dataTable, ColumnToSplit);
            }
            return dataTable;
        }

        #endregion Methods
    }
}
