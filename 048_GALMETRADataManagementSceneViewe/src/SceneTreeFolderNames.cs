/*
 * Holds the fixed string names of the scene tree folders: station groups, site maps, cross
 * sections, plumes, surfaces and queries.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
    class SceneTreeFolderNames
    {
        public const string STATIONGROUPSFOLDER = "STATIONGROUPS";
        public const string SITEMAPS = "SITEMAPS";
        public const string CROSSSECTION = "CROSSSECTION";
        public const string PLUME = "PLUME";
        public const string SURFACE = "SURFACE";
        public const string QUERY = "QUERY";
    }
}
