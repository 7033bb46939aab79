/*
 * Renders a two-parameter scatter plot with GDI+ by first laying out the margins around the plot
 * area and then painting into what is left. The four axes live in Settings.Axes by position, and
 * X2 and Y2 read as null while hidden or absent. DrawPlot builds margin regions in a fixed order:
 * Y on the left, Y2 on the right, then X at the bottom and X2 at the top. The bottom and top
 * regions reuse the horizontal span left between the side regions, so the side layout must come
 * first. It records the inner area's top and horizontal extents for the base class. It then draws
 * the frame, grid, series, reference lines, axes and point labels, logging any exception instead
 * of throwing it. AutoSizeAxes fits the axis ranges to the extremes of the series points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Extensions;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Scatter plot of one parameter against another. Settings.Axes is indexed by position: 0 is X,
    /// 1 is Y, 2 is X2 and 3 is Y2, in the order InitializeAxes adds them.
    /// </summary>
    public class Scatter : Plot
    {
        /// <summary>
        /// Always position 0 of Settings.Axes, so it is only valid after InitializeAxes has added
        /// the axes.
        /// </summary>
        public PlotAxis XAxis
        {
            get { return Settings.Axes[0]; }
        }

        public PlotAxis YAxis
        {
            get { return Settings.Axes[1]; }
        }

        /// <summary>
        /// Null when fewer than three axes exist or when the third axis is hidden. InitializeAxes
        /// adds it hidden, so this stays null until its Style is changed.
        /// </summary>
        public PlotAxis X2Axis
        {
            get { return Settings.Axes.Count <= 2 || Settings.Axes[2].Style == AxisStyle.Hidden ? null : Settings.Axes[2]; }
        }

        /// <summary>
        /// Null when fewer than four axes exist or the fourth is hidden. InitializeAxes adds it
        /// with the default style, so the right-hand axis is present unless hidden later.
        /// </summary>
        public PlotAxis Y2Axis
        {
            get { return Settings.Axes.Count <= 3 || Settings.Axes[3].Style == AxisStyle.Hidden ? null : Settings.Axes[3]; }
        }

        public override PlotType PlotType
        {
            get { return PlotType.Scatter; }
        }

        public override bool SupportsLabels
        {
            get { return true; }
        }

        /// <summary>
        /// Left and right screen x of the inner plot area from the last DrawPlot, packed as X =
        /// left and Y = right. It stays (0,0) until the first draw.
        /// </summary>
        private PointF TitleExtents = new PointF(0, 0);

        /// <summary>
        /// Axes are set up before anything else, so XAxis and YAxis are usable as soon as
        /// construction ends. The PlotType check goes through the virtual property, so a subclass
        /// reporting another type skips adding the station name as a supplementary parameter.
        /// </summary>
        public Scatter()
        {
            InitializeAxes();
            if (PlotType == PlotType.Scatter || PlotType == PlotType.TimeSeries)
            {
                DataSettings.SupplementaryParameters.Add(GALMETRA.DataManagement.Chemistry.Data.KnownParameters.StationName);
            }
        }

        /// <summary>
        /// When true, DrawSeries joins each point to the previous one in the same series with the
        /// series pen.
        /// </summary>
        public virtual bool ShowLine
        {
            get { return false; }
        }

        public override bool SupportsLines
        {
            get { return true; }
        }

        /// <summary>
        /// Lists the axes a reference line may be attached to, mapped to their data type. Y is
        /// always offered and Y2 only while Y2Axis is non-null, that is, present and not hidden.
        /// </summary>
        public override Dictionary<string, AxisType> SupportedLineAxes
        {
            get
            {
                var axes = new Dictionary<string, AxisType> {{Resources.YAxis, YAxis.DataType}};
                if (Y2Axis != null)
                {
                    axes.Add(Resources.Y2Axis, Y2Axis.DataType);
                }
                return axes;
            }
        }

        /// <summary>
        /// Axis names that DrawPlot treats as in use even when no data parameter targets them, so
        /// their margins are still reserved. For a scatter plot this is X, because only Y or Y2 are
        /// assignable.
        /// </summary>
        protected virtual List<string> ParameterlessAxes {
            get
            {
                return new List<string>{Resources.XAxis};
            }
        }

        /// <summary>
        /// The add order fixes the indexes used by XAxis, YAxis, X2Axis and Y2Axis: X, Y, X2, Y2.
        /// With the chemistry feature, the two parameters default to Na against Cl and the axes
        /// take their names and units. Without it, the parameter lists are empty and the axes get
        /// generic names. X2 is added hidden and Y2 visible.
        /// </summary>
        protected override void InitializeAxes()
        {
            if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                AddPlotParameter(0, new List<GALMETRA.DataManagement.Chemistry.IParameter> {GALMETRA.DataManagement.Chemistry.Data.KnownParameters.Na}, Resources.XAxis);
                AddPlotParameter(1, new List<GALMETRA.DataManagement.Chemistry.IParameter> {GALMETRA.DataManagement.Chemistry.Data.KnownParameters.Cl}, Resources.YAxis);
                // Reads DataSettings.Parameters[0] and [1], so AddPlotParameter must have filled
                // both slots first. For the defaults this gives the plot type name followed by " -
                // Na/Cl" in the parameters' text form.
                Title = PlotType.GetName() + " - " + DataSettings.Parameters[0].Parameter + "/" + DataSettings.Parameters[1].Parameter;
                Settings.Axes.Add(new PlotAxis(Resources.XAxis, DataSettings.Parameters[0].Parameter));
                Settings.Axes.Add(new PlotAxis(Resources.YAxis, DataSettings.Parameters[1].Parameter));
                XAxis.Unit = GALMETRA.DataManagement.Chemistry.Data.KnownParameters.Na.Unit;
                YAxis.Unit = GALMETRA.DataManagement.Chemistry.Data.KnownParameters.Cl.Unit;
            }
            else
            {
                AddPlotParameter(0, new List<GALMETRA.DataManagement.Chemistry.IParameter>(), Resources.XAxis);
                AddPlotParameter(1, new List<GALMETRA.DataManagement.Chemistry.IParameter>(), Resources.YAxis);
                Title = Name ?? "";
                Settings.Axes.Add(new PlotAxis(Resources.XAxis, Resources.XAxis));
                Settings.Axes.Add(new PlotAxis(Resources.YAxis, Resources.YAxis));
            }
            Settings.Axes.Add(new PlotAxis(Resources.X2Axis, Resources.X2Axis) {Style = AxisStyle.Hidden});
            Settings.Axes.Add(new PlotAxis(Resources.Y2Axis, Resources.Y2Axis));
        }

        public override ParameterControl GetParameterControl()
        {
            return new TimeSeriesParameterControl();
        }

        /// <summary>
        /// With exactly two non-null parameters the result is "&lt;source&gt; - &lt;first&gt; vs
        /// &lt;second&gt;". A null source name concatenates as empty, giving " - A vs B". Any other
        /// parameter count, or a null entry, yields just the source name, or "" if that is null.
        /// </summary>
        protected override string GenerateTitle()
        {
            return DataSettings.Parameters.Count != 2 || DataSettings.Parameters[0] == null || DataSettings.Parameters[1] == null ? GetDataSourceName() ?? "" : GetDataSourceName() + " - " + DataSettings.Parameters[0].Parameter + " vs " + DataSettings.Parameters[1].Parameter;
        }

        protected override void DeserializeCustomSettings()
        {
            
        }
        
        /// <summary>
        /// Series can be moved between Y and Y2 in either direction. X is not offered because it is
        /// fixed to the first parameter.
        /// </summary>
        public override Dictionary<string, List<string>> GetAxesOptions()
        {
            return new Dictionary<string, List<string>>
            {
                {Resources.YAxis, new List<string> {Resources.YAxis, Resources.Y2Axis}},
                {Resources.Y2Axis, new List<string> {Resources.YAxis, Resources.Y2Axis}},
            };
        }

        /// <summary>
        /// Minimum and maximum are both 2: one parameter for X and one for Y or Y2.
        /// </summary>
        public override int MinimumNumberOfParameters
        {
            get { return 2; }
        }

        public override int MaximumNumberOfParameters
        {
            get { return 2; }
        }

        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            try
            {
                // Every axis name starts as unused. The names referenced by parameters are then
                // set, and ParameterlessAxes are forced on. Add throws on duplicate axis names;
                // that exception is caught below, so nothing beyond what was drawn appears.
                // Setting a parameter's axis name that is not in the list adds a new key rather
                // than throwing.
                var axesInUse = new Dictionary<string, bool>();
                foreach (var axis in Settings.Axes)
                {
                    axesInUse.Add(axis.Name, false);
                }
                foreach (var param in DataSettings.Parameters)
                {
                    axesInUse[param.Axis] = true;
                }
                foreach (var name in ParameterlessAxes)
                {
                    axesInUse[name] = true;
                }

                var titleFormat = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};

                // Start as zero-size regions at the left edge. If the Y axis is hidden or unused,
                // leftTickRegion.Right is just boundary.Left and the plot reaches the left margin.
                var yAxisTitleRegion = new RectangleF(boundary.Left, boundary.Top, 0, 0);
                var yAxisLabelRegion = new RectangleF(yAxisTitleRegion.Right, yAxisTitleRegion.Top, 0, 0);
                var leftTickRegion = new RectangleF(yAxisLabelRegion.Right, yAxisTitleRegion.Top, 0, 0);
                // Left margin regions are stacked left to right: title, then tick labels, then
                // ticks. Each region starts at the previous one's Right, so a zero-width region
                // simply passes the edge along.
                if (YAxis.Show && axesInUse[Resources.YAxis])
                {
                    //Y-Axis Title
                    if (YAxis.AxisTitle.Show && !string.IsNullOrWhiteSpace(YAxis.AxisTitle.Text))
                    {
                        string text = YAxis.AxisTitle.Text;
                        if (YAxis.AxisTitle.AppendUnit && YAxis.Unit != null)
                        {
                            text += " (" + YAxis.Unit.ShortName + ")";
                        }
                        SizeF titleSize = g.MeasureString(text, YAxis.AxisTitle.Font);
                        // The Y title is drawn rotated by -90 degrees, so its text height becomes
                        // the region's width. For example, a 14-pixel-high title with padding 5
                        // reserves 19 pixels.
                        yAxisTitleRegion = new RectangleF(boundary.Left, boundary.Top, titleSize.Height + Settings.Padding, boundary.Height);
                    }

                    //Y-Axis Labels
                    if (YAxis.TickLabels.Show)
                    {
                        // Width comes from the widest major-tick label after rotation, measured by
                        // GetYAxisWidth, plus padding.
                        float yAxisWidth = GetYAxisWidth(g, YAxis);
                        yAxisLabelRegion = new RectangleF(yAxisTitleRegion.Right, yAxisTitleRegion.Top, yAxisWidth + Settings.Padding, boundary.Height);
                    }
                    else
                    {
                        yAxisLabelRegion = new RectangleF(yAxisTitleRegion.Right, yAxisTitleRegion.Top, 0, boundary.Height);
                    }
                    
                    //Left ticks
                    if (YAxis.MajorTickMarks.Show || YAxis.MinorTickMarks.Show)
                    {
                        // Reserves the longer of the major and minor tick lengths plus padding,
                        // rounded to whole pixels.
                        int tickLength = Convert.ToInt32(Math.Max(YAxis.MajorTickMarks.Length, YAxis.MinorTickMarks.Length)) + Settings.Padding;
                        leftTickRegion = new RectangleF(yAxisLabelRegion.Right, yAxisLabelRegion.Top, tickLength, yAxisLabelRegion.Height);
                    }
                }

                // Start as zero-width regions at the right edge, so rightTickRegion.Left equals
                // boundary.Right when Y2 is absent, hidden or unused.
                var y2AxisTitleRegion = new RectangleF(boundary.Right, boundary.Top, 0, 0);
                var y2AxisLabelRegion = new RectangleF(boundary.Right, boundary.Top, 0, 0);
                var rightTickRegion = new RectangleF(boundary.Right, boundary.Top, 0, 0);
                if (Y2Axis != null && Y2Axis.Show && axesInUse[Resources.Y2Axis])
                {
                    //Y-Axis Title
                    if (Y2Axis.AxisTitle.Show && !string.IsNullOrWhiteSpace(Y2Axis.AxisTitle.Text))
                    {
                        string text = Y2Axis.AxisTitle.Text;
                        if (Y2Axis.AxisTitle.AppendUnit && Y2Axis.Unit != null)
                        {
                            text += " (" + Y2Axis.Unit.ShortName + ")";
                        }
                        SizeF titleSize = g.MeasureString(text, Y2Axis.AxisTitle.Font);
                        int titleHeight = Convert.ToInt32(titleSize.Height) + Settings.Padding;
                        // Right margin regions are built inward from the right edge: title at the
                        // far right, labels to its left, ticks to the left of the labels. Each
                        // region is placed by subtracting its width from the previous region's
                        // Left.
                        y2AxisTitleRegion = new RectangleF(boundary.Right - titleHeight, boundary.Top, titleHeight, boundary.Height);
                    }

                    //Y-Axis Labels
                    if (Y2Axis.TickLabels.Show)
                    {
                        int yAxisWidth = Convert.ToInt32(GetYAxisWidth(g, Y2Axis)) + Settings.Padding;
                        y2AxisLabelRegion = new RectangleF(y2AxisTitleRegion.Left - yAxisWidth, y2AxisTitleRegion.Top, yAxisWidth, boundary.Height);
                    }
                    else
                    {
                        y2AxisLabelRegion = new RectangleF(y2AxisTitleRegion.Left, y2AxisTitleRegion.Top, 0, boundary.Height);
                    }

                    //Right ticks
                    if (Y2Axis.MajorTickMarks.Show || Y2Axis.MinorTickMarks.Show)
                    {
                        int tickLength = Convert.ToInt32(Math.Max(Y2Axis.MajorTickMarks.Length, Y2Axis.MinorTickMarks.Length)) + Settings.Padding;
                        rightTickRegion = new RectangleF(y2AxisLabelRegion.Left - tickLength, y2AxisLabelRegion.Top, tickLength, y2AxisLabelRegion.Height);
                    }
                }

                // Bottom regions start at the plot's left edge, after the left margin, and span up
                // to rightTickRegion.Left. That is why both side layouts must already be final
                // here.
                var xAxisTitleRegion = new RectangleF(leftTickRegion.Right, boundary.Bottom, 0, 0);
                var xAxisLabelRegion = new RectangleF(leftTickRegion.Right, xAxisTitleRegion.Top, 0, 0);
                var bottomTickRegion = new RectangleF(leftTickRegion.Right, xAxisLabelRegion.Top, 0, 0);
                if (XAxis.Show && axesInUse[Resources.XAxis])
                {
                    //X-Axis Title
                    if (XAxis.AxisTitle.Show && !string.IsNullOrWhiteSpace(XAxis.AxisTitle.Text))
                    {
                        string text = XAxis.AxisTitle.Text;
                        // Unlike the other axis titles, the unit is not appended while the X axis
                        // unit is locked.
                        if (!XAxis.LockUnit && XAxis.AxisTitle.AppendUnit && XAxis.Unit != null)
                        {
                            text += " (" + XAxis.Unit.ShortName + ")";
                        }
                        SizeF titleSize = g.MeasureString(text, XAxis.AxisTitle.Font);
                        // Bottom regions stack upward from boundary.Bottom: title lowest, labels
                        // above it, ticks above the labels. Each region's Top is the next one's
                        // bottom edge.
                        xAxisTitleRegion = new RectangleF(leftTickRegion.Right, 
                            boundary.Bottom - Convert.ToInt32(titleSize.Height) - Settings.Padding, 
                            rightTickRegion.Left - leftTickRegion.Right, Convert.ToInt32(titleSize.Height) + Settings.Padding);
                        // The X title is painted during layout because its final region is known
                        // here. The Y titles are painted later by DrawYAxis and DrawY2Axis.
                        g.DrawString(text, XAxis.AxisTitle.Font, new SolidBrush(XAxis.AxisTitle.Color), xAxisTitleRegion, titleFormat);
                    }

                    //X-Axis Labels
                    if (XAxis.TickLabels.Show)
                    {
                        float xAxisHeight = GetXAxisHeight(g, XAxis);
                        xAxisLabelRegion = new RectangleF(leftTickRegion.Right,
                            xAxisTitleRegion.Top - Convert.ToInt32(xAxisHeight) - Settings.Padding,
                            rightTickRegion.Left - leftTickRegion.Right, Convert.ToInt32(xAxisHeight) + Settings.Padding);
                    }
                    else
                    {
                        // With labels hidden, the label region collapses to zero height at the
                        // title's top, so the ticks sit directly on the title.
                        xAxisLabelRegion = new RectangleF(leftTickRegion.Right, xAxisTitleRegion.Top, 0, 0);
                    }

                    //Bottom Ticks
                    if (XAxis.MajorTickMarks.Show || XAxis.MinorTickMarks.Show)
                    {
                        int tickLength = Convert.ToInt32(Math.Max(XAxis.MajorTickMarks.Length, XAxis.MinorTickMarks.Length)) + Settings.Padding;
                        bottomTickRegion = new RectangleF(leftTickRegion.Right, xAxisLabelRegion.Top - tickLength, rightTickRegion.Left - leftTickRegion.Right, tickLength);
                    }
                    else
                    {
                        bottomTickRegion = new RectangleF(leftTickRegion.Right, xAxisLabelRegion.Top, 0, 0);
                    }
                }

                // Top regions stack downward from boundary.Top: title, labels, then ticks. They
                // stay zero-size at the top edge while X2Axis is null, which is the default.
                var x2AxisTitleRegion = new RectangleF(leftTickRegion.Right, boundary.Top, 0, 0);
                var x2AxisLabelRegion = new RectangleF(leftTickRegion.Right, x2AxisTitleRegion.Bottom, 0, 0);
                var topTickRegion = new RectangleF(leftTickRegion.Right, x2AxisLabelRegion.Bottom, 0, 0);
                if (X2Axis != null && X2Axis.Show && axesInUse[Resources.X2Axis])
                {
                    //X-Axis Title
                    if (X2Axis.AxisTitle.Show && !string.IsNullOrWhiteSpace(X2Axis.AxisTitle.Text))
                    {
                        string text = X2Axis.AxisTitle.Text;
                        if (X2Axis.AxisTitle.AppendUnit && X2Axis.Unit != null)
                        {
                            text += " (" + X2Axis.Unit.ShortName + ")";
                        }
                        SizeF titleSize = g.MeasureString(text, X2Axis.AxisTitle.Font);
                        x2AxisTitleRegion = new RectangleF(leftTickRegion.Right,
                            boundary.Top, 
                            rightTickRegion.Left - leftTickRegion.Right, Convert.ToInt32(titleSize.Height) + Settings.Padding);
                        // Like the X title, the X2 title is painted here during layout.
                        g.DrawString(text, X2Axis.AxisTitle.Font, new SolidBrush(X2Axis.AxisTitle.Color), x2AxisTitleRegion, titleFormat);
                    }

                    //X-Axis Labels
                    if (X2Axis.TickLabels.Show)
                    {
                        float xAxisHeight = GetXAxisHeight(g, X2Axis);
                        x2AxisLabelRegion = new RectangleF(leftTickRegion.Right, x2AxisTitleRegion.Bottom, rightTickRegion.Left - leftTickRegion.Right, Convert.ToInt32(xAxisHeight) + Settings.Padding);
                    }
                    else
                    {
                        x2AxisLabelRegion = new RectangleF(leftTickRegion.Right, x2AxisTitleRegion.Bottom, 0, 0);
                    }

                    //Top Ticks
                    if (X2Axis.MajorTickMarks.Show || X2Axis.MinorTickMarks.Show)
                    {
                        int tickLength = Convert.ToInt32(Math.Max(X2Axis.MajorTickMarks.Length, X2Axis.MinorTickMarks.Length)) + Settings.Padding;
                        topTickRegion = new RectangleF(leftTickRegion.Right, x2AxisLabelRegion.Bottom, rightTickRegion.Left - leftTickRegion.Right, tickLength);
                    }
                    else
                    {
                        topTickRegion = new RectangleF(leftTickRegion.Right, x2AxisLabelRegion.Bottom, 0, 0);
                    }
                }

                // The plot area is what remains inside all tick regions. For example,
                // leftTickRegion.Right = 60 and rightTickRegion.Left = 380 give a width of 320,
                // with height running from the top ticks' bottom to the bottom ticks' top.
                var innerBoundary = new RectangleF(leftTickRegion.Right, topTickRegion.Bottom, rightTickRegion.Left - leftTickRegion.Right, bottomTickRegion.Top - topTickRegion.Bottom);

                // Keeps the inner area's top for the base class. TitleExtents packs left as X and
                // right as Y for GetHorizontalTitleExtents.
                m_effectivePlotTop = innerBoundary.Top;
                TitleExtents = new PointF(innerBoundary.Left, innerBoundary.Right);

                var borderPen = new Pen(Settings.LineColor);
                var borderBrush = new SolidBrush(Settings.LineColor);

                g.DrawRectangle(borderPen, innerBoundary.Left, innerBoundary.Top, innerBoundary.Width, innerBoundary.Height);
                // Beyond the rectangle, 5-pixel stubs run leftward from the top-left and
                // bottom-left corners and upward from both bottom corners.
                g.DrawLine(borderPen, innerBoundary.Left, innerBoundary.Top, innerBoundary.Left - 5, innerBoundary.Top);
                g.DrawLine(borderPen, innerBoundary.Left, innerBoundary.Bottom, innerBoundary.Left - 5, innerBoundary.Bottom);
                g.DrawLine(borderPen, innerBoundary.Left, innerBoundary.Bottom, innerBoundary.Left, innerBoundary.Bottom - 5);
                g.DrawLine(borderPen, innerBoundary.Right, innerBoundary.Bottom, innerBoundary.Right, innerBoundary.Bottom - 5);

                // Without series only the frame and the margin titles already painted appear.
                // Grid, points, lines, axes and labels are skipped.
                if (Series == null)
                {
                    return;
                }

                // Grid lines go first so points and reference lines cover them. Axes are drawn
                // after the data so ticks sit on top, and labels come last.
                DrawVerticalGridLines(g, XAxis, innerBoundary);
                DrawHorizontalGridLines(g, YAxis, innerBoundary);
                DrawSeries(g, innerBoundary);
                DrawLines(g, innerBoundary);

                // The X axis is drawn whenever it is shown, whatever axesInUse says, while Y and
                // Y2 are drawn only when in use. DrawX2Axis and DrawY2Axis receive properties that
                // may be null and return early in that case.
                DrawXAxis(g, XAxis, innerBoundary, new PointF(innerBoundary.Left, innerBoundary.Bottom), new PointF(innerBoundary.Right, innerBoundary.Bottom));
                if (axesInUse[Resources.YAxis])
                {
                    // The Y title region is passed so the rotated title can be centred within the
                    // horizontal band reserved for it during layout.
                    DrawYAxis(g, YAxis, innerBoundary, new PointF(innerBoundary.Left, innerBoundary.Bottom), new PointF(innerBoundary.Left, innerBoundary.Top), yAxisTitleRegion);
                }
                DrawX2Axis(g, X2Axis, innerBoundary, new PointF(innerBoundary.Left, innerBoundary.Top), new PointF(innerBoundary.Right, innerBoundary.Top));
                if (axesInUse.ContainsKey(Resources.Y2Axis) && axesInUse[Resources.Y2Axis])
                {
                    DrawY2Axis(g, Y2Axis, innerBoundary, new PointF(innerBoundary.Right, innerBoundary.Bottom), new PointF(innerBoundary.Right, innerBoundary.Top), y2AxisTitleRegion);
                }

                if (SupportsLabels)
                {
                    DrawLabels(g, innerBoundary);
                }
            }
            catch (Exception ex)
            {
                // Any failure during layout or drawing is logged and swallowed, so whatever was
                // painted before it stays on the Graphics.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Returns the extents recorded by the last DrawPlot. The base class therefore only gets
        /// the real plot edges after a draw.
        /// </summary>
        protected override PointF GetHorizontalTitleExtents()
        {
            return TitleExtents;
        }

        /// <summary>
        /// Clips to the plot area so points outside the axis ranges are not painted into the
        /// margins. The previous clip is restored in finally even if drawing throws. The pen is the
        /// series colour, unless the series has a Symbol, whose line colour, thickness and style
        /// (cast to DashStyle) take over.
        /// </summary>
        protected virtual void DrawSeries(Graphics g, RectangleF plotBorder)
        {
            var savedClip = g.ClipBounds;
            try
            {
                g.SetClip(plotBorder);
                foreach (var series in Series)
                {
                    var pen = new Pen(series.Color);
                    if (series.Symbol != null)
                    {
                        pen = new Pen(series.Symbol.LineColor, series.Symbol.LineThickness)
                        {
                            DashStyle = (DashStyle) series.Symbol.LineStyle
                        };
                    }
                    // Starts at NullPoint so the first point of each series has no connecting
                    // segment. Each series begins a new chain.
                    PointF lastPlotted = NullPoint;
                    foreach (var point in series.Points)
                    {
                        // point[0] always maps through the X axis. point[1] maps through Y2 only
                        // when TargetAxis equals the Y2 axis name; any other target, including
                        // null, uses Y.
                        var x = XToScreen(point[0], plotBorder, XAxis);
                        float y = 0;
                        if (Resources.Y2Axis.Equals(series.TargetAxis))
                        {
                            y = YToScreen(point[1], plotBorder, Y2Axis);
                        }
                        else
                        {
                            y = YToScreen(point[1], plotBorder, YAxis);
                        }

                        if (ShowLine && lastPlotted != NullPoint)
                        {
                            g.DrawLine(pen, lastPlotted, new PointF(x, y));
                        }
                        lastPlotted = new PointF(x, y);

                        DrawPoint(g, x, y, plotBorder, series, point);
                    }
                }
            }
            finally
            {
                g.SetClip(savedClip);
            }
        }

        /// <summary>
        /// DefaultShow flips the meaning of Labels.Points. When it is true, every point is labelled
        /// except those listed; when false, only listed points are. Points are matched by HashKey.
        /// Labels are not clipped to the plot area.
        /// </summary>
        protected virtual void DrawLabels(Graphics g, RectangleF plotBorder)
        {
            foreach (var series in Series)
            {
                foreach (var point in series.Points)
                {
                    if (Labels.DefaultShow && Labels.Points.Contains(point.HashKey))
                    {
                        continue;
                    }
                    if (!Labels.DefaultShow && !Labels.Points.Contains(point.HashKey))
                    {
                        continue;
                    }

                    var x = XToScreen(point[0], plotBorder, XAxis);
                    float y = 0;
                    if (Resources.Y2Axis.Equals(series.TargetAxis))
                    {
                        y = YToScreen(point[1], plotBorder, Y2Axis);
                    }
                    else
                    {
                        y = YToScreen(point[1], plotBorder, YAxis);
                    }

                    Labels.DrawLabel(g, point.Label, new PointF(x, y));

                }
            }
        }

        /// <summary>
        /// Returns the widest horizontal extent of any rotated major-tick label: |cos θ|·width +
        /// |sin θ|·height. For a label of 40×12 this gives 40 at 0°, 12 at 90° and about 36.8 at
        /// 45°. The result is 0 when the axis or its labels are hidden, or every label is blank.
        /// </summary>
        protected virtual float GetYAxisWidth(Graphics g, PlotAxis axis)
        {
            if (!axis.Show || !axis.TickLabels.Show)
            {
                return 0;
            }
            var rotationRadians = Convert.ToDouble(axis.TickLabels.Rotation)*Math.PI/180.0; 
            var maxWidth = 0.0f;
            foreach (var mark in axis.GetMajorMarks())
            {
                if (string.IsNullOrWhiteSpace(mark.Label))
                {
                    continue;
                }
                var size = g.MeasureString(mark.Label, axis.TickLabels.Font);
                var width = Convert.ToSingle(Math.Abs(Math.Cos(rotationRadians) * size.Width) + Math.Abs(Math.Sin(rotationRadians) * size.Height));
                maxWidth = Math.Max(maxWidth, width);
            }
            return maxWidth;
        }

        /// <summary>
        /// Paints the left axis: rotated title, minor ticks, major ticks with labels, then the axis
        /// line from `from` (bottom) to `to` (top) on top of the ticks.
        /// </summary>
        protected virtual void DrawYAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to, RectangleF labelRegion)
        {
            if (!axis.Show)
            {
                return;
            }
            if (axis.AxisTitle.Show)
            {
                var text = axis.AxisTitle.Text;
                if (axis.AxisTitle.AppendUnit && axis.Unit != null)
                {
                    text += " (" + axis.Unit.ShortName + ")";
                }
                var titleFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                // After rotating by -90 degrees, a world point (u, v) lands at screen (v, -u). The
                // region starting at u = -from.Y with width from.Y - to.Y therefore covers the
                // axis' vertical extent. Its v range covers the title band horizontally. The
                // rotation by +90 afterward restores the previous orientation.
                g.RotateTransform(-90);
                var region = new RectangleF(-from.Y, labelRegion.Left, from.Y - to.Y, labelRegion.Width);
                g.DrawString(text, axis.AxisTitle.Font, new SolidBrush(axis.AxisTitle.Color), region, titleFormat);
                g.RotateTransform(90);
            }
            if (axis.MinorTickMarks.Show)
            {
                var marks = axis.GetMinorMarks();
                var pen = new Pen(axis.Color, axis.MinorTickMarks.Thickness);
                // Ticks are drawn leftward from x by their length. In shifts the start right by
                // one length so the tick lies inside the plot; Cross shifts by half so it
                // straddles the axis line.
                var x = from.X;
                if (axis.MinorTickMarks.Location == TickLocation.In)
                {
                    x += axis.MinorTickMarks.Length;
                }
                else if (axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    x += axis.MinorTickMarks.Length/2;
                }

                var y = 0.0f;
                foreach (var mark in marks)
                {
                    // Position 0 maps to the bottom of the area and 1 to the top. With a top of 20
                    // and a height of 300, position 0.25 gives y = 0.75 × 300 + 20 = 245.
                    y = (1 - mark.Position)*area.Height + area.Top;
                    g.DrawLine(pen, x, y, x - axis.MinorTickMarks.Length, y);
                }
            }
            if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
            {
                var rotation = axis.TickLabels.Rotation;
                var marks = axis.GetMajorMarks();
                var pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
                // The major ticks' x offset is applied even when only labels are shown, so label
                // placement still follows the tick location and length.
                var x = from.X;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    x += axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    x += axis.MajorTickMarks.Length / 2;
                }
                foreach (var mark in marks)
                {
                    var y = (1 - mark.Position)*area.Height + area.Top;
                    if (axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(pen, x, y, x - axis.MajorTickMarks.Length, y);    
                    }
                    if (axis.TickLabels.Show && !string.IsNullOrWhiteSpace(mark.Label))
                    {
                        var size = g.MeasureString(mark.Label, axis.TickLabels.Font);
                        var fontHeight = size.Height/2.0f;
                        // Labels end one pixel left of the outer tick end. Unrotated labels are
                        // right-aligned there and centred vertically on the tick. Rotated labels
                        // go through the DrawText extension, anchored half a text height below the
                        // tick for positive angles and above it for negative angles.
                        var rightAlign = x - axis.MajorTickMarks.Length - 1;
                        if (rotation == 0)
                        {
                            g.DrawString(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), rightAlign - size.Width, y - fontHeight);
                        }
                        else if (rotation > 0)
                        {
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(rightAlign, y + fontHeight), ContentAlignment.BottomRight, rotation);
                        }
                        else if (rotation < 0)
                        {
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(rightAlign, y - fontHeight), ContentAlignment.TopRight, rotation);
                        }
                    }
                }
            }
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        /// <summary>
        /// Mirror of DrawYAxis for the right-hand axis. Ticks extend rightward from the axis, In
        /// and Cross shift the start left, and labels start one pixel right of the outer tick end.
        /// A null axis, meaning hidden or absent Y2, draws nothing.
        /// </summary>
        protected virtual void DrawY2Axis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to, RectangleF labelRegion)
        {
            if (axis == null || !axis.Show)
            {
                return;
            }
            if (axis.AxisTitle.Show)
            {
                var text = axis.AxisTitle.Text;
                if (axis.AxisTitle.AppendUnit && axis.Unit != null)
                {
                    text += " (" + axis.Unit.ShortName + ")";
                }
                var titleFormat = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};
                // Same rotated-title placement as DrawYAxis, using the Y2 title region reserved at
                // the right margin.
                g.RotateTransform(-90);
                var region = new RectangleF(-from.Y, labelRegion.Left, from.Y - to.Y, labelRegion.Width);
                g.DrawString(text, axis.AxisTitle.Font, new SolidBrush(axis.AxisTitle.Color), region, titleFormat);
                g.RotateTransform(90);
            }
            if (axis.MinorTickMarks.Show)
            {
                var marks = axis.GetMinorMarks();
                var pen = new Pen(axis.Color, axis.MinorTickMarks.Thickness);
                var x = from.X;
                if (axis.MinorTickMarks.Location == TickLocation.In)
                {
                    x -= axis.MinorTickMarks.Length;
                }
                else if (axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    x -= axis.MinorTickMarks.Length / 2;
                }
                foreach (var mark in marks)
                {
                    var y = (1 - mark.Position)*area.Height + area.Top;
                    g.DrawLine(pen, x, y, x + axis.MinorTickMarks.Length, y);
                }
            }
            if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
            {
                var rotation = axis.TickLabels.Rotation;
                var marks = axis.GetMajorMarks();
                var pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
                var x = from.X;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    x -= axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    x -= axis.MajorTickMarks.Length / 2;
                }
                foreach (var mark in marks)
                {
                    var y = (1 - mark.Position)*area.Height + area.Top;
                    if (axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(pen, x, y, x + axis.MajorTickMarks.Length, y);    
                    }
                    if (axis.TickLabels.Show && !string.IsNullOrWhiteSpace(mark.Label))
                    {
                        var size = g.MeasureString(mark.Label, axis.TickLabels.Font);
                        var fontHeight = size.Height/2.0f;
                        // Unrotated labels are left-aligned at this x. Rotated ones are anchored
                        // one label width plus a pixel further right and a full text height below
                        // or above the tick, depending on the sign of the rotation.
                        var rightAlign = x + axis.MajorTickMarks.Length + 1;
                        if (rotation == 0)
                        {
                            g.DrawString(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), rightAlign, y - fontHeight);
                        }
                        else if (rotation > 0)
                        {
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(rightAlign+size.Width+1, y + size.Height), ContentAlignment.BottomRight, rotation);
                        }
                        else if (rotation < 0)
                        {
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(rightAlign+size.Width+1, y - size.Height), ContentAlignment.TopRight, rotation);
                        }
                    }
                }
            }
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        /// <summary>
        /// Draws reference lines clipped to the plot area, restoring the previous clip in finally.
        /// Time-series lines are skipped unless the X axis holds dates. A line whose Axis name is
        /// not found falls back to YAxis for its range, unit and screen mapping.
        /// </summary>
        private void DrawLines(Graphics g, RectangleF boundary)
        {
            var savedClip = g.ClipBounds;
            try
            {
                g.SetClip(boundary);
                foreach (var line in GetVisibleLines())
                {
                    if (!line.Visible) continue;
                    if (line.Equation == LineEquation.TimeSeries && XAxis.DataType != AxisType.Date) continue;

                    var pen = new Pen(line.LineColor, line.LineThickness)
                    {
                        DashStyle = line.LineStyle
                    };

                    var axis = Settings.GetAxis(line.Axis);
                    if (axis == null)
                    {
                        axis = YAxis;
                    }

                    // lastX and x2 start in data units at the X axis range, narrowed by any
                    // enabled cutoffs. lastY and y2 start as screen top and bottom, which only the
                    // Vertical case uses unchanged.
                    var lastX = XAxis.Min;
                    var lastY = boundary.Top;

                    var x2 = XAxis.Max;
                    var y2 = boundary.Bottom;

                    if (line.UseLowerCutoff)
                    {
                        lastX = Math.Max(lastX, line.LowerX);
                    }
                    if (line.UseUpperCutoff)
                    {
                        x2 = Math.Min(x2, line.UpperX);
                    }


                    switch (line.Equation)
                    {
                        case LineEquation.Vertical:
                            // A vertical line is placed at Param1 on the X axis and spans the full
                            // plot height. Cutoffs do not affect it.
                            lastX = XToScreen(line.Param1, boundary, XAxis);
                            x2 = lastX;
                            g.DrawLine(pen, lastX, lastY, x2, y2);
                            break;

                        case LineEquation.Horizontal:
                        case LineEquation.Linear:
                        case LineEquation.TimeSeries:
                        case LineEquation.Standard:
                            // Each end is evaluated in the target axis unit. If an end falls
                            // outside the axis range, Y is clamped to the range and X is solved
                            // back so the segment stops at the plot edge. For example, on a 0..100
                            // axis, y = 2x at x2 = 80 gives 160, so y2 becomes 100 and x2 becomes
                            // 50.
                            lastY = line.EvaluateY(lastX, axis.Unit);

                            if (lastY > axis.Max)
                            {
                                lastY = axis.Max;
                                lastX = line.EvaluateX(lastY);
                            }
                            else if (lastY < axis.Min)
                            {
                                lastY = axis.Min;
                                lastX = line.EvaluateX(lastY);
                            }

                            y2 = line.EvaluateY(x2, axis.Unit);

                            if (y2 > axis.Max)
                            {
                                y2 = axis.Max;
                                x2 = line.EvaluateX(y2);
                            }
                            else if (y2 < axis.Min)
                            {
                                y2 = axis.Min;
                                x2 = line.EvaluateX(y2);
                            }

                            // Only after clamping in data units are both ends converted to screen
                            // coordinates through the X axis and the line's own axis.
                            lastX = XToScreen(lastX, boundary, XAxis);
                            x2 = XToScreen(x2, boundary, XAxis);
                            lastY = YToScreen(lastY, boundary, axis);
                            y2 = YToScreen(y2, boundary, axis);

                            g.DrawLine(pen, lastX, lastY, x2, y2);
                            break;
                    }
                    if (line.ShowLabel)
                    {
                        // The label sits LabelLineDistance percent of the way from the segment's
                        // first end to its second: 0 is the start, 50 the midpoint, 100 the end.
                        var x = lastX + (x2 - lastX)*(line.LabelLineDistance/100.0f);
                        var y = lastY + (y2 - lastY)*(line.LabelLineDistance/100.0f);
                        ContentAlignment align;
                        // The anchor names the label corner placed at that point. Any other anchor
                        // value centres the label.
                        switch (line.LabelAnchor)
                        {
                            case AnchorPoint.TopLeft:
                                align = ContentAlignment.TopLeft;
                                break;
                            case AnchorPoint.TopRight:
                                align = ContentAlignment.TopRight;
                                break;
                            case AnchorPoint.BottomLeft:
                                align = ContentAlignment.BottomLeft;
                                break;
                            case AnchorPoint.BottomRight:
                                align = ContentAlignment.BottomRight;
                                break;
                            default:
                                align = ContentAlignment.MiddleCenter;
                                break;
                        }

                        g.DrawText(line.LabelText, line.LabelFont, new SolidBrush(line.LabelColor), x, y, align);
                    }
                }
            }
            finally
            {
                g.SetClip(savedClip);
            }
        }

        /// <summary>
        /// Returns the tallest vertical extent of any rotated major-tick label: |sin θ|·width +
        /// |cos θ|·height. For a label of 40×12 this gives 12 at 0° and 40 at 90°. The result is 0
        /// when the axis or its labels are hidden, or every label is blank.
        /// </summary>
        protected virtual float GetXAxisHeight(Graphics g, PlotAxis axis)
        {
            if (!axis.Show || !axis.TickLabels.Show)
            {
                return 0;
            }
            var rotationRadians = Convert.ToDouble(axis.TickLabels.Rotation)*Math.PI/180.0; 
            var maxHeight = 0.0f;
            foreach (var mark in axis.GetMajorMarks())
            {
                if (string.IsNullOrWhiteSpace(mark.Label))
                {
                    continue;
                }
                var size = g.MeasureString(mark.Label, axis.TickLabels.Font);
                var height = Convert.ToSingle(Math.Abs(Math.Sin(rotationRadians) * size.Width) + Math.Abs(Math.Cos(rotationRadians) * size.Height));
                maxHeight = Math.Max(maxHeight, height);
            }
            return maxHeight;
        }

        /// <summary>
        /// Paints the bottom axis: minor ticks, major ticks with labels, then the axis line from
        /// `from` to `to`. Ticks extend downward from y by their length. In raises the start by one
        /// length and Cross by half. Position 0 maps to the area's left edge and 1 to its right.
        /// </summary>
        protected virtual void DrawXAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (!axis.Show)
            {
                return;
            }
            var lastTextSize = new SizeF(0, 0);
            if (axis.MinorTickMarks.Show)
            {
                var marks = axis.GetMinorMarks();
                var pen = new Pen(axis.Color, axis.MinorTickMarks.Thickness);
                var y = from.Y;
                if (axis.MinorTickMarks.Location == TickLocation.In)
                {
                    y -= axis.MinorTickMarks.Length;
                }
                else if (axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    y -= axis.MinorTickMarks.Length / 2;
                }

                var x = 0.0f;
                foreach (var mark in marks)
                {
                    x = mark.Position*area.Width + area.Left;
                    g.DrawLine(pen, x, y, x, y + axis.MinorTickMarks.Length);
                }
            }
            if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
            {
                var marks = axis.GetMajorMarks();
                var pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
                var y = from.Y;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    y -= axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    y -= axis.MajorTickMarks.Length / 2;
                }
                // leftLimit starts at the axis' left end. An unrotated label is drawn only while
                // its width is smaller than the span from leftLimit to the axis' right end. After
                // each drawn label, leftLimit moves one pixel past that label's right edge. For
                // example, with to.X = 300 and leftLimit = 260, a 40-wide label is skipped.
                // Rotated labels are drawn without this test.
                var leftLimit = from.X;
                var rotation = Convert.ToSingle(axis.TickLabels.Rotation);
                foreach (var mark in marks)
                {
                    var x = mark.Position*area.Width + area.Left;
                    if (axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(pen, x, y, x, y + axis.MajorTickMarks.Length);
                    }
                    if (axis.TickLabels.Show && !string.IsNullOrWhiteSpace(mark.Label))
                    {
                        lastTextSize = g.MeasureString(mark.Label, axis.TickLabels.Font);
                        var halfHeight = lastTextSize.Height/2.0f;
                        if (rotation == 0)
                        {
                            if (lastTextSize.Width < to.X - leftLimit)
                            {
                                // Unrotated labels are centred under the tick, one pixel below its
                                // lower end.
                                g.DrawString(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), x - lastTextSize.Width / 2, y + axis.MajorTickMarks.Length + 1);
                                leftLimit = x + lastTextSize.Width / 2 + 1;                                
                            }
                        }
                        else if (rotation > 0)
                        {
                            // Rotated labels are offset half a text height from the tick, left for
                            // positive angles and right for negative. They are anchored at their
                            // top corner one pixel below the tick.
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x - halfHeight, y + axis.MajorTickMarks.Length + 1), ContentAlignment.TopLeft, rotation);
                        }
                        else if (rotation < 0)
                        {
                            g.DrawText(mark.Label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x + halfHeight, y + axis.MajorTickMarks.Length + 1), ContentAlignment.TopRight, rotation);
                        }
                    }
                }
            }
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        protected virtual void DrawX2Axis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (axis == null || !axis.Show)
            {
                return;
            }
        }

        /// <summary>
        /// Collects the X range over all series and the Y range separately for series targeting Y2
        /// and those on Y, then fits each axis. Enumerable.Max and Min throw on an empty Points
        /// sequence, so each series needs at least one point. An axis that no series targets
        /// receives +∞ as its minimum and -∞ as its maximum.
        /// </summary>
        public override void AutoSizeAxes()
        {
            float xMax = float.NegativeInfinity;
            float yMax = float.NegativeInfinity;
            float y2Max = float.NegativeInfinity;

            float xMin = float.PositiveInfinity;
            float yMin = float.PositiveInfinity;
            float y2Min = float.PositiveInfinity;

            foreach (var series in Series)
            {
                // For example, a series spanning x 1..5 and another spanning 3..9 give xMin = 1
                // and xMax = 9.
                var nextMax = series.Points.Max(ppoint => ppoint[0]);
                xMax = Math.Max(xMax, nextMax);

                var nextMin = series.Points.Min(ppoint => ppoint[0]);
                xMin = Math.Min(xMin, nextMin);

                if (Resources.Y2Axis.Equals(series.TargetAxis))
                {
                    var max = series.Points.Max(ppoint => ppoint[1]);
                    y2Max = Math.Max(y2Max, max);

                    var min = series.Points.Min(ppoint => ppoint[1]);
                    y2Min = Math.Min(y2Min, min);
                }
                else
                {
                    var max = series.Points.Max(ppoint => ppoint[1]);
                    yMax = Math.Max(yMax, max);

                    var min = series.Points.Min(ppoint => ppoint[1]);
                    yMin = Math.Min(yMin, min);
                }
            }

            XAxis.AutoSize(xMin, xMax, this);
            YAxis.AutoSize(yMin, yMax, this);

            // Y2 is only fitted when Y2Axis is non-null, that is, present and not hidden.
            Y2Axis?.AutoSize(y2Min, y2Max, this);
        }
    }
}
