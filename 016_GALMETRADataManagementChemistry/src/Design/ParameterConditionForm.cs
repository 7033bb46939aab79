/*
 * Edits one condition in a dialog with a parameter picker on the left and two mutually exclusive
 * panels on the right: operator and value for a value condition, or coverage and standard for an
 * exceedance. The two top radio buttons switch the panels through UpdateMode. Picking a parameter
 * enables or disables the analysis-field combo through UpdateFields. The lists are filled in the
 * Load handler, after which an existing condition is copied into the controls. The caller reads
 * the result from the public properties once ShowDialog returns OK, and OK stays open with a
 * message whenever FindError returns one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Edits one condition of a dynamic sample set or of a query: either a parameter's value
    /// compared with an operator (on the analysis field chosen for measured parameters), or an
    /// exceedance of a water quality standard by any parameter, the picked parameter or the
    /// parameters of the picked group. For an exceedance, Value holds the standard's id, 0 for any
    /// active standard.
    /// </summary>
    public class ParameterConditionForm : BaseForm
    {
        /// <summary>
        /// The operator combo holds these tokens translated in the same order, so a combo index is
        /// an index into this array. Keep the two aligned when adding an operator.
        /// </summary>
        private static readonly string[] OperatorTokens =
        {
            "=", "!=", ">", "<", ">=", "<=", Operators.StartsWith, Operators.EndsWith, Operators.Contains,
            Operators.DoesNotContain, Operators.IsNull, Operators.IsNotNull
        };

        /// <summary>
        /// Only read, to fill the controls in ShowCondition. It is never written, so the caller
        /// builds the edited condition from the public properties.
        /// </summary>
        private readonly SampleSetCondition m_condition;
        private readonly RadioButton radioButtonValue = new RadioButton();
        private readonly RadioButton radioButtonExceedance = new RadioButton();
        private readonly ParameterPicker parameterPicker = new ParameterPicker();
        private readonly Panel panelValue = new Panel();
        private readonly ComboBox comboBoxField = new ComboBox();
        private readonly ComboBox comboBoxOperator = new ComboBox();
        private readonly TextBox textBoxValue = new TextBox();
        private readonly Panel panelExceedance = new Panel();
        private readonly RadioButton radioButtonAnyParameter = new RadioButton();
        private readonly RadioButton radioButtonParameter = new RadioButton();
        private readonly RadioButton radioButtonGroup = new RadioButton();
        private readonly ComboBox comboBoxStandard = new ComboBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        /// <param name="condition">The condition to edit, or null for a new one.</param>
        public ParameterConditionForm(SampleSetCondition condition)
        {
            m_condition = condition;
            Text = Resources.ParameterValueCondition ?? "Parameter Condition";
            ClientSize = new Size(560, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            parameterPicker.SetBounds(12, 12, 250, 360);
            parameterPicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            parameterPicker.ShowResultParameters = true;
            parameterPicker.ShowModeledParameters = true;
            parameterPicker.ShowCalculatedParameters = false;
            // A new parameter choice can change whether an analysis field applies, so the field
            // combo's enabled state is refreshed.
            parameterPicker.ParameterSelected += (s, e) => UpdateFields();

            radioButtonValue.Text = Resources.ParameterValueCondition ?? "Parameter value";
            radioButtonValue.SetBounds(275, 12, 270, 20);
            radioButtonValue.Checked = true;
            // Only the value button is hooked. Both buttons share the form as their container, so
            // checking either one unchecks the other and this handler fires in both cases.
            radioButtonValue.CheckedChanged += (s, e) => UpdateMode();
            radioButtonExceedance.Text = Resources.ExceedenceCondition ?? "Exceeds a standard";
            radioButtonExceedance.SetBounds(275, 36, 270, 20);

            // Both panels occupy the same bounds, and UpdateMode shows exactly one of them.
            panelValue.SetBounds(275, 64, 275, 120);
            AddLabel(panelValue, "Field", 0);
            comboBoxField.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxField.SetBounds(90, 0, 180, 21);
            AddLabel(panelValue, "Operator", 30);
            comboBoxOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxOperator.SetBounds(90, 30, 180, 21);
            comboBoxOperator.Items.AddRange(OperatorTokens.Select(Operators.Internationalize).ToArray());
            comboBoxOperator.SelectedIndex = 0;
            // The value box is disabled while a unary operator is chosen, since such an operator
            // takes no value.
            comboBoxOperator.SelectedIndexChanged += (s, e) => textBoxValue.Enabled = !Operators.IsUnary(Operator);
            AddLabel(panelValue, "Value", 60);
            textBoxValue.SetBounds(90, 60, 180, 20);
            panelValue.Controls.AddRange(new Control[] { comboBoxField, comboBoxOperator, textBoxValue });

            panelExceedance.SetBounds(275, 64, 275, 120);
            radioButtonAnyParameter.Text = "Any parameter";
            radioButtonAnyParameter.SetBounds(0, 0, 270, 20);
            // Any parameter is the default coverage. ShowCondition changes it only for a stored
            // parameter or group.
            radioButtonAnyParameter.Checked = true;
            radioButtonParameter.Text = "The selected parameter";
            radioButtonParameter.SetBounds(0, 24, 270, 20);
            radioButtonGroup.Text = "The parameters of the selected group";
            radioButtonGroup.SetBounds(0, 48, 270, 20);
            AddLabel(panelExceedance, "Standard", 80);
            comboBoxStandard.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxStandard.DisplayMember = "Name";
            comboBoxStandard.SetBounds(90, 78, 180, 21);
            panelExceedance.Controls.AddRange(new Control[] { radioButtonAnyParameter, radioButtonParameter, radioButtonGroup, comboBoxStandard });
            // Starts hidden to match radioButtonValue being checked.
            panelExceedance.Visible = false;

            buttonOk.Text = "OK";
            buttonOk.SetBounds(392, 385, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(473, 385, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { parameterPicker, radioButtonValue, radioButtonExceedance, panelValue, panelExceedance, buttonOk, buttonCancel });
            Load += ParameterConditionForm_Load;
        }

        public ConditionType ConditionType => radioButtonExceedance.Checked ? ConditionType.Exceedence : ConditionType.ParameterValue;

        /// <summary>
        /// The picked parameter; null for an exceedance by any parameter or by a group.
        /// </summary>
        public IParameter SelectedParameter
        {
            get
            {
                if (ConditionType == ConditionType.Exceedence && !radioButtonParameter.Checked)
                {
                    return null;
                }
                // In value mode this is the picker's first selected parameter.
                return parameterPicker.GetSelectedParameters().FirstOrDefault();
            }
        }

        /// <summary>
        /// The group whose parameters an exceedance covers; null otherwise.
        /// </summary>
        public IParameterGroup SelectedGroup => ConditionType == ConditionType.Exceedence && radioButtonGroup.Checked ? parameterPicker.SelectedGroup : null;

        /// <summary>
        /// The operator token (e.g. "&gt;=", "Contains"); "&gt;" for an exceedance.
        /// </summary>
        public string Operator => ConditionType == ConditionType.Exceedence ? ">" : OperatorTokens[Math.Max(0, comboBoxOperator.SelectedIndex)];

        /// <summary>
        /// The value compared with; for an exceedance the standard's id, "0" for any active standard.
        /// </summary>
        public string Value => ConditionType == ConditionType.Exceedence ? (SelectedStandard?.Id ?? 0).ToString(CultureInfo.InvariantCulture) : textBoxValue.Text.Trim();

        /// <summary>
        /// The analysis field a measured parameter's condition reads; "Value" by default.
        /// </summary>
        public string ConditionField => comboBoxField.Enabled && comboBoxField.SelectedItem != null ? comboBoxField.SelectedItem.ToString() : KnownFields.SampleAnalysis.Value.Name;

        /// <summary>
        /// The chosen standard; null for any active standard.
        /// </summary>
        public IWaterQualityStandard SelectedStandard => comboBoxStandard.SelectedItem as IWaterQualityStandard;

        public string StandardName => SelectedStandard?.Name ?? Resources.AnyActiveStandard;

        private static void AddLabel(Control parent, string text, int y)
        {
            parent.Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(0, y + 3) });
        }

        private void ParameterConditionForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Offers the numeric SampleAnalysis columns, but skips any whose name ends in "Id"
                // in any letter case, so "ID" and "id" endings are skipped too.
                foreach (Field field in KnownTables.SampleAnalysis.Fields.Where(f => f.DataType.IsNumeric() && !f.Name.EndsWith("Id", StringComparison.OrdinalIgnoreCase)))
                {
                    comboBoxField.Items.Add(field.Name);
                }
                comboBoxField.SelectedItem = KnownFields.SampleAnalysis.Value.Name;

                // The string entry at index 0 stands for any active standard. SelectedStandard
                // turns it into null, which Value then turns into "0".
                comboBoxStandard.Items.Add(Resources.AnyActiveStandard ?? "Any active standard");
                comboBoxStandard.Items.AddRange(ChemistryServices.Samples.GetWaterQualityStandards().Cast<object>().ToArray());
                comboBoxStandard.SelectedIndex = 0;

                // Loaded here, before ShowCondition, so the stored parameter can be found in the
                // picker's groups. The picker's OnLoad does not load again once its group combo
                // holds items.
                parameterPicker.LoadParameterLists();
                if (m_condition != null)
                {
                    // Fields, standards and parameters must all be loaded first, because
                    // ShowCondition selects among those items.
                    ShowCondition(m_condition);
                }
                // Run last so the panels and the field combo match the condition just shown, even
                // when the radio state did not change.
                UpdateMode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ShowCondition(SampleSetCondition condition)
        {
            // Checking the exceedance button unchecks the value button, which switches the panels
            // through that button's handler.
            radioButtonExceedance.Checked = condition.Type == ConditionType.Exceedence;
            if (condition.Parameter != null)
            {
                parameterPicker.SetSelectedParameter(condition.Parameter);
            }
            if (condition.Type == ConditionType.Exceedence)
            {
                // Exactly one coverage button ends up checked. A group wins over a parameter, and
                // with neither, the default Any parameter stays on.
                radioButtonGroup.Checked = condition.ParameterGroup != null;
                radioButtonParameter.Checked = condition.ParameterGroup == null && condition.Parameter != null;
                int standardId;
                // A value that is not a number leaves standardId at 0. When no listed standard has
                // the id, the any-active-standard entry selected in the Load handler stays
                // selected.
                int.TryParse(condition.Value, out standardId);
                var standard = comboBoxStandard.Items.OfType<IWaterQualityStandard>().FirstOrDefault(s => s.Id == standardId);
                if (standard != null)
                {
                    comboBoxStandard.SelectedItem = standard;
                }
            }
            else
            {
                // An operator that is not in OperatorTokens gives -1, which falls back to the
                // first token.
                int index = Array.IndexOf(OperatorTokens, condition.Operator);
                comboBoxOperator.SelectedIndex = Math.Max(0, index);
                textBoxValue.Text = condition.Value;
                // A target field that is not among the offered fields is ignored, leaving the
                // Value field selected.
                if (!string.IsNullOrEmpty(condition.TargetField) && comboBoxField.Items.Contains(condition.TargetField))
                {
                    comboBoxField.SelectedItem = condition.TargetField;
                }
            }
        }

        private void UpdateMode()
        {
            panelValue.Visible = radioButtonValue.Checked;
            panelExceedance.Visible = radioButtonExceedance.Checked;
            UpdateFields();
        }

        /// <summary>
        /// Station and sample parameters are columns of their own tables, so only measured ones
        /// choose an analysis field.
        /// </summary>
        private void UpdateFields()
        {
            var parameter = parameterPicker.GetSelectedParameters().FirstOrDefault();
            // Enabled for any picked parameter whose type is not Station, Sample or Result, and
            // disabled when nothing is picked.
            comboBoxField.Enabled = parameter != null && parameter.Type != ParameterType.Station && parameter.Type != ParameterType.Sample && parameter.Type != ParameterType.Result;
        }

        /// <summary>
        /// A value condition needs a parameter and, unless its operator is unary, a value; a value
        /// compared with an analysis field must be a number. An exceedance by a single parameter
        /// needs the parameter.
        /// </summary>
        private string FindError()
        {
            var parameter = parameterPicker.GetSelectedParameters().FirstOrDefault();
            if (ConditionType == ConditionType.Exceedence)
            {
                // Only the single-parameter coverage needs a pick. Any-parameter and group
                // coverage pass without further checks.
                return radioButtonParameter.Checked && parameter == null ? Resources.SelectAParameter : null;
            }
            if (parameter == null)
            {
                return Resources.SelectAParameter;
            }
            if (Operators.IsUnary(Operator))
            {
                return null;
            }
            if (string.IsNullOrEmpty(Value))
            {
                // An empty value reports the must-be-a-number message, which is also the one used
                // for text that does not parse.
                return Resources.ParameterValueMustBeANumber;
            }
            double number;
            // A number is required only for operator tokens of at most two characters, which
            // include all six comparison symbols, and only while an analysis field is read. For
            // example, ">= 5" passes and "> abc" fails, while a longer token or a parameter with
            // the field combo disabled accepts any text.
            if (comboBoxField.Enabled && Operator.Length <= 2 && !double.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return Resources.ParameterValueMustBeANumber;
            }
            return null;
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                var error = FindError();
                if (error != null)
                {
                    // The dialog stays open so the entry can be corrected.
                    Messaging.ShowInformationMessage(error);
                    return;
                }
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
