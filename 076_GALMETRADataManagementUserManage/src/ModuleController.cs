/*
 * Adds a menu entry that opens the user manager as a single module tab, and keeps that entry in
 * step with the project's life cycle. Load creates the item disabled and must run before any
 * project event, since the opening and closed handlers use the item it creates. Opening a project
 * enables the item; closing the project disables it and closes the tab. A click checks full
 * database permissions first, then brings an existing tab forward instead of making a second one.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.UserManagerModule.Properties;

namespace GALMETRA.DataManagement.UserManagerModule
{
    /// <summary>
    /// Module entry: a Modules menu item, enabled while a project is open, that opens the user
    /// manager of the project's database as a tab, for users with full access to it.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule
    {
        /// <summary>
        /// Key for finding, selecting and closing the one user manager tab.
        /// </summary>
        private const string TabName = "UserManager";

        private ToolStripMenuItem m_userManagerMenuItem;

        public void Load()
        {
            m_userManagerMenuItem = new ToolStripMenuItem(Resources.UserManagerViewName, Resources.users_16, LaunchUserManagerClickHandler);
            m_userManagerMenuItem.Enabled = false;
            CoreServices.Shell.AddModuleMenuItem(m_userManagerMenuItem);
        }

        private void LaunchUserManagerClickHandler(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Data.UserHasFullDatabasePermissions)
                {
                    Messaging.ShowInformationMessage(Resources.NoPermissionToUserManager);
                    return;
                }
                if (CoreServices.Shell.ContainsTab(TabName))
                {
                    CoreServices.Shell.SelectTab(TabName);
                    return;
                }
                CoreServices.Shell.CreateModuleForm(new UserManagerControl(), TabName, Resources.UserManagerViewName, true, AnonymousUsageAPI.Module.UserManager);
            }
            catch (Exception ex)
            {
                // Any failure while checking permissions or building the tab is logged and shown
                // rather than raised out of the menu handler.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpening()
        {
            m_userManagerMenuItem.Enabled = true;
        }

        protected override void OnProjectClosed()
        {
            m_userManagerMenuItem.Enabled = false;
            CoreServices.Shell.CloseTab(TabName);
        }
    }
}
