/*
 * Draws a well-profile column that plots data series against depth, with a horizontal value axis
 * that can be linear or logarithmic, an embedded depth scale on the right, optional grid lines and
 * a legend the user can drag. FillData fills every series for a station, collects their errors and
 * warnings, and then calls UpdateTopAndBottom. That call recomputes the depth range and the
 * horizontal axis limits held in m_minimumWidth and m_maximumWidth, which Draw and DrawTop both
 * read, so drawing reflects the last fill. Draw also caches the plot and legend rectangles. The
 * mouse handlers use these rectangles to move the legend and to turn its final position back into
 * percentages. ToXElement writes the series and the settings to XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;


namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class PlotColumn : BHLPColumn
    {
        /// <summary>
        /// Inner column that draws the depth scale to the right of the plot area. Several
        /// vertical-axis properties forward to it, and its Visible flag decides whether Draw
        /// reserves any width for it.
        /// </summary>
        private ScaleColumn m_scaleColumn;
        /// <summary>
        /// Despite the name, this and m_maximumWidth hold the lower and upper value limits of the
        /// horizontal axis, not pixel widths. UpdateTopAndBottom writes them directly and bypasses
        /// the property setters, and Draw passes them to each series as the x-range of the data
        /// window.
        /// </summary>
        private double m_minimumWidth;
        private bool m_logarithmic;
        private bool m_showLegend;
        /// <summary>
        /// Legend rectangle in pixels. Draw recomputes it unless a drag is in progress, MouseMove
        /// shifts it and MouseDown hit-tests against it.
        /// </summary>
        private RectangleF m_legendBoundary;
        /// <summary>
        /// Part of the column left for the series once the scale column is taken off. Draw uses it
        /// as the clip region, and MouseUp measures the legend position against it.
        /// </summary>
        private RectangleF m_plotBoundary;
        /// <summary>
        /// Pointer position relative to the legend's top-left corner at MouseDown, so the legend
        /// keeps the same grip point while it follows the mouse.
        /// </summary>
        private Point m_draggingOffset;
        /// <summary>
        /// Set from a MouseDown inside the legend until MouseUp. While it is set, Draw leaves
        /// m_legendBoundary where the mouse put it instead of placing it from LegendX and LegendY.
        /// </summary>
        private bool m_draggingLegend;
        private List<Plot> m_series = new List<Plot>();
        /// <summary>
        /// Share of the column width, in percent, given to the depth scale. The setter keeps it
        /// within 0 to 100, and Draw still gives a visible scale at least 50 pixels.
        /// </summary>
        private int m_scalePercentage = 20;
        private Color m_horizontalGridLineColor = Color.Red;
        private Color m_verticalGridLineColor = Color.Red;
        private string m_horizontalFormat = "0.00";
        private bool m_autoTickHorizontal = true;
        /// <summary>
        /// Default horizontal ticks: a major tick every 10 axis units and a minor tick every 2. A
        /// non-positive value suppresses the loops that use it.
        /// </summary>
        private double m_majorHorizontalTickInterval = 10f;
        private double m_minorHorizontalTickInterval = 2;
        private double m_maximumWidth = 100;
        /// <summary>
        /// Legend position as a percentage of the free space around the legend, not in pixels. At 0
        /// the legend sits flush with the left or top of the plot area, and at 100 flush with the
        /// right or bottom.
        /// </summary>
        private float m_legendX = 5;
        private float m_legendY = 5;
        private Color m_legendColor = Color.White;
        private Color m_legendOutlineColor = Color.Black;
        /// <summary>
        /// Maps each character that a decade exponent's ToString can produce, the minus sign and
        /// the digits, to superscript text. DrawTop builds labels such as 10 followed by a raised
        /// exponent from it, and drops any character without an entry.
        /// </summary>
        private Dictionary<System.Char, string> m_superScriptMap = new Dictionary<char, string>();

        /// <summary>
        /// Create a new plot column
        /// </summary>
        /// <param name="parent">The parent measured depth</param>
        /// <param name="trueDepth">The true measured depth of the surface location</param>
        /// <param name="dataProvider">The data provider for the column. This allows a column to fill it's own data.</param>
        public PlotColumn(IMeasuredDepth parent, IDepth trueDepth, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            // The scale column shares the parent depth, the true depth and the data provider, so
            // its ticks cover the same depth range as the series.
            m_scaleColumn = new ScaleColumn(parent, trueDepth, dataProvider);
            m_scaleColumn.MajorTickColor = Color.Black;
            m_scaleColumn.MinorTickColor = Color.Black;
            m_scaleColumn.LabelsLeftAligned = false;
            // New columns take their horizontal limits from the data. HorizontalAxisMax only
            // matters once Auto is turned off and the minimum differs from it.
            AutoHorizontalAxis = true;
            HorizontalAxisMax = 100;

            // One entry per exponent character: the minus sign and the ten digits.
            m_superScriptMap.Add('-', "\u207B"); // -
            m_superScriptMap.Add('0', "\u2070"); // 0
            m_superScriptMap.Add('1', "\u00B9"); // 1
            m_superScriptMap.Add('2', "\u00B2"); // 2
            m_superScriptMap.Add('3', "\u00B3"); // 3
            m_superScriptMap.Add('4', "\u2074"); // 4
            m_superScriptMap.Add('5', "\u2075"); // 5
            m_superScriptMap.Add('6', "\u2076"); // 6
            m_superScriptMap.Add('7', "\u2077"); // 7
            m_superScriptMap.Add('8', "\u2078"); // 8
            m_superScriptMap.Add('9', "\u2079"); // 9
        }

        /// <summary>
        /// Get the type of the column
        /// </summary>
        [Browsable(false)]
        public override string ColumnType => Resources.PlotColumnType;


        /// <summary>
        /// Set or get the minimum width of the column.
        /// </summary>
        [Browsable(false)]
        public double MinimumWidth
        {
            get { return m_minimumWidth; }
            set
            {
                // Keeps the minimum strictly below the maximum. For example, with a maximum of
                // 100, setting 150 stores 99.
                if (value < m_maximumWidth)
                {
                    m_minimumWidth = value;
                }
                else
                {
                    m_minimumWidth = (m_maximumWidth - 1f);
                }
            }
        }

        /// <summary>
        /// Set or get the maximum width of the column.
        /// </summary>
        [Browsable(false)]
        public double MaximumWidth
        {
            get { return m_maximumWidth; }
            set
            {
                // Mirror of the MinimumWidth rule. For example, with a minimum of 10, setting 5
                // stores 11.
                if (value > m_minimumWidth)
                {
                    m_maximumWidth = value;
                }
                else
                {
                    m_maximumWidth = (m_minimumWidth + 1f);
                }
            }
        }

        /// <summary>
        /// Get or set whether or not to show the vertical axis
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Show")]
        [Description("Whether or not to show the vertical axis in the plot column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowVerticalAxis
        {
            get { return m_scaleColumn.Visible; }
            set { m_scaleColumn.Visible = value; }
        }

        /// <summary>
        /// Set or get the display unit
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Display unit")]
        [Description("The unit to display the labels in")]
        [TypeConverter(typeof(LengthConverter))]
        public IUnitItem VerticalDisplayUnit
        {
            get { return m_scaleColumn.DisplayUnit; }
            set { m_scaleColumn.DisplayUnit = value; }
        }

        /// <summary>
        /// Get or set whether to automatically determine tick intervals.
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Auto")]
        [Description("Automatically determine appropriate major and minor tick intervals")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoVerticalTicks
        {
            get { return m_scaleColumn.AutoTicks; }
            set { m_scaleColumn.AutoTicks = value; }
        }

        /// <summary>
        /// Set or get the major tick interval
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Major tick interval")]
        [Description("How often to show a major tick along the scale")]
        public double MajorVerticalTickInterval
        {
            get { return m_scaleColumn.MajorTickInterval; }
            set { m_scaleColumn.MajorTickInterval = value; }
        }

        /// <summary>
        /// Set or get the minor tick interval
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Minor tick interval")]
        [Description("How often to show a minor tick along the scale")]
        public double MinorVerticalTickInterval
        {
            get { return m_scaleColumn.MinorTickInterval; }
            set { m_scaleColumn.MinorTickInterval = value; }
        }

        /// <summary>
        /// Set or get the decimal places to use for the labels shown on the vertical axis
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Decimal places")]
        [Description("The number of decimal places to use when displaying the labels")]
        public int DecimalPlaces
        {
            get { return m_scaleColumn.DecimalPlaces; }
            set { m_scaleColumn.DecimalPlaces = value; }
        }

        /// <summary>
        /// Set or get the format of the labels along the vertical axis
        /// </summary>
        [Browsable(false)]
        public string VerticalFormat
        {
            get { return m_scaleColumn.LabelFormat; }
            set { m_scaleColumn.LabelFormat = value; }
        }

        /// <summary>
        /// The percentage of the column filled by the vertical axis. A value or 0 is not allowed,
        /// so in instances where the value is 0, a minimum width will be used.
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Axis percentage")]
        [Description("The percentage of the column filled by the Y-axis")]
        public int ScalePercentage
        {
            get { return m_scalePercentage; }
            set
            {
                // Out-of-range input is clamped: 120 becomes 100 and -5 becomes 0. Even at 0, Draw
                // still allots 50 pixels to a visible scale.
                m_scalePercentage = value;

                if (m_scalePercentage < 0) m_scalePercentage = 0;
                if (m_scalePercentage > 100) m_scalePercentage = 100;
            }
        }

        /// <summary>
        /// Whether or not to show horizontal gridlines on the plot
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Show grid lines")]
        [Description("Whether or not to show horizontal grid lines on the plot")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowHorizontalLines
        {
            // When set, Draw draws a line at every MajorVerticalTickInterval step down from the
            // top of the parent depth range.
            get; set;
        }

        /// <summary>
        /// Set the gridline color on the horizontal axis
        /// </summary>
        [Category("Axis - Vertical")]
        [DisplayName("Grid line color")]
        [Description("The color of the horizontal grid lines on the plot.")]
        public Color HorizontalGridLineColor
        {
            get { return m_horizontalGridLineColor; }
            set { m_horizontalGridLineColor = value; }
        }

        /// <summary>
        /// Whether or not to show vertical gridlines on the plot
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Show grid lines")]
        [Description("Whether or not to show horizontal grid lines on the plot")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowVerticalLines
        {
            // When set, Draw draws a line at each major horizontal value, or at each decade on a
            // logarithmic axis.
            get; set;
        }

        /// <summary>
        /// Set the gridline color on the horizontal axis
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Grid line color")]
        [Description("The color of the vertical grid lines on the plot.")]
        public Color VerticalGridLineColor
        {
            get { return m_verticalGridLineColor; }
            set { m_verticalGridLineColor = value; }
        }

        /// <summary>
        /// Set or get whether to automatically tick the horizontal axis
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Auto")]
        [Description("Whether or not to automatically determine the extents of the axis.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoHorizontalAxis
        {
            get { return m_autoTickHorizontal; }
            set { m_autoTickHorizontal = value; }
        }

        /// <summary>
        /// Set or get the label format
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Format")]
        [Description("The number of digits to use when displaying the labels")]
        public string HorizontalFormat
        {
            get { return m_horizontalFormat; }
            set { m_horizontalFormat = value; }
        }

        /// <summary>
        /// Set or get the horizontal axis maximum value
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Maximum")]
        [Description("The maximum value of the axis. This value is ignored if Auto is set to true.")]
        public double HorizontalAxisMax
        {
            // Read only by UpdateTopAndBottom, and only when Auto is off and this differs from
            // HorizontalAxisMin. Otherwise the limits come from the data or from the defaults.
            get; set;
        }

        /// <summary>
        /// Set or get the horizontal axis minimum value
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Minimum")]
        [Description("The minimum value of the axis. This value is ignored if Auto is set to true.")]
        public double HorizontalAxisMin
        {
            get; set;
        }

        /// <summary>
        /// Set or get the major tick interval
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Major tick interval")]
        [Description("How often to show a major tick along the scale")]
        public double MajorHorizontalTickInterval
        {
            get { return m_majorHorizontalTickInterval; }
            set { m_majorHorizontalTickInterval = value; }
        }

        /// <summary>
        /// Set or get the minor tick interval
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Minor tick interval")]
        [Description("How often to show a minor tick along the scale")]
        public double MinorHorizontalTickInterval
        {
            get { return m_minorHorizontalTickInterval; }
            set { m_minorHorizontalTickInterval = value; }
        }

        /// <summary>
        /// Set or get whether or not to display the horizontal axis with a logarithmic scale
        /// </summary>
        [Category("Axis - Horizontal ")]
        [DisplayName("Logarithmic")]
        [Description("Whether or not to display the horizontal axis with a logarithmic scale")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Logarithmic
        {
            get { return m_logarithmic; }
            set { m_logarithmic = value; }
        }

        /// <summary>
        /// Get or set whether or not to show the legend
        /// </summary>
        [Category("Legend")]
        [DisplayName("Visible")]
        [PropertyOrder(1)]
        [Description("Whether or not to a series legend on the plot column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { m_showLegend = value; }
        }

        /// <summary>
        /// Get or set horizontal position in the column where the legend is drawn
        /// </summary>
        [Category("Legend")]
        [PropertyOrder(10)]
        [DisplayName("Horizontal position")]
        [Description("The horizontal position of the legend in the column expressed as a percentage. 0 is the far left and 100 is the far right.")]
        public float LegendX
        {
            get { return m_legendX; }
            set
            {
                // Clamped to 0 to 100. MouseUp writes through this setter, so dragging the legend
                // past an edge stores the edge value.
                m_legendX = value;

                if (m_legendX < 0) m_legendX = 0;
                if (m_legendX > 100) m_legendX = 100;
            }
        }

        /// <summary>
        /// Get or set vertical position in the column where the legend is drawn
        /// </summary>
        [Category("Legend")]
        [PropertyOrder(20)]
        [DisplayName("Vertical position")]
        [Description("The vertical position of the legend in the column expressed as a percentage. 0 is the top and 100 is the bottom.")]
        public float LegendY
        {
            get { return m_legendY; }
            set
            {
                // Same clamping as LegendX, applied to the vertical position.
                m_legendY = value;

                if (m_legendY < 0) m_legendY = 0;
                if (m_legendY > 100) m_legendY = 100;
            }
        }

        /// <summary>
        /// The background color of the legend
        /// </summary>
        [Category("Legend")]
        [PropertyOrder(30)]
        [DisplayName("Background color")]
        [Description("The color of the legend background.")]
        public Color LegendBackgroundColor
        {
            get { return m_legendColor; }
            set { m_legendColor = value; }
        }

        /// <summary>
        /// Set or get the legend outline color
        /// </summary>
        [Category("Legend")]
        [PropertyOrder(40)]
        [DisplayName("Outline color")]
        [Description("The color of the legend outline.")]
        public Color LegendOutlineColor
        {
            get { return m_legendOutlineColor; }
            set { m_legendOutlineColor = value; 
            }
        }

        /// <summary>
        /// Get the collection of plots
        /// </summary>
        [Category("Data")]
        [TypeConverter(typeof(PlotCollectionConverter))]
        public List<Plot> Series
        {
            // Iterated in list order by drawing, the legend, filling, extent updates and
            // serialization. Later series are therefore drawn over earlier ones and appear lower
            // in the legend.
            get { return m_series; }
            set { m_series = value; }
        }

        /// <summary>
        /// Draw the contents of the column
        /// </summary>
        /// <param name="g">The graphics object</param>
        /// <param name="boundary">The boundary of the column</param>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            // The log of a non-positive value is undefined, so a logarithmic axis starting at or
            // below zero draws nothing. UpdateTopAndBottom reports this case as an error when Auto
            // is off.
            if(m_logarithmic && m_minimumWidth <= 0)
            {
                // Plot is invalid.
                return;
            }
            // Calculate the size of the vertical scale column.
            float scaleColumnWidth = boundary.Width;
            // Scale width is the percentage of the column width with a 50-pixel floor, and 0 when
            // the scale is hidden. For example, a 400-pixel column at 20% gives 80 pixels, while a
            // 150-pixel column gives 30, which is raised to 50.
            if(scaleColumnWidth > 0)
            {
                scaleColumnWidth = boundary.Width * ((float)m_scalePercentage / 100);
            }
            if(scaleColumnWidth < 50)
                scaleColumnWidth = 50;     
            if(!m_scaleColumn.Visible)
                scaleColumnWidth = 0;

            // The plot area takes the left part of the column and the scale sits to its right. The
            // width is floored at zero when the column is narrower than the scale.
            m_plotBoundary = new RectangleF(boundary.Left, boundary.Top, boundary.Width - scaleColumnWidth, boundary.Height);

            if(m_plotBoundary.Width < 0)
            {
                m_plotBoundary.Width = 0;
            }

            // Data-space window for the series: X is the axis minimum, Width is the axis span, and
            // Y and Height are the parent depth range. For example, axis 0 to 10 and depth 1000 to
            // 1500 give (0, 1000, 10, 500), which each Plot maps onto m_plotBoundary.
            RectangleF m_depth = new RectangleF((float)MinimumWidth, (float)ParentDepth.Top, (float)(MaximumWidth - MinimumWidth), (float)(ParentDepth.Bottom - ParentDepth.Top));

            // Draw the vertical axis.
            if(scaleColumnWidth > 0)
            {
                RectangleF scaleColumnBoundary = new RectangleF(m_plotBoundary.Right, m_plotBoundary.Top, scaleColumnWidth, m_plotBoundary.Height);
                m_scaleColumn.Draw(g, scaleColumnBoundary);
            }

            // Draw horizontal gridlines.
            if (ShowHorizontalLines)
            {
                // Depth maps linearly to pixels over the column height. For example, with depth
                // 1000 to 1500, a height of 500 and Y of 0, depth 1100 lands at 100 pixels. The
                // positive-interval check in the loop condition keeps it from never advancing.
                double current = ParentDepth.Top;
                Pen p = new Pen(m_horizontalGridLineColor);
                while (current <= ParentDepth.Bottom && MajorVerticalTickInterval > 0)
                {
                    float pixelY = ((float)(current - ParentDepth.Top) / (float)(ParentDepth.Bottom - ParentDepth.Top)) * boundary.Height + boundary.Y;
                    g.DrawLine(p, m_plotBoundary.Left, pixelY, m_plotBoundary.Right, pixelY);
                    
                    current = current + MajorVerticalTickInterval;
                }        
            }

            if(ShowVerticalLines)
            {
                // Grid lines need a positive value span, since the pixel mapping divides by it.
                if (MaximumWidth > MinimumWidth)
                {
                    double currentValue = MinimumWidth;
                    double logIntervalMax = MinimumWidth;
                    double minimumWidth = MinimumWidth;
                    double maximumWidth = MaximumWidth;

                    Pen p = new Pen(m_verticalGridLineColor);
                    float min = boundary.Left;
                    // The added and subtracted left offsets cancel, so this is the column width
                    // minus the scale width, matching the plot width before its zero floor.
                    float width = boundary.Width - scaleColumnWidth - min + min;

                    if (m_logarithmic)
                    {
                        // Candidate lines fall on powers of ten, starting at 10 raised to the
                        // truncated log10 of the minimum, and decades below the minimum are
                        // skipped. For example, a minimum of 5 gives a first candidate of 1, which
                        // is skipped, then lines at 10, 100 and upward.
                        int ix = (int)Math.Log10(logIntervalMax);
                        currentValue = Math.Pow(10, ix);
                        while (currentValue <= maximumWidth)
                        {
                            if (currentValue >= logIntervalMax)
                            { 
                                // Position is the value's fraction of the logarithmic span, scaled
                                // to the width. For example, with limits 1 and 1000 on a 300-pixel
                                // width starting at 0, the value 10 sits at a third of the span,
                                // 100 pixels.
                                float pixelX = (float)(Math.Log10(currentValue) - Math.Log10(minimumWidth)) / (float)(Math.Log10(maximumWidth) - Math.Log10(minimumWidth)) * width + min;
                                g.DrawLine(p, pixelX, m_plotBoundary.Top, pixelX, m_plotBoundary.Bottom);
                            }
                            ix++;
                            currentValue = Math.Pow(10, ix);
                        }
                    }
                    else
                    {
                        // Linear lines start at the minimum and step by the major interval. For
                        // example, 0 to 100 in steps of 25 on 300 pixels gives lines at 0, 75,
                        // 150, 225 and 300.
                        if (MajorHorizontalTickInterval > 0)
                        {
                            while (currentValue <= MaximumWidth)
                            {
                                float pixelX = (float)(currentValue - MinimumWidth) / (float)(MaximumWidth - MinimumWidth) * width + min;
                                g.DrawLine(p, pixelX, m_plotBoundary.Top, pixelX, m_plotBoundary.Bottom);
                                currentValue += MajorHorizontalTickInterval;
                            }
                        }
                    }
                }
            }
            
            
            // The previous clip is saved, and the plot area becomes the clip so series and legend
            // cannot paint over the scale column. The saved clip is restored at the end.
            RectangleF bounds = g.ClipBounds;
            g.SetClip(m_plotBoundary);
            float maxEntryLength = 0;
            float maxEntryHeight = 0;

            foreach (Plot nextSeries in m_series)
            {
                // Each series draws itself by mapping m_depth onto the plot area. Its title is
                // measured with the column font in the same pass to size the legend.
                nextSeries.Draw(g, m_plotBoundary, m_depth);

                SizeF size = g.MeasureString(nextSeries.Title, this.Font);
                if (size.Width > maxEntryLength)
                    maxEntryLength = size.Width;
                if (size.Height > maxEntryHeight)
                    maxEntryHeight = size.Height;
            }

            // Each legend row is the tallest title plus 5 pixels, plus 10 pixels of padding
            // overall. The width is the longest title plus 15 plus a square swatch of title
            // height. For example, three titles 12 high with the longest 60 wide give a legend 87
            // by 61.
            float entrySize = maxEntryHeight + 5;
            float legendHeight = (entrySize * m_series.Count) + 10;
            maxEntryLength += 15f + maxEntryHeight;

            // The rectangle supplies only the size here, since X and Y are immediately replaced
            // from the percentages. For example, a 300-pixel plot, an 87-pixel legend and LegendX
            // 50 put the legend 106.5 pixels from the plot's left edge.
            if (!m_draggingLegend)
            {
                m_legendBoundary = new RectangleF(m_plotBoundary.Left + 10f, m_plotBoundary.Top + 10f, maxEntryLength, legendHeight);

                m_legendBoundary.X = m_plotBoundary.X + (m_plotBoundary.Width - maxEntryLength) * (m_legendX / 100f);
                m_legendBoundary.Y = m_plotBoundary.Y + (m_plotBoundary.Height - legendHeight) * (m_legendY / 100f);
            }

            // The title height is passed as the swatch size. The legend rectangle has already been
            // computed even when the legend is hidden, in which case DrawLegend returns without
            // painting.
            DrawLegend(g, maxEntryHeight, m_legendBoundary);

            g.SetClip(bounds);
        }

        /// <summary>
        /// Paints the background and outline, then one row per series: a swatch chosen by the
        /// series type, followed by its title. Rows advance by entrySize plus 5, matching the
        /// height Draw reserved.
        /// </summary>
        private void DrawLegend(Graphics g, float entrySize, RectangleF legendBoundary)
        {
            if (!m_showLegend)
            {
                return;
            }

            g.FillRectangle(new SolidBrush(m_legendColor), legendBoundary);
            g.DrawRectangle(new Pen(m_legendOutlineColor), legendBoundary);


            float currentY = legendBoundary.Top + 5;
            RectangleF entryBox = new RectangleF(0, 0, 1, 1);
            Brush textBrush = new SolidBrush(FontColor);

            foreach (Plot p in m_series)
            {
                entryBox = new RectangleF(legendBoundary.Left + 5, currentY, entrySize, entrySize);
                // Interval series get a filled square and depth series a swatch matching their
                // PlotStyle. Any other Plot type gets only its title.
                IntervalSeries intervalSeries = p as IntervalSeries;
                if(intervalSeries != null)
                {
                    g.FillRectangle(new SolidBrush(intervalSeries.IntervalColor), entryBox);
                }

                DepthSeries depthSeries = p as DepthSeries;
                if(depthSeries != null)
                {
                    if(depthSeries.PlotStyle == PlotStyle.Area)
                    {
                        g.FillRectangle(new SolidBrush(depthSeries.SeriesColor), entryBox);
                    }
                    else if(depthSeries.PlotStyle == PlotStyle.Lines)
                    {
                        // Line styles draw a horizontal stroke through the vertical middle of the
                        // swatch box, at the series line thickness.
                        g.DrawLine(new Pen(depthSeries.SeriesColor, (float)depthSeries.LineThickness), entryBox.Left, entryBox.Top + (entrySize / 2), entryBox.Right, entryBox.Top + (entrySize / 2));
                    }
                    else if (depthSeries.PlotStyle == PlotStyle.Points)
                    {
                        // The dot fills the swatch box after GetPaddedRectangle applies half the
                        // entry size less the line thickness.
                        g.FillEllipse(new SolidBrush(depthSeries.SymbolColor), entryBox.GetPaddedRectangle((entrySize / 2) - (float)depthSeries.LineThickness));
                    }
                    else if (depthSeries.PlotStyle == PlotStyle.PointsAndLines)
                    {
                        g.DrawLine(new Pen(depthSeries.SeriesColor, (float)depthSeries.LineThickness), entryBox.Left, entryBox.Top + (entrySize / 2), entryBox.Right, entryBox.Top + (entrySize / 2));
                        g.FillEllipse(new SolidBrush(depthSeries.SymbolColor), entryBox.GetPaddedRectangle((entrySize / 2) - (float)depthSeries.LineThickness));
                    }
                }
           
                // The title starts 5 pixels right of the swatch, top-aligned with the row.
                g.DrawString(p.Title, this.Font, textBrush, entryBox.Right + 5, currentY);
                currentY = currentY + entrySize + 5;
            }
        }

        /// <summary>
        /// Fill the column with it's data
        /// </summary>
        public override void FillData(IStation station)
        {
            // Errors and warnings are cleared first, so afterwards they hold only this fill's
            // messages from the series, plus any that UpdateTopAndBottom adds.
            Errors.Clear();
            Warnings.Clear();
            foreach (Plot next in m_series)
            {
                // Each series receives the column's scale setting before it fills, so a change to
                // Logarithmic reaches the series only on the next fill.
                next.Logarithmic = m_logarithmic;
                next.FillData(station.Id);
                Errors.AddRange(next.Errors);
                Warnings.AddRange(next.Warnings);
            }
            // The axis limits and depth range depend on the freshly filled series, so they are
            // recomputed last.
            UpdateTopAndBottom();
        }

        /// <summary>
        /// Forwards to every series and leaves the axis limits and depth range unchanged.
        /// </summary>
        public override void ClearEntities()
        {
            foreach (Plot plot in Series)
            {
                plot.ClearEntities();
            }
        }

        /// <summary>
        /// Update the top and bottom properties
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Starting from the opposite extremes lets Math.Min and Math.Max collect the union of
            // the series' depth ranges. With no series, Top and Bottom stay at these extremes.
            Top = double.MaxValue;
            Bottom = double.MinValue;

            // Sentinels let the data decide the limits. When Auto is off but the minimum equals
            // the maximum, the loop below does not update them, so they fall through to the
            // defaults at the end. For example, manual limits of 5 and 5 end up as 0 and 10.
            if (AutoHorizontalAxis || (HorizontalAxisMin == HorizontalAxisMax))
            {
                m_minimumWidth = double.MaxValue;
                m_maximumWidth = double.MinValue;
            }
            else
            {
                m_minimumWidth = HorizontalAxisMin;
                m_maximumWidth = HorizontalAxisMax;
            }

            // Smallest positive value over all series, which becomes the lower bound of a
            // logarithmic axis.
            double minimumValue = double.MaxValue;
            foreach (Plot next in m_series)
            {
                Top = Math.Min(Top, next.Top);
                Top = Math.Min(Top, next.Top);
  
                Bottom = Math.Max(Bottom, next.Bottom);
                Bottom = Math.Max(Bottom, next.Bottom);

                if(AutoHorizontalAxis)
                {
                    // The axis widens to cover every series' maximum and minimum.
                    m_maximumWidth = Math.Max(m_maximumWidth, next.MaxWidth);
                    minimumValue = Math.Min(minimumValue, next.MinPositiveWidth);
                    m_minimumWidth = Math.Min(m_minimumWidth, next.MinWidth);
                }
            }


            // If no series reports a positive value, a logarithmic range cannot be formed, and the
            // defaults of 0.1 and 10 apply further down.
            if (AutoHorizontalAxis && m_logarithmic && minimumValue == double.MaxValue)
            {
                // Without a positive value there is no log range, so the sentinels are restored
                // and the default range below applies.
                m_minimumWidth = double.MaxValue;
                m_maximumWidth = double.MinValue;
            }
            else if (AutoHorizontalAxis && m_maximumWidth != double.MinValue && m_minimumWidth != double.MaxValue)
            {
                if (m_logarithmic)
                {
                    // A series minimum below the smallest positive value means some data is zero
                    // or negative and cannot be shown on a log axis, so a warning is added.
                    if (m_minimumWidth < minimumValue)
                    {
                        Warnings.Add(Resources.WarningTruncatingLogarithmScale);
                    }
                    // Limits become powers of ten beyond the data. For example, a smallest
                    // positive value of 3 gives log10 of 0.48 minus 1, truncated to 0, so the
                    // minimum is 1, and a maximum of 250 gives 3.4, truncated to 3, so the maximum
                    // is 1000.
                    m_minimumWidth =  Math.Pow(10, (int)(Math.Log10(minimumValue) - 1));
                    m_maximumWidth = Math.Pow(10, (int)(Math.Log10(m_maximumWidth) + 1));
                }
                else
                {
                    // Linear limits are rounded outward, the maximum up and the minimum down, to
                    // intervals from an IntervalCalculator built from the span and 5.
                    IntervalCalculator calc = new IntervalCalculator(m_maximumWidth - m_minimumWidth, 5);
                    m_maximumWidth = calc.NearestIntervalAbove(m_maximumWidth);
                    m_minimumWidth = calc.NearestIntervalBelow(m_minimumWidth);
                }
            }

            // Only manual limits are reported here, since automatic ones are rebuilt from positive
            // values. The message is formatted with the header caption.
            if (m_logarithmic && m_minimumWidth <= 0 && !AutoHorizontalAxis)
            {
                Errors.Add(string.Format(Resources.WarningInvalidLogarithmMin,Header.Caption));
            }

            // Whatever is still at a sentinel gets a default: a maximum of 10 and a minimum of 0,
            // or 0.1 on a log axis, where zero cannot be drawn.
            if (m_maximumWidth == double.MinValue)
            {
                m_maximumWidth = 10;
            }
            if (m_minimumWidth == double.MaxValue)
            {
                m_minimumWidth = 0;
                if (m_logarithmic)
                    m_minimumWidth = 0.1;
            }
        }

        /// <summary>
        /// Handle mouse move
        /// </summary>
        public override bool MouseMove(Point p)
        {
            // A hidden legend ignores mouse movement.
            if(!m_showLegend)
            {
                return false;
            }

            if(m_draggingLegend)
            {
                // The legend follows the pointer at the grip offset recorded by MouseDown. True is
                // returned only while a drag moves it.
                m_legendBoundary.X = p.X - m_draggingOffset.X;
                m_legendBoundary.Y = p.Y - m_draggingOffset.Y;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle mouse down
        /// </summary>
        public override bool MouseDown(Point p)
        {  
            // Hit test against the legend rectangle from the last Draw, with the edges counted as
            // inside. The offset uses the legend position truncated to whole pixels.
            if(p.X >= m_legendBoundary.Left && p.X <= m_legendBoundary.Right && p.Y >= m_legendBoundary.Top && p.Y <= m_legendBoundary.Bottom)
            {
                m_draggingOffset = new Point(p.X - (int)m_legendBoundary.X, p.Y - (int)m_legendBoundary.Y);
                m_draggingLegend = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle mouse up
        /// </summary>
        public override bool MouseUp(Point p)
        {
            if(m_draggingLegend)
            {
                m_draggingLegend = false;

                // Inverse of the placement in Draw: the offset into the plot area divided by the
                // free space, as a percentage. For example, X 106.5 in a 300-pixel plot with an
                // 87-pixel legend gives 50. The property setters clamp the result to 0 to 100.
                LegendX = ((m_legendBoundary.X - m_plotBoundary.X) / (m_plotBoundary.Width - m_legendBoundary.Width)) * 100;
                LegendY = ((m_legendBoundary.Y - m_plotBoundary.Y) / (m_plotBoundary.Height - m_legendBoundary.Height)) * 100;
                return true;
            }

            // Any other release just makes sure no drag is left active.
            m_draggingLegend = false;
            return false;
        }

        /// <summary>
        /// Convert the column to an XML element
        /// </summary>
        public override XElement ToXElement()
        {
            // Series are serialized in list order, then a PlotSettings element holds one entry per
            // AddSetting call.
            Plot[] p = Series.ToArray();
            
            List<XElement> settings = new List<XElement>();
            AddSetting(settings, "HORIZONTALAXISAUTO", AutoHorizontalAxis);
            AddSetting(settings, "HORIZONTALAXISINTERVAL", MajorHorizontalTickInterval);
            AddSetting(settings, "HorizontalMinTickInterval", MinorHorizontalTickInterval);
            // These write the limits currently in effect, which may have been computed from the
            // data, rather than the HorizontalAxisMax and HorizontalAxisMin properties.
            AddSetting(settings, "HORIZONTALAXISMAX", MaximumWidth);
            AddSetting(settings, "HORIZONTALAXISMIN", MinimumWidth);
            AddSetting(settings, "HORIZONTALGRIDLINESVISIBLE", ShowHorizontalLines);
            AddSetting(settings, "HORIZONTALGRIDCOLORVISIBLE", HorizontalGridLineColor);
            AddSetting(settings, "HorizontalFormat", HorizontalFormat);
            AddSetting(settings, "VerticalAxisAuto", AutoVerticalTicks);
            AddSetting(settings, "VerticalMaxTickInterval", MajorVerticalTickInterval);
            AddSetting(settings, "VerticalMinTickInterval", MinorVerticalTickInterval);
            AddSetting(settings, "VERTICALGRIDLINESVISIBLE", ShowVerticalLines);
            AddSetting(settings, "VERTICALGRIDCOLORVISIBLE", VerticalGridLineColor);
            // Numeric settings are written as float, including the integer decimal places, unit id
            // and scale percentage.
            AddSetting(settings, "VerticalFormat", (float)DecimalPlaces);
            AddSetting(settings, "VerticalDisplayUnit", (float)VerticalDisplayUnit.UnitId);
            AddSetting(settings, "VerticalPercentage", (float)m_scalePercentage);
            AddSetting(settings, "ShowVerticalAxis", ShowVerticalAxis);
            AddSetting(settings, "LEGENDVISIBLE", ShowLegend);
            AddSetting(settings, "LEGENDBACKGROUNDCOLOR", LegendBackgroundColor);
            AddSetting(settings, "LEGENDOUTLINECOLOR", LegendOutlineColor);
            AddSetting(settings, "LegendX", (float)LegendX);
            AddSetting(settings, "LegendY", (float)LegendY);
            AddSetting(settings, "HORIZONTALLOGSCALE", Logarithmic);
            AddSetting(settings, "DESCRIPTIONFONTNAME", Font.Name);
            AddSetting(settings, "DESCRIPTIONFONTSIZE", Font.Size);
            AddSetting(settings, "TextFontBold",Font.Bold);
            AddSetting(settings, "TextFontItalic", Font.Italic);
            AddSetting(settings, "TextFontUnderline", Font.Underline);
            AddSetting(settings, "DESCRIPTIONCOLOR", this.FontColor);
            return new XElement("PlotColumn", from x in p select x.ToXElement(), new XElement("PlotSettings", from x in settings select x));

        }

        /// <summary>
        /// Create a string representation of the column
        /// </summary>
        public override String ToString()
        {
            return "Plot";
        }

        /// <summary>
        /// Get the column header height
        /// </summary>
        [Browsable(false)]
        public override int TopHeight => 40;

        /// <summary>
        /// Draw the top of the column
        /// </summary>
        public override void DrawTop(Graphics g, RectangleF boundary)
        {
            // Uses the same invalid-log guard and scale-width rule as Draw, so header ticks line
            // up with the grid lines below.
            if(m_logarithmic && m_minimumWidth <= 0)
            {
                // Plot is invalid.
                return;
            }
            // Calculate the size of the vertical scale column.
            float scaleColumnWidth = boundary.Width;
            if (scaleColumnWidth > 0)
            {
                scaleColumnWidth = boundary.Width * ((float)m_scalePercentage / 100);
            }
            if (scaleColumnWidth < 50)
                scaleColumnWidth = 50;
            if (!m_scaleColumn.Visible)
                scaleColumnWidth = 0;



            float min = boundary.Left;
            // The left offsets cancel, so this is the column width minus the scale width, the same
            // value Draw maps against.
            float width = boundary.Width - scaleColumnWidth - min + min;
            // A baseline runs along the bottom of the header, and a vertical line marks its left
            // edge.
            g.DrawLine(Pens.Black, boundary.Left, boundary.Bottom - 1, boundary.Right, boundary.Bottom - 1);
            float lastX = 0;

            
            double currentValue = MinimumWidth;
            float xr = (boundary.X);
            Pen p = Pens.Black;
            Pen p2 = Pens.Black;
            g.DrawLine(p, xr, boundary.Y, xr, boundary.Y + boundary.Height);
            if (m_logarithmic)
            {
                double minimumWidth = MinimumWidth;
                double maximumWidth = MaximumWidth;
                // Short ticks on a log axis step through a decade by that decade's power of ten.
                // For example, with a minimum of 1 they start at 2 and move up in steps of 1, and
                // after ten steps ix moves to the next decade and restarts at its power of ten.
                // Only values at or above the minimum are drawn.
                int ix = (int)Math.Log10(minimumWidth);

                currentValue = currentValue + Math.Pow(10, ix);

                int ixm = 0;
                while (currentValue <= maximumWidth)
                {
                    if (currentValue >= minimumWidth)
                    {
                        float pixelX = (float)(Math.Log10(currentValue) - Math.Log10(minimumWidth)) / (float)(Math.Log10(maximumWidth) - Math.Log10(minimumWidth)) * width + min;
                        g.DrawLine(p2, pixelX, boundary.Bottom, pixelX, boundary.Bottom - 5);                    
                    }     
            
                    currentValue = currentValue + Math.Pow(10, ix);
                    ixm = (ixm + 1) % 10;
                    if(ixm == 0)
                    {
                        ix = ix + 1;
                        currentValue = Math.Pow(10, ix);
                    }
                }

                // Long ticks and labels fall on the same powers of ten as the vertical grid lines
                // in Draw.
                ix = (int)Math.Log10(minimumWidth);
                currentValue = Math.Pow(10, ix);
                while (currentValue <= maximumWidth)
                {                    
                    if (currentValue >= minimumWidth)
                    {
                        float pixelX = (float)(Math.Log10(currentValue) - Math.Log10(minimumWidth)) / (float)(Math.Log10(maximumWidth) - Math.Log10(minimumWidth)) * width + min;
                        g.DrawLine(p, pixelX, boundary.Bottom, pixelX, boundary.Bottom - 10);
                        // The label is 10 followed by the exponent's characters from
                        // m_superScriptMap. For example, ix of -1 appends the superscript minus
                        // and the superscript one.
                        string s = "10";
                        string v = ix.ToString();  
                        for(int ic = 0; ic < v.Length; ic++)
                        {
                            char c = v[ic];
                            if (m_superScriptMap.ContainsKey(c))
                                s = s + m_superScriptMap[c];
                        }
                        SizeF size = g.MeasureString(s, SystemFonts.DefaultFont);
                        float textWidth = size.Width;
                        // A label is drawn only if it starts at or after the end of the previous
                        // label and ends inside the right edge. lastX holds that end, so crowded
                        // labels are skipped rather than overlapped.
                        if (pixelX >= lastX && pixelX + textWidth <= boundary.Right)
                        {
                            g.DrawString(s, SystemFonts.DefaultFont, Brushes.Black, pixelX, boundary.Top + 10);
                            lastX = pixelX + g.MeasureString(s, SystemFonts.DefaultFont).Width;
                        }
                    }
                      ix++;                 
                      currentValue = Math.Pow(10, ix);
                }
            }
            else
            {
                double minimumWidth = MinimumWidth;
                double maximumWidth = MaximumWidth;


                // Linear ticks need a positive span, since the pixel mapping divides by it, and
                // each loop requires a positive interval to advance.
                if (maximumWidth - minimumWidth > 0)
                {
                    currentValue = minimumWidth;
                    // Minor ticks are 5 pixels high. For example, 0 to 100 with a minor interval
                    // of 2 gives 51 short ticks.
                    while (currentValue <= maximumWidth && MinorHorizontalTickInterval > 0)
                    {
                        float pixelX = (float)(currentValue - minimumWidth) / (float)(maximumWidth - minimumWidth) * width + min;
                        g.DrawLine(p2, pixelX, boundary.Bottom, pixelX, boundary.Bottom - 5);
                        currentValue += MinorHorizontalTickInterval;
                    }
                    currentValue = minimumWidth;
                    // Major ticks are 10 pixels high and labeled with HorizontalFormat in the
                    // current culture. For example, 0 to 100 in steps of 10 on 300 pixels places
                    // ticks every 30 pixels, and any label that would overlap its neighbor or pass
                    // the right edge is left out.
                    while (currentValue <= maximumWidth && MajorHorizontalTickInterval > 0)
                    {
                        float pixelX = (float)(currentValue - minimumWidth) / (float)(maximumWidth - minimumWidth) * width + min;
                        g.DrawLine(p2, pixelX, boundary.Bottom, pixelX, boundary.Bottom - 10);

                        string s = currentValue.ToString(m_horizontalFormat, System.Globalization.CultureInfo.CurrentCulture);
                        SizeF size = g.MeasureString(s, SystemFonts.DefaultFont);
                        float textWidth = size.Width;
                        if (pixelX >= lastX && pixelX + textWidth <= boundary.Right)
                        {
                            g.DrawString(s, SystemFonts.DefaultFont, Brushes.Black, pixelX, boundary.Top + 10);
                            lastX = pixelX + g.MeasureString(s, SystemFonts.DefaultFont).Width;
                        }
                        currentValue += MajorHorizontalTickInterval;
                    }
                }
            }
        }
    }

}
