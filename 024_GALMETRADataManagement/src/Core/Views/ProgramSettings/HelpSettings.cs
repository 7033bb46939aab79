using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using System;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    /// <summary>
    /// Options page for choosing between online and local help.
    /// </summary>
    public partial class HelpSettings : SettingsControl
    {
        /// <summary>
        /// Creates the help settings page.
        /// </summary>
        public HelpSettings()
        {
            this.InitializeComponent();
            this.Text = Resources.HelpSettingsTitle;

        }

        public override string Key => ProgramSettingsKeys.Help;

        /// <summary>
        /// Whether the settings have been loaded into the controls.
        /// </summary>
        private bool m_loaded;

        #region Public members

        /// <summary>
        /// Save help setting changes.
        /// </summary>
        /// <returns>True if ok to proceed.</returns>
        public override bool SaveChanges()
        {
            // Until the stored value has been shown, the controls still hold the designer default
            // of online help. Saving then would overwrite the user's stored choice, so it is
            // skipped.
            if (this.m_loaded == false)
            {
                return true;
            }

            // Only the online button is stored; false means local help.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.UseOnlineHelp = this.radioButtonOnlineHelp.Checked;
            
            return true;
        }

        /// <summary>
        /// Restores the help choice from the user settings.
        /// </summary>
        public override void ResetToDefault()
        {
            this.radioButtonOnlineHelp.Checked = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.UseOnlineHelp;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Form load.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments.</param>
        private void HelpSettings_Load(object sender, EventArgs e)
        {
            try
            {
                this.radioButtonOnlineHelp.Checked = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.UseOnlineHelp;
                if (!this.radioButtonOnlineHelp.Checked)
                {
                    // Unchecking a radio button does not check its sibling, so without this
                    // neither option would appear selected.
                    this.radioButtonLocalHelp.Checked = true;
                }
                // Set only after the value was read without error, so a failed load leaves later
                // saves skipped.
                this.m_loaded = true;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
        #endregion
    }
}
