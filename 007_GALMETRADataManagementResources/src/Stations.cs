/*
 * Returns the station images for the active theme. Each getter checks IconExperienceG, then
 * FontAwesome, then falls back to Properties.Resources. It reads Settings.ActiveTheme on every
 * call, so no state is kept. Every getter has its own resource in each of the three sets, so the
 * pins stay distinct from each other under any theme.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Resources
{
    public static class Stations
    {
        /// <summary>
        /// ModuleIcon takes the resources whose names end in 32. The three pin getters below take
        /// the ones ending in 16 (or no number in the default set).
        /// </summary>
        public static Bitmap ModuleIcon
        {
            get { if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.pin2_blue32;
                } else if(Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return  FontAwesome.map_pin_solid32;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.pin_blue_32;
            }
        }
        public static Bitmap AllStationsPin
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.pin2_purple16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return FontAwesome.map_pin_solid_purple16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.pin_purple;
            }
        }
        public static Bitmap DynamicStationGroupPin
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.pin2_green16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return FontAwesome.map_pin_solid_green16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.pin_green;
            }
        }
        /// <summary>
        /// Under FontAwesome this returns map_pin_solid16, which has no colour in its name, while
        /// the two getters above use FontAwesome resources with colour suffixes.
        /// </summary>
        public static Bitmap StationStationGroupPin
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.pin2_blue16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return FontAwesome.map_pin_solid16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.pin_blue;
            }
        }
    }
}
