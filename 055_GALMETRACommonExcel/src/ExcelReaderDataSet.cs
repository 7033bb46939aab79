/*
 * Turns each worksheet of an open spreadsheet package into a DataTable whose cells are all
 * strings. ReadFile makes two passes over each sheet's rows. The first pass sizes the table from
 * the sheet dimension and from the row and cell positions. The second pass writes each cell's
 * text, produced by GetCellText, into a grid prefilled with empty strings. A row or cell without
 * an explicit position takes the one after the previous row or cell.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace GALMETRA.Common.Excel
{
    public partial class ExcelReader
    {
        /// <summary>
        /// Reads every sheet into a table named after it, one string column per sheet column and
        /// one row per sheet row from row 1, so the header row is row 0. The sheet's dimension
        /// sets the size, so a blank sheet ("A1") gives one empty cell.
        /// </summary>
        public static DataSet ReadFile(SpreadsheetDocument spreadsheetDocument)
        {
            var dataSet = new DataSet();
            var workbookPart = spreadsheetDocument.WorkbookPart;
            // A package with no workbook part or no sheet list gives an empty DataSet.
            if (workbookPart?.Workbook?.Sheets == null)
                return dataSet;

            // The shared strings and the cell formats are looked up once for the whole workbook;
            // either can be null.
            var sharedStringTable = workbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault()?.SharedStringTable;
            var cellFormats = workbookPart.WorkbookStylesPart?.Stylesheet?.CellFormats;

            foreach (var sheet in workbookPart.Workbook.Sheets.Elements<Sheet>())
            {
                var table = new DataTable(sheet.Name);
                var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
                var worksheet = worksheetPart.Worksheet;
                // A worksheet without SheetData counts as having no rows.
                var rows = worksheet.GetFirstChild<SheetData>()?.Elements<Row>().ToList() ?? new System.Collections.Generic.List<Row>();

                // Size from the dimension ("A1:D20"), widened by any cell beyond it.
                int columnCount = 0, rowCount = 0;
                var dimension = worksheet.GetFirstChild<SheetDimension>()?.Reference?.Value;
                if (!string.IsNullOrEmpty(dimension))
                {
                    // For "A1:D20" the last reference is "D20". Trimming the trailing digits
                    // leaves "D", so the substring after it is "20" and rowCount is 20. A single
                    // reference "A1" gives one column and one row.
                    var last = dimension.Split(':').Last();
                    columnCount = GetColumnNumberFromCell(last);
                    rowCount = int.Parse(last.Substring(last.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length), CultureInfo.InvariantCulture);
                }
                int nextRow = 1;
                foreach (var row in rows)
                {
                    // The first row without a RowIndex is row 1; each later one is the row after
                    // the previous.
                    int rowIndex = row.RowIndex != null ? (int)row.RowIndex.Value : nextRow;
                    nextRow = rowIndex + 1;
                    rowCount = Math.Max(rowCount, rowIndex);
                    foreach (var cell in row.Elements<Cell>())
                        if (cell.CellReference != null)
                            columnCount = Math.Max(columnCount, GetColumnNumberFromCell(cell.CellReference.Value));
                        else
                            columnCount = Math.Max(columnCount, row.Elements<Cell>().Count());
                }

                // Columns added with a null name get the DataTable default names Column1, Column2
                // and so on.
                for (int c = 0; c < columnCount; c++)
                    table.Columns.Add(null, typeof(string));
                for (int r = 0; r < rowCount; r++)
                {
                    var dataRow = table.NewRow();
                    // Prefilling with empty strings makes gaps in the sheet read as "" rather than
                    // DBNull.
                    for (int c = 0; c < columnCount; c++)
                        dataRow[c] = string.Empty;
                    table.Rows.Add(dataRow);
                }

                // Row numbering restarts here so this pass gives each row the same index the
                // sizing pass gave it.
                nextRow = 1;
                foreach (var row in rows)
                {
                    int rowIndex = row.RowIndex != null ? (int)row.RowIndex.Value : nextRow;
                    nextRow = rowIndex + 1;
                    int nextColumn = 1;
                    foreach (var cell in row.Elements<Cell>())
                    {
                        int column = cell.CellReference != null ? GetColumnNumberFromCell(cell.CellReference.Value) : nextColumn;
                        nextColumn = column + 1;
                        // Rows and columns are 1-based, hence the -1. The first pass sized the
                        // table to cover every position. A cell with no text is stored as "".
                        table.Rows[rowIndex - 1][column - 1] = GetCellText(cell, sharedStringTable, cellFormats) ?? string.Empty;
                    }
                }
                dataSet.Tables.Add(table);
            }
            return dataSet;
        }

        /// <summary>
        /// The text of a cell: shared and inline strings as they are, numbers with a date format
        /// as dates in that format, other values as stored.
        /// </summary>
        private static string GetCellText(Cell cell, SharedStringTable sharedStringTable, CellFormats cellFormats)
        {
            var dataType = cell.DataType?.Value;
            // An inline string keeps its text in the cell itself, so it is read before any
            // CellValue.
            if (dataType == CellValues.InlineString)
                return cell.InlineString?.InnerText;

            var value = cell.CellValue?.Text;
            // A cell with no stored value yields null, which the caller stores as "".
            if (value == null)
                return null;
            if (dataType == CellValues.SharedString)
                return GetSharedString(sharedStringTable, int.Parse(value, CultureInfo.InvariantCulture));
            if (dataType == CellValues.Boolean)
                return value == "1" ? bool.TrueString : bool.FalseString;

            // The style index is checked against the number of formats before ElementAt, so an
            // index out of range falls through to the raw value.
            if (cell.StyleIndex != null && cellFormats != null && cell.StyleIndex.Value < cellFormats.Count())
            {
                var cellFormat = cellFormats.Elements<CellFormat>().ElementAt((int)cell.StyleIndex.Value);
                if (cellFormat.NumberFormatId != null)
                {
                    var format = GetDateTimeFormat(cellFormat.NumberFormatId);
                    // An empty format means the number format is not a date. Otherwise the stored
                    // number is an OLE Automation date, and its fraction is the time of day.
                    if (format != string.Empty && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var oaDate))
                        return DateTime.FromOADate(oaDate).ToString(format);
                }
            }
            // Numbers without a date format, and other cell types, are returned as the stored
            // text.
            return value;
        }
    }
}
