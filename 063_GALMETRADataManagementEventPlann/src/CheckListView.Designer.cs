namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class CheckListView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckListView));
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelStep = new System.Windows.Forms.Label();
            this.richTextBoxCheckList = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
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
            // richTextBoxCheckList
            // 
            resources.ApplyResources(this.richTextBoxCheckList, "richTextBoxCheckList");
            this.richTextBoxCheckList.Name = "richTextBoxCheckList";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CheckListView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBoxCheckList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelTop);
            this.Name = "CheckListView";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelStep;
        private System.Windows.Forms.RichTextBox richTextBoxCheckList;
        private System.Windows.Forms.Label label1;
    }
}
