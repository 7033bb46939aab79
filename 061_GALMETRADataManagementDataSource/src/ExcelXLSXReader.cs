namespace GALMETRA.DataManagement.DataSourceReader
{
   using System.Collections.Generic;
   using System.Data;

   using GALMETRA.Common.Excel;

   /// <summary>
   /// Implemetation for reading Excel data source files
   /// </summary>
   public class ExcelXLSXReader : DataReader
   {
      #region Fields
      /// <summary>
      /// Same one-based defaults and header and data-start rules as ExcelReader.
      /// </summary>
      private int m_headerRow = 1;
      private int m_startDataRow = 2;
      public static string NUMBER_OF_ROWS = "NumberOfRows";
      #endregion -------------------------------------------------------- Fields

      #region Constructors
      /// <summary>
      /// Default constructor for this reader.
      /// </summary>
      /// <param name="sourceFilePath">Full path to the Excel file.</param>
      public ExcelXLSXReader(string sourceFilePath)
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
            // Keeps the data start below the stored header value; for example header 3 with value
            // 1 stores 4.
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
            if (this.m_headerRow <= 0)
               return 1;
            return this.m_headerRow;
         }
         set
         {
            this.m_headerRow = value;
            if (this.m_startDataRow <= this.m_headerRow)
               this.m_startDataRow = this.m_headerRow + 1;
         }
      }

      #endregion Properties

      #region Methods

      protected override void LoadTableNames()
      {
         // Uses the workbook's sheet order, whereas ReadData falls back to the first table
         // returned by ReadFile.
         this.m_tableNames = GALMETRA.Common.Excel.ExcelReader.ReadSheetNames(this.m_dataSource);
      }

      /// <summary>
      /// Reads the content of the given file and return a DataSet with all the contect.
      /// If forceFirstRowAsHeader is set to false, the database parser of the System.Data
      /// will try to guess the first row. 
      /// </summary>
      /// <returns>A complete DataSet.</returns>
      public override DataTable ReadData()
      {
         DataTable dataTable = null;

         // Loads every sheet of the workbook even though only one table is returned.
         DataSet dataSet = GALMETRA.Common.Excel.ExcelReader.ReadFile(this.m_dataSource);

         // get the requested table or the first one
         foreach (DataTable currentDataTable in dataSet.Tables)
         {
            // Exact, case-sensitive match; a null SelectedTableName never matches, so the first
            // table is used.
            if (currentDataTable.TableName.Equals(this.SelectedTableName))
            {
               dataTable = currentDataTable;
               break;
            }
         }
         if (dataTable == null)
         {
            if (dataSet.Tables.Count > 0)
            {
               dataTable = dataSet.Tables[0];
               this.SelectedTableName = dataTable.TableName;
            }
            else
               dataTable = new DataTable();
         }
         // With no tables the new empty DataTable has no rows, so Rows[0] in SetHeaderColumns
         // throws.
         this.SetHeaderColumns(ref dataTable);

         if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
            this.RemoveSplitColumns(dataTable);
         else
            this.SplitColumnInToOtherColumns(dataTable, ColumnToSplit);


         return dataTable;
      }

      /// <summary>
      /// Takes the names from the HeaderRow row of the loaded sheet (the last row if the sheet is
      /// shorter) and removes every row above StartDataRow.
      /// </summary>
      private void SetHeaderColumns(ref DataTable dataTable)
      {
         var columnNames = new List<string>();
         int header = System.Math.Min(this.HeaderRow, dataTable.Rows.Count) - 1;

         // Use the values of the header row as column names
         foreach (DataColumn column in dataTable.Columns)
         {
            if (string.IsNullOrWhiteSpace(dataTable.Rows[header][column.ColumnName].ToString()))
               continue;

            if (!columnNames.Contains(dataTable.Rows[header][column.ColumnName].ToString()))
            {
               column.ColumnName = dataTable.Rows[header][column.ColumnName].ToString();
               columnNames.Add(dataTable.Rows[header][column.ColumnName].ToString());
            }
            else
            {
               int counter = 1;
               while (columnNames.Contains(dataTable.Rows[header][column.ColumnName].ToString() + "_" + counter.ToString()))
                  counter++;

               column.ColumnName = dataTable.Rows[header][column.ColumnName].ToString() + "_" + counter.ToString();
               columnNames.Add(dataTable.Rows[header][column.ColumnName].ToString() + "_" + counter.ToString());
            }
         }

         // Removes the rows above the data, the header among them; for example header 3 and start 4
         // removes indexes 0 to 2.
         for (int i = this.StartDataRow - 2; i >= 0; i--)
         {
            if (i >= dataTable.Rows.Count)
               continue;
            dataTable.Rows.RemoveAt(i);
         }
      }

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

      #endregion Methods
   }
}
