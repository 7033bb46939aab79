namespace GALMETRA.DataManagement.StationManager
{
	partial class StationDataView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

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
			this.buttonCompare = new System.Windows.Forms.ToolStripButton();
			this.tabControlCategory = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.ultraGridFilterUIProvider = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.tabControlCompare = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonMoveRecords = new System.Windows.Forms.Button();
			this.comboBoxMoveDirection = new System.Windows.Forms.ComboBox();
			this.comboBoxRecordSet = new System.Windows.Forms.ComboBox();
			this.comboBoxMoveType = new System.Windows.Forms.ComboBox();
			this.bindingNavigatorCompare = new System.Windows.Forms.BindingNavigator(this.components);
			this.buttonFirstPageCompare = new System.Windows.Forms.ToolStripButton();
			this.buttonPreviousPageCompare = new System.Windows.Forms.ToolStripButton();
			this.labelPageCompare = new System.Windows.Forms.ToolStripLabel();
			this.buttonNextPageCompare = new System.Windows.Forms.ToolStripButton();
			this.buttonLastPageCompare = new System.Windows.Forms.ToolStripButton();
			this.separatorPageCompare = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.labelStationCompare = new System.Windows.Forms.ToolStripLabel();
			this.buttonSelectionCompareStation = new System.Windows.Forms.ToolStripButton();
			this.groupBoxDataCategory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).BeginInit();
			this.bindingNavigatorPage.SuspendLayout();
			this.tabControlCategory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.tabControlCompare.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorCompare)).BeginInit();
			this.bindingNavigatorCompare.SuspendLayout();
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
			this.toolStripButtonExportToExcel,
			this.buttonCompare});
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
			// buttonCompare
			// 
			this.buttonCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonCompare.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.pin2_blue_16;
			resources.ApplyResources(this.buttonCompare, "buttonCompare");
			this.buttonCompare.Name = "buttonCompare";
			this.buttonCompare.Click += new System.EventHandler(this.ButtonCompare_Click);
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
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.tabControlCategory);
			this.splitContainer.Panel1.Controls.Add(this.groupBoxDataCategory);
			this.splitContainer.Panel1.Controls.Add(this.bindingNavigatorPage);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tabControlCompare);
			this.splitContainer.Panel2.Controls.Add(this.groupBox1);
			this.splitContainer.Panel2.Controls.Add(this.bindingNavigatorCompare);
			// 
			// tabControlCompare
			// 
			this.tabControlCompare.Controls.Add(this.tabPage2);
			resources.ApplyResources(this.tabControlCompare, "tabControlCompare");
			this.tabControlCompare.Multiline = true;
			this.tabControlCompare.Name = "tabControlCompare";
			this.tabControlCompare.SelectedIndex = 0;
			// 
			// tabPage2
			// 
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.buttonMoveRecords);
			this.groupBox1.Controls.Add(this.comboBoxMoveDirection);
			this.groupBox1.Controls.Add(this.comboBoxRecordSet);
			this.groupBox1.Controls.Add(this.comboBoxMoveType);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// buttonMoveRecords
			// 
			resources.ApplyResources(this.buttonMoveRecords, "buttonMoveRecords");
			this.buttonMoveRecords.Name = "buttonMoveRecords";
			this.buttonMoveRecords.UseVisualStyleBackColor = true;
			this.buttonMoveRecords.Click += new System.EventHandler(this.ButtonMoveRecords_Click);
			// 
			// comboBoxMoveDirection
			// 
			resources.ApplyResources(this.comboBoxMoveDirection, "comboBoxMoveDirection");
			this.comboBoxMoveDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMoveDirection.FormattingEnabled = true;
			this.comboBoxMoveDirection.Items.AddRange(new object[] {
			resources.GetString("comboBoxMoveDirection.Items"),
			resources.GetString("comboBoxMoveDirection.Items1")});
			this.comboBoxMoveDirection.Name = "comboBoxMoveDirection";
			// 
			// comboBoxRecordSet
			// 
			resources.ApplyResources(this.comboBoxRecordSet, "comboBoxRecordSet");
			this.comboBoxRecordSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRecordSet.FormattingEnabled = true;
			this.comboBoxRecordSet.Items.AddRange(new object[] {
			resources.GetString("comboBoxRecordSet.Items"),
			resources.GetString("comboBoxRecordSet.Items1")});
			this.comboBoxRecordSet.Name = "comboBoxRecordSet";
			// 
			// comboBoxMoveType
			// 
			resources.ApplyResources(this.comboBoxMoveType, "comboBoxMoveType");
			this.comboBoxMoveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMoveType.FormattingEnabled = true;
			this.comboBoxMoveType.Items.AddRange(new object[] {
			resources.GetString("comboBoxMoveType.Items"),
			resources.GetString("comboBoxMoveType.Items1")});
			this.comboBoxMoveType.Name = "comboBoxMoveType";
			// 
			// bindingNavigatorCompare
			// 
			this.bindingNavigatorCompare.AddNewItem = null;
			this.bindingNavigatorCompare.CountItem = null;
			this.bindingNavigatorCompare.CountItemFormat = "Page {0} of {0}";
			this.bindingNavigatorCompare.DeleteItem = null;
			this.bindingNavigatorCompare.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.bindingNavigatorCompare.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.buttonFirstPageCompare,
			this.buttonPreviousPageCompare,
			this.labelPageCompare,
			this.buttonNextPageCompare,
			this.buttonLastPageCompare,
			this.separatorPageCompare,
			this.toolStripLabel2,
			this.labelStationCompare,
			this.buttonSelectionCompareStation});
			resources.ApplyResources(this.bindingNavigatorCompare, "bindingNavigatorCompare");
			this.bindingNavigatorCompare.MoveFirstItem = null;
			this.bindingNavigatorCompare.MoveLastItem = null;
			this.bindingNavigatorCompare.MoveNextItem = null;
			this.bindingNavigatorCompare.MovePreviousItem = null;
			this.bindingNavigatorCompare.Name = "bindingNavigatorCompare";
			this.bindingNavigatorCompare.PositionItem = null;
			// 
			// buttonFirstPageCompare
			// 
			this.buttonFirstPageCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonFirstPageCompare.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_beginning_16;
			resources.ApplyResources(this.buttonFirstPageCompare, "buttonFirstPageCompare");
			this.buttonFirstPageCompare.Name = "buttonFirstPageCompare";
			// 
			// buttonPreviousPageCompare
			// 
			this.buttonPreviousPageCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonPreviousPageCompare.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_left_16;
			resources.ApplyResources(this.buttonPreviousPageCompare, "buttonPreviousPageCompare");
			this.buttonPreviousPageCompare.Name = "buttonPreviousPageCompare";
			// 
			// labelPageCompare
			// 
			this.labelPageCompare.Name = "labelPageCompare";
			resources.ApplyResources(this.labelPageCompare, "labelPageCompare");
			// 
			// buttonNextPageCompare
			// 
			this.buttonNextPageCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonNextPageCompare.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_right_16;
			resources.ApplyResources(this.buttonNextPageCompare, "buttonNextPageCompare");
			this.buttonNextPageCompare.Name = "buttonNextPageCompare";
			// 
			// buttonLastPageCompare
			// 
			this.buttonLastPageCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonLastPageCompare.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.navigate_end_16;
			resources.ApplyResources(this.buttonLastPageCompare, "buttonLastPageCompare");
			this.buttonLastPageCompare.Name = "buttonLastPageCompare";
			// 
			// separatorPageCompare
			// 
			this.separatorPageCompare.Name = "separatorPageCompare";
			resources.ApplyResources(this.separatorPageCompare, "separatorPageCompare");
			// 
			// toolStripLabel2
			// 
			resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
			this.toolStripLabel2.Name = "toolStripLabel2";
			// 
			// labelStationCompare
			// 
			resources.ApplyResources(this.labelStationCompare, "labelStationCompare");
			this.labelStationCompare.Name = "labelStationCompare";
			// 
			// buttonSelectionCompareStation
			// 
			this.buttonSelectionCompareStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSelectionCompareStation.Image = global::GALMETRA.DataManagement.StationManager.Properties.Resources.pin2_blue_16;
			this.buttonSelectionCompareStation.Name = "buttonSelectionCompareStation";
			resources.ApplyResources(this.buttonSelectionCompareStation, "buttonSelectionCompareStation");
			this.buttonSelectionCompareStation.Click += new System.EventHandler(this.ButtonSelectionCompareStation_Click);
			// 
			// StationDataView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "StationDataView";
			this.groupBoxDataCategory.ResumeLayout(false);
			this.groupBoxDataCategory.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorPage)).EndInit();
			this.bindingNavigatorPage.ResumeLayout(false);
			this.bindingNavigatorPage.PerformLayout();
			this.tabControlCategory.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.tabControlCompare.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorCompare)).EndInit();
			this.bindingNavigatorCompare.ResumeLayout(false);
			this.bindingNavigatorCompare.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider;
		private System.Windows.Forms.ToolStripButton toolStripButtonFirstPage;
		private System.Windows.Forms.ToolStripButton toolStripButtonPreviousPage;
		private System.Windows.Forms.ToolStripLabel toolStripLabelPage;
		private System.Windows.Forms.ToolStripButton toolStripButtonNextPage;
		private System.Windows.Forms.ToolStripButton toolStripButtonLastPage;
		private System.Windows.Forms.ToolStripButton buttonCancelChanges;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TabControl tabControlCompare;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.BindingNavigator bindingNavigatorCompare;
		private System.Windows.Forms.ToolStripButton buttonFirstPageCompare;
		private System.Windows.Forms.ToolStripButton buttonPreviousPageCompare;
		private System.Windows.Forms.ToolStripLabel labelPageCompare;
		private System.Windows.Forms.ToolStripButton buttonNextPageCompare;
		private System.Windows.Forms.ToolStripButton buttonLastPageCompare;
		protected System.Windows.Forms.ToolStripSeparator separatorPageCompare;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripLabel labelStationCompare;
		protected System.Windows.Forms.ToolStripButton buttonSelectionCompareStation;
		private System.Windows.Forms.ComboBox comboBoxMoveDirection;
		private System.Windows.Forms.ComboBox comboBoxRecordSet;
		private System.Windows.Forms.ComboBox comboBoxMoveType;
		private System.Windows.Forms.Button buttonMoveRecords;
		protected System.Windows.Forms.ToolStripButton buttonCompare;
	}
}
