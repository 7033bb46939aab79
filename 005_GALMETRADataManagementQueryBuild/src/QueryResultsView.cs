/*
 * Shows the rows of a saved query in a paged grid and offers toolbar and context-menu commands
 * that act on those rows. The constructor builds the UI, creates the presenter, points its View
 * back at this control and starts with nearly every command disabled. ExecuteQuery binds a query
 * record to the grid, applies column formatting from the query's design and then re-enables the
 * commands. Most handlers hand work to the presenter or to shared export services, and most catch
 * and show exceptions rather than rethrow them. The Save As button is enabled only while the grid
 * reports a filter on the RowId column, and that check is repeated after filtering, refresh,
 * execution and UpdateControls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core.WinForms.Reporting;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QueryBuilder.Properties;
using GALMETRA.DataManagement.ExportModule.Views;
using GALMETRA.DataManagement.ReportModule.Views.CreateReportTemplate;
using Resources = GALMETRA.DataManagement.QueryBuilder.Properties.Resources;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// Implements IQueryResultsView so that the presenter created in the constructor can drive this
    /// control through its View property.
    /// </summary>
    public class QueryResultsView : UserControl, IQueryResultsView
    {
        /// <summary>
        /// Created in the constructor and disposed in Dispose. Its CurrentQuery is the query that
        /// refresh, Save As, reporting and PowerPoint output work on.
        /// </summary>
        private QueryResultsViewPresenter m_presenter;

        private IContainer components;
        private ContextMenuStrip contextMenuStripDataQuery;
        private ToolStripMenuItem toolStripMenuItemHideSelectedColumns;
        private ToolStripMenuItem toolStripMenuItemShowAllColumns;
        private ToolStripMenuItem toolStripMenuItemSelectAll;
        private ToolStripMenuItem toolStripMenuItemSetEqualWidth;
        private ToolStripMenuItem toolStripMenuItemCopy;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemExport;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItemRefresh;
        private ToolStripSeparator toolStripSeparator3;
        private BindingNavigator bindingNavigator1;
        private ToolStripButton bindingNavigatorEditQuery;
        private ToolStripSeparator bindingNavigatorSeparator2;
        private ToolStripButton toolStripButtonNewQuery1;
        private ToolStripButton bindingNavigatorDeleteQuery;
        private ToolStripButton toolStripButtonExecuteQuery1;
        private ToolStripButton toolStripButtonReport1;
        private ToolStripButton toolStripButtonInterpolate3D1;
        private ToolStripButton toolStripButtonCreateCrosstab1;
        private ToolStripButton toolStripButtonPerformanceLabQC1;
        private BindingSource bindingSource1;
        private ToolStripButton toolStripButtonCollumnChooser;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripButton toolStripButtonExport;
        private ToolStripButton toolStripButtonPrintReady;
        private ToolStripButton toolStripButtonTimeSeries;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private ToolStripButton toolStripButtonSaveAs;
        private ToolStripButton toolStripButtonPrintToPowerPoint;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonNewTemplate;
        private ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Owns both the bound DataTable and the UltraGrid used throughout the class.
        /// InitializeComponent sets its ToolStrip to bindingNavigator1.
        /// </summary>
        private PageableGrid pageableGrid;
        /// <summary>
        /// Stays hidden until ExecuteQuery fails to bind a query, and the next successful bind
        /// hides it again.
        /// </summary>
        private Label labelError;

        /// <summary>
        /// Returns the table currently bound to the grid. Export, delete, crosstab and print-ready
        /// check it for null before using it.
        /// </summary>
        public DataTable CurrentDataQuery
        {
            get { return pageableGrid.DataTable; }
        }

        /// <summary>
        /// InitializeComponent has to run first, because the presenter setup and UpdateControls
        /// both use controls it creates.
        /// </summary>
        public QueryResultsView()
        {
            InitializeComponent();

            m_presenter = new QueryResultsViewPresenter
                          {View = this};

            // The panel subscribes to the shell's page-size event, so a page-size change re-runs
            // the current query. The subscription is removed in Dispose.
            CoreServices.Shell.PageSizeChanged += OnRowsToLoadChangeHandler;
            // No query has run yet, so every child control and toolbar item is disabled. New Query
            // is then switched back on because projectClosing is false.
            UpdateControls(false, false);
        }

        /// <summary>
        /// The presenter gets OnViewReady before base.OnLoad raises Load. If OnViewReady throws,
        /// base.OnLoad and the grid event wiring are both skipped and only the error dialog
        /// appears.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                m_presenter.OnViewReady();

                base.OnLoad(e);

                // These grid handlers are attached in code rather than in InitializeComponent.
                // InitializeLayout fires whenever the grid binds a data source, so its settings
                // are applied again on each bind.
                pageableGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
                pageableGrid.UltraGrid.AfterRowFilterChanged += UltraGrid_AfterRowFilterChanged;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Save As becomes available only while GridHasFilter reports a filter on RowId. Any other
        /// filter change disables it again.
        /// </summary>
        private void UltraGrid_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            try
            {
                toolStripButtonSaveAs.Enabled = pageableGrid.UltraGrid.GridHasFilter("RowId");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets sorting on multiple columns by clicking headers, a single band, whole-row selection
        /// on cell click, read-only cells, scrolling up to the last row, unwrapped headers, row
        /// selectors and multi-cell operations.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
                e.Layout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
                e.Layout.Override.AllowUpdate             = DefaultableBoolean.False;
                e.Layout.ScrollBounds                     = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;

                // Narrow results fill the grid's width. For example, 4 columns are stretched to
                // fit, while 6 or more keep their own widths. The Equal Width menu item is checked
                // so that it matches the layout.
                if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count < 6)
                {
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    toolStripMenuItemSetEqualWidth.Checked            = true;
                }

                e.Layout.Override.RowSelectors = DefaultableBoolean.True;
                // The tooltip text goes through the library's static resource customizer, so it is
                // not scoped to this one grid.
                Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Properties.Resources.ultraGridToolTipText);
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                // Uses the designer-created filter UI provider for the grid's column filter
                // dropdowns.
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clears the grid only. The presenter's CurrentQuery and the enabled state of the controls
        /// are left as they are.
        /// </summary>
        public void ClearView()
        {
            pageableGrid.Clear();
        }

        /// <summary>
        /// enabled switches every direct child control, which is the grid, the error label and the
        /// toolbar's items. projectClosing = false keeps New Query enabled even when everything else is
        /// disabled.
        /// </summary>
        public void UpdateControls(bool enabled , bool projectClosing)
        {          
            // The Controls collection holds the grid, the error label and bindingNavigator1. The
            // navigator control itself is never disabled, only its items, so New Query can still
            // be enabled on its own afterwards.
            foreach (Control ctrToolStrip in Controls)
            {
                if (ctrToolStrip == bindingNavigator1)
                {
                    foreach (ToolStripItem item in bindingNavigator1.Items)
                        item.Enabled = enabled;
                }
                else if (ctrToolStrip != null)
                    ctrToolStrip.Enabled = enabled;
            }

            // When disabled, the row selector header is hidden and the context menu is removed, so
            // a right-click on the grid cannot reach its commands. Enabling puts the menu back.
            if (pageableGrid.UltraGrid != null)
            {
                if (!enabled)
                {
                    pageableGrid.UltraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.None;
                    pageableGrid.UltraGrid.ContextMenuStrip                              = null;
                }
                else
                {
                    pageableGrid.UltraGrid.ContextMenuStrip = contextMenuStripDataQuery;
                }

                
                // This runs after the loop because the loop has just set Save As to the value of
                // enabled. For example, enabled = true with no RowId filter still ends with Save
                // As disabled.
                toolStripButtonSaveAs.Enabled           = pageableGrid.UltraGrid.GridHasFilter("RowId");
            }

            // When projectClosing is true, New Query keeps whatever state the loop gave it.
            if (!projectClosing)
                toolStripButtonNewQuery1.Enabled = true;
        }

        /// <summary>
        /// Opens the grid's column chooser, where the user hides columns. It does nothing when the
        /// grid has no first band or that band has no columns.
        /// </summary>
        private void ToolStripMenuItemHideSelectedColumns_Click(object sender, EventArgs e)
        {
            try
            {
                if (pageableGrid.UltraGrid == null || pageableGrid.UltraGrid.DisplayLayout.Bands == null
                                                   || pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns == null
                                                   || pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count <= 0)
                    return;

                pageableGrid.UltraGrid.ShowColumnChooser(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemShowAllColumns_Click(object sender, EventArgs e)
        {
            try
            {
                if (pageableGrid.UltraGrid == null || pageableGrid.UltraGrid.DisplayLayout.Bands == null)
                    return;

                // Unhides every column of band 0, including any the user hid through the column
                // chooser.
                foreach (var col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                    col.Hidden = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (pageableGrid.UltraGrid == null || pageableGrid.UltraGrid.Rows == null)
                    return;

                // Selects only the rows that pass the current filter and are not group-by rows, so
                // rows that are filtered out stay unselected.
                pageableGrid.UltraGrid.Selected.Rows.AddRange(pageableGrid.UltraGrid.Rows.GetFilteredInNonGroupByRows());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// CheckOnClick is true, so Checked has already flipped when Click fires. Checked turns
        /// auto-fit on. Unchecked turns auto-fit off and sets every column of band 0 to 100 pixels
        /// wide.
        /// </summary>
        private void ToolStripMenuItemSetEqualWidth_Click(object sender, EventArgs e)
        {
            try
            {
                if (toolStripMenuItemSetEqualWidth.Checked)
                {                    
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                }
                else
                {
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

                    foreach (UltraGridColumn col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        col.Width = 100;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // The copy runs only when the grid's key action mappings allow it in the grid's
                // current state. Otherwise the click does nothing.
                if (CanPerformAction(UltraGridAction.Copy))
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.Copy);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Joins a row's non-empty cell values with ";" and leaves a trailing separator. Null or
        /// empty cells are dropped, so positions are not kept: the cells 5, null, "", "a" give
        /// "5;a;".
        /// </summary>
        private string GetRowString(UltraGridRow dgvR)
        {
            string str = String.Empty;

            foreach (UltraGridCell kvp in dgvR.Cells)
            {
                if (kvp.Value != null && kvp.Value.ToString().Length > 0)
                {
                    str = str + kvp.Value + ";";
                }
            }

            return str;
        }

        /// <summary>
        /// Public so that the shell's PageSizeChanged event can reach it. It refreshes only once a
        /// query has been set, and before that it does nothing.
        /// </summary>
        public void OnRowsToLoadChangeHandler(object sender, EventArgs e)
        {
            if (m_presenter.CurrentQuery != null)
                ToolStripMenuItemRefresh_Click(sender, e);
        }

        /// <summary>
        /// Reloads the bound query through the grid and then rechecks whether Save As applies to
        /// the refreshed rows.
        /// </summary>
        private void ToolStripMenuItemRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                pageableGrid.RefreshData();                

                toolStripButtonSaveAs.Enabled = pageableGrid.UltraGrid.GridHasFilter("RowId");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs only when a table with at least one column is bound. The user is asked whether
        /// hidden columns should go into the file, and then the export service writes the grid.
        /// </summary>
        private void ToolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentDataQuery != null && CurrentDataQuery.Columns.Count > 0)
                {
                    var includeHiddenColumns = pageableGrid.UltraGrid.AskToIncludeHiddenColumnsToFile();

                    CoreServices.Export.Export(pageableGrid.UltraGrid, includeHiddenColumns);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A null query is ignored and leaves all state as it was. CurrentQuery is set before
        /// binding, so it names the query even when binding throws.
        /// </summary>
        public void ExecuteQuery(IQueryRecord query)
        {
            if (query == null)
                return;

            try
            {
                m_presenter.CurrentQuery = query;
                // The query name is passed alongside the record as the label the grid shows for
                // the bound data.
                pageableGrid.SetDataSource(query, query.Name);

                labelError.Visible = false;
            }
            catch (Exception exception)
            {
                // A bind failure is logged and shown in the red label instead of a dialog.
                // Execution then goes on to formatting and UpdateControls.
                Logger.LogException(exception);
                labelError.Text    = String.Format(Resources.InvalidQuerySQL, query.Name);
                labelError.Visible = true;
            }

            // Formatting has its own try block, so a formatting error is reported while the grid
            // stays bound and the controls still get enabled.
            if (query.Design != null)
            {
                try
                {
                    UltraGridFormatter.Format(pageableGrid.UltraGrid, pageableGrid.DataTable, query.Design, false);
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex, "Failed to format query results.");
                }
            }

            // Runs whether the bind succeeded or failed, so the toolbar is enabled even while
            // labelError is shown.
            UpdateControls(true,false);
        }

        /// <summary>
        /// Returns true only when a current query exists and the template dialog closes with OK.
        /// The dialog receives the templates folder, the query and the currently bound table.
        /// </summary>
        private bool CreateNewPowerPointTemplate()
        {
            if (m_presenter.CurrentQuery != null)
            {
                using (CreateReportTemplateDialog createReportDialog = new CreateReportTemplateDialog(CoreServices.Export.PPTQueriesTemplatesFolderPath, m_presenter.CurrentQuery, CurrentDataQuery))
                {
                    if (createReportDialog.ShowDialog() == DialogResult.OK)
                    {
                        Messaging.ShowInformationMessage(Resources.PrintReadyTemplateCreated);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns rawData itself when the query has no design. Otherwise it builds a new table
        /// with the same column names and fills it with display-formatted values, leaving the
        /// grid's table untouched.
        /// </summary>
        private DataTable FormatData(DataTable rawData , IQueryRecord query)
        {
            if (query.Design == null)
                return rawData;

            DataTable date =  new DataTable();
            foreach (DataColumn column in rawData.Columns)
            {
                if (column.DataType == typeof(byte[]))
                {
                    date.Columns.Add(column.ColumnName, typeof(byte[]));
                }
                else
                {
                    // Columns.Add(name) creates a string column, so every non-binary value below
                    // is stored as text.
                    date.Columns.Add(column.ColumnName);
                }


            }

            foreach (DataRow row in rawData.Rows)
            {
                DataRow dataRow = date.NewRow();
                foreach (DataColumn column in rawData.Columns)
                {
                    if (column.DataType == typeof(byte[]))
                    {
                        // Binary values are copied as they are, since a string conversion would
                        // lose their content.
                        dataRow[column.ColumnName] = row[column];
                    }
                    else
                    {
                        string fieldAlias = column.ColumnName;
                        string tableName = string.Empty;
                        string fieldName = string.Empty;
                        // Formatting falls back to the value's ToString when the alias is unknown,
                        // the table is not found, or the field is not found. For example, 12.5 in
                        // an unmapped column becomes "12.5", and DBNull becomes an empty string.
                        if (!query.Design.GetInfoForAlias(fieldAlias, out tableName, out fieldName))
                        {
                            dataRow[column.ColumnName] = row[column].ToString();
                            continue;
                        }

                        Table table = BaseServices.TemplateService.GetTableByName(tableName);

                        if (table == null)
                        {
                            dataRow[column.ColumnName] = row[column].ToString();
                            continue;
                        }

                        Field field = table.GetFieldByName(fieldName);

                        if (field == null)
                        {
                            dataRow[column.ColumnName] = row[column].ToString();
                            continue;
                        }

                        // Only a column whose alias resolves to a known table and field gets that
                        // field's own formatting.
                        dataRow[column.ColumnName] = field.FormatValue(row[column]);
                        
                    }               
                }

                date.Rows.Add(dataRow);
            }

            // The image helper runs on the new table, so it sees the byte[] columns copied above.
            System.Drawing.ImageHelper.AddImageAsBitMapColumnToDataTable(date);

            return date;
        }

        /// <summary>
        /// Checks the action against the grid's key action mappings for the grid's current state,
        /// which is the same test a keyboard shortcut would go through.
        /// </summary>
        private bool CanPerformAction(UltraGridAction action)
        {
            return (pageableGrid.UltraGrid.KeyActionMappings.IsActionAllowed(action, pageableGrid.UltraGrid.CurrentState));
        }

        /// <summary>
        /// Returns null when nothing is bound. Otherwise it works on a copy, so renaming,
        /// reordering and removing columns never touch the grid's table.
        /// </summary>
        private DataTable GetDataTableWithSelectedColumns()
        {
            if (CurrentDataQuery == null)
                return null;

            DataTable selectedDataTable = CurrentDataQuery.Copy();

            foreach (UltraGridColumn col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                // Visible columns move to their on-screen position and take their header caption
                // as the column name. For example, a column keyed A with caption "Alpha" becomes
                // "Alpha".
                if (col.IsVisibleInLayout)
                {
                    selectedDataTable.Columns[col.Key].SetOrdinal(col.Header.VisiblePosition);
                    selectedDataTable.Columns[col.Key].ColumnName = col.Header.Caption;
                }
            }

            // Removal runs in a second loop and by Key. Hidden columns were never renamed in the
            // first loop, so their Key still matches a column in the copy.
            foreach (UltraGridColumn col in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Hidden)
                    selectedDataTable.Columns.Remove(col.Key);
            }

            return selectedDataTable;
        }

        /// <summary>
        /// Deletes only after the user confirms a message built from the bound table's name. The
        /// wait cursor is reset in finally even when deletion throws.
        /// </summary>
        private void ToolStripButtonDeleteQuery_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                if (CurrentDataQuery != null)
                {
                    if (Messaging.ShowYesNoMessage(
                        string.Format(
                            Resources.msgDeleteSelectedQueryConfirmation,
                            CurrentDataQuery.TableName), false) ==
                        DialogResult.Yes)
                    {
                        m_presenter.DeleteSelectedQuery();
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

        /// <summary>
        /// Reruns the current query through the grid and then reapplies the design formatting, as
        /// ExecuteQuery does after binding.
        /// </summary>
        private void ToolStripButtonExecuteQuery_Click(object sender, EventArgs e)
        {
            try
            {
                pageableGrid.RefreshData();

                if (m_presenter.CurrentQuery?.Design != null)
                {
                    try
                    {
                        UltraGridFormatter.Format(pageableGrid.UltraGrid, pageableGrid.DataTable, m_presenter.CurrentQuery.Design, false);
                    }
                    catch (Exception ex)
                    {
                        Messaging.LogAndShowErrorMessage(ex, "Failed to format query results.");
                    }
                }                              

                toolStripButtonSaveAs.Enabled = pageableGrid.UltraGrid.GridHasFilter("RowId");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Starts the 3D plume interpolation through the presenter and shows a wait cursor while it
        /// runs.
        /// </summary>
        private void ToolStripButtonInterpolate3D_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                m_presenter.LaunchInterpolate3DPlume();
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


        /// <summary>
        /// Starts the presenter's report editor. The print menu item also leads here.
        /// </summary>
        private void ToolStripButtonReport_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                m_presenter.LaunchReportEditor();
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

        /// <summary>
        /// Passes the bound table's name to the presenter's pivot-template export, and does nothing
        /// when no table is bound.
        /// </summary>
        private void ToolStripButtonCreateCrosstab_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (CurrentDataQuery != null)
                {
                    m_presenter.ExportToExcelPivotTemplate(CurrentDataQuery.TableName);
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

        /// <summary>
        /// A failure here is shown with the module-load message instead of the plain exception
        /// text.
        /// </summary>
        private void ToolStripButtonNewQuery_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.CreateNewQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgCannotLoadModule);
            }
        }


        /// <summary>
        /// EditQuery returns false when no valid query can be edited, and the user then sees a
        /// warning.
        /// </summary>
        private void ToolStripButtonEditQuery_Click(object sender, EventArgs e)
        {
            try
            {
                bool isValid = m_presenter.EditQuery();

                if (!isValid)
                    Messaging.ShowWarningMessage(Resources.NoValidQuerySelectedToExecute);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Starts the presenter's QAQC assessment, and any exception is logged and shown.
        /// </summary>
        private void ToolStripButtonPerformanceLabQC_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.LaunchQAQCAssessment();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Makes the column chooser list columns in grid order and gives it the same title as the
        /// tooltip text, centred on screen.
        /// </summary>
        private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            try
            {
                e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.SameAsGrid;
                e.Dialog.Text = Properties.Resources.ultraGridToolTipText;
                e.Dialog.StartPosition = FormStartPosition.CenterScreen;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonCollumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                pageableGrid.UltraGrid.ShowColumnChooser(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Reuses the Report button handler, so printing from the menu and from the toolbar behave
        /// alike.
        /// </summary>
        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.ToolStripButtonReport_Click(sender, e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sends only the visible columns, in on-screen order and under their captions, to the
        /// presenter's Excel template export.
        /// </summary>
        private void ToolStripButtonPrintReady_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (CurrentDataQuery != null)
                {
                    DataTable selectedDataTable = GetDataTableWithSelectedColumns();

                    m_presenter.ExportToExcelTemplate(selectedDataTable);
                }

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            
        }

        /// <summary>
        /// Like Print Ready, but goes to the chart template export and has no null-table check
        /// before building the column subset.
        /// </summary>
        private void ToolStripButtonTimeSeries_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                DataTable selectedDataTable = GetDataTableWithSelectedColumns();

                m_presenter.ExportToExcelChartTemplate(selectedDataTable);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// OpenLink = false stops the control's own link handling, and the link is opened through
        /// Process.Start instead. On failure, the message names the link, or shows an empty name
        /// when there is none.
        /// </summary>
        private void UltraFormattedTextEditor1_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
        {
            try
            {
                e.OpenLink = false;
                Process.Start(e.LinkRef);
            }
            catch (Exception ex)
            {
                string linkName = "";
                if (e != null && e.LinkRef != null)
                {
                    linkName = e.LinkRef;
                }
                Messaging.ShowInformationMessage(string.Format(Resources.CannotLaunchHyperlink, linkName),ex);
            }
            
        }

        /// <summary>
        /// Needs a current query that is designed. Otherwise it returns silently (no query) or
        /// explains why it cannot save (query not designed).
        /// </summary>
        private void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
        {            
            try    
            {                                    
                if (m_presenter.CurrentQuery == null)
                    return;                

                if(!m_presenter.CurrentQuery.IsDesigned)
                {
                    Messaging.ShowInformationMessage(string.Format(Resources.CannotSaveAs, m_presenter.CurrentQuery.Name));
                    return;
                }

                List<WhereCondition> hiddenColumns = new List<WhereCondition>();
                List<string> weakConditions = new List<string>();

                // Both lists are passed by ref and filled from the grid's hidden columns and
                // filter conditions. The RowId condition is then dropped by FieldName.
                pageableGrid.UltraGrid.GetHiddenColumnsAndConditions(ref hiddenColumns, ref weakConditions);
                // Remove the ROW ID condition created
                hiddenColumns = hiddenColumns.Where(oo => oo.FieldName != "RowId").ToList();

                m_presenter.SaveAsQuery(weakConditions , hiddenColumns);                
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Lists the PowerPoint templates for the current query. When none exist, it offers to
        /// create one and searches again. The user then picks a template and a save path, and the
        /// formatted data is written there and opened.
        /// </summary>
        private void ToolStripButtonPrintToPowerPoint_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.CurrentQuery == null)
                    return;

                var queryName = m_presenter.CurrentQuery.Name;
                var pptTemplate = string.Empty;
                var pptTemplates = m_presenter.GetQueryPPTTemplates(CoreServices.Export.PPTQueriesTemplatesFolderPath, queryName);

                if (pptTemplates == null || pptTemplates.Count == 0)
                {
                    var result = Messaging.ShowYesNoMessage(string.Format(Resources.NoQueryTemplateForSelectedQuery, queryName), false);
                    if (result == DialogResult.Yes)
                    {
                        if (CreateNewPowerPointTemplate() == false)
                            return;
                        Logger.LogVerbose("New query report template created. Re-indexing...");
                        pptTemplates = m_presenter.GetQueryPPTTemplates(CoreServices.Export.PPTQueriesTemplatesFolderPath, queryName);
                    }
                    else
                        return;
                }

                // Creating a template does not guarantee that the second search finds it, so an
                // empty list still ends the command.
                if (pptTemplates.Count == 0)
                {
                    Logger.LogVerbose("No query report templates found.");
                    return;
                }

                using (OpenInputBox input = new OpenInputBox(pptTemplates, string.Empty))
                {
                    input.Title = Resources.SelectTemplateTitle;
                    input.Label = Resources.SelectATemplate;
                    input.HelpTopicName = "print-to-office-templates.htm";
                    if (input.ShowDialog() != DialogResult.OK)
                        return;

                    pptTemplate = input.SelectedValue;
                }

                // The save dialog receives the chosen template's extension, including the dot, for
                // example ".pptx".
                using (SaveReportDialog saveReportDialog = new SaveReportDialog(Path.GetExtension(pptTemplate)))
                {
                    if (saveReportDialog.ShowDialog() == DialogResult.OK)
                    {                       
                        // Formats the whole bound table, not the visible-column subset that the
                        // Excel exports use.
                        var data = FormatData(CurrentDataQuery, m_presenter.CurrentQuery);
                        
                        m_presenter.PrintToPowerPoint(pptTemplate, data, saveReportDialog.FilePath);

                        // The saved file is opened with the shell's default application for its
                        // type.
                        Process.Start(saveReportDialog.FilePath);
                    }
                }

            }
            catch (FileFormatException ex)
            {
                // A FileFormatException is treated as a damaged template rather than as a general
                // error.
                Messaging.ShowInformationMessage(Resources.CorruptedPPTTemplate, ex);
            }
            catch (IOException ex)
            {
                // Takes the first single-quoted text in the message as the file name, so "file
                // 'out.pptx' in use" gives "out.pptx". A quote at index 0 or a missing second
                // quote falls back to the generic message.
                int pStart = ex.Message.IndexOf("'");
                int pEnd = ex.Message.IndexOf("'",pStart+1);
                if (pStart > 0 && pEnd > 0)
                {
                    string fileName = ex.Message.Substring(pStart + 1, pEnd - pStart - 1);
                    Messaging.ShowInformationMessage(string.Format(Resources.FileIsOpen, fileName), ex);
                }
                else
                {
                    Messaging.ShowInformationMessage(Resources.PowerpointFileIsOpen, ex);
                }
                
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


        /// <summary>
        /// Creates a template on its own. The true or false result is not used here.
        /// </summary>
        private void ToolStripButtonNewTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                CreateNewPowerPointTemplate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }            
        }

        /// <summary>
        /// The presenter is disposed along with the designer components. The shell PageSizeChanged
        /// handler is detached here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching first stops the shell's event from keeping this control reachable and
                // from triggering a refresh through a disposed presenter.
                CoreServices.Shell.PageSizeChanged -= OnRowsToLoadChangeHandler;

                if (m_presenter != null)
                    m_presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu, the toolbar items and their click handlers, and then adds the
        /// grid, the label and the navigator. The context menu is not given to the grid here,
        /// because UpdateControls assigns it only when controls are enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QueryResultsView));
            this.contextMenuStripDataQuery = new ContextMenuStrip(this.components);
            this.toolStripMenuItemHideSelectedColumns = new ToolStripMenuItem();
            this.toolStripMenuItemShowAllColumns = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new ToolStripMenuItem();
            this.toolStripMenuItemCopy = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripMenuItemExport = new ToolStripMenuItem();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItemRefresh = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.toolStripMenuItemSetEqualWidth = new ToolStripMenuItem();
            this.bindingSource1 = new BindingSource(this.components);
            this.bindingNavigator1 = new BindingNavigator(this.components);
            this.bindingNavigatorSeparator2 = new ToolStripSeparator();
            this.toolStripButtonNewQuery1 = new ToolStripButton();
            this.bindingNavigatorEditQuery = new ToolStripButton();
            this.toolStripButtonSaveAs = new ToolStripButton();
            this.toolStripButtonExecuteQuery1 = new ToolStripButton();
            this.bindingNavigatorDeleteQuery = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButtonInterpolate3D1 = new ToolStripButton();
            this.toolStripButtonPerformanceLabQC1 = new ToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripButtonCreateCrosstab1 = new ToolStripButton();
            this.toolStripButtonExport = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButtonPrintReady = new ToolStripButton();
            this.toolStripButtonTimeSeries = new ToolStripButton();
            this.toolStripButtonReport1 = new ToolStripButton();
            this.toolStripButtonNewTemplate = new ToolStripButton();
            this.toolStripButtonPrintToPowerPoint = new ToolStripButton();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.toolStripButtonCollumnChooser = new ToolStripButton();
            this.ultraGridFilterUIProvider1 = new UltraGridFilterUIProvider(this.components);
            this.pageableGrid = new PageableGrid();
            this.labelError = new Label();
            this.contextMenuStripDataQuery.SuspendLayout();
            ((ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((ISupportInitialize)(this.bindingNavigator1)).BeginInit();
            this.bindingNavigator1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripDataQuery
            // 
            this.contextMenuStripDataQuery.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemHideSelectedColumns,
                this.toolStripMenuItemShowAllColumns,
                this.toolStripSeparator3,
                this.toolStripMenuItemSelectAll,
                this.toolStripMenuItemCopy,
                this.toolStripSeparator1,
                this.toolStripMenuItemExport,
                this.printToolStripMenuItem,
                this.toolStripSeparator2,
                this.toolStripMenuItemRefresh,
                this.toolStripMenuItem1,
                this.toolStripMenuItemSetEqualWidth});
            this.contextMenuStripDataQuery.Name = "contextMenuStripDataFilter";
            resources.ApplyResources(this.contextMenuStripDataQuery, "contextMenuStripDataQuery");
            // 
            // toolStripMenuItemHideSelectedColumns
            // 
            this.toolStripMenuItemHideSelectedColumns.Name = "toolStripMenuItemHideSelectedColumns";
            resources.ApplyResources(this.toolStripMenuItemHideSelectedColumns, "toolStripMenuItemHideSelectedColumns");
            this.toolStripMenuItemHideSelectedColumns.Click += new EventHandler(this.ToolStripMenuItemHideSelectedColumns_Click);
            // 
            // toolStripMenuItemShowAllColumns
            // 
            this.toolStripMenuItemShowAllColumns.Name = "toolStripMenuItemShowAllColumns";
            resources.ApplyResources(this.toolStripMenuItemShowAllColumns, "toolStripMenuItemShowAllColumns");
            this.toolStripMenuItemShowAllColumns.Click += new EventHandler(this.ToolStripMenuItemShowAllColumns_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            this.toolStripMenuItemSelectAll.Click += new EventHandler(this.ToolStripMenuItemSelectAll_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Click += new EventHandler(this.ToolStripMenuItemCopy_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemExport
            // 
            this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            resources.ApplyResources(this.toolStripMenuItemExport, "toolStripMenuItemExport");
            this.toolStripMenuItemExport.Click += new EventHandler(this.ToolStripButtonExport_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new EventHandler(this.PrintToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItemRefresh
            // 
            this.toolStripMenuItemRefresh.Name = "toolStripMenuItemRefresh";
            resources.ApplyResources(this.toolStripMenuItemRefresh, "toolStripMenuItemRefresh");
            this.toolStripMenuItemRefresh.Click += new EventHandler(this.ToolStripMenuItemRefresh_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItemSetEqualWidth
            // 
            this.toolStripMenuItemSetEqualWidth.CheckOnClick = true;
            this.toolStripMenuItemSetEqualWidth.Name = "toolStripMenuItemSetEqualWidth";
            resources.ApplyResources(this.toolStripMenuItemSetEqualWidth, "toolStripMenuItemSetEqualWidth");
            this.toolStripMenuItemSetEqualWidth.Click += new EventHandler(this.ToolStripMenuItemSetEqualWidth_Click);
            // 
            // bindingNavigator1
            // 
            this.bindingNavigator1.AddNewItem = null;
            this.bindingNavigator1.BindingSource = this.bindingSource1;
            this.bindingNavigator1.CountItem = null;
            this.bindingNavigator1.DeleteItem = null;
            this.bindingNavigator1.GripStyle = ToolStripGripStyle.Hidden;
            this.bindingNavigator1.Items.AddRange(new ToolStripItem[] {
                this.bindingNavigatorSeparator2,
                this.toolStripButtonNewQuery1,
                this.bindingNavigatorEditQuery,
                this.toolStripButtonSaveAs,
                this.toolStripButtonExecuteQuery1,
                this.bindingNavigatorDeleteQuery,
                this.toolStripSeparator4,
                this.toolStripButtonInterpolate3D1,
                this.toolStripButtonPerformanceLabQC1,
                this.toolStripSeparator6,
                this.toolStripButtonCreateCrosstab1,
                this.toolStripButtonExport,
                this.toolStripSeparator5,
                this.toolStripButtonPrintReady,
                this.toolStripButtonTimeSeries,
                this.toolStripButtonReport1,
                this.toolStripButtonNewTemplate,
                this.toolStripButtonPrintToPowerPoint,
                this.toolStripSeparator7,
                this.toolStripButtonCollumnChooser});
            resources.ApplyResources(this.bindingNavigator1, "bindingNavigator1");
            this.bindingNavigator1.MoveFirstItem = null;
            this.bindingNavigator1.MoveLastItem = null;
            this.bindingNavigator1.MoveNextItem = null;
            this.bindingNavigator1.MovePreviousItem = null;
            this.bindingNavigator1.Name = "bindingNavigator1";
            this.bindingNavigator1.PositionItem = null;
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            // 
            // toolStripButtonNewQuery1
            // 
            this.toolStripButtonNewQuery1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewQuery1.Image = Resources.databases_blue_new_16;
            resources.ApplyResources(this.toolStripButtonNewQuery1, "toolStripButtonNewQuery1");
            this.toolStripButtonNewQuery1.Name = "toolStripButtonNewQuery1";
            this.toolStripButtonNewQuery1.Click += new EventHandler(this.ToolStripButtonNewQuery_Click);
            // 
            // bindingNavigatorEditQuery
            // 
            this.bindingNavigatorEditQuery.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorEditQuery.Image = Resources.databases_blue_edit_16;
            this.bindingNavigatorEditQuery.Name = "bindingNavigatorEditQuery";
            resources.ApplyResources(this.bindingNavigatorEditQuery, "bindingNavigatorEditQuery");
            this.bindingNavigatorEditQuery.Click += new EventHandler(this.ToolStripButtonEditQuery_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveAs, "toolStripButtonSaveAs");
            this.toolStripButtonSaveAs.Image = Resources.funnel_floppy_disk_16;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Click += new EventHandler(this.ToolStripButtonSaveAs_Click);
            // 
            // toolStripButtonExecuteQuery1
            // 
            this.toolStripButtonExecuteQuery1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExecuteQuery1.Image = Resources.databases_blue_play_16;
            resources.ApplyResources(this.toolStripButtonExecuteQuery1, "toolStripButtonExecuteQuery1");
            this.toolStripButtonExecuteQuery1.Name = "toolStripButtonExecuteQuery1";
            this.toolStripButtonExecuteQuery1.Click += new EventHandler(this.ToolStripButtonExecuteQuery_Click);
            // 
            // bindingNavigatorDeleteQuery
            // 
            this.bindingNavigatorDeleteQuery.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorDeleteQuery, "bindingNavigatorDeleteQuery");
            this.bindingNavigatorDeleteQuery.Name = "bindingNavigatorDeleteQuery";
            this.bindingNavigatorDeleteQuery.Click += new EventHandler(this.ToolStripButtonDeleteQuery_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonInterpolate3D1
            // 
            this.toolStripButtonInterpolate3D1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInterpolate3D1.Image = Resources.plume_16;
            resources.ApplyResources(this.toolStripButtonInterpolate3D1, "toolStripButtonInterpolate3D1");
            this.toolStripButtonInterpolate3D1.Name = "toolStripButtonInterpolate3D1";
            this.toolStripButtonInterpolate3D1.Click += new EventHandler(this.ToolStripButtonInterpolate3D_Click);
            // 
            // toolStripButtonPerformanceLabQC1
            // 
            this.toolStripButtonPerformanceLabQC1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceLabQC1.Image = Resources.ok_16;
            resources.ApplyResources(this.toolStripButtonPerformanceLabQC1, "toolStripButtonPerformanceLabQC1");
            this.toolStripButtonPerformanceLabQC1.Name = "toolStripButtonPerformanceLabQC1";
            this.toolStripButtonPerformanceLabQC1.Click += new EventHandler(this.ToolStripButtonPerformanceLabQC_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonCreateCrosstab1
            // 
            this.toolStripButtonCreateCrosstab1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreateCrosstab1.Image = Resources.crosstab_16;
            resources.ApplyResources(this.toolStripButtonCreateCrosstab1, "toolStripButtonCreateCrosstab1");
            this.toolStripButtonCreateCrosstab1.Name = "toolStripButtonCreateCrosstab1";
            this.toolStripButtonCreateCrosstab1.Click += new EventHandler(this.ToolStripButtonCreateCrosstab_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Image = Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new EventHandler(this.ToolStripButtonExport_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonPrintReady
            // 
            this.toolStripButtonPrintReady.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrintReady.Image = Resources.export_16;
            resources.ApplyResources(this.toolStripButtonPrintReady, "toolStripButtonPrintReady");
            this.toolStripButtonPrintReady.Name = "toolStripButtonPrintReady";
            this.toolStripButtonPrintReady.Click += new EventHandler(this.ToolStripButtonPrintReady_Click);
            // 
            // toolStripButtonTimeSeries
            // 
            this.toolStripButtonTimeSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeSeries.Image = Resources.chart_pie_16;
            resources.ApplyResources(this.toolStripButtonTimeSeries, "toolStripButtonTimeSeries");
            this.toolStripButtonTimeSeries.Name = "toolStripButtonTimeSeries";
            this.toolStripButtonTimeSeries.Click += new EventHandler(this.ToolStripButtonTimeSeries_Click);
            // 
            // toolStripButtonReport1
            // 
            this.toolStripButtonReport1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReport1.Image = Resources.printer_16;
            resources.ApplyResources(this.toolStripButtonReport1, "toolStripButtonReport1");
            this.toolStripButtonReport1.Name = "toolStripButtonReport1";
            this.toolStripButtonReport1.Click += new EventHandler(this.ToolStripButtonReport_Click);
            // 
            // toolStripButtonNewTemplate
            // 
            this.toolStripButtonNewTemplate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewTemplate, "toolStripButtonNewTemplate");
            this.toolStripButtonNewTemplate.Name = "toolStripButtonNewTemplate";
            this.toolStripButtonNewTemplate.Click += new EventHandler(this.ToolStripButtonNewTemplate_Click);
            // 
            // toolStripButtonPrintToPowerPoint
            // 
            this.toolStripButtonPrintToPowerPoint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPrintToPowerPoint, "toolStripButtonPrintToPowerPoint");
            this.toolStripButtonPrintToPowerPoint.Name = "toolStripButtonPrintToPowerPoint";
            this.toolStripButtonPrintToPowerPoint.Click += new EventHandler(this.ToolStripButtonPrintToPowerPoint_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButtonCollumnChooser
            // 
            this.toolStripButtonCollumnChooser.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCollumnChooser.Image = Resources.table_selection_column_16;
            resources.ApplyResources(this.toolStripButtonCollumnChooser, "toolStripButtonCollumnChooser");
            this.toolStripButtonCollumnChooser.Name = "toolStripButtonCollumnChooser";
            this.toolStripButtonCollumnChooser.Click += new EventHandler(this.ToolStripButtonCollumnChooser_Click);
            // 
            // pageableGrid
            // 
            this.pageableGrid.AutomaticPaging = true;
            this.pageableGrid.CurrentPage = -1;
            this.pageableGrid.DataTypeName = "Query:";
            resources.ApplyResources(this.pageableGrid, "pageableGrid");
            this.pageableGrid.Name = "pageableGrid";
            this.pageableGrid.SelectedData = "[None]";
            this.pageableGrid.ShowDataType = true;
            this.pageableGrid.ShowRowIdColumn = true;
            this.pageableGrid.ShowStatusStrip = true;
            this.pageableGrid.ToolStrip = this.bindingNavigator1;
            this.pageableGrid.TotalPages = 0;
            // 
            // labelError
            // 
            this.labelError.AutoEllipsis = true;
            resources.ApplyResources(this.labelError, "labelError");
            this.labelError.ForeColor = Color.Red;
            this.labelError.Name = "labelError";
            // 
            // QueryResultsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pageableGrid);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.bindingNavigator1);
            this.Name = "QueryResultsView";
            this.contextMenuStripDataQuery.ResumeLayout(false);
            ((ISupportInitialize)(this.bindingSource1)).EndInit();
            ((ISupportInitialize)(this.bindingNavigator1)).EndInit();
            this.bindingNavigator1.ResumeLayout(false);
            this.bindingNavigator1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
