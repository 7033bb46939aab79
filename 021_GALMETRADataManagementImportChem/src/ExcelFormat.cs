/*
 * Defines the FileFormat base for reading import files, its Excel reader, and FieldMapping, which
 * links a source column to a destination column with key and mandatory flags.
 * ExcelFileFormat.ReadData loads the workbook through a shared Excel reader and drops sheets that
 * hold a single blank cell. It also turns each sheet's first row into column names and strips a
 * trailing $ from table names. SetSelectedDataTable then cleans one chosen table in place: it
 * removes all-blank rows, drops rows before StartRow and trims string cells, in that order.
 * GetDuplicates sorts a table by its key columns and flags each row that is followed by an
 * equal-keyed row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.IO;

using GALMETRA.DataManagement.Data;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    [Serializable()]
    public class ExcelFileFormat : FileFormat
    {
        #region Class Variables
        
        /// <summary>
        /// These four strings are filled by PrepareConnectStrings. The first two open the workbook
        /// without header options; the last two add the HDR setting.
        /// </summary>
        private string m_connStringToGetExcelSheetNames;
        private string m_connStringToGetExcelSheetNames2007;
        private string m_Excel2007ConnectionString;
        private string m_Excel2003ConnectionString;
        #endregion

        #region Private Methods
        private void PrepareConnectStrings()
        {
            // IMEX=1 is carried inside the HDR value. The extended properties therefore read, for
            // example, Excel 8.0;HDR=YES;IMEX=1;.
            string hdr = "NO;IMEX=1";
            if (this.UseFirstRowAsHeader) 
                hdr = "YES;IMEX=1;";
            m_connStringToGetExcelSheetNames = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileName + ";Extended Properties=Excel 8.0;";
            m_connStringToGetExcelSheetNames2007 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Extended Properties=Excel 8.0;";
            m_Excel2007ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Extended Properties=\"Excel 8.0;HDR=" + hdr + "\"";
            m_Excel2003ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileName + ";Extended Properties=\"Excel 8.0;HDR=" + hdr + "\"";

        }

        /// <summary>
        /// The comparison is case-sensitive, so a file ending in .XLSX gives false.
        /// </summary>
        private bool IsExcelFile2007()
        {
            return Path.GetExtension(FileName).Equals(".xlsx");
        }
        /// <summary>
        /// Tries the ACE provider first and falls back to Jet 4.0 on any failure. If both fail, the
        /// second error is wrapped in an exception carrying the resource message. The connection
        /// argument is replaced rather than reused.
        /// </summary>
        private OleDbConnection OpenConnection(OleDbConnection connection)
        {
            string hdr = this.UseFirstRowAsHeader ? "YES" : "NO";
            try
            {
                connection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Extended Properties=\"Excel 12.0;HDR= "+ hdr +";IMEX=1\"");
                connection.Open();
            }
            catch
            {
                try
                {
                    connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileName + ";Extended Properties=\"Excel 8.0;HDR=" + hdr + ";IMEX=1\"");
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new Exception(Properties.Resources.ExcelConnectionError, ex);
                }
            }
            return connection;
        }
        #endregion

        public override DataSet ReadData()
        {
            DataSet retVal = new DataSet();

            if (string.IsNullOrWhiteSpace(FileName))
                return retVal;
            try
            {
                retVal = GALMETRA.Common.Excel.ExcelReader.ReadFile(FileName);
                foreach (DataTable table in retVal.Tables.Cast<DataTable>().ToList())
                {
                    // A sheet with one row and one blank cell is treated as empty and removed. The
                    // loop iterates over a copied list, so tables can be removed while it runs.
                    if (table.Rows.Count == 1 && table.Columns.Count == 1 && table.Rows[0][0].ToString() == string.Empty)
                    {
                        retVal.Tables.Remove(table);
                        continue;
                    }
                    if (table.Rows.Count == 0)
                        continue;
                    foreach (DataColumn tcol in table.Columns)
                    {
                        // Dots in header text become #, so station.name becomes station#name, the
                        // column name that GetListOfStations reads for station tables. A blank
                        // header keeps the reader's own column name.
                        string header = table.Rows[0][tcol]?.ToString().Replace('.', '#');
                        if (!string.IsNullOrEmpty(header))
                            tcol.ColumnName = header;

                        // A name with more than one # keeps only the part from the first # onward;
                        // for example, a#b#c becomes #b#c.
                        if (tcol.ColumnName.Count(oo => oo.Equals('#')) > 1)
                            tcol.ColumnName = tcol.ColumnName.Substring(tcol.ColumnName.IndexOf('#'));

                    }
                    // The first row has been used for the column names, so it is removed and only
                    // data rows remain.
                    table.Rows.RemoveAt(0);
                }
                

            }
            catch (Exception)
            {
                throw;
            }
            foreach (DataTable t in retVal.Tables)
            {
                // Strips a trailing $ from table names; for example, Data$ becomes Data.
                if (t.TableName.EndsWith("$"))
                    t.TableName = t.TableName.Substring(0, t.TableName.Length - 1);
            }
            return retVal;
        }

        /// <summary>
        /// Lists the sheet names through Open XML, skipping sheets named exactly MetaData or
        /// ListData. The document is opened with write access, so a read-only or locked file cannot
        /// be opened here.
        /// </summary>
        private List<string> GetExcelSheetNames(string excelFile)
        {
            List<string> retVal = new List<string>();

            using (SpreadsheetDocument document = SpreadsheetDocument.Open(excelFile, true))
            {
                foreach (var item in document.WorkbookPart.Workbook.Sheets)
                {
                    Sheet thisSheet = (Sheet)item;
                    if (thisSheet.Name.Equals("MetaData") || thisSheet.Name.Equals("ListData"))
                        continue;
                    retVal.Add(thisSheet.Name);
                }
            }
            return retVal;
        }

    }

    /// <summary>
    /// Holds one source-to-destination column pairing. DataFormat uses its flags: IsPK for key
    /// lists, and IsMandatory together with UseField and IsIdentity for the mandatory-field checks.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("SourceColumnName = {SourceColumnName}")]
    public class FieldMapping
    {
        public bool IsPK { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsForeignKey { get; set; }

        public bool UseField { get; set; }

        public string SourceColumnName { get; set; }
        public DataType SourceType { get; set; }

        public string DestinationColumnName { get; set; }
        public DataType DestinationType { get; set; }

        public bool IsStationFK { get; set; }
    }

    [Serializable()]
    public abstract class FileFormat
    {
        public string FileName { get; set; }
        public bool UseFirstRowAsHeader { get; set; }
        public virtual bool IsWebSource { get { return false; } }

        /// <summary>
        /// This is set only through SetSelectedDataTable, which cleans the passed table in place
        /// rather than a copy.
        /// </summary>
        public DataTable SelectedDataTable { get; private set; }
        public enum FileType
        {
            Unknown,
            Text,
            Excel,
            Access,
            Json
        }

        /// <summary>
        /// Matches against the lower-cased extension by substring, so .xls, .xlsx and .xlsm all map
        /// to Excel. Path.GetExtension includes the leading dot.
        /// </summary>
        public static FileType GetFileType(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            if (ext.ToLower().Contains(".xls"))
                return FileType.Excel;
            if (ext.ToLower().Contains(".mdb") || ext.ToLower().Contains(".accdb"))
                return FileType.Access;
            if (ext.ToLower().Contains(".csv") || ext.ToLower().Contains(".txt"))
                return FileType.Text;
            if (ext.ToLower().Contains(".json"))
                return FileType.Json;
            return FileType.Unknown;
        }
        /// <summary>
        /// The 1-based row where data begins. SetSelectedDataTable drops the rows before it.
        /// </summary>
        public int StartRow
        {
            get { return m_startRow; }
            set { m_startRow = value; }
        }
        public System.Globalization.CultureInfo SourceCulture { get; set; }=System.Globalization.CultureInfo.CurrentCulture;

        public abstract DataSet ReadData();
        private int m_startRow = 1;

        /// <summary>
        /// Order matters: empty rows are removed before the leading rows, so StartRow counts only
        /// non-empty rows. For StartRow 3 the loop removes index 1 and then index 0, going
        /// backwards so each index still points at the intended row. A StartRow of 1 or less
        /// removes nothing.
        /// </summary>
        public void SetSelectedDataTable(DataTable selectedTable)
        {
            SelectedDataTable = selectedTable;
            RemoveEmptyRows();
            for (int i = StartRow - 2; i>-1;i--)
            {
                SelectedDataTable.Rows.RemoveAt(i);
            }

            RemoveSpacesFromStringFieldValues();
        }

        /// <summary>
        /// Trims every cell in string-typed columns. A DBNull cell becomes an empty string, because
        /// DBNull's ToString is empty.
        /// </summary>
        private void RemoveSpacesFromStringFieldValues()
        {
            foreach (DataRow dataRow in SelectedDataTable.Rows)
            {
                foreach (DataColumn col in SelectedDataTable.Columns)
                {
                    if (typeof(string).Equals(col.DataType))
                    {
                        dataRow[col] = dataRow[col].ToString().Trim();
                    }
                }
            }
        }

        /// <summary>
        /// A row is collected when the text of every cell is empty, and the scan of a row stops at
        /// its first non-empty cell. Rows are removed only after the scan, since removing them
        /// during the foreach would break the enumerator.
        /// </summary>
        void RemoveEmptyRows()
        {
            List<DataRow> EmptyRows = new List<DataRow>();
            bool flag = false;
            foreach (DataRow row in SelectedDataTable.Rows)
            {
                foreach (DataColumn col in SelectedDataTable.Columns)
                {
                    if (row[col].ToString().Equals(string.Empty))
                        flag = true;
                    else
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                    EmptyRows.Add(row);
            }
            foreach (DataRow dr in EmptyRows)
            {
                SelectedDataTable.Rows.Remove(dr);
            }
        }

        public object DeepClone()
        {
            return ObjectCopier.Clone(this);
        }

        /// <summary>
        /// Adds a bool column named NewDuplicationColumnFlagName and sorts the rows by the key
        /// columns. A row is set true when the next row in sort order has equal keys, ignoring
        /// case. Example: sorted keys X, X, Y give true, false, false, so the last row of each
        /// group stays false. A null key column throws MandatoryFieldsNotMappedException.
        /// </summary>
        public DataTable GetDuplicates(DataTable tbl
            , DataColumn[] keyColumns, string NewDuplicationColumnFlagName)
        {
            tbl.Columns.Add(NewDuplicationColumnFlagName, typeof(bool));
            // The sort string starts with a space and joins column names with commas, and the
            // trailing comma is then cut. For example, Station and Name give " Station,Name".
            string sortingString = " ";
            foreach (DataColumn dc in keyColumns)
            {
                if(dc==null)
                    throw new MandatoryFieldsNotMappedException();
                sortingString += dc.ColumnName + ",";
            }
            sortingString = sortingString.Substring(0, sortingString.Length - 1);
            DataRow[] sortedRows = tbl.Select("", sortingString);
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                sortedRows[i][NewDuplicationColumnFlagName] = false;
                DataRow[] workingRows = FindDups(sortedRows, i, keyColumns);

                if (workingRows.Length != 0)
                {
                    foreach (DataRow dr in workingRows)
                    {
                        sortedRows[i][NewDuplicationColumnFlagName] = true;
                    }
                }

            }
            tbl.AcceptChanges();
            return tbl;
        }

        /// <summary>
        /// Collects the rows after sourceNdx that match it, stopping at the first mismatch. This
        /// relies on the rows being sorted, which keeps equal keys adjacent.
        /// </summary>
        private DataRow[] FindDups(DataRow[] tblrows, int sourceNdx, DataColumn[] keyColumns)
        {
            ArrayList retArr = new ArrayList();
            
            try
            {
                for (int ndx = sourceNdx + 1; ndx < tblrows.Length; ndx++)
                {
                    if (!IsDup(tblrows[sourceNdx], tblrows[ndx], keyColumns))
                        break;
                    else
                    {
                        retArr.Add(tblrows[ndx]);
                    }
                }
            }
            catch (Exception)
            {
                retArr = null;
            }
            
            return (DataRow[])retArr.ToArray(typeof(DataRow));
        }

        /// <summary>
        /// Returns true only when every key column matches, ignoring case. If any key column is
        /// blank on both rows, the pair is not a duplicate, even when the other keys match.
        /// </summary>
        private bool IsDup(DataRow sourceRow, DataRow targetRow, DataColumn[] keyColumns)
        {
            bool retVal = true;
            string dsRow; 
            string dtRow;
            for (int column = 0; column < keyColumns.Length; column++)
            {
                dsRow = sourceRow[keyColumns[column].ColumnName].ToString();
                dtRow = targetRow[keyColumns[column].ColumnName].ToString();
                if (dsRow == "" && dtRow == "")
                {
                    return false;
                }
                retVal = retVal && String.Compare(sourceRow[keyColumns[column].ColumnName].ToString(),
                                                   targetRow[keyColumns[column].ColumnName].ToString(),
                                                   true) == 0;
                if (!retVal)
                    break;
            }

            return retVal;
        }

    }
}
