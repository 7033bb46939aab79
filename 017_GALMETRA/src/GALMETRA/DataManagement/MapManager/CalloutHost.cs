using System.Collections.Generic;
using System.Data;
using DotSpatial.Controls;
using DotSpatial.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// A project layer that can show callouts (tables, plots) beside its stations: it keeps its
    /// callout layers and lets the user add, edit and remove them.
    /// </summary>
    public abstract class CalloutHost : ProjectLayer
    {
        protected readonly Map m_map;

        protected IProblemReporter m_problemReporter;

        protected CalloutHost(Map map)
        {
            m_map = map;
        }

        /// <summary>The callout layers, drawn in list order.</summary>
        public List<CalloutLayer> CalloutLayers { get; } = new List<CalloutLayer>();

        /// <summary>The features (stations) the callouts are drawn beside.</summary>
        public abstract FeatureSet Features { get; }

        /// <summary>Where the plots of the callouts take their data from.</summary>
        public abstract PlotDataSource PlotSource { get; }

        /// <summary>The attributes of the features.</summary>
        public DataTable Attributes => Features?.DataTable;

        /// <summary>Opens the list of callout layers, where they are added, edited and removed.</summary>
        public void EditCalloutLayers()
        {
            using (var form = new CalloutLayersForm(this, m_map, m_problemReporter))
            {
                form.ShowDialog();
            }
            UpdateCallouts();
        }

        /// <summary>Makes every callout layer again from the current features.</summary>
        protected void UpdateCallouts()
        {
            foreach (CalloutLayer calloutLayer in CalloutLayers)
            {
                calloutLayer.Update();
            }
        }

        /// <summary>Takes the callouts off the map.</summary>
        protected void RemoveCallouts()
        {
            foreach (CalloutLayer calloutLayer in CalloutLayers)
            {
                calloutLayer.Remove();
            }
        }
    }
}
