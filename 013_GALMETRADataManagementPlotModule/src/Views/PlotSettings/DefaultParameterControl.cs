/*
 * A WinForms user control that edits a plot's parameter list, bound as a BindingList of
 * PlotParameter to an Infragistics grid. Users add or remove rows at the end of the list, reorder
 * rows, choose each row's underlying parameters in a picker dialog, and choose axis values from
 * per-row dropdowns built from AxesOptions. One row, chosen by the shared GroupingSettings, also
 * drives a grouping panel whose controls write straight back into that settings object. Parameters
 * must be bound before parameters are added or grouping is refreshed, since those paths read the
 * bound list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class DefaultParameterControl : ParameterControl
    {
        /// <summary>
        /// Shared settings object. The grouping handlers write into it directly, so the caller's
        /// instance changes as the user edits and no separate save step exists.
        /// </summary>
        private GroupingSettings m_groupingSettings;

        /// <summary>
        /// Setting a new object refreshes the grouping panel immediately, so the panel always
        /// reflects the latest assigned settings.
        /// </summary>
        public override GroupingSettings GroupingSetting
        {
            get
            {
                return m_groupingSettings;
            }
            set
            {
                m_groupingSettings = value;
                UpdateGrouping();
            }
        }

        /// <summary>
        /// Raising the minimum pads the list with AddParameter and fires one change event. For
        /// example, a count of 1 with a value of 3 adds two rows and fires once. Lowering it
        /// removes nothing.
        /// </summary>
        public override int MinimumParameterCount
        {
            get
            {
                return base.MinimumParameterCount;
            }
            set
            {
                base.MinimumParameterCount = value;
                if (Parameters != null && Parameters.Count < value)
                {
                    while (Parameters.Count < value)
                    {
                        AddParameter();
                    }
                    FireParametersChangedEvent();
                }
            }
        }

        /// <summary>
        /// Zero means no upper limit, which matches the check in ButtonAddParameter_Click. A lower
        /// limit trims rows from the end. For example, five rows with a value of 3 removes indexes
        /// 4 and 3, then fires one change event.
        /// </summary>
        public override int MaximumParameterCount
        {
            get
            {
                return base.MaximumParameterCount;
            }
            set
            {
                base.MaximumParameterCount = value;
                if (value == 0)
                {
                    return;
                }

                if (Parameters != null && Parameters.Count > value)
                {
                    while (Parameters.Count > value)
                    {
                        Parameters.RemoveAt(Parameters.Count - 1);
                    }
                    FireParametersChangedEvent();
                }
            }
        }

        /// <summary>
        /// The getter reports only the up button's visibility. The setter shows or hides the
        /// separator and both move buttons together.
        /// </summary>
        public bool AllowMoving
        {
            get
            {
                return buttonMoveParameterUp.Visible;
            }
            set
            {
                toolStripSeparator1.Visible = value;
                buttonMoveParameterUp.Visible = value;
                buttonMoveParameterDown.Visible = value;
            }
        }

        /// <summary>
        /// Count of leading rows that cannot be reordered. With a value of 2 and five rows, only
        /// rows 2 and 3 can move down and only rows 3 and 4 can move up. The locked block therefore
        /// never changes.
        /// </summary>
        public int LockedParameters { get; set; }

        /// <summary>
        /// Write-only. Hiding the tool strip also hides the move buttons along with add and delete.
        /// </summary>
        public override bool ParameterCountLocked
        {
            set
            {
                toolStripParameters.Visible = !value;
            }
        }

        /// <summary>
        /// UpdateGrouping checks this flag too. Once it is false, later grouping refreshes keep the
        /// panel hidden.
        /// </summary>
        private bool m_showGroupingSettings = true;
        public override bool ShowGroupingOptions
        {
            set
            {
                m_showGroupingSettings = value;
                panelGrouping.Visible = value;
            }
        }

        /// <summary>
        /// The getter returns null when no BindingList of PlotParameter is bound. The setter
        /// addresses columns by position, so it depends on the bound type's column order. Column 0
        /// is editable at column level, but each existing row's cell 0 is disabled until
        /// ApplyAxesOptions re-enables rows that have axis options. Column 2 is hidden unless the
        /// plot type supports labels and ShowLabels is on.
        /// </summary>
        public override BindingList<PlotParameter> Parameters
        {
            get
            {
                return gridParameters.DataSource as BindingList<PlotParameter>;
            }

            set
            {
                gridParameters.DataSource = value;
                UltraGridBand band = gridParameters.DisplayLayout.Bands[0];
                if (band.Columns.Count > 0)
                {
                    band.Columns[0].CellActivation = Activation.AllowEdit;
                    band.Columns[1].CellActivation = Activation.Disabled;
                    band.Columns[2].Hidden = !PlotType.SupportsLabels() || !m_showLabels;
                    foreach (UltraGridRow row in gridParameters.Rows)
                    {
                        row.Cells[0].Activation = Activation.Disabled;
                    }
                }
            }
        }

        private bool m_showLabels = true;

        /// <summary>
        /// Only applies once the grid has at least three columns. The label column is visible only
        /// when both this flag and PlotType.SupportsLabels() allow it.
        /// </summary>
        public override bool ShowLabels
        {
            get
            {
                return m_showLabels;
            }

            set
            {
                m_showLabels = value;
                if (gridParameters.DisplayLayout.Bands[0].Columns.Count > 2)
                {
                    if (m_showLabels)
                    {
                        gridParameters.DisplayLayout.Bands[0].Columns[2].Hidden = !PlotType.SupportsLabels();
                    }
                    else
                    {
                        gridParameters.DisplayLayout.Bands[0].Columns[2].Hidden = true;
                    }
                }
            }
        }
        public DefaultParameterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The limit is enforced only when MaximumParameterCount is positive. Exceptions here and
        /// in every other handler are logged and shown rather than propagated.
        /// </summary>
        private void ButtonAddParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (Parameters.Count >= MaximumParameterCount && MaximumParameterCount > 0)
                {
                    return;
                }

                AddParameter();
                FireParametersChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Always removes the last row, not the selected one, and never goes below
        /// MinimumParameterCount.
        /// </summary>
        private void ToolStripButtonDeleteParameters_Click(object sender, EventArgs e)
        {
            try
            {
                if (Parameters.Count <= MinimumParameterCount)
                {
                    return;
                }

                Parameters.RemoveAt(Parameters.Count - 1);
                FireParametersChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Activating a cell in the "Parameter" column opens a picker instead of editing the text
        /// in place. Activating any other column does nothing here.
        /// </summary>
        private void GridParameters_AfterCellActivate(object sender, EventArgs e)
        {
            try
            {
                PlotParameter parameter = gridParameters.ActiveRow.ListObject as PlotParameter;
                if (parameter == null || gridParameters.ActiveCell.Column != gridParameters.DisplayLayout.Bands[0].Columns["Parameter"])
                {
                    return;
                }

                // Clearing the active cell before the modal dialog keeps the grid out of edit mode
                // on that cell. It also means a later click on the same cell activates it anew and
                // reopens the picker.
                gridParameters.ActiveCell = null;
                DialogResult ret = DialogResult.None;
                List<Chemistry.IParameter> invocationList = null;
                // Without a ParameterList the general picker is shown. Otherwise the picker is
                // limited to that list. In both cases the selection is read before the using block
                // disposes the form.
                if (ParameterList == null)
                {
                    using (ParameterPickerForm ppf = new ParameterPickerForm())
                    {
                        ret = ppf.ShowDialog();
                        invocationList = ppf.GetSelectedParameters();
                    }
                }
                else
                {
                    using (QueryParameterPickerForm qpf = new QueryParameterPickerForm(ParameterList, false))
                    {
                        ret = qpf.ShowDialog();
                        invocationList = qpf.GetSelectedParameters();
                    }
                }

                // Cancelling the dialog or selecting nothing leaves the row's parameters and cells
                // untouched.
                if (ret != DialogResult.OK)
                {
                    return;
                }

                if (invocationList == null || invocationList.Count == 0)
                {
                    return;
                }

                // Rebuilds the row's underlying parameters from the selection and joins their
                // names with "+". For example, A, B and C give "A+B+C". While the text is still
                // blank, the next name starts it, so names "" and "B" give "B".
                parameter.Parameters.Clear();
                string strParam = string.Empty;
                foreach (Chemistry.IParameter param in invocationList)
                {
                    if (string.IsNullOrWhiteSpace(strParam))
                    {
                        strParam = param.Name;
                    }
                    else
                    {
                        strParam = strParam + "+" + param.Name;
                    }
                    parameter.Parameters.Add(param);
                }

                // The axis is updated with the joined name before the cells are written.
                UpdateParameterAxis(parameter, strParam);

                // Both the Parameter and Label cells receive the joined name, so any custom label
                // is replaced.
                gridParameters.ActiveRow.Cells["Parameter"].Value = strParam;
                gridParameters.ActiveRow.Cells["Label"].Value = strParam;

                // Only a change in the grouping row refreshes the grouping panel.
                if (m_groupingSettings != null && gridParameters.ActiveRow.Index == m_groupingSettings.GroupingParameter)
                {
                    UpdateGrouping();
                }

                FireParametersChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A new row copies the Axis of the current last row, or uses an empty axis when the list
        /// is empty. This method fires no change event, so callers fire it after their loop or
        /// single add.
        /// </summary>
        private void AddParameter()
        {
            PlotParameter param = new PlotParameter(string.Empty);
            if (Parameters.Count > 0)
            {
                param = new PlotParameter(Parameters[Parameters.Count - 1].Axis);
            }

            Parameters.Add(param);
            // Rebuilds the dropdowns for every row so the new row gets its own axis list.
            ApplyAxesOptions();
        }

        /// <summary>
        /// Each row's cell 0 value is used as the key into AxesOptions. Without options the whole
        /// column is disabled. A row whose key is absent gets a disabled cell. A row whose key is
        /// present gets a new UltraDropDown bound to that key's entry, in pick-only list style. For
        /// example, a row whose cell reads "X" lists AxesOptions["X"].
        /// </summary>
        private void ApplyAxesOptions()
        {
            if (gridParameters.Rows.Count == 0)
            {
                return;
            }

            if (AxesOptions == null)
            {
                gridParameters.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.Disabled;
                return;
            }

            gridParameters.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.AllowEdit;

            foreach (UltraGridRow row in gridParameters.Rows)
            {
                UltraGridCell cell = row.Cells[0];
                string key = row.Cells[0].Value.ToString();
                if (!AxesOptions.ContainsKey(key))
                {
                    cell.Activation = Activation.Disabled;
                }
                else
                {
                    UltraDropDown drop = new UltraDropDown();
                    drop.DataSource = AxesOptions[key];
                    
                    cell.ValueList = drop;
                    cell.Activation = Activation.AllowEdit;
                    cell.Style = ColumnStyle.DropDownList;
                }
            }
        }

        /// <summary>
        /// The panel stays hidden unless grouping is enabled, settings exist, GroupingParameter is
        /// a valid index with a non-null row, and that row has at least one underlying parameter.
        /// For example, GroupingParameter 2 with only two rows hides it. The up-down control's
        /// designer minimum is 2, so Categories is expected to be at least 2 when it is copied in.
        /// </summary>
        private void UpdateGrouping()
        {
            if (!m_showGroupingSettings || m_groupingSettings == null || Parameters.Count <= m_groupingSettings.GroupingParameter || m_groupingSettings.GroupingParameter < 0 || Parameters[m_groupingSettings.GroupingParameter] == null)
            {
                panelGrouping.Visible = false;
                return;
            }
            PlotParameter param = Parameters[m_groupingSettings.GroupingParameter];
            if (param.Parameters.Count == 0)
            {
                panelGrouping.Visible = false;
                return;
            }

            panelGrouping.Visible = true;
            // Setting these controls raises their change handlers, which write the same values
            // back into m_groupingSettings.
            upDownCategories.Value = m_groupingSettings.Categories;
            checkBoxContinuous.Checked = m_groupingSettings.ShowEmptyCategories;
            labelGrouping.Text = string.Format(Properties.Resources.SeriesGroupingLabel, param.Parameter);

            bool isDate = false;
            bool isNumeric = false;
            // Every path through the body ends in break, so only the first underlying parameter
            // decides the kind. Station and Sample parameters are classified by their table
            // field's data type: date/time, numeric, or neither. Any other parameter type counts
            // as numeric.
            foreach (Chemistry.IParameter p in param.Parameters)
            {
                Field fld = null;
                if (p.Type == Chemistry.ParameterType.Station)
                {
                    fld = KnownTables.Station.GetFieldByName(p.InternalName);
                }
                else if (p.Type == Chemistry.ParameterType.Sample)
                {
                    fld = KnownTables.Sample.GetFieldByName(p.InternalName);
                }
                else
                {
                    isDate = false;
                    isNumeric = true;
                    break;
                }
                if (fld.DataType.IsDateAndOrTime())
                {
                    isDate = true;
                    break;
                }
                if (!fld.DataType.IsNumeric())
                {
                    break;
                }
                isNumeric = true;
                break;
            }

            // Date parameters offer Month, MonthYear and Year. Numeric parameters offer Distinct
            // and Range. Anything else offers only Distinct, with the continuous checkbox
            // disabled.
            comboBoxGrouping.Items.Clear();
            if (isDate)
            {
                comboBoxGrouping.Items.Add(SeriesGrouping.Month);
                comboBoxGrouping.Items.Add(SeriesGrouping.MonthYear);
                comboBoxGrouping.Items.Add(SeriesGrouping.Year);
                checkBoxContinuous.Enabled = true;
            }
            else if (isNumeric)
            {
                comboBoxGrouping.Items.Add(SeriesGrouping.Distinct);
                comboBoxGrouping.Items.Add(SeriesGrouping.Range);
                checkBoxContinuous.Enabled = true;
            }
            else
            {
                comboBoxGrouping.Items.Add(SeriesGrouping.Distinct);
                checkBoxContinuous.Enabled = false;
            }

            // Restores the saved GroupType if it is in the new list, otherwise the first item. For
            // example, a saved Range on a date parameter becomes Month, and the selection handler
            // then writes Month back into the settings.
            comboBoxGrouping.SelectedItem = GroupingSetting.GroupType;
            if (comboBoxGrouping.SelectedItem == null)
            {
                comboBoxGrouping.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The categories count is shown only for Range. The continuous checkbox is enabled only
        /// for Range. Any other choice unchecks it, and through CheckBoxContinuous_CheckedChanged
        /// that sets ShowEmptyCategories to false.
        /// </summary>
        private void ComboBoxGrouping_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SeriesGrouping grouping = (SeriesGrouping)comboBoxGrouping.SelectedItem;
                bool isRange = grouping == SeriesGrouping.Range;
                upDownCategories.Visible = isRange;
                labelCategories.Visible = isRange;
                checkBoxContinuous.Enabled = isRange;
                if (!isRange)
                {
                    checkBoxContinuous.Checked = false;
                }

                m_groupingSettings.GroupType = grouping;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Writes straight into the shared settings. This also runs when UpdateGrouping assigns the
        /// value programmatically.
        /// </summary>
        private void UpDownCategories_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_groupingSettings.Categories = Convert.ToInt32(upDownCategories.Value);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Like the categories handler, this also runs on programmatic changes, including the
        /// uncheck done by the grouping combo handler.
        /// </summary>
        private void CheckBoxContinuous_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_groupingSettings.ShowEmptyCategories = checkBoxContinuous.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only edits to column 0, the axis column, matter here. UpdateParameterAxis runs first for
        /// the edited row, then once for each other distinct Axis value, using the first row found
        /// with it. For example, axes Y, Y, Y2 with row 2 edited call it for row 2, then row 0, and
        /// skip row 1.
        /// </summary>
        private void GridParameters_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Index != 0)
                {
                    return;
                }

                HashSet<string> processed = new HashSet<string>();
                processed.Add(Parameters[e.Cell.Row.Index].Axis);
                UpdateParameterAxis(Parameters[e.Cell.Row.Index], Parameters[e.Cell.Row.Index].Label);
                foreach (PlotParameter p in Parameters)
                {
                    if (!processed.Contains(p.Axis))
                    {
                        processed.Add(p.Axis);
                        UpdateParameterAxis(p, p.Label);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Leaving edit mode when the dropdown closes commits the chosen axis at once rather than
        /// waiting for focus to move.
        /// </summary>
        private void GridParameters_AfterCellListCloseUp(object sender, CellEventArgs e)
        {
            try
            {
                gridParameters.ExitEditMode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// After storing the new axes, the dropdowns are rebuilt for every row.
        /// </summary>
        public override List<PlotAxis> Axes
        {
            get
            {
                return base.Axes;
            }
            set
            {
                base.Axes = value;
                ApplyAxesOptions();
            }
        }

        /// <summary>
        /// Moves the active row by removing it and reinserting it one place earlier. The moved row
        /// is then reactivated, so repeated clicks keep moving the same parameter, and
        /// AfterRowActivate recomputes which buttons are enabled. Reordering here does not call
        /// FireParametersChangedEvent.
        /// </summary>
        private void ButtonMoveParameterUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridParameters.ActiveRow == null ||
                    gridParameters.ActiveRow.Index <= LockedParameters)
                {
                    return;
                }
                int index = gridParameters.ActiveRow.Index;
                PlotParameter p = Parameters[index];
                Parameters.RemoveAt(index);
                Parameters.Insert(index - 1, p);
                gridParameters.Rows[index - 1].Activate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Mirrors the up move. The guard stops the last row and any row inside the locked block
        /// from moving down.
        /// </summary>
        private void ButtonMoveParameterDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridParameters.ActiveRow == null ||
                    gridParameters.ActiveRow.Index >= Parameters.Count - 1 ||
                    gridParameters.ActiveRow.Index < LockedParameters)
                {
                    return;
                }
                int index = gridParameters.ActiveRow.Index;
                PlotParameter p = Parameters[index];
                Parameters.RemoveAt(index);
                Parameters.Insert(index + 1, p);
                gridParameters.Rows[index + 1].Activate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Uses the same bounds as the move handlers, so a button is enabled exactly when its click
        /// would move the row.
        /// </summary>
        private void GridParameters_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                buttonMoveParameterUp.Enabled = gridParameters.ActiveRow != null && gridParameters.ActiveRow.Index > LockedParameters;
                buttonMoveParameterDown.Enabled = gridParameters.ActiveRow != null && gridParameters.ActiveRow.Index < Parameters.Count - 1 &&
                    gridParameters.ActiveRow.Index >= LockedParameters;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
