/*
 * Runs a wizard-style dialog that publishes the project's sharing output to a local folder, a
 * public FTP site or a hosted FTP site, and stores its settings as named configurations. Each tab
 * holds a settings control added through AddSettingsControl. A Publish click first runs the folder
 * publisher, writing either to the chosen local folder or to an emptied temporary folder.
 * HandleProgressFinished then completes a folder publish, or, for FTP destinations, starts the FTP
 * transfer stage, which reports back through the same handler. The m_isPublishing flag drives
 * which controls are enabled, and SaveSettings serializes every tab plus the destination through
 * ConfigurationManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.OnlineSharing.Properties;
using GALMETRA.DataManagement.OnlineSharing.Services;

namespace GALMETRA.DataManagement.OnlineSharing
{
	public class FormExportOnlineSharing : Form, IOnlineSharingHost
	{
		/// <summary>
		/// Has the same signature as HandleProgressFinished, so that method can hand itself to
		/// Invoke when it is called off the UI thread.
		/// </summary>
		private delegate void DelegateHandleProgressFinished(object sender, bool bFinished);

		/// <summary>
		/// Has the same signature as UpdateProgress, so that method can re-invoke itself on the UI
		/// thread.
		/// </summary>
		private delegate void DelegateUpdateProgress(string stringArg, int progressValue);

		/// <summary>
		/// Maps each tab page to the settings control docked in it. AddSettingsControl fills it,
		/// StartPublishFolder hands its values to the folder publisher, and SaveSettings serializes
		/// each one.
		/// </summary>
		private Dictionary<TabPage, OnlineSharingSettingsControl> m_settingsControls = new Dictionary<TabPage, OnlineSharingSettingsControl>();

		/// <summary>
		/// Holds the working settings: the overwrite and auto-launch flags, per-module data, a
		/// destination snapshot and the published links. Load replaces it with deserialized data
		/// when a configuration was passed in.
		/// </summary>
		private OnlineSharingSettings m_settings = new OnlineSharingSettings();

		/// <summary>
		/// Holds the remote subfolder for the FTP stage, set by DetermineFTPSubFolder before each
		/// publish. It is the link folder for public FTP, the generated id for hosted FTP, and
		/// empty for a local folder.
		/// </summary>
		private string m_ftpSubFolder;

		/// <summary>
		/// Runs the first stage of every publish.
		/// </summary>
		private PublishProcess m_folderPublisher;

		/// <summary>
		/// Runs the second stage, which is started only for the two FTP destination types.
		/// </summary>
		private FTPTransferProcess m_ftpPublisher;

		/// <summary>
		/// Stays true from a successful Publish click until completion, an unfinished report or a
		/// cancel. It gates the controls and the confirmation shown on closing.
		/// </summary>
		private bool m_isPublishing;

		/// <summary>
		/// Holds a fresh Guid with its dashes removed, which gives 32 hex characters. It serves as
		/// the hosted link folder and as the folder publisher's init value.
		/// </summary>
		private string m_idUserLog;

		/// <summary>
		/// Built from application settings in InitMembers. Other code reads it through
		/// WelnenexHydroGeologicFTPInfo or through its FTPSite value.
		/// </summary>
		private FTPConnectionInfo m_welnenexFtpInfo;

		/// <summary>
		/// Matches the text that WelnenexHydroGeologicFtpUploadInfo replaces in the site value.
		/// </summary>
		public const string FolderZALNEVEXClient = "ZALNEVEXClient";

		/// <summary>
		/// Holds the configuration being edited. Null means a new one, which changes how Load fills
		/// the name and how SaveSettings checks duplicates and stores.
		/// </summary>
		private IOnlineSharingConfiguration m_currentConfiguration;

		/// <summary>
		/// Holds the destination edited in FormPublish. Load creates it and the hosted publish path
		/// rewrites its host and link folder.
		/// </summary>
		private PublishDestinationInfo m_destinationInfo;

		private IContainer components;

		private Panel panelBottom;

		private Panel panelMain;

		private TabControl tabControlMain;

		private Panel panelButtons;

		private Button buttonCancel;

		private Button buttonPublish;

		private Button buttonNext;

		private Button buttonPrevious;

		private ToolTip toolTip;

		private FolderBrowserDialog folderBrowserDialog;

		private StatusStrip statusStrip;

		private ToolStripProgressBar toolStripProgressBar;

		private ToolStripStatusLabel toolStripStatusLabel;

		private ToolStrip toolStripMain;

		private ToolStripButton buttonSave;

		private ToolStripButton buttonSaveAs;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripLabel labelSettingsName;

		private ToolStripTextBox textBoxName;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripButton buttonLaunchBrowser;

		/// <summary>
		/// Returns a new FTPConnectionInfo filled by CopyFrom on each access, rather than the
		/// stored instance itself.
		/// </summary>
		private FTPConnectionInfo WelnenexHydroGeologicFTPInfo
		{
			get
			{
				FTPConnectionInfo info = new FTPConnectionInfo();
				info.CopyFrom(m_welnenexFtpInfo);
				return info;
			}
		}

		private string WelnenexHydroGeologicFtpUploadInfo
		{
			get
			{
				// Every occurrence of "ZALNEVEXClient" in the site is replaced. For example,
				// ".../ZALNEVEXClient" becomes ".../ZALNEVEXUploadInfo", the folder that receives the upload
				// log.
				return m_welnenexFtpInfo.FTPSite.Replace("ZALNEVEXClient", "ZALNEVEXUploadInfo");
			}
		}

		/// <summary>
		/// Passed to ConfigurationManager.AddConfiguration when SaveSettings creates a new
		/// configuration; the caller sets it.
		/// </summary>
		public IFolder ConfigurationFolder
		{
			get;
			set;
		}

		/// <summary>
		/// Raised after each SaveSettings call that actually stores data.
		/// </summary>
		public event EventHandler OnConfigurationsModified;

		/// <summary>
		/// The configuration is read only in Load, so it may be null here. Settings tabs are added
		/// afterwards through AddSettingsControl.
		/// </summary>
		public FormExportOnlineSharing(IOnlineSharingConfiguration configuration)
		{
			InitializeComponent();
			InitMembers();
			m_currentConfiguration = configuration;
		}

		/// <summary>
		/// Seeds the dialog with the current destination and flags, and copies them back only on
		/// OK. For hosted FTP, the link folder becomes the id that ConstructUserLogInId has just
		/// generated. Any other dialog result returns false and leaves everything unchanged.
		/// </summary>
		private bool CollectDataPublishDestination()
		{
			using (FormPublish formPublish = new FormPublish(m_destinationInfo, folderBrowserDialog))
			{
				formPublish.AlwaysOverWriteLocalFolder = m_settings.AlwaysOverwriteLocalFolder;
				formPublish.LaunchBrowser = m_settings.AutoLaunch;
				if (formPublish.ShowDialog(this) == DialogResult.OK)
				{
					m_settings.AlwaysOverwriteLocalFolder = formPublish.AlwaysOverWriteLocalFolder;
					m_settings.AutoLaunch = formPublish.LaunchBrowser;
					formPublish.GetData(m_destinationInfo);
					if (m_destinationInfo.DestinationType == OnlinePublishDestinationType.SWSFTP)
					{
						m_destinationInfo.LinkFolder = m_idUserLog;
					}
					return true;
				}
				return false;
			}
		}

		private void EnableGUI(bool enabled)
		{
			tabControlMain.Enabled = enabled;
		}

		/// <summary>
		/// Derives enabling from the publishing flag and the tab index. For example, with three
		/// tabs at index 2 and no publish running, Previous is enabled and Next is disabled because
		/// 2 &lt; 2 is false.
		/// </summary>
		private void SetControlsStatus()
		{
			if (!m_isPublishing)
			{
				toolStripStatusLabel.Text = "";
			}
			SetProgressBarVisible(visible: m_isPublishing);
			tabControlMain.Enabled = !m_isPublishing;
			buttonPrevious.Enabled = (tabControlMain.SelectedIndex > 0 && !m_isPublishing);
			buttonNext.Enabled = (tabControlMain.SelectedIndex < tabControlMain.TabPages.Count - 1 && !m_isPublishing);
			buttonPublish.Enabled = (!m_isPublishing);
		}

		/// <summary>
		/// Sets the label to the form width minus 40, minus the bar width when the bar is shown.
		/// For example, a 600-wide form with a visible 100-wide bar gives 460.
		/// </summary>
		private void SetStatusBarWidth()
		{
			toolStripStatusLabel.Width = base.Width - 40;
			if (toolStripProgressBar.Visible)
			{
				ToolStripStatusLabel obj = toolStripStatusLabel;
				obj.Width -= toolStripProgressBar.Width;
			}
		}

		private void SetProgressBarVisible(bool visible)
		{
			toolStripProgressBar.Visible = visible;
			SetStatusBarWidth();
		}

		/// <summary>
		/// Re-invokes itself synchronously when called from another thread. DoEvents lets the label
		/// and bar repaint between publisher steps, and any failure, such as a value outside the
		/// bar's range, is shown instead of thrown.
		/// </summary>
		private void UpdateProgress(string text, int progressValue)
		{
			if (base.InvokeRequired)
			{
				Invoke(new DelegateUpdateProgress(UpdateProgress), text, progressValue);
			}
			else
			{
				try
				{
					if (toolStripStatusLabel != null)
					{
						toolStripStatusLabel.Text = text;
					}
					if (toolStripProgressBar != null)
					{
						toolStripProgressBar.Value = progressValue;
					}
					Application.DoEvents();
				}
				catch (Exception ex)
				{
					Messaging.LogAndShowErrorMessage(ex);
				}
			}
		}

		/// <summary>
		/// Resets the cursor, status text and bar, then re-enables the tabs. It is used when a
		/// stage reports that it did not finish.
		/// </summary>
		private void ClearUI()
		{
			Cursor = Cursors.Default;
			toolStripStatusLabel.Text = "";
			toolStripProgressBar.Value = 0;
			EnableGUI(enabled: true);
			SetControlsStatus();
			Application.DoEvents();
		}

		/// <summary>
		/// Both publishers feed the same two handlers, so HandleProgressFinished tells the stages
		/// apart by sender. The hosted FTP user name and password are decrypted from application
		/// settings.
		/// </summary>
		private void InitMembers()
		{
			m_folderPublisher = new PublishProcess();
			m_folderPublisher.ProgressFinished += Publisher_ProgressFinished;
			m_folderPublisher.UpdateProgress += Publisher_UpdateProgress;
			m_ftpPublisher = new FTPTransferProcess();
			m_ftpPublisher.ProgressFinished += Publisher_ProgressFinished;
			m_ftpPublisher.UpdateProgress += Publisher_UpdateProgress;
			string userName = Encryptor.GetInstance().DecryptString(WHWebServerSettings.Default.FTPUserNameEncrypted);
			string password = Encryptor.GetInstance().DecryptString(WHWebServerSettings.Default.FTPPasswordEncrypted);
			m_welnenexFtpInfo = new FTPConnectionInfo();
			m_welnenexFtpInfo.FTPSite = WHWebServerSettings.Default.OnlineSharingFTPSite;
			m_welnenexFtpInfo.WebURL = WHWebServerSettings.Default.OnlineSharingWebURL;
			m_welnenexFtpInfo.Port = WHWebServerSettings.Default.Port;
			m_welnenexFtpInfo.UserName = userName;
			m_welnenexFtpInfo.Password = password;
		}

		/// <summary>
		/// Runs on every Publish click, before the destination dialog, so each attempt gets a new
		/// id.
		/// </summary>
		private void ConstructUserLogInId()
		{
			string guidString = Guid.NewGuid().ToString();
			m_idUserLog = guidString.Replace("-", "");
			m_folderPublisher.Init(m_idUserLog);
		}

		/// <summary>
		/// The subfolder is determined first because for hosted FTP it also overwrites LinkFolder.
		/// FTP destinations stage their output in the emptied temporary folder, which the FTP stage
		/// later uploads from.
		/// </summary>
		private void StartPublish()
		{
			DetermineFTPSubFolder();
			EnableGUI(enabled: false);
			string publishFolder;
			if (m_destinationInfo.DestinationType == OnlinePublishDestinationType.Folder)
			{
				publishFolder = m_destinationInfo.LocalFolder;
			}
			else
			{
				publishFolder = CheckTemporaryPublishFolder();
			}
			StartPublishFolder(publishFolder);
		}

		/// <summary>
		/// Marks a hosted destination as in-house. The bar's maximum is taken from the publisher's
		/// step count before it starts.
		/// </summary>
		private void StartPublishFolder(string folder)
		{
			m_folderPublisher.OutputFolder = folder;
			m_folderPublisher.ModuleControls = m_settingsControls.Values.ToList();
			PublishProcess folderPublisher = m_folderPublisher;
			OnlinePublishDestinationType destinationType = m_destinationInfo.DestinationType;
			folderPublisher.DestinationIsInHouse = (destinationType == OnlinePublishDestinationType.SWSFTP);
			toolStripProgressBar.Minimum = 0;
			toolStripProgressBar.Maximum = m_folderPublisher.TotalSteps;
			m_folderPublisher.Start();
		}

		/// <summary>
		/// Runs the public FTP second stage. If the link folder already exists, it is refused on
		/// the host that equals CoreServices.Export.WHFtpHost; elsewhere the user must confirm
		/// overwriting. Otherwise the folder is created. A TerminationException is caught by
		/// HandleProgressFinished, which cancels the publish.
		/// </summary>
		private void StartPublishFTP()
		{
			SshNetWrapper wrapper = new SshNetWrapper(m_destinationInfo.FtpHost, m_destinationInfo.FTPSite.Port, m_destinationInfo.FTPSite.UserName, m_destinationInfo.FTPSite.Password);
			wrapper.Connect();
			if (wrapper.PathExists(m_destinationInfo.LinkFolder))
			{
				if (m_destinationInfo.FtpHost.Equals(CoreServices.Export.WHFtpHost, StringComparison.OrdinalIgnoreCase))
				{
					Messaging.ShowInformationMessage(string.Format(Resources.NotAllowedToOverrideOnWHWebsite, m_destinationInfo.LinkFolder));
					throw new TerminationException();
				}
				if (Messaging.ShowYesNoMessage(string.Format(Resources.OnlineShareFolderAlreadyExists, m_destinationInfo.LinkFolder), false) != DialogResult.Yes)
				{
					throw new TerminationException();
				}
			}
			else
			{
				wrapper.CreateFTPFolder(m_destinationInfo.LinkFolder, true);
			}
			wrapper.Disconnect();
			string temporaryPublishedFolder = CoreServices.Export.OnlineSharingTemporaryFolder;
			m_ftpPublisher.SetData(temporaryPublishedFolder, m_destinationInfo, m_ftpSubFolder);
			toolStripProgressBar.Minimum = 0;
			toolStripProgressBar.Maximum = m_ftpPublisher.TotalSteps;
			m_ftpPublisher.Start();
		}

		/// <summary>
		/// Runs the hosted second stage: an existing link folder is refused outright, with no
		/// overwrite prompt. The upload log folder and the folder publisher's log file are also
		/// handed to the transfer.
		/// </summary>
		private void StartWHPublishFTP(string urlLogFolder, string logFile)
		{
			SshNetWrapper wrapper = new SshNetWrapper(m_destinationInfo.FtpHost, m_destinationInfo.FTPSite.Port, m_destinationInfo.FTPSite.UserName, m_destinationInfo.FTPSite.Password);
			wrapper.Connect();
			if (wrapper.PathExists(m_destinationInfo.LinkFolder))
			{
				Messaging.ShowInformationMessage(string.Format(Resources.NotAllowedToOverrideOnWHWebsite, m_destinationInfo.FtpFolder));
				throw new TerminationException();
			}
			wrapper.CreateFTPFolder(m_destinationInfo.LinkFolder, false);
			wrapper.Disconnect();
			string temporaryPublishedFolder = CoreServices.Export.OnlineSharingTemporaryFolder;
			m_ftpPublisher.SetData(temporaryPublishedFolder, m_destinationInfo, m_ftpSubFolder);
			m_ftpPublisher.SetUploadLogFileInfo(urlLogFolder, logFile);
			toolStripProgressBar.Minimum = 0;
			toolStripProgressBar.Maximum = m_ftpPublisher.TotalSteps;
			m_ftpPublisher.Start();
		}

		/// <summary>
		/// Empties the temporary folder after UtilPath.CheckDirectory, so files from an earlier
		/// publish are not uploaded again.
		/// </summary>
		private string CheckTemporaryPublishFolder()
		{
			string temporaryPublishedFolder = CoreServices.Export.OnlineSharingTemporaryFolder;
			UtilPath.CheckDirectory(temporaryPublishedFolder);
			UtilPath.EmptyFolder(temporaryPublishedFolder);
			return temporaryPublishedFolder;
		}

		/// <summary>
		/// Opens the URL through the shell. An empty result, such as from an unmatched destination
		/// type, is skipped.
		/// </summary>
		private void LaunchBrowser()
		{
			string webUrl = ConstructWebURL();
			if (!string.IsNullOrWhiteSpace(webUrl))
			{
				Process.Start(webUrl);
			}
		}

		/// <summary>
		/// Builds the URL per destination. For a local folder it is the output folder plus
		/// index.html. For public FTP, a link folder "/root/abc" yields the segment "/abc",
		/// combined with the web URL. For hosted FTP it is the web URL, then the subfolder id, then
		/// index.html.
		/// </summary>
		private string ConstructWebURL()
		{
			string webUrl = "";
			switch (m_destinationInfo.DestinationType)
			{
			case OnlinePublishDestinationType.Folder:
				webUrl = Path.Combine(m_folderPublisher.OutputFolder, "index.html");
				break;
			case OnlinePublishDestinationType.PublicFTP:
			{
				int lastSlashIndex = m_destinationInfo.LinkFolder.LastIndexOf('/');
				string webFolder = m_destinationInfo.LinkFolder.Substring(lastSlashIndex);
				webUrl = UtilPath.CombineURL(m_destinationInfo.FTPSite.WebURL, webFolder);
				break;
			}
			case OnlinePublishDestinationType.SWSFTP:
				webUrl = UtilPath.CombineURL(WelnenexHydroGeologicFTPInfo.WebURL, m_ftpSubFolder);
				webUrl = UtilPath.CombineURL(webUrl, "index.html");
				break;
			}
			return webUrl;
		}

		/// <summary>
		/// Returns false without storing when the name is blank, or, for a new configuration only,
		/// when it equals an existing name ignoring case. A new configuration keeps the returned
		/// object, so later saves update it. An existing one is renamed and overwritten.
		/// </summary>
		private bool SaveSettings()
		{
			if (string.IsNullOrWhiteSpace(textBoxName.Text))
			{
				Messaging.ShowInformationMessage(Resources.ConfigurationNameRequired);
				textBoxName.Focus();
				return false;
			}
			if (m_currentConfiguration == null)
			{
				IEnumerable<IOnlineSharingConfiguration> projectConfigurations = ConfigurationManager.GetProjectConfigurations();
				foreach (IOnlineSharingConfiguration config in projectConfigurations)
				{
					if (textBoxName.Text.Equals(config.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						Messaging.ShowInformationMessage(Resources.ConfigurationNameExists);
						textBoxName.Focus();
						return false;
					}
				}
			}
			// Clears the module data first, so each save holds exactly the current tabs, keyed by
			// control title.
			m_settings.ModuleSettings.Clear();
			foreach (OnlineSharingSettingsControl settingsControl in m_settingsControls.Values)
			{
				m_settings.ModuleSettings.Add(settingsControl.Title, settingsControl.SerializeSettings());
			}
			m_settings.DestinationInfo = new PublishDestinationInfo();
			// Stores a copy of the destination, so later publish-time changes to m_destinationInfo
			// do not alter the saved snapshot.
			m_settings.DestinationInfo.CopyFrom(m_destinationInfo);
			string data = m_settings.Serialize();
			if (m_currentConfiguration == null)
			{
				m_currentConfiguration = ConfigurationManager.AddConfiguration(textBoxName.Text, data, ConfigurationFolder);
			}
			else
			{
				m_currentConfiguration.Name = textBoxName.Text;
				m_currentConfiguration.Data = data;
				ConfigurationManager.SaveConfiguration(m_currentConfiguration);
			}
			this.OnConfigurationsModified?.Invoke(this, new EventArgs());
			return true;
		}

		/// <summary>
		/// Handles the finish of both stages. An unfinished report ends the publish and resets the
		/// UI. A folder destination completes after stage one. For FTP destinations, a report from
		/// the folder publisher starts the upload, and a report from the transfer completes the
		/// publish.
		/// </summary>
		private void HandleProgressFinished(object sender, bool finished)
		{
			if (base.InvokeRequired)
			{
				Invoke(new DelegateHandleProgressFinished(HandleProgressFinished), sender, finished);
				return;
			}
			Cursor = Cursors.Default;
			try
			{
				if (!finished)
				{
					m_isPublishing = false;
					ClearUI();
					return;
				}
				switch (m_destinationInfo.DestinationType)
				{
				case OnlinePublishDestinationType.Folder:
					CompletePublish();
					break;
				case OnlinePublishDestinationType.PublicFTP:
					if (sender == m_folderPublisher)
					{
						Cursor = Cursors.WaitCursor;
						StartPublishFTP();
					}
					else
					{
						CompletePublish();
					}
					break;
				case OnlinePublishDestinationType.SWSFTP:
				{
					// Stage two of a hosted publish. The hosted connection is copied in, then the
					// site value is split after its scheme is stripped. For example,
					// "srv/ZALNEVEXClient" becomes host "srv" and folder "/ZALNEVEXClient". The generated id
					// is then appended under that folder as the link folder.
					if (sender == m_folderPublisher)
					{
						Cursor = Cursors.WaitCursor;
						m_destinationInfo.FTPSite.CopyFrom(WelnenexHydroGeologicFTPInfo);
						string httpUrl = m_destinationInfo.FTPSite.FTPSite.Replace("ftp://", "");
						int startLen = httpUrl.IndexOf('/');
						string folder = httpUrl.Substring(startLen, httpUrl.Length - startLen);
						httpUrl = httpUrl.Substring(0, startLen);
						m_destinationInfo.FtpHost = httpUrl;
						m_destinationInfo.LinkFolder = UtilPath.UriCombine(folder, m_destinationInfo.LinkFolder);
						// Derives the log folder from the stored hosted site, not from the
						// rewritten destination.
						string urlLogFolder = WelnenexHydroGeologicFtpUploadInfo;
						StartWHPublishFTP(urlLogFolder, m_folderPublisher.LogFilePath);
					}
					else
					{
						CompletePublish();
					}
					break;
				}
				}
			}
			catch (TerminationException)
			{
				// TerminationException follows a refusal or decline whose message was already
				// shown, so this path only resets progress and cancels.
				toolStripProgressBar.Value = 0;
				EnableGUI(enabled: true);
				CancelPublishingProcess();
				Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				// Any other failure in a stage transition is logged and shown, then the UI is
				// reset the same way.
				Messaging.LogAndShowErrorMessage(ex);
				toolStripProgressBar.Value = 0;
				EnableGUI(enabled: true);
				CancelPublishingProcess();
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Clears the flag and refreshes the controls before any message is shown. ShowCompleteInfo
		/// records the link before the optional save, so the saved settings include it.
		/// </summary>
		private void CompletePublish()
		{
			m_isPublishing = false;
			SetControlsStatus();
			ShowCompleteInfo();
			if (m_settings.AutoLaunch)
			{
				LaunchBrowser();
			}
			if (Messaging.ShowYesNoMessage(Resources.ConfirmConfigurationChanges, false) == DialogResult.Yes)
			{
				SaveSettings();
			}
		}

		/// <summary>
		/// Builds the location shown to the user per destination type. For hosted FTP, the leading
		/// slash is kept and appended to the web URL: a link folder "/root/abc" gives the web URL
		/// plus "/abc". For public FTP, the segment after the last slash is combined.
		/// </summary>
		private void ShowCompleteInfo()
		{
			string publishedURL = "";
			switch (m_destinationInfo.DestinationType)
			{
			case OnlinePublishDestinationType.Folder:
				publishedURL = m_destinationInfo.LocalFolder;
				break;
			case OnlinePublishDestinationType.PublicFTP:
				publishedURL = UtilPath.CombineURL(m_destinationInfo.FTPSite.WebURL, m_destinationInfo.LinkFolder.Substring(m_destinationInfo.LinkFolder.LastIndexOf('/') + 1));
				break;
			case OnlinePublishDestinationType.SWSFTP:
			{
				int lastSlashIndex = m_destinationInfo.LinkFolder.LastIndexOf('/');
				string webFolder = m_destinationInfo.LinkFolder.Substring(lastSlashIndex);
				publishedURL = WelnenexHydroGeologicFTPInfo.WebURL + webFolder;
				break;
			}
			}
			string info = string.Format(Resources.OnlineSharingPublishedTo, publishedURL);
			string link = Path.Combine(publishedURL, "index.html");
			// Publishing to the same location again only refreshes its timestamp instead of adding
			// a second entry.
			if (m_settings.PublishLinks.ContainsKey(link))
			{
				m_settings.PublishLinks[link] = DateTime.Now;
			}
			else
			{
				m_settings.PublishLinks.Add(link, DateTime.Now);
			}
			Messaging.ShowInformationMessage(info);
		}

		private void DetermineFTPSubFolder()
		{
			OnlinePublishDestinationType destinationType = m_destinationInfo.DestinationType;
			if (destinationType == OnlinePublishDestinationType.PublicFTP)
			{
				m_ftpSubFolder = m_destinationInfo.LinkFolder;
				return;
			}
			// For hosted FTP, LinkFolder is reset to the bare id, which HandleProgressFinished
			// later prefixes with the remote folder.
			if (destinationType == OnlinePublishDestinationType.SWSFTP)
			{
				m_ftpSubFolder = m_idUserLog;
				m_destinationInfo.LinkFolder = m_idUserLog;
				return;
			}
			m_ftpSubFolder = "";
		}

		/// <summary>
		/// Acts only when no local folder is saved: the default project folder is created if
		/// missing and then used.
		/// </summary>
		private void CheckDefaultPublishFolder()
		{
			if (string.IsNullOrWhiteSpace(m_destinationInfo.LocalFolder))
			{
				string defaultPath = CoreServices.Export.OnlineSharingDefaultProjectFolder;
				if (!Directory.Exists(defaultPath))
				{
					Directory.CreateDirectory(defaultPath);
				}
				m_destinationInfo.LocalFolder = defaultPath;
			}
		}

		/// <summary>
		/// For a new configuration, picks a unique default name and returns early; finally still
		/// refreshes the controls. Otherwise it restores the name, settings and destination, then
		/// feeds each stored module entry to the tab whose key matches. Entries without a tab are
		/// ignored. Errors are shown with the read-settings message.
		/// </summary>
		private void FormExportOnlineSharing_Load(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				m_destinationInfo = new PublishDestinationInfo();
				// Save As is offered only when an existing configuration is loaded;
				// ButtonSave_Click enables it later.
				buttonSaveAs.Enabled = (m_currentConfiguration != null);
				if (m_currentConfiguration == null)
				{
					List<string> existingNames = new List<string>();
					IEnumerable<IOnlineSharingConfiguration> projectConfigurations = ConfigurationManager.GetProjectConfigurations();
					foreach (IOnlineSharingConfiguration config in projectConfigurations)
					{
						existingNames.Add(config.Name);
					}
					textBoxName.Text = existingNames.GetUniqueValue(Resources.DefaultConfigurationName, StringComparison.InvariantCultureIgnoreCase);
					return;
				}
				textBoxName.Text = m_currentConfiguration.Name;
				m_settings = OnlineSharingSettings.Deserialize(m_currentConfiguration.Data);
				m_destinationInfo.CopyFrom(m_settings.DestinationInfo);
				foreach (string key in m_settings.ModuleSettings.Keys)
				{
					if (tabControlMain.TabPages.ContainsKey(key))
					{
						m_settingsControls[tabControlMain.TabPages[key]].DeserializeSettings(m_settings.ModuleSettings[key]);
					}
				}
				CheckDefaultPublishFolder();
			}
			catch (Exception ex2)
			{
				Messaging.ShowErrorMessage(ex2, Resources.FormExportOnlineSharing_ErrReadSettings);
			}
			finally
			{
				Cursor = Cursors.Default;
				SetControlsStatus();
			}
		}

		private void TabControlMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				SetControlsStatus();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// SetControlsStatus disables this button on the first tab, which keeps the decrement in
		/// range.
		/// </summary>
		private void ButtonPrevious_Click(object sender, EventArgs e)
		{
			try
			{
				tabControlMain.SelectedIndex--;
				SetControlsStatus();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// SetControlsStatus disables this button on the last tab, which keeps the increment in
		/// range.
		/// </summary>
		private void ButtonNext_Click(object sender, EventArgs e)
		{
			try
			{
				tabControlMain.SelectedIndex++;
				SetControlsStatus();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Generates the id, collects the destination, and only then sets the publishing state. An
		/// UnauthorizedAccessException is reported against the temporary folder path.
		/// </summary>
		private void ButtonPublish_Click(object sender, EventArgs e)
		{
			try
			{
				ConstructUserLogInId();
				if (CollectDataPublishDestination())
				{
					Cursor = Cursors.WaitCursor;
					m_isPublishing = true;
					SetControlsStatus();
					StartPublish();
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				CancelPublishingProcess();
				Messaging.ShowErrorMessage(ex, string.Format(Resources.FolderIsReadOnly, CoreServices.Export.OnlineSharingTemporaryFolder));
			}
			catch (Exception ex2)
			{
				CancelPublishingProcess();
				Messaging.LogAndShowErrorMessage(ex2);
			}
		}

		/// <summary>
		/// Forwards a publisher report; UpdateProgress does the thread marshalling.
		/// </summary>
		private void Publisher_UpdateProgress(object sender, EventArgs<ProgressInfo> data)
		{
			try
			{
				UpdateProgress(data.Data.StatusInfo, data.Data.CurrentProgress);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Forwards a finish report; HandleProgressFinished does the thread marshalling.
		/// </summary>
		private void Publisher_ProgressFinished(object sender, EventArgs<bool> data)
		{
			try
			{
				HandleProgressFinished(sender, data.Data);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void FormExportOnlineSharing_Resize(object sender, EventArgs e)
		{
			try
			{
				SetStatusBarWidth();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Closing during a publish asks first. Yes abandons the publish and lets the close
		/// proceed; No cancels the close.
		/// </summary>
		private void FormExportOnlineSharing_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if (m_isPublishing)
				{
					if (Messaging.ShowYesNoMessage("Do you want to abandon the publishing process and close the dialog?", false) == DialogResult.Yes)
					{
						CancelPublishingProcess();
					}
					else
					{
						e.Cancel = true;
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Abandons only the running stage, checking the folder publisher first. When neither stage
		/// is running, it resets the state and controls directly.
		/// </summary>
		private void CancelPublishingProcess()
		{
			if (m_folderPublisher.IsRunning)
			{
				m_folderPublisher.Abandon();
			}
			else if (m_ftpPublisher.IsRunning)
			{
				m_ftpPublisher.Abandon();
			}
			else
			{
				Cursor = Cursors.Default;
				m_isPublishing = false;
				EnableGUI(enabled: true);
				SetControlsStatus();
			}
		}

		/// <summary>
		/// While publishing, Cancel asks whether to abort instead of closing. Otherwise it closes
		/// the form with a Cancel result.
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_isPublishing)
				{
					if (Messaging.ShowYesNoMessage(Resources.ConfirmPublishCancel, false) == DialogResult.Yes)
					{
						CancelPublishingProcess();
					}
				}
				else
				{
					base.DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Uses the control's Title as both the tab key and its text, the key that Load and
		/// SaveSettings match module data against. A second control with an already used title
		/// finds the first page, and the dictionary Add then throws.
		/// </summary>
		public void AddSettingsControl(OnlineSharingSettingsControl control)
		{
			tabControlMain.TabPages.Add(control.Title, control.Title);
			TabPage tabPage = tabControlMain.TabPages[control.Title];
			tabPage.Controls.Add(control);
			control.Dock = DockStyle.Fill;
			m_settingsControls.Add(tabPage, control);
		}

		/// <summary>
		/// Enables Save As once a save has been attempted.
		/// </summary>
		private void ButtonSave_Click(object sender, EventArgs e)
		{
			try
			{
				SaveSettings();
				buttonSaveAs.Enabled = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Suggests a unique default name and forbids existing names. On OK it clears the current
		/// configuration, so SaveSettings creates a new one and leaves the original untouched.
		/// </summary>
		private void ButtonSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				using (InputBox textInputBox = new InputBox(Resources.SaveAsTitle, Resources.NewConfigurationNameLabel))
				{
					List<string> names = new List<string>();
					IEnumerable<IOnlineSharingConfiguration> projectConfigurations = ConfigurationManager.GetProjectConfigurations();
					foreach (IOnlineSharingConfiguration config in projectConfigurations)
					{
						names.Add(config.Name);
					}
					textInputBox.Value = names.GetUniqueValue(Resources.DefaultConfigurationName, StringComparison.InvariantCultureIgnoreCase);
					textInputBox.RestrictedValues = names;
					if (textInputBox.ShowDialog() == DialogResult.OK)
					{
						m_currentConfiguration = null;
						textBoxName.Text = textInputBox.Value;
						SaveSettings();
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Opens the last key in PublishLinks' enumeration, or reports that nothing has been
		/// published yet.
		/// </summary>
		private void ButtonLaunchBrowser_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_settings.PublishLinks.Count == 0)
				{
					Messaging.ShowInformationMessage(Resources.OnlineSharingHasNotBeenPublished);
				}
				else
				{
					Process.Start(m_settings.PublishLinks.Keys.Last());
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Disposes the designer components container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout and wires the Load, FormClosing and Resize handlers and the
		/// button clicks used above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GALMETRA.DataManagement.OnlineSharing.FormExportOnlineSharing));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonPublish = new System.Windows.Forms.Button();
			this.panelMain = new System.Windows.Forms.Panel();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.buttonSave = new System.Windows.Forms.ToolStripButton();
			this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonLaunchBrowser = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.labelSettingsName = new System.Windows.Forms.ToolStripLabel();
			this.textBoxName = new System.Windows.Forms.ToolStripTextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelBottom.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.toolStripMain.SuspendLayout();
			this.statusStrip.SuspendLayout();
			base.SuspendLayout();
			this.panelBottom.Controls.Add(this.panelButtons);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			this.panelButtons.Controls.Add(this.buttonNext);
			this.panelButtons.Controls.Add(this.buttonPrevious);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonPublish);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(ButtonNext_Click);
			resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new System.EventHandler(ButtonPrevious_Click);
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(ButtonCancel_Click);
			resources.ApplyResources(this.buttonPublish, "buttonPublish");
			this.buttonPublish.Name = "buttonPublish";
			this.buttonPublish.UseVisualStyleBackColor = true;
			this.buttonPublish.Click += new System.EventHandler(ButtonPublish_Click);
			this.panelMain.Controls.Add(this.tabControlMain);
			this.panelMain.Controls.Add(this.toolStripMain);
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Name = "panelMain";
			resources.ApplyResources(this.tabControlMain, "tabControlMain");
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.SelectedIndexChanged += new System.EventHandler(TabControlMain_SelectedIndexChanged);
			this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[7]
			{
				this.buttonSave,
				this.buttonSaveAs,
				this.toolStripSeparator2,
				this.buttonLaunchBrowser,
				this.toolStripSeparator1,
				this.labelSettingsName,
				this.textBoxName
			});
			resources.ApplyResources(this.toolStripMain, "toolStripMain");
			this.toolStripMain.Name = "toolStripMain";
			this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSave.Image = GALMETRA.DataManagement.OnlineSharing.Properties.Resources.floppy_disk;
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Click += new System.EventHandler(ButtonSave_Click);
			this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSaveAs.Image = GALMETRA.DataManagement.OnlineSharing.Properties.Resources.save_as;
			resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
			this.buttonSaveAs.Name = "buttonSaveAs";
			this.buttonSaveAs.Click += new System.EventHandler(ButtonSaveAs_Click);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.buttonLaunchBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonLaunchBrowser.Image = GALMETRA.DataManagement.OnlineSharing.Properties.Resources.window_earth;
			resources.ApplyResources(this.buttonLaunchBrowser, "buttonLaunchBrowser");
			this.buttonLaunchBrowser.Name = "buttonLaunchBrowser";
			this.buttonLaunchBrowser.Click += new System.EventHandler(ButtonLaunchBrowser_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.labelSettingsName.Name = "labelSettingsName";
			resources.ApplyResources(this.labelSettingsName, "labelSettingsName");
			this.textBoxName.Name = "textBoxName";
			resources.ApplyResources(this.textBoxName, "textBoxName");
			resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[2]
			{
				this.toolStripProgressBar,
				this.toolStripStatusLabel
			});
			this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.Name = "statusStrip";
			this.toolStripProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripProgressBar.Name = "toolStripProgressBar";
			resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
			resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.panelMain);
			base.Controls.Add(this.panelBottom);
			base.Controls.Add(this.statusStrip);
			base.Name = "FormExportOnlineSharing";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FormExportOnlineSharing_FormClosing);
			base.Load += new System.EventHandler(FormExportOnlineSharing_Load);
			base.Resize += new System.EventHandler(FormExportOnlineSharing_Resize);
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.panelButtons.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
