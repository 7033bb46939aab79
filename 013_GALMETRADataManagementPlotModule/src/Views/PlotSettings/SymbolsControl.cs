/*
 * Lets the plot settings choose between each item's assigned symbols and one symbol group picked
 * from a list, and opens the symbol group editor. The group id is kept in _symbolGroup until the
 * combo box is filled in Load, which applies it and falls back to the first group when no group
 * has that id. After that, SpecifiedSymbolGroup reads the combo box selection.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class SymbolsControl : UserControl
    {
        /// <summary>
        /// Group id used before the combo box is bound and while nothing is selected; defaults to
        /// 1.
        /// </summary>
        private int _symbolGroup = 1;
        public bool SpecifySymbols
        {
            get { return radioButtonSpecified.Checked; }
            set
            {
                // Both radio buttons sit in the same container, so checking one clears the other.
                if (value == true)
                {
                    radioButtonSpecified.Checked = true;
                }
                else
                {
                    radioButtonAssigned.Checked = true;
                }
            }
        }
        public int SpecifiedSymbolGroup
        {
            get
            {
                if (comboBoxGroups.SelectedIndex < 0)
                    return _symbolGroup;
                else
                    return (int)comboBoxGroups.SelectedValue;
            }
            set
            {
                // Before Load the combo box has no items, so nothing is selected and only
                // _symbolGroup is kept for Load to apply; after Load an unknown id selects the
                // first group, while _symbolGroup still records the requested id.
                comboBoxGroups.SelectedValue = value;
                if (comboBoxGroups.SelectedIndex < 0)
                {
                    //this will never fire if before load i.e. required to initialise before display
                    if (comboBoxGroups.Items.Count > 0)
                    {
                        comboBoxGroups.SelectedIndex = 0;
                    }
                }
                _symbolGroup = value;
            }
        }
        public bool ShowSymbolEditor { get; set; }
        public SymbolsControl()
        {
            InitializeComponent();
        }
        private void SymbolsControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Skipped in the designer, so the group service is not called at design time.
                if (this.IsDesignerHosted())
                    return;
                comboBoxGroups.DataSource = ChemicalServices.Symbols.GetGroups();
                comboBoxGroups.DisplayMember = "Name";
                comboBoxGroups.ValueMember = "Id";
                // Applies the id stored by the setter, or the default 1, and falls back to the
                // first group if no group has that id.
                comboBoxGroups.SelectedValue = _symbolGroup;
                if (comboBoxGroups.SelectedIndex < 0)
                {
                    if (comboBoxGroups.Items.Count > 0)
                    {
                        comboBoxGroups.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Yes applies the current settings through the parent PlotSettingsForm first, No
                // goes on without saving, and Cancel stops before the editor opens.
                var ds = Messaging.ShowYesNoCancelMessage(Resources.PromptToSavePlotSettings, false);
                if (ds == DialogResult.Cancel)
                    return;
                if (ds == DialogResult.Yes)
                {
                    (ParentForm as PlotSettingsForm).ApplyChanges();
                }
                // Opens the editor on the selected group, sets ShowSymbolEditor to true and then
                // closes the settings form.
                PlotService.ShowSymbolEditor(comboBoxGroups.SelectedItem as SymbolGroup);
                ShowSymbolEditor = true;
                ParentForm.Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
