/*
 * Draws box-and-whisker plots, one box per series, on top of the shared GroupedPlot layout and
 * axes. BoxAndWhisker keeps a BoxAndWhiskerSettings object, rebuilt from the CustomSettings JSON,
 * and its private shortcut properties read drawing options from that object. DrawSeries turns each
 * series into percentile values with Percentile and places every box at an even horizontal slot.
 * DrawX2Axis writes per-series sample and non-detect counts in the same slots. GetLegendIndexer
 * must run before DrawLegend, since it fills the m_indexer row layout that DrawLegend reads to
 * overlay a box glyph on the legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
using Services = GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Each series is one box; the series count fixes the horizontal slots for both the boxes and
    /// the secondary-axis labels.
    /// </summary>
    internal class BoxAndWhisker : GroupedPlot
    {
        /// <summary>
        /// Holds every option of this plot; DeserializeCustomSettings replaces it and the settings
        /// controls receive this same instance.
        /// </summary>
        private BoxAndWhiskerSettings m_customSettings = new BoxAndWhiskerSettings();
        public override PlotType PlotType { get { return PlotType.BoxAndWhisker; } }
        public override int MaximumNumberOfParameters { get { return 2; } }
        public override int MinimumNumberOfParameters { get { return 2; } }

        /// <summary>
        /// These shortcuts re-read the current settings object on every access, so a replaced or
        /// edited settings object takes effect on the next draw.
        /// </summary>
        private int BoxWidth { get { return m_customSettings.BoxWidth; } }
        private Color BoxColor { get { return m_customSettings.BoxColor; } }
        private int BoxPercentile { get { return m_customSettings.BoxPercentile; } }
        private int WhiskerPercentile { get { return m_customSettings.WhiskerPercentile; } }
        private bool ShowMax { get { return m_customSettings.ShowMax; } }
        private bool ShowMin { get { return m_customSettings.ShowMin; } }
        private bool ShowAverage { get { return m_customSettings.ShowAverage; } }
        private bool ShowMaxLabel { get { return m_customSettings.ShowMaxLabel; } }
        private bool ShowMinLabel { get { return m_customSettings.ShowMinLabel; } }
        private bool ShowAverageLabel { get { return m_customSettings.ShowAverageLabel; } }
        private bool ShowBoxLabels { get { return m_customSettings.ShowBoxLabels; } }
        private bool ShowWhiskerLabels { get { return m_customSettings.ShowWhiskerLabels; } }
        private Services.Symbol MaxSymbol { get { return m_customSettings.MaxSymbol; } }
        private Services.Symbol MinSymbol { get { return m_customSettings.MinSymbol; } }
        private Services.Symbol AverageSymbol { get { return m_customSettings.AverageSymbol; } }
        public override bool GroupedSeries { get { return true; } }
        /// <summary>
        /// The X2 axis only carries sample-count labels and takes no data parameter.
        /// </summary>
        protected override List<string> ParameterlessAxes { get { return new List<string>() { Properties.Resources.X2Axis }; } }

        /// <summary>
        /// Blank or whitespace-only JSON resets to defaults; otherwise all settings come from the
        /// stored JSON, with colours restored through their ARGB store properties.
        /// </summary>
        protected override void DeserializeCustomSettings()
        {
            if (string.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new BoxAndWhiskerSettings();
                return;
            }
            m_customSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<BoxAndWhiskerSettings>(CustomSettings);
        }

        /// <summary>
        /// Presets the two parameter slots and the axes. The secondary axis and the grouping are
        /// added in both branches.
        /// </summary>
        protected override void InitializeAxes()
        {
            // With the chemistry feature, X defaults to station name and Y to chloride, so a new
            // plot draws one box per station.
            if (GALMETRA.DataManagement.Core.Licensing.Instance.ChemistryFeatureAvailable())
            {
                DataSettings.Parameters[0].Axis = Properties.Resources.XAxis;
                DataSettings.Parameters[0].Parameter = KnownParameters.StationName.Name;
                DataSettings.Parameters[0].Parameters = new List<IParameter>() { KnownParameters.StationName };

                DataSettings.Parameters[1].Axis = Properties.Resources.YAxis;
                DataSettings.Parameters[1].Parameter = KnownParameters.Cl.InternalName;
                DataSettings.Parameters[1].Parameters = new List<IParameter>() { KnownParameters.Cl };

                Title = Name + " - " + KnownParameters.Cl.Name;
                Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, KnownParameters.StationName.Name));
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, KnownParameters.Cl.Name));
                XAxis.Unit = null;
                YAxis.Unit = KnownParameters.Cl.Unit;
            }
            else
            {
                // Without the feature, both parameter slots start empty and the axis titles are
                // just the axis names.
                AddPlotParameter(0, new List<IParameter>(), Properties.Resources.XAxis);
                AddPlotParameter(1, new List<IParameter>(), Properties.Resources.YAxis);
                Title = Name ?? "";
                Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.XAxis));
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.YAxis));
            }
            // The X2 axis shows counts as labels only, so its title is hidden and its font is
            // fixed at 10pt bold.
            Settings.Axes.Add(new PlotAxis(Properties.Resources.X2Axis, Properties.Resources.SampleCount) { Style = AxisStyle.Label });
            X2Axis.AxisTitle.Show= false;
            X2Axis.AxisTitle.Font = new Font(X2Axis.AxisTitle.Font.FontFamily, 10.0f, FontStyle.Bold);
            // Grouping on parameter 0 by distinct values produces one series for each distinct X
            // value.
            DataSettings.GroupingSettings = new GroupingSettings()
            {
                GroupingParameter = 0,
                Categories = 10,
                GroupType = SeriesGrouping.Distinct,
                SingleParameter = false
            };
        }

        /// <summary>
        /// Parameter grouping gives just the data source name; otherwise the title is "source - X
        /// vs Y", or "source Box and Whisker" when a parameter slot is missing.
        /// </summary>
        protected override string GenerateTitle()
        {
            if (DataSettings.GroupingSettings.GroupType == SeriesGrouping.Parameter)
            {
                return GetDataSourceName();
            }
            if (DataSettings.Parameters.Count < 2 ||
               DataSettings.Parameters[0] == null ||
               DataSettings.Parameters[1] == null)
            {
                return GetDataSourceName() + " Box and Whisker";
            }
            return GetDataSourceName() + " - " + DataSettings.Parameters[0].Parameter + " vs " + DataSettings.Parameters[1].Parameter;
        }

        /// <summary>
        /// Interpolates a percentile from the first value of each point by index position and does
        /// not sort. Points must already be in ascending order, and percentile should stay within
        /// 0..100.
        /// </summary>
        private float Percentile(PlotSeries series, int percentile)
        {
            int numData = series.Points.Count;
            // f is the 1-based fractional rank; with 4 points and percentile 50, f = 3 * 0.5 + 1 =
            // 2.5.
            float f = (numData - 1) * ((float)percentile / (float)100) + 1;
            // f equals 1 for percentile 0 or a single point, and equals numData for percentile
            // 100, so both ends return a point directly.
            if (f == 1)
            {
                return series.Points[0][0];
            }
            else if (f == numData)
            {
                return series.Points[numData - 1][0];
            }
            else
            {
                // For f = 2.5, k = 2 and d = 0.5, giving the midpoint of Points[1] and Points[2];
                // for 5 points at 25, f = 2 gives Points[1] exactly.
                int k = (int)f;
                float d = f - k;
                return series.Points[k - 1][0] + d * (series.Points[k][0] - series.Points[k - 1][0]);
            }
        }

        /// <summary>
        /// Each series sits at x = left + segmentWidth * n. With a width of 600 and 2 series,
        /// segmentWidth is 200, the centres are at 200 and 400, and the default BoxWidth of 25
        /// makes each box 50 wide.
        /// </summary>
        protected override void DrawSeries(Graphics g, RectangleF plotBorder)
        {
            float count = 0;
            // BoxWidth is a percent of one slot, so boxes shrink as the number of series grows.
            float boxWidth = (plotBorder.Width / (Series.Count + 1)) * Convert.ToSingle(BoxWidth) / 100.0f;
            float halfBoxWidth = boxWidth / 2.0f;
            Brush brush = new SolidBrush(BoxColor);
            float segmentWidth = Convert.ToSingle(plotBorder.Width) / (Series.Count + 1);
            // Nothing is drawn when the Y axis has no range.
            if (YAxis.Max == YAxis.Min)
            {
                return;
            }
            foreach (PlotSeries series in Series)
            {
                // The counter advances before the empty check, so an empty series still keeps its
                // slot and later boxes stay aligned with the X2 labels.
                ++count;
                if (series.Points.Count == 0) { continue; } //Ignore empty series

                float x = plotBorder.Left + segmentWidth * count;
                float median = Percentile(series, 50);
                float medianScreen = YToScreen(median, plotBorder, YAxis);
                // With the default BoxPercentile of 25, "top" holds the 25th percentile and
                // "bottom" the 75th. Whiskers with the default 5 use the 5th and 95th.
                float top = Percentile(series, BoxPercentile);
                float bottom = Percentile(series, 100 - BoxPercentile);
                float topScreen = YToScreen(top, plotBorder, YAxis);
                float bottomScreen = YToScreen(bottom, plotBorder, YAxis);
                float topMax = Percentile(series, WhiskerPercentile);
                float bottomMax = Percentile(series, 100 - WhiskerPercentile);
                float topMaxScreen = YToScreen(topMax, plotBorder, YAxis);
                float bottomMaxScreen = YToScreen(bottomMax, plotBorder, YAxis);
                // Whisker caps and the vertical stem are drawn first, so the filled box painted
                // afterwards hides the stem between the box edges.
                g.DrawLine(Pens.Black, x - halfBoxWidth, bottomMaxScreen, x + halfBoxWidth, bottomMaxScreen);
                g.DrawLine(Pens.Black, x - halfBoxWidth, topMaxScreen, x + halfBoxWidth, topMaxScreen);
                g.DrawLine(Pens.Black, x, topMaxScreen, x, bottomMaxScreen);
                if (ShowWhiskerLabels)
                {
                    DrawLabel(g, bottomMax.ToString(m_customSettings.LabelFormat), x, bottomMaxScreen, boxWidth);
                    DrawLabel(g, topMax.ToString(m_customSettings.LabelFormat), x, topMaxScreen, boxWidth);
                }
                // The rectangle starts at bottomScreen with height topScreen - bottomScreen. Its
                // outline is drawn over the fill, and the median line is drawn last so it stays
                // visible.
                g.FillRectangle(brush, x - halfBoxWidth, bottomScreen, boxWidth, topScreen - bottomScreen);
                g.DrawRectangle(Pens.Black, x - halfBoxWidth, bottomScreen, boxWidth, topScreen - bottomScreen);
                g.DrawLine(Pens.Black, x - halfBoxWidth, medianScreen, x + halfBoxWidth, medianScreen);
                if (ShowBoxLabels)
                {
                    DrawLabel(g, bottom.ToString(m_customSettings.LabelFormat), x, bottomScreen, boxWidth);
                    DrawLabel(g, median.ToString(m_customSettings.LabelFormat), x, medianScreen, boxWidth);
                    DrawLabel(g, top.ToString(m_customSettings.LabelFormat), x, topScreen, boxWidth);
                }

                // Min and max are read from the first and last points, which holds only if the
                // points are ordered.
                if (ShowMax)
                {
                    float max = series.Points[series.Points.Count - 1][0];
                    float maxScreen = YToScreen(max, plotBorder, YAxis);
                    DrawSymbol(g, x, maxScreen, MaxSymbol);
                    if (ShowMaxLabel)
                    {
                        DrawLabel(g, max.ToString(m_customSettings.LabelFormat), x, maxScreen, boxWidth);
                    }
                }
                if (ShowMin)
                {
                    float min = series.Points[0][0];
                    float minScreen = YToScreen(min, plotBorder, YAxis);
                    DrawSymbol(g, x, minScreen, MinSymbol);
                    if (ShowMinLabel)
                    {
                        DrawLabel(g, min.ToString(m_customSettings.LabelFormat), x, minScreen, boxWidth);
                    }
                }
                if (ShowAverage)
                {
                    // The mean of every point's first value, marked with its own symbol
                    // independent of the percentiles.
                    float avg = series.Points.Select(p => p[0]).Average();
                    float avgScreen = YToScreen(avg, plotBorder, YAxis);
                    DrawSymbol(g, x, avgScreen, AverageSymbol);
                    if (ShowAverageLabel)
                    {
                        DrawLabel(g, avg.ToString(m_customSettings.LabelFormat), x, avgScreen, boxWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Puts a value label beside the box, vertically centred on y; the assignment to y only
        /// changes the local copy.
        /// </summary>
        private void DrawLabel(Graphics g, string text, float x, float y, float boxWidth)
        {
            SizeF sizef = g.MeasureString(text, m_customSettings.LabelFont);
            // 0.55 * boxWidth places the label just past the box's half-width edge. Left alignment
            // ends the text at the same gap on the other side.
            float x2 = x + boxWidth * 0.55f;
            if (m_customSettings.LeftAlignLabels)
            {
                x2 = x - boxWidth * 0.55f - sizef.Width;
            }
            g.DrawText(text, m_customSettings.LabelFont, new SolidBrush(m_customSettings.LabelColor), x2, y -= (sizef.Height / 2.0f));
        }

        /// <summary>
        /// Lets LegendRenderer draw the entries, then draws one joined box-and-whisker glyph across
        /// the five image rows, using the row sizes from m_indexer.
        /// </summary>
        public override void DrawLegend(Graphics g, RectangleF boundary)
        {
            Settings.LegendColumns = 1;
            LegendRenderer.Draw(g, this, boundary);

            // When ShowMax is set, the Max entry is row 0, so the five image rows start one row
            // later.
            int i = (ShowMax ? 1:0) ;
            float left = boundary.Left + 5, halfWidth = left + m_indexer.ColumnWidths[0] / 2.0f, width = left + m_indexer.ColumnWidths[0];
            float top = boundary.Top + 5;
            if (ShowMax)
            {
                // Starts the upper whisker line at the vertical centre of the first image row,
                // allowing for the Max row and its 5px gap.
                top += m_indexer.RowHeights[0] + (m_indexer.RowHeights[1] / 2.0f) + 5;
            }
            else
            {
                top += m_indexer.RowHeights[0] / 2.0f;
            }
            
            // Each following line is one row height plus a 5px gap lower: middle and low bound the
            // box, lower is the median, and bottom is the lower whisker.
            float middle = top + m_indexer.RowHeights[i] + 5, lower = middle + m_indexer.RowHeights[i + 1] + 5, low = lower + m_indexer.RowHeights[i + 2] + 5, bottom = low+ m_indexer.RowHeights[i + 3] + 5;
            g.DrawLine(Pens.Black, left, top, width, top);
            g.DrawLine(Pens.Black, left, bottom, width, bottom);
            g.DrawLine(Pens.Black, halfWidth, top, halfWidth, bottom);
            // halfWidth and width are absolute x positions, so width - left is the column width.
            g.FillRectangle(new SolidBrush(BoxColor), left, middle, width - left, low - middle);
            g.DrawRectangle(Pens.Black, left, middle, width - left, low - middle);
            g.DrawLine(Pens.Black, left, lower, width, lower);
        }

        /// <summary>
        /// Gives the settings control the live settings object, not a copy made here.
        /// </summary>
        public override CustomSettingsControl GetCustomControl()
        {
            return new BoxAndWhiskerSettingsControl(m_customSettings);
        }

        /// <summary>
        /// Only the Y axis accepts extra lines, typed like the current Y data.
        /// </summary>
        public override Dictionary<string, AxisType> SupportedLineAxes { get { return new Dictionary<string, AxisType>() { { Properties.Resources.YAxis, YAxis.DataType } }; } }
        /// <summary>
        /// Builds a fresh indexer to measure, which also refreshes m_indexer for the DrawLegend
        /// call that follows.
        /// </summary>
        protected override Size GetLegendSize(Graphics g)
        {
            if (!Settings.ShowLegend)
            {
                return new Size();
            }
            Settings.LegendColumns = 1;
            var indexer = GetLegendIndexer();
            return LegendRenderer.MeasureSize(g, this, out _, out _, indexer);
        }

        /// <summary>
        /// The X2 axis takes no vertical space when no secondary label is chosen.
        /// </summary>
        protected override float GetXAxisHeight(Graphics g, PlotAxis axis)
        {
            if (axis.Name.Equals(X2Axis.Name) && m_customSettings.SecondaryLabel == BoxAndWhiskerSettings.SecondaryAxisLabel.None)
            {
                return 0;
            }
            return base.GetXAxisHeight(g, axis);
        }

        /// <summary>
        /// Writes a count label under each series' slot and then draws the axis line, unless an
        /// early return fires first.
        /// </summary>
        protected override void DrawX2Axis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
        {
            if (axis == null || !axis.Show)
            {
                return;
            }
            if (m_customSettings.SecondaryLabel == BoxAndWhiskerSettings.SecondaryAxisLabel.None)
            {
                return;
            }
            if (axis.TickLabels.Show)
            {
                //Cache a brush and cache the angle
                Brush brush = new SolidBrush(axis.TickLabels.Color);
                float angle = axis.TickLabels.Rotation;
                float y = area.Top - Settings.Padding;
                // Uses the same slot width as DrawSeries, so each label lines up under its box.
                float segmentWidth = Convert.ToSingle(area.Width) / (Series.Count + 1);

                if (YAxis.Max == YAxis.Min)
                {
                    return;
                }
                int count = 0;
                foreach (PlotSeries series in Series)
                {
                    ++count;
                    if (series.Points.Count == 0) { continue; } //Ignore empty series
                    float x = area.Left + segmentWidth * count;
                    // N is the point count. ND mode shows only the non-detects, N_ND always adds
                    // them on a second line, and Auto adds them only when there are any. For
                    // example, 12 points with 3 non-detects in N_ND mode gives "N = 12" and "ND =
                    // 3".
                    string txt = $"N = {series.Points.Count}";
                    int nd = series.Points.Where(p => p.NonDetect).Count();
                    if (m_customSettings.SecondaryLabel == BoxAndWhiskerSettings.SecondaryAxisLabel.ND)
                    {
                        txt = $"ND = {nd}";
                    }
                    else if (m_customSettings.SecondaryLabel == BoxAndWhiskerSettings.SecondaryAxisLabel.N_ND)
                    {
                        txt += $"{System.Environment.NewLine}ND = {nd}";
                    }
                    else if (m_customSettings.SecondaryLabel == BoxAndWhiskerSettings.SecondaryAxisLabel.Auto && nd > 0)
                    {
                        txt += $"{System.Environment.NewLine}ND = {nd}";
                    }
                    g.DrawText(txt, axis.TickLabels.Font, brush, new PointF(x, y), ContentAlignment.BottomCenter, angle);
                }
            }
            // The axis line is drawn after the labels, and is skipped when the axis is hidden,
            // labels are off, or the Y range is empty.
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        /// <summary>
        /// The parameter control gets both the live settings object and the grouping settings.
        /// </summary>
        public override ParameterControl GetParameterControl()
        {
            return new BoxAndWhiskerParameterControl(m_customSettings, DataSettings.GroupingSettings);
        }
        /// <summary>
        /// Set only by GetLegendIndexer and read by DrawLegend, which relies on the row heights it
        /// holds.
        /// </summary>
        LegendRenderer.AdditionalLegendEntryIndexer m_indexer;
        /// <summary>
        /// Rebuilds the legend rows in this order: optional Max, five 16x16 images from top to
        /// bottom, then optional Min and Average. DrawLegend relies on this order.
        /// </summary>
        internal override LegendRenderer.LegendEntryIndexer GetLegendIndexer()
        {
            m_indexer = new LegendRenderer.AdditionalLegendEntryIndexer(this, false);
            if (ShowMax)
            {
                m_indexer.AddEntry(Properties.Resources.Max, MaxSymbol);
            }

            // Each image draws one slice of the glyph, either a whisker cap, the box top, the
            // median, or the box bottom. Stacked, they look like one box.
            var maxImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(maxImage))
            {
                g.DrawLine(Pens.Black, 0, 8, 16, 8);
                g.DrawLine(Pens.Black, 8, 8, 8, 16);
            }

            var upperImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(upperImage))
            {
                g.FillRectangle(new SolidBrush(m_customSettings.BoxColor), 0, 8, 15, 9);
                g.DrawLine(Pens.Black, 0, 8, 16, 8);
                g.DrawLine(Pens.Black, 0, 8, 0, 16);
                g.DrawLine(Pens.Black, 15, 8, 15, 15);
            }

            var medianImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(medianImage))
            {
                g.FillRectangle(new SolidBrush(m_customSettings.BoxColor), 0, 0, 15, 16);
                g.DrawLine(Pens.Black, 0, 0, 0, 15);
                g.DrawLine(Pens.Black, 15, 0, 15, 15);
                g.DrawLine(Pens.Black, 0, 8, 15, 8);
            }

            var lowerImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(lowerImage))
            {
                g.FillRectangle(new SolidBrush(m_customSettings.BoxColor), 0, 0, 15, 8);
                g.DrawLine(Pens.Black, 0, 8, 15, 8);
                g.DrawLine(Pens.Black, 0, 0, 0, 8);
                g.DrawLine(Pens.Black, 15, 0, 15, 8);
            }

            var minImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(minImage))
            {
                g.DrawLine(Pens.Black, 0, 8, 16, 8);
                g.DrawLine(Pens.Black, 8, 0, 8, 8);
            }

            // Labels go from the highest value down: 100 - WhiskerPercentile, 100 - BoxPercentile,
            // median, BoxPercentile, WhiskerPercentile, which is 95, 75, median, 25, 5 by default.
            m_indexer.AddImage($"{100- WhiskerPercentile}{Properties.Resources.NthPercentile}", maxImage);
            m_indexer.AddImage($"{100-BoxPercentile}{Properties.Resources.NthPercentile}", upperImage);
            m_indexer.AddImage(Properties.Resources.Median, medianImage);
            m_indexer.AddImage($"{BoxPercentile}{Properties.Resources.NthPercentile}", lowerImage);
            // A whisker percentile of 1 uses its own resource text for the label.
            if (WhiskerPercentile == 1)
            {
                m_indexer.AddImage(Properties.Resources.FirstPercentile, minImage);
            }
            else
            {
                m_indexer.AddImage($"{WhiskerPercentile}{Properties.Resources.NthPercentile}", minImage);
            }

            if (ShowMin)
            {
                m_indexer.AddEntry(Properties.Resources.Min, MinSymbol);
            }
            if (ShowAverage)
            {
                m_indexer.AddEntry(Properties.Resources.Average, AverageSymbol);
            }

            return m_indexer;
        }
    }

    /// <summary>
    /// Stores every box plot option and is round-tripped as JSON via Serialize and
    /// DeserializeCustomSettings.
    /// </summary>
    public class BoxAndWhiskerSettings : CustomPlotSettings
    {
        //Percentiles start at 25 by convention, but a user can change them
        public int BoxPercentile { get; set; } = 25;
        //Percentiles start at 5, but a user can change them
        public int WhiskerPercentile { get; set; } = 5;

        //Percent of the horizontal space per series.
        public int BoxWidth { get; set; } = 25;

        //string format for the box plot labels, can be set to any valid numerical format.
        public string LabelFormat { get; set; } = string.Empty;

        /// <summary>
        /// Colours are skipped by JSON and saved through BoxColorStore and LabelColorStore as ARGB
        /// integers.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Color BoxColor { get; set; } = Color.Blue;
        public bool ShowMax { get; set; } = true;
        public bool ShowMin { get; set; } = true;
        public bool ShowAverage { get; set; } = true;
        [Newtonsoft.Json.JsonIgnore]
        public Color LabelColor { get; set; } = Color.Black;

        /// <summary>
        /// The label font is serialized as part of the JSON.
        /// </summary>
        public Font LabelFont { get; set; } = SystemFonts.DefaultFont;
        /// <summary>
        /// Every marker starts as a 10-size red shape "H"; JSON values overwrite these after
        /// construction.
        /// </summary>
        public BoxAndWhiskerSettings()
        {
            MaxSymbol = new Services.Symbol()
            {
                Shape = "H",
                FillColor = Color.Red,
                OutlineColor = Color.Red,
                Size = 10
            };
            MinSymbol = new Services.Symbol()
            {
                Shape = "H",
                FillColor = Color.Red,
                OutlineColor = Color.Red,
                Size = 10
            };
            AverageSymbol = new Services.Symbol()
            {
                Shape = "H",
                FillColor = Color.Red,
                OutlineColor = Color.Red,
                Size = 10
            };
        }

        public bool LeftAlignLabels { get; set; } = false;
        /// <summary>
        /// Saves BoxColor as its ARGB integer and rebuilds it from that value on load.
        /// </summary>
        public int BoxColorStore
        {
            get
            {
                return BoxColor.ToArgb();
            }
            set
            {
                BoxColor = Color.FromArgb(value);
            }
        }
        public bool ShowMaxLabel { get; set; } = false;
        public bool ShowMinLabel { get; set; } = false;
        public bool ShowAverageLabel { get; set; } = false;
        public bool ShowBoxLabels { get; set; } = false;
        public bool ShowWhiskerLabels { get; set; } = false;
        public Services.Symbol MaxSymbol { get; set; }
        public Services.Symbol MinSymbol { get; set; }
        public Services.Symbol AverageSymbol { get; set; }
        public bool MultiParameter { get; set; } = false;

        /// <summary>
        /// Chooses the X2 label text: None hides the axis space, N counts points, ND counts
        /// non-detects, N_ND shows both, and Auto adds ND only when there are any.
        /// </summary>
        public enum SecondaryAxisLabel
        {
            None,
            N,
            ND,
            N_ND,
            Auto
        }
        /// <summary>
        /// The default None leaves the X2 axis with no height and no drawing.
        /// </summary>
        public SecondaryAxisLabel SecondaryLabel { get; set; } = SecondaryAxisLabel.None;
       
        public int LabelColorStore
        {
            get
            {
                return LabelColor.ToArgb();
            }
            set
            {
                LabelColor = Color.FromArgb(value);
            }
        }
        
        /// <summary>
        /// Serializes every JSON-visible property, including the colour store values that stand in
        /// for the ignored colours.
        /// </summary>
        public override string Serialize()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
