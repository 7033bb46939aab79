/*
 * Lets the user browse the available functions, turn them on or off, rename their labels, pick a
 * display format and unit, and change their order, while tracking every touched function for a
 * later save. Load fills the checked list and selects the first entry; each selection change runs
 * PopulateData to fill the settings panel from that function. The edit handlers write straight
 * into the selected IFunction and add it to m_modifiedFunctions, and SaveChanges pushes that set
 * to Functions.Instance and raises FunctionSettingsModified. The flags m_loading,
 * m_disableSelectEvent and m_disableUnitEvent stop handlers from treating programmatic control
 * updates as user edits.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    public partial class FunctionSettingsControl : SettingsControl
    {
        #region Properties
        /// <summary>
        /// Identifies this settings page by the project's function-settings key.
        /// </summary>
        public override string Key => Constants.ProjectSettings.FunctionSettings;
        public override string Text => Properties.Resources.FunctionSettingsTitle;

        /// <summary>
        /// True while a move button reorders the list, so selection, enabled and text handlers
        /// ignore the intermediate index changes.
        /// </summary>
        bool m_disableSelectEvent;
        /// <summary>
        /// True while PopulateData rebinds the unit combo, so the binding does not overwrite the
        /// function's unit or mark it modified.
        /// </summary>
        bool m_disableUnitEvent;
        /// <summary>
        /// True while PopulateData fills the panel, so the resulting CheckedChanged, TextChanged
        /// and Validated events are not recorded as edits.
        /// </summary>
        bool m_loading;
        /// <summary>
        /// A set, so a function edited many times is still updated only once on save.
        /// </summary>
        readonly HashSet<IFunction> m_modifiedFunctions = new HashSet<IFunction>();
        Chemistry.Data.RegionalChemistrySettings m_regionalSettings;

        public event EventHandler FunctionSettingsModified;
        #endregion

        #region Constructor

        public FunctionSettingsControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Events

        private void FunctionSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Read before the list is filled, because selecting the first item below runs
                // PopulateData, and its formula text needs these regional constants.
                m_regionalSettings = ChemicalServices.Samples.GetRegionalSettings();

                comboBoxFormat.DataSource = UtilDisplayFormat.GetDefaultListOfNumericFormats(false);

                var functions = Functions.Instance.GetFunctions();
                foreach (IFunction function in functions)
                {
                    checkedListBox.Items.Add(function, function.Active);
                }

                if (checkedListBox.Items.Count > 0)
                {
                    // Setting the index raises SelectedIndexChanged, which fills the settings
                    // panel for the first function.
                    checkedListBox.SelectedIndex = 0;
                }
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Errors are logged and shown rather than rethrown, so the page still opens with
                // whatever was loaded.
                m_loading = false;
            }
        }

        /// <summary>
        /// Always returns true; with nothing modified it skips the update and does not raise the
        /// event.
        /// </summary>
        public override bool SaveChanges()
        {
            if(m_modifiedFunctions.Count == 0)
            {
                return true;
            }

            foreach(IFunction function in m_modifiedFunctions)
            {
                Functions.Instance.Update(function);
            }

            FunctionSettingsModified?.Invoke(this, new EventArgs());
            return true;
        }

        private void CheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if(m_disableSelectEvent)
                {
                    return;
                }

                m_loading = true;

                var function = checkedListBox.SelectedItem as IFunction;
                // A null selection reaches PopulateData, which then hides the settings panel.
                PopulateData(function);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_loading = false;
            }
        }

        private void PopulateData(IFunction function)
        {
            if(function == null)
            {
                panelSettings.Visible = false;
                return;
            }

            panelSettings.Visible = true;
            textBoxName.Text = function.Name;
            textBoxDescription.Text = function.Description;
            // Description, reference and formula rows are hidden as a label and box pair whenever
            // the value is null or whitespace.
            this.labelDescription.Visible = !String.IsNullOrWhiteSpace(function.Description);
            this.textBoxDescription.Visible = !String.IsNullOrWhiteSpace(function.Description);
            textBoxReference.Text = function.Reference;
            this.labelReference.Visible = !String.IsNullOrWhiteSpace(function.Reference);
            this.textBoxReference.Visible = !String.IsNullOrWhiteSpace(function.Reference);
            textBoxFormula.Text = this.GetFunctionFormula(function);
            this.labelFormula.Visible = !String.IsNullOrWhiteSpace(function.Formula);
            this.textBoxFormula.Visible = !String.IsNullOrWhiteSpace(function.Formula);

            checkBoxEnabled.Checked = function.Active;
            textBoxLabel.Text = function.Label;
            comboBoxFormat.Text = function.Format;

            unitLabel.Visible = true;
            comboBoxUnit.Visible = true;
            // The unit controls are reset to visible and enabled for every function, then hidden
            // again below when it supports no units.
            this.comboBoxUnit.Enabled = true;

            if (function.SupportedUnits?.Count > 0)
            {
                try
                {
                    m_disableUnitEvent = true;
                    // DisplayMember is set before DataSource so the list shows each unit's short
                    // name as soon as it is bound.
                    this.comboBoxUnit.DisplayMember = "ShortName";
                    this.comboBoxUnit.DataSource = function.SupportedUnits;
                    // Selects the function's current unit; the flag set above keeps
                    // ComboBoxUnit_SelectedIndexChanged from writing this back as a change.
                    this.comboBoxUnit.SelectedItem = function.Unit;
                }
                finally
                {
                    m_disableUnitEvent = false;
                }
            }
            else
            {
                this.unitLabel.Visible = false;
                comboBoxUnit.Visible = false;
            }
        }

        private string GetFunctionFormula(IFunction function)
        {
            //
            // We expect the user to input the actual value of the a and b constant in the formulas.
            // If the formulas contain the constants by default, we replace these constants. Based 
            // on the Samples regional settings of the database.
            //

            if (function.Id == 2013)
            {
                // For functions 2011 to 2014, the formula's a and b are replaced with the regional
                // constants; a is replaced first, then b in the resulting string, with the numbers
                // formatted by ToString in the current culture.
                return function.Formula.Replace("a", m_regionalSettings.IsotopeT_18O_A.ToString()).Replace("b", m_regionalSettings.IsotopeT_18O_B.ToString());
            }
            if (function.Id == 2014)
            {
                return function.Formula.Replace("a", m_regionalSettings.IsotopeT_2H_A.ToString()).Replace("b", m_regionalSettings.IsotopeT_2H_B.ToString());
            }
            if (function.Id == 2011)
            {
                return function.Formula.Replace("a", m_regionalSettings.IsotopeZ_18O_A.ToString()).Replace("b", m_regionalSettings.IsotopeZ_18O_B.ToString());
            }
            if (function.Id == 2012)
            {
                return function.Formula.Replace("a", m_regionalSettings.IsotopeZ_2H_A.ToString()).Replace("b", m_regionalSettings.IsotopeZ_2H_B.ToString());
            }

            return function.Formula;
        }

        private void CheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // ItemCheck is raised before the item's state changes, so NewValue is the state
                // being applied.
                bool enabled = e.NewValue == CheckState.Checked;

                var function = checkedListBox.SelectedItem as IFunction;
                if(function == null)
                {
                    return;
                }

                function.Active = enabled;
                // Keeps the detail checkbox in step; because the value already matches when this
                // was triggered from CheckBoxEnabled_CheckedChanged, the two handlers do not keep
                // calling each other.
                checkBoxEnabled.Checked = e.NewValue == CheckState.Checked;
                m_modifiedFunctions.Add(function);
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if(m_disableSelectEvent || m_loading)
                {
                    return;
                }
               
                bool enabled = checkBoxEnabled.Checked;

                var function = checkedListBox.SelectedItem as IFunction;
                if (function == null)
                {
                    return;
                }

                function.Active = enabled;
                // Mirrors the checkbox into the list, which raises ItemCheck and records the same
                // function again (harmless in a set).
                checkedListBox.SetItemChecked(checkedListBox.SelectedIndex, enabled);
                m_modifiedFunctions.Add(function);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void FunctionSetting_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_disableSelectEvent || m_loading)
                {
                    return;
                }

                var function = checkedListBox.SelectedItem as IFunction;
                if (function == null)
                {
                    return;
                }

                function.Label = textBoxLabel.Text;
                
                // Repaints the list after the label changes.
                checkedListBox.Refresh();
                m_modifiedFunctions.Add(function);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                int index = checkedListBox.SelectedIndex;

                // Index 0 cannot move up and -1 means nothing is selected.
                if (index < 1)
                {
                    return;
                }

                // RemoveAt, Insert and the new SelectedIndex each raise SelectedIndexChanged; the
                // flag makes them return early so the panel is not refilled mid-move.
                m_disableSelectEvent = true;

                var function = checkedListBox.SelectedItem as IFunction;

                checkedListBox.Items.RemoveAt(index);
                checkedListBox.Items.Insert(index - 1, function);
                // Inserted items start unchecked, so the check state is restored from the
                // function's Active value.
                checkedListBox.SetItemChecked(index - 1, function.Active);
                checkedListBox.SelectedIndex = index - 1;
                
                m_modifiedFunctions.Add(function);
                // Order is one-based: moving up from index 3 puts the function at index 2 with
                // Order 3, and the item pushed down to index 3 gets Order 4.
                function.Order = index;

                var otherFunction = checkedListBox.Items[index] as IFunction;
                otherFunction.Order = index + 1;
                m_modifiedFunctions.Add(otherFunction);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableSelectEvent = false;
            }
        }

        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                int index = checkedListBox.SelectedIndex;

                // The last item cannot move down and -1 means nothing is selected.
                if (index < 0 || index == checkedListBox.Items.Count - 1)
                {
                    return;
                }

                m_disableSelectEvent = true;

                var function = checkedListBox.SelectedItem as IFunction;

                checkedListBox.Items.RemoveAt(index);
                checkedListBox.Items.Insert(index + 1, function);
                checkedListBox.SetItemChecked(index + 1, function.Active);
                checkedListBox.SelectedIndex = index + 1;

                m_modifiedFunctions.Add(function);
                // Moving down from index 2 puts the function at index 3 with Order 4, and the item
                // now at index 2 gets Order 3.
                function.Order = index + 2;

                var otherFunction = checkedListBox.Items[index] as IFunction;
                otherFunction.Order = index + 1;
                m_modifiedFunctions.Add(otherFunction);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableSelectEvent = false;
            }
        }

        private void ComboBoxFormat_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Hide the format display, leave just the format description
                var format = new UtilDisplayFormat.FieldFormat();

                // Column keys come from property names taken through lambdas, so they follow any
                // rename of FieldFormat.Type or FieldFormat.Format.
                string typePropName = Common.ReflectionHelper.GetPropertyName(() => format.Type);
                // With Type and Format hidden, the drop-down shows only the remaining columns,
                // such as the format description.
                e.Layout.Bands[0].Columns[typePropName].Hidden = true;

                string formatPropName = Common.ReflectionHelper.GetPropertyName(() => format.Format);
                e.Layout.Bands[0].Columns[formatPropName].Hidden = true;

                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ComboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_disableUnitEvent)
                {
                    return;
                }

                var function = checkedListBox.SelectedItem as IFunction;
                if (function == null)
                {
                    return;
                }

                function.Unit = comboBoxUnit.SelectedItem as IUnitItem;
                m_modifiedFunctions.Add(function);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxFormat_Validated(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Free text typed into the combo is used as is; when a row is chosen, its hidden
                // Format value is used instead of the displayed text.
                var newValue = comboBoxFormat.Text;

                if (comboBoxFormat.SelectedRow != null)
                {
                    newValue = (comboBoxFormat.SelectedRow.ListObject as UtilDisplayFormat.FieldFormat).Format;
                }

                if (m_disableSelectEvent || m_loading)
                {
                    return;
                }

                var function = checkedListBox.SelectedItem as IFunction;

                // A null stored format always counts as a change; otherwise the strings are
                // compared with current-culture rules and the function is marked only when they
                // differ.
                if (function.Format == null || !function.Format.Equals(newValue, StringComparison.CurrentCulture))
                {
                    function.Format = newValue;
                    m_modifiedFunctions.Add(function);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
