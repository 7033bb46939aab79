/*
 * Makes an external quick-check program available from the shell. Run registers a module button
 * and a menu item, and both launch that program from the application's folder, passing the open
 * project's folder when there is one. The project lifecycle hooks enable both entries when a
 * project opens and disable them when it closes. Those hooks use the fields that Run sets, so Run
 * must have run before they fire.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QuickCheckerModule.Properties;

namespace GALMETRA.DataManagement.QuickCheckerModule
{
    public class ModuleController : WorkItemController
    {
        ToolStripMenuItem m_quickCheckerMenuItem;
        ToolStripButton m_quickCheckerButton;

        public override void Run()
        {
            CreateModuleInfo();
            ExtendMenu();
        }

        private void CreateModuleInfo()
        {
            // The ShowTab delegate sends shell activation of the module to the same launch code as
            // the menu item, passing null EventArgs, which the handler never reads.
            var moduleIdentity = new ModuleIdentity
            {
                Name = Resources.QuickCheckerToolTip,
                Icon = Resources.check,
                AllowOnStartup = false,
                AllowOnToolStrip = true,
                Id = "QuickChecker",
                ShowTab = delegate
                {
                    this.LaunchQuickCheckerClickHandler(this, null);
                }
            };

            moduleIdentity.Register();
            // The returned button is kept so the project hooks can enable and disable it.
            m_quickCheckerButton = CoreServices.Shell.AddModuleButton(moduleIdentity);
        }

        private void ExtendMenu()
        {
            m_quickCheckerMenuItem = new ToolStripMenuItem(Resources.QuickCheckerMenuItem);
            m_quickCheckerMenuItem.Image = Resources.check_16;
            m_quickCheckerMenuItem.Click += new EventHandler(LaunchQuickCheckerClickHandler);
            // The menu item stays disabled until OnProjectOpening enables it.
            m_quickCheckerMenuItem.Enabled = false;
            CoreServices.Shell.AddModuleMenuItem(m_quickCheckerMenuItem);
        }
        private void LaunchQuickCheckerClickHandler(object sender, EventArgs e)
        {
            try
            {
                var executableFolder = Path.GetDirectoryName(Application.ExecutablePath);
                var startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.CreateNoWindow = false;
                // With shell execute off, FileName is started directly as an executable that sits
                // beside the application's own executable.
                startInfo.UseShellExecute = false;
                startInfo.FileName = Path.Combine(executableFolder, "QuickChecker.exe");

                if (CoreServices.Project != null && CoreServices.Project.CurrentProject != null)
                {
                    // The quotes keep a folder path with spaces as one argument, so C:\My Data
                    // becomes "C:\My Data". With no open project, the program starts with no
                    // arguments.
                    startInfo.Arguments = @"""" + CoreServices.Project.CurrentProject.ProjectFolderPath + @"""";
                }
            
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                // Launch failures, such as a missing executable, are logged and shown instead of
                // being thrown to the UI.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        protected override void OnProjectOpening()
        {
            try
            {
                m_quickCheckerButton.Enabled = true;
                m_quickCheckerMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                // This returns both entries to the disabled state that ExtendMenu gave the menu
                // item.
                m_quickCheckerButton.Enabled = false;
                m_quickCheckerMenuItem.Enabled = false;
            }
            catch (Exception ex)
            { 
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
