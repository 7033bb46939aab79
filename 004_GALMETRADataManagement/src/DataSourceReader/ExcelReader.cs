/*
 * Reads one worksheet of an Excel workbook into a DataTable, or reads only the column headers of
 * every sheet into a DataSet. Files ending in .xlsx or .xlsm are loaded whole through
 * GALMETRA.Common.Excel. Other files are opened through OLE DB, trying the ACE provider first and
 * then Jet. Both paths build a schema-like table of sheet names, which CorrectTableNames turns
 * into a sorted name list. Rows are then read from HeaderRow on; SetHeaderColumns promotes the
 * first of them to column names and drops rows before StartDataRow. ReadData then removes blank
 * rows and applies or clears the column split from the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.Common;
using GALMETRA.Common.Excel;

namespace GALMETRA.DataManagement.DataSourceReader
{
    /// <summary>
    /// Reads data using oledb from the specified worksheet.
    /// </summary>
    /// 
    /// <remarks>
    /// If no valid worksheet is selected the first worksheet will be used.
    /// </remarks>
    public class ExcelReader : DataReader
    {
        /// <summary>
        /// Key of the ExtendedProperties entry in which ReadDataSetStructure stores the row count
        /// of each sheet.
        /// </summary>
        public static string NUMBER_OF_ROWS = "NumberOfRows";

        /// <summary>
        /// One-based header row. This class keeps its own header and start-row fields and does not
        /// use the base class field.
        /// </summary>
        int m_headerRow = 1;
        public ExcelReader(String sourceFilePath)
            : base(sourceFilePath)
        {
            m_sourceType = DataReaderTypes.ExcelReader;
        }

        protected override void LoadTableNames()
        {
            DataTable allWorksheets = null;
            OleDbConnection connection = null;

            m_tableNames = new List<string>();
            try
            {
                if (IsOpenXmlWorkbook)
                {
                    // The common library returns the sheet names directly, so the $ trimming below
                    // only runs for OLE DB.
                    m_tableNames = GALMETRA.Common.Excel.ExcelReader.ReadSheetNames(m_dataSource);
                    return;
                }
                connection = OpenConnection(connection);
                allWorksheets = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
                {
                    return;
                }

                foreach (var worksheet in allWorksheets.Rows)
                {
                    var table = ((DataRow)worksheet).Field<string>("TABLE_NAME");

                    // The OLE DB schema lists worksheets as name$, and names that need quoting as
                    // 'name$'. Both forms are reduced to the bare name; any other entry is
                    // skipped.
                    if (table.EndsWith("$"))
                    {
                        m_tableNames.Add(table.TrimEnd('$'));
                    }
                    else if (table.EndsWith("$'"))
                    {
                        m_tableNames.Add(table.TrimStart('\'').TrimEnd('\'').TrimEnd('$'));
                    }
                }

            }
            finally
            {

                // This runs on every path, including the early returns, so any connection that was
                // opened is closed and disposed.
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }

                if (allWorksheets != null)
                {
                    allWorksheets.Dispose();
                }
            }
        }

        public override DataTable ReadData()
        {
            DataTable toReturn = new DataTable();

            #region Validate connection

            // An empty or whitespace source path gives an empty table without opening the file.
            if (String.IsNullOrEmpty(m_dataSource.Trim()))
            {
                return toReturn;
            }

            #endregion

            DataTable allWorksheets = null;
            OleDbConnection connection = null;

            // The name list is rebuilt from the sheets just read and replaces any list cached by
            // TableNames.
            m_tableNames = new List<string>();
            DataSet workbook;
            try
            {
                allWorksheets = OpenWorksheets(ref connection, out workbook);

                if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
                {
                    return toReturn;
                }

                // Maps each bare sheet name to whether the OLE DB query must quote it.
                SortedList<string, bool> tables = CorrectTableNames(allWorksheets);


                m_tableNames = new List<string>(tables.Keys);

                if (m_tableNames.Count <= 0)
                {
                    return toReturn;
                }

                // A zero or negative limit means no limit. The value is written back to
                // MaxRecords, so later calls see int.MaxValue.
                if (MaxRecords <= 0)
                {
                    MaxRecords = int.MaxValue;
                }

                // The fallback is the first name in sorted key order, which need not be the first
                // sheet of the workbook. The chosen name is written back to SelectedTableName.
                if (string.IsNullOrWhiteSpace(SelectedTableName) || !m_tableNames.Contains(SelectedTableName))
                {
                    SelectedTableName = tables.Keys[0];
                }

                #region Build sql

                // A sheet is queried as [name$], or as ['name$'] when the schema listed it quoted.
                // This SQL is only used on the OLE DB path.
                string sql = "Select * from [" + SelectedTableName + "$]";

                if (tables[SelectedTableName])
                {
                    sql = "Select * from ['" + SelectedTableName + "$']";
                }

                #endregion

                #region Fetch Data

                // Both paths start at the zero-based record HeaderRow - 1, so the header arrives
                // as the first row and counts against MaxRecords. For example, with HeaderRow 3
                // and MaxRecords 10, sheet rows 3 to 12 are read, leaving at most 9 data rows, and
                // fewer if StartDataRow skips more.
                if (workbook != null)
                {
                    toReturn = FillFromWorkbook(workbook, HeaderRow - 1, MaxRecords, SelectedTableName);
                    SetHeaderColumns(ref toReturn);
                }
                else using (OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connection))
                {
                    DataSet ds = new DataSet();
                    adapter.Fill(ds, HeaderRow - 1, MaxRecords, SelectedTableName);
                    toReturn = ds.Tables[SelectedTableName];
                    SetHeaderColumns(ref toReturn);
                }

                #endregion

                #region remove empty rows
                // Blank rows are removed after the header is promoted, so empty rows between the
                // header and the data do not reach the caller.
                RemoveEmptyRows(toReturn);
                #endregion


                #region handle the split field extraction
                // With no split column set, any columns carrying the names from an earlier split
                // are removed and the table is returned. The finally block still runs.
                if (string.IsNullOrWhiteSpace(this.ColumnToSplit))
                {
                    this.RemoveSplitColumns(toReturn);
                    return toReturn;
                }

                SplitColumnInToOtherColumns(toReturn, this.ColumnToSplit);
                #endregion


            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }

                if (allWorksheets != null)
                {
                    allWorksheets.Dispose();
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Builds one table per sheet that holds only column names. Each sheet is read for a single
        /// record starting at its header row, and that record becomes the column names. The setters
        /// keep StartDataRow past HeaderRow, so the record is then removed. The row count of the
        /// sheet is stored under NUMBER_OF_ROWS.
        /// </summary>
        public DataSet ReadDataSetStructure()
        {
            DataSet toReturn = new DataSet();

            #region Validate connection

            if (String.IsNullOrEmpty(m_dataSource.Trim()))
            {
                return toReturn;
            }

            #endregion

            DataTable allWorksheets = null;
            OleDbConnection connection = null;
            m_tableNames = new List<string>();
            DataSet workbook;
            try
            {
                allWorksheets = OpenWorksheets(ref connection, out workbook);

                if (allWorksheets == null || allWorksheets.Rows.Count <= 0)
                {
                    return toReturn;
                }

                SortedList<string, bool> tables = CorrectTableNames(allWorksheets);
                m_tableNames = new List<string>(tables.Keys);

                if (m_tableNames.Count <= 0)
                {
                    return toReturn;
                }

                // Index i into the sorted keys also matches the order in which tables are added to
                // toReturn. The OLE DB branch relies on this when it reads Tables[i].
                for (int i = 0; i < tables.Count; i++)
                {

                    string tableName = tables.Keys[i];
                    string sql = "Select * from [" + tableName + "$]";

                    if (tables.Values[i])
                    {
                        sql = "Select * from ['" + tableName + "$']";
                    }

                    if (workbook != null)
                    {
                        // This count covers every row the library read for the sheet, header
                        // included. Math.Min makes a sheet shorter than HeaderRow use its last
                        // row. An empty sheet gives a start of -1, which FillFromWorkbook turns
                        // into zero rows.
                        int rows = workbook.Tables[tableName].Rows.Count;
                        DataTable sheet = FillFromWorkbook(workbook, Math.Min(HeaderRow, rows) - 1, 1, tableName);
                        // The sheet is added before its columns are renamed. SetHeaderColumns
                        // changes the same object, so the table already in the DataSet gets the
                        // new names.
                        sheet.ExtendedProperties.Add(NUMBER_OF_ROWS, rows);
                        toReturn.Tables.Add(sheet);
                        SetHeaderColumns(ref sheet);
                        continue;
                    }

                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connection))
                    {
                        // Turns the query into Select count(*) from [name$]. Because the
                        // connection uses HDR=NO, this counts every row, header included.
                        string sqlCount = sql.Replace("*", "count(*)");
                        int totalRows = GetNumberOfRecords(connection, sqlCount);
                        int headerRow = this.HeaderRow;
                        // For sheets shorter than the header row the last row is used as header;
                        // a zero count keeps the configured header row.
                        if (totalRows < this.HeaderRow && totalRows > 0)
                        {
                            headerRow = totalRows;
                        }
                        // Reads one record, starting at the header row, into a table named after
                        // the sheet.
                        adapter.Fill(toReturn, headerRow - 1, 1, tableName);

                        DataTable dt = toReturn.Tables[i];
                        dt.ExtendedProperties.Add(NUMBER_OF_ROWS, totalRows);
                        SetHeaderColumns(ref dt);
                    }
                }

            }
            finally
            {

                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }

                if (allWorksheets != null)
                {
                    allWorksheets.Dispose();
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Returns 0 when the count query fails, after logging the error. The caller then keeps the
        /// configured header row.
        /// </summary>
        private static int GetNumberOfRecords(OleDbConnection connection, string sql)
        {
            int toReturn = 0;
            try
            {
                using (OleDbCommand cmd = new OleDbCommand(sql, connection))
                {
                    toReturn = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return toReturn;
        }

        /// <summary>
        /// Assuming first row is the headers. 
        /// </summary>
        /// <param name="dataTable"></param>
        private void SetHeaderColumns(ref DataTable dataTable)
        {
            // Holds the names already given in this pass. The first row names each column; a blank
            // header cell leaves the provider's column name in place.
            List<string> columnsNames = new List<string>();
            if (dataTable.Rows.Count == 0)
            {
                return;
            }
            foreach (DataColumn column in dataTable.Columns)
            {
                if (!string.IsNullOrWhiteSpace(dataTable.Rows[0][column.ColumnName].ToString()))
                {
                    if (!columnsNames.Contains(dataTable.Rows[0][column.ColumnName].ToString()))
                    {
                        column.ColumnName = dataTable.Rows[0][column.ColumnName].ToString();
                        columnsNames.Add(dataTable.Rows[0][column.ColumnName].ToString());
                    }
                    else
                    {
                        // A repeated header gets the first free numeric suffix. For example, three
                        // columns headed Depth become Depth, Depth_1 and Depth_2.
                        int i = 1;
                        while (columnsNames.Contains(dataTable.Rows[0][column.ColumnName].ToString() + "_" + i.ToString()))
                        {
                            i++;
                        }
                        column.ColumnName = dataTable.Rows[0][column.ColumnName].ToString() + "_" + i.ToString();
                        columnsNames.Add(dataTable.Rows[0][column.ColumnName].ToString() + "_" + i.ToString());
                    }
                }
            }

            //delete columns headers until begining of data
            
            for (int i = StartDataRow - HeaderRow - 1; i >= 0; i--)
            {
                // Row 0 is the header row, so rows 0 to StartDataRow - HeaderRow - 1 are removed,
                // going downwards so the indexes stay valid. For example, with HeaderRow 3 and
                // StartDataRow 5, rows 1 and 0 are removed and sheet row 5 becomes the first row.
                if (i < dataTable.Rows.Count)
                {
                    dataTable.Rows.RemoveAt(i);
                }
            }
        }
        
        /// <summary>
        /// A sheet name that occurs twice after trimming makes SortedList.Add throw
        /// ArgumentException. The key order comes from the default string comparer, not from the
        /// workbook.
        /// </summary>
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
                // A value at or below the header row moves the start to the row after it; for
                // example, with HeaderRow 1, setting 1 stores 2.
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
                // Moving the header down pushes the start row along: HeaderRow 3 with a start of 2
                // gives a start of 4. A start row already past the header is kept.
                if (m_startDataRow <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
            }
        }

        /// <summary>
        /// Mono has no OLE DB providers: .xlsx and .xlsm workbooks are read through
        /// GALMETRA.Common.Excel, as the chemical-data import does, and .xls through OLE DB.
        /// </summary>
        private bool IsOpenXmlWorkbook
        {
            get
            {
                // Only the extension is checked, without regard to case, so Book.XLSX also goes
                // through the common library.
                string extension = Path.GetExtension(m_dataSource).ToLowerInvariant();
                return extension == ".xlsx" || extension == ".xlsm";
            }
        }

        /// <summary>
        /// The worksheets as the OLE DB schema lists them. An .xlsx or .xlsm workbook is read whole
        /// into workbook instead, and no connection is opened.
        /// </summary>
        private DataTable OpenWorksheets(ref OleDbConnection connection, out DataSet workbook)
        {
            // workbook stays null on the OLE DB path; the callers test it to choose between
            // FillFromWorkbook and the adapter.
            workbook = null;
            if (IsOpenXmlWorkbook)
            {
                workbook = GALMETRA.Common.Excel.ExcelReader.ReadFile(m_dataSource);
                return GetWorksheetNames(workbook);
            }
            connection = OpenConnection(connection);
            return connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
        }

        /// <summary>
        /// The sheet names of a workbook as the OLE DB schema gives them: TABLE_NAME ending in "$".
        /// </summary>
        private static DataTable GetWorksheetNames(DataSet workbook)
        {
            DataTable worksheets = new DataTable();
            worksheets.Columns.Add("TABLE_NAME", typeof(string));
            foreach (DataTable sheet in workbook.Tables)
            {
                // Appending $ makes CorrectTableNames accept every sheet as an unquoted name.
                worksheets.Rows.Add(sheet.TableName + "$");
            }
            return worksheets;
        }

        /// <summary>
        /// What the OLE DB adapter's Fill(dataSet, startRecord, maxRecords, tableName) gives: at most
        /// maxRecords rows of the sheet from the zero-based startRecord on.
        /// </summary>
        private static DataTable FillFromWorkbook(DataSet workbook, int startRecord, int maxRecords, string tableName)
        {
            DataTable sheet = workbook.Tables[tableName];
            // Clone copies the columns but no rows, so the library's table is left unchanged.
            DataTable table = sheet.Clone();
            // Copies rows from startRecord on until maxRecords rows have been taken. For example,
            // startRecord 2 and maxRecords 3 on a 10-row sheet copy rows 2, 3 and 4. A negative
            // start begins at row 0 but still counts from startRecord, so -1 with maxRecords 1
            // copies nothing.
            for (int i = Math.Max(startRecord, 0); i < sheet.Rows.Count && i - startRecord < maxRecords; i++)
            {
                table.ImportRow(sheet.Rows[i]);
            }
            return table;
        }

        /// <summary>
        /// Opens a connection to the workbook, falling back to the Jet provider if the ACE provider fails.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private OleDbConnection OpenConnection(OleDbConnection connection)
        {
            try
            {
                // HDR=NO makes the provider return the header row as data, which SetHeaderColumns
                // relies on. The Jet fallback uses the Excel 8.0 format with the same settings.
                connection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + m_dataSource + ";Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\"");
                connection.Open();
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.LogException(ex, "Failed reading excel using Provider=Microsoft.ACE.OLEDB.12.0");
                    connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + m_dataSource + ";Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1\"");
                    connection.Open();
                }
                catch (Exception ex1)
                {
                    Logger.LogException(ex1, "Failed also reading excel using Provider=Microsoft.Jet.OLEDB.4.0");
                    // When both providers fail, the Jet error is wrapped in a FormatException
                    // whose resource message names the file.
                    throw new FormatException(string.Format(Resources.ExcelConnectionError, m_dataSource), ex1);
                }
            }

            return connection;
        }
    }
}
