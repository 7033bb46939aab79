/*
 * Registers the core query sources and wires shell events on load, then keeps a set of shell
 * tool-strip buttons in step with the saved external programs, one button per enabled program.
 * Each time modules finish loading or program settings change, the buttons added earlier are
 * unhooked, removed and rebuilt from the saved list. Clicking a button, or calling the identity's
 * ShowTab action, starts the program with its saved arguments, elevated if required. If the
 * program's file is missing, the user is offered the external-programs settings page instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Views.ProgramSettings;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// The Core module class for the core module controller that loads the Core things.
    /// </summary>
    public class ModuleController : ISimpleModule
    {
        /// <summary>
        /// Holds only the buttons this controller added, so a reload detaches and removes exactly
        /// those and no others.
        /// </summary>
        private List<ToolStripButton> m_loadedProgramButtons = new List<ToolStripButton>();

        #region ISimpleModule Members

        /// <summary>
        /// load the module
        /// </summary>
        public void Load()
        {
            AddServices();
        }

        #endregion ISimpleModule Members

        #region Private Methods

        private void AddServices()
        {
            QuerySource.Register(QueryRecordSource.Instance);
            QuerySource.Register(UnionQuerySource.Instance);
            CoreServices.Shell.ProgramSettingsLaunching += new EventHandler<SettingsLaunchingEventArgs>(ProgramSettingsLaunchingHandler);
            CoreServices.Shell.ProgramSettingsChanged += new EventHandler(ProgramSettingsChangedHandler);

            // Load does not build any buttons itself; the first set appears when ModulesLoaded
            // fires.
            CoreServices.Shell.ModulesLoaded += ModulesLoadedHandler;
        }

        private void AppToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                var button = sender as ToolStripButton;
                // Senders that are not buttons, and buttons whose Tag is not an ExternalProgram,
                // are ignored silently.
                if (button == null) return;
                ExternalProgram program = button.Tag as ExternalProgram;
                if (program == null) return;

                // The path is checked again on each click, because the file can disappear after
                // the button was built.
                if (string.IsNullOrWhiteSpace(program.Path) || !System.IO.File.Exists(program.Path))
                {
                    if (Messaging.ShowYesNoMessage(Properties.Resources.ExternalApplicationNotFound, false) == DialogResult.Yes)
                    {
                        CoreServices.Shell.ShowProgramSettings(ProgramSettingsKeys.ExternalPrograms);
                    }

                    return;
                }

                var psi = new System.Diagnostics.ProcessStartInfo(program.Path);
                if (!string.IsNullOrWhiteSpace(program.Args))
                {
                    psi.Arguments = program.Args;
                }
                // The "runas" verb only takes effect with shell execution, so both settings are
                // set together.
                if (program.RequiresElevation)
                {
                    psi.UseShellExecute = true;
                    psi.Verb = "runas";
                }
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                // Launch failures, including a declined elevation prompt, are only logged and
                // shown to no one.
                Logger.LogException(ex);
            }
        }

        public void ProgramSettingsLaunchingHandler(object sender, SettingsLaunchingEventArgs e)
        {
            try
            {
                ModuleManager mm = new ModuleManager();
                // Adds a fresh module manager page to each settings dialog as it opens.
                e.SettingsHost.AddSettingsControl(mm);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProgramSettingsChangedHandler(object sender, EventArgs e)
        {
            try
            {
                ReloadExternalApplications();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public void ModulesLoadedHandler(object sender, EventArgs e)
        {
            try
            {
                ReloadExternalApplications();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ReloadExternalApplications()
        {
            // Click is detached from every old button before the shell removes it, so no stale
            // handler survives a reload.
            foreach (var item in m_loadedProgramButtons)
            {
                item.Click -= AppToolStripButton_Click;
                CoreServices.Shell.RemoveModuleButton(item);
            }
            m_loadedProgramButtons.Clear();

            foreach (var program in ExternalProgram.GetSavedPrograms())
            {
                if (!program.Enabled) continue;

                // The name doubles as the Id, and the identity is never registered here, so two
                // programs with the same name do not clash in the static module registry.
                ModuleIdentity moduleId = new ModuleIdentity() { Name = program.Name, Id = program.Name };
                if (!string.IsNullOrWhiteSpace(program.Path) && System.IO.File.Exists(program.Path))
                {
                    // Uses the executable's associated icon; blank or missing paths get the
                    // question_32 resource instead.
                    moduleId.Icon = System.Drawing.Icon.ExtractAssociatedIcon(program.Path).ToBitmap();
                }
                else
                {
                    moduleId.Icon = Properties.Resources.question_32;
                }
                var button = CoreServices.Shell.AddModuleButton(moduleId);
                // ShowTab is assigned after the button exists, so the lambda can capture it and
                // behave exactly like a click on that button.
                moduleId.ShowTab = () => AppToolStripButton_Click(button, null);
                // The Tag carries the program, and the click handler reads it back to find what to
                // launch.
                button.Tag = program;
                button.Enabled = true;
                m_loadedProgramButtons.Add(button);
            }
        }

        #endregion Private Methods
    }
}
