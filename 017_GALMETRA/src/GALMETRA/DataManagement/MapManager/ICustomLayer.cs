/*
 * Contract for a map layer wrapper that can refresh, expose its layer and features, and detach.
 */
using DotSpatial.Controls;
using DotSpatial.Data;

namespace GALMETRA.DataManagement.MapManager
{
	public interface ICustomLayer
	{
		void UpdateLayerData();
		IMapLayer Layer { get; }
		IFeatureSet FeatureData { get; }
		void DetachLayer();
	}
}
