using System.Drawing;
using GALMETRA.DataManagement.Resources.Properties;

namespace GALMETRA.DataManagement.Resources
{
    /// <summary>
    /// Static accessors over the generated resource class, so callers pick classic or newer icons
    /// without referencing Properties.Resources directly.
    /// </summary>
    public static class Mapping
    {
        /// <summary>
        /// Gets the map file icon for the classic modules.
        /// </summary>
        public static Bitmap ClassicModuleIcon
        {
            // Classic style; pairs with ClassicMapFileIcon as the large counterpart of the 16x16
            // icon.
            get { return Resources.Properties.Resources.earth_32; }
        }

        /// <summary>
        /// Gets the map file icon for the Edit and Analyze modules.
        /// </summary>
        public static Bitmap ModuleIcon
        {
            get { return Resources.Properties.Resources.map_location; }
        }

        /// <summary>
        /// Gets the 16x16 pixel map file icon for the classic modules.
        /// </summary>
        public static Bitmap ClassicMapFileIcon
        {
            get { return Resources.Properties.Resources.earth_16; }
        }

        /// <summary>
        /// Gets the 16x16 pixel map file icon for the Edit and Analyze modules.
        /// </summary>
        public static Bitmap MapFileIcon
        {
            // Newer-style small icon; pairs with ModuleIcon as its large counterpart.
            get { return Resources.Properties.Resources.map_location_16; }
        }
    }
}
