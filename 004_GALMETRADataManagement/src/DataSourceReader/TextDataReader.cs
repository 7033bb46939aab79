/*
 * Reads a delimited text file into a DataTable named after the file without its extension, which
 * is also the only table name. ReadData takes up to MaxRecords lines as UTF-8 and builds string
 * columns from the header line split on Delimiters. Each non-blank line from StartDataRow on
 * becomes a row, and extra columns are added when a line has more values than headers. HeaderRow
 * and StartDataRow are 1-based and kept so that the data always starts after the header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public class TextDataReader : DataReader
    {
        /// <summary>
        /// Prefix for the columns added when a data line has more values than the header; the
        /// column index is appended to it.
        /// </summary>
        private readonly string ColumnName = Core.Properties.Resources.ColumnNamePrefix;

        /// <summary>
        /// Passed to string.Split with no options, so consecutive delimiters give empty values
        /// instead of being merged.
        /// </summary>
        public string[] Delimiters { get; set; }

        public TextDataReader(string sourceFilePath) : base(sourceFilePath)
        {
            this.m_sourceType = DataReaderTypes.TextReader;
        }

        #region Overrides of DataReader

        protected override void LoadTableNames()
        {
            m_tableNames = new List<string>();
            if (!string.IsNullOrWhiteSpace(DataSource))
            {
                m_tableNames.Add(Path.GetFileNameWithoutExtension(DataSource));
            }
        }

        public override DataTable ReadData()
        {
            DataTable dataTable = new DataTable();
            dataTable.TableName = Path.GetFileNameWithoutExtension(DataSource);
            m_tableNames = new List<string>();
            m_tableNames.Add(dataTable.TableName);
            SelectedTableName = dataTable.TableName;


            List<string> lines = new List<string>();

            // MaxRecords counts file lines with the header included: MaxRecords 10, HeaderRow 1
            // and StartDataRow 2 give at most 9 data rows.
            if (MaxRecords > 0)
            {
                using (StreamReader sr = new StreamReader(DataSource, Encoding.GetEncoding("utf-8")))
                {
                    string line = string.Empty;
                    int i = 0;
                    while ((line = sr.ReadLine()) != null && i < MaxRecords)
                    {
                        lines.Add(line);
                        i++;
                    }
                }
            }
            else
            {
                lines = File.ReadAllLines(DataSource, Encoding.GetEncoding("utf-8")).ToList(); //we read all the lines!!!
            }

            // A file with fewer lines than the header row number gives a named table with no
            // columns.
            if (lines.Count <= 0 || lines.Count < HeaderRow)
            {
                return dataTable;
            }
            //header
            foreach (var item in lines[this.HeaderRow - 1].Split(Delimiters, StringSplitOptions.None))
            {
                string hItem = item;
                // Repeated header names get underscores until they are unique: "A", "A", "A"
                // become "A", "A_", "A__".
                while (dataTable.Columns.Contains(hItem))
                {
                    hItem += "_";
                }
                dataTable.Columns.Add(hItem, typeof(string));
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // Lines before StartDataRow are skipped, including the header and any lines
                // between it and the data.
                if (i >= this.StartDataRow - 1)
                {
                    var line = lines[i];
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    string[] values = line.Split(Delimiters, StringSplitOptions.None);
                    if (values.Length < 1)
                    {
                        continue;
                    }
                    // With 3 header columns and a line of 5 values, columns prefix3 and prefix4
                    // are added, and rows already loaded hold nulls in them.
                    if (values.Length > dataTable.Columns.Count)
                    {
                        for (int j = dataTable.Columns.Count; j < values.Length; j++)
                        {
                            dataTable.Columns.Add(ColumnName + j.ToString());
                        }
                    }
                    DataRow row = dataTable.NewRow();
                    // The split values fill the columns in order, all as strings.
                    row.ItemArray = values;
                    dataTable.Rows.Add(row);
                }
            }
            // Marks the loaded rows as unchanged, so the table starts with no pending edits.
            dataTable.AcceptChanges();

            if (string.IsNullOrWhiteSpace(ColumnToSplit))
            {
                RemoveSplitColumns(dataTable);
            }
            else
            {
                SplitColumnInToOtherColumns(dataTable, ColumnToSplit);
            }

            return dataTable;
        }

        int m_headerRow = 1;
        /// <summary>
        /// The getter reads a non-positive start as 1; the setter moves a start at or above the
        /// header just past it, so with header 2, setting 1 stores 3.
        /// </summary>
        public override int StartDataRow
        {
            get
            {
                if (m_startDataRow <= 0)
                {
                    return 1;
                }
                return m_startDataRow;
            }
            set
            {
                if (value <= this.m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
                else
                {
                    m_startDataRow = value;
                }
            }
        }

        int m_startDataRow = 2;
        public override int HeaderRow
        {
            get
            {
                if (m_headerRow <= 0)
                {
                    return 1;
                }
                return m_headerRow;
            }
            // Raising the header pushes the start row along: setting the header to 3 while start
            // is 2 stores start 4.
            set
            {
                m_headerRow = value;
                if (m_startDataRow <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
            }
        }

        #endregion
    }
}
