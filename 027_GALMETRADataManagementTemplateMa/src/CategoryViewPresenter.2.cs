/*
 * Presenter for an ICategoryView. Each edit is first written to the view's Category object, and
 * then that same object is passed to BaseServices.TemplateService to be saved. ValidateName checks
 * a proposed name against the other categories of the same template, like CategoryNameValidation,
 * but returns its message through an out parameter.
 */
using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    public class CategoryViewPresenter : Presenter<ICategoryView>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }


        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// The name is assigned before UpdateCategory runs, so the service receives the object with
        /// the new value. UpdateCategoryDescritpion follows the same order.
        /// </summary>
        public void UpdateCategoryName(string categoryName)
        {
            View.Category.Name = categoryName;
            BaseServices.TemplateService.UpdateCategory(View.Category);
        }

        public void UpdateCategoryDescritpion(string categoryDescritpion)
        {
            View.Category.Description = categoryDescritpion;
            BaseServices.TemplateService.UpdateCategory(View.Category);
        }

        /// <summary>
        /// Nothing happens if this category is already the default. Otherwise the service is told
        /// first, and the local IsDefault flag is set only after that call returns.
        /// </summary>
        public void SetNewDefaultCategory()
        {
            if (View.Category.IsDefault)
                return;

            BaseServices.TemplateService.SetNewDefaultCategory(View.Category);
            View.Category.IsDefault = true;
        }

        /// <summary>
        /// errorMessage starts as "" so the out parameter is assigned on every path, including the
        /// early returns. Surrounding spaces are trimmed before the blank and duplicate checks.
        /// </summary>
        public bool ValidateName(string value, out string errorMessage, string currentcategory = "")
        {
            bool valid = true;
            string text = value.Trim();
            errorMessage = "";

            if (View.Category != null && value.Equals(View.Category.Name))
                return true;

            if (String.IsNullOrWhiteSpace(text))
            {
                errorMessage = Resources.errMsgNameCannotBeEmpty;
                valid = false;
            }
            else
            {
                if (View.Category == null)
                {
                    Messaging.ShowInformationMessage(Resources.TemplateNotLoaded);
                    return false;
                }
                foreach (var category in View.Category.Template.Categories)
                {
                    // currentcategory names one entry, matched without regard to case, that the
                    // duplicate check skips. For example, with categories "Sales" and "Stock" and
                    // currentcategory "Sales", the value "SALES" passes, but "stock" fails.
                    if (String.IsNullOrEmpty(currentcategory) || !currentcategory.Equals(category.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (category.Name.Equals(text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            errorMessage = String.Format(Resources.errMsgNameAlreadyExists, text);
                            valid = false;
                            break;
                        }
                    }
                }
            }

            return valid;
        }

    }
}
