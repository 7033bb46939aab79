/*
 * Reads one table of an Access database through the ACE OLE DB provider into a DataTable. The
 * table list comes from the schema, restricted to user tables. ReadData refreshes that list and
 * picks the selected or first table. It then reads that table with an optional row cap and start
 * offset and applies the base class's empty-row and split-column handling.
 */
namespace GALMETRA.DataManagement.DataSourceReader
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.OleDb;

   /// <summary>
   /// Data source reader for MS Access files.
   /// </summary>
   public class MSAccessReader : DataReader
   {
      #region Constructors
      /// <summary>
      /// Default constructor for this reader.
      /// </summary>
      /// <param name="sourceFilePath">Full path to the MSAccess file.</param>
      public MSAccessReader(string sourceFilePath)
         : base(sourceFilePath)
      {
         this.m_sourceType = Constants.DataReaderTypes.MSAccessReader;
      }
      #endregion Constructors

      #region Methods

      protected override void LoadTableNames()
      {
         this.m_tableNames = new List<string>();

         if (string.IsNullOrWhiteSpace(this.DataSource))
            return;

         using (var DBConn = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.DataSource))
         {
            DBConn.Open();

            // get the data table containg the columns
            DataTable dataTable = DBConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            // The TABLE restriction in the schema query leaves out views and system tables.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
               this.m_tableNames.Add(dataTable.Rows[i]["TABLE_NAME"].ToString());
            }
         }
      }
      public override DataTable ReadData()
      {
         DataTable newDataTable = new DataTable();

         string connectionString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.DataSource;
         string selectSQLFormat = @"SELECT * FROM [{0}]";
         // TOP caps the rows before Fill skips StartDataRow - 1 of them, so MaxRecords 10 with
         // StartDataRow 3 returns at most 8 rows. With no cap, MaxRecords is set to int.MaxValue
         // for Fill.
         if (this.MaxRecords > 0)
            selectSQLFormat = @"SELECT TOP " + this.MaxRecords.ToString() + @" * FROM [{0}]";
         else
            this.MaxRecords = int.MaxValue;

         using (var DBConn = new OleDbConnection(connectionString))
         {
            DBConn.Open();

            // get the data table containg the columns
            DataTable dataTable = DBConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

            this.m_tableNames = new List<string>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
               this.m_tableNames.Add(dataTable.Rows[i]["TABLE_NAME"].ToString());
            }

            // TableNames now wraps the list just built, so it does not call LoadTableNames again.
            if (this.TableNames.Count <= 0)
               return newDataTable;

            // An unset or unknown selection falls back to the first table in schema order.
            if (string.IsNullOrWhiteSpace(this.SelectedTableName) || !this.TableNames.Contains(this.SelectedTableName))
               this.SelectedTableName = this.TableNames[0];

            using (var dataAdapter = new OleDbDataAdapter(String.Format(selectSQLFormat, this.SelectedTableName), DBConn))
            {
               DataSet resultDataSet = new DataSet();

               dataAdapter.Fill(resultDataSet, this.StartDataRow - 1, this.MaxRecords, this.SelectedTableName);

               newDataTable = resultDataSet.Tables[this.SelectedTableName];

            }
            // Column names come from the table's own fields, so no header row is handled here.
            this.RemoveEmptyRows(newDataTable);
            if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
               this.RemoveSplitColumns(newDataTable);
            else
               this.SplitColumnInToOtherColumns(newDataTable, ColumnToSplit);
         }

         return newDataTable;
      }
      #endregion Methods
   }
}
