/*
 * Hosts a DataSourcePicker control with OK and Cancel, and exposes the connection it describes.
 * The caller may show the picker's test button and ask for the connection to be checked before the
 * dialog closes. ConnectionSettings is read straight from the picker, so it reflects whatever has
 * been entered at the moment the caller reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Dialog around the data source picker: the database the template manager connects to, or
    /// opens a template file into.
    /// </summary>
    public class DataSourcePickerForm : BaseForm
    {
        private readonly DataSourcePicker dataSourcePicker = new DataSourcePicker();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public DataSourcePickerForm()
        {
            Text = "Select Data Source";
            ClientSize = new Size(480, 320);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            dataSourcePicker.SetBounds(12, 12, 456, 265);
            // Anchored on all four sides, so the picker grows with the resizable window while the
            // buttons stay pinned to the bottom right.
            dataSourcePicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonOK.Text = "OK";
            buttonOK.SetBounds(312, 285, 75, 25);
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(393, 285, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { dataSourcePicker, buttonOK, buttonCancel });
        }

        /// <summary>
        /// Passes straight through to the picker; the form keeps no copy.
        /// </summary>
        public bool ShowTestConnectionButton
        {
            get { return dataSourcePicker.TestConnectionVisible; }
            set { dataSourcePicker.TestConnectionVisible = value; }
        }

        /// <summary>
        /// When set, OK closes the dialog only once the chosen connection opens.
        /// </summary>
        public bool TestConnectionBeforeClose { get; set; }

        public ConnectionSettings ConnectionSettings
        {
            get { return dataSourcePicker.ConnectionSettings; }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // With the check on, a connection that fails leaves the dialog open, and no
                // message is shown here.
                if (TestConnectionBeforeClose && !dataSourcePicker.IsValidConnection())
                {
                    return;
                }
                // OK has no DialogResult of its own, so the result is set only here, after the
                // check.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // An exception from the check is logged and shown, and the dialog stays open.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
