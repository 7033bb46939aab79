/*
 * A wizard step where the user picks a field, sees that field's list values as parameters in the
 * left grid, and moves them into the right grid of parameter groups, with a station chosen in the
 * combo box. The view only holds controls and forwards every action to a presenter created in
 * OnLoad. The presenter fills the combo and the right grid through the Stations and
 * SelectedParametersCollection properties. OnLoad must run before UpdateView, PerformValidation or
 * any handler, because they all use the presenter. UpdateView passes the wizard's event plan to
 * the presenter before asking it to refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class SamplePlanFieldParametersView : WizardUserControl, ISamplePlanFieldParametersView
    {
        /// <summary>
        /// Created in OnLoad rather than the constructor, so it is null until the control loads;
        /// disposed by the designer's Dispose override.
        /// </summary>
        private SamplePlanFieldParametersViewPresenter _presenter;

        #region Properties

        /// <summary>
        /// Describes the field whose values fill the left grid; LoadParameters replaces it with
        /// that field's alias and id, starting from an empty group.
        /// </summary>
        public ParameterGroup SelectedParameterGroup { get; set; } = new ParameterGroup();

        #endregion

        #region Constructors

        public SamplePlanFieldParametersView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Override methods and properties

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // View is assigned before OnViewReady so the presenter can reach the controls from
                // that call.
                _presenter = new SamplePlanFieldParametersViewPresenter { View = this };
                _presenter.OnViewReady();
                base.OnLoad(e);
                // Preloads a default field; if the lookup yields null, LoadParameters returns and
                // the left grid stays empty.
                this.LoadParameters(BaseServices.TemplateService.GetFieldByName("parameter_result", "chemical_name"));
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        public override string Title => labelStep.Text;

        /// <summary>
        /// -1 while no station is selected.
        /// </summary>
        public int StationSelectedIndex => comboBoxStations.SelectedIndex;

        #endregion

        #region Base class methods

        public override void UpdateView()
        {
            // Reread on every visit; the as-cast gives null if the wizard entry is missing or of
            // another type.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;

            // Returning via Back skips the presenter refresh, so the current selections are kept
            // and only the base update runs.
            if (!this.IsBackButtonClicked)
            {
                _presenter.UpdateView();
                // Mono selects no station in a combo bound while its list was empty.
                if (comboBoxStations.SelectedIndex < 0 && comboBoxStations.Items.Count > 0)
                    comboBoxStations.SelectedIndex = 0;
                ultraGridParameters.Focus();
            }
            base.UpdateView();
        }

        public override bool PerformValidation()
        {
            return _presenter.PerformValidation();
        }

        #endregion

        /// <summary>
        /// The getter yields null when the combo is bound to anything other than a BindingList of
        /// stations.
        /// </summary>
        public BindingList<EventPlanStation> Stations
        {
            get
            {
                return comboBoxStations.DataSource as BindingList<EventPlanStation>;
            }
            set => comboBoxStations.DataSource = value;
        }

        /// <summary>
        /// Like Stations, this yields null unless the right grid is bound to a BindingList of
        /// groups.
        /// </summary>
        public BindingList<ParameterGroup> SelectedParametersCollection
        {
            get
            {
                return ultraGridSelectedParameters.DataSource as BindingList<ParameterGroup>;
            }
            set => ultraGridSelectedParameters.DataSource = value;
        }

        #region Private methods

        /// <summary>
        /// A double-click acts like the add button; the add handler ignores its sender and event
        /// arguments.
        /// </summary>
        private void UltraGridParameters_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            try
            {
                this.ButtonAddSelected_Click(sender, e);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonAddSelected_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (ultraGridParameters.Selected.Rows.Count == 0)
                {
                    return;
                }

                // Tracks the highest selected index so that selection can move to the row after
                // it; e.g. with rows 2 and 5 selected, row 6 is selected next, but if the grid has
                // only 6 rows nothing is selected.
                int maxIndex = 0;
                foreach (UltraGridRow selectedRow in ultraGridParameters.Selected.Rows)
                {
                    maxIndex = Math.Max(maxIndex, selectedRow.Index);
                    var newObject = selectedRow.ListObject as IParameter;
                    _presenter.AddSelectedParameter(newObject);
                    ultraGridParameters.Focus();
                }
                int nextIndex = maxIndex + 1;

                // Cleared first so only the following row ends up selected.
                ultraGridParameters.Selected.Rows.Clear();
                if (nextIndex >= 0 && nextIndex < ultraGridParameters.Rows.Count)
                {
                    try
                    {
                        ultraGridParameters.Rows[nextIndex].Selected = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Ignore exception
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonAddAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Adds every row of the left grid, whether or not it is selected.
                foreach (UltraGridRow selectedRow in ultraGridParameters.Rows)
                {
                    var newObject = selectedRow.ListObject as IParameter;
                    _presenter.AddSelectedParameter(newObject);
                    ultraGridParameters.Focus();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (ultraGridSelectedParameters.Selected.Rows.Count <= 0)
                {
                    return;
                }

                // Selections are gathered into lists before any removal, so the presenter does not
                // change the grid while its selected rows are still being enumerated.
                var list = new List<IParameter>();
                var listGroup = new List<ParameterGroup>();
                foreach (UltraGridRow selectedRow in ultraGridSelectedParameters.Selected.Rows)
                {
                    // Parameter rows are children of a group row; the parent's Id is stored in the
                    // parameter's Tag so the removal below knows which group to take it from.
                    if (selectedRow.ListObject is IParameter)
                    {
                        (selectedRow.ListObject as IParameter).Tag = (selectedRow.ParentRow.ListObject as ParameterGroup).Id;
                        list.Add(selectedRow.ListObject as IParameter);
                    }
                    else if (selectedRow.ListObject is ParameterGroup)
                    {
                        listGroup.Add(selectedRow.ListObject as ParameterGroup);
                    }
                }

                // Whole groups are removed by Id first, then single parameters by their group Id.
                // Convert.ToInt16 throws an OverflowException for an Id above 32767, which lands
                // in the catch below.
                foreach (var parameterGroup in listGroup)
                {
                    _presenter.RemoveSelectedParameter(parameterGroup.Id);
                }

                foreach (var iParameter in list)
                {
                    _presenter.RemoveSelectedParameter(Convert.ToInt16(iParameter.Tag), iParameter);
                }

                // Groups left with no parameters are selected here, then deleted from the grid;
                // false suppresses the delete confirmation prompt.
                foreach (UltraGridRow selectedRow in ultraGridSelectedParameters.Rows)
                {
                    if (selectedRow.ListObject is ParameterGroup && (selectedRow.ListObject as ParameterGroup).ParameterCollection.Count <= 0)
                    {
                        selectedRow.Selected = true;
                    }
                }

                ultraGridSelectedParameters.DeleteSelectedRows(false);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clearing the right grid is left entirely to the presenter.
        /// </summary>
        private void ButtonRemoveAllSelected_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                _presenter.RemoveAllSelectedParameter();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// true makes the expansion recurse into child rows as well.
        /// </summary>
        private void ExpendAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ultraGridSelectedParameters.Rows.ExpandAll(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CollapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ultraGridSelectedParameters.Rows.CollapseAll(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Bound only to the right grid. It makes the grid read-only with whole-row selection and
        /// hides headers in every band. Each column is shown only if the presenter lists its key as
        /// visible.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.AllowColSizing = AllowColSizing.Free;
                e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = DefaultableBoolean.False;
                e.Layout.Override.AllowUpdate = DefaultableBoolean.False;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = RowSizing.Fixed;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.RowConnectorStyle = RowConnectorStyle.None;
                
                // Runs whenever the layout initializes, so newly bound groups open with their
                // parameters showing.
                ultraGridSelectedParameters.Rows.ExpandAll(true);

                foreach (UltraGridBand band in e.Layout.Bands)
                {
                    band.ColHeadersVisible = false;

                    foreach (UltraGridColumn column in band.Columns)
                    {
                        column.Hidden = !_presenter.IsVisibleColumn(column.Key);
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Index -1 occurs while the combo has no selection, for example when its list is empty or
        /// rebound; the presenter is not asked to refresh then.
        /// </summary>
        private void ComboBoxStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxStations.SelectedIndex == -1)
                {
                    return;
                }

                _presenter.UpdateViewWithSelectedStation();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonFieldSelector_Click(object sender, EventArgs e)
        {
            try
            {
                // Both field buttons share this handler; cancelling the dialog leaves the current
                // field and grid unchanged.
                using (var form = new SelectTemplateObjectForm(SelectTemplateObjectForm.TemplateSelectionMode.Field))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    this.LoadParameters(form.SelectedField);
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Rebuilds the left grid from the values of the field's list; a null field leaves
        /// everything as it was.
        /// </summary>
        private void LoadParameters(Field field)
        {
            if (field == null)
            {
                return;
            }

            labelSelectedField.Text = field.Alias;
            this.SelectedParameterGroup = new ParameterGroup() { GroupName = field.Alias, Id = field.Id };
            // The grid is unbound before the new list is built.
            ultraGridParameters.DataSource = null;

            // Each list row supplies an Id and a Value. Tag is set to the field's Id, so every
            // parameter carries the group it will be added under.
            DataTable parameters = BaseServices.Lists.GetListData(field.ListId, false);
            List<IParameter> list = new List<IParameter>();

            foreach (DataRow row in parameters.Rows)
            {
                var param = new FakeParameter
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Name = row["Value"].ToString(),
                    Tag = this.SelectedParameterGroup.Id
                };

                list.Add(param);
            }

            // Limits the grid to a single band, so the parameter list shows no child rows.
            ultraGridParameters.DisplayLayout.MaxBandDepth = 1;
            ultraGridParameters.DataSource = list;

            // Only the Name column stays visible; ActivateOnly lets its cells take focus without
            // being edited, and clicks select the whole row.
            foreach (var column in ultraGridParameters.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key.Equals("Name"))
                {
                    column.CellActivation = Activation.ActivateOnly;
                    column.CellClickAction = CellClickAction.RowSelect;
                }
                else
                {
                    column.Hidden = true;
                }
            }
        }

        /// <summary>
        /// Left-grid layout: the last column fills the spare width and scrolling stops at the last
        /// row.
        /// </summary>
        private void UltraGridParameters_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion
    }
}
