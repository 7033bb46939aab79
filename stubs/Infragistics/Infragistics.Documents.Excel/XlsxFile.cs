// Stands in for the Excel 2007 (.xlsx) writer and reader of Infragistics.Documents.Excel, handing the
// file format on to DocumentFormat.OpenXml: one sheet part per worksheet, inline strings, dates styled.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Infragistics.Documents.Excel
{
    internal static class XlsxFile
    {
        public static void Write(Workbook workbook, Stream stream)
        {
            using (var doc = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var wbPart = doc.AddWorkbookPart();
                wbPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                var styles = wbPart.AddNewPart<WorkbookStylesPart>();
                // Cell formatting set on the workbook is not written in this stub: the style sheet
                // has only a plain format and one built-in date-time format (id 22), which every
                // DateTime cell gets whatever its own format was, while Infragistics saves each
                // cell's format.
                styles.Stylesheet = new Stylesheet(
                    new Fonts(new Font()) { Count = 1 },
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2 },
                    new Borders(new Border()) { Count = 1 },
                    new CellStyleFormats(new CellFormat()) { Count = 1 },
                    new CellFormats(new CellFormat(), new CellFormat { NumberFormatId = 22, ApplyNumberFormat = true }) { Count = 2 },
                    new CellStyles(new CellStyle { Name = "Normal", FormatId = 0, BuiltinId = 0 }) { Count = 1 });
                var sheets = wbPart.Workbook.AppendChild(new Sheets());
                uint id = 1;
                foreach (Worksheet sheet in workbook.Worksheets)
                {
                    var part = wbPart.AddNewPart<WorksheetPart>();
                    var data = new SheetData();
                    foreach (WorksheetRow row in sheet.Rows)
                    {
                        var r = new Row { RowIndex = (uint)row.Index + 1 };
                        foreach (WorksheetCell cell in row.Cells)
                        {
                            if (cell.IsEmpty) continue;
                            var c = new Cell { CellReference = ColumnName(cell.ColumnIndex) + (row.Index + 1) };
                            double? number = cell.Number;
                            if (cell.Value is bool b) { c.DataType = CellValues.Boolean; c.CellValue = new CellValue(b ? "1" : "0"); }
                            else if (number.HasValue)
                            {
                                c.CellValue = new CellValue(number.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                                if (cell.Value is DateTime) c.StyleIndex = 1;
                            }
                            else { c.DataType = CellValues.InlineString; c.InlineString = new InlineString(new Text(cell.Text) { Space = SpaceProcessingModeValues.Preserve }); }
                            r.AppendChild(c);
                        }
                        data.AppendChild(r);
                    }
                    part.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(data);
                    sheets.AppendChild(new Sheet { Id = wbPart.GetIdOfPart(part), SheetId = id++, Name = sheet.Name });
                }
            }
        }

        public static Workbook Read(Stream stream)
        {
            var workbook = new Workbook(WorkbookFormat.Excel2007);
            using (var doc = SpreadsheetDocument.Open(stream, false))
            {
                var wbPart = doc.WorkbookPart;
                var shared = wbPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToArray();
                foreach (Sheet s in wbPart.Workbook.Sheets.Elements<Sheet>())
                {
                    var sheet = workbook.Worksheets.Add(s.Name);
                    var part = (WorksheetPart)wbPart.GetPartById(s.Id);
                    foreach (Cell c in part.Worksheet.Descendants<Cell>())
                    {
                        ParseReference(c.CellReference, out int row, out int col);
                        string raw = c.CellValue?.Text;
                        object value;
                        if (c.DataType == null) value = raw == null ? null : (object)double.Parse(raw, System.Globalization.CultureInfo.InvariantCulture);
                        else if (c.DataType.Value == CellValues.InlineString) value = c.InlineString?.InnerText;
                        else if (c.DataType.Value == CellValues.SharedString) value = shared[int.Parse(raw)];
                        else if (c.DataType.Value == CellValues.Boolean) value = raw == "1";
                        else value = raw;
                        if (value is double d && c.StyleIndex != null && c.StyleIndex.Value == 1) value = DateTime.FromOADate(d);
                        sheet.Rows[row].Cells[col].Value = value;
                    }
                }
            }
            return workbook;
        }

        static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26) name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        static void ParseReference(string reference, out int row, out int col)
        {
            int i = 0; col = 0;
            for (; i < reference.Length && char.IsLetter(reference[i]); i++) col = col * 26 + (char.ToUpperInvariant(reference[i]) - 'A' + 1);
            col--; row = int.Parse(reference.Substring(i)) - 1;
        }
    }
}
