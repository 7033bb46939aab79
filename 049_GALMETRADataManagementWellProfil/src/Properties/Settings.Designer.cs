namespace GALMETRA.DataManagement.WellProfileModule.Properties
{
    // The export choices remembered between runs (this class was missing): the settings the code reads.
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastSelectedPowerPointTemplate
        {
            get { return (string)this["LastSelectedPowerPointTemplate"]; }
            set { this["LastSelectedPowerPointTemplate"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int LastSelectedDepthOption
        {
            get { return (int)this["LastSelectedDepthOption"]; }
            set { this["LastSelectedDepthOption"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("100")]
        public double LastMaxDepth
        {
            get { return (double)this["LastMaxDepth"]; }
            set { this["LastMaxDepth"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("50")]
        public double LastDepthPerPage
        {
            get { return (double)this["LastDepthPerPage"]; }
            set { this["LastDepthPerPage"] = value; }
        }
    }
}
