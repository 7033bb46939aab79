/*
 * Hosts the editor for water quality standards: a combo box picks a standard, a property grid
 * edits its fields, and a grid edits its parameter rows, while a presenter owns the data and save
 * state. Each edit marks the presenter's NeedsSave flag and calls UpdateControls(false), which
 * refreshes the Save button without rebuilding the combo. Actions that leave or reload the current
 * data (New, Import, Refresh, closing, opening the combo) first run AskUserToCommitChangesIfAny
 * and stop on Cancel. A grid Parameter_Id cell is set through a picker dialog, because every
 * in-cell dropdown is cancelled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.SampleModule
{
    public partial class WaterQualityStandardsView : UserControl, IWaterQualityStandardsView, ICanCloseView
    {

        #region Private Members

        /// <summary>
        /// Created in the constructor with View set to this control, used by every handler for data
        /// and dirty state, and disposed in Dispose.
        /// </summary>
        private WaterQualityStandardsPresenter m_presenter;

        #endregion

        public bool CanCloseView()
        {
            // Any exception while asking about changes is shown and blocks the close, so an
            // unexpected error cannot lose edits.
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return false;
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns None when there is nothing to save, Cancel when the grid holds invalid data or
        /// the user cancels, or Yes/No after saving or rejecting; callers go on for anything but
        /// Cancel.
        /// </summary>
        public DialogResult AskUserToCommitChangesIfAny()
        {
            try
            {
                // See if there are any unsaved changes
                // - HasChanges will also throw an exception
                //   if the data has invalid entries
                if (!m_presenter.HasChanges(dataManagementGridParameters.UltraGrid))
                    return DialogResult.None;
            }
            catch (InvalidGridDataException)
            {
                // Invalid entries cannot be saved or silently dropped, so the caller is told to
                // stop.
                return DialogResult.Cancel;
            }

            // The user may want to discard their changes
            var result = Common.Messaging.ShowYesNoCancelMessage(SampleModule.Properties.Resources.MsgAksUserToSave, false);
            if (result == DialogResult.Yes)
            {
                SaveChanges();
            }
            else if (result == DialogResult.No)
            {
                // Answering No discards the edits, so a later HasChanges check sees a clean grid.
                RejectGridChanges();
            }

            return result;
        }

        private void RejectGridChanges()
        {
            // Reverts the presenter's data first, then lets the grid refresh its display, then
            // UpdateControls(false) reads the new NeedsSave for the Save button.
            m_presenter.RejectChanges();
            dataManagementGridParameters.UpdateGuiAfterSave();
            UpdateControls(false);
        }

        private void SaveChanges()
        {
            // The problems panel is hidden before saving so errors from an earlier import are not
            // shown against the saved data.
            problemsPanel.ClearProblems();
            problemsPanel.Visible = false;
            ///Force the grid to examine the value of the active cell - 
            ///if it has been changed but not committed - it will be saved to the data model.
            dataManagementGridParameters.UltraGrid.UpdateData();
            m_presenter.SaveChanges();
            dataManagementGridParameters.UpdateGuiAfterSave();
            // UpdateControls(false) leaves the combo list alone and only re-enables the toolbars
            // and sets Save from NeedsSave.
            UpdateControls(false);
        }

        public void AddNewRow()
        {
            // Adds a row to the first band of the grid with Id -1, linked to the current standard
            // through Standard_Id, and both standard limits set to 0.
            UltraGridRow newRow = dataManagementGridParameters.UltraGrid.DisplayLayout.Bands[0].AddNew();
            newRow.Cells["Id"].Value = -1;
            newRow.Cells["Standard_Id"].Value = m_presenter.CurrentStandard.Id;
            newRow.Cells["StandardLowerLimit"].Value = 0;
            newRow.Cells["StandardUpperLimit"].Value = 0;
        }

        private void ToolStripButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() != DialogResult.Cancel)
                {
                    // The name is required and limited to letters and digits by the input box
                    // before the presenter creates the standard.
                    using (var dlg = new InputBox( SampleModule.Properties.Resources.NewWaterQualityStandard, SampleModule.Properties.Resources.Name))
                    {
                        dlg.ValueRequired = true;
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        dlg.AcceptLetterOrDigitOnly = true;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            var newStandard = m_presenter.CreateNewStandard(dlg.Value);
                            // Rebuilds the combo from the presenter's standards and selects the
                            // new one by its Id, which loads it into the grid.
                            UpdateControls(newStandard.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripComboBoxStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Unsaved edits (the save prompt was cancelled) keep the current standard: a pick
                // goes back to it and the grid keeps the edits.
                if (toolStripComboBoxStandard.SelectedItem is ComboBoxItem<IWaterQualityStandard> && m_presenter.HasChanges(dataManagementGridParameters.UltraGrid))
                {
                    toolStripComboBoxStandard.SelectedIndex = m_presenter.Standards.IndexOf(m_presenter.CurrentStandard);
                    return;
                }

                problemsPanel.ClearProblems();
                problemsPanel.Visible = false;

                // Only real standard entries raise SelectedStandardChanged; the grid below is then
                // loaded from the presenter's CurrentStandard.
                if (toolStripComboBoxStandard.SelectedItem is ComboBoxItem<IWaterQualityStandard> item)
                {
                    SelectedStandardChanged.Invoke(item.Value);
                }

                propertyGridStandard.SelectedObject = m_presenter.CurrentStandard;
                // The combo shows ShortName (see UpdateControls), so the tooltip gives the full
                // Name; the null-conditional covers the case where no standard is current.
                toolStripComboBoxStandard.ToolTipText = m_presenter.CurrentStandard?.Name;
                dataManagementGridParameters.UltraGrid.DataSource = m_presenter.StandardParameters;
                // The formatter runs before the column setup below, so the visibility, order,
                // captions and editability set here are applied after its layout.
                UltraGridFormatter.Format(dataManagementGridParameters.UltraGrid, m_presenter.StandardParameters, m_presenter.WaterQualityStandardItemTable);

                // Id and Standard_Id stay hidden because they are the row's own key and the link
                // to the current standard; the user sees parameter, limits, unit, mapped parameter
                // and effective limits.
                var band = dataManagementGridParameters.UltraGrid.DisplayLayout.Bands[0];
                band.Columns["Id"].Hidden = true;
                band.Columns["EffectiveLowerLimit"].Hidden = false;
                band.Columns["StandardLowerLimit"].Hidden = false;
                band.Columns["Standard_Id"].Hidden = true;
                band.Columns["Parameter_Id"].Hidden = false;
                band.Columns["StandardUpperLimit"].Hidden = false;
                band.Columns["EffectiveUpperLimit"].Hidden = false;
                band.Columns["StandardParameter"].Hidden = false;
                band.Columns["StandardUnit"].Hidden = false;

                // Positions 0 to 6 put the standard's own columns first and the mapped program
                // parameter with its effective limits after them.
                band.Columns[("StandardParameter")].Header.VisiblePosition = 0;
                band.Columns["StandardLowerLimit"].Header.VisiblePosition = 1;
                band.Columns["StandardUpperLimit"].Header.VisiblePosition = 2;
                band.Columns["StandardUnit"].Header.VisiblePosition = 3;
                band.Columns["Parameter_Id"].Header.VisiblePosition = 4;
                band.Columns["EffectiveLowerLimit"].Header.VisiblePosition = 5;
                band.Columns["EffectiveUpperLimit"].Header.VisiblePosition = 6;

                band.Columns["StandardLowerLimit"].Header.Caption = SampleModule.Properties.Resources.StandardLow;
                band.Columns["StandardLowerLimit"].CellActivation = Activation.AllowEdit;
                band.Columns["StandardUpperLimit"].Header.Caption = SampleModule.Properties.Resources.StandardHigh;
                band.Columns["StandardUpperLimit"].CellActivation = Activation.AllowEdit;
                band.Columns["StandardParameter"].Header.Caption = SampleModule.Properties.Resources.StandardParameter;
                band.Columns["StandardParameter"].CellActivation = Activation.AllowEdit;
                // The caption for the mapped parameter column is built from a resource format
                // string and the current product's short name.
                band.Columns["Parameter_Id"].Header.Caption = string.Format(SampleModule.Properties.Resources.StandardProgramParameter, Product.CurrentProduct.ShortName);
                band.Columns["EffectiveUpperLimit"].Header.Caption = SampleModule.Properties.Resources.EffectiveUpperLimit;
                band.Columns["EffectiveLowerLimit"].Header.Caption = SampleModule.Properties.Resources.EffectiveLowerLimit;
                band.Columns["StandardUnit"].Header.Caption = SampleModule.Properties.Resources.Unit;
                band.Columns["StandardUnit"].CellActivation = Activation.AllowEdit;
                // unitshortname gets the same Unit caption but no visible position, so the
                // formatter's placement is kept.
                band.Columns["unitshortname"].Header.Caption = SampleModule.Properties.Resources.Unit;
                band.Columns["unitshortname"].CellActivation = Activation.AllowEdit;
            }
            catch (System.Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void WaterQualityStandardsView_Load(object sender, EventArgs e)
        {
            try
            {
                // The combo is filled from the presenter's standards and its first entry selected
                // before the presenter is told the view is ready.
                UpdateControls();
                m_presenter.OnViewReady();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Name is null-conditional so the confirmation still shows if no standard is
                // current.
                if (Common.Messaging.ShowYesNoMessage(string.Format(SampleModule.Properties.Resources.ConfirmDeleteStandard, m_presenter.CurrentStandard?.Name), false) == DialogResult.Yes)
                {
                    m_presenter.DeleteStandard(m_presenter.CurrentStandard);
                    // The plain overload rebuilds the list with no id to select, so the first
                    // remaining standard is shown; with none left, only New and Import stay
                    // enabled.
                    UpdateControls();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                problemsPanel.ClearProblems();
                problemsPanel.Visible = false;

                // Pending edits are settled before an import replaces what the grid shows.
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return;
                }

                using (var dlg = new Views.Standards.ImportStandardDialog())
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    Cursor = Cursors.WaitCursor;
                    // On success the grid shows a save warning, since imported data is not stored
                    // until Save; on failure with errors they go to the problems panel, and a
                    // failure with no errors shows nothing.
                    if (m_presenter.ImportStandard(dlg.WaterQualityStandardName, dlg.WaterQualityStandardDataSource, out var errors))
                    {
                        dataManagementGridParameters.ShowSaveWarning();
                        UpdateControls(false);
                        AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.WaterQualityStandards, "Import", null);
                    }
                    else if (errors?.Count > 0)
                    {
                        problemsPanel.Visible = true;
                        problemsPanel.AddErrors(errors);
                    }
                }

            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Runs on every exit, including the early returns before the wait cursor was set.
                Cursor = Cursors.Default;
            }
        }

        private void ToolStripButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.AddNewStandardItem();
                // Refreshes toolbar state so the Save button follows the presenter's NeedsSave
                // after the new item.
                UpdateControls(false);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                dataManagementGridParameters.UltraGrid.DeleteSelectedRows();
                // The grid deletes rows directly, so the presenter is told here that there is
                // something to save.
                m_presenter.NeedsSave = true;
                UpdateControls(false);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveChanges();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PropertyGridStandard_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                // Property grid edits change the standard object itself, so only the dirty flag
                // and the Save button need updating.
                m_presenter.NeedsSave = true;
                UpdateControls(false);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGridParameters_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Fires after a grid cell value is committed, including the values set by the
                // parameter picker below.
                m_presenter.NeedsSave = true;
                UpdateControls(false);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (AskUserToCommitChangesIfAny() != DialogResult.Cancel)
                {
                    // Rebuilding the combo with the current standard's Id reselects it, which
                    // reloads the property grid and parameter grid through the
                    // SelectedIndexChanged handler.
                    UpdateControls(m_presenter.CurrentStandard.Id);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGridParameters_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                // Cancels every dropdown list in the grid, so value lists never open; Parameter_Id
                // is set only through the picker in the ClickCell handler.
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGridParameters_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Rows with a negative index are skipped; only clicks on an existing row's
                // Parameter_Id cell open the picker.
                if (e.Cell.Row.Index < 0)
                {
                    return;
                }
                if (e.Cell.Column.Key != "Parameter_Id")
                {
                    return;
                }

                using (var dlg = new ParameterPickerForm())
                {
                    // The picker lists only analyzed parameters plus an empty entry, and allows
                    // one selection.
                    dlg.ShowStationParameters = false;
                    dlg.ShowSampleParameters = false;
                    dlg.ShowAnalyzedParameters = true;
                    dlg.ShowEmptyParameter = true;
                    dlg.AllowMultiSelect = false;
                    dlg.StartPosition = FormStartPosition.CenterParent;

                    var result = dlg.ShowDialog();
                    // With no selection nothing changes, whatever button closed the dialog.
                    if (dlg.GetSelectedParameters().Count == 0)
                    {
                        return;
                    }
                    if (result == DialogResult.OK)
                    {
                        // The row's list object is cast to DataRowView, so the grid must be bound
                        // to a DataTable or DataView for this to work.
                        var dataRow = ((DataRowView)e.Cell.Row.ListObject);
                        // Clears any error left on EffectiveUpperLimit before new values are set.
                        dataRow.Row.SetColumnError("EffectiveUpperLimit", "");
                        int parameterId = dlg.GetSelectedParameters()[0].Id;
                        IUnitItem parameterUnit = dlg.GetSelectedParameters()[0].Unit;
                        // An Id of -1 clears the mapping: Parameter_Id and both effective limits
                        // become DBNull and the unit short name becomes empty.
                        if (parameterId == -1)
                        {
                            e.Cell.Value = DBNull.Value;
                            e.Cell.Row.Cells["EffectiveUpperLimit"].Value = DBNull.Value;
                            e.Cell.Row.Cells["EffectiveLowerLimit"].Value = DBNull.Value;
                            e.Cell.Row.Cells["unitshortname"].Value = "";
                        }
                        else
                        {
                            e.Cell.Value = parameterId;
                            // The presenter fills the row's effective values from the chosen
                            // parameter's unit.
                            m_presenter.SetEffectiveValues(dataRow.Row, parameterUnit);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void toolStripComboBoxStandard_DropDown(object sender, EventArgs e)
        {
            try
            {
                // Prompts before the list opens, so changes are settled before another standard
                // can be picked; after Cancel a pick goes back to the current standard.
                AskUserToCommitChangesIfAny();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAutoMap_Click(object sender, EventArgs e)
        {
            try
            {
                // With no rows there is nothing to map, so the presenter is not called.
                if (dataManagementGridParameters.UltraGrid.Rows.Count <= 0)
                {
                    return;
                }
                m_presenter.AutoMap();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripStandard_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps the combo at half the toolbar width, for example 300 pixels on a 600 pixel
                // toolbar.
                toolStripComboBoxStandard.Width = toolStripStandard.Width / 2;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Export is left to the grid control, which writes out the data it shows.
                dataManagementGridParameters.ExportGridData();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // The presenter and designer components are disposed only when called from Dispose(),
            // not from a finalizer; base disposal always runs.
            if (disposing)
            {
                m_presenter?.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }

}
