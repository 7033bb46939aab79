/*
 * Draws a ternary diagram, placing each point's three parameter values inside an equilateral
 * triangle. DrawPlot first fits the triangle into the area and stores its corners in m_ternary.
 * Grid lines, points, tick labels, axis titles and point labels are then all positioned from those
 * corners, so CalculateCoordinates must run first on every draw. The single axis in
 * Settings.Axes[0] supplies the styling for all three sides.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// A ternary plot showing three parameters in a triangle.
    /// </summary>
    public class Ternary : Plot
    {
        #region Fields

        /// <summary>
        /// Ratio of an equilateral triangle's height to its side, about 0.866. It converts the side
        /// length into the vertical distance from base to apex.
        /// </summary>
        protected static readonly float SIN60 = (float)Math.Sin(60d * Math.PI / 180d);
        protected static readonly float TAN60 = (float)Math.Tan(60d * Math.PI / 180d);

        /// <summary>
        /// Corner points in screen coordinates. CalculateCoordinates rewrites them on each draw,
        /// and every later drawing step reads them.
        /// </summary>
        protected Triangle m_ternary = new Triangle();

        #endregion

        #region Constructors

        public Ternary() : base()
        {
            this.Title = this.Name;
            this.InitializeAxes();
        }

        #endregion Constructors

        public override PlotType PlotType
        {
            get
            {
                return PlotType.Ternary;
            }
        }

        private PlotAxis Axis { get { return Settings.Axes[0]; } }

        #region Methods

        public override bool SupportsLabels
        {
            get
            {
                return true;
            }
        }

        public override int MaximumNumberOfParameters
        {
            get
            {
                return 3;
            }
        }

        public override int MinimumNumberOfParameters
        {
            get
            {
                return 3;
            }
        }

        protected override void InitializeAxes()
        {
            // Only one axis is added, so its unit, tick format and grid settings apply to all
            // three sides. The "0" format prints the 0 to 100 tick values as whole numbers.
            Settings.Axes.Add(new PlotAxis(Resources.PlotNameTernary, Resources.PlotNameTernary) { Style = AxisStyle.Piper });
            this.Axis.Unit = ConcentrationUnits.meqPerL;
            this.Axis.TickLabels.Format = "0";
            ResetParameters();
        }

        public override void ResetParameters()
        {
            // Slot order decides placement: slot 0's label goes under the base, slot 1's along the
            // left side and slot 2's along the right side.
            AddPlotParameter(0, new List<IParameter> { KnownParameters.Mg }, Name);
            AddPlotParameter(1, new List<IParameter> { KnownParameters.Ca }, Name);
            AddPlotParameter(2, new List<IParameter> { KnownParameters.Na }, Name);
        }

        protected override void DrawPlot(Graphics g, RectangleF sourceBoundary)
        {
            RectangleF bounds = this.CalculateCoordinates(g, sourceBoundary);

            this.DrawGridLines(g);
            this.DrawPoints(g, bounds);
            this.DrawAxisLabels(g, bounds);
            // Labels are drawn last so they sit on top of the points and grid.
            this.DrawLabels(g);
        }

        private RectangleF CalculateCoordinates(Graphics graphics, RectangleF sourceBoundary)
        {
            RectangleF boundary = sourceBoundary;

            // When the axis title is shown, one text line of height is reserved at the top and one
            // at the bottom, measured with the title font.
            if (Axis.AxisTitle.Show)
            {
                SizeF size = graphics.MeasureString("TEST", this.Axis.AxisTitle.Font);
                int height = Convert.ToInt32(size.Height);
                boundary = new RectangleF(sourceBoundary.X, sourceBoundary.Y + height, sourceBoundary.Width, sourceBoundary.Height - height * 2);
            }

            // The side is the shorter of width and height, so the triangle fits in both
            // directions; its height is then side × SIN60.
            float width = Convert.ToSingle(Math.Min(boundary.Width, boundary.Height));
            float height1 = width;
            // This offset makes y1 = boundary.Top + width × SIN60, which puts the apex on the top
            // edge. Example with no title space and a 200 × 100 boundary at the origin: the side
            // is 100 and the corners are (50, 86.6), (100, 0) and (150, 86.6).
            float baseOffset = boundary.Top - (boundary.Bottom - width * SIN60);
            float x1 = boundary.Left + (sourceBoundary.Width - width) / 2;
            float y1 = boundary.Bottom + baseOffset;
            float x2 = x1 + height1 / 2;
            float y2 = y1 - SIN60 * height1;
            float x3 = x1 + width;
            float y3 = y1;

            m_ternary.Left = new PointF(x1, y1);
            m_ternary.Top = new PointF(x2, y2);
            m_ternary.Right = new PointF(x3, y3);
            return boundary;
        }

        private void DrawGridLines(Graphics g)
        {
            if (Axis.MajorGridLines.Show)
            {
                Pen p = new Pen(Axis.MajorGridLines.Color, Axis.MajorGridLines.Thickness);
                p.DashStyle = Axis.MajorGridLines.Style;

                // Five steps give grid lines at 20% intervals, which matches the 0, 20, ... 100
                // tick labels drawn in DrawAxisLabels.
                float stepSize = 5f;
                float width = (m_ternary.Right.X - m_ternary.Left.X) / stepSize;
                float width1, width1a, width2, width2a;
                float y, x = 0;

                // Each pass j = 1..4 draws three lines at j fifths. One runs from the base
                // parallel to the right side, one from the base parallel to the left side, and one
                // across horizontally. With side 100 and j = 1, the base points are 20 and 80 from
                // the left corner and the side points are 10 and 90, at 17.3 above the base.
                for (int j = 1; j <= stepSize - 1; j++)
                {
                    width1 = width * j;
                    width1a = width1 / 2;
                    width2 = width * stepSize - width1;
                    width2a = width * stepSize - width1a;
                    y = m_ternary.Left.Y;
                    // Despite its name, x holds the y coordinate of this step's horizontal line.
                    x = y + width * j * -SIN60;

                    g.DrawLine(p, m_ternary.Left.X + width1, y, m_ternary.Left.X + width1a, x);
                    g.DrawLine(p, m_ternary.Left.X + width2, y, m_ternary.Left.X + width2a, x);
                    g.DrawLine(p, m_ternary.Left.X + width1a, x, m_ternary.Left.X + width2a, x);
                }
            }
            // The three edges are drawn whether or not grid lines are shown.
            g.DrawLine(new Pen(Axis.Color, Axis.Thickness), m_ternary.Left, m_ternary.Top);
            g.DrawLine(new Pen(Axis.Color, Axis.Thickness), m_ternary.Left, m_ternary.Right);
            g.DrawLine(new Pen(Axis.Color, Axis.Thickness), m_ternary.Right, m_ternary.Top);
        }

        protected virtual void DrawPoints(Graphics g, RectangleF boundary)
        {
            if (this.Series == null) return;
            foreach (PlotSeries ps in this.Series)
            {
                foreach (PlotPoint point in ps.Points)
                {
                    float x = point[0];
                    float y = point[1];
                    float z = point[2];

                    // The second and third values are passed in the order x, z, y. The result is
                    // scaled as fractions: X of the base length from the left corner, and Y of the
                    // triangle height up from the base, with screen Y growing downwards.
                    PointF coordinates = Triangle.GetTernaryPoint(x, z, y);
                    coordinates.X = coordinates.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X;
                    coordinates.Y = m_ternary.Left.Y - ((coordinates.Y) * (m_ternary.Left.Y - m_ternary.Top.Y));

                    DrawPoint(g, coordinates.X, coordinates.Y, boundary, ps, point);
                }
            }
        }

        protected virtual void DrawLabels(Graphics g)
        {
            if (this.Series == null) return;
            foreach (PlotSeries ps in this.Series)
            {
                foreach (PlotPoint point in ps.Points)
                {
                    // Labels.Points lists exceptions to the default. With DefaultShow on, listed
                    // points are skipped; with it off, only listed points are labelled.
                    if (Labels.DefaultShow && Labels.Points.Contains(point.HashKey)) continue;
                    if (!Labels.DefaultShow && !Labels.Points.Contains(point.HashKey)) continue;

                    float x = point[0];
                    float y = point[1];
                    float z = point[2];

                    // This is the same projection as DrawPoints, so each label lands on its point;
                    // the two must change together.
                    PointF coordinates = Triangle.GetTernaryPoint(x, z, y);
                    coordinates.X = coordinates.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X;
                    coordinates.Y = m_ternary.Left.Y - ((coordinates.Y) * (m_ternary.Left.Y - m_ternary.Top.Y));

                    Labels.DrawLabel(g, point.Label, new PointF(coordinates.X, coordinates.Y));
                }
            }
        }

        protected virtual void DrawAxisLabels(Graphics g, RectangleF boundary)
        {
            if (!Axis.Show) return;
            float y = 0;
            float x = 0;
            float x2 = 0;
            // The steps are one fifth of the triangle height and one fifth of half the base, so
            // each step walks one fifth along the left and right sides.
            float height = (m_ternary.Left.Y - m_ternary.Top.Y) / 5f;
            float width = (m_ternary.Top.X - m_ternary.Left.X) / 5f;
            // This starts at 5, so DrawAxisTitles still gets an offset when tick labels are
            // hidden. Only the left-side labels are measured into it.
            float longestWidth = 5;
            if (Axis.TickLabels.Show)
            {
                Brush tickBrush = new SolidBrush(Axis.TickLabels.Color);
                // Draws the left and right axis labels
                for (int j = 0; j <= 5; j++)
                {
                    // Left-side labels read 0 at the base corner up to 100 at the apex. Right-side
                    // labels read 100 at the base corner down to 0 at the apex and are rotated
                    // −60°.
                    x = m_ternary.Left.X + width * j - 5;
                    x2 = m_ternary.Right.X - width * j;
                    y = m_ternary.Left.Y - height * j;

                    // Draw the tick label
                    String label = (j * 20).ToString(Axis.TickLabels.Format);
                    longestWidth = Math.Max(longestWidth, g.MeasureString(label, Axis.TickLabels.Font).Width);
                    g.DrawText(label, Axis.TickLabels.Font, tickBrush, new PointF(x, y), ContentAlignment.MiddleRight);

                    label = ((5 - j) * 20).ToString(Axis.TickLabels.Format);
                    g.DrawText(label, Axis.TickLabels.Font, tickBrush, new PointF(x2, y + 5), ContentAlignment.BottomLeft, -60f);
                }

                // Draws the 3rd axis labels
                width = (m_ternary.Right.X - m_ternary.Left.X) / 5f;
                // Along the base the step is one fifth of the full side. Labels run from 0 at the
                // right corner to 100 at the left corner, rotated 60°.
                for (int j = 0; j <= 5; j++)
                {
                    x = m_ternary.Right.X - width * j;
                    y = m_ternary.Left.Y;

                    String label = (j * 20).ToString(Axis.TickLabels.Format);
                    g.DrawText(label, Axis.TickLabels.Font, tickBrush, new PointF(x, y),
                    ContentAlignment.TopLeft, 60f);
                }
            }
            DrawAxisTitles(g, longestWidth);
        }

        protected virtual void DrawAxisTitles(Graphics g, float labelWidth)
        {
            if (Axis.AxisTitle.Show)
            {
                Brush titleBrush = new SolidBrush(Axis.AxisTitle.Color);
                // Draw the axis titles.
                PointF txtLoc = new PointF((m_ternary.Right.X - m_ternary.Left.X) / 2 + m_ternary.Left.X, m_ternary.Left.Y + labelWidth);
                g.DrawText(DataSettings.Parameters[0].Label, Axis.AxisTitle.Font,
                titleBrush, txtLoc, ContentAlignment.TopCenter);

                // Slot 1's label sits at the left side's midpoint, moved left and up by
                // labelWidth. Slot 2 reuses that Y at the right side's midpoint plus labelWidth.
                // All three parameter slots must exist, which the fixed count of 3 requires.
                txtLoc = new PointF((m_ternary.Top.X - m_ternary.Left.X) / 2 + m_ternary.Left.X - labelWidth, (m_ternary.Left.Y - m_ternary.Top.Y) / 2 + m_ternary.Top.Y - labelWidth);
                g.DrawText(DataSettings.Parameters[1].Label, Axis.AxisTitle.Font,
                titleBrush, txtLoc, ContentAlignment.MiddleCenter, -60f);

                txtLoc.X = (m_ternary.Right.X - m_ternary.Top.X) / 2 + m_ternary.Top.X + labelWidth;
                g.DrawText(DataSettings.Parameters[2].Label, Axis.AxisTitle.Font,
                titleBrush, txtLoc, ContentAlignment.MiddleCenter, 60f);
            }
        }

        protected override void DeserializeCustomSettings()
        {
            // No defaults at the moment
        }

        protected override string GenerateTitle()
        {
            return this.Name;
        }

        #endregion Methods
    }
}
