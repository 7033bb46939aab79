/*
 * Draws a well-profile column that plots data series against depth, with a depth scale in a strip
 * on the right, optional grid lines, an axis header and a legend the user can drag. FillData loads
 * each series for a station and then calls UpdateTopAndBottom, which works out the depth extent
 * and the horizontal value range (fixed or automatic, linear or logarithmic) that Draw and DrawTop
 * both map onto pixels. Draw splits the boundary into plot and scale areas, draws the grid and the
 * series clipped to the plot area, then sizes, places and paints the legend. The mouse handlers
 * share the legend rectangle, the plot rectangle from the last Draw and the drag flag. ToXElement
 * writes the series and the settings into one XML element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Linq;
using GALMETRA.DataManagement.WellProfiles.Properties;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// ParentDepth, Font, FontColor, Errors, Warnings, Header, Top, Bottom and AddSetting are not
    /// declared in this class, so they come from BHLPColumn or its ancestors.
    /// </summary>
    [Serializable()]
    public class PlotColumn : BHLPColumn
    {
        /// <summary>
        /// The series in drawing order; legend rows follow the same order. The Series setter
        /// replaces this list reference without copying it.
        /// </summary>
        private List<Plot> m_series = new List<Plot>();
        /// <summary>
        /// Owned scale column drawn in the right-hand strip; the vertical axis properties below
        /// forward straight to it, so its state is saved and restored through them.
        /// </summary>
        private ScaleColumn m_scaleColumn;
        /// <summary>
        /// Share of the column width, in percent, given to the depth scale; ScalePercentage clamps
        /// it to 0..100, and Draw and DrawTop enforce a 50-pixel floor.
        /// </summary>
        private int m_scalePercentage = 20;

        private Color m_horizontalGridLineColor = Color.Red;
        private Color m_verticalGridLineColor = Color.Red;

        /// <summary>
        /// Numeric format string used for the linear axis labels in DrawTop.
        /// </summary>
        private string m_horizontalFormat = "0.00";

        /// <summary>
        /// Backs AutoHorizontalAxis; when true, UpdateTopAndBottom derives the horizontal range
        /// from the series instead of HorizontalAxisMin and HorizontalAxisMax.
        /// </summary>
        private bool m_autoTickHorizontal = true;

        /// <summary>
        /// The major interval spaces the vertical grid lines and the labelled ticks on a linear
        /// axis; the minor interval spaces the short unlabelled ticks.
        /// </summary>
        private double m_majorHorizontalTickInterval = 10d;
        private double m_minorHorizontalTickInterval = 2d;

        /// <summary>
        /// The horizontal value range that is actually drawn. UpdateTopAndBottom writes these
        /// fields directly and so bypasses the ordering checks in the MinimumWidth and MaximumWidth
        /// setters.
        /// </summary>
        private double m_minimumWidth;
        private double m_maximumWidth = 100d;

        /// <summary>
        /// Pushed into every series by FillData, and switches Draw, DrawTop and UpdateTopAndBottom
        /// to power-of-ten handling.
        /// </summary>
        private bool m_logarithmic;

        /// <summary>
        /// Legend position as a percentage of the free horizontal space in the plot area: 0 puts
        /// the legend at the left edge and 100 puts its right side on the right edge.
        /// </summary>
        private float m_legendX = 5;

        private float m_legendY = 5;

        private bool m_showLegend;

        private Color m_legendColor = Color.White;

        private Color m_legendOutlineColor = Color.Black;

        /// <summary>
        /// Legend rectangle in pixels. Draw recomputes it unless a drag is in progress, and the
        /// mouse handlers hit-test against it.
        /// </summary>
        private RectangleF m_legendBoundary;

        /// <summary>
        /// Plot area from the last Draw; MouseUp needs it to turn a dragged pixel position back
        /// into percentages.
        /// </summary>
        private RectangleF m_plotBoundary;

        /// <summary>
        /// Pointer position relative to the legend's top-left corner at MouseDown, so the legend
        /// does not jump to the pointer while it is dragged.
        /// </summary>
        private Point m_draggingOffset;

        /// <summary>
        /// Set by MouseDown inside the legend and cleared by MouseUp; while it is set, Draw keeps
        /// the dragged pixel position.
        /// </summary>
        private bool m_draggingLegend;

        /// <summary>
        /// Maps the minus sign and the digits to superscript characters so that DrawTop can write
        /// exponent labels such as 10⁻¹.
        /// </summary>
        private Dictionary<char, string> m_superScriptMap = new Dictionary<char, string>();

        /// <summary>
        /// The scale column shares the parent depth and the true depth, uses black ticks and
        /// right-aligned labels. The constructor turns on the automatic horizontal axis and sets
        /// the manual maximum to 100; the manual minimum stays 0.
        /// </summary>
        public PlotColumn(IMeasuredDepth parent, IDepth trueDepth) : base(parent)
        {
            m_scaleColumn = new ScaleColumn(parent, trueDepth);
            m_scaleColumn.MajorTickColor = Color.Black;
            m_scaleColumn.MinorTickColor = Color.Black;
            m_scaleColumn.LabelsLeftAligned = false;

            this.AutoHorizontalAxis = true;
            this.HorizontalAxisMax = 100;

            // Any character missing from this map is dropped from an exponent label, so every
            // character that int.ToString can produce for an exponent must be present.
            m_superScriptMap.Add('-', "⁻");
            m_superScriptMap.Add('0', "⁰");
            m_superScriptMap.Add('1', "¹");
            m_superScriptMap.Add('2', "²");
            m_superScriptMap.Add('3', "³");
            m_superScriptMap.Add('4', "⁴");
            m_superScriptMap.Add('5', "⁵");
            m_superScriptMap.Add('6', "⁶");
            m_superScriptMap.Add('7', "⁷");
            m_superScriptMap.Add('8', "⁸");
            m_superScriptMap.Add('9', "⁹");
        }

        [Browsable(false)]
        public override string ColumnType
        {
            get { return Resources.PlotColumnType; }
        }

        /// <summary>
        /// The setter keeps the minimum strictly below the maximum: with a maximum of 100, setting
        /// 150 stores 99.
        /// </summary>
        [Browsable(false)]
        public double MinimumWidth
        {
            get { return m_minimumWidth; }
            set { if (value < m_maximumWidth) m_minimumWidth = value; else m_minimumWidth = m_maximumWidth - 1; }
        }

        /// <summary>
        /// The setter keeps the maximum above the minimum. Order matters when both change: moving
        /// 0..100 to 200..300 by setting the minimum first stores 99 and then 300, so set the
        /// maximum first when the range moves up.
        /// </summary>
        [Browsable(false)]
        public double MaximumWidth
        {
            get { return m_maximumWidth; }
            set { if (value > m_minimumWidth) m_maximumWidth = value; else m_maximumWidth = m_minimumWidth + 1; }
        }

        /// <summary>
        /// When this is false, Draw and DrawTop give the whole width to the plot and the scale is
        /// not drawn.
        /// </summary>
        [Category("Axis - Vertical"),
         DisplayName("Show"),
         Description("Whether or not to show the vertical axis in the plot column"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowVerticalAxis
        {
            get { return m_scaleColumn.Visible; }
            set { m_scaleColumn.Visible = value; }
        }

        /// <summary>
        /// ToXElement reads UnitId from this value, so a unit must be set before saving.
        /// </summary>
        [Category("Axis - Vertical"),
         DisplayName("Display unit"),
         Description("The unit to display the labels in"),
        TypeConverter(typeof(LengthConverter))]
        public IUnitItem VerticalDisplayUnit
        {
            get
            {
                return m_scaleColumn.DisplayUnit;
            }

            set
            {
                m_scaleColumn.DisplayUnit = value;
            }
        }

        [Category("Axis - Vertical"),
         DisplayName("Auto"),
         Description("Automatically determine appropriate major and minor tick intervals"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoVerticalTicks
        {
            get { return m_scaleColumn.AutoTicks; }
            set { m_scaleColumn.AutoTicks = value; }
        }

        [Category("Axis - Vertical"),
         DisplayName("Major tick interval"),
         Description("How often to show a major tick along the scale"),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double MajorVerticalTickInterval
        {
            get { return m_scaleColumn.MajorTickInterval; }
            set { m_scaleColumn.MajorTickInterval = value; }
        }

        [Category("Axis - Vertical"),
         DisplayName("Minor tick interval"),
         Description("How often to show a minor tick along the scale"),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double MinorVerticalTickInterval
        {
            get { return m_scaleColumn.MinorTickInterval; }
            set { m_scaleColumn.MinorTickInterval = value; }
        }

        /// <summary>
        /// ToXElement saves this value under the key "VerticalFormat".
        /// </summary>
        [Category("Axis - Vertical"),
         DisplayName("Decimal places"),
         Description("The number of decimal places to use when displaying the labels"), TypeConverter(typeof(IntegerTypeConverter))]
        public int DecimalPlaces
        {
            get { return m_scaleColumn.DecimalPlaces; }
            set { m_scaleColumn.DecimalPlaces = value; }
        }


        [Browsable(false)]
        public string VerticalFormat
        {
            get { return m_scaleColumn.LabelFormat; }
            set { m_scaleColumn.LabelFormat = value; }
        }

        /// <summary>
        /// Values outside the range are clamped: 150 becomes 100 and -5 becomes 0.
        /// </summary>
        [Category("Axis - Vertical"),
         DisplayName("Axis percentage"),
         Description("The percentage of the column filled by the Y-axis"),
        TypeConverter(typeof(IntegerTypeConverter))]
        public int ScalePercentage
        {
            get { return m_scalePercentage; }
            set
            {
                m_scalePercentage = value;
                if (m_scalePercentage < 0)
                {
                    m_scalePercentage = 0;
                }

                if (m_scalePercentage > 100)
                {
                    m_scalePercentage = 100;
                }
            }
        }

        /// <summary>
        /// Draw places these lines at each MajorVerticalTickInterval step of depth, starting at
        /// ParentDepth.Top.
        /// </summary>
        [Category("Axis - Vertical"),
         DisplayName("Show grid lines"),
         Description("Whether or not to show horizontal grid lines on the plot"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowHorizontalLines { get; set; }

        [Category("Axis - Vertical"),
         DisplayName("Grid line color"),
         Description("The color of the horizontal grid lines on the plot.")]
        public Color HorizontalGridLineColor
        {
            get { return m_horizontalGridLineColor; }
            set { m_horizontalGridLineColor = value; }
        }

        /// <summary>
        /// Draw places these lines at each major horizontal tick on a linear axis, or at each power
        /// of ten on a logarithmic axis.
        /// </summary>
        [Category("Axis - Horizontal "),
        DisplayName("Show grid lines"),
         Description("Whether or not to show horizontal grid lines on the plot"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowVerticalLines { get; set; }

        [Category("Axis - Horizontal "),
         DisplayName("Grid line color"),
         Description("The color of the vertical grid lines on the plot.")]
        public Color VerticalGridLineColor
        {
            get { return m_verticalGridLineColor; }
            set { m_verticalGridLineColor = value; }
        }

        /// <summary>
        /// Read only by UpdateTopAndBottom. When it is false, HorizontalAxisMin and
        /// HorizontalAxisMax are used unless they are equal.
        /// </summary>
        [Category("Axis - Horizontal "),
         DisplayName("Auto"),
         Description("Whether or not to automatically determine the extents of the axis."),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoHorizontalAxis
        {
            get { return m_autoTickHorizontal; }
            set { m_autoTickHorizontal = value; }
        }

        [Category("Axis - Horizontal "),
         DisplayName("Format"),
         Description("The number of digits to use when displaying the labels")]
        public string HorizontalFormat
        {
            get { return m_horizontalFormat; }
            set { m_horizontalFormat = value; }
        }

        /// <summary>
        /// Takes effect only when UpdateTopAndBottom copies it into MaximumWidth; drawing and
        /// saving use MaximumWidth instead.
        /// </summary>
        [Category("Axis - Horizontal "),
         DisplayName("Maximum"),
         Description("The maximum value of the axis. This value is ignored if Auto is set to true."),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double HorizontalAxisMax { get; set; }

        [Category("Axis - Horizontal "),
         DisplayName("Minimum"),
         Description("The minimum value of the axis. This value is ignored if Auto is set to true."),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double HorizontalAxisMin { get; set; }

        [Category("Axis - Horizontal "),
         DisplayName("Major tick interval"),
         Description("How often to show a major tick along the scale"),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double MajorHorizontalTickInterval
        {
            get { return m_majorHorizontalTickInterval; }
            set { m_majorHorizontalTickInterval = value; }
        }

        [Category("Axis - Horizontal "),
         DisplayName("Minor tick interval"),
         Description("How often to show a minor tick along the scale"),
        TypeConverter(typeof(DoubleTypeConverter))]
        public double MinorHorizontalTickInterval
        {
            get { return m_minorHorizontalTickInterval; }
            set { m_minorHorizontalTickInterval = value; }
        }

        /// <summary>
        /// FillData copies this flag into each series, so reload the data after changing it.
        /// </summary>
        [Category("Axis - Horizontal "),
         DisplayName("Logarithmic"),
         Description("Whether or not to display the horizontal axis with a logarithmic scale"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool Logarithmic
        {
            get { return m_logarithmic; }
            set { m_logarithmic = value; }
        }

        [Category("Legend"),
         DisplayName("Visible"),
         PropertyOrder(1),
         Description("Whether or not to a series legend on the plot column"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { m_showLegend = value; }
        }

        /// <summary>
        /// Clamped to 0..100; MouseUp writes this property, so a legend dragged past an edge snaps
        /// back to that edge on the next Draw.
        /// </summary>
        [Category("Legend"),
         PropertyOrder(10),
         DisplayName("Horizontal position"),
         Description("The horizontal position of the legend in the column expressed as a percentage. 0 is the far left and 100 is the far right."),
        TypeConverter(typeof(SingleTypeConverter))]
        public float LegendX
        {
            get { return m_legendX; }
            set
            {
                m_legendX = value;
                if (m_legendX < 0)
                {
                    m_legendX = 0;
                }

                if (m_legendX > 100)
                {
                    m_legendX = 100;
                }
            }
        }

        [Category("Legend"),
         PropertyOrder(20),
         DisplayName("Vertical position"),
         Description("The vertical position of the legend in the column expressed as a percentage. 0 is the top and 100 is the bottom."),
        TypeConverter(typeof(SingleTypeConverter))]
        public float LegendY
        {
            get { return m_legendY; }
            set
            {
                m_legendY = value;
                if (m_legendY < 0)
                {
                    m_legendY = 0;
                }

                if (m_legendY > 100)
                {
                    m_legendY = 100;
                }
            }
        }

        [Category("Legend"),
         PropertyOrder(30),
         DisplayName("Background color"),
         Description("The color of the legend background.")]
        public Color LegendBackgroundColor
        {
            get { return m_legendColor; }
            set { m_legendColor = value; }
        }

        [Category("Legend"),
         PropertyOrder(40),
         DisplayName("Outline color"),
         Description("The color of the legend outline.")]
        public Color LegendOutlineColor
        {
            get { return m_legendOutlineColor; }
            set { m_legendOutlineColor = value; }
        }

        /// <summary>
        /// The property grid edits the list through the given converter and modal editor; assigning
        /// a new list replaces the series wholesale.
        /// </summary>
        [Category("Data")]
        [TypeConverter(typeof(PlotCollectionConverter))]
        [Editor(typeof(PlotCollectionModalEditor), typeof(UITypeEditor))]
        public List<Plot> Series
        {
            get { return m_series; }
            set { m_series = value; }
        }

        /// <summary>
        /// Draws the scale strip, the grid lines, the series and the legend, in that order, into
        /// the given boundary.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            // Log10 of a minimum that is zero or less is undefined, so nothing is drawn; DrawTop
            // has the same check, and UpdateTopAndBottom reports the error when the range is set
            // by hand.
            if (m_logarithmic && m_minimumWidth <= 0)
            {
                return;
            }

            // The scale width is a percentage of the boundary with a 50-pixel floor, or 0 when the
            // scale is hidden. For example, 400 wide at 20% gives 80; 200 wide gives 40, which is
            // raised to 50.
            float scaleWidth = boundary.Width;
            if (scaleWidth > 0)
            {
                scaleWidth = boundary.Width * (m_scalePercentage / 100f);
            }

            if (scaleWidth < 50)
            {
                scaleWidth = 50;
            }

            if (!m_scaleColumn.Visible)
            {
                scaleWidth = 0;
            }

            // The plot takes the left part of the boundary; its width is clamped to 0 when the
            // scale is wider than the column.
            m_plotBoundary = new RectangleF(boundary.Left, boundary.Top, boundary.Width - scaleWidth, boundary.Height);
            if (m_plotBoundary.Width < 0)
                m_plotBoundary.Width = 0;
            // Data-space rectangle: X spans the horizontal value range and Y spans the parent
            // depth range. Each series uses it to map its values into m_plotBoundary.
            var minmax = new RectangleF((float)MinimumWidth, (float)ParentDepth.Top, (float)(MaximumWidth - MinimumWidth), (float)(ParentDepth.Bottom - ParentDepth.Top));

            if (scaleWidth > 0)
            {
                // The scale sits directly right of the plot and has the same height.
                var RightBoundary = new RectangleF(m_plotBoundary.Right, m_plotBoundary.Top, scaleWidth, m_plotBoundary.Height);

                m_scaleColumn.Draw(g, RightBoundary);
            }

            // Depth maps linearly onto the boundary height. With Top 1000, Bottom 2000, an
            // interval of 100 and a height of 500, a line falls every 50 pixels, 11 lines in all.
            if (ShowHorizontalLines)
            {
                var top = ParentDepth.Top;

                var pen = new Pen(m_horizontalGridLineColor);
                // This loop only advances while MajorVerticalTickInterval is positive, so it does
                // not run for an interval of zero or less.
                while (top <= ParentDepth.Bottom && MajorVerticalTickInterval > 0)
                {
                    var topPos = ((float)(top - ParentDepth.Top) / (float)(ParentDepth.Bottom - ParentDepth.Top)) * boundary.Height + boundary.Y;
                    g.DrawLine(pen,
                        m_plotBoundary.Left, topPos,
                        m_plotBoundary.Right, topPos);

                    top += MajorVerticalTickInterval;
                }
            }

            // Skipped when the range is empty, because both mappings below divide by its size.
            if (ShowVerticalLines && MaximumWidth > MinimumWidth)
            {
                var MinimumTickWidth = MinimumWidth;

                var currentWidth = MinimumWidth;
                var maximumWidth = MaximumWidth;


                var pen = new Pen(m_verticalGridLineColor);

                float boundaryX = boundary.Left;
                // The added and subtracted boundaryX cancel, so this equals the unclamped plot
                // width and can differ from m_plotBoundary.Width when the scale is wider than the
                // column.
                float boundaryWidth = boundary.Width - scaleWidth + boundaryX - boundaryX;

                // The loop starts at 10 raised to the truncated log10 of the minimum and steps one
                // power of ten at a time, drawing only the powers at or above the minimum. A
                // minimum of 0.05 gives power -1, so the first line is at 0.1; with a range of
                // 0.1..1000 and a width of 400, the line for 1 lands at 100 pixels.
                if (m_logarithmic)
                {
                    int power = (int)Math.Log10(currentWidth);
                    MinimumTickWidth = Math.Pow(10, power);
                    for (; MinimumTickWidth <= maximumWidth; MinimumTickWidth = Math.Pow(10, ++power))
                    {
                        if (MinimumTickWidth >= currentWidth)
                        {
                            var horizontalPos = (float)(Math.Log10(MinimumTickWidth) - Math.Log10(currentWidth)) /
                                                (float)(Math.Log10(maximumWidth) - Math.Log10(currentWidth)) *
                                                boundaryWidth + boundaryX;
                            g.DrawLine(pen, horizontalPos, m_plotBoundary.Top, horizontalPos, m_plotBoundary.Bottom);
                        }
                    }
                }
                else
                {
                    // Lines run from the minimum in steps of the major interval. With 0..100, an
                    // interval of 10 and a width of 400, a line falls every 40 pixels. The
                    // positive check keeps the loop finite.
                    if (MajorHorizontalTickInterval > 0)
                    {
                        while (MinimumTickWidth <= this.MaximumWidth)
                        {
                            var horizontalPos = (float)(MinimumTickWidth - MinimumWidth) /
                                                (float)(MaximumWidth - MinimumWidth) *
                                                boundaryWidth + boundaryX;
                            g.DrawLine(pen, horizontalPos, m_plotBoundary.Top,
                                horizontalPos, m_plotBoundary.Bottom);

                            MinimumTickWidth += MajorHorizontalTickInterval;
                        }
                    }
                }
            }


            // Series and legend are clipped to the plot area so they cannot paint over the scale
            // strip; the previous clip is restored at the end.
            var clip = g.ClipBounds;

            g.SetClip(m_plotBoundary);

            // The legend is sized from the widest and tallest series title, measured with the
            // column font while the series are drawn.
            float maxPrefixWidth = 0f;
            float maxPrefixHeight = 0f;

            foreach (var series in m_series)
            {
                series.Draw(g, m_plotBoundary, minmax);
                var size = g.MeasureString(series.Title, this.Font);

                if (size.Width > maxPrefixWidth)
                {
                    maxPrefixWidth = size.Width;
                }
                if (size.Height > maxPrefixHeight)
                {
                    maxPrefixHeight = size.Height;
                }
            }

            // Each row is the tallest title height plus 5, with 10 of padding: three titles 15
            // high give 70. The width adds the swatch (one row height) plus 15 for the gaps.
            float legendHeight = (maxPrefixHeight + 5) * m_series.Count + 10;
            maxPrefixWidth += 15 + maxPrefixHeight;

            // The first rectangle only supplies the size; X and Y are then placed at the stored
            // percentage of the free space. For example, a plot 400 wide, a legend 100 wide and
            // LegendX 50 put the legend 150 pixels from the left.
            if (!m_draggingLegend)
            {
                m_legendBoundary = new RectangleF(m_plotBoundary.Left + 10, m_plotBoundary.Top + 10, maxPrefixWidth, legendHeight);

                m_legendBoundary.X = m_plotBoundary.X + (m_plotBoundary.Width - maxPrefixWidth) * (m_legendX / 100);
                m_legendBoundary.Y = m_plotBoundary.Y + (m_plotBoundary.Height - legendHeight) * (m_legendY / 100);
            }

            // The legend rectangle is updated even when the legend is hidden; DrawLegend itself
            // decides whether to paint.
            DrawLegend(g, maxPrefixHeight, m_legendBoundary);

            g.SetClip(clip);
        }

        /// <summary>
        /// Paints the background and outline, then one row per series: a square swatch the height
        /// of a row, 5 pixels in, with the title 5 pixels to its right; rows are spaced one row
        /// height plus 5 apart. IntervalSeries get a filled square, and DepthSeries get a swatch
        /// that matches their PlotStyle. Any other series shows its title only.
        /// </summary>
        private void DrawLegend(Graphics g, float entrySize, RectangleF legendBoundary)
        {
            if (!m_showLegend)
                return;

            g.FillRectangle(new SolidBrush(m_legendColor), legendBoundary);
            g.DrawRectangle(new Pen(m_legendOutlineColor), legendBoundary.X, legendBoundary.Y, legendBoundary.Width, legendBoundary.Height);

            var top = legendBoundary.Top + 5;

            var prefixBoundary = new RectangleF(0, 0, 1, 1);

            var fontcolor = new SolidBrush(this.FontColor);

            foreach (var series in m_series)
            {
                prefixBoundary = new RectangleF(legendBoundary.Left + 5, top, entrySize, entrySize);

                var intervalSeries = series as IntervalSeries;
                if (intervalSeries != null)
                {
                    g.FillRectangle(new SolidBrush(intervalSeries.IntervalColor), prefixBoundary);
                }
                var detailSeries = series as DepthSeries;
                if (detailSeries != null)
                {
                    if (detailSeries.PlotStyle == PlotStyle.Area)
                    {
                        g.FillRectangle(new SolidBrush(detailSeries.SeriesColor), prefixBoundary);
                    }
                    else if (detailSeries.PlotStyle == PlotStyle.Lines)
                    {
                        g.DrawLine(new Pen(detailSeries.SeriesColor, (float)detailSeries.LineThickness),
                            prefixBoundary.Left, prefixBoundary.Top + entrySize / 2,
                            prefixBoundary.Right, prefixBoundary.Top + entrySize / 2);
                    }
                    else if (detailSeries.PlotStyle == PlotStyle.Points)
                    {
                        // The ellipse is inset from the swatch by half the row height minus the
                        // line thickness, so the dot's size depends on that thickness.
                        g.FillEllipse(new SolidBrush(detailSeries.SymbolColor), prefixBoundary.GetPaddedRectangle(entrySize / 2 - detailSeries.LineThickness));
                    }
                    else if (detailSeries.PlotStyle == PlotStyle.PointsAndLines)
                    {
                        g.DrawLine(new Pen(detailSeries.SeriesColor, (float)detailSeries.LineThickness),
                                    prefixBoundary.Left, prefixBoundary.Top + entrySize / 2,
                                    prefixBoundary.Right, prefixBoundary.Top + entrySize / 2);
                        g.FillEllipse(new SolidBrush(detailSeries.SymbolColor), prefixBoundary.GetPaddedRectangle(entrySize / 2 - detailSeries.LineThickness));
                    }
                }

                g.DrawString(series.Title, this.Font, fontcolor, prefixBoundary.Right + 5, top);
                top += entrySize + 5;
            }
        }

        /// <summary>
        /// Errors and warnings are cleared first, so they reflect only this load plus whatever
        /// UpdateTopAndBottom adds afterwards.
        /// </summary>
        public override void FillData(int stationId)
        {
            this.Errors.Clear();
            this.Warnings.Clear();

            foreach (var series in m_series)
            {
                // The series receives the log flag before it loads so that its data and extents
                // match the column's scale.
                series.Logarithmic = this.m_logarithmic;
                series.FillData(stationId);

                this.Errors.AddRange(series.Errors);
                this.Warnings.AddRange(series.Warnings);
            }
            // Runs after every series has loaded, because it reads their depth and value extents.
            this.UpdateTopAndBottom();
        }

        /// <summary>
        /// Delegates to every series; the column itself keeps nothing to clear.
        /// </summary>
        public override void ClearEntities()
        {
            foreach (var series in this.Series)
            {
                series.ClearEntities();
            }
        }

        /// <summary>
        /// Top and Bottom start at opposite extremes so that the first series replaces them; with
        /// no series they keep those extreme values.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            Top = double.MaxValue;
            Bottom = double.MinValue;

            // The manual range applies only when auto is off and the limits differ. Otherwise the
            // fields start as sentinels, which in auto mode the series narrow and which are
            // otherwise left for the fallbacks at the end.
            if (AutoHorizontalAxis || HorizontalAxisMin == HorizontalAxisMax)
            {
                m_minimumWidth = double.MaxValue;
                m_maximumWidth = double.MinValue;
            }
            else
            {
                m_minimumWidth = this.HorizontalAxisMin;
                m_maximumWidth = this.HorizontalAxisMax;
            }

            // Smallest positive value across the series, used as the lower bound of a log axis,
            // because values at or below zero cannot be placed on one.
            var minPositiveWidth = double.MaxValue;

            foreach (var series in m_series)
            {
                Top = Math.Min(Top, series.Top);
                Top = Math.Min(Top, series.Top);

                Bottom = Math.Max(Bottom, series.Bottom);
                Bottom = Math.Max(Bottom, series.Bottom);

                if (AutoHorizontalAxis)
                {
                    m_maximumWidth = Math.Max(m_maximumWidth, series.MaxWidth);
                    minPositiveWidth = Math.Min(minPositiveWidth, series.MinPositiveWidth);
                    m_minimumWidth = Math.Min(m_minimumWidth, series.MinWidth);
                }
            }

            //just make sure the axis isn't completely wrong. 
            if (AutoHorizontalAxis && m_logarithmic && minPositiveWidth == double.MaxValue)
            {
                // Without a positive value there is no log range; the defaults below apply.
                m_minimumWidth = double.MaxValue;
                m_maximumWidth = double.MinValue;
            }
            else if (AutoHorizontalAxis && m_maximumWidth != double.MinValue && m_minimumWidth != double.MaxValue)
            {
                // Both ends widen to whole powers of ten, with truncation toward zero. Smallest
                // positive 0.5: log10 is about -0.30, minus 1 gives -1.30, truncated to -1, so the
                // minimum is 0.1. Maximum 450: about 2.65 plus 1, truncated to 3, gives 1000. The
                // warning fires when the data holds zero or negative values that the log axis
                // drops.
                if (m_logarithmic)
                {
                    if (m_minimumWidth < minPositiveWidth)
                    {
                        this.Warnings.Add(Resources.WarningTruncatingLogarithmScale);
                    }

                    m_minimumWidth = Math.Pow(10, (int)(Math.Log10(minPositiveWidth) - 1));
                    m_maximumWidth = Math.Pow(10, (int)(Math.Log10(m_maximumWidth) + 1));
                }
                else
                {
                    // Built from the data span and 5; the maximum is rounded up and the minimum
                    // down to its nearest interval so that the axis ends fall on round values.
                    GALMETRA.Common.IntervalCalculator interval = new GALMETRA.Common.IntervalCalculator(m_maximumWidth - m_minimumWidth, 5);


                    m_maximumWidth = interval.NearestIntervalAbove(m_maximumWidth);
                    m_minimumWidth = interval.NearestIntervalBelow(m_minimumWidth);
                }
            }

            // Only a manual range can produce this, because the automatic path never leaves a
            // non-positive minimum; Draw and DrawTop then draw nothing.
            if (m_logarithmic && m_minimumWidth <= 0 && !AutoHorizontalAxis)
            {
                Errors.Add(string.Format(Resources.WarningInvalidLogarithmMin, this.Header.Caption));
            }
            // Fallbacks for any limit still at its sentinel, for example with no series, with auto
            // on but no data, or with manual limits that are equal: the maximum becomes 10 and the
            // minimum 0.1 for log or 0 for linear.
            if (m_maximumWidth == double.MinValue)
            {
                m_maximumWidth = 10;
            }

            if (m_minimumWidth == double.MaxValue)
            {
                if (m_logarithmic)
                {
                    m_minimumWidth = .1;
                }
                else
                {
                    m_minimumWidth = 0;
                }
            }
        }

        /// <summary>
        /// Returns false whenever the legend is hidden. Otherwise it shows a move cursor over the
        /// legend and, only while dragging, moves the legend's top-left corner to the pointer less
        /// the stored offset and returns true.
        /// </summary>
        public override bool MouseMove(MouseEventArgs e)
        {
            if (!m_showLegend)
                return false;

            if (e.X >= m_legendBoundary.Left && e.X <= m_legendBoundary.Right && e.Y >= m_legendBoundary.Top && e.Y <= m_legendBoundary.Bottom)
            {

                Cursor.Current = Cursors.SizeAll;
             }
            else
            {
                Cursor.Current = Cursors.Default;
            }

            if (m_draggingLegend)
            {
                m_legendBoundary.X = e.X - m_draggingOffset.X;
                m_legendBoundary.Y = e.Y - m_draggingOffset.Y;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hit-tests against the rectangle from the last Draw. The stored offset truncates the
        /// legend position to whole pixels.
        /// </summary>
        public override bool MouseDown(MouseEventArgs e)
        {
            if (e.X >= m_legendBoundary.Left && e.X <= m_legendBoundary.Right && e.Y >= m_legendBoundary.Top && e.Y <= m_legendBoundary.Bottom)
            {
                m_draggingOffset = new Point(e.X - (int)m_legendBoundary.X, e.Y - (int)m_legendBoundary.Y);
                m_draggingLegend = true;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reverses Draw's placement: the offset from the plot edge divided by the free space,
        /// times 100. With the plot at X 0 and 400 wide, a legend 100 wide dropped at X 150 gives
        /// 50. The setters clamp the result to 0..100.
        /// </summary>
        public override bool MouseUp(MouseEventArgs e)
        {
            if (m_draggingLegend)
            {
                m_draggingLegend = false;
                this.LegendX = (m_legendBoundary.X - m_plotBoundary.X) / (m_plotBoundary.Width - m_legendBoundary.Width) * 100;
                this.LegendY = (m_legendBoundary.Y - m_plotBoundary.Y) / (m_plotBoundary.Height - m_legendBoundary.Height) * 100;
                return true;
            }
            else
            {
                m_draggingLegend = false;
                return false;
            }
        }

        /// <summary>
        /// The element holds one child per series, in list order, followed by a PlotSettings child.
        /// The key strings are the stored names, so renaming any of them changes the saved format.
        /// </summary>
        public override XElement ToXElement()
        {
            var temp = this.Series.ToArray();

            var list = new List<XElement>();
            AddSetting(list, "HORIZONTALAXISAUTO", this.AutoHorizontalAxis);
            AddSetting(list, "HORIZONTALAXISINTERVAL", this.MajorHorizontalTickInterval);
            AddSetting(list, "HorizontalMinTickInterval", this.MinorHorizontalTickInterval);
            // The computed range in MaximumWidth and MinimumWidth is saved, not HorizontalAxisMax
            // and HorizontalAxisMin.
            AddSetting(list, "HORIZONTALAXISMAX", this.MaximumWidth);
            AddSetting(list, "HORIZONTALAXISMIN", this.MinimumWidth);
            AddSetting(list, "HORIZONTALGRIDLINESVISIBLE", this.ShowHorizontalLines);
            AddSetting(list, "HORIZONTALGRIDCOLORVISIBLE", this.HorizontalGridLineColor);
            AddSetting(list, "HorizontalFormat", this.HorizontalFormat);

            AddSetting(list, "VerticalAxisAuto", this.AutoVerticalTicks);
            AddSetting(list, "VerticalMaxTickInterval", this.MajorVerticalTickInterval);
            AddSetting(list, "VerticalMinTickInterval", this.MinorVerticalTickInterval);
            AddSetting(list, "VERTICALGRIDLINESVISIBLE", ShowVerticalLines);
            AddSetting(list, "VERTICALGRIDCOLORVISIBLE", VerticalGridLineColor);
            // DecimalPlaces, not the label format string, is saved under this key.
            AddSetting(list, "VerticalFormat", this.DecimalPlaces);
            AddSetting(list, "VerticalDisplayUnit", this.VerticalDisplayUnit.UnitId);
            AddSetting(list, "VerticalPercentage", this.m_scalePercentage);
            AddSetting(list, "ShowVerticalAxis", this.ShowVerticalAxis);

            AddSetting(list, "LEGENDVISIBLE", this.ShowLegend);
            AddSetting(list, "LEGENDBACKGROUNDCOLOR", this.LegendBackgroundColor);
            AddSetting(list, "LEGENDOUTLINECOLOR", this.LegendOutlineColor);
            AddSetting(list, "LegendX", this.LegendX);
            AddSetting(list, "LegendY", this.LegendY);

            AddSetting(list, "HORIZONTALLOGSCALE", this.Logarithmic);


            // The font is saved as its name, size and three style flags, and the text color is
            // saved separately.
            AddSetting(list, "DESCRIPTIONFONTNAME", this.Font.Name);
            AddSetting(list, "DESCRIPTIONFONTSIZE", this.Font.Size);
            AddSetting(list, "TextFontBold", this.Font.Bold);
            AddSetting(list, "TextFontItalic", this.Font.Italic);
            AddSetting(list, "TextFontUnderline", this.Font.Underline);
            AddSetting(list, "DESCRIPTIONCOLOR", this.FontColor);


            return new XElement("PlotColumn",
                                    from x in temp
                                    select x.ToXElement(),
                                new XElement("PlotSettings", from x in list select x));
        }

        public override string ToString()
        {
            return "Plot";
        }

        /// <summary>
        /// Fixed height of the header area that DrawTop paints.
        /// </summary>
        [Browsable(false)]
        public override int TopHeight
        {
            get { return 40; }
        }

        /// <summary>
        /// Uses the same early exit and the same scale-width rule as Draw, so the header ticks line
        /// up with the plot's vertical grid lines.
        /// </summary>
        public override void DrawTop(Graphics g, RectangleF boundary)
        {
            if (m_logarithmic && m_minimumWidth <= 0)
            {
                return;
            }

            float scaleWidth = boundary.Width;
            if (scaleWidth > 0)
            {
                scaleWidth = boundary.Width * (m_scalePercentage / 100f);
            }

            if (scaleWidth < 50)
            {
                scaleWidth = 50;
            }

            if (!m_scaleColumn.Visible)
            {
                scaleWidth = 0;
            }

            float boundaryX = boundary.Left;
            float boundaryWidth = boundary.Width - scaleWidth + boundaryX - boundaryX;


            // Baseline across the bottom of the header; ticks rise from it, 5 high for short ticks
            // and 10 high for long ones.
            g.DrawLine(Pens.Black, boundary.Left, boundary.Bottom - 1, boundary.Right, boundary.Bottom - 1);

            float maxXPos = 0;
            var currentWidth = MinimumWidth;

            var horizontalTickInterval = boundary.X;
            var longLinePen = Pens.Black;
            var smallLinePen = Pens.Black;


            // Marks the left edge of the axis over the full header height.
            g.DrawLine(longLinePen, horizontalTickInterval, boundary.Y, horizontalTickInterval, boundary.Y + boundary.Height);

            // Short ticks: the value steps by the current power of ten and moves up one power
            // after every ten steps, which gives ticks between the decades. A tick is drawn only
            // once the value is at or above the minimum.
            if (m_logarithmic)
            {
                var horizontalMin = this.MinimumWidth;
                var horizontalMax = this.MaximumWidth;

                var start = (int)Math.Log10(horizontalMin);
                currentWidth += Math.Pow(10, start);
                int intermediateTick = 0;
                while (currentWidth <= horizontalMax)
                {
                    if (currentWidth >= horizontalMin)
                    {
                        var horizontalTick = (float)(Math.Log10(currentWidth) - Math.Log10(horizontalMin)) /
                                              (float)(Math.Log10(horizontalMax) - Math.Log10(horizontalMin)) *
                                              boundaryWidth + boundaryX;
                        g.DrawLine(smallLinePen, horizontalTick, boundary.Bottom, horizontalTick, boundary.Bottom - 5);
                    }
                    currentWidth += Math.Pow(10, start);
                    intermediateTick = (intermediateTick + 1) % 10;
                    if (intermediateTick == 0)
                    {
                        start += 1;
                        currentWidth = Math.Pow(10, start);
                    }
                }

                // Long ticks and labels at each power of ten from the truncated log10 of the
                // minimum. The label is "10" followed by the superscript exponent, so power -1
                // gives "10⁻¹".
                start = (int)Math.Log10(horizontalMin);
                currentWidth = Math.Pow(10, start);
                while (currentWidth <= horizontalMax)
                {
                    if (currentWidth >= horizontalMin)
                    {
                        var horizontalTick = (float)(Math.Log10(currentWidth) - Math.Log10(horizontalMin)) /
                                              (float)(Math.Log10(horizontalMax) - Math.Log10(horizontalMin)) *
                                              boundaryWidth + boundaryX;
                        g.DrawLine(longLinePen, horizontalTick, boundary.Bottom, horizontalTick, boundary.Bottom - 10);
                        var label = "10";

                        var labeltext = start.ToString();
                        for (var x = 0; x < labeltext.Length; x++)
                        {
                            var character = labeltext[x];
                            if (m_superScriptMap.ContainsKey(character))
                            {
                                label += m_superScriptMap[character];
                            }
                        }

                        var size = g.MeasureString(label, SystemFonts.DefaultFont);
                        var strw = size.Width;

                        // maxXPos is the right end of the last label drawn, so a label is skipped
                        // when it would overlap the previous one or run past the right edge.
                        if (horizontalTick >= maxXPos && horizontalTick + strw <= boundary.Right)
                        {
                            g.DrawString(label, SystemFonts.DefaultFont,
                                            Brushes.Black, horizontalTick,
                                            boundary.Top + 10);
                            maxXPos = horizontalTick + g.MeasureString(label, SystemFonts.DefaultFont).Width;
                        }
                    }
                    start += 1;
                    currentWidth = Math.Pow(10, start);
                }
            }
            else
            {
                // Linear axis: short ticks every minor interval, then long ticks with labels every
                // major interval, both starting at the minimum. Each interval has to be positive
                // or its loop is skipped.
                var horizontalMin = this.MinimumWidth;
                var horizontalMax = this.MaximumWidth;

                if (horizontalMax - horizontalMin > 0)
                {
                    currentWidth = horizontalMin;

                    while (currentWidth <= horizontalMax && this.MinorHorizontalTickInterval > 0)
                    {
                        var horizontalTick = (float)(currentWidth - horizontalMin) /
                                              (float)(horizontalMax - horizontalMin) *
                                              boundaryWidth + boundaryX;
                        g.DrawLine(smallLinePen, horizontalTick, boundary.Bottom, horizontalTick, boundary.Bottom - 5);
                        currentWidth += this.MinorHorizontalTickInterval;
                    }

                    currentWidth = horizontalMin;

                    while (currentWidth <= horizontalMax && this.MajorHorizontalTickInterval > 0)
                    {
                        var horizontalTick = (float)(currentWidth - horizontalMin) /
                                              (float)(horizontalMax - horizontalMin) *
                                              boundaryWidth + boundaryX;
                        g.DrawLine(smallLinePen, horizontalTick, boundary.Bottom, horizontalTick, boundary.Bottom - 10);

                        // Formatted with the current culture, so with "0.00" and a culture that
                        // uses a dot separator, 12.5 shows as "12.50".
                        string label = currentWidth.ToString(m_horizontalFormat, CultureInfo.CurrentCulture);
                        var size = g.MeasureString(label, SystemFonts.DefaultFont);
                        var strw = size.Width;

                        // Uses the same overlap and right-edge rule as the log labels.
                        if ((horizontalTick) >= maxXPos && horizontalTick + strw <= boundary.Right)
                        {
                            g.DrawString(label, SystemFonts.DefaultFont, Brushes.Black, horizontalTick, boundary.Top + 10);
                            maxXPos = horizontalTick + g.MeasureString(label, SystemFonts.DefaultFont).Width;
                        }
                        currentWidth += this.MajorHorizontalTickInterval;
                    }
                }
            }
        }
    }
}
