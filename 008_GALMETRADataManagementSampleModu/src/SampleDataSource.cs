/*
 * The three origins a sample data view can draw from.
 */
namespace GALMETRA.DataManagement.SampleModule
{
    public enum SampleDataSource
    {
        Station,
        Sample,
        SampleSet
    }
}
