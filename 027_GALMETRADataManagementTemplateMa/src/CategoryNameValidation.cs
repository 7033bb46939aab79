/*
 * Checks a category name typed into a text box. The trimmed text passes if it equals the current
 * category's name. Otherwise it fails when empty, or when any category of the template has that
 * name, ignoring case, with ErrorMessage set.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.TemplateManager
{
	internal class CategoryNameValidation : TextBoxValidation
	{
		private ICategoryView View { get; }

		public CategoryNameValidation(ICategoryView view)
		{
			this.View = view;
		}

		public override bool ValidateData(TextBox textBox)
		{
			bool retVal = true;
			string val = textBox.Text.Trim();

			if (this.View.Category != null && val.Equals(this.View.Category.Name))
				return true;

			if (string.IsNullOrWhiteSpace(val))
			{
				this.ErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
				retVal = false;
			}
			else
			{
				if (this.View.Category == null)
				{
					// No category is loaded, so an information message is shown and ErrorMessage
					// is left unchanged.
					Messaging.ShowInformationMessage(Properties.Resources.TemplateNotLoaded);
					return false;
				}

				foreach (DataManagement.Data.Category s in this.View.Category.Template.Categories)
				{
					// For example, "north" is rejected when "North" exists.
					if (s.Name.Equals(val, StringComparison.CurrentCultureIgnoreCase))
					{
						this.ErrorMessage = string.Format(Properties.Resources.errMsgNameAlreadyExists, val);
						retVal = false;
						break;
					}
				}
			}

			return retVal;
		}
	}
}
