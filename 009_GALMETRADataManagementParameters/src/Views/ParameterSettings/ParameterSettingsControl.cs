/*
 * Builds the parameter editor's settings page by hand and moves two user settings between the page
 * and the stored settings. The constructor only lays out and wires the controls. The Load handler
 * fills them from the chemistry service and the stored settings. SaveChanges writes them back, but
 * only after Load has succeeded. Browse and Default change only the text box, so nothing is stored
 * until SaveChanges runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ParametersEditor.Properties;

namespace GALMETRA.DataManagement.ParametersEditor.Views.ParameterSettings
{
    /// <summary>
    /// The parameter editor's page in the program settings: the master chemicals list the editor
    /// adds parameters from, and whether the editor warns that it reloads the project.
    /// </summary>
    public class ParameterSettingsControl : SettingsControl
    {
        private readonly TextBox textBoxChemicalsList = new TextBox();
        private readonly Button buttonBrowse = new Button();
        private readonly Button buttonDefault = new Button();
        private readonly CheckBox checkBoxReloadWarning = new CheckBox();

        /// <summary>
        /// Stays false until the Load handler fills the controls, so saving an unshown page keeps
        /// the stored values.
        /// </summary>
        private bool m_loaded;

        public ParameterSettingsControl()
        {
            Text = Resources.ParameterEditorTitle;
            Size = new Size(480, 140);
            var label = new Label { Text = Resources.ChemicalsList, AutoSize = true, Location = new Point(8, 12) };
            textBoxChemicalsList.SetBounds(8, 32, 300, 20);
            // Anchored left and right so the box widens with the page, while the two buttons,
            // anchored right, stay beside it.
            textBoxChemicalsList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            buttonBrowse.Text = "Browse...";
            buttonBrowse.SetBounds(314, 30, 75, 24);
            buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonBrowse.Click += ButtonBrowse_Click;
            buttonDefault.Text = "Default";
            buttonDefault.SetBounds(395, 30, 75, 24);
            buttonDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Default only fills the box with the service's default path. The setting is written
            // later by SaveChanges, after the same existence check as any typed path.
            buttonDefault.Click += (s, e) => textBoxChemicalsList.Text = ChemistryServices.Parameter.MasterChemicalListDefaultPath;
            checkBoxReloadWarning.Text = "Warn before the parameter editor opens that it may reload the project";
            checkBoxReloadWarning.SetBounds(8, 66, 462, 40);
            checkBoxReloadWarning.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { label, textBoxChemicalsList, buttonBrowse, buttonDefault, checkBoxReloadWarning });
            // Values are read on Load rather than here, so a page that is built but never loaded
            // never reads them.
            Load += ParameterSettingsControl_Load;
        }

        public override string Key
        {
            get { return "ParameterEditorSettings"; }
        }

        public override void ResetToDefault()
        {
            // Writes the stored settings directly; the text box and check box keep whatever they
            // show.
            UserSettings.Default.MasterChemicalsDatabasePath = string.Empty;
            UserSettings.Default.ShowParameterEditorSaveWarning = true;
        }

        /// <summary>
        /// A list path that names no file is refused with a message; an empty one means the list
        /// beside the program.
        /// </summary>
        public override bool SaveChanges()
        {
            // Also false when Load threw before setting the flag, so a failed load never
            // overwrites the stored values with empty controls.
            if (!m_loaded)
            {
                return true;
            }
            // Trimmed, so a box holding only spaces saves as empty, and " a.dmt " is checked and
            // stored as "a.dmt".
            string path = textBoxChemicalsList.Text.Trim();
            if (path.Length > 0 && !File.Exists(path))
            {
                Messaging.ShowInformationMessage(string.Format("The chemicals list '{0}' does not exist.", path));
                // Returns false with both settings untouched, the check box included.
                return false;
            }
            UserSettings.Default.MasterChemicalsDatabasePath = path;
            UserSettings.Default.ShowParameterEditorSaveWarning = checkBoxReloadWarning.Checked;
            return true;
        }

        private void ParameterSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Reads the path from the chemistry service rather than from UserSettings, while
                // SaveChanges writes the setting directly.
                textBoxChemicalsList.Text = ChemistryServices.Parameter.MasterChemicalListPath;
                checkBoxReloadWarning.Checked = UserSettings.Default.ShowParameterEditorSaveWarning;
                // Set last, so it becomes true only when both reads succeed.
                m_loaded = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the current text, and its file replaces the text only
                // when the user presses OK.
                using (var dialog = new OpenFileDialog { Filter = "Chemicals lists (*.dmt)|*.dmt|All files (*.*)|*.*", FileName = textBoxChemicalsList.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        textBoxChemicalsList.Text = dialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
