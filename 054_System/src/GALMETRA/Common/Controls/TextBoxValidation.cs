using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// A rule checked on a text box's text before it is accepted (by <see cref="InputBox"/> and
    /// <see cref="ValidatingTextBox"/>). A failing rule leaves its reason in ErrorMessage.
    /// </summary>
    public abstract class TextBoxValidation
    {
        /// <summary>
        /// Gets or sets the reason the last check failed.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Returns true when the text box's text passes the rule.
        /// </summary>
        public abstract bool ValidateData(TextBox textBox);
    }
}
