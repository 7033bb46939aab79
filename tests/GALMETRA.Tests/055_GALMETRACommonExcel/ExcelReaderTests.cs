/*
 * Builds small .xlsx files with the Open XML SDK and reads them back with ExcelReader.
 * WriteWorkbook makes a shared string table, a style list with a date format and two sheets: one
 * with gaps between its cells and one with no rows. The tests check sheet names in workbook order
 * and the column count taken from the sheet dimension. They also check how shared strings, numbers
 * and dates become text, and that the formatted runs of one string are joined.
 */
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using GALMETRA.Common.Excel;
using Xunit;

namespace GALMETRA.Tests.Excel
{
    public class ExcelReaderTests
    {
        /// <summary>
        /// A text cell holds only an index into the shared string table.
        /// </summary>
        private static Cell Text(string reference, int sharedIndex) =>
            new Cell { CellReference = reference, DataType = CellValues.SharedString, CellValue = new CellValue(sharedIndex.ToString()) };

        /// <summary>
        /// A number cell keeps its value as written, and style picks an entry in the stylesheet's
        /// cell formats, where 0 is the plain default.
        /// </summary>
        private static Cell Number(string reference, string value, uint style = 0) =>
            new Cell { CellReference = reference, CellValue = new CellValue(value), StyleIndex = style };

        /// <summary>
        /// Each sheet needs a worksheet part plus an entry in the workbook's sheet list that points
        /// at that part through its relationship id.
        /// </summary>
        private static void AddSheet(WorkbookPart workbook, uint id, string name, SheetDimension dimension, params Row[] rows)
        {
            var part = workbook.AddNewPart<WorksheetPart>();
            part.Worksheet = new Worksheet(dimension, new SheetData(rows));
            workbook.Workbook.Sheets.AppendChild(new Sheet { Id = workbook.GetIdOfPart(part), SheetId = id, Name = name });
        }

        private static string WriteWorkbook()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook(new Sheets());
                // Indexes 0 to 3 give Station, Depth, Sampled and MW-1, in the order the text
                // cells below refer to them.
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new SharedStringItem(new Text("Station")), new SharedStringItem(new Text("Depth")),
                    new SharedStringItem(new Text("Sampled")), new SharedStringItem(new Text("MW-1")));
                // Format 1 uses built-in number format 14, a date format, so a cell with style 1
                // holds a date.
                workbook.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(new CellFormats(
                    new CellFormat(), new CellFormat { NumberFormatId = 14, ApplyNumberFormat = true }));

                // The dimension runs to column AB, the 28th, while row 2 leaves C to AA empty.
                AddSheet(workbook, 1, "Stations", new SheetDimension { Reference = "A1:AB2" },
                    new Row(Text("A1", 0), Text("B1", 1), Text("AB1", 2)) { RowIndex = 1 },
                    new Row(Text("A2", 3), Number("B2", "12.5"), Number("AB2", "43831", 1)) { RowIndex = 2 });
                // This sheet has no rows at all and a dimension of A1 only.
                AddSheet(workbook, 2, "Blank", new SheetDimension { Reference = "A1" });
            }
            return path;
        }

        [Fact]
        public void ReadsEverySheetOfAWorkbook()
        {
            string path = WriteWorkbook();
            try
            {
                Assert.Equal(new[] { "Stations", "Blank" }, ExcelReader.ReadSheetNames(path));

                var data = ExcelReader.ReadFile(path);
                var stations = data.Tables["Stations"];
                // The column count follows AB in the dimension, and the first row stays as data
                // rather than becoming headers.
                Assert.Equal(28, stations.Columns.Count);
                Assert.Equal(new object[] { "Station", "Depth", "Sampled" }, new[] { stations.Rows[0][0], stations.Rows[0][1], stations.Rows[0][27] });
                // Numbers come back as text and the empty C2 as an empty string. Serial day 43831
                // under the date format reads as 01/01/2020.
                Assert.Equal(new object[] { "MW-1", "12.5", "", "01/01/2020" }, new[] { stations.Rows[1][0], stations.Rows[1][1], stations.Rows[1][2], stations.Rows[1][27] });

                // A blank sheet comes back as one empty cell, which the importers drop.
                var blank = data.Tables["Blank"];
                Assert.Equal("", blank.Rows[0][0]);
                Assert.Equal(1, blank.Rows.Count);
            }
            finally
            {
                // The temporary file is deleted even when an assertion fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadsTheTextOfAPartlyFormattedCell()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            try
            {
                using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
                {
                    var workbook = document.AddWorkbookPart();
                    workbook.Workbook = new Workbook(new Sheets());
                    // A name typed with its first letters bold is stored as runs, with no direct Text.
                    workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                        new SharedStringItem(new Run(new RunProperties(new Bold()), new Text("MW")), new Run(new Text("-1"))));
                    AddSheet(workbook, 1, "Stations", new SheetDimension { Reference = "A1" }, new Row(Text("A1", 0)) { RowIndex = 1 });
                }

                // The runs are joined in order into one value, so the bold part is not lost.
                Assert.Equal("MW-1", ExcelReader.ReadFile(path).Tables["Stations"].Rows[0][0]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
