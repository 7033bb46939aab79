using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.PlotModule
{
    public static class PlotDataSettingsExtensions
    {
        /// <summary>
        /// Copies data settings; grouping, the parameter list and the label parameters are rebuilt
        /// so later edits to one settings object do not reach the other.
        /// </summary>
        public static void CopyFrom(this IPlotDataSettings currentSettings, IPlotDataSettings settings)
        {
            currentSettings.DataSource = settings.DataSource;
            currentSettings.SampleSetId = settings.SampleSetId;
            // Every source pick goes with the copy: a cloned plot of a station group, a station,
            // a symbol or injected data draws the same data (the injected table is shared).
            currentSettings.StationGroupId = settings.StationGroupId;
            currentSettings.StationId = settings.StationId;
            currentSettings.SampleId = settings.SampleId;
            currentSettings.SymbolId = settings.SymbolId;
            currentSettings.QueryId = settings.QueryId;
            currentSettings.DirectInjectionData = settings.DirectInjectionData;
            currentSettings.GroupingSettings = settings.GroupingSettings.Clone();
            currentSettings.LabelParameters = new List<IParameter>(settings.LabelParameters);

            BindingList<PlotParameter> list = new BindingList<PlotParameter>();
            foreach (PlotParameter cp in settings.Parameters)
            {
                // Each parameter entry is new, but the parameter objects inside it are shared
                // between both settings.
                PlotParameter new_cp = new PlotParameter(cp.Axis);
                new_cp.Label = cp.Label;
                new_cp.Parameter = cp.Parameter;
                foreach (var p in cp.Parameters)
                {
                    new_cp.Parameters.Add(p);
                }
                list.Add(new_cp);
            }
            currentSettings.Parameters = list;
        }
    }
}
