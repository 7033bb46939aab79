/*
 * Shows query results one page at a time in an UltraGrid, with page navigation buttons placed in a
 * ToolStrip the host assigns, a status strip of row counts, and a panel of filter warnings and
 * database filter labels. In automatic paging, SetDataSource(IQueryRecord) stores a query, and
 * RefreshData runs a clone of it with the accumulated WhereConditions. It then adds row ids,
 * converts coordinates and display units, and binds the page through a BindingSource. In manual
 * paging, the caller supplies each DataTable and the page numbers, and the control only tracks and
 * displays them. The zero-based m_currentPage and m_totalPages are shared by RefreshData,
 * ChangePage, UpdatePageControls and UpdateStatusStrip. Navigation clicks and filter-label actions
 * go through ChangePage, while selection and filter changes refresh the status strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using Messaging = GALMETRA.Common.Messaging;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core
{
  public class PageableGrid : UserControl
  {
    #region Declarations
    // ReSharper disable once InconsistentNaming
    private int m_currentPage;

    // ReSharper disable once InconsistentNaming
    private int m_totalPages;

    // ReSharper disable once InconsistentNaming
    private ToolStrip m_toolStrip;

    // ReSharper disable once InconsistentNaming
    private ToolStripButton moveFirstButton;

    // ReSharper disable once InconsistentNaming
    private ToolStripButton movePreviousButton;

    // ReSharper disable once InconsistentNaming
    private ToolStripButton moveNextButton;

    // ReSharper disable once InconsistentNaming
    private ToolStripButton moveLastButton;

    // ReSharper disable once InconsistentNaming
    private ToolStripLabel countLabel;

    // ReSharper disable once InconsistentNaming
    private DataTable m_dataTable;

    private const string LabelImagePadding = "      ";
    /// <summary>
    /// Stored query for automatic mode; RefreshData adds m_filters to a Clone of it, never to this
    /// field.
    /// </summary>
    private IQueryRecord m_sourceQuery;

    /// <summary>
    /// Placeholder text shown in the status strip until a data source is set; Clear restores it.
    /// </summary>
    private string m_selectedDataName = Properties.Resources.PagedGridNoDataLabel;
    private bool m_showRowIdColumn;
    /// <summary>
    /// Sits between m_dataTable and the grid; both SetDataSource overloads and RefreshData point it
    /// at the current table.
    /// </summary>
    private BindingSource m_bindingSource = new BindingSource();
    /// <summary>
    /// Conditions promoted from grid filters by the link label, each with a FilterLabel;
    /// RefreshData applies them only to designed queries.
    /// </summary>
    private List<WhereCondition> m_filters = new List<WhereCondition>();
    /// <summary>
    /// Chooses the mode: true allows only SetDataSource(IQueryRecord), false allows the DataTable
    /// overload and SetCurrentPage.
    /// </summary>
    private bool m_automaticPaging = true;
    /// <summary>
    /// Static, so one list is shared by every instance; XYColumnNames fills it on first use.
    /// </summary>
    private static List<string> m_xyColumnNames;
    #endregion

    #region Events
    /// <summary>
    /// Raised by ChangePage after the reload (automatic) or navigator update (manual).
    /// </summary>
    public event EventHandler PageChanged;

    /// <summary>
    /// Raised with the grid's ActiveRow each time the grid reports AfterRowActivate.
    /// </summary>
    public event RowActivatedEventHandler RowActivated;
    #endregion

    #region Constructor

    public PageableGrid()
    {
      // Must run first, because the following lines use ultraGrid, which it creates.
      InitializeComponent();

      ultraGrid.DisplayLayout.UseFixedHeaders = true;

      // Keeps the Selected count in the status strip current; this handler is wired here rather
      // than in InitializeComponent.
      ultraGrid.AfterSelectChange += UltraGrid_AfterSelectChange;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public int CurrentPage
    {
      get => m_currentPage;
      // Stores the value without clamping or reloading data and only refreshes the navigator;
      // ChangePage is the path that loads a page.
      set
      {
        m_currentPage = value;
        UpdatePageControls(true);
      }
    }

    [Browsable(false)]
    public int TotalPages
    {
      get => m_totalPages;
      set
      {
        // Like CurrentPage, only the navigator is refreshed; UpdatePageControls may pull
        // m_currentPage down to the new total minus one.
        m_totalPages = value;
        UpdatePageControls(true);
      }
    }

    [Browsable(false)]
    public UltraGrid UltraGrid => ultraGrid;

    [Browsable(false)]
    public DataTable DataTable => m_dataTable;

    public bool ShowStatusStrip
    {
      get => statusStrip.Visible;
      set => statusStrip.Visible = value;
    }

    [Browsable(false)]
    public List<WhereCondition> Conditions => m_filters;


    /// <summary>
    /// Each assignment of a non-null strip inserts a new set of five navigation items at its start.
    /// </summary>
    public ToolStrip ToolStrip
    {
      get => m_toolStrip;
      set
      {
        m_toolStrip = value;
        AddStandardItems();
      }
    }

    public string DataTypeName
    {
      get => statusLabelDataType.Text;
      set => statusLabelDataType.Text = value;
    }

    public System.Drawing.Image DataTypeImage
    {
      get => statusLabelDataType.Image;
      set => statusLabelDataType.Image = value;
    }

    public string SelectedData
    {
      get => m_selectedDataName;
      set => m_selectedDataName = value;
    }

    public bool AutomaticPaging
    {
      get => m_automaticPaging;
      set => m_automaticPaging = value;
    }

    public bool ShowRowIdColumn
    {
      get => m_showRowIdColumn;
      set => m_showRowIdColumn = value;
    }

    public bool ShowDataType
    {
      get => statusLabelDataType.Visible;
      // The setter toggles both the type label and the selected-data label, while the getter reads
      // only the type label.
      set => statusLabelDataType.Visible = statusLabelSelectedData.Visible = value;
    }

    /// <summary>
    /// Static, so it affects every instance; it is read on each UpdatePageControls call.
    /// </summary>
    public static bool ShowPagingControls { get; set; } = true;

    /// <summary>
    /// Column names passed to the display-unit conversion; the list is created lazily as X then Y.
    /// </summary>
    private System.Collections.Generic.List<string> XYColumnNames
    {
      get
      {
        if (m_xyColumnNames == null)
        {
          m_xyColumnNames = new List<string>();
          m_xyColumnNames.Add("X");
          m_xyColumnNames.Add("Y");
        }
        return m_xyColumnNames;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Manual mode: binds the given table as is, names it dataName if it has no name, stores the
    /// page numbers unclamped, then refreshes the navigator, status strip and filter labels.
    /// </summary>
    public void SetDataSource(DataTable dataTable, string dataName, int currentPage, int totalPages)
    {
      if (m_automaticPaging)
        throw new InvalidOperationException("Cannot manually set a data table when the pageableGrid is using automatic paging");

      m_dataTable = dataTable;

      if (string.IsNullOrWhiteSpace(m_dataTable.TableName))
        m_dataTable.TableName = dataName;

      m_bindingSource.DataSource = m_dataTable;

      ultraGrid.DataSource = m_bindingSource;

      m_selectedDataName = dataName;

      m_currentPage = currentPage;
      m_totalPages = totalPages;

      UpdateControls();
    }

    /// <summary>
    /// Automatic mode: binds an empty table first, then RefreshData loads the page at
    /// m_currentPage, which is not reset here, so a previous page index carries over and is clamped
    /// if too high.
    /// </summary>
    public void SetDataSource(IQueryRecord sourceQuery, string dataName)
    {
      if (!m_automaticPaging)
        throw new InvalidOperationException("Cannot set a query source when the pageableGrid is not using automatic paging.");

      m_sourceQuery = sourceQuery;
      m_dataTable = new DataTable();

      // A new DataTable has an empty TableName, so dataName is always applied here.
      if (string.IsNullOrWhiteSpace(m_dataTable.TableName))
        m_dataTable.TableName = dataName;

      m_bindingSource.DataSource = m_dataTable;

      ultraGrid.DataSource = m_bindingSource;

      m_selectedDataName = dataName;

      RefreshData();
    }

    public void SetCurrentPage(int currentPage)
    {
      if (m_automaticPaging)
        throw new InvalidOperationException("Cannot manually set the current page when the pageableGrid is using automatic paging");

      m_currentPage = currentPage;

      UpdateControls();
    }

    /// <summary>
    /// Needs a query set by SetDataSource(IQueryRecord), since it starts by cloning m_sourceQuery;
    /// all post-processing happens before binding, so the grid first sees the final columns.
    /// </summary>
    public void RefreshData()
    {
      // ReSharper disable once InconsistentNaming
      var sourceQuery = m_sourceQuery.Clone();

      // Only designed queries receive the database filters; a manually written query runs
      // unchanged whatever m_filters holds.
      if (sourceQuery.IsDesigned)
        sourceQuery.Design.AddWhereClauses(m_filters);

      // Loads page m_currentPage and overwrites m_totalPages through the out parameter.
      m_dataTable = BaseServices.Queries.ExecuteQuery(sourceQuery, m_currentPage, out m_totalPages);

      // A filter can shrink the result below the current page, so clamp to the last page and load
      // it. Example: page index 4 with 2 total pages becomes 1. With 0 pages this stores -1.
      if (m_currentPage >= m_totalPages)
      {
        m_currentPage = m_totalPages - 1;
        // When the clamp gives -1, no second query runs and the first, empty result stays in
        // m_dataTable.
        if (m_currentPage >= 0)
          m_dataTable = BaseServices.Queries.ExecuteQuery(sourceQuery, m_currentPage, out m_totalPages);
      }

      if (string.IsNullOrWhiteSpace(m_dataTable.TableName))
        m_dataTable.TableName = m_selectedDataName;

      // A RowId column is added unless the clone's SQL begins with DELETE or UPDATE, compared
      // case-insensitively on the prefix only.
      if (!sourceQuery.SQL.StartsWith("DELETE", StringComparison.InvariantCultureIgnoreCase) && !sourceQuery.SQL.StartsWith("UPDATE", StringComparison.InvariantCultureIgnoreCase))
      {
        this.AddRowIdColumn();
      }

      // Both steps change m_dataTable in place; coordinates are projected before units are
      // converted.
      this.ConvertLatLongToProjection();
      this.ConvertToDisplayUnits();

      // Rebinding is needed because m_dataTable now refers to the object returned by ExecuteQuery,
      // not the one bound before.
      m_bindingSource.DataSource = m_dataTable;

      ultraGrid.DataSource = m_bindingSource;

      ultraGrid.Refresh();

      UpdateControls();
    }

    /// <summary>
    /// Refreshes, in order, the navigator (enabled), the status strip and the filter warning
    /// labels.
    /// </summary>
    public void UpdateControls()
    {
      UpdatePageControls(true);
      UpdateStatusStrip();
      UpdateFilterLabelVisibility();
    }

    /// <summary>
    /// Refreshes the counts first, then shows or hides the separator, warning icon and red save
    /// message together.
    /// </summary>
    public void ShowSaveWarning(bool visible)
    {
      UpdateStatusStrip();

      statusSeparator.Visible = visible;
      statusLabelWarningImage.Visible = visible;
      statusLabelSaveWarning.Visible = visible;
    }

    /// <summary>
    /// Resets the data name and table but keeps m_sourceQuery, m_filters and the page numbers; when
    /// the grid has no source, the method stops before touching any controls.
    /// </summary>
    public void Clear()
    {
      m_selectedDataName = Properties.Resources.PagedGridNoDataLabel;
      m_dataTable = null;

      if (ultraGrid.DataSource == null)
        return;

      ultraGrid.DataSource = null;
      ultraGrid.Refresh();

      UpdatePageControls(false);
      UpdateStatusStrip();
      ShowSaveWarning(false);
      this.labelFilterWarningForManualQuery.Visible = false;
    }

    /// <summary>
    /// Fills the status strip from the grid. Example: a grid filter leaving 3 of 50 rows gives the
    /// filtered label with the format applied to "3" and "50". The total-row label appears only
    /// when TotalPages is above 1, using GetDatabaseRecordNumber on the table.
    /// </summary>
    public void UpdateStatusStrip()
    {
      statusLabelNumberOfRecords.Text = "0";
      if (ultraGrid != null && ultraGrid.Rows != null)
      {
        if (ultraGrid.Selected == null || ultraGrid.Selected.Rows == null)
          statusLabelSelected.Text = "0";
        else
          statusLabelSelected.Text = ultraGrid.Selected.Rows.Count.ToString();

        if (ultraGrid.GridHasFilter())
        {
          statusLabelNRecords.Text = Properties.Resources.PagedGridFilteredRowsLabel;
          statusLabelActualNRecords.Text = string.Format(Properties.Resources.PagedGridFilteredRowsFormat, ultraGrid.Rows.FilteredInRowCount.ToString(), ultraGrid.Rows.Count.ToString());
        }
        else
        {
          statusLabelNRecords.Text = Properties.Resources.PagedGridRowsLabel;

          statusLabelActualNRecords.Text = ultraGrid.Rows.Count.ToString();
        }
        if (TotalPages > 1 && m_dataTable != null)
        {
          statusLabelTotalRowsLabel.Visible = true;
          statusLabelNumberOfRecords.Visible = true;
          statusLabelNumberOfRecords.Text = m_dataTable.GetDatabaseRecordNumber().ToString();
        }
        else
        {
          statusLabelTotalRowsLabel.Visible = false;
          statusLabelNumberOfRecords.Visible = false;
          statusLabelNumberOfRecords.Text = "0";
        }

      }
      else
      {
        statusLabelNRecords.Text = Properties.Resources.PagedGridRowsLabel;
        statusLabelActualNRecords.Text = "0";
      }
      statusLabelSelectedData.Text = m_selectedDataName;
    }

    /// <summary>
    /// Called from the ToolStrip setter; builds the first, previous, count, next and last items,
    /// wires their clicks, and sets their initial enabled state.
    /// </summary>
    private void AddStandardItems()
    {
      if (ToolStrip == null)
        return;

      moveFirstButton = new ToolStripButton();
      movePreviousButton = new ToolStripButton();
      moveNextButton = new ToolStripButton();
      moveLastButton = new ToolStripButton();
      countLabel = new ToolStripLabel();

      moveFirstButton.Name = "pageNavigatorMoveFirstItem";
      movePreviousButton.Name = "pageNavigatorMovePreviousItem";
      moveNextButton.Name = "pageNavigatorMoveNextItem";
      moveLastButton.Name = "pageNavigatorMoveLastItem";
      countLabel.Name = "pageNavigatorCountItem";

      moveFirstButton.Text = Properties.Resources.PageNavigatorFirstPage;
      movePreviousButton.Text = Properties.Resources.PageNavigatorPreviousPage;
      moveNextButton.Text = Properties.Resources.PageNavigatorNextPage;
      moveLastButton.Text = Properties.Resources.PageNavigatorLastPage;

      moveFirstButton.Image = Properties.Resources.navigate_beginning_16;
      movePreviousButton.Image = Properties.Resources.navigate_left_16;
      moveNextButton.Image = Properties.Resources.navigate_right_16;
      moveLastButton.Image = Properties.Resources.navigate_end_16;

      moveFirstButton.RightToLeftAutoMirrorImage = true;
      movePreviousButton.RightToLeftAutoMirrorImage = true;
      moveNextButton.RightToLeftAutoMirrorImage = true;
      moveLastButton.RightToLeftAutoMirrorImage = true;

      moveFirstButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      movePreviousButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      moveNextButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      moveLastButton.DisplayStyle = ToolStripItemDisplayStyle.Image;

      // Add the paging controls to the beginning of the tool strip
      ToolStrip.Items.Insert(0, moveFirstButton);
      ToolStrip.Items.Insert(1, movePreviousButton);
      ToolStrip.Items.Insert(2, countLabel);
      ToolStrip.Items.Insert(3, moveNextButton);
      ToolStrip.Items.Insert(4, moveLastButton);

      moveFirstButton.Click += MoveFirstItem_Click;
      movePreviousButton.Click += MovePreviousButton_Click;
      moveNextButton.Click += MoveNextButton_Click;
      moveLastButton.Click += MoveLastButton_Click;

      UpdatePageControls(true);
    }

    /// <summary>
    /// Runs only when ShowRowIdColumn is set. Existing rows are numbered from 1 by the loop,
    /// AutoIncrement covers rows added later, and the column is moved to the front. Columns.Add
    /// throws if the table already has a RowId column.
    /// </summary>
    private void AddRowIdColumn()
    {
      if (!this.m_showRowIdColumn)
        return;

      var name = "RowId";

      var column = new DataColumn
      {
        ColumnName = name,
        Caption = name,
        AutoIncrement = true,
        AutoIncrementSeed = 1,
        AutoIncrementStep = 1
      };

      if (m_dataTable != null)
      {
        m_dataTable.Columns.Add(column);

        // Fill in the Ids
        int i = 1;
        foreach (DataRow row in m_dataTable.Rows)
          row[name] = i++;

        if (m_dataTable.Columns.Count > 0)
          m_dataTable.Columns[name].SetOrdinal(0);
      }
    }

    // ReSharper disable once InconsistentNaming
    private void ConvertLatLongToProjection()
    {
      try
      {
        if (m_sourceQuery != null && m_sourceQuery.IsDesigned && m_sourceQuery.Design != null)
        {
          if (m_sourceQuery.Design.ProjectCoordinates)
          {
            // ReSharper disable once InconsistentNaming
            var xColumnName = m_sourceQuery.Design.GetFieldAlias("station", "X");
            // ReSharper disable once InconsistentNaming
            var yColumnName = m_sourceQuery.Design.GetFieldAlias("station", "Y");

            if (xColumnName == null && m_dataTable.Columns.Contains("X"))
              xColumnName = "X";
            if (yColumnName == null && m_dataTable.Columns.Contains("Y"))
              yColumnName = "Y";

            if (xColumnName != null && yColumnName != null)
            {
              CoreServices.Projection.ConvertToDisplayCoordForTable(m_dataTable, xColumnName, yColumnName,
                  KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
            }
          }
        }
        else
        {
          if (!m_dataTable.ContainsColumn("X") || !m_dataTable.ContainsColumn("Y"))
            return;

          CoreServices.Projection.ConvertToDisplayCoordForTable(m_dataTable, KnownFields.Station.X.GetDecimalPlaces(),
              KnownFields.Station.Y.GetDecimalPlaces());
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Converts values to display units only for designed queries, using their design and the
    /// shared X/Y name list; other results keep their stored units.
    /// </summary>
    private void ConvertToDisplayUnits()
    {
      if (m_sourceQuery != null && m_sourceQuery.IsDesigned && m_sourceQuery.Design != null)
      {
        DataTableUnitConversion.ConvertToDispUnit(m_dataTable, BaseServices.TemplateService, this.XYColumnNames, m_sourceQuery.Design);
      }
    }

    /// <summary>
    /// Passing -1 and false leaves the grid's filter focus alone unless a grid filter exists.
    /// </summary>
    private void UpdateFilterLabelVisibility()
    {
      UpdateFilterLabelVisibility(-1, false);
    }

    /// <summary>
    /// With one page or fewer, an active grid filter shows the plain warning. With more pages, a
    /// manually written query shows the note that the filter cannot be promoted, while a designed
    /// query or manual mode (null query) shows the panel with the promote link. Example: 3 pages,
    /// filter, designed query gives only the panel.
    /// </summary>
    private void UpdateFilterLabelVisibility(int columnIndex, bool forceFilterFocus)
    {
      var gridHasFilter = ultraGrid.GridHasFilter();

      labelFilterWarning.Visible = m_totalPages <= 1 && gridHasFilter;

      if (m_sourceQuery != null && !m_sourceQuery.IsDesigned)
      {
        labelFilterWarningForManualQuery.Visible = m_totalPages > 1 && gridHasFilter;
        panelDatabaseFilterWarning.Visible = false;
      }
      else
      {
        panelDatabaseFilterWarning.Visible = m_totalPages > 1 && gridHasFilter;
        labelFilterWarningForManualQuery.Visible = false;
      }

      labelDatabaseFilters.Visible = m_filters.Count > 0;

      if (gridHasFilter || forceFilterFocus)
        ultraGrid.ResetFilterFocus(columnIndex);
    }

    /// <summary>
    /// Passing enabled false disables every navigation item. Example: CurrentPage 0 and TotalPages
    /// 3 show position 1 of 3, with first and previous disabled and next and last enabled.
    /// TotalPages 0 shows 1 of 1 with all four disabled.
    /// </summary>
    private void UpdatePageControls(bool enabled)
    {
      if (ToolStrip == null)
        return;

      moveFirstButton.Visible = ShowPagingControls;
      movePreviousButton.Visible = ShowPagingControls;
      moveNextButton.Visible = ShowPagingControls;
      moveLastButton.Visible = ShowPagingControls;
      countLabel.Visible = ShowPagingControls;

      // Case when all manual paging toolstrip buttons are hidden
      if (ShowPagingControls == false && ToolStrip.Items.Count == 5)
        ToolStrip.Visible = false;
      else
        ToolStrip.Visible = true;

      // One-based display values, computed before the clamp on the field below, so they do not
      // reflect it.
      int currentPage = CurrentPage + 1;
      if (currentPage < 1)
        currentPage = 1;

      int totalPages = TotalPages;
      if (totalPages == 0)
        totalPages = 1;

      if (m_currentPage > m_totalPages - 1)
        m_currentPage = m_totalPages - 1;

      if (currentPage <= 1)
      {
        movePreviousButton.Enabled = false;
        moveFirstButton.Enabled = false;
      }
      else
      {
        movePreviousButton.Enabled = enabled;
        moveFirstButton.Enabled = enabled;
      }

      if (currentPage >= totalPages)
      {
        moveNextButton.Enabled = false;
        moveLastButton.Enabled = false;
      }
      else
      {
        moveNextButton.Enabled = enabled;
        moveLastButton.Enabled = enabled;
      }

      countLabel.Enabled = enabled;
      countLabel.Text = string.Format(Properties.Resources.PageGridNavigatorPositionFormat, currentPage, totalPages);
    }

    /// <summary>
    /// Clamps to the range 0 to total minus one. Example: 5 pages and a request for 7 gives 4; with
    /// 0 pages any request ends at -1. Manual mode loads no data here and only updates the
    /// navigator before PageChanged is raised.
    /// </summary>
    private void ChangePage(int newPageNumber)
    {
      //Check we're not going off the end of the resultset

      if (newPageNumber < 0)
        m_currentPage = 0;
      else if (newPageNumber > m_totalPages - 1)
        m_currentPage = m_totalPages - 1;
      else
        m_currentPage = newPageNumber;

      if (m_automaticPaging)
        RefreshData();
      else
        UpdatePageControls(true);

      PageChanged?.Invoke(this, new EventArgs());
    }
    #endregion

    #region Event Handlers

    private void MoveFirstItem_Click(object sender, EventArgs e)
    {
      try
      {
        ChangePage(0);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void MovePreviousButton_Click(object sender, EventArgs e)
    {
      try
      {
        // From page 0 this requests -1, which ChangePage raises back to 0.
        ChangePage(m_currentPage - 1);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void MoveNextButton_Click(object sender, EventArgs e)
    {
      try
      {
        ChangePage(m_currentPage + 1);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void MoveLastButton_Click(object sender, EventArgs e)
    {
      try
      {
        // With 0 pages this requests -1, and ChangePage keeps it at -1.
        ChangePage(m_totalPages - 1);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void UltraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
    {
      try
      {
        this.UpdateStatusStrip();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Forces a filter-focus reset on the changed column; errors here are only logged, with no
    /// message shown, unlike the other handlers.
    /// </summary>
    private void UltraGrid_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
    {
      try
      {
        UpdateStatusStrip();
        UpdateFilterLabelVisibility(e.Column.Index, true);
      }
      catch (Exception ex)
      {
        GALMETRA.Common.Logger.LogException(ex);
      }
    }

    private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
    {
      try
      {
        RowActivated?.Invoke(sender, new EventArgs<UltraGridRow>(ultraGrid.ActiveRow));
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Before a new row is added, unhides any hidden columns whose template fields are
    /// non-identity, non-nullable, not station id or station foreign key, and have no default. The
    /// table is found directly or behind a BindingSource and looked up by TableName. One message is
    /// shown before unhiding, and only band 0 columns are changed.
    /// </summary>
    private void UltraGrid_BeforeRowInsert(object sender, BeforeRowInsertEventArgs e)
    {
      try
      {
        // Check if there are any hidden columns
        if (!ultraGrid.HasHiddenColumn())
          return;
        // Determine which data table we are dealing with
        DataTable dataTable = null;
        if (ultraGrid.DataSource is DataTable)
        {
          dataTable = (DataTable)ultraGrid.DataSource;
        }
        else if (ultraGrid.DataSource is BindingSource)
        {
          var bindingSource = (BindingSource)ultraGrid.DataSource;
          if (bindingSource.DataSource is DataTable)
          {
            dataTable = (DataTable)bindingSource.DataSource;
          }
        }
        if (dataTable == null)
          return;
        if (string.IsNullOrWhiteSpace(dataTable.TableName))
          return;
        // Get the table template
        var template = BaseServices.TemplateService.GetTableByName(dataTable.TableName);
        if (template == null)
          return;
        // Next, get a list of the hidden columns that cannot be null, if any
        var hiddenNames = ultraGrid.GetHiddenColumnNames();
        var hiddenColumnsToUnsuppress = new List<string>();
        foreach (var field in
            from f in template.Fields where !f.Identity && f.Nullable == false && !f.IsStationID() && !f.IsStationFK()
                && string.IsNullOrWhiteSpace(f.DefaultValue)
                select f)
        {
          if (hiddenNames.Contains(field.Name))
            hiddenColumnsToUnsuppress.Add(field.Name);
        }
        if (hiddenColumnsToUnsuppress.Count <= 0)
          return;
        //Now that we have a list, tell the user what we're doing.
        Messaging.ShowInformationMessage(Properties.Resources.UnhideFields);
        //now that we have the list, unhide the columns
        foreach (var item in hiddenColumnsToUnsuppress)
        {
          if (ultraGrid.DisplayLayout.Bands[0].Columns.Exists(item))
            ultraGrid.DisplayLayout.Bands[0].Columns[item].Hidden = false;
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Removes the clicked FilterLabel from its parent, drops its condition from m_filters, and
    /// reloads from page 0 so the wider result is shown.
    /// </summary>
    private void Label_FilterCleared(object sender, EventArgs e)
    {
      try
      {
        FilterLabel filterLabel = sender as FilterLabel;
        if (filterLabel == null)
          return;

        filterLabel.Parent.Controls.Remove(filterLabel);

        if (filterLabel.Condition == null)
          return;

        if (m_filters.Contains(filterLabel.Condition))
          m_filters.Remove(filterLabel.Condition);

        ChangePage(0);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Turns the grid's current filters into database filters: each condition gets a FilterLabel
    /// and an m_filters entry, the grid filter is cleared, and page 0 is reloaded with the new
    /// where clauses.
    /// </summary>
    private void LinkLabelDatabaseFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        List<WhereCondition> newFilters = new List<WhereCondition>();
        List<string> columns = new List<string>();

        ultraGrid.GetColumnsAndConditions(ref newFilters, ref columns);
        var sourceQuery = BaseServices.Queries.GetTemporaryQueryRecord();

        // Suspends layout so all labels are added in one layout pass.
        SuspendLayout();

        foreach (var filter in newFilters)
        {
          var label = new FilterLabel(filter);
          label.FilterCleared += Label_FilterCleared;

          flowLayoutPanelFilters.Controls.Add(label);

          m_filters.Add(filter);
        }

        ResumeLayout();

        ultraGrid.ClearFilter();

        ChangePage(0);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
    #endregion

    #region Controls Events
    private void PageableGrid_Load(object sender, EventArgs e)
    {
    }
    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelDataType;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelSelectedData;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelNRecords;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelActualNRecords;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelTotalRowsLabel;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelNumberOfRecords;
    private System.Windows.Forms.ToolStripStatusLabel statusSeparator;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelWarningImage;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelSaveWarning;
    private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
    private System.Windows.Forms.Label labelFilterWarningForManualQuery;
    private System.Windows.Forms.Panel filterPanel;
    private System.Windows.Forms.Label labelDatabaseFilters;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilters;
    private System.Windows.Forms.Panel panelDatabaseFilterWarning;
    private System.Windows.Forms.Label labelFilterDatabaseWarning;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.LinkLabel linkLabelDatabaseFilter;
    private System.Windows.Forms.Label labelFilterWarning;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSelectedTitle;
    private System.Windows.Forms.ToolStripStatusLabel statusLabelSelected;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Adds ultraGrid first and statusStrip last; WinForms docks later-added controls first, so the
    /// status strip takes the bottom, the filter panel and then the filter flow panel take the top,
    /// and the grid fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabelDataType = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelSelectedData = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelNRecords = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelActualNRecords = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripStatusLabelSelectedTitle = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelSelected = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelTotalRowsLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelNumberOfRecords = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusSeparator = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelWarningImage = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusLabelSaveWarning = new System.Windows.Forms.ToolStripStatusLabel();
      this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.labelFilterWarningForManualQuery = new System.Windows.Forms.Label();
      this.filterPanel = new System.Windows.Forms.Panel();
      this.labelDatabaseFilters = new System.Windows.Forms.Label();
      this.panelDatabaseFilterWarning = new System.Windows.Forms.Panel();
      this.linkLabelDatabaseFilter = new System.Windows.Forms.LinkLabel();
      this.labelFilterDatabaseWarning = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.labelFilterWarning = new System.Windows.Forms.Label();
      this.flowLayoutPanelFilters = new System.Windows.Forms.FlowLayoutPanel();
      this.statusStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
      this.filterPanel.SuspendLayout();
      this.panelDatabaseFilterWarning.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelDataType,
            this.statusLabelSelectedData,
            this.statusLabelNRecords,
            this.statusLabelActualNRecords,
            this.toolStripStatusLabelSelectedTitle,
            this.statusLabelSelected,
            this.statusLabelTotalRowsLabel,
            this.statusLabelNumberOfRecords,
            this.statusSeparator,
            this.statusLabelWarningImage,
            this.statusLabelSaveWarning});
      this.statusStrip.Location = new System.Drawing.Point(0, 400);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(811, 22);
      this.statusStrip.SizingGrip = false;
      this.statusStrip.TabIndex = 6;
      this.statusStrip.Text = "statusStrip1";
      // 
      // statusLabelDataType
      // 
      this.statusLabelDataType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.statusLabelDataType.Name = "statusLabelDataType";
      this.statusLabelDataType.Size = new System.Drawing.Size(66, 17);
      this.statusLabelDataType.Text = "dataGroup";
      this.statusLabelDataType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // statusLabelSelectedData
      // 
      this.statusLabelSelectedData.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.statusLabelSelectedData.Name = "statusLabelSelectedData";
      this.statusLabelSelectedData.Size = new System.Drawing.Size(95, 17);
      this.statusLabelSelectedData.Text = "dataGroupName";
      // 
      // statusLabelNRecords
      // 
      this.statusLabelNRecords.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.statusLabelNRecords.Name = "statusLabelNRecords";
      this.statusLabelNRecords.Size = new System.Drawing.Size(40, 17);
      this.statusLabelNRecords.Text = "Rows:";
      // 
      // statusLabelActualNRecords
      // 
      this.statusLabelActualNRecords.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.statusLabelActualNRecords.Name = "statusLabelActualNRecords";
      this.statusLabelActualNRecords.Size = new System.Drawing.Size(13, 17);
      this.statusLabelActualNRecords.Text = "0";
      // 
      // toolStripStatusLabelSelectedTitle
      // 
      this.toolStripStatusLabelSelectedTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.toolStripStatusLabelSelectedTitle.Name = "toolStripStatusLabelSelectedTitle";
      this.toolStripStatusLabelSelectedTitle.Size = new System.Drawing.Size(59, 17);
      this.toolStripStatusLabelSelectedTitle.Text = "Selected:";
      // 
      // statusLabelSelected
      // 
      this.statusLabelSelected.Name = "statusLabelSelected";
      this.statusLabelSelected.Size = new System.Drawing.Size(13, 17);
      this.statusLabelSelected.Text = "0";
      // 
      // statusLabelTotalRowsLabel
      // 
      this.statusLabelTotalRowsLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.statusLabelTotalRowsLabel.Name = "statusLabelTotalRowsLabel";
      this.statusLabelTotalRowsLabel.Size = new System.Drawing.Size(70, 17);
      this.statusLabelTotalRowsLabel.Text = "Total Rows:";
      // 
      // statusLabelNumberOfRecords
      // 
      this.statusLabelNumberOfRecords.Name = "statusLabelNumberOfRecords";
      this.statusLabelNumberOfRecords.Size = new System.Drawing.Size(13, 17);
      this.statusLabelNumberOfRecords.Text = "0";
      // 
      // statusSeparator
      // 
      this.statusSeparator.Name = "statusSeparator";
      this.statusSeparator.Size = new System.Drawing.Size(16, 17);
      this.statusSeparator.Text = " | ";
      this.statusSeparator.Visible = false;
      // 
      // statusLabelWarningImage
      // 
      this.statusLabelWarningImage.Image = Properties.Resources.sign_warning_16;
      this.statusLabelWarningImage.Name = "statusLabelWarningImage";
      this.statusLabelWarningImage.Size = new System.Drawing.Size(16, 17);
      this.statusLabelWarningImage.Visible = false;
      // 
      // statusLabelSaveWarning
      // 
      this.statusLabelSaveWarning.ForeColor = System.Drawing.Color.Red;
      this.statusLabelSaveWarning.Name = "statusLabelSaveWarning";
      this.statusLabelSaveWarning.Size = new System.Drawing.Size(364, 17);
      this.statusLabelSaveWarning.Spring = true;
      this.statusLabelSaveWarning.Text = "Click save to commit changes";
      this.statusLabelSaveWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.statusLabelSaveWarning.Visible = false;
      // 
      // ultraGrid
      // 
      this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance1;
      this.ultraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
      this.ultraGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
      this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraGrid.Location = new System.Drawing.Point(0, 94);
      this.ultraGrid.Name = "ultraGrid";
      this.ultraGrid.Size = new System.Drawing.Size(811, 306);
      this.ultraGrid.TabIndex = 9;
      this.ultraGrid.AfterRowActivate += new System.EventHandler(this.UltraGrid_AfterRowActivate);
      this.ultraGrid.BeforeRowInsert += new Infragistics.Win.UltraWinGrid.BeforeRowInsertEventHandler(this.UltraGrid_BeforeRowInsert);
      this.ultraGrid.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.UltraGrid_AfterRowFilterChanged);
      // 
      // labelFilterWarningForManualQuery
      // 
      this.labelFilterWarningForManualQuery.AutoSize = true;
      this.labelFilterWarningForManualQuery.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelFilterWarningForManualQuery.Image = Properties.Resources.funnel_16;
      this.labelFilterWarningForManualQuery.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelFilterWarningForManualQuery.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelFilterWarningForManualQuery.Location = new System.Drawing.Point(0, 26);
      this.labelFilterWarningForManualQuery.Name = "labelFilterWarningForManualQuery";
      this.labelFilterWarningForManualQuery.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
      this.labelFilterWarningForManualQuery.Size = new System.Drawing.Size(586, 19);
      this.labelFilterWarningForManualQuery.TabIndex = 10;
      this.labelFilterWarningForManualQuery.Text = "      Filter is applied to your page. You cannot apply this filter to the entire database because the query was written manually.";
      this.labelFilterWarningForManualQuery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelFilterWarningForManualQuery.Visible = false;
      // 
      // filterPanel
      // 
      this.filterPanel.AutoSize = true;
      this.filterPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.filterPanel.Controls.Add(this.labelDatabaseFilters);
      this.filterPanel.Controls.Add(this.panelDatabaseFilterWarning);
      this.filterPanel.Controls.Add(this.labelFilterWarningForManualQuery);
      this.filterPanel.Controls.Add(this.labelFilterWarning);
      this.filterPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.filterPanel.Location = new System.Drawing.Point(0, 0);
      this.filterPanel.Name = "filterPanel";
      this.filterPanel.Size = new System.Drawing.Size(811, 94);
      this.filterPanel.TabIndex = 14;
      // 
      // labelDatabaseFilters
      // 
      this.labelDatabaseFilters.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDatabaseFilters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelDatabaseFilters.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelDatabaseFilters.Location = new System.Drawing.Point(0, 68);
      this.labelDatabaseFilters.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
      this.labelDatabaseFilters.Name = "labelDatabaseFilters";
      this.labelDatabaseFilters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.labelDatabaseFilters.Size = new System.Drawing.Size(811, 26);
      this.labelDatabaseFilters.TabIndex = 11;
      this.labelDatabaseFilters.Text = "Database Filters:";
      this.labelDatabaseFilters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelDatabaseFilters.Visible = false;
      // 
      // panelDatabaseFilterWarning
      // 
      this.panelDatabaseFilterWarning.Controls.Add(this.linkLabelDatabaseFilter);
      this.panelDatabaseFilterWarning.Controls.Add(this.labelFilterDatabaseWarning);
      this.panelDatabaseFilterWarning.Controls.Add(this.pictureBox1);
      this.panelDatabaseFilterWarning.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelDatabaseFilterWarning.Location = new System.Drawing.Point(0, 45);
      this.panelDatabaseFilterWarning.Name = "panelDatabaseFilterWarning";
      this.panelDatabaseFilterWarning.Padding = new System.Windows.Forms.Padding(3);
      this.panelDatabaseFilterWarning.Size = new System.Drawing.Size(811, 23);
      this.panelDatabaseFilterWarning.TabIndex = 15;
      this.panelDatabaseFilterWarning.Visible = false;
      // 
      // linkLabelDatabaseFilter
      // 
      this.linkLabelDatabaseFilter.AutoSize = true;
      this.linkLabelDatabaseFilter.Dock = System.Windows.Forms.DockStyle.Left;
      this.linkLabelDatabaseFilter.Location = new System.Drawing.Point(160, 3);
      this.linkLabelDatabaseFilter.Name = "linkLabelDatabaseFilter";
      this.linkLabelDatabaseFilter.Size = new System.Drawing.Size(211, 13);
      this.linkLabelDatabaseFilter.TabIndex = 13;
      this.linkLabelDatabaseFilter.TabStop = true;
      this.linkLabelDatabaseFilter.Text = "Click here to apply it to the entire database.";
      this.linkLabelDatabaseFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDatabaseFilter_LinkClicked);
      // 
      // labelFilterDatabaseWarning
      // 
      this.labelFilterDatabaseWarning.AutoSize = true;
      this.labelFilterDatabaseWarning.Dock = System.Windows.Forms.DockStyle.Left;
      this.labelFilterDatabaseWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelFilterDatabaseWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelFilterDatabaseWarning.Location = new System.Drawing.Point(19, 3);
      this.labelFilterDatabaseWarning.Name = "labelFilterDatabaseWarning";
      this.labelFilterDatabaseWarning.Size = new System.Drawing.Size(141, 13);
      this.labelFilterDatabaseWarning.TabIndex = 15;
      this.labelFilterDatabaseWarning.Text = "Filter is applied to your page.";
      this.labelFilterDatabaseWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.pictureBox1.Image = Properties.Resources.funnel_16;
      this.pictureBox1.Location = new System.Drawing.Point(3, 3);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(16, 17);
      this.pictureBox1.TabIndex = 14;
      this.pictureBox1.TabStop = false;
      // 
      // labelFilterWarning
      // 
      this.labelFilterWarning.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelFilterWarning.Image = Properties.Resources.funnel_16;
      this.labelFilterWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelFilterWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelFilterWarning.Location = new System.Drawing.Point(0, 0);
      this.labelFilterWarning.Name = "labelFilterWarning";
      this.labelFilterWarning.Size = new System.Drawing.Size(811, 26);
      this.labelFilterWarning.TabIndex = 16;
      this.labelFilterWarning.Text = "      Filter is applied to your data.";
      this.labelFilterWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelFilterWarning.Visible = false;
      // 
      // flowLayoutPanelFilters
      // 
      this.flowLayoutPanelFilters.AutoSize = true;
      this.flowLayoutPanelFilters.Dock = System.Windows.Forms.DockStyle.Top;
      this.flowLayoutPanelFilters.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.flowLayoutPanelFilters.Location = new System.Drawing.Point(0, 94);
      this.flowLayoutPanelFilters.Name = "flowLayoutPanelFilters";
      this.flowLayoutPanelFilters.Size = new System.Drawing.Size(811, 0);
      this.flowLayoutPanelFilters.TabIndex = 15;
      // 
      // PageableGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraGrid);
      this.Controls.Add(this.flowLayoutPanelFilters);
      this.Controls.Add(this.filterPanel);
      this.Controls.Add(this.statusStrip);
      this.Name = "PageableGrid";
      this.Size = new System.Drawing.Size(811, 422);
      this.Load += new System.EventHandler(this.PageableGrid_Load);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
      this.filterPanel.ResumeLayout(false);
      this.filterPanel.PerformLayout();
      this.panelDatabaseFilterWarning.ResumeLayout(false);
      this.panelDatabaseFilterWarning.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
