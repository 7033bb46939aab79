using Infragistics.Win.SupportDialogs.FilterUIProvider;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.StationManager
{
    partial class StationManagerView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStationManager;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFind;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddStationGroup;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddToStationGroup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideSelected;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemInvertSelection;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExport;
        private System.Windows.Forms.BindingSource bindingSourceStation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetEqualWidth;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
        private System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportToExcel;
        private System.Windows.Forms.BindingNavigator bindingNavigator1;
        private PageableGrid pageableGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorListLeft;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddToList;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveStationFromList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorListRight;
        private System.Windows.Forms.ToolStripButton buttonCancelChanges;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationManagerView));
            this.contextMenuStripStationManager = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemFind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAddStationGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddToStationGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHideSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInvertSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSetEqualWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSourceStation = new System.Windows.Forms.BindingSource(this.components);
            this.ultraGridFilterUIProvider1 = new UltraGridFilterUIProvider(this.components);
            this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonColumnChooser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportToExcel = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigator1 = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripSeparatorListLeft = new System.Windows.Forms.ToolStripSeparator();
            this.buttonCancelChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddToList = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveStationFromList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorListRight = new System.Windows.Forms.ToolStripSeparator();
            this.pageableGrid = new PageableGrid();
            this.contextMenuStripStationManager.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceStation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator1)).BeginInit();
            this.bindingNavigator1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripStationManager
            // 
            this.contextMenuStripStationManager.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripStationManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripMenuItemFind,
            this.toolStripMenuItemAdd,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemCut,
            this.toolStripSeparator1,
            this.toolStripMenuItemAddStationGroup,
            this.toolStripMenuItemAddToStationGroup,
            this.toolStripSeparator2,
            this.toolStripMenuItemSelectAll,
            this.toolStripMenuItemHideSelected,
            this.toolStripMenuItemInvertSelection,
            this.toolStripMenuItemShowAll,
            this.toolStripSeparator3,
            this.toolStripMenuItemExport,
            this.toolStripSeparator4,
            this.toolStripMenuItemRefresh,
            this.toolStripMenuItem1,
            this.toolStripMenuItemSetEqualWidth});
            this.contextMenuStripStationManager.Name = "contextMenuStripStationManager";
            resources.ApplyResources(this.contextMenuStripStationManager, "contextMenuStripStationManager");
            this.contextMenuStripStationManager.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripStationManager_Opening);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItemFind
            // 
            this.toolStripMenuItemFind.Name = "toolStripMenuItemFind";
            resources.ApplyResources(this.toolStripMenuItemFind, "toolStripMenuItemFind");
            this.toolStripMenuItemFind.Click += new System.EventHandler(this.ToolStripMenuItemFind_Click);
            // 
            // toolStripMenuItemAdd
            // 
            this.toolStripMenuItemAdd.Name = "toolStripMenuItemAdd";
            resources.ApplyResources(this.toolStripMenuItemAdd, "toolStripMenuItemAdd");
            this.toolStripMenuItemAdd.Click += new System.EventHandler(this.ToolStripMenuItemAdd_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.ToolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.ToolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            this.toolStripMenuItemPaste.Click += new System.EventHandler(this.ToolStripMenuItemPaste_Click);
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            this.toolStripMenuItemCut.Click += new System.EventHandler(this.ToolStripMenuItemCut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemAddStationGroup
            // 
            this.toolStripMenuItemAddStationGroup.Name = "toolStripMenuItemAddStationGroup";
            resources.ApplyResources(this.toolStripMenuItemAddStationGroup, "toolStripMenuItemAddStationGroup");
            this.toolStripMenuItemAddStationGroup.Click += new System.EventHandler(this.ToolStripMenuItemAddStationGroup_Click);
            // 
            // toolStripMenuItemAddToStationGroup
            // 
            this.toolStripMenuItemAddToStationGroup.Name = "toolStripMenuItemAddToStationGroup";
            resources.ApplyResources(this.toolStripMenuItemAddToStationGroup, "toolStripMenuItemAddToStationGroup");
            this.toolStripMenuItemAddToStationGroup.Click += new System.EventHandler(this.ToolStripMenuItemAddToStationGroup_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.ToolStripMenuItemSelectAll_Click);
            // 
            // toolStripMenuItemHideSelected
            // 
            this.toolStripMenuItemHideSelected.Name = "toolStripMenuItemHideSelected";
            resources.ApplyResources(this.toolStripMenuItemHideSelected, "toolStripMenuItemHideSelected");
            this.toolStripMenuItemHideSelected.Click += new System.EventHandler(this.ToolStripMenuItemHideSelected_Click);
            // 
            // toolStripMenuItemInvertSelection
            // 
            this.toolStripMenuItemInvertSelection.Name = "toolStripMenuItemInvertSelection";
            resources.ApplyResources(this.toolStripMenuItemInvertSelection, "toolStripMenuItemInvertSelection");
            this.toolStripMenuItemInvertSelection.Click += new System.EventHandler(this.ToolStripMenuItemInvertSelection_Click);
            // 
            // toolStripMenuItemShowAll
            // 
            this.toolStripMenuItemShowAll.Name = "toolStripMenuItemShowAll";
            resources.ApplyResources(this.toolStripMenuItemShowAll, "toolStripMenuItemShowAll");
            this.toolStripMenuItemShowAll.Click += new System.EventHandler(this.ToolStripMenuItemShowAll_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripMenuItemExport
            // 
            this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            resources.ApplyResources(this.toolStripMenuItemExport, "toolStripMenuItemExport");
            this.toolStripMenuItemExport.Click += new System.EventHandler(this.ToolStripMenuItemExport_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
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
            this.toolStripMenuItemSetEqualWidth.Click += new System.EventHandler(this.SetEqualWidthToolStripMenuItem_Click);
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
            // 
            // bindingNavigatorAddNewItem
            // 
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Image = Properties.Resources.plus_16;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.BindingNavigatorAddNewItem_Click);
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Image = Properties.Resources.delete_16;
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.BindingNavigatorDeleteItem_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripButtonColumnChooser
            // 
            this.toolStripButtonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonColumnChooser.Image = Properties.Resources.spreadsheet_column_16;
            resources.ApplyResources(this.toolStripButtonColumnChooser, "toolStripButtonColumnChooser");
            this.toolStripButtonColumnChooser.Name = "toolStripButtonColumnChooser";
            this.toolStripButtonColumnChooser.Click += new System.EventHandler(this.ToolStripButtonColumnChooser_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ToolStripButtonRefresh_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Image = Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExport_Click);
            // 
            // toolStripButtonExportToExcel
            // 
            this.toolStripButtonExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportToExcel.Image = Properties.Resources.export_16;
            resources.ApplyResources(this.toolStripButtonExportToExcel, "toolStripButtonExportToExcel");
            this.toolStripButtonExportToExcel.Name = "toolStripButtonExportToExcel";
            this.toolStripButtonExportToExcel.Click += new System.EventHandler(this.ToolStripButtonExportToExcel_Click);
            // 
            // bindingNavigator1
            // 
            this.bindingNavigator1.AddNewItem = null;
            this.bindingNavigator1.BindingSource = this.bindingSourceStation;
            this.bindingNavigator1.CountItem = null;
            this.bindingNavigator1.DeleteItem = null;
            this.bindingNavigator1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigator1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorSeparator,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem,
            this.toolStripButtonSave,
            this.toolStripSeparatorListLeft,
            this.buttonCancelChanges,
            this.toolStripButtonAddToList,
            this.toolStripButtonRemoveStationFromList,
            this.toolStripSeparatorListRight,
            this.toolStripButtonColumnChooser,
            this.toolStripButtonRefresh,
            this.toolStripButtonExport,
            this.toolStripButtonExportToExcel});
            resources.ApplyResources(this.bindingNavigator1, "bindingNavigator1");
            this.bindingNavigator1.MoveFirstItem = null;
            this.bindingNavigator1.MoveLastItem = null;
            this.bindingNavigator1.MoveNextItem = null;
            this.bindingNavigator1.MovePreviousItem = null;
            this.bindingNavigator1.Name = "bindingNavigator1";
            this.bindingNavigator1.PositionItem = null;
            // 
            // toolStripSeparatorListLeft
            // 
            this.toolStripSeparatorListLeft.Name = "toolStripSeparatorListLeft";
            resources.ApplyResources(this.toolStripSeparatorListLeft, "toolStripSeparatorListLeft");
            // 
            // buttonCancelChanges
            // 
            this.buttonCancelChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCancelChanges.Image = Properties.Resources.undo_16;
            resources.ApplyResources(this.buttonCancelChanges, "buttonCancelChanges");
            this.buttonCancelChanges.Name = "buttonCancelChanges";
            this.buttonCancelChanges.Click += new System.EventHandler(this.ButtonCancelChanges_Click);
            // 
            // toolStripButtonAddToList
            // 
            this.toolStripButtonAddToList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddToList.Image = Properties.Resources.pin2_blue_plus_16;
            resources.ApplyResources(this.toolStripButtonAddToList, "toolStripButtonAddToList");
            this.toolStripButtonAddToList.Name = "toolStripButtonAddToList";
            this.toolStripButtonAddToList.Click += new System.EventHandler(this.ToolStripButtonAddToList_Click);
            // 
            // toolStripButtonRemoveStationFromList
            // 
            this.toolStripButtonRemoveStationFromList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveStationFromList.Image = Properties.Resources.pin2_blue_delete_16;
            resources.ApplyResources(this.toolStripButtonRemoveStationFromList, "toolStripButtonRemoveStationFromList");
            this.toolStripButtonRemoveStationFromList.Name = "toolStripButtonRemoveStationFromList";
            this.toolStripButtonRemoveStationFromList.Click += new System.EventHandler(this.ToolStripButtonRemoveStationFromList_Click);
            // 
            // toolStripSeparatorListRight
            // 
            this.toolStripSeparatorListRight.Name = "toolStripSeparatorListRight";
            resources.ApplyResources(this.toolStripSeparatorListRight, "toolStripSeparatorListRight");
            // 
            // pageableGrid
            // 
            this.pageableGrid.AutomaticPaging = false;
            this.pageableGrid.CurrentPage = -1;
            this.pageableGrid.DataTypeImage = null;
            this.pageableGrid.DataTypeName = "Station Group:";
            resources.ApplyResources(this.pageableGrid, "pageableGrid");
            this.pageableGrid.Name = "pageableGrid";
            this.pageableGrid.SelectedData = "[None]";
            this.pageableGrid.ShowDataType = true;
            this.pageableGrid.ShowRowIdColumn = false;
            this.pageableGrid.ShowStatusStrip = true;
            this.pageableGrid.ToolStrip = this.bindingNavigator1;
            this.pageableGrid.TotalPages = 0;
            this.pageableGrid.PageChanged += new System.EventHandler(this.PageableGrid_PageChanged);
            // 
            // StationManagerView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pageableGrid);
            this.Controls.Add(this.bindingNavigator1);
            this.Name = "StationManagerView";
            this.contextMenuStripStationManager.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceStation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator1)).EndInit();
            this.bindingNavigator1.ResumeLayout(false);
            this.bindingNavigator1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
