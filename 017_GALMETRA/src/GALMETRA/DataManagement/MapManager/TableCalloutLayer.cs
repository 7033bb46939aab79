using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.DataManagement.MapManager.Properties;

namespace GALMETRA.DataManagement.MapManager
{
    // The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
    using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

    //=================================================================================
    /// <summary>
    /// Callout layer to show table data from another layer.
    /// </summary>
    //=================================================================================
    public class TableCalloutLayer : CalloutLayer, ICalloutTableSettings
    {
        private int m_headerHeight;
        private int m_rowHeight;

        /// <summary>
        /// Gets and sets the list of columns in the source layer to show in the table.
        /// </summary>
        public HashSet<string> VisibleColumns { get; private set; } = new HashSet<string>();

        /// <summary>
        /// Gets and sets the highlights that need to be shown on the layer.
        /// </summary>
        public List<TableHighlight> TableHighlights { get; private set; } = new List<TableHighlight>();

        /// <summary>
        /// Gets and sets the dash style of lines between cells.
        /// </summary>
        public DashStyle LineStyle { get; set; }

        /// <summary>
        /// Gets and sets the color of the header of the table.
        /// Used when toggling between <see cref="ICalloutTableSettings"/> and <see cref="CalloutLayer"/>.
        /// </summary>
        public Color HeaderColor { get; set; } = Color.Gray;

        /// <summary>
        /// Gets and sets the brush of the header of the table.
        /// </summary>
        Brush ICalloutTableSettings.HeaderBrush
        {
            get
            {
                return this.m_headerBrush;
            }
        }

        /// <summary>
        /// Gets and sets the color of the text in the first header row.
        /// Used when toggling between <see cref="ICalloutTableSettings"/> and <see cref="CalloutLayer"/>.
        /// </summary>
        public Color HeaderTextColor { get; set; } = Color.Black;

        /// <summary>
        /// Gets and sets the brush of the text in the first header row.
        /// </summary>
        Brush ICalloutTableSettings.HeaderTextBrush
        {
            get
            {
                return this.m_headerTextBrush;
            }
        }

        /// <summary>
        /// Gets and sets the color of the content in the table.
        /// Used when toggling between <see cref="ICalloutTableSettings"/> and <see cref="CalloutLayer"/>.
        /// </summary>
        public Color TextColor { get; set; } = Color.Black;

        /// <summary>
        /// Gets and sets the brush of the text in the content of the table.
        /// </summary>
        Brush ICalloutTableSettings.TextBrush
        {
            get
            {
                return this.m_textBrush;
            }
        }

        /// <summary>
        /// Gets and sets the color of the rest of the table.
        /// Used when toggling between <see cref="ICalloutTableSettings"/> and <see cref="CalloutLayer"/>.
        /// </summary>
        public Color TableColor { get; set; } = Color.White;

        /// <summary>
        /// Gets and sets the brush of the rest of the table.
        /// </summary>
        Brush ICalloutTableSettings.TableBrush
        {
            get
            {
                return this.m_tableBrush;
            }
        }

        /// <summary>
        /// Gets and sets the color of the lines.
        /// Used when toggling between <see cref="ICalloutTableSettings"/> and <see cref="TableCalloutLayer"/>.
        /// </summary>
        public Color LineColor { get; set; } = Color.Black;

        /// <summary>
        /// Gets and sets the pen to draw border lines with.
        /// </summary>
        System.Drawing.Pen ICalloutTableSettings.LinePen
        {
            get
            {
                return this.m_linePen;
            }
        }

        /// <summary>
        /// Gets and sets the font of the first header row.
        /// </summary>
        public Font HeaderFont { get; set; } = SystemFonts.DefaultFont;

        /// <summary>
        /// Gets and sets the font of the content of the table.
        /// </summary>
        public Font TextFont { get; set; } = SystemFonts.DefaultFont;

        /// <summary>
        /// Gets and sets the width of the lines.
        /// </summary>
        public int LineWidth { get; set; } = 1;

        /// <summary>
        /// Gets and sets the padding of each cell.
        /// </summary>
        public int CellPadding { get; set; } = 2;

        /// <summary>
        /// Gets and sets the height of the header, dependant on the header font.
        /// </summary>
        int ICalloutTableSettings.HeaderHeight
        {
            get
            {
                return this.m_headerHeight;
            }
        }

        /// <summary>
        /// Gets and sets the height of every row in the table, dependant on the text font.
        /// </summary>
        int ICalloutTableSettings.RowHeight
        {
            get
            {
                return this.m_rowHeight;
            }
        }

        /// <summary>
        /// Stores the brush of the table header.
        /// </summary>
        private Brush m_headerBrush = Brushes.Gray;

        /// <summary>
        /// Stores the brush of the rest of the table.
        /// </summary>
        private Brush m_tableBrush = Brushes.White;

        /// <summary>
        /// Stores the brush of the text in the first header row.
        /// </summary>
        private Brush m_headerTextBrush = Brushes.Black;

        /// <summary>
        /// Stores the brush of the text in the content of the table.
        /// </summary>
        private Brush m_textBrush = Brushes.Black;

        /// <summary>
        /// Stores the pen of the lines.
        /// </summary>
        private Pen m_linePen = Pens.Black;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCalloutLayer"/> class.
        /// </summary>
        /// <param name="map">The map to add the layer to.</param>
        /// <param name="sourceLayer">The layer that contains the data used in the layer.</param>
        public TableCalloutLayer(IMap map, ICalloutSource sourceLayer)
            : base(map, sourceLayer)
        {
        }

        /// <summary>
        /// Called when the legend text, callout setting, or plot changes.
        /// </summary>
        protected override void ResetCallouts()
        {
            // "W" is measured as a representative wide glyph to fix one height per row, so text in
            // a font with taller glyphs can be clipped.
            this.m_rowHeight = TextRenderer.MeasureText("W", this.TextFont).Height;
            this.m_headerHeight = TextRenderer.MeasureText("W", this.HeaderFont).Height;
            // New brushes and a new pen are created on every reset. The earlier ones are not
            // disposed here.
            this.m_tableBrush = new SolidBrush(this.TableColor);
            this.m_headerBrush = new SolidBrush(this.HeaderColor);
            this.m_headerTextBrush = new SolidBrush(this.HeaderTextColor);
            this.m_textBrush = new SolidBrush(this.TextColor);
            this.m_linePen = new Pen(this.LineColor, this.LineWidth);
        }

        /// <summary>
        /// Gets the callout to be drawn.
        /// </summary>
        /// <param name="feature">The feature to get the callout for.</param>
        /// <param name="stationId">The id of the station to get the callout for.</param>
        /// <param name="symbology">The current layer symbology.</param>
        /// <returns>The callout to draw.</returns>
        protected override Callout GetCallout(IFeature feature, int stationId, PointScheme symbology)
        {
            // The dictionary is created fresh on every call, so the lookup always misses and a new
            // table is built for each callout.
            Dictionary<int, TableCallout> tableCallouts = new Dictionary<int, TableCallout>();

            TableCallout callout = new TableCallout(this);

            if (tableCallouts.ContainsKey(stationId))
            {
                callout = tableCallouts[stationId];
            }
            else
            {
                tableCallouts.Add(stationId, callout);

                // the table will be empty go prime it with the header row and set default widths
                List<string> headerRow = new List<string>();

                // The header order follows the source column order, which the draw code relies on
                // when it pairs ColumnWidths keys with row cells.
                for (int i = 0; i < this.m_sourceLayer.Attributes.Columns.Count; i++)
                {
                    string columnName = this.m_sourceLayer.Attributes.Columns[i].ColumnName;

                    if (this.VisibleColumns.Contains(columnName))
                    {
                        // turn the column name into a string and store it in the cell collection
                        headerRow.Add(columnName);

                        // the column width is at least the width of the column header
                        callout.ColumnWidths.Add(columnName, TextRenderer.MeasureText(columnName, this.HeaderFont).Width);
                    }
                }

                callout.Rows.Add(headerRow);
            }

            // go through every row in the source layer, and add it to the table if it has the same station id as the current station
            foreach (DataRow row in this.m_sourceLayer.Attributes.Rows)
            {
                // The source rows are filtered by "ID", so a station with several samples gets one
                // table row per sample.
                if (Convert.ToInt32(row["ID"]) == stationId)
                {
                    List<string> tableRow = new List<string>();

                    // go through every field and convert it to a string and add it to the collection
                    for (int j = 0; j < this.m_sourceLayer.Attributes.Columns.Count; j++)
                    {
                        string columnName = this.m_sourceLayer.Attributes.Columns[j].ColumnName;

                        string value = string.Empty;

                        if (row[j] != DBNull.Value)
                        {
                            value = row[j].ToString();

                            // check the highlight criteria
                            foreach (TableHighlight highlight in this.TableHighlights)
                            {
                                if (highlight.Field.Equals(columnName, StringComparison.CurrentCultureIgnoreCase) && highlight.Evaluate(Convert.ToDouble(row[j])))
                                {
                                    // When several highlights match, the last matching one sets
                                    // the colour.
                                    callout.HighlightRows[callout.Rows.Count] = highlight.Color;
                                }
                            }
                        }

                        if (this.VisibleColumns.Contains(columnName))
                        {
                            tableRow.Add(value);

                            // make sure the column is wide enough
                            callout.ColumnWidths[columnName] = Math.Max(callout.ColumnWidths[columnName], TextRenderer.MeasureText(value, this.TextFont).Width);
                        }
                    }

                    callout.Rows.Add(tableRow);
                }
            }

            return callout;
        }

        /// <summary>
        /// Show the editor window for this callout layer.
        /// </summary>
        public override void ShowEditor()
        {
            using (CalloutEditorForm form = new CalloutEditorForm(this))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Gets the name of the callout layer.
        /// </summary>
        /// <returns>The name of the layer</returns>
        public override string ToString()
        {
            return this.Name + " " + Resources.Table;
        }

        /// <summary>
        /// A callout that shows a table.
        /// </summary>
        public class TableCallout : Callout
        {
            /// <summary>
            /// Gets the lists of columns to be shown including their widths.
            /// </summary>
            public Dictionary<string, int> ColumnWidths { get; private set; } = new Dictionary<string, int>();

            /// <summary>
            /// Gets stores the content of the table table.
            /// </summary>
            public List<List<string>> Rows { get; private set; } = new List<List<string>>();

            /// <summary>
            /// Gets and sets the what rows to highlight and in what colours.
            /// </summary>
            public Dictionary<int, Color> HighlightRows { get; private set; } = new Dictionary<int, Color>();

            /// <summary>
            /// The settings of the table.
            /// </summary>
            private ICalloutTableSettings m_settings;

            /// <summary>
            /// Initializes a new instance of the <see cref="TableCallout"/> class.
            /// </summary>
            /// <param name="settings">The callout settings that define how to draw the table.</param>
            public TableCallout(ICalloutTableSettings settings)
            {
                this.m_settings = settings;
            }

            /// <summary>
            /// Gets the image to be drawn.
            /// </summary>
            /// <param name="width">The pixel width of the bitmap.</param>
            /// <param name="height">The pixel height of the bitmap.</param>
            /// <returns>The bitmap image that represents the table.</returns>
            public override Bitmap GetImage(out int width, out int height)
            {
                int lineWidth = this.m_settings.LineWidth;
                int cellPadding = this.m_settings.CellPadding;

                // each column is its width + right and left padding + width line
                // 1 vertical line at start of table
                width = this.ColumnWidths.Values.Sum() + lineWidth + ((cellPadding * 2) + lineWidth) * this.ColumnWidths.Count;
                // Every row has padding and a line, the header adds HeaderHeight, and each data
                // row adds RowHeight. For example, with line 1, padding 2, header 15, row 13 and 3
                // rows: 5*3+1+15+26 = 57.
                height = ((lineWidth + (cellPadding * 2)) * this.Rows.Count) + lineWidth + this.m_settings.HeaderHeight + (this.m_settings.RowHeight * (this.Rows.Count - 1));

                // the lines are generally centered on the edge of a cell, so half the line is shown inside, and half outside the cell, offset for the first and last line
                // to ensure that the lines are fully visible we draw the table on a square with the length being the largest dimension, and then pin the smallest dimension to the side

                // stores the width of the square, always use the greatest height/width
                int position = Math.Max(width, height);

                // stores the position to start drawing the table in pixels from the right and bottom when not filling the square
                int x = 0;
                int y = 0;

                int halfLine = lineWidth / 2;

                if (width > height)
                {
                    // the width is the largest dimension, so we need to pin the smallest dimension to the side along the y axis
                    y = (width - height) / 2;
                }
                else
                {
                    // the height is the largest dimension, so we need to pin the smallest dimension to the side along the x axis
                    x = (height - width) / 2;
                }

                int rowY = cellPadding + lineWidth + y;
                int columnX = 0;

                // The bitmap is square, sized to the larger dimension, and the table is centred
                // along the shorter axis.
                Bitmap image = new Bitmap(position, position);

                using (Graphics g = Graphics.FromImage(image))
                {
					// Filling with a transparent brush paints nothing, so the area outside the
					// table stays at the bitmap's initial transparent pixels.
					g.FillRectangle(Brushes.Transparent, 0, 0, image.Width, image.Height);

					// this will also serve to fill the horizontal lines
					g.FillRectangle(this.m_settings.TableBrush, x, y, width, height);

                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        // fill the header section
                        if (i == 0)
                        {
                            // The header fill covers the top line, so the header colour is drawn
                            // under the first horizontal line.
                            g.FillRectangle(this.m_settings.HeaderBrush, x, y, width, lineWidth + this.m_settings.HeaderHeight + (2 * cellPadding));
                        }

                        // fill for row colours
                        if (this.HighlightRows.ContainsKey(i))
                        {
                            g.FillRectangle(new SolidBrush(this.HighlightRows[i]), x, rowY - cellPadding, width, this.m_settings.RowHeight + (2 * cellPadding));
                        }

                        columnX = x + cellPadding + lineWidth;
                        int j = 0;

                        // Cells are matched to columns by position, which assumes the dictionary
                        // enumerates in insertion order and every row has one cell per visible
                        // column.
                        foreach (string column in this.ColumnWidths.Keys)
                        {
                            if (i == 0)
                            {
                                g.DrawString(this.Rows[i][j], this.m_settings.HeaderFont, this.m_settings.HeaderTextBrush, columnX, rowY);
                            }
                            else
                            {
                                g.DrawString(this.Rows[i][j], this.m_settings.TextFont, this.m_settings.TextBrush, columnX, rowY);
                            }

                            columnX += this.ColumnWidths[column] + (cellPadding * 2) + lineWidth;
                            j++;
                        }

                        if (i == 0)
                        {
                            rowY += lineWidth + this.m_settings.HeaderHeight + (cellPadding * 2);
                        }
                        else
                        {
                            rowY += lineWidth + this.m_settings.RowHeight + (cellPadding * 2);
                        }

                        // The line is placed at the bottom edge of the row just passed, shifted by
                        // half the line width so that a thick line straddles the cell boundary.
                        g.DrawLine(this.m_settings.LinePen, x, rowY - cellPadding - lineWidth + halfLine, x + width - 1, rowY - cellPadding - lineWidth + halfLine);
                    }

                    columnX = x;
                    foreach (int colWidth in this.ColumnWidths.Values)
                    {
                        columnX += colWidth + (2 * cellPadding) + lineWidth;
                        g.DrawLine(this.m_settings.LinePen, columnX + halfLine, y, columnX + halfLine, y + height - 1);
                    }

                    // The odd-width remainder is taken off the height so that the bottom edge
                    // stays inside the bitmap when the line width is odd.
                    g.DrawRectangle(this.m_settings.LinePen, x + halfLine, y + halfLine, width - (2 * halfLine), height - (2 * halfLine) - (lineWidth % 2));
                }

                return image;
            }
        }
    }
}
