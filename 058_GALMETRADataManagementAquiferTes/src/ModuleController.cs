/*
 * Adds an aquifer test entry to the shell's toolbar and module menu, and launches an external
 * aquifer test program from it. Run registers the module identity and toolbar button first, then
 * adds the menu item. The menu item and the module's ShowTab callback both go to one click
 * handler. That handler takes the executable path from user settings, asks for it if the file is
 * missing, shows PumpingTestView and starts the program with the two chosen files. Project opening
 * and closing switch the button and menu item on and off.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.AquiferTestModule.Properties;
using GALMETRA.DataManagement.AquiferTestModule.Resources;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;

namespace GALMETRA.DataManagement.AquiferTestModule
{

    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Toolbar button for aquifer test
        /// </summary>
        private ToolStripButton m_aquiferTestToolStripButton;
        /// <summary>
        /// Menu item for aquifer test
        /// </summary>
        private ToolStripMenuItem m_aquiferTestMenuItem;

        /// <summary>
        /// Method running the whole pipeline
        /// </summary>
        public override void Run()
        {
            // The toolbar button is created here and the menu item in ExtendMenu. The project
            // event handlers use both fields, and if either is still null the resulting exception
            // is only logged and shown.
            CreateModuleInfo();

            ExtendMenu();
        }

        /// <summary>
        /// Method to create the basic menu entries
        /// </summary>
        private void CreateModuleInfo()
        {
         // ShowTab calls the click handler with null EventArgs, which the handler never reads, so
         // opening from the shell takes the same launch path as a menu click.
         ModuleIdentity aquiferTestModuleInfo = new ModuleIdentity
         {
            Name = Properties.Resources.AquiferTestTitle,
            Icon = AquiferTestResource.AquiferTest4ZALNEVEX.ToBitmap(),
            AllowOnStartup = false,
            AllowOnToolStrip = true,
            Id = "AquiferTest",
            ShowTab = () => { LaunchPumpingTestClickHandler(this, null); }
         };
         aquiferTestModuleInfo.Register();
         m_aquiferTestToolStripButton = CoreServices.Shell.AddModuleButton(aquiferTestModuleInfo);
        }

        private void ExtendMenu()
        {
            // add Aquifer Test to the module menu
            m_aquiferTestMenuItem = new ToolStripMenuItem("Aquifer&Test");
            m_aquiferTestMenuItem.Image = AquiferTestResource.AquiferTest4ZALNEVEX.ToBitmap();
            // The menu item starts disabled. OnProjectOpening enables it and OnProjectClosed
            // disables it again.
            m_aquiferTestMenuItem.Enabled = false;
            m_aquiferTestMenuItem.Click += new EventHandler(LaunchPumpingTestClickHandler);
            CoreServices.Shell.AddModuleMenuItem(m_aquiferTestMenuItem);
        }


        private void LaunchPumpingTestClickHandler(object sender, EventArgs e)
        {
            try
            {
                string aquifer_test = UserSettings.Default.AquiferTestPath;

                // The stored path is checked on every click. A missing or moved executable brings
                // up the file dialog, and a chosen file is saved to user settings so later clicks
                // skip the dialog.
                if (!File.Exists(aquifer_test))
                {
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.FileName = AquiferTestResource.AquiferTestExectuableName;
                    dlg.Filter = AquiferTestResource.AquiferTestExectuableFilter;
                    dlg.Title = AquiferTestResource.AquiferTestOpenDialogTitle;
                    DialogResult result = dlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        UserSettings.Default.AquiferTestPath = dlg.FileName;
                        UserSettings.Default.Save();
                        aquifer_test = dlg.FileName;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel ends the launch before the pumping test view is opened.
                        return;
                    }
                }

                var pumpingTestView = new PumpingTestView();
                pumpingTestView.StartPosition = FormStartPosition.CenterParent;
                var dialogResult = pumpingTestView.ShowDialog();

                // The program starts only when the view returns OK; closing it any other way
                // launches nothing.
                if (dialogResult == DialogResult.OK)
                {
                    ProcessStartInfo proc = new ProcessStartInfo();
                    proc.FileName = aquifer_test;
                    // The program runs with its own folder as the working directory.
                    proc.WorkingDirectory = Path.GetDirectoryName(aquifer_test);
                    // Each path is wrapped in double quotes so that a path containing spaces stays
                    // one argument. For example, project C:\My Tests\p and data d.xml become
                    // "C:\My Tests\p" "d.xml".
                    proc.Arguments = "\"" + pumpingTestView.AquiferTestProjectFilePath + "\" \"" + pumpingTestView.XmlFilePath + "\"";
                    Process.Start(proc);

                  // The usage event is sent only after Process.Start returns without throwing.
                  AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.AquiferTest, "Opened");
                }
            }
            catch (Exception ex)
            {
                // Any failure in this handler, such as a settings save error or a process start
                // error, is logged and shown instead of leaving the UI event.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpening()
        {
            try
            {
                // Exceptions here are logged and shown, not passed to the caller of this override.
                m_aquiferTestToolStripButton.Enabled = true;
                m_aquiferTestMenuItem.Enabled = true;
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
                m_aquiferTestToolStripButton.Enabled = false;
                m_aquiferTestMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

    }



}
