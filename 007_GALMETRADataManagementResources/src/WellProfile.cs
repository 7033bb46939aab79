/*
 * Returns the well-profile images, choosing the IconExperienceG resource when that theme is active
 * and the Properties.Resources one otherwise. FontAwesome falls back to the default.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Resources
{
    public static class WellProfile
    {
        /// <summary>
        /// ClassicModuleIcon and ModuleIcon return identical resources in both branches, so either
        /// name gives the same image under any theme.
        /// </summary>
        public static Bitmap ClassicModuleIcon
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.wellprofile32;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.bhlp_32;
            }
        }

        public static Bitmap ModuleIcon
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.wellprofile32;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.bhlp_32;
            }
        }
        /// <summary>
        /// ProjectTreeIcon differs from the two module icons only in using the 16-named resources.
        /// </summary>
        public static Bitmap ProjectTreeIcon
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.wellprofile16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.bhlp_16;
            }
        }
    }
}
