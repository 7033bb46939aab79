/*
 * Draws a Piper diagram: two equilateral ternary triangles side by side on one baseline, with a
 * diamond above them. Each sample is plotted three times: once in each triangle, and once where
 * those two points project into the diamond. DrawPlot runs its steps in a fixed order, and
 * DrawAxis must come first. DrawAxis computes every vertex and stores it in m_leftTernary,
 * m_rightTernary and m_diamond, and the grid, point, tick-label and label steps read them.
 * Triangle.GetTernaryPoint turns three values into unit coordinates that callers scale onto a
 * triangle. An optional value at index 6 scales the diamond symbols: DeserializeCustomSettings
 * registers it as a supplementary parameter, DrawPoints may rewrite its limits, and
 * GetLegendIndexer reports them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class Piper : Plot, IParameterSetter
    {
        #region Private Fields
        /// <summary>
        /// Both use 60 degrees in radians. SIN60 turns an equilateral side length into its height
        /// (about 0.866 of the side), and TAN60 is the slope of a 60 degree edge used by
        /// GetProjectedPoint.
        /// </summary>
        private static readonly float SIN60 = (float)Math.Sin(1.0471975511965976);
        private static readonly float TAN60 = (float)Math.Tan(1.0471975511965976);

        /// <summary>
        /// DeserializeCustomSettings replaces this object wholesale, so its ParameterSetter link
        /// must be restored after each replacement.
        /// </summary>
        private PiperSettings m_customSettings = new PiperSettings();
        /// <summary>
        /// These vertex positions are in pixels and are rewritten on every DrawAxis call; before
        /// the first draw all corners are empty points.
        /// </summary>
        private Triangle m_leftTernary = new Triangle();
        private Triangle m_rightTernary = new Triangle();
        private Diamond m_diamond = new Diamond();
        #endregion

        public override PlotType PlotType => PlotType.Piper;

        public override bool SupportsLabels => true;

        /// <summary>
        /// This is the single axis added by InitializeAxes; every edge of the diagram is styled
        /// through it.
        /// </summary>
        private PlotAxis Axis => Settings.Axes[0];

        protected override string GenerateTitle()
        {
            return GetDataSourceName() + " " + Resources.PiperTitle;
        }

        public Piper()
        {
            this.InitializeAxes();
            // Links the settings back to this plot as an IParameterSetter, so the settings can
            // call SetParameter.
            m_customSettings.ParameterSetter = this;
        }

        protected override void InitializeAxes()
        {
            // Six slots in a fixed order, with slots 1 and 3 each summing two ions. Minimum and
            // maximum counts are both 6, so this layout is all the drawing code ever sees.
            this.AddPlotParameter(0, new List<IParameter> { KnownParameters.Ca }, this.Name);
            this.AddPlotParameter(1, new List<IParameter> { KnownParameters.Na, KnownParameters.K }, this.Name);
            this.AddPlotParameter(2, new List<IParameter> { KnownParameters.Mg }, this.Name);
            this.AddPlotParameter(3, new List<IParameter> { KnownParameters.HCO3, KnownParameters.CO3 }, this.Name);
            this.AddPlotParameter(4, new List<IParameter> { KnownParameters.Cl }, this.Name);
            this.AddPlotParameter(5, new List<IParameter> { KnownParameters.SO4 }, this.Name);


            // One axis in meq/L serves every edge. The ticks are percentages formatted with "0",
            // so they print as whole numbers from 0 to 100.
            Settings.Axes.Add(new PlotAxis(this.Name, this.Name)
            {
                Unit = ConcentrationUnits.meqPerL,
                Style = AxisStyle.Piper
            });
            this.Axis.TickLabels.Format = "0";
        }

        public override int MinimumNumberOfParameters => 6;

        public override int MaximumNumberOfParameters => 6;

        /// <summary>
        /// Scaling is on for any positive proportional parameter id; zero or a negative id means
        /// fixed-size symbols.
        /// </summary>
        private bool ScaleSymbols => m_customSettings.ProportionalParameterId > 0;

        public override CustomSettingsControl GetCustomControl()
        {
            return new PiperSettingsControl(m_customSettings);
        }

        protected override void DeserializeCustomSettings()
        {
            // An empty or whitespace string falls back to defaults. Otherwise the JSON replaces
            // the whole object, which is why the setter link and the supplementary parameters are
            // rebuilt below.
            if (string.IsNullOrWhiteSpace(CustomSettings))
                m_customSettings = new PiperSettings();
            else
                m_customSettings = JsonConvert.DeserializeObject<PiperSettings>(CustomSettings);

            m_customSettings.ParameterSetter = this;
            // Cleared first, so that with no proportional parameter the plot carries no extra
            // value.
            DataSettings.SupplementaryParameters.Clear();
            if (m_customSettings.ProportionalParameterId > 0)
            {
                // A type of 4 casts the id to FunctionId and looks up a function; any other type
                // looks the id up as a plain parameter. SetParameter then leaves one supplementary
                // parameter, or none if the lookup returns null.
                if (m_customSettings.ProportionalParameterType == 4)
                    SetParameter(KnownParameters.GetParameter((FunctionId)m_customSettings.ProportionalParameterId));
                else
                    SetParameter(KnownParameters.GetParameter(m_customSettings.ProportionalParameterId));
            }
        }

        protected override void DrawPlot(Graphics graphics, RectangleF boundary)
        {
            float width = 0;
            // The width of "W" in the title font is taken off the boundary, half on each side.
            // Example: a 12 px "W" on a 400 px box gives a 388 px box shifted 6 px right and down.
            if (Axis.AxisTitle.Show)
            {
                width = graphics.MeasureString("W", Axis.AxisTitle.Font).Width;
                boundary = new RectangleF(boundary.X + width / 2, boundary.Y + width / 2, boundary.Width - width, boundary.Height - width);
            }
            // DrawAxis fills the vertices every later step reads. Labels come last so they sit
            // above the symbols.
            DrawAxis(graphics, boundary);
            DrawGridLines(graphics);
            DrawPoints(graphics, boundary);
            DrawAxisLabels(graphics, boundary);
            DrawLabels(graphics, boundary);
        }

        private void DrawAxis(Graphics graphics, RectangleF boundary)
        {
            // spacer is the gap between the two triangles and also sets how high the diamond's
            // bottom corner sits. It defaults to a twentieth of the width. Tick-label height plus
            // 5 replaces that default rather than adding to it, and then title height plus 5 and a
            // further 5 px pad are added.
            float spacer = boundary.Width / 20;
            if (Axis.TickLabels.Show)
                spacer = graphics.MeasureString("W", Axis.TickLabels.Font).Height + 5;

            if (Axis.AxisTitle.Show)
                spacer += graphics.MeasureString("W", Axis.AxisTitle.Font).Height + 5;

            if (Axis.TickLabels.Show || Axis.AxisTitle.Show)
                spacer += 5;

            // Each triangle side is half of what remains after the gap. Example: width 400 with no
            // labels gives spacer 20 and side 190. The left triangle spans 0..190 from
            // boundary.Left and the right one spans 210..400.
            float width = (boundary.Width - spacer) / 2;

            // Move vertically to get dead center, the point is the height of the diamond, and then some
            float Vshift = boundary.Top - (boundary.Bottom - (boundary.Width * SIN60));

            // Vshift cancels the Bottom terms, so the diamond apex lands on boundary.Top and the
            // shared baseline on Top + Width*SIN60, whatever the boundary height; the figure needs
            // about 0.866 of its width in height.
            float topX = (boundary.Width / 2) + boundary.Left;
            float topY = boundary.Bottom - (boundary.Width * SIN60);
            topY += Vshift;
            // The diamond's side corners sit (side+spacer)/2 in from each outer corner. Its bottom
            // corner is centred, spacer*SIN60 above the baseline, so each diamond side equals the
            // triangle side. Example, width 400 and spacer 20: side corners at x 105 and 295,
            // 181.9 px up, and the bottom 17.3 px up.
            float leftX = boundary.Left + (width + spacer) / 2;
            float leftY = boundary.Bottom - ((width + spacer) * SIN60);
            leftY += Vshift;
            float rightX = topX;
            float rightY = boundary.Bottom - spacer * SIN60;
            float bottomX = boundary.Left + boundary.Width - ((width + spacer) / 2);
            float bottomY = leftY;
            rightY += Vshift;

            // As stored here, rightX/rightY hold the diamond's bottom corner and bottomX/bottomY
            // hold its right corner.
            m_diamond.Top = new PointF(topX, topY);
            m_diamond.Left = new PointF(leftX, leftY);
            m_diamond.Bottom = new PointF(rightX, rightY);
            m_diamond.Right = new PointF(bottomX, bottomY);
            Pen p = new Pen(Axis.Color, Axis.Thickness);

            graphics.DrawLine(p, topX, topY, leftX, leftY);
            graphics.DrawLine(p, leftX, leftY, rightX, rightY);
            graphics.DrawLine(p, rightX, rightY, bottomX, bottomY);
            graphics.DrawLine(p, topX, topY, bottomX, bottomY);

            // LEFT TRI
            leftX = boundary.Left;
            // The left triangle's base starts at boundary.Left on the shared baseline, and its
            // apex is SIN60 times the side above it.
            leftY = boundary.Bottom + Vshift;
            topX = boundary.Left + (width / 2);
            topY = leftY - SIN60 * width;
            rightX = boundary.Left + width;
            rightY = leftY;
            graphics.DrawLine(p, leftX, leftY, topX, topY);
            graphics.DrawLine(p, leftX, leftY, rightX, rightY);
            graphics.DrawLine(p, topX, topY, rightX, rightY);
            m_leftTernary.Left = new PointF(leftX, leftY);
            m_leftTernary.Top = new PointF(topX, topY);
            m_leftTernary.Right = new PointF(rightX, rightY);

            // The right triangle is the left one shifted by side plus spacer, so both share a base
            // Y and an apex Y. DrawGridLines and DrawAxisLabels rely on that.
            leftX += (width + spacer);
            topX += (width + spacer);
            rightX += width + spacer;
            graphics.DrawLine(p, leftX, leftY, topX, topY);
            graphics.DrawLine(p, leftX, leftY, rightX, rightY);
            graphics.DrawLine(p, topX, topY, rightX, rightY);
            m_rightTernary.Left = new PointF(leftX, leftY);
            m_rightTernary.Top = new PointF(topX, topY);
            m_rightTernary.Right = new PointF(rightX, rightY);
        }

        private void DrawGridLines(Graphics graphics)
        {
            if (!Axis.MajorGridLines.Show)
                return;

            Pen p = new Pen(Axis.MajorGridLines.Color, Axis.MajorGridLines.Thickness) { DashStyle = Axis.MajorGridLines.Style };

            // Five splits give grid lines every 20%, matching the tick labels drawn in
            // DrawAxisLabels.
            float splits = 5;
            // Each triangle gets three lines at 20, 40, 60 and 80 percent: one parallel to the
            // right edge starting xStepL along the base, one parallel to the left edge ending on
            // the right edge, and a horizontal at the same height. Example, side 190: xStep is 38,
            // so for i = 1 the lines leave the base at 38 and 152 and meet the edges 32.9 px up.
            float xStep = (m_leftTernary.Right.X - m_leftTernary.Left.X) / splits;
            float xStepH;
            float xStepR;
            float xStepL;
            float yStep = 0;
            float leftX;
            float leftY;
            float rightX;
            float rightY;
            float topX;
            float yVal;
            float topY;
            for (int i = 1; i <= splits - 1; i++)
            {
                xStepL = xStep * i;
                xStepH = xStepL / 2;
                xStepR = xStep * splits - xStepL;
                topX = xStep * splits - xStepH;
                leftX = m_leftTernary.Left.X;
                leftY = m_leftTernary.Left.Y;
                // The right triangle reuses topY from the left base, which holds because both
                // bases share one Y.
                rightX = m_rightTernary.Left.X;
                rightY = m_rightTernary.Left.Y;
                topY = leftY + ((xStep * i) * -SIN60);

                // LEFT TERN
                graphics.DrawLine(p, leftX + xStepL, leftY, leftX + xStepH, topY);
                graphics.DrawLine(p, leftX + xStepR, leftY, leftX + topX, topY);
                graphics.DrawLine(p, leftX + xStepH, topY, leftX + topX, topY);

                // RIGHT TERN
                graphics.DrawLine(p, rightX + xStepL, rightY, rightX + xStepH, topY);
                graphics.DrawLine(p, rightX + xStepR, rightY, rightX + topX, topY);
                graphics.DrawLine(p, rightX + xStepH, topY, rightX + topX, topY);
            }

            // Diamond steps are tenths of its full width and height, so each step moves a fifth
            // along a half-edge. The first line joins the lower-left edge to the upper-right edge,
            // and the second joins the upper-left edge to the lower-right edge. That gives four
            // lines in each direction at 20% spacing.
            xStep = (m_diamond.Right.X - m_diamond.Left.X) / 10;
            yStep = (m_diamond.Bottom.Y - m_diamond.Top.Y) / 10;
            for (int i = 1; i <= 4; i++)
            {
                leftX = m_diamond.Left.X + (xStep * i); // Along left side
                topX = m_diamond.Left.X + (xStep * (i + 5)); // Across top
                leftY = m_diamond.Left.Y + (yStep * i);
                topY = m_diamond.Top.Y + (yStep * i);
                yVal = m_diamond.Left.Y - (yStep * i);
                float botY = m_diamond.Bottom.Y - (yStep * i);

                graphics.DrawLine(p, leftX, leftY, topX, topY);
                graphics.DrawLine(p, leftX, yVal, topX, botY);
            }
        }

        private void DrawPoints(Graphics g, RectangleF boundary)
        {
            if (Series == null)
                return;

            // These start values let the first point win both Min and Max. With no points under
            // AutoLimits, they are stored as they are: MaxValue as the lower limit and MinValue as
            // the upper.
            double lowestSize = Double.MaxValue, highestSize = Double.MinValue;
            if (ScaleSymbols)
            {
                // AutoLimits writes the observed range of index 6 back into the settings, so a
                // legend built afterwards shows the range of the last drawn data.
                if (m_customSettings.AutoLimits)
                {
                    foreach (PlotSeries ls in Series)
                    {
                        foreach (PlotPoint point in ls.Points)
                        {
                            lowestSize = Math.Min((double)point[6], lowestSize);
                            highestSize = Math.Max((double)point[6], highestSize);
                        }
                    }
                    m_customSettings.LowerLimit = lowestSize;
                    m_customSettings.UpperLimit = highestSize;
                }
                else
                {
                    lowestSize = m_customSettings.LowerLimit;
                    highestSize = m_customSettings.UpperLimit;
                }
            }

            foreach (PlotSeries ls in Series)
            {
                foreach (PlotPoint point in ls.Points)
                {
                    // Left
                    float vC1 = (float)Convert.ToDouble(point[0]);
                    float vMg1 = (float)Convert.ToDouble(point[1]);
                    float vNaK1 = (float)Convert.ToDouble(point[2]);
                    // The values at indexes 0, 1 and 2 go in as the left, right and top shares.
                    // The unit result is scaled onto the triangle: X across the base from Left,
                    // and Y up from the base, since screen Y grows downward. Example: 2, 1, 1
                    // gives unit X 0.375, which is 71.25 px along a 190 px base.
                    PointF left = Triangle.GetTernaryPoint(vC1, vMg1, vNaK1);
                    left.X = (left.X * (m_leftTernary.Right.X - m_leftTernary.Left.X)) + m_leftTernary.Left.X;
                    left.Y = m_leftTernary.Left.Y - (left.Y * (m_leftTernary.Left.Y - m_leftTernary.Top.Y));
                    DrawPoint(g, left.X, left.Y, boundary, ls, point);

                    // Right
                    float vHCO31 = (float)Convert.ToDouble(point[3]);
                    float vCl1 = (float)Convert.ToDouble(point[4]);
                    float vSO41 = (float)Convert.ToDouble(point[5]);
                    // The same mapping is applied to indexes 3, 4 and 5 on the right triangle.
                    PointF right = Triangle.GetTernaryPoint(vHCO31, vCl1, vSO41);
                    right.X = (right.X * (m_rightTernary.Right.X - m_rightTernary.Left.X)) + m_rightTernary.Left.X;
                    right.Y = m_rightTernary.Left.Y - (right.Y * (m_rightTernary.Left.Y - m_rightTernary.Top.Y));
                    DrawPoint(g, right.X, right.Y, boundary, ls, point);

                    // Diamond
                    PointF diamond = GetProjectedPoint(left, right);

                    int? size = null;
                    if (m_customSettings.ProportionalParameterId > 0)
                    {
                        // Values above or below the limits clamp to the max or min size, and equal
                        // or inverted limits give the max size, which avoids a zero divisor.
                        // Otherwise size is linear. Example: sizes 4..12, limits 10..30 and value
                        // 20 give 4 + 8*0.5 = 8.
                        if (point[6] > highestSize)
                            size = m_customSettings.MaxSymbolSize;
                        else if (point[6] < lowestSize)
                            size = m_customSettings.MinSymbolSize;
                        else if (highestSize <= lowestSize)
                            size = m_customSettings.MaxSymbolSize;
                        else
                            size = Convert.ToInt32((Single)(m_customSettings.MaxSymbolSize - m_customSettings.MinSymbolSize) *
                            Convert.ToSingle((point[6] - lowestSize) / (highestSize - lowestSize))) + m_customSettings.MinSymbolSize;
                    }

                    // Only the diamond symbol gets a size here; the two triangle symbols are drawn
                    // without one.
                    DrawPoint(g, diamond.X, diamond.Y, boundary, ls, point, size);
                }
            }
        }

        private void DrawLabels(Graphics g, RectangleF boundary)
        {
            if (Series == null)
                return;

            foreach (PlotSeries ls in Series)
            {
                foreach (PlotPoint point in ls.Points)
                {
                    // Labels.Points inverts the default. With DefaultShow on, listed points are
                    // skipped; with it off, only listed points are drawn.
                    if (Labels.DefaultShow && Labels.Points.Contains(point.HashKey) ||
                        !(Labels.DefaultShow || Labels.Points.Contains(point.HashKey)))
                        continue;

                    // Left
                    float vC1 = (float)Convert.ToDouble(point[0]);
                    float vMg1 = (float)Convert.ToDouble(point[1]);
                    float vNaK1 = (float)Convert.ToDouble(point[2]);
                    // This repeats the DrawPoints mapping, so a change there must be made here too
                    // or labels drift away from their symbols.
                    PointF left = Triangle.GetTernaryPoint(vC1, vMg1, vNaK1);
                    left.X = (left.X * (m_leftTernary.Right.X - m_leftTernary.Left.X)) + m_leftTernary.Left.X;
                    left.Y = m_leftTernary.Left.Y - (left.Y * (m_leftTernary.Left.Y - m_leftTernary.Top.Y));
                    DrawLabel(g, left.X, left.Y, point);

                    // Right
                    float vHCO31 = (float)Convert.ToDouble(point[3]);
                    float vCl1 = (float)Convert.ToDouble(point[4]);
                    float vSO41 = (float)Convert.ToDouble(point[5]);
                    PointF right = Triangle.GetTernaryPoint(vHCO31, vCl1, vSO41);
                    right.X = (right.X * (m_rightTernary.Right.X - m_rightTernary.Left.X)) + m_rightTernary.Left.X;
                    right.Y = m_rightTernary.Left.Y - (right.Y * (m_rightTernary.Left.Y - m_rightTernary.Top.Y));
                    DrawLabel(g, right.X, right.Y, point);

                    // Diamond
                    PointF diamond = GetProjectedPoint(left, right);
                    DrawLabel(g, diamond.X, diamond.Y, point);
                }
            }
        }

        private void DrawLabel(Graphics g, float x, float y, PlotPoint point)
        {
            Labels.DrawLabel(g, point.Label, new PointF(x, y));
        }

        private void DrawAxisLabels(Graphics graphics, RectangleF boundary)
        {
            if (!Axis.Show)
                return;

            float y = -1, yShift = -1;
            float x = 0, xShift = 0, xShiftT = 0, xShiftB = 0;

            // The spacers are a fifth of the left triangle's height and half-width, so each step
            // is 20% along an inclined edge. They also serve the right triangle, which has the
            // same side.
            float ySpacer = (m_leftTernary.Left.Y - m_leftTernary.Top.Y) / 5;
            float xSpacer = (m_leftTernary.Top.X - m_leftTernary.Left.X) / 5;

            if (Axis.TickLabels.Show)
            {
                Brush b1 = new SolidBrush(Axis.TickLabels.Color);
                // Half the tick text height pushes each label outward from its edge. xShift is
                // later reused as an X coordinate in the base loop.
                xShift = graphics.MeasureString("TEST", Axis.TickLabels.Font).Height / 2;
                for (int i = 0; i <= 5; i++)
                {
                    // Each pass places four scales. On the left triangle, the left edge counts up
                    // from the base corner and the right edge counts down from the apex. On the
                    // right triangle, the left edge counts down from the apex and the right edge
                    // counts up from its right corner. Rotations of -60 and 60 follow the edges.
                    xShiftT = m_leftTernary.Left.X + (xSpacer * i) - xShift;
                    xShiftB = m_leftTernary.Top.X + (xSpacer * i) + xShift;
                    float x3 = m_rightTernary.Top.X - (xSpacer * i) - xShift;
                    float x4 = m_rightTernary.Right.X - (xSpacer * i) + xShift;
                    y = m_leftTernary.Left.Y - (ySpacer * i);
                    yShift = m_leftTernary.Top.Y + (ySpacer * i);
                    string s = (i * 20).ToString(Axis.TickLabels.Format);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(xShiftT, y), ContentAlignment.MiddleCenter, -60);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(xShiftB, yShift), ContentAlignment.MiddleCenter, 60);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(x3, yShift), ContentAlignment.MiddleCenter, -60);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(x4, y), ContentAlignment.MiddleCenter, 60);
                }

                // The diamond scales run along its two upper edges, each going from 0 at a side
                // corner to 100 at the apex.
                ySpacer = (m_diamond.Left.Y - m_diamond.Top.Y) / 5;
                xSpacer = (m_diamond.Top.X - m_diamond.Left.X) / 5;

                for (int i = 0; i <= 5; i++)
                {
                    xShiftT = m_diamond.Left.X + (xSpacer * i) - xShift;
                    xShiftB = m_diamond.Right.X - (xSpacer * i) + xShift;
                    y = m_diamond.Left.Y - (ySpacer * i);

                    string s = (i * 20).ToString(Axis.TickLabels.Format);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(xShiftT, y), ContentAlignment.MiddleCenter, -60);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(xShiftB, y), ContentAlignment.MiddleCenter, 60);
                }

                // Base scales sit 5 px below the base. The left triangle counts from 0 at its
                // right corner to 100 at its left corner; the right triangle counts from 0 at its
                // left corner.
                xSpacer = (m_leftTernary.Right.X - m_leftTernary.Left.X) / 5;
                for (int i = 0; i <= 5; i++)
                {
                    x = m_leftTernary.Right.X - (xSpacer * i);
                    xShift = m_rightTernary.Left.X + (xSpacer * i);
                    yShift = m_leftTernary.Left.Y + 5;

                    string s = (i * 20).ToString(Axis.TickLabels.Format);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(x, yShift), ContentAlignment.TopCenter);
                    graphics.DrawText(s, Axis.TickLabels.Font, b1, new PointF(xShift, yShift), ContentAlignment.TopCenter);
                }
            }

            if (Axis.AxisTitle.Show)
            {
                SolidBrush b1 = new SolidBrush(Axis.AxisTitle.Color);
                // space pushes the titles past the tick labels when those are shown.
                float space = 5;
                if (Axis.TickLabels.Show)
                    space += graphics.MeasureString("TEST", Axis.TickLabels.Font).Height;

                x = ((m_leftTernary.Right.X - m_leftTernary.Left.X) / 2) + m_leftTernary.Left.X;
                // Titles follow parameter indexes. Index 0 goes under the left base, 2 on its left
                // edge and 1 on its right edge. Index 4 goes under the right base, with 3 and 5 on
                // its edges. The diamond edges show 5+4 and 0+2.
                graphics.DrawText(DataSettings.Parameters[0].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, m_leftTernary.Left.Y + space), ContentAlignment.TopCenter);

                x = ((m_leftTernary.Top.X - m_leftTernary.Left.X) / 2) + m_leftTernary.Left.X - space;
                // This mid-edge height is reused for the right triangle's titles because both
                // triangles have equal height.
                y = ((m_leftTernary.Left.Y - m_leftTernary.Top.Y) / 2) + m_leftTernary.Top.Y - (space / 2);
                graphics.DrawText(DataSettings.Parameters[2].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, y), ContentAlignment.MiddleCenter, -60);

                x = ((m_leftTernary.Right.X - m_leftTernary.Top.X) / 2) + m_leftTernary.Top.X + space;
                graphics.DrawText(DataSettings.Parameters[1].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, y), ContentAlignment.MiddleCenter, 60);

                x = ((m_rightTernary.Right.X - m_rightTernary.Left.X) / 2) + m_rightTernary.Left.X;
                graphics.DrawText(DataSettings.Parameters[4].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, m_leftTernary.Left.Y + space), ContentAlignment.TopCenter);

                x = ((m_rightTernary.Top.X - m_rightTernary.Left.X) / 2) + m_rightTernary.Left.X - space;
                graphics.DrawText(DataSettings.Parameters[3].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, y), ContentAlignment.MiddleCenter, -60);

                x = ((m_rightTernary.Right.X - m_rightTernary.Top.X) / 2) + m_rightTernary.Top.X + space;
                graphics.DrawText(DataSettings.Parameters[5].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, y), ContentAlignment.MiddleCenter, 60);

                x = m_diamond.Left.X + ((m_diamond.Top.X - m_diamond.Left.X) / 2) - space;
                float x2 = m_diamond.Right.X - ((m_diamond.Top.X - m_diamond.Left.X) / 2) + space;
                y = ((m_diamond.Left.Y - m_diamond.Top.Y) / 2) + m_diamond.Top.Y - (space / 2);
                graphics.DrawText(DataSettings.Parameters[5].Label + "+" + DataSettings.Parameters[4].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x, y), ContentAlignment.MiddleCenter, -60);
                graphics.DrawText(DataSettings.Parameters[0].Label + "+" + DataSettings.Parameters[2].Label, Axis.AxisTitle.Font, b1,
                    new PointF(x2, y), ContentAlignment.MiddleCenter, 60);
            }
        }

        private PointF GetProjectedPoint(PointF leftPoint, PointF rightPoint)
        {
            PointF diamond = new PointF();
            // The line through the left point runs parallel to the left triangle's left edge, y =
            // -TAN60*x + lb, in screen coordinates. The line through the right point runs parallel
            // to the right triangle's right edge, y = TAN60*x + rb. Setting them equal gives x =
            // (lb - rb)/(2*TAN60). The slopes always differ, so there is exactly one intersection.
            float lb = leftPoint.Y + TAN60 * leftPoint.X;
            float rb = rightPoint.Y - TAN60 * rightPoint.X;
            diamond.X = (lb - rb) / (2 * TAN60);
            diamond.Y = -TAN60 * diamond.X + lb;
            return diamond;
        }

        public void SetParameter(IParameter parameter)
        {
            // Clearing first keeps at most one supplementary parameter; a null argument just
            // removes the current one.
            DataSettings.SupplementaryParameters.Clear();
            if (parameter != null) DataSettings.SupplementaryParameters.Add(parameter);
        }

        public override void DrawLegend(Graphics g, RectangleF boundary)
        {
            LegendRenderer.Draw(g, this, boundary);
        }

        internal override LegendRenderer.LegendEntryIndexer GetLegendIndexer()
        {
            LegendRenderer.AdditionalLegendEntryIndexer indexer = new LegendRenderer.AdditionalLegendEntryIndexer(this, true);

            if (ScaleSymbols)
            {
                Settings.ActualSymbolSizeInLegend = true;
                // A single series lends its symbol; with none, or several whose shapes differ, the
                // legend uses a neutral default symbol for the size scale.
                Symbol symbol = Series != null && Series.Count == 1 ? Series[0].Symbol : ChemicalServices.Symbols.GetDefaultSymbol();

                // Three clones at the min, middle and max sizes stand for the size scale. The
                // middle value shown is the mean of the limits; for example, limits 10 and 30 give
                // 20.
                Symbol min = symbol.Clone();
                Symbol med = symbol.Clone();
                Symbol max = symbol.Clone();

                min.Size = m_customSettings.MinSymbolSize;
                max.Size = m_customSettings.MaxSymbolSize;
                med.Size = (min.Size + max.Size) / 2;

                // Reads the first supplementary parameter, which DeserializeCustomSettings or
                // SetParameter adds when scaling is on. The limits are those last stored, possibly
                // by DrawPoints under AutoLimits.
                string parameterCode = DataSettings.SupplementaryParameters[0].InternalName;
                double med_value = (m_customSettings.UpperLimit + m_customSettings.LowerLimit) / 2;
                indexer.AddEntry($"{parameterCode} >= {m_customSettings.UpperLimit}", max);
                indexer.AddEntry($"{parameterCode} = {med_value}", med);
                indexer.AddEntry($"{parameterCode} <= {m_customSettings.LowerLimit}", min);
            }
            return indexer;
        }
    }

    /// <summary>
    /// Holds three vertices in screen pixels, as set by DrawAxis, plus the unit ternary mapping.
    /// </summary>
    public class Triangle
    {
        public PointF Left { get; set; }

        public PointF Right { get; set; }

        public PointF Top { get; set; }

        /// <summary>
        /// Returns unit coordinates. X runs from 0 at the left corner to 1 at the right, and Y from
        /// 0 at the base to 1 at the apex. That is a height of 1 rather than SIN60, so callers
        /// scale Y by the real height.
        /// </summary>
        public static PointF GetTernaryPoint(float leftValue, float rightValue, float topValue)
        {
            float s = leftValue + rightValue + topValue;
            // A zero sum, including values that cancel out, maps to the base midpoint instead of
            // dividing by zero.
            if (s == 0)
                return new PointF(0.5F, 0);

            float l2 = leftValue / s;
            float r2 = rightValue / s;
            float t2 = topValue / s;

            PointF point = new PointF();
            // A share of exactly 1 pins to its corner, the same place the general formula gives.
            if (l2 == 1)
            {
                point.X = 0;
                point.Y = 0;
            }
            else if (r2 == 1)
            {
                point.X = 1;
                point.Y = 0;
            }
            else if (t2 == 1)
            {
                point.X = 0.5F;
                point.Y = 1;
            }
            else
            {
                // X is r2 + t2/2; dividing by l2+r2+t2, which is about 1, absorbs float rounding.
                // Example 2, 1, 1: (0.5 + 0.25) / 1 / 2 = 0.375, and Y = 0.25.
                point.X = ((2 * r2) + (t2)) / (l2 + r2 + t2) / 2;
                point.Y = t2;
            }

            return point;
        }
    }

    /// <summary>
    /// Adds the bottom corner; here Left and Right are the side corners and Top is the apex.
    /// </summary>
    class Diamond : Triangle
    {
        public PointF Bottom { get; set; }
    }
}
