/*
 * Project lifecycle contract: creating, opening, reloading, closing, backing up and importing
 * projects, plus the recent-project history, project settings, color ramps and the current
 * project's coordinate system. It extends the project tree service, so one implementation also
 * owns the tree. Settings pages come from listeners registered through RegisterProjectSettings.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using System.Drawing;
using GALMETRA.DataManagement.Core.Controls;
using LicenseManager;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectService : IProjectTreeService
    {
        bool ShowHiddenStructureToQueryBuilder { get; set; }
        IProject CurrentProject { get; }
        int GetCurrentProjectCoordinateSystemId();
        int GetCurrentProjectCoordinateSystemUnitId();
        CoordinateType GetCurrentProjectCoordinateType();
        string DefaultProjectFolder { get; }
        bool ProjectIsOpened { get; }
        void ImportAQCClassicProject();
        void CreateNewProject();
        void OpenProject();
        /// <summary>
        /// fromBackup defaults to false, and username and password default to null, so a plain call
        /// passes only the file.
        /// </summary>
        void OpenProjectFile(string file, bool fromBackup = false, string username = null, string password = null);
        /// <summary>
        /// Takes its arguments as a params array, so callers may pass any number of strings,
        /// including none.
        /// </summary>
        void OpenProjectFromBackup(params string[] args);
        void BackupProject();
        void ReloadProject();
        /// <summary>
        /// Unlike the other lifecycle calls, this one returns a bool that callers can check before
        /// going on.
        /// </summary>
        bool CloseProject();
        void InstallDemoProject();
        void ResetTemplateFiles();
        string GetProjectNameFromConnectionString(string connectionString);
        void RemoveHistoryItem(string projectPath);
        void ClearHistoryList();
        IFolderManager GetFolderManager(GALMETRA.DataManagement.Data.Table itemTable, ModuleId module, DeleteItemsBeforeDeleteFolder deleteDelegate);
        void CreateBackup(string backupPath, bool includeProjectFiles, string[] options);
        bool ShowSettings();
        bool ShowSettings(string settingsPageKey);
        Image GetProjectTreeImage(string imageKey);
        void RegisterProjectSettings(IProjectSettingsListener listener);

        void UpdateLegacyXML();

        Dictionary<string, GALMETRA.Common.ColorRamp> GetProjectColorRamps();
        void SaveProjectColorRamps(Dictionary<string, GALMETRA.Common.ColorRamp> ramps);
    }
}
