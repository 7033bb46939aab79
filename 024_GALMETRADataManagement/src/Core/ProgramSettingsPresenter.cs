/*
 * Moves program settings between the stored user settings and an IProgramSettings view.
 * OnViewReady fills the view through LoadSettings, which also records the starting rows-to-load
 * value. ValidateProperties is meant to pass before SaveSettings, which writes the view's values
 * back, saves them, and pushes the page size and query timeout to the running data and shell
 * services. SearchForServers fetches the server list for the chosen data source type on a
 * background task. It hands the result to the view on the caller's synchronization context, unless
 * CancelServerSearch has set the closed flag first.
 */
using System;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using System.Threading.Tasks;
using System.IO;
namespace GALMETRA.DataManagement.Core
{
    public class ProgramSettingsPresenter : Presenter<IProgramSettings>
    {
        /// <summary>
        /// The background search task fills this list and its continuation reads it. The
        /// continuation runs only after the task has ended, so the two never touch the list at the
        /// same time.
        /// </summary>
        List<string> m_serverList = new List<string>();
        /// <summary>
        /// Holds the rows-to-load value from the last load, or from the last save made while a
        /// project was open. SaveSettings compares against it to decide whether the shell's page
        /// size must change.
        /// </summary>
        int m_originalRowsToLoad; //24567: ZALNEVEX restart is not prompted when default page size is changed in program settings.
        /// <summary>
        /// Set by CancelServerSearch. Once it is true, search continuations return without touching
        /// the view.
        /// </summary>
        bool m_viewClosed = false;

        public override void OnViewReady()
        {
            base.OnViewReady();

            LoadSettings();

            // The server default controls appear only when more than one data source type is
            // supported. With one type or none there is nothing to choose.
            View.ServerDefaultsVisible = CoreServices.Data.SupportedDatasourceTypes.Count > 1;
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void SearchForServers()
        {
            View.StartOperation(Resources.searchingForServersMessage);
            // Read on the calling thread before the task starts, so the background work never
            // reads the view.
            string currentValue = View.DefaultDataSourceType;
            // Any exception thrown by GetDataServers is captured in the task and shows up as
            // IsFaulted in the continuation.
            Task searchTask = new Task(() => { m_serverList = CoreServices.Data.GetDataServers(currentValue); });
            // FromCurrentSynchronizationContext captures the caller's context and throws if there
            // is none, so this must be called from a thread that has one. The view updates below
            // then run on that thread.
            searchTask.ContinueWith((t1) => 
            {
                if (m_viewClosed) return;

                if (t1.IsFaulted)
                {
                    Logger.LogException(t1.Exception);
                    // On failure only the status message changes, and the view's server list keeps
                    // its earlier contents.
                    View.StopOperation(string.Format(Resources.searchingForServersFailedMessage));
                }
                else
                {
                    View.StopOperation(Resources.ReadyMessage);
                    View.ServerList = m_serverList;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            searchTask.Start();
        }

        public void CancelServerSearch()
        {
            m_viewClosed = true;
        }

        public Boolean ValidateProperties(out string errorMessage)
        {
            int temp;
            // Each failed check appends a newline and then its message, so several problems are
            // reported together. For example, an empty templates path and RowsToLoad of "12x" give
            // two messages and a false result.
            errorMessage = string.Empty;
            // A non-empty path is created on disk during validation.
            if(!TryEnsureDirectory(View.DefaultProjectPath))
            {
                errorMessage += Environment.NewLine + string.Format(Resources.InvalidDefaultProjectPath, View.DefaultProjectPath);
            }
            if(!TryEnsureDirectory(View.TemplatesPath))
            {
                errorMessage += Environment.NewLine + string.Format(Resources.InvalidTemplatesPath, View.TemplatesPath);
            }
            // This only checks that the text parses as an int, so zero and negative numbers pass.
            if(!int.TryParse(View.RowsToLoad, out temp))
            {
                errorMessage += Environment.NewLine + Resources.InvalidRowsToLoad;
            }
            // True only when no check appended anything.
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Creates the folder unless it exists. Returns false for an empty path or a path that
        /// cannot be created; CreateDirectory does nothing for an existing folder.
        /// </summary>
        internal static bool TryEnsureDirectory(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            // Any exception from CreateDirectory, such as invalid characters, denied access or a
            // path that is too long, becomes false here.
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void SaveSettings()
        {
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.UseOnlineHelp = View.UseOnlineHelp;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.DefaultProjectsPath = View.DefaultProjectPath;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HideStartPageOnProjectOpen = View.HideStartPageOnProjectOpen;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ShowStartPageOnStart = View.ShowStartPageOnStartUp;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath = View.TemplatesPath;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HelpSourceSelected = true;
            // Expects ValidateProperties to have passed, because Convert.ToInt32 throws
            // FormatException on non-numeric text.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad = Convert.ToInt32(View.RowsToLoad);
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HistoryListLength = View.HistoryListLength;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ShowTemplateManagerAutoSaveWarning = View.ShowTemplateManagerAutoSaveWarningMessage;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.LoggingLevel = View.LoggingLevel;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.QueryTimeout = View.QueryTimeout;
            //Anonymous Usage
            if (GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.SendAnonymousUsage != View.SendAnonymousUsage)
            {
                //User is OPTING OUT (That is, False was previously true).
                if (!View.SendAnonymousUsage)
                {
                    // In both branches the event is sent while the stored flag is true. Here it is
                    // sent before the flag is cleared, and in the else branch after the flag is
                    // set.
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProgramSettings, "Save Anonymous Usage Preference", new System.Collections.Generic.Dictionary<string, string> { { "SendAnonymousUsage", View.SendAnonymousUsage.ToString() } });
                    GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.SendAnonymousUsage = View.SendAnonymousUsage;
                }
                //User is OPTING IN (that is, True was previously False).
                else
                {
                    GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.SendAnonymousUsage = View.SendAnonymousUsage;
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProgramSettings, "Save Anonymous Usage Preference", new System.Collections.Generic.Dictionary<string, string> { { "SendAnonymousUsage", View.SendAnonymousUsage.ToString() } });
                }
            }
            
            // Applies the new level to the running logger at once, as well as storing it.
            Logger.LoggingLevel = View.LoggingLevel;
            //Default datasource value
            GALMETRA.DataManagement.Infrastructure.Library.DefaultServerSettings.DefaultDataSource = View.DefaultDataSourceType;
            // Stores the server for the chosen data source type and also adds it to that type's
            // server history.
            GALMETRA.DataManagement.Infrastructure.Library.DefaultServerSettings.SetDefaultServer(View.DefaultDataSourceType, View.DefaultServer);
            GALMETRA.DataManagement.Infrastructure.Library.DefaultServerSettings.AddServerToHistory(View.DefaultDataSourceType, View.DefaultServer);
            // The UserSettings values assigned above are written to storage here.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Save();
            // When General is null, only the stored page size changes.
            if(CoreServices.Data.General!=null)
            {
                CoreServices.Data.General.PageSize = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad;
            }
            //24567: ZALNEVEX restart is not prompted when default page size is changed in program settings.
            if (m_originalRowsToLoad != Convert.ToInt32(View.RowsToLoad) && CoreServices.Project != null && CoreServices.Project.ProjectIsOpened)
            {
                // Example: loaded with 1000 and saved with 500 while a project is open, the shell
                // gets 500 and the baseline becomes 500, so saving 500 again skips this. With no
                // project open the baseline stays at 1000, so a later save made while a project is
                // open still applies the change.
                CoreServices.Shell.SetPageSize(GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad);
                m_originalRowsToLoad = Convert.ToInt32(View.RowsToLoad);
            }
            // Unlike the page size, the timeout is pushed to the data service on every save.
            CoreServices.Data.QueryTimeout = View.QueryTimeout;
        }

        public void ResetSettings()
        {
            // Reset returns the store to its defaults and Save persists them. LoadSettings then
            // refreshes the view and resets the rows-to-load baseline to the default.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Reset();
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Save();
            LoadSettings();
        }

        public void RestoreTemplateFiles()
        {
            // The view's templates path is saved before the project resets its template files.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath = View.TemplatesPath;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Save();
            CoreServices.Project.ResetTemplateFiles();
        }

        private void LoadSettings()
        {
            View.UseOnlineHelp = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.UseOnlineHelp;
            View.HideStartPageOnProjectOpen = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HideStartPageOnProjectOpen;
            View.ShowStartPageOnStartUp = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ShowStartPageOnStart;
            View.DefaultProjectPath = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.DefaultProjectsPath;
            View.RowsToLoad = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad.ToString();
            View.QueryTimeout = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.QueryTimeout;
            View.HistoryListLength = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HistoryListLength;
            View.ShowTemplateManagerAutoSaveWarningMessage = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ShowTemplateManagerAutoSaveWarning;
            View.SendAnonymousUsage = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.SendAnonymousUsage;
            View.LoggingLevel = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.LoggingLevel;
            // An empty stored data source type is replaced with a fixed name and written back into
            // DefaultServerSettings, so the fallback is stored and not only shown.
            if (string.IsNullOrEmpty(DefaultServerSettings.DefaultDataSource))
                DefaultServerSettings.DefaultDataSource = "Microsoft SQLServer";

            //Settings for default DB server
            View.DefaultDataSourceType = DefaultServerSettings.DefaultDataSource;
            View.DefaultServer = DefaultServerSettings.GetDefaultServer(View.DefaultDataSourceType);

            //Check for default directories. This solves problems when a file path is cleared by the user
            if (string.IsNullOrEmpty(View.DefaultProjectPath))
                View.DefaultProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Product.CurrentProduct.ProductName, @"Projects");

            // The templates path shown comes from FilesAndFolders.TemplatesFolder rather than
            // directly from UserSettings.TemplatesPath.
            View.TemplatesPath = GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders.TemplatesFolder;

            //Save our original value for rows to load
            m_originalRowsToLoad = Convert.ToInt32(View.RowsToLoad);
        }
    }
}
