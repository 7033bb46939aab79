// Stands in for Infragistics.Win.UltraWinGrid.DocumentExport.UltraGridDocumentExporter: writes the
// grid's shown rows and columns as a table into a PDF file (plain PDF 1.4, Helvetica, A4 landscape).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The columns and rows a grid shows, in the order it shows them.</summary>
    public static class GridExport
    {
        public static List<UltraGridColumn> VisibleColumns(UltraGridBase grid) =>
            grid.DisplayLayout.Bands.Count == 0 ? new List<UltraGridColumn>() :
            grid.DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ThenBy(c => c.Index).ToList();
        public static List<UltraGridRow> VisibleRows(UltraGridBase grid) =>
            grid.Rows?.Where(r => !r.Hidden && !r.IsFilteredOut).ToList() ?? new List<UltraGridRow>();
    }
}

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum GridExportFileFormat { PDF }

    public class UltraGridDocumentExporter : Component
    {
        public UltraGridDocumentExporter() { }
        public UltraGridDocumentExporter(IContainer container) { container?.Add(this); }

        /// <summary>
        /// The format argument is never read, and only band 0's shown columns and rows are written,
        /// as plain text. The library's exporter can also write XPS and keeps child bands and
        /// appearances.
        /// </summary>
        public void Export(UltraGrid grid, string fileName, GridExportFileFormat format)
        {
            var cols = GridExport.VisibleColumns(grid);
            var lines = new List<string[]> { cols.Select(c => c.Header.Caption).ToArray() };
            lines.AddRange(GridExport.VisibleRows(grid).Select(r => cols.Select(c => r.Cells[c].Text).ToArray()));
            using (var s = File.Create(fileName)) WritePdf(s, cols.Select(c => Math.Max(c.Width, 20)).ToArray(), lines);
        }

        const float PageW = 842, PageH = 595, Margin = 30, FontSize = 8, LineH = 11;

        static void WritePdf(Stream stream, int[] widths, List<string[]> lines)
        {
            float total = Math.Max(1, widths.Sum()), scale = (PageW - 2 * Margin) / total;
            int perPage = (int)((PageH - 2 * Margin) / LineH) - 1;
            var pages = new List<string>();
            var body = lines.Skip(1).ToList();
            for (int start = 0; start == 0 || start < body.Count; start += perPage)
            {
                var sb = new StringBuilder("BT /F1 " + FontSize + " Tf\n");
                var pageLines = new[] { lines[0] }.Concat(body.Skip(start).Take(perPage)).ToList();
                for (int i = 0; i < pageLines.Count; i++)
                {
                    float x = Margin, y = PageH - Margin - (i + 1) * LineH;
                    for (int c = 0; c < widths.Length; c++)
                    {
                        int max = Math.Max(1, (int)(widths[c] * scale / (FontSize * 0.5f)));
                        string t = pageLines[i][c] ?? ""; if (t.Length > max) t = t.Substring(0, max);
                        sb.AppendFormat(CultureInfo.InvariantCulture, "1 0 0 1 {0:0.##} {1:0.##} Tm ({2}) Tj\n", x, y, Escape(t));
                        x += widths[c] * scale;
                    }
                }
                pages.Add(sb.Append("ET").ToString());
            }
            var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var content in pages)
            {
                objs.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + PageW + " " + PageH + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objs.Count) + " 0 R >>");
                kids.Add(objs.Count + " 0 R");
            }
            objs[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var enc = Encoding.GetEncoding(1252);
            var offsets = new List<long>();
            void W(string s) { var b = enc.GetBytes(s); stream.Write(b, 0, b.Length); }
            W("%PDF-1.4\n");
            for (int i = 0; i < objs.Count; i++) { offsets.Add(stream.Position); W((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n"); }
            long xref = stream.Position;
            W("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) W(o.ToString("D10") + " 00000 n \n");
            W("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", " ").Replace("\n", " ");
    }
}
