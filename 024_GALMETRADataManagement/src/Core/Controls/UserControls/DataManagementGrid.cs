/*
 * Wraps a paged Infragistics UltraGrid in a user control that tracks edits to the bound DataTable
 * and offers a right-click menu for adding, deleting, copying, exporting, printing and handling
 * columns. The constructor hooks the grid's events. The insert, update and delete handlers tint
 * rows, set HasChanges, show the save warning and raise DataModified, while UltraGrid_Error
 * records validation failures in m_successfullyValidateData. A host calls
 * AskUserToCommitChangesIfAny before leaving the data, which commits the cell being edited and
 * counts changed rows. After saving or discarding, the host calls UpdateGuiAfterSave or
 * RejectGridChanges, and both clear the tint and HasChanges.
 */
#region using

using Infragistics.Win.UltraWinGrid;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using GALMETRA.DataManagement.Core.Services;
using System.Text;
using System.Collections.Generic;
using System;
using Infragistics.Win;
using Infragistics;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Data;

#endregion using

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    /// <summary>
    /// The control owns the context menu and its flags; the grid, its data and its paging belong to
    /// pageableGrid, and most public members here just pass through to it.
    /// </summary>
    public class DataManagementGrid : UserControl
    {
        /// <summary>
        /// Built once in InitializeContextMenu, but only attached to the grid inside
        /// UltraGrid_InitializeLayout, so the grid has no right-click menu until its layout has
        /// been initialised at least once.
        /// </summary>
        ContextMenuStrip m_contextMenu;
        /// <summary>
        /// These items are kept as fields because their visibility or checked state changes later;
        /// Select all, Copy and Export are created as locals and are therefore always visible.
        /// </summary>
        ToolStripMenuItem m_addRecord;
        ToolStripMenuItem m_deleteRecord;
        ToolStripMenuItem m_hideSelectedColumn;
        ToolStripMenuItem m_showAllColumns;
        ToolStripMenuItem m_resizeColumns;
        ToolStripMenuItem m_report;

        /// <summary>
        /// Raised from UltraGrid_AfterSortChange with the band's SortedColumns after the user sorts
        /// by clicking a header.
        /// </summary>
        public event GridColumnOrderedHandler OnGridColumnOrdered;
        /// <summary>
        /// Raised by the Report menu item; the item is visible only while at least one handler is
        /// attached.
        /// </summary>
        public event System.EventHandler OnAskPrint;
        /// <summary>
        /// Raised after row inserts, row and cell updates, row deletions and page changes; the
        /// sender is always this control, but the event args type varies with the source.
        /// </summary>
        public event System.EventHandler DataModified;

        /// <summary>
        /// Resolves the table behind the grid: the grid's DataSource when it is a DataTable,
        /// otherwise pageableGrid's own DataTable, or null when neither is available. Change
        /// counting, error messages and export prompts all read it.
        /// </summary>
        private DataTable DataTable
        {
            get
            {

                DataTable dt = UltraGrid.DataSource as DataTable;
                if (dt != null)
                    return dt;
                else
                    return pageableGrid?.DataTable;
            }
        }
                
        public Infragistics.Win.UltraWinGrid.UltraGrid UltraGrid
        {
            // The inner grid of pageableGrid; every handler hooked in the constructor is on this
            // instance, so handlers callers add run alongside them.
            get { return pageableGrid.UltraGrid; }
        }

        public ContextMenuStrip GridContextMenu
        {
            // The same menu the grid shows, so items a host adds appear in the grid's right-click
            // menu; the Opening handler only changes the visibility of items built here.
            get { return m_contextMenu; }
        }
        /// <summary>
        /// The Allow flags are read each time the menu opens and again in
        /// UltraGrid_InitializeLayout; the add and delete click handlers also check them, so
        /// clearing a flag blocks the action as well as hiding it.
        /// </summary>
        public bool AllowAddNewRecord { get; set; } = true;
        public bool AllowRemoveRecord { get; set; } = true;
        public bool AllowShowHideColumns { get; set; } = true;
        /// <summary>
        /// If Export initiated with contexmenue then reset this property to prevent asking the user
        /// </summary>
        public bool AskToIncludeHiddenColumns { get; set; } = true;
        /// <summary>
        /// Cleared by UltraGrid_Error whenever the grid reports an error; only HasChangedRecords
        /// reads it, right after UpdateData, and resets it while turning the failure into an
        /// InvalidGridDataException.
        /// </summary>
        private bool m_successfullyValidateData = true;

        public DataManagementGrid()
        {
            // The wait cursor covers setup and is restored in finally even when setup throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                InitializeComponent();
                // AfterRowInsert and AfterRowsDeleted each get two handlers: this shared one sets
                // the save warning and HasChanges, and the dedicated ones below tint the row and
                // raise DataModified.
                pageableGrid.UltraGrid.AfterRowInsert += UltraGrid_updateRecords;
                pageableGrid.UltraGrid.AfterRowsDeleted += UltraGrid_updateRecords;           
                this.pageableGrid.UltraGrid.MouseDown += UltraGrid_MouseDown;
                pageableGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
                pageableGrid.UltraGrid.Error += UltraGrid_Error;
                pageableGrid.UltraGrid.CellDataError += UltraGrid_CellDataError;
                this.pageableGrid.UltraGrid.BeforeColumnChooserDisplayed += UltraGrid_BeforeColumnChooserDisplayed;
                this.pageableGrid.UltraGrid.BeforeCellListDropDown += UltraGrid_BeforeCellListDropDown;
                this.pageableGrid.UltraGrid.AfterSortChange += UltraGrid_AfterSortChange;
                this.pageableGrid.UltraGrid.AfterRowUpdate += UltraGrid_AfterRowUpdate;
                this.pageableGrid.UltraGrid.AfterRowsDeleted += UltraGrid_AfterRowsDeleted;
                this.pageableGrid.UltraGrid.AfterRowInsert += UltraGrid_AfterRowInsert;
                this.pageableGrid.UltraGrid.AfterCellUpdate += UltraGrid_AfterCellUpdate;
                // A cell stays in edit mode when focus leaves the grid, which is why
                // HasChangedRecords and DeleteRecord force ExitEditMode before they read data.
                this.pageableGrid.UltraGrid.ExitEditModeOnLeave = false;
                InitializeContextMenu();            
                if (StatusListener != null)
                {
                    StatusListener.ResetStatusText();
                }
            }
            catch (Exception Ex)
            {
                if (StatusListener != null)
                    StatusListener.SetStatusText(Ex.Message);
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Recomputes visibility on every opening, so Allow flags or OnAskPrint subscriptions
        /// changed after the layout was built take effect the next time the menu opens.
        /// </summary>
        private void ContextMenuStripStationData_Opening(object sender, CancelEventArgs e)
        {
            try
            {
               m_addRecord.Visible = this.AllowAddNewRecord;
               m_deleteRecord.Visible = this.AllowRemoveRecord;
               m_hideSelectedColumn.Visible = this.AllowShowHideColumns;
               m_showAllColumns.Visible = this.AllowShowHideColumns;
               m_report.Visible = OnAskPrint != null; 
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        /// <summary>
        /// Only UltraDropDown value lists are resized, to the resolved width of the cell's column;
        /// other value list kinds keep their own width.
        /// </summary>
        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                UltraDropDown dropDown = e.Cell.ValueListResolved as UltraDropDown;
                if (dropDown != null)
                {
                    dropDown.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        #region Dispose

        // Finalizer
        ~DataManagementGrid()
        {
            Dispose(false);  // to clean up native/non-managed resources if not called by using statement - not called by using statement (i.e. Using(new ...){})
        }

        /// <summary>
        /// Only an explicit dispose releases components, which owns the filter UI provider;
        /// components is set to null so a second call skips it, and base.Dispose runs in finally
        /// even if that release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {                   
                    if (components != null)
                    {
                        components.Dispose();
                        components = null;
                    }
                }
            }
            finally
            {
                // Call the Dispose method of the base class      
                base.Dispose(disposing);
            }
        }
        #endregion Dispose

        #region Initialization

        /// <summary>
        /// Must run before the grid raises InitializeLayout, whose handler sets the visibility of
        /// m_addRecord and m_deleteRecord. Items are added in a fixed order: column items, select
        /// all, copy, add, delete, export, report, then the autofit toggle, with separators between
        /// the groups.
        /// </summary>
        private void InitializeContextMenu()
        {
            // Context Menu Strip
            m_contextMenu = new ContextMenuStrip();
            m_contextMenu.Opening += ContextMenuStripStationData_Opening;
            m_hideSelectedColumn = new ToolStripMenuItem();
            m_hideSelectedColumn.Text = Properties.Resources.ContextStripMenuHideSelectedColumns;
            // Whatever its text says, the click handler opens the column chooser, in which the
            // user hides or shows columns.
            m_hideSelectedColumn.Click += HideSelectedColumn_Click;
            m_contextMenu.Items.Add(m_hideSelectedColumn);

            m_showAllColumns = new ToolStripMenuItem();
            m_showAllColumns.Text = Properties.Resources.ContextStripMenuShowAllColumns;
            m_showAllColumns.Click += ShowAllColumns_Click;
            m_contextMenu.Items.Add(m_showAllColumns);

            ToolStripMenuItem selectAll = new ToolStripMenuItem();
            selectAll.Text = Properties.Resources.ContextStripMenuSelectAll;
            selectAll.Click += SelectAll_Click;
            m_contextMenu.Items.Add(selectAll);

            ToolStripMenuItem copy = new ToolStripMenuItem();
            copy.Text = Properties.Resources.ContextStripMenuCopy;
            copy.Click += Copy_Click;
            m_contextMenu.Items.Add(copy);

            m_contextMenu.Items.Add(new ToolStripSeparator());

            m_addRecord = new ToolStripMenuItem();
            m_addRecord.Text = Properties.Resources.ContextStripMenuAddRecord;
            m_addRecord.Click += AddRecord_Click;
            m_contextMenu.Items.Add(m_addRecord);
            
            m_deleteRecord = new ToolStripMenuItem();
            m_deleteRecord.Text = Properties.Resources.ContextStripMenuDeleteRecord;
            m_deleteRecord.Click += DeleteRecordContextMenu_Click;
            m_contextMenu.Items.Add(m_deleteRecord);

            m_contextMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem ExportData = new ToolStripMenuItem();
            ExportData.Text = Properties.Resources.ContextStripMenuExport;
            ExportData.Click += Export_Click;
            m_contextMenu.Items.Add(ExportData);

            m_report = new ToolStripMenuItem();
            m_report.Text = Properties.Resources.ContextStripMenuReport;
            m_report.ShortcutKeys = Keys.Control | Keys.P;
            m_report.Click += Report_Click;
            m_contextMenu.Items.Add(m_report);

            m_contextMenu.Items.Add(new ToolStripSeparator());
            
            m_resizeColumns = new ToolStripMenuItem();
            // With CheckOnClick the item flips Checked before Click is raised, so
            // ResizeColumns_Click applies the new state.
            m_resizeColumns.CheckOnClick = true;
            m_resizeColumns.Text = Properties.Resources.ContextStripMenuAutoSizeColumnsToFit;
            m_resizeColumns.Click += ResizeColumns_Click;
            m_contextMenu.Items.Add(m_resizeColumns);
        }

        #endregion Initialization

        #region Context Menu event

        private void Copy_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {              
                CopyGridSelection();
            }
            catch (Exception ex)
            {
                // Copy and resize failures are only shown to the user, while the other menu
                // handlers also log the exception.
                Messaging.ShowErrorMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ResizeColumns_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ApplyColumnSizeMode();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void Export_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ExportGridData();
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Exceptions thrown by OnAskPrint subscribers are caught here and reported with the
        /// unable-to-print message.
        /// </summary>
        private void Report_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                OnAskPrint?.Invoke(this, new EventArgs());
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex, Properties.Resources.msgErrorUnableToPrint);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void DeleteRecordContextMenu_Click(Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Rechecked here because the public DeleteRecord does not look at
                // AllowRemoveRecord itself.
                if (this.AllowRemoveRecord)
                {
                    DeleteRecord();
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void AddRecord_Click(Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (this.AllowAddNewRecord)
                {
                    // Adds a row to the root band; the grid then raises AfterRowInsert, whose two
                    // handlers tint the row, set the save warning and HasChanges, and raise
                    // DataModified.
                    pageableGrid.UltraGrid.DisplayLayout.Bands[0].AddNew();
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void SelectAll_Click(Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                SelectAll();
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ShowAllColumns_Click(Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ShowAllColumns();
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// UltraGrid_BeforeColumnChooserDisplayed sets the dialog's title, column order and screen
        /// position before it appears.
        /// </summary>
        private void HideSelectedColumn_Click(System.Object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                pageableGrid.UltraGrid.ShowColumnChooser(true);   // dialog.show=true is default for this control
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion Context Menu event

        private DataGridViewTextBoxColumn GetDataGridViewTextBoxColumn(string columnName, DataGridView dgv)
        {
            DataGridViewTextBoxColumn test = null;
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                if ((dgv.Columns[i] is DataGridViewTextBoxColumn) &&
                     dgv.Columns[i].Name.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    test = (DataGridViewTextBoxColumn)dgv.Columns[i];
                }
            }
            return test;
        }

        /// <summary>
        /// Accepts on the grid's DataSource when it is a DataTable and otherwise through the
        /// DataTable fallback. Afterwards GetChanges finds nothing, so HasChangedRecords returns
        /// false, and the row tint, save warning and HasChanges are cleared.
        /// </summary>
        private void AcceptGridChanges()
        {
            DataTable dt = pageableGrid.UltraGrid.DataSource as DataTable;
            if (dt != null)
            {
                dt.AcceptChanges();
            }
            else
            {
                DataTable?.AcceptChanges();
            }
            ResetUltraGridRowsAndCellAppearance();
        }

        /// <summary>
        /// Walks only the grid's top-level Rows collection and resets row back colours; cell
        /// appearances are not touched. It is the only place HasChanges goes back to false.
        /// </summary>
        private void ResetUltraGridRowsAndCellAppearance()
        {
            foreach (UltraGridRow row in pageableGrid.UltraGrid.Rows)
            {
                row.Appearance.BackColor = Color.Empty;
            }
            pageableGrid.ShowSaveWarning(false);
            HasChanges = false;
        }

        /// <summary>
        /// A null table is a no-op; otherwise the row and column errors on every DataRow are
        /// removed, so error markers shown through SupportDataErrorInfo disappear.
        /// </summary>
        private void ClearErrors(DataTable dataTable)
        {
            if (dataTable == null)
            {
                return;
            }
            foreach (DataRow row in dataTable.Rows)
            {
                row.ClearErrors();
            }
        }

        private bool HasDeletedRecords()
        {
            DataTable dt = DataTable?.GetChanges(DataRowState.Deleted);
            return dt != null && dt.Rows.Count > 0;
        }

        private bool HasChangedRecords()
        {
            int recordsAdded;
            int recordsModified;
            int recordsDeleted;
            return HasChangedRecords(out recordsAdded, out recordsModified, out recordsDeleted);
        }
        /// <summary>
        /// Returns NoChanges without prompting when nothing changed; otherwise Yes maps to Save, No
        /// to DontSaveIt, and Cancel, Escape or any other result to CancelOperation. An
        /// InvalidGridDataException from the check (a cell stuck in edit mode or a grid error
        /// during UpdateData) also yields CancelOperation. The method neither saves nor rejects;
        /// the caller acts on the result.
        /// </summary>
        public DataGridState AskUserToCommitChangesIfAny()
        {
            try
            {
                int recordsAdded;
                int recordsModified;
                int recordsDeleted;
                if (!HasChangedRecords(out recordsAdded, out recordsModified, out recordsDeleted))
                    return DataGridState.NoChanges;


                // The format arguments are added, modified, deleted and table name in that order,
                // so the resource's placeholders 0 to 3 must follow it; for example, two new rows
                // and one edited row pass 2, 1, 0.
                DialogResult dr = Messaging.ShowYesNoCancelMessage(string.Format(Properties.Resources.msgAksUserToSaveChanges, recordsAdded, recordsModified, recordsDeleted, DataTable.TableName), false);
                if (dr == DialogResult.Yes)
                {
                    return DataGridState.Save;
                }
                if (dr == DialogResult.No)
                {
                    return DataGridState.DontSaveIt;
                }
                else
                {
                    // Default, Cancel or Escape
                    return DataGridState.CancelOperation;
                }
            }
            catch (InvalidGridDataException)
            {
                return DataGridState.CancelOperation;
            }
        }

        /// <summary>
        /// With no table, all counts stay zero and it returns false before touching the grid.
        /// Otherwise it commits pending edits, fails on invalid data, then counts rows by state.
        /// </summary>
        private bool HasChangedRecords(out int recordsAdded, out int recordsModified, out int recordsDeleted)
        {
            recordsAdded = 0;
            recordsModified = 0;
            recordsDeleted = 0;

            if (DataTable == null)
            {
                return false;
            }

            // Leaving edit mode pushes the edited value into the row so it is counted; if the
            // value is rejected the cell stays in edit mode, and the check below throws instead of
            // counting stale data.
            pageableGrid.UltraGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);         
            if ((pageableGrid.UltraGrid.ActiveCell != null) && (pageableGrid.UltraGrid.ActiveCell.IsInEditMode))
            {
                throw new InvalidGridDataException("Cannot check for changes while a cell is in edit mode with errors.");
            }

            // UpdateData can raise the grid Error event, and UltraGrid_Error clears
            // m_successfullyValidateData. The flag is set back to true before throwing, so one
            // failed check does not make every later check fail.
            pageableGrid.UltraGrid.UpdateData();
            if (!m_successfullyValidateData)
            {
                m_successfullyValidateData = true;
                throw new InvalidGridDataException("Grid has invalid data");
            }
           

            // GetChanges returns null, not an empty table, when no row has the requested state, so
            // each count falls back to zero. For example, one added and two modified rows give
            // counts 1, 2, 0 and a true result.
            DataTable dtAdded = DataTable?.GetChanges(DataRowState.Added);
            recordsAdded = (dtAdded == null) ? 0 : dtAdded.Rows.Count;

            DataTable dtModif = DataTable?.GetChanges(DataRowState.Modified);
            recordsModified = (dtModif == null) ? 0 : dtModif.Rows.Count;

            DataTable dtDeleted = DataTable?.GetChanges(DataRowState.Deleted);
            recordsDeleted = (dtDeleted == null) ? 0 : dtDeleted.Rows.Count;

            return ((dtAdded != null && dtAdded.Rows.Count > 0) ||
                 (dtDeleted != null && dtDeleted.Rows.Count > 0) ||
                 (dtModif != null && dtModif.Rows.Count > 0));
        }

        /// <summary>
        /// Does not unhide every column. It takes the table directly from DataSource or from a
        /// BindingSource's DataSource, looks up its template table by TableName, and unhides only
        /// band-0 columns whose Key matches a field that is both Exposed and Visible. With no table
        /// name or no template, the field list stays empty and nothing changes.
        /// </summary>
        private void ShowAllColumns()
        {
            DataTable dt = null;
            DataTable tmpDt = UltraGrid.DataSource as DataTable;
            if (tmpDt != null)
                dt = tmpDt;
            else
            {
                BindingSource bds = UltraGrid.DataSource as BindingSource;
                if (bds != null)
                {
                    DataTable Datatable = bds.DataSource as DataTable;
                    if (Datatable != null)
                        dt = Datatable;
                }
                    
            }

            List<GALMETRA.DataManagement.Data.Field> fields = new List<GALMETRA.DataManagement.Data.Field>();
            if (dt != null && !string.IsNullOrWhiteSpace(dt.TableName))
            {
                GALMETRA.DataManagement.Data.Table tab = BaseServices.TemplateService.GetTableByName(dt.TableName);
                if (tab != null)
                {
                    fields = tab.Fields.Where(f => f.Exposed && f.Visible).ToList();
                }
            }
            foreach (UltraGridColumn dgvC in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                // The name comparison is case-sensitive: a field "Name" matches the key "Name" but
                // not "name". Columns that do not match keep their current Hidden state.
                if (fields.Where(f => f.Name.Equals(dgvC.Key))?.Count() > 0)
                {
                    dgvC.Hidden = false;
                }
            }
        }

        private void SelectAll()
        {
            // AddRange keeps any existing selection and adds only rows that pass the current
            // filter and are not group-by rows.
            pageableGrid.UltraGrid.Selected.Rows.AddRange(pageableGrid.UltraGrid.Rows.GetFilteredInNonGroupByRows());
        }

        private void ApplyColumnSizeMode()
        {
            // Checked fits all columns to the grid width; unchecked turns autofit off and sets
            // every band-0 column, hidden ones included, to width 100, replacing any widths the
            // user set.
            if (m_resizeColumns.Checked)
            {
                pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            } 
            else 
            {
                pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
                foreach (UltraGridColumn dgvC in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    dgvC.Width = 100;
                }
            }
        }

        /// <summary>
        /// Set the new data source coming probably from abstractLayer or an XMLReader
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="dataName"></param>
        /// <param name="currentPage"></param>
        /// <param name="totalPages"></param>
        public void SetDataSource(DataTable dataTable, string dataName, int currentPage, int totalPages)
        {
            pageableGrid.SetDataSource(dataTable, dataName, currentPage, totalPages);
        }

        /// <summary>
        /// Show/Hide the save changes asterisk
        /// </summary>
        public void ShowSaveWarning()
        {
            pageableGrid.ShowSaveWarning(true);
        }

        /// <summary>
        /// Show/Hide the save changes asterisk
        /// </summary>
        public void HideSaveWarning()
        {
            pageableGrid.ShowSaveWarning(false);
        }

        /// <summary>
        /// Exports grid data to a text file or an excel file
        /// </summary>
        public void ExportGridData()
        {
            // Bail out if no data to export
            if (pageableGrid.UltraGrid.Rows.Count <= 0)
            {
                return;
            }

            bool includeHiddenColumns  = false; 
            if (AskToIncludeHiddenColumns)
            {
                includeHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(pageableGrid.UltraGrid); // ask does the context menu click only
            }
            CoreServices.Export.Export(pageableGrid.UltraGrid, includeHiddenColumns);         
        }

        /// <summary>
        /// Same rules as ExportGridData, but writes through the Excel template exporter with the
        /// given title.
        /// </summary>
        public void ExportGridDataToExcel(string title)
        {
            // Bail out if no data to export
            if (pageableGrid.UltraGrid.Rows.Count <= 0)
            {
                return;
            }

            bool includeHiddenColumns = false;
            if (AskToIncludeHiddenColumns)
            {
                includeHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(pageableGrid.UltraGrid); // ask does the context menu click only
            }
            CoreServices.Export.ExportToExcelTemplate(pageableGrid.UltraGrid, title, includeHiddenColumns);
        }

        /// <summary>
        /// Update status bar
        /// </summary>
        public void UpdateStatusBar()
        {
            pageableGrid.UpdateStatusStrip();
        }

        public void UpdateControls()
        {
            pageableGrid.UpdateControls();
        }

        /// <summary>
        /// Update the GUI : AcceptChanges (clear all changes asterisks)
        /// </summary>
        public void UpdateGuiAfterSave()
        {
            ClearErrors(DataTable);
            AcceptGridChanges();
            pageableGrid.ShowSaveWarning(false);
        }

        /// <summary>
        /// Reject/Undo changes
        /// </summary>
        public void RejectGridChanges()
        {
            DataTable dt = pageableGrid.UltraGrid.DataSource as DataTable;
            if (dt != null)
            {
                dt.RejectChanges();
            }
            else
            {
                DataTable?.RejectChanges();
            }
            ResetUltraGridRowsAndCellAppearance();
        }

        /// <summary>
        /// Delete the current active row or selection(s)
        /// </summary>
        public void DeleteRecord()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (StatusListener != null)
                {
                    StatusListener.SetStatusText("Deleting selected record(s)...");
                }

                // Command Performed before selecting rows
                if (pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count == 0)
                {
                    //http://forums.infragistics.com/forums/t/38282.aspx
                    pageableGrid.UltraGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);

                    // A cell still in edit mode after ExitEditMode holds a rejected value, so the
                    // delete is abandoned without a message.
                    if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
                        return;

                    if (pageableGrid.UltraGrid.ActiveRow != null)
                    {
                        pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveRow);
                    }
                    else if (pageableGrid.UltraGrid.ActiveCell != null)
                    {
                        pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveCell.Row);
                    }
                }

                // Because && binds tighter than ||, the last test means an active filter row; an
                // empty grid, an empty selection or an active filter row each show the no-records
                // message instead of deleting.
                if (pageableGrid.UltraGrid.Rows.Count <= 0 || pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count <= 0 || pageableGrid.UltraGrid.ActiveRow != null && pageableGrid.UltraGrid.ActiveRow is UltraGridFilterRow)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.errMsgNoRecordsToBeDeleted);
                    return;
                }
                // The false argument suppresses the grid's own confirmation prompt; the deletion
                // then raises AfterRowsDeleted, which sets the save warning, HasChanges and
                // DataModified.
                pageableGrid.UltraGrid.DeleteSelectedRows(false);
            }
            finally
            {
                Cursor = Cursors.Default;
                if (StatusListener != null)
                {
                    StatusListener.ResetStatusText();
                }
            }
        }

        /// <summary>
        /// Launches the column chooser dialog
        /// </summary>
        public void LaunchColumnChooser()
        {
            pageableGrid.UltraGrid.ShowColumnChooser(true);   // dialog.show=true is default for this control
        }

        /// <summary>
        /// Setting Checked in code does not raise Click, so the size mode is applied here directly.
        /// </summary>
        public void ToggleAutoFitColumns()
        {
            m_resizeColumns.Checked = !m_resizeColumns.Checked;
            ApplyColumnSizeMode();
        }
        /// <summary>
        /// The result of AskUserToCommitChangesIfAny; only Save and DontSaveIt mean the user agreed
        /// to leave the current changes behind in some way.
        /// </summary>
        public enum DataGridState
        {
            NoChanges,
            Save,
            DontSaveIt,
            CancelOperation
        }

        /// <summary>
        /// With rows selected, it uses the grid's Copy action only if the key mappings allow it in
        /// the current state, and otherwise copies nothing. With no rows selected, it copies the
        /// active cell: a string value contributes only its selected text (SelText), and any other
        /// value its ToString().
        /// </summary>
        private void CopyGridSelection()
        {
            object temp = null;
            if (pageableGrid.UltraGrid.Selected.Rows.Count > 0)
            {
                if (CanPerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Copy))

                {
                    pageableGrid.UltraGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Copy);
                    return;
                }
                    
            }
            else if (pageableGrid.UltraGrid.ActiveCell != null)
            {
                // Set temp to the value of the cell. ToString it first if the value of the cell is not a string.
                if (pageableGrid.UltraGrid.ActiveCell.Value is string)
                {
                    temp = pageableGrid.UltraGrid.ActiveCell.SelText;
                }
                else
                {
                    temp = pageableGrid.UltraGrid.ActiveCell.Value.ToString();
                }
                // Wrap tmp into Clipboard dataobject and put it into the Clipboard.
                Clipboard.SetDataObject(temp);
            }
        }
        /// <summary>
        /// Asks the grid's key action mappings whether the action is allowed for the grid's current
        /// state flags.
        /// </summary>
        private bool CanPerformAction(UltraGridAction action)
        {
            return pageableGrid.UltraGrid.KeyActionMappings.IsActionAllowed(action, (long)pageableGrid.UltraGrid.CurrentState);
        }

        #region Ultra Grid Event

        /// <summary>
        /// Runs for both inserts and deletions; it is the only handler that sets the save warning
        /// and HasChanges after a delete.
        /// </summary>
        private void UltraGrid_updateRecords(Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                pageableGrid.ShowSaveWarning(true);
                HasChanges = true;
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            try
            {
                e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.CategorizedAlphabeticallyByBand;
                e.Dialog.Text = Properties.Resources.ultraGridToolTipText;
                e.Dialog.StartPosition = FormStartPosition.CenterScreen;
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        /// <summary>
        /// Runs each time the grid initialises a layout, normally when it is bound. It attaches the
        /// context menu, sets single-band viewing, single-column sorting, filtering and row or cell
        /// error display, and decides the autofit mode.
        /// </summary>
        private void UltraGrid_InitializeLayout(System.Object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                this.m_addRecord.Visible = this.AllowAddNewRecord;
                this.m_deleteRecord.Visible = this.AllowRemoveRecord;
                pageableGrid.UltraGrid.ContextMenuStrip = m_contextMenu;
                
                // Do not wrap the header text
                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
                e.Layout.Override.RowSelectors = DefaultableBoolean.True;
                // The customizer is reached through the Resources class rather than this grid
                // instance, so the tooltip text applies to the column chooser button of other
                // grids as well.
                Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Properties.Resources.ultraGridToolTipText);
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider;
                // Counts visible band-0 columns. Six or fewer switch on autofit and check the menu
                // item; for example, 4 visible columns turn it on, while 7 leave the fit style and
                // the item's check as they were. This never turns autofit off.
                int columnCount = 0;
                foreach (UltraGridColumn dgvC in e.Layout.Bands[0].Columns)
                {
                    dgvC.CellAppearance.ForeColorDisabled = Color.DarkGray;
                    if (!dgvC.Hidden)
                    {
                        columnCount++;
                    }
                }

                if (columnCount <= 6)
                {
                    e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    this.m_resizeColumns.Checked = true;
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        /// <summary>
        /// Acts only when the active cell is in an Image-style column. The dialog is preloaded with
        /// the cell's bytes, and on OK the chosen image or DBNull is written back; Cancel leaves
        /// the cell unchanged.
        /// </summary>
        void ShowImageView()
        {
            Infragistics.Win.UltraWinGrid.UltraGridCell oCurrentCell = pageableGrid.UltraGrid.ActiveCell;

            if (oCurrentCell == null)
                return;

            if (oCurrentCell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Image)
            {
                using (ImageInputBox formImageInputBox = new ImageInputBox())
                {
                    formImageInputBox.HelpTopicName = "import_images.htm";
                    if (oCurrentCell.Value is byte[])
                    {
                        formImageInputBox.SelectedImage = (byte[])oCurrentCell.Value;
                    }

                    if (formImageInputBox.ShowDialog() == DialogResult.OK)
                    {
                        // When the cell is already DBNull and no image was chosen, nothing is
                        // assigned, so the cell is not written again.
                        if (oCurrentCell.Value == DBNull.Value && formImageInputBox.SelectedImage == null)
                        {
                            return;
                        }
                        if (formImageInputBox.SelectedImage == null)
                        {
                            oCurrentCell.Value = DBNull.Value;
                        }
                        else
                        {
                            oCurrentCell.Value = formImageInputBox.SelectedImage;
                        }
                    }
                }
            }
        }

        Infragistics.Win.UltraWinGrid.UltraGridCell GetCellAtPoint(Point point)
        {
            // Hit-tests a point in grid client coordinates; when the element there is not a cell,
            // such as a header or scrollbar, the result is null.
            Infragistics.Win.UIElement clickedUIElement = pageableGrid.UltraGrid.DisplayLayout.UIElement.ElementFromPoint(point);
            UltraGridCell clickedCell = null;
            if (clickedUIElement.SelectableItem is UltraGridCell)
            {
                clickedCell = (UltraGridCell)clickedUIElement.SelectableItem;
            }
            return clickedCell;
        }

        /// <summary>
        /// Any button pressed on a data cell calls ShowImageView, which works on the grid's
        /// ActiveCell. A right click on a data cell whose row is not selected replaces the
        /// selection with that row and activates it, so Delete and Copy apply to the clicked row. A
        /// right click on an already selected row keeps a multi-row selection.
        /// </summary>
        private void UltraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraGridCell clickedCell = GetCellAtPoint(new System.Drawing.Point(e.X, e.Y));
                if ((clickedCell != null) && clickedCell.IsDataCell)
                {
                    ShowImageView();
                }
                // Context Menu bug the row was not selected when right clicking;
                if (e.Button == MouseButtons.Right && (clickedCell != null) && clickedCell.IsDataCell && (!clickedCell.Row.Selected))
                {
                    pageableGrid.UltraGrid.Selected.Rows.Clear(); //Un selection
                    clickedCell.Row.Activate();
                    clickedCell.Row.Selected = true;
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_AfterSortChange(object sender, BandEventArgs bandEventArgs)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Subscribers receive the band's SortedColumns; an exception from them is caught
                // and shown with the propagate-sort error message.
                if (OnGridColumnOrdered != null)
                {
                    OnGridColumnOrdered(bandEventArgs.Band.SortedColumns);
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex, Properties.Resources.msgErrorUnableToPropagateOnGridColumnSortedEvent);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void UltraGrid_AfterRowInsert(Object sender, RowEventArgs e)
        {
            try
            {
                // The new row is highlighted in the same yellow as edited rows.
                // ResetUltraGridRowsAndCellAppearance clears it after a save or reject.
                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                // DataModified receives the RowEventArgs; HasChanges and the save warning are set
                // by UltraGrid_updateRecords, which is also attached to this event.
                DataModified?.Invoke(this, e);
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                // Null rows and rows with a negative index are not tinted and raise nothing.
                if (e.Row == null || e.Row.Index < 0)
                {
                    return;
                }

                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                pageableGrid.ShowSaveWarning(true);
                HasChanges = true;
                DataModified?.Invoke(this, e);
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_Error(Object sender, ErrorEventArgs e)
        {
            // Cancelling suppresses the grid's own error dialog, so the messages below are the
            // only feedback the user gets.
            e.Cancel = true;

            try
            {
                // Cleared for every error type, so the next HasChangedRecords call throws
                // InvalidGridDataException.
                m_successfullyValidateData = false;
                if (e.ErrorType == ErrorType.Data)
                {
                    UltraGridCell oCell = null;
                    if (e.DataErrorInfo != null)
                    {
                        oCell = e.DataErrorInfo.Cell;
                    }
                    if (oCell == null)
                    {
                        // A NoNullAllowedException without a cell lists every column that
                        // disallows nulls, one per line, not only those left empty.
                        if (e.DataErrorInfo.Exception is System.Data.NoNullAllowedException)
                        {
                            StringBuilder sb = new StringBuilder();

                            foreach (System.Data.DataColumn col in DataTable?.Columns)
                            {
                                if (!col.AllowDBNull)
                                {
                                    sb.AppendLine(col.ColumnName);
                                }
                            }
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.EnterRequiredFields,sb.ToString()), e.DataErrorInfo.Exception);
                        }
                        else
                        {
                            Messaging.ShowInformationMessage(e.ErrorText, e.DataErrorInfo.Exception);
                        }
                    }
                    else
                    {
                        // With a known cell, the message names the rejected value and the column
                        // caption.
                        Messaging.ShowInformationMessage(string.Format(Properties.Resources.GridInvalidInput, e.DataErrorInfo.InvalidValue, oCell.Column.Header.Caption), e.DataErrorInfo.Exception);
                    }
                }
                else
                {
                    Messaging.ShowInformationMessage(e.ErrorText);
                }
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_CellDataError(Object sender, CellDataErrorEventArgs e)
        {
            try
            {
                // Uses the grid's ActiveCell rather than anything in the event args; with no
                // active cell it returns early and leaves RaiseErrorEvent unchanged.
                UltraGridCell cell = pageableGrid.UltraGrid.ActiveCell;
                if (cell == null)
                {
                    return;
                }

                Messaging.ShowInformationMessage(string.Format(Properties.Resources.GridInvalidInput, cell.Text, cell.Column.Header.Caption));
                // Stops the Error event from following, so this conversion failure does not clear
                // m_successfullyValidateData and does not block a later change check.
                e.RaiseErrorEvent = false;
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_AfterRowsDeleted(Object sender, System.EventArgs e)
        {
            try
            {
                // Deleted rows are not tinted; the save warning and HasChanges come from
                // UltraGrid_updateRecords.
                DataModified?.Invoke(this, e);
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Null cells, rows without a parent and negative-index rows are ignored. A single edit
            // can raise both this event and AfterRowUpdate, so DataModified may be raised more
            // than once for one change.
            if (e.Cell == null || e.Cell.Row == null || e.Cell.Row.Index < 0)
            {
                return;
            }

            e.Cell.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
            pageableGrid.ShowSaveWarning(true);
            HasChanges = true;
            DataModified?.Invoke(this, e);
        }

        #endregion

        #region properties
        /// <summary>
        /// Show or hide a field indicating the key column name (top left above the grid) the user selected
        /// </summary>
        public bool ShowDataGroupName
        {
            // The value lives on pageableGrid as ShowDataType; this control keeps no copy, and the
            // same pass-through applies to the two string properties below.
            get { return pageableGrid.ShowDataType; }
            set { pageableGrid.ShowDataType = value; }
        }
        /// <summary>
        /// The key column(s) of the current grid as a string
        /// </summary>
        public string DataGroupName
        {
            get { return pageableGrid.DataTypeName; }
            set { pageableGrid.DataTypeName = value; }
        }
        /// <summary>
        /// The currently selected key field value(s)
        /// </summary>
        public string SelectedDataGroupName
        {
            get { return pageableGrid.SelectedData; }
            set { pageableGrid.SelectedData = value; }
        }

        /// <summary>
        /// Set true by the insert, delete and update handlers and false only by
        /// ResetUltraGridRowsAndCellAppearance, so it tracks grid events rather than DataRow
        /// states; calling AcceptChanges on the table directly leaves it true.
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// Optional; every use in this control checks it for null first.
        /// </summary>
        public IStatusListener StatusListener { get; set; }

        public ToolStrip ToolStrip
        {
            get { return pageableGrid.ToolStrip; }
            set { pageableGrid.ToolStrip = value; }
        }

        public PageableGrid PageableGrid
        {
            get { return pageableGrid; }
        }
        #endregion

        private void pageableGrid_PageChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Page changes raise DataModified with the plain EventArgs passed on from
                // pageableGrid, so subscribers cannot rely on receiving RowEventArgs.
                DataModified?.Invoke(this, e);
            }
            catch (Exception Ex)
            {
                Messaging.LogAndShowErrorMessage(Ex);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns the filter UI provider and is released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider;
        private System.Windows.Forms.Label labelPrimaryKeyWarning;
        private PageableGrid pageableGrid;
        private System.Windows.Forms.Label labelMandatoryHidenFields;

        /// <summary>
        /// pageableGrid starts with automatic paging off and page counters at zero, and its
        /// PageChanged event is wired to raise DataModified; text and layout for the control and
        /// its labels come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataManagementGrid));
            this.ultraGridFilterUIProvider = new UltraGridFilterUIProvider(this.components);
            this.labelPrimaryKeyWarning = new System.Windows.Forms.Label();
            this.pageableGrid = new PageableGrid();
            this.labelMandatoryHidenFields = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelPrimaryKeyWarning
            // 
            resources.ApplyResources(this.labelPrimaryKeyWarning, "labelPrimaryKeyWarning");
            this.labelPrimaryKeyWarning.Name = "labelPrimaryKeyWarning";
            // 
            // pageableGrid
            // 
            this.pageableGrid.AutomaticPaging = false;
            this.pageableGrid.CurrentPage = 0;
            this.pageableGrid.DataTypeName = "dataGroup";
            resources.ApplyResources(this.pageableGrid, "pageableGrid");
            this.pageableGrid.Name = "pageableGrid";
            this.pageableGrid.SelectedData = "dataGroupName";
            this.pageableGrid.ShowDataType = false;
            this.pageableGrid.ShowRowIdColumn = false;
            this.pageableGrid.ToolStrip = null;
            this.pageableGrid.TotalPages = 0;
            this.pageableGrid.PageChanged += new System.EventHandler(this.pageableGrid_PageChanged);
            // 
            // labelMandatoryHidenFields
            // 
            resources.ApplyResources(this.labelMandatoryHidenFields, "labelMandatoryHidenFields");
            this.labelMandatoryHidenFields.Name = "labelMandatoryHidenFields";
            // 
            // DataManagementGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pageableGrid);
            this.Controls.Add(this.labelMandatoryHidenFields);
            this.Controls.Add(this.labelPrimaryKeyWarning);
            this.Name = "UserControlTable";
            this.ResumeLayout(false);
        }

        #endregion
    }   // end class
}
