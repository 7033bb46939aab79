using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    /// <summary>
    /// The parameters of a detection summary: any number of compounds, one bar each on the Y
    /// axis, with no grouping. The axis titles are the plot's own: the compounds, and the percent
    /// (or, with ShowCountOnAxis, the count) of samples.
    /// </summary>
    public class DetectionSummaryParameterControl : DefaultParameterControl
    {
        private readonly DetectionSummarySettings m_settings;

        public DetectionSummaryParameterControl(DetectionSummarySettings settings)
        {
            m_settings = settings;
            ShowGroupingOptions = false;
        }

        public override void UpdateAutoAxesLabels()
        {
            if (Axes == null || Axes.Count < 2)
                return;
            if (Axes[0].AxisTitle.Auto)
                Axes[0].AxisTitle.Text = m_settings.ShowCountOnAxis ? Resources.SampleCount : Resources.Percentage;
            if (Axes[1].AxisTitle.Auto)
                Axes[1].AxisTitle.Text = Resources.Parameters;
        }
    }
}
