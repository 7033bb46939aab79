/*
 * Opens help either online or from a local help file, asking the user once which source to use and
 * saving the choice in user settings. The message wrappers save a topic in m_helpContext, attach
 * HelpRequested to a form while a modal message is shown, then detach it. A help request during
 * the message therefore opens that topic through ShowHelpTopic. SendLogFileByEMail builds an HTML
 * body from log status, project, system and SQL Server service details. It shortens large logs,
 * asks for the sender's address and launches a mail with the log attached.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.HelpModule.Properties;
using GALMETRA.DataManagement.HelpModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Mail;
using FilesAndFolders = GALMETRA.DataManagement.Core.IO.FilesAndFolders;

namespace GALMETRA.DataManagement.HelpModule.Services
{
	public class HelpService : IHelpService
	{
		#region Member Variables

		/// <summary>
		/// Every wrapper assigns this before subscribing HelpRequested, and only the wrappers
		/// subscribe it, so the initial value is always overwritten before it is read.
		/// </summary>
		private string m_helpContext = "index.html?";

		#endregion

		#region Properties

		public string m_helpFileName;
		/// <summary>
		/// Null or whitespace falls back to the product's help path on the next get; setting ""
		/// therefore restores the default.
		/// </summary>
		public string HelpFileName
		{
			get
			{
				if (string.IsNullOrWhiteSpace(m_helpFileName))
				{
					m_helpFileName = Product.CurrentProduct.HelpFilePath;
				}
				return m_helpFileName;
			}
			set => m_helpFileName = value;
		}

		public string m_helpURL;
		/// <summary>
		/// Falls back the same way to the product's help URL when empty or whitespace.
		/// </summary>
		public string HelpUrl
		{
			get
			{
				if (string.IsNullOrWhiteSpace(m_helpURL))
				{
					m_helpURL = Product.CurrentProduct.HelpUrl;
				}
				return m_helpURL;
			}
			set => m_helpURL = value;
		}

		#endregion

		#region Public Methods 

		/// <summary>
		/// Goes between the base URL and the lowercased topic: base B and topic
		/// "Screen_Recording.htm" give B + "index.html?screen_recording.htm".
		/// </summary>
		private const string m_tag = "index.html?";

		public void ShowHelpTopic(Control owner, string topicPage)
		{
			// Null becomes empty so the later ToLower call cannot throw.
			if (string.IsNullOrWhiteSpace(topicPage))
				topicPage = string.Empty;

			if (!UserSettings.Default.HelpSourceSelected)
			{
				SelectHelpSourceForm form = new SelectHelpSourceForm();
				// If the dialog is cancelled or closed, the flag stays false and the next request
				// asks again.
				if (form.ShowDialog() != DialogResult.OK)
					return;

				UserSettings.Default.HelpSourceSelected = true;
				UserSettings.Default.Save();
			}

			// Online help needs both the saved choice and a reachable HelpUrl; if online was
			// chosen but the URL cannot be opened, the local help file is used.
			if (UserSettings.Default.UseOnlineHelp && InternetConnectionAvailable())
			{
				Process.Start(HelpUrl + m_tag + topicPage.ToLower());
			}
			else
			{
				if (string.IsNullOrWhiteSpace(topicPage))
				{
					Help.ShowHelp(owner, HelpFileName);
				}
				else
				{
					// Topic navigation opens the named page inside the local help file.
					Help.ShowHelp(owner, HelpFileName, HelpNavigator.Topic, topicPage);
				}
			}
		}

		public DialogResult ShowYesNoMessageWithHelp(string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			// Uses the most recently opened non-MDI form as the one receiving help requests; Last
			// throws if no such form is open.
			var shownForm = Application.OpenForms.Cast<Form>().Where(f => !f.IsMdiChild).Last();
			shownForm.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowYesNoMessage(message, showHelpButton: true);
			// Unsubscribing after the modal message returns keeps this handler from firing on
			// later help requests to that form.
			shownForm.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public DialogResult ShowYesNoCancelMessageWithHelp(string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			var shownForm = Application.OpenForms.Cast<Form>().Where(f => !f.IsMdiChild).Last();
			shownForm.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowYesNoCancelMessage(message, showHelpButton: true);
			shownForm.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public DialogResult ShowInformationWithHelp(string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			var shownForm = Application.OpenForms.Cast<Form>().Where(f => !f.IsMdiChild).Last();
			shownForm.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowInformationMessage(message, showHelpButton: true);
			shownForm.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public DialogResult ShowErrorWithHelp(Exception ex, string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			// Takes the last form by index without the MDI filter used by the other wrappers, so
			// an MDI child can be chosen here.
			var shownForm = Application.OpenForms[Application.OpenForms.Count - 1];
			shownForm.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowErrorMessage(ex, message, showHelpButton: true);
			shownForm.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public DialogResult ShowErrorWithHelp(string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			var shownForm = Application.OpenForms.Cast<Form>().Where(f => !f.IsMdiChild).Last();
			shownForm.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowErrorMessage(null, message, showHelpButton: true);
			shownForm.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public DialogResult ShowErrorWithHelp(Form form, string message, string helpTopic)
		{
			if (helpTopic == null)
				helpTopic = string.Empty;

			m_helpContext = helpTopic;
			// The caller supplies the form, so no open-form lookup happens.
			form.HelpRequested += HelpRequested;
			var dialogResult = Messaging.ShowErrorMessage(null, message, showHelpButton: true);
			form.HelpRequested -= HelpRequested;
			return dialogResult;
		}

		public void SendLogFileByEMail(string emailAddress)
		{
			var sqlInstances = new List<string>();
			var sqlSqlServices = new List<string>();
			// The two lists are filled in parallel and read at the same index when listing
			// services.
			LocalServices.GetLocalSQLServices(ref sqlInstances, ref sqlSqlServices);

			string userName = SystemData.CurrentUserName;
			if (SystemData.IsCurrentUserAdmin)
				userName = userName + Resources.Admin;
			else
				userName = userName + Resources.NotAdmin;

			StringBuilder sb = new StringBuilder();
			bool logFileExists = File.Exists(Logger.LogFilePath);
			string path = Logger.LogFilePath;

			if (logFileExists)
			{
				sb.Append(string.Format(Resources.LogFileEmailContent, Product.CurrentProduct.ProductName));
				sb.Append("<br><br>");

				// Over 1,000,000 bytes, the last 1000 lines go to a temporary file that becomes
				// the attachment. ReadLines is lazy, so Count and Skip each read the file: with
				// 250,000 lines, 249,000 are skipped.
				if (new FileInfo(Logger.LogFilePath).Length > (1000 * 1000))
				{
					var allLines = File.ReadLines(path);
					path = Path.Combine(FilesAndFolders.TemporaryFolderPath, "truncatedLog.log");
					File.WriteAllLines(path, allLines.Skip(allLines.Count() - 1000));
				}
			}
			else
			{
				sb.Append(string.Format(Resources.LogFileNotFound, Product.CurrentProduct.ProductName));
				sb.Append("<br><br>");
			}

			// Project name and folder appear only while a project is open.
			if (CoreServices.Project.ProjectIsOpened)
			{
				sb.Append(Resources.Project + " " + CoreServices.Project.CurrentProject.Name + "<br>");
				sb.Append(Resources.ProjectFolder + " " + CoreServices.Project.CurrentProject.ProjectFolderPath + "<br><br>");
			}

			sb.Append(Resources.Os + " " + SystemData.WindowsVersion + " " + SystemData.Bits + "<br>");
			sb.Append(string.Format("{0} {1} GB<br>", Resources.Memory, SystemData.TotalMemory));
			sb.Append(Resources.User + " " + userName + "<br>");
			sb.Append(Resources.InstallFolder + " " + Path.GetDirectoryName(Application.ExecutablePath) + "<br><br>");

			sb.Append(Resources.SqlServices + "<br>");

			// Numbered from 1, e.g. "1:  instance -- service".
			for (int i = 0; i < sqlInstances.Count; i++)
			{
				sb.Append(string.Format("{0}:  {1} -- {2}<br>", i + 1, sqlInstances[i], sqlSqlServices[i]));
			}

			string subject = string.Format(Resources.LogFileEmailTitle, Product.CurrentProduct.ProductName, Product.CurrentProduct.ProductVersion, Application.ProductVersion);

			try
			{
				// The box requires a valid mail address and is prefilled with the saved one;
				// cancelling returns before anything is saved or sent.
				using (InputBox inputBox = new InputBox(Resources.SendEmail, Resources.EnterEmailAddress))
				{
					inputBox.ValueRequired = true;
					inputBox.AddValidation(new MailAddressValidation());

					inputBox.Value = UserSettings.Default.UserEmailAddress;
					var result = inputBox.ShowDialog();
					if (result != System.Windows.Forms.DialogResult.OK)
						return;

					UserSettings.Default.UserEmailAddress = inputBox.Value;
					UserSettings.Default.Save();

					// Creating a MailAddress throws FormatException on a malformed address, which
					// the catch reports.
					MailAddress fromMailAddress = new MailAddress(inputBox.Value);
					// Attaches either the original log or its shortened copy, depending on which
					// path was chosen above.
					Mail.Mail.LaunchEMLMail(inputBox.Value, emailAddress, subject, sb.ToString(), path);
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

        #endregion

        #region Private Methods

        private void HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// The control that raised the request becomes the help window's owner; Handled stops
			// further processing of the request.
			var shownForm = sender as Control;
			ShowHelpTopic(shownForm, m_helpContext);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Opens a read stream to HelpUrl on every call, so each online help request makes a
		/// network round trip; any exception is logged and yields false.
		/// </summary>
		bool InternetConnectionAvailable()
		{
			try
			{
				using (var client = new WebClient())
				using (var stream = client.OpenRead(HelpUrl))
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, "Internet connection apparently is not available. Could not connect to " + HelpUrl);
				return false;
			}
		}

		#endregion
	}
}
