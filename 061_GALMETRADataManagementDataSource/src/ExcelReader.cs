/*
 * Reads Excel workbooks through OLE DB. It tries the ACE provider first and the Jet provider
 * second, with HDR=NO so the header row arrives as ordinary data. ReadData fills one sheet
 * starting at HeaderRow. SetHeaderColumns then turns that first row into column names and drops
 * the rows before StartDataRow, and the base class removes empty rows and handles the split
 * column. ReadDataSetStructure does the same for every sheet but keeps only the column names,
 * storing each sheet's row count in an extended property. Every public entry opens and disposes
 * its own connection and rebuilds m_tableNames from the schema's sheet list.
 */
namespace GALMETRA.DataManagement.DataSourceReader
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.OleDb;
   using System.Linq;

   using GALMETRA.Common;
   using GALMETRA.DataManagement.DataSourceReader.Properties;

   /// <summary>
   /// Implemetation for reading Excel data source files
   /// </summary>
   public class ExcelReader : DataReader
   {
      #region Fields
      /// <summary>
      /// These shadow the base class's private row fields. The overridden properties below read and
      /// write only these, and they keep the data row after the header.
      /// </summary>
      private int m_headerRow = 1;
      private int m_startDataRow = 2;
      /// <summary>
      /// Key of the ExtendedProperties entry that ReadDataSetStructure puts on each table. It holds
      /// the count(*) result for that sheet.
      /// </summary>
      public static string NUMBER_OF_ROWS = "NumberOfRows";
      #endregion -------------------------------------------------------- Fields

      #region Constructors
      /// <summary>
      /// Default constructor for this reader.
      /// </summary>
      /// <param name="sourceFilePath">Full path to the Excel file.</param>
      public ExcelReader(string sourceFilePath)
             : base(sourceFilePath)
      {
         this.m_sourceType = Constants.DataReaderTypes.ExcelReader;
      }
      #endregion -------------------------------------------------------- Constructors

      #region Properties
      /// <summary>
      /// Gets or sets the start data row number (1 is default).
      /// </summary>
      public override int StartDataRow
      {
         get
         {
            if (this.m_startDataRow <= 0)
               return 1;
            else
               return this.m_startDataRow;
         }
         set
         {
            // Compares against the raw header field, so a start at or above the header is moved
            // just past it: with header 3, setting 2 stores 4.
            if (value <= this.m_headerRow)
               this.m_startDataRow = this.m_headerRow + 1;
            else
               this.m_startDataRow = value;
         }
      }

      /// <summary>
      /// Gets or sets the header row number.
      /// </summary>
      public override int HeaderRow
      {
         get
         {
            // A zero or negative header reads as 1, so the Fill offset HeaderRow - 1 in the
            // readers never goes below zero.
            if (this.m_headerRow <= 0)
               return 1;
            return this.m_headerRow;
         }
         set
         {
            this.m_headerRow = value;
            // Raising the header pushes the start along: start 2 with the header set to 5 becomes
            // 6. A lower header leaves the start where it is.
            if (this.m_startDataRow <= this.m_headerRow)
               this.m_startDataRow = this.m_headerRow + 1;
         }
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Lists sheet names in the order the provider returns them, unlike ReadData, which uses
      /// sorted names.
      /// </summary>
      protected override void LoadTableNames()
      {
         DataTable allWorksheets = null;
         OleDbConnection excelConnection = null;

         // Assigned before the connection opens, so if opening throws the list stays empty and the
         // TableNames getter will not call this again.
         this.m_tableNames = new List<string>();

         try
         {
            excelConnection = OpenConnection(excelConnection);

            allWorksheets = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

            if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
               return;

            string tableName;
            foreach (var row in allWorksheets.Rows)
            {
               tableName = ((DataRow)row).Field<string>("TABLE_NAME");
               // Sheet entries end in $. Names the provider quotes end in $' and lose both the
               // quotes and the $. Any other schema entry is skipped.
               if (tableName.EndsWith("$"))
                  this.m_tableNames.Add(tableName.TrimEnd('$'));
               else if (tableName.EndsWith("$'"))
                  this.m_tableNames.Add(tableName.TrimStart('\'').TrimEnd('\'').TrimEnd('$'));
            }
         }
         finally
         {
            // Runs on every exit, including the early return and a failed open, in which case
            // excelConnection is still null.
            if (excelConnection != null)
            {
               if (excelConnection.State != ConnectionState.Closed)
                  excelConnection.Close();
               excelConnection.Dispose();
            }
            if (allWorksheets != null)
               allWorksheets.Dispose();
         }
      }
      /// <summary>
      /// /// Reads the content of the given file and return a DataSet with all the contect.
      /// If forceFirstRowAsHeader is set to false, the database parser of the System.Data
      /// will try to guess the first row. 
      /// </summary>
      /// <returns>A complete DataSet.</returns>
      public override DataTable ReadData()
      {
         DataTable newDataTable = new DataTable();

         // An empty or blank path yields an empty table without touching the provider.
         if (string.IsNullOrEmpty(this.m_dataSource.Trim()))
            return newDataTable;

         DataTable allWorksheets = null;
         OleDbConnection excelConnection = null;
         // Reset here so that a failed open leaves an empty list rather than the names from an
         // earlier read.
         this.m_tableNames = new List<string>();

         try
         {
            excelConnection = OpenConnection(excelConnection);

            allWorksheets = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

            if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
               return newDataTable;

            // Sorted sheet names, each paired with a flag telling whether the sheet needs the
            // quoted ['name$'] form.
            var sortedTableNames = this.CorrectTableNames(allWorksheets);
            this.m_tableNames = new List<string>(sortedTableNames.Keys);

            if (this.m_tableNames.Count <= 0)
               return newDataTable;

            // Set the correct MaxRecords if not set
            if (this.MaxRecords <= 0)
               this.MaxRecords = int.MaxValue;

            // Read selected table or 1st one in the list
            if (string.IsNullOrWhiteSpace(this.SelectedTableName) || !this.m_tableNames.Contains(this.SelectedTableName))
               this.SelectedTableName = sortedTableNames.Keys[0];

            // Get the first table (this.SelectedTable)
            string selectStrtSQLStatement = "Select * from [" + this.SelectedTableName + "$]";
            // Quoted sheets keep their quotes inside the brackets, as the schema listed them.
            if (sortedTableNames[this.SelectedTableName])
               selectStrtSQLStatement = "Select * from ['" + this.SelectedTableName + "$']";

            using (var dataAdapter = new OleDbDataAdapter(selectStrtSQLStatement, excelConnection))
            {
               DataSet allDataSets = new DataSet();

               // With HDR=NO every row comes back as data, so skipping HeaderRow - 1 records makes
               // row 0 the header. MaxRecords counts from there, so the header and the rows before
               // StartDataRow use part of it: header 2, start 4 and MaxRecords 10 read sheet rows
               // 2 to 11 and keep 8 data rows.
               dataAdapter.Fill(allDataSets, this.HeaderRow - 1, this.MaxRecords, this.SelectedTableName);
               newDataTable = allDataSets.Tables[this.SelectedTableName];
               this.SetHeaderColumns(ref newDataTable);
            }
            // Runs after the header rows are removed, so only data rows are checked for emptiness.
            this.RemoveEmptyRows(newDataTable);
            // With no split column, this removes any columns left by an earlier split on this
            // reader, whose names the base class remembers.
            if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
               this.RemoveSplitColumns(newDataTable);
            else
               this.SplitColumnInToOtherColumns(newDataTable, ColumnToSplit);
         }
         finally
         {
            if (excelConnection != null)
            {
               if (excelConnection.State != ConnectionState.Closed)
                  excelConnection.Close();
               excelConnection.Dispose();
            }
            if (allWorksheets != null)
               allWorksheets.Dispose();
         }

         return newDataTable;
      }

      /// <summary>
      /// Builds one table per sheet, in sorted name order. Each table holds only the renamed
      /// columns, and its count(*) result is stored under NUMBER_OF_ROWS.
      /// </summary>
      public DataSet ReadDataSetStructure()
      {
         DataSet newDataSet = new DataSet();

         if (string.IsNullOrEmpty(this.m_dataSource.Trim()))
            return newDataSet;

         DataTable allWorksheets = null;
         OleDbConnection excelConnection = null;
         this.m_tableNames = new List<string>();

         try
         {
            excelConnection = OpenConnection(excelConnection);

            allWorksheets = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

            if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
               return newDataSet;

            var tableNames = this.CorrectTableNames(allWorksheets);
            this.m_tableNames = new List<string>(tableNames.Keys);
            if (this.m_tableNames.Count <= 0)
               return newDataSet;

            for (int i = 0; i < tableNames.Count; i++)
            {
               var tableName = tableNames.Keys[i];
               string selectStrtSQLStatement = "Select * from [" + tableName + "$]";

               // Quoted sheets need the ['name$'] form here too.
               if (tableNames.Values[i])
                  selectStrtSQLStatement = "Select * from ['" + tableName + "$']";

               using (var dataAdapter = new OleDbDataAdapter(selectStrtSQLStatement, excelConnection))
               {
                  // Turns Select * into Select count(*) on the same sheet. Since HDR=NO, the count
                  // includes the header row and any rows above it.
                  string buff = selectStrtSQLStatement.Replace("*", "count(*)");
                  // get number of records
                  var totalRecords = GetNumberOfRecords(excelConnection, buff);

                  // Check if the selected header row exceeds the total number of records in the excel
                  var rowFirstRow = this.HeaderRow;
                  // Clamps the header to the last row so the one-row fill still returns something
                  // when the header lies past the end; a zero count keeps the configured header row.
                  if (totalRecords < this.HeaderRow && totalRecords > 0)
                     rowFirstRow = totalRecords;

                  // Reads a single record at the header position, so the table starts with just
                  // the header row.
                  dataAdapter.Fill(newDataSet, rowFirstRow - 1, 1, tableName);

                  // Fill adds one new table per sheet in loop order, so index i is the table just
                  // filled.
                  var dataTable = newDataSet.Tables[i];

                  dataTable.ExtendedProperties.Add(ExcelReader.NUMBER_OF_ROWS, totalRecords);
                  // With the usual settings this also removes the header row, leaving only column
                  // names: header 1 and start 2 remove index 0.
                  this.SetHeaderColumns(ref dataTable);
               }
            }
         }
         finally
         {
            if (excelConnection != null)
            {
               if (excelConnection.State != ConnectionState.Closed)
                  excelConnection.Close();
               excelConnection.Dispose();
            }
            if (allWorksheets != null)
               allWorksheets.Dispose();
         }

         return newDataSet;
      }

      /// <summary>
      /// Returns 0 instead of throwing when the count query fails, after logging the error.
      /// ReadDataSetStructure then keeps the configured header row.
      /// </summary>
      private static int GetNumberOfRecords(OleDbConnection connection, string sql)
      {
         int records = 0;
         try
         {
            using (var command = new OleDbCommand(sql, connection))
            {
               // Total number of records
               records = Convert.ToInt32(command.ExecuteScalar());
            }
         }
         catch (Exception ex)
         {
            Logger.LogException(ex);
         }

         return records;
      }

      /// <summary>
      /// Row 0 must be the header row; a table with no rows is left as it is. Blank header
      /// cells keep their default column names.
      /// </summary>
      private void SetHeaderColumns(ref DataTable dataTable)
      {
         var columnNames = new List<string>();
         if (dataTable.Rows.Count == 0)
            return;

         // Use the values of the header row as column names
         foreach (DataColumn column in dataTable.Columns)
         {
            if (string.IsNullOrWhiteSpace(dataTable.Rows[0][column.ColumnName].ToString()))
               continue;

            if (!columnNames.Contains(dataTable.Rows[0][column.ColumnName].ToString()))
            {
               column.ColumnName = dataTable.Rows[0][column.ColumnName].ToString();
               // After the rename, the cell is looked up by its new name, which still points at
               // the same column, so the list records the header text itself.
               columnNames.Add(dataTable.Rows[0][column.ColumnName].ToString());
            }
            else
            {
               // A repeated header gets the lowest free suffix: a third Depth column becomes
               // Depth_2 when Depth and Depth_1 are already taken.
               int counter = 1;
               while (columnNames.Contains(dataTable.Rows[0][column.ColumnName].ToString() + "_" + counter.ToString()))
                  counter++;

               column.ColumnName = dataTable.Rows[0][column.ColumnName].ToString() + "_" + counter.ToString();
               columnNames.Add(dataTable.Rows[0][column.ColumnName].ToString() + "_" + counter.ToString());
            }
         }

         // Drops the header row and any rows between it and StartDataRow. It counts down so that
         // removals don't shift indexes still to be visited: header 2 and start 5 remove indexes
         // 2, 1 and 0.
         for (int i = this.StartDataRow - this.HeaderRow - 1; i >= 0; i--)
         {
            // Skips indexes past the end when the sheet has fewer rows than that gap.
            if (i >= dataTable.Rows.Count)
               continue;
            dataTable.Rows.RemoveAt(i);
         }
      }

      /// <summary>
      /// The bool marks names the provider quoted. SortedList.Add throws if two schema entries
      /// reduce to the same name.
      /// </summary>
      private SortedList<string, bool> CorrectTableNames(DataTable allWorksheets)
      {
         SortedList<string, bool> sortedTableNames = new SortedList<string, bool>();

         string tableName;
         foreach (var row in allWorksheets.Rows)
         {
            tableName = ((DataRow)row).Field<string>("TABLE_NAME");
            if (tableName.EndsWith("$"))
               sortedTableNames.Add(tableName.TrimEnd('$'), false);
            else if (tableName.EndsWith("$'"))
               sortedTableNames.Add(tableName.TrimStart('\'').TrimEnd('\'').TrimEnd('$'), true);
         }

         return sortedTableNames;
      }

      /// <summary>
      /// The incoming argument is replaced, not reused; the caller gets back whichever provider's
      /// connection opened.
      /// </summary>
      private OleDbConnection OpenConnection(OleDbConnection connection)
      {
         try
         {
            // Connect to the new Excel format (2007 and upwards)
            connection = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.m_dataSource + @";Extended Properties=""Excel 12.0;HDR=NO;IMEX=1""");
            connection.Open();
         }
         catch (Exception ex)
         {
            try
            {
               Logger.LogException(ex, "Failed reading excel using Provider=Microsoft.ACE.OLEDB.12.0");
               // Falls back to the Jet provider with the Excel 8.0 format, keeping the same HDR=NO
               // and IMEX=1 settings.
               connection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.m_dataSource + @";Extended Properties=""Excel 8.0;HDR=NO;IMEX=1""");
               connection.Open();
            }
            catch (Exception e2)
            {
               Logger.LogException(e2, "Failed also reading excel using Provider=Microsoft.Jet.OLEDB.4.0");
               // When both providers fail, the caller gets a FormatException naming the file,
               // wrapping the Jet error.
               throw new FormatException(String.Format(Properties.Resources.ExcelConnectionError, this.m_dataSource), e2);
            }
         }
         return connection;
      }
      #endregion Methods
   }
}
