using System.Data;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;

using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Converters;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Represents a DotSpatial map feature layer to which station based features are added, based on a <see cref="IStationGroup"/>.
    /// </summary>
    public class StationGroupLayer : ProjectLocationLayer
    {
        /// <summary>
        /// Gets the station group the layer is created from.
        /// </summary>
        public IStationGroup StationGroup
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets what the plot source will be for this layer.
        /// </summary>
        public override PlotDataSource PlotSource
        {
            get
            {
                // A group plots with its stations' group data, while a series plots with
                // station-series data. PlotCalloutLayer uses this to choose cached series.
                if (this.StationGroup.IsStationGroup)
                {
                    return PlotDataSource.StationGroup;
                }
                else
                {
                    return PlotDataSource.SampleSet;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StationGroupLayer"/> class.
        /// </summary>
        /// <param name="stationGroup">The source station group for the layer.</param>
        /// <param name="map">The map to add the layer to.</param>
        /// <param name="problemReporter">The problem reporter.</param>
        public StationGroupLayer(IStationGroup stationGroup, Map map, IProblemReporter problemReporter)
            : base(map, problemReporter)
        {
            this.StationGroup = stationGroup;

            // default to showing all samples if the item is a series
            if (!stationGroup.IsStationGroup)
            {
                // A series defaults to showing all its samples. A group keeps the default
                // aggregation.
                this.AggregateMethod = SampleAggregation.AllSamples;
            }
        }

        /// <summary>
        /// Gets the legend text used for this layer, defaults to the source query name.
        /// </summary>
        public override string DefaultLegendText
        {
            get
            {
                return this.StationGroup.Name;
            }
        }

        /// <summary>
        /// Gets the data to be displayed on the map.
        /// </summary>
        /// <returns>The station data.</returns>
        protected override DataTable GetProjectedData()
        {
			// apply the grouping, filtering, etc. actually executing the data select with the correct parameters
			DataTable table = MapService.Instance.GetAttributeData(this.StationGroup, this.AggregateMethod, this.AggregateParameter, this.GetPlots(), this.AdditionalParameters);

			// project the coordinate data
			CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(table, "X", "Y");

            return table;
        }

        /// <summary>
        /// Gets the name of the layer.
        /// </summary>
        public string LayerName
        {
            get
            {
                return FeatureLayer.LegendText;
            }
        }
    }
}
