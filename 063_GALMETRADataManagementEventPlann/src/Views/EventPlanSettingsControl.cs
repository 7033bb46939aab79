using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.EventPlanningModule.Views
{
    /// <summary>
    /// This class is responsible for provides various options for Event Planner Settings
    /// </summary>
    public partial class EventPlanSettingsControl : SettingsControl
    {
        /// <summary>
        /// This property is responsible for defing key for For EventPlanner Settings
        /// </summary>
        public override string Key => GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.EventPlannerViewText;

        /// <summary>
        /// This property is responsible for defining the state of Event Plan Reminder
        /// </summary>
        /// true if Event Plan Reminder is on
        /// false if Event Plan Reminder is off
        public bool IsEventPlanReminderOn
        {
            get => checkBoxEventPlanReminderOn.Checked;
            set { checkBoxEventPlanReminderOn.Checked = value; }
        }
		
        /// <summary>
        /// This property is responsible for defining ReminderInXDays which is number of days
        /// </summary>
        public int ReminderInXDays
        {
            // NumericUpDown holds a decimal, which is converted to a whole number of days.
            get => Convert.ToInt32(numericUpDownReminderInXDays.Value);
            // A value outside the control's Minimum to Maximum range (Maximum is 1000) makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            set { numericUpDownReminderInXDays.Value = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventPlanSettingsControl"/> class.
        /// </summary>
        public EventPlanSettingsControl()
        {
            InitializeComponent();
            
            Text = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.EventPlannerViewText;

            // Setting Checked raises CheckedChanged, which is already wired, so the days field's
            // enabled state follows the stored setting.
            IsEventPlanReminderOn = UserSettings.Default.EventPlanReminderOn;
            ReminderInXDays = UserSettings.Default.EventPlanReminderAfterXDays;
        }

        /// <summary>
        /// This method is responsible for resetting default settings
        /// </summary>
        public override void ResetToDefault()
        {
            // Defaults are reminders on with a 7-day lead. They are written and saved immediately,
            // without waiting for SaveChanges.
            UserSettings.Default.EventPlanReminderOn = true;
            UserSettings.Default.EventPlanReminderAfterXDays = 7;

            checkBoxEventPlanReminderOn.Checked = true;
            ReminderInXDays = 7;

            UserSettings.Default.Save();
        }

        /// <summary>
        /// This method is responsible for saving changes of event planner settings
        /// </summary>
        /// <returns>bool</returns>
        public override bool SaveChanges()
        {
            // The days value is stored even when reminders are off, so it survives a later
            // re-enable.
            UserSettings.Default.EventPlanReminderOn = IsEventPlanReminderOn;
            UserSettings.Default.EventPlanReminderAfterXDays = ReminderInXDays;

            UserSettings.Default.Save();
            // No validation is done; the result is always true.
            return true;
        }

        #region Events

        /// <summary>
        /// This method is responsible for checking event plan settings is on or off
        /// Enables or disables numericUpDownReminderInXDays field according to settings value
        /// </summary>
        private void CheckBoxEventPlanReminderOn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // While reminders are off the days field is disabled, but it keeps its value.
                numericUpDownReminderInXDays.Enabled = checkBoxEventPlanReminderOn.Checked;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        #endregion
    }
}
