namespace GALMETRA.DataManagement.QueryBuilder
{
  partial class DataFilterView
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::GALMETRA.DataManagement.QueryBuilder.DataFilterView));
      this.contextMenuStripDataFilter = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemHideSelectedColumns = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemShowAllColumns = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
      this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemSetEqualWidth = new System.Windows.Forms.ToolStripMenuItem();
      this.comboBoxStationGroup = new System.Windows.Forms.ComboBox();
      this.labelStationGroup = new System.Windows.Forms.Label();
      this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.bindingNavigator1 = new System.Windows.Forms.BindingNavigator(this.components);
      this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.bindingNavigatorExecuteQuery = new System.Windows.Forms.ToolStripButton();
      this.bindingNavigatorDeleteRecords = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonColumnChooser = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.comboBoxFormat = new System.Windows.Forms.ToolStripComboBox();
      this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
      this.pageableGrid = new GALMETRA.DataManagement.Core.PageableGrid();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
      this.panelStationGroup = new System.Windows.Forms.Panel();
      this.labelSelectedTable = new System.Windows.Forms.Label();
      this.contextMenuStripDataFilter.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator1)).BeginInit();
      this.bindingNavigator1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.panelStationGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStripDataFilter
      // 
      this.contextMenuStripDataFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
      this.contextMenuStripDataFilter.Name = "contextMenuStripDataFilter";
      resources.ApplyResources(this.contextMenuStripDataFilter, "contextMenuStripDataFilter");
      this.contextMenuStripDataFilter.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripDataFilter_Opening);
      // 
      // toolStripMenuItemHideSelectedColumns
      // 
      this.toolStripMenuItemHideSelectedColumns.Name = "toolStripMenuItemHideSelectedColumns";
      resources.ApplyResources(this.toolStripMenuItemHideSelectedColumns, "toolStripMenuItemHideSelectedColumns");
      this.toolStripMenuItemHideSelectedColumns.Click += new System.EventHandler(this.ToolStripMenuItemHideSelectedColumns_Click);
      // 
      // toolStripMenuItemShowAllColumns
      // 
      this.toolStripMenuItemShowAllColumns.Name = "toolStripMenuItemShowAllColumns";
      resources.ApplyResources(this.toolStripMenuItemShowAllColumns, "toolStripMenuItemShowAllColumns");
      this.toolStripMenuItemShowAllColumns.Click += new System.EventHandler(this.ToolStripMenuItemShowAllColumns_Click);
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
      this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.ToolStripMenuItemSelectAll_Click);
      // 
      // toolStripMenuItemCopy
      // 
      this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
      resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
      this.toolStripMenuItemCopy.Click += new System.EventHandler(this.ToolStripMenuItemCopy_Click);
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
      this.toolStripMenuItemExport.Click += new System.EventHandler(this.ToolStripMenuItemExport_Click);
      // 
      // printToolStripMenuItem
      // 
      resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
      this.printToolStripMenuItem.Name = "printToolStripMenuItem";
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
      this.toolStripMenuItemRefresh.Click += new System.EventHandler(this.ToolStripMenuItemRefresh_Click);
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
      this.toolStripMenuItemSetEqualWidth.Click += new System.EventHandler(this.ToolStripMenuItemSetEqualWidth_Click);
      // 
      // comboBoxStationGroup
      // 
      resources.ApplyResources(this.comboBoxStationGroup, "comboBoxStationGroup");
      this.comboBoxStationGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxStationGroup.FormattingEnabled = true;
      this.comboBoxStationGroup.Name = "comboBoxStationGroup";
      this.comboBoxStationGroup.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStationGroup_SelectedIndexChanged);
      // 
      // labelStationGroup
      // 
      resources.ApplyResources(this.labelStationGroup, "labelStationGroup");
      this.labelStationGroup.Name = "labelStationGroup";
      // 
      // bindingSource1
      // 
      this.bindingSource1.AllowNew = false;
      // 
      // bindingNavigator1
      // 
      this.bindingNavigator1.AddNewItem = null;
      this.bindingNavigator1.BindingSource = this.bindingSource1;
      this.bindingNavigator1.CountItem = null;
      this.bindingNavigator1.DeleteItem = null;
      this.bindingNavigator1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.bindingNavigator1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorSeparator2,
            this.bindingNavigatorExecuteQuery,
            this.bindingNavigatorDeleteRecords,
            this.toolStripButtonColumnChooser,
            this.toolStripButtonExport,
            this.toolStripButtonSave,
            this.toolStripSeparator4,
            this.comboBoxFormat});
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
      // bindingNavigatorExecuteQuery
      // 
      this.bindingNavigatorExecuteQuery.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.bindingNavigatorExecuteQuery.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.databases_blue_play_16;
      this.bindingNavigatorExecuteQuery.Name = "bindingNavigatorExecuteQuery";
      resources.ApplyResources(this.bindingNavigatorExecuteQuery, "bindingNavigatorExecuteQuery");
      this.bindingNavigatorExecuteQuery.Click += new System.EventHandler(this.ButtonExecuteQuery_Click);
      // 
      // bindingNavigatorDeleteRecords
      // 
      this.bindingNavigatorDeleteRecords.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.bindingNavigatorDeleteRecords.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.delete_16;
      this.bindingNavigatorDeleteRecords.Name = "bindingNavigatorDeleteRecords";
      resources.ApplyResources(this.bindingNavigatorDeleteRecords, "bindingNavigatorDeleteRecords");
      this.bindingNavigatorDeleteRecords.Click += new System.EventHandler(this.BindingNavigatorDeleteRecords_Click);
      // 
      // toolStripButtonColumnChooser
      // 
      this.toolStripButtonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonColumnChooser.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.table_selection_column_16;
      resources.ApplyResources(this.toolStripButtonColumnChooser, "toolStripButtonColumnChooser");
      this.toolStripButtonColumnChooser.Name = "toolStripButtonColumnChooser";
      this.toolStripButtonColumnChooser.Click += new System.EventHandler(this.ToolStripButtonColumnChooser_Click);
      // 
      // toolStripButtonExport
      // 
      this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonExport.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.data_out_16;
      resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
      this.toolStripButtonExport.Name = "toolStripButtonExport";
      this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExport_Click);
      // 
      // toolStripButtonSave
      // 
      this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.floppy_disk_16;
      resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
      this.toolStripButtonSave.Name = "toolStripButtonSave";
      this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // comboBoxFormat
      // 
      this.comboBoxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxFormat.Items.AddRange(new object[] {
            resources.GetString("comboBoxFormat.Items"),
            resources.GetString("comboBoxFormat.Items1")});
      this.comboBoxFormat.Name = "comboBoxFormat";
      resources.ApplyResources(this.comboBoxFormat, "comboBoxFormat");
      this.comboBoxFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFormat_SelectedIndexChanged);
      // 
      // pageableGrid
      // 
      this.pageableGrid.AutomaticPaging = true;
      this.pageableGrid.CurrentPage = -1;
      this.pageableGrid.DataTypeImage = null;
      this.pageableGrid.DataTypeName = "dataGroup";
      resources.ApplyResources(this.pageableGrid, "pageableGrid");
      this.pageableGrid.Name = "pageableGrid";
      this.pageableGrid.SelectedData = "dataGroupName";
      this.pageableGrid.ShowDataType = false;
      this.pageableGrid.ShowRowIdColumn = false;
      this.pageableGrid.ShowStatusStrip = true;
      this.pageableGrid.ToolStrip = this.bindingNavigator1;
      this.pageableGrid.TotalPages = 0;
      // 
      // splitContainer
      // 
      resources.ApplyResources(this.splitContainer, "splitContainer");
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.templateTreeView);
      this.splitContainer.Panel1.Controls.Add(this.panelStationGroup);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.pageableGrid);
      this.splitContainer.Panel2.Controls.Add(this.bindingNavigator1);
      // 
      // templateTreeView
      // 
      this.templateTreeView.AllowDragAndDrop = false;
      this.templateTreeView.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
      resources.ApplyResources(this.templateTreeView, "templateTreeView");
      this.templateTreeView.DynamicSearch = false;
      this.templateTreeView.InitialCheckBoxState = GALMETRA.DataManagement.Data.Design.TemplateTreeView.InitialCheckState.NotChecked;
      this.templateTreeView.Name = "templateTreeView";
      this.templateTreeView.ShowInvisibleNodes = false;
      this.templateTreeView.ShowUnexposedNodes = false;
      this.templateTreeView.Template = null;
      this.templateTreeView.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.TablesAndFields;
      this.templateTreeView.TableSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TableSelectedEventHandler(this.TemplateTreeView_TableSelected);
      this.templateTreeView.DoubleClick += new System.EventHandler(this.TemplateTreeView_DoubleClick);
      // 
      // panelStationGroup
      // 
      this.panelStationGroup.Controls.Add(this.labelSelectedTable);
      this.panelStationGroup.Controls.Add(this.labelStationGroup);
      this.panelStationGroup.Controls.Add(this.comboBoxStationGroup);
      resources.ApplyResources(this.panelStationGroup, "panelStationGroup");
      this.panelStationGroup.Name = "panelStationGroup";
      // 
      // labelSelectedTable
      // 
      resources.ApplyResources(this.labelSelectedTable, "labelSelectedTable");
      this.labelSelectedTable.Name = "labelSelectedTable";
      // 
      // DataFilterView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Name = "DataFilterView";
      this.contextMenuStripDataFilter.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator1)).EndInit();
      this.bindingNavigator1.ResumeLayout(false);
      this.bindingNavigator1.PerformLayout();
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.panelStationGroup.ResumeLayout(false);
      this.panelStationGroup.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
    
    private System.Windows.Forms.ComboBox comboBoxStationGroup;   
    private System.Windows.Forms.Label labelStationGroup;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripDataFilter;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideSelectedColumns;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowAllColumns;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetEqualWidth;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExport;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefresh;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.BindingNavigator bindingNavigator1;
    private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
    private System.Windows.Forms.ToolStripButton bindingNavigatorExecuteQuery;
    private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteRecords;
    private System.Windows.Forms.BindingSource bindingSource1;
    private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
    private System.Windows.Forms.ToolStripButton toolStripButtonExport;
    private System.Windows.Forms.ToolStripButton toolStripButtonSave;
    private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider1;
    private GALMETRA.DataManagement.Core.PageableGrid pageableGrid;
    private System.Windows.Forms.SplitContainer splitContainer;
    private Data.Design.TemplateTreeView templateTreeView;
    private System.Windows.Forms.Panel panelStationGroup;
    private System.Windows.Forms.Label labelSelectedTable;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripComboBox comboBoxFormat;
  }
}
