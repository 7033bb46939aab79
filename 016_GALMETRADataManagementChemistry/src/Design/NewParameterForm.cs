/*
 * Collects the fields for one new chemical parameter in a fixed-size dialog and exposes them,
 * trimmed and parsed, as read-only properties that the caller reads after ShowDialog returns OK.
 * Before showing the dialog, the caller passes the taken short names and CAS numbers through
 * SetUsedShortNames and SetUsedCASNumbers, so the boxes can check typed values against them during
 * validation. The Weight button computes the formula weight from the typed formula and writes it
 * into the weight box. The unit button opens a unit picker, and its choice is kept in Unit. OK
 * validates every child box and closes only when all of them pass, while Cancel skips validation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Asks for a new parameter: short name and CAS number (both refused when already used),
    /// display name, description, formula with its weight, valency, unit and, for a project
    /// parameter, whether it can be calculated. A master-list parameter keeps its unit by name.
    /// </summary>
    public class NewParameterForm : BaseForm
    {
        /// <summary>
        /// Fixed at construction. It hides the calculatable check box and makes Calculatable false
        /// whatever the box holds.
        /// </summary>
        private readonly bool m_masterList;
        private readonly ValidatingTextBox textBoxShortName = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxDisplayName = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxDescription = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxFormula = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxWeight = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxCAS = new ValidatingTextBox();
        private readonly ValidatingTextBox textBoxValency = new ValidatingTextBox();
        private readonly TextBox textBoxUnit = new TextBox();
        private readonly Button buttonCalculate = new Button();
        private readonly Button buttonUnit = new Button();
        private readonly CheckBox checkBoxCalculatable = new CheckBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        /// <param name="masterList">True for a parameter of the master chemicals list, which has no
        /// "calculatable" flag and names its unit.</param>
        public NewParameterForm(bool masterList)
        {
            m_masterList = masterList;
            Text = Resources.NewChemical ?? "New Parameter";
            ClientSize = new Size(420, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // Rows are laid out from the top using y. AddBox places each box at y and then adds
            // 30, so the short name sits at 12, the formula at 102 and the valency at 192, which
            // leaves the unit row at 222 and the check box at 252.
            int y = 12;
            AddBox(textBoxShortName, "Short name", ref y);
            textBoxShortName.ValueRequired = true;
            textBoxShortName.RestrictedValueError = Resources.ParameterShortNameAlreadyExists ?? "A parameter with this short name already exists.";
            AddBox(textBoxDisplayName, "Display name", ref y);
            AddBox(textBoxDescription, "Description", ref y);
            AddBox(textBoxFormula, "Formula", ref y);
            textBoxFormula.Width = 300;
            buttonCalculate.Text = "Weight";
            // Placed one pixel above the formula box so the taller button lines up with it. AddBox
            // must already have positioned the formula box for Top to be right.
            buttonCalculate.SetBounds(320, textBoxFormula.Top - 1, 88, 23);
            buttonCalculate.Click += ButtonCalculate_Click;
            Controls.Add(buttonCalculate);
            AddBox(textBoxWeight, "Formula weight (g/mol)", ref y);
            // The caller still gets the weight through FormulaWeight, which parses it separately
            // and yields null for text it cannot read.
            textBoxWeight.CustomValidations.Add(new NumericValidator());
            AddBox(textBoxCAS, "CAS", ref y);
            textBoxCAS.MaxLength = 20;
            textBoxCAS.RestrictedValueError = Resources.ParameterCASNumberAlreadyUsed ?? "This CAS number is already used.";
            AddBox(textBoxValency, "Valency", ref y);
            textBoxValency.CustomValidations.Add(new NumericValidator());

            Controls.Add(new Label { Text = Resources.Unit ?? "Unit", AutoSize = true, Location = new Point(12, y + 4) });
            // The unit box is read-only, so its text only changes through the unit picker. It
            // shows the None text while no unit is chosen.
            textBoxUnit.SetBounds(150, y, 162, 20);
            textBoxUnit.ReadOnly = true;
            textBoxUnit.Text = Resources.None;
            buttonUnit.Text = "...";
            buttonUnit.SetBounds(320, y - 1, 88, 23);
            buttonUnit.Click += ButtonUnit_Click;
            Controls.Add(textBoxUnit);
            Controls.Add(buttonUnit);
            y += 30;
            checkBoxCalculatable.Text = "Can be calculated by functions";
            checkBoxCalculatable.AutoSize = true;
            checkBoxCalculatable.Location = new Point(150, y);
            // Master-list parameters never show the flag. Calculatable also checks m_masterList,
            // so a hidden but checked box never counts.
            checkBoxCalculatable.Visible = !masterList;
            Controls.Add(checkBoxCalculatable);

            buttonOk.Text = "OK";
            buttonOk.SetBounds(252, 295, 75, 25);
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(333, 295, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            // Cancel skips validation, so the dialog closes even while a box holds an invalid or
            // already used value.
            buttonCancel.CausesValidation = false;
            // OK has no DialogResult of its own. ButtonOk_Click sets it only after validation
            // passes, so pressing Enter does not close a form that fails validation.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        /// <summary>
        /// Trimmed, so a name typed with surrounding spaces gives the same short name as one typed
        /// without them.
        /// </summary>
        public string ShortName => textBoxShortName.Value.Trim();

        /// <summary>
        /// The display name; the short name when none was typed.
        /// </summary>
        public string DisplayName => string.IsNullOrWhiteSpace(textBoxDisplayName.Value) ? ShortName : textBoxDisplayName.Value.Trim();

        /// <summary>
        /// Returned as typed, without trimming, unlike the other text properties.
        /// </summary>
        public string Description => textBoxDescription.Value;

        public string Formula => textBoxFormula.Value.Trim();

        /// <summary>
        /// Null when the box is empty or its text is not a number in the current culture, so
        /// callers must handle a missing weight.
        /// </summary>
        public double? FormulaWeight => ParseNumber(textBoxWeight.Value);

        public string CAS => textBoxCAS.Value.Trim();

        public double? Valency => ParseNumber(textBoxValency.Value);

        /// <summary>
        /// The chosen unit; null for none.
        /// </summary>
        public IUnitItem Unit { get; private set; }

        /// <summary>
        /// Empty rather than null when no unit is chosen.
        /// </summary>
        public string UnitName => Unit?.ShortName ?? string.Empty;

        public bool Calculatable => !m_masterList && checkBoxCalculatable.Checked;

        /// <summary>
        /// Replaces the whole restricted list, so calling it twice keeps only the second set.
        /// </summary>
        public void SetUsedShortNames(IEnumerable<string> shortNames)
        {
            textBoxShortName.RestrictedValues.Clear();
            textBoxShortName.RestrictedValues.AddRange(shortNames);
        }

        /// <summary>
        /// Empty entries are left out: many parameters have no CAS number.
        /// </summary>
        public void SetUsedCASNumbers(IEnumerable<string> casNumbers)
        {
            textBoxCAS.RestrictedValues.Clear();
            foreach (var cas in casNumbers)
            {
                if (!string.IsNullOrWhiteSpace(cas))
                {
                    textBoxCAS.RestrictedValues.Add(cas);
                }
            }
        }

        /// <summary>
        /// The label sits 4 pixels below the row top so it lines up with the box text. Every box
        /// spans x 150 to 408, and y moves down 30 for the next row.
        /// </summary>
        private void AddBox(ValidatingTextBox box, string caption, ref int y)
        {
            Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(12, y + 4) });
            box.SetBounds(150, y, 258, 22);
            Controls.Add(box);
            y += 30;
        }

        /// <summary>
        /// NumberStyles.Float allows surrounding white space, a sign, a decimal point and an
        /// exponent, but no group separators. For example, "1e-3" gives 0.001, while "1,000" under
        /// an English culture fails and returns null, as does an empty string.
        /// </summary>
        private static double? ParseNumber(string text)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                return value;
            }
            return null;
        }

        private void ButtonCalculate_Click(object sender, EventArgs e)
        {
            try
            {
                string error;
                // The calculation reports failure by returning NaN and filling error. In that case
                // the message is shown and the weight box keeps its old text.
                double weight = PeriodicTable.FormulaWeight(Formula, out error);
                if (double.IsNaN(weight))
                {
                    Messaging.ShowInformationMessage(error);
                    return;
                }
                // Written in the current culture so that FormulaWeight, which parses in the same
                // culture, reads the value back.
                textBoxWeight.Value = weight.ToString(CultureInfo.CurrentCulture);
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
                // The picker opens on the current unit's category, or with no category when no
                // unit is chosen yet.
                var category = Unit == null ? null : UnitManager.GetUnitCategory(Unit.CategoryId);
                using (var form = new UnitPickerForm(category) { AddEmptyUnitOption = true })
                {
                    // A cancelled picker keeps the previous unit and text.
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // The "None" entry has UnitId -1 and leaves the parameter without a unit.
                    Unit = form.SelectedUnit == null || form.SelectedUnit.UnitId < 0 ? null : form.SelectedUnit;
                    textBoxUnit.Text = Unit?.ShortName ?? Resources.None;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // ValidateChildren runs the validation of every child control. Any failure keeps
                // the dialog open and leaves DialogResult unset.
                if (!ValidateChildren())
                {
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
