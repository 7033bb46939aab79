namespace GALMETRA.DataManagement.PlotModule.Plots
{
    partial class PiperSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PiperSettingsControl));
            this.upDownUpperLimit = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.upDownLowerLimit = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonParameter = new System.Windows.Forms.Button();
            this.checkBoxProportional = new System.Windows.Forms.CheckBox();
            this.labelParameter = new System.Windows.Forms.Label();
            this.upDownMinSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.upDownMaxSize = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelControls = new System.Windows.Forms.Panel();
            this.checkBoxAutoRange = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.upDownUpperLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLowerLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMinSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMaxSize)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // upDownUpperLimit
            // 
            resources.ApplyResources(this.upDownUpperLimit, "upDownUpperLimit");
            this.upDownUpperLimit.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.upDownUpperLimit.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownUpperLimit.Name = "upDownUpperLimit";
            this.upDownUpperLimit.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownUpperLimit.ValueChanged += new System.EventHandler(this.UpDownUpperLimit_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // upDownLowerLimit
            // 
            resources.ApplyResources(this.upDownLowerLimit, "upDownLowerLimit");
            this.upDownLowerLimit.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.upDownLowerLimit.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownLowerLimit.Name = "upDownLowerLimit";
            this.upDownLowerLimit.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownLowerLimit.ValueChanged += new System.EventHandler(this.UpDownLowerLimit_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonParameter
            // 
            resources.ApplyResources(this.buttonParameter, "buttonParameter");
            this.buttonParameter.Name = "buttonParameter";
            this.buttonParameter.UseVisualStyleBackColor = true;
            this.buttonParameter.Click += new System.EventHandler(this.ButtonParameter_Click);
            // 
            // checkBoxProportional
            // 
            resources.ApplyResources(this.checkBoxProportional, "checkBoxProportional");
            this.checkBoxProportional.Name = "checkBoxProportional";
            this.checkBoxProportional.UseVisualStyleBackColor = true;
            this.checkBoxProportional.CheckedChanged += new System.EventHandler(this.CheckBoxProportional_CheckedChanged);
            // 
            // labelParameter
            // 
            resources.ApplyResources(this.labelParameter, "labelParameter");
            this.labelParameter.Name = "labelParameter";
            // 
            // upDownMinSize
            // 
            resources.ApplyResources(this.upDownMinSize, "upDownMinSize");
            this.upDownMinSize.Maximum = new decimal(new int[] { 29, 0, 0, 0 });
            this.upDownMinSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownMinSize.Name = "upDownMinSize";
            this.upDownMinSize.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.upDownMinSize.ValueChanged += new System.EventHandler(this.UpDownMinSize_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownMaxSize
            // 
            resources.ApplyResources(this.upDownMaxSize, "upDownMaxSize");
            this.upDownMaxSize.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.upDownMaxSize.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.upDownMaxSize.Name = "upDownMaxSize";
            this.upDownMaxSize.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.upDownMaxSize.ValueChanged += new System.EventHandler(this.UpDownMaxSize_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxProportional);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.checkBoxAutoRange);
            this.panelControls.Controls.Add(this.buttonParameter);
            this.panelControls.Controls.Add(this.label3);
            this.panelControls.Controls.Add(this.upDownMinSize);
            this.panelControls.Controls.Add(this.upDownUpperLimit);
            this.panelControls.Controls.Add(this.label1);
            this.panelControls.Controls.Add(this.label2);
            this.panelControls.Controls.Add(this.upDownMaxSize);
            this.panelControls.Controls.Add(this.upDownLowerLimit);
            this.panelControls.Controls.Add(this.label4);
            this.panelControls.Controls.Add(this.labelParameter);
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // checkBoxAutoRange
            // 
            resources.ApplyResources(this.checkBoxAutoRange, "checkBoxAutoRange");
            this.checkBoxAutoRange.Name = "checkBoxAutoRange";
            this.checkBoxAutoRange.UseVisualStyleBackColor = true;
            this.checkBoxAutoRange.CheckedChanged += new System.EventHandler(this.CheckBoxAutoRange_CheckedChanged);
            // 
            // PiperSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.panel1);
            this.Name = "PiperSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownUpperLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLowerLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMinSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownMaxSize)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NumericUpDown upDownUpperLimit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown upDownLowerLimit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonParameter;
        private System.Windows.Forms.CheckBox checkBoxProportional;
        private System.Windows.Forms.Label labelParameter;
        private System.Windows.Forms.NumericUpDown upDownMinSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownMaxSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.CheckBox checkBoxAutoRange;
    }
}
