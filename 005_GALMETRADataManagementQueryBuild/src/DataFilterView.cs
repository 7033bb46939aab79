/*
 * Shows a tree of tables on the left and a paged grid of one table's rows on the right, filtered
 * by the station group picked in the combo box. Picking a table in the tree only records it in
 * m_selectedTable; UpdateDataSource then builds the query for that table and station group, loads
 * the grid, formats it when ApplyFormat is on, and gives the DataTable to the presenter. Running
 * the query can start from the toolbar button, a tree double-click, a format change or a shell
 * page-size change. Deleting rows passes through the grid's BeforeRowsDeleted and AfterRowsDeleted
 * events to the presenter, and the grid is then reloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace GALMETRA.DataManagement.QueryBuilder
{
  public partial class DataFilterView : UserControl, IDataFilterView
  {
    /// <summary>
    /// The table the grid loads; it is set only through SetTable, and while it is null
    /// UpdateDataSource does nothing.
    /// </summary>
    private Table m_selectedTable = null;
    /// <summary>
    /// The presenter keeps the loaded DataTable and decides column visibility, hyperlink and
    /// station-reference columns, saving, exporting and deleting; it is disposed with this control.
    /// </summary>
    private DataFilterViewPresenter _presenter;

    public DataFilterView()
    {
      // The designer controls must exist before the grid events below are hooked and before the
      // format combo index is set.
      InitializeComponent();

      _presenter = new DataFilterViewPresenter
      {
        View = this
      };

      // These handlers format each new grid layout, guard and then carry out deletions, and style
      // the column chooser dialog.
      this.pageableGrid.UltraGrid.InitializeLayout += new InitializeLayoutEventHandler(UltraGrid_InitializeLayout);
      this.pageableGrid.UltraGrid.BeforeRowsDeleted += new BeforeRowsDeletedEventHandler(UltraGrid_BeforeRowsDeleted);
      this.pageableGrid.UltraGrid.BeforeColumnChooserDisplayed += new BeforeColumnChooserDisplayedEventHandler(UltraGrid_BeforeColumnChooserDisplayed);
      this.pageableGrid.UltraGrid.AfterRowsDeleted += new EventHandler(UltraGrid_AfterRowsDeleted);

      // Re-runs the query when the shell page size changes; Dispose unsubscribes so the shell
      // stops calling this control.
      CoreServices.Shell.PageSizeChanged += this.OnRowsToLoadChangeHandler;

      // Index 0 turns ApplyFormat on; the change event runs ButtonExecuteQuery_Click, but with no
      // table selected yet UpdateDataSource returns at once.
      this.comboBoxFormat.SelectedIndex = 0;
    }

    /// <summary>
    /// Index 0 applies coordinate projection for station tables, UltraGridFormatter,
    /// presenter-driven hidden columns and station drop-downs; any other index shows the raw data
    /// with every column visible.
    /// </summary>
    private bool ApplyFormat => this.comboBoxFormat.SelectedIndex == 0;

    /// <summary>
    /// The presenter is readied before base.OnLoad raises Load, and the tree view is registered
    /// with it only after that.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      _presenter.OnViewReady();
      base.OnLoad(e);

      _presenter.RegisterTreeView(this.templateTreeView);
    }

    /// <summary>
    /// Removes the context menu together with the data, so its commands cannot act on an empty
    /// grid, and resets the label through SetTable(null).
    /// </summary>
    public void ClearView()
    {
      this.bindingSource1.DataSource = null;
      this.pageableGrid.Clear();

      this.pageableGrid.UltraGrid.ContextMenuStrip = null;
      SetTable(null);
    }

    /// <summary>
    /// Delete and export also need at least one grid row, so enabled=true with 0 rows leaves them
    /// off. Disabling empties the station-group combo, and a query cannot run again until
    /// PopulateStationGroup refills it, because UpdateDataSource returns when no station item is
    /// selected.
    /// </summary>
    public void UpdateControls(bool enabled)
    {
      this.bindingNavigatorExecuteQuery.Enabled = enabled;
      this.bindingNavigatorDeleteRecords.Enabled = this.pageableGrid.UltraGrid.Rows.Count > 0 && enabled;

      this.toolStripButtonExport.Enabled = this.pageableGrid.UltraGrid.Rows.Count > 0 && enabled;

      this.toolStripButtonSave.Enabled = enabled;

      if (!enabled)
      {
        this.pageableGrid.UltraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.None;
        this.comboBoxStationGroup.DataSource = null;
        this.pageableGrid.UltraGrid.ContextMenuStrip = null;
      }

      this.templateTreeView.Enabled = enabled;
      this.comboBoxStationGroup.Enabled = enabled;
      this.toolStripButtonColumnChooser.Enabled = enabled;
    }

    public void PopulateStationGroup(List<IStationGroup> stationGroups)
    {
      // The first fill selects index 1; later fills keep the current index. Example: a database
      // owner with groups G1 and G2 gets Database, All Stations, G1, G2, so All Stations is
      // selected first; a non-owner gets index 1 = G1.
      int index = 1;
      if (this.comboBoxStationGroup.Items != null && this.comboBoxStationGroup.Items.Count > 0)
      {
        index = this.comboBoxStationGroup.SelectedIndex;
      }
      var list = new List<ComboBoxItem<IStationGroup>>();
      var databaseItem = new ComboBoxItem<IStationGroup>() { Text = "Database", Value = null };
      var allStationItem = new ComboBoxItem<IStationGroup>() { Text = "All Stations", Value = null };
      // Only database owners get the "Database" item. Both special items have a null Value, and
      // UpdateDataSource tells them apart only by Text.
      if (CoreServices.Data.GetCurrentUser().IsDBOwner)
      {
        list.Add(databaseItem);
      }
      list.Add(allStationItem);
      foreach (var item in stationGroups)
      {
        var comboItem = new ComboBoxItem<IStationGroup>() { Text = item.Name, Value = item };
        list.Add(comboItem);
      }

      this.comboBoxStationGroup.DataSource = list;
      this.comboBoxStationGroup.Refresh();

      // The earlier index is restored only if the new list is still long enough to hold it.
      if (index < this.comboBoxStationGroup.Items.Count)
      {
        this.comboBoxStationGroup.SelectedIndex = index;
      }
    }

    /// <summary>
    /// The label is filled from a resource format string, with either the table alias or the
    /// no-table text.
    /// </summary>
    public void SetTable(Table table)
    {
      m_selectedTable = table;
      if (null == m_selectedTable)
      {
        this.labelSelectedTable.Text = String.Format(Properties.Resources.DataFilterSelectedTable, Properties.Resources.DataFilterNoTableSelected);
      }
      else
      {
        this.labelSelectedTable.Text = String.Format(Properties.Resources.DataFilterSelectedTable, m_selectedTable.Alias);
      }
    }

    /// <summary>
    /// Handles a click on a hyperlink cell by starting the link through Process.Start. On failure
    /// an information message shows the link text, which is empty when the link is missing.
    /// </summary>
    private void ultraFormattedTextEditor1_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
    {
      try
      {
        // Stops the editor from opening the link itself, so it is started only once, by the call
        // below.
        e.OpenLink = false;

        System.Diagnostics.Process.Start(e.LinkRef);
      }
      catch (System.Exception ex)
      {
        var link = "";
        if (e != null && e.LinkRef != null)
        {
          link = e.LinkRef;
        }
        Messaging.ShowInformationMessage(string.Format(Properties.Resources.CannotLaunchHyperlink, link), ex);
      }
    }

    /// <summary>
    /// Shows an error and returns false when nothing is selected. Otherwise DeleteSelectedRows
    /// raises BeforeRowsDeleted, which can cancel, and then AfterRowsDeleted, where the records are
    /// deleted and the grid reloads.
    /// </summary>
    private bool DeleteRecordsFromGrid()
    {
      // Lets the user delete the focused row without selecting it first.
      SetActiveRowAsSelectedRow();
      if (this.pageableGrid.UltraGrid.Rows.Count <= 0 || this.pageableGrid.UltraGrid.Selected == null ||
          this.pageableGrid.UltraGrid.Selected.Rows.Count <= 0)
      {
        Messaging.ShowErrorMessage(Properties.Resources.errMsgNoRecordsToBeDeleted);
        return false;
      }

      this.pageableGrid.UltraGrid.DeleteSelectedRows();
      return true;
    }

    /// <summary>
    /// Only acts when the selection is empty: it adds ActiveRow, or else the active cell's row. An
    /// existing selection is left as it is.
    /// </summary>
    private void SetActiveRowAsSelectedRow()
    {
      if (this.pageableGrid.UltraGrid.Selected == null || this.pageableGrid.UltraGrid.Selected.Rows.Count == 0)
      {
        if (this.pageableGrid.UltraGrid.ActiveRow != null)
        {
          this.pageableGrid.UltraGrid.Selected.Rows.Add(this.pageableGrid.UltraGrid.ActiveRow);
        }
        else if (this.pageableGrid.UltraGrid.ActiveCell != null)
        {
          this.pageableGrid.UltraGrid.Selected.Rows.Add(this.pageableGrid.UltraGrid.ActiveCell.Row);
        }
      }
    }

    /// <summary>
    /// Runs as the context menu opens and enables "show all columns" only when band 0 has at least
    /// one hidden column.
    /// </summary>
    private void MenuControl()
    {
      var columnsCount = this.pageableGrid.UltraGrid.Selected.Columns.Count;
      var numRows = this.pageableGrid.UltraGrid.Selected.Rows.Count;
      var isThereHiddenColumns = false;

      foreach (UltraGridColumn dg in this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (dg.Hidden)
        {
          isThereHiddenColumns = true;
          break;
        }
      }

      this.toolStripMenuItemShowAllColumns.Enabled = isThereHiddenColumns;
    }

    /// <summary>
    /// Joins the non-empty cell values, each followed by ';'. For example, cells "A", null and "B"
    /// give "A;B;".
    /// </summary>
    private string GetRowString(UltraGridRow dgvR)
    {
      var dataString = string.Empty;
      foreach (UltraGridCell d in dgvR.Cells)
      {
        if (d.Value != null && d.Value.ToString().Length > 0)
        {
          dataString += d.Value + ";";;
        }
      }
      return dataString;
    }

    /// <summary>
    /// Copies the selected rows' values into a table with the loaded table's schema. It stops at
    /// the first selected row that has no DataRowView behind it and returns the rows copied so far;
    /// AcceptChanges marks the copies as unchanged.
    /// </summary>
    private DataTable GetSelectedRowsOnly()
    {
      var data_table = _presenter.ViewDataTable.Clone();
      foreach (UltraGridRow dgvR in this.pageableGrid.UltraGrid.Selected.Rows)
      {
        var row = dgvR.ListObject as DataRowView;
        if (row == null)
        {
          return data_table;
        }

        var dr = data_table.NewRow();
        dr.ItemArray = row.Row.ItemArray;
        data_table.Rows.Add(dr);
      }
      data_table.AcceptChanges();

      return data_table;
    }

    /// <summary>
    /// Reads the grid's columns and filter conditions and passes them to the presenter with the
    /// station group's display text. Nothing is saved when no station item is selected.
    /// </summary>
    private void ToolStripButtonSave_Click(object sender, EventArgs e)
    {
      try
      {
        var conditions = new List<WhereCondition>();
        var columns = new List<string>();

        this.pageableGrid.UltraGrid.GetColumnsAndConditions(ref conditions, ref columns);

        var item = this.comboBoxStationGroup.SelectedItem as ComboBoxItem<IStationGroup>;
        if (item != null && !string.IsNullOrEmpty(item.Text))
        {
          _presenter.SaveAsQuery(columns, conditions, item.Text);
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Re-runs only when the grid already has a data source, so a page-size change before any query
    /// loads nothing.
    /// </summary>
    public void OnRowsToLoadChangeHandler(object sender, EventArgs e)
    {
      if (this.pageableGrid.UltraGrid.DataSource != null)
      {
        ButtonExecuteQuery_Click(sender, null);
      }
    }

    /// <summary>
    /// Shared by the toolbar button, tree double-click, format change and page-size change. SQL
    /// errors get their own message, and the cursor and status text are restored in finally.
    /// </summary>
    private void ButtonExecuteQuery_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      try
      {
        CoreServices.Shell.SetStatusText(Properties.Resources.ExecutingQuery);

        UpdateDataSource();
      }
      catch (System.Data.SqlClient.SqlException exc)
      {
        Messaging.LogAndShowErrorMessage(exc, Properties.Resources.SQLError);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
      finally
      {
        Cursor = Cursors.Default;
        CoreServices.Shell.ResetStatusText();
      }
    }

    /// <summary>
    /// An empty grid does nothing. Otherwise the user is asked whether hidden columns go into the
    /// file, and then the whole grid is exported.
    /// </summary>
    private void ToolStripButtonExport_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.pageableGrid.UltraGrid.Rows.Count <= 0)
          return;

        var includeHiddenColumn = this.pageableGrid.UltraGrid.AskToIncludeHiddenColumnsToFile();

        CoreServices.Export.Export(this.pageableGrid.UltraGrid, includeHiddenColumn);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgErrorUnexpectedErrorOnExport);
      }
    }

    /// <summary>
    /// Opens the same column chooser as the toolbar button; columns are hidden from there.
    /// </summary>
    private void ToolStripMenuItemHideSelectedColumns_Click(object sender, EventArgs e)
    {
      try
      {
        this.pageableGrid.UltraGrid.ShowColumnChooser(true);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Unhides every band 0 column, including those hidden by formatting and excluded from the
    /// chooser.
    /// </summary>
    private void ToolStripMenuItemShowAllColumns_Click(object sender, EventArgs e)
    {
      try
      {
        foreach (UltraGridColumn dg in this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
        {
          dg.Hidden = false;
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Adds the rows that pass the current filters, leaving out group-by rows, to the existing
    /// selection.
    /// </summary>
    private void ToolStripMenuItemSelectAll_Click(object sender, EventArgs e)
    {
      try
      {
        this.pageableGrid.UltraGrid.Selected.Rows.AddRange(this.pageableGrid.UltraGrid.Rows.GetFilteredInNonGroupByRows());
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// CheckOnClick has already flipped Checked. Checked fits all columns to the grid width;
    /// unchecked turns autofit off and sets every band 0 column to 100 wide.
    /// </summary>
    private void ToolStripMenuItemSetEqualWidth_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.toolStripMenuItemSetEqualWidth.Checked)
        {
          this.pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }
        else
        {
          this.pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

          foreach (var column in this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
          {
            column.Width = 100;
          }
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Copies only when the grid's key action mappings allow Copy in its current state.
    /// </summary>
    private void ToolStripMenuItemCopy_Click(object sender, EventArgs e)
    {
      try
      {
        if (CanPerformAction(UltraGridAction.Copy))
          this.pageableGrid.UltraGrid.PerformAction(UltraGridAction.Copy);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Exports only the selected rows through the presenter, unlike the toolbar export, which
    /// exports the whole grid.
    /// </summary>
    private void ToolStripMenuItemExport_Click(object sender, EventArgs e)
    {
      try
      {
        _presenter.Export(GetSelectedRowsOnly());
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgErrorUnexpectedErrorOnExport);
      }
    }

    /// <summary>
    /// Does the same reload as execute, with a refresh status and no separate SQL error message.
    /// </summary>
    private void ToolStripMenuItemRefresh_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      try
      {
        CoreServices.Shell.SetStatusText(Properties.Resources.RefreshingData);

        this.UpdateDataSource();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
      finally
      {
        Cursor = Cursors.Default;
        CoreServices.Shell.ResetStatusText();
      }
    }

    private void ContextMenuStripDataFilter_Opening(object sender, CancelEventArgs e)
    {
      try
      {
        this.MenuControl();
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// The bool result is ignored because DeleteRecordsFromGrid has already shown its own message
    /// for an empty selection.
    /// </summary>
    private void BindingNavigatorDeleteRecords_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      try
      {
        this.DeleteRecordsFromGrid();
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
      finally
      {
        Cursor = Cursors.Default;
        CoreServices.Shell.ResetStatusText();
      }
    }

    private void ToolStripButtonColumnChooser_Click(object sender, EventArgs e)
    {
      try
      {
        this.pageableGrid.UltraGrid.ShowColumnChooser(true);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Only records the table and updates the label; no query runs until an execute path fires.
    /// </summary>
    private void TemplateTreeView_TableSelected(object sender, TableSelectedEventArgs e)
    {
      try
      {
        this.SetTable(e.Table);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    #region Grid Events
    /// <summary>
    /// The grid's CurrentState flags are cast to long for the mapping check.
    /// </summary>
    private bool CanPerformAction(UltraGridAction action)
    {
      return this.pageableGrid.UltraGrid.KeyActionMappings.IsActionAllowed(action, (long)this.pageableGrid.UltraGrid.CurrentState);
    }

    /// <summary>
    /// Runs whenever the grid builds a layout for new data. It makes the grid read-only, lets a
    /// click select the whole row, sorts on several headers and uses the filter UI provider. Fewer
    /// than 6 columns turns autofit on; UpdateDataSource later checks the visible count again.
    /// </summary>
    private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      try
      {
        e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
        e.Layout.ViewStyle = ViewStyle.SingleBand;
        e.Layout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
        e.Layout.Override.AllowUpdate = DefaultableBoolean.False;
        e.Layout.ScrollBounds = ScrollBounds.ScrollToFill;
        e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;
        if (this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count < 6)
        {
          this.pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
          this.toolStripMenuItemSetEqualWidth.Checked = true;
        }

        e.Layout.Override.RowSelectors = DefaultableBoolean.True;

        // Customizer is static, so this tooltip text applies to every UltraGrid in the process.
        Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", Properties.Resources.ultraGridToolTipText);

        e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
        e.Layout.Override.FilterUIProvider = this.ultraGridFilterUIProvider1;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// The chooser lists columns alphabetically, centred on screen, with the same title as the
    /// chooser button's tooltip.
    /// </summary>
    private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
    {
      try
      {
        e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.Alphabetical;
        e.Dialog.Text = Properties.Resources.ultraGridToolTipText;
        e.Dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Cancels the deletion when the presenter reports no data on the grid, so AfterRowsDeleted
    /// does not run.
    /// </summary>
    private void UltraGrid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
    {
      try
      {
        if (!_presenter.HasDataOnGrid())
        {
          e.Cancel = true;
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// The rows have already left the grid. The presenter's DeleteSelectedRecords runs, then the
    /// query runs again so the grid shows fresh data.
    /// </summary>
    private void UltraGrid_AfterRowsDeleted(object sender, EventArgs e)
    {
      try
      {
        _presenter.DeleteSelectedRecords();
        UpdateDataSource();
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc, Properties.Resources.errMsgDeletingSelectedRecords);
      }
    }

    /// <summary>
    /// A new station group clears band 0 filters; data is not reloaded until the next execute.
    /// </summary>
    private void ComboBoxStationGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
    }

    private void ComboBoxDatabaseTables_SelectedValueChanged(object sender, EventArgs e)
    {
      this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
    }

    /// <summary>
    /// Returns without any message when there is no table or no station item. A null-valued
    /// "Database" item queries the whole database, a null-valued "Project" or "All Stations" item
    /// queries the project, and any other item queries its station group.
    /// </summary>
    private void UpdateDataSource()
    {
      var stationGroupItem = this.comboBoxStationGroup.SelectedItem as ComboBoxItem<IStationGroup>;

      if (null == this.m_selectedTable || stationGroupItem == null)
        return;

      IQueryRecord queryRecord = null;

      if (stationGroupItem.Value == null && stationGroupItem.Text.Equals("Database"))
      {
        queryRecord = BaseServices.Queries.GetFilteredQueryFromDatabase(this.m_selectedTable);
      }
      else if (stationGroupItem.Value == null && (stationGroupItem.Text.Equals("Project") || stationGroupItem.Text.Equals("All Stations")))
      {
        queryRecord = BaseServices.Queries.GetFilteredQueryFromProject(this.m_selectedTable);
      }
      else
      {
        queryRecord = BaseServices.Queries.GetFilteredQuery(this.m_selectedTable, stationGroupItem.Value);
      }

      this.pageableGrid.SetDataSource(queryRecord, this.m_selectedTable.Name);
      var dataTable = this.pageableGrid.DataTable;
      // The default view may delete but not add or edit, which matches the read-only grid and the
      // delete toolbar button.
      dataTable.TableName = this.m_selectedTable.Name;
      dataTable.DefaultView.AllowDelete = true;
      dataTable.DefaultView.AllowNew = false;
      dataTable.DefaultView.AllowEdit = false;

      // The presenter keeps this table, and GetSelectedRowsOnly clones its schema.
      _presenter.ViewDataTable = dataTable;
      this.pageableGrid.UltraGrid.ContextMenuStrip = this.contextMenuStripDataFilter;

      if (ApplyFormat)
      {
        if (this.m_selectedTable.IsStationTable())
        {
          //apply projection only for station table, since projection only apply to x,y in station table
          CoreServices.Projection.ConvertToDisplayCoordForTable(dataTable, KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.X.GetDecimalPlaces());
        }
        // Accepting changes after the coordinate conversion makes the converted rows count as
        // unchanged.
        dataTable.AcceptChanges();

        UltraGridFormatter.Format(this.pageableGrid.UltraGrid, dataTable, this.m_selectedTable);
      }

      var visibleColumns = 0;
      foreach (DataColumn column in this.pageableGrid.DataTable.Columns)
      {
        // Each DataTable column is matched to the band 0 grid column of the same name.
        UltraGridColumn uc = this.pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[column.ColumnName];
        if (column.DataType == typeof(byte[]))
          uc.Style = ColumnStyle.PictureAndText;
        Field field = this.m_selectedTable.GetFieldByName(uc.Key);
        if (field != null && !String.IsNullOrWhiteSpace(field.Description))
        {
          uc.Header.ToolTipText = field.Description;
          uc.TipStyleCell = TipStyle.Show;
        }

        // Without formatting no column is hidden; with formatting the presenter decides. Hidden
        // columns are also left out of the column chooser, so only "show all columns" brings them
        // back.
        uc.Hidden = (ApplyFormat && !_presenter.IsVisibleColumn(column.ColumnName));
        if (uc.Hidden)
        {
          uc.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
        }
        else
        {
          visibleColumns++;
          uc.ExcludeFromColumnChooser = ExcludeFromColumnChooser.False;
          if (_presenter.ShowAsHyperlinkColumn(column.ColumnName))
          {
            uc.Style = ColumnStyle.FormattedText;
            var editor = uc.Editor as FormattedLinkEditor;
            // Removing the handler before adding it keeps repeated reloads from attaching it twice
            // and launching each link twice.
            editor.LinkClicked -= new Infragistics.Win.FormattedLinkLabel.LinkClickedEventHandler(ultraFormattedTextEditor1_LinkClicked);
            editor.LinkClicked += new Infragistics.Win.FormattedLinkLabel.LinkClickedEventHandler(ultraFormattedTextEditor1_LinkClicked);
          }

          // Station reference columns get a drop-down of station names, and only while formatting
          // is on.
          if (ApplyFormat && _presenter.IsStationReference(column.ColumnName))
          {
            this.pageableGrid.UltraGrid.AddForeignkeyDropDownList(column.ColumnName, field,
                                                                  KnownFields.Station.Name);
          }
        }
      }
      //reset the autofit for grid, if number of visible columns is 6 or fewer
      if (visibleColumns <= 6)
      {
        // For example, 8 data columns with 3 hidden leave 5 visible, so autofit turns on and the
        // menu item is checked; with 7 visible the InitializeLayout setting stays.
        this.pageableGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        this.toolStripMenuItemSetEqualWidth.Checked = true;
      }
      this.pageableGrid.UltraGrid.Refresh();
      // Re-enables the controls; delete and export come on only if rows were loaded.
      this.UpdateControls(true);
    }

    #endregion

    /// <summary>
    /// A double-click in the tree runs the query for the currently recorded table.
    /// </summary>
    private void TemplateTreeView_DoubleClick(object sender, EventArgs e)
    {
      try
      {
        this.ButtonExecuteQuery_Click(this, null);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Switching the format reloads the same table with or without formatting.
    /// </summary>
    private void ComboBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        this.ButtonExecuteQuery_Click(this, null);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Unsubscribes from the shell event first, then disposes the presenter and the designer
    /// components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        CoreServices.Shell.PageSizeChanged -= this.OnRowsToLoadChangeHandler;

        if (_presenter != null)
          _presenter.Dispose();

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
  }
}
