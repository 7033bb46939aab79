/*
 * Checks a category name typed into a text box against the category shown by an ICategoryView and
 * the other categories in its template. On rejection it stores the reason in ErrorMessage and
 * returns false.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    class CategoryNameValidation : TextBoxValidation
    {
        private ICategoryView View { get; }

        public CategoryNameValidation(ICategoryView view)
        {
            this.View = view;
        }

        public override bool ValidateData(TextBox textBox)
        {
            bool valid = true;
            string text = textBox.Text.Trim();

            // An unchanged name passes at once. The test is exact and case-sensitive on the
            // trimmed text, so changing "Sales" to "sales" still goes on to the duplicate scan
            // below.
            if (View.Category != null && text.Equals(View.Category.Name))
                return true;

            // The blank check runs before the null-category check, so an empty name is rejected
            // with a message even when no category is loaded.
            if (String.IsNullOrWhiteSpace(text))
            {
                this.ErrorMessage = Resources.errMsgNameCannotBeEmpty;
                valid = false;
            }
            else
            {
                if (View.Category == null)
                {
                    Messaging.ShowInformationMessage(Resources.TemplateNotLoaded);
                    return false;
                }
                // The first template category whose name matches, ignoring case under the current
                // culture, ends the scan with a "name already exists" message.
                foreach (var category in View.Category.Template.Categories)
                {
                    if (category.Name.Equals(text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        this.ErrorMessage = String.Format(Resources.errMsgNameAlreadyExists, text);
                        valid = false;
                        break;
                    }
                }
            }

            return valid;
        }

    }
}
