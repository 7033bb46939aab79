/*
 * Draws casing intervals as a well-profile column, either stacked with every string centred on one
 * axis or side by side per well using WellData layout offsets. UpdateTopAndBottom must run before
 * drawing: it computes MaxDiameter, the diameter that spans the whole boundary width, reports
 * missing diameters and images, and empties Data when nothing can be drawn. DrawTop then paints
 * the stickup and casing heads above the column, and Draw paints each interval, optional reducers
 * between nested strings, and labels to the right. Depths are read from "from_"/"to_" and the
 * diameter from "diam_".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class CasingColumn : IntervalColumn
    {
        /// <summary>
        /// Names the Data column that identifies which well a row belongs to in side-by-side mode;
        /// its values are the keys looked up in WellData.
        /// </summary>
        public string CasingIdEntity { get; set; }
        public bool ShowReducer { get { return m_showReducer; } set { m_showReducer = value; } }
        public bool Stacked { get { return m_stacked; } set { m_stacked = value; } }
        public bool OrderedById { get { return m_orderedById; } set { m_orderedById = value; } }
        public bool Ascending { get { return m_ascending; } set { m_ascending = value; } }
        public Color CasingColor { get { return m_casingColor; } set { m_casingColor = value; } }
        public bool UseColorInsteadOfImage { get { return m_useColor; } set { m_useColor = value; } }
        /// <summary>
        /// When true, DrawTop uses CasingColor in place of StickupColor.
        /// </summary>
        public bool UseCasingColorForStickup { get; set; }
        public Color StickupColor { get; set; }
        /// <summary>
        /// Set by UpdateTopAndBottom: in stacked mode the largest diam_, in side-by-side mode the
        /// sum of each well's largest diam_. Every drawn width is a fraction of this value times
        /// boundary.Width.
        /// </summary>
        public double MaxDiameter { get; set; }

        public CasingColumn(IMeasuredDepth parent)
            : base(parent)
        {
            TextIsVisible = false;
        }

        /// <summary>
        /// The defaults are applied first, and text is then hidden as in the other constructor.
        /// </summary>
        public CasingColumn(IMeasuredDepth parent, IWellProfileSettings defaults)
            : base(parent)
        {
            UpdateWellProfileSettings(defaults);
            TextIsVisible = false;
        }

        public override void DrawTop(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
                return;
            RectangleF rect = new RectangleF(boundary.Left, boundary.Top + 30, boundary.Width, 10);
            // LinearGradientBrush throws on a rectangle with zero width or height, so a zero-sized
            // band stops drawing here.
            if (rect.Width == 0 || rect.Height == 0)
                return;

            // Factors 0,1,0 at positions 0,0.5,1 put the stickup color at both edges and
            // BlanchedAlmond in the middle, shading the band like a cylinder.
            float[] factors = new float[] { 0f, 1f, 0f };
            float[] pos = new float[] { 0f, 0.5f, 1f };
            Blend blend = new Blend()
            {
                Factors = factors,
                Positions = pos
            };
            Color stickupColor = StickupColor;
            if(UseCasingColorForStickup)
            {
                stickupColor = CasingColor;
            }
            LinearGradientBrush brush = new LinearGradientBrush(rect, stickupColor, Color.BlanchedAlmond, 0f)
            {
                Blend = blend
            };
            g.FillEllipse(brush, rect);
            g.DrawEllipse(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);

            rect = new RectangleF(boundary.Left, boundary.Top + 35, boundary.Width, 5);
            factors = new float[] { 0f, 1f, 0f };
            pos = new float[] { 0f, 0.5f, 1f };
            blend = new Blend()
            {
                Factors = factors,
                Positions = pos
            };

            brush = new LinearGradientBrush(rect, stickupColor, Color.BlanchedAlmond, 0f)
            {
                Blend = blend
            };
            g.FillRectangle(brush, rect);            
            g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);
            if(Stacked)
            {

                // The head is centred in the boundary: left = (MaxDiameter - largest)/2 as a
                // fraction of MaxDiameter. With MaxDiameter 20, largest 10 and width 200: left =
                // 5/20*200 = 50 and width = 100.
                double maxDiameter = 0;
                foreach (DataRow row in Data.Rows)
                {
                    if (row["diam_"] != DBNull.Value)
                        maxDiameter = Math.Max(Convert.ToDouble(row["diam_"]), maxDiameter);
                }

                if (maxDiameter <= 0)
                    return;

                float left = (Convert.ToSingle(MaxDiameter - maxDiameter) / 2);
                left = (left / Convert.ToSingle(MaxDiameter)) * Convert.ToSingle(boundary.Width);
                RectangleF rect2 = new RectangleF(boundary.Left + left, boundary.Top, Convert.ToSingle((maxDiameter / MaxDiameter) * boundary.Width), boundary.Height);

                // A 30-pixel body starts at Top+10 and an 8-pixel-high ellipse cap sits at Top+6.
                // The cap uses a two-stop blend from BlanchedAlmond to the stickup color.
                rect = new RectangleF(rect2.Left, boundary.Top + 10, rect2.Width, 30);
                factors = new float[] { 0f, 1f, 0f };
                pos = new float[] { 0f, 0.5f, 1f };
                blend = new Blend();
                blend.Factors = factors;
                blend.Positions = pos;

                brush = new LinearGradientBrush(rect, stickupColor, Color.BlanchedAlmond, 0f);
                brush.Blend = blend;
                g.FillRectangle(brush, rect);
                g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);

                brush = new LinearGradientBrush(rect, Color.BlanchedAlmond, stickupColor, 0f);
                factors = new float[] { 0f, 1f };
                pos = new float[] { 0f, 1f };
                blend = new Blend();
                blend.Factors = factors;
                blend.Positions = pos;
                brush.Blend = blend;
                g.FillEllipse(brush, rect2.Left, boundary.Top + 6, rect2.Width, 8);
                g.DrawEllipse(Pens.Black, rect2.Left, boundary.Top + 6, rect2.Width, 8);
            }
            else
            {
                // Each well's head is centred on its LayoutOffset, measured in diameter units
                // across the summed MaxDiameter. With offset 15, well maximum 10, MaxDiameter 40
                // and width 200: left = 10/40*200 = 50 and width = 50. Wells with no positive
                // maximum are skipped.
                foreach (var wellData in WellData.Values)
                {
                    if (wellData.MaxDiameter <= 0)
                        continue;

                    float left = 0f;

                    left = Convert.ToSingle(wellData.LayoutOffset - wellData.MaxDiameter / 2);
                    left = (left / Convert.ToSingle(MaxDiameter)) * Convert.ToSingle(boundary.Width);
                    RectangleF rect2 = new RectangleF(boundary.Left + left, boundary.Top, 
                        Convert.ToSingle((wellData.MaxDiameter / MaxDiameter) * boundary.Width), boundary.Height);                    

                    rect = new RectangleF(rect2.Left, boundary.Top + 10, rect2.Width, 30);
                    factors = new float[] { 0f, 1f, 0f };
                    pos = new float[] { 0f, 0.5f, 1f };
                    blend = new Blend();
                    blend.Factors = factors;
                    blend.Positions = pos;

                    brush = new LinearGradientBrush(rect, stickupColor, Color.BlanchedAlmond, 0f);
                    brush.Blend = blend;
                    g.FillRectangle(brush, rect);
                    g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);

                    brush = new LinearGradientBrush(rect, Color.BlanchedAlmond, stickupColor, 0f);
                    factors = new float[] { 0f, 1f };
                    pos = new float[] { 0f, 1f };
                    blend = new Blend();
                    blend.Factors = factors;
                    blend.Positions = pos;
                    brush.Blend = blend;
                    g.FillEllipse(brush, rect2.Left, boundary.Top + 6, rect2.Width, 8);
                    g.DrawEllipse(Pens.Black, rect2.Left, boundary.Top + 6, rect2.Width, 8);
                }                
            }
        }

        public override void Draw(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
                return;

            // Pixels per depth unit. With Top 0, Bottom 1000 and height 500 the factor is 0.5, so
            // a row from 200 to 400 spans from boundary.Top+100 to boundary.Top+200.
            double scalefactor = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);

            // Carries the previous drawn interval's left, right, bottom y and fill brush so the
            // next row can test for a reducer. It starts at zeros with no brush, so results depend
            // on row order.
            ReducerInterval lastInterval = new ReducerInterval();
            List<LabelDetails> labelsToDraw = new List<LabelDetails>();

            foreach (DataRow row in Data.Rows)
            {
                float itop = Convert.ToSingle(
                    (Convert.ToDouble(row[TopEntity]) - ParentDepth.Top) * scalefactor + boundary.Top);
                float ibottom = Convert.ToSingle(
                    (Convert.ToDouble(row[BottomEntity]) - ParentDepth.Top) * scalefactor + boundary.Top);

                // The diameter is a fraction of MaxDiameter. In stacked mode a missing diam_ keeps
                // 1, which draws full width; in side-by-side mode the row is skipped.
                float diameter = 1;
                if (row["diam_"] != DBNull.Value)
                    diameter = Convert.ToSingle(Convert.ToDouble(row["diam_"]) / MaxDiameter);
                else if (!Stacked)
                    continue;

                float swidth = boundary.Width * diameter;
                // Stacked intervals are centred: with width 200 and a fraction of 0.72, swidth =
                // 144 and sleft = 28.
                float sleft = (boundary.Width - swidth) / 2f;

                if (!Stacked)
                {
                    // Every casing id in Data must be a key in WellData, otherwise the dictionary
                    // indexer throws.
                    WellData wellData = WellData[row[CasingIdEntity].ToString()];

                    if (wellData.MaxDiameter <= 0)
                        continue;

                    // The product cancels back to the row's diam_, apart from float rounding. The
                    // interval is then centred on the well's LayoutOffset: with offset 15,
                    // diameter 7, MaxDiameter 40 and width 200, sleft = 11.5/40*200 = 57.5 and
                    // swidth = 35.
                    double casingDiameter = (wellData.MaxDiameter) * (Convert.ToSingle(Convert.ToDouble(row["diam_"]) / wellData.MaxDiameter));
                    sleft = Convert.ToSingle(wellData.LayoutOffset - (casingDiameter) / 2);
                    sleft = (sleft / Convert.ToSingle(MaxDiameter)) * Convert.ToSingle(boundary.Width);
                    swidth = Convert.ToSingle((casingDiameter) / MaxDiameter * boundary.Width);
                }

                RectangleF svgBounds =  new RectangleF(boundary.Left + sleft, itop, swidth, ibottom - itop);
                
                if (ImageIsVisible)
                {
                    Brush tb = null;
                    // The gradient fill needs a non-empty rectangle. When the bounds are empty,
                    // control falls into the image branch even if color was chosen.
                    if (UseColorInsteadOfImage && svgBounds.Height > 0 && svgBounds.Width > 0)
                    {
                        float[] factors = new float[] { 0f, 1f, 0f };
                        float[] pos = new float[] { 0f, 0.5f, 1f };
                        Blend blend = new Blend();
                        blend.Factors = factors;
                        blend.Positions = pos;
                        tb = new LinearGradientBrush(svgBounds, m_casingColor, Color.BlanchedAlmond, 0f)
                        {
                            Blend = blend
                        };
                        g.FillRectangle(tb, svgBounds);
                    }
                    else
                    {
                        try
                        {   
                            // Image bytes are turned into a tiled bitmap brush. If the conversion
                            // fails, the error is logged, the interval stays unfilled and its
                            // outline is still drawn below.
                            if (Data.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                            {
                                tb = new TextureBrush(ImageHelper.BytesToBitmap((Byte[])row[ImageColumnName]), System.Drawing.Drawing2D.WrapMode.Tile);
                                g.FillRectangle(tb, svgBounds);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex, "Failed to convert image from byte array");
                        }
                    }
                    g.DrawRectangle(Pens.Black, boundary.Left + sleft, itop, swidth, ibottom - itop);

                    if (ShowReducer)
                    {
                        // A reducer is drawn only when the previous interval was wider on both
                        // sides and its bottom equals this interval's top exactly (float
                        // comparison). The trapezoid narrows from the previous width to this width
                        // over a height equal to the left inset, capped at this interval's height.
                        // For example, previous 50..150 and current 70..130 give a taper 20 pixels
                        // high.
                        if (lastInterval.Left < svgBounds.Left && lastInterval.Right > svgBounds.Right && lastInterval.Vertical == svgBounds.Top)
                        {
                            PointF[] points = new PointF[4];
                            points[0] = new PointF(lastInterval.Left, svgBounds.Top);
                            points[1] = new PointF(lastInterval.Right, svgBounds.Top);

                            float top_ = svgBounds.Left - lastInterval.Left;
                            if (top_ > svgBounds.Height)
                                top_ = svgBounds.Height;
                            points[2] = new PointF(svgBounds.Right, svgBounds.Top + top_);
                            points[3] = new PointF(svgBounds.Left, svgBounds.Top + top_);

                            // The reducer takes the previous interval's fill, so it has no fill
                            // when that interval had none.
                            if (lastInterval.Brush != null)
                                g.FillPolygon(lastInterval.Brush, points);
                            g.DrawPolygon(Pens.Black, points);
                        }
                        // These values are updated whether or not a reducer was drawn, so only
                        // consecutive rows are ever compared.
                        lastInterval.Left = svgBounds.Left;
                        lastInterval.Right = svgBounds.Right;
                        lastInterval.Vertical = svgBounds.Bottom;
                        // tb is null when no fill was made; the next reducer is then left
                        // unfilled.
                        lastInterval.Brush = tb;
                    }
                }
                // Labels are collected and drawn after every interval so they sit on top of the
                // casing fills.
                if (TextIsVisible)
                {
                    labelsToDraw.Add(new LabelDetails()
                    {
                        Text = row[TextEntity].ToString(),
                        Center = svgBounds.Left + svgBounds.Width / 2,
                        Top = itop,
                        Bottom = ibottom
                    });
                }         
            }

            foreach (LabelDetails ld in labelsToDraw)
            {               
                StringFormat s = new StringFormat();
                s.Alignment = StringAlignment.Center;
                s.LineAlignment = StringAlignment.Center;

                var wd = g.MeasureString(ld.Text, Font);
                // Each label box sits 5 pixels right of the column, vertically centred on its
                // interval. A leader line and a 6-pixel circle connect it to the interval's
                // centre.
                RectangleF rect = new RectangleF(boundary.Right + 5,
                      ld.Top + (ld.Height - wd.Height) / 2, wd.Width + 5, wd.Height + 5);

                g.DrawLine(Pens.Black, ld.Center, ld.Top + ld.Height / 2, rect.X, ld.Top + ld.Height / 2);
                g.FillEllipse(Brushes.White, ld.Center - 3, ld.Top + ld.Height / 2 - 3, 6, 6);
                g.DrawEllipse(Pens.Black, ld.Center - 3, ld.Top + ld.Height / 2 - 3, 6, 6);

                g.FillRectangle(Brushes.White, rect);
                g.DrawString(ld.Text, Font, new SolidBrush(FontColor), rect, s);
                g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public override void UpdateTopAndBottom()
        {
            // The base update runs first, then MaxDiameter is reset so it is rebuilt from the
            // current rows.
            base.UpdateTopAndBottom();
            MaxDiameter = 0;

            if (Stacked)
            {
                foreach (DataRow row in Data.Rows)
                {
                    // In stacked mode a missing diameter is only a warning, because Draw then
                    // paints the interval full width. A missing image is warned about only when
                    // images are shown instead of color.
                    if (row["diam_"] == DBNull.Value)
                        Warnings.Add(string.Format(Properties.Resources.CasingDiameterMissing, row["from_"], row["to_"]));
                    else
                        MaxDiameter = Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);
                    if (ImageIsVisible && !UseColorInsteadOfImage && (!Data.Columns.Contains(ImageColumnName) || row[ImageColumnName] == DBNull.Value))
                        Warnings.Add(string.Format(Properties.Resources.CasingIntervalMissingImage, row["from_"], row["to_"]));
                }
            }
            else
            {
                // The id column defaults to "casing_id" when the template table has that field.
                // Without a usable id column the error is recorded and Data is emptied, so DrawTop
                // and Draw return at once.
                Table table = Core.Services.BaseServices.TemplateService.GetTableByName(DataSource);
                if (string.IsNullOrWhiteSpace(CasingIdEntity) && table.GetFieldByName("casing_id") != null)
                    CasingIdEntity = "casing_id";
                if (string.IsNullOrWhiteSpace(CasingIdEntity) || !Data.Columns.Contains(CasingIdEntity))
                {
                    Errors.Add(Properties.Resources.MissingCasingIdForClusterWells);
                    Data.Rows.Clear();
                    return;
                }

                Dictionary<string, double> maxDiameterPerWell = new Dictionary<string, double>();
                foreach (DataRow row in Data.Rows)
                {
                    // In side-by-side mode a missing diameter is an error, and Draw skips such
                    // rows.
                    if (row["diam_"] == DBNull.Value)
                        Errors.Add(string.Format(Properties.Resources.CasingDiameterMissingSideBySide, row["from_"], row["to_"]));
                    else
                    {
                        // MaxDiameter is still 0 inside this loop, so max is simply the row's
                        // diameter.
                        double max = Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);
                        string id = row[CasingIdEntity].ToString();
                        if (maxDiameterPerWell.ContainsKey(id))
                            maxDiameterPerWell[id] = Math.Max(maxDiameterPerWell[id], max);
                        else
                            maxDiameterPerWell.Add(id, max);
                        if (ImageIsVisible && !UseColorInsteadOfImage && (!Data.Columns.Contains(ImageColumnName) || row[ImageColumnName] == DBNull.Value))
                            Warnings.Add(string.Format(Properties.Resources.CasingIntervalMissingImage, row["from_"], row["to_"]));
                    }
                }
                // Wells are laid out next to each other, so their maxima add up: maxima of 13.375
                // and 9.625 give 23.
                foreach (double d in maxDiameterPerWell.Values)
                {
                    MaxDiameter += d;
                }
            }
            // With no usable diameter there is nothing to scale against, so the rows are cleared
            // and both draw methods return early.
            if (MaxDiameter == 0 && Data.Rows.Count > 0)
                Data.Rows.Clear();
        }

        /// <summary>
        /// Records the data-source mapping: the source type and table as attributes, and each
        /// entity name wrapped in its own DataSource element.
        /// </summary>
        public override XElement ToXElement()
        {
            return new XElement("CasingColumn",
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity", new XElement("DataSource",TopEntity)),
                    new XElement("BottomEntity", new XElement("DataSource", BottomEntity)),
                    new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity", new XElement("DataSource", TextEntity))
                ));
        }

        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            // Depths always come from "from_" and "to_", while the label text and the image are
            // both taken from the casing material field.
            DataSource = settings.CasingTable;
            TopEntity = "from_";
            BottomEntity = "to_";
            TextEntity = settings.CasingMaterial;
            ImageEntity = settings.CasingMaterial;
        }

        /// <summary>
        /// Keyed by casing id, each entry gives a well's LayoutOffset and MaxDiameter. It is only
        /// read in side-by-side mode and must be assigned before drawing.
        /// </summary>
        public Dictionary<string, WellData> WellData { get; set; }

        /// <summary>
        /// The defaults are stacked layout, solid color fill in SaddleBrown, and no reducers.
        /// </summary>
        private bool m_showReducer = false;
        private Color m_casingColor = Color.SaddleBrown;
        private bool m_useColor = true;
        private bool m_stacked = true;
        private bool m_orderedById = true;
        private bool m_ascending = true;

        /// <summary>
        /// Records where a label belongs: the horizontal centre of its interval and its top and
        /// bottom y. Height is derived as Bottom - Top.
        /// </summary>
        private struct LabelDetails
        {
            public string Text { get; set; }
            public float Center { get; set; }
            public float Top { get; set; }
            public float Bottom { get; set; }

            public float Height
            {
                get { return Bottom - Top; }
            }
        }

        /// <summary>
        /// Vertical holds the previous interval's bottom y, which is compared with the next
        /// interval's top.
        /// </summary>
        private class ReducerInterval
        {
            public float Left { get; set; }

            public float Right { get; set; }

            public float Vertical { get; set; }

            public Brush Brush { get; set; }
        }
    }
}
