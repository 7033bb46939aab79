/*
 * A settings page that copies stored user settings into its controls on Load, lets the user edit
 * them, and writes them back when SaveChanges is called. Load runs LoadSettings and only then sets
 * m_loaded, so a SaveChanges before a successful load writes nothing and reports success.
 * ResetToDefault reruns LoadSettings, which rereads the stored values. In the server area,
 * choosing a data source type refills the server combo from DefaultServerSettings history. Refresh
 * starts a background server search whose continuation runs on the UI thread, updates the status
 * strip and fills the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    /// <summary>
    /// Tabbed MDI application view which contains general settings which 
    /// apply to the entire program.
    /// </summary>
    public partial class GeneralSettings : SettingsControl
    {
        /// <summary>
        /// Row count as read by LoadSettings; SaveChanges refreshes it when the saved count
        /// differs.
        /// </summary>
        private int m_originalRowsToLoad;
        /// <summary>
        /// Set by CancelServerSearch; the search continuation checks it and returns before touching
        /// any control.
        /// </summary>
        private bool m_viewClosed;
        /// <summary>
        /// True only after LoadSettings finished without throwing, so the designer's placeholder
        /// values (1000 rows, 600 s timeout) are never saved by a page that failed to load.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        ///  The page to bring into view.  This allows other views to deep link
        ///  into the general program settings screen.
        /// </summary>
        public string InitialPage { get; set; }

        /// <summary>
        /// Write-only: replaces every item in the server combo with the given names.
        /// </summary>
        public List<string> ServerList
        {
            set
            {
                this.comboBoxServers.Items.Clear();
                // A null list would throw here on ToArray.
                this.comboBoxServers.Items.AddRange(value.ToArray());
            }
        }

        /// <summary>
        /// Backed by the combo's Text, so it can hold a typed server name that is not in the list.
        /// </summary>
        public string DefaultServer
        {
            get { return this.comboBoxServers.Text; }
            set { this.comboBoxServers.Text = value; }
        }

        /// <summary>
        /// Setting this to an item's text changes the selection, which raises
        /// ComboBoxDataSourceTypes_SelectedIndexChanged and reloads the server history.
        /// </summary>
        public string DefaultDataSourceType
        {
            get { return this.comboBoxDataSourceTypes.Text; }
            set { this.comboBoxDataSourceTypes.Text = value; }
        }

        public string DefaultProjectPath
        {
            get { return this.textBoxProjectPath.Text; }
            set { this.textBoxProjectPath.Text = value; }
        }

        public bool ShowTemplateManagerAutoSaveWarningMessage
        {
            get { return this.checkBoxTemplateManagerWarning.Checked; }
            set { this.checkBoxTemplateManagerWarning.Checked = value; }
        }

        public bool SendAnonymousUsage
        {
            get { return this.checkBoxAnonymousUsage.Checked; }
            set { this.checkBoxAnonymousUsage.Checked = value; }
        }

        /// <summary>
        /// Kept as text because the box's Text may hold typed, unparsed input; SaveChanges checks
        /// it with int.TryParse. The designer limits the value to 1 through 1,000,000,000.
        /// </summary>
        public string RowsToLoad
        {
            get { return this.numericUpDownRowsToLoad.Text; }
            set { this.numericUpDownRowsToLoad.Text = value; }
        }

        /// <summary>
        /// The control allows 0 to 600 seconds, with 0 meaning no timeout. Assigning a value
        /// outside that range makes NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        public int QueryTimeout
        {
            get { return (int)this.numericUpDownQueryTimeout.Value; }
            set { this.numericUpDownQueryTimeout.Value = (decimal)value; }
        }

        public LoggingLevel LoggingLevel
        {
            get
            {
                ComboBoxItem<LoggingLevel> item = this.comboBoxLoggingLevel.SelectedItem as ComboBoxItem<LoggingLevel>;
                // Falls back to Error when nothing is selected.
                if (item == null)
                    return LoggingLevel.Error;
                return item.Value;
            }
            set
            {
                // Every item is a ComboBoxItem<LoggingLevel> added by the constructor. If no item
                // matches, the current selection is left unchanged.
                foreach (ComboBoxItem<LoggingLevel> item in this.comboBoxLoggingLevel.Items)
                {
                    if (item.Value == value)
                        this.comboBoxLoggingLevel.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// The status strip is hidden together with the server panel because it only reports the
        /// server search.
        /// </summary>
        public bool ServerDefaultsVisible
        {
            get { return this.panelServerDefaults.Visible; }
            set
            {
                this.panelServerDefaults.Visible = value;
                this.statusStrip.Visible = value;
            }
        }

        /// <summary>
        /// Written by the background search task and read in its continuation, which runs only
        /// after the task has completed.
        /// </summary>
        List<string> m_serverList = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public GeneralSettings()
        {
            this.InitializeComponent();
            Text = Resources.GeneralSettingsTitle;

            // One entry per LoggingLevel enum value, shown by name and keeping the enum value for
            // the LoggingLevel property.
            foreach (LoggingLevel item in Enum.GetValues(typeof(LoggingLevel)))
            {
                ComboBoxItem<LoggingLevel> theItem = new ComboBoxItem<LoggingLevel>();
                theItem.Value = item;
                theItem.Text = item.ToString();
                this.comboBoxLoggingLevel.DisplayMember = "Text";
                this.comboBoxLoggingLevel.ValueMember = "Value";
                this.comboBoxLoggingLevel.Items.Add(theItem);
            }

            foreach (string ds in CoreServices.Data.SupportedDatasourceTypes)
            {
                this.comboBoxDataSourceTypes.Items.Add(ds);
            }

            // With only one supported data source type, there is no choice to make, so the server
            // panel and status strip are hidden.
            this.ServerDefaultsVisible = CoreServices.Data.SupportedDatasourceTypes.Count > 1;

            // The rows-per-page setting is shown only when pageable grids show paging controls.
            this.panelPaging.Visible = PageableGrid.ShowPagingControls;
        }

        #region SettingsControl overrides.

        /// <summary>
        /// A unique key for identifying the Settings Control type
        /// </summary>
        public override string Key
        {
            get { return ProgramSettingsKeys.GeneralSettings; }
        }

        /// <summary>
        /// Called to save changed to the the settings being edited
        /// </summary>
        /// <returns>true if the save changes operation is successful or there are no changes to apply, false otherwise</returns>
        public override bool SaveChanges()
        {
            // Nothing was loaded, so there is nothing to save; true keeps the settings dialog from
            // treating this as a failure.
            if (!m_loaded)
                return true;

            string msg = string.Empty;

            // Errors are collected into one message. The project path is checked first;
            // TryEnsureDirectory is expected to create the folder if it can.
            if (!ProgramSettingsPresenter.TryEnsureDirectory(this.DefaultProjectPath))
                msg = string.Format(Resources.InvalidDefaultProjectPath, this.DefaultProjectPath);

            int theRowsToLoad = 0;
            // The row-count error is appended after a newline. If it is the only error, the
            // message starts with that newline, which still passes the whitespace test below.
            if (int.TryParse(this.RowsToLoad, out theRowsToLoad) == false)
                msg += Environment.NewLine + Resources.InvalidRowsToLoad;
            
            // On any error, the warning is shown, nothing is written and false is returned.
            if (string.IsNullOrWhiteSpace(msg) == false)
            {
                Messaging.ShowWarningMessage(msg);
                return false;
            }

            UserSettings.Default.DefaultProjectsPath = this.DefaultProjectPath;
            UserSettings.Default.HelpSourceSelected = true;
            // Convert.ToInt32 here gives the same number that TryParse above already accepted.
            UserSettings.Default.HghMaximumRecordsToLoad = Convert.ToInt32(this.RowsToLoad);
            UserSettings.Default.ShowTemplateManagerAutoSaveWarning = this.ShowTemplateManagerAutoSaveWarningMessage;
            UserSettings.Default.ShowDynamicStationGroupStationCreationWarning = checkBoxStationGroupWarning.Checked;
            UserSettings.Default.ShowSampleSetStationCreationWarning = checkBoxStationSampleSetWarning.Checked;
            UserSettings.Default.LoggingLevel = this.LoggingLevel;
            UserSettings.Default.QueryTimeout = this.QueryTimeout;
            
            // The usage preference is only acted on when it changed. Turning it off sends the
            // event before storing false; turning it on stores true before sending the event, so
            // the change is reported in both directions.
            if (UserSettings.Default.SendAnonymousUsage != SendAnonymousUsage)
            {
                if (SendAnonymousUsage == false)
                {
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Application, "Change settings", new Dictionary<string, string> { { "Save Anonymous Usage Preference", string.Format("{0}", SendAnonymousUsage) } });
                    UserSettings.Default.SendAnonymousUsage = SendAnonymousUsage;
                }
                else
                {
                    UserSettings.Default.SendAnonymousUsage = SendAnonymousUsage;
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Application, "Change settings", new Dictionary<string, string> { { "Save Anonymous Usage Preference", string.Format("{0}", SendAnonymousUsage) } });
                }
            }

            // Applies the new level to the running logger right away, not just to the stored
            // setting.
            Logger.LoggingLevel = this.LoggingLevel;
            DefaultServerSettings.DefaultDataSource = DefaultDataSourceType;
            // Saves the chosen server as the default for the selected type and adds it to that
            // type's history.
            DefaultServerSettings.SetDefaultServer(DefaultDataSourceType, DefaultServer);
            DefaultServerSettings.AddServerToHistory(DefaultDataSourceType, DefaultServer);

            // Persists the settings, then passes the saved row count to the shell as its page
            // size.
            UserSettings.Default.Save();
            CoreServices.Shell.SetPageSize(UserSettings.Default.HghMaximumRecordsToLoad);

            if (m_originalRowsToLoad != Convert.ToInt32(this.RowsToLoad))
            {
                m_originalRowsToLoad = Convert.ToInt32(this.RowsToLoad);
            }

            // Pushes the timeout to the data service so later queries use it.
            CoreServices.Data.QueryTimeout = this.QueryTimeout;

            return true;
        }

        /// <summary>
        /// Called to revert is edited items to their default values
        /// </summary>
        public override void ResetToDefault()
        {
            this.LoadSettings();
        }

        #endregion

        /// <summary>
        /// Copies stored settings into the controls and fills in fallbacks. The order matters: the
        /// data source type is set before the server, because setting the type rewrites the server
        /// box.
        /// </summary>
        private void LoadSettings()
        {
            this.DefaultProjectPath = UserSettings.Default.DefaultProjectsPath;
            this.RowsToLoad = UserSettings.Default.HghMaximumRecordsToLoad.ToString();
            this.QueryTimeout = UserSettings.Default.QueryTimeout;
            this.ShowTemplateManagerAutoSaveWarningMessage = UserSettings.Default.ShowTemplateManagerAutoSaveWarning;
            checkBoxStationGroupWarning.Checked = UserSettings.Default.ShowDynamicStationGroupStationCreationWarning;
            checkBoxStationSampleSetWarning.Checked = UserSettings.Default.ShowSampleSetStationCreationWarning;
            this.SendAnonymousUsage = UserSettings.Default.SendAnonymousUsage;

            this.LoggingLevel = UserSettings.Default.LoggingLevel;

            // With no stored type, the default is set to "Microsoft SQLServer" and written back to
            // DefaultServerSettings.
            if (String.IsNullOrEmpty(DefaultServerSettings.DefaultDataSource))
                DefaultServerSettings.DefaultDataSource = "Microsoft SQLServer";

            DefaultDataSourceType = DefaultServerSettings.DefaultDataSource;
            // Reassigned after the type change has already set it, so the stored default server
            // wins.
            DefaultServer = DefaultServerSettings.GetDefaultServer(DefaultDataSourceType);

            if (String.IsNullOrEmpty(this.DefaultProjectPath) == true)
            {
                // An empty path becomes Personal folder\ProductName\Projects.
                this.DefaultProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                       Product.CurrentProduct.ProductName,
                                                       "Projects");
            }

            // Parses the text set a few lines above from the stored integer.
            m_originalRowsToLoad = Convert.ToInt32(this.RowsToLoad);
        }

        #region Component Events

        /// <summary>
        /// Disabling Refresh stops a second search from starting while one is running; the marquee
        /// bar shows activity.
        /// </summary>
        void StartOperation(string operationMessage)
        {
            this.buttonRefresh.Enabled = false;
            this.toolStripStatusLabel.Text = operationMessage;
            this.toolStripProgressBar.Visible = true;
        }

        void StopOperation(string operationMessage)
        {
            this.buttonRefresh.Enabled = true;
            this.toolStripStatusLabel.Text = operationMessage;
            this.toolStripProgressBar.Visible = false;
        }

        void SearchForServers()
        {
            StartOperation(Resources.searchingForServersMessage);

            // The type is read here on the UI thread because the task body runs on a pool thread
            // and must not read controls.
            string typeOfDataSource = this.DefaultDataSourceType;
            
            Task task = new Task(() =>
            {
                m_serverList = CoreServices.Data.GetDataServers(typeOfDataSource);
            });

            // The continuation uses the context captured on the UI thread, so it may update
            // controls.
            task.ContinueWith(t1 =>
            {
                if (m_viewClosed)
                {
                    // Don't attempt to access any UI controls.  The window was closed.
                    return;
                }

                // On failure the exception is logged and the old server list is kept.
                if (t1.IsFaulted)
                {
                    Logger.LogException(t1.Exception);
                    StopOperation(string.Format(Resources.searchingForServersFailedMessage));
                }
                else
                {
                    StopOperation(Resources.ReadyMessage);
                    this.ServerList = m_serverList;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Started only after the continuation is attached.
            task.Start();
        }

        /// <summary>
        /// Only sets the flag; a search already running still completes, but its result is ignored.
        /// </summary>
        void CancelServerSearch()
        {
            m_viewClosed = true;
        }

        private void GeneralSettings_Load(object sender, EventArgs e)
        {
            try
            {
                LoadSettings();
                // Reached only if LoadSettings succeeded. After an error, the message is shown and
                // later SaveChanges calls return true without writing.
                m_loaded = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        private void ComboBoxDataSourceTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The forget button and the help link apply only to the "Microsoft SQLServer"
                // type.
                buttonForgetServer.Visible = this.DefaultDataSourceType.Equals("Microsoft SQLServer");
                linkLabelHelp.Visible = this.DefaultDataSourceType.Equals("Microsoft SQLServer");
                // Shows the stored default server for the new type, then replaces the list with
                // that type's history.
                DefaultServer = DefaultServerSettings.GetDefaultServer(DefaultDataSourceType);
                this.comboBoxServers.Items.Clear();
                this.comboBoxServers.Items.AddRange(DefaultServerSettings.GetServerHistory(this.DefaultDataSourceType).ToArray());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonForgetServer_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes the server from the stored history first, then from the combo.
                DefaultServerSettings.RemoveServerFromHistory(DefaultDataSourceType, comboBoxServers.Text);

                foreach (string entry in comboBoxServers.Items)
                {
                    if (entry.Equals(comboBoxServers.Text))
                    {
                        // The break is needed: removing an item and then continuing the foreach
                        // would throw, because the collection changed.
                        comboBoxServers.Items.Remove(entry);
                        break;
                    }
                }

                comboBoxServers.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                this.SearchForServers();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonProjectFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens at the current path and is disposed afterward. The text box
                // changes only when the user confirms with OK.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog() { SelectedPath = this.textBoxProjectPath.Text })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        this.textBoxProjectPath.Text = dialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
