namespace GALMETRA.DataManagement.ListEditorModule
{
    partial class ListEditorView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListEditorView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.ultraExpandableGroupBoxList = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.bindingNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.labelFieldName = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.labelListName = new System.Windows.Forms.ToolStripLabel();
            this.comboBoxLists = new System.Windows.Forms.ToolStripComboBox();
            this.buttonRenameList = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteList = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSaveButton = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorLoadFromImageButton = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorImportButton = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorExportButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUpdateList = new System.Windows.Forms.ToolStripButton();
            this.gridListItems = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelListStyle = new System.Windows.Forms.Label();
            this.buttonNewList = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxList)).BeginInit();
            this.ultraExpandableGroupBoxList.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator)).BeginInit();
            this.bindingNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridListItems)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraButton1
            // 
            resources.ApplyResources(this.ultraButton1, "ultraButton1");
            this.ultraButton1.Name = "ultraButton1";
            // 
            // ultraExpandableGroupBoxList
            // 
            this.ultraExpandableGroupBoxList.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Far;
            this.ultraExpandableGroupBoxList.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            resources.ApplyResources(this.ultraExpandableGroupBoxList, "ultraExpandableGroupBoxList");
            this.ultraExpandableGroupBoxList.ExpandedSize = new System.Drawing.Size(223, 533);
            this.ultraExpandableGroupBoxList.ExpansionIndicatorCollapsed = ((System.Drawing.Image)(resources.GetObject("ultraExpandableGroupBoxList.ExpansionIndicatorCollapsed")));
            this.ultraExpandableGroupBoxList.ExpansionIndicatorExpanded = ((System.Drawing.Image)(resources.GetObject("ultraExpandableGroupBoxList.ExpansionIndicatorExpanded")));
            this.ultraExpandableGroupBoxList.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.LeftOnBorder;
            this.ultraExpandableGroupBoxList.Name = "ultraExpandableGroupBoxList";
            this.ultraExpandableGroupBoxList.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.VerticalLeftToRight;
            this.ultraExpandableGroupBoxList.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.ultraExpandableGroupBoxPanel1, "ultraExpandableGroupBoxPanel1");
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.templateTreeView);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            this.templateTreeView.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.Fields;
            this.templateTreeView.FieldSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.FieldSelectedEventHandler(this.TemplateTreeView_FieldSelected);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // bindingNavigator
            // 
            this.bindingNavigator.AddNewItem = null;
            this.bindingNavigator.CountItem = null;
            this.bindingNavigator.DeleteItem = null;
            this.bindingNavigator.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.labelFieldName,
            this.toolStripLabel2,
            this.labelListName,
            this.comboBoxLists,
            this.buttonRenameList,
            this.buttonNewList,
            this.buttonDeleteList,
            this.bindingNavigatorSeparator2,
            this.toolStripLabel3,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem,
            this.bindingNavigatorSaveButton,
            this.bindingNavigatorLoadFromImageButton,
            this.bindingNavigatorImportButton,
            this.bindingNavigatorExportButton,
            this.toolStripSeparator1,
            this.toolStripButtonUpdateList});
            resources.ApplyResources(this.bindingNavigator, "bindingNavigator");
            this.bindingNavigator.MoveFirstItem = null;
            this.bindingNavigator.MoveLastItem = null;
            this.bindingNavigator.MoveNextItem = null;
            this.bindingNavigator.MovePreviousItem = null;
            this.bindingNavigator.Name = "bindingNavigator";
            this.bindingNavigator.PositionItem = null;
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // labelFieldName
            // 
            this.labelFieldName.Name = "labelFieldName";
            resources.ApplyResources(this.labelFieldName, "labelFieldName");
            // 
            // toolStripLabel2
            // 
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // labelListName
            // 
            this.labelListName.Name = "labelListName";
            resources.ApplyResources(this.labelListName, "labelListName");
            // 
            // comboBoxLists
            // 
            this.comboBoxLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLists.Name = "comboBoxLists";
            resources.ApplyResources(this.comboBoxLists, "comboBoxLists");
            this.comboBoxLists.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLists_SelectedIndexChanged);
            // 
            // buttonRenameList
            // 
            this.buttonRenameList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRenameList.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.pencil_16;
            resources.ApplyResources(this.buttonRenameList, "buttonRenameList");
            this.buttonRenameList.Name = "buttonRenameList";
            this.buttonRenameList.Click += new System.EventHandler(this.ButtonRenameList_Click);
            // 
            // buttonDeleteList
            // 
            this.buttonDeleteList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteList.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteList, "buttonDeleteList");
            this.buttonDeleteList.Name = "buttonDeleteList";
            this.buttonDeleteList.Click += new System.EventHandler(this.ButtonDeleteList_Click);
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            // 
            // toolStripLabel3
            // 
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.Name = "toolStripLabel3";
            // 
            // bindingNavigatorAddNewItem
            // 
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.plus_16;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.BindingNavigatorAddNewItem_Click);
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.delete_16;
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.BindingNavigatorDeleteItem_Click);
            // 
            // bindingNavigatorSaveButton
            // 
            this.bindingNavigatorSaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorSaveButton.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.bindingNavigatorSaveButton, "bindingNavigatorSaveButton");
            this.bindingNavigatorSaveButton.Name = "bindingNavigatorSaveButton";
            this.bindingNavigatorSaveButton.Click += new System.EventHandler(this.BindingNavigatorSaveButton_Click);
            // 
            // bindingNavigatorLoadFromImageButton
            // 
            this.bindingNavigatorLoadFromImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorLoadFromImageButton.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.photo_landscape_16;
            resources.ApplyResources(this.bindingNavigatorLoadFromImageButton, "bindingNavigatorLoadFromImageButton");
            this.bindingNavigatorLoadFromImageButton.Name = "bindingNavigatorLoadFromImageButton";
            this.bindingNavigatorLoadFromImageButton.Click += new System.EventHandler(this.BindingNavigatorLoadFromImageButton_Click);
            // 
            // bindingNavigatorImportButton
            // 
            this.bindingNavigatorImportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorImportButton.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.data_into_16;
            resources.ApplyResources(this.bindingNavigatorImportButton, "bindingNavigatorImportButton");
            this.bindingNavigatorImportButton.Name = "bindingNavigatorImportButton";
            this.bindingNavigatorImportButton.Click += new System.EventHandler(this.BindingNavigatorImportButton_Click);
            // 
            // bindingNavigatorExportButton
            // 
            this.bindingNavigatorExportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorExportButton.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.bindingNavigatorExportButton, "bindingNavigatorExportButton");
            this.bindingNavigatorExportButton.Name = "bindingNavigatorExportButton";
            this.bindingNavigatorExportButton.Click += new System.EventHandler(this.BindingNavigatorExportButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonUpdateList
            // 
            this.toolStripButtonUpdateList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUpdateList.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.index_refresh_16;
            resources.ApplyResources(this.toolStripButtonUpdateList, "toolStripButtonUpdateList");
            this.toolStripButtonUpdateList.Name = "toolStripButtonUpdateList";
            this.toolStripButtonUpdateList.Click += new System.EventHandler(this.ToolStripButtonUpdateList_Click);
            // 
            // gridListItems
            // 
            this.gridListItems.ContextMenuStrip = this.contextMenuStrip1;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridListItems.DisplayLayout.Appearance = appearance1;
            this.gridListItems.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridListItems.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridListItems.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridListItems.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridListItems.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridListItems.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridListItems.DisplayLayout.MaxColScrollRegions = 1;
            this.gridListItems.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridListItems.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridListItems.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridListItems.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridListItems.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridListItems.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridListItems.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridListItems.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridListItems.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridListItems.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridListItems.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridListItems.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridListItems.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridListItems.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridListItems.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridListItems.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            this.gridListItems.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridListItems.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridListItems.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridListItems.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridListItems, "gridListItems");
            this.gridListItems.Name = "gridListItems";
            this.gridListItems.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridListItems_AfterCellUpdate);
            this.gridListItems.AfterRowActivate += new System.EventHandler(this.GridListItems_AfterRowActivate);
            this.gridListItems.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridListItems_CellChange);
            this.gridListItems.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.GridListItems_AfterSelectChange);
            this.gridListItems.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.GridListItems_AfterSortChange);
            this.gridListItems.DoubleClick += new System.EventHandler(this.GridListItems_DoubleClick);
            this.gridListItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridListItems_KeyUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem1,
            this.deleteToolStripMenuItem1,
            this.saveToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // addToolStripMenuItem1
            // 
            this.addToolStripMenuItem1.Name = "addToolStripMenuItem1";
            resources.ApplyResources(this.addToolStripMenuItem1, "addToolStripMenuItem1");
            this.addToolStripMenuItem1.Click += new System.EventHandler(this.BindingNavigatorAddNewItem_Click);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            resources.ApplyResources(this.deleteToolStripMenuItem1, "deleteToolStripMenuItem1");
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.BindingNavigatorDeleteItem_Click);
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            resources.ApplyResources(this.saveToolStripMenuItem1, "saveToolStripMenuItem1");
            this.saveToolStripMenuItem1.Click += new System.EventHandler(this.BindingNavigatorSaveButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelListStyle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelListStyle
            // 
            resources.ApplyResources(this.labelListStyle, "labelListStyle");
            this.labelListStyle.Name = "labelListStyle";
            // 
            // buttonNewList
            // 
            this.buttonNewList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNewList.Image = global::GALMETRA.DataManagement.ListEditorModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonNewList, "buttonNewList");
            this.buttonNewList.Name = "buttonNewList";
            this.buttonNewList.Click += new System.EventHandler(this.ButtonNewList_Click);
            // 
            // ListEditorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridListItems);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bindingNavigator);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.ultraExpandableGroupBoxList);
            this.Name = "ListEditorView";
            this.Load += new System.EventHandler(this.ListEditorView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxList)).EndInit();
            this.ultraExpandableGroupBoxList.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator)).EndInit();
            this.bindingNavigator.ResumeLayout(false);
            this.bindingNavigator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridListItems)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private Infragistics.Win.Misc.UltraExpandableGroupBox ultraExpandableGroupBoxList;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.BindingNavigator bindingNavigator;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
        private System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorSaveButton;
        private System.Windows.Forms.ToolStripButton bindingNavigatorLoadFromImageButton;
        private System.Windows.Forms.ToolStripButton bindingNavigatorImportButton;
        private System.Windows.Forms.ToolStripButton bindingNavigatorExportButton;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridListItems;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelListStyle;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem1;
        private System.Windows.Forms.ToolStripButton toolStripButtonUpdateList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel labelFieldName;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox comboBoxLists;
        private System.Windows.Forms.Panel panel2;
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView templateTreeView;
        private System.Windows.Forms.ToolStripButton buttonRenameList;
        private System.Windows.Forms.ToolStripButton buttonDeleteList;
        private System.Windows.Forms.ToolStripLabel labelListName;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripButton buttonNewList;
    }
}
