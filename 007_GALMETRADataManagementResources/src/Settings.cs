/*
 * Caches the active theme in a static field. Setting it also stores the enum as an int in the
 * persisted settings and saves at once, while Reload copies the stored value back.
 */
using GALMETRA.DataManagement.Resources.Properties;

namespace GALMETRA.DataManagement.Resources
{
    public static class Settings
    {
        /// <summary>
        /// Holds the zero enum value until Reload or the setter assigns it.
        /// </summary>
        private static Theme m_activeTheme;

        public static Theme ActiveTheme
        {
            get { return m_activeTheme; }
            set 
            { 
                m_activeTheme = value;
                Resources.Properties.Settings.Default.ActiveTheme = (int)value;
                Resources.Properties.Settings.Default.Save();
            }
        }

        public static void Reload()
        {
            m_activeTheme = (Theme)Resources.Properties.Settings.Default.ActiveTheme;
        }
    }
}
