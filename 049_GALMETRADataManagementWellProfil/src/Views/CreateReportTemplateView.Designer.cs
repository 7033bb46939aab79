namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    partial class CreateReportTemplateView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
				
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboTemplates;
        private System.Windows.Forms.TreeView treeViewQueries;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTemplateName;
        private System.Windows.Forms.SplitContainer splitContainerTemplate;
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView treeViewCategories;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainerDataStructure;
        private System.Windows.Forms.ToolStrip toolStripTables;
        private System.Windows.Forms.ToolStripButton buttonTable;
        private System.Windows.Forms.ToolStripButton buttonRemove;
        private System.Windows.Forms.ListBox listBoxTables;
        private System.Windows.Forms.CheckBox checkBoxUseQuery;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateReportTemplateView));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.comboTemplates = new System.Windows.Forms.ComboBox();
			this.treeViewQueries = new System.Windows.Forms.TreeView();
			this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxTemplateName = new System.Windows.Forms.TextBox();
			this.splitContainerTemplate = new System.Windows.Forms.SplitContainer();
			this.label2 = new System.Windows.Forms.Label();
			this.splitContainerDataStructure = new System.Windows.Forms.SplitContainer();
			this.treeViewCategories = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
			this.listBoxTables = new System.Windows.Forms.ListBox();
			this.toolStripTables = new System.Windows.Forms.ToolStrip();
			this.buttonTable = new System.Windows.Forms.ToolStripButton();
			this.buttonRemove = new System.Windows.Forms.ToolStripButton();
			this.checkBoxUseQuery = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerTemplate)).BeginInit();
			this.splitContainerTemplate.Panel1.SuspendLayout();
			this.splitContainerTemplate.Panel2.SuspendLayout();
			this.splitContainerTemplate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerDataStructure)).BeginInit();
			this.splitContainerDataStructure.Panel1.SuspendLayout();
			this.splitContainerDataStructure.Panel2.SuspendLayout();
			this.splitContainerDataStructure.SuspendLayout();
			this.toolStripTables.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
	        resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // buttonCancel
            // 
	        resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
	        resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // label3
            // 
	        resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboTemplates
            // 
			resources.ApplyResources(this.comboTemplates, "comboTemplates");
            this.comboTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTemplates.FormattingEnabled = true;
            this.comboTemplates.Name = "comboTemplates";
            // 
            // treeViewQueries
            // 
			resources.ApplyResources(this.treeViewQueries, "treeViewQueries");
            this.treeViewQueries.Name = "treeViewQueries";
			this.treeViewQueries.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewQueries_AfterSelect);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageListTreeView, "imageListTreeView");
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
			resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxTemplateName
            // 
	        resources.ApplyResources(this.textBoxTemplateName, "textBoxTemplateName");
            this.textBoxTemplateName.Name = "textBoxTemplateName";
            // 
            // splitContainerTemplate
            // 
			resources.ApplyResources(this.splitContainerTemplate, "splitContainerTemplate");
            this.splitContainerTemplate.Name = "splitContainerTemplate";
            // 
            // splitContainerTemplate.Panel1
            // 
            this.splitContainerTemplate.Panel1.Controls.Add(this.treeViewQueries);
            this.splitContainerTemplate.Panel1.Controls.Add(this.label2);
            // 
            // splitContainerTemplate.Panel2
            // 
			this.splitContainerTemplate.Panel2.Controls.Add(this.splitContainerDataStructure);
			this.splitContainerTemplate.Panel2Collapsed = true;
            // 
            // label2
            // 
			resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // splitContainerDataStructure
            // 
			resources.ApplyResources(this.splitContainerDataStructure, "splitContainerDataStructure");
            this.splitContainerDataStructure.Name = "splitContainerDataStructure";
            // 
            // splitContainerDataStructure.Panel1
            // 
            this.splitContainerDataStructure.Panel1.Controls.Add(this.treeViewCategories);
            // 
            // splitContainerDataStructure.Panel2
            // 
            this.splitContainerDataStructure.Panel2.Controls.Add(this.listBoxTables);
            this.splitContainerDataStructure.Panel2.Controls.Add(this.toolStripTables);
            // 
            // treeViewCategories
            // 
			this.treeViewCategories.AllowDragAndDrop = false;
			this.treeViewCategories.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
			resources.ApplyResources(this.treeViewCategories, "treeViewCategories");
			this.treeViewCategories.DynamicSearch = false;
			this.treeViewCategories.InitialCheckBoxState = GALMETRA.DataManagement.Data.Design.TemplateTreeView.InitialCheckState.Checked;
			this.treeViewCategories.Name = "treeViewCategories";
			this.treeViewCategories.ShowInvisibleNodes = false;
			this.treeViewCategories.ShowUnexposedNodes = false;
			this.treeViewCategories.Template = null;
			this.treeViewCategories.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.Field;
            // 
            // listBoxTables
            // 
			resources.ApplyResources(this.listBoxTables, "listBoxTables");
            this.listBoxTables.FormattingEnabled = true;
            this.listBoxTables.Name = "listBoxTables";
            // 
            // toolStripTables
            // 
			this.toolStripTables.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripTables.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonTable,
            this.buttonRemove});
			resources.ApplyResources(this.toolStripTables, "toolStripTables");
			this.toolStripTables.Name = "toolStripTables";
            // 
            // buttonTable
            // 
            this.buttonTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonTable.Image = global::GALMETRA.DataManagement.Resources.Common.ArrowDown;
			resources.ApplyResources(this.buttonTable, "buttonTable");
			this.buttonTable.Name = "buttonTable";
			this.buttonTable.Click += new System.EventHandler(this.ButtonTable_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonRemove.Image = global::GALMETRA.DataManagement.Resources.Common.ArrowUp;
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
			// 
			// checkBoxUseQuery
			// 
			resources.ApplyResources(this.checkBoxUseQuery, "checkBoxUseQuery");
			this.checkBoxUseQuery.Name = "checkBoxUseQuery";
			this.checkBoxUseQuery.UseVisualStyleBackColor = true;
			this.checkBoxUseQuery.CheckedChanged += new System.EventHandler(this.CheckBoxUseQuery_CheckedChanged);
			// 
			// CreateReportTemplateView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxUseQuery);
			this.Controls.Add(this.splitContainerTemplate);
			this.Controls.Add(this.textBoxTemplateName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboTemplates);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "CreateReportTemplateView";
			this.Load += new System.EventHandler(this.CreateReportTemplateView_Load);
			this.splitContainerTemplate.Panel1.ResumeLayout(false);
			this.splitContainerTemplate.Panel1.PerformLayout();
			this.splitContainerTemplate.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerTemplate)).EndInit();
			this.splitContainerTemplate.ResumeLayout(false);
			this.splitContainerDataStructure.Panel1.ResumeLayout(false);
			this.splitContainerDataStructure.Panel2.ResumeLayout(false);
			this.splitContainerDataStructure.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerDataStructure)).EndInit();
			this.splitContainerDataStructure.ResumeLayout(false);
			this.toolStripTables.ResumeLayout(false);
			this.toolStripTables.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
