/*
 * Shows the names of the project's time series plot templates and renames or deletes the selected
 * one through TimeSeriesService. After every change, the list is rebuilt from the service and the
 * Rename and Delete buttons follow the selection. Errors from the service are logged and shown
 * with the affected template's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.TimeSeriesModule.Data;

namespace GALMETRA.DataManagement.TimeSeriesModule.Views
{
    /// <summary>
    /// Lists the time series plot templates of the current project, to rename or delete them
    /// (the templates themselves are made by the classic time series plots).
    /// </summary>
    public class PlotTemplatesForm : BaseForm
    {
        private readonly ListBox m_templatesListBox = new ListBox();
        private readonly Button m_renameButton = new Button();
        private readonly Button m_deleteButton = new Button();
        private readonly Button m_closeButton = new Button();

        public PlotTemplatesForm()
        {
            InitializeComponent();
            // The list is filled at construction, so the service must be usable before the form is
            // created.
            RefreshTemplates();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            m_templatesListBox.Name = "templatesListBox";
            m_templatesListBox.SetBounds(12, 12, 260, 200);
            m_templatesListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_templatesListBox.SelectedIndexChanged += (sender, e) => EnableButtons();

            m_renameButton.Name = "renameButton";
            m_renameButton.Text = Properties.Resources.PlotTemplatesRename;
            m_renameButton.SetBounds(284, 12, 88, 25);
            m_renameButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_renameButton.Click += RenameButton_Click;

            m_deleteButton.Name = "deleteButton";
            m_deleteButton.Text = Properties.Resources.PlotTemplatesDelete;
            m_deleteButton.SetBounds(284, 43, 88, 25);
            m_deleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_deleteButton.Click += DeleteButton_Click;

            m_closeButton.Name = "closeButton";
            m_closeButton.Text = Properties.Resources.PlotTemplatesClose;
            m_closeButton.SetBounds(284, 187, 88, 25);
            m_closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_closeButton.DialogResult = DialogResult.Cancel;

            ClientSize = new System.Drawing.Size(384, 224);
            Controls.AddRange(new Control[] { m_templatesListBox, m_renameButton, m_deleteButton, m_closeButton });
            CancelButton = m_closeButton;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Name = "PlotTemplatesForm";
            Text = Properties.Resources.PlotTemplatesTitle;
            ResumeLayout(false);
        }

        private string SelectedTemplate
        {
            // Null when nothing is selected, which disables Rename and Delete.
            get { return m_templatesListBox.SelectedItem as string; }
        }

        private void RefreshTemplates()
        {
            // Rebuilding the list clears the selection, so the buttons are re-evaluated right
            // after.
            m_templatesListBox.Items.Clear();
            foreach (IPlotDesign template in TimeSeriesService.GetPlotTemplates())
            {
                m_templatesListBox.Items.Add(template.Name);
            }
            EnableButtons();
        }

        private void EnableButtons()
        {
            m_renameButton.Enabled = SelectedTemplate != null;
            m_deleteButton.Enabled = SelectedTemplate != null;
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            string oldName = SelectedTemplate;
            try
            {
                using (InputBox frm = new InputBox(CoreServices.Help))
                {
                    frm.Text = Properties.Resources.PlotTemplatesTitle;
                    frm.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                    frm.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
                    frm.RestrictedValuesErrorMessage = Properties.Resources.errMsgTemplateNameAlreadyExists;
                    // All other names are forbidden, so the template's own name is not rejected as
                    // a duplicate.
                    frm.RestrictedValues = m_templatesListBox.Items.Cast<string>().Where(n => n != oldName).ToList();
                    frm.HelpTopicName = "time_series.htm";
                    frm.Value = oldName;
                    frm.TextMaxLength = 50;
                    // Nothing is renamed when the dialog is cancelled, when the name is blank or
                    // only spaces, or when it is unchanged.
                    if (frm.ShowDialog(this) != DialogResult.OK || frm.Value.Trim() == "" || frm.Value == oldName)
                        return;
                    TimeSeriesService.RenamePlotTemplate(oldName, frm.Value);
                }
                // The list is refreshed only after a rename; the early return skips it.
                RefreshTemplates();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.msgErrorErrorWhenRename, oldName));
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            string name = SelectedTemplate;
            try
            {
                if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.DeleteTemplateConfirm, name), false) != DialogResult.Yes)
                    return;
                // Delete runs only after the user answers Yes.
                TimeSeriesService.DeletePlotTemplate(name);
                RefreshTemplates();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.msgDeleteErr, name));
            }
        }
    }
}
