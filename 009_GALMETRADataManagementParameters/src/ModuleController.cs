/*
 * Adds two parameter editors to the application shell and controls when they can be used. Load
 * registers each editor as a module with a toolbar button, adds a matching menu item, and
 * subscribes to the program-settings event; it must run before any project event, because the
 * project handlers use the four stored menu items and buttons. Both entries start disabled, are
 * enabled when a project opens and disabled again after it closes. The group editor opens as a tab
 * that is reused if already open, while the parameter editor runs as a modal dialog that can
 * trigger a project reload.
 */
using System;
using System.Windows.Forms;

using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ParametersEditor.Properties;
using GALMETRA.DataManagement.ParametersEditor.Views.ParameterSettings;
using GALMETRA.Common;


using ModuleIdentity = GALMETRA.DataManagement.Core.ModuleIdentity;

namespace GALMETRA.DataManagement.ParametersEditor
{
	/// <summary>
	/// The ProjectListener base raises OnProjectOpening and OnProjectClosed, which this class
	/// overrides to toggle the stored menu items and buttons.
	/// </summary>
	public class ModuleController : ProjectListener, ISimpleModule
	{
		private ToolStripMenuItem m_ParameterGroupEditorMenuItem;
		private ToolStripMenuItem m_ParameterEditorMenuItem;
		private ToolStripButton m_ParameterGroupEditorButton;
		private ToolStripButton m_ParameterEditorButton;

		#region ISimpleModule Members

		/// <summary>
		/// Core calls this method when the app is launched
		/// </summary>
		public void Load()
		{
			CreateModuleInfo();
			ExtendMenu();

			// Each time program settings are launched, a new ParameterSettingsControl is added to
			// that settings host.
			CoreServices.Shell.ProgramSettingsLaunching += ProgramSettingsLaunchingHandler;
		}

		/// <summary>
		/// Create ModuleInfo instances. ModuleInfo instance describes plugin 
		/// </summary>
		private void CreateModuleInfo()
		{
			ModuleIdentity info = new ModuleIdentity();

			info.Name = Resources.ParameterEditorTitle;
			info.Description = Resources.ParameterEditorDescription;
			info.Icon = Resources.cube_molecule_edit_32;
			info.AllowOnStartup = false;
			info.AllowOnToolStrip = true;
			info.Id = "ParameterEditor";
			// For this module, showing the "tab" actually runs the modal ParameterEditorView
			// dialog, not a docked form.
			info.ShowTab = () => ShowParameterEditor();
			info.Register();

			// The returned button is kept so the project open and close handlers can enable and
			// disable it.
			m_ParameterEditorButton = CoreServices.Shell.AddModuleButton(info);

			//-----------------------------------------------------------------------------------------
			info = new ModuleIdentity();

			info.Name = Resources.ParameterGroupEditorTitle;
			info.Description = Resources.ParameterGroupEditorDescription;
			info.Icon = Resources.cube_molecule_32;
			info.AllowOnStartup = true;
			info.AllowOnToolStrip = true;
			// This id must match the string passed to SelectTab and CreateModuleForm in
			// ShowParameterGroupEditor.
			info.Id = "ParameterListEditor";
			info.ShowTab = () => ShowParameterGroupEditor();
			info.Register();

			m_ParameterGroupEditorButton = CoreServices.Shell.AddModuleButton(info);
		}

		/// <summary>
		/// Add items to menu
		/// </summary>
		private void ExtendMenu()
		{
			//setup ParameterEditor menu items
			m_ParameterEditorMenuItem = new ToolStripMenuItem(Resources.ParameterEditorTitle);
			m_ParameterEditorMenuItem.Click += new EventHandler(LaunchParameterEditorClick_Handler);
			m_ParameterEditorMenuItem.Image = Resources.cube_molecule_edit_16;
			CoreServices.Shell.AddModuleMenuItem(m_ParameterEditorMenuItem);
			// Disabled after being added to the shell and stays so until OnProjectOpening runs, so
			// the editor cannot be opened without a project.
			m_ParameterEditorMenuItem.Enabled = false;

			//setup ParameterGroupEditor menu items
			m_ParameterGroupEditorMenuItem = new ToolStripMenuItem(Resources.ParameterGroupEditorTitle);
			m_ParameterGroupEditorMenuItem.Click += new EventHandler(LaunchParameterGroupEditorClick_Handler);
			m_ParameterGroupEditorMenuItem.Image = Resources.cube_molecule_16;
			CoreServices.Shell.AddModuleMenuItem(m_ParameterGroupEditorMenuItem);
			m_ParameterGroupEditorMenuItem.Enabled = false;
		}

		/// <summary>
		/// Event handler for the Parameter Group Editor menu item
		/// </summary>
		public void LaunchParameterGroupEditorClick_Handler(Object sender, EventArgs e)
		{
			// Exceptions are caught here so they are logged and shown to the user instead of
			// leaving the menu click handler.
			try
			{
				ShowParameterGroupEditor();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Event handler for the Parameter Editor menu item
		/// </summary>
		public void LaunchParameterEditorClick_Handler(Object sender, EventArgs e)
		{
			try
			{
				ShowParameterEditor();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Called when a project is opening.
		/// </summary>
		protected override void OnProjectOpening()
		{
			try
			{
				// The group editor and parameter editor entries are enabled together, both as menu
				// item and as toolbar button.
				m_ParameterGroupEditorMenuItem.Enabled = true;
				m_ParameterGroupEditorButton.Enabled = true;

				m_ParameterEditorMenuItem.Enabled = true;
				m_ParameterEditorButton.Enabled = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Called immediately after the current Project is closed.
		/// </summary>
		protected override void OnProjectClosed()
		{
			try
			{
				m_ParameterGroupEditorMenuItem.Enabled = false;
				m_ParameterGroupEditorButton.Enabled = false;

				m_ParameterEditorMenuItem.Enabled = false;
				m_ParameterEditorButton.Enabled = false;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		public void ProgramSettingsLaunchingHandler(object sender, SettingsLaunchingEventArgs e)
		{
			try
			{
				// A new control is created for every settings launch.
				ParameterSettingsControl control = new ParameterSettingsControl();
				e.SettingsHost.AddSettingsControl(control);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion

		/// <summary>
		/// Shows Parameter Group Editor.
		/// </summary>
		private void ShowParameterGroupEditor()
		{
			// SelectTab returns false when no tab with this id exists, and only then is a new form
			// created, so an already open editor is brought forward instead of duplicated.
			if (CoreServices.Shell.SelectTab("ParameterListEditor") == false)
			{
				CoreServices.Shell.CreateModuleForm
				(
					new ParameterListEditorView(),
					"ParameterListEditor",
					Resources.ParameterGroupEditorTitle,
					true,
					Core.AnonymousUsageAPI.Module.ParameterEditor
				);
			}
		}

		/// <summary>
		/// Shows Parameter Editor
		/// </summary>
		private void ShowParameterEditor()
		{
			// Nothing is shown if the open forms cannot all be closed, because the dialog below
			// may reload the project.
			if (CoreServices.Shell.CanCloseAll() == false)
				return;

			// The warning appears only while this setting is true; the user setting is saved right
			// after the box closes.
			if (UserSettings.Default.ShowParameterEditorSaveWarning == true)
			{
				using (CustomMessageBox messageBox = new CustomMessageBox( Resources.ProjectWillReload, CustomMessageBox.LinkType.NoLink, Resources.Attention, MessageBoxIcon.Exclamation ))
				{
					messageBox.CheckBoxMessage = Resources.DontShowThisMessageAgain;
					messageBox.ShowDialog();
					// Checking "don't show again" gives CheckBoxChecked true, which stores false,
					// so the warning is skipped on later runs.
					UserSettings.Default.ShowParameterEditorSaveWarning = !messageBox.CheckBoxChecked;
					UserSettings.Default.Save();
				}
			}

			// run the dialog
			using ( var dialog = new Views.ParameterEditorView() )
			{
				dialog.ShowDialog();

				// The project is reloaded only after the dialog has closed and only if the dialog
				// reports that its changes require it.
				if (dialog.ProjectReloadRequired == true)
				{
					CoreServices.Project.ReloadProject();
				}
			}
		}

	}
}
