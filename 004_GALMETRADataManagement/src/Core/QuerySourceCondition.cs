namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Contains Constants the define WithConditions on which the QueryEngine operates by adding stations/ samples.
  /// </summary>
  public class QuerySourceCondition
  {
    /// <summary>
    /// The whole project is used
    /// </summary>
    public const string Project = "Project";

    /// <summary>
    /// Either all stations groups or a specific one is the source.
    /// </summary>
    public const string StationGroup = "Station_Groups";

    /// <summary>
    /// Another database is used
    /// </summary>
    public const string Database = "Database";

    /// <summary>
    /// A specific sample set is used
    /// </summary>
    public const string SampleSet = "Sample_Set";

    /// <summary>
    /// The stations that are selected in the StationEditor are used
    /// </summary>
    public const string ActiveStation = "Active_Station";

    /// <summary>
    /// The stations that are selected in the StationGroupEditor are used
    /// </summary>
    public const string ActiveStationGroup = "Active_Station_Group";
  }
}
