/*
 * A modal dialog collects a group name and one parameter, then creates a symbol group through the
 * symbols service. The "..." button opens a single-select ParameterPickerForm, and the Parameter
 * setter keeps the label in step with the chosen value. OK runs CreateGroup, which checks the
 * name, its uniqueness and the parameter in that order. DialogResult is set only on success, so
 * any refusal keeps the dialog open, and afterwards the caller reads SymbolGroup. Exceptions from
 * the picker or from creation are logged and shown, and the form stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    /// <summary>
    /// Asks for the name and the parameter of a new symbol group and creates it, empty: the symbol
    /// editor then fills it with ranges of the parameter's values.
    /// </summary>
    public class NewSymbolGroupForm : Form
    {
        /// <summary>
        /// MaxLength caps a typed name at 100 characters; surrounding spaces are removed only
        /// later, in CreateGroup.
        /// </summary>
        private readonly TextBox textBoxName = new TextBox { Location = new Point(110, 12), Width = 230, MaxLength = 100 };
        /// <summary>
        /// AutoEllipsis shortens a long parameter name to fit the 190-pixel label, which ends just
        /// before the "..." button at x 305.
        /// </summary>
        private readonly Label labelParameter = new Label { Location = new Point(110, 46), Width = 190, AutoEllipsis = true };
        /// <summary>
        /// Backing field for Parameter; it stays null until a parameter is picked or assigned, and
        /// CreateGroup refuses a null parameter.
        /// </summary>
        private IParameter m_parameter;

        public NewSymbolGroupForm()
        {
            Text = "New symbol group";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(355, 120);

            var buttonParameter = new Button { Text = "...", Location = new Point(305, 41), Size = new Size(35, 23) };
            buttonParameter.Click += ButtonParameter_Click;
            var buttonOk = new Button { Text = "OK", Location = new Point(184, 84), Size = new Size(75, 25) };
            buttonOk.Click += ButtonOk_Click;
            // Only Cancel carries a DialogResult; OK has none, so a failed CreateGroup leaves the
            // dialog open.
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(265, 84), Size = new Size(75, 25) };
            labelParameter.Text = Resources.NoParameterSelected;

            Controls.AddRange(new Control[]
            {
                new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true }, textBoxName,
                new Label { Text = "Parameter", Location = new Point(12, 46), AutoSize = true }, labelParameter, buttonParameter,
                buttonOk, buttonCancel
            });
            // Enter runs OK's click handler, so it goes through the same checks; Escape closes
            // with Cancel.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The group created on OK.
        /// </summary>
        public SymbolGroup SymbolGroup { get; private set; }

        /// <summary>
        /// The parameter the group is for; set from the picker.
        /// </summary>
        public IParameter Parameter
        {
            get { return m_parameter; }
            set
            {
                m_parameter = value;
                // Assigning null restores the placeholder, the same text CreateGroup shows when no
                // parameter is chosen.
                labelParameter.Text = value?.Name ?? Resources.NoParameterSelected;
            }
        }

        /// <summary>
        /// The group name typed.
        /// </summary>
        public string GroupName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        private void ButtonParameter_Click(object sender, EventArgs e)
        {
            try
            {
                // Single selection, so at most one parameter comes back from the picker.
                using (var form = new ParameterPickerForm { AllowMultiSelect = false })
                {
                    // On OK the first picked parameter replaces the current one, and a null or
                    // empty selection keeps the previous choice; Cancel changes nothing.
                    if (form.ShowDialog() == DialogResult.OK)
                        Parameter = form.GetSelectedParameters()?.FirstOrDefault() ?? Parameter;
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
                // DialogResult is set only after the group exists, which closes the modal form; on
                // false the user corrects the input and tries again.
                if (CreateGroup())
                    DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creates the group when the name is given and free and a parameter is chosen; otherwise
        /// says what is missing and returns false.
        /// </summary>
        public bool CreateGroup()
        {
            // Because of the trim, a name of only spaces counts as empty, and both the duplicate
            // check and the new group use the trimmed text; e.g. "  Zinc " is checked and stored
            // as "Zinc".
            var name = GroupName.Trim();
            if (name.Length == 0)
            {
                Messaging.ShowInformationMessage(Resources.symbolGroupNameEmpty);
                return false;
            }
            // The duplicate check runs before the parameter check, so when both are wrong the user
            // is told about the name first.
            if (ChemicalServices.Symbols.SymbolGroupNameAlreadyExists(name))
            {
                Messaging.ShowInformationMessage(Resources.SymbolGroupNameAlreadyExists);
                return false;
            }
            if (Parameter == null)
            {
                Messaging.ShowInformationMessage(Resources.NoParameterSelected);
                return false;
            }
            // The group is created with an empty list of tuples, so it starts with no entries.
            SymbolGroup = ChemicalServices.Symbols.CreateSymbolGroup(name, Parameter, new List<Tuple<string, string, string>>());
            return true;
        }
    }
}
