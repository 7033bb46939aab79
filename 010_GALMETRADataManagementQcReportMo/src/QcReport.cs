/*
 * Holds the report's sample choice and a top-to-bottom drawing cursor for rendering. ReportCanvas
 * wraps a Graphics and an area supplied by the caller and keeps a running y position. Each drawing
 * call paints at that position and then advances it, so content appears in call order. It owns
 * four fonts derived from one base size and disposes them, but not the Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Which samples a report covers — a stored set or the current selection.</summary>
    public struct QcSelection
    {
        /// <summary>
        /// Serialized as the enum member name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public QcSampleSource Source { get; set; }

        /// <summary>The saved set's id, for <see cref="QcSampleSource.SampleSet"/>.</summary>
        public int SampleSetId { get; set; }

        /// <summary>
        /// The set id is -1 here, since no stored set applies.
        /// </summary>
        public static QcSelection Current => new QcSelection { Source = QcSampleSource.CurrentSelection, SampleSetId = -1 };
    }

    /// <summary>A small drawing helper over the Graphics the preview/export renderer hands us.</summary>
    public sealed class ReportCanvas : IDisposable
    {
        private readonly Graphics _g;
        private readonly RectangleF _area;
        private readonly Font _title;
        private readonly Font _header;
        private readonly Font _body;
        private readonly Font _bodyBold;
        private readonly float _pad;
        private float _y;

        public ReportCanvas(Graphics g, RectangleF area, float baseFontSize = 9f)
        {
            _g = g;
            _area = area;
            _y = area.Top;
            // Spacing scales with the font: at the default 9 pt the pad is 5.4, so a title is
            // followed by 10.8 units of extra space.
            _pad = baseFontSize * 0.6f;
            _title = new Font("Segoe UI", baseFontSize + 4, FontStyle.Bold);
            _header = new Font("Segoe UI", baseFontSize + 1, FontStyle.Bold);
            _body = new Font("Segoe UI", baseFontSize, FontStyle.Regular);
            _bodyBold = new Font("Segoe UI", baseFontSize, FontStyle.Bold);
        }

        public float Y => _y;

        public void Title(string text)
        {
            _g.DrawString(text, _title, Brushes.Black, _area.Left, _y);
            _y += _title.GetHeight(_g) + _pad * 2;
        }

        public void SectionHeader(string text)
        {
            _y += _pad;
            _g.DrawString(text, _header, Brushes.Black, _area.Left, _y);
            _y += _header.GetHeight(_g) + _pad * 0.5f;
        }

        public void KeyValues(IEnumerable<(string Key, string Value)> rows)
        {
            // rows is enumerated twice, once to size the label column and once to draw, so it must
            // yield the same rows each time; empty input gives a width of just two pads.
            float labelWidth = rows.Select(r => _g.MeasureString(r.Key, _body).Width).DefaultIfEmpty(0).Max() + _pad * 2;
            foreach (var row in rows)
            {
                _g.DrawString(row.Key, _body, Brushes.Black, _area.Left, _y);
                _g.DrawString(row.Value ?? string.Empty, _body, Brushes.Black, _area.Left + labelWidth, _y);
                _y += _body.GetHeight(_g);
            }
        }

        public void Paragraph(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                _y += _body.GetHeight(_g);
                return;
            }
            // Measured at the area width so long text wraps, and the cursor then moves by the
            // wrapped height.
            SizeF size = _g.MeasureString(text, _body, (int)_area.Width);
            _g.DrawString(text, _body, Brushes.Black, new RectangleF(_area.Left, _y, _area.Width, size.Height));
            _y += size.Height + _pad;
        }

        public void NoneFound()
        {
            _g.DrawString("None found.", _body, Brushes.Black, _area.Left, _y);
            _y += _body.GetHeight(_g);
        }

        public void Table(string[] headers, IReadOnlyList<string[]> rows)
        {
            DrawGrid(headers, rows.Select(r => (r, false)).ToList());
        }

        public void ReliabilityTable(string[] headers, IReadOnlyList<(string[] Cells, bool Fail)> rows)
        {
            DrawGrid(headers, rows);
        }

        private void DrawGrid(string[] headers, IReadOnlyList<(string[] Cells, bool Fail)> rows)
        {
            int n = headers.Length;
            float[] widths = new float[n];
            // Each column is as wide as its widest cell or bold header, plus a pad on both sides.
            for (int c = 0; c < n; c++)
            {
                widths[c] = _g.MeasureString(headers[c], _bodyBold).Width;
                foreach (var row in rows)
                    if (c < row.Cells.Length) widths[c] = Math.Max(widths[c], _g.MeasureString(row.Cells[c] ?? string.Empty, _body).Width);
                widths[c] += _pad * 2;
            }
            float total = widths.Sum();
            // Columns too wide for the area shrink proportionally: widths 300 and 500 in a
            // 400-wide area become 150 and 250.
            if (total > _area.Width && total > 0)
                for (int c = 0; c < n; c++) widths[c] *= _area.Width / total;

            DrawCells(headers, widths, _bodyBold, Brushes.Black);
            foreach (var row in rows)
                DrawCells(row.Cells, widths, row.Fail ? _bodyBold : _body, row.Fail ? Brushes.Red : Brushes.Black);
        }

        private void DrawCells(string[] cells, float[] w, Font font, Brush brush)
        {
            float x = _area.Left;
            for (int c = 0; c < w.Length; c++)
            {
                // Rows shorter than the header get blank cells; cells past the header count are
                // never drawn.
                string text = cells != null && c < cells.Length ? cells[c] : string.Empty;
                _g.DrawString(text ?? string.Empty, font, brush, x, _y);
                x += w[c];
            }
            _y += font.GetHeight(_g);
        }

        public void Dispose()
        {
            // Only the fonts are released; the Graphics belongs to the caller.
            _title.Dispose();
            _header.Dispose();
            _body.Dispose();
            _bodyBold.Dispose();
        }
    }
}
