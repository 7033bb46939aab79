using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Represents a group of Stations 
    /// </summary>
    public interface IStationGroup : IGroupedItem, IExecutable
    {
        /// <summary>
        /// Whether or not the StationGroup is Dynamic (draws from a query), or is static.
        /// </summary>
        StationGroupType Type { get; set; }

        /// <summary>
        /// A Description of the Station group.  Used for reports and tooltips.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Clone the current StationGroup
        /// </summary>
        /// <returns></returns>
        IStationGroup Clone();

        /// <summary>
        /// This will correspond to StationGroup.IsTemporary property
        /// This flag exists to make a distinction between Stationgroups created for spatial Intersections.
        /// </summary>
        bool IsTemporary { get; set; }

        /// <summary>
        /// Used to determine the project ID of the current instance of EQuIS System.
        /// </summary>
        int Project { get; set; }

        /// <summary>
        /// Is this a normal Station Group (set of stations). 
        /// If not it is a Sampel Set (set of samples)
        /// </summary>
        bool IsStationGroup { get; }

        /// <summary>
        /// Whether the station group Type == StationGroupType.Dynamic.
        /// </summary>
        /// <returns></returns>
        bool IsDynamic { get; }

        /// <summary>
        /// Return queries that select the group's samples and the group's stations.
        /// </summary>
        Query ToSampleQuery();

        Query ToStationQuery();
    }
}
