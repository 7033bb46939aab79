/*
 * Shows one template table's records in a paged grid and lets the user add, edit, delete, save,
 * export and print them; for a station-related table the rows are filtered to one station. The
 * constructor wires the grid events, builds the context menu and loads the saved layout. It then
 * calls RefreshGrid, where GetTableData queries the current page, strips constraints and binds the
 * resulting DataTable m_stationRelated, and FormatGridAccordingSelectedStationRelatedTable formats
 * it. Edits live in that DataTable's row states and are flagged through m_hasChanges, the save
 * warning and DataModified. SaveChanges validates with ValidateDataGrid, which UltraGrid_Error
 * reports through m_successfullyValidateData, checks mandatory fields and keys, then stores
 * deleted, added and edited rows and accepts them. The station used is SpecificStationId, or else
 * the active station.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data; 
using System.Data.Common;
using System.Windows.Forms;
using System.Drawing;
using System.IO; 
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.Common;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.StationManager.Properties;
using Resources = GALMETRA.DataManagement.StationManager.Properties.Resources;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using ErrorEventArgs = Infragistics.Win.UltraWinGrid.ErrorEventArgs;

namespace GALMETRA.DataManagement.StationManager
{
    /// <summary>
    /// Most menu and grid handlers below wrap their work in try/catch and report failures through
    /// Messaging, so an exception in one handler is shown to the user instead of escaping into the
    /// grid's event loop.
    /// </summary>
    public class UserControlTable : System.Windows.Forms.UserControl
    {
        const string LIST   = "1";
        const string SOIL   = "2";

        /// <summary>
        /// Column under the last click or activation; set by UltraGrid_AfterCellActivate and
        /// UltraGrid_MouseClick.
        /// </summary>
        UltraGridColumn     m_selectedColumn;       
        /// <summary>
        /// Template field of the active cell's column, looked up by column key in
        /// UltraGrid_AfterCellActivate; UltraGrid_KeyDown reads it to decide whether Return commits
        /// the row.
        /// </summary>
        Field               m_selectedField = null; 
        private Table       m_table;
        /// <summary>
        /// DataTable for the current page that the grid is bound to. Its row states (Added,
        /// Modified, Deleted) are the only record of unsaved edits, and RefreshGrid replaces it
        /// wholesale. It is null until the first GetTableData succeeds.
        /// </summary>
        private DataTable   m_stationRelated;
        ContextMenuStrip    m_ContextMenuStripStationData;
        /// <summary>
        /// Kept as a field because UltraGrid_InitializeLayout checks it for narrow tables and
        /// resizeColumns_Click reads its Checked state.
        /// </summary>
        ToolStripMenuItem   resizeColumns;

        /// <summary>
        /// Layout file for this project and table; SaveGridSettings does nothing while it is empty.
        /// </summary>
        string              m_gridSettingsFilePath = string.Empty;
        
        /// <summary>
        /// Template field that holds the station id. GetTableData sets it for station-related
        /// tables, and it stays null for the station table itself. AddRecord, SaveAddedRecords and
        /// SetStationIDForTable write the station id into the column it names.
        /// </summary>
        private Field       m_stationFieldFK        = null;
        private IStatusListener m_statusListener    = null;
        /// <summary>
        /// Set after the first binding so FormatGridAccordingSelectedStationRelatedTable reloads
        /// the saved layout only once, after data is bound, and not on every refresh.
        /// </summary>
        private bool        m_gridSettingsLoaded    = false; 
        /// <summary>
        /// Zero-based page index passed to the query; GetTableData and the CurrentPage setter keep
        /// it inside the page range.
        /// </summary>
        private int         m_currentPage;
        /// <summary>
        /// Page count returned by the last ExecuteQuery call.
        /// </summary>
        private int         m_totalPages;
        /// <summary>
        /// Unsaved-edit flag behind HasChanges. Grid update and insert events raise it; a save, a
        /// reject or a no-change save clears it.
        /// </summary>
        private bool        m_hasChanges;
        /// <summary>
        /// Cleared by UltraGrid_Error while ValidateDataGrid is true. HasChangedRecords reads it
        /// after UpdateData, resets it to true and throws, so one failed validation is reported
        /// once.
        /// </summary>
        private bool        m_successfullyValidateData = true; 

        private System.ComponentModel.IContainer components;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider;
        private System.Windows.Forms.Label labelPrimaryKeyWarning;
        private PageableGrid pageableGrid;
        private System.Windows.Forms.Label labelMandatoryHidenFields;

        /// <summary>
        /// specificStationId, when given, shows and edits that station's records (the compare
        /// station) instead of the active station's.
        /// </summary>
        public UserControlTable(Table table, IStatusListener statusListener, int? specificStationId = null)
        {
            // Set before anything else because RefreshGrid reads it through StationId to choose
            // which station's records to load.
            SpecificStationId = specificStationId;
            Cursor = Cursors.WaitCursor;
            m_statusListener = statusListener;
            m_statusListener?.SetStatusText(string.Format(Resources.msgLoadingUserControlTable, table.Alias));
            // The layout file path depends only on the project and table names, so it is fixed for
            // the life of the control.
            m_gridSettingsFilePath = FilesAndFolders.GridStationDataViewSettingsFilePath(CoreServices.Project.CurrentProject.Name, table.Name);
            m_selectedField = null;
            try
            {
                InitializeComponent();
                // AfterRowInsert and AfterRowsDeleted each get two handlers.
                // UltraGrid_updateRecords shows the save warning, while the handlers added further
                // down highlight the row and raise DataModified.
                pageableGrid.UltraGrid.AfterRowInsert += new RowEventHandler(UltraGrid_updateRecords);
                pageableGrid.UltraGrid.AfterRowsDeleted += new EventHandler(UltraGrid_updateRecords);
                pageableGrid.UltraGrid.MouseDown += UltraGrid_MouseDown;
                pageableGrid.UltraGrid.MouseClick += UltraGrid_MouseClick;
                pageableGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
                pageableGrid.UltraGrid.Error += UltraGrid_Error;
                pageableGrid.UltraGrid.DoubleClickCell += UltraGrid_DoubleClickCell;
                pageableGrid.UltraGrid.CellListSelect += UltraGrid_CellListSelect;
                pageableGrid.UltraGrid.CellDataError += UltraGrid_CellDataError;
                pageableGrid.UltraGrid.BeforeRowsDeleted += UltraGrid_BeforeRowsDeleted;
                pageableGrid.UltraGrid.BeforeColumnChooserDisplayed += UltraGrid_BeforeColumnChooserDisplayed;
                pageableGrid.UltraGrid.BeforeCellListDropDown += UltraGrid_BeforeCellListDropDown;
                pageableGrid.UltraGrid.AfterSortChange += UltraGrid_AfterSortChange;
                pageableGrid.UltraGrid.AfterRowUpdate += UltraGrid_AfterRowUpdate;
                pageableGrid.UltraGrid.AfterRowsDeleted += UltraGrid_AfterRowsDeleted;
                pageableGrid.UltraGrid.AfterRowInsert += UltraGrid_AfterRowInsert;
                pageableGrid.UltraGrid.AfterExitEditMode += UltraGrid_AfterExitEditMode;
                pageableGrid.UltraGrid.AfterCellUpdate += UltraGrid_AfterCellUpdate;
                pageableGrid.UltraGrid.AfterCellActivate += UltraGrid_AfterCellActivate;
                pageableGrid.UltraGrid.KeyDown += UltraGrid_KeyDown;
                // Leaving the grid does not end cell editing, so HasChangedRecords and
                // DeleteRecord explicitly commit the active row and then check whether a cell is
                // still in edit mode.
                pageableGrid.UltraGrid.ExitEditModeOnLeave = false;

                InitializeContextMenuStripStationData();
                // This first load runs before m_table and m_stationRelated are set, so a load
                // error is logged with an empty table name. A second load happens once, after data
                // is first bound.
                LoadGridSettings();

                m_table = table;
                // Must be set before RefreshGrid, since GetTableData, RefreshGrid and the
                // station-id helpers all branch on it.
                IsStationRelatedTable = m_table.IsStationRelatedTable();
                RefreshGrid();
                m_statusListener?.ResetStatusText();

                if (!table.HasPrimaryKey)
                    labelPrimaryKeyWarning.Visible = true;

                // A column the user must fill can't be edited when its field is hidden. The
                // warning appears when a not-null field is hidden, has no default, and is not the
                // station FK that the code fills itself. The first such field is enough.
                foreach (Field f in table.GetNotNullableFields())
                {
                    if (!f.Visible && string.IsNullOrEmpty(f.DefaultValue) && !f.IsStationFK())
                    {
                        labelMandatoryHidenFields.Visible = true;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure during construction is shown and the control stays usable with
                // whatever was loaded; the finally block still restores the cursor.
                m_statusListener?.SetStatusText(ex.Message);
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// For hyperlink fields, Return commits the row instead of reaching the grid, and the key
        /// press is suppressed so the grid does not act on it as well.
        /// </summary>
        private void UltraGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_selectedField != null && m_selectedField.Hyperlink && e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.CommitRow);
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Finalizer path: with disposing false only the base class runs, because managed
        /// components are released only on an explicit Dispose.
        /// </summary>
        ~UserControlTable()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // components is nulled after disposal so a second Dispose call skips it.
                if (disposing && components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the right-click menu once. ControlToolStripMenuItems looks items up by their Name
        /// strings ("Export", "Report", "AddRecords", "DeleteRecords"), so renaming an item here
        /// breaks its enable logic. The menu is attached to the grid in UltraGrid_InitializeLayout.
        /// </summary>
        private void InitializeContextMenuStripStationData()
        {
            m_ContextMenuStripStationData = new System.Windows.Forms.ContextMenuStrip();
            m_ContextMenuStripStationData.Opening += m_ContextMenuStripStationData_Opening;

            // Despite its label, this item opens the column chooser, where columns are hidden or
            // shown.
            ToolStripMenuItem tsHideSelectedColumns = new ToolStripMenuItem();
            tsHideSelectedColumns.Name = "HideSelectedColumns";
            tsHideSelectedColumns.Text = Properties.Resources.StationDataContextStripMenuHideSelectedColumns;
            tsHideSelectedColumns.Click += hideSelectedColumn_Click;
            m_ContextMenuStripStationData.Items.Add(tsHideSelectedColumns);

            ToolStripMenuItem showAllColumns = new ToolStripMenuItem();
            showAllColumns.Name = "ShowAllColumns";
            showAllColumns.Text = Properties.Resources.StationDataContextStripMenuShowAllColumns;
            showAllColumns.Click += showAllColumns_Click;
            m_ContextMenuStripStationData.Items.Add(showAllColumns);

            ToolStripMenuItem selectAll = new ToolStripMenuItem();
            selectAll.Name = "SelectAll";
            selectAll.Text = Properties.Resources.StationDataContextStripMenuSelectAll;
            selectAll.Click += selectAll_Click;
            m_ContextMenuStripStationData.Items.Add(selectAll);   
         
            ToolStripMenuItem copyItem = new ToolStripMenuItem();
            copyItem.Name = "Copy";
            copyItem.Text = Properties.Resources.StationDataContextStripMenuCopy;
            copyItem.Click += copy_Click;
            m_ContextMenuStripStationData.Items.Add(copyItem);

            m_ContextMenuStripStationData.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem addAtRowItem = new ToolStripMenuItem();
            addAtRowItem.Name = "AddRecords";
            addAtRowItem.Text = Properties.Resources.StationDataContextStripMenuAddRecord;
            addAtRowItem.Click += addRecordContextMenu_Click;
            m_ContextMenuStripStationData.Items.Add(addAtRowItem);

            ToolStripMenuItem saveItem = new ToolStripMenuItem();
            saveItem.Name = "SaveRecords";
            saveItem.ShortcutKeys = Keys.Control | Keys.S;
            saveItem.Text = Properties.Resources.StationDataContextStripMenuPost;
            saveItem.Click += SaveRecord_Click;
            m_ContextMenuStripStationData.Items.Add(saveItem);
            
            ToolStripMenuItem deleteItem = new ToolStripMenuItem();
            deleteItem.Name = "DeleteRecords";
            deleteItem.Text = Properties.Resources.StationDataContextStripMenuDeleteRecord;
            deleteItem.Click += deleteRecordContextMenu_Click;
            m_ContextMenuStripStationData.Items.Add(deleteItem);

            m_ContextMenuStripStationData.Items.Add(new ToolStripSeparator()); // -------

            ToolStripMenuItem exportItem = new ToolStripMenuItem();
            exportItem.Name = "Export";
            exportItem.Text = Properties.Resources.StationDataContextStripMenuExport;
            exportItem.Click += exportItem_Click;
            m_ContextMenuStripStationData.Items.Add(exportItem);

            ToolStripMenuItem printItem = new ToolStripMenuItem();
            printItem.Name = "Report";
            printItem.Text = Properties.Resources.StationDataContextStripMenuReport;
            printItem.ShortcutKeys = Keys.P | Keys.Control;
            printItem.Click += printItem_Click;
            m_ContextMenuStripStationData.Items.Add(printItem);

            m_ContextMenuStripStationData.Items.Add(new ToolStripSeparator()); // -------

            ToolStripMenuItem tsRefresh = new ToolStripMenuItem();
            tsRefresh.Name = "RefreshRecords";
            tsRefresh.Text = Properties.Resources.StationDataContextStripMenuRefresh;
            tsRefresh.Click += new EventHandler(tsRefresh_Click);
            m_ContextMenuStripStationData.Items.Add(tsRefresh);

            m_ContextMenuStripStationData.Items.Add(new ToolStripSeparator()); // -------

            // A check item. Because CheckOnClick is set, Checked has already flipped when
            // resizeColumns_Click runs.
            resizeColumns = new ToolStripMenuItem();
            resizeColumns.CheckOnClick = true;
            resizeColumns.Name = "AutoSizeColumnsToFit";
            resizeColumns.Text = Properties.Resources.StationDataContextStripMenuAutoSizeColumnsToFit;
            resizeColumns.Click += resizeColumns_Click;         
            m_ContextMenuStripStationData.Items.Add(resizeColumns);
        }

        /// <summary>
        /// Copy errors show only the message text and are not logged, unlike most other menu
        /// actions.
        /// </summary>
        void copy_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                CopyGridSelection();
            }
            catch (System.Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Checked means fit all columns to the grid width. Unchecked turns fitting off and resets
        /// every first-band column to a width of 100, discarding any custom widths.
        /// </summary>
        void resizeColumns_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (resizeColumns.Checked)
                {
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                }
                else
                {
                    pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

                    foreach (UltraGridColumn  dgvC in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        dgvC.Width = 100;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);                
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs each time the menu opens, so item enable states follow the current rows and
        /// selection.
        /// </summary>
        void m_ContextMenuStripStationData_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ControlToolStripMenuItems();
            }
            catch (System.Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void tsRefresh_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                RefreshGrid();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void exportItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                Export();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Printing is left to subscribers of OnAskPrintStationData; with none attached the item
        /// does nothing.
        /// </summary>
        void printItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (OnAskPrintStationData != null)
                {
                    OnAskPrintStationData.Invoke(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorUnableToPrint);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void deleteRecordContextMenu_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                DeleteRecord();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A QueryPermissionException is only logged, with no message to the user. Any other save
        /// failure is logged and shown.
        /// </summary>
        void SaveRecord_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                SaveChanges();
            }
            catch (QueryPermissionException qex)
            {
                Logger.LogException(qex);
                return;
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// AddRecord refuses the station table itself; any other exception during the add is shown
        /// here.
        /// </summary>
        void addRecordContextMenu_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                AddRecord();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void selectAll_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                SelectAll();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void showAllColumns_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ShowAllColumns();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        void hideSelectedColumn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                pageableGrid.UltraGrid.ShowColumnChooser(true);
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Restores only the Override category of the saved layout. AllowMultiCellOperations is
        /// then forced to All whatever the file held. A missing file is skipped, and an unreadable
        /// one is logged and ignored, so the grid keeps its defaults.
        /// </summary>
        private void LoadGridSettings()
        {
            if (!File.Exists(m_gridSettingsFilePath))
                return;

            using (FileStream stream = new FileStream(m_gridSettingsFilePath, FileMode.OpenOrCreate))
            {
                stream.Seek(0, SeekOrigin.Begin);

                try
                {
                    pageableGrid.UltraGrid.DisplayLayout.Load(stream, PropertyCategories.Override);
                    pageableGrid.UltraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                }
                catch (Exception ex)
                {
                    string tableName = "";
                    if (m_stationRelated != null)
                        tableName = m_stationRelated.TableName;
                    
                    Logger.LogException(ex, string.Format(Resources.msgErrorProblemLoadignGridDefaults, tableName));
                }
                stream.Close();
            }
        }

        /// <summary>
        /// Loads the data of the table, filtered by the station when the table is station related.
        /// </summary>
        private void GetTableData(Table table, int? stationId)
        {
            // The query is built from the grid's filter conditions. For a station-related table
            // with a station id, the base query comes from GetFilteredQueryFromDatabase and an AND
            // clause is added. The station table matches on its "Id" column; other tables match on
            // their station id field, or on a column named "station" when the template has none.
            // Example: stationId 42 on the station table gives Id = "42". Otherwise the unfiltered
            // query from GetFilteredQueryFromProject is used.
            DataTable dt = null;
            // Station Data
            IQueryRecord stationDataInQueryRecord = null;
            if (IsStationRelatedTable && stationId.HasValue)
            {
                stationDataInQueryRecord = BaseServices.Queries.GetFilteredQueryFromDatabase(table, pageableGrid.Conditions);

                WhereCondition condition = new WhereCondition();
                if (table.IsStationTable())
                {
                    condition.FieldName = "Id";
                }
                else
                {
                    Field stationIdField = table.GetStationIdField();
                    condition.FieldName = stationIdField != null ? stationIdField.Name : "station";
                }
                condition.LogicLink = " AND";
                condition.Operation = "=";
                condition.TableName = table.Name;
                // The id is passed as text, so 42 becomes "42" in the where condition.
                condition.Value = stationId.ToString();
                var whereConditions = new List<WhereCondition>();
                whereConditions.Add(condition);
                stationDataInQueryRecord.Design.AddWhereClauses(whereConditions);
            }
            else
            {
                stationDataInQueryRecord = BaseServices.Queries.GetFilteredQueryFromProject(table, pageableGrid.Conditions);
            }
            
            // Regenerates the query design after the where clauses are added and before
            // ExecuteQuery runs it.
            stationDataInQueryRecord.Design.RebuildXML(CoreServices.QueryExecuter);
            // Fetches only page m_currentPage and reports the page count back through
            // m_totalPages.
            dt = BaseServices.Queries.ExecuteQuery(stationDataInQueryRecord, m_currentPage, out m_totalPages);
            
            // Pulls a page that is past the end back to the last page. Example: with 3 pages and
            // page 5 requested, m_currentPage becomes 2. With 0 pages it becomes -1.
            if (m_currentPage >= m_totalPages - 1)
                m_currentPage = m_totalPages - 1;

            dt.TableName = table.Name;            

            // Without constraints, new or half-filled rows are not rejected while the user types.
            // Keys and required fields are checked later, in SaveChanges.
            PurgeConstraints(dt);

          
            pageableGrid.SetDataSource(dt, table.Alias, m_currentPage, m_totalPages);
            // The DataTable is bound before the station-field check below, so even when that check
            // throws, the grid already shows the loaded rows.
            this.m_stationRelated = dt;
             

            if (IsStationRelatedTable)
            {                
                m_stationFieldFK = table.GetStationIdField();
                // Every station-related table except the one named "station" must have a station
                // id field, or the later writes to m_stationFieldFK cannot work. That case is
                // reported by throwing.
                if (m_stationFieldFK == null && !table.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase))
                    throw new Exception(String.Format("{0} is not a station related table... things might not work properly", this.DataTable.TableName));
            }

        }

        /// <summary>
        /// Removes all constraints and lets every column take DBNull, so the grid can hold
        /// incomplete rows until save.
        /// </summary>
        private void PurgeConstraints(DataTable table)
        {
            table.Constraints.Clear();
            // allow nulls
            foreach (DataColumn column in table.Columns)
            {
                column.AllowDBNull = true;
            }
        }

        /// <summary>
        /// Rebinds the current DataTable and applies the template's formatting. For the station
        /// table, X and Y are converted to display coordinates using each field's decimal places.
        /// AcceptChanges then runs so that this conversion does not count as a user edit or show up
        /// as Modified rows on save.
        /// </summary>
        private void FormatGridAccordingSelectedStationRelatedTable()
        {
            if (m_stationRelated == null)
                return;
             
            if (m_table.IsStationTable())
            {
                CoreServices.Projection.ConvertToDisplayCoordForTable(m_stationRelated, m_table["X"].GetDecimalPlaces(), m_table["Y"].GetDecimalPlaces());
            }

            m_stationRelated.AcceptChanges();
            pageableGrid.SetDataSource(m_stationRelated, m_table.Alias, m_currentPage, m_totalPages);

            // Loads the layout file once, now that columns exist; later refreshes keep the layout
            // the user has since changed.
            if (!m_gridSettingsLoaded)
                LoadGridSettings();
            m_gridSettingsLoaded = true;

            UltraGridFormatter.Format(pageableGrid.UltraGrid, m_stationRelated, m_table);
           
        } // FormatGridAccordingSelectedStationRelatedTable

        /// <summary>
        /// Case-insensitive search for a text-box column by name. The last match wins, and the
        /// result is null when no text-box column has that name.
        /// </summary>
        private DataGridViewTextBoxColumn GetDataGridViewTextBoxColumn(string columnName, DataGridView dgv)
        {
            DataGridViewTextBoxColumn result = null;
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                if (dgv.Columns[i] is DataGridViewTextBoxColumn)
                {
                    if (dgv.Columns[i].Name.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                        result = (DataGridViewTextBoxColumn)dgv.Columns[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns None when nothing changed, Yes after a successful save, No after rejecting the
        /// edits, and Cancel when the user cancels, the save fails, or the grid holds invalid data.
        /// InvalidGridDataException from the change check or from SaveChanges is turned into
        /// Cancel. Other exceptions propagate.
        /// </summary>
        public DialogResult AskUserToCommitChangesIfAny()
        {
            int recordsAdded;
            int recordsModified;
            int recordsDeleted;

            DialogResult result = DialogResult.None;
            try
            {
                if (!HasChangedRecords(out recordsAdded, out recordsModified, out recordsDeleted))
                    return DialogResult.None;

                result = Messaging.ShowYesNoCancelMessage(
                    string.Format(Resources.msgAksUserToSaveStationRelatedChanges,
                                    recordsAdded,
                                    recordsModified,
                                    recordsDeleted,
                                    m_table.Name), false); 
                if (result == DialogResult.Yes)
                {
                    if (!SaveChanges())
                        return DialogResult.Cancel;
                }
                else if (result == DialogResult.No)
                {
                    RejectGridChanges();
                }
            }
            catch (InvalidGridDataException)
            {
                return DialogResult.Cancel; 
            }
            
            return result;

        }

        /// <summary>
        /// The active cell's pending edit is cancelled first, so a value still in the editor is not
        /// written back after RejectChanges. RejectChanges removes added rows, restores modified
        /// ones and undeletes deleted ones.
        /// </summary>
        public void RejectGridChanges()
        {
            if (pageableGrid.UltraGrid.ActiveCell != null)
            {
                pageableGrid.UltraGrid.ActiveCell.CancelUpdate(); 
            }
            m_stationRelated.RejectChanges();
            ResetUltraGridRowsAndCellAppearance();

        }

        /// <summary>
        /// Marks all current rows unchanged after a successful store, so the next change check
        /// starts from zero.
        /// </summary>
        private void AcceptGridChanges()
        {
            m_stationRelated.AcceptChanges();
            ResetUltraGridRowsAndCellAppearance();
        }

        /// <summary>
        /// Clears the edit highlight on the grid's rows, hides the save warning, clears
        /// m_hasChanges and removes row errors set by SetDataTablePrimaryKey. Save, reject and
        /// accept all share this reset.
        /// </summary>
        private void ResetUltraGridRowsAndCellAppearance()
        {
            foreach (UltraGridRow row in pageableGrid.UltraGrid.Rows)
            {
                row.Appearance.BackColor = Color.Empty;
            }
 
            pageableGrid.ShowSaveWarning(false);
            m_hasChanges = false;
            ClearErrors(m_stationRelated); 
        }
        
        /// <summary>
        /// Removes row and column errors from every row, deleted ones included.
        /// </summary>
        private void ClearErrors(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                row.ClearErrors();
            }
        }

        /// <summary>
        /// Updates grid, and project accrodingly by applying final changes to the stationrelated table
        /// changes can be added, deleted and edited. Of course for the stationRelated table...
        /// </summary>
        private void UpdateUI(bool hasChanges, bool hasChangesAdd)
        {
            // Runs only when something was stored. The station list is reloaded because
            // station-related edits can change it. A full refresh follows added rows in a table
            // with an identity field, so the grid shows values the store assigned, which the local
            // rows do not have.
            if (hasChanges)
            { 
                AcceptGridChanges();
                if (IsStationRelatedTable)
                    BaseServices.StationList.ReloadList();
              
                if (hasChangesAdd && m_table.HasIdentityField())
                        RefreshGrid();
            }
        }


        /// <summary>
        /// Sets the active station id on all rows of the table that are not deleted
        /// </summary>
        private void SetStationIDForTable(DataTable tbl)
        {
            // Skipped for a null table, for the table named "station" (case-insensitive), and for
            // tables that are not station related. Deleted rows are skipped because a DataRow in
            // the Deleted state throws on any field access.
            if (tbl == null || tbl.TableName.Equals("station", StringComparison.InvariantCultureIgnoreCase) || !IsStationRelatedTable)
                return;

            int activeStationId = StationId;
            foreach (DataRow row in tbl.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    row[m_stationFieldFK.Name] = activeStationId;
                }
            }
        }

        /// <summary>
        /// GetChanges returns null, not an empty table, when no row matches, hence the null check.
        /// </summary>
        private bool HasDeletedRecords()
        {
            DataTable dtChangedDeleted = m_stationRelated.GetChanges(DataRowState.Deleted);
            return dtChangedDeleted != null && dtChangedDeleted.Rows.Count > 0; 
        }

        /// <summary>
        /// Count-less overload. It has the same side effects as the full version: it commits the
        /// active row and can throw InvalidGridDataException.
        /// </summary>
        private bool HasChangedRecords()
        {
            int recordsAdded;
            int recordsModified;
            int recordsDeleted;

            return HasChangedRecords(out recordsAdded, out recordsModified, out recordsDeleted);
        }

        /// <summary>
        /// Before counting, this commits the active row and pushes pending grid values into the
        /// DataTable. It throws InvalidGridDataException if a cell is still in edit mode
        /// afterwards, which means the commit was refused. It also throws if UltraGrid_Error
        /// flagged bad data during UpdateData. A null table returns false with all counts at zero
        /// and the grid untouched.
        /// </summary>
        private bool HasChangedRecords(out int recordsAdded, out int recordsModified, out int recordsDeleted)
        {
            recordsAdded = 0;
            recordsModified = 0;
            recordsDeleted = 0;
 
            if (m_stationRelated == null)
                return false;

            //ask to commit grid changes
            pageableGrid.UltraGrid.PerformAction(UltraGridAction.CommitRow);

            //check for errors
            if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
            {
                throw new InvalidGridDataException("Cannot check for changes while a cell is in edit mode with errors.");
            }
            // UpdateData can raise UltraGrid_Error, which clears m_successfullyValidateData when
            // ValidateDataGrid is set.
            pageableGrid.UltraGrid.UpdateData();
            // The flag is reset before throwing, so a later check does not fail on the same stale
            // error.
            if (!m_successfullyValidateData)
            {
                // reset the flag
                m_successfullyValidateData = true;
                
                // throw the exception
                throw new InvalidGridDataException("Grid has invalid data");
            }


            DataTable recordsAddedDT = m_stationRelated.GetChanges(DataRowState.Added);
            recordsAdded = recordsAddedDT == null ? 0 : recordsAddedDT.Rows.Count;

            DataTable recordsModifiedDT = m_stationRelated.GetChanges(DataRowState.Modified);
            recordsModified = recordsModifiedDT == null ? 0 : recordsModifiedDT.Rows.Count;

            DataTable recordsDeletedDT = m_stationRelated.GetChanges(DataRowState.Deleted);
            recordsDeleted = recordsDeletedDT == null ? 0 : recordsDeletedDT.Rows.Count;

            // True when any state has rows. Example: 2 added, 0 modified and 1 deleted give counts
            // 2, 0, 1 and a true result.
            return (recordsAddedDT != null && recordsAddedDT.Rows.Count > 0) ||
                   (recordsDeletedDT != null && recordsDeletedDT.Rows.Count > 0) ||
                   (recordsModifiedDT != null && recordsModifiedDT.Rows.Count > 0);

        }

        /// <summary>
        /// Works on the copy that GetChanges returns. For station-related tables other than
        /// "station", the station id is stamped on each added row of that copy before it is handed
        /// to AddRecords; the bound table's rows are left as they are.
        /// </summary>
        private bool SaveAddedRecords()
        {
            DataTable addedComponents = m_stationRelated.GetChanges(DataRowState.Added);
            bool hasChanges = false;
            if (addedComponents != null && addedComponents.Rows.Count > 0)
            {
                if (IsStationRelatedTable)
                {
                    foreach (DataRow row in addedComponents.Rows)
                    {
                        if (!m_stationRelated.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
                            row[m_stationFieldFK.Name] = StationId;
                    }
                }

                StationDataController.Instance.AddRecords(addedComponents);
                hasChanges = true;
            }
            return hasChanges;
        }

        /// <summary>
        /// Passes only the Modified rows, as a copy, to EditRecords; it returns false when there
        /// are none.
        /// </summary>
        private bool SaveEditedRecords()
        {
            bool hasChanges = false;
            DataTable editedComponents = m_stationRelated.GetChanges(DataRowState.Modified);
            if (editedComponents != null && editedComponents.Rows.Count > 0)
            {
                StationModel.Instance.EditRecords(editedComponents);
                hasChanges = true;
            }
            return hasChanges;
        }

        /// <summary>
        /// Hands the whole bound table to the delete call, whose deleted rows are then removed.
        /// With a SpecificStationId on a station-related table that is not the station table,
        /// StationModel's variant runs with that station id; every other case uses
        /// StationDataController.
        /// </summary>
        private bool SaveDeletedRecords()
        {
            if (HasDeletedRecords())
            {
                if (SpecificStationId.HasValue && IsStationRelatedTable && !m_table.IsStationTable())
                {
                    StationModel.Instance.DeletedSelectedRecordsFromDB(m_stationRelated, SpecificStationId.Value);
                    return true;
                }
                StationDataController.Instance.DeleteSelectedRecordsFromDB(m_stationRelated);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the template has a primary-key field whose name differs from the station id
        /// field's name. This relies on m_stationFieldFK being set.
        /// </summary>
        private bool DoesSelectedTableHasPKOtherThanStationID()
        {
            var pkFields = from oo in m_table.Fields
                           where oo.PartOfPrimaryKey == true
                            && oo.Name.Equals(m_stationFieldFK.Name) == false
                           select oo;
            if (pkFields.Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any template field is marked as part of the primary key; SaveChanges uses it
        /// to choose per-row saving.
        /// </summary>
        private bool DoesSelectedTableHasPK()
        {
            var pkFields = from fields in m_table.Fields
                           where fields.PartOfPrimaryKey == true
                           select fields;


            return (pkFields.Any());
        }

        /// <summary>
        /// Key columns follow the template's field order. Key fields missing from the DataTable are
        /// skipped, and a template with no key yields an empty list.
        /// </summary>
        private List<DataColumn> GetListOfPKsDataColumn(DataTable dataTable)
        {
            List<DataColumn> pks = new List<DataColumn>();

            var pkFields = from oo in m_table.Fields
                           where oo.PartOfPrimaryKey == true
                           select oo;

            foreach (Field pkField in pkFields)
            {
                if (dataTable.Columns.Contains(pkField.Name))
                    pks.Add(dataTable.Columns[pkField.Name]);
            }

            return pks;
        }

        /// <summary>
        /// Sets the dataTable PrimaryKey property according to the PKs on the selected template table
        /// </summary>
        private bool SetDataTablePrimaryKey(DataTable dataTable)
        { 
            // Assigning PrimaryKey checks the rows already in the table. Duplicate key values
            // throw ArgumentException and null key values throw a DataException; each is turned
            // into a message and a false result. An empty key list assigns an empty key and
            // returns true. RefreshGrid clears the key again after each load.
            List<DataColumn> pks = GetListOfPKsDataColumn(dataTable);
            
            try
            {
                //if the only pk column is autoincrement, disregard the primary key and return true
                // (an identity of the template counts too: a SQLite read does not mark the column
                // as autoincrement, and new rows have no id until they are stored)
                if (pks.Count == 1 && (pks[0].AutoIncrement || m_table.GetFieldByName(pks[0].ColumnName)?.Identity == true))
                {
                    return true;
                }

                dataTable.PrimaryKey = pks.ToArray();
                return true;
            }
            catch (ArgumentException ae)
            {
                string fieldsAsOneString = StationDataController.GetFieldsAsOneString(pks); 
                Messaging.ShowInformationMessage(string.Format(Resources.msgErrPrimaryKeyContainsDuplicatedRows, fieldsAsOneString), ae);
            }
            catch (DataException de)
            {
                // Key is dropped before marking cells, so the table stays usable. Each non-deleted
                // row with DBNull in any key column gets that column's error, which the grid shows
                // through SupportDataErrorInfo.
                dataTable.PrimaryKey = null;

                foreach (var pk in pks)
                {
                    foreach (DataRow row in dataTable.AsEnumerable().Where(row=> row.RowState != DataRowState.Deleted && row[pk] == DBNull.Value))
                    {
                        row.SetColumnError(pk, de.Message);
                    } 
                }

                string fieldsAsOneString = StationDataController.GetFieldsAsOneString(pks);
                Messaging.ShowInformationMessage(string.Format(Resources.msgErrRequiredFieldContainsNull, fieldsAsOneString), de);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, ex.Message);
            }

            return false;
        }

        
        /// <summary>
        /// Called from the context menu delete click event
        /// Deletes the selected grid rows after the user confirms
        /// </summary>
        public void DeleteRecord()
        { 
            // With no rows selected, the active row is committed and used as the selection. If a
            // cell is still editing after the commit, nothing is deleted and no message is shown.
            // The check that follows refuses when the page is empty, nothing is selected, or the
            // active row is the filter row.
            Cursor = Cursors.WaitCursor;
            try
            {
                m_statusListener?.SetStatusText("Deleting selected record(s)...");
                if (pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count == 0)
                {
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.CommitRow);
                    if (pageableGrid.UltraGrid.ActiveCell != null && pageableGrid.UltraGrid.ActiveCell.IsInEditMode)
                        return;

                    if(pageableGrid.UltraGrid.ActiveRow != null)
                    {
                        pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveRow);
                    }
                    else if(pageableGrid.UltraGrid.ActiveCell != null)
                    {
                        pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveCell.Row);
                    }                   
                }

                if (pageableGrid.UltraGrid.Rows.Count <= 0 || pageableGrid.UltraGrid.Selected == null || pageableGrid.UltraGrid.Selected.Rows.Count <= 0 || (pageableGrid.UltraGrid.ActiveRow != null && pageableGrid.UltraGrid.ActiveRow is UltraGridFilterRow))
                {
                    Messaging.ShowInformationMessage(Resources.errMsgNoRecordsToBeDeleted);
                    return;
                }

                // will fire ultraGrid_BeforeRowsDeleted, which has the yes/no question
                pageableGrid.UltraGrid.DeleteSelectedRows(false);
            }
            finally
            {
                Cursor = Cursors.Default;
                m_statusListener?.ResetStatusText();
            }
        }
        /// <summary>
        /// Exports the grid rows
        /// </summary>
        private void Export()
        {
            // Nothing is exported from an empty page. The user is asked whether hidden columns go
            // into the file before the export runs.
            if (pageableGrid.UltraGrid.Rows.Count <= 0)
                return;

            bool includeHiddenColumns = UltraGridHelper.AskToIncludeHiddenColumnsToFile(pageableGrid.UltraGrid);
            CoreServices.Export.Export(pageableGrid.UltraGrid, includeHiddenColumns);
        }
        /// <summary>
        /// Unhide all fields that are exposed
        /// </summary>
        private void ShowAllColumns()
        {
            // The bound DataTable is found either directly or behind a BindingSource. Its
            // TableName, which RefreshGrid sets to the template table name, selects the template.
            // Only columns whose key exactly (case-sensitively) matches an exposed and visible
            // field are unhidden. Without a matching template, nothing changes.
            DataTable table = null;

            // figure out which table is bound to the grid.
            if (pageableGrid.UltraGrid.DataSource is DataTable)
            {
                table = (DataTable)pageableGrid.UltraGrid.DataSource;
            }
            else if (pageableGrid.UltraGrid.DataSource is BindingSource && ((BindingSource)pageableGrid.UltraGrid.DataSource).DataSource is DataTable)
            {
                table = (DataTable)((BindingSource)pageableGrid.UltraGrid.DataSource).DataSource;
            }

            // figure out what fields are available at this point.
            List<Field> visibleExposedFieldsList = new List<Field>();
            if (table != null && !string.IsNullOrWhiteSpace(table.TableName))
            {
                Table t = BaseServices.TemplateService.GetTableByName(table.TableName);
                if (t != null)
                    visibleExposedFieldsList = t.Fields.Where(f => f.Exposed && f.Visible).ToList();
            }

            // Show the columns.
            foreach (UltraGridColumn dgvC in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (visibleExposedFieldsList.Where(f => f.Name.Equals(dgvC.Key)).Count() > 0)
                    dgvC.Hidden = false;
            }
        }

        /// <summary>
        /// Adds only rows that pass the current filter and are not group-by rows; rows hidden by a
        /// filter stay unselected.
        /// </summary>
        private void SelectAll()
        {
            pageableGrid.UltraGrid.Selected.Rows.AddRange(pageableGrid.UltraGrid.Rows.GetFilteredInNonGroupByRows());
        }


        /// <summary>
        /// Export and Report are enabled only when the page has rows. AddRecords is updated only
        /// while a cell is active, and otherwise keeps its last state. DeleteRecords needs a
        /// selected row and is never enabled for the station table.
        /// </summary>
        private void ControlToolStripMenuItems()
        {
            if (pageableGrid.UltraGrid.Rows.Count > 0)
            {
                m_ContextMenuStripStationData.Items["Export"].Enabled = true;
                m_ContextMenuStripStationData.Items["Report"].Enabled = true;
            }
            else
            {
                m_ContextMenuStripStationData.Items["Export"].Enabled = false;
                m_ContextMenuStripStationData.Items["Report"].Enabled = false;
            }

            bool rowSelected = pageableGrid.UltraGrid.Selected.Rows.Count > 0 ? true : false;
            
            if (pageableGrid.UltraGrid.ActiveCell != null)
            {                

                m_ContextMenuStripStationData.Items["AddRecords"].Enabled = !(m_table.IsStationTable());

            }

            m_ContextMenuStripStationData.Items["DeleteRecords"].Enabled = (!(m_table.IsStationTable())) && rowSelected;

        }

        /// <summary>
        /// Adding to the station table is refused here. Otherwise AddNew appends an Added row,
        /// which fires the insert handlers. Template defaults are written by field name, then the
        /// station id for station-related tables, so even a table with nothing else to enter has
        /// one filled cell.
        /// </summary>
        public void AddRecord()
        {
            if (m_table.IsStationTable())
            {
                Messaging.ShowErrorMessage(Resources.errMsgCannotAddRecordsToStationOnStationDataTab);
                return;
            }
            UltraGridRow row = null;
            try
            {
                // Default values come from the template, keyed by Field; only their names are used
                // to find cells.
                Dictionary<Field, object> defaults = BaseServices.TemplateService.GetDefaultValues(m_table);
                row = pageableGrid.UltraGrid.DisplayLayout.Bands[0].AddNew();
                foreach (var f in defaults.Keys)
                {
                    // Defaults are written into cells matched by field name. A field missing from
                    // the grid throws and falls through to the fallback below, which keeps the row.
                    row.Cells[f.Name].Value = defaults[f];
                }
               
                // we add stationId so that we can prompt the user in the case there's nothing to fill in
                // if we don't do that, the row will be empty and the user will just be there dumb 
                if (IsStationRelatedTable)
                {
                    row.Cells[m_stationFieldFK.Name].Value = StationId;
                }
            }
            catch (Exception ex) // just in case there's an error
            {
                Logger.LogException(ex, string.Format("Failed to get new row for table {0} and set default values. Creating empty row user to handle defaults.", m_table));
                // The fallback keeps the row already added, or adds one, so the user still gets a
                // single row when the default values could not be applied.
                row = row ?? pageableGrid.UltraGrid.DisplayLayout.Bands[0].AddNew();

                // we add stationId so that we can prompt the user in the case there's nothing to fill in
                // if we don't do that, the row will be empty and the user will just be there dumb 
                if (IsStationRelatedTable)
                {
                    row.Cells[m_stationFieldFK.Name].Value = StationId;
                }

                // The error path ends here. The added row is not removed and will be stored on the
                // next save.
                return;
            }
            
        }

        /// <summary>
        /// Does nothing when there are no changes. Otherwise the user must confirm before edits are
        /// discarded. InvalidGridDataException from the change check is not caught here and reaches
        /// the caller.
        /// </summary>
        public void CancelChanges()
        {
            if (!HasChangedRecords())
                return;

            if (Messaging.ShowYesNoMessage(string.Format(Resources.msgConfirmCancelChanges, m_table.Alias), false) == DialogResult.No)
                return;

            RejectGridChanges();
        }

        /// <summary>
        /// Called when grid needs to updates check if grid is ok, then update records, and make call stationModel.UpdateAllRelatedStationsList()
        /// to update project
        /// </summary>
        public bool SaveChanges()
        {
            // Returns true when there was nothing to save or the save completed. Returns false,
            // with edits kept, when mandatory fields are missing or the key check fails.
            // Exceptions from the store or from the change check propagate, and the DataTable
            // changes stay pending.
            bool hasChanges = false;
            bool hasChangesAdd = false;
            // While this flag is true, UltraGrid_Error records failed validation in
            // m_successfullyValidateData instead of only showing a message. The finally block
            // always resets it, even when the save throws.
            ValidateDataGrid = true;

            try
            {
                if (!HasChangedRecords())
                {
                    pageableGrid.ShowSaveWarning(false);
                    m_hasChanges = false;
                    return true;
                }

                // Old errors are cleared first so only this attempt's problems are marked on rows.
                ClearErrors(m_stationRelated);

                // When this returns true, the save stops and lists the mandatory fields named by
                // GetMandatoryFieldsAsOneString.
                if (StationDataController.DoMandatoryFieldsHaveValue(m_stationRelated, m_table))
                {
                    string mandatoryFields = StationDataController.GetMandatoryFieldsAsOneString(m_stationRelated, m_table);
                    Messaging.ShowErrorMessage(string.Format(Resources.msgErrRequiredFieldContainsNull, mandatoryFields));
                    return false;
                }

                if (!SetDataTablePrimaryKey(m_stationRelated))
                    return false;

                // if it has primary keys, save it... 
                if (DoesSelectedTableHasPK() || StationModel.Instance.ContainsIDField(m_stationRelated))
                {
                    // All three run, even when an earlier one stores nothing. Deletes go first,
                    // then adds, then edits. hasChangesAdd is kept separate because UpdateUI
                    // refreshes only after adds.
                    bool deletedChanges = SaveDeletedRecords();
                    hasChangesAdd = SaveAddedRecords();
                    bool editedChanges = SaveEditedRecords();

                    hasChanges = hasChangesAdd || editedChanges || deletedChanges;
                }
                else // lets try to save it
                {
                    // Every non-deleted row is stamped with the current station id before the
                    // whole table is handed over, and the save always counts as a change.
                    SetStationIDForTable(m_stationRelated);
                    StationModel.Instance.UpdateStationDataWithoutPK(m_stationRelated);
                    hasChanges = true;
                }

                UpdateUI(hasChanges, hasChangesAdd);
                pageableGrid.ShowSaveWarning(false);
                m_hasChanges = false;
                return true;
            }
            finally
            {
                ValidateDataGrid = false;
            }
        }

        /// <summary>
        /// Refreshes grid and updates changes
        /// </summary>
        public void RefreshGrid()
        {
            // A station filter applies only when the table is station related and there is a
            // specific or active station; otherwise all project rows load. A new DataTable
            // replaces the old one, so any unsaved edits are dropped. Callers that need to keep
            // them go through AskUserToCommitChangesIfAny first.
            int? stationId = null;
            if (IsStationRelatedTable && (SpecificStationId.HasValue || BaseServices.Stations.ActiveStation != null))
            {
                stationId = StationId;
            }
            GetTableData(m_table, stationId);
            // The key is cleared so that only SaveChanges, through SetDataTablePrimaryKey,
            // enforces it.
            m_stationRelated.PrimaryKey = null;
            m_stationRelated.TableName = m_table.Name;
            if (pageableGrid.UltraGrid.ActiveRow != null)
            {
                // Cancels the active row's pending update so it is not committed into the new
                // data.
                pageableGrid.UltraGrid.ActiveRow.CancelUpdate(); 
            }

            // we need to null this, because we are using the data table that we receive from
            // GetTableFromData... and removes our datasource from its parent's data.
            // After the first refresh, the ultragrid would have lost its datasource pointer and would
            // reshether default... which sucks because most of our defaults are there for nice display...
            // and normal people can see the backend id.
            pageableGrid.UltraGrid.DataSource = m_stationRelated;
            FormatGridAccordingSelectedStationRelatedTable();
            pageableGrid.UltraGrid.Refresh();
        }

        public void LaunchColumnChooser()
        {
            pageableGrid.UltraGrid.ShowColumnChooser(true); 
        }

        /// <summary>
        /// With rows selected, the grid's Copy action runs only if the grid allows it in its
        /// current state; otherwise nothing is copied. With only an active cell, a string cell
        /// copies its selected text and any other value copies its ToString() text.
        /// </summary>
        private void CopyGridSelection()
        {
            object s = null;
            if (pageableGrid.UltraGrid.Selected.Rows.Count > 0)
            {
                if (CanPerformAction(UltraGridAction.Copy))
                {
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.Copy);
                    return;
                }
            }
            else if (pageableGrid.UltraGrid.ActiveCell != null)
            {
                if (pageableGrid.UltraGrid.ActiveCell.Value is string)
                {
                    s = pageableGrid.UltraGrid.ActiveCell.SelText; 
                }
                else
                {
                    s = pageableGrid.UltraGrid.ActiveCell.Value.ToString();
                }
                Clipboard.SetDataObject(s);
            }
        }

        /// <summary>
        /// Checks the grid's key-action mappings against its current state flags.
        /// </summary>
        private bool CanPerformAction(UltraGridAction action)
        {
            return pageableGrid.UltraGrid.KeyActionMappings.IsActionAllowed(action, (long)pageableGrid.UltraGrid.CurrentState); 
        }

        /// <summary>
        /// Perform clean up, which saves the stateLayout
        /// </summary>
        public void SaveGridSettings()
        {
            // Skipped while nothing is bound or the path is empty. Fields listed in
            // GridSettings.UnhiddenFields for this table are unhidden before saving, so they are
            // stored as visible. The file is overwritten and holds only the Override category,
            // matching LoadGridSettings.
            if (pageableGrid.UltraGrid.DataSource == null || m_gridSettingsFilePath == string.Empty)
                return;

            if (GridSettings.UnhiddenFields != null && GridSettings.UnhiddenFields.ContainsKey(m_table))
            {
                foreach (Field f in GridSettings.UnhiddenFields[m_table])
                {
                    pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[f.Name].Hidden = false;
                }
            }

            using (FileStream stream = new FileStream(m_gridSettingsFilePath, FileMode.Create))
            {
                stream.Seek(0, SeekOrigin.Begin);
                pageableGrid.UltraGrid.DisplayLayout.Save(stream, PropertyCategories.Override);
                stream.Close();
            }
        }
       

        #region ultraGrid events

        /// <summary>
        /// Flags the grid as having unsaved changes
        /// </summary>
        private void UltraGrid_updateRecords(object sender, System.EventArgs e)
        {
            // Handles both AfterRowInsert and AfterRowsDeleted and only raises the unsaved-changes
            // state. Row highlighting and DataModified are left to the other handlers on those
            // events.
            Cursor = Cursors.WaitCursor;
            try
            {
                pageableGrid.ShowSaveWarning(true);
                m_hasChanges = true; 
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The column chooser lists columns in grid order and opens centred on screen.
        /// </summary>
        private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            try
            {
                e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.SameAsGrid;
                e.Dialog.Text = Properties.Resources.ultraGridToolTipText;
                e.Dialog.StartPosition = FormStartPosition.CenterScreen;
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        } // ultraGrid_BeforeColumnChooserDisplayed

        /// <summary>
        /// Replaces the grid's built-in prompt. Deleting is cancelled when no data is loaded or the
        /// table is the station table. Otherwise the user is asked unless
        /// SuppressDeleteConfirmation is set, and any answer other than Yes cancels.
        /// </summary>
        private void UltraGrid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                e.DisplayPromptMsg = false;
                if (m_stationRelated == null)
                {
                    e.Cancel = true;
                }
                else if (m_table.IsStationTable())
                {
                    Messaging.ShowErrorMessage(Resources.errMsgCannotDeleteRecordsToStationOnStationDataTab);
                    e.Cancel = true;
                }
                else if (!SuppressDeleteConfirmation)
                {
                    if (Messaging.ShowYesNoMessage(string.Format(Resources.msgConfirmRecordsDeletion, m_table.Alias), false) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        } // ultraGrid_BeforeRowsDeleted

        /// <summary>
        /// Runs when the grid lays out a newly bound source. Example: a table with 4 columns is
        /// auto-fitted and the menu item checked; with 6 or more, the current fit setting is kept.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                //add context menu strip
                pageableGrid.UltraGrid.ContextMenuStrip = m_ContextMenuStripStationData;
                
                e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;

                e.Layout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                //InitializeLayout setup for resizeColumns
                if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count < 6)
                {
                    e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    resizeColumns.Checked = true;
                }

                //config support for Error
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
                e.Layout.Override.RowSelectors = DefaultableBoolean.True;
                Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Resources.ultraGridToolTipText);
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider;
            }
            
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Acts only on Image-style cells and starts the dialog with the cell's current bytes.
        /// After OK, no image on a cell that is already DBNull changes nothing; no image otherwise
        /// writes DBNull, and a chosen image writes its bytes. Cancel leaves the cell unchanged.
        /// </summary>
        private void ShowImageView()
        {
            if (pageableGrid.UltraGrid.ActiveCell == null)
                return;

            if (pageableGrid.UltraGrid.ActiveCell.Column.Style == ColumnStyle.Image)
            {
                using (ImageInputBox inputBox = new ImageInputBox())
                {
                    inputBox.HelpTopicName = "import_images.htm";
                    if (pageableGrid.UltraGrid.ActiveCell.Value is byte[])
                        inputBox.SelectedImage = (byte[])pageableGrid.UltraGrid.ActiveCell.Value;

                    if (inputBox.ShowDialog() == DialogResult.OK)
                    {
                        if (pageableGrid.UltraGrid.ActiveCell.Value == DBNull.Value && inputBox.SelectedImage == null)
                            return;

                        if (inputBox.SelectedImage == null)
                        {
                            pageableGrid.UltraGrid.ActiveCell.Value = DBNull.Value;
                        }
                        else
                        {
                            pageableGrid.UltraGrid.ActiveCell.Value = inputBox.SelectedImage;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The filter row is ignored. The active column and its template field are recorded, and
        /// the row is added to the selection, which is what enables Delete in the context menu.
        /// </summary>
        private void UltraGrid_AfterCellActivate(object sender, EventArgs e)
        {
            try
            {
                if (pageableGrid.UltraGrid.Rows.Count < 0)
                    return;
                if (pageableGrid.UltraGrid.ActiveCell.Row.IsFilterRow)
                    return;

                m_selectedColumn = pageableGrid.UltraGrid.ActiveCell.Column;
                m_selectedField = SelectedTable.GetFieldByName(m_selectedColumn.Key);

                // Auto-highlight the active row
                pageableGrid.UltraGrid.Selected.Rows.Add(pageableGrid.UltraGrid.ActiveCell.Row);
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Finds the column and cell under the pointer. Clicks on the filter row or outside a cell
        /// are ignored. For hyperlink fields, a blank cell or a click without
        /// UltraGridFormatter.HyperlinkClicked set gets hyperlink style, is deselected and
        /// activated, and pending messages are processed. HyperlinkClicked is then reset for the
        /// next click.
        /// </summary>
        private void UltraGrid_MouseClick(object sender, MouseEventArgs e)
        {
            try
            { 
            UIElement element = pageableGrid.UltraGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
            m_selectedColumn = (UltraGridColumn)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridColumn));
            UltraGridCell cell = (UltraGridCell)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell));
            
            //cell could be null, if you click on the horizontal scroll bar
            if (cell == null)
            {
                return;
            }
            if (cell.Row.IsFilterRow)
                return;
                
            if (m_table != null)//if acitvate cell is hyperlink
            {
                Field currentfield = m_table.GetFieldByName(cell.Column.Key);
                if (currentfield != null && currentfield.Hyperlink == true)
                {
                    if (cell.Text == "" || !UltraGridFormatter.HyperlinkClicked)
                    {   //don't build the link if the cell is blank
                        //ugly part set ColumnStyle values as Hyperlink
                        cell.Style = ColumnStyle.Hyperlink;
                        cell.Selected = false;

                        pageableGrid.UltraGrid.PerformAction(UltraGridAction.ActivateCell, false, false);

                        System.Windows.Forms.Application.DoEvents();
                    }
                    UltraGridFormatter.HyperlinkClicked = false;
                }
            }
        }
            catch(System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns the cell at the specified point
        /// </summary>
        private UltraGridCell GetCellAtPoint(System.Drawing.Point point) {
            // Returns null when the point is on something other than a cell, such as a header or
            // scrollbar.
            UIElement element = pageableGrid.UltraGrid.DisplayLayout.UIElement.ElementFromPoint(point);
            UltraGridCell cell = null;
            if(element.SelectableItem is UltraGridCell) {
                cell = (UltraGridCell)element.SelectableItem;
            }
            return cell;
        }

        /// <summary>
        /// Any mouse button on a data cell opens the image dialog when the column shows images. A
        /// right-click on an unselected row replaces the selection with that row, so the context
        /// menu acts on the row under the pointer.
        /// </summary>
        private void UltraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraGridCell cell = GetCellAtPoint(new Point(e.X, e.Y));
                if (cell == null)
                    return;
                if (cell.Row.IsFilterRow)
                {
                    return;
                }
                if (cell.IsDataCell)
                {
                    ShowImageView();
                }
                if (e.Button == MouseButtons.Right && cell != null && cell.IsDataCell && !cell.Row.Selected)
                {
                    pageableGrid.UltraGrid.Selected.Rows.Clear(); // Unselect existing selections
                    cell.Row.Activate(); // Must do this first or the selected state is lost
                    cell.Row.Selected = true;
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Refreshes the image shown in a list cell after a value is picked.
        /// </summary>
        private void UltraGrid_CellListSelect(object sender, CellEventArgs e)
        {
            try
            {
                UltraGridFormatter.UpdateListCellImage(e.Cell);
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        } // ultraGrid_CellListSelect

        /// <summary>
        /// Passes the band's sorted columns to OnGridColumnOrdered subscribers.
        /// </summary>
        private void UltraGrid_AfterSortChange(object sender, BandEventArgs e)
        { 
            Cursor = Cursors.WaitCursor;            
            try
            {
                if (OnGridColumnOrdered != null)
                    OnGridColumnOrdered.Invoke(e.Band.SortedColumns); 
            }
            catch(System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorUnableToPropagateOnGridColumnSortedEvent); 
            }
            finally
            {
                Cursor = Cursors.Default; 
            }
        }

        /// <summary>
        /// Only UltraDropDown lists are handled; the filter row is skipped. The list is widened to
        /// the cell and its data reloaded on each open: from the field's display mapping when it
        /// has one, else from the foreign-key values. Fields with neither keep their current list.
        /// </summary>
        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                if (e.Cell.Row.IsFilterRow)
                {
                    return;
                }

                if (!(e.Cell.ValueListResolved is UltraDropDown))
                {
                    return;
                }

                ((UltraDropDown)(e.Cell.ValueListResolved)).DropDownWidth = e.Cell.Column.CellSizeResolved.Width;  
    
                Field field = m_table.GetFieldByName(e.Cell.Column.Key);

                if (field == null) 
                    return;

                if (UltraGridFormatter.FieldHasDisplayMapping(field))
                {
                    ((UltraDropDown)(e.Cell.ValueListResolved)).DataSource = UltraGridFormatter.FieldDisplayMapping(field).GetUpdatedListOfForeignKeyValues(field); 
                }
                else if (field.PartOfForeignKey)
                {
                    ((UltraDropDown)(e.Cell.ValueListResolved)).DataSource = field.GetUpdatedListOfForeignKeyValues();
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The new row gets the highlight at once; the save warning comes from
        /// UltraGrid_updateRecords on the same event.
        /// </summary>
        private void UltraGrid_AfterRowInsert(object sender, RowEventArgs e)
        {
            try
            {
                // The same highlight colour marks inserted and edited rows.
                // ResetUltraGridRowsAndCellAppearance clears it after a save or a reject.
                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                if(DataModified != null) {
                    DataModified.Invoke(this, new EventArgs()); 
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


        /// <summary>
        /// Rows with a negative index and the filter row are skipped; any other committed row is
        /// highlighted and marks the grid as changed.
        /// </summary>
        private void UltraGrid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            try
            {
                if (e.Row == null || e.Row.Index < 0 || e.Row.IsFilterRow)
                {
                    return;
                }
               
                e.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                pageableGrid.ShowSaveWarning(true);
                m_hasChanges = true;

                if (DataModified != null)
                {
                    DataModified.Invoke(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The grid's own error dialog is always cancelled. Outside a save the error text is simply
        /// shown. During a save (ValidateDataGrid true) the flag is cleared so HasChangedRecords
        /// throws, then a message is chosen: the invalid value and column caption when a cell is
        /// known, the list of required fields for NoNullAllowedException, else the raw text.
        /// </summary>
        private void UltraGrid_Error(object sender, ErrorEventArgs e)
        {
            e.Cancel = true;
            try
            {
                if (!ValidateDataGrid)
                {
                    Messaging.ShowInformationMessage(e.ErrorText, e.DataErrorInfo.Exception);
                    return; 
                }

                m_successfullyValidateData = false;

                if (e.ErrorType == Infragistics.Win.UltraWinGrid.ErrorType.Data)
                { 
                    UltraGridCell cell = null;
                    if (e.DataErrorInfo != null)
                        cell = e.DataErrorInfo.Cell;
                    if (cell != null)
                        Messaging.ShowInformationMessage(string.Format(Resources.GridInvalidInput, e.DataErrorInfo.InvalidValue, cell.Column.Header.Caption), e.DataErrorInfo.Exception);
                    else
                    {
                        if (e.DataErrorInfo.Exception is NoNullAllowedException)
                        {
                            // Not sure why the error doesn't raise from the cell_data_error event, but when we do not provide required fields, 
                            // the e.DataErrorInfo is null, and exception is NoNullAllowed

                            List<Field> requiredFields = SelectedTable.GetNotNullableFields();

                            StringBuilder requiredFieldNames = new StringBuilder();
                            foreach (var f in requiredFields)
                            {
                                // Station id and station FK fields are left out of the list, since
                                // the code fills the FK itself when rows are added and saved.
                                if (!f.IsStationID() && !f.IsStationFK())
                                    requiredFieldNames.AppendLine(f.Alias);
                            }

                            Messaging.ShowInformationMessage(String.Format(Resources.EnterRequiredFields, requiredFieldNames.ToString()), e.DataErrorInfo.Exception);
                        }
                        else
                        {
                            Messaging.ShowInformationMessage(e.ErrorText, e.DataErrorInfo.Exception);
                        }
                    }
                }
                else
                {
                    Messaging.ShowInformationMessage(e.ErrorText);
                }
            }
            catch(System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The filter row is ignored. For hyperlink fields the cell becomes a hyperlink and is
        /// activated without selection. On an error the cell still gets hyperlink style before the
        /// message.
        /// </summary>
        private void UltraGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            try
            {
                if (e.Cell.Row.IsFilterRow)
                    return;
                if (m_table == null)
                {
                    Logger.LogMessage("UserControlTable.pageableGrid.UltraGrid_DoubleClickCell - m_table = null, how?", LoggingLevel.Warning);
                    return;
                }

                Field currentfield = m_table.GetFieldByName(e.Cell.Column.Key);
                if (currentfield == null)
                {
                    Logger.LogMessage(
                        string.Format("UserControlTable.pageableGrid.UltraGrid_DoubleClickCell - FIELD {0} not found on table template!!",
                        e.Cell.Column.Key), LoggingLevel.Warning);
                    return;
                }

                if (currentfield.Hyperlink == true)
                {
                    e.Cell.Style = ColumnStyle.Hyperlink;
                    e.Cell.Selected = false; 
                    pageableGrid.UltraGrid.PerformAction(UltraGridAction.ActivateCell, false, false);
                }
            }
            catch (System.Exception ex)
            {
                e.Cell.Style = ColumnStyle.Hyperlink;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// After an edit in a hyperlink field, the whole column's hyperlink formatting is applied
        /// again. Filter-row edits and missing cells or fields are logged or skipped.
        /// </summary>
        private void UltraGrid_AfterExitEditMode(object sender, EventArgs e)
        { 
            try 
            {
                if(pageableGrid.UltraGrid.ActiveRow != null)
                {
                    if(pageableGrid.UltraGrid.ActiveRow.IsFilterRow)
                    {
                        return;
                    }
                }
                if (pageableGrid.UltraGrid.ActiveCell == null)
                {
                    Logger.LogMessage("UserControlTable.pageableGrid.UltraGrid_AfterExitEditMode - ultraGridStationList.ActiveCell == null", LoggingLevel.Information);
                    return;
                }
            
                if (m_table == null)
                {
                    Logger.LogMessage("UserControlTable.pageableGrid.UltraGrid_AfterExitEditMode - table =null", LoggingLevel.Warning);
                    return;
                }
                //find the field with the same name as the column that has been edited
                Field currentfield = m_table.GetFieldByName(pageableGrid.UltraGrid.ActiveCell.Column.Key);
                if (currentfield == null)
                {
                    Logger.LogMessage(
                        string.Format("UserControlTable.pageableGrid.UltraGrid_AfterExitEditMode - FIELD {0} not found on station table template!!",
                        this.pageableGrid.UltraGrid.ActiveCell.Column.Key), LoggingLevel.Warning);
                    return;
                }

                if (currentfield.Hyperlink == true)
                {
                    UltraGridHelper.ApplyHyperlinkColumn(pageableGrid.UltraGrid, currentfield.Name); 

                }             
            }
           catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Time fields accept any text DateTime.TryParse reads, and only its time of day is kept.
        /// Example: "14:30" stores 14:30:00 and ends editing with no error. Failed parses and every
        /// other field type show the invalid-input message. Because RaiseErrorEvent is turned off,
        /// UltraGrid_Error does not run for these cells.
        /// </summary>
        private void UltraGrid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            try
            {
                UltraGridCell cell = pageableGrid.UltraGrid.ActiveCell;
                if (cell == null)
                    return;

                Field field = m_table.GetFieldByName(cell.Column.Key);
                bool valueFixed = true;
                if (field.DataType == Data.DataType.Time)
                {
                    
                    DateTime date;                   
                    valueFixed = DateTime.TryParse(cell.Text, out date);
                    if (valueFixed)
                    {
                        e.RaiseErrorEvent = false;
                        e.RestoreOriginalValue = false;
                        e.StayInEditMode = false;
                        cell.Value = date.TimeOfDay; // get the time part of the datetime field
                    }
                   
                }
                if (!valueFixed || field.DataType != Data.DataType.Time)
                {
                    Messaging.ShowInformationMessage(
                        string.Format(Resources.GridInvalidInput, cell.Text, cell.Column.Header.Caption));
                    e.RaiseErrorEvent = false;
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// Only raises DataModified; the save warning for deletes comes from
        /// UltraGrid_updateRecords.
        /// </summary>
        private void UltraGrid_AfterRowsDeleted(object sender, EventArgs e)
        {
            try
            {
                if (DataModified != null)
                {
                    DataModified.Invoke(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no try/catch, so an exception from a
        /// DataModified subscriber reaches the grid.
        /// </summary>
        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        { 
            if (e.Cell == null || e.Cell.Row == null || e.Cell.Row.Index < 0 || e.Cell.Row.IsFilterRow)
            {
                return;
            }

            e.Cell.Row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
            pageableGrid.ShowSaveWarning(true);
            m_hasChanges = true;

            if(DataModified != null)
            {
                DataModified.Invoke(this, new EventArgs()); 
            }
        }

        /// <summary>
        /// Reloads through RefreshGrid using m_currentPage, which replaces the previous page's
        /// DataTable and any unsaved edits in it.
        /// </summary>
        private void pageableGrid_PageChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshGrid();
                if (DataModified != null)
                    DataModified.Invoke(this, new EventArgs());
            }
            catch (Exception ex)
            { 
                Messaging.LogAndShowErrorMessage(ex); 
            }
        }

        /// <summary>
        /// Designer-style setup. PageChanged is wired here, so the paging bar works even when the
        /// constructor fails after InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTable));
            this.ultraGridFilterUIProvider = new UltraGridFilterUIProvider(this.components);
            this.labelPrimaryKeyWarning = new System.Windows.Forms.Label();
            this.pageableGrid = new PageableGrid();
            this.labelMandatoryHidenFields = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelPrimaryKeyWarning
            // 
            resources.ApplyResources(this.labelPrimaryKeyWarning, "labelPrimaryKeyWarning");
            this.labelPrimaryKeyWarning.Image = Properties.Resources.sign_warning_16;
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
            this.labelMandatoryHidenFields.Image = Properties.Resources.sign_warning_16;
            this.labelMandatoryHidenFields.Name = "labelMandatoryHidenFields";
            // 
            // UserControlTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pageableGrid);
            this.Controls.Add(this.labelMandatoryHidenFields);
            this.Controls.Add(this.labelPrimaryKeyWarning);
            this.Name = "UserControlTable";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets whether the grid has been initialized. 
        /// useful because initial setup takes a while. 
        /// </summary>
        public bool GridInitialized
        {
            // True once any data source is bound, which happens during the first RefreshGrid.
            get { return pageableGrid.UltraGrid.DataSource != null; }
        }

        /// <summary>
        /// Retrieves the DataTable that has all the information for this station
        /// It should be on : station_ + <station Id>_relatedtable_ + <tableName> and the owner is ownerName
        /// </summary>
        public DataTable DataTable
        {
            // The current page's bound DataTable; it is a new object after every refresh.
            get { return m_stationRelated; }
        }

        /// <summary>
        /// Retrieve grid
        /// </summary>
        public UltraGrid UltraGrid
        {
            get { return pageableGrid.UltraGrid; }
        }

        /// <summary>
        /// Gets the selected table
        /// </summary>
        public Table SelectedTable
        {
            get { return m_table; }
        }

        /// <summary>
        /// Gets Whether the selected table is related to any the stations 
        /// and therefore the records will change depending on the selected station
        /// </summary>
        public bool IsStationRelatedTable { get; private set; }

        /// <summary>
        /// Out-of-range values are clamped into the page range. Example: with 4 pages, 7 becomes 3
        /// and -2 becomes 0; with 0 pages any value ends at -1. Setting it does not reload, as the
        /// next RefreshGrid uses it.
        /// </summary>
        public int CurrentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; if (m_currentPage < 0) m_currentPage = 0; if (m_currentPage >= m_totalPages) m_currentPage = m_totalPages - 1; }
        }

        public int TotalPages
        {
            get { return m_totalPages; }
        }

        public bool HasChanges
        {
            get { return m_hasChanges; }
        }

        /// <summary>
        /// True only inside SaveChanges, which resets it in a finally block; it decides how
        /// UltraGrid_Error treats grid errors.
        /// </summary>
        public bool ValidateDataGrid { get; set; } = false;

        /// <summary>
        /// The station whose records the grid shows instead of the active station's; null for the
        /// active station.
        /// </summary>
        public int? SpecificStationId { get; set; }

        /// <summary>
        /// When set, deleting rows does not ask the user first.
        /// </summary>
        public bool SuppressDeleteConfirmation { get; set; }

        /// <summary>
        /// The station the records belong to: the specific station, else the active one.
        /// </summary>
        private int StationId
        {
            // Requires SpecificStationId or an active station; reading Id from a null active
            // station throws a NullReferenceException.
            get { return SpecificStationId ?? BaseServices.Stations.ActiveStation.Id; }
        }

        #region events
        public event GridColumnOrderedHandler OnGridColumnOrdered;

        public event EventHandler OnAskPrintStationData;
        public event EventHandler DataModified; 
        #endregion 

    }
}
