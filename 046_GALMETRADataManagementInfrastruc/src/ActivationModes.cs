namespace GALMETRA.DataManagement.Infrastructure.Library
{
    /// <summary>
    /// What activating a station group does (UserSettings.StationGroupActivationMode).
    /// </summary>
    public enum StationGroupActivationMode
    {
        ShowStationListView,
        NewStationList
    }

    /// <summary>
    /// What activating a sample set does (UserSettings.SampleSetActivationMode).
    /// </summary>
    public enum SampleSetActivationMode
    {
        ShowStationListView,
        NewStationList
    }
}
