/*
 * Returns the two cross-section images, picking the IconExperienceG resource when that theme is
 * active and the Properties.Resources one otherwise. FontAwesome is not tested, so it gets the
 * default images.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Resources
{
    public static class CrossSection
    {
        public static Bitmap ModuleIcon
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.crosssection32;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.cross_section_32;
            }
        }
        public static Bitmap ProjectTreeIcon
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.crosssection16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.cross_section_16;
            }
        }
    }
}
