namespace GALMETRA.DataManagement.SampleModule.Views
{
    partial class ProgramModelingSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramModelingSettings));
            this.panelField = new System.Windows.Forms.Panel();
            this.buttonWebsite = new System.Windows.Forms.Button();
            this.buttonPHREEQCI = new System.Windows.Forms.Button();
            this.textBoxPHREEQCIPath = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonPHREEQC = new System.Windows.Forms.Button();
            this.textBoxPHREEQCPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelField.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelField
            // 
            this.panelField.Controls.Add(this.buttonWebsite);
            this.panelField.Controls.Add(this.buttonPHREEQCI);
            this.panelField.Controls.Add(this.textBoxPHREEQCIPath);
            this.panelField.Controls.Add(this.label3);
            this.panelField.Controls.Add(this.buttonPHREEQC);
            this.panelField.Controls.Add(this.textBoxPHREEQCPath);
            this.panelField.Controls.Add(this.label2);
            resources.ApplyResources(this.panelField, "panelField");
            this.panelField.Name = "panelField";
            // 
            // buttonWebsite
            // 
            resources.ApplyResources(this.buttonWebsite, "buttonWebsite");
            this.buttonWebsite.Name = "buttonWebsite";
            this.buttonWebsite.UseVisualStyleBackColor = true;
            this.buttonWebsite.Click += new System.EventHandler(this.ButtonWebsite_Click);
            // 
            // buttonPHREEQCI
            // 
            resources.ApplyResources(this.buttonPHREEQCI, "buttonPHREEQCI");
            this.buttonPHREEQCI.Name = "buttonPHREEQCI";
            this.buttonPHREEQCI.UseVisualStyleBackColor = true;
            this.buttonPHREEQCI.Click += new System.EventHandler(this.ButtonPHREEQCI_Click);
            // 
            // textBoxPHREEQCIPath
            // 
            resources.ApplyResources(this.textBoxPHREEQCIPath, "textBoxPHREEQCIPath");
            this.textBoxPHREEQCIPath.Name = "textBoxPHREEQCIPath";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonPHREEQC
            // 
            resources.ApplyResources(this.buttonPHREEQC, "buttonPHREEQC");
            this.buttonPHREEQC.Name = "buttonPHREEQC";
            this.buttonPHREEQC.UseVisualStyleBackColor = true;
            this.buttonPHREEQC.Click += new System.EventHandler(this.ButtonPHREEQC_Click);
            // 
            // textBoxPHREEQCPath
            // 
            resources.ApplyResources(this.textBoxPHREEQCPath, "textBoxPHREEQCPath");
            this.textBoxPHREEQCPath.Name = "textBoxPHREEQCPath";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ProgramModelingSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelField);
            this.Name = "ProgramModelingSettings";
            this.Load += new System.EventHandler(this.ModelingSettings_Load);
            this.panelField.ResumeLayout(false);
            this.panelField.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelField;
        private System.Windows.Forms.Button buttonPHREEQCI;
        private System.Windows.Forms.TextBox textBoxPHREEQCIPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonPHREEQC;
        private System.Windows.Forms.TextBox textBoxPHREEQCPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonWebsite;
    }
}
