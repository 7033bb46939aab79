namespace GALMETRA.DataManagement.Core
{
  public static class StationGroupExtensions
  {
    /// <summary>
    /// Returns true if the station group contains all stations of the project.
    /// </summary>
    public static bool IsAllStationsGroup(this IStationGroup stationGroup)
    {
      // A null group counts as "not all stations" instead of throwing.
      if (stationGroup == null)
        return false;
      return stationGroup.Type == StationGroupType.AllStations;
    }
  }
}
