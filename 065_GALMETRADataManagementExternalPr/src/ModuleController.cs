/*
 * Adds an ExternalProgramManager control to the settings host whenever the shell raises its
 * settings-launching event; Run must be called first to attach the handler.
 */
using System;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.EventBroker;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ExternalProgramsModule
{
    public class ModuleController : WorkItemController
    {
        private ToolStripMenuItem m_aquachemMenuItem;
        private ToolStripButton m_aquachemButton;


        public override void Run()
        {
            CoreServices.Shell.ProgramSettingsLaunching += ProgramSettingsLaunchingHandler;
        }


        [EventSubscription("ProgramSettingsLaunching")]
        public void ProgramSettingsLaunchingHandler(object sender, SettingsLaunchingEventArgs e)
        {
            try
            {
                // A new manager control is built on each launch and handed to that launch's
                // settings host.
                var externalProgramManager = new ExternalProgramManager();
                e.SettingsHost.AddSettingsControl(externalProgramManager);
            }
            catch (Exception exc)
            {
                // Errors while building or adding the control are logged and shown rather than
                // propagated to the shell.
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
    }
}
