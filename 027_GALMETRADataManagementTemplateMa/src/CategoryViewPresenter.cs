namespace GALMETRA.DataManagement.TemplateManager
{
	using System;
	using Core;
	using Core.Services;
	using Data;

	using GALMETRA.Common;

	using Interface;

	/// <summary>
	/// Category View Presenter class
	/// </summary>
	public class CategoryViewPresenter : Presenter<ICategoryView>
	{
		/// <summary>
		/// OnViewReady lifecycle method
		/// </summary>
		public override void OnViewReady()
		{
			base.OnViewReady();
		}

		/// <summary>
		/// OnCloseView lifecycle method
		/// </summary>
		public override void OnCloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// Handle the change of name for the category
		/// </summary>
		/// <param name="categoryName">string - the new category name</param>
		public void UpdateCategoryName(string categoryName)
		{
			// The name is set on the view's category before the service call, so it remains set in
			// memory if the call throws.
			this.View.Category.Name = categoryName;
			BaseServices.TemplateService.UpdateCategory(this.View.Category);
		}

		/// <summary>
		/// Handle the change of description for the category
		/// </summary>
		/// <param name="categoryDescritpion">string - the new category description</param>
		public void UpdateCategoryDescritpion(string categoryDescritpion)
		{
			this.View.Category.Description = categoryDescritpion;
			BaseServices.TemplateService.UpdateCategory(this.View.Category);
		}

		/// <summary>
		/// Makes the current category the default category of its template
		/// </summary>
		public void SetNewDefaultCategory()
		{
            // Nothing to persist when the category is already default. IsDefault is set only after
            // the service call returns.
            if (this.View.Category.IsDefault)
                return;

			BaseServices.TemplateService.SetNewDefaultCategory(this.View.Category);
			this.View.Category.IsDefault = true;
		}

		/// <summary>
		/// Method to verify if the name is conform with available special characters, length...
		/// </summary>
		/// <param name="value">string - the value to check</param>
		/// <param name="errorMessage">out string - the error message to emit</param>
		/// <param name="currentcategory">string - the current category name, excluded from the duplicate check</param>
		/// <returns>bool - true if everything is right, else false.</returns>
		public bool ValidateName(string value, out string errorMessage, string currentcategory="")
		{
			bool retVal = true;
			string val = value.Trim();
			errorMessage = "";

            // An exact, untrimmed match with the current name passes at once; otherwise the
            // trimmed text is checked. Example: for current "Sales", input " sales " with
            // currentcategory "Sales" skips "Sales" and passes. With the default "", it matches
            // "Sales" and fails as a duplicate.
            if (this.View.Category != null && value.Equals(this.View.Category.Name))
                return true;

			if(String.IsNullOrWhiteSpace(val))
			{
				errorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
				retVal = false;
			}
			else
			{
				if (this.View.Category == null)
				{
					Messaging.ShowInformationMessage(Properties.Resources.TemplateNotLoaded);
					// Returns false with an empty errorMessage after showing its own message.
					return false;
				}

				foreach (Category s in this.View.Category.Template.Categories)
				{
					if (string.IsNullOrEmpty(currentcategory) || !currentcategory.Equals(s.Name, StringComparison.CurrentCultureIgnoreCase))
					{
						if (s.Name.Equals(val, StringComparison.CurrentCultureIgnoreCase))
						{
							errorMessage = String.Format(Properties.Resources.errMsgNameAlreadyExists, val);
							retVal = false;
							break;
						}
					}
				}
			}

			return retVal;
		}
	}
}
