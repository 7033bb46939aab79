namespace GALMETRA.DataManagement.DataSourceReader
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;

   using System.Data;

   /// <summary>
   /// General data reader. It must be implemented and only configure the Read method depending on the type of the source file.
   /// </summary>
   public abstract class DataReader : IDataReader
   {
      #region Fields
      /// <summary>
      /// Set by each derived constructor; Type returns whatever value it holds here.
      /// </summary>
      protected Constants.DataReaderTypes m_sourceType;
      protected string m_dataSource;
      /// <summary>
      /// Base default of 1; ExcelReader and ExcelXLSXReader keep their own copy starting at 2 and
      /// never read this one.
      /// </summary>
      private int m_startDataRow = 1;
      protected List<string> m_tableNames;
      private string m_splitStringColumnName = "";
      private string m_splitNumericColumnName = "";
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DataReader"/> class.
      /// </summary>
      /// <param name="dataSource">The source file path.</param>
      public DataReader(string dataSource)
      {
         this.m_dataSource = dataSource;
      }
      #endregion Constructors

      #region Properties
      /// <summary>
      /// Gets the full source file path.
      /// </summary>
      public string DataSource
      {
         get
         {
            return this.m_dataSource;
         }
      }

      /// <summary>
      /// Gets the type of the reader.
      /// </summary>
      public Constants.DataReaderTypes Type
      {
         get
         {
            return this.m_sourceType;
         }
      }

      /// <summary>
      /// Gets or sets the start data row number (1 is default).
      /// </summary>
      public virtual int StartDataRow
      {
         get
         {
            // Zero or negative values read back as 1, so callers can pass StartDataRow - 1 as a
            // zero-based skip without going below zero.
            if (this.m_startDataRow <= 0)
               return 1;
            else
               return this.m_startDataRow;
         }
         set
         {
            this.m_startDataRow = value;
         }
      }

      /// <summary>
      /// Gets or sets the header row number (0 means no header row).
      /// </summary>
      public virtual int HeaderRow
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the column to split into a string and a number (by default the string and number part of this column will replace the original one).
      /// </summary>
      public string ColumnToSplit
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the maximum number of records to read.
      /// </summary>
      public int MaxRecords
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the selected table.
      /// </summary>
      public string SelectedTableName
      {
         get;
         set;
      }

      /// <summary>
      /// Gets all the table names in the source file
      /// </summary>
      public ReadOnlyCollection<string> TableNames
      {
         get
         {
            // Loaded lazily on first access; ReadData in every reader replaces this list, so the
            // names reflect the last read.
            if (this.m_tableNames == null)
               this.LoadTableNames();

            // Wraps the current list; a later ReadData assigns a new list, so an earlier wrapper
            // keeps showing the older names.
            return new ReadOnlyCollection<string>(this.m_tableNames);
         }
      }


      #endregion Properties

      #region Methods

      /// <summary>
      /// /// Different Excel formats can have up to 1048576 rows. IMEX=1 tag may change numeric cell values if there are
      /// string values present in the column. So instead of having the numeric cell content empty the IMEX=1 tag converts
      /// it to string and leaved it untouched in DataTable rows
      /// </summary>
      /// <param name="dataTable">The Sheet DataTable</param>
      protected void RemoveEmptyRows(DataTable dataTable)
      {
         // A null table is ignored so callers can pass an adapter result without checking it
         // first.
         if (dataTable == null)
            return;

         // Walks backwards so that deleting a row does not shift the indexes still to be visited.
         for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
         {
            var row = dataTable.Rows[i];
            var rowItems = string.Empty;
            foreach (DataColumn column in dataTable.Columns)
            {
               // Concatenates every cell's text; DBNull adds nothing, so a row of nulls and blanks
               // yields an empty or whitespace string.
               rowItems += row[column];
            }

            if (string.IsNullOrWhiteSpace(rowItems))
               row.Delete();
         }

         // Commits the deletions so deleted rows leave Rows and Rows.Count matches the visible
         // rows.
         dataTable.AcceptChanges();
      }

      /// <summary>
      /// Adds a text column and a numeric column derived from fieldName, each row parsed into its
      /// string and number parts; the source column is kept.
      /// </summary>
      protected void SplitColumnInToOtherColumns(DataTable dataTable, string fieldName)
      {
         if (dataTable == null || dataTable.Rows.Count <= 0)
            return;

         // Throws only when rows exist; an empty or null table returns before the column check.
         if (!dataTable.Columns.Contains(fieldName))
            throw new ArgumentException(string.Format(Properties.Resources.msgErrorFieldDoesNotExistsOnTable, fieldName, dataTable.TableName));

         // Removes the columns left by an earlier split, using the names stored then, before the
         // names are rebuilt for this field.
         RemoveSplitColumns(dataTable);

         m_splitStringColumnName = fieldName + Properties.Resources.ColumnComplementNameQualifier;
         m_splitNumericColumnName = fieldName + Properties.Resources.ColumnComplementNameValue;

         // Both names are kept in fields so RemoveSplitColumns and ColumnIsSplit can find the
         // added columns later.
         dataTable.Columns.Add(m_splitStringColumnName, typeof(string));
         dataTable.Columns.Add(m_splitNumericColumnName, typeof(double));

         string stringPart;
         double? numericPart;
         foreach (DataRow dataRow in dataTable.Rows)
         {
            EDDTemplate.StringParser.ParseStringIntoStringAndNumber(dataRow[fieldName]?.ToString(), out stringPart, out numericPart);
            dataRow[m_splitStringColumnName] = stringPart;
            // A part with no number is stored as DBNull, because a double column cannot hold null.
            if (numericPart.HasValue)
               dataRow[m_splitNumericColumnName] = numericPart;
            else
               dataRow[m_splitNumericColumnName] = DBNull.Value;
         }

         dataTable.AcceptChanges();
      }

      /// <summary>
      /// Uses the names from the last split; before any split they are empty strings, which no
      /// column normally has.
      /// </summary>
      protected void RemoveSplitColumns(DataTable dataTable)
      {
         if (dataTable == null)
            return;

         if (dataTable.Columns.Contains(m_splitStringColumnName))
            dataTable.Columns.Remove(m_splitStringColumnName);
         if (dataTable.Columns.Contains(m_splitNumericColumnName))
            dataTable.Columns.Remove(m_splitNumericColumnName);
      }

      /// <summary>
      /// Throws on a null columnName; compares against both names from the last split, ordinal and
      /// case-sensitive.
      /// </summary>
      public bool ColumnIsSplit(string columnName)
      {
         if (columnName.Equals(m_splitNumericColumnName))
            return true;
         if (columnName.Equals(m_splitStringColumnName))
            return true;

         return false;
      }

      protected abstract void LoadTableNames();
      #endregion Methods

      #region IDataReader Members
      public abstract DataTable ReadData();
      #endregion IDataReader Members
   }
}
