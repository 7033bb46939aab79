using System;

using System.Data;
using DotSpatial.Controls;
using DotSpatial.Data;

using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Converters;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.MapManager
{
	/// <summary>
	/// Represents a DotSpatial map feature layer to which determinand based features are added, based on query results.
	/// </summary>
	public class QueryLayer : ProjectLocationLayer, IRampableSymbolLayer
    {
        /// <summary>
        /// Gets the legend text used for this layer, defaults to the source query name.
        /// </summary>
        public override string DefaultLegendText
        {
            get
            {
                return this.SourceQuery.Name;
            }
        }

        /// <summary>
        /// Gets the query the layer is created from.
        /// </summary>
        public IQueryRecord SourceQuery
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
                return PlotDataSource.Query;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryLayer"/> class.
        /// </summary>
        /// <param name="map">The map to add the layer to.</param>
        /// <param name="query">The source query for the layer.</param>
        /// <param name="problemReporter">The problem reporter.</param>
        public QueryLayer(Map map, IQueryRecord query, IProblemReporter problemReporter)
            : base(map, problemReporter)
        {
            this.SourceQuery = query;
        }

        /// <summary>
        /// Gets the data to be displayed on the map.
        /// </summary>
        /// <returns>The station data projected.</returns>
        protected override DataTable GetProjectedData()
        {
            DataTable table = null;

            try
            {
                table = BaseServices.Queries.ExecuteQuery(this.SourceQuery);

                // make sure the values of the columns can be changed
                foreach (DataColumn column in table.Columns)
                {
                    // Columns are made writable because the projection step below rewrites X and Y
                    // in place.
                    column.ReadOnly = false;
                }

                CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(table, "X", "Y");

                foreach (Plot plotLayer in this.GetPlots())
                {
                    plotLayer.DataSettings.DataSource = PlotDataSource.Query;
                    plotLayer.DataSettings.QueryId = this.SourceQuery.Id;

                    // The plot reads the layer's existing feature table rather than the freshly
                    // run query table.
                    plotLayer.DataSettings.DirectInjectionData = new DataTablePlotSource() { Data = this.FeatureData.DataTable };

                    foreach (PlotParameter plotParam in plotLayer.DataSettings.Parameters)
                    {
                        foreach (IParameter param in plotParam.Parameters)
                        {
                            // The indexer keeps one entry per id, for example when the same parameter
                            // appears under two plot parameters or when this method runs again on
                            // the same source.
                            plotLayer.DataSettings.DirectInjectionData.ColumnParameters[param.Id] = param;
                        }
                    }

					// Dirty is cleared after the columns are registered, so the added mappings do
					// not mark the source as changed.
					plotLayer.DataSettings.DirectInjectionData.Dirty = false;
                }
            }
            catch (Exception ex)
            {
                // On failure the error is reported and null is returned, or a partly prepared
                // table if the failure came after the query ran.
                this.m_problemReporter.ReportError(this.SourceQuery.Name + ": " + ex.Message);
            }

            return table;
        }
    }
}
