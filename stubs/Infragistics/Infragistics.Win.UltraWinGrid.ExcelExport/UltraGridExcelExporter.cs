// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter: writes the
// grid's shown columns (headers in row 0) and its shown rows' values into a worksheet.
using System;
using System.ComponentModel;
using System.IO;
using Infragistics.Documents.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container?.Add(this); }

        /// <summary>Writes the grid to a new workbook file; the format follows the file's extension unless given.</summary>
        public Workbook Export(UltraGrid grid, string fileName) =>
            Export(grid, fileName, string.Equals(Path.GetExtension(fileName), ".xls", StringComparison.OrdinalIgnoreCase) ? WorkbookFormat.Excel97To2003 : WorkbookFormat.Excel2007);

        public Workbook Export(UltraGrid grid, string fileName, WorkbookFormat format)
        {
            var workbook = new Workbook(format);
            Export(grid, workbook.Worksheets.Add("Sheet1"));
            workbook.Save(fileName);
            return workbook;
        }

        public Workbook Export(UltraGrid grid, Worksheet sheet)
        {
            var cols = GridExport.VisibleColumns(grid);
            for (int c = 0; c < cols.Count; c++) sheet.Rows[0].Cells[c].Value = cols[c].Header.Caption;
            int r = 1;
            foreach (var row in GridExport.VisibleRows(grid))
            {
                for (int c = 0; c < cols.Count; c++)
                {
                    var cell = row.Cells[cols[c]];
                    object v = cell.Value;
                    sheet.Rows[r].Cells[c].Value = v == null || v is DBNull ? null : cell.ValueListResolved != null || v is Guid || v is Enum ? cell.Text : v;
                }
                r++;
            }
            return sheet.Workbook;
        }
    }
}
