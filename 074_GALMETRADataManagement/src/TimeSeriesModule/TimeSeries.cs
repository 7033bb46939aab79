namespace GALMETRA.DataManagement.TimeSeriesModule
{
    /// <summary>
    /// The module's user settings (its TimeSeries.settings file was missing): whether the phase-out
    /// notice is shown when a time series plot is opened or made.
    /// </summary>
    internal sealed class TimeSeries : global::System.Configuration.ApplicationSettingsBase
    {
        private static TimeSeries defaultInstance = (TimeSeries)Synchronized(new TimeSeries());

        public static TimeSeries Default => defaultInstance;

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ShowTimeSeriesDepricationMessage
        {
            get { return (bool)this["ShowTimeSeriesDepricationMessage"]; }
            set { this["ShowTimeSeriesDepricationMessage"] = value; }
        }
    }
}
