namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class PlanClosure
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanClosure));
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labelPlanName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelPlanApprover = new System.Windows.Forms.Label();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.labelPrimaryLab = new System.Windows.Forms.Label();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.labelComments = new System.Windows.Forms.Label();
            this.labelFieldTechnician = new System.Windows.Forms.Label();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.textBoxFieldTech = new System.Windows.Forms.TextBox();
            this.textBoxPrimaryLab = new System.Windows.Forms.TextBox();
            this.textBoxPlanApprover = new System.Windows.Forms.TextBox();
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.labelPlanAlreadyClosed = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.folder_document_16;
            this.buttonBrowse.Name = "buttonBrowse";
            this.toolTip1.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labelPlanName
            // 
            resources.ApplyResources(this.labelPlanName, "labelPlanName");
            this.labelPlanName.Name = "labelPlanName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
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
            // labelPlanApprover
            // 
            resources.ApplyResources(this.labelPlanApprover, "labelPlanApprover");
            this.labelPlanApprover.Name = "labelPlanApprover";
            // 
            // labelStartDate
            // 
            resources.ApplyResources(this.labelStartDate, "labelStartDate");
            this.labelStartDate.Name = "labelStartDate";
            // 
            // labelPrimaryLab
            // 
            resources.ApplyResources(this.labelPrimaryLab, "labelPrimaryLab");
            this.labelPrimaryLab.Name = "labelPrimaryLab";
            // 
            // labelEndDate
            // 
            resources.ApplyResources(this.labelEndDate, "labelEndDate");
            this.labelEndDate.Name = "labelEndDate";
            // 
            // labelComments
            // 
            resources.ApplyResources(this.labelComments, "labelComments");
            this.labelComments.Name = "labelComments";
            // 
            // labelFieldTechnician
            // 
            resources.ApplyResources(this.labelFieldTechnician, "labelFieldTechnician");
            this.labelFieldTechnician.Name = "labelFieldTechnician";
            // 
            // dateTimePickerEndDate
            // 
            resources.ApplyResources(this.dateTimePickerEndDate, "dateTimePickerEndDate");
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            // 
            // dateTimePickerStartDate
            // 
            resources.ApplyResources(this.dateTimePickerStartDate, "dateTimePickerStartDate");
            this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            // 
            // textBoxFieldTech
            // 
            resources.ApplyResources(this.textBoxFieldTech, "textBoxFieldTech");
            this.textBoxFieldTech.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxFieldTech.Name = "textBoxFieldTech";
            this.textBoxFieldTech.ReadOnly = true;
            // 
            // textBoxPrimaryLab
            // 
            resources.ApplyResources(this.textBoxPrimaryLab, "textBoxPrimaryLab");
            this.textBoxPrimaryLab.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxPrimaryLab.Name = "textBoxPrimaryLab";
            this.textBoxPrimaryLab.ReadOnly = true;
            // 
            // textBoxPlanApprover
            // 
            resources.ApplyResources(this.textBoxPlanApprover, "textBoxPlanApprover");
            this.textBoxPlanApprover.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxPlanApprover.Name = "textBoxPlanApprover";
            this.textBoxPlanApprover.ReadOnly = true;
            // 
            // textBoxComments
            // 
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxComments.Name = "textBoxComments";
            this.textBoxComments.ReadOnly = true;
            // 
            // labelPlanAlreadyClosed
            // 
            resources.ApplyResources(this.labelPlanAlreadyClosed, "labelPlanAlreadyClosed");
            this.labelPlanAlreadyClosed.ForeColor = System.Drawing.Color.Red;
            this.labelPlanAlreadyClosed.Name = "labelPlanAlreadyClosed";
            // 
            // PlanClosure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPlanAlreadyClosed);
            this.Controls.Add(this.textBoxComments);
            this.Controls.Add(this.textBoxPlanApprover);
            this.Controls.Add(this.textBoxPrimaryLab);
            this.Controls.Add(this.textBoxFieldTech);
            this.Controls.Add(this.labelPlanApprover);
            this.Controls.Add(this.labelStartDate);
            this.Controls.Add(this.labelPrimaryLab);
            this.Controls.Add(this.labelEndDate);
            this.Controls.Add(this.labelComments);
            this.Controls.Add(this.labelFieldTechnician);
            this.Controls.Add(this.dateTimePickerEndDate);
            this.Controls.Add(this.dateTimePickerStartDate);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.labelPlanName);
            this.Controls.Add(this.textBoxName);
            this.Name = "PlanClosure";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelPlanName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.Label labelPlanApprover;
        private System.Windows.Forms.Label labelStartDate;
        private System.Windows.Forms.Label labelPrimaryLab;
        private System.Windows.Forms.Label labelEndDate;
        private System.Windows.Forms.Label labelComments;
        private System.Windows.Forms.Label labelFieldTechnician;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.TextBox textBoxFieldTech;
        private System.Windows.Forms.TextBox textBoxPrimaryLab;
        private System.Windows.Forms.TextBox textBoxPlanApprover;
        private System.Windows.Forms.TextBox textBoxComments;
        private System.Windows.Forms.Label labelPlanAlreadyClosed;
    }
}
