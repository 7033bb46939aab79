namespace GALMETRA.DataManagement.StatisticsModule
{
    /// <summary>
    /// Holds the identifier shared by the module identity and the user settings, so both refer to
    /// the same "Statistics" key.
    /// </summary>
    class Constants
    {

        #region Settings key
        /// <summary>
        /// Key for the user settings.
        /// </summary>
        public static string SettingsKey = "Statistics";
        #endregion
    }
}
