using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Statistics;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Represents a chart. Contains all information needed for the chart.
    /// Can produce a bitmap of the chart. Used to display it on the screen and to print it.
    /// </summary>
    public abstract class Plot : IPlot, IProblemReporter, ILinearRegressionRunner
    {
        /// <summary>
        /// Set to non-zero if the plot must reduce the height of its draw area to account for non-plot elements below the top of the plot area.
        /// </summary>
        protected float m_effectivePlotTop;
        private string m_customSettings;
        private Dictionary<RectangleF, int> m_sampleIndex = new Dictionary<RectangleF, int>();
        private Dictionary<RectangleF, string> m_pointLocations = new Dictionary<RectangleF, string>();
        private List<CachedSymbol> m_cachedSymbols = new List<CachedSymbol>();
        private Dictionary<string, IDraggableElement> _draggableElements = new Dictionary<string, IDraggableElement>();

        private string m_title = string.Empty;

        /// <summary>
        /// A point value used to indicate the absence of a point.
        /// </summary>
        protected static PointF NullPoint = default(PointF);

        /// <summary>
        /// Initializes a new instance of the <see cref="Plot"/> class.
        /// </summary>
        public Plot()
        {
            Series = new List<PlotSeries>();
            DataSettings = new PlotDataSettings();
            Settings = new PlotStyle();
            Annotations = new List<Annotation>();
            SelectedAnnotation = null;
            for (int i = 0; i < MinimumNumberOfParameters; i++)
            {
                DataSettings.Parameters.Add(new PlotParameter("Parameter"));
            }
        }

        /// <summary>
        /// Gets or sets the Id of the plot in the database.
        /// </summary>
        public int Id { get; set; } = -1;

        /// <summary>
        /// Gets or sets the lines of the plot.
        /// </summary>
        public List<PlotLine> Lines { get; set; } = new List<PlotLine>();

        /// <summary>
        /// Gets or sets the label settings of the plot.
        /// </summary>
        public LabelSettings Labels { get; set; } = new LabelSettings();

        /// <summary>
        /// Gets all draggable elements for this plot.
        /// </summary>
        public List<IDraggableElement> DraggableElements => _draggableElements.Values.ToList();

        /// <summary>
        /// Gets the name of the plot.
        /// </summary>
        public string Name => PlotTypeExtensions.GetName(this.PlotType);
        /// <summary>
        /// Gets all of the series of the plot.
        /// </summary>
        public List<PlotSeries> Series { get; set; }

        /// <summary>
        /// Gets the settings for the plot.
        /// </summary>
        public IPlotStyle Settings { get; set; }

        /// <summary>
        /// Gets the data settings for the plot.
        /// </summary>
        public IPlotDataSettings DataSettings { get; set; }

        /// <summary>
        /// When true series should be grouped for this plot.
        /// </summary>
        public virtual bool GroupedSeries => false;

        /// <summary>
        /// Gets a value indicating whether this plot supports lines (regression, hand drawn or standard).
        /// </summary>
        public virtual bool SupportsLines => false;

        /// <summary>
        /// Gets a value indicating whether this plot supports plotting a legend.
        /// </summary>
        public virtual bool SupportsLegend => true;

        /// <summary>
        /// Gets a value indicating whether this plot supports labels on individual points
        /// </summary>
        public virtual bool SupportsLabels => false;

        /// <summary>
        /// Gets a value indicating whether this plot supports symbols
        /// </summary>
        public virtual bool SupportsSymbols => true;

        /// <summary>
        /// Gets the type of this plot.
        /// </summary>
        public abstract PlotType PlotType { get; }

        private Size m_cachedSize = new Size(0, 0);

        private Image m_cachedImage = null;

        private string m_cachedSettings = null;

        /// <summary>
        /// Called after the plot settings have been set.
        /// Lets the derived classes override some settings after load
        /// </summary>
        public virtual void AfterSettingsRestored()
        {
            // default no action
        }

        /// <summary>
        /// Sets the error reporter.
        /// </summary>
        public IProblemReporter ProblemReporter { private get; set; }

        /// <summary>
        /// Gets or sets the serialized data about plot type specific settings
        /// </summary>
        public string CustomSettings
        {
            get { return m_customSettings; }
            set
            {
                m_customSettings = value;
                DeserializeCustomSettings();
            }
        }

        /// <summary>
        /// When overridden this method should implement any additional steps needed before the plot will be ready for use
        /// </summary>
        protected abstract void DeserializeCustomSettings();

        /// <summary>
        /// When overridden this method should load in any plot type specific data and perform any additional setup needed for the plot
        /// </summary>
        protected abstract void InitializeAxes();

        /// <summary>
        /// When overridden draws the plot specific content in the given boundary.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        /// <param name="boundary">The area of the plot.</param>
        protected abstract void DrawPlot(Graphics g, RectangleF boundary);

        /// <summary>
        /// Gets or sets a value indicating whether symbols are highlighted.
        /// If true the active symbols are drawn in color.
        /// </summary>
        public static bool HighlightActiveSymbols { get; set; } = true;

        internal virtual LegendRenderer.LegendEntryIndexer GetLegendIndexer()
        {
            return null;
        }

        /// <summary>
        /// Gets or sets the annotations for this plot, which are displayed above the plot area but below the axis units.
        /// </summary>
        public List<Annotation> Annotations { get; set; }

        /// <summary>
        /// Gets the currently selected annotation.
        /// Null if no annotation is selected.
        /// </summary>
        public Annotation SelectedAnnotation { get; private set; }

        /// <summary>
        /// Gets the axes supported by this plot type for plotting lines.
        /// </summary>
        public virtual Dictionary<string, AxisType> SupportedLineAxes
        {
            get;
        }

        /// <summary>
        /// Gets a list of all available plot types.
        /// </summary>
        /// <returns>All available plot types.</returns>
        public static List<PlotType> GetAllPlotTypes()
        {
            var allPlotTypes = Enum.GetValues(typeof(PlotType));
            var plotTypes = new List<PlotType>();
            foreach (PlotType type in allPlotTypes)
            {
                // Legacy plots - should no longer be used
                if ((type == PlotType.Depth) ||
                    (type == PlotType.Geothermometer))
                {
                    continue;
                }

                if (!Core.Licensing.Instance.ChemistryFeatureAvailable() && type.IsChemical())
                {
                    continue;
                }

                plotTypes.Add(type);
            }

            return plotTypes;
        }

        /// <summary>
        /// Validates that the plot matches the product edition.
        /// </summary>
        /// <param name="plot">The plot to validate.</param>
        /// <exception cref="Exception">If the plot does not match the product edition.</exception>
        public static void ValidatePlotSettings(Plot plot)
        {
            if (Core.Licensing.Instance.ChemistryFeatureAvailable())
            {
                // All features available so we don't need to validate
                return;
            }


            if (plot.PlotType.IsChemical())
            {
                throw new InvalidEditionException("Plot collection contains chemical plot.");
            }

            if (plot.DataSettings.DataSource != PlotDataSource.Query)
            {
                throw new InvalidEditionException("Plot collection contains plot with chemical data source.");
            }
        }

        /// <summary>
        /// Checks if the point is inside a sample and if so selects that sample.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="addToSelection">If true, this method will add the sample at these coordinates to the existing selection of samples.</param>
        public void SelectSampleAtCoordinate(int x, int y, bool addToSelection = false)
        {
            foreach (var rect in m_sampleIndex.Keys)
            {
                if (rect.Contains(x, y))
                {
                    if (addToSelection)
                    {
                        ChemistryServices.Samples.SelectSamples(new[] { ChemistryServices.Samples.GetSample(m_sampleIndex[rect]) });
                    }
                    else
                    {
                        ChemistryServices.Samples.ReplaceSampleSelection(ChemistryServices.Samples.GetSample(m_sampleIndex[rect]));
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Toggles the label attached to the point at cursor.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public void ToggleLabelAtCoordinate(int x, int y)
        {
            if (!SupportsLabels)
            {
                // Labels not supported
                return;
            }

            foreach (var rect in m_pointLocations.Keys)
            {
                if (rect.Contains(x, y))
                {
                    if (Labels.Points.Contains(m_pointLocations[rect]))
                    {
                        Labels.Points.Remove(m_pointLocations[rect]);
                    }
                    else
                    {
                        Labels.Points.Add(m_pointLocations[rect]);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Selects all samples within the selected area.
        /// </summary>
        /// <param name="selectedArea">The area selected by the user.</param>
        public void SelectSamplesInArea(RectangleF selectedArea)
        {
            var sampleToSelect = new List<ISample>();
            foreach (var plotPointRegion in m_sampleIndex.Keys)
            {
                var x = Convert.ToInt32((plotPointRegion.Left + plotPointRegion.Right) / 2);
                var y = Convert.ToInt32((plotPointRegion.Top + plotPointRegion.Bottom) / 2);

                if (selectedArea.Contains(x, y))
                {
                    sampleToSelect.Add(ChemistryServices.Samples.GetSample(m_sampleIndex[plotPointRegion]));
                }
            }

            ChemistryServices.Samples.ReplaceSampleSelection(sampleToSelect);
        }


        /// <summary>
        /// Gets or sets the title of the plot.
        /// </summary>
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(m_title))
                {
                    m_title = Name;
                }

                return m_title;
            }

            set { m_title = value; }
        }

        /// <summary>
        /// Returns the effective plot title.
        /// </summary>
        /// <returns>If the plot is set to use an automatic title then it is generated, otherwise the user specified title is returned.</returns>
        public string GetEffectiveTitle()
        {
            if (Settings.AutoTitle)
            {
                return GenerateTitle();
            }

            return Title;
        }

        /// <summary>
        /// Generates the automatic title for the plot.
        /// </summary>
        /// <returns>The automatic title for the plot.</returns>
        protected abstract string GenerateTitle();

        /// <summary>
        /// Used by plot types that need axes and unit settings
        /// </summary>
        /// <returns>A dictionary that relates axis numbers to a list containing a list of axis units. Axis units are presented as the set of strings in the UI and cannot be subsequently mapped to actual units.</returns>
        public virtual Dictionary<string, List<string>> GetAxesOptions()
        {
            return null;
        }

        /// <summary>
        /// Returns the data source name for deriving the effective title
        /// </summary>
        /// <returns>Data source name.</returns>
        protected string GetDataSourceName()
        {
            try
            {
                if (DataSettings.DataSource == PlotDataSource.ActiveSampleSet)
                {
                    return ((IGroupedItem)ChemistryServices.Samples.ActiveSampleSet).Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.StationGroup)
                {
                    return BaseServices.Stations.GetStationGroupById(DataSettings.StationGroupId)?.Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.ActiveSamples)
                {
                    return Resources.ActiveSamples;
                }
                else if (DataSettings.DataSource == PlotDataSource.ActiveStation)
                {
                    return BaseServices.Stations.ActiveStation.Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.SampleSet)
                {
                    return ChemistryServices.Samples.GetSampleSet(DataSettings.SampleSetId)?.Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.Station)
                {
                    return BaseServices.Stations.GetStationById(DataSettings.StationId, true)?.Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.Sample)
                {
                    return ChemistryServices.Samples.GetSample(DataSettings.SampleId)?.Name;
                }
                else if (DataSettings.DataSource == PlotDataSource.Symbol)
                {
                    return ChemicalServices.Symbols.GetSymbol(DataSettings.SymbolId)?.Label;
                }
                else
                {
                    return BaseServices.Queries.GetQuery(DataSettings.QueryId)?.Name;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Failed to retrieve name of data source for plot.");
                return string.Empty;
            }
        }

        /// <summary>
        /// Draws a symbol centered on the given position.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        /// <param name="x">X position on the graphics surface.</param>
        /// <param name="y">Y position on the graphics surface.</param>
        /// <param name="symbol">The symbol to draw.</param>
        protected void DrawSymbol(Graphics g, float x, float y, Symbol symbol)
        {
            g.DrawImage(symbol.GetImage(), x - (symbol.Size / 2f), y - (symbol.Size / 2f));
        }

        /// <summary>
        /// Renders the plot at the specified size.
        /// </summary>
        /// <param name="width">Width of the bitmap to draw.</param>
        /// <param name="height">Height of the bitmap to draw.</param>
        /// <returns>Bitmap of the graph in the size specified.</returns>
        public Image CachedDraw(int width, int height)
        {
            // The cache hit compares the requested size, the serialized plot settings and the
            // plotted points. The image is kept per plot instance.
            var settingsString = GetSettingsString() + string.Join("|", Series.SelectMany(s => s.Points).Select(p => p.HashKey));
            if ((m_cachedSize.Width == width) && (m_cachedSize.Height == height) && (m_cachedImage != null) && (m_cachedSettings == settingsString))
            {
                return m_cachedImage;
            }

            // A new bitmap replaces the cached one on every size change; the previous bitmap is
            // not disposed here.
            m_cachedImage = new Bitmap(width, height);
            using (var g = Graphics.FromImage(m_cachedImage))
            {
                Draw(g, new Rectangle(0, 0, width, height));
            }
            m_cachedSize = new Size(width, height);
            m_cachedSettings = settingsString;

            return m_cachedImage;
        }

        /// <summary>
        /// Draws the plot on the provided graphics.
        /// </summary>
        /// <param name="g">The graphics to draw the plot on.</param>
        /// <param name="boundary">The boundary in which the plot should be drawn.</param>
        public void Draw(Graphics g, RectangleF boundary)
        {
            try
            {
                // Drawing a line on the edge of the allocated rectangle generates an error. Reducing the size by 1 solves
                // this problem
                boundary = new RectangleF(boundary.X, boundary.Y, boundary.Width - 1, boundary.Height - 1);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillRectangle(new SolidBrush(Settings.BackgroundColor), boundary);

                // Per-draw state is reset before anything is drawn, so hit boxes and deferred
                // symbols always describe the latest rendering only.
                m_effectivePlotTop = 0;
                // Hit boxes are rebuilt during DrawPlot, so sample selection and label toggling
                // only work against the last drawn layout.
                m_sampleIndex.Clear();
                m_pointLocations.Clear();
                m_cachedSymbols.Clear();
                string title = GetEffectiveTitle();

                var titleArea = new RectangleF(0, 0, 0, 0);
                if (Settings.ShowTitle)
                {
                    // The height is truncated to whole pixels before padding is added, so a
                    // 23.7-pixel title with padding 5 reserves 28 pixels.
                    var titleHeight = (int)g.MeasureString(title, Settings.TitleFont).Height;
                    titleArea = new RectangleF(boundary.Left, boundary.Top, boundary.Width, titleHeight + Settings.Padding);
                }
                else
                {
                    titleArea = new RectangleF(boundary.Left, boundary.Top, boundary.Width, 0);
                }

                var legendSize = new Size(0, 0);
                var legendArea = new RectangleF(0, 0, 0, 0);
                if (Settings.ShowLegend)
                {
                    legendSize = GetLegendSize(g);
                    if (Settings.LegendLocation.IsHorizontal())
                    {
                        // Horizontal legends (left or right) take the legend width plus padding on
                        // both sides and the full height under the title.
                        legendArea = new RectangleF(boundary.Left, boundary.Top + titleArea.Bottom, legendSize.Width + (Settings.Padding * 2), boundary.Height - titleArea.Height);                        
                    }
                    else if (Settings.LegendLocation.IsVertical())
                    {
                        // Vertical legends (top or bottom) take the full width and the legend
                        // height plus padding on both sides.
                        legendArea = new RectangleF(boundary.Left, boundary.Top + titleArea.Bottom, boundary.Width,  legendSize.Height + (Settings.Padding * 2));                        
                    }
                    
                }

                float boundedWidth = boundary.Width;
                float boundedHeight = boundary.Height - titleArea.Height;
                // The legend space is subtracted even when ShowLegend is false, but then
                // legendArea is empty so nothing is removed.
                if (Settings.LegendLocation.IsHorizontal())
                {
                    boundedWidth -= legendArea.Width;
                }
                else if (Settings.LegendLocation.IsVertical())
                {
                    boundedHeight -= legendArea.Height;
                }

                // Square sizing uses the smaller bound for both sides; for example 600 wide by 400
                // high becomes 400 by 400.
                if ((Settings.SizingMode == SizingMode.Square) || (PlotTypeExtensions.SquareSizingOnly(PlotType)))
                {
                    float maxBound = boundedWidth;
                    if (boundedWidth > boundedHeight)
                    {
                        maxBound = boundedHeight;
                    }

                    boundedWidth = maxBound;
                    boundedHeight = maxBound;
                }

                // Plot rendering area excluding padding.
                m_plotArea = new RectangleF(
                    boundary.Left + ((boundary.Width - boundedWidth) / 2) + Settings.Padding,
                    titleArea.Bottom + Settings.Padding + ((boundary.Height - titleArea.Height - boundedHeight) / 2),
                    boundedWidth - (Settings.Padding * 2),
                    boundedHeight - (Settings.Padding * 2));

                // In square mode the title follows the plot width and the whole block of title,
                // plot and vertical legend is centred vertically.
                if ((Settings.SizingMode == SizingMode.Square) || (PlotTypeExtensions.SquareSizingOnly(PlotType)))
                {
                    titleArea.Width = m_plotArea.Width;
                    titleArea.X = m_plotArea.X;
                    float combinedHeight = m_plotArea.Height + titleArea.Height + Settings.Padding;
                    if (Settings.LegendLocation.IsVertical() && Settings.ShowLegend)
                    {
                        combinedHeight += legendArea.Height;
                    }

                    titleArea.Y = boundary.Y + ((boundary.Height - combinedHeight) / 2);
                }
                else
                {
                    titleArea.Width = boundary.Width;
                    titleArea.X = boundary.X;
                    titleArea.Y = boundary.Y;
                }

                // Shifting the plot by half the legend width and placing the legend beside it
                // keeps the pair roughly centred in the boundary.
                if (Settings.LegendLocation == LegendLocation.Left)
                {
                    // Adjust the plot for the possibility that text will stick beyond the edge of the legend box.
                    m_plotArea.X += legendArea.Width / 2;
                    legendArea.X = m_plotArea.X - legendArea.Width;
                }
                else if (Settings.LegendLocation == LegendLocation.Right)
                {
                    // Adjust the plot for the possibility that text will stick beyond the edge of the legend box.
                    m_plotArea.X -= legendArea.Width / 2;
                    legendArea.X = m_plotArea.Right;
                }
                else if (Settings.LegendLocation == LegendLocation.Top)
                {
                    legendArea.Y = titleArea.Bottom;
                    // With a top legend the plot starts right below the legend, so the padding
                    // added to Y earlier is replaced.
                    m_plotArea.Y = legendArea.Bottom;
                }
                else if (Settings.LegendLocation == LegendLocation.Bottom)
                {
                    m_plotArea.Y = titleArea.Bottom + Settings.Padding;
                    legendArea.Y = m_plotArea.Bottom;
                }

                // A boundary too small for title, legend and padding gives a zero or negative
                // area, and then nothing of the plot itself is drawn.
                if ((m_plotArea.Width > 0) && (m_plotArea.Height > 0))
                {
                    // Mismatched axis units leave the plot area blank; ValidateAxisUnits reports
                    // the reason through the problem reporter.
                    if (ValidateAxisUnits())
                    {
                        DrawPlot(g, m_plotArea);
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(Settings.BackgroundColor), m_plotArea);
                    }

                    // Selected symbols are drawn after the whole plot so they stay on top of later
                    // points and lines.
                    DrawCachedSymbols(g);
                }

                if (Settings.ShowTitle)
                {
                    var extents = GetHorizontalTitleExtents();
                    DrawTitle(g, new RectangleF(extents.X, titleArea.Y, extents.Y - extents.X, titleArea.Height), title);
                }

                var locationX = 0f;
                var locationY = 0f;
                if (Settings.ShowLegend)
                {
                    // The legend box is now reduced to its measured size, inset by the padding
                    // from the space reserved earlier.
                    legendArea = new RectangleF(legendArea.X + Settings.Padding, legendArea.Top + Settings.Padding, legendSize.Width, legendSize.Height);
                    if (Settings.LegendLocation.IsHorizontal())
                    {
                        // Ensure that extra space is at the bottom of the plot instead of being squeezed between top of the plot and the annotations.
                        if (m_effectivePlotTop > 0)
                        {
                            legendArea.Y = m_effectivePlotTop;
                        }
                    }
                    else if (Settings.LegendLocation.IsVertical())
                    {
                        legendArea.X = m_plotArea.X;
                    }
                    else
                    {
                        // Floating legend positions are percentages of the plot area; at 50 and 50
                        // with TopLeft anchor the legend's corner sits at the plot centre.
                        locationX = Convert.ToSingle(m_plotArea.Width) * (Settings.LegendHorizontalPosition / 100) + m_plotArea.X;
                        locationY = Convert.ToSingle(m_plotArea.Height) * (Settings.LegendVerticalPosition / 100) + m_plotArea.Y;
                        if (Settings.LegendAnchor == AnchorPoint.TopLeft)
                        {
                            legendArea.X = locationX;
                            legendArea.Y = locationY;
                        }
                        else if (Settings.LegendAnchor == AnchorPoint.TopRight)
                        {
                            legendArea.X = locationX - legendArea.Width;
                            legendArea.Y = locationY;
                        }
                        else if (Settings.LegendAnchor == AnchorPoint.BottomLeft)
                        {
                            legendArea.X = locationX;
                            legendArea.Y = locationY - legendArea.Height;
                        }
                        else if (Settings.LegendAnchor == AnchorPoint.BottomRight)
                        {
                            legendArea.X = locationX - legendArea.Width;
                            legendArea.Y = locationY - legendArea.Height;
                        }
                        else
                        {
                            // AnchorPoint.Center
                            legendArea.X = locationX - (legendSize.Width / 2f);
                            legendArea.Y = locationY - (legendSize.Height / 2f);
                        }
                    }

                    // Draw the legend.
                    DrawLegend(g, legendArea);
                    // Create draggable legend element
                    if (Settings.LegendLocation == LegendLocation.Floating)
                    {
                        // The legend element is created once and then only its bounds are updated,
                        // so drag state kept in it survives redraws.
                        if (!_draggableElements.ContainsKey("Legend"))
                            _draggableElements.Add("Legend", new LegendElement(Settings,new RectangleF(legendArea.Location, legendSize), m_plotArea));
                        
                        _draggableElements["Legend"].Bounds = new RectangleF(legendArea.Location, legendSize);
                    }
                    else if (_draggableElements.ContainsKey("Legend"))
                        _draggableElements.Remove("Legend");
                }

                // Always do this after after drawing the legend, so that the title and box are drawn over top of any legend that may have spilled over.
                DrawAnnotations(g);

                // Highlights are drawn last so they cover the legend and annotations they mark.
                foreach (var draggableElement in _draggableElements.Values)
                {
                    if (draggableElement.Highlighted)
                    {
                        g.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.LightBlue)), draggableElement.Bounds);
                        g.DrawRectangle(Pens.LightBlue, draggableElement.Bounds);
                    }
                }
                    
            }
            finally
            {
                // The watermark is drawn in finally, so a trial copy shows it even when drawing
                // the plot throws.
                DrawWaterMark(g, m_plotArea);
            }
        }

        private void DrawWaterMark(Graphics g, RectangleF plotArea)
        {

            // Only demo licences get a watermark.
            if (!Core.Licensing.Instance.IsDemo())
            {
                return;
            }
            var font = new Font(SystemFonts.DialogFont, FontStyle.Bold);

            string text = Resources.TrialWatermark;
            
            // The watermark font shrinks from 500 to 10 points until the text fits the plot width;
            // if none fits, the original dialog font is used.
            var adjustedfont = GetAdjustedFont(g, text, font, plotArea.Width, 500, 10, false);
            var point = new PointF() { X = (plotArea.Width / 2) + plotArea.X, Y = (plotArea.Height / 2) + plotArea.Y };
            var brush = new SolidBrush(Color.FromArgb(160, Color.Black));
            // The text is centred on the plot area and rotated by -30 degrees.
            g.DrawText(text, adjustedfont, brush, point, ContentAlignment.MiddleCenter, -30f);
        }

        private Font GetAdjustedFont(Graphics g, string graphicString, Font originalFont, float containerWidth, int maxFontSize, int minFontSize, bool smallestOnFail)
        {
            Font testFont = null;
            // Sizes are tried from largest down, so the first fit is the largest font that fits.
            for (int adjustedSize = maxFontSize; adjustedSize >= minFontSize; adjustedSize--)
            {
                testFont = new Font(originalFont.Name, adjustedSize, originalFont.Style);

                // Test the string with the new size
                SizeF adjustedSizeNew = g.MeasureString(graphicString, testFont);

                // The measured width is rounded before the comparison, and the fit must be
                // strictly narrower than the container.
                if (containerWidth > Convert.ToInt32(adjustedSizeNew.Width))
                {
                    // Good font, return it
                    return testFont;
                }
            }

            // If you get here there was no fontsize that worked
            if (smallestOnFail)
            {
                return testFont;
            }
            return originalFont;
        }

        /// <summary>
        /// Performs validation of units used by parameters assigned to axes on the plot. Checks that all parameters reporting units have a unit that is within the category of the axis they are assigned to.
        /// </summary>
        /// <returns>True if all units are compatible or units were not used.</returns>
        protected virtual bool ValidateAxisUnits()
        {
            // Iterate over all parameters to check that all units for all samples for all parameters of each axis and each parameter are within the same category.
            foreach (PlotParameter plotParameter in DataSettings.Parameters)
            {
                // Parameters whose axis the style does not know are not checked.
                var axis = Settings.GetAxis(plotParameter.Axis);
                if (axis != null)
                {
                    foreach (IParameter parameter in plotParameter.Parameters)
                    {
                        // A unitless axis accepts only unitless parameters; the first parameter
                        // with a unit fails the whole check.
                        if (axis.Unit == null)
                        {
                            if (parameter.Unit == null)
                            {
                                continue;
                            }

                            string msgMismatch = string.Format(Resources.PlotUnitlessAxisMismatch, parameter.Name, parameter.Unit.Name);
                            ReportError(msgMismatch);
                            return false;
                        }

                        var category = GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(axis.Unit.CategoryId).Name;
                        // An axis with a unit rejects unitless parameters.
                        if (parameter.Unit == null)
                        {
                            string msgUnitLess = string.Format(Resources.PlotAxisUnitlessParameterMismatch, parameter.Name, category);
                            ReportError(msgUnitLess);
                            return false;
                        }

                        // Units only need to share a category with the axis, not be the same unit,
                        // because the comparison is by category id.
                        if (parameter.Unit.CategoryId != axis.Unit.CategoryId)
                        {
                            var paramUnitCategory = GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(parameter.Unit.CategoryId).Name;
                            var msgMismatch = string.Format(Resources.PlotAxisMismatch, parameter.Name, paramUnitCategory, category);
                            ReportError(msgMismatch);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Draws a point on the provided graphics and generates an entry to the sample index.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        /// <param name="x">X position on the graphics surface.</param>
        /// <param name="y">Y position on the graphics surface.</param>
        /// <param name="plotBorder">The area of the plot, points outside this area will be ignored.</param>
        /// <param name="series">Data series to determine the symbol to draw.</param>
        /// <param name="point">The point being plotted.</param>
        /// <param name="alternateSize">Size of the symbol if symbols are used.</param>
        protected virtual void DrawPoint(Graphics g, float x, float y, RectangleF plotBorder, PlotSeries series, PlotPoint point, int? alternateSize = null)
        {
            // The label hit box is added before the bounds check, so points outside the plot area
            // can still have labels toggled.
            AddPointHitBox(x, y, point.HashKey);
            DrawPoint(g, x, y, point.SampleId, plotBorder, series, point.NonDetect, alternateSize);
        }

        protected virtual void DrawPoint(Graphics g, float x, float y, int sampleId, RectangleF plotBorder, PlotSeries series, bool nonDetect, int? alternateSize = null)
        {
            // Points outside the plot border are neither drawn nor selectable; points on the
            // border itself are kept.
            if ((x < plotBorder.Left) || (x > plotBorder.Right) || (y < plotBorder.Top) || (y > plotBorder.Bottom))
            {
                return;
            }

            // Sample ids below 1 mark points with no sample and get no selection hit box.
            if (sampleId > 0)
            {
                AddSampleHitBox(x, y, sampleId);
            }

            // A point with no series is drawn as a fixed red dot 6 pixels wide.
            if (series == null)
            {
                g.FillEllipse(Brushes.Red, (int)x - 3, (int)y - 3, 6, 6);
                return;
            }

            if (series.Symbol == null)
            {
                var brush = new SolidBrush(series.Color);
                g.FillEllipse(brush, (int)x - 3, (int)y - 3, 6, 6);
                return;
            }

            // The shared symbol is changed for this point only; the finally block restores size
            // and fill so other points of the series are unaffected.
            var originalSize = series.Symbol.Size;
            var originalColor = series.Symbol.FillColor;
            try
            {
                // modify the symbol for non-detect
                if (alternateSize != null)
                {
                    series.Symbol.Size = alternateSize.Value;
                }
                else if (nonDetect)
                {
                    var rendering = ChemicalServices.Samples.GetNonDetectSettings().Rendering;
                    if (rendering == NonDetectRendering.HalfSize)
                    {
                        // Integer division halves the size downward, so a size of 7 becomes 3.
                        series.Symbol.Size = series.Symbol.Size / 2;
                    }
                    else if (rendering == NonDetectRendering.NoFill)
                    {
                        series.Symbol.FillColor = Color.Transparent;
                    }
                }

                float offset = (float)series.Symbol.Size / 2;
                // Selected samples are queued for drawing after the plot rather than drawn now,
                // and are offset by the selected image's own width since it may differ from the
                // symbol size.
                if (HighlightActiveSymbols && ChemistryServices.Samples.IsSampleSelected(sampleId))
                {
                    offset = (float)series.Symbol.GetSelectedImage().Width / 2;
                    m_cachedSymbols.Add(new CachedSymbol(series.Symbol.GetSelectedImage(), x - offset, y - offset));
                }
                else
                {
                    g.DrawImage(series.Symbol.GetImage(), x - offset, y - offset);
                }
            }
            finally
            {
                series.Symbol.Size = originalSize;
                series.Symbol.FillColor = originalColor;
            }
        }

        private void DrawCachedSymbols(Graphics g)
        {
            foreach (var cachedSymbol in m_cachedSymbols)
            {
                g.DrawImage(cachedSymbol.Image, cachedSymbol.X, cachedSymbol.Y);
            }
        }

        /// <summary>
        /// Adds a data parameter to a plot for a specified index, and includes multiple parameters for an axes if longer than 1.
        /// </summary>
        /// <param name="parameterIndex">Index of the parameter on the plot.</param>
        /// <param name="parameters">Parameters used for this axis.</param>
        /// <param name="axis">The axis to which the created parameter is assigned.</param>
        protected void AddPlotParameter(int parameterIndex, List<IParameter> parameters, string axis)
        {
            // The parameter list grows as needed so the index is valid; filler entries take the
            // same axis name.
            while (DataSettings.Parameters.Count <= parameterIndex)
            {
                DataSettings.Parameters.Add(new PlotParameter(axis));
            }

            DataSettings.Parameters[parameterIndex].Axis = axis;
            var parameterText = string.Empty;
            // Null parameters are skipped, and the label joins internal names with "+", for
            // example "Ca+Mg".
            foreach (var parameter in parameters)
            {
                if (parameter != null)
                {
                    // Parameters are appended to any already on this entry, not replacing them.
                    DataSettings.Parameters[parameterIndex].Parameters.Add(parameter);
                    if (!string.IsNullOrWhiteSpace(parameterText))
                    {
                        parameterText += "+";
                    }

                    parameterText += parameter.InternalName;
                }
            }

            DataSettings.Parameters[parameterIndex].Parameter = parameterText;
            DataSettings.Parameters[parameterIndex].Label = parameterText;
        }

        /// <summary>
        /// Automatically sizes axes based on raw data.
        /// Does nothing by default.
        /// </summary>
        public virtual void AutoSizeAxes()
        {
            // Default nothing
        }

        /// <summary>
        /// When overriden exposes additional plot options
        /// </summary>
        /// <returns>A control showing additional plot options, if any, to display in plot settings</returns>
        public virtual CustomSettingsControl GetCustomControl()
        {
            return null;
        }

        /// <summary>
        /// Gets the default control for rearranging parameters in plot settings
        /// </summary>
        /// <returns>A control for moving plot parameters between axes when exposed by a given plot type in plot settings</returns>
        public virtual ParameterControl GetParameterControl()
        {
            return new DefaultParameterControl();
        }

        /// <summary>
        /// For plot types that expose axes this method must returns the minimum number of parameters that can be mapped to these axes
        /// </summary>
        public virtual int MinimumNumberOfParameters => 2;

        /// <summary>
        /// For plot types that expose axes this method must returns the maximum number of parameters that can be mapped to these axes
        /// </summary>
        public virtual int MaximumNumberOfParameters => 0;

        /// <summary>
        /// Gets the size of the legend for the plot.
        /// </summary>
        /// <param name="g"> Graphics handle. </param>
        /// <returns> Size of the legend as rendered on the graphics surface. </returns>
        protected virtual Size GetLegendSize(Graphics g)
        {
            if (Settings.ShowLegend == false)
            {
                return new Size(0, 0);
            }

            return LegendRenderer.MeasureSize(g, this, out _, out _);
        }

        /// <summary>
        /// Draws the legend for the plot.
        /// </summary>
        /// <param name="g">The graphics to draw the legend on.</param>
        /// <param name="boundary">The boundary of the legend.</param>
        public virtual void DrawLegend(Graphics g, RectangleF boundary)
        {
            LegendRenderer.Draw(g, this, boundary);
        }

        /// <summary>
        /// Gets the standards for drawing the horizontal title.
        /// </summary>
        /// <returns> X Point1 = beginning of title drawn horizontally, Y Point 2 = end of title drawn horizontally. </returns>
        protected virtual PointF GetHorizontalTitleExtents()
        {
            return new PointF(m_plotArea.Left, m_plotArea.Right);
        }

        private void DrawTitle(Graphics g, RectangleF boundary, string titleText)
        {
            float verticalAdjustment = boundary.Top + Settings.Padding;

            if (Settings.TitleAlignment == StringAlignment.Near)
            {
                g.DrawText(
                    titleText,
                    Settings.TitleFont,
                    new SolidBrush(Settings.TitleColor),
                    boundary.Left + Settings.Padding,
                    verticalAdjustment,
                    ContentAlignment.TopLeft);
            }
            else if (Settings.TitleAlignment == StringAlignment.Far)
            {
                g.DrawText(
                   titleText,
                   Settings.TitleFont,
                   new SolidBrush(Settings.TitleColor),
                   boundary.Right - Settings.Padding,
                   verticalAdjustment,
                   ContentAlignment.TopRight);
            }
            else
            {
                // Centred titles use the middle of the given extents, which by default are the
                // plot area's left and right edges.
                var horizontalAdjustment = ((boundary.Right - boundary.Left) / 2) + boundary.Left;
                g.DrawText(
                    titleText,
                    Settings.TitleFont,
                    new SolidBrush(Settings.TitleColor),
                    horizontalAdjustment,
                    verticalAdjustment,
                    ContentAlignment.TopCenter);
            }
        }

        private void DrawAnnotations(Graphics g)
        {
            var backgroundBrush = new SolidBrush(Settings.AnnotationBoxColor);
            var textBrush = new SolidBrush(Settings.AnnotationTextColor);
            foreach (var annotation in Annotations)
            {
                // Annotation positions are fractions of the plot area while their size is in
                // pixels, so annotations move with the plot but do not scale.
                var boundary = new Rectangle(
                    (int)((annotation.Position.X * m_plotArea.Width) + m_plotArea.X),
                    (int)((annotation.Position.Y * m_plotArea.Height) + m_plotArea.Y),
                    (int)annotation.Size.Width,
                    (int)annotation.Size.Height);

                if (Settings.ShowAnnotationBox)
                {
                    g.FillRectangle(backgroundBrush, boundary);
                    g.DrawRectangle(Pens.Black, boundary);
                }

                g.DrawString(annotation.Text, Settings.AnnotationFont, textBrush, boundary);
                // The selected annotation gets corner handles of 6 pixels, matching the 5-pixel
                // grab distance in GetResizeArea.
                if (annotation == SelectedAnnotation)
                {
                    g.FillEllipse(Brushes.White, boundary.Left - 3, boundary.Top - 3, 6, 6);
                    g.DrawEllipse(Pens.Black, boundary.Left - 3, boundary.Top - 3, 6, 6);
                    g.FillEllipse(Brushes.White, boundary.Left - 3, boundary.Bottom - 3, 6, 6);
                    g.DrawEllipse(Pens.Black, boundary.Left - 3, boundary.Bottom - 3, 6, 6);
                    g.FillEllipse(Brushes.White, boundary.Right - 3, boundary.Top - 3, 6, 6);
                    g.DrawEllipse(Pens.Black, boundary.Right - 3, boundary.Top - 3, 6, 6);
                    g.FillEllipse(Brushes.White, boundary.Right - 3, boundary.Bottom - 3, 6, 6);
                    g.DrawEllipse(Pens.Black, boundary.Right - 3, boundary.Bottom - 3, 6, 6);
                }
            }
        }

        protected readonly int m_symbolSize = 3;
        protected RectangleF m_plotArea = new RectangleF(0, 0, 100, 100);

        /// <summary>
        /// Draws the bounds of an axis. Draws the minor and major bounds if the corresponding axes are set to visible.
        /// </summary>
        /// <param name="g">A graphics instance to draw on.</param>
        /// <param name="axis">The axis to draw the lines for.</param>
        /// <param name="area">The area which has the axis.</param>
        protected virtual void DrawVerticalGridLines(Graphics g, PlotAxis axis, RectangleF area)
        {
            if (axis.MinorGridLines.Show)
            {
                var minorPen = new Pen(axis.MinorGridLines.Color, axis.MinorGridLines.Thickness);
                minorPen.DashStyle = axis.MinorGridLines.Style;
                var minorPositions = axis.GetMinorMarks();
                float x = 0;
                foreach (AxisMark mark in minorPositions)
                {
                    x = (mark.Position * area.Width) + area.Left;
                    g.DrawLine(minorPen, x, area.Top, x, area.Bottom);
                }
            }

            if (axis.MajorGridLines.Show)
            {
                var majorPen = new Pen(axis.MajorGridLines.Color, axis.MajorGridLines.Thickness);
                majorPen.DashStyle = axis.MajorGridLines.Style;
                var majorPositions = axis.GetMajorMarks();
                float x = 0;
                foreach (AxisMark mark in majorPositions)
                {
                    x = (mark.Position * area.Width) + area.Left;
                    g.DrawLine(majorPen, x, area.Top, x, area.Bottom);
                }
            }
        }

        /// <summary>
        /// Draws the bounds of an axis. Draws the minor and major bounds if the corresponding axes are set to visible.
        /// </summary>
        /// <param name="g">A graphics instance to draw on.</param>
        /// <param name="axis">The axis to draw the lines for.</param>
        /// <param name="area">The area which has the axis.</param>
        protected virtual void DrawHorizontalGridLines(Graphics g, PlotAxis axis, RectangleF area)
        {
            // Minor horizontal grid lines are skipped on logarithmic axes.
            if (axis.MinorGridLines.Show && (!axis.Logarithmic))
            {
                var minorPen = new Pen(axis.MinorGridLines.Color, axis.MinorGridLines.Thickness);
                minorPen.DashStyle = axis.MinorGridLines.Style;
                var minorPositions = axis.GetMinorMarks();
                float y = 0;
                foreach (AxisMark mark in minorPositions)
                {
                    // Minor horizontal lines, like major lines, use 1 - position, measured from the
                    // bottom.
                    y = ((1 - mark.Position) * area.Height) + area.Top;
                    g.DrawLine(minorPen, area.Left, y, area.Right, y);
                }
            }

            if (axis.MajorGridLines.Show)
            {
                var majorPen = new Pen(axis.MajorGridLines.Color, axis.MajorGridLines.Thickness);
                majorPen.DashStyle = axis.MajorGridLines.Style;
                var majorPositions = axis.GetMajorMarks();
                float y = 0;
                foreach (AxisMark mark in majorPositions)
                {
                    // Positions count from the bottom, so a mark at 0.25 on a 400-pixel area lies
                    // 300 pixels below the top.
                    y = ((1 - mark.Position) * area.Height) + area.Top;
                    g.DrawLine(majorPen, area.Left, y, area.Right, y);
                }
            }
        }

        /// <summary>
        /// Converts a numeric value to screen coordinates.
        /// </summary>
        /// <param name="x">The X value to convert.</param>
        /// <param name="area">The area in which the plot is drawn.</param>
        /// <param name="axis">The X axis used to draw the plot.</param>
        /// <returns> The relative location on the X axis. </returns>
        public float XToScreen(float x, RectangleF area, PlotAxis axis)
        {
            if (axis.Logarithmic)
            {
                // Logarithmic scaling needs positive values and bounds; for Min 1 and Max 100, a
                // value of 10 falls at the middle of the width.
                return area.Left + (area.Width * Convert.ToSingle((Math.Log10(x) - Math.Log10(axis.Min)) / (Math.Log10(axis.Max) - Math.Log10(axis.Min))));
            }

            // Linear scaling: with Min 0, Max 10 and width 200, a value of 5 lands 100 pixels from
            // the left. Equal Min and Max divides by zero.
            return area.Left + ((area.Width / (axis.Max - axis.Min)) * (x - axis.Min));
        }

        /// <summary>
        /// Converts a numeric value to screen coordinates.
        /// </summary>
        /// <param name="y">The X value to convert.</param>
        /// <param name="area">The area in which the plot is drawn.</param>
        /// <param name="axis">The Y axis used to draw the plot.</param>
        /// <returns> The relative location on the Y axis. </returns>
        public float YToScreen(float y, RectangleF area, PlotAxis axis)
        {
            if (axis.Logarithmic)
            {
                // Zero and negative values cannot be placed on a log axis and are pinned to the
                // bottom edge.
                if (y <= 0)
                {
                    return area.Bottom;
                }

                return area.Bottom - (area.Height * Convert.ToSingle((Math.Log10(y) - Math.Log10(axis.Min)) / (Math.Log10(axis.Max) - Math.Log10(axis.Min))));
            }

            // Screen Y grows downward, so larger values are subtracted from the bottom; with Min
            // 0, Max 10 and height 200, a value of 5 is 100 pixels above the bottom.
            return area.Bottom - ((area.Height / (axis.Max - axis.Min)) * (y - axis.Min));
        }

        /// <summary>
        /// Adds a desciption of the plot elements based on screen coordinates.
        /// </summary>
        /// <param name="x">Screen x position of a point.</param>
        /// <param name="y">Screen y position of a point.</param>
        /// <param name="sampleId">The sample represented by the area in which this element was rendered.</param>
        protected void AddSampleHitBox(float x, float y, int sampleId)
        {
            if (sampleId < 1)
            {
                return;
            }

            // Hit boxes are 10 by 10 pixels centred on the point; a second point at exactly the
            // same spot keeps the first point's sample.
            var area = new RectangleF(x - 5, y - 5, 10, 10);
            if (!m_sampleIndex.ContainsKey(area))
            {
                m_sampleIndex.Add(area, sampleId);
            }
        }

        /// <summary>
        /// Adds a desciption of the plot elements based on screen coordinates.
        /// </summary>
        /// <param name="x">Screen x position of a point.</param>
        /// <param name="y">Screen y position of a point.</param>
        /// <param name="pointId">The id of the point represented by the area in which the label is to be rendered.</param>
        protected void AddPointHitBox(float x, float y, string pointId)
        {
            var area = new RectangleF(x - 5, y - 5, 10, 10);
            // Only the first point at a given screen spot gets a label hit box.
            if (!m_pointLocations.ContainsKey(area))
            {
                m_pointLocations.Add(area, pointId);
            }
        }

        /// <summary>
        /// Adds an annotation to the plot.
        /// </summary>
        /// <param name="value">Value of the annotation.</param>
        /// <param name="location">Location of the annotation.</param>
        public void AddAnnotation(string value, PointF location)
        {
            // The location is stored as a fraction of the plot area so the annotation follows the
            // plot when it is resized. A zero width or height plot area gives infinite or NaN
            // positions.
            var loc = new PointF(
                (location.X - m_plotArea.X) / m_plotArea.Width,
                (location.Y - m_plotArea.Y) / m_plotArea.Height);
            var annotation = new Annotation(value, loc, new SizeF(100, 40));
            Annotations.Add(annotation);
        }

        /// <summary>
        /// Gets the area where the provided location is within the annotation bounding box.
        /// </summary>
        /// <param name="location">The location to get resize info for.</param>
        /// <returns></returns>
        public ResizeArea GetResizeArea(PointF location)
        {
            if (SelectedAnnotation == null)
            {
                return ResizeArea.None;
            }

            var loc = new PointF(
                (SelectedAnnotation.Position.X * m_plotArea.Width) + m_plotArea.X,
                (SelectedAnnotation.Position.Y * m_plotArea.Height) + m_plotArea.Y);
            // Corners are tested before the inside, so a click within 5 pixels of a corner resizes
            // rather than moves.
            if (PointToPointDistance(location, loc) < 5f)
            {
                return ResizeArea.TopLeft;
            }

            if (PointToPointDistance(location, new PointF(loc.X + SelectedAnnotation.Size.Width, loc.Y)) < 5f)
            {
                return ResizeArea.TopRight;
            }

            if (PointToPointDistance(location, new PointF(loc.X + SelectedAnnotation.Size.Width, loc.Y + SelectedAnnotation.Size.Height)) < 5f)
            {
                return ResizeArea.BottomRight;
            }

            if (PointToPointDistance(location, new PointF(loc.X, loc.Y + SelectedAnnotation.Size.Height)) < 5f)
            {
                return ResizeArea.BottomLeft;
            }

            if (PointInAnnotation(location, SelectedAnnotation))
            {
                return ResizeArea.Center;
            }

            return ResizeArea.None;
        }

        /// <summary>
        /// Returns the distance between 2 points.
        /// </summary>
        /// <param name="point1">First point.</param>
        /// <param name="point2">Second point.</param>
        /// <returns> Distance between the 2 points. </returns>
        public double PointToPointDistance(PointF point1, PointF point2)
        {
            return Math.Sqrt(
                Math.Pow(point1.X - point2.X, 2)
                + Math.Pow(point1.Y - point2.Y, 2));
        }

        /// <summary>
        /// Selects an annotation at a given point.
        /// </summary>
        /// <param name="point">Point at which to select the annotation.</param>
        /// <returns>The selected annotation.</returns>
        public Annotation SelectAnnotationAtPoint(PointF point)
        {
            SelectedAnnotation = null;
            // The first annotation in list order that contains the point is selected; any earlier
            // selection is cleared even when none is hit.
            foreach (var annotation in Annotations)
            {
                if (PointInAnnotation(point, annotation))
                {
                    SelectedAnnotation = annotation;
                    break;
                }
            }

            return SelectedAnnotation;
        }

        /// <summary>
        /// Deselects the selected annotation.
        /// </summary>
        public void DeselectAnnotation()
        {
            SelectedAnnotation = null;
        }

        /// <summary>
        /// Determines if a given point is within the bounds of an annotation.
        /// </summary>
        /// <param name="point">Point to check.</param>
        /// <param name="annotation">Annotation to check.</param>
        /// <returns>True if the point is within the annotation bounds, otherwise false.</returns>
        public bool PointInAnnotation(PointF point, Annotation annotation)
        {
            // The test includes the edges, so a point on the border counts as inside.
            if (point.X >= (annotation.Position.X * m_plotArea.Width) + m_plotArea.X)
            {
                if (point.Y >= (annotation.Position.Y * m_plotArea.Height) + m_plotArea.Y)
                {
                    if (point.X <= (annotation.Position.X * m_plotArea.Width) + m_plotArea.X + annotation.Size.Width)
                    {
                        if (point.Y <= (annotation.Position.Y * m_plotArea.Height) + m_plotArea.Y + annotation.Size.Height)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets a new plot
        /// </summary>
        /// <param name="plotType">Type of the new plot.</param>
        /// <returns>A new plot of the correct type.</returns>
        public static Plot GetNew(PlotType plotType)
        {
            switch (plotType)
            {
                case PlotType.BoxAndWhisker:
                    return new BoxAndWhisker();
                case PlotType.Depth:
                    return new DepthPlot();
                case PlotType.DetectionSummary:
                    return new DetectionSummary();
                case PlotType.Durov:
                    return new Durov();
                case PlotType.Geothermometer:
                    return new Geothermometer();
                case PlotType.GiggenbachTernary:
                    return new GiggenbachTriangle();
                case PlotType.Histogram:
                    return new Histogram();
                case PlotType.LudwigLangelier:
                    return new LudwigLangelier();
                case PlotType.MeteoricWaterLine:
                    return new MeteoricWaterLine();
                case PlotType.Pie:
                    return new Pie();
                case PlotType.Piper:
                    return new Piper();
                case PlotType.Probability:
                    return new Probability();
                case PlotType.Quantile:
                    return new Quantile();
                case PlotType.Radial:
                    return new Radial();
                case PlotType.Scatter:
                    return new Scatter();
                case PlotType.Schoeller:
                    return new Schoeller();
                case PlotType.StackedBar:
                    return new StackedBars();
                case PlotType.Stiff:
                    return new Stiff();
                case PlotType.Ternary:
                    return new Ternary();
                case PlotType.TimeSeries:
                    return new TimeSeries();
                case PlotType.Wilcox:
                    return new Wilcox();
                default:
                    // Every plot type needs a case here; an unlisted type throws.
                    throw new InvalidOperationException($"Cannot get plot of type {plotType}");
            }
        }

        /// <summary>
        /// When overriden resets the parameter settings for the plot
        /// </summary>
        public virtual void ResetParameters()
        {
            // No default behavior
        }

        /// <summary>
        /// Reports an error related to the plot.
        /// </summary>
        /// <param name="message">The error message.</param>
        public void ReportError(string message)
        {
            if (ProblemReporter == null)
            {
                return;
            }

            // Messages are prefixed with the effective title so problems from several plots can be
            // told apart.
            ProblemReporter.ReportError(GetEffectiveTitle() + ": " + message);
        }

        /// <summary>
        /// Reports a warning related to the plot.
        /// </summary>
        /// <param name="message">Warning message.</param>
        public void ReportWarning(string message)
        {
            if (ProblemReporter == null)
            {
                return;
            }

            ProblemReporter.ReportWarning(GetEffectiveTitle() + ": " + message);
        }

        /// <summary>
        /// Clears errors related to the plot.
        /// </summary>
        public void ClearProblems()
        {
            if (ProblemReporter == null)
            {
                return;
            }

            ProblemReporter.ClearProblems();
        }

        /// <summary>
        /// Gets the default plot of a given type from the database.
        /// </summary>
        public static Plot GetDefault(PlotType plotType)
        {
            Plot plot = null;
            try
            {
                plot = PlotService.GetPlotDefault(plotType);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, $"Failed to retrieve the default settings for the plot type {Enum.GetName(typeof(PlotType), plotType)}({(int)plotType})");
            }

            // A missing or failed default falls back to a new plot of the type with built-in
            // settings.
            if (plot == null)
            {
                return GetNew(plotType);
            }

            return plot;
        }

        /// <summary>
        /// Create a clone of this plot.
        /// </summary>
        /// <returns>The created plot.</returns>
        public Plot Clone()
        {
            var plot = GetNew(PlotType);
            // Title is read through its getter, so an empty title copies as the plot name plus "
            // copy".
            plot.Title = Title + " copy";
            plot.DataSettings.CopyFrom(DataSettings);
            // The new plot's series are cleared and replaced by copies; the symbol objects
            // themselves are shared with the source plot, not duplicated.
            plot.Series.Clear();
            plot.Settings.CopyFrom(Settings);
            foreach (PlotSeries series in Series)
            {
                var copy = new PlotSeries(series.Title, series.Dimensions)
                {
                    Color = series.Color,
                    ShowLine = series.ShowLine,
                    Symbol = series.Symbol,
                };

                plot.Series.Add(copy);
            }

            foreach (var plotLine in Lines)
            {
                plot.Lines.Add(plotLine.Clone());
            }

            // Custom settings are set last because the setter deserializes them, which may depend
            // on the settings copied above.
            plot.CustomSettings = CustomSettings;

            return plot;
        }

        /// <summary>
        /// Serializes the Plot's current settings to a string
        /// </summary>
        /// <returns>String containing bookmark settings.</returns>
        public string GetSettingsString()
        {
            var settings = PlotSettings.FromPlot(this);
            return settings.Serialize();
        }

        /// <summary>
        /// Converts serialized plot settings back into a fully hydrated plot
        /// </summary> 
        /// <param name="settings">Json Encoded bookmark settings.</param> 
        /// <returns>Hydrated bookmarked plot</returns>
        public static Plot FromSettingsString(string settings)
        {
            var plotSettings = PlotSettings.Deserialize(settings);
            return plotSettings.ToPlot(true);
        }

        /// <summary>
        /// Gets the visible lines for the plot.
        /// </summary>
        /// <returns>A list containing the visible lines.</returns>
        public List<PlotLine> GetVisibleLines()
        {
            List<PlotLine> visibleLines = new List<PlotLine>();
            if (SupportsLines == false)
            {
                return visibleLines;
            }

            var removeLines = new List<PlotLine>();

            foreach (var line in Lines)
            {
                if (line.Visible)
                {
                    // A standard line whose Y at 0 is NaN has no standard value; it is hidden, and
                    // removed as well when the standard is marked missing.
                    if (line.Equation == LineEquation.Standard && float.IsNaN(line.EvaluateY(0)))
                    {
                        if (line.StandardMissing)
                        {
                            removeLines.Add(line);
                        }
                    }
                    else
                    {
                        visibleLines.Add(line);
                    }
                }
            }

            // Clean up lines that were hidden due to a standard value missing due to sample selection changes
            foreach (var line in removeLines)
            {
                Lines.Remove(line);
            }

            return visibleLines;
        }
        
        /// <summary>
        /// Run linear regression on the plot data for the given series.
        /// </summary>
        /// <param name="series">The series to run the line on.</param>
        /// <returns>The calculated regression.</returns>
        public LinearRegressionResult RunLinearRegression(PlotSeries series)
        {
            // The first two dimensions of each point are used as X and Y.
            var x = series.Points.Select(p => Convert.ToDouble(p[0])).ToList();
            var y = series.Points.Select(p => Convert.ToDouble(p[1])).ToList();
            return LinearRegressionTest.Run(x, y);
        }
    }
}
