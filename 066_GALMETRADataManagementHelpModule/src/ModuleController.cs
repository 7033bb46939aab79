/*
 * Registers the help service and builds the Help menu and feedback buttons in the shell when the
 * module loads. Load must run first: it assigns CoreServices.Help, and the contents, log e-mail
 * and screen-recorder handlers call it. Each handler records an anonymous usage action and opens
 * help, a web page, Notepad or a mail. Failures go to Messaging.LogAndShowErrorMessage, so no menu
 * click lets an exception reach the shell.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.HelpModule.Properties;

namespace GALMETRA.DataManagement.HelpModule
{
  /// <summary>
  /// Acts as a simple module whose only entry point is Load.
  /// </summary>
  public class ModuleController : ProjectListener, ISimpleModule
	{
		#region Member Variables

		/// <summary>
		/// These fields are assigned in ExtendMenu and stay null until Load has run.
		/// </summary>
		private ToolStripMenuItem m_contentsMenuItem;
		private ToolStripMenuItem m_aboutMenuItem;
		private ToolStripMenuItem m_releaseNotesMenuItem;
		private ToolStripMenuItem m_logFileMenuItem;
		private ToolStripMenuItem m_emailLogFileMenuItem;
		private ToolStripMenuItem recorderMenuItem;

		#endregion

		#region ISimpleModule Members

		public void Load()
		{
			// The service is set before any menu item exists, so no click handler can reach
			// CoreServices.Help while it is unset.
			CoreServices.Help = new Services.HelpService();
			ExtendMenu();
		}

		#endregion

		#region Private Methods 

		private void ExtendMenu()
		{
			ToolStripMenuItem helpMenu = new ToolStripMenuItem(Resources.helpMenuItem);
			helpMenu.Image = Resources.question_blue_16;

			m_contentsMenuItem = new ToolStripMenuItem(Resources.contentMenuItem);
			m_contentsMenuItem.Image = Resources.question_blue_16;
			m_contentsMenuItem.Click += new EventHandler(ContentsClickHandler);

			m_aboutMenuItem = new ToolStripMenuItem(Resources.aboutMenuItem);
			m_aboutMenuItem.Image = Resources.speech_balloon_answer_16;
			m_aboutMenuItem.Click += new EventHandler(AboutClickHandler);

			m_releaseNotesMenuItem = new ToolStripMenuItem(Resources.releaseNotesMenuItem);
			m_releaseNotesMenuItem.Image = Resources.note_pinned_16;
			m_releaseNotesMenuItem.Click += new EventHandler(ReleaseNodeMenuClickHandler);

			m_logFileMenuItem = new ToolStripMenuItem(Resources.ViewLogFile);
			m_logFileMenuItem.Image = Resources.clipboard_16;
			m_logFileMenuItem.Click += new EventHandler(LaunchLogFileMenuClickHandler);

			m_emailLogFileMenuItem = new ToolStripMenuItem(Resources.EmailLogFile);
			m_emailLogFileMenuItem.Image = Resources.mail_16;
			m_emailLogFileMenuItem.Click += new EventHandler(EmailLogFileMenuClickHandler);

			helpMenu.DropDownItems.Add(m_contentsMenuItem);
			helpMenu.DropDownItems.Add(m_aboutMenuItem);
			helpMenu.DropDownItems.Add(m_releaseNotesMenuItem);
			// Separators split the menu into help pages, log file actions and the recorder entry.
			helpMenu.DropDownItems.Add(new ToolStripSeparator());
			helpMenu.DropDownItems.Add(m_logFileMenuItem);
			helpMenu.DropDownItems.Add(m_emailLogFileMenuItem);

			recorderMenuItem = new ToolStripMenuItem(Resources.ScreenRecorder);
			recorderMenuItem.Image = Resources.bug_arrow_forward_16;
			recorderMenuItem.Click += new EventHandler(LaunchProblemStepsRecorderMenuClickHandler);

			helpMenu.DropDownItems.Add(new ToolStripSeparator());
			helpMenu.DropDownItems.Add(recorderMenuItem);

			// Licensing adds its items to helpMenu before the menu goes to the shell, so they
			// appear in the same drop-down.
			Licensing.Instance.HookupLicenseMenuItems(helpMenu);

			CoreServices.Shell.AddMenuItem(helpMenu);

			var thumbsUpItem = new ToolStripMenuItem("Thumbs up");
			// The text is cleared after construction so only the icon shows; right alignment moves
			// the item to the far end of the menu strip.
			thumbsUpItem.Text = "";
			thumbsUpItem.Alignment = ToolStripItemAlignment.Right;
			thumbsUpItem.Image = Resources.hand_thumb_up_16;
			thumbsUpItem.Click += (s, e) =>
			{
				// Each click builds a new modal feedback form with the product's anonymous usage
				// id and version; only the feedback type differs between the two buttons.
				var feedback = new FormUserFeedback(Product.CurrentProduct.AnonymousUsageId, Product.CurrentProduct.ProductVersion, FormUserFeedback.FeedbackType.LikesProduct);
				feedback.ShowDialog();
			};

			var thumbsDownItem = new ToolStripMenuItem("Thumbs down");
			thumbsDownItem.Text = "";
			thumbsDownItem.Image = Resources.hand_thumb_down_16;
			thumbsDownItem.Alignment = ToolStripItemAlignment.Right;
			thumbsDownItem.Click += (s, e) =>
			{
				var feedback = new FormUserFeedback(Product.CurrentProduct.AnonymousUsageId, Product.CurrentProduct.ProductVersion, FormUserFeedback.FeedbackType.DislikesProduct);
				feedback.ShowDialog();
			};

			// Right-aligned items are laid out from the right edge, so adding thumbs-down first
			// puts it to the right of thumbs-up.
			CoreServices.Shell.AddMenuItem(thumbsDownItem);
			CoreServices.Shell.AddMenuItem(thumbsUpItem);
		}

		#endregion

		#region Menu Handlers 

		private void ContentsClickHandler(Object sender, EventArgs e)
		{
			try
			{
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.HelpContents, "Open");

				// The first open form serves as owner of the help window; with no open form the
				// indexer throws, and the catch below reports it.
				Form mainForm = Application.OpenForms[0];
				// An empty topic makes ShowHelpTopic open the help start page instead of a topic.
				CoreServices.Help.ShowHelpTopic(mainForm, "");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void AboutClickHandler(Object sender, EventArgs e)
		{
			try
			{
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.HelpAbout, "Open");

				CoreServices.Shell.ShowAboutForm();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				// "Close" is sent in finally, so it is recorded even when showing the About form
				// throws.
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.HelpAbout, "Close");
			}
		}

		private void ReleaseNodeMenuClickHandler(Object sender, EventArgs e)
		{
			try
			{
				// The usage action is sent only after Process.Start returns, so a failed launch
				// records nothing and shows the browser message instead.
				Process p = Process.Start(Product.CurrentProduct.ReadMeUrl);

				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.HelpReleaseNotes, "Open");
			}
			catch (Exception ex)
			{
				string message = string.Format(Resources.CannotOpenBrowser, Product.CurrentProduct.ProductName, Product.CurrentProduct.ReadMeUrl);
				Messaging.LogAndShowErrorMessage(ex, message);
			}
		}

		private void LaunchLogFileMenuClickHandler(Object sender, EventArgs e)
		{
			try
			{
				if (!File.Exists(Logger.LogFilePath))
				{
					// Logging a message gives the logger a chance to create the file; the second
					// check handles the case where it still does not exist.
					Logger.LogMessage("Generating log file");
				}

				if (File.Exists(Logger.LogFilePath))
				{
					Process p = Process.Start("notepad.exe", Logger.LogFilePath);
				}
				else
				{
					Messaging.ShowInformationMessage(string.Format(Resources.LogFileNotFound, Product.CurrentProduct.ProductName) + Environment.NewLine + Logger.LogFilePath);
				}

				// Sent in both branches, whether Notepad started or the not-found message
				// appeared.
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ViewLogFile, "Open");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void EmailLogFileMenuClickHandler(Object sender, EventArgs e)
		{
			try
			{
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EmailLogFile, "Open");

				// The log, system details and mail dialog are all handled by the help service;
				// only the recipient is fixed here.
				CoreServices.Help.SendLogFileByEMail("support@helpdesk.example");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void LaunchProblemStepsRecorderMenuClickHandler(Object sender, EventArgs e)
		{
			try
			{
				Form mainForm = Application.OpenForms[0];
				// The recorder item opens a help page rather than starting a program, so its
				// failure message is the only recorder-specific part.
				CoreServices.Help.ShowHelpTopic(mainForm, "screen_recording.htm");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.CannotOpenPSR);
			}
		}
		#endregion
	}
}
