/*
 * Implements IAcknowledger with a modal PkAcknowledgeForm that shows the message as warning text;
 * only the dialog result decides the answer, with OK giving Yes and any other result giving
 * Cancel.
 */
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.DomainModel.Properties;

namespace GALMETRA.DataManagement.DomainModel
{
    internal class PKAcknowledger : IAcknowledger
    {
        public AcknowledgeResult Confirm(string message, bool cancelable, System.Exception ex = null, string helpTopic = null)
        {
            PkAcknowledgeForm form = new PkAcknowledgeForm
            {
                WarningText = message
            };

            if (form.ShowDialog() == DialogResult.OK)
                return AcknowledgeResult.Yes;

            return AcknowledgeResult.Cancel;
        }
    }
}
