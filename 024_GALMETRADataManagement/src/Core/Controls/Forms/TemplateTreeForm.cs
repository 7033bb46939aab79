using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    /// <summary>
    /// Dialog that shows the project's template (categories, down to tables or fields by
    /// TemplateDisplayLevel) and returns the category, table or field chosen with OK.
    /// SelectedTemplateObject set before showing is selected when the form opens.
    /// </summary>
    public class TemplateTreeForm : BaseForm
    {
        private readonly TemplateTreeView templateTreeView = new TemplateTreeView();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();
        private object m_selectedTemplateObject;

        public TemplateTreeForm()
        {
            Text = "Template";
            ClientSize = new Size(340, 460);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            TemplateDisplayLevel = TemplateDisplayLevel.Field;

            templateTreeView.SetBounds(12, 12, 316, 403);
            templateTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            templateTreeView.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
            templateTreeView.ShowInvisibleNodes = false;
            templateTreeView.ShowUnexposedNodes = false;
            buttonOk.Text = "OK";
            buttonOk.SetBounds(172, 425, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Click += (s, e) => Accept();
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(253, 425, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(templateTreeView);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Load += TemplateTreeForm_Load;
        }

        /// <summary>
        /// The deepest kind of item listed, and so the kind that can be returned.
        /// </summary>
        public TemplateDisplayLevel TemplateDisplayLevel { get; set; }

        /// <summary>
        /// The chosen category, table or field; before showing, the one to select first.
        /// </summary>
        public object SelectedTemplateObject
        {
            get { return m_selectedTemplateObject; }
            set { m_selectedTemplateObject = value; }
        }

        private void TemplateTreeForm_Load(object sender, EventArgs e)
        {
            try
            {
                templateTreeView.TemplateDisplayLevel = (DisplayLevel)(int)TemplateDisplayLevel;
                templateTreeView.Template = BaseServices.TemplateService.Template;
                if (m_selectedTemplateObject is Field field)
                {
                    templateTreeView.SelectField(field);
                }
                else if (m_selectedTemplateObject is Table table)
                {
                    templateTreeView.SelectTable(table);
                }
                else if (m_selectedTemplateObject is Category category)
                {
                    templateTreeView.SelectCategory(category);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only an item of the displayed level is returned: a category above it keeps the dialog
        /// open.
        /// </summary>
        private void Accept()
        {
            try
            {
                var selected = templateTreeView.SelectedTemplateObject;
                bool wanted = TemplateDisplayLevel == TemplateDisplayLevel.Field ? selected is Field
                    : TemplateDisplayLevel == TemplateDisplayLevel.Table ? selected is Table
                    : selected is Category;
                if (!wanted)
                {
                    return;
                }
                m_selectedTemplateObject = selected;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
