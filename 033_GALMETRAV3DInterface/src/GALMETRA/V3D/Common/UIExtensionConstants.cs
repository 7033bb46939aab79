namespace GALMETRA.V3D.Common
{
    public class UIExtensionConstants
    {
        public const string MENU = "ept://AM/Shell/Menu";
        public const string TOOLBARS = "ept://AM/Shell/Toolbars";
        public const string EXPLORERS = "ept://AM/Shell/Explorers";

        public const string EXPLORER1 = "ept://AM/Shell/Explorers/1";
        public const string EXPLORER2 = "ept://AM/Shell/Explorers/2";

        /// <summary>
        /// Each of these extends EXPLORER1 or EXPLORER2 by one more segment.
        /// </summary>
        public const string DATA_EXPLORER = "ept://AM/Shell/Explorers/1/Data";
        public const string CM_EXPLORER = "ept://AM/Shell/Explorers/2/CM";

        public const string VIEW_TOOLBARS = "ept://AM//View/Toolbars";

        public const string PLUGIN_EDIT_PANEL = "ept://AM/Plugins/{0}/EditPanel";
        public const string PLUGIN_PROPERTY_PAGES = "ept://AM/Plugins/{0}/PropertyPages";
        public const string PLUGIN_CONTROLS = "ept://AM/Plugins/{0}/Controls";
        public const string PLUGIN_TOOLBARS = "ept://AM/Plugins/{0}/Toolbars";

        public const string DEFAULT = "Default";
        public const string LEFT = "Left";
        public const string RIGHT = "Right";
        public const string TOP = "Top";
        public const string BOTTOM = "Bottom";
    }
}
