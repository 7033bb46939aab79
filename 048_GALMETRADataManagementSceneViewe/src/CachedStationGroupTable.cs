using System.Data;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// The station rows of a station group as read from its file, kept by an
    /// <see cref="IStationGroupGeometryCache"/> with the date they were read.
    /// </summary>
    public class CachedStationGroupTable
    {
        public DataTable Stations { get; set; }
    }
}
