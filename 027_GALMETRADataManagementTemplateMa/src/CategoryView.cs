namespace GALMETRA.DataManagement.TemplateManager
{
	using System;
	using System.Windows.Forms;
	using DataManagement.Data;
	using Interface;

	/// <summary>
	/// This is the user control view that the user will see to manage a given category
	/// </summary>
	public partial class CategoryView : UserControl, ICategoryView, ICanCloseView
	{
		/// <summary>
		/// The Refresh delegate
		/// </summary>
		private RefreshTreeView m_refreshDelegate;
		/// <summary>
		/// The refresh project needed delegate
		/// </summary>
		private RefreshProjectNeeded m_refreshProjectNeeded;
		/// <summary>
		/// Property for setting the RefreshTreeView delegate
		/// </summary>
		public RefreshTreeView RefreshDelegate { set { this.m_refreshDelegate = value; } }

		/// <summary>
		/// Property for setting the RefreshProjectNeeded delegate
		/// </summary>
		public RefreshProjectNeeded RefreshProjectNeeded { set { this.m_refreshProjectNeeded = value; } }

		/// <summary>
		/// The current category
		/// </summary>
		private Category m_category;
		/// <summary>
		/// Load while the Category setter fills the controls, Edit otherwise. The handlers return
		/// early in Load, so programmatic changes are not saved back.
		/// </summary>
		private ViewMode m_viewMode;
		/// <summary>
		/// The presenter of this view
		/// </summary>
		private CategoryViewPresenter _presenter;
		/// <summary>
		/// Flag indicating whether the view can be closed
		/// </summary>
		private bool m_canClose = true;
		/// <summary>
		/// Initializes a new instance of the CategoryView class
		/// </summary>
		public CategoryView()
		{
			this.InitializeComponent();
			// Caps typing and pasting at the alias limit of 255 characters.
			this.textBoxCategoryName.MaxLength = NameRestriction.MaxSizeAliasName;
		}

		/// <summary>
		/// OnLoad lifecycle method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// The presenter exists only from here on, so ValidateName and the edit handlers
				// need the control to have loaded. base.OnLoad runs last, so Load subscribers see
				// a ready presenter; it is skipped if setup throws.
				this._presenter = new CategoryViewPresenter();
				this._presenter.View = this;
				this._presenter.OnViewReady();
				base.OnLoad(e);
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Interface of the presenter class allowing to tell the Manager if it is safe to close
		/// </summary>
		/// <returns>bool - true if the closure can be done, else false</returns>
		public bool CanCloseView()
		{
			return this.m_canClose;
		}

		/// <summary>
		/// The category being represented
		/// </summary>
		public Category Category
		{
			set
			{
				m_viewMode = ViewMode.Load; ;
				this.m_category = value;
				this.labelTitle.Text = String.Format(Properties.Resources.CategoryNameProperties, this.m_category.Name);
				this.textBoxCategoryName.Text = value.Name;
				this.textBoxDescription.Text = value.Description;
				this.checkBoxIsDefault.Checked = value.IsDefault;
				// For a default category the box stays disabled, so this view can set the flag but
				// never clear it.
				this.checkBoxIsDefault.Enabled = !value.IsDefault;                // Set IsDefault only once
				// Name and description lock only for the template's default category named exactly
				// "Uncategorized", compared case-sensitively. Template and its DefaultCategory
				// must be set.
				this.textBoxCategoryName.ReadOnly = Category.Template.DefaultCategory.Equals(this.m_category) && Category.Name.Equals("Uncategorized");
				this.textBoxDescription.ReadOnly = this.textBoxCategoryName.ReadOnly;
				m_viewMode = ViewMode.Edit;
			}
			get
			{
				return this.m_category;
			}
		}

		/// <summary>
		/// Function to tell the caller if the specified string is conform with our restriction on object names
		/// </summary>
		/// <param name="value">string - the value to check</param>
		/// <param name="errorMessage">out string - the error message to emit</param>
		/// <returns>bool - true if everything is right, else false.</returns>
		public bool ValidateName(string value, out string errorMessage)
		{
			return this._presenter.ValidateName(value, out errorMessage);
		}

		/// <summary>
		/// Event handler for the validated event for the textBoxCategoryName control
		/// </summary>
		/// <param name="sender">object - the object that has been validated</param>
		/// <param name="e">EventArgs</param>
		private void TextBoxCategoryName_Validated(object sender, EventArgs e)
		{
			try
			{
				if(this.m_category == null ||this.m_viewMode == ViewMode.Load)
					return;

				// Case-sensitive, so a case-only rename such as "Sales" to "SALES" is saved.
				// Validation lets it pass because the current name is excluded from the duplicate
				// check.
				if(!this.m_category.Name.Equals(this.textBoxCategoryName.Text, StringComparison.CurrentCulture))
				{
					this._presenter.UpdateCategoryName(this.textBoxCategoryName.Text);
					if(this.m_refreshDelegate != null)
						this.m_refreshDelegate();
					if(this.m_refreshProjectNeeded != null)
						this.m_refreshProjectNeeded();
				}
			}
			catch(Exception ex)
			{
				// Reassigning the category redraws the controls from the object in Load mode, so
				// no handler fires during the reset.
				this.Category = this.m_category;
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Event handler for the validating event for the textBoxCategoryName control
		/// </summary>
		/// <param name="sender">object - the object that has been validated</param>
		/// <param name="e">CancelEventArgs - the cancel event args</param>
		private void TextBoxCategoryName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (m_category == null || m_viewMode == ViewMode.Load)
					return;

				this.errorProvider1.SetError(this.textBoxCategoryName, string.Empty);

				string errMessage = string.Empty;
				// Reset on every check and cleared only on failure, so CanCloseView reflects the
				// latest validation.
				this.m_canClose = true;
				if(!this._presenter.ValidateName(this.textBoxCategoryName.Text, out errMessage, this.m_category.Name))
				{
					this.errorProvider1.SetError(this.textBoxCategoryName, errMessage);
					this.textBoxCategoryName.SelectAll();
					this.m_canClose = false;
					// Cancelling keeps focus in the box and suppresses the Validated handler, so
					// an invalid name is not saved.
					e.Cancel = true;
				}
			}
			catch(Exception ex)
			{
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Event handler for the validated event for the textBoxDescription control
		/// </summary>
		/// <param name="sender">object - the object that has been validated</param>
		/// <param name="e">EventArgs</param>
		private void TextBoxDescription_Validated(object sender, EventArgs e)
		{
			try
			{
				if (m_category == null || m_viewMode == ViewMode.Load)
					return;

				if(!this.m_category.Description.Equals(this.textBoxDescription.Text, StringComparison.CurrentCulture))
				{
					this._presenter.UpdateCategoryDescritpion(this.textBoxDescription.Text);
				}
			}
			catch(Exception ex)
			{
				this.Category = this.m_category;
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}


		/// <summary>
		/// Event handler for the Checked Changed event of the checkBoxIsDefault
		/// </summary>
		/// <param name="sender">object - the checkBoxIsDefault</param>
		/// <param name="e">EventArgs</param>
		private void CheckBoxIsDefault_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_category == null || m_viewMode == ViewMode.Load)
					return;

				// Only the checked transition acts. The reset to unchecked after "No" re-enters
				// this handler and does nothing.
				if(this.checkBoxIsDefault.Checked)
				{
					if(Common.Messaging.ShowYesNoMessage(Properties.Resources.ChangeDefaultCategory, false) == DialogResult.Yes)
					{
						this._presenter.SetNewDefaultCategory();
						this.checkBoxIsDefault.Enabled = false;
					}
					else
					{
						this.checkBoxIsDefault.Checked = false;
					}
				}
			}
			catch(Exception ex)
			{
				this.Category = this.m_category;
				Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Help method for UI dispose
		/// </summary>
		/// <param name="disposing">bool - a flag indicating if the method must free managed resources</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_presenter != null) this._presenter.Dispose();
				if (components != null) components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
