namespace GALMETRA.DataManagement.MapManager.Properties
{
    /// <summary>
    /// The module's user settings; it keeps none of its own yet, and is upgraded from the previous
    /// version's settings when the shell asks for it.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
