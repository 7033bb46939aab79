namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class SamplePlanBasicsView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplePlanBasicsView));
            this.ultraComboApprover = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.labelPlanApprover = new System.Windows.Forms.Label();
            this.ultraComboLab = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.labelPrimaryLab = new System.Windows.Forms.Label();
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.ultraComboFieldGuy = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.labelComments = new System.Windows.Forms.Label();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelFieldTechnician = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelPlanName = new System.Windows.Forms.Label();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonAddNew = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboApprover)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboLab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboFieldGuy)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraComboApprover
            // 
            resources.ApplyResources(this.ultraComboApprover, "ultraComboApprover");
            this.ultraComboApprover.CheckedListSettings.CheckStateMember = "";
            this.ultraComboApprover.MaxLength = 50;
            this.ultraComboApprover.Name = "ultraComboApprover";
            // 
            // labelPlanApprover
            // 
            resources.ApplyResources(this.labelPlanApprover, "labelPlanApprover");
            this.labelPlanApprover.Name = "labelPlanApprover";
            // 
            // ultraComboLab
            // 
            resources.ApplyResources(this.ultraComboLab, "ultraComboLab");
            this.ultraComboLab.CheckedListSettings.CheckStateMember = "";
            this.ultraComboLab.MaxLength = 50;
            this.ultraComboLab.Name = "ultraComboLab";
            // 
            // labelPrimaryLab
            // 
            resources.ApplyResources(this.labelPrimaryLab, "labelPrimaryLab");
            this.labelPrimaryLab.Name = "labelPrimaryLab";
            // 
            // textBoxComments
            // 
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.Name = "textBoxComments";
            // 
            // ultraComboFieldGuy
            // 
            resources.ApplyResources(this.ultraComboFieldGuy, "ultraComboFieldGuy");
            this.ultraComboFieldGuy.CheckedListSettings.CheckStateMember = "";
            this.ultraComboFieldGuy.MaxLength = 50;
            this.ultraComboFieldGuy.Name = "ultraComboFieldGuy";
            // 
            // labelComments
            // 
            resources.ApplyResources(this.labelComments, "labelComments");
            this.labelComments.Name = "labelComments";
            // 
            // dateTimePickerEndDate
            // 
            resources.ApplyResources(this.dateTimePickerEndDate, "dateTimePickerEndDate");
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            // 
            // dateTimePickerStartDate
            // 
            this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerStartDate, "dateTimePickerStartDate");
            this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            // 
            // labelFieldTechnician
            // 
            resources.ApplyResources(this.labelFieldTechnician, "labelFieldTechnician");
            this.labelFieldTechnician.Name = "labelFieldTechnician";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelPlanName
            // 
            resources.ApplyResources(this.labelPlanName, "labelPlanName");
            this.labelPlanName.Name = "labelPlanName";
            // 
            // labelEndDate
            // 
            resources.ApplyResources(this.labelEndDate, "labelEndDate");
            this.labelEndDate.Name = "labelEndDate";
            // 
            // labelStartDate
            // 
            resources.ApplyResources(this.labelStartDate, "labelStartDate");
            this.labelStartDate.Name = "labelStartDate";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelSteps);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelSteps
            // 
            resources.ApplyResources(this.labelSteps, "labelSteps");
            this.labelSteps.Name = "labelSteps";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.folder_document_16;
            this.buttonBrowse.Name = "buttonBrowse";
            this.toolTip1.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // buttonAddNew
            // 
            resources.ApplyResources(this.buttonAddNew, "buttonAddNew");
            this.buttonAddNew.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.plus_16;
            this.buttonAddNew.Name = "buttonAddNew";
            this.toolTip1.SetToolTip(this.buttonAddNew, resources.GetString("buttonAddNew.ToolTip"));
            this.buttonAddNew.UseVisualStyleBackColor = true;
            this.buttonAddNew.Click += new System.EventHandler(this.ButtonAddNew_Click);
            // 
            // SamplePlanBasicsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonAddNew);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.ultraComboApprover);
            this.Controls.Add(this.labelPlanApprover);
            this.Controls.Add(this.ultraComboLab);
            this.Controls.Add(this.labelStartDate);
            this.Controls.Add(this.labelPrimaryLab);
            this.Controls.Add(this.labelEndDate);
            this.Controls.Add(this.textBoxComments);
            this.Controls.Add(this.labelPlanName);
            this.Controls.Add(this.ultraComboFieldGuy);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelComments);
            this.Controls.Add(this.labelFieldTechnician);
            this.Controls.Add(this.dateTimePickerEndDate);
            this.Controls.Add(this.dateTimePickerStartDate);
            this.Name = "SamplePlanBasicsView";
            this.Tag = "";
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboApprover)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboLab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboFieldGuy)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraCombo ultraComboApprover;
        private System.Windows.Forms.Label labelPlanApprover;
        private Infragistics.Win.UltraWinGrid.UltraCombo ultraComboLab;
        private System.Windows.Forms.Label labelPrimaryLab;
        private System.Windows.Forms.TextBox textBoxComments;
        private Infragistics.Win.UltraWinGrid.UltraCombo ultraComboFieldGuy;
        private System.Windows.Forms.Label labelComments;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.Label labelFieldTechnician;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelPlanName;
        private System.Windows.Forms.Label labelEndDate;
        private System.Windows.Forms.Label labelStartDate;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonAddNew;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
