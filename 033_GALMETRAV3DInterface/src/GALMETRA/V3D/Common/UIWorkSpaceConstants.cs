namespace GALMETRA.V3D.Common
{
    /// <summary>
    /// Workspace paths for each plugin. Fill the {0} placeholder with string.Format, as for the
    /// extension-point paths.
    /// </summary>
    public class UIWorkSpaceConstants
    {
        public const string PLUGIN_PROPERTY_PAGES = "wks://AM/Plugins/{0}/PropertyPages";
        public const string PLUGIN_MAIN_VIEW = "wks://AM/Plugins/{0}/MainView";
        public const string PLUGIN_TOOLBAR = "wks://AM/Plugins/{0}/Toolbar";
    }
}
