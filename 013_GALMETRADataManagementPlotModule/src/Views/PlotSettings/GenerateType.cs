/*
 * Generation choices: each station group, each sample set, station in group, sample in set, or
 * symbol.
 */
namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public enum GenerateType
    {
        EachStationGroup,
        EachSampleSet,
        StationInGroup,
        SampleInSet,
        Symbol
    }
}
