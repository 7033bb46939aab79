/*
 * Plugs the event planner into the shell. Load registers a module identity and button, adds a menu
 * item and contributes a settings control whenever the program settings open. The menu item starts
 * disabled; the ProjectListener overrides enable the menu item and the button when a project opens
 * and disable them when it closes. The button (through ShowTab) and the menu item both open a
 * single tab keyed "EventPlanner". When a project opens and reminders are switched on, open plans
 * that have run past the configured number of days are listed in a reminder form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.EventPlanningModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using EventPlanningModule = GALMETRA.DataManagement.EventPlanningModule.Properties;
using Resources = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class ModuleController : ProjectListener, ISimpleModule
    {
        /// <summary>
        /// Both controls are assigned during Load; the project open and close handlers dereference
        /// them, so Load must run before any project event.
        /// </summary>
        private ToolStripMenuItem m_samplePlanningMenuItem;
        private ToolStripButton m_samplePlanningToolStripButton;

        /// <summary>
        /// CreateModuleInfo assigns the button field and ExtendMenu the menu field; both must run
        /// before project events arrive.
        /// </summary>
        public void Load()
        {
            if (ShellApplication.UpgradeUserSettings)
            {
                // Upgrade carries user settings over from a previous installation when the shell
                // asks for it.
                Properties.Settings.Default.Upgrade();
            }

            CreateModuleInfo();
            ExtendMenu();
            AddViews();

            // Subscribing to the program setting launching event to add this module's setting control
            CoreServices.Shell.ProgramSettingsLaunching += ProgramSettingsLaunchingHandler;
        }

        private void CreateModuleInfo()
        {
            // The Id "EventPlanner" is also the tab key used in ShowFormSamplePlanningView; the
            // two must stay the same.
            var moduleInfo = new ModuleIdentity
            {
                Name = Resources.EventPlannerViewText,
                Icon = Resources.calendar_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "EventPlanner",
                ShowTab = () => ShowFormSamplePlanningView()
            };
            moduleInfo.Register();
            
            m_samplePlanningToolStripButton = CoreServices.Shell.AddModuleButton(moduleInfo);
        }

        private void ExtendMenu()
        {
            m_samplePlanningMenuItem = new ToolStripMenuItem(Resources.menuItemSamplePlanning);
            m_samplePlanningMenuItem.Click += LaunchSamplePlanningViewClickHandler;
            m_samplePlanningMenuItem.Image = Resources.calendar_16;
            
            CoreServices.Shell.AddModuleMenuItem(m_samplePlanningMenuItem);
            // Disabled until a project is open, since the planner works on project data.
            m_samplePlanningMenuItem.Enabled = false;
        }

        private void AddViews()
        {
        }

        /// <summary>
        /// Exceptions are logged and shown here so they do not escape the menu click event.
        /// </summary>
        private void LaunchSamplePlanningViewClickHandler(object sender, EventArgs e)
        {
            try
            {
                ShowFormSamplePlanningView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The inner try keeps a failed reminder from reaching the outer handler and reports it
        /// with the database error message. The controls are enabled before the reminder runs, so
        /// they stay enabled even if the reminder fails.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                m_samplePlanningMenuItem.Enabled = true;
                m_samplePlanningToolStripButton.Enabled = true;
                try
                {
                    if (UserSettings.Default.EventPlanReminderOn)
                    {
                        RemindEventPlan();
                    }
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex, Resources.errMsgUnableToUdateDatabase);
                }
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
                m_samplePlanningMenuItem.Enabled = false;
                m_samplePlanningToolStripButton.Enabled = false;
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
                var eventPlanControl = new EventPlanSettingsControl();
                e.SettingsHost.AddSettingsControl(eventPlanControl);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// SelectTab returns true when the tab already exists and brings it forward; a new view is
        /// created only otherwise, so there is at most one planner tab.
        /// </summary>
        private void ShowFormSamplePlanningView()
        {
            // Check if there is already a tab open
            var isSelected = CoreServices.Shell.SelectTab("EventPlanner");
            if (!isSelected)
            {
                var samplePlanningView = new SamplePlanningView();
                CoreServices.Shell.CreateModuleForm(samplePlanningView, "EventPlanner", Resources.EventPlannerViewText,
                    true, AnonymousUsageAPI.Module.EventPlanner);
            }
        }

        /// <summary>
        /// Picks plans that are not closed and whose StartDate plus the setting's days lies before
        /// today. For example, with StartDate on the 1st and a setting of 7, the plan is listed
        /// from the 9th onward. The form is shown modeless and only when at least one plan matches.
        /// </summary>
        private void RemindEventPlan()
        {
            // Get the number of days from setting
            var endDateAdvanceWarningDay = UserSettings.Default.EventPlanReminderAfterXDays;
            var eventPlanCollection = DataAccess.GetEventPlanCollection();
            eventPlanCollection = eventPlanCollection.Where(oo => !oo.Closed && oo.StartDate.AddDays(endDateAdvanceWarningDay) < DateTime.Today).ToList();

            if (eventPlanCollection.Count > 0)
            {
                var eventPlanReminderForm = new EventPlanReminderForm();
                eventPlanReminderForm.DataSource = eventPlanCollection;
                eventPlanReminderForm.Show();
            }
        }
    }
}
