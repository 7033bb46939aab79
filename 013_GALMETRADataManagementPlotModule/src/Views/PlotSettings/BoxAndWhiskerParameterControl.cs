/*
 * Edits the parameter list of a box-and-whisker plot in one of two modes, chosen by a combo box.
 * Index 0 (single parameter) shows an embedded default parameter control and sets grouping to
 * Distinct. Index 1 (multi-parameter) shows a grid with a parameter picker and sets grouping to
 * Parameter. The same list is assigned to base.Parameters and bound to the grid, so the add,
 * remove and move handlers edit it through base.Parameters or grid rows and the grid follows. The
 * first list item sits in grid row 0, which stays hidden, so the handlers treat row 1 as the top
 * of the visible list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class BoxAndWhiskerParameterControl : ParameterControl
    {
        /// <summary>
        /// Supplies the SecondaryLabel choice read when the secondary axis title is set
        /// automatically.
        /// </summary>
        BoxAndWhiskerSettings m_settings;
        /// <summary>
        /// Shared grouping settings that this control writes to: the combo box handler sets
        /// GroupType whenever the mode changes.
        /// </summary>
        GroupingSettings m_groupingSettings;

        /// <summary>
        /// True only when the combo box is on index 1; setting it changes SelectedIndex, which runs
        /// ComboBoxStyle_SelectedIndexChanged if the index actually changes.
        /// </summary>
        bool MultiParameter
        {
            get => comboBoxStyle.SelectedIndex == 1;
            set => comboBoxStyle.SelectedIndex = value ? 1 : 0;
        }

        /// <summary>
        /// Forwarded to the embedded default control, which enforces the count in single-parameter
        /// mode.
        /// </summary>
        public override int MinimumParameterCount
        {
            get => defaultParameterControl1.MinimumParameterCount;
            set => defaultParameterControl1.MinimumParameterCount = value;
        }

        public override PlotType PlotType
        {
            get => defaultParameterControl1.PlotType;
            set => defaultParameterControl1.PlotType = value;
        }

        /// <summary>
        /// Only the setter is overridden; the value goes to the embedded default control alone.
        /// </summary>
        public override bool ParameterCountLocked { 
            set => defaultParameterControl1.ParameterCountLocked = value; 
        }

        /// <summary>
        /// The setter pushes the same list to the base class and the embedded control, so both
        /// modes title the same axis objects.
        /// </summary>
        public override List<PlotAxis> Axes
        {
            get => base.Axes;
            set
            {
                base.Axes = value;
                defaultParameterControl1.Axes = value;
            }
        }

        /// <summary>
        /// Reads from the list of whichever mode is active: the base list in multi-parameter mode,
        /// otherwise the embedded control's list.
        /// </summary>
        public override BindingList<PlotParameter> Parameters
        {
            get => MultiParameter ? base.Parameters : defaultParameterControl1.Parameters;
            set
            {
                // The value must hold at least one item, because value[0] is read below. The
                // embedded control gets a new list holding only the first two items. Base and grid
                // share the original list.
                base.Parameters = value;

                defaultParameterControl1.Parameters = new BindingList<PlotParameter>
            {
                            value[0]
                        };
                if (value.Count > 1)
                    defaultParameterControl1.Parameters.Add(value[1]);

                gridParameters.DataSource = value;

                // Row 0 holds the first item and is hidden. Column 0 is hidden and column 1 is
                // made read-only, but only once the band has columns.
                var b = gridParameters.DisplayLayout.Bands[0];
                gridParameters.Rows[0].Hidden = true;
                if (b.Columns.Count > 0)
                {
                    b.Columns[0].Hidden = true;
                    b.Columns[1].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                }
                // More than two items cannot fit the single-parameter view, so the control
                // switches to multi-parameter mode; e.g. 4 items sets index 1.
                if (value.Count > 2)
                    MultiParameter = true;
            }
        }


        #region Initialization

        /// <summary>
        /// Setting SelectedIndex after InitializeComponent moves the combo box off its unset index,
        /// so the change handler runs once, collapses the unused panel and writes the same
        /// GroupType back.
        /// </summary>
        public BoxAndWhiskerParameterControl(BoxAndWhiskerSettings boxAndWhiskerSettings, GroupingSettings groupingSettings)
        {
            InitializeComponent();
            m_settings = boxAndWhiskerSettings;
            m_groupingSettings = groupingSettings;

            if (m_groupingSettings.GroupType == SeriesGrouping.Parameter)
                comboBoxStyle.SelectedIndex = 1;
            else
                comboBoxStyle.SelectedIndex = 0;
        }

        /// <summary>
        /// A Query data source hides the mode selector and forces single-parameter mode; other
        /// sources only show the selector again and keep the current mode.
        /// </summary>
        public override void DataSourceChanged(PlotDataSource plotDataSource)
        {
            if (plotDataSource == PlotDataSource.Query)
            {
                panelMultiparameter.Visible = false;
                MultiParameter = false;
            }
            else
            {
                panelMultiparameter.Visible = true;
            }
        }
        #endregion

        #region Automatics
        /// <summary>
        /// Sets the default labels for those non-user set axis settings.
        /// </summary>
        public override void UpdateAutoAxesLabels()
        {
            base.UpdateAutoAxesLabels();

            // Titles for axes 0 and 1 change only in multi-parameter mode, and only when they are
            // marked Auto: axis 0 gets the parameter-axis resource and axis 1 gets the name of its
            // unit category. Axes needs at least three entries for this method.
            if (MultiParameter)
            {
                if (Axes[0].AxisTitle.Auto)
                {
                    if (MultiParameter)
                        Axes[0].AxisTitle.Text = Properties.Resources.BoxAndWhiskerParameterAxis;
                    else
                        Axes[0].AxisTitle.Text = Properties.Resources.BoxAndWhiskerStationAxis;
                }

                if (Axes[1].AxisTitle.Auto)
                {
                    if (MultiParameter)
                        Axes[1].AxisTitle.Text = GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(Axes[1].Unit.CategoryId).Name;//parameter label
                    else
                        Axes[1].AxisTitle.Text = this.Parameters[0].Parameter;
                }
            }

            //Second axis
            if (Axes[2].AxisTitle.Auto)
            {
                string label;
                switch (m_settings.SecondaryLabel)
                {
                    case BoxAndWhiskerSettings.SecondaryAxisLabel.N:
                        label = Properties.Resources.SampleCount;
                        break;
                    case BoxAndWhiskerSettings.SecondaryAxisLabel.ND:
                        label = Properties.Resources.NonDetectCount;
                        break;
                    case BoxAndWhiskerSettings.SecondaryAxisLabel.N_ND:
                        label = Properties.Resources.SampleNonDetectCount;
                        break;
                    // Auto gives the same title as N_ND; any other value leaves the existing text
                    // unchanged.
                    case BoxAndWhiskerSettings.SecondaryAxisLabel.Auto:
                        label = Properties.Resources.SampleNonDetectCount;
                        break;
                    default:
                        label = Axes[2].AxisTitle.Text;
                        break;
                }

                Axes[2].AxisTitle.Text = label;
            }
        }
        #endregion

        /// <summary>
        /// The list goes to both the base class and the embedded control, so either mode can offer
        /// the same parameters.
        /// </summary>
        public override void SetParameterList(List<Chemistry.IParameter> parameters)
        {
            base.ParameterList = parameters;

            defaultParameterControl1.SetParameterList(parameters);
        }

        #region Events

        /// <summary>
        /// A double-click in the picker adds one plot parameter, the same as Add selected with a
        /// single item. Any exception is logged and shown rather than thrown.
        /// </summary>
        private void ParameterPicker_ParameterDoubleClicked(object sender, ParameterSelectedEventArgs e)
        {
            try
            {
                PlotParameter parameter = new PlotParameter(Properties.Resources.YAxis)
                {
                    Parameters = new List<Chemistry.IParameter> { e.SelectedParameter },
                    Parameter = e.SelectedParameter.Name
                };

                base.Parameters.Add(parameter);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Index 0 collapses the grid side and shows the embedded control; index 1 does the
        /// reverse. In both cases the shared grouping type is updated first.
        /// </summary>
        private void ComboBoxStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxStyle.SelectedIndex == 0)
                {
                    m_groupingSettings.GroupType = SeriesGrouping.Distinct;
                    splitContainer1.Panel1Collapsed = true;
                    splitContainer1.Panel2Collapsed = false;
                }
                else
                {
                    m_groupingSettings.GroupType = SeriesGrouping.Parameter;
                    splitContainer1.Panel1Collapsed = false;
                    splitContainer1.Panel2Collapsed = true;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Each selected parameter becomes its own plot parameter named after it and
                // labelled with the Y-axis resource.
                List<Chemistry.IParameter> selectedParameters = parameterPicker.GetSelectedParameters();
                foreach (Chemistry.IParameter p in selectedParameters)
                {
                    PlotParameter parameter = new PlotParameter(Properties.Resources.YAxis)
                    {
                        Parameters = new List<Chemistry.IParameter> { p },
                        Parameter = p.Name
                    };

                    base.Parameters.Add(parameter);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Like Add selected, but it takes every parameter the picker currently lists
                // instead of only the selected ones.
                List<Chemistry.IParameter> selectedParameters = parameterPicker.GetAllListedParameters();
                foreach (Chemistry.IParameter p in selectedParameters)
                {
                    PlotParameter parameter = new PlotParameter(Properties.Resources.YAxis)
                    {
                        Parameters = new List<Chemistry.IParameter> { p },
                        Parameter = p.Name
                    };

                    base.Parameters.Add(parameter);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // The hidden row 0 plus one visible row is the minimum. With two or fewer rows,
                // the user gets a message and nothing is deleted; Delete(false) deletes without a
                // confirmation prompt.
                if (gridParameters.Rows.Count <= 2)
                {
                    Common.Messaging.ShowInformationMessage(Properties.Resources.OneOrMoreParametersRequired);
                    return;
                }
                
                gridParameters.ActiveRow?.Delete(false);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes row 1 until two rows remain, so the hidden row and the last visible row
                // survive; e.g. 5 rows means three deletions.
                while (gridParameters.Rows.Count > 2)
                {
                    gridParameters.Rows[1].Delete(false);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void ButtonAddAndCombine_Click(object sender, EventArgs e)
        {
            try
            {
                // All selected parameters go into one plot parameter whose name joins theirs with
                // "+", e.g. Ca and Mg become "Ca+Mg".
                PlotParameter parameter = new PlotParameter(Properties.Resources.YAxis)
                {
                    Parameters = parameterPicker.GetSelectedParameters()
                };
                parameter.Parameter = string.Join("+", parameter.Parameters.Select(p => p.Name).ToArray());

                base.Parameters.Add(parameter);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Index 1 is the top visible row and row 0 is hidden, so rows below index 2 cannot
                // move up.
                if (gridParameters.ActiveRow == null || gridParameters.ActiveRow.Index < 2)
                    return;

                // The item is removed and reinserted one place higher, then the matching row is
                // activated; e.g. rows [hidden, A, B, C] with C active become [hidden, A, C, B]
                // and row 2 is activated.
                int oldIndex = gridParameters.ActiveRow.Index;
                PlotParameter p = base.Parameters[oldIndex];
                base.Parameters.RemoveAt(oldIndex);
                base.Parameters.Insert(oldIndex - 1, p);
                gridParameters.Selected.Rows.Clear();

                gridParameters.Rows[oldIndex - 1].Activate();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveToTop_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridParameters.ActiveRow == null || gridParameters.ActiveRow.Index < 2)
                    return;

                int oldIndex = gridParameters.ActiveRow.Index;
                PlotParameter p = base.Parameters[oldIndex];
                base.Parameters.RemoveAt(oldIndex);
                // Inserting at 1 puts the item directly under the hidden row, the top of the
                // visible list.
                base.Parameters.Insert(1, p);
                gridParameters.Selected.Rows.Clear();

                gridParameters.Rows[1].Activate();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                // The last row cannot move down. Otherwise the item is reinserted one place lower
                // and that row is activated.
                if (gridParameters.ActiveRow == null || gridParameters.ActiveRow.Index >= gridParameters.Rows.Count - 1)
                    return;

                int oldIndex = gridParameters.ActiveRow.Index;
                PlotParameter p = base.Parameters[oldIndex];
                base.Parameters.RemoveAt(oldIndex);
                base.Parameters.Insert(oldIndex + 1, p);
                gridParameters.Selected.Rows.Clear();

                gridParameters.Rows[oldIndex + 1].Activate();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void ButtonMoveToBottom_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridParameters.ActiveRow == null || gridParameters.ActiveRow.Index >= gridParameters.Rows.Count - 1)
                    return;

                int oldIndex = gridParameters.ActiveRow.Index;
                PlotParameter p = base.Parameters[oldIndex];
                base.Parameters.RemoveAt(oldIndex);
                // The item is reinserted at the end of the list, and then the last grid row is
                // activated.
                base.Parameters.Insert(gridParameters.Rows.Count, p);
                gridParameters.Selected.Rows.Clear();

                gridParameters.Rows[gridParameters.Rows.Count - 1].Activate();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
