/*
 * Asks for a target file and which data goes with the template, then hands the save to an
 * ExportTemplateViewPresenter. The presenter is built with this form as its view, together with
 * the exporter and the template. The caller's options fill the checklist in order, each ticked by
 * its own default. In the advanced view, one more box saves all data and greys out the checklist.
 * Saving checks the folder, asks before replacing an existing file, deletes it, then calls one of
 * the two presenter methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Saves the project's template to a template file: its structure, with the data of the options
    /// ticked (the modules' settings and tables), or, in the advanced view, with all data.
    /// </summary>
    public class ExportTemplateForm : BaseForm, IExportTemplateView
    {
        private readonly ExportTemplateViewPresenter m_presenter;
        /// <summary>
        /// Kept in the same order as the checklist items, so the index of a ticked item is its
        /// index here.
        /// </summary>
        private readonly List<TemplateOption> m_options;
        private readonly Label labelInfo = new Label();
        private readonly Label labelFile = new Label();
        private readonly TextBox textBoxFile = new TextBox();
        private readonly Button buttonBrowse = new Button();
        private readonly CheckedListBox checkedListOptions = new CheckedListBox();
        private readonly CheckBox checkBoxAllData = new CheckBox();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonCancel = new Button();
        private readonly SaveFileDialog saveFileDialog = new SaveFileDialog();

        public ExportTemplateForm(ITemplate template, IDatabaseExporter exporter, List<TemplateOption> options, bool advancedMode)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template), Resources.TemplateNotLoaded);
            m_presenter = new ExportTemplateViewPresenter(this, exporter, template);
            // A null list gives an empty checklist.
            m_options = options ?? new List<TemplateOption>();

            Text = "Save Template As";
            ClientSize = new Size(440, 330);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            labelInfo.Text = Resources.TemplateExportInformation;
            labelInfo.SetBounds(12, 9, 416, 44);
            labelFile.Text = "File:";
            labelFile.SetBounds(12, 64, 40, 20);
            textBoxFile.SetBounds(56, 61, 291, 20);
            buttonBrowse.Text = "...";
            buttonBrowse.SetBounds(353, 59, 75, 24);
            buttonBrowse.Click += ButtonBrowse_Click;
            checkedListOptions.SetBounds(12, 92, 416, 170);
            checkedListOptions.CheckOnClick = true;
            foreach (TemplateOption option in m_options)
            {
                checkedListOptions.Items.Add(option.Name, option.EnabledByDefault);
            }
            checkBoxAllData.Text = Resources.IncludeAllDataIntoTemplate;
            checkBoxAllData.SetBounds(12, 268, 416, 20);
            checkBoxAllData.Visible = advancedMode;
            // Ticking all data only disables the list. Its ticks stay but are ignored while all
            // data is chosen.
            checkBoxAllData.CheckedChanged += (s, e) => checkedListOptions.Enabled = !checkBoxAllData.Checked;
            buttonSave.Text = "Save";
            buttonSave.SetBounds(272, 296, 75, 25);
            buttonSave.Click += ButtonSave_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(353, 296, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            saveFileDialog.Filter = "Templates|*.tmpl";
            // The overwrite question is asked on Save instead, so a path typed by hand is covered
            // too.
            saveFileDialog.OverwritePrompt = false;
            Controls.AddRange(new Control[] { labelInfo, labelFile, textBoxFile, buttonBrowse, checkedListOptions, checkBoxAllData, buttonSave, buttonCancel });
        }

        public string FileName
        {
            get { return textBoxFile.Text.Trim(); }
            set { textBoxFile.Text = value; }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName;
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = FileName;
                // GetFullPath makes a relative name absolute before its folder is checked; for
                // example, "a.tmpl" checks the current directory. A malformed path throws here and
                // lands in the catch.
                if (string.IsNullOrEmpty(fileName) || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(fileName))))
                {
                    Messaging.ShowInformationMessage(Resources.TemplateExportInformation);
                    return;
                }
                if (File.Exists(fileName))
                {
                    if (Messaging.ShowYesNoMessage(string.Format(Resources.TemplateOverwritePrompt, fileName), false) != DialogResult.Yes)
                        return;
                    // Deleted once the user agrees, before any saving starts.
                    File.Delete(fileName);
                }

                // The wait cursor is reset on both the success path and the error path below.
                Cursor = Cursors.WaitCursor;
                if (checkBoxAllData.Checked)
                {
                    m_presenter.SaveTemplateWithAllData(fileName);
                }
                else
                {
                    // The ticked options give the tables whose rows are saved and the modules whose
                    // settings rows go with them.
                    var chosen = checkedListOptions.CheckedIndices.Cast<int>().Select(i => m_options[i]).ToList();
                    // Distinct passes a table named by two options only once. With nothing ticked,
                    // both lists are empty.
                    var tables = chosen.SelectMany(o => o.Tables).Distinct().ToList();
                    // Options without a module id add tables only.
                    var moduleIds = chosen.Where(o => o.ModuleDataId.HasValue).Select(o => o.ModuleDataId.Value).Distinct().ToList();
                    m_presenter.SaveTemplateWithOptions(fileName, tables, moduleIds);
                }
                Cursor = Cursors.Default;
                Messaging.ShowInformationMessage(string.Format(Resources.TemplateSavedAsSuccessfully, fileName));
                // Reached only after the success message, so the form closes with OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
