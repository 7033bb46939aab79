/*
 * Builds and paints plot legends. Entries come from a LegendEntryIndexer, followed by the plot's
 * visible lines. By default the indexer gives one entry per series; AdditionalLegendEntryIndexer
 * can add extra labelled symbols or images after the series. GetLegendItems turns the entries into
 * bitmap-and-text pairs. Draw paints straight onto a Graphics: it first calls MeasureSize for
 * per-slot column widths and per-row heights, then places every entry with the same column-major
 * layout, where index / perColumn picks the column and index % perColumn picks the row. Each
 * logical column takes two slots in columnWidths, symbol then text, and every margin and gap is 5
 * pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class LegendRenderer
    {
        /// <summary>
        /// Chooses each symbol image in this order: the indexer's image when the entry has a
        /// symbol; otherwise a 16x16 circle filled with the series colour for series-backed
        /// entries; otherwise the indexer's image again; otherwise a blank 16x16 bitmap, so Symbol
        /// is never null. Visible lines follow the indexer entries in the returned list.
        /// </summary>
        public static List<LegendEntry> GetLegendItems(Plot p)
        {
            LegendEntryIndexer legendIndexer = p.GetLegendIndexer();
            // A plot without its own indexer falls back to one entry per series.
            if (legendIndexer == null) legendIndexer = new LegendEntryIndexer(p);

            List<LegendEntry> items = new List<LegendEntry>();
            for (int i = 0; i < legendIndexer.Count; i++)
            {
                Image s = null;
                if (legendIndexer.HasSymbol(i))
                {
                    s = legendIndexer.GetImage(i);
                }                
                else if (legendIndexer.SupportsSeries && i < p.Series.Count)
                {
                    Bitmap b = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.FillEllipse(new SolidBrush(p.Series[i].Color), new RectangleF(0, 0, 16, 16));
                    }
                    s = b;
                }
                // Reached by entries that have no symbol and no series, such as images added
                // through AdditionalLegendEntryIndexer.AddImage, whose picture comes only from
                // GetImage.
                if (s == null) s = legendIndexer.GetImage(i);
                if (s == null) s = new Bitmap(16, 16);                
                items.Add(new LegendEntry()
                {
                    Symbol = s,
                    Text = legendIndexer.Title(i)
                });
            }
            // lines
            List<PlotLine> lines = p.GetVisibleLines();
            if (lines.Count > 0)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    Pen p1 = new Pen(lines[i].LineColor, lines[i].LineThickness) { DashStyle = lines[i].LineStyle };
                    Bitmap b = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        // A y of 8 runs the stroke across the vertical middle of the 16-pixel
                        // bitmap.
                        g.DrawLine(p1, 0, 8, 16, 8);
                    }
                    items.Add(new LegendEntry()
                    {
                        Symbol = b,
                        Text = lines[i].Label
                    });
                }
            }
            return items;
        }

        public static void Draw(Graphics g, Plot p, RectangleF boundary)
        {   
            LegendEntryIndexer indexer = p.GetLegendIndexer();
            // With no custom indexer, nothing is drawn for a plot without series. A NoData message
            // is drawn instead when the first coordinate of each series' first point sums to zero;
            // series with no points add nothing, so a plot whose series are all empty ends up
            // here.
            if (indexer == null)
            {
                if (p.Series.Count == 0) return; 
                double sum = 0;
                foreach (PlotSeries s in p.Series)
                {
                    if (s.Points.Count > 0)
                        sum += s.Points[0][0];
                }
                if (sum == 0) // No data
                {
                    g.DrawText(Resources.NoData, p.Settings.LegendFont, new SolidBrush(p.Settings.LegendTextColor), 
                        boundary.Left, boundary.Top, ContentAlignment.TopLeft);
                    return;
                }
                indexer = new LegendEntryIndexer(p);
            }
            // Height of one line of legend text. It is the default symbol size and is used to
            // centre text vertically within each row.
            float h = System.Windows.Forms.TextRenderer.MeasureText("TEST", p.Settings.LegendFont).Height;

            int totalItems = indexer.Count;

            List<PlotLine> lines = p.GetVisibleLines();
            if (p.SupportsLines && lines.Count > 0) totalItems += lines.Count;

            // Same calculation as in MeasureSize, and it must stay identical, because the returned
            // arrays are indexed by these rows and columns. Example: 7 entries and 3 columns give
            // ceil(7/3)=3, so entries 0–2 fill column 0, 3–5 column 1 and 6 column 2;
            // MinSymbolsPerColumn can raise the count.
            int perColumn = (int)Math.Ceiling((double)totalItems / (double)p.Settings.LegendColumns);
            perColumn = Math.Max(perColumn, indexer.MinSymbolsPerColumn);

            // Float items are pixel offsets from the left and top of the legend
            float[] columnWidths;
            float[] rowHeights;
            // Passing this indexer makes sizing and drawing use the same entries. The returned
            // size already includes the 5-pixel margins and gaps.
            Size size = MeasureSize(g, p, out columnWidths, out rowHeights, indexer);

            // Size the background
            RectangleF backgroundRect = new RectangleF(boundary.Left, boundary.Top, size.Width, size.Height);
            g.FillRectangle(new SolidBrush(p.Settings.LegendBackgroundColor), backgroundRect);
            Pen outline = new Pen(p.Settings.LegendOutlineColor, p.Settings.LegendOutlineThickness);
            g.DrawRectangle(outline, backgroundRect);
            for (int i = 0; i < indexer.Count; i++)
            {
                // c is the row within the column and columnOffset is the symbol slot of the column
                // pair; its text slot is columnOffset + 1. With perColumn 3, entry 4 gives row 1
                // and slot 2.
                int c = i % perColumn;
                int columnOffset = (i / perColumn) * 2;

                float xOffset = backgroundRect.Left + 5;
                float yOffset = backgroundRect.Top + 5;
                // Every earlier slot, symbol or text, adds its width plus a 5-pixel gap.
                for (int cc = 0; cc < columnOffset; cc++) xOffset += columnWidths[cc] + 5; // shift text and symbol to the correct column
                for (int cr = 0; cr < c; cr++) yOffset += rowHeights[cr] + 5; // Move down regardless of track text

                if (indexer.HasSymbol(i))
                {
                    Symbol s = indexer.Symbol(i);
                    if (p.Settings.ActualSymbolSizeInLegend) // Use Symbol size from settings
                    {
                        // Centres the symbol in its cell. Example: a column width of 20 and a
                        // symbol size of 12 put the symbol 4 pixels in from the slot's left edge.
                        float actualXOffset = (columnWidths[columnOffset] - s.Size) / 2F + xOffset;
                        float actualYOffset = (rowHeights[c] - s.Size) / 2F + yOffset; // Symbols are always square
                        g.DrawImage(indexer.Symbol(i).GetImage(), new RectangleF(actualXOffset, actualYOffset, s.Size, s.Size));
                    } else
                    {
                        // Without actual sizes, the symbol is drawn h by h at the top-left of its
                        // cell.
                        g.DrawImage(indexer.Symbol(i).GetImage(), new RectangleF(xOffset, yOffset, h, h));
                    }
                } else if (indexer.SupportsSeries && i < p.Series.Count)
                {
                    // The circle's diameter is the smaller of slot width and row height, so it
                    // fits the cell, and it is then centred on both axes.
                    float sWidth = Math.Min(columnWidths[columnOffset], rowHeights[c]);
                    float xAlignOffset = (columnWidths[columnOffset] - sWidth) / 2F + xOffset;
                    float yAlignOffset = (rowHeights[c] - sWidth) / 2F + yOffset; // Series symbols are always square
                    g.FillEllipse(new SolidBrush(p.Series[i].Color), new RectangleF(xAlignOffset, yAlignOffset, sWidth, sWidth));
                }

                // Moves past the symbol slot and its gap into the text slot.
                xOffset += columnWidths[columnOffset] + 5;
                // Example: row height 20 and text height 15 push the text 2.5 pixels down.
                float seriesHeightOffset = (rowHeights[c] - h) / 2F; // Vertically align to center            
                g.DrawText(indexer.Title(i), p.Settings.LegendFont, new SolidBrush(p.Settings.LegendTextColor), xOffset, yOffset + seriesHeightOffset, ContentAlignment.TopLeft);
            }
            if (p.SupportsLines && lines.Count > 0)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    // Line entries continue numbering after the indexer entries, so they flow into
                    // the same grid.
                    int j = i + indexer.Count;
                    int c = j % perColumn;
                    int columnOffset = (j / perColumn) * 2;

                    float xOffset = backgroundRect.Left + 5;
                    float yOffset = backgroundRect.Top + 5;
                    for (int cc = 0; cc < columnOffset; cc++) xOffset += columnWidths[cc] + 5; // shift text and symbol to the correct column
                    for (int cr = 0; cr < c; cr++) yOffset += rowHeights[cr] + 5; // Move down regardless of track text

                    Pen p1 = new Pen(lines[i].LineColor, lines[i].LineThickness) { DashStyle = lines[i].LineStyle };
                    
                    // The line sample runs the full symbol-slot width at mid-row height.
                    float sHeight = rowHeights[c] / 2F;
                    g.DrawLine(p1, xOffset, yOffset + sHeight, xOffset + columnWidths[columnOffset], yOffset + sHeight);
                    xOffset += columnWidths[columnOffset] + 5;
                    float seriesHeightOffset = (rowHeights[c] - h) / 2F; // Vertically align to center            
                    g.DrawText(lines[i].Label, p.Settings.LegendFont, new SolidBrush(p.Settings.LegendTextColor), xOffset, yOffset + seriesHeightOffset, ContentAlignment.TopLeft);
                }
            }
        }

        /// <summary>
        /// Fills the per-slot column widths and per-row heights that Draw relies on, and returns
        /// the whole legend size. Symbol slots take the largest symbol size, text slots take the
        /// widest measured title, and rows take the largest symbol size in that row.
        /// </summary>
        public static Size MeasureSize(Graphics g, Plot p, out float[] columnWidths, out float[] rowHeights, LegendEntryIndexer legendEntryIndexer = null)
        {
            if (legendEntryIndexer == null) legendEntryIndexer = new LegendEntryIndexer(p);
            // An empty legend returns zero size and empty arrays. This test counts all of p.Lines,
            // not only the visible ones.
            if (legendEntryIndexer.Count == 0 && p.Lines.Count == 0)
            {
                columnWidths = new float[0];
                rowHeights = new float[0];
                return new Size(0,0);
            }
            float h = System.Windows.Forms.TextRenderer.MeasureText("TEST", p.Settings.LegendFont).Height; // Height of a single line of text
            int totalItems = legendEntryIndexer.Count;
            int columns = p.Settings.LegendColumns;

            List<PlotLine> lines = p.GetVisibleLines();
            if (p.SupportsLines && lines.Count > 0) totalItems += lines.Count;

            int perColumn = (int)Math.Ceiling((double)totalItems / (double)p.Settings.LegendColumns); // We need to display 2 columns for each actual column, so that symbols are distinct from text and not too close to the border of the legend.
            perColumn = Math.Max(perColumn, legendEntryIndexer.MinSymbolsPerColumn);
            // Two slots per configured column, symbol then text.
            columnWidths = new float[columns * 2];
            rowHeights = new float[perColumn];

            for (int i = 0; i < legendEntryIndexer.Count; i++)
            {
                int c = i / perColumn * 2; // column offset (symbol column + text column)
                int r = i % perColumn;
                float symbolSize = h;
                if (legendEntryIndexer.HasSymbol(i)) 
                {
                    if (p.Settings.ActualSymbolSizeInLegend) 
                    {
                        // Never smaller than h, so a row is at least one text line tall.
                        symbolSize = Math.Max(legendEntryIndexer.Symbol(i).Size, h);
                    } else
                    {
                        symbolSize = h;
                    }
                }                
                columnWidths[c] = Math.Max(columnWidths[c], symbolSize);
                // Text slot width is the widest title measured by GDI+ in the legend font.
                columnWidths[c + 1] = Math.Max(columnWidths[c + 1], g.MeasureString(legendEntryIndexer.Title(i), p.Settings.LegendFont).Width);
                rowHeights[r] = Math.Max(rowHeights[r], symbolSize); // Symbols are always square
            }
            if (p.SupportsLines && lines.Count > 0)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    int i = j + legendEntryIndexer.Count;
                    int c = (i) / perColumn * 2; // column offset (symbol column + text column)
                    int r = (i) % perColumn;
                    // Symbol column is fixed height
                    columnWidths[c] = Math.Max(columnWidths[c], h);
                    columnWidths[c + 1] = Math.Max(columnWidths[c + 1], g.MeasureString(lines[j].Label, p.Settings.LegendFont).Width);
                    
                    rowHeights[r] = Math.Max(rowHeights[r], h); // Symbols are always square
                }
            }
            
            int width = (int)columnWidths.Sum();
            int height = (int)rowHeights.Sum();

            // Kept on the indexer so the widths and heights from the last measurement stay
            // available through it.
            legendEntryIndexer.ColumnWidths = columnWidths;
            legendEntryIndexer.RowHeights = rowHeights;

            // Adds a 5-pixel gap before each slot and one after the last. Example: 2 columns give
            // 4 slots and 25 extra pixels of width; 3 rows give 20 extra pixels of height.
            return new Size((width + (columnWidths.Length + 1) * 5), height + 5 * (rowHeights.Length + 1));            
        }

        /// <summary>
        /// Default mapping of legend entry i to series i. Subclasses override Count, Title, Symbol,
        /// HasSymbol and GetImage to add other entries.
        /// </summary>
        public class LegendEntryIndexer
        {
            protected Plot m_plot;
            public LegendEntryIndexer(Plot p)
            {
                m_plot = p;
            }

            public float[] ColumnWidths { get; set; }
            public float[] RowHeights { get; set; }

            public virtual bool SupportsSeries { get { return true; } }
            public virtual int MinSymbolsPerColumn { get { return 1; } }
            public virtual int Count
            {
                get { return m_plot.Series.Count; }
            }

            public virtual string Title(int index)
            {
                return m_plot.Series[index].Title;
            }

            public virtual Symbol Symbol(int index)
            {
                return m_plot.Series[index].Symbol;
            }

            public virtual Image GetImage(int index)
            {
                // For a series that shows a line, builds a picture of line plus symbol. The bitmap
                // side is symbol size + 6, the line runs through its middle using the symbol's pen
                // settings, and the symbol image sits at (3,3), leaving a 3-pixel margin. Example:
                // size 10 gives 16x16 with the line at y=8. Otherwise it returns the symbol's
                // image, or null when there is no symbol.
                if (SupportsSeries && index < m_plot.Series.Count && m_plot.Series[index].ShowLine)
                {
                    Symbol s = Symbol(index);
                    int dimension = s.Size + 6;
                    Bitmap b = new Bitmap(dimension, dimension);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        Pen p = new Pen(s.LineColor, s.LineThickness) { DashStyle = (System.Drawing.Drawing2D.DashStyle)s.LineStyle };
                        g.DrawLine(p, 0, dimension / 2, dimension, dimension / 2);
                        g.DrawImage(s.GetImage(), 3, 3);
                    }
                    return b;
                }
                return Symbol(index)?.GetImage();
            }

            public virtual bool HasSymbol(int index)
            {
                return m_plot.Series[index].Symbol != null;
            }
        }

        /// <summary>
        /// Holds extra entries in three parallel lists that AddEntry and AddImage always append to
        /// together. With includeSeries, series take indices 0..Series.Count-1 and the extras
        /// follow, so each override subtracts Series.Count. Example: 3 series and index 4 map to
        /// extra entry 1.
        /// </summary>
        public class AdditionalLegendEntryIndexer : LegendEntryIndexer
        {
            bool m_supportSeries = false;
            List<string> m_labels = new List<string>();
            List<Symbol> m_symbols = new List<Symbol>();
            List<Image> m_images = new List<Image>();
            public AdditionalLegendEntryIndexer(Plot p, bool includeSeries) : base(p) {
                m_supportSeries = includeSeries;
            }

            public override bool SupportsSeries { get { return m_supportSeries; } }

            public override int Count
            {
                get
                {
                    if (!m_supportSeries) return m_labels.Count;
                    return m_plot.Series.Count + m_labels.Count;
                }
            }
            /// <summary>
            /// Makes the layout's perColumn at least the number of extra entries.
            /// </summary>
            public override int MinSymbolsPerColumn { get { return m_labels.Count; } }

            public void AddEntry(string label, Symbol symbol)
            {
                m_labels.Add(label);
                m_symbols.Add(symbol);
                // The symbol's image is taken once, when the entry is added.
                m_images.Add(symbol?.GetImage());
            }

            public void AddImage(string label, Image image)
            {
                m_labels.Add(label);
                // A null symbol marks an image-only entry: HasSymbol is false for it, so Draw
                // paints only its text and GetLegendItems uses the stored image.
                m_symbols.Add(null);
                m_images.Add(image);
            }

            public override bool HasSymbol(int index)
            {
                if (m_supportSeries)
                {
                    if (index < m_plot.Series.Count) return base.HasSymbol(index);
                    else return m_symbols[index - m_plot.Series.Count] != null;
                }
                return m_symbols[index] != null;
            }

            public override string Title(int index)
            {
                if (m_supportSeries)
                {
                    if (index < m_plot.Series.Count) return base.Title(index);
                    return m_labels[index - m_plot.Series.Count];
                }
                return m_labels[index];
            }
            public override Symbol Symbol(int index)
            {
                if (m_supportSeries)
                {
                    if (index < m_plot.Series.Count) return base.Symbol(index);
                    return m_symbols[index - m_plot.Series.Count];
                }
                return m_symbols[index];
            }

            public override Image GetImage(int index)
            {
                // The base handles series indices, and it also handles extras that have a symbol
                // through the overridden Symbol. The stored image is used only when that returns
                // null for an extra entry.
                Image s = base.GetImage(index);
                // When series are included, the index into m_images is reduced by the series
                // count, like the other overrides.
                if (s == null && (!m_supportSeries || index >= m_plot.Series.Count))
                    s = m_images[m_supportSeries ? index - m_plot.Series.Count : index];
                return s;
            }
        }
    }

    /// <summary>
    /// Symbol picture and text pair returned by GetLegendItems.
    /// </summary>
    public class LegendEntry
    {
        public Image Symbol { get; set; }
        public string Text { get; set; }
    }
}
