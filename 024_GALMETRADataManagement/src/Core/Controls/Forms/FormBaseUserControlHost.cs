/*
 * Dialog shell that docks a caller-supplied user control into its fill panel on load. Help opens
 * the topic named by HelpLink, and Close ends the dialog with DialogResult.OK. CustomizedControl
 * must be assigned before the form is shown.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    public partial class FormBaseUserControlHost : BaseForm
    {
        /// <summary>
        /// Default help topic, used unless the caller sets another one.
        /// </summary>
        public string HelpLink { get; set; } = "schedule_stations.htm";
        public UserControl CustomizedControl { get; set; }

        public FormBaseUserControlHost()
        {
            InitializeComponent();
        }

        #region Methods - Events

        private void FormBaseOKCancelHelp_Load(object sender, EventArgs e)
        {
            try
            {
                // If CustomizedControl is still null, this line throws; the error is logged and
                // shown and the panel stays empty.
                this.CustomizedControl.Dock = DockStyle.Fill;
                this.panelbase.Controls.Add(this.CustomizedControl);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, HelpLink);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion
    }
}
