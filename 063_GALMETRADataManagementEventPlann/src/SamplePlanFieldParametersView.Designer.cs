namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class SamplePlanFieldParametersView
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplePlanFieldParametersView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelStep = new System.Windows.Forms.Label();
            this.buttonRemoveAllSelected = new System.Windows.Forms.Button();
            this.labelGroup = new System.Windows.Forms.Label();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.buttonRemoveSelected = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expendAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ultraGridSelectedParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.comboBoxStations = new System.Windows.Forms.ComboBox();
            this.groupBoxStations = new System.Windows.Forms.GroupBox();
            this.buttonSelectField = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonParameterEditor = new System.Windows.Forms.Button();
            this.labelSelectedField = new System.Windows.Forms.Label();
            this.ultraGridParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelTop.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSelectedParameters)).BeginInit();
            this.groupBoxStations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridParameters)).BeginInit();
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
            // buttonSelectField
            // 
            this.buttonSelectField.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.table_selection_column_16;
            resources.ApplyResources(this.buttonSelectField, "buttonSelectField");
            this.buttonSelectField.Name = "buttonSelectField";
            this.toolTip1.SetToolTip(this.buttonSelectField, resources.GetString("buttonSelectField.ToolTip"));
            this.buttonSelectField.UseVisualStyleBackColor = true;
            this.buttonSelectField.Click += new System.EventHandler(this.ButtonFieldSelector_Click);
            // 
            // buttonParameterEditor
            // 
            this.buttonParameterEditor.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.table_selection_column_16;
            resources.ApplyResources(this.buttonParameterEditor, "buttonParameterEditor");
            this.buttonParameterEditor.Name = "buttonParameterEditor";
            this.toolTip1.SetToolTip(this.buttonParameterEditor, resources.GetString("buttonParameterEditor.ToolTip"));
            this.buttonParameterEditor.UseVisualStyleBackColor = true;
            this.buttonParameterEditor.Click += new System.EventHandler(this.ButtonFieldSelector_Click);
            // 
            // labelSelectedField
            // 
            resources.ApplyResources(this.labelSelectedField, "labelSelectedField");
            this.labelSelectedField.Name = "labelSelectedField";
            // 
            // ultraGridParameters
            // 
            resources.ApplyResources(this.ultraGridParameters, "ultraGridParameters");
            this.ultraGridParameters.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGridParameters.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGridParameters.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridParameters.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            this.ultraGridParameters.Name = "ultraGridParameters";
            this.ultraGridParameters.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGridParameters_InitializeLayout);
            this.ultraGridParameters.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.UltraGridParameters_DoubleClickRow);
            // 
            // SamplePlanFieldParametersView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGridParameters);
            this.Controls.Add(this.labelSelectedField);
            this.Controls.Add(this.groupBoxStations);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.ultraGridSelectedParameters);
            this.Controls.Add(this.buttonAddAll);
            this.Controls.Add(this.buttonSelectField);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.buttonRemoveAllSelected);
            this.Controls.Add(this.buttonAddSelected);
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.buttonRemoveSelected);
            this.Name = "SamplePlanFieldParametersView";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSelectedParameters)).EndInit();
            this.groupBoxStations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridParameters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelStep;
        private System.Windows.Forms.Button buttonRemoveAllSelected;
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.Label labelSelected;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Button buttonRemoveSelected;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem expendAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllToolStripMenuItem;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSelectedParameters;
        private System.Windows.Forms.ComboBox comboBoxStations;
        private System.Windows.Forms.GroupBox groupBoxStations;
        private System.Windows.Forms.Button buttonSelectField;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonParameterEditor;
        private System.Windows.Forms.Label labelSelectedField;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridParameters;
    }
}
