using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.WellProfileModule.Views.WellProfile;

namespace GALMETRA.DataManagement.WellProfileModule
{
    /// <summary>
    /// The well-profile module as the catalog loads it: its "Well Profile" button and menu item open
    /// the well-profile view (one tab) while a project is open; the view's presenter is made by the
    /// shell's work item. Its project settings page chooses the tables the profiles read.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule, IProjectSettingsListener
    {
        private const string FormName = "WellProfileView";

        private ToolStripButton m_wellProfileToolStripButton;
        private ToolStripMenuItem m_wellProfileMenuItem;
        private ToolStripMenuItem m_intervalValidatorMenuItem;

        public void Load()
        {
            ModuleIdentity moduleIdentity = new ModuleIdentity
            {
                Name = "Well Profile",
                Icon = GALMETRA.DataManagement.Resources.WellProfile.ModuleIcon,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "WellProfile",
                ShowTab = () => OpenWellProfile(this, EventArgs.Empty)
            };
            moduleIdentity.Register();
            m_wellProfileToolStripButton = CoreServices.Shell.AddModuleButton(moduleIdentity);

            m_wellProfileMenuItem = new ToolStripMenuItem("&Well Profile")
            {
                Image = GALMETRA.DataManagement.Resources.WellProfile.ModuleIcon,
                Enabled = false
            };
            m_wellProfileMenuItem.Click += OpenWellProfile;
            CoreServices.Shell.AddModuleMenuItem(m_wellProfileMenuItem);

            // The interval validator (its own module for the usage log) checks the interval tables.
            m_intervalValidatorMenuItem = new ToolStripMenuItem("&Interval Validator") { Enabled = false };
            m_intervalValidatorMenuItem.Click += OpenIntervalValidator;
            CoreServices.Shell.AddModuleMenuItem(m_intervalValidatorMenuItem);
            CoreServices.Project.RegisterProjectSettings(this);
        }

        /// <summary>
        /// The project settings show the page of the tables and fields the well profiles read.
        /// </summary>
        public void GetProjectSettings(ISettingsHost settingsHost)
        {
            settingsHost.AddSettingsControl(new Views.WellProfileSettingsView());
        }

        protected override void OnProjectOpened()
        {
            m_wellProfileMenuItem.Enabled = true;
            m_intervalValidatorMenuItem.Enabled = true;
        }

        protected override void OnProjectClosed()
        {
            m_wellProfileMenuItem.Enabled = false;
            m_intervalValidatorMenuItem.Enabled = false;
        }

        private void OpenWellProfile(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }
                WellProfile view = DependentModuleLoaderService.RootWorkItem.SmartParts.AddNew<WellProfile>();
                CoreServices.Shell.CreateModuleForm(view, FormName, "Well Profile", true, AnonymousUsageAPI.Module.WellProfileModule);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void OpenIntervalValidator(object sender, EventArgs e)
        {
            try
            {
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    return;
                }
                Views.IntervalValidator view = DependentModuleLoaderService.RootWorkItem.SmartParts.AddNew<Views.IntervalValidator>();
                CoreServices.Shell.CreateModuleForm(view, "IntervalValidatorView", "Interval Validator", true, AnonymousUsageAPI.Module.IntervalValidator);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
