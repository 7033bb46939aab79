using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core.Properties;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    /// <summary>
    /// Returns true if textbox.text is empty or a valid number and false otherwise
    /// </summary>
    public class NumericValidator : TextBoxValidation
    {
        public NumericValidator()
        {
            ErrorMessage = Resources.InvalidNumber;
        }


        /// <summary>
        /// Empty text is valid, so the field is optional. Parsing uses the current culture and
        /// accepts values like "1e3" or surrounding spaces.
        /// </summary>
        public override bool ValidateData(TextBox textBox)
        {
            if (string.IsNullOrEmpty(textBox.Text)) return true;
            double tmp = 0;
            return double.TryParse(textBox.Text, out tmp);
        }
    }
}
