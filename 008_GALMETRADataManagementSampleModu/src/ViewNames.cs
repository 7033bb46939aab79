/*
 * Holds fixed string names for three views, each constant's value matching its own identifier.
 */
namespace GALMETRA.DataManagement.SampleModule
{
    class ViewNames
    {
        public const string SampleListView = "SampleListView";
        public const string WaterQualityStandardsView = "WaterQualityStandardsView";
        public const string SampleReport = "SampleReport";
    }
}
