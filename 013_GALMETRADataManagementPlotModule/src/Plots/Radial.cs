/*
 * Draws a radial chart in which each series becomes one spoke at an equal angle around a circle.
 * The first value of each series' first point sets how far along its spoke the polygon vertex
 * sits, relative to Axis.Max. Radial reuses the pie plot's single Axis and binds every parameter
 * to it. RadialSettings holds the fill and outline choices, stored as JSON in CustomSettings and
 * rebuilt by DeserializeCustomSettings. DrawPlot first fits the radius so spoke titles stay inside
 * the boundary, then draws the polygon, tick labels, grid rings, spokes and titles in that order.
 */
using Newtonsoft.Json;
using PrintReady;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Extensions;
using GALMETRA.DataManagement.Core.Units;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class Radial : Pie
    {
        public override PlotType PlotType => PlotType.Radial;
        public override int MinimumNumberOfParameters => 3;
        public override bool SupportsLegend => false;
        /// <summary>
        /// DeserializeCustomSettings replaces this whole instance; GetCustomControl hands the
        /// current instance to the settings control.
        /// </summary>
        protected RadialSettings m_customSettings = new RadialSettings();
        public Radial()
        {
            Axis.Unit = ConcentrationUnits.meqPerL;
            Axis.Style = AxisStyle.Radial;
            // All parameters share the one axis, so each is pointed at it by name.
            foreach (var par in DataSettings.Parameters)
            {
                par.Axis = Axis.Name;
            }
        }

        public override CustomSettingsControl GetCustomControl()
        {
            return new RadialSettingsControl(m_customSettings);
        }

        protected override void DeserializeCustomSettings()
        {
            // Blank settings text yields defaults instead of handing an empty string to the JSON
            // parser.
            if (string.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new RadialSettings();
                return;
            }
            m_customSettings = JsonConvert.DeserializeObject<RadialSettings>(CustomSettings);
        }

        public override void AutoSizeAxes()
        {
            // Index 0 holds the plotted value. The axis always starts at zero so spoke lengths
            // stay proportional to values.
            float max = float.NegativeInfinity;
            foreach (var series in Series)
            {
                var curMax = series.Points.Max(x => x[0]);
                max = Math.Max(max, curMax);
            }
            Axis.AutoSize(0, max, this);
        }

        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            // A polygon needs at least two spokes; with fewer, nothing at all is drawn.
            if (Series.Count < 2)
            {
                return;
            }
            Pen gridPen = new Pen(Axis.MajorGridLines.Color, Axis.MajorGridLines.Thickness) { DashStyle = Axis.MajorGridLines.Style };
            // The angle step is 360/n degrees converted to radians, so 5 series give 72°, about
            // 1.2566. Screen Y grows downward, so adding the sine to centerY turns the spokes
            // clockwise from the 3 o'clock position.
            float angle = 360f / Series.Count * Convert.ToSingle(Math.PI) / 180f;
            float curAngle = 0;
            int number = 0;
            var points = new PointF[Series.Count];
            float curValue = 0;
            float radius = boundary.Width / 2;
            float centerX = boundary.X + boundary.Width / 2;
            float centerY = boundary.Y + boundary.Height / 2;
            foreach (var series in Series)
            {
                // The first pass assumes the full half-width radius and places each vertex at
                // value/Axis.Max of it.
                curValue = boundary.Width / 2 * series.Points[0][0] / Axis.Max;
                var sinPart = Convert.ToSingle(Math.Sin(curAngle));
                var cosPart = Convert.ToSingle(Math.Cos(curAngle));
                points[number] = new PointF
                {
                    X = curValue * cosPart + centerX,
                    Y = curValue * sinPart + centerY,
                };
                if (Axis.AxisTitle.Show)
                {
                    SizeF size = g.MeasureString(series.Title, Axis.AxisTitle.Font);
                    var x = radius * cosPart + centerX;
                    // Titles on the right half are checked against the right edge and those on the
                    // left against the left edge. A title that would cross its edge shrinks radius
                    // so the spoke end, radius·cos + centerX, leaves room for the title's width.
                    // On the left, cos and the numerator are both negative, so the radius stays
                    // positive. Radius is also capped to leave two title heights vertically.
                    if (curAngle < Math.PI / 2 || curAngle > Math.PI * 3 / 2)
                    {
                        if (x + size.Width > boundary.Right)
                        {
                            radius = Math.Min((boundary.Right - size.Width - centerX) / cosPart, radius);
                            radius = Math.Min(radius, boundary.Height / 2 - size.Height * 2);
                        }
                    }
                    else if (curAngle > Math.PI / 2 && x < size.Width + boundary.Left)
                    {
                        radius = Math.Min((boundary.Left + size.Width - centerX) / cosPart, radius);
                        radius = Math.Min(radius, boundary.Height / 2 - size.Height * 2);
                    }
                }
                curAngle += angle;
                number++;
            }
            // If the radius shrank, the first-pass vertices lie too far out and are recomputed
            // with the final radius.
            if (radius < boundary.Width / 2)
            {
                number = 0;
                curAngle = 0;
                foreach (var series in Series)
                {
                    curValue = radius * (series.Points[0][0] / Axis.Max);
                    var sinPart = Convert.ToSingle(Math.Sin(curAngle));
                    var cosPart = Convert.ToSingle(Math.Cos(curAngle));
                    points[number] = new PointF
                    {
                        X = curValue * cosPart + centerX,
                        Y = curValue * sinPart + centerY,
                    };
                    curAngle += angle;
                    number++;
                }
            }
            if (m_customSettings.ShowFill)
            {
                g.FillPolygon(new SolidBrush(m_customSettings.FillColor), points);
            }
            if (m_customSettings.ShowLine)
            {
                g.DrawPolygon(new Pen(m_customSettings.LineColor, m_customSettings.LineThickness), points);
            }
            // interval is the number of tick rings, Axis.Max divided by the tick step. For
            // example, Max 10 with step 2 gives 5 rings, and with radius 100 tickDist is 20. A
            // zero step falls back to one ring spanning the radius.
            var interval = 1f;
            if (Axis.MajorTickMarks.Interval != 0)
            {
                interval = Axis.Max / Axis.MajorTickMarks.Interval;
            }
            var tickDist = radius / interval;
            curAngle = 0;
            Pen tickPen = new Pen(Axis.Color, Axis.MajorTickMarks.Thickness);
            if (Axis.TickLabels.Show && Axis.Show)
            {

                Brush labelsBrush = new SolidBrush(Axis.TickLabels.Color);
                // Ticks and labels run along the rightward horizontal spoke. For In ticks the
                // start moves up by the full tick length, so the tick ends at the spoke. For Cross
                // ticks it moves up by half, so the tick straddles the spoke.
                var y = centerY;
                if (Axis.MajorTickMarks.Show)
                {
                    if (Axis.MajorTickMarks.Location == TickLocation.In)
                    {
                        y -= Axis.MajorTickMarks.Length;
                    }
                    else if (Axis.MajorTickMarks.Location == TickLocation.Cross)
                    {
                        y -= Axis.MajorTickMarks.Length / 2;
                    }
                }
                var lastPos = 0f;
                for (float i = 1; i <= interval; i++)
                {
                    float x = centerX + i * tickDist;
                    if (Axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(tickPen, x, y, x, y + Axis.MajorTickMarks.Length);
                    }
                    var txt = (Axis.MajorTickMarks.Interval * i).ToString(Axis.TickLabels.Format) ?? "";
                    // The width is measured before the unit is appended, so only the number's
                    // width decides overlap.
                    SizeF size = g.MeasureString(txt, Axis.TickLabels.Font);
                    if (i == interval && Axis.Unit != null)
                    {
                        txt += " " + Axis.Unit.ShortName;
                    }
                    // A label is skipped when its left edge would overlap the previous label's
                    // right edge, lastPos. If the last label is skipped, the unit alone is written
                    // starting at lastPos.
                    if (Axis.TickLabels.Show && x - size.Width / 2 > lastPos)
                    {
                        g.DrawText(txt, Axis.TickLabels.Font, labelsBrush, x, y + Axis.MajorTickMarks.Length + 5, ContentAlignment.TopCenter);
                        lastPos = x + size.Width / 2;
                    }
                    else if (i == interval && Axis.Unit != null)
                    {
                        g.DrawText(Axis.Unit.ShortName, Axis.TickLabels.Font, labelsBrush, lastPos, y + Axis.MajorTickMarks.Length + 5, ContentAlignment.TopLeft);
                    }
                }
            }
            if (Axis.MajorGridLines.Show)
            {
                // Rings run from i = 0, a zero-size ellipse, up to interval − 1. The outer ring at
                // the final radius is drawn below regardless of the grid setting.
                for (float i = 0; i < interval; i++)
                {
                    g.DrawEllipse(gridPen, centerX - i * tickDist, centerY - i * tickDist, i * tickDist * 2, i * tickDist * 2);
                }
            }
            g.DrawEllipse(gridPen, centerX - radius, centerY - radius, radius * 2, radius * 2);
            var axisLine = new Pen(Axis.Color, Axis.Thickness);
            var labelBrush = new SolidBrush(Axis.AxisTitle.Color);
            foreach (var series in Series)
            {
                var sinPart = Convert.ToSingle(Math.Sin(curAngle));
                var cosPart = Convert.ToSingle(Math.Cos(curAngle));
                float x = radius * cosPart + centerX;
                float y = radius * sinPart + centerY;
                if (Axis.Show)
                {
                    g.DrawLine(axisLine, centerX, centerY, x, y);
                }
                // Alignment keeps each title outside the circle. Titles at angle 0 or in the
                // upper-right quarter anchor bottom-left, upper-left bottom-right, lower-left
                // top-right, and lower-right top-left.
                ContentAlignment alignment = ContentAlignment.TopLeft;
                if (curAngle == 0 || curAngle > Math.PI * 3 / 2)
                {
                    alignment = ContentAlignment.BottomLeft;
                }
                else if (curAngle > Math.PI)
                {
                    alignment = ContentAlignment.BottomRight;
                }
                else if (curAngle > Math.PI / 2)
                {
                    alignment = ContentAlignment.TopRight;
                }
                if (Axis.AxisTitle.Show)
                {
                    g.DrawText(series.Title, Axis.AxisTitle.Font, labelBrush, x, y, alignment);
                }
                curAngle += angle;
                number++;
            }
        }

        /// <summary>
        /// No legend is drawn and its size is zero, matching SupportsLegend.
        /// </summary>
        public override void DrawLegend(Graphics g, RectangleF boundary)
        {
        }

        protected override Size GetLegendSize(Graphics g)
        {
            return new Size(0, 0);
        }

        protected override string GenerateTitle()
        {
            return GetDataSourceName() + " " + Name;
        }
    }

    /// <summary>
    /// Fill and outline options for the radial polygon, with defaults used when no settings are
    /// stored.
    /// </summary>
    public class RadialSettings : CustomPlotSettings
    {
        public float LineThickness { get; set; } = 1f;
        [JsonIgnore]
        public Color LineColor { get; set; } = Color.DarkSlateBlue;
        public bool ShowLine { get; set; } = true;
        [JsonIgnore]
        public Color FillColor { get; set; } = System.Drawing.Color.MediumPurple;
        public bool ShowFill { get; set; } = true;

        /// <summary>
        /// Colors are marked JsonIgnore and persisted through these ARGB integers instead; setting
        /// one rebuilds the matching Color.
        /// </summary>
        public int LineColorStore
        {
            get => LineColor.ToArgb();
            set => LineColor = Color.FromArgb(value);
        }
        public int FillColorStore
        {
            get => FillColor.ToArgb();
            set => FillColor = Color.FromArgb(value);
        }

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
