/*
 * Finds a sample set, returned as a station group, by name, by id or by browsing.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface ISampleSetFinder
    {
        IStationGroup GetSampleSetByName(string sampleSetName);
        IStationGroup GetSampleSetById(int sampleSetId);
        IStationGroup BrowseForSampleSet();
    }
}
