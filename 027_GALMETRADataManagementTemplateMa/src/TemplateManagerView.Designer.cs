namespace GALMETRA.DataManagement.TemplateManager
{
    partial class TemplateManagerView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveDown;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddCategory;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddTable;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddField;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLastChangedOn;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLastChangedOnValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLastChangedBy;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLastChangedByValue;
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView templateTreeView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem addCategoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addTableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFieldToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem moveupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem movedownToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem importTableFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelNoDBPermissionWarning;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem unexposeAllFromSelectedCategoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpenTemplate;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetAllAsNotRequired;
        private System.Windows.Forms.ToolStripMenuItem deleteAllTablesInSelectedCategoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonConnect;
        private System.Windows.Forms.ToolStripMenuItem setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ToolStripButton toolStripButtonRequired;
        private System.Windows.Forms.ToolStripButton toolStripButtonSetFuzzy;
        private System.Windows.Forms.ToolStripButton toolStripButtonSetSystem;
        private System.Windows.Forms.ToolStripButton toolStripButtonRebuildTree;
        private System.Windows.Forms.ToolStripButton buttonEditTableData;
        private System.Windows.Forms.CheckBox checkBoxHideFromQueryBuilder;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateManagerView));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addCategoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.movedownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.importTableFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unexposeAllFromSelectedCategoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetAllAsNotRequired = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllTablesInSelectedCategoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelClient = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddCategory = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddField = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonOpenTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRequired = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSetFuzzy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSetSystem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRebuildTree = new System.Windows.Forms.ToolStripButton();
            this.buttonEditTableData = new System.Windows.Forms.ToolStripButton();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelLastChangedOn = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLastChangedOnValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLastChangedBy = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLastChangedByValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelNoDBPermissionWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.checkBoxHideFromQueryBuilder = new System.Windows.Forms.CheckBox();
            this.contextMenuStripTree.SuspendLayout();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // templateTreeView
            // 
            this.templateTreeView.AllowDragAndDrop = true;
            this.templateTreeView.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.All;
            this.templateTreeView.ContextMenuStrip = this.contextMenuStripTree;
            resources.ApplyResources(this.templateTreeView, "templateTreeView");
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.InitialCheckBoxState = GALMETRA.DataManagement.Data.Design.TemplateTreeView.InitialCheckState.ComponentIsVisible;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = true;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.Template = null;
            this.templateTreeView.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.Field;
            this.toolTip1.SetToolTip(this.templateTreeView, resources.GetString("templateTreeView.ToolTip"));
            this.templateTreeView.TemplateComponentCheckStateChanged += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TemplateComponentCheckStateChangedEventHandler(this.TemplateTreeView_TemplateComponentVisibilityChanged);
            this.templateTreeView.TemplateComponentOrderChanged += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TemplateOrderChangedEventHandler(this.TemplateTreeView_TemplateComponentOrderChanged);
            this.templateTreeView.CategorySelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.CategorySelectedEventHandler(this.TemplateTreeView_CategorySelected);
            this.templateTreeView.TableSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TableSelectedEventHandler(this.TemplateTreeView_TableSelected);
            this.templateTreeView.FieldSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.FieldSelectedEventHandler(this.TemplateTreeView_FieldSelected);
            this.templateTreeView.BeforeNodeSelected += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.TemplateTreeView_BeforeNodeSelected);
            this.templateTreeView.BeforeNodeChecked += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.TemplateTreeView_BeforeNodeChecked);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCategoryToolStripMenuItem,
            this.addTableToolStripMenuItem,
            this.addFieldToolStripMenuItem,
            this.toolStripMenuItem1,
            this.moveupToolStripMenuItem,
            this.movedownToolStripMenuItem,
            this.toolStripMenuItem2,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem3,
            this.importTableFromToolStripMenuItem,
            this.unexposeAllFromSelectedCategoryToolStripMenuItem,
            this.toolStripMenuItemSetAllAsNotRequired,
            this.deleteAllTablesInSelectedCategoryToolStripMenuItem,
            this.setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            resources.ApplyResources(this.contextMenuStripTree, "contextMenuStripTree");
            // 
            // addCategoryToolStripMenuItem
            // 
            this.addCategoryToolStripMenuItem.Name = "addCategoryToolStripMenuItem";
            resources.ApplyResources(this.addCategoryToolStripMenuItem, "addCategoryToolStripMenuItem");
            this.addCategoryToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonAddCategory_Click);
            // 
            // addTableToolStripMenuItem
            // 
            this.addTableToolStripMenuItem.Name = "addTableToolStripMenuItem";
            resources.ApplyResources(this.addTableToolStripMenuItem, "addTableToolStripMenuItem");
            this.addTableToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonAddTable_Click);
            // 
            // addFieldToolStripMenuItem
            // 
            this.addFieldToolStripMenuItem.Name = "addFieldToolStripMenuItem";
            resources.ApplyResources(this.addFieldToolStripMenuItem, "addFieldToolStripMenuItem");
            this.addFieldToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonAddField_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // moveupToolStripMenuItem
            // 
            this.moveupToolStripMenuItem.Name = "moveupToolStripMenuItem";
            resources.ApplyResources(this.moveupToolStripMenuItem, "moveupToolStripMenuItem");
            this.moveupToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonMoveUp_Click);
            // 
            // movedownToolStripMenuItem
            // 
            this.movedownToolStripMenuItem.Name = "movedownToolStripMenuItem";
            resources.ApplyResources(this.movedownToolStripMenuItem, "movedownToolStripMenuItem");
            this.movedownToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonMoveDown_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonDelete_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // importTableFromToolStripMenuItem
            // 
            this.importTableFromToolStripMenuItem.Name = "importTableFromToolStripMenuItem";
            resources.ApplyResources(this.importTableFromToolStripMenuItem, "importTableFromToolStripMenuItem");
            this.importTableFromToolStripMenuItem.Click += new System.EventHandler(this.ImportTableFromToolStripMenuItem_Click);
            // 
            // unexposeAllFromSelectedCategoryToolStripMenuItem
            // 
            this.unexposeAllFromSelectedCategoryToolStripMenuItem.Name = "unexposeAllFromSelectedCategoryToolStripMenuItem";
            resources.ApplyResources(this.unexposeAllFromSelectedCategoryToolStripMenuItem, "unexposeAllFromSelectedCategoryToolStripMenuItem");
            this.unexposeAllFromSelectedCategoryToolStripMenuItem.Click += new System.EventHandler(this.UnexposeAllFromSelectedCategoryToolStripMenuItem_Click);
            // 
            // toolStripMenuItemSetAllAsNotRequired
            // 
            this.toolStripMenuItemSetAllAsNotRequired.Name = "toolStripMenuItemSetAllAsNotRequired";
            resources.ApplyResources(this.toolStripMenuItemSetAllAsNotRequired, "toolStripMenuItemSetAllAsNotRequired");
            this.toolStripMenuItemSetAllAsNotRequired.Click += new System.EventHandler(this.ToolStripMenuItemSetAllAsNotRequired_Click);
            // 
            // deleteAllTablesInSelectedCategoryToolStripMenuItem
            // 
            this.deleteAllTablesInSelectedCategoryToolStripMenuItem.Name = "deleteAllTablesInSelectedCategoryToolStripMenuItem";
            resources.ApplyResources(this.deleteAllTablesInSelectedCategoryToolStripMenuItem, "deleteAllTablesInSelectedCategoryToolStripMenuItem");
            this.deleteAllTablesInSelectedCategoryToolStripMenuItem.Click += new System.EventHandler(this.DeleteAllTablesInSelectedCategoryToolStripMenuItem_Click);
            // 
            // setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem
            // 
            this.setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem.Name = "setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem";
            resources.ApplyResources(this.setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem, "setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem");
            this.setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem.Click += new System.EventHandler(this.SetAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.toolTip1.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.splitContainer1);
            this.panelClient.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panelClient, "panelClient");
            this.panelClient.Name = "panelClient";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.templateTreeView);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown,
            this.toolStripSeparator2,
            this.toolStripButtonAddCategory,
            this.toolStripButtonAddTable,
            this.toolStripButtonAddField,
            this.toolStripSeparator3,
            this.toolStripButtonDelete,
            this.toolStripSeparator4,
            this.toolStripButton1,
            this.toolStripButtonSaveAs,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.toolStripButtonOpenTemplate,
            this.toolStripButtonConnect,
            this.toolStripButtonRequired,
            this.toolStripButtonSetFuzzy,
            this.toolStripButtonSetSystem,
            this.toolStripButtonRebuildTree,
            this.buttonEditTableData});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveUp.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.navigate_up_16;
            resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.ToolStripButtonMoveUp_Click);
            // 
            // toolStripButtonMoveDown
            // 
            this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveDown.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.navigate_down_16;
            resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Click += new System.EventHandler(this.ToolStripButtonMoveDown_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonAddCategory
            // 
            this.toolStripButtonAddCategory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddCategory.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.index_add_16;
            resources.ApplyResources(this.toolStripButtonAddCategory, "toolStripButtonAddCategory");
            this.toolStripButtonAddCategory.Name = "toolStripButtonAddCategory";
            this.toolStripButtonAddCategory.Click += new System.EventHandler(this.ToolStripButtonAddCategory_Click);
            // 
            // toolStripButtonAddTable
            // 
            this.toolStripButtonAddTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddTable.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.tables_add_16;
            resources.ApplyResources(this.toolStripButtonAddTable, "toolStripButtonAddTable");
            this.toolStripButtonAddTable.Name = "toolStripButtonAddTable";
            this.toolStripButtonAddTable.Click += new System.EventHandler(this.ToolStripButtonAddTable_Click);
            // 
            // toolStripButtonAddField
            // 
            this.toolStripButtonAddField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddField.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.table_selection_row_add_16;
            resources.ApplyResources(this.toolStripButtonAddField, "toolStripButtonAddField");
            this.toolStripButtonAddField.Name = "toolStripButtonAddField";
            this.toolStripButtonAddField.Click += new System.EventHandler(this.ToolStripButtonAddField_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.ToolStripButtonDelete_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.text_tree_16;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.ImportTableFromToolStripMenuItem_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.save_as_16;
            resources.ApplyResources(this.toolStripButtonSaveAs, "toolStripButtonSaveAs");
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ToolStripButtonSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripButtonOpenTemplate
            // 
            this.toolStripButtonOpenTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpenTemplate.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.sign_warning_toxic_16;
            resources.ApplyResources(this.toolStripButtonOpenTemplate, "toolStripButtonOpenTemplate");
            this.toolStripButtonOpenTemplate.Name = "toolStripButtonOpenTemplate";
            this.toolStripButtonOpenTemplate.Click += new System.EventHandler(this.ToolStripButtonOpenTemplates_Click);
            // 
            // toolStripButtonConnect
            // 
            this.toolStripButtonConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonConnect.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.plug2_16;
            resources.ApplyResources(this.toolStripButtonConnect, "toolStripButtonConnect");
            this.toolStripButtonConnect.Name = "toolStripButtonConnect";
            this.toolStripButtonConnect.Click += new System.EventHandler(this.ToolStripButtonConnect_Click);
            // 
            // toolStripButtonRequired
            // 
            this.toolStripButtonRequired.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRequired.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.cubes_blue_16;
            resources.ApplyResources(this.toolStripButtonRequired, "toolStripButtonRequired");
            this.toolStripButtonRequired.Name = "toolStripButtonRequired";
            this.toolStripButtonRequired.Click += new System.EventHandler(this.ToolStripButtonRequired_Click);
            // 
            // toolStripButtonSetFuzzy
            // 
            this.toolStripButtonSetFuzzy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSetFuzzy.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.object_cube_blue_16;
            resources.ApplyResources(this.toolStripButtonSetFuzzy, "toolStripButtonSetFuzzy");
            this.toolStripButtonSetFuzzy.Name = "toolStripButtonSetFuzzy";
            this.toolStripButtonSetFuzzy.Click += new System.EventHandler(this.ToolStripButtonSetFuzzy_Click);
            // 
            // toolStripButtonSetSystem
            // 
            this.toolStripButtonSetSystem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSetSystem.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.object_cube_green_16;
            resources.ApplyResources(this.toolStripButtonSetSystem, "toolStripButtonSetSystem");
            this.toolStripButtonSetSystem.Name = "toolStripButtonSetSystem";
            this.toolStripButtonSetSystem.Click += new System.EventHandler(this.ToolStripButtonSetSystem_Click);
            // 
            // toolStripButtonRebuildTree
            // 
            this.toolStripButtonRebuildTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRebuildTree.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRebuildTree, "toolStripButtonRebuildTree");
            this.toolStripButtonRebuildTree.Name = "toolStripButtonRebuildTree";
            this.toolStripButtonRebuildTree.Click += new System.EventHandler(this.ToolStripButtonRebuildTree_Click);
            // 
            // buttonEditTableData
            // 
            this.buttonEditTableData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonEditTableData.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.table_edit_16;
            resources.ApplyResources(this.buttonEditTableData, "buttonEditTableData");
            this.buttonEditTableData.Name = "buttonEditTableData";
            this.buttonEditTableData.Click += new System.EventHandler(this.ButtonEditTableData_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelBottom.Controls.Add(this.checkBoxHideFromQueryBuilder);
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.statusStrip1);
            this.panelBottom.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelLastChangedOn,
            this.toolStripStatusLabelLastChangedOnValue,
            this.toolStripStatusLabelLastChangedBy,
            this.toolStripStatusLabelLastChangedByValue,
            this.toolStripStatusLabelNoDBPermissionWarning});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabelLastChangedOn
            // 
            this.toolStripStatusLabelLastChangedOn.Name = "toolStripStatusLabelLastChangedOn";
            resources.ApplyResources(this.toolStripStatusLabelLastChangedOn, "toolStripStatusLabelLastChangedOn");
            // 
            // toolStripStatusLabelLastChangedOnValue
            // 
            resources.ApplyResources(this.toolStripStatusLabelLastChangedOnValue, "toolStripStatusLabelLastChangedOnValue");
            this.toolStripStatusLabelLastChangedOnValue.Name = "toolStripStatusLabelLastChangedOnValue";
            // 
            // toolStripStatusLabelLastChangedBy
            // 
            this.toolStripStatusLabelLastChangedBy.Name = "toolStripStatusLabelLastChangedBy";
            resources.ApplyResources(this.toolStripStatusLabelLastChangedBy, "toolStripStatusLabelLastChangedBy");
            // 
            // toolStripStatusLabelLastChangedByValue
            // 
            resources.ApplyResources(this.toolStripStatusLabelLastChangedByValue, "toolStripStatusLabelLastChangedByValue");
            this.toolStripStatusLabelLastChangedByValue.Name = "toolStripStatusLabelLastChangedByValue";
            // 
            // toolStripStatusLabelNoDBPermissionWarning
            // 
            resources.ApplyResources(this.toolStripStatusLabelNoDBPermissionWarning, "toolStripStatusLabelNoDBPermissionWarning");
            this.toolStripStatusLabelNoDBPermissionWarning.ForeColor = System.Drawing.Color.Red;
            this.toolStripStatusLabelNoDBPermissionWarning.Name = "toolStripStatusLabelNoDBPermissionWarning";
            this.toolStripStatusLabelNoDBPermissionWarning.Spring = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // checkBoxHideFromQueryBuilder
            // 
            resources.ApplyResources(this.checkBoxHideFromQueryBuilder, "checkBoxHideFromQueryBuilder");
            this.checkBoxHideFromQueryBuilder.Name = "checkBoxHideFromQueryBuilder";
            this.checkBoxHideFromQueryBuilder.UseVisualStyleBackColor = true;
            this.checkBoxHideFromQueryBuilder.CheckedChanged += new System.EventHandler(this.CheckBoxHideFromQueryBuilder_CheckedChanged);
            // 
            // TemplateManagerView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.panelBottom);
            this.Name = "TemplateManagerView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TemplateManagerView_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TemplateManagerView_FormClosed);
            this.contextMenuStripTree.ResumeLayout(false);
            this.panelClient.ResumeLayout(false);
            this.panelClient.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
