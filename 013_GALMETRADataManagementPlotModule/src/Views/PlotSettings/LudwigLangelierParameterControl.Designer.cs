namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class LudwigLangelierParameterControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LudwigLangelierParameterControl));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxCation = new System.Windows.Forms.TextBox();
            this.buttonCation = new System.Windows.Forms.Button();
            this.buttonAnion = new System.Windows.Forms.Button();
            this.textBoxAnion = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonForceBalance = new System.Windows.Forms.RadioButton();
            this.radioButtonNoBalance = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxCation
            // 
            resources.ApplyResources(this.textBoxCation, "textBoxCation");
            this.textBoxCation.Name = "textBoxCation";
            // 
            // buttonCation
            // 
            resources.ApplyResources(this.buttonCation, "buttonCation");
            this.buttonCation.Name = "buttonCation";
            this.buttonCation.UseVisualStyleBackColor = true;
            this.buttonCation.Click += new System.EventHandler(this.ButtonCation_Click);
            // 
            // buttonAnion
            // 
            resources.ApplyResources(this.buttonAnion, "buttonAnion");
            this.buttonAnion.Name = "buttonAnion";
            this.buttonAnion.UseVisualStyleBackColor = true;
            this.buttonAnion.Click += new System.EventHandler(this.ButtonAnion_Click);
            // 
            // textBoxAnion
            // 
            resources.ApplyResources(this.textBoxAnion, "textBoxAnion");
            this.textBoxAnion.Name = "textBoxAnion";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioButtonForceBalance
            // 
            resources.ApplyResources(this.radioButtonForceBalance, "radioButtonForceBalance");
            this.radioButtonForceBalance.Checked = true;
            this.radioButtonForceBalance.Name = "radioButtonForceBalance";
            this.radioButtonForceBalance.TabStop = true;
            this.radioButtonForceBalance.UseVisualStyleBackColor = true;
            // 
            // radioButtonNoBalance
            // 
            resources.ApplyResources(this.radioButtonNoBalance, "radioButtonNoBalance");
            this.radioButtonNoBalance.Name = "radioButtonNoBalance";
            this.radioButtonNoBalance.UseVisualStyleBackColor = true;
            // 
            // LudwigLangelierParameterControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonNoBalance);
            this.Controls.Add(this.radioButtonForceBalance);
            this.Controls.Add(this.buttonAnion);
            this.Controls.Add(this.textBoxAnion);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonCation);
            this.Controls.Add(this.textBoxCation);
            this.Controls.Add(this.label1);
            this.Name = "LudwigLangelierParameterControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxCation;
        private System.Windows.Forms.Button buttonCation;
        private System.Windows.Forms.Button buttonAnion;
        private System.Windows.Forms.TextBox textBoxAnion;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonForceBalance;
        private System.Windows.Forms.RadioButton radioButtonNoBalance;
    }
}
