using GALMETRA.DataManagement.Chemistry.Properties;
namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
  partial class ChemicalsListForm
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChemicalsListForm));
      this.dataManagementGrid = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.buttonAdd = new System.Windows.Forms.ToolStripButton();
      this.buttonImport = new System.Windows.Forms.ToolStripButton();
      this.buttonDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.buttonSave = new System.Windows.Forms.ToolStripButton();
      this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
      this.panelCommand = new System.Windows.Forms.Panel();
      this.buttonSelect = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.splitContainerProperties = new System.Windows.Forms.SplitContainer();
      this.dataGridViewProperties = new System.Windows.Forms.DataGridView();
      this.toolStripProperties = new System.Windows.Forms.ToolStrip();
      this.labelParameterName1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.buttonAddProperty = new System.Windows.Forms.ToolStripButton();
      this.buttonDeleteProperty = new System.Windows.Forms.ToolStripButton();
      this.dataGridViewRanges = new System.Windows.Forms.DataGridView();
      this.toolStripRanges = new System.Windows.Forms.ToolStrip();
      this.labelParameterName2 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.buttonAddRange = new System.Windows.Forms.ToolStripButton();
      this.buttonDeleteRange = new System.Windows.Forms.ToolStripButton();
      this.toolStrip.SuspendLayout();
      this.panelCommand.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerProperties)).BeginInit();
      this.splitContainerProperties.Panel1.SuspendLayout();
      this.splitContainerProperties.Panel2.SuspendLayout();
      this.splitContainerProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperties)).BeginInit();
      this.toolStripProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRanges)).BeginInit();
      this.toolStripRanges.SuspendLayout();
      this.SuspendLayout();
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
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAdd,
            this.buttonImport,
            this.buttonDelete,
            this.toolStripSeparator1,
            this.buttonSave,
            this.buttonSaveAs});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      // 
      // buttonAdd
      // 
      this.buttonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonAdd.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.cube_molecule_new_16;
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
      // 
      // buttonImport
      // 
      this.buttonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonImport.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.document_into_16;
      resources.ApplyResources(this.buttonImport, "buttonImport");
      this.buttonImport.Name = "buttonImport";
      this.buttonImport.Click += new System.EventHandler(this.ButtonImport_Click);
      // 
      // buttonDelete
      // 
      this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonDelete.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.cube_molecule_delete_16;
      resources.ApplyResources(this.buttonDelete, "buttonDelete");
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // buttonSave
      // 
      this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.buttonSave, "buttonSave");
      this.buttonSave.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.floppy_disk_16;
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
      // 
      // buttonSaveAs
      // 
      this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonSaveAs.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.save_as_16;
      resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
      this.buttonSaveAs.Name = "buttonSaveAs";
      this.buttonSaveAs.Click += new System.EventHandler(this.ButtonSaveAs_Click);
      // 
      // panelCommand
      // 
      this.panelCommand.Controls.Add(this.buttonSelect);
      this.panelCommand.Controls.Add(this.buttonClose);
      resources.ApplyResources(this.panelCommand, "panelCommand");
      this.panelCommand.Name = "panelCommand";
      // 
      // buttonSelect
      // 
      resources.ApplyResources(this.buttonSelect, "buttonSelect");
      this.buttonSelect.Name = "buttonSelect";
      this.buttonSelect.UseVisualStyleBackColor = true;
      this.buttonSelect.Click += new System.EventHandler(this.ButtonSelect_Click);
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
      // 
      // splitContainer
      // 
      resources.ApplyResources(this.splitContainer, "splitContainer");
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.dataManagementGrid);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.splitContainerProperties);
      this.splitContainer.Panel2Collapsed = true;
      // 
      // splitContainerProperties
      // 
      resources.ApplyResources(this.splitContainerProperties, "splitContainerProperties");
      this.splitContainerProperties.Name = "splitContainerProperties";
      // 
      // splitContainerProperties.Panel1
      // 
      this.splitContainerProperties.Panel1.Controls.Add(this.dataGridViewProperties);
      this.splitContainerProperties.Panel1.Controls.Add(this.toolStripProperties);
      // 
      // splitContainerProperties.Panel2
      // 
      this.splitContainerProperties.Panel2.Controls.Add(this.dataGridViewRanges);
      this.splitContainerProperties.Panel2.Controls.Add(this.toolStripRanges);
      // 
      // dataGridViewProperties
      // 
      this.dataGridViewProperties.AllowUserToAddRows = false;
      this.dataGridViewProperties.AllowUserToDeleteRows = false;
      this.dataGridViewProperties.AllowUserToResizeRows = false;
      this.dataGridViewProperties.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.dataGridViewProperties, "dataGridViewProperties");
      this.dataGridViewProperties.Name = "dataGridViewProperties";
      // 
      // toolStripProperties
      // 
      this.toolStripProperties.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelParameterName1,
            this.toolStripLabel1,
            this.buttonAddProperty,
            this.buttonDeleteProperty});
      resources.ApplyResources(this.toolStripProperties, "toolStripProperties");
      this.toolStripProperties.Name = "toolStripProperties";
      // 
      // labelParameterName1
      // 
      this.labelParameterName1.Name = "labelParameterName1";
      resources.ApplyResources(this.labelParameterName1, "labelParameterName1");
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
      // 
      // buttonAddProperty
      // 
      this.buttonAddProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonAddProperty.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
      resources.ApplyResources(this.buttonAddProperty, "buttonAddProperty");
      this.buttonAddProperty.Name = "buttonAddProperty";
      this.buttonAddProperty.Click += new System.EventHandler(this.ButtonAddProperty_Click);
      // 
      // buttonDeleteProperty
      // 
      this.buttonDeleteProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonDeleteProperty.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.delete_16;
      resources.ApplyResources(this.buttonDeleteProperty, "buttonDeleteProperty");
      this.buttonDeleteProperty.Name = "buttonDeleteProperty";
      this.buttonDeleteProperty.Click += new System.EventHandler(this.ButtonDeleteProperty_Click);
      // 
      // dataGridViewRanges
      // 
      this.dataGridViewRanges.AllowUserToAddRows = false;
      this.dataGridViewRanges.AllowUserToDeleteRows = false;
      this.dataGridViewRanges.AllowUserToOrderColumns = true;
      this.dataGridViewRanges.AllowUserToResizeRows = false;
      this.dataGridViewRanges.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridViewRanges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.dataGridViewRanges, "dataGridViewRanges");
      this.dataGridViewRanges.Name = "dataGridViewRanges";
      // 
      // toolStripRanges
      // 
      this.toolStripRanges.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripRanges.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelParameterName2,
            this.toolStripLabel2,
            this.buttonAddRange,
            this.buttonDeleteRange});
      resources.ApplyResources(this.toolStripRanges, "toolStripRanges");
      this.toolStripRanges.Name = "toolStripRanges";
      // 
      // labelParameterName2
      // 
      this.labelParameterName2.Name = "labelParameterName2";
      resources.ApplyResources(this.labelParameterName2, "labelParameterName2");
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Name = "toolStripLabel2";
      resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
      // 
      // buttonAddRange
      // 
      this.buttonAddRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonAddRange.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
      resources.ApplyResources(this.buttonAddRange, "buttonAddRange");
      this.buttonAddRange.Name = "buttonAddRange";
      this.buttonAddRange.Click += new System.EventHandler(this.ButtonAddRange_Click);
      // 
      // buttonDeleteRange
      // 
      this.buttonDeleteRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonDeleteRange.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.delete_16;
      resources.ApplyResources(this.buttonDeleteRange, "buttonDeleteRange");
      this.buttonDeleteRange.Name = "buttonDeleteRange";
      this.buttonDeleteRange.Click += new System.EventHandler(this.ButtonDeleteRange_Click);
      // 
      // ChemicalsListForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.panelCommand);
      this.Name = "ChemicalsListForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChemicalsListForm_FormClosing);
      this.Load += new System.EventHandler(this.ChemicalsListForm_Load);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.panelCommand.ResumeLayout(false);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.splitContainerProperties.Panel1.ResumeLayout(false);
      this.splitContainerProperties.Panel1.PerformLayout();
      this.splitContainerProperties.Panel2.ResumeLayout(false);
      this.splitContainerProperties.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerProperties)).EndInit();
      this.splitContainerProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProperties)).EndInit();
      this.toolStripProperties.ResumeLayout(false);
      this.toolStripProperties.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRanges)).EndInit();
      this.toolStripRanges.ResumeLayout(false);
      this.toolStripRanges.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Core.Controls.UserControls.DataManagementGrid dataManagementGrid;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton buttonAdd;
    private System.Windows.Forms.ToolStripButton buttonDelete;
    private System.Windows.Forms.Panel panelCommand;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton buttonSave;
    private System.Windows.Forms.SplitContainer splitContainerProperties;
    private System.Windows.Forms.ToolStrip toolStripProperties;
    private System.Windows.Forms.ToolStripLabel labelParameterName1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.ToolStrip toolStripRanges;
    private System.Windows.Forms.ToolStripLabel toolStripLabel2;
    private System.Windows.Forms.DataGridView dataGridViewProperties;
    private System.Windows.Forms.DataGridView dataGridViewRanges;
    private System.Windows.Forms.Button buttonSelect;
    private System.Windows.Forms.ToolStripLabel labelParameterName2;
    private System.Windows.Forms.ToolStripButton buttonAddRange;
    private System.Windows.Forms.ToolStripButton buttonDeleteRange;
    private System.Windows.Forms.ToolStripButton buttonAddProperty;
    private System.Windows.Forms.ToolStripButton buttonDeleteProperty;
    private System.Windows.Forms.ToolStripButton buttonSaveAs;
    private System.Windows.Forms.ToolStripButton buttonImport;
  }
}
