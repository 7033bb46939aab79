namespace GALMETRA.DataManagement.StatisticsModule.Properties
{
    /// <summary>
    /// The module's user settings (the Settings.settings file was missing): the R location.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string RLocation
        {
            get { return (string)this["RLocation"]; }
            set { this["RLocation"] = value; }
        }
    }
}
