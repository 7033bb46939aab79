using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Views;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.DomainModel.Views
{
    /// <summary>
    /// Shows a modal acknowledgement form and turns its result into an AcknowledgeResult.
    /// </summary>
    public class DefaultAcknowledger : IAcknowledger
    {
        /// <summary>
        /// Creates and shows an acknowledgement form, with the supplied message and a yes and no button, so the user can confirm the information by
        /// clicking yes.
        /// </summary>
        /// <param name="message">The message displayed on the form.</param>
        /// <param name="cancelable">Boolean value specifying if the acknowledgement form is cancelable.</param>
        public AcknowledgeResult Confirm(string message, bool cancelable, Exception ex = null, string helpTopic = null)
        {
            AcknowledgeForm form = new AcknowledgeForm(message, cancelable);
            DialogResult dialogResult = form.ShowDialog();
            // Yes and No map directly. Any other result, including closing the window, counts as
            // Cancel.
            if (dialogResult == DialogResult.Yes)
            {
                return AcknowledgeResult.Yes;
            }
            else if (dialogResult == DialogResult.No)
            {
                return AcknowledgeResult.No;
            }
            else
            {
                return AcknowledgeResult.Cancel;
            }
        }
    }
}
