/*
 * Lists where the samples for a QC report can come from.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    public enum QcSampleSource
    {
        CurrentSelection,
        SampleSet,
        StationGroup
    }
}
