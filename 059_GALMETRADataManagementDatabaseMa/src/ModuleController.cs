/*
 * Plugs the database manager into the host shell. Load adds a Manage Databases menu item, and
 * clicking it records usage, offers to close any open project, then shows ManageDatabasesView
 * modally and disposes it when it closes.
 */
using System;
using AnonymousUsageAPI = GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DatabaseManager.Properties;

namespace GALMETRA.DataManagement.DatabaseManager
{
  public class ModuleController : ISimpleModule
  {
    private ToolStripMenuItem m_manageDatabasesMenuItem;

    public void Load()
    {
      ExtendMenu();
    }

    /// <summary>
    /// Adds a menu item to the tools menu
    /// </summary>
    private void ExtendMenu()
    {
      m_manageDatabasesMenuItem = new ToolStripMenuItem("&Manage Databases");
      m_manageDatabasesMenuItem.Image = global::GALMETRA.DataManagement.DatabaseManager.Properties.Resources.data_gear_16;

      m_manageDatabasesMenuItem.Click += LaunchDatabaseManagerClickHandler;

      CoreServices.Shell.AddModuleMenuItem(m_manageDatabasesMenuItem);
    }

    private void LaunchDatabaseManagerClickHandler(object sender, EventArgs e)
    {
      try
      {
        // Usage events bracket the dialog, and "Close" is sent only if opening and showing the
        // dialog throws nothing.
        AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ManageDatabases, "Open");

        // If the user answers No, the dialog still opens and the project stays open.
        if (BaseServices.Projects.ProjectIsOpen &&
          Common.Messaging.ShowYesNoMessage(Properties.Resources.PromptToCloseProject) == DialogResult.Yes)
        {
          CoreServices.Project.CloseProject();
        }

        // ShowDialog blocks until the form closes, and the using block then disposes it, which
        // also disposes its presenter.
        using (ManageDatabasesView view = new ManageDatabasesView())
        {
          view.ShowDialog();
        }
        AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ManageDatabases, "Close");
      }
      catch (Exception x)
      {
        Common.Messaging.LogAndShowErrorMessage(x);
      }
    }
  }
}
