/*
 * A dialog in which the user picks a category, table or field from a template tree, and the mode
 * passed to the constructor decides which kind of pick is valid. On Load the title is set from the
 * mode and the tree view is registered with the shell. The OK handler checks that the selected
 * object is of the required kind and keeps the dialog open if it is not. Callers read the pick
 * through the Selected properties after the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;

namespace GALMETRA.DataManagement.Core
{
	public class SelectTemplateObjectForm : BaseForm
	{
		/// <summary>
		/// Category starts at 1, so Table is 2 and Field is 3, and the default enum value 0 matches
		/// no member.
		/// </summary>
		public enum TemplateSelectionMode
		{ Category = 1, Table, Field }

		private IContainer components;
		private Panel panelBotton;
		private Button buttonCancel;
		private Button buttonHelp;
		private Button buttonOK;
		private TemplateTreeView templateTreeView;

		private TemplateSelectionMode m_selectionMode = TemplateSelectionMode.Field;

		public TemplateSelectionMode Mode => m_selectionMode;

		/// <summary>
		/// Each Selected property is an as-cast of the same selected template object, so each
		/// returns null when the selected object is not of its type.
		/// </summary>
		public DataManagement.Data.Field SelectedField => templateTreeView.SelectedTemplateObject as DataManagement.Data.Field;

		public DataManagement.Data.Table SelectedTable => templateTreeView.SelectedTemplateObject as DataManagement.Data.Table;

        public DataManagement.Data.Category SelectedCategory => templateTreeView.SelectedTemplateObject as DataManagement.Data.Category;

        public SelectTemplateObjectForm(TemplateSelectionMode selectionMode)
		{
            InitializeComponent();

			m_selectionMode = selectionMode;
		}

        private void SelectTemplateField_Load(object sender, EventArgs e)
        {
            try
            {
                switch (m_selectionMode)
                {
                    case TemplateSelectionMode.Field:
                        Text = Properties.Resources.SelectTemplateField;
                        break;
                    case TemplateSelectionMode.Table:
                        Text = Properties.Resources.SelectTemplateTable;
                        break;
                    case TemplateSelectionMode.Category:
                        Text = Properties.Resources.SelectTemplateCategory;
                        break;
                }

                CoreServices.Shell.RegisterTemplateTreeView(templateTreeView);
            }
            catch (Exception ex)
            {

                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string error = string.Empty;
                // buttonOK carries DialogResult.OK, so the form closes after this handler unless
                // the result is changed. For example, in Table mode with a field selected,
                // SelectedTable is null and error becomes SelectATable. DialogResult is then reset
                // to None, which keeps the dialog open.
                if (Mode == TemplateSelectionMode.Category && SelectedCategory == null)
                {
                    error = Properties.Resources.SelectACategory;
                }
                else if (Mode == TemplateSelectionMode.Table && SelectedTable == null)
                {
                    error = Properties.Resources.SelectATable;
                }
                else if (Mode == TemplateSelectionMode.Field && SelectedField == null)
                {
                    error = Properties.Resources.SelectAField;
                }

                if (!string.IsNullOrEmpty(error))
                {
                    DialogResult = DialogResult.None;
                    Messaging.ShowErrorMessage(error);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(SelectTemplateObjectForm));
			panelBotton = new Panel();
			buttonCancel = new Button();
			buttonHelp = new Button();
			buttonOK = new Button();
			templateTreeView = new TemplateTreeView();
			panelBotton.SuspendLayout();
			SuspendLayout();

			panelBotton.Controls.Add(buttonCancel);
			panelBotton.Controls.Add(buttonHelp);
			panelBotton.Controls.Add(buttonOK);
			resources.ApplyResources(panelBotton, "panelBotton");
			panelBotton.Name = "panelBotton";

			resources.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Name = "buttonCancel";
			buttonCancel.UseVisualStyleBackColor = true;

			resources.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			buttonHelp.UseVisualStyleBackColor = true;

			resources.ApplyResources(buttonOK, "buttonOK");
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Name = "buttonOK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new EventHandler(buttonOK_Click);

			resources.ApplyResources(templateTreeView, "templateTreeView");
			templateTreeView.DynamicSearch = false;
			templateTreeView.Name = "templateTreeView";
			templateTreeView.ShowInvisibleNodes = false;
			templateTreeView.ShowUnexposedNodes = false;
			templateTreeView.Template = null;

			AcceptButton = buttonOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			Controls.Add(templateTreeView);
			Controls.Add(panelBotton);
			Name = "SelectTemplateField";
			Load += new EventHandler(SelectTemplateField_Load);
			panelBotton.ResumeLayout(false);
			ResumeLayout(false);
		}
    }
}
