/*
 * Shows the event plan's stations in a hierarchical grid, where the user marks which additional
 * data and QAQC samples are collected, as one step of a wizard. OnLoad creates the presenter and
 * wires it to this view. UpdateView, which relies on that presenter, then takes the plan from
 * Parameters, binds the grid and formats it using the band and column names the presenter
 * supplies. Cell edits are committed at once. Changing a station's collected flag copies the value
 * down to that station's child rows. PerformValidation defers to the presenter and shows any
 * message it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

using Resources = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources;
namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class QAQCCollectionCheck : WizardUserControl, IQAQCCollectionCheck
    {
        /// <summary>
        /// Null until OnLoad runs and disposed by the designer's Dispose, so any member that
        /// reaches it before load throws.
        /// </summary>
        private QAQCCollectionCheckPresenter _presenter;

        public QAQCCollectionCheck()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // must be at the top
                _presenter = new QAQCCollectionCheckPresenter();
                _presenter.View = this;
                _presenter.OnViewReady();
                // base.OnLoad runs only after the presenter is set up; if that setup throws,
                // base.OnLoad is skipped and only the error is shown.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override string Title
        {
            // The title comes from the step label, whose text is set from the form's resources.
            get { return labelSteps.Text; }
        }

        public override void UpdateView()
        {
            // Parameters must hold "EventPlan". A missing key throws here, and this method has no
            // catch, so the error reaches the caller. A non-EventPlanModel value becomes null and
            // fails on the next line.
            _presenter.EventPlanModel = Parameters["EventPlan"] as EventPlanModel;
            // The grid's bands come from the bound stations list, so FormatGrid must run after
            // this binding.
            ultraGridSampleSchedule.DataSource = _presenter.EventPlanModel.StationsWithoutApplyToAllStations;
            FormatGrid();
            base.UpdateView();
        }

        public override bool PerformValidation()
        {
            string errorMessage = "";
            // Validity and message are separate: a message is shown even when the result is valid,
            // and a blank message shows nothing.
            bool valid = _presenter.PerformValidation(out errorMessage);

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Common.Messaging.ShowInformationMessage(errorMessage);
            }

            return valid;
        }

        private void ultraGridSampleSchedule_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, Resources.GridInitailizedLayoutError);
            }
        }

        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ultraGridSampleSchedule.Rows.CollapseAll(true);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ultraGridSampleSchedule.Rows.ExpandAll(true);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ultraGridSampleSchedule_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Only band 0, the station rows, cascades. Edits made in child rows stay local,
                // because their band index is not 0.
                if (e.Cell.Band.Index == 0 && e.Cell.Column.Key.Equals(_presenter.AdditionalDataIsCollectedColumnName))
                {
                    foreach (UltraGridChildBand childBand in e.Cell.Row.ChildBands)
                    {
                        // The parameters band is skipped. Child bands whose key matches neither
                        // name below fall through both branches and are left unchanged.
                        if (!childBand.Key.Equals(_presenter.ParametersBandName))
                        {
                            foreach (var row in childBand.Rows)
                            {
                                // For example, setting a station's flag to true sets the same flag
                                // on each of its additional-data rows and the QAQC collected flag
                                // on each of its QAQC rows.
                                if (childBand.Key.Equals(_presenter.AdditionalDataBandName))
                                {
                                    row.Cells[_presenter.AdditionalDataIsCollectedColumnName].Value = e.Cell.Value;
                                }
                                else if (childBand.Key.Equals(_presenter.QAQCsBandName))
                                {
                                    row.Cells[_presenter.QAQCIsCollectedColumnName].Value = e.Cell.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ultraGridSampleSchedule_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                // Pushes the pending edit into the data source on every change, so checkbox clicks
                // take effect without the user first leaving the cell.
                ultraGridSampleSchedule.UpdateData();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only top-level station rows are visited, and both flags are set to the checkbox
                // state, so unchecking clears them all.
                foreach (var stationRow in ultraGridSampleSchedule.Rows)
                {
                    stationRow.Cells[_presenter.AdditionalDataIsCollectedColumnName].Value = checkBoxSelectAll.Checked;
                    stationRow.Cells[_presenter.QAQCIsCollectedColumnName].Value = checkBoxSelectAll.Checked;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void FormatGrid()
        {
            // With no data or no bands nothing is formatted; this includes the parameters band,
            // which then stays visible.
            if (ultraGridSampleSchedule.DataSource == null || ultraGridSampleSchedule.DisplayLayout.Bands.Count <= 0)
            {
                return;
            }

            foreach (var band in ultraGridSampleSchedule.DisplayLayout.Bands)
            {
                band.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            }

            foreach (var column in ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns)
            {
                string updatedName = column.Key;

                // The presenter decides whether the column is hidden and supplies the header
                // caption through the out parameter.
                column.Hidden = _presenter.HideStationColumn(column.Key, out updatedName);
                column.Header.Caption = updatedName;

                // The name test ignores case, while the comment test below is case-sensitive.
                if (column.Key.Equals(_presenter.StationNameColumnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    column.CellActivation = Activation.NoEdit;
                }

                if (column.Key.Equals(_presenter.StationCommentColumnName))
                {
                    column.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
                }
            }

            // The QAQC and additional-data bands are optional, so each is formatted only if it
            // exists.
            if (ultraGridSampleSchedule.DisplayLayout.Bands.Exists(_presenter.QAQCsBandName))
            {
                foreach (var column in ultraGridSampleSchedule.DisplayLayout.Bands[_presenter.QAQCsBandName].Columns)
                {
                    string updatedName = column.Key;

                    column.Hidden = _presenter.HideQaqcColumn(column.Key, out updatedName);
                    column.Header.Caption = updatedName;

                    if (column.Key.Equals(_presenter.QAQCSampleTypeColumnName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.CellActivation = Activation.NoEdit;
                    }

                    if (column.Key.Equals(_presenter.QAQCClosureCommentColumnName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
                    }
                }
            }

            if (ultraGridSampleSchedule.DisplayLayout.Bands.Exists(_presenter.AdditionalDataBandName))
            {
                // Inside this band the three named columns must all exist. A missing key throws,
                // and because FormatGrid has no catch, the error reaches UpdateView's caller.
                ultraGridSampleSchedule.DisplayLayout.Bands[_presenter.AdditionalDataBandName].Columns[_presenter.AdditionalDataTableColumnName].CellActivation = Activation.NoEdit;
                ultraGridSampleSchedule.DisplayLayout.Bands[_presenter.AdditionalDataBandName].Columns[_presenter.AdditionalDataIsCollectedColumnName].Header.Caption = Resources.GridColumnIsSampled;
                ultraGridSampleSchedule.DisplayLayout.Bands[_presenter.AdditionalDataBandName].Columns[_presenter.AdditionalDataCommentColumnName].Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            }

            // Unlike the other child bands, the parameters band is looked up without an Exists
            // check, so it must be present whenever data is bound.
            ultraGridSampleSchedule.DisplayLayout.Bands[_presenter.ParametersBandName].Hidden = true;

            // Expands every level on each update so that station child rows are visible straight
            // away.
            ultraGridSampleSchedule.Rows.ExpandAll(true);
        }

    }
}
