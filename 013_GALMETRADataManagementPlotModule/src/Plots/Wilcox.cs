/*
 * Draws a Wilcox diagram on the Scatter base: conductivity on a logarithmic X axis fixed to
 * 100–5000 against sodium hazard on a Y axis fixed to 0–32. Three fixed linear lines split the Y
 * range into the S1–S4 bands labelled on the right. The X values 250, 750 and 2250 split the X
 * range into the C1–C4 classes, which are labelled along the top and marked with vertical lines.
 * The legend lists the series and then a fixed block of hazard text, and it is sized the same way
 * in GetLegendSize and DrawLegend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class Wilcox : Scatter
    {
        public override PlotType PlotType
        {
            get
            {
                return PlotType.Wilcox;
            }
        }

        /// <summary>
        /// These return Lines[0..2], so InitializeAxes must add the S1, S2 and S3 lines in that
        /// order before these are read.
        /// </summary>
        public PlotLine S1Line { get { return this.Lines[0]; } }
        public PlotLine S2Line { get { return this.Lines[1]; } }
        public PlotLine S3Line { get { return this.Lines[2]; } }

        /// <summary>
        /// These are appended to the legend after every series entry, with no symbol; the empty
        /// strings produce blank spacer rows.
        /// </summary>
        private static string[] LegendLabels = { "", "Sodium (Alkali) hazard:", "S1: Low", "S2: Medium", "S3: High", "S4: Very high", 
                                                   "", "Salinity hazard:", "C1: Low", "C2: Medium", "C3: High", "C4: Very high" };

        /// <summary>
        /// Lines can be attached only to the Y axis, with whatever data type that axis has.
        /// </summary>
        public override Dictionary<string, AxisType> SupportedLineAxes
        {
            get
            {
                return new Dictionary<string, AxisType> { { Resources.YAxis, this.YAxis.DataType } };
            }
        }

        public override Dictionary<string, List<string>> GetAxesOptions()
        {
            return null;
        }

        /// <summary>
        /// The C-index and S-index axes take no parameters.
        /// </summary>
        protected override List<string> ParameterlessAxes
        {
            get
            {
                return new List<string>
                {
                    Resources.X2Axis,
                    Resources.Y2Axis
                };
            }
        }

        public override ParameterControl GetParameterControl()
        {
            return new DefaultParameterControl();
        }

        protected override void InitializeAxes()
        {
            AddPlotParameter(0, new List<IParameter> { KnownParameters.Conductivity }, Resources.XAxis);
            AddPlotParameter(1, new List<IParameter> { KnownParameters.SodiumHazard }, Resources.YAxis);

            // Initialize axes and chart titles etc - it is important to render things properly :)
            Title = Name ?? "";

            // Parameters[0] is read here, so the AddPlotParameter calls must come first.
            Settings.Axes.Add(new PlotAxis(Resources.XAxis, this.DataSettings.Parameters[0].Parameter) { Style = AxisStyle.ForcedRange });

            Settings.Axes.Add(new PlotAxis(Resources.YAxis, this.DataSettings.Parameters[1].Parameter));

            Settings.Axes.Add(new PlotAxis(Resources.X2Axis, "C-index") { Style = AxisStyle.CIndex });

            Settings.Axes.Add(new PlotAxis(Resources.Y2Axis, "S-index") { Style = AxisStyle.SIndex });

            XAxis.Unit = KnownParameters.Conductivity.Unit;
            // The boundaries 250, 750 and 2250 used by the drawing overrides lie inside this
            // 100–5000 range, so with these defaults all three are drawn.
            XAxis.Logarithmic = true;
            XAxis.Auto = false;
            XAxis.Max = 5000;
            XAxis.Min = 100;
            XAxis.MajorGridLines.Show = false;

            YAxis.Unit = KnownParameters.SodiumHazard.Unit;
            YAxis.Min = 0;
            YAxis.Max = 32;
            YAxis.Auto = false;
            YAxis.MinorTickMarks.Interval = 5;
            YAxis.MajorGridLines.Show = false;

            // The X2 and Y2 titles are hidden, but their 10 pt bold fonts still matter: the C1–C4
            // and S1–S4 labels are drawn with AxisTitle.Font.
            this.X2Axis.AxisTitle.Show = false;
            this.X2Axis.AxisTitle.Font = new Font(X2Axis.AxisTitle.Font.FontFamily, 10, FontStyle.Bold);
            this.Y2Axis.AxisTitle.Show = false;
            this.Y2Axis.AxisTitle.Font = new Font(Y2Axis.AxisTitle.Font.FontFamily, 10, FontStyle.Bold);

            // These must remain the first three entries in Lines, because DrawY2Axis evaluates
            // them at XAxis.Max to find the band edges.
            Lines.Add(new PlotLine { Equation = LineEquation.Linear, Param1 = -0.0015816f, Param2 = 10.15816f, Label = "S1", Required = true });
            Lines.Add(new PlotLine { Equation = LineEquation.Linear, Param1 = -0.0022959f, Param2 = 18.22959f, Label = "S2", Required = true });
            Lines.Add(new PlotLine { Equation = LineEquation.Linear, Param1 = -0.0030102f, Param2 = 26.30102f, Label = "S3", Required = true });
        }

        protected override void DrawY2Axis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to, RectangleF labelRegion)
        {
            if (axis == null) return;
            Brush titleBrush = new SolidBrush(axis.AxisTitle.Color);
            float angle = axis.TickLabels.Rotation;

            // Each band runs from the previous line's value at XAxis.Max to the next one's: S1
            // from YAxis.Min up to S1, then S1 to S2, S2 to S3, and S3 to YAxis.Max. These steps
            // must stay in this order.
            float min = YAxis.Min;
            float max = S1Line.EvaluateY(XAxis.Max);
            // The label's Y is the screen position of the band midpoint with min added. Labels sit
            // Padding to the right of the plot area, at the tick-label rotation.
            float pixelHalf = this.YToScreen((min + max) / 2, area, YAxis) + min;
            g.DrawText("S1", axis.AxisTitle.Font, titleBrush, new PointF(area.Right + this.Settings.Padding, pixelHalf), ContentAlignment.MiddleLeft, angle);

            min = max;
            max = S2Line.EvaluateY(XAxis.Max);
            pixelHalf = this.YToScreen((min + max) / 2, area, YAxis) + min;
            g.DrawText("S2", axis.AxisTitle.Font, titleBrush, new PointF(area.Right + this.Settings.Padding, pixelHalf), ContentAlignment.MiddleLeft, angle);

            min = max;
            max = S3Line.EvaluateY(XAxis.Max);
            pixelHalf = this.YToScreen((min + max) / 2, area, YAxis) + min;
            g.DrawText("S3", axis.AxisTitle.Font, titleBrush, new PointF(area.Right + this.Settings.Padding, pixelHalf), ContentAlignment.MiddleLeft, angle);

            min = max;
            pixelHalf = this.YToScreen((min + YAxis.Max) / 2, area, YAxis) + min;
            g.DrawText("S4", axis.AxisTitle.Font, titleBrush, new PointF(area.Right + this.Settings.Padding, pixelHalf), ContentAlignment.MiddleLeft, angle);
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        protected override void DrawX2Axis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (axis == null) return;
            Brush titleBrush = new SolidBrush(axis.AxisTitle.Color);
            Brush tickLabelBrush = new SolidBrush(axis.TickLabels.Color);
            float angle = axis.TickLabels.Rotation;

            // h is Padding above the plot area, and BottomCenter alignment places all the text
            // above it.
            float h = area.Top - this.Settings.Padding;
            float x1 = XToScreen(250, area, XAxis);
            // Class names are centred between their boundaries: C1 from the left edge to 250, then
            // 250 to 750, 750 to 2250, and 2250 to the right edge. Boundary values are printed at
            // the boundaries themselves.
            g.DrawText("C1", axis.AxisTitle.Font, titleBrush, ((x1 - area.Left) / 2) + area.Left, h, ContentAlignment.BottomCenter);
            g.DrawText("250", axis.TickLabels.Font, tickLabelBrush, new PointF(x1, h), ContentAlignment.BottomCenter, angle);

            float x2 = XToScreen(750, area, XAxis);
            g.DrawText("C2", axis.AxisTitle.Font, titleBrush, ((x2 - x1) / 2) + x1, h, ContentAlignment.BottomCenter);
            g.DrawText("750", axis.TickLabels.Font, tickLabelBrush, new PointF(x2, h), ContentAlignment.BottomCenter, angle);

            float x3 = XToScreen(2250, area, XAxis);
            g.DrawText("C3", axis.AxisTitle.Font, titleBrush, ((x3 - x2) / 2) + x2, h, ContentAlignment.BottomCenter);
            g.DrawText("2250", axis.TickLabels.Font, tickLabelBrush, new PointF(x3, h), ContentAlignment.BottomCenter, angle);

            g.DrawText("C4", axis.AxisTitle.Font, titleBrush, ((area.Right - x3) / 2) + x3, h, ContentAlignment.BottomCenter);
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        protected override Size GetLegendSize(Graphics g)
        {
            if (!this.Settings.ShowLegend)
                return new Size(0, 0);

            float maxWidth = 0;
            float actualWidth = 0;
            // A row is as tall as a line in the legend font or the symbol diameter (twice
            // m_symbolSize), whichever is larger.
            float height = g.MeasureString("TEST", this.Settings.LegendFont).Height;
            if (m_symbolSize * 2 > height)
                height = m_symbolSize * 2;

            foreach (PlotSeries series in this.Series)
            {
                actualWidth = g.MeasureString(series.Title, this.Settings.LegendFont).Width;
                if (actualWidth > maxWidth)
                    maxWidth = actualWidth;
            }

            foreach (String label in LegendLabels)
            {
                // Fixed labels have no symbol, so m_symbolSize is taken off their width before
                // comparing.
                actualWidth = g.MeasureString(label, this.Settings.LegendFont).Width - m_symbolSize;
                if (actualWidth > maxWidth)
                    maxWidth = actualWidth;
            }
            // Each column is the widest entry plus the symbol cell and 10. The height returned is
            // that of a single row.
            return new Size(Convert.ToInt32(((maxWidth + height + 10) * this.Settings.LegendColumns) + 5), Convert.ToInt32(height));
        }

        public override void DrawLegend(Graphics g, RectangleF boundary)
        {
            float height = TextRenderer.MeasureText("TEST", this.Settings.LegendFont).Height;
            if (height < m_symbolSize * 2)
                height = m_symbolSize * 2;
            float maxWidth = 0;
            float actualWidth = 0;
            // Series entries come first and the 12 fixed labels follow, forming one sequence that
            // is split into columns.
            int numberOfEntries = Series.Count + LegendLabels.Length;

            //Get the length of the longest legend entry.
            foreach (PlotSeries series in this.Series)
            {
                actualWidth = g.MeasureString(series.Title, this.Settings.LegendFont).Width;
                if (actualWidth > maxWidth)
                    maxWidth = actualWidth;
            }

            foreach (String label in LegendLabels)
            {
                actualWidth = g.MeasureString(label, this.Settings.LegendFont).Width - m_symbolSize;
                if (actualWidth > maxWidth)
                    maxWidth = actualWidth;
            }

            int column = 0;
            // Entries fill each column top to bottom before moving right. Example: 3 series give
            // 15 entries, and with 2 columns that is 8 per column, so entry 8 starts column 1.
            // LegendColumns must be at least 1: at 0 the division gives infinity and
            // Convert.ToInt32 throws.
            int entriesPerColumn = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(numberOfEntries) / Convert.ToDouble(this.Settings.LegendColumns)));
            maxWidth = maxWidth + 10 + height;
            // The box spans the full boundary width and is tall enough for the longest column.
            RectangleF legend = new RectangleF(boundary.Left, boundary.Top, boundary.Width, (int)(5 + entriesPerColumn * (5 + height)));
            g.FillRectangle(new SolidBrush(this.Settings.BackgroundColor), legend);
            g.DrawRectangle(new Pen(this.Settings.LineColor), legend);

            // offset centres the symbol square within the row-height cell.
            float offset = (height - (m_symbolSize * 2)) / 2;
            for (int j = 0; j < this.Series.Count; j++)
            {
                column = j / entriesPerColumn;
                float xPoint = legend.Left + 5 + (column * maxWidth);
                float yPoint = legend.Top + 5 + (j - (column * entriesPerColumn)) * (height + 5);

                if (Series[j].Symbol != null)
                {
                    g.DrawImage(Series[j].Symbol.GetImage(), new RectangleF(xPoint + offset, yPoint + offset, m_symbolSize * 2, m_symbolSize * 2));
                }
                else
                {
                    g.FillEllipse(new SolidBrush(Series[j].Color), new RectangleF(xPoint + offset, yPoint + offset, m_symbolSize * 2, m_symbolSize * 2));
                }
                // Series titles start after the symbol cell; the fixed labels below start at the
                // cell's left edge instead.
                g.DrawText(Series[j].Title, this.Settings.LegendFont, new SolidBrush(this.Settings.LegendTextColor), xPoint + height + 5, yPoint, ContentAlignment.TopLeft);
            }

            // This is the labels that are added to the legend.
            for (int i = 0; i < LegendLabels.Length; i++)
            {
                // Numbering continues after the series, so the fixed labels share the same column
                // split.
                int index = i + this.Series.Count;
                column = index / entriesPerColumn;
                float xPoint = legend.Left + 5 + (column * maxWidth);
                float yPoint = legend.Top + 5 + (index - (column * entriesPerColumn)) * (height + 5);

                g.DrawText(LegendLabels[i], this.Settings.LegendFont, new SolidBrush(this.Settings.LegendTextColor), xPoint, yPoint, ContentAlignment.TopLeft);
            }
        }

        public Wilcox() : base()
        {
        }

        protected override void DrawVerticalGridLines(Graphics g, PlotAxis axis, RectangleF area)
        {
            // The base grid is drawn first, then lines at the class boundaries; the variable
            // height holds an X screen coordinate. Drawing stops at the first boundary that maps
            // past area.Right, because later boundaries are larger. If 2250 fell past the right
            // edge, only the 250 and 750 lines would be drawn.
            base.DrawVerticalGridLines(g, axis, area);
            Pen p = new Pen(Settings.LineColor);
            float height = XToScreen(250, area, XAxis);
            if (height > area.Right) return;
            g.DrawLine(p, height, area.Top, height, area.Bottom);
            height = XToScreen(750, area, XAxis);
            if (height > area.Right) return;
            g.DrawLine(p, height, area.Top, height, area.Bottom);
            height = XToScreen(2250, area, XAxis);
            if (height > area.Right) return;
            g.DrawLine(p, height, area.Top, height, area.Bottom);
        }
    }
}
