/*
 * Reads an Excel workbook into DataTables through GALMETRA.Common.Excel, without OLE DB. Every
 * call loads the whole workbook. ReadData picks the selected sheet, or the first one, while
 * ReadDataSet keeps all sheets. SetHeaderColumns takes the column names from the HeaderRow row and
 * drops every row before StartDataRow, and ReadData then applies or clears the column split from
 * the base class. All rows from StartDataRow on are returned, blank ones included.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.Common.Excel;

namespace GALMETRA.DataManagement.DataSourceReader
{
    /// <summary>
    /// Reads data from the worksheets of an Excel workbook.
    /// </summary>
    /// 
    /// <remarks>
    /// If no valid worksheet is selected the first worksheet will be used.
    /// </remarks>
    public class ExcelXLSXReader : DataReader
    {
        public static string NUMBER_OF_ROWS = "NumberOfRows";

        /// <summary>
        /// One-based header row. The StartDataRow and HeaderRow properties below keep the start row
        /// after it.
        /// </summary>
        int m_headerRow = 1;
        public ExcelXLSXReader(String sourceFilePath)
            : base(sourceFilePath)
        {
            m_sourceType = DataReaderTypes.ExcelReader;
        }

        /// <summary>
        /// Loads every sheet and renames columns from each sheet's header row.
        /// </summary>
        public DataSet ReadDataSet()
        {
            // Each sheet is processed on its own but with the same header and start rows, so every
            // sheet gets its own column names.
            DataSet toReturn = GALMETRA.Common.Excel.ExcelReader.ReadFile(m_dataSource);
            foreach (DataTable dt in toReturn.Tables )
            {
                SetHeaderColumns(dt);
            }
            return toReturn;
        }

        protected override void LoadTableNames()
        {
            m_tableNames = GALMETRA.Common.Excel.ExcelReader.ReadSheetNames(m_dataSource);
        }

        public override DataTable ReadData()
        {
            DataTable toReturn = null;
            DataSet workbook = GALMETRA.Common.Excel.ExcelReader.ReadFile(m_dataSource);
            foreach (DataTable dt in workbook.Tables)
            {
                // The sheet name must match exactly, including case.
                if (dt.TableName.Equals(this.SelectedTableName))
                {
                    toReturn = dt;
                    break;
                }
            }
            // With no match, the first sheet in the library's order is used and its name is
            // written back to SelectedTableName. A workbook without sheets gives an empty table,
            // which the header step leaves untouched because it has no columns.
            if (toReturn == null)
            {
                if(workbook.Tables.Count > 0)
                {
                    toReturn = workbook.Tables[0];
                    this.SelectedTableName = toReturn.TableName;
                }
                else
                {
                    toReturn = new DataTable();
                }
            }
            SetHeaderColumns(toReturn);

                #region handle the split field extraction
            if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
            {
                this.RemoveSplitColumns(toReturn);                
            }
            else
            {
                SplitColumnInToOtherColumns(toReturn, this.ColumnToSplit);
            }
            #endregion

            return toReturn;
        }

        /// <summary>
        /// Assuming HeaderRow is the headers. 
        /// </summary>
        /// <param name="dataTable"></param>
        private void SetHeaderColumns(DataTable dataTable)
        {
            List<string> columnsNames = new List<string>();
            // A sheet shorter than HeaderRow takes its header from its last row; for example,
            // HeaderRow 5 on a 3-row sheet uses index 2.
            int headerIndex = Math.Min(HeaderRow, dataTable.Rows.Count) - 1;
            foreach (DataColumn column in dataTable.Columns)
            {
                if (!string.IsNullOrWhiteSpace(dataTable.Rows[headerIndex][column.ColumnName].ToString()))
                {
                    if (!columnsNames.Contains(dataTable.Rows[headerIndex][column.ColumnName].ToString()))
                    {
                        column.ColumnName = dataTable.Rows[headerIndex][column.ColumnName].ToString();
                        columnsNames.Add(dataTable.Rows[headerIndex][column.ColumnName].ToString());
                    }
                    else
                    {
                        // Repeated header texts get _1, _2 and so on, whichever is the first
                        // suffix not yet used.
                        int i = 1;
                        while (columnsNames.Contains(dataTable.Rows[headerIndex][column.ColumnName].ToString() + "_" + i.ToString()))
                        {
                            i++;
                        }
                        column.ColumnName = dataTable.Rows[headerIndex][column.ColumnName].ToString() + "_" + i.ToString();
                        columnsNames.Add(dataTable.Rows[headerIndex][column.ColumnName].ToString() + "_" + i.ToString());
                    }
                }
            }

            //delete columns headers until begining of data

            for (int i = StartDataRow - 2; i >= 0; i--)
            {
                // The table still holds the whole sheet here, so rows 0 to StartDataRow - 2 are
                // removed, header included. For example, with HeaderRow 2 and StartDataRow 4,
                // indexes 2, 1 and 0 are removed and sheet row 4 becomes row 0.
                if (i < dataTable.Rows.Count)
                {
                    dataTable.Rows.RemoveAt(i);
                }
            }
        }

        private SortedList<String, bool> CorrectTableNames(DataTable allWorksheets)
        {
            SortedList<String, bool> toReturn = new SortedList<string, bool>();
            foreach (var worksheet in allWorksheets.Rows)
            {
                var table = ((DataRow)worksheet).Field<string>("TABLE_NAME");

                if (table.EndsWith("$"))
                {
                    toReturn.Add(table.TrimEnd('$'), false);
                }
                else if (table.EndsWith("$'"))
                {
                    toReturn.Add(table.TrimStart('\'').TrimEnd('\'').TrimEnd('$'), true);
                }
            }

            return toReturn;
        }

        private int m_startDataRow = 2;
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
                // A value at or below the header row becomes HeaderRow + 1.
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
            set
            {
                m_headerRow = value;
                // Keeps the start row after the header whenever the header is moved down.
                if (m_startDataRow <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
            }
        }
    }
}
