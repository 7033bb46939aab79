using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Converters;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.MapManager
{
    //=================================================================================
    /// <summary>
    /// Represents a DotSpatial map feature layer to which station based features are added.
    /// </summary>
    //=================================================================================
    public abstract partial class ProjectLocationLayer : CalloutHost, IRampableSymbolLayer, ICalloutSource
    {
        /// <summary>
        /// Stores the features of the layer.
        /// </summary>
        private FeatureSet m_features;

        /// <summary>
        /// Gets and sets whether events relating to selection need to be ignored.
        /// </summary>
        public static bool IgnoreSelectionEvents;

        /// <summary>
        /// Gets the legend text used for this layer, defaults to the source query name.
        /// </summary>
        public abstract string DefaultLegendText
        {
            get;
        }

        /// <summary>
        /// Gets the data to be displayed on the map.
        /// </summary>
        /// <returns>The projected data.</returns>
        protected abstract DataTable GetProjectedData();

        /// <summary>
        /// Gets the data of the layer, these features are projected.
        /// </summary>
        public override FeatureSet Features
        {
            get
            {
                // The projection is assigned only when this set is created, so changing
                // ProjectProjection afterwards does not affect a layer that already exists.
                return this.m_features;
            }
        }

        /// <summary>
        /// Gets the raw, unprojected data of the layer.
        /// </summary>
        public IFeatureSet FeatureData
        {
            get
            {
                return this.m_layer.DataSet;
            }
        }

        /// <summary>
        /// Gets and sets the X offset for the layer in pixels.
        /// </summary>
        public int XOffset { get; set; }

        /// <summary>
        /// Gets and sets the Y offset for the layer in pixels.
        /// </summary>
        public int YOffset { get; set; }

        /// <summary>
        /// Gets and sets the method that should be used to aggregate the samples.
        /// </summary>
        public SampleAggregation AggregateMethod { get; set; }

        /// <summary>
        /// Gets and sets which parameter to use for calculations in <see cref="AggregateMethod"/> and <see cref="SymbolType"/>.
        /// </summary>
        public IParameter AggregateParameter { get; set; }

        /// <summary>
        /// Gets and sets the symbol type of this layer.
        /// </summary>
        public SymbolType SymbolType { get; set; }

        /// <summary>
        /// Gets and sets whether every station has to have the same symbol or whether the symbol should calculated according to the data.
        /// </summary>
        public bool UniformSymbols { get; set; } = true;

        /// <summary>
        /// Gets and set whether the layer is visible.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Gets and sets whether selecting a samples needs to highlight a station or note.
        /// </summary>
        public bool AllowStationHighlight { get; set; }

        /// <summary>
        /// Gets and set whether selecting a station needs to highlight parameters or not, is only used when the sample aggregation is to some value other than <see cref="SampleAggregation.AllSamples"/>.
        /// </summary>
        public bool AllowSampleHighlight { get; set; } = true;

        /// <summary>
        /// Gets and sets whether the plots shown on this layer need to be scaled using their global values, instead of the plot values of the current station.
        /// </summary>
        public bool ApplyGlobalPlotExtents { get; set; } = true;

        /// <summary>
        /// Gets and sets the projection of the current project.
        /// </summary>
        public static DotSpatial.Projections.ProjectionInfo ProjectProjection { get; set; }

        /// <summary>
        /// Gets and sets a mapping of parameters that are shown on the callouts to units.
        /// </summary>
        public Dictionary<IParameter, IUnitItem> AdditionalParameters { get; set; } = new Dictionary<IParameter, IUnitItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectLocationLayer"/> class.
        /// </summary>
        /// <param name="map">The map to add the layer to.</param>
        /// <param name="problemReporter">The problem reporter.</param>
        public ProjectLocationLayer(Map map, IProblemReporter problemReporter)
            : base(map)
        {
            this.m_problemReporter = problemReporter;

            // create a new featureset with the background projection as the layer projection
            this.m_features = new FeatureSet(FeatureType.Point);
            // ProjectProjection must be set before any layer is constructed, otherwise the feature
            // set has no projection.
            this.m_features.Projection = ProjectLocationLayer.ProjectProjection;

            // add the featureset to the map, DotSpatial should make sure it is projected as needed
            this.m_layer = map.Layers.Add(this.m_features);

            // select the station of the selected sample, or select the sample(s) of the selected station
            ((ISelectable)this.m_layer).SelectionChanged += (s, e) =>
            {
                // skip unwanted events to prevent infinite loops
                if (IgnoreSelectionEvents)
                {
                    // This static flag is shared across all layers, so one layer's sync suppresses
                    // the selection events of every other layer.
                    return;
                }

                try
                {
                    if (this.AllowStationHighlight)
                    {
                        // ignore events in this method, as we are not changing the selection, and whoever changed the selection actually called this method to sync the selection
                        ProjectLocationLayer.IgnoreSelectionEvents = true;

                        int id = -1;

                        // in theory multiple can be selected, but we use only one to center the map
                        foreach (DataRow row in this.m_features.DataTable.Rows)
                        {
                            // When several stations are selected, the last one in row order wins.
                            if (this.m_layer.DrawnStates[this.m_features.FeatureLookup[row].Fid].Selected)
                            {
                                id = Convert.ToInt32(row["Id"]);
                            }
                        }

                        // Ids that are zero or below mean nothing was selected, so no active
                        // station is set.
                        if (id > 0)
                        {
                            BaseServices.Stations.SetActiveStation(id, false);
                        }
                    }
                    else if (this.AllowSampleHighlight && this.AggregateMethod != SampleAggregation.AllSamples)
                    {
                        ProjectLocationLayer.IgnoreSelectionEvents = true;

                        List<int> ids = new List<int>();

                        foreach (DataRow row in this.m_features.DataTable.Rows)
                        {
                            if (this.m_layer.DrawnStates[this.m_features.FeatureLookup[row].Fid].Selected)
                            {
                                // Each selected feature stands for one aggregated sample, so the
                                // Sample_Id of the row is sent rather than the station id.
                                ids.Add(Convert.ToInt32(row["Sample_Id"]));
                            }
                        }

                        ChemistryServices.Samples.ReplaceSampleSelection(ids);
                    }
                }
                finally
                {
                    // make sure that the next event is processed
                    ProjectLocationLayer.IgnoreSelectionEvents = false;
                }
            };
        }

        /// <summary>
        /// Gets a list of plots that are shown on callouts.
        /// </summary>
        /// <returns>The list of plots.</returns>
        protected List<Plot> GetPlots()
        {
            List<Plot> plots = new List<Plot>();
            foreach (CalloutLayer calloutLayer in this.CalloutLayers)
            {
                PlotCalloutLayer plotLayer = calloutLayer as PlotCalloutLayer;
                if (plotLayer != null && plotLayer.Plot != null)
                {
                    plots.Add(plotLayer.Plot);
                }
            }

            return plots;
        }

        /// <summary>
        /// Transforms the column name into a valid DBase column name.
        /// </summary>
        /// <param name="columnName">The name to transform.</param>
        /// <returns>The transformed name.</returns>
        private string ShapefileDBaseName(string columnName)
        {
            string stripped = columnName.Replace(' ', '_').Replace('/', '_');

            // The apostrophe and hyphen are kept, and every other character outside ASCII letters,
            // digits and underscore is removed.
            Regex regex = new Regex("[^a-zA-Z'0-9_-]");
            return regex.Replace(stripped, string.Empty);
        }

        /// <summary>
        /// Adds legend entries to the legend for plots.
        /// </summary>
        /// <param name="symbology">The point symbology according to the current calculation.</param>
        private void AddPlotLegendEntries(IPointScheme symbology)
        {
            // remove the plot entries, there can be colour and thickness changes
            for (int i = symbology.Categories.Count() - 1; i >= 0; i--)
            {
                if (symbology.Categories[i].Tag != null && symbology.Categories[i].Tag.Equals("Plot"))
                {
                    symbology.RemoveCategory(symbology.Categories[i]);
                }
            }

            foreach (CalloutLayer calloutLayer in this.CalloutLayers)
            {
                // if the callout layer is visible we need to render the legend items
                if (calloutLayer.Show)
                {
                    PlotCalloutLayer plotLayer = calloutLayer as PlotCalloutLayer;
                    if (plotLayer != null)
                    {
                        List<LegendEntry> legendEntries = LegendRenderer.GetLegendItems(plotLayer.Plot);

                        if (legendEntries.Count > 0)
                        {
                            PointCategory category = new PointCategory();
                            category.Symbolizer = new PointSymbolizer(new Bitmap(1, 1), 1);
                            // No feature has ID -1, so this category appears only in the legend
                            // and never on the map.
                            category.FilterExpression = "[ID]=-1";
                            category.LegendText = plotLayer.ToString();
                            category.Tag = "Plot";

                            symbology.AddCategory(category);
                        }

                        foreach (LegendEntry legendEntry in legendEntries)
                        {
                            PointCategory category = new PointCategory();
                            // The symbol's width is used as the point size, so the legend keeps
                            // the symbol's native pixel size.
                            category.Symbolizer = new PointSymbolizer(legendEntry.Symbol, legendEntry.Symbol.Width);

                            // this way the symbol isn't drawn on the map by this category, but it will be shown in the legend
                            category.FilterExpression = "[ID]=-1";
                            category.LegendText = legendEntry.Text;
                            category.Tag = "Plot";

                            symbology.AddCategory(category);
                        }
                    }
                }
            }
        }
    }
}
