using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace GALMETRA.DataManagement.DataSourceReader
{
    /// <summary>
    /// Data Reader for ASCII Text Files
    /// </summary>
    /// <seealso cref="DataReader" />
    public class TextDataReader : DataReader
    {
        #region Class Properties

        private readonly string ColumnName = Properties.Resources.ColumnNamePrefix;

        /// <summary>
        /// Gets or sets the delimiters.
        /// </summary>
        /// <value>
        /// The delimiters.
        /// </value>
        public string[] Delimiters { get; set; }


        private int m_headerRow = 1;
        private int m_startDataRow = 2;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextDataReader"/> class.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        public TextDataReader(string sourceFilePath)
            : base(sourceFilePath)
        {
            m_sourceType = Constants.DataReaderTypes.TextReader;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the table names.
        /// </summary>
        protected override void LoadTableNames()
        {
            m_tableNames = new List<string>();
            if (!string.IsNullOrWhiteSpace(DataSource))
            {
                m_tableNames.Add(Path.GetFileNameWithoutExtension(DataSource));
            }
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns>DataTable</returns>
        public override DataTable ReadData()
        {
            var returnedTable = new DataTable();
            returnedTable.TableName = Path.GetFileNameWithoutExtension(DataSource);
            // The file name without its extension is the only table name, and it becomes the
            // selected table.
            m_tableNames = new List<string>();
            m_tableNames.Add(returnedTable.TableName);
            SelectedTableName = returnedTable.TableName;

            List<string> lines = new List<string>();
            // Zero or a negative MaxRecords means no limit and the whole file is read.
            if (MaxRecords <= 0)
            {
                lines = File.ReadAllLines(DataSource, Encoding.GetEncoding("utf-8")).ToList();
            }
            else
            {
                using (var reader = new StreamReader(DataSource, Encoding.GetEncoding("utf-8")))
                {
                    string line = string.Empty;
                    int currentCount = 0;
                    // MaxRecords caps raw lines read, including the header and any lines above the
                    // start row, so a cap of 10 with data starting on row 2 yields at most 9 data
                    // rows.
                    while ( (line = reader.ReadLine()) != null && currentCount < MaxRecords)
                    {
                        lines.Add(line);
                        currentCount++;
                    }
                }
            }

            if (lines.Count <= 0 || lines.Count < HeaderRow)
            {
                return returnedTable;
            }

            //Setup Columns
            var headers = lines[HeaderRow - 1].Split(Delimiters, StringSplitOptions.None);
            foreach (var header in headers)
            {
                var columnName = header;
                // Repeated or blank header names get underscores appended until unique, e.g. a
                // second "Id" becomes "Id_".
                while (returnedTable.Columns.Contains(columnName))
                {
                    columnName += "_"; //To prevent duplicates
                }
                returnedTable.Columns.Add(columnName, typeof(string));
            }

            //Adding Data
            int lineNumber = -1;
            foreach (var line in lines)
            {
                lineNumber++;
                // lineNumber is 0-based while StartDataRow is 1-based, so row 2 starts at index 1.
                if (lineNumber < (StartDataRow - 1))
                {
                    //Skip rows above the data row
                    continue;
                }

                if (string.IsNullOrWhiteSpace(line))
                {
                    continue; //Skip empty rows
                }

                //Convert line into values
                var columns = line.Split(Delimiters, StringSplitOptions.None);
                if (columns.Length <= 0)
                {
                    continue; //Skip just in case
                }

                //Add additional columns just in case
                if (columns.Length > returnedTable.Columns.Count)
                {
                    //Set new columns that have no header
                    for (int j = returnedTable.Columns.Count; j < columns.Length; j++)
                    {
                        returnedTable.Columns.Add(ColumnName + j.ToString());
                    }
                }

                //Add Row
                var row = returnedTable.NewRow();
                // A line with fewer values than columns leaves the remaining cells at their
                // defaults.
                row.ItemArray = columns;
                returnedTable.Rows.Add(row);
            }

            // Accepting changes marks the loaded rows as unchanged, so they do not count as
            // pending edits.
            returnedTable.AcceptChanges();

            //Split Columns
            if (string.IsNullOrWhiteSpace(ColumnToSplit))
            {
                RemoveSplitColumns(returnedTable);
            }
            else
            {
                SplitColumnInToOtherColumns(returnedTable, ColumnToSplit);
            }

            return returnedTable;
        }

        /// <summary>
        /// Gets or sets the start data row.
        /// </summary>
        /// <value>
        /// The start data row.
        /// </value>
        public override int StartDataRow
        {
            get
            {
                // A stored value of zero or less is read back as row 1.
                if (m_startDataRow <= 0)
                {
                    return 1;
                }
                return m_startDataRow;
            }
            set
            {
                // The start row is always kept below the header row, so setting 1 with header 1
                // stores 2.
                if (value <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
                else
                {
                    m_startDataRow = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the header row.
        /// </summary>
        /// <value>
        /// The header row.
        /// </value>
        public override int HeaderRow
        {
            get
            {
                // Rows are 1-based; zero or less reads back as row 1, which ReadData turns into
                // list index 0.
                if (m_headerRow <= 0)
                {
                    return 1;
                }
                return m_headerRow;
            }
            set
            {
                m_headerRow = value;
                // Raising the header row pushes the data start below it, e.g. header 5 with start
                // 3 gives start 6; lowering the header never moves the start back up.
                if (m_startDataRow <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
            }
        }
        #endregion

    }
}
