/*
 * Draws a Durov diagram: an anion triangle above a central square, a cation triangle to its left,
 * and optional right and bottom panels that plot two further values against separate axes.
 * InitializeAxes registers eight parameters and then four axes in a fixed order, and the index
 * properties rely on that order. DrawPlot reserves margins for titles and ticks, fits the square
 * with GetCenterBox, and draws the frames, grids and titles. It then projects each sample into
 * both triangles, the square and the panels, and finally draws the point labels it collected
 * during that pass. Panel visibility and size come from a DurovSettings object that is read from
 * JSON, and AutoSizeAxes fits the two panel axes to the data.
 */
using Newtonsoft.Json;
using PrintReady;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Holds the triangle vertices and the pending label positions between steps of one DrawPlot
    /// call; leftTernary, topTernary and m_labelsToDraw are rebuilt on every draw.
    /// </summary>
    public class Durov : Plot
    {
        /// <summary>
        /// sin 60° ≈ 0.866 is the height of an equilateral triangle per unit of side, and it sets
        /// how far each inner grid line sits from a triangle's base.
        /// </summary>
        private static readonly float SIN60 = (float)Math.Sin(60.0 / 180.0 * Math.PI);
        private static readonly float TAN60 = (float)Math.Tan(60.0 / 180.0 * Math.PI);
        /// <summary>
        /// Vertices are reassigned in DrawPlot before any point is projected, so their values only
        /// mean something after the layout step of the current draw.
        /// </summary>
        private Triangle leftTernary = new Triangle();
        private Triangle topTernary = new Triangle();

        /// <summary>
        /// Replaced wholesale by DeserializeCustomSettings; the show flags and panel percentages
        /// are read from it live during layout and drawing.
        /// </summary>
        private DurovSettings m_customSettings = new DurovSettings();

        /// <summary>
        /// Parameter indices read through the PlotPoint indexer: 7 holds the bottom-panel value and
        /// 6 the right-panel value.
        /// </summary>
        private const int BottomPlot = 7;
        private int RightPlot = 6;

        /// <summary>
        /// These accessors index Settings.Axes by position, so they rely on the order
        /// InitializeAxes adds the axes in.
        /// </summary>
        private PlotAxis AnionAxis => Settings.Axes[0];
        /// <summary>
        /// Axis positions 1 to 3 are the cation, right-panel and bottom-panel axes, matching the
        /// Add calls in InitializeAxes.
        /// </summary>
        private PlotAxis CationAxis => Settings.Axes[1];
        private PlotAxis RightAxis => Settings.Axes[2];
        private PlotAxis BottomAxis => Settings.Axes[3];
        /// <summary>
        /// Cations take the index block 0–2 unless parameter 0 is assigned to the anion axis, in
        /// which case they move to 3–5; with no axes or parameters yet, the block stays at 0–2.
        /// </summary>
        private int CationsBottom => Settings.Axes.Count > 0 && DataSettings.Parameters.Count > 0 && DataSettings.Parameters[0].Axis.Equals(AnionAxis.Name) ? 3 : 0;
        /// <summary>
        /// Within the cation block the order is bottom, right, top, so with CationsBottom = 0 these
        /// give 1 and 2.
        /// </summary>
        private int CationsRight => CationsBottom + 1;
        private int CationsTop => CationsBottom + 2;
        /// <summary>
        /// Anions take 3–5 unless parameter 3 is on the cation axis, in which case they move to
        /// 0–2. Once any parameter exists, this reads Parameters[3], so at least four must be
        /// present.
        /// </summary>
        private int AnionsLeft => Settings.Axes.Count > 0 && DataSettings.Parameters.Count > 0 && DataSettings.Parameters[3].Axis.Equals(CationAxis.Name) ? 0 : 3;
        /// <summary>
        /// Within the anion block the order is left, top, right, so with AnionsLeft = 3 these give
        /// 4 and 5.
        /// </summary>
        private int AnionsTop => AnionsLeft + 1;
        private int AnionsRight => AnionsLeft + 2;

        private bool ShowRightPlot => m_customSettings.ShowRightPlot;
        private bool ShowBottomPlot => m_customSettings.ShowBottomPlot;

        public override PlotType PlotType => PlotType.Durov;

        public override bool SupportsLabels => true;

        /// <summary>
        /// Keyed by screen position, so two labels landing on the same pixel point produce only one
        /// label; cleared at the start of every DrawPlot.
        /// </summary>
        private Dictionary<PointF, PlotPoint> m_labelsToDraw = new Dictionary<PointF, PlotPoint>();

        public Durov() : base()
        {
            // Axes and default parameters must exist before the index properties and axis
            // accessors are used.
            InitializeAxes();
        }

        /// <summary>
        /// Parameters are added before any axis exists. While Settings.Axes is empty, the index
        /// properties put Na+K, Mg and Ca at 0–2 and Cl, HCO3+CO3 and SO4 at 3, 4 and 5, with
        /// conductivity at 6 and field pH at 7.
        /// </summary>
        protected override void InitializeAxes()
        {
            AddPlotParameter(CationsBottom, new List<IParameter>() { KnownParameters.Na, KnownParameters.K }, Properties.Resources.Cations);
            AddPlotParameter(CationsRight, new List<IParameter>() { KnownParameters.Mg }, Properties.Resources.Cations);
            AddPlotParameter(CationsTop, new List<IParameter>() { KnownParameters.Ca }, Properties.Resources.Cations);

            AddPlotParameter(AnionsTop, new List<IParameter>() { KnownParameters.HCO3, KnownParameters.CO3 }, Properties.Resources.Anions);
            AddPlotParameter(AnionsLeft, new List<IParameter>() { KnownParameters.Cl }, Properties.Resources.Anions);
            AddPlotParameter(AnionsRight, new List<IParameter>() { KnownParameters.SO4 }, Properties.Resources.Anions);

            AddPlotParameter(RightPlot, new List<IParameter>() { KnownParameters.Conductivity }, Properties.Resources.RightAxis);
            AddPlotParameter(BottomPlot, new List<IParameter>() { KnownParameters.pH_Field }, Properties.Resources.BottomAxis);


            // The anion and cation axes are locked to meq/L with the Piper style. Their order in
            // Settings.Axes must stay Anions, Cations, Right, Bottom for the accessors to work.
            Settings.Axes.Add(new PlotAxis(Properties.Resources.Anions, Properties.Resources.Anions) { Unit = ConcentrationUnits.meqPerL, Style = AxisStyle.Piper, LockUnit = true });
            Settings.Axes.Add(new PlotAxis(Properties.Resources.Cations, Properties.Resources.Cations) { Unit = ConcentrationUnits.meqPerL, Style = AxisStyle.Piper, LockUnit = true });
            Settings.Axes.Add(new PlotAxis(Properties.Resources.RightAxis, KnownParameters.Conductivity.Name) { Unit = KnownParameters.Conductivity.Unit });
            Settings.Axes.Add(new PlotAxis(Properties.Resources.BottomAxis, KnownParameters.pH_Field.Name) { Unit = KnownParameters.pH_Field.Unit });

            // The ternary tick labels are whole percentages such as 20 and 40.
            AnionAxis.TickLabels.Format = "0";
            CationAxis.TickLabels.Format = "0";
        }

        /// <summary>
        /// Minimum and maximum are both 8: six ion parameters plus the two panel values.
        /// </summary>
        public override int MinimumNumberOfParameters => 8;

        public override int MaximumNumberOfParameters => 8;

        protected override string GenerateTitle()
        {
            return GetDataSourceName() + " " + Properties.Resources.DurovTitle;
        }

        protected override void DeserializeCustomSettings()
        {
            // A blank or whitespace-only string gives default settings rather than being passed to
            // the JSON parser.
            if (string.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new DurovSettings();
                return;
            }

            m_customSettings = JsonConvert.DeserializeObject<DurovSettings>(CustomSettings);
        }

        public override CustomSettingsControl GetCustomControl()
        {
            // The control is built around the current settings instance.
            return new DurovSettingsControl(m_customSettings);
        }

        /// <summary>
        /// Scans every non-empty series for the extremes of the right-panel and bottom-panel
        /// values. For example, conductivities of 120, 450 and 300 give the right axis a range of
        /// 120 to 450. If every series is empty, the starting infinities are passed unchanged.
        /// </summary>
        public override void AutoSizeAxes()
        {
            double max = double.NegativeInfinity;
            double max2 = double.NegativeInfinity;
            double min = double.PositiveInfinity;
            double min2 = double.PositiveInfinity;
            foreach (PlotSeries series in Series)
            {
                // An empty series is skipped, because Max and Min on an empty sequence would
                // throw.
                if (!series.Points.Any())
                {
                    continue;
                }

                float seriesRightMax = series.Points.Max((PlotPoint x) => x[RightPlot]);
                max = Math.Max(max, seriesRightMax);
                float seriesRightMin = series.Points.Min((PlotPoint x) => x[RightPlot]);
                min = Math.Min(min, seriesRightMin);

                float seriesBottomMax = series.Points.Max((PlotPoint x) => x[BottomPlot]);
                max2 = Math.Max(max2, seriesBottomMax);
                float seriesBottomMin = series.Points.Min((PlotPoint x) => x[BottomPlot]);
                min2 = Math.Min(min2, seriesBottomMin);
            }

            RightAxis.AutoSize((float)min, (float)max, this);
            BottomAxis.AutoSize((float)min2, (float)max2, this);
        }

        /// <summary>
        /// Finds the largest square that fits the boundary. The square has a triangle of height
        /// side·√3/2 on its left and on top, plus optional panels on the right and bottom whose
        /// size is a percentage of the side. The layout is (layoutWidth + √3/2) sides wide and (layoutHeight +
        /// √3/2) sides tall.
        /// </summary>
        private RectangleF GetCenterBox(RectangleF boundary)
        {
            // Example with no panels, 1000×600: the layout aspect 1 is below 1.667, so height
            // limits. The side is 1200 / 3.732 ≈ 321.5 and the triangle height is ≈ 278.4. The box
            // left is (1000 − 599.9) / 2 + 278.4 ≈ 478.5, and the top is 278.4.
            float boundaryAspect = boundary.Width / Convert.ToSingle(boundary.Height);
            float sqrt3 = Convert.ToSingle(Math.Sqrt(3.0));
            float layoutWidth = 1f;
            if (ShowRightPlot)
            {
                layoutWidth += m_customSettings.RightWidthPercent / 100f;
            }

            float layoutHeight = 1f;
            if (ShowBottomPlot)
            {
                layoutHeight += m_customSettings.BottomHeightPercent / 100f;
            }

            // If the layout is narrower than the boundary, height limits the side and the figure
            // is centered horizontally. Otherwise width limits it, the figure is centered
            // vertically, and the box starts one triangle height from the left edge.
            if ((layoutWidth + sqrt3 / 2f) / (layoutHeight + sqrt3 / 2f) < boundaryAspect)
            {
                float sideFromHeight = boundary.Height * 2f / ((2f * layoutHeight) + sqrt3);
                float triangleFromHeight = (sideFromHeight * sqrt3) / 2f;
                float boxLeft = (boundary.Width - (triangleFromHeight + (layoutWidth * sideFromHeight))) / 2f + triangleFromHeight;
                return new RectangleF(boundary.Left + boxLeft, boundary.Top + triangleFromHeight, sideFromHeight, sideFromHeight);
            }

            // Solves (layoutWidth + √3/2) · side = width for the side.
            float sideFromWidth = boundary.Width * 2f / ((2f * layoutWidth) + sqrt3);
            float triangleFromWidth = (sideFromWidth * sqrt3) / 2f;
            float boxTop = (boundary.Height - (triangleFromWidth + (layoutHeight * sideFromWidth))) / 2f + triangleFromWidth;
            return new RectangleF(boundary.Left + triangleFromWidth, boundary.Top + boxTop, sideFromWidth, sideFromWidth);
        }

        /// <summary>
        /// Works in a fixed order: margins, layout, frames, triangle grids, square grid, axis
        /// lines, titles, panel grids, points, panel axes and then labels. The projected points
        /// depend on the triangle vertices set during layout.
        /// </summary>
        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            Pen linePen = new Pen(Settings.LineColor);
            // Positions from the previous draw would otherwise be labelled again.
            m_labelsToDraw.Clear();
            float rightMargin = 0f;
            float bottomMargin = 0f;
            // Room is kept below the figure for the anion title and a sample "100" tick label,
            // each measured by height.
            if (AnionAxis.Show)
            {
                if (AnionAxis.AxisTitle.Show)
                {
                    bottomMargin += g.MeasureString(DataSettings.Parameters[AnionsLeft].Label, AnionAxis.AxisTitle.Font).Height;
                }

                if (AnionAxis.TickLabels.Show)
                {
                    bottomMargin += g.MeasureString((100).ToString(), AnionAxis.TickLabels.Font).Height;
                }
            }

            // Room is kept on the right for the vertical cation title, measured by its height, and
            // for the width of a "100" tick label.
            if (CationAxis.Show)
            {
                if (CationAxis.AxisTitle.Show)
                {
                    rightMargin += g.MeasureString(DataSettings.Parameters[CationsTop].Label, CationAxis.AxisTitle.Font).Height;
                }

                if (CationAxis.TickLabels.Show)
                {
                    rightMargin += g.MeasureString((100).ToString(AnionAxis.TickLabels.Format), CationAxis.TickLabels.Font).Width;
                }
            }

            RectangleF plotArea = boundary;
            if (rightMargin > 0f || bottomMargin > 0f)
            {
                // Only the right and bottom edges shrink; the top and left stay where they are,
                // and the triangles extend into that side.
                plotArea = new RectangleF(boundary.Left, boundary.Top, boundary.Width - rightMargin, boundary.Height - bottomMargin);
            }

            // The left triangle shares the square's left edge, and the top triangle shares its top
            // edge. Both have side length equal to the square's width, and triangleHeight is their height.
            RectangleF centerBox = GetCenterBox(plotArea);
            float width = centerBox.Width;
            float triangleHeight = (width * Convert.ToSingle(Math.Sqrt(3.0))) / 2f;
            // Panels are sized as a percentage of the square's side and shrink to zero when
            // hidden. For example, a side of 300 and a RightWidthPercent of 40 give a panel 120
            // wide. The right panel spans the square's height and the bottom panel its width.
            float rightPanelWidth = (ShowRightPlot ? (width * (m_customSettings.RightWidthPercent / 100f)) : 0f);
            float bottomPanelHeight = (ShowBottomPlot ? (width * (m_customSettings.BottomHeightPercent / 100f)) : 0f);
            RectangleF rightPanel = new RectangleF(centerBox.Right, centerBox.Top, rightPanelWidth, width);
            RectangleF bottomPanel = new RectangleF(centerBox.Left, centerBox.Bottom, width, bottomPanelHeight);

            // leftTernary is turned on its side: Left is the square's bottom-left corner, Right is
            // its top-left corner, and Top is the apex pointing left at mid-height.
            leftTernary.Left = new PointF(centerBox.Left, centerBox.Bottom);
            leftTernary.Right = new PointF(centerBox.Left, centerBox.Top);
            leftTernary.Top = new PointF(centerBox.Left - triangleHeight, centerBox.Top + width / 2f);

            // topTernary's base is the square's top edge, and its apex sits above the square's
            // center.
            topTernary.Left = new PointF(centerBox.Left, centerBox.Top);
            topTernary.Right = new PointF(centerBox.Right, centerBox.Top);
            topTernary.Top = new PointF(centerBox.Left + width / 2f, centerBox.Top - triangleHeight);

            g.DrawRectangle(linePen, centerBox);

            if (ShowRightPlot)
            {
                g.DrawRectangle(linePen, rightPanel);
                if (RightAxis.Show && RightAxis.AxisTitle.Show)
                {
                    string text = RightAxis.AxisTitle.Text;
                    if (RightAxis.AxisTitle.AppendUnit && RightAxis.Unit != null)
                    {
                        text = text + " (" + RightAxis.Unit.ShortName + ")";
                    }

                    // The horizontal offset and the lift of two line heights plus 10 above the
                    // panel come from the size of the sample string "TEST", not from the title
                    // text.
                    SizeF sizeF = g.MeasureString("TEST", RightAxis.AxisTitle.Font);
                    g.DrawText(text, RightAxis.AxisTitle.Font, new SolidBrush(RightAxis.AxisTitle.Color), rightPanel.Left + (rightPanel.Width - sizeF.Width) / 2f, rightPanel.Top - 10f - 2f * sizeF.Height);
                }
            }

            if (ShowBottomPlot)
            {
                g.DrawRectangle(linePen, bottomPanel);
            }

            // Only the two slanted sides are drawn; the triangle's third side is the square's left
            // edge, already drawn as part of the rectangle.
            if (CationAxis.Show)
            {
                g.DrawLines(new Pen(CationAxis.Color, CationAxis.Thickness), new PointF[]
                {
                    leftTernary.Left,
                    leftTernary.Top,
                    leftTernary.Right
                });
            }
            else
            {
                g.DrawLines(linePen, new PointF[]
                {
                    leftTernary.Left,
                    leftTernary.Top,
                    leftTernary.Right
                });
            }

            // A scratch point that is reused for grid positions, title anchors and projected
            // points throughout the method.
            PointF location = new PointF(0f, 0f);
            // gridStep is one fifth of the triangle side, so the inner grid lines fall at 20, 40, 60
            // and 80 percent.
            float gridStep = topTernary.Right.X - topTernary.Left.X;
            gridStep /= 5f;
            float num10;
            // linePen is replaced here, so the square's grid lines below are gray and dashed,
            // while the frames above used the settings' line colour.
            linePen = new Pen(Color.Gray, 1f)
            {
                DashStyle = DashStyle.Dash
            };
            Pen anionGridPen = new Pen(AnionAxis.MajorGridLines.Color, AnionAxis.MajorGridLines.Thickness)
            {
                DashStyle = AnionAxis.MajorGridLines.Style
            };
            Pen cationGridPen = new Pen(CationAxis.MajorGridLines.Color, CationAxis.MajorGridLines.Thickness)
            {
                DashStyle = CationAxis.MajorGridLines.Style
            };
            // num11 is half the anion tick-label height at this point and offsets the slanted tick
            // labels. It is reassigned further down as a title gap.
            float num11 = g.MeasureString("TEST", AnionAxis.TickLabels.Font).Height / 2f;
            float cationTickHalfHeight = g.MeasureString("TEST", CationAxis.TickLabels.Font).Height / 2f;
            // For each step i, three segments are drawn per triangle: one parallel to each edge.
            // In the top triangle, the apex end of a line at fraction i/5 sits at half the
            // horizontal distance and gridStep·i·sin60 above the base.
            for (int i = 1; i < 5; i++)
            {
                // Example with a side of 300 and i = 2: gridStep is 60, so num9 = 120, num13 = 60,
                // num14 = 180, num15 = 240, and num17 is 103.9 above the base.
                float num9 = gridStep * i;
                float num13 = num9 / 2f;
                float num14 = centerBox.Width - num9;
                float num15 = centerBox.Width - num13;
                float num16 = topTernary.Left.Y;
                float num17 = num16 + gridStep * i * -SIN60;
                if (AnionAxis.MajorGridLines.Show)
                {
                    // These three lines run parallel, in turn, to the right side, the left side
                    // and the base.
                    g.DrawLine(anionGridPen, topTernary.Left.X + num9, num16, topTernary.Left.X + num13, num17);
                    g.DrawLine(anionGridPen, topTernary.Left.X + num14, num16, topTernary.Left.X + num15, num17);
                    g.DrawLine(anionGridPen, topTernary.Left.X + num13, num17, topTernary.Left.X + num15, num17);
                }

                if (AnionAxis.Show && AnionAxis.TickLabels.Show)
                {
                    // The left side is labelled 20·i, rotated −60°, and the right side is labelled
                    // 100 − 20·i, rotated 60°; for i = 2 these are 40 and 60.
                    g.DrawText((20 * i).ToString(AnionAxis.TickLabels.Format), AnionAxis.TickLabels.Font, new SolidBrush(AnionAxis.TickLabels.Color), new PointF(topTernary.Left.X + num13 - num11, num17), ContentAlignment.MiddleCenter, -60f);
                    g.DrawText(((100 - 20 * i).ToString(AnionAxis.TickLabels.Format)), AnionAxis.TickLabels.Font, new SolidBrush(AnionAxis.TickLabels.Color), new PointF(topTernary.Left.X + num15 + num11, num17), ContentAlignment.MiddleCenter, 60f);
                }

                // The same construction turned 90°: num16 and num17 now measure down the square's
                // left edge from its top-left corner, and num15 becomes the x of the apex-side
                // ends, gridStep·i·sin60 left of that edge.
                num16 = gridStep * i;
                num17 = num16 / 2f;
                float num18 = centerBox.Width - num16;
                float num19 = centerBox.Width - num17;
                num10 = leftTernary.Left.X;
                num15 = num10 + gridStep * i * -SIN60;
                if (CationAxis.MajorGridLines.Show)
                {
                    g.DrawLine(cationGridPen, num10, leftTernary.Right.Y + num16, num15, leftTernary.Right.Y + num17);
                    g.DrawLine(cationGridPen, num10, leftTernary.Right.Y + num18, num15, leftTernary.Right.Y + num19);
                    // A vertical segment at num15, parallel to the square's edge, which is the
                    // triangle's base here.
                    g.DrawLine(cationGridPen, num15, leftTernary.Right.Y + num17, num15, leftTernary.Right.Y + num19);
                }

                if (CationAxis.Show && CationAxis.TickLabels.Show)
                {
                    // The upper slanted side is labelled 100 − 20·i, rotated −30°, and the lower
                    // side is labelled 20·i, rotated 30°.
                    g.DrawText((100 - 20 * i).ToString(CationAxis.TickLabels.Format), CationAxis.TickLabels.Font, new SolidBrush(CationAxis.TickLabels.Color), new PointF(num15, leftTernary.Right.Y + num17 - cationTickHalfHeight), ContentAlignment.MiddleCenter, -30f);
                    g.DrawText((20 * i).ToString(CationAxis.TickLabels.Format), CationAxis.TickLabels.Font, new SolidBrush(CationAxis.TickLabels.Color), new PointF(num15 - cationTickHalfHeight, leftTernary.Right.Y + num19 + cationTickHalfHeight), ContentAlignment.MiddleCenter, 30f);
                }
            }

            float cationTickLabelWidth = 5f;
            // Six dashed lines in each direction divide the square into fifths and run on through
            // any side panels. cationTickLabelWidth records the widest right-hand tick label, so the cation title
            // can clear them.
            for (int j = 0; j <= 5; j++)
            {
                // With j running from 0 to 5 inclusive, the lines include both edges of the
                // square. For a side of 300 they fall at 0, 60, …, 300 from the left and the top.
                location.X = centerBox.Width / 5f * j + centerBox.Left;
                location.Y = (centerBox.Height / 5f * j) + centerBox.Top;
                // Lines continue through a shown panel, so the panel's points share the square's
                // grid divisions.
                float verticalLineEnd = (m_customSettings.ShowBottomPlot ? bottomPanel.Bottom : centerBox.Bottom);
                float horizontalLineEnd = (m_customSettings.ShowRightPlot ? rightPanel.Right : centerBox.Right);
                g.DrawLine(linePen, location.X, centerBox.Top, location.X, verticalLineEnd);
                if (AnionAxis.Show && AnionAxis.TickLabels.Show)
                {
                    string anionTickText = (20 * j).ToString(AnionAxis.TickLabels.Format);
                    // Anion labels go below the line ends and count 0 to 100 from left to right.
                    g.DrawText(anionTickText, AnionAxis.TickLabels.Font, new SolidBrush(AnionAxis.TickLabels.Color), new PointF(location.X, verticalLineEnd + 5f), ContentAlignment.TopCenter);
                }

                g.DrawLine(linePen, centerBox.Left, location.Y, horizontalLineEnd, location.Y);
                if (CationAxis.Show && CationAxis.TickLabels.Show)
                {
                    string cationTickText = (20 * j).ToString(CationAxis.TickLabels.Format);
                    SizeF cationTickSize = g.MeasureString(cationTickText, CationAxis.TickLabels.Font);
                    cationTickLabelWidth = Math.Max(cationTickSize.Width + 5f, cationTickLabelWidth);
                    // Cation labels go to the right of the line ends and count 0 at the top to 100
                    // at the bottom.
                    g.DrawText(cationTickText, CationAxis.TickLabels.Font, new SolidBrush(CationAxis.TickLabels.Color), new PointF(horizontalLineEnd + 5f, location.Y), ContentAlignment.MiddleLeft);
                }
            }

            // The solid axis lines run along the bottom and right edges of the whole layout,
            // including any panel, but span only the square's width or height.
            location.Y = (m_customSettings.ShowBottomPlot ? bottomPanel.Bottom : centerBox.Bottom);
            location.X = (m_customSettings.ShowRightPlot ? rightPanel.Right : centerBox.Right);
            if (AnionAxis.Show)
            {
                g.DrawLine(new Pen(AnionAxis.Color, AnionAxis.Thickness), centerBox.Left, location.Y, centerBox.Right, location.Y);
            }

            if (CationAxis.Show)
            {
                g.DrawLine(new Pen(CationAxis.Color, CationAxis.Thickness), location.X, centerBox.Top, location.X, centerBox.Bottom);
            }

            if (CationAxis.Show && CationAxis.AxisTitle.Show)
            {
                Brush brush = new SolidBrush(CationAxis.AxisTitle.Color);
                Font font = CationAxis.AxisTitle.Font;
                // The bottom-cation label runs vertically beyond the right tick labels. It is
                // offset by cationTickLabelWidth, the widest label measured above.
                g.DrawText(DataSettings.Parameters[CationsBottom].Label, font, brush, new PointF(rightPanel.Right + cationTickLabelWidth, (rightPanel.Bottom - rightPanel.Top) / 2f + rightPanel.Top), ContentAlignment.MiddleLeft, -90f);
                // num11 now becomes the gap between a slanted side and its title: 5, plus one
                // tick-label height when tick labels are shown.
                num11 = 5f;
                if (CationAxis.TickLabels.Show)
                {
                    num11 += g.MeasureString("TEST", CationAxis.TickLabels.Font).Height;
                }

                // The midpoint of the lower slanted side (Left to Top), moved num11 further left
                // and half of num11 down.
                location.X = (leftTernary.Left.X - leftTernary.Top.X) / 2f + leftTernary.Top.X - num11;
                location.Y = (leftTernary.Left.Y - leftTernary.Top.Y) / 2f + leftTernary.Top.Y + (num11 / 2f);

                g.DrawText(DataSettings.Parameters[CationsRight].Label, font, brush, new PointF(location.X, location.Y), ContentAlignment.TopCenter, 30f);

                // Both slanted sides have their midpoints halfway between the square's edge and
                // the apex, so location.X carries over and only Y is moved, here half of num11
                // upward.
                location.Y = (leftTernary.Top.Y - leftTernary.Right.Y) / 2f + leftTernary.Right.Y - (num11 / 2f);

                g.DrawText(DataSettings.Parameters[CationsTop].Label, font, brush, new PointF(location.X, location.Y), ContentAlignment.BottomCenter, -30f);
            }

            if (AnionAxis.Show)
            {
                // Only the two upper sides are drawn; the base is the square's top edge.
                g.DrawLines(new Pen(AnionAxis.Color, AnionAxis.Thickness), new PointF[]
                {
                    topTernary.Left,
                    topTernary.Top,
                    topTernary.Right
                });
            }
            else
            {
                g.DrawLines(new Pen(Settings.LineColor), new PointF[]
                {
                    topTernary.Left,
                    topTernary.Top,
                    topTernary.Right
                });
            }

            if (AnionAxis.Show && AnionAxis.AxisTitle.Show)
            {
                Brush anionTitleBrush = new SolidBrush(AnionAxis.AxisTitle.Color);
                Font anionTitleFont = AnionAxis.AxisTitle.Font;
                num11 = 5f;
                if (AnionAxis.TickLabels.Show)
                {
                    num11 += g.MeasureString("TEST", AnionAxis.TickLabels.Font).Height;
                }

                // The midpoint of the top triangle's left side, moved num11 left and half of num11
                // up. The right-side title below reuses this Y and mirrors the X offset.
                location.X = (topTernary.Top.X - topTernary.Left.X) / 2f + topTernary.Left.X - num11;
                location.Y = (topTernary.Left.Y - topTernary.Top.Y) / 2f + topTernary.Top.Y - (num11 / 2f);
                g.DrawText(DataSettings.Parameters[AnionsLeft].Label, anionTitleFont, anionTitleBrush, new PointF(location.X, location.Y), ContentAlignment.MiddleCenter, -60f);

                location.X = (topTernary.Right.X - topTernary.Top.X) / 2f + topTernary.Top.X + num11;
                g.DrawText(DataSettings.Parameters[AnionsRight].Label, anionTitleFont, anionTitleBrush, new PointF(location.X, location.Y), ContentAlignment.MiddleCenter, 60f);

                // The AnionsTop title goes under the bottom panel. When that panel is hidden, its
                // height is zero, so its Bottom is the square's bottom.
                g.DrawText(DataSettings.Parameters[AnionsTop].Label, anionTitleFont, anionTitleBrush, new PointF(centerBox.X + centerBox.Width / 2f, bottomPanel.Bottom + num11), ContentAlignment.TopCenter);
            }

            if (ShowRightPlot)
            {
                DrawVerticalGridLines(g, RightAxis, rightPanel);
            }

            if (ShowBottomPlot)
            {
                DrawHorizontalGridLines(g, BottomAxis, bottomPanel);
            }

            foreach (PlotSeries series in Series)
            {
                foreach (PlotPoint point in series.Points)
                {
                    // Labels.Points acts as a list of exceptions: with DefaultShow set, listed
                    // points are left unlabelled; without it, only listed points are labelled.
                    bool isLabelled = (Labels.DefaultShow && !Labels.Points.Contains(point.HashKey)) || (!Labels.DefaultShow && Labels.Points.Contains(point.HashKey));
                    // The result is treated as fractions: X of the base width measured from the
                    // left corner, Y of the triangle height measured up from the base.
                    PointF ternaryPoint = Triangle.GetTernaryPoint(point[AnionsLeft], point[AnionsRight], point[AnionsTop]);
                    ternaryPoint.X = ternaryPoint.X * (topTernary.Right.X - topTernary.Left.X) + topTernary.Left.X;
                    ternaryPoint.Y = topTernary.Left.Y - ternaryPoint.Y * (topTernary.Left.Y - topTernary.Top.Y);
                    DrawPoint(g, ternaryPoint.X, ternaryPoint.Y, boundary, series, point);
                    if (isLabelled)
                    {
                        AddPointToLabel(new PointF(ternaryPoint.X, ternaryPoint.Y), point);
                    }

                    // In the rotated cation triangle, the fraction X runs up the square's left
                    // edge from its bottom-left corner, and Y runs left toward the apex.
                    PointF ternaryPoint2 = Triangle.GetTernaryPoint(point[CationsBottom], point[CationsTop], point[CationsRight]);
                    location.Y = leftTernary.Left.Y + ternaryPoint2.X * (leftTernary.Right.Y - leftTernary.Left.Y);
                    location.X = leftTernary.Left.X - ternaryPoint2.Y * (leftTernary.Left.X - leftTernary.Top.X);
                    DrawPoint(g, location.X, location.Y, boundary, series, point);
                    if (isLabelled)
                    {
                        AddPointToLabel(new PointF(location.X, location.Y), point);
                    }

                    // The square's point combines the anion triangle's horizontal position with
                    // the cation triangle's vertical position. For example, 40% across and 30% up
                    // the left edge puts it at 40% across and 30% up the square.
                    location.X = ternaryPoint.X;
                    DrawPoint(g, location.X, location.Y, boundary, series, point);
                    if (isLabelled)
                    {
                        AddPointToLabel(new PointF(location.X, location.Y), point);
                    }

                    // The right panel shares the square's y and takes x from the right-axis value.
                    // The point is drawn only if it falls inside the panel, so values outside the
                    // axis range are dropped.
                    if (m_customSettings.ShowRightPlot)
                    {
                        location.X = XToScreen(point[RightPlot], rightPanel, RightAxis);
                        if (rightPanel.Contains(location.X, location.Y))
                        {
                            DrawPoint(g, location.X, location.Y, boundary, series, point);
                            if (isLabelled)
                            {
                                AddPointToLabel(new PointF(location.X, location.Y), point);
                            }
                        }
                    }

                    // This runs after the right panel because it overwrites location.Y. The point
                    // shares the anion x and takes y from the bottom-axis value, and it is clipped
                    // to the panel in the same way.
                    if (m_customSettings.ShowBottomPlot)
                    {
                        location.Y = YToScreen(point[BottomPlot], bottomPanel, BottomAxis);
                        if (bottomPanel.Contains(ternaryPoint.X, location.Y))
                        {
                            DrawPoint(g, ternaryPoint.X, location.Y, boundary, series, point);
                            if (isLabelled)
                            {
                                AddPointToLabel(new PointF(ternaryPoint.X, location.Y), point);
                            }
                        }
                    }
                }
            }

            if (ShowRightPlot)
            {
                // The right panel's value axis runs along its top edge, and the bottom panel's
                // value axis runs down its right edge.
                DrawXAxis(g, RightAxis, rightPanel, new PointF(rightPanel.Left, rightPanel.Top), new PointF(rightPanel.Right, rightPanel.Top));
            }

            if (ShowBottomPlot)
            {
                DrawYAxis(g, BottomAxis, bottomPanel, new PointF(bottomPanel.Right, bottomPanel.Top), new PointF(bottomPanel.Right, bottomPanel.Bottom));
            }

            // Labels are drawn last so that they sit above every point.
            DrawLabels(g);
        }

        private void DrawLabels(Graphics g)
        {
            foreach (PointF point in m_labelsToDraw.Keys)
            {
                Labels.DrawLabel(g, m_labelsToDraw[point].Label, point);
            }
        }

        /// <summary>
        /// Only the first point to reach a screen position keeps it. The check also avoids
        /// Dictionary.Add throwing on a duplicate key.
        /// </summary>
        private void AddPointToLabel(PointF location, PlotPoint point)
        {
            if (!m_labelsToDraw.ContainsKey(location))
            {
                m_labelsToDraw.Add(location, point);
            }
        }

        /// <summary>
        /// Draws a horizontal axis along from→to. lastLabelRight tracks the right edge of the last label
        /// drawn, and a new label is drawn only when it starts past that edge, so labels do not
        /// overlap.
        /// </summary>
        protected virtual void DrawXAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (!axis.Show)
            {
                return;
            }

            SizeF sizeF = new SizeF(0f, 0f);
            if (axis.MinorTickMarks.Show)
            {
                // The tick runs from minorTickY up by Length. "In" shifts the start down by Length
                // so the tick sits inside the panel below, and "Cross" centres the tick on the
                // line.
                Pen minorTickPen = new Pen(axis.Color, axis.MinorTickMarks.Thickness);
                float minorTickY = from.Y;
                if (axis.MinorTickMarks.Location == TickLocation.In)
                {
                    minorTickY += axis.MinorTickMarks.Length;
                }
                else if (axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    minorTickY += axis.MinorTickMarks.Length / 2f;
                }

                // In log mode, each decade gets ticks at 1× through 10× its start value (decadeStart +
                // decadeStart·i). A zero start is moved to 1 before scaling, because multiplying zero
                // would never advance.
                if (axis.Logarithmic)
                {
                    // For example, starting at Min = 1 gives ticks at 1 to 10, then 10 to 100, and
                    // so on; a tick past the right end ends that decade.
                    float decadeStart = axis.Min;
                    float logTickX = 0f;
                    while (decadeStart < axis.Max)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            logTickX = XToScreen(decadeStart + decadeStart * i, area, axis);
                            if (logTickX > to.X)
                            {
                                break;
                            }

                            g.DrawLine(minorTickPen, logTickX, minorTickY, logTickX, minorTickY - axis.MinorTickMarks.Length);
                        }

                        if (decadeStart == 0f)
                        {
                            decadeStart = 1f;
                        }

                        decadeStart *= 10f;
                    }
                }
                else if (axis.MinorTickMarks.Interval > 0f)
                {
                    float minorTickStep = Convert.ToSingle(area.Width) / (axis.Max - axis.Min) * axis.MinorTickMarks.Interval;
                    float minorTickX = from.X;
                    while (minorTickX <= to.X)
                    {
                        g.DrawLine(minorTickPen, minorTickX, minorTickY, minorTickX, minorTickY - axis.MinorTickMarks.Length);
                        minorTickX += minorTickStep;
                    }
                }
            }

            if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
            {
                Pen majorTickPen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
                float majorTickY = from.Y;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    majorTickY += axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    majorTickY += axis.MajorTickMarks.Length / 2f;
                }

                float rotation = axis.TickLabels.Rotation;
                float lastLabelRight = from.X;
                // Tick labels are held back from the panel's left edge by the measured width of
                // the right anion title when that title is shown.
                if (AnionAxis.AxisTitle.Show)
                {
                    float width = g.MeasureString(DataSettings.Parameters[AnionsRight].Label, AnionAxis.AxisTitle.Font).Width;
                    lastLabelRight += Convert.ToSingle(Math.Sqrt(width * width));
                }

                float tickValue = axis.Min;
                float tickX = from.X;
                while (tickX <= to.X)
                {
                    if (axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(majorTickPen, tickX, majorTickY, tickX, majorTickY - axis.MajorTickMarks.Length);
                    }

                    if (axis.TickLabels.Show)
                    {
                        string text = tickValue.ToString(axis.TickLabels.Format);
                        // For date axes, the tick value is read as DateTime ticks and shown as
                        // month and year.
                        if (axis.DataType == AxisType.Date)
                        {
                            text = new DateTime(Convert.ToInt64(tickValue)).ToString("MM yyyy");
                        }

                        sizeF = g.MeasureString(text, axis.TickLabels.Font);
                        float labelBaseY = majorTickY - axis.MajorTickMarks.Length;
                        float halfLabelHeight = sizeF.Height / 2f;
                        if (rotation == 0f)
                        {
                            // A label that would run past the axis end is right-aligned to its
                            // tick instead, if it fits after the last label. For example, with
                            // to.X at 400, a tick at 380 and a width of 30, it is drawn from 350.
                            if (tickX + sizeF.Width > to.X)
                            {
                                if (sizeF.Width < to.X - lastLabelRight)
                                {
                                    g.DrawString(text, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), tickX - sizeF.Width, labelBaseY - sizeF.Height);
                                    lastLabelRight = tickX + sizeF.Width + 1f;
                                }
                            }
                            else if (lastLabelRight <= tickX && lastLabelRight + sizeF.Width < to.X)
                            {
                                g.DrawString(text, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), tickX, labelBaseY - sizeF.Height);
                                lastLabelRight = tickX + sizeF.Width + 1f;
                            }
                        }
                        else if (rotation > 0f && lastLabelRight <= tickX)
                        {
                            // Rotated labels are anchored at the label's corner and moved half a
                            // label height off the tick. They check lastLabelRight but do not move
                            // it.
                            g.DrawText(text, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(tickX + halfLabelHeight, labelBaseY), ContentAlignment.BottomRight, rotation);
                        }
                        else if (rotation < 0f && lastLabelRight <= tickX)
                        {
                            g.DrawText(text, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(tickX - halfLabelHeight, labelBaseY), ContentAlignment.BottomLeft, rotation);
                        }
                    }

                    // A log axis steps from 0 to 1 and then by ×10; a linear axis adds the major
                    // interval.
                    if (axis.Logarithmic)
                    {
                        if (tickValue == 0f)
                        {
                            tickValue = 1f;
                        }
                        else
                        {
                            tickValue *= 10f;
                        }
                    }
                    else
                    {
                        tickValue += axis.MajorTickMarks.Interval;
                    }

                    tickX = XToScreen(tickValue, area, RightAxis);
                }
            }

            // The axis line is drawn last, over the tick marks.
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        /// <summary>
        /// Draws a vertical axis from the top point (from) to the bottom point (to). Major ticks
        /// and labels are stepped upward from Min at the bottom, while linear minor ticks are
        /// stepped down from the top.
        /// </summary>
        protected virtual void DrawYAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (!axis.Show)
            {
                return;
            }

            if (axis.MinorTickMarks.Show)
            {
                // The tick runs from minorTickX to the right by Length. "In" shifts it left so it
                // sits inside the panel, which lies left of the axis.
                Pen minorTickPen = new Pen(axis.Color, axis.MinorTickMarks.Thickness);
                float minorTickX = from.X;
                if (axis.MinorTickMarks.Location == TickLocation.In)
                {
                    minorTickX -= axis.MinorTickMarks.Length;
                }
                else if (axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    minorTickX -= axis.MinorTickMarks.Length / 2f;
                }

                if (axis.Logarithmic)
                {
                    float decadeStart = axis.Min;
                    while (decadeStart < axis.Max)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            float logTickY = YToScreen(decadeStart + decadeStart * i, area, axis);
                            g.DrawLine(minorTickPen, minorTickX, logTickY, minorTickX + axis.MinorTickMarks.Length, logTickY);
                        }

                        if (decadeStart == 0f)
                        {
                            decadeStart = 1f;
                        }

                        decadeStart *= 10f;
                    }
                }
                else if (axis.MinorTickMarks.Interval > 0f)
                {
                    float minorTickStep = Convert.ToSingle(area.Height) / (axis.Max - axis.Min) * axis.MinorTickMarks.Interval;
                    float minorTickY = from.Y;
                    while (minorTickY <= to.Y)
                    {
                        g.DrawLine(minorTickPen, minorTickX, minorTickY, minorTickX + axis.MinorTickMarks.Length, minorTickY);
                        minorTickY += minorTickStep;
                    }
                }
            }

            float widestLabelWidth = 0f;
            // Tick labels are drawn only inside this block, so hiding the major tick marks also
            // hides the labels.
            if (axis.MajorTickMarks.Show)
            {
                Pen majorTickPen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
                float majorTickX = from.X;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    majorTickX -= axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    majorTickX -= axis.MajorTickMarks.Length / 2f;
                }

                float lastLabelTop = to.Y;
                float tickValue = axis.Min;
                float tickY = to.Y;
                Brush brush = new SolidBrush(axis.TickLabels.Color);
                // Labels start 1 unit right of the major tick's outer end.
                float labelX = majorTickX + axis.MajorTickMarks.Length + 1f;
                float rotation = axis.TickLabels.Rotation;
                double rotationRadians = Convert.ToDouble(rotation) * Math.PI / 180.0;
                while (tickY >= from.Y)
                {
                    g.DrawLine(majorTickPen, majorTickX, tickY, majorTickX + axis.MajorTickMarks.Length, tickY);
                    if (axis.TickLabels.Show)
                    {
                        string s = tickValue.ToString(axis.TickLabels.Format);
                        SizeF sizeF = g.MeasureString(s, axis.TickLabels.Font);
                        widestLabelWidth = Math.Max(widestLabelWidth, sizeF.Width);
                        float halfLabelHeight = sizeF.Height / 2f;
                        if (rotation == 0f)
                        {
                            // For unrotated labels, lastLabelTop is the top of the last drawn label. A new
                            // label is drawn only below that point and above the axis top, which
                            // avoids overlaps.
                            if (lastLabelTop >= tickY && lastLabelTop - sizeF.Height > from.Y)
                            {
                                g.DrawString(s, axis.TickLabels.Font, brush, labelX, tickY - halfLabelHeight);
                                lastLabelTop = tickY - sizeF.Height - 1f;
                            }
                        }
                        else if (rotation > 0f)
                        {
                            if (tickY - halfLabelHeight > from.Y)
                            {
                                g.DrawText(s, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(labelX, tickY - halfLabelHeight), ContentAlignment.TopLeft, rotation);
                            }
                        }
                        else if (rotation < 0f)
                        {
                            // This is the height of the rotated label's bounding box. For −30°
                            // with a width of 40 and a height of 14, it is 0.5·40 + 0.866·14 ≈
                            // 32.1.
                            float rotatedLabelHeight = Convert.ToSingle(Math.Abs(Math.Sin(rotationRadians) * (double)sizeF.Width) + Math.Abs(Math.Cos(rotationRadians) * (double)sizeF.Height));
                            if (tickY + halfLabelHeight - rotatedLabelHeight > from.Y)
                            {
                                g.DrawText(s, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(labelX, tickY + halfLabelHeight), ContentAlignment.BottomLeft, rotation);
                            }
                        }
                    }

                    if (axis.Logarithmic)
                    {
                        if (tickValue == 0f)
                        {
                            tickValue = 1f;
                        }
                        else
                        {
                            tickValue *= 10f;
                        }
                    }
                    else
                    {
                        tickValue += axis.MajorTickMarks.Interval;
                    }

                    tickY = YToScreen(tickValue, area, axis);
                }
            }

            // The panel title takes its text and style from BottomAxis. It sits 10 units beyond
            // the widest tick label and is centred vertically by the height of the sample string
            // "80".
            if (BottomAxis.Show && BottomAxis.AxisTitle.Show)
            {
                string text = BottomAxis.AxisTitle.Text;
                if (BottomAxis.AxisTitle.AppendUnit && BottomAxis.Unit != null)
                {
                    text = text + " (" + BottomAxis.Unit.ShortName + ")";
                }

                SizeF sizeF2 = g.MeasureString("80", BottomAxis.AxisTitle.Font);
                g.DrawText(text, BottomAxis.AxisTitle.Font, new SolidBrush(BottomAxis.AxisTitle.Color), area.Right + widestLabelWidth + 10f, area.Top + (area.Height - sizeF2.Height) / 2f);
            }

            // The axis line is drawn last, over the tick marks.
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }
    }
}
