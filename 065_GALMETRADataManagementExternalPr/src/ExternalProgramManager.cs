/*
 * Edits the list of external programs and the AquaChem and AquiferTest paths on a settings page.
 * Each list item is an ImagedListBoxItem whose Tag holds its ExternalProgram, and ActiveProgram
 * reads the program from the selected item. Selecting an item loads its fields into the details
 * panel, and each detail control's change handler writes back into ActiveProgram, so the list
 * items hold the working state. LoadSettings fills the controls from UserSettings and the saved
 * program list, and SaveChanges writes them back.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;

#pragma warning disable 1591
namespace GALMETRA.DataManagement.ExternalProgramsModule
{
    public partial class ExternalProgramManager : SettingsControl
    {
        public override string Key => "ExternalPrograms";
        public override string Text => Properties.Resources.ExternalPrograms;

        /// <summary>
        /// Null when nothing is selected, or when the selected item is not an ImagedListBoxItem or
        /// its Tag is not an ExternalProgram; every detail handler returns early on null.
        /// </summary>
        ExternalProgram ActiveProgram { get { return (imagedListBoxPrograms.SelectedItem as ImagedListBoxItem)?.Tag as ExternalProgram; } }

        #region Constructor

        public ExternalProgramManager()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Events

        private void ButtonBrowseAquaChem_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens on the resource's executable name and filter; the text box
                // changes only on OK, and the path is persisted only when SaveChanges runs.
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.FileName = Properties.Resources.AquaChemExectuableName;
                    dialog.Filter = Properties.Resources.AquaChemExecutableFilter;
                    dialog.Title = Properties.Resources.AquaChemOpenFileDialogTitle;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        textBoxAquaChemPath.Text = dialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowseAquiferTest_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.FileName = Properties.Resources.AquiferTestExectuableName;
                    dialog.Filter = Properties.Resources.AquiferTestExecutableFilter;
                    dialog.Title = Properties.Resources.AquiferTestOpenFileDialogTitle;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        textBoxAquiferTestPath.Text = dialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAddProgram_Click(object sender, EventArgs e)
        {
            try
            {
                ExternalProgram newProgram = new ExternalProgram();
                // Image index 1 is the "unknown.png" entry, because a new program has no
                // executable chosen yet.
                ImagedListBoxItem newListBoxItem = new ImagedListBoxItem(newProgram.Name, 1) { Tag = newProgram };
                imagedListBoxPrograms.Items.Add(newListBoxItem);
                // Selecting the new last item raises SelectedIndexChanged, which enables the
                // details panel and loads the new program into it.
                imagedListBoxPrograms.SelectedIndex = imagedListBoxPrograms.Items.Count - 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void ToolStripButtonRemoveProgram_Click(object sender, EventArgs e)
        {
            try
            {
                if (imagedListBoxPrograms.SelectedItem == null) { return; }
                // After removal the selection is gone, so ActiveProgram is null, and the clearing
                // below cannot write empty values into any program.
                imagedListBoxPrograms.Items.Remove(imagedListBoxPrograms.SelectedItem);
                if (imagedListBoxPrograms.Items.Count == 0)
                {
                    panelProgramDetails.Enabled = false;
                    this.ClearProgramDetails();
                }
                else
                {
                    // After a removal the first remaining item is selected, not the neighbour of
                    // the removed one.
                    imagedListBoxPrograms.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonMoveProgramDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (imagedListBoxPrograms.SelectedItem == null) { return; }
                // The last item cannot move down; for example, with 3 items, index 2 returns here.
                if (imagedListBoxPrograms.SelectedIndex == imagedListBoxPrograms.Items.Count - 1) { return; }
                object selectedItem = imagedListBoxPrograms.SelectedItem;
                int index = imagedListBoxPrograms.SelectedIndex;
                // Moves the item by removing and reinserting it; with index 1 of 3, the item goes
                // to index 2 and is selected there, which reloads its details.
                imagedListBoxPrograms.Items.RemoveAt(index);
                imagedListBoxPrograms.Items.Insert(index + 1, selectedItem);
                imagedListBoxPrograms.SelectedIndex = index + 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonMoveProgramUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (imagedListBoxPrograms.SelectedItem == null) { return; }
                // Index 0 cannot move up; the rest mirrors the move-down handler with index - 1.
                if (imagedListBoxPrograms.SelectedIndex < 1) { return; }
                object selectedItem = imagedListBoxPrograms.SelectedItem;
                int index = imagedListBoxPrograms.SelectedIndex;
                imagedListBoxPrograms.Items.RemoveAt(index);
                imagedListBoxPrograms.Items.Insert(index - 1, selectedItem);
                imagedListBoxPrograms.SelectedIndex = index - 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowseForExe_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = Properties.Resources.ApplicationsFilter })
                {
                    if (dialog.ShowDialog() != DialogResult.OK) { return; }
                    string programName = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                    // The name field is overwritten only while it still holds the default name or
                    // already equals the file's name; for C:\tools\calc.exe, a default name
                    // becomes "calc", while "My tool" stays unchanged.
                    if (programName.Equals(textBoxProgramName.Text) || textBoxProgramName.Text.Equals(ExternalProgram.DefaultProgramName))
                    {
                        textBoxProgramName.Text = programName;
                    }

                    // If no program is selected, the chosen path is discarded, although the name
                    // field may already have changed above.
                    if (this.ActiveProgram != null)
                    {
                        // Image index 0 is the "ok.png" entry, marking that a path was chosen.
                        if (imagedListBoxPrograms.SelectedItem is ImagedListBoxItem listBoxItem) { listBoxItem.ImageIndex = 0; }
                        textBoxExePath.Text = dialog.FileName;
                        this.ActiveProgram.Path = textBoxExePath.Text;
                        // The list is owner-drawn, so it is redrawn to show the new icon.
                        imagedListBoxPrograms.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAdministrator_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ActiveProgram == null) { return; }
                this.ActiveProgram.RequiresElevation = checkBoxAdministrator.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxProgramVisible_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ActiveProgram == null) { return; }
                this.ActiveProgram.Enabled = checkBoxProgramVisible.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxProgramArgs_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ActiveProgram == null) { return; }
                this.ActiveProgram.Args = textBoxProgramArgs.Text;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxProgramName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ActiveProgram == null) { return; }
                this.ActiveProgram.Name = textBoxProgramName.Text;
                (imagedListBoxPrograms.SelectedItem as ImagedListBoxItem).Text = this.ActiveProgram.Name;
                imagedListBoxPrograms.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Setting these controls raises their change handlers, which write the same values back
        /// into ActiveProgram, normally this same program. textBoxExePath has no handler.
        /// </summary>
        private void LoadExternalProgramDetails(ExternalProgram program)
        {
            if (program == null) { return; }
            textBoxExePath.Text = program.Path;
            textBoxProgramName.Text = program.Name;
            textBoxProgramArgs.Text = program.Args;
            checkBoxAdministrator.Checked = program.RequiresElevation;
            checkBoxProgramVisible.Checked = program.Enabled;
        }

        private void ExternalProgramManager_Load(object sender, EventArgs e)
        {
            try
            {
                // Skipped in the designer, where licensing and settings are not to be touched.
                if (this.DesignMode) { return; }
                // The AquaChem panel is visible only when ChemistryFeatureAvailable returns false.
                if (GALMETRA.DataManagement.Core.Licensing.Instance.ChemistryFeatureAvailable())
                {
                    panelAquaChem.Visible = false;
                }
                else
                {
                    panelAquaChem.Visible = true;
                }
                this.LoadSettings(); 
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ImagedListBoxPrograms_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Re-enables the panel that removing the last item disabled.
                panelProgramDetails.Enabled = true;
                this.LoadExternalProgramDetails(this.ActiveProgram);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// These are the empty-state values: no path, name or arguments, no elevation, and visible
        /// checked, matching the designer's default.
        /// </summary>
        private void ClearProgramDetails()
        {
            textBoxExePath.Text = string.Empty;
            textBoxProgramName.Text = string.Empty;
            textBoxProgramArgs.Text = string.Empty;
            checkBoxAdministrator.Checked = false;
            checkBoxProgramVisible.Checked = true;
        }

        /// <summary>
        /// Always returns true; SaveList catches and shows its own errors, so a failed list save
        /// still returns true.
        /// </summary>
        public override bool SaveChanges()
        {
            UserSettings.Default.AquaChemPath = textBoxAquaChemPath.Text;
            UserSettings.Default.AquiferTestPath = textBoxAquiferTestPath.Text;
            this.SaveList();
            return true;
        }

        /// <summary>
        /// Reloads the saved settings, discarding unsaved edits on this page.
        /// </summary>
        public override void ResetToDefault()
        {
            this.LoadSettings();
        }

        public void SaveList()
        {
            try
            {
                var list = new System.Collections.Generic.List<ExternalProgram>();
                // Items whose type or Tag does not match are skipped, and the saved order is the
                // current list order.
                foreach (var item in imagedListBoxPrograms.Items)
                {
                    if (item is ImagedListBoxItem lbItem)
                    {
                        if (lbItem.Tag is ExternalProgram program) { list.Add(program); }
                    }
                }
                ExternalProgram.SaveList(list);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void LoadSettings()
        {
            textBoxAquaChemPath.Text = UserSettings.Default.AquaChemPath;
            textBoxAquiferTestPath.Text = UserSettings.Default.AquiferTestPath;
            var list = ExternalProgram.GetSavedPrograms();
            // Items are cleared before the details, so nothing is selected while the controls
            // reset, and the reset cannot change a program.
            imagedListBoxPrograms.Items.Clear();
            this.ClearProgramDetails();
            foreach (var program in list)
            {
                int imageIndex = 0;
                // Image index 1, "unknown.png", marks a program whose path is blank or does not
                // point to an existing file; all other programs get index 0, "ok.png".
                if (string.IsNullOrWhiteSpace(program.Path) || !System.IO.File.Exists(program.Path))
                {
                    imageIndex = 1;
                }
                // No item is selected after loading, so the details panel stays empty until the
                // user picks one.
                imagedListBoxPrograms.Items.Add(new ImagedListBoxItem(program.Name, imageIndex) { Tag = program });
            }
        }

        #endregion
    }
}
#pragma warning restore 1591
