/*
 * Edits the parameter list of a Stiff plot as a grid of cation/anion pairs. The flat Parameters
 * list holds all cations in its first half and the matching anions in its second half.
 * m_stiffParameters wraps each pair in one grid row, and the add and delete buttons change both
 * lists together so the two halves stay the same length and paired by position. Activating a
 * cation or anion cell opens a parameter picker that fills the underlying PlotParameter, and each
 * change raises the base class's parameters-changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.Common;
using GALMETRA.DataManagement.PlotModule.Data;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class StiffParameterControl:ParameterControl
    {
        /// <summary>
        /// One grid row for a cation/anion pair; the label setters write straight through to the
        /// wrapped PlotParameter objects, so a label edited in the grid changes the same instances
        /// held in Parameters.
        /// </summary>
        public class StiffParameter : DataErrorInfoBase
        {
            public string Cation { get { return CationParameter.Parameter; } }
            public string CationLabel { get { return CationParameter.Label; } set { CationParameter.Label = value; } }
            public string Anion { get { return AnionParameter.Parameter; } }
            public string AnionLabel { get { return AnionParameter.Label; } set { AnionParameter.Label = value; } }
            /// <summary>
            /// Browsable(false) keeps these two properties out of the columns the grid builds from
            /// the row type.
            /// </summary>
            [Browsable(false)]
            public PlotParameter CationParameter { get; set; }
            [Browsable(false)]
            public PlotParameter AnionParameter { get; set; }
            public StiffParameter(PlotParameter cation, PlotParameter anion)
            {
                CationParameter = cation;
                AnionParameter = anion;
            }
        }
        private BindingList<PlotParameter> m_parameters;
        public override BindingList<PlotParameter> Parameters { 
            get
            {
                return m_parameters;
            }
            set
            {
                m_parameters = value;
                // Rows are rebuilt from scratch on every assignment; a null list leaves the grid
                // with no rows.
                m_stiffParameters.Clear();
                if(m_parameters!=null)
                {
                    // Pairs index i with i + Count/2: with 6 parameters the rows are (0,3), (1,4),
                    // (2,5); with an odd count such as 5 the rows are (0,2), (1,3) and the last
                    // item gets no row.
                    int anionStart = m_parameters.Count / 2;
                    for(int i=0;i< m_parameters.Count/2;i++)
                    {
                        m_stiffParameters.Add(new StiffParameter(m_parameters[i], m_parameters[i + anionStart]));
                    }
                }
            }
        }      
        /// <summary>
        /// Rows bound to the grid; each row shares its PlotParameter objects with m_parameters, so
        /// the add and delete handlers must change both lists together.
        /// </summary>
        private BindingList<StiffParameter> m_stiffParameters = new BindingList<StiffParameter>();
        private bool m_showLabels = true;
        public StiffParameterControl()
        {
            InitializeComponent();
            // Binding creates the band's columns, and the steps below address them by position,
            // treating 0 and 2 as the parameter cells and 1 and 3 as the label cells.
            gridParameters.DataSource = m_stiffParameters;
            ColumnsCollection columns = gridParameters.DisplayLayout.Bands[0].Columns;
            // ActivateOnly stops typing in the parameter cells; activating one opens the picker in
            // GridParameters_AfterCellActivate instead.
            columns[0].CellActivation = Activation.ActivateOnly;
            columns[2].CellActivation = Activation.ActivateOnly;
            columns[1].Header.Caption = Resources.CationLabel;
            columns[3].Header.Caption = Resources.AnionLabel;
            for (int i = 4; i < columns.Count; i++)
            {
                columns[i].Hidden = true;
            }
            columns[1].Hidden = !m_showLabels;
            columns[3].Hidden = !m_showLabels;
        }
        public override bool ShowLabels
        {
            get { return m_showLabels; }
            set
            {
                m_showLabels = value;
                // When the band has four or fewer columns only the flag is stored and the label
                // columns keep their current visibility.
                if(gridParameters.DisplayLayout.Bands[0].Columns.Count>4)
                {
                    if (m_showLabels)
                    {
                        gridParameters.DisplayLayout.Bands[0].Columns[1].Hidden = false;
                        gridParameters.DisplayLayout.Bands[0].Columns[3].Hidden = false;
                    }
                    else
                    {
                        gridParameters.DisplayLayout.Bands[0].Columns[1].Hidden = true;
                        gridParameters.DisplayLayout.Bands[0].Columns[3].Hidden = true;
                    }
                }
            }
        }
        private void ButtonAddParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (Parameters.Count >= MaximumParameterCount)
                    return;
                // Count/2 is the first anion index, so inserting there puts the cation at the end
                // of the cation half; with 4 parameters the new cation goes to index 2, the anions
                // shift to 3 and 4, and the new anion is appended at 5.
                int cationEnd = Parameters.Count / 2;
                PlotParameter newCation = new PlotParameter(string.Empty);
                newCation.Axis = Resources.RadialAxis;
                Parameters.Insert(cationEnd, newCation);
                PlotParameter newAnion = new PlotParameter(string.Empty);
                newAnion.Axis = Resources.RadialAxis;
                Parameters.Add(newAnion);
                StiffParameter stiffParam = new StiffParameter(newCation, newAnion);
                    // The new row pairs the two new objects exactly as the Parameters setter would
                    // for the last pair, here (2,5).
                    m_stiffParameters.Add(stiffParam);
                // The buttons are re-enabled or disabled against the base class limits so the user
                // cannot go past either bound.
                if (Parameters.Count >= MaximumParameterCount)
                    buttonAddParameter.Enabled = false;
                if (Parameters.Count > MinimumParameterCount)
                    buttonDeleteParameters.Enabled = true;
                FireParametersChangedEvent();
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteParameters_Click(object sender, EventArgs e)
        {
            try
            {
                if (Parameters.Count <= MinimumParameterCount)
                    return;
                // Removes the last row and its pair: with 6 parameters lastCationIndex is 2,
                // removing it leaves 5 items, and the last anion is then at index 4.
                m_stiffParameters.RemoveAt(m_stiffParameters.Count - 1);
                int lastCationIndex = Parameters.Count / 2 - 1;
                Parameters.RemoveAt(lastCationIndex);
                Parameters.RemoveAt(Parameters.Count - 1);
                if (Parameters.Count <= MinimumParameterCount)
                    buttonDeleteParameters.Enabled = false;
                if (Parameters.Count < MaximumParameterCount)
                    buttonAddParameter.Enabled = true;
                FireParametersChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        public override bool ValidateParameters()
        {
            // The returned value is the base result only; the per-row checks below set cell errors
            // that the grid shows through its data-error support.
            bool result = base.ValidateParameters();
            foreach (StiffParameter item in m_stiffParameters)
            {
                // Errors are cleared first so a pair that now has parameters loses any earlier
                // message.
                item.ClearErrors();
                if (item.CationParameter.Parameters.Count == 0)
                {
                    item["Cation"] = Resources.NoParameterSelected;
                }
                if (item.AnionParameter.Parameters.Count == 0)
                {
                    item["Anion"] = Resources.NoParameterSelected;
                }
            }
            // Redraws the grid so the new error markers appear.
            gridParameters.Refresh();
            return result;
        }
        private void GridParameters_AfterCellActivate(object sender, EventArgs e)
        {
            try
            {
                StiffParameter stiffParameter = gridParameters.ActiveRow.ListObject as StiffParameter;
                if (stiffParameter == null)
                    return;
                PlotParameter plotParameter = null;
                if (gridParameters.ActiveCell.Column == gridParameters.DisplayLayout.Bands[0].Columns[0])
                {
                    plotParameter = stiffParameter.CationParameter;
                }
                else if (gridParameters.ActiveCell.Column == gridParameters.DisplayLayout.Bands[0].Columns[2])
                {
                    plotParameter = stiffParameter.AnionParameter;
                }
                else
                {
                    return;
                }
                UltraGridCell cell = gridParameters.ActiveCell;
                // Deactivating the cell before the dialog lets a later click on the same cell
                // raise AfterCellActivate again.
                gridParameters.ActiveCell = null;
                DialogResult dialogResult = DialogResult.None;
                List<IParameter> list = null;
                using (ParameterPickerForm parameterPickerForm = new ParameterPickerForm())
                {
                    dialogResult = parameterPickerForm.ShowDialog();
                    list = parameterPickerForm.GetSelectedParameters();
                }
                // A cancelled dialog or an empty selection leaves the existing parameters
                // unchanged.
                if (dialogResult != DialogResult.OK)
                    return;
                if (list == null || list.Count == 0)
                    return;
                plotParameter.Parameters.Clear();
                string text = string.Empty;
                // Names are joined with "+": picks named A and B give "A+B", which becomes both
                // the parameter text and its label.
                foreach (IParameter p in list)
                {
                    if (string.IsNullOrWhiteSpace(text))
                        text = p.Name;
                    else
                        text = text + "+" + p.Name;
                    plotParameter.Parameters.Add(p);
                }
                UpdateParameterAxis(plotParameter, text);
                plotParameter.Parameter = text;
                plotParameter.Label = text;
                // The pair's earlier validation errors are cleared because this side now has
                // parameters.
                stiffParameter.ClearErrors();
                gridParameters.Refresh();
                FireParametersChangedEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
