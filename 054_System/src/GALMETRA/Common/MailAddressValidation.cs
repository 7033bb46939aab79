using System.Net.Mail;
using System.Windows.Forms;
using GALMETRA.Common.Controls;

namespace GALMETRA.Common
{
    /// <summary>
    /// Accepts text that is one e-mail address (as System.Net.Mail.MailAddress reads it).
    /// </summary>
    public class MailAddressValidation : TextBoxValidation
    {
        public override bool ValidateData(TextBox textBox)
        {
            string text = textBox.Text.Trim();
            try
            {
                // MailAddress also takes "Name <address>"; only a bare address is accepted here.
                if (new MailAddress(text).Address == text)
                {
                    ErrorMessage = null;
                    return true;
                }
            }
            catch (System.FormatException)
            {
            }
            ErrorMessage = Properties.Resources.InvalidEmailAddress;
            return false;
        }
    }
}
