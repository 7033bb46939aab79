/*
 * Fills an existing Open XML spreadsheet template with a DataTable and named placeholder values,
 * and can copy or delete worksheets in such a file. ExportTableData finds the start cell from a
 * placeholder, writes a header row and then one sheet row per data row, and finally swaps every
 * placeholder for its value in cells and in drawing text. Cell writes go through GetCell, which
 * finds or creates rows and cells in sorted order. Text values go into the shared string table and
 * are referred to by their position in it. CopySheet sets the static tableId before
 * FixupTableParts reads it, so those two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using System.ComponentModel;

namespace PrintReady.Util
{
    public static class ExcelUtil
    {

        /// <summary>
        /// Opens the file for editing and returns early only on cancellation. Otherwise the
        /// placeholders are replaced whether or not the sheet has a DataTable.
        /// </summary>
        public static void ExportTableData(string tempFilePath, DataSheet dataSheet, BackgroundWorker backgroundWorker = null)
        {
            using (SpreadsheetDocument spreadsheet = SpreadsheetDocument.Open(tempFilePath, true))
            {
                if (dataSheet.DataTable != null)
                {
                    // Replacing the start marker with an empty string clears it and yields its
                    // cell reference. When no cell holds the marker the result is null and the
                    // table starts at A1.
                    string headerCoord = ReplaceCellPlaceholder(spreadsheet, dataSheet.SheetName, dataSheet.BeginningRowPlaceholder, "");
                    int startingColumn = 1;
                    uint startingRow = 1;
                    if (headerCoord != null)
                    {
                        startingRow = GetRowNumber(headerCoord);
                        startingColumn = GetColumnNumber(headerCoord);
                    }
                    // See what column(s) are numeric
                    bool[] numericColumns = new bool[dataSheet.DataTable.Columns.Count];
                    bool[] isDateColumn = new bool[dataSheet.DataTable.Columns.Count];

                    foreach (DataColumn col in dataSheet.DataTable.Columns)
                    {
                        // Only the integer and floating types listed in IsNumeric count as
                        // numeric. Other columns are written as shared strings.
                        numericColumns[dataSheet.DataTable.Columns.IndexOf(col)] = IsNumeric(col.DataType);
                        isDateColumn[dataSheet.DataTable.Columns.IndexOf(col)] = (col.DataType == typeof(DateTime));
                        // With the marker at B5, the column at index 1 gets header cell C5 (1 + 2
                        // = 3 = C).
                        string cr = GetColumnLetterFromNumber(dataSheet.DataTable.Columns.IndexOf(col) + startingColumn) + startingRow.ToString();
                        UpdateCellValue(spreadsheet, dataSheet.SheetName, cr, col.ColumnName);
                    }

                    // Data rows begin one row below the header row.
                    startingRow++;
                    // The date style is resolved once and then used for every date cell.
                    UInt32Value dateStyleIndex = GetDateStyleIndex(spreadsheet);
                    var wsPart = GetWorksheetPart(spreadsheet, dataSheet.SheetName);
                    // The step is one hundredth of the row count. For 200 rows it is 2, so reports
                    // come near rows 2, 4 and 6. For 50 rows it is 0.5, so nearly every row
                    // reports.
                    float currentPercent = dataSheet.DataTable.Rows.Count / 100f;
                    float percent = currentPercent;
                    uint rowCounter = 0;
                    CellUpdater updater = new CellUpdater(wsPart, spreadsheet);
                    foreach (DataRow row in dataSheet.DataTable.Rows)
                    {
                        if (backgroundWorker != null)
                        {
                            if (backgroundWorker.CancellationPending) return;

                            // Reports progress to the worker at every 1% of the exported rows.
                            if (rowCounter >= percent)
                            {
                                backgroundWorker.ReportProgress((int)((Convert.ToDouble(rowCounter) / Convert.ToDouble(dataSheet.DataTable.Rows.Count)) * 100));

                                // Moves the threshold up in whole steps until it reaches the
                                // current row. With a step of 2 at row 3, the threshold goes from
                                // 2 to 4.
                                while (rowCounter > percent)
                                {
                                    percent += currentPercent;
                                }
                            }
                        }
                        // A deleted row's values can't be read, so it is skipped. rowCounter still
                        // advances, so its sheet row stays blank.
                        if (row.RowState != DataRowState.Deleted)
                        {
                            var tableCols = row.Table.Columns.Count;

                            for (int i = 0; i < tableCols; i++)
                            {
                                // With the header on row 5, startingRow is 6 here, so the first
                                // data row (rowCounter 0) lands on sheet row 6.
                                var finalRowCount = rowCounter + startingRow;
                                string cr = GetColumnLetterFromNumber(i + startingColumn) + finalRowCount.ToString();
                                // Null and DBNull values are not written, so the template's cell
                                // content at that spot is kept.
                                if (row[i] != null)
                                {
                                    if (row[i] != DBNull.Value)
                                        updater.UpdateCell(cr, row[i].ToString(), numericColumns[i], isDateColumn[i], dateStyleIndex);
                                }
                            }
                        }
                        rowCounter++;
                    }
                    // Saves the worksheet once, after all rows have been written through the
                    // CellUpdater.
                    wsPart.Worksheet.Save();
                }
                ReplaceAllPlaceholders(spreadsheet, dataSheet);
            }
        }

        /// <summary>
        /// Finds the sheet by exact name. First throws when there is no match, and that is turned
        /// into an ArgumentException naming the sheet.
        /// </summary>
        public static WorksheetPart GetWorksheetPart(SpreadsheetDocument spreadsheet, string sheetName)
        {
            Sheet sheet;
            WorksheetPart worksheetPart;
            try
            {
                sheet = spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Where(s => sheetName.Equals(s.Name.Value)).First();
                worksheetPart = (WorksheetPart)spreadsheet.WorkbookPart.GetPartById(sheet.Id);
            }
            catch (InvalidOperationException exception)
            {
                throw new System.ArgumentException("The sheet \"" + sheetName + "\" does not exist in the workbook.", exception);
            }
            return worksheetPart;
        }

        /// <summary>
        /// Creates the shared string part and table when they are missing, then scans the items in
        /// order. On a match, index is that item's position. Otherwise index equals the item count,
        /// which is the position the next appended item will get.
        /// </summary>
        public static bool GetSharedStringItemIndex(SpreadsheetDocument spreadsheet, string stringVal, out int index)
        {
            SharedStringTablePart sharedString;
            if (spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
                sharedString = spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
            else
                sharedString = spreadsheet.WorkbookPart.AddNewPart<SharedStringTablePart>();

            if (sharedString.SharedStringTable == null)
                sharedString.SharedStringTable = new SharedStringTable();

            index = 0;
            foreach (SharedStringItem item in sharedString.SharedStringTable.Elements<SharedStringItem>())
            {
                // Compares InnerText, so an item made of several formatted runs matches on its
                // joined text.
                if (item.InnerText.Equals(stringVal))
                    return true;
                index++;
            }

            return false;
        }

        public static bool IsNumeric(Type columnType)
        {
            if (columnType == typeof(float) ||
                columnType == typeof(double) ||
                columnType == typeof(decimal) ||
                columnType == typeof(byte) ||
                columnType == typeof(sbyte) ||
                columnType == typeof(short) ||
                columnType == typeof(int) ||
                columnType == typeof(long) ||
                columnType == typeof(ushort) ||
                columnType == typeof(uint) ||
                columnType == typeof(ulong))
                return true;

            return false;
        }

        /// <summary>
        /// For each placeholder, replaces it in cells first and then in the text runs of the
        /// sheet's drawings, such as text boxes.
        /// </summary>
        public static void ReplaceAllPlaceholders(SpreadsheetDocument spreadsheet, PrintReadySheet sheet)
        {
            if (sheet.Placeholders == null)
                return;
            foreach (Placeholder placeholder in sheet.Placeholders)
            {
                ReplaceCellPlaceholder(spreadsheet, sheet.SheetName, placeholder.Name, placeholder.Value);

                // The worksheet part is looked up again for each placeholder, so an unknown sheet
                // name throws on the first one.
                WorksheetPart ws = GetWorksheetPart(spreadsheet, sheet.SheetName);
                if (ws.DrawingsPart != null && ws.DrawingsPart.WorksheetDrawing != null)
                {
                    WorksheetDrawing drawing = ws.DrawingsPart.WorksheetDrawing;
                    foreach (var draw in drawing.Descendants<DocumentFormat.OpenXml.Drawing.Paragraph>())
                    {
                        foreach (var run in draw.Descendants<DocumentFormat.OpenXml.Drawing.Run>())
                        {
                            // Matching happens inside a single run. A name whose text is split
                            // across two runs is left unchanged.
                            if (run.Text.Text.Contains(placeholder.Name))
                                run.Text.Text = run.Text.Text.Replace(placeholder.Name, placeholder.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the shared string index of the placeholder, then looks for cells of shared-string
        /// type whose value is that index. It returns the reference of the last cell replaced, or
        /// null when the placeholder string isn't in the table or no cell uses it.
        /// </summary>
        public static string ReplaceCellPlaceholder(SpreadsheetDocument spreadsheet, string sheetName, string placeholder, string replaceString)
        {
            string newKey = null;
            int index;

            if (GetSharedStringItemIndex(spreadsheet, placeholder, out index))
            {
                WorksheetPart wsPart = GetWorksheetPart(spreadsheet, sheetName);

                IEnumerable<Row> rowList = wsPart.Worksheet.Descendants<Row>();
                foreach (Row row in rowList)
                {
                    List<Cell> cells = new List<Cell>(row.Descendants<Cell>());
                    for (int i = 0; i < cells.Count; i++)
                    {
                        // A shared-string cell stores the item position as text. For example,
                        // index 7 matches a CellValue of "7".
                        if (cells[i].CellValue != null && cells[i].DataType != null && cells[i].DataType.HasValue)
                            if (cells[i].DataType.Value == CellValues.SharedString && cells[i].CellValue.Text == index.ToString())
                            {
                                newKey = cells[i].CellReference;
                                UpdateCellValue(spreadsheet, sheetName, cells[i].CellReference, replaceString);
                                // The break only leaves the cell loop. So at most one cell per row
                                // is replaced, but every row is searched.
                                break;
                            }
                    }
                }
            }

            return newKey;
        }

        /// <summary>
        /// Keeps only the digits, so "B12" and "$B$12" both give 12. An address with no digits
        /// leaves an empty string, and uint.Parse throws a FormatException on it.
        /// </summary>
        public static uint GetRowNumber(string address)
        {
            uint rowNumber = 0;
            // Match any non-digit chars and replace with zero-len str
            string digitsOnly = Regex.Replace(address, "[^\\d]", String.Empty);
            if (digitsOnly != null)
            {
                rowNumber = uint.Parse(digitsOnly);
            }
            return rowNumber;
        }

        /// <summary>
        /// Takes the letters before the first digit and converts them. "AB12" gives "AB", which is
        /// 28. An address with no digit gives 0.
        /// </summary>
        public static int GetColumnNumber(string address)
        {
            uint rowNumber;
            int columnNumber = 0;

            for (int i = 0; i < address.Length; i++)
            {
                if (uint.TryParse(address.Substring(i, 1), out rowNumber))
                    return GetColumnNumberFromLetter(address.Substring(0, i));
            }

            return columnNumber;
        }

        /// <summary>
        /// Reads the letters as base 26 with A = 1. For "AB": 26^1 × 1 + 26^0 × 2 = 28. Only
        /// upper-case letters give correct values.
        /// </summary>
        public static int GetColumnNumberFromLetter(string columnLetter)
        {
            int sum = 0;
            for (int i = columnLetter.Length - 1, j = 0; j < columnLetter.Length; j++, i--)
                sum += (int)Math.Pow(26, i) * (columnLetter[j] - 'A' + 1);
            return sum;
        }

        /// <summary>
        /// Builds letters from right to left. For 28: (27 % 26) = 1 gives 'B', then (28 − 2) / 26 =
        /// 1; (0 % 26) = 0 gives 'A', then 0, so the result is "AB". Zero or a negative number
        /// gives an empty string.
        /// </summary>
        public static string GetColumnLetterFromNumber(int column)
        {
            string columnString = "";
            decimal columnNumber = column;
            while (columnNumber > 0)
            {
                decimal currentLetterNumber = (columnNumber - 1) % 26;
                char currentLetter = (char)(currentLetterNumber + 65);
                columnString = currentLetter + columnString;
                // Subtracting the letter's value first makes the division exact, so the loop ends
                // when the number reaches 0.
                columnNumber = (columnNumber - (currentLetterNumber + 1)) / 26;
            }
            return columnString;
        }

        /// <summary>
        /// Resolves the worksheet by name on every call. Loops should use the overload that takes
        /// the WorksheetPart.
        /// </summary>
        public static void UpdateCellValue(SpreadsheetDocument spreadsheet, string sheetName, string 
            address, string newValue, bool isNumeric = false, bool isDate = false, UInt32Value dateStyleIndex = null)
        {
            var wsPart = GetWorksheetPart(spreadsheet, sheetName);
            UpdateCellValue(wsPart, spreadsheet, address, newValue, isNumeric, isDate, dateStyleIndex);
        }

        /// <summary>
        /// Writes one cell as a number, a date or a shared string. The numeric flag is checked
        /// first, so it wins over the date flag.
        /// </summary>
        public static void UpdateCellValue(WorksheetPart wsPart, SpreadsheetDocument spreadsheet, string 
            address, string newValue, bool isNumeric = false, bool isDate = false, UInt32Value dateStyleIndex = null)
        {
            Cell theCell = GetCell(wsPart, address);

            if (isNumeric)
            {
                // The text is parsed with the current culture and stored with the invariant
                // culture, as the file format needs a dot as decimal separator.
                theCell.CellValue = new CellValue(Convert.ToDouble(newValue).ToString(CultureInfo.InvariantCulture));
                theCell.DataType = new EnumValue<CellValues>(CellValues.Number);
            }
            else if (isDate)
            {
                // A cell with no data type is read as a number. The date style is applied only
                // when the cell has no style or style 0, so a template's own format is kept.
                theCell.DataType = null;
                if (theCell.StyleIndex == null || theCell.StyleIndex == 0)
                    theCell.StyleIndex = dateStyleIndex;

                if (String.IsNullOrEmpty(newValue))
                    theCell.CellValue = new CellValue("");
                else
                    theCell.CellValue = new CellValue(DateTime.Parse(newValue).ToOADate().ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                int index;
                // When the string is new, index already equals the old item count, which is the
                // position of the item appended next. The part exists because the lookup creates
                // it.
                if (!GetSharedStringItemIndex(spreadsheet, newValue, out index))
                {
                    SharedStringTablePart shareStringPart = spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
                    shareStringPart.SharedStringTable.AppendChild(new SharedStringItem(new Text(newValue)));
                }
                theCell.CellValue = new CellValue(index.ToString());
                theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            }
        }

        /// <summary>
        /// Reads a single-column range such as "Sheet1!$B$2:$B$10": the column is B, start 2 and
        /// end 10. It returns cells B2 to B10 in order and creates any that are missing.
        /// </summary>
        public static List<Cell> GetCells(WorksheetPart wsPart, string columnRangeFormula)
        {
            columnRangeFormula = columnRangeFormula.Substring(columnRangeFormula.IndexOf("$") + 1);
            string columnLetter = columnRangeFormula.Substring(0, columnRangeFormula.IndexOf("$"));

            int startIndex;
            string start = columnRangeFormula.Remove(columnRangeFormula.IndexOf(":"));
            start = Regex.Replace(start, "[^\\d]", String.Empty);
            startIndex = int.Parse(start);

            int endIndex;
            string end = columnRangeFormula.Remove(0, columnRangeFormula.IndexOf(":"));
            end = Regex.Replace(end, "[^\\d]", String.Empty);
            endIndex = int.Parse(end);

            List<Cell> cells = new List<Cell>();
            for (int i = startIndex; i <= endIndex; i++)
                cells.Add(ExcelUtil.GetCell(wsPart, (columnLetter + i.ToString())));
            return cells;
        }

        public static Cell GetCell(WorksheetPart wsPart, string cellAddress)
        {
            if (cellAddress.IndexOf("$") >= 0) // We have a COUNTA address so make it operable
            {
                // "Sheet1!$B$2" becomes "B$2" and then "B2". Only the first two dollar signs are
                // removed.
                cellAddress = cellAddress.Substring(cellAddress.IndexOf("$") + 1);
                cellAddress = cellAddress.Remove(cellAddress.IndexOf("$"), 1);
            }
            uint rowIndex = GetRowNumber(cellAddress);
            SheetData sheetData = wsPart.Worksheet.GetFirstChild<SheetData>();
            // Rows are found by their index, as templates saved by Excel leave empty rows out. New
            // rows usually go at the end, so the last row is checked before the others.
            Row row = sheetData.LastChild as Row;
            if (row?.RowIndex?.Value != rowIndex)
            {
                // When the last row's index is below the target, no row can match, so the search
                // is skipped and a row is created. For an empty SheetData the comparison with null
                // is false, the search finds nothing, and a row is created.
                row = row?.RowIndex?.Value < rowIndex ? null : sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex?.Value == rowIndex);
                row = row ?? CreateRow(sheetData, rowIndex);
            }
            // The reference must match exactly and is case-sensitive, so "b2" won't find a stored
            // "B2".
            Cell cell = row.Elements<Cell>().Where(c => c.CellReference.Value.Equals(cellAddress)).FirstOrDefault();
            if (cell == null)
            {
                cell = CreateCell(row, cellAddress);
            }
            return cell;
        }

        /// <summary>
        /// Keeps rows sorted by RowIndex. The new row goes before the first row with a higher
        /// index, or at the end when none is higher.
        /// </summary>
        private static Row CreateRow(SheetData sheetData, uint rowNumber)
        {
            Row row = new Row();
            row.RowIndex = rowNumber;
            int rowCount = sheetData.Count();
            if (rowCount == 0)
            {
                sheetData.Append(row);
            }
            else
            {
                bool isInserted = false;
                Row aBottomRow = (Row)sheetData.ChildElements[rowCount - 1];
                // Scanning is needed only when the last row lies after the new one. Otherwise
                // appending keeps the order.
                if (aBottomRow.RowIndex > rowNumber)
                {
                    Row currentRow = null;
                    for (int i = 0; i < rowCount; i++)
                    {
                        currentRow = (Row)sheetData.ChildElements[i];
                        if (currentRow.RowIndex > rowNumber)
                        {
                            sheetData.InsertBefore(row, currentRow);
                            isInserted = true;
                            break;
                        }
                    }
                }
                if (!isInserted)
                    sheetData.Append(row);
            }
            return row;
        }

        /// <summary>
        /// Inserts before the first cell that sorts after the address. A longer reference means
        /// more column letters, and equal lengths are compared without regard to case. Adding "C5"
        /// to A5, B5, AA5 places it before AA5.
        /// </summary>
        private static Cell CreateCell(Row row, string address)
        {
            Cell cell;
            Cell newCell = null;
            foreach (Cell aCell in row.Elements<Cell>())
            {
                if (aCell.CellReference.Value.Length > address.Length ||
                    aCell.CellReference.Value.Length == address.Length && String.Compare(aCell.CellReference.Value, address, true) > 0)
                {
                    newCell = aCell;
                    break;
                }
            }
            cell = new Cell();
            cell.CellReference = address;
            // When no later cell exists, newCell is null and InsertBefore with a null reference
            // adds the cell at the end of the row.
            row.InsertBefore(cell, newCell);
            return cell;
        }

        /// <summary>
        /// Finds or creates a CellFormat for Dates and returns its index
        /// </summary>
        /// <param name="spreadsheet"></param>
        /// <returns></returns>
        private static UInt32Value GetDateStyleIndex(SpreadsheetDocument spreadsheet)
        {
            // Uses the first custom numbering format when there is one, and returns the position
            // of the first cell format that uses it. Whether that format is a date isn't checked.
            if (spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats != null &&
                spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats.Count > 0 )
            {
                uint customDateFormatNumber = spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats.GetFirstChild<NumberingFormat>().NumberFormatId.Value;

                uint index = 0;
                foreach (CellFormat cellFormat in spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats)
                {
                    if (cellFormat.NumberFormatId.Value == customDateFormatNumber)
                    {
                        return index; // Return the custom date format index
                    }
                    index++;
                }
            }

            uint builtInIndex = 0;
            foreach (CellFormat cellFormat in spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats)
            {
                // Otherwise it takes the first cell format that applies a built-in number format
                // from 14 to 22, which are the standard date and time formats.
                if (cellFormat.ApplyNumberFormat != null && cellFormat.ApplyNumberFormat && cellFormat.NumberFormatId.Value >= 14 && cellFormat.NumberFormatId.Value <= 22)
                {
                    return builtInIndex;
                }
                builtInIndex++;
            }
            // When no format fits, a short-date format is appended. builtInIndex then equals the
            // old count, which is the new format's position.
            spreadsheet.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.Append(new CellFormat()
            {
                NumberFormatId = 14, //This is an Excel predefined number format ID
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            });

            return builtInIndex; // Return the new format
        }

        /// <summary>
        /// Copies a sheet inside the same file and adds it under a new name with a fresh SheetId.
        /// Its tables get new ids and names, and its view settings are dropped.
        /// </summary>
        public static void CopySheet(string filename, string sheetName, string clonedSheetName)
        {
            using (SpreadsheetDocument spreadsheet = SpreadsheetDocument.Open(filename, true))
            {
                WorkbookPart workbookPart = spreadsheet.WorkbookPart;
                WorksheetPart sheetToCopy = GetWorkSheetPart(workbookPart, sheetName);
                // AddPart copies a part that belongs to another package. Passing the sheet through
                // a temporary in-memory document gives the workbook a separate copy instead of a
                // second link to the same part.
                SpreadsheetDocument clonedDoc = SpreadsheetDocument.Create(new System.IO.MemoryStream(), spreadsheet.DocumentType);
                WorkbookPart clonedDocWorkbookPart = clonedDoc.AddWorkbookPart();
                WorksheetPart clonedSheet = clonedDocWorkbookPart.AddPart<WorksheetPart>(sheetToCopy);
                var newSheetPart = workbookPart.AddPart<WorksheetPart>(clonedSheet);

                int numTableDefParts = sheetToCopy.GetPartsOfType<TableDefinitionPart>().Count();
                // The static counter starts at the highest table id in the workbook, so copied
                // tables are numbered after every table already there. Each call to CopySheet resets it.
                tableId = workbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts).Select(t => (int)t.Table.Id.Value).DefaultIfEmpty(0).Max();
                // Renumbers the tables in the copied sheet, as the copies still carry the source
                // tables' ids and names.
                if (numTableDefParts != 0) FixupTableParts(newSheetPart, numTableDefParts);

                // Removes the copy's SheetViews, so it takes none of the source's selection or
                // view settings.
                CleanView(newSheetPart);

                Sheets sheets = workbookPart.Workbook.GetFirstChild<Sheets>();
                Sheet newSheet = new Sheet();
                newSheet.Name = clonedSheetName;
                newSheet.Id = workbookPart.GetIdOfPart(newSheetPart);
                // The new SheetId is one past the highest one, as a deleted sheet leaves a gap in the ids.
                newSheet.SheetId = sheets.Elements<Sheet>().Max(s => s.SheetId.Value) + 1;
                sheets.Append(newSheet);

                workbookPart.Workbook.Save();
            }
        }

        /// <summary>
        /// Deletes a sheet with the pivot caches built from it, defined names that refer to it and
        /// its calculation chain entries. The pivot caches are removed before the check that the
        /// sheet exists.
        /// </summary>
        public static void DeleteAWorkSheet(string fileName, string sheetToDelete)
        {
            string Sheetid = "";

            using (SpreadsheetDocument spreadsheet = SpreadsheetDocument.Open(fileName, true))
            {
                WorkbookPart workbookPart = spreadsheet.WorkbookPart;

                IEnumerable<PivotTableCacheDefinitionPart> pvtTables = workbookPart.PivotTableCacheDefinitionParts;
                Dictionary<PivotTableCacheDefinitionPart, string> pvtToDelete = new Dictionary<PivotTableCacheDefinitionPart, string>();

                // Collects every pivot cache whose worksheet source names the sheet.
                foreach (PivotTableCacheDefinitionPart deftbl in pvtTables)
                {
                    PivotCacheDefinition pvtDef = deftbl.PivotCacheDefinition;
                    IEnumerable<CacheSource> pvtcache = pvtDef.Descendants<CacheSource>().Where(s => s.WorksheetSource.Sheet == sheetToDelete);
                    if (pvtcache.Count() > 0)
                    {
                        pvtToDelete.Add(deftbl, deftbl.ToString());
                    }
                }

                // Deletion happens in a second loop, so the part collection isn't changed while it
                // is being enumerated.
                foreach (KeyValuePair<PivotTableCacheDefinitionPart, string> p in pvtToDelete)
                {
                    workbookPart.DeletePart(p.Key);
                }

                Sheet theSheet = workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name == sheetToDelete).FirstOrDefault();
                // An unknown sheet name returns without removing anything further.
                if (theSheet == null)
                {
                    return;
                }
                // The SheetId is kept before the Sheet element is removed, as it is needed to find
                // the calculation chain cells.
                Sheetid = theSheet.SheetId;
                WorksheetPart wsPart = (WorksheetPart)(workbookPart.GetPartById(theSheet.Id));
                theSheet.Remove();

                workbookPart.DeletePart(wsPart);

                DefinedNames definedNames = workbookPart.Workbook.Descendants<DefinedNames>().FirstOrDefault();
                if (definedNames != null)
                {
                    foreach (DefinedName dn in definedNames.Elements<DefinedName>().ToList())
                    {
                        // Matches the text "Name!", so "Data!$A$1:$B$2" is removed for sheet
                        // "Data". A quoted reference such as 'My Data'!A1 doesn't contain "My
                        // Data!" and is kept.
                        if (dn.Text.Contains(sheetToDelete + "!"))
                            dn.Remove();
                    }
                }

                CalculationChainPart calChainPart = workbookPart.CalculationChainPart;
                if (calChainPart != null)
                {
                    // ToList takes a snapshot, so removing cells doesn't disturb the query.
                    IEnumerable<CalculationCell> calChainCells = calChainPart.CalculationChain.Descendants<CalculationCell>().Where(c => c.SheetId == Sheetid).ToList();
                    foreach (CalculationCell cc in calChainCells)
                    {
                        cc.Remove();
                    }
                    // A calculation chain with no cells left is removed entirely.
                    if (calChainPart.CalculationChain.Count() == 0)
                    {
                        workbookPart.DeletePart(calChainPart);
                    }
                }

                // Save the workbook.
                workbookPart.Workbook.Save();
            }
        }

        /// <summary>
        /// Unlike GetWorksheetPart, a missing name surfaces as the InvalidOperationException from
        /// First.
        /// </summary>
        private static WorksheetPart GetWorkSheetPart(WorkbookPart workbookPart, string sheetName)
        {
            string relId = workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name.Value.Equals(sheetName)).First().Id;
            return (WorksheetPart)workbookPart.GetPartById(relId);
        }

        private static void CleanView(WorksheetPart worksheetPart)
        {
            SheetViews sheetViews = worksheetPart.Worksheet.GetFirstChild<SheetViews>();
            if (sheetViews != null)
            {
                sheetViews.Remove();
                worksheetPart.Worksheet.Save();
            }
        }

        /// <summary>
        /// Highest table id handed out so far. CopySheet sets it, and FixupTableParts increments
        /// it.
        /// </summary>
        private static int tableId;

        /// <summary>
        /// Gives each table in the copied sheet the next id and matching names. With ids 1 and 3
        /// already in the workbook, two copied tables become 4 and 5, named "CopiedTable4" and
        /// "CopiedTable5".
        /// </summary>
        private static void FixupTableParts(WorksheetPart worksheetPart, int numTableDefParts)
        {
            // Every table needs a unique id and name
            foreach (TableDefinitionPart tableDefPart in worksheetPart.TableDefinitionParts)
            {
                tableId++;
                tableDefPart.Table.Id = (uint)tableId;
                tableDefPart.Table.DisplayName = "CopiedTable" + tableId.ToString();
                tableDefPart.Table.Name = "CopiedTable" + tableId.ToString();
                tableDefPart.Table.Save();
            }
        }

    }
}
