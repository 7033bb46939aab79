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
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.MapManager
{
    //=================================================================================
    /// <summary>
    /// Represents a map feature layer of the project.
    /// </summary>
    //=================================================================================
    public abstract class ProjectLayer
    {
        /// <summary>
        /// Represents the underlying DotSpatial map feature layer.
        /// </summary>
        protected IMapFeatureLayer m_layer;

        /// <summary>
        /// Gets a reference to the map feature layer.
        /// </summary>
        public IMapFeatureLayer FeatureLayer
        {
            get
            {
                return this.m_layer;
            }
        }

        /// <summary>
        /// Gets the underlying map feature layer as an IMapLayer.
        /// </summary>
        public IMapLayer Layer
        {
            get
            {
                return this.m_layer;
            }
        }
    }
}
