namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class SamplePlanParametersView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplePlanParametersView));
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelStep = new System.Windows.Forms.Label();
            this.buttonRemoveAllSelected = new System.Windows.Forms.Button();
            this.listBoxAllParameter = new System.Windows.Forms.ListBox();
            this.labelGroup = new System.Windows.Forms.Label();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.buttonRemoveSelected = new System.Windows.Forms.Button();
            this.comboBoxGroups = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expendAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ultraGridSelectedParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.comboBoxStations = new System.Windows.Forms.ComboBox();
            this.groupBoxStations = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSelectedParameters)).BeginInit();
            this.groupBoxStations.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelStep);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelStep
            // 
            resources.ApplyResources(this.labelStep, "labelStep");
            this.labelStep.Name = "labelStep";
            // 
            // buttonRemoveAllSelected
            // 
            this.buttonRemoveAllSelected.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_left2_16;
            resources.ApplyResources(this.buttonRemoveAllSelected, "buttonRemoveAllSelected");
            this.buttonRemoveAllSelected.Name = "buttonRemoveAllSelected";
            this.buttonRemoveAllSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveAllSelected.Click += new System.EventHandler(this.ButtonRemoveAllSelected_Click);
            // 
            // listBoxAllParameter
            // 
            resources.ApplyResources(this.listBoxAllParameter, "listBoxAllParameter");
            this.listBoxAllParameter.FormattingEnabled = true;
            this.listBoxAllParameter.Name = "listBoxAllParameter";
            this.listBoxAllParameter.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAllParameter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBoxAllParameter_MouseDoubleClick);
            // 
            // labelGroup
            // 
            resources.ApplyResources(this.labelGroup, "labelGroup");
            this.labelGroup.Name = "labelGroup";
            // 
            // labelSelected
            // 
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.labelSelected.Name = "labelSelected";
            // 
            // buttonAddAll
            // 
            this.buttonAddAll.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_right2_16;
            resources.ApplyResources(this.buttonAddAll, "buttonAddAll");
            this.buttonAddAll.Name = "buttonAddAll";
            this.buttonAddAll.UseVisualStyleBackColor = true;
            this.buttonAddAll.Click += new System.EventHandler(this.ButtonAddAll_Click);
            // 
            // buttonAddSelected
            // 
            this.buttonAddSelected.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonAddSelected, "buttonAddSelected");
            this.buttonAddSelected.Name = "buttonAddSelected";
            this.buttonAddSelected.UseVisualStyleBackColor = true;
            this.buttonAddSelected.Click += new System.EventHandler(this.ButtonAddSelected_Click);
            // 
            // buttonRemoveSelected
            // 
            this.buttonRemoveSelected.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.buttonRemoveSelected, "buttonRemoveSelected");
            this.buttonRemoveSelected.Name = "buttonRemoveSelected";
            this.buttonRemoveSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveSelected.Click += new System.EventHandler(this.ButtonRemoveSelected_Click);
            // 
            // comboBoxGroups
            // 
            this.comboBoxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroups.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxGroups, "comboBoxGroups");
            this.comboBoxGroups.Name = "comboBoxGroups";
            this.comboBoxGroups.SelectedIndexChanged += new System.EventHandler(this.ComboBoxGroups_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expendAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // expendAllToolStripMenuItem
            // 
            this.expendAllToolStripMenuItem.Name = "expendAllToolStripMenuItem";
            resources.ApplyResources(this.expendAllToolStripMenuItem, "expendAllToolStripMenuItem");
            this.expendAllToolStripMenuItem.Click += new System.EventHandler(this.ExpendAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            resources.ApplyResources(this.collapseAllToolStripMenuItem, "collapseAllToolStripMenuItem");
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.CollapseAllToolStripMenuItem_Click);
            // 
            // ultraGridSelectedParameters
            // 
            resources.ApplyResources(this.ultraGridSelectedParameters, "ultraGridSelectedParameters");
            this.ultraGridSelectedParameters.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraGridSelectedParameters.Name = "ultraGridSelectedParameters";
            this.ultraGridSelectedParameters.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            // 
            // comboBoxStations
            // 
            resources.ApplyResources(this.comboBoxStations, "comboBoxStations");
            this.comboBoxStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStations.FormattingEnabled = true;
            this.comboBoxStations.Name = "comboBoxStations";
            this.comboBoxStations.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStations_SelectedIndexChanged);
            // 
            // groupBoxStations
            // 
            resources.ApplyResources(this.groupBoxStations, "groupBoxStations");
            this.groupBoxStations.Controls.Add(this.comboBoxStations);
            this.groupBoxStations.Name = "groupBoxStations";
            this.groupBoxStations.TabStop = false;
            // 
            // SamplePlanParametersView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxStations);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.ultraGridSelectedParameters);
            this.Controls.Add(this.listBoxAllParameter);
            this.Controls.Add(this.comboBoxGroups);
            this.Controls.Add(this.buttonAddAll);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.buttonRemoveAllSelected);
            this.Controls.Add(this.buttonAddSelected);
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.buttonRemoveSelected);
            this.Name = "SamplePlanParametersView";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSelectedParameters)).EndInit();
            this.groupBoxStations.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelStep;
        private System.Windows.Forms.Button buttonRemoveAllSelected;
        private System.Windows.Forms.ListBox listBoxAllParameter;
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.Label labelSelected;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Button buttonRemoveSelected;
        private System.Windows.Forms.ComboBox comboBoxGroups;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSelectedParameters;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem expendAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxStations;
        private System.Windows.Forms.GroupBox groupBoxStations;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
