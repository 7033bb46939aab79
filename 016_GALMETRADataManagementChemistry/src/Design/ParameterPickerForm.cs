/*
 * Wraps a ParameterPicker in a modal dialog and relays its display options, so callers configure
 * the picker through this form before calling ShowDialog. Three paths close the dialog with OK:
 * the OK button, which requires a selection; a double-click in the picker; and the New button. The
 * New button opens NewParameterForm, stores the new master parameter, reloads the picker's lists
 * and selects the new parameter by its short name. Cancel closes through the Cancel button's
 * DialogResult. Afterwards callers read GetSelectedParameters and, after the New path,
 * IsNewParameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Dialog around the ParameterPicker. OK or a double-click returns the selection, read with
    /// GetSelectedParameters. With AllowNewParameter a "New" button creates a measured parameter in
    /// the project and returns it (IsNewParameter is then true). Set the options before showing it.
    /// </summary>
    public class ParameterPickerForm : BaseForm
    {
        /// <summary>
        /// The picker and the buttons are created once with the form, and the constructor wires
        /// their layout and events.
        /// </summary>
        private readonly ParameterPicker parameterPicker = new ParameterPicker();
        private readonly Button buttonNew = new Button();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public ParameterPickerForm()
        {
            // The ?? fallbacks supply English text when a resource lookup returns null.
            Text = Resources.SelectParameter ?? "Select Parameter";
            ClientSize = new Size(320, 460);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            parameterPicker.SetBounds(12, 12, 296, 403);
            // Anchored on all four sides, so the list grows with the form while the buttons below
            // stay pinned to the bottom edge.
            parameterPicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Multi-select is on by default; the AllowMultiSelect property switches this flag and
            // its label together.
            parameterPicker.AllowMultiSelect = true;
            parameterPicker.ShowLabelMultiSelect = true;
            parameterPicker.ParameterDoubleClicked += ParameterPicker_ParameterDoubleClicked;
            buttonNew.Text = Resources.New ?? "New...";
            buttonNew.SetBounds(12, 425, 75, 25);
            buttonNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // Hidden until a caller sets AllowNewParameter.
            buttonNew.Visible = false;
            buttonNew.Click += ButtonNew_Click;
            buttonOk.Text = "OK";
            buttonOk.SetBounds(152, 425, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(233, 425, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Cancel closes through its DialogResult alone; OK has none, so ButtonOk_Click can
            // refuse an empty selection and keep the dialog open.
            buttonCancel.DialogResult = DialogResult.Cancel;
            // Enter runs the OK handler and Escape cancels.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(parameterPicker);
            Controls.Add(buttonNew);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        /// <summary>
        /// Lets several parameters be picked (the default).
        /// </summary>
        public bool AllowMultiSelect
        {
            get { return parameterPicker.AllowMultiSelect; }
            set
            {
                // The picker's multi-select label is shown exactly when multi-select is allowed.
                parameterPicker.AllowMultiSelect = value;
                parameterPicker.ShowLabelMultiSelect = value;
            }
        }

        /// <summary>
        /// Shows the "New" button, which creates a parameter and returns it.
        /// </summary>
        public bool AllowNewParameter
        {
            get { return buttonNew.Visible; }
            set { buttonNew.Visible = value; }
        }

        /// <summary>
        /// True when the returned parameter was created with the "New" button.
        /// </summary>
        public bool IsNewParameter { get; private set; }

        /// <summary>
        /// This property and the display and custom-group properties below pass straight through to
        /// the picker, which decides what each flag filters.
        /// </summary>
        public bool ShowStationParameters
        {
            get { return parameterPicker.ShowStationParameters; }
            set { parameterPicker.ShowStationParameters = value; }
        }

        public bool ShowSampleParameters
        {
            get { return parameterPicker.ShowSampleParameters; }
            set { parameterPicker.ShowSampleParameters = value; }
        }

        public bool ShowStandardParameters
        {
            get { return parameterPicker.ShowStandardParameters; }
            set { parameterPicker.ShowStandardParameters = value; }
        }

        public bool ShowCalculatedParameters
        {
            get { return parameterPicker.ShowCalculatedParameters; }
            set { parameterPicker.ShowCalculatedParameters = value; }
        }

        public bool ShowAnalyzedParameters
        {
            get { return parameterPicker.ShowAnalyzedParameters; }
            set { parameterPicker.ShowAnalyzedParameters = value; }
        }

        public bool ShowEmptyParameter
        {
            get { return parameterPicker.ShowEmptyParameter; }
            set { parameterPicker.ShowEmptyParameter = value; }
        }

        public bool UseCustomGroups
        {
            get { return parameterPicker.UseCustomGroups; }
            set { parameterPicker.UseCustomGroups = value; }
        }

        public ParameterGroupType CustomSelection
        {
            get { return parameterPicker.CustomSelection; }
            set { parameterPicker.CustomSelection = value; }
        }

        /// <summary>
        /// The picked parameters; empty, never null, when none.
        /// </summary>
        public List<IParameter> GetSelectedParameters()
        {
            return parameterPicker.GetSelectedParameters();
        }

        private void ParameterPicker_ParameterDoubleClicked(object sender, ParameterSelectedEventArgs e)
        {
            // A double-click closes with OK at once and skips the empty-selection check that the
            // OK button makes.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected a message is shown and the handler returns without setting
                // DialogResult, so the dialog stays open.
                if (GetSelectedParameters().Count == 0)
                {
                    Messaging.ShowInformationMessage(Resources.SelectAParameter ?? "Select a parameter.");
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

        private void ButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                // All existing parameters are read first so that the new-parameter dialog can be
                // given the short names and CAS numbers already in use.
                var parameters = ChemicalServices.Parameters.GetAllParameters();
                string shortName;
                using (var form = new NewParameterForm(false))
                {
                    // The used short names come from each parameter's InternalName, and the used
                    // CAS numbers from CASRegistryNumber.
                    form.SetUsedShortNames(parameters.Select(p => p.InternalName));
                    form.SetUsedCASNumbers(parameters.Select(p => p.CASRegistryNumber));
                    // Cancelling the new-parameter dialog returns early and leaves this picker
                    // open with its selection unchanged.
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // The short name is copied out because it is still needed, to select the
                    // parameter, after the inner form has been disposed.
                    shortName = form.ShortName;
                    // Name is set from the short name, the same string that is later used to
                    // select the parameter in the picker.
                    var parameter = new MasterParameter
                    {
                        Name = form.ShortName,
                        DisplayName = form.DisplayName,
                        Description = form.Description,
                        Formula = form.Formula,
                        FormulaWeight = form.FormulaWeight,
                        CASRegistryNumber = form.CAS,
                        Unit = form.Unit,
                        Valency = form.Valency,
                        IsCalculatable = form.Calculatable
                    };
                    // The one parameter is wrapped in a list because the service takes a batch.
                    ChemicalServices.Parameters.CreateNewParameters(new List<MasterParameter> { parameter });
                }
                // The new parameter is returned at once, as if picked.
                parameterPicker.LoadParameterLists();
                // Selection happens after the reload, so it works on lists read after the
                // parameter was stored; GetSelectedParameters then returns the new parameter.
                parameterPicker.SetSelectedParameter(shortName);
                // Marks the result as created here, so callers can tell it apart from an existing
                // parameter that was picked.
                IsNewParameter = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any failure while creating, reloading or selecting is logged and shown, and the
                // dialog stays open.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
