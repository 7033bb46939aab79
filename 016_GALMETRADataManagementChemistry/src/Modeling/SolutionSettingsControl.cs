/*
 * Edits a Solution in place: every control writes its value straight back to the Solution passed
 * in, with no separate save step. The constructor only stores the solution and the thermodynamic
 * database, and the Load handler fills the controls from them. Setting controls during Load raises
 * their change handlers, so Load itself writes the chosen methods, phases and redox couple back
 * into the solution. Concentrations are edited through a grid of private Concentration rows, one
 * per database master species, and each cell edit is copied into the solution's dictionary keyed
 * by the upper-cased element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.Common;
using GALMETRA.Common.WinForms.Controls;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
    public partial class SolutionSettingsControl : UserControl
    {
        /// <summary>
        /// The solution being edited; every handler writes into it directly.
        /// </summary>
        private Solution m_solution;
        private ThermodynamicDatabase m_database;
        /// <summary>
        /// Grid rows, built in Load with one row per master species of the database, in database
        /// order.
        /// </summary>
        private BindingList<Concentration> m_concentrations = new BindingList<Concentration>();
        /// <summary>
        /// Units of the solution's current unit group only; the Unit column's dropdown is bound to
        /// this list, so clearing and refilling it changes the choices offered in that column.
        /// </summary>
        private BindingList<String> m_unitList = new BindingList<String>();

        /// <summary>
        /// Only stores the two objects; nothing is read from them until the Load event.
        /// </summary>
        public SolutionSettingsControl(Solution solution, ThermodynamicDatabase database)
        {
            InitializeComponent();

            m_solution = solution;
            m_database = database;
        }

        private void SolutionSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                textBoxDescription.Text = m_solution.Description;

                // Phase names from the database, shared by both phase combo boxes and the grid's
                // Phase column dropdown.
                String[] species = m_database.PhaseList.Select(p => p.Name).ToArray();

                entryFrom.Value = (double)m_solution.StartId;
                entryTo.Value = (double)m_solution.EndId;

                entryPH.Value = m_solution.PH.Value;
                // The designer leaves all radio buttons unchecked, so checking one here raises its
                // CheckedChanged handler, which writes the same method back into the solution.
                if (m_solution.PH.Method == PHMethod.Equilibration)
                {
                    radioButtonEquilibriumpH.Checked = true;
                }
                else if (m_solution.PH.Method == PHMethod.Charge)
                {
                    radioButtonChargepH.Checked = true;
                }
                else
                {
                    radioButtonConstantpH.Checked = true;
                }

                comboBoxpHPhase.Items.AddRange(species);
                // If the stored phase name is not in the list, nothing is selected and index 0 is
                // chosen instead; that selection raises SelectedIndexChanged, which overwrites
                // PH.PhaseName with the first phase name.
                comboBoxpHPhase.SelectedItem = m_solution.PH.PhaseName;
                if (comboBoxpHPhase.SelectedIndex < 0)
                {
                    comboBoxpHPhase.SelectedIndex = 0;
                }

                entryPHSI.Value = m_solution.PH.SaturationIndex;


                entryPE.Value = m_solution.PE.Value;
                if (m_solution.PE.Method == PEMethod.Equilibration)
                {
                    radioButtonEquilibriumPE.Checked = true;
                }
                else if (m_solution.PE.Method == PEMethod.Charge)
                {
                    radioButtonChargePE.Checked = true;
                }
                else if (m_solution.PE.Method == PEMethod.RedoxCouple)
                {
                    radioButtonRedoxCouple.Checked = true;
                }
                else
                {
                    radioButtonConstantPE.Checked = true;
                }

                comboBoxPEPhase.Items.AddRange(species);
                comboBoxPEPhase.SelectedItem = m_solution.PE.PhaseName;
                if (comboBoxPEPhase.SelectedIndex < 0)
                {
                    comboBoxPEPhase.SelectedIndex = 0;
                }
                entryPESI.Value = m_solution.PE.SaturationIndex;

                // The couple must match one of the five designer strings exactly; otherwise the
                // first couple is selected and written back into the solution through the change
                // handler.
                comboBoxRedoxCouple.SelectedItem = m_solution.RedoxCouple;
                if (comboBoxRedoxCouple.SelectedIndex < 0)
                {
                    comboBoxRedoxCouple.SelectedIndex = 0;
                }

                entryTemp.Value = m_solution.Temperature;

                entryDensity.Value = m_solution.Density;

                // The data source is assigned before rows are added; the BindingList raises
                // list-change notifications, so rows added below still reach the grid.
                ultraGridConcentrations.DataSource = new BindingSource() { DataSource = m_concentrations };

                foreach (var ms in m_database.MasterSpeciesList)
                {
                    Concentration conc = new Concentration();
                    conc.Element = ms.Element;
                    conc.MasterSpecies = ms.Species;

                    // The first stored entry whose element matches ignoring case fills the row; a
                    // species with no stored entry keeps a null Value, Unit, Phase and
                    // SaturationIndex, which leaves its cells empty.
                    foreach (SolutionConcentration sc in m_solution.Concentrations.Values)
                    {
                        if (sc.Element.Equals(ms.Element, StringComparison.CurrentCultureIgnoreCase))
                        {
                            conc.Value = sc.Value;
                            conc.Unit = sc.Unit;
                            conc.Phase = sc.AdjustPhase;
                            conc.SaturationIndex = sc.SaturationIndex;
                            break;
                        }
                    }
                    m_concentrations.Add(conc);
                }
                // Band 0 has its columns only once the data source is set above, and they are
                // found by the Concentration property names.
                var columns = ultraGridConcentrations.DisplayLayout.Bands[0].Columns;

                columns["MasterSpecies"].Style = ColumnStyle.DropDownList;

                UltraGridColumn columnPhases = columns["Phase"];
                columnPhases.ValueList = new UltraDropDown() { DataSource = species };
                columnPhases.Style = ColumnStyle.DropDownList;

                UltraGridColumn columnUnits = columns["Unit"];
                columnUnits.ValueList = new UltraDropDown() { DataSource = m_unitList };
                columnUnits.Style = ColumnStyle.DropDownList;

                // Element is the key used to find the stored entry, so it cannot be edited.
                columns["Element"].CellActivation = Activation.NoEdit;

                // The Unit dropdown is limited to the group of the solution's current unit, for
                // example only volume-based units when the current unit is one of them.
                foreach (String unit in SolutionUnitGroups.GetGroupItemsFromItem(m_solution.Units))
                {
                    m_unitList.Add(unit);
                }

                comboBoxUnit.Items.AddRange(SolutionUnitGroups.Volume.ToArray());
                comboBoxUnit.Items.AddRange(SolutionUnitGroups.kgOfWater.ToArray());
                comboBoxUnit.Items.AddRange(SolutionUnitGroups.kgOfSolution.ToArray());
                // This raises the unit combo's SelectedIndexChanged handler; the old and new
                // groups are then the same, so it only stores the unit again.
                comboBoxUnit.SelectedItem = m_solution.Units;

            }
            catch (Exception ex)
            {
                // Any exception ends the rest of the load; controls after the failing step keep
                // their designer values.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs both when this button becomes checked and when it becomes unchecked; only the
        /// checked case stores a method.
        /// </summary>
        private void RadioButtonConstantpH_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonConstantpH.Checked)
                {
                    m_solution.PH.Method = PHMethod.Constant;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonEquilibriumpH_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonEquilibriumpH.Checked)
                {
                    m_solution.PH.Method = PHMethod.Equilibration;
                }
                // Runs on both transitions, so the phase combo and saturation index entry are
                // enabled only while equilibration is the chosen method.
                comboBoxpHPhase.Enabled = radioButtonEquilibriumpH.Checked;
                entryPHSI.Enabled = radioButtonEquilibriumpH.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonChargepH_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonChargepH.Checked)
                {
                    m_solution.PH.Method = PHMethod.Charge;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxRedoxCouple_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Also runs during Load, when the selection is first set.
                m_solution.RedoxCouple = comboBoxRedoxCouple.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonConstantPE_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonConstantPE.Checked)
                {
                    m_solution.PE.Method = PEMethod.Constant;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonEquilibriumPE_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonEquilibriumPE.Checked)
                {
                    m_solution.PE.Method = PEMethod.Equilibration;
                }
                // Same rule as for pH: the PE phase controls follow this button's checked state on
                // both transitions.
                comboBoxPEPhase.Enabled = radioButtonEquilibriumPE.Checked;
                entryPESI.Enabled = radioButtonEquilibriumPE.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonChargePE_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonChargePE.Checked)
                {
                    m_solution.PE.Method = PEMethod.Charge;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonRedoxCouple_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonRedoxCouple.Checked)
                {
                    m_solution.PE.Method = PEMethod.RedoxCouple;
                }
                // The couple combo is usable only while the redox-couple method is checked.
                comboBoxRedoxCouple.Enabled = radioButtonRedoxCouple.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGridConcentrations_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // The filter row is not bound to a Concentration, so its edits are not stored.
                if (e.Cell.Row.IsFilterRow)
                {
                    return;
                }

                var conc = e.Cell.Row.ListObject as Concentration;

                if (conc == null)
                {
                    return;
                }

                // Entries are keyed by the upper-cased element, so for example a row with element
                // "Ca" creates or updates the entry under "CA". A missing entry is created on the
                // first edit of any cell in that row.
                if (!m_solution.Concentrations.ContainsKey(conc.Element.ToUpper()))
                {
                    m_solution.Concentrations.Add(conc.Element.ToUpper(), new SolutionConcentration() { Element = conc.Element });
                }

                var sc = m_solution.Concentrations[conc.Element.ToUpper()];

                // An empty Value cell leaves the stored value unchanged rather than clearing it;
                // SaturationIndex below follows the same rule.
                if (conc.Value.HasValue)
                {
                    sc.Value = conc.Value.Value;
                }

                // Phase and Unit are copied even when null, so clearing those cells does clear the
                // stored values.
                sc.AdjustPhase = conc.Phase;
                sc.Unit = conc.Unit;

                if (conc.SaturationIndex.HasValue)
                {
                    sc.SaturationIndex = conc.SaturationIndex.Value;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Validated runs when focus leaves the entry, so the value is stored only then.
        /// </summary>
        private void EntryFrom_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.StartId = entryFrom.ValueAsInt;
                // Raises entryTo's lower bound to the new start id; an end id already stored in
                // the solution is not changed here.
                entryTo.Min = m_solution.StartId;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void EntryTo_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.EndId = entryTo.ValueAsInt;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxDescription_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.Description = textBoxDescription.Text;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void EntryPH_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.PH.Value = entryPH.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxpHPhase_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_solution.PH.PhaseName = comboBoxpHPhase.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void EntryPHSI_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.PH.SaturationIndex = entryPHSI.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Wired to the entry's Validated event, so the temperature is stored when focus leaves the
        /// entry.
        /// </summary>
        private void EntryTemp_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_solution.Temperature = entryTemp.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Also wired to Validated; the density is stored when focus leaves the entry.
        /// </summary>
        private void EntryDensity_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_solution.Density = entryDensity.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxPEPhase_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_solution.PE.PhaseName = comboBoxPEPhase.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void EntryPE_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.PE.Value = entryPE.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void EntryPESI_Validated(object sender, EventArgs e)
        {
            try
            {
                m_solution.PE.SaturationIndex = entryPESI.ValueAsDouble;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Nothing is selected when the handler is raised after the selection changes to no
                // item, and SelectedItem is then null; the exception is caught below.
                string unit = comboBoxUnit.SelectedItem.ToString();

                // Example: with the old unit in the volume group and the new one in the
                // kg-of-water group, the names differ and the user is asked before switching.
                string groupnew = SolutionUnitGroups.GetGroupName(unit);
                string groupold = SolutionUnitGroups.GetGroupName(m_solution.Units);

                // A unit from the same group is stored here and the handler returns without
                // changing the unit list or the rows.
                if (groupnew.Equals(groupold))
                {
                    m_solution.Units = unit;
                    return;
                }

                // Answering No restores the old unit in the combo, which raises this handler again
                // with both units in the same group, so the old unit is simply stored again.
                if (Messaging.ShowYesNoMessage("Unit '" + unit + "' is part of a different unit group than previous unit '" + m_solution.Units + "' which cannot be mixed with PHREEQC. Do you want to switch to a new unit group?", false) == System.Windows.Forms.DialogResult.No)
                {
                    comboBoxUnit.SelectedItem = m_solution.Units;
                    return;
                }

                // Once confirmed, the unit list is refilled with the new group's units, so the
                // grid dropdown offers only those.
                m_solution.Units = unit;
                m_unitList.Clear();
                foreach (String item in SolutionUnitGroups.GetGroupItems(groupnew))
                {
                    m_unitList.Add(item);
                }

                // Row units from the old group are not valid in the new one, so they are cleared
                // in both the grid objects and the solution entries.
                foreach(Concentration conc in m_concentrations)
                {
                    conc.Unit = null;
                }
                foreach (SolutionConcentration sc in m_solution.Concentrations.Values)
                {
                    sc.Unit = null;
                }

                // The Concentration objects raise no property-change events, so the grid is
                // redrawn to show the cleared units.
                ultraGridConcentrations.Refresh();

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// One grid row per master species; it exists only for editing, and the handler for cell
        /// edits copies its values into the solution.
        /// </summary>
        private class Concentration
        {
            public string Element { get; set; }

            public string MasterSpecies { get; set; }

            /// <summary>
            /// Nullable so an empty cell differs from zero; the cell-update handler stores a value
            /// only when one is set.
            /// </summary>
            public double? Value { get; set; }

            public string Unit { get; set; }

            public string Phase { get; set; }

            public double? SaturationIndex { get; set; }
        }
    }
}
