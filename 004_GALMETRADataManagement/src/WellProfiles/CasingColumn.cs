/*
 * Draws casing intervals from a depth-indexed table as scaled pipe blocks in a well-profile
 * column, with a stickup cap above them, optional reducer wedges between narrowing intervals, and
 * side labels. UpdateTopAndBottom must run before drawing: it computes MaxDiameter (the diameter
 * that maps to the full column width), records warnings and errors, and clears the rows when
 * nothing can be drawn. In stacked mode every interval is centred on one axis and MaxDiameter is
 * the widest diameter. Otherwise rows are grouped by CasingIdEntity into side-by-side strings,
 * placed from the externally supplied WellData map. DrawTop and Draw both turn the diam_ column
 * into pixel widths through MaxDiameter and WellData.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Xml.Linq;

    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core.Properties;
    using GALMETRA.DataManagement.Core.WellProfiles;
    using GALMETRA.DataManagement.Data;

    [global::System.Serializable]
    public class CasingColumn : IntervalColumn
    {
        /// <summary>
        /// Start color of the block gradient in Draw when UseColorInsteadOfImage is set. DrawTop
        /// uses it for the stickup only when UseCasingColorForStickup is true.
        /// </summary>
        private Color m_casingColor = Color.SaddleBrown;
        /// <summary>
        /// When true, blocks are filled with a color gradient. When false, they are filled with the
        /// tiled image from ImageColumnName, and UpdateTopAndBottom warns about rows that lack one.
        /// </summary>
        private bool m_useColor = true;
        /// <summary>
        /// Turns on the reducer wedge that Draw adds between a wider interval and the narrower one
        /// directly below it.
        /// </summary>
        private bool m_showReducer = false;
        /// <summary>
        /// Chooses between one centred stack (true) and side-by-side strings keyed by
        /// CasingIdEntity (false). It changes both how MaxDiameter is computed and how blocks are
        /// placed.
        /// </summary>
        private bool m_stacked = true;
        private bool m_orderedById = true;
        private bool m_ascending = true;
        /// <summary>
        /// Label data gathered while drawing blocks, so that leader lines and boxes can be drawn
        /// after all blocks. Center is the block's horizontal midpoint, and Top and Bottom are its
        /// pixel edges.
        /// </summary>
        private struct LabelDetails
        {
            public string Text { get; set; }

            public float Center { get; set; }

            public float Top { get; set; }

            public float Bottom { get; set; }

            public float Height
            {
                get
                {
                    return Bottom - Top;
                }
            }
        }

        /// <summary>
        /// Pixel edges and fill brush of the block drawn just before the current one. Vertical is
        /// that block's bottom, which is compared with the next block's top to detect a step in
        /// diameter.
        /// </summary>
        private class ReducerInterval
        {
            public float Left { get; set; }

            public float Right { get; set; }

            public float Vertical { get; set; }

            public Brush Brush { get; set; }
        }

        /// <summary>
        /// Labels are hidden by default; the base constructor runs first.
        /// </summary>
        public CasingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            TextIsVisible = false;
        }

        /// <summary>
        /// Settings are applied before text is hidden, so TextIsVisible ends up false whatever the
        /// settings update does.
        /// </summary>
        public CasingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults) : base(parent, dataProvider)
        {
            UpdateWellProfileSettings(defaults);
            TextIsVisible = false;
        }

        /// <summary>
        /// Name of the data column whose value tells which string a row belongs to in side-by-side
        /// mode. Its string form must match a key in WellData. UpdateTopAndBottom fills in
        /// "casing_id" when this is blank and the source table has that field.
        /// </summary>
        public string CasingIdEntity { get; set; }

        public bool ShowReducer
        {
            get
            {
                return m_showReducer;
            }
            set
            {
                m_showReducer = value;
            }
        }

        public bool Stacked
        {
            get
            {
                return m_stacked;
            }
            set
            {
                m_stacked = value;
            }
        }

        public bool OrderedById
        {
            get
            {
                return m_orderedById;
            }
            set
            {
                m_orderedById = value;
            }
        }

        public bool Ascending
        {
            get
            {
                return m_ascending;
            }
            set
            {
                m_ascending = value;
            }
        }

        public Color CasingColor
        {
            get
            {
                return m_casingColor;
            }

            set
            {
                m_casingColor = value;
            }
        }

        public bool UseColorInsteadOfImage
        {
            get
            {
                return m_useColor;
            }

            set
            {
                m_useColor = value;
            }
        }

        /// <summary>
        /// When true, DrawTop paints the stickup with CasingColor instead of StickupColor.
        /// </summary>
        public bool UseCasingColorForStickup { get; set; }

        public Color StickupColor { get; set; }

        /// <summary>
        /// Diameter, in the data's own units, that spans the full column width. UpdateTopAndBottom
        /// recomputes it, and it is the divisor for every width and offset in DrawTop and Draw.
        /// </summary>
        public double MaxDiameter { get; set; }

        /// <summary>
        /// Per-string layout for side-by-side mode, keyed by the CasingIdEntity value. Each entry's
        /// LayoutOffset is that string's centreline and its MaxDiameter is the string's width, both
        /// in diameter units from the column's left edge. This class never fills it, so it must be
        /// set before drawing when Stacked is false.
        /// </summary>
        public Dictionary<string, WellData> WellData { get; set; }

        /// <summary>
        /// Draws the stickup at the head of the column: a flat base ring across the full width,
        /// then either one pipe stub sized to the widest interval (stacked) or one stub per
        /// WellData entry (side by side). Each piece is painted after the one behind it, so the
        /// stub and its rim overlap the base.
        /// </summary>
        public override void DrawTop(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            // Base ring: an ellipse 10 pixels high, starting 30 pixels below the top.
            // LinearGradientBrush throws on a zero-sized rectangle, so drawing stops here in that
            // case.
            RectangleF outerTriangle = new RectangleF(boundary.Left, boundary.Top + 30f, boundary.Width, 10f);
            if (outerTriangle.Width == 0 || outerTriangle.Height == 0)
            {
                return;
            }

            // Factors 0, 1, 0 at positions 0, .5 and 1 put the stickup color at both edges and
            // BlanchedAlmond in the middle of the horizontal (0 degree) gradient, which gives a
            // rounded, lit look.
            float[] factors = new float[] { .0f, 1f, .0f };
            float[] positions = new float[] { .0f, .5f, 1.0f };
            Blend b = new Blend
            {
                Factors = factors,
                Positions = positions
            };

            Color colorForGradient = StickupColor;
            if (UseCasingColorForStickup)
            {
                colorForGradient = CasingColor;
            }

            LinearGradientBrush l = new LinearGradientBrush(
                outerTriangle,
                colorForGradient,
                Color.BlanchedAlmond,
                0f)
            {
                Blend = b
            };

            g.FillEllipse(l, outerTriangle);
            g.DrawEllipse(Pens.Black, outerTriangle.Left, outerTriangle.Top, outerTriangle.Width, outerTriangle.Height);

            // A 5-pixel band, 35 to 40 pixels below the top, covers the lower half of the ring.
            outerTriangle = new RectangleF(
                boundary.Left,
                boundary.Top + 35f,
                boundary.Width,
                5f);

            factors = new float[] { .0f, 1f, .0f };
            positions = new float[] { .0f, .5f, 1.0f };
            b = new Blend
            {
                Factors = factors,
                Positions = positions
            };

            l = new LinearGradientBrush(
                outerTriangle,
                colorForGradient,
                Color.BlanchedAlmond,
                0f)
            {
                Blend = b
            };

            g.FillRectangle(l, outerTriangle);
            g.DrawRectangle(Pens.Black, outerTriangle.Left, outerTriangle.Top, outerTriangle.Width, outerTriangle.Height);

            // The widest non-null diam_ sets the stub width. If no diameter is positive, nothing
            // more is drawn.
            if (Stacked)
            {
                double maxDiameter = 0.0;
                foreach (DataRow row in Data.Rows)
                {
                    if (row["diam_"] != DBNull.Value)
                    {
                        maxDiameter = Math.Max(Convert.ToDouble(row["diam_"]), maxDiameter);
                    }
                }

                if (maxDiameter <= 0.0)
                {
                    return;
                }

                // Centres the stub by splitting the unused diameter to both sides and scaling it
                // to pixels. For example, MaxDiameter 20, a widest row of 10 and a 100-pixel
                // column give left = 5 / 20 * 100 = 25 and width = 10 / 20 * 100 = 50. After
                // UpdateTopAndBottom in stacked mode both diameters are equal, so left is 0.
                float left = Convert.ToSingle(MaxDiameter - maxDiameter) / 2;
                left = left / Convert.ToSingle(MaxDiameter) * Convert.ToSingle(boundary.Width);

                RectangleF innerArea = new RectangleF(
                    boundary.Left + left,
                    boundary.Top,
                    Convert.ToSingle(maxDiameter / MaxDiameter * boundary.Width),
                    boundary.Height);

                // Pipe stub from 10 to 40 pixels below the top, using the same three-point
                // highlight.
                outerTriangle = new RectangleF(
                    innerArea.Left,
                    boundary.Top + 10f,
                    innerArea.Width,
                    30f);

                factors = new float[] { .0f, 1f, .0f };
                positions = new float[] { .0f, .5f, 1.0f };
                b = new Blend
                {
                    Factors = factors,
                    Positions = positions
                };

                l = new LinearGradientBrush(
                    outerTriangle,
                    colorForGradient,
                    Color.BlanchedAlmond,
                    0f)
                {
                    Blend = b
                };

                g.FillRectangle(l, outerTriangle);
                g.DrawRectangle(Pens.Black, outerTriangle.Left, outerTriangle.Top, outerTriangle.Width, outerTriangle.Height);

                // Rim: a plain two-stop gradient from BlanchedAlmond on the left to the stickup
                // color on the right, drawn as an 8-pixel ellipse from 6 to 14 pixels below the
                // top, over the stub's upper end.
                l = new LinearGradientBrush(
                    outerTriangle,
                    Color.BlanchedAlmond,
                    colorForGradient,
                    0f);

                factors = new float[] { 0.0f, 1f };
                positions = new float[] { .0f, 1.0f };
                b = new Blend
                {
                    Factors = factors,
                    Positions = positions
                };

                l.Blend = b;

                g.FillEllipse(
                    l,
                    innerArea.Left,
                    boundary.Top + 6f,
                    innerArea.Width,
                    8);

                g.DrawEllipse(
                    Pens.Black,
                    innerArea.Left,
                    boundary.Top + 6f,
                    innerArea.Width,
                    8);
            }
            else
            {
                // One stub per string; entries without a positive diameter are skipped. WellData
                // must not be null here.
                foreach (WellData data in WellData.Values)
                {
                    if (data.MaxDiameter <= 0.0)
                    {
                        continue;
                    }

                    float left = 0f;
                    // LayoutOffset is the string's centreline, so its left edge is the offset
                    // minus half its width, scaled to pixels. For example, a total MaxDiameter of
                    // 30, a string with offset 25 and width 10, and a 150-pixel column give left =
                    // 20 / 30 * 150 = 100 and width = 10 / 30 * 150 = 50.
                    left = Convert.ToSingle(data.LayoutOffset - data.MaxDiameter / 2);
                    left = left / Convert.ToSingle(MaxDiameter) * Convert.ToSingle(boundary.Width);

                    RectangleF innerArea = new RectangleF(
                        boundary.Left + left,
                        boundary.Top,
                        Convert.ToSingle(data.MaxDiameter / MaxDiameter * boundary.Width),
                        boundary.Height);

                    outerTriangle = new RectangleF(
                        innerArea.Left,
                        boundary.Top + 10f,
                        innerArea.Width,
                        30f);

                    factors = new float[] { .0f, 1f, .0f };
                    positions = new float[] { .0f, .5f, 1.0f };
                    b = new Blend
                    {
                        Factors = factors,
                        Positions = positions
                    };

                    l = new LinearGradientBrush(
                        outerTriangle,
                        colorForGradient,
                        Color.BlanchedAlmond,
                        0f)
                    {
                        Blend = b
                    };

                    g.FillRectangle(l, outerTriangle);
                    g.DrawRectangle(Pens.Black, outerTriangle.Left, outerTriangle.Top, outerTriangle.Width, outerTriangle.Height);

                    l = new LinearGradientBrush(
                        outerTriangle,
                        Color.BlanchedAlmond,
                        colorForGradient,
                        0f);

                    factors = new float[] { 0.0f, 1f };
                    positions = new float[] { .0f, 1.0f };
                    b = new Blend
                    {
                        Factors = factors,
                        Positions = positions
                    };

                    l.Blend = b;

                    g.FillEllipse(
                        l,
                        innerArea.Left,
                        boundary.Top + 6f,
                        innerArea.Width,
                        8f);

                    g.DrawEllipse(
                        Pens.Black,
                        innerArea.Left,
                        boundary.Top + 6f,
                        innerArea.Width,
                        8f);
                }
            }
        }

        /// <summary>
        /// Turns each row's depth interval into a pixel block, fills and outlines it, optionally
        /// draws a reducer from the previous block, and queues a label. Labels are drawn after the
        /// loop so they lie on top of every block. Rows are handled in table order, which also
        /// decides which block counts as the previous one for reducers.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            // Pixels per depth unit over the parent's depth range. For example, Top 0, Bottom 100
            // and a 500-pixel column give 5, so a row from 20 to 40 maps to 100 and 200 pixels
            // below boundary.Top.
            double scale = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);
            ReducerInterval reducerInterval = new ReducerInterval();
            List<LabelDetails> labels = new List<LabelDetails>();
            foreach (DataRow row in Data.Rows)
            {
                float top = Convert.ToSingle((Convert.ToDouble(row[TopEntity]) - ParentDepth.Top) * scale + boundary.Top);
                float bottom = Convert.ToSingle((Convert.ToDouble(row[BottomEntity]) - ParentDepth.Top) * scale + boundary.Top);

                // Fraction of MaxDiameter this row takes up. In stacked mode a row without a
                // diameter keeps the value 1, which means full width.
                float pct = 1f;
                if (row["diam_"] != DBNull.Value)
                {
                    pct = Convert.ToSingle(Convert.ToDouble(row["diam_"]) / MaxDiameter);
                }
                else if (!Stacked)
                {
                    // If stacked we plot an empty block. Otherwise we don't plot.
                    continue;
                }

                // In stacked mode the block is centred. For example, a 100-pixel column with pct
                // 0.4 gives width 40 and margin 30.
                float width = boundary.Width * pct;
                float margin = (boundary.Width - width) / 2;

                // Side-by-side placement replaces the centred margin. The row's casing id must be
                // a key in WellData, or the lookup throws.
                if (!Stacked)
                {
                    // Place it in the area.
                    WellData areaData = WellData[row[CasingIdEntity].ToString()];
                    if (areaData.MaxDiameter <= 0.0)
                    {
                        continue;
                    }

                    // trueWidth works out to the row's own diameter, because the string maximum
                    // cancels. margin is the block's left edge in diameter units around the
                    // string's centreline, scaled to pixels the same way as in DrawTop. For
                    // example, a 7-unit row in a string centred at 25, with a total MaxDiameter of
                    // 30 and a 150-pixel column, gives margin (25 - 3.5) / 30 * 150 = 107.5 and
                    // width 35.
                    double trueWidth = areaData.MaxDiameter * Convert.ToSingle(Convert.ToDouble(row["diam_"]) / areaData.MaxDiameter);
                    // X = the boundary.Left + this.
                    margin = Convert.ToSingle(areaData.LayoutOffset - trueWidth / 2);
                    margin = margin / Convert.ToSingle(MaxDiameter) * Convert.ToSingle(boundary.Width);
                    width = Convert.ToSingle(trueWidth / MaxDiameter * boundary.Width);
                    double factor = boundary.Width / MaxDiameter;
                    float offsetInBoundary = Convert.ToSingle(areaData.LayoutOffset * factor);
                }

                RectangleF blockBoundary = new RectangleF(
                    boundary.Left + margin,
                    top,
                    width,
                    bottom - top);

                // The fill and the reducer are drawn only when the image layer is visible, and so
                // is the outline.
                if (ImageIsVisible)
                {
                    Brush background = null;
                    // The size check keeps LinearGradientBrush from throwing on a block with zero
                    // height or width. The same three-stop highlight as in DrawTop gives a rounded
                    // pipe look.
                    if (UseColorInsteadOfImage && blockBoundary.Height > 0f && blockBoundary.Width > 0f)
                    {
                        float[] factors = new float[] { .0f, 1f, .0f };
                        float[] positions = new float[] { .0f, .5f, 1.0f };
                        Blend b = new Blend();
                        b.Factors = factors;
                        b.Positions = positions;

                        LinearGradientBrush l = new LinearGradientBrush(
                            blockBoundary,
                            m_casingColor,
                            Color.BlanchedAlmond,
                            0f)
                        {
                            Blend = b
                        };

                        background = l;
                        g.FillRectangle(background, blockBoundary);
                    }
                    else
                    {
                        // Image bytes are decoded for each row and tiled. A failed conversion is
                        // logged and the block is left unfilled, with background still null.
                        try
                        {
                            if (Data.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                            {
                                background = new TextureBrush(ImageHelper.BytesToBitmap((byte[])row[ImageColumnName]), WrapMode.Tile);
                                g.FillRectangle(background, blockBoundary);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e, "Failed to convert image from byte array");
                        }
                    }

                    g.DrawRectangle(Pens.Black, boundary.Left + margin, top, width, bottom - top);

                    // Needs rows ordered from top to bottom. A wedge is drawn only when the
                    // previous block is wider on both sides and ends exactly (float equality)
                    // where this one starts.
                    if (ShowReducer)
                    {
                        // The second row. This means the previous interval ends below this one. Show a zig zag.
                        if (reducerInterval.Left < blockBoundary.Left &&
                            reducerInterval.Right > blockBoundary.Right &&
                            reducerInterval.Vertical == blockBoundary.Top)
                        {
                            // The wedge runs from the previous block's full width at this block's
                            // top down to this block's width, sloping by the left-hand step but
                            // never deeper than the block. For example, a previous block spanning
                            // 20 to 80 and this one spanning 30 to 70, 50 pixels tall, give a
                            // 10-pixel-deep wedge.
                            PointF[] points = new PointF[4];
                            points[0] = new PointF(reducerInterval.Left, blockBoundary.Top);
                            points[1] = new PointF(reducerInterval.Right, blockBoundary.Top);
                            float sidewayOffset = blockBoundary.Left - reducerInterval.Left;
                            if (sidewayOffset > blockBoundary.Height)
                            {
                                sidewayOffset = blockBoundary.Height;
                            }

                            points[2] = new PointF(blockBoundary.Right, blockBoundary.Top + sidewayOffset);
                            points[3] = new PointF(blockBoundary.Left, blockBoundary.Top + sidewayOffset);
                            // The wedge takes the previous block's fill, so it stays empty if that
                            // block had none.
                            if (reducerInterval.Brush != null)
                            {
                                g.FillPolygon(reducerInterval.Brush, points);
                            }

                            g.DrawPolygon(Pens.Black, points);
                        }

                        // Recorded for every visible block, even when no wedge was drawn, so each
                        // block is compared only with the one drawn just before it.
                        reducerInterval.Left = blockBoundary.Left;
                        reducerInterval.Right = blockBoundary.Right;
                        reducerInterval.Vertical = blockBoundary.Bottom;
                        reducerInterval.Brush = background;
                    }
                }

                // Add the text at the end because we might want to draw lines for stickups.
                if (TextIsVisible)
                {
                    labels.Add(new LabelDetails
                    {
                        Text = row[TextEntity].ToString(),
                        Center = blockBoundary.Left + blockBoundary.Width / 2,
                        Top = top,
                        Bottom = bottom
                    });
                }
            }

            // Each label box sits 5 pixels to the right of the column, vertically centred on its
            // interval. A horizontal leader runs from the block's centre, with a 6-pixel dot at
            // its start. The box's white fill hides whatever lies under it.
            foreach (LabelDetails ld in labels)
            {
                StringFormat centerMiddleAlignment = new StringFormat();
                centerMiddleAlignment.Alignment = StringAlignment.Center;
                centerMiddleAlignment.LineAlignment = StringAlignment.Center;
                SizeF txtSize = g.MeasureString(ld.Text, Font);
                RectangleF txtBoundary = new RectangleF(
                    boundary.Right + 5,
                    ld.Top + (ld.Height - txtSize.Height) / 2,
                    txtSize.Width + 5,
                    txtSize.Height + 5);

                // The line
                g.DrawLine(
                    Pens.Black,
                    ld.Center,
                    ld.Top + ld.Height / 2,
                    txtBoundary.X,
                    ld.Top + ld.Height / 2);

                // The dot on the end of the line
                g.FillEllipse(
                    Brushes.White,
                    ld.Center - 3,
                    ld.Top + ld.Height / 2 - 3,
                    6,
                    6);

                g.DrawEllipse(
                    Pens.Black,
                    ld.Center - 3,
                    ld.Top + ld.Height / 2 - 3,
                    6,
                    6);

                g.FillRectangle(Brushes.White, txtBoundary);
                g.DrawString(
                    ld.Text,
                    Font,
                    new SolidBrush(FontColor),
                    txtBoundary,
                    centerMiddleAlignment);

                g.DrawRectangle(Pens.Black, txtBoundary.X, txtBoundary.Y, txtBoundary.Width, txtBoundary.Height);
            }
        }

        /// <summary>
        /// Recomputes MaxDiameter from the current Data after the base update, reporting missing
        /// diameters and images. When the layout cannot be drawn, it clears Data.Rows so that Draw
        /// and DrawTop return early.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            base.UpdateTopAndBottom();
            MaxDiameter = 0.0;
            // Stacked: MaxDiameter is the widest diam_. Rows without a diameter only add a warning
            // and are later drawn full width.
            if (Stacked)
            {
                // Find the outer most diameter.
                foreach (DataRow row in Data.Rows)
                {
                    if (row["diam_"] == DBNull.Value)
                    {
                        Warnings.Add(string.Format(Resources.CasingDiameterMissing, row["from_"], row["to_"]));
                    }
                    else
                    {
                        MaxDiameter = Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);
                    }

                    if (ImageIsVisible && !UseColorInsteadOfImage && (!Data.Columns.Contains(ImageColumnName) || row[ImageColumnName] == DBNull.Value))
                    {
                        Warnings.Add(string.Format(Resources.CasingIntervalMissingImage, row["from_"], row["to_"]));
                    }
                }
            }
            else
            {
                // Side-by-side mode needs a casing id column. Without one it records an error and
                // drops every row.
                Table table = _dataProvider.GetTable(DataSource);
                if (string.IsNullOrWhiteSpace(CasingIdEntity) && table.GetFieldByName("casing_id") != null)
                {
                    // Set the default for the matching casing tables in EDD or any database with casing tables.
                    CasingIdEntity = "casing_id";
                }

                if (string.IsNullOrWhiteSpace(CasingIdEntity) || !Data.Columns.Contains(CasingIdEntity))
                {
                    Errors.Add(Resources.MissingCasingIdForClusterWells);
                    Data.Rows.Clear();
                }
                else
                {
                    // Collects the widest diameter per casing id, and MaxDiameter becomes the sum
                    // of these so all strings fit next to each other. For example, id A with 7 and
                    // 9.625 and id B with 13.375 give 9.625 + 13.375 = 23. MaxDiameter is still 0
                    // inside this loop, so max is just a positive row diameter. Rows without a
                    // diameter are errors: they are left out here and skipped by Draw.
                    Dictionary<string, double> sideBySidePlot = new Dictionary<string, double>();
                    foreach (DataRow row in Data.Rows)
                    {
                        if (row["diam_"] == DBNull.Value)
                        {
                            Errors.Add(string.Format(Resources.CasingDiameterMissingSideBySide, row["from_"], row["to_"]));
                        }
                        else
                        {
                            double max = Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);
                            string t = row[CasingIdEntity].ToString();
                            if (sideBySidePlot.ContainsKey(t))
                            {
                                sideBySidePlot[t] = Math.Max(sideBySidePlot[t], max);
                            }
                            else
                            {
                                sideBySidePlot.Add(t, max);
                            }

                            if (ImageIsVisible && !UseColorInsteadOfImage && (!Data.Columns.Contains(ImageColumnName) || row[ImageColumnName] == DBNull.Value))
                            {
                                Warnings.Add(string.Format(Resources.CasingIntervalMissingImage, row["from_"], row["to_"]));
                            }
                        }
                    }

                    foreach (double val in sideBySidePlot.Values)
                    {
                        MaxDiameter += val;
                    }
                }
            }

            // Clearing the rows when no positive width was found keeps Draw from dividing by a
            // zero MaxDiameter.
            if (MaxDiameter == 0.0 && Data.Rows.Count > 0)
            {
                Data.Rows.Clear();
            }
        }

        /// <summary>
        /// Holds only the data-source mapping: the table name and type as attributes, and each
        /// entity column name wrapped in a DataSource element. XAttribute rejects a null value, so
        /// DataSource must be set before saving.
        /// </summary>
        public override XElement ToXElement()
        {
            // Stacked and ShowReducer don't need to be serialized.
            return
                new XElement(
                    "CasingColumn",
                    new XElement(
                        "Entities",
                        new XAttribute("DataSourceType", DataSourceType),
                        new XAttribute("DataSource", DataSource),
                        new XElement(
                            "TopEntity",
                            new XElement(
                                "DataSource",
                                TopEntity)),
                        new XElement(
                            "BottomEntity",
                            new XElement(
                                "DataSource",
                                BottomEntity)),
                        new XElement(
                            "ImageEntity",
                            new XElement(
                                "DataSource",
                                ImageEntity)),
                        new XElement(
                            "TextEntity",
                            new XElement(
                                "DataSource",
                                TextEntity))));
        }

        /// <summary>
        /// Points the column at the configured casing table with fixed from_ and to_ depth columns,
        /// which are the names UpdateTopAndBottom also reads directly for warnings. The material
        /// column supplies both the label text and ImageEntity.
        /// </summary>
        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            DataSource = settings.CasingTable;

            TopEntity = "from_";
            BottomEntity = "to_";

            TextEntity = settings.CasingMaterial;
            ImageEntity = settings.CasingMaterial;
        }
    }
}
