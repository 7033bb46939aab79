/*
 * Lists the symbol styles a layer can use and declares the contract for layers with data-driven
 * symbols: uniform flag, feature layer, refresh, symbol type and sample aggregation.
 */
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager
{
	public enum SymbolType
	{
		/// <summary>
		/// MapData.AddStationLayer saves symbology only for layers of this type.
		/// </summary>
		Simple,
		Sample,
		Plot
	}

    public interface IRampableSymbolLayer
    {
        bool UniformSymbols { get; set; }
        IMapFeatureLayer FeatureLayer { get; }
		void UpdateLayerData();
		SymbolType SymbolType { get; set; }
		SampleAggregation AggregateMethod { get; set; }
	}
}
