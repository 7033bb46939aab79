/*
 * Contract for a view that shows station, sample and analysis data from a chosen source, with
 * toggles, per-level colors and calls to refresh, enable controls or clear.
 */
using System.Drawing;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.SampleModule
{
    public interface ISampleDataView
    {
        /// <summary>
        /// Selects whether data comes from a station, a sample or a sample set.
        /// </summary>
        SampleDataSource DataSource { get; set; }
        bool ShowStationData { get; set; }
        bool ShowSampleData { get; set; }
        bool HighlightColumnHeaders { get; set; }
        Color StationColor { get; set; }
        Color SampleColor { get; set; }
        Color AnalysisColor { get; set; }

        void RefreshData();
        void UpdateControls(bool enable);
        void ClearView();
    }
}
