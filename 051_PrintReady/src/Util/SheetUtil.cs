/*
 * Turns a query DataTable into sheet descriptors (DataSheet, ChartSheet, ZALNEVEX2013Sheet) and
 * fills a spreadsheet workbook through the Open XML SDK. MakeSheets pivots the data, asks the user
 * for chart mappings in a dialog and, when a group-by column is given, clones the template data
 * and chart worksheets once per group and then deletes the templates. AddSheets then fills every
 * data sheet before any chart sheet through ExcelUtil and ChartUtil. MakeSingleChartSheets or
 * FillTimeSeriesSheets, followed by AddSingleChartSheets, do the same for the time-series layout:
 * they write cells through the shared string table and rebuild line chart series. The static date
 * style index is set at the start of AddSingleChartSheets and read by every date cell written
 * afterwards, so that call has to come before any date cell is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PrintReady.Forms;
using DataTable = System.Data.DataTable;
using Text = DocumentFormat.OpenXml.Spreadsheet.Text;
using Chart = DocumentFormat.OpenXml.Drawing.Charts.Chart;
using NumberingFormat = DocumentFormat.OpenXml.Spreadsheet.NumberingFormat;
using Formula = DocumentFormat.OpenXml.Drawing.Charts.Formula;
using Run = DocumentFormat.OpenXml.Drawing.Run;
using RunProperties = DocumentFormat.OpenXml.Drawing.RunProperties;
using Values = DocumentFormat.OpenXml.Drawing.Charts.Values;

namespace PrintReady.Util
{
    /// <summary>
    /// Static helpers that share one piece of state, the date style index. Most public entry points
    /// take a file path and open the workbook themselves, so callers run them one after another on
    /// the same file rather than while it is open elsewhere.
    /// </summary>
    public static class SheetUtil
    {
        /// <summary>
        /// Index into the stylesheet's cell formats that UpdateCellValue gives to date cells.
        /// AddSingleChartSheets sets it from GetDateStyleIndex before writing, and it keeps the
        /// last stored value between calls.
        /// </summary>
        private static UInt32Value m_dateStyleIndex;

        /// <summary>
        /// Returns the descriptors that AddSheets fills, or null when the mapping dialog is not
        /// confirmed or the background worker asks to cancel. With grouping, the temp file is
        /// changed right here: the template sheets are cloned per group and the templates removed.
        /// </summary>
        public static PrintReadySheet[] MakeSheets(string tempFile, string dataSheetName, string chartSheetName,
            DataTable queryTable, string keyColumn, string pivotNameColumn, string pivotValueColumn,
            string groupByColumn, bool useMultipleDataSheets, Placeholder[] chartPlaceholders = null, BackgroundWorker bgWorker = null)
        {
            ColumnMapping dateMapping;
            // Opens the mapping dialog; null means the user did not confirm, and dateMapping is
            // then left null.
            var baseChartMappings = GetBaseChartMappings(tempFile, queryTable, pivotNameColumn,dataSheetName,chartSheetName, out dateMapping);
            if (baseChartMappings == null) return null;
            // The pivoted table is what the chart mappings index into, and it is the table written
            // to the data sheets.
            var exportTable = DataUtil.GetPivot(queryTable, keyColumn, pivotNameColumn, pivotValueColumn, groupByColumn);
            // This has to run before the renaming below, because it finds columns by their source
            // names, which no longer exist once they are replaced by target names.
            UpdateNewColumnIndices(baseChartMappings, exportTable);
            // Column numbers are 1-based, so a date column at index 0 gets number 1. First throws
            // when no column carries the date mapping's source name.
            dateMapping.NewColumnNumber = exportTable.Columns.Cast<DataColumn>()
                .Where(dataCol => dataCol.ColumnName.Equals(dateMapping.SourceName))
                .Select(dataCol => exportTable.Columns.IndexOf(dataCol)).First() + 1;
            ReplacePivotTableColumnNames(exportTable, baseChartMappings, dateMapping);

            PrintReadySheet[] sheets;
            // Without grouping, one data sheet holds the whole table and one chart sheet charts
            // it, and no worksheet is copied.
            if (String.IsNullOrEmpty(groupByColumn))
            {
                sheets = new PrintReadySheet[2];
                var dataSheet = new DataSheet();
                dataSheet.SheetName = dataSheetName;
                dataSheet.BeginningRowPlaceholder = null;
                dataSheet.Placeholders = null;
                dataSheet.DataTable = exportTable;
                sheets[0] = dataSheet;

                var chartSheet = new ChartSheet();
                chartSheet.SheetName = chartSheetName;
                chartSheet.DataSheetName = dataSheet.SheetName;
                chartSheet.ChartMappings = baseChartMappings;
                chartSheet.DateMapping = dateMapping;
                chartSheet.DataRangeStart = 2;
                // Row 1 holds the headers, so data runs from row 2 to last index + 2; a table of
                // 10 rows ends at row 11. The table needs at least one row, since Last throws on
                // an empty sequence.
                chartSheet.DataRangeEnd = exportTable.Rows.IndexOf(exportTable.AsEnumerable().Last()) + 2;
                sheets[1] = chartSheet;
            }
            else
            {
                // ToTable with distinct set to true yields one row per group value, in first-seen
                // order; Field<string> expects the group column to hold strings.
                var uniqueGroupNames = exportTable.DefaultView.ToTable(true, groupByColumn).AsEnumerable().Select(dataRow=>dataRow.Field<string>(0)).ToList();
                // Progress is reported on a 0 to 1000 scale here and in the loop below.
                if(bgWorker!=null)
                    bgWorker.ReportProgress(0, string.Format("Copying sheets: 0/{0}",  uniqueGroupNames.Count));
                if (bgWorker != null &&  bgWorker.CancellationPending)
                    return null;
                // With one data sheet per group there are two descriptors per group; otherwise one
                // shared data sheet plus one chart sheet per group, so 3 groups give 6 or 4
                // entries.
                if (useMultipleDataSheets)
                    sheets = new PrintReadySheet[uniqueGroupNames.Count * 2];
                else
                {
                    // Slot 0 holds the shared data sheet, and AddToSheets fills slots 1 onward
                    // with the per-group chart sheets.
                    sheets = new PrintReadySheet[uniqueGroupNames.Count + 1];
                    var dataSheet = new DataSheet();
                    dataSheet.SheetName = dataSheetName;
                    dataSheet.BeginningRowPlaceholder = null;
                    dataSheet.Placeholders = null;
                    dataSheet.DataTable = exportTable;
                    sheets[0] = dataSheet;
                }

                // The temp file is opened for writing so the cloned worksheet parts and their
                // sheet entries can be added.
                using (var destSpreadsheet = SpreadsheetDocument.Open(tempFile, true))
                {
                    var workbookPart = destSpreadsheet.WorkbookPart;
   
                    // The template worksheets serve as the copy sources; the originals are deleted
                    // once all copies are made.
                    var copiedChartSheet = ExcelUtil.GetWorksheetPart(destSpreadsheet, chartSheetName);
                    var copiedDataSheet = ExcelUtil.GetWorksheetPart(destSpreadsheet, dataSheetName);

                    // Unlike the descriptor array, this holds only the new workbook sheet entries,
                    // with no slot for the shared data sheet.
                    var allSheets = new Sheet[uniqueGroupNames.Count];
                    if (useMultipleDataSheets)
                        allSheets = new Sheet[uniqueGroupNames.Count * 2];

                    // Sheet ids continue after the highest id in the workbook, as a deleted sheet
                    // leaves a gap; for example, with ids 1 and 3 the first copy gets id 4 and
                    // each later copy gets the next id in the loop.
                    var sheetID = workbookPart.Workbook.Sheets.Elements<Sheet>().Max(s => s.SheetId.Value)+1;
                    //For each unique group by name 
                    for (var groupIndex = 0; groupIndex < uniqueGroupNames.Count; groupIndex++)
                    {
                        // The same cleaned name is derived again in AddToSheets, so the descriptor
                        // names match the copied sheet names.
                        var validSheetName = GetValidSheetName(uniqueGroupNames[groupIndex]);
                        if (!useMultipleDataSheets) //group chart and data sheets together
                            allSheets[groupIndex] = CopyWorksheet(destSpreadsheet, copiedChartSheet, validSheetName, sheetID + (uint)groupIndex);
                        else //place chart sheet after corresponding data sheet
                        {
                            // Data copies take even slots and chart copies the odd slot after
                            // them, with consecutive sheet ids; group 1 with a start id of 4 gets
                            // ids 6 and 7.
                            allSheets[2 * groupIndex] = CopyWorksheet(destSpreadsheet, copiedDataSheet, validSheetName,
                                sheetID + (uint)(2 * groupIndex));
                            allSheets[2 * groupIndex + 1] = CopyWorksheet(destSpreadsheet, copiedChartSheet,
                                $"{validSheetName}_TS", sheetID + (uint)(2 * groupIndex + 1));
                        }
                        // Fills the descriptor slots for this group to match the worksheets just
                        // copied.
                        AddToSheets(sheets, exportTable, baseChartMappings, dateMapping, groupIndex, uniqueGroupNames,
                            tempFile, dataSheetName, chartSheetName, groupByColumn, useMultipleDataSheets, chartPlaceholders);
                        // With 4 groups, finishing the second reports 1000 * 2 / 4 = 500.
                        if(bgWorker!=null)
                            bgWorker.ReportProgress(1000 * (groupIndex + 1) / uniqueGroupNames.Count, string.Format("Copying sheets: {0}/{1}", (groupIndex + 1), uniqueGroupNames.Count));
                        if (bgWorker != null && bgWorker.CancellationPending)
                            return null;
                    }
                    // The new entries are appended after the existing ones in one step, in the
                    // order the loop built them.
                    workbookPart.Workbook.Sheets.Append(allSheets);
                    if (bgWorker != null && bgWorker.CancellationPending)
                        return null;
                    workbookPart.Workbook.Save();
                }
                if (bgWorker != null && bgWorker.CancellationPending)
                    return null;
                //delete original sheets 
                if(useMultipleDataSheets)
                    DeleteWorksheet(tempFile, dataSheetName);
                DeleteWorksheet(tempFile, chartSheetName);
            }
            return sheets;
        }

        /// <summary>
        /// Writes every descriptor into the file at the given path: all data sheets in one pass,
        /// then all chart sheets. Returns false for a null array or on cancellation, and true
        /// otherwise. A missing file raises ArgumentNullException.
        /// </summary>
        public static bool AddSheets(string tempFilePath, PrintReadySheet[] sheets, BackgroundWorker backgroundWorker = null)
        {
            if (tempFilePath == null || !File.Exists(tempFilePath))
                throw new ArgumentNullException("The Excel file path for exporting the data is not valid");

            if (sheets == null)
                return false;
      
            var numChartSheets = 0;
            var numDataSheets = 0;
            // A descriptor whose exact type is not DataSheet is counted as a chart sheet, while
            // the fill loop below acts only on descriptors whose exact type is ChartSheet.
            for (int i = 0; i < sheets.Length; i++)
            {
                if (sheets[i].GetType() == typeof(DataSheet))
                    numDataSheets++;
                else
                    numChartSheets++;
            }
          
            int count = 0;
            for (int i = 0; i < sheets.Length; i++)
            {
                // Exact type comparison: a subclass of DataSheet is not filled here.
                if (sheets[i].GetType() == typeof(DataSheet))
                {
                    count++;
                    if(backgroundWorker!=null)
                        backgroundWorker.ReportProgress(0, String.Format("Filling data sheets: {0}/{1}", count, numDataSheets));
                    // Cancellation is checked before each sheet, so sheets filled before the
                    // request stay written.
                    if (backgroundWorker != null && backgroundWorker.CancellationPending )
                        return false;
                    ExcelUtil.ExportTableData(tempFilePath, (DataSheet)sheets[i],backgroundWorker);
                }
            }
            // The format repeats argument 0, giving a final text such as 3/3.
            if (backgroundWorker != null)
                backgroundWorker.ReportProgress(1000, String.Format("Filling data sheets: {0}/{0}", numDataSheets));
            count = 0;
            for (int i = 0; i < sheets.Length; i++)
            {
                if (sheets[i].GetType() == typeof(ChartSheet))
                {
                    count++;
                    if(backgroundWorker!=null)
                        backgroundWorker.ReportProgress(0, String.Format("Filling chart sheets: {0}/{1}", count, numChartSheets));
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                        return false;
                    ChartUtil.ExportChartData(tempFilePath, (ChartSheet)sheets[i],backgroundWorker);
                }
            }
            // The closing chart report is made only when there were chart sheets to fill.
            if (backgroundWorker != null && numChartSheets > 0)
                backgroundWorker.ReportProgress(1000, String.Format("Filling chart sheets: {0}/{0}", numChartSheets));

            return true;
        }


        /// <summary>
        /// Builds ZALNEVEX2013Sheet descriptors for the time-series layout. With a grouping column
        /// it copies template sheets per group at once; without one it returns a single descriptor
        /// built on the pivoted query table.
        /// </summary>
        public static PrintReadySheet[] MakeSingleChartSheets(string exportFilePath,
           string dataSheetName, string timeSeriesSheetName, DataTable queryTable, string chartGroupingColumnName,
            string xAxisColumnName, string seriesDataColumnName, string yAxisColumnName)
        {
            // Cell text in the template that marks the row where the header row is written; the
            // data starts on the row after it.
            var beginningRow = "#ROW_BEGINS#";
            // The query table's name goes into the template cell holding this text; only the
            // ungrouped branch passes it on.
            var placeholders = new Placeholder[] { new Placeholder() { Name = "#QUERY_NAME#", Value = queryTable.TableName } };

            PrintReadySheet[] sheets = null;
            if(!String.IsNullOrWhiteSpace(chartGroupingColumnName))
            {
                // The x-axis column becomes the pivot key, the series column supplies the new
                // column names, and the y-axis column supplies the values.
                sheets = FillTimeSeriesSheets(exportFilePath,dataSheetName,
                    timeSeriesSheetName, beginningRow, queryTable.CreateDataReader(), xAxisColumnName, seriesDataColumnName,
                    yAxisColumnName, chartGroupingColumnName);
            }
            else
            {
                // One descriptor whose data sheet and time-series sheet keep their template names.
                sheets = new PrintReadySheet[] {
                new ZALNEVEX2013Sheet() {
                    SheetName = dataSheetName,
                    TimeSeriesSheetName = timeSeriesSheetName,
                    BeginningRowPlaceholder = beginningRow,
                    TimeSeries = true,
                    Placeholders = placeholders,
                    DataTable = DataUtil.GetPivot(queryTable, xAxisColumnName, seriesDataColumnName, yAxisColumnName),
                    SkipColumnNames = false
                } };
            }
            return sheets;
        }

        /// <summary>
        /// Adds the time series sheets to the corresponding interactive
        /// chart excel file. Time series sheets have to be prepared 
        /// already at this point. This is usually done by the SheetUtil
        /// class. For data columns that are used in multiple wells
        /// this method will reuse the worksheet created for the first one. 
        /// </summary>
        /// <param name="exportFilePath"></param>
        /// <param name="sheets"></param>
        public static void AddSingleChartSheets(string exportFilePath, PrintReadySheet[] sheets)
        {
            // An entry of any type other than ZALNEVEX2013Sheet becomes null at the cast below,
            // and reading TimeSeries then throws.
            if (exportFilePath == null)
                throw new ArgumentNullException("The Excel file path for exporting the data is not valid");

            if (sheets == null)
                throw new ArgumentNullException("The Data Sheets passed to the serivce are empty");
            // Set before the loop so every date cell written below uses the same style.
            m_dateStyleIndex = GetDateStyleIndex(exportFilePath);
            for (int i = 0; i < sheets.Length; i++)
            {
                var zalnevex2013Sheet = sheets[i] as ZALNEVEX2013Sheet;

                // Time-series entries also get their chart rebuilt. A null title keeps the
                // template's title, and the descriptor's placeholders are not applied in this
                // branch.
                if (zalnevex2013Sheet.TimeSeries)
                    ExportTimeSeriesData(exportFilePath, zalnevex2013Sheet.SheetName,
                        zalnevex2013Sheet.TimeSeriesSheetName, null,
                        zalnevex2013Sheet.BeginningRowPlaceholder, zalnevex2013Sheet.SkipColumnNames, zalnevex2013Sheet.DataTable);
                else
                    ExportTableData(exportFilePath, zalnevex2013Sheet.SheetName, zalnevex2013Sheet.Placeholders,
                        zalnevex2013Sheet.BeginningRowPlaceholder, zalnevex2013Sheet.SkipColumnNames, zalnevex2013Sheet.DataTable);
            }
        }

        /// <summary>
        /// Returns the position in the stylesheet's cell formats to use as the StyleIndex for
        /// dates. It prefers a format that uses the first custom numbering format, then any format
        /// that applies a built-in number format id from 14 to 22, which the spreadsheet standard
        /// reserves for dates and times. Failing both, it appends a format with id 14, and the
        /// returned count of formats before the append is that new format's position.
        /// </summary>
        private static UInt32Value GetDateStyleIndex(string exportFilePath)
        {         
            var cellStyleIndex = 0u;
            //check if custom date is available
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(exportFilePath, true))
            {
                // A stylesheet without custom numbering formats skips straight to the built-in
                // search.
                var customDateAvailable = document.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats != null && document.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats.Count != 0;
                if (customDateAvailable)
                {
                    // The first custom numbering format is the one taken as the date format.
                    var customDataId = document.WorkbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats
                        .GetFirstChild<NumberingFormat>().NumberFormatId.Value;
                    cellStyleIndex = 0;
                    foreach (var cellFormatStyle in document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats)
                    {
                        // The counter matches the element's position in the cell formats list,
                        // which is the value a cell's StyleIndex refers to.
                        if (((CellFormat)cellFormatStyle).NumberFormatId.Value == customDataId)
                            return cellStyleIndex;

                        ++cellStyleIndex;
                    }
                }
                // The counter restarts because the first loop may have advanced it without a
                // match.
                cellStyleIndex = 0;
                foreach (var cellFormatStyle in document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats)
                {
                    // A format counts only when ApplyNumberFormat is present and true and its id
                    // lies in 14..22.
                    if (((CellFormat)cellFormatStyle).ApplyNumberFormat != null && ((CellFormat)cellFormatStyle).ApplyNumberFormat.Value && ((CellFormat)cellFormatStyle).NumberFormatId.Value >= 14 && ((CellFormat)cellFormatStyle).NumberFormatId.Value <= 22)

                        return cellStyleIndex;

                    ++cellStyleIndex;
                }
                // After the loop the counter equals the number of formats, so with 5 formats and
                // no match the new one sits at index 5 and 5 is returned.
                document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.Append(new[]
                {
                        new CellFormat
                        {
                            NumberFormatId = 14,
                            FontId = 0,
                            FillId = 0,
                            BorderId = 0,
                            FormatId = 0,
                            ApplyNumberFormat = true
                        }
                    });
            }
            return cellStyleIndex;
        }

        /// <summary>
        /// Writes the table into the named sheet, then replaces each placeholder's text in that
        /// sheet with its value.
        /// </summary>
        private static void ExportTableData(string exportFilePath, string SheetName, Placeholder[] placeholders,
            string beginningRowPlaceholder, bool SkipColumnNames, DataTable table)
        {
            // Open the copied template workbook, and add the data to the default sheet on the workbook.
            using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(exportFilePath, true))
            {
                // Runs before the placeholder pass; it consumes and blanks the beginning-row
                // marker while finding where to write.
                ExportDataInToExcel(spreadsheetDocument.WorkbookPart, SheetName, beginningRowPlaceholder, SkipColumnNames, table);
                if (placeholders != null)
                {
                    foreach (var placeholder in placeholders)
                    {
                        ReplacePlaceHolder(spreadsheetDocument.WorkbookPart, SheetName, placeholder.Name, placeholder.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the pivoted table into the data sheet, then points the first chart on the
        /// time-series sheet at that data.
        /// </summary>
        private static void ExportTimeSeriesData(string exportFilePath, string dataSheetName, string timeSeriesSheetName, string chartTitle, string beginningRowPlaceholder, bool skipColumnNames, DataTable pivotTable)
        {
            using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(exportFilePath, true))
            {
                ExportDataInToExcel(spreadsheetDocument.WorkbookPart, dataSheetName, beginningRowPlaceholder, skipColumnNames, pivotTable);
                // GetWorkSheetPart throws when no sheet has that name.
                var workSheetParts = new WorksheetPart[] { GetWorkSheetPart(spreadsheetDocument.WorkbookPart, timeSeriesSheetName) };
                foreach (WorksheetPart worksheetPart in workSheetParts)
                {
                    // A sheet with no drawing or no chart is left as it is, and only the first
                    // chart part is rebuilt.
                    if (worksheetPart.DrawingsPart != null && worksheetPart.DrawingsPart.ChartParts.Count() > 0)
                    {
                        var chartPart = worksheetPart.DrawingsPart.ChartParts.First();
                        // The table's row and column counts size the ranges the new series refer
                        // to.
                        FixChartData(chartPart, dataSheetName, chartTitle, pivotTable.Rows.Count, pivotTable.Columns.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the sheet entry by name and follows its relationship id to the worksheet part;
        /// First throws on a missing name, unlike FindWorkSheet, which returns null.
        /// </summary>
        private static WorksheetPart GetWorkSheetPart(WorkbookPart workbookPart, string sheetName)
        {
            string relationshipId = workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name.Value.Equals(sheetName)).First().Id;
            return (WorksheetPart)workbookPart.GetPartById(relationshipId);
        }

        /// <summary>
        /// Writes a header row and the table's rows starting at column A. The start row is that of
        /// the beginning-row marker, or row 1 without one. A marker at B5 puts the headers in row 5
        /// and the first data row in row 6.
        /// </summary>
        private static void ExportDataInToExcel(WorkbookPart workbookPart, string SheetName, string beginningRowPlaceholder, bool SkipColumnNames, DataTable table)
        {
            var beginningRow = GetCellReferenceOfPlaceHolder(workbookPart, SheetName, beginningRowPlaceholder);
            var beginningRowIndex = 1;
            if (beginningRow != null)
            {
                // Removes every non-digit, so "B5" becomes "5".
                string rowIndex = Regex.Replace(beginningRow, @"[^\d]", string.Empty);
                if (rowIndex != null)
                    beginningRowIndex = int.Parse(rowIndex);
            }
            // Column types are worked out once, so each cell below only reads a flag.
            var isNumericColumn = new bool[table.Columns.Count];
            var isDateColumn = new bool[table.Columns.Count];
            foreach (DataColumn column in table.Columns)
            {
                isNumericColumn[table.Columns.IndexOf(column)] = ExcelUtil.IsNumeric(column.DataType);
                isDateColumn[table.Columns.IndexOf(column)] = column.DataType == typeof(DateTime);
                // The address joins the 1-based column number's letters with the start row.
                String columnName = ExcelUtil.GetColumnLetterFromNumber(table.Columns.IndexOf(column) + 1) + beginningRowIndex;
                if (!SkipColumnNames)
                    UpdateCellValue(workbookPart, SheetName, columnName, column.ColumnName);
            }
            // Data moves down one row only when a header row was written.
            if (!SkipColumnNames)
                ++beginningRowIndex;


            for (int rowIndex = 0; rowIndex < table.Rows.Count; ++rowIndex)
            {
                DataRow row = table.Rows[rowIndex];
                for (int columnIndex = 0; columnIndex < row.Table.Columns.Count; ++columnIndex)
                {
                    int newIndex = rowIndex + beginningRowIndex;
                    String columnName = ExcelUtil.GetColumnLetterFromNumber(columnIndex + 1) + newIndex;
                    // Null and DBNull values are skipped, so the template's cell at that spot
                    // stays as it was.
                    if (row[columnIndex] != null && row[columnIndex] != DBNull.Value)
                        UpdateCellValue(workbookPart, SheetName, columnName, row[columnIndex].ToString(),
                            isNumericColumn[columnIndex], isDateColumn[columnIndex]);
                }
            }
            // The worksheet is saved once after all cells are written; a missing sheet returns
            // without saving.
            Sheet theSheet = FindWorkSheet(SheetName,workbookPart);
            if (theSheet == null)
            {
                return;
            }
            Worksheet worksheet = ((WorksheetPart)workbookPart.GetPartById(theSheet.Id)).Worksheet;
            worksheet.Save();
        }

        /// <summary>
        /// Writes one cell, creating it if needed. Numbers are stored as invariant-culture text,
        /// dates as serial numbers with the date style, and anything else as a shared string index.
        /// Returns false only when the sheet is not found.
        /// </summary>
        private static bool UpdateCellValue(WorkbookPart wbPart, string sheetName, string address,
      string newValue, bool isNumeric = false, bool isDate = false, UInt32Value styleIndex = null)
        {
            var replaceSucceeded = false;
            var theSheet = FindWorkSheet(sheetName,wbPart);

            if (theSheet != null)
            {
                Worksheet worksheet = ((WorksheetPart)wbPart.GetPartById(theSheet.Id)).Worksheet;
                Cell theCell = InsertCellInWorksheet(worksheet, address);
                if (isNumeric)
                {
                    // The text is parsed in the current culture and written back with the
                    // invariant culture, as the file format requires.
                    theCell.CellValue = new CellValue(Convert.ToDouble(newValue).ToString(CultureInfo.InvariantCulture));
                    theCell.DataType =
                        new EnumValue<CellValues>(CellValues.Number);
                }
                else
                    if (isDate)
                {
                    // Clearing the data type stores the cell as a number, which the date style
                    // then shows as a date.
                    theCell.DataType = null;
                    // Uses whatever index AddSingleChartSheets last stored.
                    theCell.StyleIndex = m_dateStyleIndex;
                    if (string.IsNullOrEmpty(newValue))
                        theCell.CellValue = new CellValue("");
                    else
                        theCell.CellValue = new CellValue(DateTime.Parse(newValue).ToOADate().ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // Text goes into the shared string table; the cell stores only the index of
                    // the entry.
                    var stringId = InsertSharedStringItem(wbPart, newValue);
                    theCell.CellValue = new CellValue(stringId.ToString());
                    theCell.DataType =
                        new EnumValue<CellValues>(CellValues.SharedString);
                }
                // Index 0 is the default format, so only a non-zero style is carried over;
                // ReplacePlaceHolder uses this to keep the placeholder cell's look.
                if (styleIndex != null && styleIndex!=0)
                    theCell.StyleIndex = styleIndex;

                replaceSucceeded = true;
            }
            return replaceSucceeded;
        }

        /// <summary>
        /// Returns the first sheet entry with the given name, or null when there is none.
        /// </summary>
        private static Sheet FindWorkSheet(String sheetname, WorkbookPart workbookPart)
        {
            return (from s in workbookPart.Workbook.Descendants<Sheet>() where s.Name == sheetname select s).FirstOrDefault();
        }
        // Given a cell address and a Worksheet, inserts a cell into the worksheet. 
        // If the cell already exists, returns it. 
        private static Cell InsertCellInWorksheet(Worksheet ws, string addressName)
        {
            // The worksheet must already hold a SheetData element.
            SheetData sheetData = ws.GetFirstChild<SheetData>();
            Cell cell = null;
            // The row number is read from the address digits, so "C12" goes to row 12.
            uint rowIndex = GetRowIndex(addressName);
            Row row = GetRow(sheetData, rowIndex);

            // If the cell you need already exists, return it.
            // If there is not a cell with the specified column name, insert one.  
            Cell refCell = row.Elements<Cell>().
                Where(c => c.CellReference.Value == addressName).FirstOrDefault();
            // An existing cell is reused as is; the caller overwrites its value and type.
            if (refCell != null)
            {
                cell = refCell;
            }
            else
            {
                cell = CreateCell(row, addressName);
            }
            return cell;
        }
        // Add a cell with the specified address to a row.
        private static Cell CreateCell(Row row, String address)
        {
            // Finds the first cell that should follow the new address and inserts before it; with
            // none, InsertBefore with a null reference appends at the end of the row.
            Cell cellResult;

            // If the cell doesn't exist, create it.
            Cell refCell = null;

            foreach (Cell cell in row.Elements<Cell>())
            {
                // Plain text comparison ignores case, so a shorter reference such as "B1" compares
                // greater than "AA1".
                if (string.Compare(cell.CellReference.Value, address, true) > 0)
                {
                    // A shorter reference is skipped, which keeps "B1" ahead of "AA1". Inserting
                    // "AA1" into a row of B1, C1 and AB1 skips B1 and C1 and lands before AB1.
                    if (cell.CellReference.Value.Length < address.Length)
                        continue;

                    refCell = cell;
                    break;
                }
            }
            cellResult = new Cell();
            cellResult.CellReference = address;

            row.InsertBefore(cellResult, refCell);
            return cellResult;
        }

        // Return the row at the specified rowIndex located within
        // the sheet data passed in via wsData. If the row does not
        // exist, create it.
        private static Row GetRow(SheetData wsData, UInt32 rowIndex)
        {
            // Rows are matched by their RowIndex attribute, not by position in the sheet data.
            var row = wsData.Elements<Row>().
            Where(r => r.RowIndex.Value == rowIndex).FirstOrDefault();
            if (row == null)
            {
                row = new Row { RowIndex = rowIndex };
                // A new row goes before the first later row, or at the end, so the sheet data
                // stays in row order.
                wsData.InsertBefore(row, wsData.Elements<Row>().FirstOrDefault(r => r.RowIndex.Value > rowIndex));
            }
            return row;
        }
        /// <summary>
        /// Gets the row index from a cell address
        /// </summary>
        /// <param name="address">The cell address</param>
        /// <returns></returns>
        private static UInt32 GetRowIndex(String address)
        {
            // Parses the row number from the first digit to the end of the address: for "B12" the
            // scan stops at index 1 and parses "12". An address with no digits gives 0.
            string rowPart;
            UInt32 l;
            UInt32 result = 0;
            for (int i = 0; i < address.Length; i++)
            {
                // The single character test finds where the digits start; the whole rest of the
                // address is then parsed.
                if (UInt32.TryParse(address.Substring(i, 1), out l))
                {
                    rowPart = address.Substring(i, address.Length - i);
                    if (UInt32.TryParse(rowPart, out l))
                    {
                        result = l;
                        break;
                    }
                }
            }
            return result;
        }

        // Given text and a SharedStringTablePart, creates a SharedStringItem with the specified text 
        // and inserts it into the SharedStringTablePart. If the item already exists, returns its index.
        private static int InsertSharedStringItem(WorkbookPart wbPart, string value)
        {
            // Returns the position of an existing entry with the same text, or appends one. When
            // nothing matches, the counter has reached the table's length, which is the appended
            // entry's position; with 4 entries the new one gets 4.
            int index = 0;
            bool found = false;
            SharedStringTablePart stringTablePart;

            // The first shared string part is used, and one is added when the workbook has none.
            if (wbPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
            {
                stringTablePart = wbPart.GetPartsOfType<SharedStringTablePart>().First();
            }
            else
            {
                stringTablePart = wbPart.AddNewPart<SharedStringTablePart>();
            }

            // If the shared string table is missing, create it.
            if (stringTablePart.SharedStringTable == null)
            {
                stringTablePart.SharedStringTable = new SharedStringTable();
            }

            foreach (SharedStringItem item in stringTablePart.SharedStringTable.Elements<SharedStringItem>())
            {
                // InnerText joins all text of an entry, so an entry made of several runs matches
                // on its combined text.
                if (item.InnerText == value)
                {
                    found = true;
                    break;
                }
                index++;
            }
            // The text does not exist in the part. Create the SharedStringItem and return its index.
            if (!found)
            {
                // The table is saved only when it was changed.
                stringTablePart.SharedStringTable.AppendChild(new SharedStringItem(new Text(value)));
                stringTablePart.SharedStringTable.Save();
            }
            return index;
        }

        /// <summary>
        /// Rebuilds the series of the first line chart so there is one per data column after the
        /// first, all reading from SheetName. With 10 data rows and 4 columns it adds 3 series over
        /// the second to fourth columns, rows 2 to 11, with indexes 0 to 2. A chart without a line
        /// chart is left unchanged.
        /// </summary>
        private static void FixChartData(ChartPart chartPart, string SheetName, string chartTitle, int rowCount, int columnCount)
        {
            // Get the chart element
            Chart chart = chartPart.ChartSpace.Descendants<Chart>().FirstOrDefault();

            // Replace chart title
            if (!string.IsNullOrEmpty(chartTitle))
            {
                // The old title is dropped and the new one is appended at the end of the chart
                // element.
                if (chart.Title != null)
                    chart.Title.Remove();

                chart.Append(createTitle(chartTitle));
            }

            var barChart = chart.PlotArea.Descendants<LineChart>().FirstOrDefault();
            //if no valid data available in sheet
            if (barChart == null)
                return;
            // Only the first series from the template is removed.
            if (barChart.GetFirstChild<LineChartSeries>() != null)
            {
                barChart.GetFirstChild<LineChartSeries>().Remove();
            }

            // The series go where the schema puts them: after the grouping, before labels and axes.
            OpenXmlElement next = barChart.Elements().FirstOrDefault(e => !(e is LineChartSeries || e is VaryColors || e is DocumentFormat.OpenXml.Drawing.Charts.Grouping));
            // Data starts on row 2 under the header, so the last data row is the row count plus
            // one.
            rowCount++;
            uint index = 0;
            // Column 1 holds the category values, so series come from columns 2 through
            // columnCount, and index counts them from 0.
            for (int i = 1; i <= columnCount - 1; i++)
            {
                barChart.InsertBefore(createLineSeries(SheetName, rowCount, index, i), next);
                index++;
            }
            // The chart part is saved separately from the worksheet.
            chartPart.ChartSpace.Save();
        }

        /// <summary>
        /// Creates chart title.
        /// </summary>
        /// <param name="title">Title to create</param>
        /// <returns>Title OpenXmlElemnt</returns>
        private static Title createTitle(string title)
        {
            // Builds a chart title holding one paragraph with one run of the given text, tagged as
            // en-US. Overlay is set to true, so the title may sit over the plot area, and the
            // empty Layout leaves its placement automatic.
            Title title1 = new Title();
            ChartText chartText1 = new ChartText();

            RichText richText1 = new RichText();
            DocumentFormat.OpenXml.Drawing.BodyProperties bodyProperties1 = new DocumentFormat.OpenXml.Drawing.BodyProperties();
            ListStyle listStyle1 = new ListStyle();

            DocumentFormat.OpenXml.Drawing.Paragraph paragraph1 = new DocumentFormat.OpenXml.Drawing.Paragraph();

            ParagraphProperties paragraphProperties1 = new ParagraphProperties();
            DefaultRunProperties defaultRunProperties1 = new DefaultRunProperties();

            paragraphProperties1.Append(defaultRunProperties1);

            Run run1 = new Run();
            RunProperties runProperties1 = new RunProperties() { Language = "en-US" };

            run1.Append(runProperties1);
            DocumentFormat.OpenXml.Drawing.Text text1 = new DocumentFormat.OpenXml.Drawing.Text();
            text1.Text = title;

            run1.Append(text1);

            paragraph1.Append(paragraphProperties1);
            paragraph1.Append(run1);

            richText1.Append(bodyProperties1);
            richText1.Append(listStyle1);
            richText1.Append(paragraph1);

            chartText1.Append(richText1);

            title1.Append(chartText1);
            title1.Append(new Layout());
            Overlay overlay1 = new Overlay() { Val = true };
            title1.Append(overlay1);
            return title1;
        }

        /// <summary>
        /// Creates a new Line Chart Series excel element that can be added to a linechart
        /// </summary>
        /// <param name="SheetName">Worksheet containing the pivotted data</param>
        /// <param name="rowCount">The number of rows in worksheet</param>
        /// <param name="index">Index in excel linechart xml</param>
        /// <param name="seriesCount">Index into column number for series data</param>
        /// <returns></returns>
        private static LineChartSeries createLineSeries(string SheetName, int rowCount, uint index, int seriesCount)
        {
            // Builds one line series for column seriesCount + 1 of the sheet: its name comes from
            // that column's row 1, categories from column A and values from that column, both over
            // rows 2 to rowCount. The caches give a point count but hold no cached points.
            SeriesText seriesText1 = new SeriesText();
            StringReference stringReference2 = new StringReference();

            StringCache stringCache1 = new StringCache();
            PointCount pointCount1 = new PointCount() { Val = (UInt32Value)1U };
            stringCache1.Append(pointCount1);

            Formula formula2 = new Formula();
            // The sheet name is wrapped in single quotes so names with spaces still form a valid
            // reference.
            formula2.Text = "'" + SheetName + "'!$" + ExcelUtil.GetColumnLetterFromNumber(seriesCount + 1) + "$1";

            stringReference2.Append(formula2);
            stringReference2.Append(stringCache1);

            seriesText1.Append(stringReference2);

            Marker marker2 = new Marker();
            // Markers are turned off, so the series draws as a bare line.
            Symbol symbol2 = new Symbol() { Val = MarkerStyleValues.None };

            marker2.Append(symbol2);

            CategoryAxisData categoryAxisData1 = new CategoryAxisData();

            NumberingCache numberingCache1 = new NumberingCache();
            FormatCode formatCode2 = new FormatCode();
            formatCode2.Text = "General";

            numberingCache1.Append(formatCode2);

            // The cached point count is fixed at eight and does not follow rowCount.
            PointCount pointCount2 = new PointCount() { Val = (UInt32Value)8U };

            numberingCache1.Append(pointCount2);

            NumberReference numberReference4 = new NumberReference();
            Formula formula3 = new Formula();
            // With rowCount 11 this reads rows 2 to 11 of column A.
            formula3.Text = "'" + SheetName + "'!$A$2:$A$" + rowCount.ToString();

            numberReference4.Append(formula3);
            numberReference4.Append(numberingCache1);

            categoryAxisData1.Append(numberReference4);

            Values values2 = new Values();

            NumberReference numberReference5 = new NumberReference();
            Formula formula5 = new Formula();
            // The same row span as the categories, in the series' own column.
            formula5.Text = "'" + SheetName + "'!$" + ExcelUtil.GetColumnLetterFromNumber(seriesCount + 1) + "$2:$"
                + ExcelUtil.GetColumnLetterFromNumber(seriesCount + 1) + "$" + rowCount.ToString();

            NumberingCache numberingCache5 = new NumberingCache();
            FormatCode formatCode5 = new FormatCode();
            formatCode5.Text = "General";

            numberingCache5.Append(formatCode5);

            PointCount pointCount5 = new PointCount() { Val = (UInt32Value)8U };

            numberingCache5.Append(pointCount5);

            numberReference5.Append(formula5);
            numberReference5.Append(numberingCache5);

            values2.Append(numberReference5);

            // Children are appended in the order the chart schema expects: index, order, name,
            // marker, categories, values, smoothing.
            LineChartSeries lineChartSeries1 = new LineChartSeries();
            // Index and order share one value, so series keep the column order.
            DocumentFormat.OpenXml.Drawing.Charts.Index index1 = new DocumentFormat.OpenXml.Drawing.Charts.Index() { Val = new UInt32Value(index) };
            Order order1 = new Order() { Val = new UInt32Value(index) };
            Smooth smooth1 = new Smooth() { Val = false };

            lineChartSeries1.Append(index1);
            lineChartSeries1.Append(order1);

            lineChartSeries1.Append(seriesText1);
            lineChartSeries1.Append(marker2);

            lineChartSeries1.Append(categoryAxisData1);
            lineChartSeries1.Append(values2);
            lineChartSeries1.Append(smooth1);

            return lineChartSeries1;
        }

        /// <summary>
        /// Finds the placeholder cell, blanks it and returns its reference, or null when the text
        /// is not in the sheet.
        /// </summary>
        private static string GetCellReferenceOfPlaceHolder(WorkbookPart wbPart, string sheetName, string placeHolder)
        {
            return ReplacePlaceHolder(wbPart, sheetName, placeHolder, "");
        }

        /// <summary>
        /// Finds the shared string entry whose first child's text equals the placeholder;
        /// SingleOrDefault throws if two entries match. Every row is scanned for shared-string
        /// cells holding that entry's index, and those cells get the replacement text with their
        /// style kept. The reference of the last match found is returned, or null.
        /// </summary>
        private static string ReplacePlaceHolder(WorkbookPart wbPart, string sheetName, string placeHolder,
            string replaceString)
        {
            string placeHolderReference = null;
            if (wbPart.SharedStringTablePart != null && wbPart.SharedStringTablePart.SharedStringTable != null)
            {
                var sharedStringItem = wbPart.SharedStringTablePart.SharedStringTable.Descendants<SharedStringItem>()
                    .Where(stringItem => stringItem.FirstChild.InnerText.Equals(placeHolder))
                    .SingleOrDefault();

                if (sharedStringItem != null)
                {
                    // The entry's position in the table is the number that cells referring to it
                    // store.
                    var sharedStringItems = wbPart.SharedStringTablePart.SharedStringTable.Descendants<SharedStringItem>();
                    var sharedStringItemsList = sharedStringItems.ToList();
                    var sharedStringItemIndex = sharedStringItemsList.IndexOf(sharedStringItem);
                    var theSheet = FindWorkSheet(sheetName, wbPart);
                    // A missing sheet returns null even when the text exists elsewhere in the
                    // workbook.
                    if (theSheet == null)
                        return null;
                    var worksheetPart = (WorksheetPart)wbPart.GetPartById(theSheet.Id);
                    IEnumerable<Row> rows = worksheetPart.Worksheet.Descendants<Row>();
                    foreach (Row row in rows)
                    {
                        // The break below ends only this row's scan, so one cell per row is
                        // replaced and later rows are still searched.
                        List<Cell> cells = new List<Cell>(row.Descendants<Cell>());
                        for (int j = 0; j < cells.Count; ++j)
                        {
                            if (cells[j].CellValue != null && cells[j].DataType != null
                                && cells[j].DataType.HasValue && cells[j].DataType.Value == CellValues.SharedString && cells[j].CellValue.Text == sharedStringItemIndex.ToString())
                            {
                                placeHolderReference = cells[j].CellReference;
                                // New text is appended to the shared string table, so the
                                // placeholder's index stays valid for the rest of the scan.
                                UpdateCellValue(wbPart, sheetName, placeHolderReference, replaceString,styleIndex: cells[j].StyleIndex);
                                break;

                            }
                        }
                    }
                }
            }
            return placeHolderReference;
        }

        /// <summary>
        /// Fills the descriptor slots for one group: a chart sheet, plus its own data sheet when
        /// data sheets are split. The chart's row range assumes the group's rows lie next to each
        /// other in the pivoted table.
        /// </summary>
        private static void AddToSheets(PrintReadySheet[] sheets, DataTable exportTable, ChartMapping[] chartMappings,
            ColumnMapping dateMapping, int groupIndex, List<string> groupingNames, string exportFilePath, string dataSheetName, string chartSheetName,
            string groupByColumn, bool useMultipleDataSheets, Placeholder[] chartPlaceholders)
        {
            var chartSheet = new ChartSheet();
            // This query runs again each time it is used below and matches rows by the group
            // column as text.
            var matchingSourceRows =
                exportTable.AsEnumerable().Where(
                    dataRow => groupingNames[groupIndex].Equals(dataRow.Field<string>(exportTable.Columns[groupByColumn])));

            if (useMultipleDataSheets)
            {
                var dataSheet = new DataSheet();
                dataSheet.SheetName = GetValidSheetName(groupingNames[groupIndex]);
                dataSheet.BeginningRowPlaceholder = null;
                dataSheet.Placeholders = null;
                // The group name came from this table, so at least one row matches and
                // CopyToDataTable has rows to copy.
                dataSheet.DataTable = matchingSourceRows.CopyToDataTable();
                chartSheet.DataSheetName = dataSheet.SheetName;
                sheets[2 * groupIndex] = dataSheet;
                chartSheet.SheetName = GetValidSheetName(groupingNames[groupIndex]) + "_TS";                
            }
            else
            {
                chartSheet.DataSheetName = dataSheetName;
                chartSheet.SheetName = GetValidSheetName(groupingNames[groupIndex]);
            }

            // Without given placeholders, the "#WELLNAME#" marker is filled with the group name;
            // given placeholders are the same array for every group.
            if (chartPlaceholders == null)
                chartSheet.Placeholders = new Placeholder[] { new Placeholder() { Name = "#WELLNAME#", Value = groupingNames[groupIndex] } };
            else
                chartSheet.Placeholders = chartPlaceholders;
            chartSheet.ChartMappings = chartMappings;
            chartSheet.DateMapping = dateMapping;
            if (useMultipleDataSheets)
            {
                // On its own sheet the group starts at row 2, so rows at indexes 5 to 9 give a
                // span of 4 and a range of 2 to 6.
                var dataRange = exportTable.Rows.IndexOf(matchingSourceRows.Last()) - exportTable.Rows.IndexOf(matchingSourceRows.First());
                chartSheet.DataRangeStart = 2;
                chartSheet.DataRangeEnd = dataRange + 2;
            }
            else
            {
                // On the shared sheet the same rows map to rows 7 to 11, an offset of 2 for the
                // header row and 1-based rows.
                chartSheet.DataRangeStart = exportTable.Rows.IndexOf(matchingSourceRows.First()) + 2;
                chartSheet.DataRangeEnd = exportTable.Rows.IndexOf(matchingSourceRows.Last()) + 2;
            }
            if (useMultipleDataSheets)
                sheets[2 * groupIndex + 1] = chartSheet;
            else
                sheets[groupIndex + 1] = chartSheet;
        }

        /// <summary>
        /// Collects the distinct pivot names and the DateTime columns of the query and shows the
        /// mapping dialog with them. Only an OK result returns mappings and sets dateMapping; any
        /// other result returns null.
        /// </summary>
        private static ChartMapping[] GetBaseChartMappings(string templateFilePath, DataTable queryTable, string pivotNameColumn, string dataSheetName, string chartSheetName, out ColumnMapping dateMapping)
        {
            dateMapping = null;

            // Field<string> expects the pivot name column to hold strings.
            var uniqueNames = queryTable.DefaultView.ToTable(true, pivotNameColumn).AsEnumerable()
                .Select(dataRow => dataRow.Field<string>(pivotNameColumn)).ToList();

            var dateColumnNames = queryTable.Columns.Cast<DataColumn>()
                .Where(dataCol => dataCol.DataType == typeof (DateTime))
                .Select(dataCol => dataCol.ColumnName).ToList();

            var chartMappingForm = new ChartMappingForm(uniqueNames, dateColumnNames, templateFilePath,dataSheetName, chartSheetName);
            // ShowDialog blocks until the dialog is closed.
            var result = chartMappingForm.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                dateMapping = chartMappingForm.DateMapping;
                return chartMappingForm.BaseChartMappings;
            }
            return null;
        }

        /// <summary>
        /// Renames pivoted columns to their target names: the date column to the date target and
        /// others by the first mapping whose source name matches. A rename is skipped when the
        /// table already has a column with that target name. If two charts map one source to
        /// different targets, the first rename wins, and later mappings no longer see the source
        /// name.
        /// </summary>
        private static void ReplacePivotTableColumnNames(DataTable pivotedTable, ChartMapping[] baseChartMappings, ColumnMapping dateMapping)
        {
            foreach (var column in pivotedTable.Columns)
            {
                if (((DataColumn)column).ColumnName.Equals(dateMapping.SourceName))
                {
                    ((DataColumn)column).ColumnName = dateMapping.TargetName;
                    // The date column is not checked against chart mappings.
                    continue;
                }
                foreach (var chartMapping in baseChartMappings)
                {
                    foreach (ColumnMapping colMap in chartMapping.ColumnMappings)
                    {
                        if (((DataColumn)column).ColumnName.Equals(colMap.SourceName))
                        {
                            //Fix duplicated column problem.  User can select same pivot colum to two charts.
                            if (!pivotedTable.Columns.Contains(colMap.TargetName))
                                ((DataColumn)column).ColumnName = colMap.TargetName;
                        }
                    }  
                }
            }
        }

        /// <summary>
        /// Stores each mapping's 1-based column position in the pivoted table; First throws if a
        /// mapped source name is not a column.
        /// </summary>
        private static void UpdateNewColumnIndices(ChartMapping[] baseChartMappings, DataTable pivotedTable)
        {
            foreach (var chartMapping in baseChartMappings)
            {
                foreach (ColumnMapping colMap in chartMapping.ColumnMappings)
                {
                    colMap.NewColumnNumber = pivotedTable.Columns.Cast<DataColumn>()
                        .Where(dataCol => dataCol.ColumnName.Equals(colMap.SourceName))
                        .Select(dataCol => pivotedTable.Columns.IndexOf(dataCol)).First() + 1;
                }        
            }
        }

        /// <summary>
        /// Clones a worksheet part into the same workbook and returns a sheet entry for it, which
        /// the caller appends. Adding a part that belongs to another package copies it with its
        /// child parts, so the round trip through an in-memory package yields a separate copy
        /// rather than a second link to the original part.
        /// </summary>
        private static Sheet CopyWorksheet(SpreadsheetDocument spreadsheet, WorksheetPart sourceSheetPart, string clonedSheetName, uint sheetID)
        {
            // Get the workbook part
            var workbookPart = spreadsheet.WorkbookPart;

            // Create a temporary spreadsheet.
            var spreadsheetTemp = SpreadsheetDocument.Create(new MemoryStream(), spreadsheet.DocumentType);
            // Add a new WorkbookPart to the document.
            var workbookPartTemp = spreadsheetTemp.AddWorkbookPart();
            // Copy the source sheet and all its contents to the temporary spreadsheet.
            var target1 = workbookPartTemp.AddPart(sourceSheetPart);

            // Add the temporary worksheet to the original workbook.
            var copiedSheet = workbookPart.AddPart<WorksheetPart>(target1);

            // Copied tables keep the source's ids and names, so they get new ones.
            var tableDefParts = sourceSheetPart.GetPartsOfType<TableDefinitionPart>().Count();
            if (tableDefParts > 0)
            {
                FixupTableParts(copiedSheet, tableDefParts);
            }
            // Sheet view settings such as selection and panes are not carried over to the copy.
            CleanView(copiedSheet);
            // Create a new sheet object for 
            // the workbook's sheets collection.
            var newSheet = new Sheet();

            // Assign the new sheet its name.
            // Assign a unique ID to the new sheet.
            newSheet.Name = clonedSheetName;
            // The relationship id links the entry to the copied part; the caller must pass a sheet
            // id not in use.
            newSheet.Id = workbookPart.GetIdOfPart(copiedSheet);
            newSheet.SheetId = sheetID;
            return newSheet;
        }

        /// <summary>
        /// Removes a sheet by name together with the pivot caches sourced from it, defined names
        /// that refer to it and its calculation chain cells. A missing sheet returns quietly after
        /// the pivot cache step.
        /// </summary>
        private static void DeleteWorksheet(string fileName, string sheetToDelete)
        {
            var Sheetid = "";
            using (SpreadsheetDocument myDoc = SpreadsheetDocument.Open(fileName, true))
            {
                WorkbookPart Wbkprt = myDoc.WorkbookPart;
                IEnumerable<PivotTableCacheDefinitionPart> PvtParts = Wbkprt.PivotTableCacheDefinitionParts;
                var PvtPartsToDelete = new Dictionary<PivotTableCacheDefinitionPart, string>();
                foreach (var pvtPart in PvtParts)
                {
                    var pvtDef = pvtPart.PivotCacheDefinition;
                    // A cache is matched by the sheet name in its worksheet source.
                    var pvtCS = pvtDef.Descendants<CacheSource>().Where(s => (string)s.WorksheetSource.Sheet == sheetToDelete);
                    if (pvtCS.Count() > 0)
                        PvtPartsToDelete.Add(pvtPart, pvtPart.ToString());
                }

                // Caches are deleted after the scan, so the parts collection is not changed while
                // it is enumerated.
                foreach (var pvtKey in PvtPartsToDelete)
                    Wbkprt.DeletePart(pvtKey.Key);

                Sheet theSheet = Wbkprt.Workbook.Descendants<Sheet>().Where(s => s.Name == sheetToDelete).FirstOrDefault();
                if (theSheet == null)
                    return;
                // The numeric sheet id is kept as text for matching calculation chain cells below.
                Sheetid = theSheet.SheetId;
                var relationshipId = theSheet.Id.Value;
                var worksheetPart = (WorksheetPart)Wbkprt.GetPartById(relationshipId);
                theSheet.Remove();
                Wbkprt.DeletePart(worksheetPart);

                // Delete any references in DefinedNames to the worksheet.

                var definedNames = Wbkprt.Workbook.Descendants<DefinedNames>().FirstOrDefault();

                // This part is only necessary if the worksheet contains any print areas, 
                // autofilters, or defined range names scoped to the worksheet. If this is
                // the case, these will appear as DefinedNames in the Workbook part.
                if (definedNames != null)
                {
                    // The defined names are listed before any is removed, since a removed element
                    // is detached and would end the walk over its siblings.
                    foreach (DefinedName dn in definedNames.ToList())
                    {
                        // Any name whose text contains the sheet name followed by "!", as in
                        // Data!$A$1 for a sheet named Data, is removed.
                        if (dn.Text.Contains(sheetToDelete + "!"))
                            dn.Remove();
                    }

                }

                // Delete any calculation chains containing references to cells  
                // in the worksheet.
                var calChainPart = Wbkprt.CalculationChainPart;

                if (calChainPart != null)
                {
                    var cellsToDelete = calChainPart.CalculationChain.Descendants<CalculationCell>()
                        .Where(c => (string)c.SheetId == Sheetid).ToList();

                    // The cells are listed before any is removed.
                    foreach (var cell in cellsToDelete)
                        cell.Remove();

                    // Count on the element counts its children, so a chain left with no cells is
                    // deleted as a part.
                    if (calChainPart.CalculationChain.Count() == 0)
                        Wbkprt.DeletePart(calChainPart);
                }
                Wbkprt.Workbook.Save();
            }
        }

        /// <summary>
        /// Removes the sheet views element and saves the worksheet only when one was there.
        /// </summary>
        private static void CleanView(WorksheetPart worksheetPart){
            var worksheet = worksheetPart.Worksheet;
            var view=worksheet.GetFirstChild<SheetViews>();
            if (view != null)
            {
                view.Remove();
                worksheetPart.Worksheet.Save();
            }
            
        }

        /// <summary>
        /// Gives each table of the copied sheet a new id and name. The maximum is taken across
        /// every worksheet, copies included, so with a highest id of 2 two tables become 3 and 4,
        /// named CopiedTable3 and CopiedTable4.
        /// </summary>
        private static void FixupTableParts(WorksheetPart worksheetPart, int numTableDefParts)
        {
            // Every table needs a unique ID and name.
            // Start after the highest table id in the workbook, so this is a unique value.
            var tableId = ((SpreadsheetDocument)worksheetPart.OpenXmlPackage).WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts).Max(t => (int)t.Table.Id.Value);
            // Ids start one past the highest table id in the workbook, for example 3 and 4 for two
            // tables when the highest is 2.
            foreach (var tableDefPart in worksheetPart.TableDefinitionParts)
            {
                tableId = tableId + 1;
                tableDefPart.Table.Id = (UInt32)tableId;
                tableDefPart.Table.DisplayName = "CopiedTable" + tableId;
                tableDefPart.Table.Name = "CopiedTable" + tableId;
                tableDefPart.Table.Save();
            }
        }

        /// <summary>
        /// Splits the name on the characters sheet names may not contain, drops empty pieces, joins
        /// the rest with "_" and cuts to 25 characters. "A/B:C" becomes "A_B_C", "x//y" becomes
        /// "x_y", and with the "_TS" suffix a name has at most 28 characters.
        /// </summary>
        private static string GetValidSheetName(string proposedSheetName)
        {
            char[] invalidChars = new char[] { '[', ']', '*', '/', '\\', '?', ':' };
            var validSheetName = proposedSheetName.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries);
            var sheetName = String.Join("_",validSheetName);
            sheetName = sheetName.TruncateLongString(25);
            return sheetName;
        }

        /// <summary>
        /// Returns the first maxLength characters, or the whole string when it is shorter; a null
        /// string throws.
        /// </summary>
        public static string TruncateLongString(this string str, int maxLength)
        {
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// For each distinct group value, copies the two template sheets under names derived from
        /// it and pivots that group's rows into a table keyed by the key column, one column per
        /// pivot name. When all groups are done it deletes both templates and returns one
        /// descriptor per group. The reader is closed whether or not this succeeds.
        /// </summary>
        public static PrintReadySheet[] FillTimeSeriesSheets(string exportFilePath, string dataSheetName,
            string timeSeriesSheetName, string beginningRow, IDataReader dataValues, string keyColumn,
            string pivotNameColumn, string pivotValueColumn, string groupByColumn)
        {
            try
            {
                // Ordinals are read before Load below consumes the reader.
                var pivotValueColIndx = dataValues.GetOrdinal(pivotValueColumn);
                var pivotNameIndx = dataValues.GetOrdinal(pivotNameColumn);
                var keyColumnIndx = dataValues.GetOrdinal(keyColumn);
                // Every pivot column gets the value column's type.
                var valueColType = dataValues.GetFieldType(pivotValueColIndx);



                var otherColumns = new Dictionary<string, Type>();
                // With this condition only the key column enters the dictionary, and only when it
                // differs from the pivot name and value columns.
                for (var i = 0; i <= dataValues.FieldCount - 1; i++)
                    if (i != pivotValueColIndx && i != pivotNameIndx && i == keyColumnIndx)                  
                    {                        
                        otherColumns.Add(dataValues.GetName(i), dataValues.GetFieldType(i));
                    }

                var valuesTable = new DataTable();
                valuesTable.Load(dataValues);
                // One row per distinct group value, which sets the number of descriptors.
                var uniqueGroupNamesTable = valuesTable.DefaultView.ToTable(true, groupByColumn);
                var sheetsList = new PrintReadySheet[uniqueGroupNamesTable.Rows.Count];
                var sheetCtr = 0;
                foreach (DataRow row in uniqueGroupNamesTable.Rows)
                {                    
                    var newDataValuesSheetName = GetValidSheetName(row[groupByColumn].ToString());
                    var newTimeSeriesSheetName = GetValidSheetName(row[groupByColumn].ToString()) + "_TS";
                    ExcelUtil.CopySheet(exportFilePath, dataSheetName, newDataValuesSheetName);
                    ExcelUtil.CopySheet(exportFilePath, timeSeriesSheetName, newTimeSeriesSheetName);
                    //filter for particular well name
                    var rowFilter = "[" + groupByColumn + "]='" + row[groupByColumn].ToString().Replace("'", "''") + "'";
                    // The filter doubles single quotes, so a group named x'y is matched as 'x''y'.
                    var rows = valuesTable.Select(rowFilter);

                    // The key column is the table's primary key, so rows can be found by key
                    // value.
                    var pivotTable = new DataTable();
                    foreach (var otherColumn in otherColumns)
                    {
                        pivotTable.Columns.Add(otherColumn.Key, otherColumn.Value);
                        pivotTable.PrimaryKey = new DataColumn[] { pivotTable.Columns[otherColumn.Key] };
                    }

                    foreach (var currentRow in rows)
                    {
                        // Rows with the same key share one pivoted row: (t1, A, 5), (t1, B, 7) and
                        // (t2, A, 6) give t1 with A=5 and B=7, and t2 with A=6 and B empty.
                        var newRow = pivotTable.NewRow();
                        newRow[0] = currentRow[pivotTable.Columns[0].ColumnName];
                        if (!pivotTable.Rows.Contains(newRow[0]))
                            pivotTable.Rows.Add(newRow);
                        else newRow = pivotTable.Rows.Find(newRow[0]);

                        var pivotColumnName = currentRow[pivotNameIndx].ToString();
                        // Pivot columns are added in the order their names first appear in the
                        // group's rows.
                        if (!pivotTable.Columns.Contains(pivotColumnName))
                            pivotTable.Columns.Add(pivotColumnName, valueColType);
                        newRow[pivotColumnName] = currentRow[pivotValueColumn];
                    }
                    // The key column name is bracketed so names with spaces still sort.
                    pivotTable.DefaultView.Sort = "[" + pivotTable.Columns[0].ColumnName + "] asc";
                    // ToTable gives a sorted copy, which becomes the sheet's data.
                    pivotTable = pivotTable.DefaultView.ToTable();
                    var sheet = new ZALNEVEX2013Sheet()
                    {
                        SheetName = newDataValuesSheetName,
                        TimeSeriesSheetName = newTimeSeriesSheetName,
                        BeginningRowPlaceholder = beginningRow,
                        TimeSeries = true,
                        Placeholders = null,
                        DataTable = pivotTable,
                        SkipColumnNames = false
                    };
                    sheetsList[sheetCtr++] = sheet;
                }
                // The templates are deleted only after every group has been copied from them.
                SheetUtil.DeleteWorksheet(exportFilePath, dataSheetName);
                SheetUtil.DeleteWorksheet(exportFilePath, timeSeriesSheetName);
                return sheetsList;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                // The reader is closed here, whether the method returns or throws.
                if (dataValues != null)
                    dataValues.Close();
            }
        }
    }
}
