namespace GALMETRA.DataManagement.Chemistry.Design
{
   partial class SampleSetEditor
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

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
      /// Required method for Designer support.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleSetEditor));
         this.panel1 = new System.Windows.Forms.Panel();
         this.panelConditions = new System.Windows.Forms.Panel();
         this.panelAddCondition = new System.Windows.Forms.Panel();
         this.label4 = new System.Windows.Forms.Label();
         this.buttonAddCondition2 = new System.Windows.Forms.Button();
         this.label1 = new System.Windows.Forms.Label();
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.buttonNewSampleSet = new System.Windows.Forms.ToolStripButton();
         this.buttonOpen = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
         this.labelSampleSetName = new System.Windows.Forms.ToolStripLabel();
         this.buttonRename = new System.Windows.Forms.ToolStripButton();
         this.buttonSave = new System.Windows.Forms.ToolStripButton();
         this.buttonCreateStationGroup = new System.Windows.Forms.ToolStripButton();
         this.buttonDelete = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.buttonShowSelector = new System.Windows.Forms.ToolStripButton();
         this.buttonAddCondition = new System.Windows.Forms.ToolStripButton();
         this.buttonDeleteConditions = new System.Windows.Forms.ToolStripButton();
         this.buttonGroup = new System.Windows.Forms.ToolStripButton();
         this.buttonUngroup = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.buttonTest = new System.Windows.Forms.ToolStripButton();
         this.textBoxSql = new System.Windows.Forms.TextBox();
         this.textBoxError = new System.Windows.Forms.TextBox();
         this.labelCount = new System.Windows.Forms.Label();
         this.splitContainerRoot = new System.Windows.Forms.SplitContainer();
         this.splitContainerDesigner = new System.Windows.Forms.SplitContainer();
         this.splitContainerDebug = new System.Windows.Forms.SplitContainer();
         this.label2 = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.dataManagementGrid = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
         this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
         this.panel1.SuspendLayout();
         this.panelConditions.SuspendLayout();
         this.panelAddCondition.SuspendLayout();
         this.toolStrip.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerRoot)).BeginInit();
         this.splitContainerRoot.Panel1.SuspendLayout();
         this.splitContainerRoot.Panel2.SuspendLayout();
         this.splitContainerRoot.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerDesigner)).BeginInit();
         this.splitContainerDesigner.Panel1.SuspendLayout();
         this.splitContainerDesigner.Panel2.SuspendLayout();
         this.splitContainerDesigner.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerDebug)).BeginInit();
         this.splitContainerDebug.Panel1.SuspendLayout();
         this.splitContainerDebug.Panel2.SuspendLayout();
         this.splitContainerDebug.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.panelConditions);
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.toolStrip);
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Name = "panel1";
         // 
         // panelConditions
         // 
         resources.ApplyResources(this.panelConditions, "panelConditions");
         this.panelConditions.BackColor = System.Drawing.SystemColors.Control;
         this.panelConditions.Controls.Add(this.panelAddCondition);
         this.panelConditions.Name = "panelConditions";
         // 
         // panelAddCondition
         // 
         this.panelAddCondition.Controls.Add(this.label4);
         this.panelAddCondition.Controls.Add(this.buttonAddCondition2);
         resources.ApplyResources(this.panelAddCondition, "panelAddCondition");
         this.panelAddCondition.Name = "panelAddCondition";
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // buttonAddCondition2
         // 
         this.buttonAddCondition2.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonAddCondition2.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
         resources.ApplyResources(this.buttonAddCondition2, "buttonAddCondition2");
         this.buttonAddCondition2.Name = "buttonAddCondition2";
         this.buttonAddCondition2.UseVisualStyleBackColor = true;
         this.buttonAddCondition2.Click += new System.EventHandler(this.ButtonAddCondition_Click);
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // toolStrip
         // 
         this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonNewSampleSet,
            this.buttonOpen,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.labelSampleSetName,
            this.buttonRename,
            this.buttonSave,
            this.buttonSaveAs,
            this.buttonCreateStationGroup,
            this.buttonDelete,
            this.toolStripSeparator2,
            this.buttonShowSelector,
            this.buttonAddCondition,
            this.buttonDeleteConditions,
            this.buttonGroup,
            this.buttonUngroup,
            this.toolStripSeparator3,
            this.buttonTest});
         resources.ApplyResources(this.toolStrip, "toolStrip");
         this.toolStrip.Name = "toolStrip";
         // 
         // buttonNewSampleSet
         // 
         this.buttonNewSampleSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonNewSampleSet.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.jar_green_new_16;
         resources.ApplyResources(this.buttonNewSampleSet, "buttonNewSampleSet");
         this.buttonNewSampleSet.Name = "buttonNewSampleSet";
         this.buttonNewSampleSet.Click += new System.EventHandler(this.ButtonNewSampleSet_Click);
         // 
         // buttonOpen
         // 
         this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonOpen.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.folder_16;
         resources.ApplyResources(this.buttonOpen, "buttonOpen");
         this.buttonOpen.Name = "buttonOpen";
         this.buttonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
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
         // labelSampleSetName
         // 
         this.labelSampleSetName.Name = "labelSampleSetName";
         resources.ApplyResources(this.labelSampleSetName, "labelSampleSetName");
         // 
         // buttonRename
         // 
         this.buttonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonRename.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.pencil_16;
         resources.ApplyResources(this.buttonRename, "buttonRename");
         this.buttonRename.Name = "buttonRename";
         this.buttonRename.Click += new System.EventHandler(this.ButtonRename_Click);
         // 
         // buttonSave
         // 
         this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonSave.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.floppy_disk_16;
         resources.ApplyResources(this.buttonSave, "buttonSave");
         this.buttonSave.Name = "buttonSave";
         this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
         // 
         // buttonCreateStationGroup
         // 
         this.buttonCreateStationGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonCreateStationGroup.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.pin2_green_16;
         resources.ApplyResources(this.buttonCreateStationGroup, "buttonCreateStationGroup");
         this.buttonCreateStationGroup.Name = "buttonCreateStationGroup";
         this.buttonCreateStationGroup.Click += new System.EventHandler(this.ButtonCreateStationGroup_Click);
         // 
         // buttonDelete
         // 
         this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonDelete.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.jar_green_delete_16;
         resources.ApplyResources(this.buttonDelete, "buttonDelete");
         this.buttonDelete.Name = "buttonDelete";
         this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
         // 
         // buttonShowSelector
         // 
         this.buttonShowSelector.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonShowSelector.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.checkbox_unchecked_view_16;
         resources.ApplyResources(this.buttonShowSelector, "buttonShowSelector");
         this.buttonShowSelector.Name = "buttonShowSelector";
         this.buttonShowSelector.Click += new System.EventHandler(this.ButtonShowSelector_Click);
         // 
         // buttonAddCondition
         // 
         this.buttonAddCondition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonAddCondition.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
         resources.ApplyResources(this.buttonAddCondition, "buttonAddCondition");
         this.buttonAddCondition.Name = "buttonAddCondition";
         this.buttonAddCondition.Click += new System.EventHandler(this.ButtonAddCondition_Click);
         // 
         // buttonDeleteConditions
         // 
         this.buttonDeleteConditions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonDeleteConditions.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.delete_16;
         resources.ApplyResources(this.buttonDeleteConditions, "buttonDeleteConditions");
         this.buttonDeleteConditions.Name = "buttonDeleteConditions";
         this.buttonDeleteConditions.Click += new System.EventHandler(this.ButtonDeleteConditions_Click);
         // 
         // buttonGroup
         // 
         this.buttonGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonGroup.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.link_16;
         resources.ApplyResources(this.buttonGroup, "buttonGroup");
         this.buttonGroup.Name = "buttonGroup";
         this.buttonGroup.Click += new System.EventHandler(this.ButtonGroup_Click);
         // 
         // buttonUngroup
         // 
         this.buttonUngroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonUngroup.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.link_delete_16;
         resources.ApplyResources(this.buttonUngroup, "buttonUngroup");
         this.buttonUngroup.Name = "buttonUngroup";
         this.buttonUngroup.Click += new System.EventHandler(this.ButtonUngroup_Click);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
         // 
         // buttonTest
         // 
         this.buttonTest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonTest.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.media_play_16;
         resources.ApplyResources(this.buttonTest, "buttonTest");
         this.buttonTest.Name = "buttonTest";
         this.buttonTest.Click += new System.EventHandler(this.ButtonRunQuery_Click);
         // 
         // textBoxSql
         // 
         resources.ApplyResources(this.textBoxSql, "textBoxSql");
         this.textBoxSql.Name = "textBoxSql";
         // 
         // textBoxError
         // 
         resources.ApplyResources(this.textBoxError, "textBoxError");
         this.textBoxError.Name = "textBoxError";
         // 
         // labelCount
         // 
         resources.ApplyResources(this.labelCount, "labelCount");
         this.labelCount.Name = "labelCount";
         // 
         // splitContainerRoot
         // 
         resources.ApplyResources(this.splitContainerRoot, "splitContainerRoot");
         this.splitContainerRoot.Name = "splitContainerRoot";
         // 
         // splitContainerRoot.Panel1
         // 
         this.splitContainerRoot.Panel1.Controls.Add(this.splitContainerDesigner);
         // 
         // splitContainerRoot.Panel2
         // 
         this.splitContainerRoot.Panel2.Controls.Add(this.dataManagementGrid);
         this.splitContainerRoot.Panel2.Controls.Add(this.labelCount);
         // 
         // splitContainerDesigner
         // 
         resources.ApplyResources(this.splitContainerDesigner, "splitContainerDesigner");
         this.splitContainerDesigner.Name = "splitContainerDesigner";
         // 
         // splitContainerDesigner.Panel1
         // 
         this.splitContainerDesigner.Panel1.Controls.Add(this.panel1);
         // 
         // splitContainerDesigner.Panel2
         // 
         this.splitContainerDesigner.Panel2.Controls.Add(this.splitContainerDebug);
         // 
         // splitContainerDebug
         // 
         resources.ApplyResources(this.splitContainerDebug, "splitContainerDebug");
         this.splitContainerDebug.Name = "splitContainerDebug";
         // 
         // splitContainerDebug.Panel1
         // 
         this.splitContainerDebug.Panel1.Controls.Add(this.textBoxSql);
         this.splitContainerDebug.Panel1.Controls.Add(this.label2);
         // 
         // splitContainerDebug.Panel2
         // 
         this.splitContainerDebug.Panel2.Controls.Add(this.textBoxError);
         this.splitContainerDebug.Panel2.Controls.Add(this.label3);
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         // 
         // label3
         // 
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // dataManagementGrid
         // 
         this.dataManagementGrid.AllowAddNewRecord = true;
         this.dataManagementGrid.AllowRemoveRecord = true;
         this.dataManagementGrid.AllowShowHideColumns = true;
         this.dataManagementGrid.AskToIncludeHiddenColumns = true;
         this.dataManagementGrid.Cursor = System.Windows.Forms.Cursors.Default;
         this.dataManagementGrid.DataGroupName = "dataGroup";
         resources.ApplyResources(this.dataManagementGrid, "dataManagementGrid");
         this.dataManagementGrid.Name = "dataManagementGrid";
         this.dataManagementGrid.SelectedDataGroupName = "dataGroupName";
         this.dataManagementGrid.ShowDataGroupName = false;
         this.dataManagementGrid.StatusListener = null;
         this.dataManagementGrid.ToolStrip = null;
         // 
         // buttonSaveAs
         // 
         this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonSaveAs.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.save_as_16;
         resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
         this.buttonSaveAs.Name = "buttonSaveAs";
         this.buttonSaveAs.Click += new System.EventHandler(this.ButtonSaveAs_Click);
         // 
         // SampleSetEditor
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.splitContainerRoot);
         this.Name = "SampleSetEditor";
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.panelConditions.ResumeLayout(false);
         this.panelAddCondition.ResumeLayout(false);
         this.panelAddCondition.PerformLayout();
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         this.splitContainerRoot.Panel1.ResumeLayout(false);
         this.splitContainerRoot.Panel2.ResumeLayout(false);
         this.splitContainerRoot.Panel2.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerRoot)).EndInit();
         this.splitContainerRoot.ResumeLayout(false);
         this.splitContainerDesigner.Panel1.ResumeLayout(false);
         this.splitContainerDesigner.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerDesigner)).EndInit();
         this.splitContainerDesigner.ResumeLayout(false);
         this.splitContainerDebug.Panel1.ResumeLayout(false);
         this.splitContainerDebug.Panel1.PerformLayout();
         this.splitContainerDebug.Panel2.ResumeLayout(false);
         this.splitContainerDebug.Panel2.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainerDebug)).EndInit();
         this.splitContainerDebug.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.ToolStrip toolStrip;
      private System.Windows.Forms.ToolStripButton buttonAddCondition;
      private System.Windows.Forms.ToolStripButton buttonTest;
      private System.Windows.Forms.TextBox textBoxSql;
      private System.Windows.Forms.TextBox textBoxError;
      private System.Windows.Forms.Label labelCount;
      private System.Windows.Forms.SplitContainer splitContainerRoot;
      private System.Windows.Forms.SplitContainer splitContainerDesigner;
      private System.Windows.Forms.SplitContainer splitContainerDebug;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripButton buttonSave;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.ToolStripLabel labelSampleSetName;
      private System.Windows.Forms.ToolStripButton buttonRename;
      private System.Windows.Forms.ToolStripButton buttonNewSampleSet;
      private System.Windows.Forms.ToolStripButton buttonOpen;
      private System.Windows.Forms.ToolStripButton buttonDelete;
      private System.Windows.Forms.Panel panelConditions;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
      private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid dataManagementGrid;
      private System.Windows.Forms.ToolStripLabel toolStripLabel1;
      private System.Windows.Forms.ToolStripButton buttonCreateStationGroup;
      private System.Windows.Forms.ToolStripButton buttonShowSelector;
      private System.Windows.Forms.ToolStripButton buttonGroup;
      private System.Windows.Forms.ToolStripButton buttonUngroup;
      private System.Windows.Forms.Panel panelAddCondition;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Button buttonAddCondition2;
      private System.Windows.Forms.ToolStripButton buttonDeleteConditions;
      private System.Windows.Forms.ToolStripButton buttonSaveAs;
   }
}
