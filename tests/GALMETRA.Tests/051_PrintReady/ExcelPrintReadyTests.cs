/*
 * Checks the print-ready export against small .xlsx templates. Each test builds a template in the
 * temp folder with the Open XML SDK, changes it where needed, and runs ExcelUtil or SheetUtil on
 * that file. It then reopens the file read-only to check cells, rows, tables, sheet ids, defined
 * names or the calculation chain. WriteTemplate and WriteChartTemplate make the two template
 * shapes, and Readings supplies a long-format query of one value per date, parameter and station.
 * MakeSheets drives the chart mapping dialog through DialogAnswerer. Each test that writes a
 * template deletes it in finally, so a failed assertion still removes the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PrintReady;
using PrintReady.Util;
using Xunit;

namespace GALMETRA.Tests.PrintReady
{
    /// <summary>
    /// Each test works on its own randomly named file, so no test reads or changes another test's
    /// workbook.
    /// </summary>
    public class ExcelPrintReadyTests
    {
        /// <summary>
        /// Builds a cell that holds an index into the shared string table, not inline text. In the
        /// templates, index 0 and 1 are the two strings the table is created with. Inside this
        /// class, new Text(...) still means the Open XML Text type, because new can only be
        /// followed by a type name.
        /// </summary>
        private static Cell Text(string reference, int sharedIndex) =>
            new Cell { CellReference = reference, DataType = CellValues.SharedString, CellValue = new CellValue(sharedIndex.ToString()) };

        // A table template: the title marker in A1 and the data marker in B3 of sheet "Data".
        internal static string WriteTemplate()
        {
            // The random name keeps concurrent runs apart. The caller owns the file and deletes
            // it.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            // Disposing the document at the end of the using block saves the package to path. The
            // file is only complete after that, which is why path is returned outside the block.
            using (var document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook(new Sheets());
                // The order of the items sets their indexes: 0 is the title marker and 1 is the
                // row marker. The Text calls below depend on those indexes.
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new SharedStringItem(new Text("#QUERY_NAME#")), new SharedStringItem(new Text("#ROW_BEGINS#")));
                // One default cell format gives style index 0. The table test later looks up a
                // date cell's StyleIndex in this CellFormats list.
                workbook.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(new CellFormat()));
                var sheet = workbook.AddNewPart<WorksheetPart>();
                // Rows are given explicit, ascending RowIndex values. Row 2 is left out, so the
                // marker sits alone in row 3.
                sheet.Worksheet = new Worksheet(new SheetData(
                    new Row(Text("A1", 0)) { RowIndex = 1 },
                    new Row(Text("B3", 1)) { RowIndex = 3 }));
                // GetIdOfPart returns the relationship id that ties this Sheet entry to its
                // worksheet part. "Data" is the sheet name the tests pass to the export.
                workbook.Workbook.Sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = 1, Name = "Data" });
            }
            return path;
        }

        // A chart template: headers "Date" and "Benzene" over a table on sheet "Data", and on sheet
        // "Chart" a line chart of the Benzene column.
        private static string WriteChartTemplate()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook(new Sheets());
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new SharedStringItem(new Text("Date")), new SharedStringItem(new Text("Benzene")));
                workbook.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(new CellFormat()));
                var data = workbook.AddNewPart<WorksheetPart>();
                // Only the header row exists (Date in A1, Benzene in B1), so pivoted data written
                // under it starts at row 2.
                data.Worksheet = new Worksheet(new SheetData(new Row(Text("A1", 0), Text("B1", 1)) { RowIndex = 1 }));
                // A one-column table over A1:A2. The grouped tests check that each copy of this
                // sheet gets its own table id and name.
                data.AddNewPart<TableDefinitionPart>().Table = new Table(new TableColumns(new TableColumn { Id = 1, Name = "Date" }) { Count = 1 })
                { Id = 1, Name = "Table1", DisplayName = "Table1", Reference = "A1:A2" };
                var chart = workbook.AddNewPart<WorksheetPart>();
                chart.Worksheet = new Worksheet(new SheetData());
                // The chart sheet holds a drawing whose chart part is fed raw DrawingML rather
                // than built from typed classes.
                var drawing = chart.AddNewPart<DrawingsPart>();
                drawing.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();
                // The series name points at Data!B1 and its values at B2:B2, a range of a single
                // row. The ungrouped chart test expects this range to be stretched to the last
                // written data row.
                using (var xml = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                    "<c:chartSpace xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\"><c:chart><c:plotArea><c:lineChart>" +
                    "<c:ser><c:idx val=\"0\"/><c:order val=\"0\"/><c:tx><c:strRef><c:f>'Data'!$B$1</c:f><c:strCache><c:pt idx=\"0\"><c:v>Benzene</c:v></c:pt></c:strCache></c:strRef></c:tx>" +
                    "<c:val><c:numRef><c:f>'Data'!$B$2:$B$2</c:f></c:numRef></c:val></c:ser></c:lineChart></c:plotArea></c:chart></c:chartSpace>")))
                    drawing.AddNewPart<ChartPart>().FeedData(xml);
                // The data sheet gets id 1 and the chart sheet id 2. The gap tests add a Notes
                // sheet with id 4 after them.
                workbook.Workbook.Sheets.Append(new Sheet { Id = workbook.GetIdOfPart(data), SheetId = 1, Name = "Data" },
                    new Sheet { Id = workbook.GetIdOfPart(chart), SheetId = 2, Name = "Chart" });
            }
            return path;
        }

        // Benzene readings at MW-1 on three dates and at MW-2 on one.
        private static DataTable Readings()
        {
            // The table is named "Wells". Its columns match the names MakeSheets and the
            // single-chart tests pass as the date, parameter, value and group columns.
            var query = new DataTable("Wells");
            query.Columns.Add("Sample Date", typeof(DateTime));
            query.Columns.Add("Parameter", typeof(string));
            query.Columns.Add("Value", typeof(double));
            query.Columns.Add("Station", typeof(string));
            // The loop uses day both as the date and as the reading. This gives MW-1 three dates
            // with values 1, 2 and 3.
            for (int day = 1; day <= 3; day++)
                query.Rows.Add(new DateTime(2020, 1, day), "Benzene", day, "MW-1");
            // MW-2's one reading falls on MW-1's first date. Ungrouped, the data therefore spans
            // three distinct dates; grouped by Station, it forms two groups.
            query.Rows.Add(new DateTime(2020, 1, 1), "Benzene", 9.0, "MW-2");
            return query;
        }

        // The chart mapping dialog as the user answers it: the Date target picked for the date
        // column (the Benzene series is matched by its name), then OK.
        private static PrintReadySheet[] MakeSheets(string path, DataTable query, string groupBy)
        {
            // Handle is called for forms the answerer sees. It returns false, leaving the form
            // alone, for anything that is not ChartMappingForm. The ticks argument is not used
            // here.
            var dialogs = new DialogAnswerer { Handle = (form, ticks) =>
            {
                if (form.GetType().Name != "ChartMappingForm") return false;
                // ProductShell.Field reads a field of the form by name, which reaches the grid and
                // OK button behind the dialog.
                var grid = ProductShell.Field<Infragistics.Win.UltraWinGrid.UltraGrid>(form, "ultraGrid");
                // Leaves any cell edit in progress before the Target value is set directly on the
                // row.
                grid.ExitEditMode();
                // Only the first mapping row is set: Target 0 is the Date target for the date
                // column. The Benzene series is left to be matched by name.
                grid.Rows[0].Cells["Target"].Value = 0;
                ProductShell.Field<System.Windows.Forms.Button>(form, "buttonOK").PerformClick();
                return true;
            } };
            // A local function, so the same call can be made a second time. The last argument
            // turns grouping on whenever a group column is given.
            PrintReadySheet[] Make() => SheetUtil.MakeSheets(path, "Data", "Chart", query, "Sample Date", "Parameter", "Value", groupBy, groupBy != null);
            // The answerer is disposed when the block ends, after both calls and the assertion.
            using (dialogs)
            {
                PrintReadySheet[] sheets = Make();
                // On a busy machine Mono's modal loop can end before the dialog is first shown, so
                // the test saw no window; MakeSheets has changed nothing then and is asked again.
                if (sheets == null && dialogs.Texts.Count == 0) sheets = Make();
                // The failure message includes dialogs.All, so a failed run shows what the
                // answerer recorded.
                Assert.True(sheets != null, "The chart mapping dialog was not confirmed:\n" + dialogs.All);
                return sheets;
            }
        }

        /// <summary>
        /// Reads a cell from the first worksheet part enumerated. Single throws if the reference is
        /// missing or repeated, so a missing cell fails the test here. Shared-string cells are
        /// resolved by their index into the shared string table. Any other cell returns its raw
        /// stored text, so numbers and dates come back as that text.
        /// </summary>
        private static string ValueOf(SpreadsheetDocument document, string reference)
        {
            Cell cell = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().Single(c => c.CellReference == reference);
            if (cell.DataType?.Value == CellValues.SharedString)
                return document.WorkbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ElementAt(int.Parse(cell.CellValue.Text)).InnerText;
            return cell.CellValue.Text;
        }

        /// <summary>
        /// Expects these results from one export: the title marker replaced, headers written across
        /// the marker row starting at the marker's column, and data from the row below.
        /// </summary>
        [Fact]
        public void FillsATableTemplateFromTheMarkerRowAndReplacesPlaceholders()
        {
            // Two rows: a full one, and one with a null depth and a slash in the station name.
            var table = new DataTable();
            table.Columns.Add("Station", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            table.Columns.Add("Sampled", typeof(DateTime));
            table.Rows.Add("MW-1", 12.5, new DateTime(2020, 1, 1));
            // The slash is kept in the cell value. Only sheet names are cleaned of such
            // characters.
            table.Rows.Add("MW/2", DBNull.Value, new DateTime(2020, 1, 2));

            string path = WriteTemplate();
            try
            {
                // The sheet name goes through PrintReadySheet's cleaning, which leaves "Data" as is.
                var sheet = new DataSheet
                {
                    SheetName = "Data", DataTable = table, BeginningRowPlaceholder = "#ROW_BEGINS#",
                    Placeholders = new[] { new Placeholder { Name = "#QUERY_NAME#", Value = "Wells" } }
                };
                // ExportTableData opens and saves the file at path itself, so the result is
                // checked by reopening it.
                ExcelUtil.ExportTableData(path, sheet);

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    Assert.Equal("Wells", ValueOf(document, "A1"));
                    // The marker was in B3, so the three headers go to B3, C3 and D3, and the
                    // marker text is overwritten.
                    Assert.Equal(new[] { "Station", "Depth", "Sampled" }, new[] { ValueOf(document, "B3"), ValueOf(document, "C3"), ValueOf(document, "D3") });
                    // The depth is stored as the number text "12.5". The date is checked as its
                    // serial-number text, not as formatted text.
                    Assert.Equal(new[] { "MW-1", "12.5", "43831" }, new[] { ValueOf(document, "B4"), ValueOf(document, "C4"), ValueOf(document, "D4") });
                    Assert.Equal("MW/2", ValueOf(document, "B5"));
                    // The empty depth is skipped, and the date cell gets the built-in date format.
                    Assert.DoesNotContain(document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>(), c => c.CellReference == "C5");
                    // StyleIndex indexes the stylesheet's CellFormats list, which the next line
                    // reads.
                    uint style = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().Single(c => c.CellReference == "D5").StyleIndex;
                    Assert.Equal(14u, document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.Elements<CellFormat>().ElementAt((int)style).NumberFormatId.Value);
                }
            }
            finally
            {
                // Runs even when an assertion above throws.
                File.Delete(path);
            }
        }

        // Whole numbers of an integer column go into the sheet as numbers, as decimals do.
        [Fact]
        public void IntegerColumnsAreWrittenAsNumbers()
        {
            var table = new DataTable();
            // An int column, as opposed to the double column in the test above.
            table.Columns.Add("Samples", typeof(int));
            table.Rows.Add(12);

            string path = WriteTemplate();
            try
            {
                ExcelUtil.ExportTableData(path, new DataSheet { SheetName = "Data", DataTable = table, BeginningRowPlaceholder = "#ROW_BEGINS#" });

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    Cell cell = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().Single(c => c.CellReference == "B4");
                    // The cell must be typed as Number, not as a shared or inline string holding
                    // "12".
                    Assert.Equal(CellValues.Number, cell.DataType.Value);
                    Assert.Equal("12", cell.CellValue.Text);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A header written beside the marker of a row that holds a note in column AA goes before
        // the note, so the row's cells stay in column order.
        [Fact]
        public void AHeaderGoesBeforeACellOfColumnAAInItsRow()
        {
            // Only headers are written, since the table has no rows.
            var table = new DataTable();
            table.Columns.Add("Station", typeof(string));
            table.Columns.Add("Depth", typeof(double));

            string path = WriteTemplate();
            try
            {
                // Opened writable, and saved as the using ends, before the export opens the file.
                // AA3 is appended after the marker cell B3.
                using (var document = SpreadsheetDocument.Open(path, true))
                    document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Row>().Single(r => r.RowIndex == 3).Append(Text("AA3", 0));
                ExcelUtil.ExportTableData(path, new DataSheet { SheetName = "Data", DataTable = table, BeginningRowPlaceholder = "#ROW_BEGINS#" });

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    Row row = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Row>().Single(r => r.RowIndex == 3);
                    // As text, "AA3" sorts before "B3", but as a column AA (27) comes after B (2)
                    // and C (3). The expected order is the column order.
                    Assert.Equal(new[] { "B3", "C3", "AA3" }, row.Elements<Cell>().Select(c => c.CellReference.Value));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A marker in column AB: the header and the data start in that column.
        [Fact]
        public void ATableStartsAtAMarkerPastColumnZ()
        {
            // One column and one row: the header goes in the marker cell and the value in the cell
            // below it.
            var table = new DataTable();
            table.Columns.Add("Station", typeof(string));
            table.Rows.Add("MW-1");

            string path = WriteTemplate();
            try
            {
                using (var document = SpreadsheetDocument.Open(path, true))
                    document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().Single(c => c.CellReference == "B3").CellReference = "AB3";
                ExcelUtil.ExportTableData(path, new DataSheet { SheetName = "Data", DataTable = table, BeginningRowPlaceholder = "#ROW_BEGINS#" });

                using (var document = SpreadsheetDocument.Open(path, false))
                    Assert.Equal(new[] { "Station", "MW-1" }, new[] { ValueOf(document, "AB3"), ValueOf(document, "AB4") });
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A query row with no parameter name adds no pivot column; the other readings still pivot.
        [Fact]
        public void SingleChartPivotSkipsRowsWithoutAParameterName()
        {
            // The middle row has an empty parameter name on the same date as the first Benzene
            // reading.
            var query = new DataTable("Wells");
            query.Columns.Add("Sample Date", typeof(DateTime));
            query.Columns.Add("Parameter", typeof(string));
            query.Columns.Add("Value", typeof(double));
            query.Rows.Add(new DateTime(2020, 1, 1), "Benzene", 1.5);
            query.Rows.Add(new DateTime(2020, 1, 1), "", 9.0);
            query.Rows.Add(new DateTime(2020, 2, 1), "Benzene", 2.5);

            // No group column is passed (null).
            PrintReadySheet[] sheets = SheetUtil.MakeSingleChartSheets("unused.xlsx", "Data", "Time Series", query, null, "Sample Date", "Parameter", "Value");

            // The first sheet returned holds the pivot table. It is reached through the
            // ZALNEVEX2013Sheet cast.
            DataTable pivot = ((ZALNEVEX2013Sheet)sheets[0]).DataTable;
            // The pivot keeps the date column and adds one column per parameter name. The empty
            // name adds none.
            Assert.Equal(new[] { "Sample Date", "Benzene" }, pivot.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The 9.0 reading of the nameless row appears in no column. Benzene keeps 1.5 and 2.5
            // for its two dates.
            Assert.Equal(new object[] { 1.5, 2.5 }, pivot.AsEnumerable().Select(r => r["Benzene"]));
        }

        // A chart per station from a template whose data sheet holds a table: each copy of the
        // sheet gets a table id and name of its own.
        [Fact]
        public void TablesCopiedWithTheSheetsOfEachGroupKeepDistinctIdsAndNames()
        {
            string path = WriteTemplate();
            try
            {
                using (var document = SpreadsheetDocument.Open(path, true))
                {
                    var workbook = document.WorkbookPart;
                    // The table goes on the first worksheet part, which is the Data sheet made by
                    // WriteTemplate.
                    var table = workbook.WorksheetParts.First().AddNewPart<TableDefinitionPart>();
                    table.Table = new Table(new TableColumns(new TableColumn { Id = 1, Name = "Station" }) { Count = 1 })
                    { Id = 1, Name = "Table1", DisplayName = "Table1", Reference = "B3:B5" };
                    var chart = workbook.AddNewPart<WorksheetPart>();
                    chart.Worksheet = new Worksheet(new SheetData());
                    // The chart template sheet is blank and named "Time Series", the name passed
                    // to MakeSingleChartSheets below.
                    workbook.Workbook.Sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(chart), SheetId = 2, Name = "Time Series" });
                }

                // Grouped by Station, so the two stations MW-1 and MW-2 each get their own copies.
                SheetUtil.MakeSingleChartSheets(path, "Data", "Time Series", Readings(), "Station", "Sample Date", "Parameter", "Value");

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    Table[] tables = document.WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts).Select(t => t.Table).ToArray();
                    // The template sheets are gone; a copy of the data sheet is left per station.
                    Assert.Equal(2, tables.Length);
                    Assert.Equal(2, tables.Select(t => t.Id.Value).Distinct().Count());
                    Assert.Equal(2, tables.Select(t => t.Name.Value).Distinct().Count());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Without a group column the chart runs over every row of the data sheet.
        [Fact]
        public void TheChartOfAnUngroupedPivotTakesItsLastRow()
        {
            // The chart template from WriteChartTemplate, with a Benzene series over B2:B2.
            string path = WriteChartTemplate();
            try
            {
                // Three dates, so the data sheet holds rows 2 to 4 under its headers.
                Assert.True(SheetUtil.AddSheets(path, MakeSheets(path, Readings(), null)));

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    // Only the chart sheet has a drawing, so Single picks its one chart part.
                    var chart = document.WorkbookPart.WorksheetParts.Single(p => p.DrawingsPart != null).DrawingsPart.ChartParts.Single().ChartSpace;
                    // Three distinct dates under header row 1 fill rows 2 to 4, so the values
                    // range ends at B4 instead of B2.
                    Assert.Equal("'Data'!$B$2:$B$4", chart.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Values>().Single().Descendants<DocumentFormat.OpenXml.Drawing.Charts.Formula>().Single().Text);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A data sheet and a chart sheet per station: the table of each data sheet copy gets an id
        // and name of its own.
        [Fact]
        public void TablesOfTheDataSheetCopiedPerGroupKeepDistinctIdsAndNames()
        {
            string path = WriteChartTemplate();
            try
            {
                // Two stations times a data sheet and a chart sheet each gives the four sheets
                // expected.
                Assert.Equal(4, MakeSheets(path, Readings(), "Station").Length);

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    // Tables are gathered from every worksheet part, so a table left on a template
                    // sheet would also be counted.
                    Table[] tables = document.WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts).Select(t => t.Table).ToArray();
                    Assert.Equal(2, tables.Length);
                    Assert.Equal(2, tables.Select(t => t.Id.Value).Distinct().Count());
                    Assert.Equal(2, tables.Select(t => t.Name.Value).Distinct().Count());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The template sheets deleted after their copies take their formula cells out of the
        // calculation chain, which is then empty and dropped.
        [Fact]
        public void TheTemplateSheetsLeaveNoCellsInTheCalculationChain()
        {
            string path = WriteChartTemplate();
            try
            {
                // Adds a calculation chain with two cells on sheet id 2, the chart template sheet.
                using (var document = SpreadsheetDocument.Open(path, true))
                    document.WorkbookPart.AddNewPart<CalculationChainPart>().CalculationChain = new CalculationChain(
                        new CalculationCell { CellReference = "A1", SheetId = 2 }, new CalculationCell { CellReference = "A2", SheetId = 2 });

                MakeSheets(path, Readings(), "Station");

                using (var document = SpreadsheetDocument.Open(path, false))
                    Assert.Null(document.WorkbookPart.CalculationChainPart);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The names defined on the template data sheet go with it once its copies are made.
        [Fact]
        public void TheTemplateSheetsLeaveNoDefinedNames()
        {
            string path = WriteChartTemplate();
            try
            {
                // One name is local to the first sheet (LocalSheetId 0), the other is
                // workbook-wide. Both refer to ranges on Data.
                using (var document = SpreadsheetDocument.Open(path, true))
                    document.WorkbookPart.Workbook.Append(new DefinedNames(
                        new DefinedName("Data!$A$1:$B$4") { Name = "_xlnm.Print_Area", LocalSheetId = 0 },
                        new DefinedName("Data!$A$2:$A$4") { Name = "Dates" }));

                MakeSheets(path, Readings(), "Station");

                using (var document = SpreadsheetDocument.Open(path, false))
                    Assert.Empty(document.WorkbookPart.Workbook.Descendants<DefinedName>());
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A single-chart template with a note under the marker row: the data rows written
        // between them keep the sheet's rows in order.
        [Fact]
        public void SingleChartDataRowsGoBeforeTheTemplateRowsUnderThem()
        {
            string path = WriteTemplate();
            try
            {
                using (var document = SpreadsheetDocument.Open(path, true))
                {
                    var workbook = document.WorkbookPart;
                    // Row 10 is appended after row 3, so the template's rows stay in ascending
                    // order before the export.
                    workbook.WorksheetParts.First().Worksheet.GetFirstChild<SheetData>().Append(new Row(Text("A10", 0)) { RowIndex = 10 });
                    var chart = workbook.AddNewPart<WorksheetPart>();
                    chart.Worksheet = new Worksheet(new SheetData());
                    workbook.Workbook.Sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(chart), SheetId = 2, Name = "Time Series" });
                }

                // Ungrouped: MakeSingleChartSheets builds the sheets, and AddSingleChartSheets
                // writes them into the same file.
                SheetUtil.AddSingleChartSheets(path, SheetUtil.MakeSingleChartSheets(path, "Data", "Time Series", Readings(), null, "Sample Date", "Parameter", "Value"));

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    uint[] rows = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Row>().Select(r => r.RowIndex.Value).ToArray();
                    // Headers in marker row 3 and three dates in rows 4 to 6 fit between row 1 and
                    // the note in row 10, so the rows read 1, 3, 4, 5, 6, 10.
                    Assert.Equal(new uint[] { 1, 3, 4, 5, 6, 10 }, rows);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A blank sheet added to the workbook at path under the given name and sheet id.
        private static void AddSheet(string path, string name, uint sheetId)
        {
            // The caller picks the sheet id, which lets a test leave gaps in the id sequence.
            using (var document = SpreadsheetDocument.Open(path, true))
            {
                var workbook = document.WorkbookPart;
                var sheet = workbook.AddNewPart<WorksheetPart>();
                sheet.Worksheet = new Worksheet(new SheetData());
                workbook.Workbook.Sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = sheetId, Name = name });
            }
        }

        /// <summary>
        /// Ids in the order of the workbook's Sheets element.
        /// </summary>
        private static uint[] SheetIds(string path)
        {
            using (var document = SpreadsheetDocument.Open(path, false))
                return document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Select(s => s.SheetId.Value).ToArray();
        }

        // A single-chart template whose sheet 3 was deleted, leaving a Notes sheet with id 4: the
        // sheets copied per station take ids of their own.
        [Fact]
        public void SingleChartSheetsCopiedAfterAGapInTheSheetIdsKeepDistinctIds()
        {
            // WriteTemplate's Data (id 1), Time Series (id 2) and Notes (id 4): id 3 is free.
            string path = WriteTemplate();
            try
            {
                AddSheet(path, "Time Series", 2);
                AddSheet(path, "Notes", 4);

                // Two stations get copies of Data and Time Series, and the template sheets are
                // removed. The four copies plus Notes give five sheets.
                SheetUtil.MakeSingleChartSheets(path, "Data", "Time Series", Readings(), "Station", "Sample Date", "Parameter", "Value");

                uint[] ids = SheetIds(path);
                // Counting sheets gives 3 here, so the next id by count would be 4, which Notes
                // holds. The distinct-id check fails on any such clash.
                Assert.Equal(5, ids.Length);
                Assert.Equal(5, ids.Distinct().Count());
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The same for the chart template's data and chart sheets copied per station.
        [Fact]
        public void ChartSheetsCopiedAfterAGapInTheSheetIdsKeepDistinctIds()
        {
            // Data is id 1 and Chart is id 2 from WriteChartTemplate; Notes takes id 4 below.
            string path = WriteChartTemplate();
            try
            {
                AddSheet(path, "Notes", 4);

                MakeSheets(path, Readings(), "Station");

                uint[] ids = SheetIds(path);
                Assert.Equal(5, ids.Length);
                Assert.Equal(5, ids.Distinct().Count());
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The SheetName setter cleans the name on assignment, with no workbook involved.
        /// </summary>
        [Fact]
        public void SheetNamesLoseTheCharactersExcelForbids()
        {
            Assert.Equal("a_b_c", new DataSheet { SheetName = "a/b:c" }.SheetName);
            // Not a one-for-one swap: the brackets leave nothing, and the two slashes give a
            // single underscore.
            Assert.Equal("a_b", new DataSheet { SheetName = "[a//b]" }.SheetName);
        }
    }
}
