/*
 * Checks that a text box holds a number, showing a resource error message otherwise.
 */
using System.Windows.Forms;
using GALMETRA.Common.Controls;

namespace GALMETRA.DataManagement.ParametersEditor.Views
{
    public class NumericValidator : TextBoxValidation
    {
        public NumericValidator()
        {
            this.ErrorMessage = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.NotANumber;
        }

        public override bool ValidateData(TextBox textBox)
        {
            // Empty text counts as valid; otherwise the text must parse as a double, so "1.5"
            // passes and "abc" fails.
            if (string.IsNullOrEmpty(textBox.Text))
                return true;

            double val;
            return double.TryParse(textBox.Text, out val);
        }
    }
}
