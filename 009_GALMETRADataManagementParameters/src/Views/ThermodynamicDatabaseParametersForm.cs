/*
 * Shows a thermodynamic database's parameters grouped by name, one group at a time in a checked
 * list, and passes the checked ones to an IParameterAdder. Choosing a group refills the list from
 * the dictionary and drops earlier checks. Add sends the checked items and then unchecks them, so
 * the dialog can go on adding without resending the same parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ParametersEditor.Properties;

namespace GALMETRA.DataManagement.ParametersEditor.Views
{
    /// <summary>
    /// Lists the modeled parameters a thermodynamic database offers (activities, saturation
    /// indices and the others), one group at a time, and hands the checked ones to the adder; the
    /// dialog stays open for more.
    /// </summary>
    public class ThermodynamicDatabaseParametersForm : BaseForm
    {
        /// <summary>
        /// Group name to its parameters; the keys fill the combo box in the dictionary's
        /// enumeration order.
        /// </summary>
        private readonly Dictionary<string, List<MasterParameter>> m_parameters;
        private readonly IParameterAdder m_adder;
        private readonly ComboBox comboBoxGroup = new ComboBox();
        private readonly CheckedListBox listParameters = new CheckedListBox();
        private readonly Button buttonAdd = new Button();
        private readonly Button buttonClose = new Button();

        public ThermodynamicDatabaseParametersForm(Dictionary<string, List<MasterParameter>> parameters, string databaseFileName, IParameterAdder adder)
        {
            // A null dictionary becomes empty, leaving the combo box and list empty, so Add finds
            // nothing checked and does nothing.
            m_parameters = parameters ?? new Dictionary<string, List<MasterParameter>>();
            m_adder = adder;
            Text = Resources.ThermodynamicDatabase + " - " + databaseFileName;
            ClientSize = new Size(360, 440);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            comboBoxGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGroup.SetBounds(12, 12, 336, 21);
            comboBoxGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxGroup.Items.AddRange(m_parameters.Keys.ToArray());
            comboBoxGroup.SelectedIndexChanged += ComboBoxGroup_SelectedIndexChanged;
            listParameters.SetBounds(12, 40, 336, 355);
            listParameters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // One click toggles a check, instead of a first click that only selects the row.
            listParameters.CheckOnClick = true;
            // Lets the list take exactly its anchored height instead of snapping to whole rows.
            listParameters.IntegralHeight = false;
            // Rows show each parameter's DisplayName while the items stay MasterParameter objects,
            // which Add casts back.
            listParameters.DisplayMember = "DisplayName";
            buttonAdd.Text = "Add";
            buttonAdd.SetBounds(192, 405, 75, 25);
            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAdd.Click += ButtonAdd_Click;
            buttonClose.Text = "Close";
            buttonClose.SetBounds(273, 405, 75, 25);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Close ends the dialog with Cancel, and Esc does the same through CancelButton.
            buttonClose.DialogResult = DialogResult.Cancel;
            CancelButton = buttonClose;
            Controls.AddRange(new Control[] { comboBoxGroup, listParameters, buttonAdd, buttonClose });
            // Selecting the first group raises SelectedIndexChanged, which is already hooked, so
            // the dialog opens with that group's list filled.
            if (comboBoxGroup.Items.Count > 0)
            {
                comboBoxGroup.SelectedIndex = 0;
            }
        }

        private void ComboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so items and checks of the previous group never mix with the new
                // one.
                listParameters.Items.Clear();
                List<MasterParameter> group;
                if (comboBoxGroup.SelectedItem != null && m_parameters.TryGetValue((string)comboBoxGroup.SelectedItem, out group))
                {
                    listParameters.Items.AddRange(group.Cast<object>().ToArray());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Copied into a list so the adder receives a fixed set rather than the live
                // checked collection.
                var checkedParameters = listParameters.CheckedItems.Cast<MasterParameter>().ToList();
                if (checkedParameters.Count == 0)
                {
                    return;
                }
                // If the adder throws, the catch below shows the error and the checks stay, so the
                // user can try again.
                m_adder.AddParameters(checkedParameters);
                // Indices are copied first because unchecking changes CheckedIndices while it
                // would be enumerated.
                foreach (int index in listParameters.CheckedIndices.Cast<int>().ToList())
                {
                    listParameters.SetItemChecked(index, false);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
