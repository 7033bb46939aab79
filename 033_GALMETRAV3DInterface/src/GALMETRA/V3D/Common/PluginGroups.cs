/*
 * Supplies three plugin group names as string constants, each equal to its own identifier.
 */
namespace GALMETRA.V3D.Common
{
    public static class PluginGroups
    {
        public const string DataPlugins = "DataPlugins";
        public const string ViewerPlugins = "ViewerPlugins";
        public const string OtherPlugins = "OtherPlugins";
    }
}
