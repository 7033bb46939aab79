/*
 * Extends IImportHelper with access to a DataImport object and with saving or deleting
 * ImportSettingsStore entries.
 */
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ImportData;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IImportService : IImportHelper
    {
        DataImport GetImporter();

        /// <summary>
        /// Overloads the inherited SaveImportSettings, taking one store object instead of settings
        /// plus a name.
        /// </summary>
        void SaveImportSettings(ImportSettingsStore settings);

        void DeleteImportSettings(ImportSettingsStore settings);
    }
}
