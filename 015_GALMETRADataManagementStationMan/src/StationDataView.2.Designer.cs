namespace GALMETRA.DataManagement.StationManager
{
    using System;
    using System.Windows.Forms;
    using global::Infragistics.Win.UltraWinGrid;

    partial class StationDataView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.GroupBox groupBoxDataCategory;
        private System.Windows.Forms.TabControl tabControlCategory;
        private global::Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider;

        protected System.Windows.Forms.BindingNavigator bindingNavigatorPage;
        protected System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
        protected System.Windows.Forms.ToolStripSeparator separatorPaging;
        protected System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSave;
        protected System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        protected System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExport;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExportToExcel;
        private ToolStripButton toolStripButtonFirstPage;
        private ToolStripButton toolStripButtonPreviousPage;
        private ToolStripLabel toolStripLabelPage;
        private ToolStripButton toolStripButtonNextPage;
        private ToolStripButton toolStripButtonLastPage;

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(this._presenter != null)
                    this._presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationDataView));
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.groupBoxDataCategory = new System.Windows.Forms.GroupBox();
            this.labelNoVisibleCategory = new System.Windows.Forms.Label();
            this.checkBoxMultilineTabs = new System.Windows.Forms.CheckBox();
            this.bindingNavigatorPage = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripButtonFirstPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPreviousPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelPage = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonNextPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLastPage = new System.Windows.Forms.ToolStripButton();
            this.separatorPaging = new System.Windows.Forms.ToolStripSeparator();
            this.labelStationHeader = new System.Windows.Forms.ToolStripLabel();
            this.labelSelectedStation = new System.Windows.Forms.ToolStripLabel();
            this.separatorStationName = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.buttonCancelChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonColumnChooser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportToExcel = new System.Windows.Forms.ToolStripButton();
            this.tabControlCategory = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ultraGridFilterUIProvider = new global::Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.groupBoxDataCategory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).BeginInit();
            this.bindingNavigatorPage.SuspendLayout();
            this.tabControlCategory.SuspendLayout();
            this.SuspendLayout();
            //
            // comboBoxCategory
            //
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCategory_SelectedIndexChanged);
            this.comboBoxCategory.Enter += new System.EventHandler(this.ComboBoxCategory_Enter);
            //
            // groupBoxDataCategory
            //
            this.groupBoxDataCategory.Controls.Add(this.labelNoVisibleCategory);
            this.groupBoxDataCategory.Controls.Add(this.checkBoxMultilineTabs);
            this.groupBoxDataCategory.Controls.Add(this.comboBoxCategory);
            resources.ApplyResources(this.groupBoxDataCategory, "groupBoxDataCategory");
            this.groupBoxDataCategory.Name = "groupBoxDataCategory";
            this.groupBoxDataCategory.TabStop = false;
            //
            // labelNoVisibleCategory
            //
            resources.ApplyResources(this.labelNoVisibleCategory, "labelNoVisibleCategory");
            this.labelNoVisibleCategory.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.sign_warning_16;
            this.labelNoVisibleCategory.Name = "labelNoVisibleCategory";
            //
            // checkBoxMultilineTabs
            //
            resources.ApplyResources(this.checkBoxMultilineTabs, "checkBoxMultilineTabs");
            this.checkBoxMultilineTabs.Name = "checkBoxMultilineTabs";
            this.checkBoxMultilineTabs.UseVisualStyleBackColor = true;
            this.checkBoxMultilineTabs.CheckedChanged += new System.EventHandler(this.CheckBoxMultilineTabs_CheckedChanged);
            //
            // bindingNavigatorPage
            //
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
            this.labelStationHeader,
            this.labelSelectedStation,
            this.separatorStationName,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem,
            this.toolStripButtonSave,
            this.buttonCancelChanges,
            this.toolStripButtonColumnChooser,
            this.toolStripButtonRefresh,
            this.toolStripButtonExport,
            this.toolStripButtonExportToExcel});
            resources.ApplyResources(this.bindingNavigatorPage, "bindingNavigatorPage");
            this.bindingNavigatorPage.MoveFirstItem = null;
            this.bindingNavigatorPage.MoveLastItem = null;
            this.bindingNavigatorPage.MoveNextItem = null;
            this.bindingNavigatorPage.MovePreviousItem = null;
            this.bindingNavigatorPage.Name = "bindingNavigatorPage";
            this.bindingNavigatorPage.PositionItem = null;
            //
            // toolStripButtonFirstPage
            //
            this.toolStripButtonFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFirstPage.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_beginning_16;
            resources.ApplyResources(this.toolStripButtonFirstPage, "toolStripButtonFirstPage");
            this.toolStripButtonFirstPage.Name = "toolStripButtonFirstPage";
            this.toolStripButtonFirstPage.Click += new System.EventHandler(this.BindingNavigatorFirstPage_Click);
            //
            // toolStripButtonPreviousPage
            //
            this.toolStripButtonPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPreviousPage.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.toolStripButtonPreviousPage, "toolStripButtonPreviousPage");
            this.toolStripButtonPreviousPage.Name = "toolStripButtonPreviousPage";
            this.toolStripButtonPreviousPage.Click += new System.EventHandler(this.BindingNavigatorPreviousPage_Click);
            //
            // toolStripLabelPage
            //
            this.toolStripLabelPage.Name = "toolStripLabelPage";
            resources.ApplyResources(this.toolStripLabelPage, "toolStripLabelPage");
            //
            // toolStripButtonNextPage
            //
            this.toolStripButtonNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNextPage.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.toolStripButtonNextPage, "toolStripButtonNextPage");
            this.toolStripButtonNextPage.Name = "toolStripButtonNextPage";
            this.toolStripButtonNextPage.Click += new System.EventHandler(this.BindingNavigatorNextPage_Click);
            //
            // toolStripButtonLastPage
            //
            this.toolStripButtonLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLastPage.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_end_16;
            resources.ApplyResources(this.toolStripButtonLastPage, "toolStripButtonLastPage");
            this.toolStripButtonLastPage.Name = "toolStripButtonLastPage";
            this.toolStripButtonLastPage.Click += new System.EventHandler(this.BindingNavigatorLastPage_Click);
            //
            // separatorPaging
            //
            this.separatorPaging.Name = "separatorPaging";
            resources.ApplyResources(this.separatorPaging, "separatorPaging");
            //
            // labelStationHeader
            //
            resources.ApplyResources(this.labelStationHeader, "labelStationHeader");
            this.labelStationHeader.Name = "labelStationHeader";
            //
            // labelSelectedStation
            //
            resources.ApplyResources(this.labelSelectedStation, "labelSelectedStation");
            this.labelSelectedStation.Name = "labelSelectedStation";
            //
            // separatorStationName
            //
            this.separatorStationName.Name = "separatorStationName";
            resources.ApplyResources(this.separatorStationName, "separatorStationName");
            //
            // bindingNavigatorAddNewItem
            //
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.plus_16;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.BindingNavigatorAddNewItem_Click);
            //
            // bindingNavigatorDeleteItem
            //
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.delete_16;
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.BindingNavigatorDeleteItem_Click);
            //
            // toolStripButtonSave
            //
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            //
            // buttonCancelChanges
            //
            this.buttonCancelChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCancelChanges.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.undo_16;
            resources.ApplyResources(this.buttonCancelChanges, "buttonCancelChanges");
            this.buttonCancelChanges.Name = "buttonCancelChanges";
            this.buttonCancelChanges.Click += new System.EventHandler(this.ButtonCancelChanges_Click);
            //
            // toolStripButtonColumnChooser
            //
            this.toolStripButtonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonColumnChooser.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.spreadsheet_column_16;
            resources.ApplyResources(this.toolStripButtonColumnChooser, "toolStripButtonColumnChooser");
            this.toolStripButtonColumnChooser.Name = "toolStripButtonColumnChooser";
            this.toolStripButtonColumnChooser.Click += new System.EventHandler(this.ButtonColumnChooser_Click);
            //
            // toolStripButtonRefresh
            //
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            //
            // toolStripButtonExport
            //
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.data_out_16;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExport_Click);
            //
            // toolStripButtonExportToExcel
            //
            this.toolStripButtonExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportToExcel.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.export_16;
            resources.ApplyResources(this.toolStripButtonExportToExcel, "toolStripButtonExportToExcel");
            this.toolStripButtonExportToExcel.Name = "toolStripButtonExportToExcel";
            this.toolStripButtonExportToExcel.Click += new System.EventHandler(this.ToolStripButtonExportToExcel_Click);
            //
            // tabControlCategory
            //
            this.tabControlCategory.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.tabControlCategory, "tabControlCategory");
            this.tabControlCategory.Multiline = true;
            this.tabControlCategory.Name = "tabControlCategory";
            this.tabControlCategory.SelectedIndex = 0;
            //
            // tabPage1
            //
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCategory);
            this.Controls.Add(this.groupBoxDataCategory);
            this.Controls.Add(this.bindingNavigatorPage);
            this.Name = "StationDataView";
            this.groupBoxDataCategory.ResumeLayout(false);
            this.groupBoxDataCategory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).EndInit();
            this.bindingNavigatorPage.ResumeLayout(false);
            this.bindingNavigatorPage.PerformLayout();
            this.tabControlCategory.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label labelNoVisibleCategory;
        private System.Windows.Forms.CheckBox checkBoxMultilineTabs;
        private System.Windows.Forms.ToolStripLabel labelStationHeader;
        private System.Windows.Forms.ToolStripLabel labelSelectedStation;
        private System.Windows.Forms.ToolStripSeparator separatorStationName;
        private ToolStripButton buttonCancelChanges;
    }
}
