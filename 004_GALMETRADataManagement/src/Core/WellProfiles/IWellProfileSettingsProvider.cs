using System.Data;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Interface for provide well profile settings and correlation table
    /// </summary>
    public interface IWellProfileSettingsProvider
    {
        /// <summary>
        /// Gets the well profile settings
        /// </summary>
        /// <returns>instance of well profile settings</returns>
        IWellProfileSettings GetWellProfileSettings();

        /// <summary>
        /// Save well profile settings
        /// </summary>
        /// <param name="settings">settings instance</param>
        void SaveWellProfileSettings(IWellProfileSettings settings);

        /// <summary>
        /// Gets lithology correlation table
        /// </summary>
        /// <param name="allGeology">GetAllGeo flag</param>
        /// <returns>correlation table as DataTable</returns>
        DataTable GetCorrelationTable(bool allGeology);

        /// <summary>
        /// Save correlation table
        /// </summary>
        /// <param name="correlationTable">correlation table</param>
        void SaveCorrelationTable(DataTable correlationTable);
    }
}
