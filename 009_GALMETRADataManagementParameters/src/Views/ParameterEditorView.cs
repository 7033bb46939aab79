/*
 * Runs a dialog for editing stored parameters. A picker on the left chooses a parameter, the panel
 * on the right shows its fields, and toolbar buttons save, delete, import or create parameters.
 * The active parameter and unit live in m_activeParameter and m_activeUnit; LoadParameterInfo
 * copies them into the controls, and any edit sets Dirty, which enables Save. Before the selection
 * changes, an add action starts or the form closes, PromptToSaveChanges asks whether to save,
 * discard or cancel. Every action that changes stored parameters sets ProjectReloadRequired and
 * rebuilds the picker lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ParametersEditor.Properties;
using static GALMETRA.DataManagement.Infrastructure.Library.UtilDisplayFormat;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;

namespace GALMETRA.DataManagement.ParametersEditor.Views
{
    public class ParameterEditorView : BaseForm, IParameterAdder
    {
        /// <summary>
        /// The parameter whose fields are shown in the editor panel; SaveChanges copies its Id and
        /// Type, and LoadParameterInfo reads every field from it.
        /// </summary>
        private IParameter m_activeParameter;
        /// <summary>
        /// The unit the editor will save, held apart from m_activeParameter.Unit so that a unit
        /// picked in ButtonUnit_Click can be kept until SaveChanges; it is reset from the parameter
        /// whenever another one is selected.
        /// </summary>
        private IUnitItem m_activeUnit;
        private bool m_dirty;

        /// <summary>
        /// These three column names are shared by GetAdditionalParametersData and
        /// UltraGridAdditionalData_InitializeLayout, so renaming one means renaming it in both
        /// places.
        /// </summary>
        private const string ColumnKey = "Key";
        private const string ColumnAlias = "Property";
        private const string ColumnValue = "Value";

        private IContainer components;
        private SplitContainer splitContainer;
        private ToolStrip toolStripGroup;
        private ToolStripLabel toolStripLabel1;
        private ToolStrip toolStripParameter;
        private ToolStripButton buttonSave;
        private ToolStripButton buttonDelete;
        private ToolStripButton buttonAddParameter;
        private Button buttonUnit;
        private Label labelUnit;
        private Label label5;
        private TextBox textBoxDisplayName;
        private Label label4;
        private CheckBox checkBoxNaturalRange;
        private Button buttonCalculate;
        private TextBox textBoxFormula;
        private Label labelFormula;
        private Label labelDisplayFormat;
        private Label labelToUnit;
        private Label labelFromUnit;
        private ToolStripLabel toolStripLabel2;
        private ToolStripLabel labelParameterName;
        private ToolStripSeparator toolStripSeparator1;
        private TextBox textBoxDescription;
        private ToolStripSeparator toolStripSeparator2;
        private TextBox textBoxUnit;
        private ValidatingTextBox textBoxWeight;
        private ValidatingTextBox textBoxTo;
        private ValidatingTextBox textBoxFrom;
        private ValidatingTextBox textBoxValency;
        private Infragistics.Win.UltraWinGrid.UltraCombo comboBoxFormat;
        private ParameterPicker parameterPicker;
        private Panel panelEditor;
        private Panel panel1;
        private Button buttonClose;
        private GroupBox groupBoxAdditionalProperties;
        private ToolStrip toolStripAddProperties;
        private ToolStripButton toolStripButtonAddProperty;
        private ToolStripButton toolStripButtonRemoveProperty;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridAdditionalData;
        private ValidatingTextBox validatingTextBoxCAS;
        private ToolStripButton buttonCreateParameter;
        private ToolStripButton buttonDeleteAll;
        private ToolStripButton buttonAddList;
        private CheckBox checkBoxIsCalculatable;
        private ToolStripButton buttonAddModeled;

        /// <summary>
        /// Set to true after every save, delete, import, create or conversion in this form and
        /// never set back to false here, so it reports whether anything changed during the form's
        /// whole lifetime.
        /// </summary>
        public bool ProjectReloadRequired { get; private set; }

        /// <summary>
        /// The setter also enables or disables the Save button, so the button's state always
        /// follows the flag.
        /// </summary>
        private bool Dirty
        {
            get
            {
                return m_dirty;
            }
            set
            {
                this.m_dirty = value;
                this.buttonSave.Enabled = value;
            }
        }

        public ParameterEditorView()
        {
            InitializeComponent();
            // These numeric validators are what ValidateChildren in SaveChanges checks before the
            // same boxes are read with double.Parse.
            this.textBoxWeight.CustomValidations.Add(new NumericValidator());
            this.textBoxValency.CustomValidations.Add(new NumericValidator());
            this.textBoxFrom.CustomValidations.Add(new NumericValidator());
            this.textBoxTo.CustomValidations.Add(new NumericValidator());
            comboBoxFormat.DataSource = UtilDisplayFormat.GetDefaultListOfNumericFormats(false);
            // This layout handler is attached here rather than in InitializeComponent, so it is in
            // place before LoadParameterInfo assigns the grid's data source.
            this.ultraGridAdditionalData.InitializeLayout += this.UltraGridAdditionalData_InitializeLayout;
            // The editor opens on KnownParameters.Ca; if that is null, the fields stay empty and
            // the line below still clears Dirty.
            m_activeParameter = KnownParameters.Ca;
            if (m_activeParameter != null)
            {
                m_activeUnit = m_activeParameter.Unit;
                LoadParameterInfo();
            }
            Dirty = false;
        }

        /// <summary>
        /// Builds a table with the Key, Property and Value columns, Value typed as double, and adds
        /// no rows, so the grid shows only headers.
        /// </summary>
        private DataTable GetAdditionalParametersData()
        {
            var table = new DataTable
            {
                Columns =
                {
                    { ColumnKey, typeof (string) },
                    { ColumnAlias, typeof (string) },
                    { ColumnValue, typeof (double) },
                }
            };
            return table;
        }

        /// <summary>
        /// Returns true when the caller may go on: nothing is unsaved, the user answers No (edits
        /// are dropped), or the user answers Yes and SaveChanges succeeds. Cancel, or Yes followed
        /// by a failed save, returns false, so the caller stays on the current parameter.
        /// </summary>
        private bool PromptToSaveChanges()
        {
            if (!Dirty)
            {
                return true;
            }

            var result = Messaging.ShowYesNoCancelMessage(string.Format(GALMETRA.DataManagement.ParametersEditor.Properties.Resources.PromptToSaveParameterChanges, m_activeParameter.Name), false);
            if (result == DialogResult.Yes)
            {
                return SaveChanges();
            }
            if (result == DialogResult.No)
            {
                return true;
            }
            return false;
        }

        private bool SaveChanges()
        {
            // RestrictedValues holds the CAS numbers of all other parameters, built in
            // LoadParameterInfo, so a match means the number is already used elsewhere.
            if (validatingTextBoxCAS.RestrictedValues.Contains(validatingTextBoxCAS.Value))
            {
                // Collects the internal names of the parameters that use this CAS number, compared
                // trimmed and case-insensitively, to show them in the warning.
                var usedByParameters = ChemicalServices.Parameters.GetAllParameters().Where(c => c.CASRegistryNumber.Trim().Equals(validatingTextBoxCAS.Value.Trim(), StringComparison.CurrentCultureIgnoreCase)).Distinct().Select(n => n.InternalName).ToList();
                if (MessageBox.Show(string.Format(GALMETRA.DataManagement.ParametersEditor.Properties.Resources.CasNumberAlreadyUsed, validatingTextBoxCAS.Value, string.Join(",", usedByParameters), m_activeParameter?.InternalName), GALMETRA.DataManagement.ParametersEditor.Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }
                // After the user accepts the duplicate, the CAS box is disabled so that
                // ValidateChildren with ValidationConstraints.Enabled skips it and its
                // restricted-value error cannot block the save; both paths below enable it again.
                validatingTextBoxCAS.Enabled = false;
            }
            if (!ValidateChildren(ValidationConstraints.Enabled))
            {
                validatingTextBoxCAS.Enabled = true;
                return false;
            }
            validatingTextBoxCAS.Enabled = true;
            // Id and Type come from the active parameter and the unit from m_activeUnit, which may
            // have been changed by ButtonUnit_Click; every other field is taken from the controls.
            DummyParameter parameter = new DummyParameter
            {
                Id = m_activeParameter.Id,
                Type = m_activeParameter.Type,
                Unit = m_activeUnit,
                Name = textBoxDisplayName.Text,
                Description = textBoxDescription.Text,
                DisplayFormat = comboBoxFormat.Text,
                Formula = textBoxFormula.Text,
                CASRegistryNumber = validatingTextBoxCAS.Value,
                NaturalRangeDefined = checkBoxNaturalRange.Checked,
                IsCalculatable = checkBoxIsCalculatable.Checked
            };
            // Empty numeric boxes leave the matching property unset on the DummyParameter; text
            // that is present is parsed with the current culture, the same culture ToString used
            // when LoadParameterInfo filled the boxes.
            if (!string.IsNullOrWhiteSpace(textBoxWeight.Value))
            {
                parameter.FormulaWeight = double.Parse(textBoxWeight.Value);
            }
            if (!string.IsNullOrWhiteSpace(textBoxValency.Value))
            {
                parameter.Valency = double.Parse(textBoxValency.Value);
            }
            if (!string.IsNullOrWhiteSpace(textBoxFrom.Value))
            {
                parameter.NaturalMin = double.Parse(textBoxFrom.Value);
            }
            if (!string.IsNullOrWhiteSpace(textBoxTo.Value))
            {
                parameter.NaturalMax = double.Parse(textBoxTo.Value);
            }
            ChemicalServices.Parameters.UpdateParameter(parameter);
            ProjectReloadRequired = true;
            // Dirty is cleared before the picker is rebuilt, so any selection events raised by the
            // reload find nothing left to save.
            Dirty = false;
            parameterPicker.LoadParameterLists();
            // Reselects the same parameter after the lists are rebuilt so the picker and the
            // editor still point to one parameter.
            parameterPicker.SetSelectedParameter(m_activeParameter);
            return true;
        }

        private void LoadParameterInfo()
        {
            // Restricted CAS numbers are the distinct non-blank numbers of every parameter whose
            // internal name differs, case-insensitively, from the active one, so the parameter's
            // own number never triggers the duplicate check.
            var restrictedCasNumbers = ChemicalServices.Parameters.GetAllParameters().Where(p => !string.IsNullOrWhiteSpace(p.CASRegistryNumber) && !p.InternalName.Equals(m_activeParameter.InternalName, StringComparison.CurrentCultureIgnoreCase)).Select(p => p.CASRegistryNumber).Distinct();
            validatingTextBoxCAS.RestrictedValues.Clear();
            validatingTextBoxCAS.RestrictedValues.AddRange(restrictedCasNumbers);
            validatingTextBoxCAS.RestrictedValueError = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.ParameterCASNumberAlreadyUsed;
            validatingTextBoxCAS.Reset();
            labelParameterName.Text = m_activeParameter.InternalName;
            textBoxDisplayName.Text = m_activeParameter.Name;
            textBoxDescription.Text = m_activeParameter.Description;
            textBoxFormula.Text = m_activeParameter.Formula;
            // Numbers are written with ToString in the current culture, which matches the
            // double.Parse calls in SaveChanges.
            textBoxWeight.Value = m_activeParameter.FormulaWeight.ToString();
            textBoxValency.Value = m_activeParameter.Valency.ToString();
            validatingTextBoxCAS.Value = m_activeParameter.CASRegistryNumber;
            comboBoxFormat.Text = m_activeParameter.DisplayFormat;
            // With no unit the box shows the NoUnit text and the From and To unit labels are
            // hidden.
            if (m_activeUnit == null)
            {
                textBoxUnit.Text = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.NoUnit;
                labelFromUnit.Visible = false;
                labelToUnit.Visible = false;
            }
            else
            {
                textBoxUnit.Text = m_activeUnit.ShortName;
                labelFromUnit.Text = m_activeUnit.ShortName;
                labelToUnit.Text = m_activeUnit.ShortName;
            }
            checkBoxNaturalRange.Checked = m_activeParameter.NaturalRangeDefined;
            // The range boxes are filled only when a natural range is defined; otherwise they are
            // cleared so values from the previous parameter do not linger.
            if (m_activeParameter.NaturalRangeDefined)
            {
                textBoxFrom.Value = m_activeParameter.NaturalMin.ToString();
                textBoxTo.Value = m_activeParameter.NaturalMax.ToString();
            }
            else
            {
                textBoxFrom.Value = string.Empty;
                textBoxTo.Value = string.Empty;
            }
            textBoxFrom.Enabled = m_activeParameter.NaturalRangeDefined;
            textBoxTo.Enabled = m_activeParameter.NaturalRangeDefined;
            checkBoxIsCalculatable.Checked = m_activeParameter.IsCalculatable;
            ultraGridAdditionalData.DataSource = GetAdditionalParametersData();
            // Setting the controls above fires their change handlers, which set Dirty to true, so
            // the flag is cleared last to show a freshly loaded parameter as unchanged.
            Dirty = false;
        }

        /// <summary>
        /// Cancels the picker's selection change when the user cancels or the save fails. If an
        /// exception is thrown, it is logged and e.Cancel stays false, so the selection goes ahead.
        /// </summary>
        private void ParameterPicker_BeforeParameterSelected(object sender, CancelEventArgs e)
        {
            try
            {
                if (!PromptToSaveChanges())
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ParameterPicker_ParameterSelected(object sender, ParameterSelectedEventArgs e)
        {
            try
            {
                // Reselecting the same parameter object does nothing, so the fields are not
                // reloaded.
                if (e.SelectedParameter == m_activeParameter)
                {
                    return;
                }
                m_activeParameter = e.SelectedParameter;
                // Taking the unit from the newly selected parameter drops any unit picked, but not
                // saved, for the previous one.
                m_activeUnit = m_activeParameter.Unit;
                LoadParameterInfo();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The result is not needed here, because a failed save has already told the user
                // why through a message or a validation error.
                SaveChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonUnit_Click(object sender, EventArgs e)
        {
            try
            {
                // The unit picker opens on the category of the current unit, or with no category
                // when there is no unit.
                UnitCategory selectedCategory = null;
                if (m_activeUnit != null)
                {
                    selectedCategory = UnitManager.GetUnitCategory(m_activeUnit.CategoryId);
                }
                using (var f = new UnitPickerForm(selectedCategory))
                {
                    // Allows the user to pick no unit; a negative UnitId marks that choice, so the
                    // From and To unit labels are hidden.
                    f.AddEmptyUnitOption = true;
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        m_activeUnit = f.SelectedUnit;
                        textBoxUnit.Text = m_activeUnit.ShortName;
                        labelFromUnit.Text = m_activeUnit.ShortName;
                        labelToUnit.Text = m_activeUnit.ShortName;
                        if (m_activeUnit.UnitId < 0)
                        {
                            labelFromUnit.Visible = false;
                            labelToUnit.Visible = false;
                        }
                        else
                        {
                            labelFromUnit.Visible = true;
                            labelToUnit.Visible = true;
                        }
                        // Only a confirmed pick marks the form dirty; closing the picker any other
                        // way changes nothing.
                        Dirty = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Required parameters are matched by an exact, case-sensitive InternalName
                // comparison and can never be deleted here.
                foreach (var requiredParameter in KnownParameters.GetRequiredParameters())
                {
                    if (requiredParameter.InternalName.Equals(m_activeParameter.InternalName))
                    {
                        Messaging.ShowInformationMessage(GALMETRA.DataManagement.ParametersEditor.Properties.Resources.CannotDeleteRequiredParameter);
                        return;
                    }
                }
                // The picker lists are rebuilt and the reload flag set only when DeleteParameter
                // reports success.
                if (ChemistryServices.Parameter.DeleteParameter(m_activeParameter, true))
                {
                    parameterPicker.LoadParameterLists();
                    ProjectReloadRequired = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxNaturalRange_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Toggling the range enables or disables the From and To boxes but keeps any
                // values already typed in them.
                textBoxFrom.Enabled = checkBoxNaturalRange.Checked;
                textBoxTo.Enabled = checkBoxNaturalRange.Checked;
                Dirty = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCalculate_Click(object sender, EventArgs e)
        {
            try
            {
                // FormulaWeight returns NaN when it cannot compute a weight and gives the reason
                // in error, which is shown instead; a valid result goes into the weight box, whose
                // ValueChanged handler then marks the form dirty.
                var weight = PeriodicTable.FormulaWeight(textBoxFormula.Text, out var error);
                if (double.IsNaN(weight))
                {
                    Messaging.ShowInformationMessage(error);
                }
                else
                {
                    textBoxWeight.Value = weight.ToString();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Hides the Type and Format columns of the format rows so that only the remaining columns
        /// show in the drop-down. The column keys come from ReflectionHelper, so they stay in step
        /// if those properties are renamed. The wait cursor is restored in finally even if a column
        /// is missing.
        /// </summary>
        private void ComboBoxFormat_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                var fieldFormat = new FieldFormat();
                var typeField = ReflectionHelper.GetPropertyName(() => fieldFormat.Type);
                e.Layout.Bands[0].Columns[typeField].Hidden = true;
                var formatField = ReflectionHelper.GetPropertyName(() => fieldFormat.Format);
                e.Layout.Bands[0].Columns[formatField].Hidden = true;
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Any change of display format marks the form dirty.
        /// </summary>
        private void ComboBoxFormat_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                Dirty = true;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shared by all the text and validating boxes wired in InitializeComponent; any change
        /// marks the form dirty.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Dirty = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddModeled_Click(object sender, EventArgs e)
        {
            try
            {
                // Unsaved edits are dealt with first, because the parameter lists may be rebuilt
                // after the add.
                if (!PromptToSaveChanges())
                {
                    return;
                }
                ThermodynamicDatabase defaultThermoDynamicDb = ChemicalServices.Modeling.GetDefaultThermodynamicDatabase();
                // Modeled parameters can only be read from the default thermodynamic database, so
                // nothing happens without one.
                if (defaultThermoDynamicDb == null)
                {
                    Messaging.ShowInformationMessage(GALMETRA.DataManagement.ParametersEditor.Properties.Resources.NoDefaultThermodynamicDatabase);
                    return;
                }
                var parameters = ChemicalServices.Modeling.GetParametersFromThermoDynamicDatabase(defaultThermoDynamicDb);

                // This form is passed as the IParameterAdder together with the database parameters
                // and file name.
                using (var f = new ThermodynamicDatabaseParametersForm(parameters, defaultThermoDynamicDb.FileName, this))
                {
                    f.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (!PromptToSaveChanges())
                {
                    return;
                }
                using (var f = new ChemicalsListForm(true))
                {
                    // Stops when the dialog is not confirmed or when it returns no parameters, so
                    // AddParameters always gets at least one.
                    if (f.ShowDialog() != DialogResult.OK || f.SelectedParameters == null || f.SelectedParameters.Count < 1)
                    {
                        return;
                    }
                    ((IParameterAdder)this).AddParameters(f.SelectedParameters);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCreateParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (!PromptToSaveChanges())
                {
                    return;
                }
                // Reads the CAS and short name of every stored parameter so the new-parameter
                // dialog can reject values already in use; the row indexers below use the same
                // column names.
                var currentParameters = CoreServices.QueryExecuter.ExecuteDataTable(Query.Select(KnownFields.Parameter.CAS, KnownFields.Parameter.ShortName));
                var usedCasNumbers = new List<string>(currentParameters.Rows.Count);
                var usedShortNames = new List<string>(currentParameters.Rows.Count);
                foreach (DataRow row in currentParameters.Rows)
                {
                    usedCasNumbers.Add(row["CAS"].ToString());
                    usedShortNames.Add(row["ShortName"].ToString());
                }

                using (var f = new NewParameterForm(false))
                {
                    f.SetUsedCASNumbers(usedCasNumbers);
                    f.SetUsedShortNames(usedShortNames);
                    if (f.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // The dialog's ShortName becomes the parameter's Name, which is also the key
                    // used to select it in the picker afterwards.
                    MasterParameter parameter = new MasterParameter
                    {
                        Name = f.ShortName,
                        DisplayName = f.DisplayName,
                        Description = f.Description,
                        Formula = f.Formula,
                        FormulaWeight = f.FormulaWeight,
                        CASRegistryNumber = f.CAS,
                        Unit = f.Unit,
                        Valency = f.Valency,
                        IsCalculatable = f.Calculatable
                    };
                    // The new parameter goes through the same bulk creation call that
                    // AddParameters uses, as a list of one.
                    ChemicalServices.Parameters.CreateNewParameters(new List<MasterParameter> { parameter });
                    ProjectReloadRequired = true;
                    parameterPicker.LoadParameterLists();
                    parameterPicker.SetSelectedParameter(parameter.Name);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            try
            {
                // The form closes only when there is nothing unsaved, or when the user discards or
                // saves successfully.
                if (PromptToSaveChanges())
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGridAdditionalData_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                // Columns are tested with Exists before use, so a data source without Key or
                // Property does not throw. Key is hidden and Property is disabled, which leaves
                // only Value open for editing.
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
                if (e.Layout.Bands[0].Columns.Exists(ColumnKey))
                {
                    e.Layout.Bands[0].Columns[ColumnKey].Hidden = true;
                }
                if (e.Layout.Bands[0].Columns.Exists(ColumnAlias))
                {
                    e.Layout.Bands[0].Columns[ColumnAlias].DisableColumn();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAddProperty_Click(object sender, EventArgs e)
        {
            try
            {
                Messaging.ShowInformationMessage("This (in the future) will insert a new not required field in the parameter table");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRemoveProperty_Click(object sender, EventArgs e)
        {
            try
            {
                if (ultraGridAdditionalData.Selected.Rows.Count > 0)
                {
                    Messaging.ShowWarningMessage("Be aware that this will be removed the selected property for ALL parameters, forever and ever! Are you sure you want to continue?");
                }
                else
                {
                    Messaging.ShowInformationMessage("Please select the properties to be removed.");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects unmeasured parameters minus the required ones, matched by InternalName.
                // For example, 12 unmeasured parameters of which 2 are required give the prompt
                // "Remove 10 parameters?".
                var unmeasuredParameters = ChemicalServices.Parameters.GetAllUnmeasuredParameters();
                var unmeasuredParametersToDelete = new List<IParameter>();
                var requiredParametersNames = KnownParameters.GetRequiredParameters().Select(p => p.InternalName).ToList();
                foreach (var parameter in unmeasuredParameters)
                {
                    if (!requiredParametersNames.Contains(parameter.InternalName))
                    {
                        unmeasuredParametersToDelete.Add(parameter);
                    }
                }
                // Nothing to remove ends the action before any confirmation is asked.
                if (unmeasuredParametersToDelete.Count == 0)
                {
                    Messaging.ShowInformationMessage("There are no unmeasured parameters.");
                    return;
                }

                if (Messaging.ShowYesNoMessage($"Remove {unmeasuredParametersToDelete.Count} parameters?", false) != DialogResult.Yes)
                {
                    return;
                }

                // Each parameter is deleted through DeleteParameter with false, unlike the single
                // delete, which passes true.
                foreach (var unmeasuredParameter in unmeasuredParametersToDelete)
                {
                    ChemistryServices.Parameter.DeleteParameter(unmeasuredParameter, false);
                }

                ProjectReloadRequired = true;
                parameterPicker.LoadParameterLists();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddList_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker is refreshed only when the import dialog reports that it added
                // parameters.
                using (var f = new BulkImportForm(null))
                {
                    f.ShowDialog();
                    if (!f.ParametersAdded)
                    {
                        return;
                    }
                }
                ProjectReloadRequired = true;
                parameterPicker.LoadParameterLists();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxIsCalculatable_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Changing the calculatable flag marks the form dirty.
                Dirty = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ParameterPicker_ParameterGroupChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the "Modeled" group shows the add-modeled button; every other group shows
                // the add, add-list and create buttons instead.
                var modeled = this.parameterPicker.ActiveGroup.Equals("Modeled");
                this.buttonAddModeled.Visible = modeled;
                this.buttonAddParameter.Visible = !modeled;
                this.buttonAddList.Visible = !modeled;
                this.buttonCreateParameter.Visible = !modeled;
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// For each incoming parameter, looks up an existing one by short name across all types. A
        /// stored parameter that is not modeled is converted, using the incoming Key, only after
        /// the user agrees. Parameters that are not found, or found already modeled, are created
        /// together in one call. The picker is rebuilt in every case, and the last created
        /// parameter is selected.
        /// </summary>
        void IParameterAdder.AddParameters(List<MasterParameter> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return;
            }
            var newParameters = new List<MasterParameter>();
            var existingModeled = new List<MasterParameter>();
            foreach (var p in parameters)
            {
                //although modeled is not visible, user could potetentially get to it with code.
                var existing = ChemicalServices.Parameters.GetParameter(shortName: p.Name, type: ParameterType.All);
                if (existing != null && existing.Type != ParameterType.Modeled)
                {
                    if (Messaging.ShowYesNoMessage(string.Format(GALMETRA.DataManagement.ParametersEditor.Properties.Resources.ConfirmConvertParameterToModeled, p.DisplayName), false) == DialogResult.Yes)
                    {
                        ChemicalServices.Parameters.ConvertMeasuredParameterToModeled(existing, p.Key);
                        ProjectReloadRequired = true;
                    }
                }
                else
                {
                    newParameters.Add(p);
                }
            }
            if (newParameters.Count > 0)
            {
                ChemicalServices.Parameters.CreateNewParameters(newParameters);
                ProjectReloadRequired = true;
            }
            parameterPicker.LoadParameterLists();
            if (newParameters.Count > 0)
            {
                this.parameterPicker.SetSelectedParameter(newParameters.Last().Name);
            }
            else if (existingModeled.Count > 0)
            {
                this.parameterPicker.SetSelectedParameter(existingModeled.Last().Name);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose(), not
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from resources and wires every event handler used
        /// above. The picker allows single selection and shows the analyzed, modeled, required and
        /// standard parameter groups. The CAS box accepts up to 20 characters, and all the
        /// validating boxes have ValueRequired turned off, so empty values pass validation.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParameterEditorView));
            this.splitContainer = new SplitContainer();
            this.parameterPicker = new ParameterPicker();
            this.toolStripGroup = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.panelEditor = new Panel();
            this.checkBoxIsCalculatable = new CheckBox();
            this.validatingTextBoxCAS = new ValidatingTextBox();
            this.groupBoxAdditionalProperties = new GroupBox();
            this.toolStripAddProperties = new ToolStrip();
            this.toolStripButtonAddProperty = new ToolStripButton();
            this.toolStripButtonRemoveProperty = new ToolStripButton();
            this.ultraGridAdditionalData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.label4 = new Label();
            this.comboBoxFormat = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.checkBoxNaturalRange = new CheckBox();
            this.textBoxValency = new ValidatingTextBox();
            this.textBoxDisplayName = new TextBox();
            this.textBoxTo = new ValidatingTextBox();
            this.label5 = new Label();
            this.textBoxFrom = new ValidatingTextBox();
            this.textBoxDescription = new TextBox();
            this.textBoxWeight = new ValidatingTextBox();
            this.textBoxUnit = new TextBox();
            this.labelToUnit = new Label();
            this.labelUnit = new Label();
            this.labelFromUnit = new Label();
            this.buttonUnit = new Button();
            this.buttonCalculate = new Button();
            this.labelDisplayFormat = new Label();
            this.textBoxFormula = new TextBox();
            this.labelFormula = new Label();
            this.toolStripParameter = new ToolStrip();
            this.toolStripLabel2 = new ToolStripLabel();
            this.labelParameterName = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.buttonSave = new ToolStripButton();
            this.buttonDelete = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.buttonAddParameter = new ToolStripButton();
            this.buttonAddList = new ToolStripButton();
            this.buttonCreateParameter = new ToolStripButton();
            this.buttonDeleteAll = new ToolStripButton();
            this.panel1 = new Panel();
            this.buttonClose = new Button();
            this.buttonAddModeled = new ToolStripButton();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStripGroup.SuspendLayout();
            this.panelEditor.SuspendLayout();
            this.groupBoxAdditionalProperties.SuspendLayout();
            this.toolStripAddProperties.SuspendLayout();
            ((ISupportInitialize)this.ultraGridAdditionalData).BeginInit();
            ((ISupportInitialize)this.comboBoxFormat).BeginInit();
            this.toolStripParameter.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.parameterPicker);
            this.splitContainer.Panel1.Controls.Add(this.toolStripGroup);
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelEditor);
            this.splitContainer.Panel2.Controls.Add(this.toolStripParameter);
            // 
            // parameterPicker
            // 
            this.parameterPicker.AllowMultiSelect = false;
            this.parameterPicker.CustomSelection = ParameterGroupType.All;
            resources.ApplyResources(this.parameterPicker, "parameterPicker");
            this.parameterPicker.HighlightRequiredParameters = true;
            this.parameterPicker.Name = "parameterPicker";
            this.parameterPicker.ShowAnalyzedParameters = true;
            this.parameterPicker.ShowCalculatedParameters = false;
            this.parameterPicker.ShowEmptyParameter = false;
            this.parameterPicker.ShowLabelMultiSelect = false;
            this.parameterPicker.ShowModeledParameters = true;
            this.parameterPicker.ShowRequiredParameters = true;
            this.parameterPicker.ShowSampleParameters = false;
            this.parameterPicker.ShowStandardParameters = true;
            this.parameterPicker.ShowStationParameters = false;
            this.parameterPicker.UseCustomGroups = false;
            this.parameterPicker.ParameterSelected += new ParameterPicker.ParameterSelectionHandler(this.ParameterPicker_ParameterSelected);
            this.parameterPicker.ParameterGroupChanged += new EventHandler(this.ParameterPicker_ParameterGroupChanged);
            this.parameterPicker.BeforeParameterSelected += new ParameterPicker.BeforeParameterSelectionChangeHandler(this.ParameterPicker_BeforeParameterSelected);
            // 
            // toolStripGroup
            // 
            this.toolStripGroup.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripGroup.Items.AddRange(new ToolStripItem[] { this.toolStripLabel1 });
            resources.ApplyResources(this.toolStripGroup, "toolStripGroup");
            this.toolStripGroup.Name = "toolStripGroup";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // panelEditor
            // 
            resources.ApplyResources(this.panelEditor, "panelEditor");
            this.panelEditor.Controls.Add(this.checkBoxIsCalculatable);
            this.panelEditor.Controls.Add(this.validatingTextBoxCAS);
            this.panelEditor.Controls.Add(this.groupBoxAdditionalProperties);
            this.panelEditor.Controls.Add(this.label4);
            this.panelEditor.Controls.Add(this.comboBoxFormat);
            this.panelEditor.Controls.Add(this.checkBoxNaturalRange);
            this.panelEditor.Controls.Add(this.textBoxValency);
            this.panelEditor.Controls.Add(this.textBoxDisplayName);
            this.panelEditor.Controls.Add(this.textBoxTo);
            this.panelEditor.Controls.Add(this.label5);
            this.panelEditor.Controls.Add(this.textBoxFrom);
            this.panelEditor.Controls.Add(this.textBoxDescription);
            this.panelEditor.Controls.Add(this.textBoxWeight);
            this.panelEditor.Controls.Add(this.textBoxUnit);
            this.panelEditor.Controls.Add(this.labelToUnit);
            this.panelEditor.Controls.Add(this.labelUnit);
            this.panelEditor.Controls.Add(this.labelFromUnit);
            this.panelEditor.Controls.Add(this.buttonUnit);
            this.panelEditor.Controls.Add(this.buttonCalculate);
            this.panelEditor.Controls.Add(this.labelDisplayFormat);
            this.panelEditor.Controls.Add(this.textBoxFormula);
            this.panelEditor.Controls.Add(this.labelFormula);
            this.panelEditor.Name = "panelEditor";
            // 
            // checkBoxIsCalculatable
            // 
            resources.ApplyResources(this.checkBoxIsCalculatable, "checkBoxIsCalculatable");
            this.checkBoxIsCalculatable.Name = "checkBoxIsCalculatable";
            this.checkBoxIsCalculatable.UseVisualStyleBackColor = true;
            this.checkBoxIsCalculatable.CheckedChanged += new EventHandler(this.CheckBoxIsCalculatable_CheckedChanged);
            // 
            // validatingTextBoxCAS
            // 
            this.validatingTextBoxCAS.AlphaNumeric = false;
            this.validatingTextBoxCAS.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.validatingTextBoxCAS, "validatingTextBoxCAS");
            this.validatingTextBoxCAS.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.validatingTextBoxCAS.Label = "CAS";
            this.validatingTextBoxCAS.MaxLength = 20;
            this.validatingTextBoxCAS.Name = "validatingTextBoxCAS";
            this.validatingTextBoxCAS.RestrictedValueError = "This value cannot be used.";
            this.validatingTextBoxCAS.Value = "";
            this.validatingTextBoxCAS.ValueRequired = false;
            this.validatingTextBoxCAS.ValueRequiredError = "A value is required for this field.";
            this.validatingTextBoxCAS.ValueChanged += new ValidatingTextBox.ValueChangedHandler(this.TextBox_TextChanged);
            // 
            // groupBoxAdditionalProperties
            // 
            this.groupBoxAdditionalProperties.Controls.Add(this.toolStripAddProperties);
            this.groupBoxAdditionalProperties.Controls.Add(this.ultraGridAdditionalData);
            resources.ApplyResources(this.groupBoxAdditionalProperties, "groupBoxAdditionalProperties");
            this.groupBoxAdditionalProperties.Name = "groupBoxAdditionalProperties";
            this.groupBoxAdditionalProperties.TabStop = false;
            // 
            // toolStripAddProperties
            // 
            this.toolStripAddProperties.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripAddProperties.Items.AddRange(new ToolStripItem[] { this.toolStripButtonAddProperty, this.toolStripButtonRemoveProperty });
            resources.ApplyResources(this.toolStripAddProperties, "toolStripAddProperties");
            this.toolStripAddProperties.Name = "toolStripAddProperties";
            // 
            // toolStripButtonAddProperty
            // 
            this.toolStripButtonAddProperty.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddProperty.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAddProperty, "toolStripButtonAddProperty");
            this.toolStripButtonAddProperty.Name = "toolStripButtonAddProperty";
            this.toolStripButtonAddProperty.Click += new EventHandler(this.ToolStripButtonAddProperty_Click);
            // 
            // toolStripButtonRemoveProperty
            // 
            this.toolStripButtonRemoveProperty.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveProperty.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonRemoveProperty, "toolStripButtonRemoveProperty");
            this.toolStripButtonRemoveProperty.Name = "toolStripButtonRemoveProperty";
            this.toolStripButtonRemoveProperty.Click += new EventHandler(this.ToolStripButtonRemoveProperty_Click);
            // 
            // ultraGridAdditionalData
            // 
            resources.ApplyResources(this.ultraGridAdditionalData, "ultraGridAdditionalData");
            this.ultraGridAdditionalData.Name = "ultraGridAdditionalData";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxFormat
            // 
            resources.ApplyResources(this.comboBoxFormat, "comboBoxFormat");
            this.comboBoxFormat.Name = "comboBoxFormat";
            this.comboBoxFormat.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ComboBoxFormat_InitializeLayout);
            this.comboBoxFormat.ValueChanged += new EventHandler(this.ComboBoxFormat_ValueChanged);
            // 
            // checkBoxNaturalRange
            // 
            resources.ApplyResources(this.checkBoxNaturalRange, "checkBoxNaturalRange");
            this.checkBoxNaturalRange.Name = "checkBoxNaturalRange";
            this.checkBoxNaturalRange.UseVisualStyleBackColor = true;
            this.checkBoxNaturalRange.CheckedChanged += new EventHandler(this.CheckBoxNaturalRange_CheckedChanged);
            // 
            // textBoxValency
            // 
            this.textBoxValency.AlphaNumeric = false;
            this.textBoxValency.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.textBoxValency, "textBoxValency");
            this.textBoxValency.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxValency.Label = "Valency";
            this.textBoxValency.MaxLength = 32767;
            this.textBoxValency.Name = "textBoxValency";
            this.textBoxValency.RestrictedValueError = "This value cannot be used.";
            this.textBoxValency.Value = "";
            this.textBoxValency.ValueRequired = false;
            this.textBoxValency.ValueRequiredError = "A value is required for this field.";
            this.textBoxValency.ValueChanged += new ValidatingTextBox.ValueChangedHandler(this.TextBox_TextChanged);
            // 
            // textBoxDisplayName
            // 
            resources.ApplyResources(this.textBoxDisplayName, "textBoxDisplayName");
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            this.textBoxDisplayName.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxTo
            // 
            this.textBoxTo.AlphaNumeric = false;
            this.textBoxTo.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.textBoxTo, "textBoxTo");
            this.textBoxTo.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxTo.Label = "To";
            this.textBoxTo.MaxLength = 32767;
            this.textBoxTo.Name = "textBoxTo";
            this.textBoxTo.RestrictedValueError = "This value cannot be used.";
            this.textBoxTo.Value = "";
            this.textBoxTo.ValueRequired = false;
            this.textBoxTo.ValueRequiredError = "A value is required for this field.";
            this.textBoxTo.ValueChanged += new ValidatingTextBox.ValueChangedHandler(this.TextBox_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxFrom
            // 
            this.textBoxFrom.AlphaNumeric = false;
            this.textBoxFrom.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.textBoxFrom, "textBoxFrom");
            this.textBoxFrom.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxFrom.Label = "From";
            this.textBoxFrom.MaxLength = 32767;
            this.textBoxFrom.Name = "textBoxFrom";
            this.textBoxFrom.RestrictedValueError = "This value cannot be used.";
            this.textBoxFrom.Value = "";
            this.textBoxFrom.ValueRequired = false;
            this.textBoxFrom.ValueRequiredError = "A value is required for this field.";
            this.textBoxFrom.ValueChanged += new ValidatingTextBox.ValueChangedHandler(this.TextBox_TextChanged);
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxWeight
            // 
            this.textBoxWeight.AlphaNumeric = false;
            this.textBoxWeight.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(this.textBoxWeight, "textBoxWeight");
            this.textBoxWeight.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxWeight.Label = "Molecular weight (g/mol)";
            this.textBoxWeight.MaxLength = 32767;
            this.textBoxWeight.Name = "textBoxWeight";
            this.textBoxWeight.RestrictedValueError = "This value cannot be used.";
            this.textBoxWeight.Value = "";
            this.textBoxWeight.ValueRequired = false;
            this.textBoxWeight.ValueRequiredError = "A value is required for this field.";
            this.textBoxWeight.ValueChanged += new ValidatingTextBox.ValueChangedHandler(this.TextBox_TextChanged);
            // 
            // textBoxUnit
            // 
            resources.ApplyResources(this.textBoxUnit, "textBoxUnit");
            this.textBoxUnit.Name = "textBoxUnit";
            this.textBoxUnit.ReadOnly = true;
            // 
            // labelToUnit
            // 
            resources.ApplyResources(this.labelToUnit, "labelToUnit");
            this.labelToUnit.Name = "labelToUnit";
            // 
            // labelUnit
            // 
            resources.ApplyResources(this.labelUnit, "labelUnit");
            this.labelUnit.Name = "labelUnit";
            // 
            // labelFromUnit
            // 
            resources.ApplyResources(this.labelFromUnit, "labelFromUnit");
            this.labelFromUnit.Name = "labelFromUnit";
            // 
            // buttonUnit
            // 
            resources.ApplyResources(this.buttonUnit, "buttonUnit");
            this.buttonUnit.Name = "buttonUnit";
            this.buttonUnit.UseVisualStyleBackColor = true;
            this.buttonUnit.Click += new EventHandler(this.ButtonUnit_Click);
            // 
            // buttonCalculate
            // 
            resources.ApplyResources(this.buttonCalculate, "buttonCalculate");
            this.buttonCalculate.Name = "buttonCalculate";
            this.buttonCalculate.UseVisualStyleBackColor = true;
            this.buttonCalculate.Click += new EventHandler(this.ButtonCalculate_Click);
            // 
            // labelDisplayFormat
            // 
            resources.ApplyResources(this.labelDisplayFormat, "labelDisplayFormat");
            this.labelDisplayFormat.Name = "labelDisplayFormat";
            // 
            // textBoxFormula
            // 
            resources.ApplyResources(this.textBoxFormula, "textBoxFormula");
            this.textBoxFormula.Name = "textBoxFormula";
            this.textBoxFormula.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // labelFormula
            // 
            resources.ApplyResources(this.labelFormula, "labelFormula");
            this.labelFormula.Name = "labelFormula";
            // 
            // toolStripParameter
            // 
            this.toolStripParameter.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripParameter.Items.AddRange(new ToolStripItem[] {
                this.toolStripLabel2,
                this.labelParameterName,
                this.toolStripSeparator2,
                this.buttonSave,
                this.buttonDelete,
                this.toolStripSeparator1,
                this.buttonAddModeled,
                this.buttonAddParameter,
                this.buttonAddList,
                this.buttonCreateParameter,
                this.buttonDeleteAll });
            resources.ApplyResources(this.toolStripParameter, "toolStripParameter");
            this.toolStripParameter.Name = "toolStripParameter";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // labelParameterName
            // 
            resources.ApplyResources(this.labelParameterName, "labelParameterName");
            this.labelParameterName.Name = "labelParameterName";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonSave
            // 
            this.buttonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonSave.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Click += new EventHandler(this.ButtonSave_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new EventHandler(this.ButtonDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonAddParameter
            // 
            this.buttonAddParameter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonAddParameter.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.cube_molecule_add_16;
            resources.ApplyResources(this.buttonAddParameter, "buttonAddParameter");
            this.buttonAddParameter.Name = "buttonAddParameter";
            this.buttonAddParameter.Click += new EventHandler(this.ButtonAddParameter_Click);
            // 
            // buttonAddList
            // 
            this.buttonAddList.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonAddList.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.cube_molecule_scroll_16;
            resources.ApplyResources(this.buttonAddList, "buttonAddList");
            this.buttonAddList.Name = "buttonAddList";
            this.buttonAddList.Click += new EventHandler(this.ButtonAddList_Click);
            // 
            // buttonCreateParameter
            // 
            this.buttonCreateParameter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonCreateParameter.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.cube_molecule_new_16;
            resources.ApplyResources(this.buttonCreateParameter, "buttonCreateParameter");
            this.buttonCreateParameter.Name = "buttonCreateParameter";
            this.buttonCreateParameter.Click += new EventHandler(this.ButtonCreateParameter_Click);
            // 
            // buttonDeleteAll
            // 
            this.buttonDeleteAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonDeleteAll.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.cube_molecule_delete_16;
            resources.ApplyResources(this.buttonDeleteAll, "buttonDeleteAll");
            this.buttonDeleteAll.Name = "buttonDeleteAll";
            this.buttonDeleteAll.Click += new EventHandler(this.ButtonDeleteAll_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.ButtonClose_Click);
            // 
            // buttonAddModeled
            // 
            this.buttonAddModeled.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonAddModeled.Image = GALMETRA.DataManagement.ParametersEditor.Properties.Resources.cube_molecule_add_16;
            resources.ApplyResources(this.buttonAddModeled, "buttonAddModeled");
            this.buttonAddModeled.Name = "buttonAddModeled";
            this.buttonAddModeled.Click += new EventHandler(this.ButtonAddModeled_Click);
            // 
            // ParameterEditorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel1);
            this.Name = "ParameterEditorView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStripGroup.ResumeLayout(false);
            this.toolStripGroup.PerformLayout();
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            this.groupBoxAdditionalProperties.ResumeLayout(false);
            this.groupBoxAdditionalProperties.PerformLayout();
            this.toolStripAddProperties.ResumeLayout(false);
            this.toolStripAddProperties.PerformLayout();
            ((ISupportInitialize)this.ultraGridAdditionalData).EndInit();
            ((ISupportInitialize)this.comboBoxFormat).EndInit();
            this.toolStripParameter.ResumeLayout(false);
            this.toolStripParameter.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
