/*
 * A wizard step in which the user chooses measurement parameters for an event plan: a group combo
 * filters the list of available parameters, and the chosen ones appear in a grid with a group row
 * per parameter group and its parameters as child rows, per selected station. The control only
 * relays clicks and selections. Every data change goes through the presenter, which reads and
 * writes the bound collections through the view interface properties. The presenter is created in
 * OnLoad, so UpdateView, PerformValidation and the handlers depend on load having happened first.
 * Handler exceptions are logged and shown rather than propagated.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class SamplePlanParametersView : WizardUserControl, ISamplePlanParametersView
    {
        #region Member

        /// <summary>
        /// Null until OnLoad runs. UpdateView has no try block, so calling it before load throws a
        /// NullReferenceException to the caller.
        /// </summary>
        private SamplePlanParametersViewPresenter _presenter = null;

        #endregion Member

        #region Construction

        public SamplePlanParametersView()
        {
            InitializeComponent();
        }

        #endregion Construction

        #region Method

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // View is assigned in the initializer, so the presenter already holds this view
                // when OnViewReady runs.
                _presenter = new SamplePlanParametersViewPresenter { View = this };
                _presenter.OnViewReady();
                // base.OnLoad, which raises Load, runs only after the presenter is ready. If
                // OnViewReady throws, it is skipped and the error is shown instead.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Method

        #region Properties

        /// <summary>
        /// The step title is the label text, which is set through the resources in
        /// InitializeComponent.
        /// </summary>
        public override string Title => this.labelStep.Text;

        /// <summary>
        /// Returns -1 when no station is selected.
        /// </summary>
        public int StationSelectedIndex
        {
            get => comboBoxStations.SelectedIndex;
        }

        public override void UpdateView()
        {
            // The event plan is handed over by earlier wizard steps through the shared Parameters
            // dictionary. A value that is not an EventPlanModel gives the presenter null.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;

            // When the user comes back with the Back button, the presenter is not refreshed, so
            // the selections made earlier stay as they were.
            if (!IsBackButtonClicked)
            {
                _presenter.UpdateView();
                // Mono selects no station in a combo bound while its list was empty.
                if (comboBoxStations.SelectedIndex < 0 && comboBoxStations.Items.Count > 0)
                    comboBoxStations.SelectedIndex = 0;
                // Focus goes to the available list so keyboard selection can start right away.
                listBoxAllParameter.Focus();
            }

            // Runs whether or not the Back button was used.
            base.UpdateView();
        }

        public override bool PerformValidation()
        {
            return _presenter.PerformValidation();
        }

        #endregion Properties

        #region ISamplePlanParametersView

        /// <summary>
        /// The getter returns null unless the combo is bound to a
        /// BindingList&lt;EventPlanStation&gt;.
        /// </summary>
        public BindingList<EventPlanStation> Stations
        {
            get => comboBoxStations.DataSource as BindingList<EventPlanStation>;
            set => comboBoxStations.DataSource = value;

        }

        /// <summary>
        /// Null when nothing is selected or when the selected value is not a ParameterGroup.
        /// </summary>
        public ParameterGroup SelectedParameterGroup
        {
            get => comboBoxGroups.SelectedValue as ParameterGroup;
        }

        public BindingList<ParameterGroup> SelectedParametersCollection
        {
            get => ultraGridSelectedParameters.DataSource as BindingList<ParameterGroup>;
            set => ultraGridSelectedParameters.DataSource = value;
        }

        public List<ParameterGroup> ParameterGroupCollection
        {
            get => comboBoxGroups.DataSource as List<ParameterGroup>;
            set => comboBoxGroups.DataSource = value;
        }

        /// <summary>
        /// The getter returns null unless the list is bound to a BindingList&lt;IParameter&gt;.
        /// </summary>
        public BindingList<IParameter> ParameterCollection
        {
            get => listBoxAllParameter.DataSource as BindingList<IParameter>;

            set
            {
                // DisplayMember is set before the DataSource, so the list shows each parameter's
                // Name as soon as binding happens.
                listBoxAllParameter.DisplayMember = "Name";
                listBoxAllParameter.DataSource = value;
            }
        }

        /// <summary>
        /// Fills Items directly. A WinForms ListBox rejects changes to Items while a DataSource is
        /// set, so this only works when the list is unbound.
        /// </summary>
        public void PopulateAllParameters(string[] parameters)
        {
            listBoxAllParameter.Items.Clear();
            listBoxAllParameter.Items.AddRange(parameters);
            listBoxAllParameter.DisplayMember = "Name";
        }

        #endregion ISamplePlanParametersView

        #region Control Events

        private void ListBoxAllParameter_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A double-click reuses the add-selected logic, so it adds every currently
                // selected item.
                ButtonAddSelected_Click(sender, e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddSelected_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // SelectedIndex is -1 when nothing is selected. The return inside try still lets
                // finally reset the cursor.
                if (listBoxAllParameter.SelectedIndex < 0)
                {
                    return;
                }

                foreach (IParameter iParameter in listBoxAllParameter.SelectedItems)
                {
                    _presenter.AddSelectedParameter(iParameter);
                    listBoxAllParameter.Focus();
                }

                // Moves the selection to the item after the last selected one, so repeated clicks
                // walk down the list. Example with items 0..9 and items 2 and 5 selected:
                // SelectedIndex is 2, which is below 9, so idx is 5, the selection is cleared and
                // item 6 is selected. If the lowest selected index is 9, the selection is left as
                // it is.
                if (this.listBoxAllParameter.SelectedIndex < listBoxAllParameter.Items.Count -1)
                {
                    var idx = listBoxAllParameter.SelectedIndices[listBoxAllParameter.SelectedIndices.Count - 1];
                    int nextSelectedIndex = idx + 1;
                    // The selection is cleared first because the list allows multiple selection.
                    // Otherwise the old items would stay selected next to the new one.
                    this.listBoxAllParameter.SelectedItems.Clear();

                    // With idx at the last item, idx + 1 fails this check, so the list is left
                    // with nothing selected.
                    if (nextSelectedIndex >= 0 && nextSelectedIndex < listBoxAllParameter.Items.Count)
                    {
                        try
                        {
                            this.listBoxAllParameter.SelectedIndex = idx + 1;
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            //An ArgumentOutOfRangeException is thrown if SelectedIndex is not between -1 and
                            //the number of Item objects in the ListBox minus 1.

                            //it is just tiny impact, never going to happen,
                                    //ignore it
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ButtonAddAll_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // Adding all does not depend on the selection. With an empty list nothing is
                // added.
                if (listBoxAllParameter.Items.Count <= 0)
                {
                    return;
                }

                // Every item is cast to IParameter and handed to the presenter in list order.
                foreach (IParameter param in listBoxAllParameter.Items)
                {
                    _presenter.AddSelectedParameter(param);
                    listBoxAllParameter.Focus();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // Removal works on the selected grid rows, not on the available list. With no
                // selected rows, nothing happens.
                if (ultraGridSelectedParameters.Selected.Rows.Count <= 0)
                {
                    return;
                }

                var paramList = new List<IParameter>();
                var paramGroupList = new List<ParameterGroup>();

                // Selected rows may be group rows or parameter rows. Each parameter row is
                // expected to have a parent row bound to a ParameterGroup.
                foreach (UltraGridRow row in ultraGridSelectedParameters.Selected.Rows)
                {
                    if (row.ListObject is IParameter)
                    {
                        // To solve conflict between categories that have parameters with the same name like Filtered Conc and DIRT mg/g
                        (row.ListObject as IParameter).Tag = (row.ParentRow.ListObject as ParameterGroup).Id;
                        paramList.Add(row.ListObject as IParameter);
                    }
                    else if (row.ListObject is ParameterGroup)
                    {
                        paramGroupList.Add(row.ListObject as ParameterGroup);
                    }
                }

                // Whole groups are removed first, by Id. Then single parameters are removed by the
                // group Id stored in their Tag plus the parameter itself.
                foreach (var paramGroup in paramGroupList)
                {
                    _presenter.RemoveSelectedParameter(paramGroup.Id);
                }

                foreach (var param in paramList)
                {
                    // Convert.ToInt16 throws an OverflowException for a group Id outside the Int16
                    // range. The outer catch reports it.
                    _presenter.RemoveSelectedParameter(Convert.ToInt16(param.Tag), param);
                }

                // A group whose parameters were all removed would remain as an empty row. Such
                // groups are marked as selected so the delete below removes them as well.
                foreach (UltraGridRow row in ultraGridSelectedParameters.Rows)
                {
                    if (row.ListObject is ParameterGroup && (row.ListObject as ParameterGroup).ParameterCollection.Count <= 0)
                    {
                        row.Selected = true;
                    }
                }

                // Passing false deletes the rows without a confirmation prompt.
                ultraGridSelectedParameters.DeleteSelectedRows(false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ButtonRemoveAllSelected_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // All removal logic is left to the presenter.
                _presenter.RemoveAllSelectedParameter();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ComboBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Loading is skipped while the combo has no items or no selection, for example
                // while it is being bound.
                if (comboBoxGroups.Items.Count > 0 && comboBoxGroups.SelectedIndex >= 0)
                {
                    _presenter.LoadSelectedParameterGroupData();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ExpendAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing true expands child bands recursively, so every group shows its
                // parameters.
                this.ultraGridSelectedParameters.Rows.ExpandAll(true);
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
                this.ultraGridSelectedParameters.Rows.CollapseAll(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // The grid is made read-only and row-selecting: no add, delete or edit, and a
                // click selects the whole row, which the remove buttons rely on.
                e.Layout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
                e.Layout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
                e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.RowConnectorStyle = RowConnectorStyle.Dash;

                // Rows are expanded on each layout initialization, so parameters show under their
                // groups after binding.
                ultraGridSelectedParameters.Rows.ExpandAll(true);

                // Headers are hidden in every band. A column is shown only when the presenter
                // reports its key as visible.
                foreach (var bd in e.Layout.Bands)
                {
                    bd.ColHeadersVisible = false;
                    foreach (var col in bd.Columns)
                    {
                        col.Hidden = !_presenter.IsVisibleColumn(col.Key);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An index of -1 means no station is selected, so there is nothing to update.
                if (comboBoxStations.SelectedIndex == -1)
                {
                    return;
                }

                _presenter.UpdateViewWithSelectedStation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }



        #endregion Control Events

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional call covers a control disposed before OnLoad created the
                // presenter.
                _presenter?.Dispose();

                if (components != null)
                {
                    // components holds the context menu and the tooltip created in
                    // InitializeComponent.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
