namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class PlanClosureConfirm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanClosureConfirm));
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.checkBoxAcknowledgement = new System.Windows.Forms.CheckBox();
            this.textBoxPlanClosedBy = new System.Windows.Forms.TextBox();
            this.labelPlanClosedBy = new System.Windows.Forms.Label();
            this.buttonRescheduleSample = new System.Windows.Forms.Button();
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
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
            // checkBoxAcknowledgement
            // 
            resources.ApplyResources(this.checkBoxAcknowledgement, "checkBoxAcknowledgement");
            this.checkBoxAcknowledgement.Name = "checkBoxAcknowledgement";
            this.checkBoxAcknowledgement.UseVisualStyleBackColor = true;
            // 
            // textBoxPlanClosedBy
            // 
            resources.ApplyResources(this.textBoxPlanClosedBy, "textBoxPlanClosedBy");
            this.textBoxPlanClosedBy.Name = "textBoxPlanClosedBy";
            // 
            // labelPlanClosedBy
            // 
            resources.ApplyResources(this.labelPlanClosedBy, "labelPlanClosedBy");
            this.labelPlanClosedBy.Name = "labelPlanClosedBy";
            // 
            // buttonRescheduleSample
            // 
            resources.ApplyResources(this.buttonRescheduleSample, "buttonRescheduleSample");
            this.buttonRescheduleSample.Name = "buttonRescheduleSample";
            this.buttonRescheduleSample.UseVisualStyleBackColor = true;
            this.buttonRescheduleSample.Click += new System.EventHandler(this.buttonReschedule_Click);
            // 
            // textBoxComments
            // 
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.Name = "textBoxComments";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PlanClosureConfirm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxComments);
            this.Controls.Add(this.buttonRescheduleSample);
            this.Controls.Add(this.labelPlanClosedBy);
            this.Controls.Add(this.textBoxPlanClosedBy);
            this.Controls.Add(this.checkBoxAcknowledgement);
            this.Controls.Add(this.panelTop);
            this.Name = "PlanClosureConfirm";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.CheckBox checkBoxAcknowledgement;
        private System.Windows.Forms.TextBox textBoxPlanClosedBy;
        private System.Windows.Forms.Label labelPlanClosedBy;
        private System.Windows.Forms.Button buttonRescheduleSample;
        private System.Windows.Forms.TextBox textBoxComments;
        private System.Windows.Forms.Label label1;
    }
}
