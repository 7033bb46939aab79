namespace GALMETRA.DataManagement.SampleModule
{
    partial class SampleDataView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider;
        protected System.Windows.Forms.BindingNavigator bindingNavigatorPage;
        protected System.Windows.Forms.ToolStripSeparator separatorPaging;
        protected System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        protected System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExport;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExportToExcel;

        private System.Windows.Forms.ToolStripButton toolStripButtonFirstPage;
        private System.Windows.Forms.ToolStripButton toolStripButtonPreviousPage;
        private System.Windows.Forms.ToolStripLabel toolStripLabelPage;
        private System.Windows.Forms.ToolStripButton toolStripButtonNextPage;
        private System.Windows.Forms.ToolStripButton toolStripButtonLastPage;
        private System.Windows.Forms.ToolStripLabel labelSourceHeader;
        private System.Windows.Forms.ToolStripLabel labelSelectedSource;
        private System.Windows.Forms.ToolStripSeparator separatorStationName;
        private GALMETRA.DataManagement.Core.PageableGrid pageableGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonSettings;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleDataView));
            this.bindingNavigatorPage = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripButtonFirstPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPreviousPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelPage = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonNextPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLastPage = new System.Windows.Forms.ToolStripButton();
            this.separatorPaging = new System.Windows.Forms.ToolStripSeparator();
            this.labelSourceHeader = new System.Windows.Forms.ToolStripLabel();
            this.labelSelectedSource = new System.Windows.Forms.ToolStripLabel();
            this.separatorStationName = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonColumnChooser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportToExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonSettings = new System.Windows.Forms.ToolStripButton();
            this.ultraGridFilterUIProvider = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.pageableGrid = new GALMETRA.DataManagement.Core.PageableGrid();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).BeginInit();
            this.bindingNavigatorPage.SuspendLayout();
            this.SuspendLayout();
            this.bindingNavigatorPage.AddNewItem = null;
            this.bindingNavigatorPage.CountItem = null;
            this.bindingNavigatorPage.CountItemFormat = "Page {0} of {0}";
            this.bindingNavigatorPage.DeleteItem = null;
            this.bindingNavigatorPage.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigatorPage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFirstPage,
            this.toolStripButtonPreviousPage,
            this.toolStripLabelPage,
            this.toolStripButtonNextPage,
            this.toolStripButtonLastPage,
            this.separatorPaging,
            this.labelSourceHeader,
            this.labelSelectedSource,
            this.separatorStationName,
            this.toolStripButtonColumnChooser,
            this.toolStripButtonRefresh,
            this.toolStripButtonExport,
            this.toolStripButtonExportToExcel,
            this.toolStripSeparator1,
            this.buttonSettings});
            resources.ApplyResources(this.bindingNavigatorPage, "bindingNavigatorPage");
            this.bindingNavigatorPage.MoveFirstItem = null;
            this.bindingNavigatorPage.MoveLastItem = null;
            this.bindingNavigatorPage.MoveNextItem = null;
            this.bindingNavigatorPage.MovePreviousItem = null;
            this.bindingNavigatorPage.Name = "bindingNavigatorPage";
            this.bindingNavigatorPage.PositionItem = null;
            this.toolStripButtonFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFirstPage.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_left2_16;
            resources.ApplyResources(this.toolStripButtonFirstPage, "toolStripButtonFirstPage");
            this.toolStripButtonFirstPage.Name = "toolStripButtonFirstPage";
            this.toolStripButtonFirstPage.Click += new System.EventHandler(this.BindingNavigatorFirstPage_Click);
            this.toolStripButtonPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPreviousPage.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.toolStripButtonPreviousPage, "toolStripButtonPreviousPage");
            this.toolStripButtonPreviousPage.Name = "toolStripButtonPreviousPage";
            this.toolStripButtonPreviousPage.Click += new System.EventHandler(this.BindingNavigatorPreviousPage_Click);
            this.toolStripLabelPage.Name = "toolStripLabelPage";
            resources.ApplyResources(this.toolStripLabelPage, "toolStripLabelPage");
            this.toolStripButtonNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNextPage.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.toolStripButtonNextPage, "toolStripButtonNextPage");
            this.toolStripButtonNextPage.Name = "toolStripButtonNextPage";
            this.toolStripButtonNextPage.Click += new System.EventHandler(this.BindingNavigatorNextPage_Click);
            this.toolStripButtonLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLastPage.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.navigate_right2_16;
            resources.ApplyResources(this.toolStripButtonLastPage, "toolStripButtonLastPage");
            this.toolStripButtonLastPage.Name = "toolStripButtonLastPage";
            this.toolStripButtonLastPage.Click += new System.EventHandler(this.BindingNavigatorLastPage_Click);
            this.separatorPaging.Name = "separatorPaging";
            resources.ApplyResources(this.separatorPaging, "separatorPaging");
            resources.ApplyResources(this.labelSourceHeader, "labelSourceHeader");
            this.labelSourceHeader.Name = "labelSourceHeader";
            resources.ApplyResources(this.labelSelectedSource, "labelSelectedSource");
            this.labelSelectedSource.Name = "labelSelectedSource";
            this.separatorStationName.Name = "separatorStationName";
            resources.ApplyResources(this.separatorStationName, "separatorStationName");
            this.toolStripButtonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonColumnChooser.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.table_selection_column_16;
            resources.ApplyResources(this.toolStripButtonColumnChooser, "toolStripButtonColumnChooser");
            this.toolStripButtonColumnChooser.Name = "toolStripButtonColumnChooser";
            this.toolStripButtonColumnChooser.Click += new System.EventHandler(this.ButtonColumnChooser_Click);
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExport_Click);
            this.toolStripButtonExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportToExcel.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.export_16;
            resources.ApplyResources(this.toolStripButtonExportToExcel, "toolStripButtonExportToExcel");
            this.toolStripButtonExportToExcel.Name = "toolStripButtonExportToExcel";
            this.toolStripButtonExportToExcel.Click += new System.EventHandler(this.ToolStripButtonExportToExcel_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.buttonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSettings.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.gear_16;
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Click += new System.EventHandler(this.ButtonSettings_Click);
            this.pageableGrid.AutomaticPaging = false;
            this.pageableGrid.CurrentPage = 0;
            this.pageableGrid.DataTypeName = "dataGroup";
            resources.ApplyResources(this.pageableGrid, "pageableGrid");
            this.pageableGrid.Name = "pageableGrid";
            this.pageableGrid.SelectedData = "dataGroupName";
            this.pageableGrid.ShowDataType = false;
            this.pageableGrid.ShowRowIdColumn = false;
            this.pageableGrid.ShowStatusStrip = true;
            this.pageableGrid.ToolStrip = null;
            this.pageableGrid.TotalPages = 0;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pageableGrid);
            this.Controls.Add(this.bindingNavigatorPage);
            this.Name = "SampleDataView";
            this.Load += new System.EventHandler(this.SampleDataView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).EndInit();
            this.bindingNavigatorPage.ResumeLayout(false);
            this.bindingNavigatorPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
