namespace GALMETRA.DataManagement.PlotModule.Plots
{
    partial class HistogramSettingsControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistogramSettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.upDownWidth = new System.Windows.Forms.NumericUpDown();
            this.buttonBarColor = new System.Windows.Forms.Button();
            this.panelBarColor = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonPercent = new System.Windows.Forms.RadioButton();
            this.radioButtonCount = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonOutlineColor = new System.Windows.Forms.Button();
            this.panelOutlineColor = new System.Windows.Forms.Panel();
            this.checkBoxShowOutline = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.upDownLineThickness = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLineThickness)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownWidth
            // 
            resources.ApplyResources(this.upDownWidth, "upDownWidth");
            this.upDownWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownWidth.Name = "upDownWidth";
            this.upDownWidth.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // buttonBarColor
            // 
            resources.ApplyResources(this.buttonBarColor, "buttonBarColor");
            this.buttonBarColor.Name = "buttonBarColor";
            this.buttonBarColor.UseVisualStyleBackColor = true;
            this.buttonBarColor.Click += new System.EventHandler(this.ButtonBarColor_Click);
            // 
            // panelBarColor
            // 
            this.panelBarColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelBarColor, "panelBarColor");
            this.panelBarColor.Name = "panelBarColor";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioButtonPercent
            // 
            resources.ApplyResources(this.radioButtonPercent, "radioButtonPercent");
            this.radioButtonPercent.Name = "radioButtonPercent";
            this.radioButtonPercent.TabStop = true;
            this.radioButtonPercent.UseVisualStyleBackColor = true;
            // 
            // radioButtonCount
            // 
            resources.ApplyResources(this.radioButtonCount, "radioButtonCount");
            this.radioButtonCount.Name = "radioButtonCount";
            this.radioButtonCount.TabStop = true;
            this.radioButtonCount.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonOutlineColor
            // 
            resources.ApplyResources(this.buttonOutlineColor, "buttonOutlineColor");
            this.buttonOutlineColor.Name = "buttonOutlineColor";
            this.buttonOutlineColor.UseVisualStyleBackColor = true;
            this.buttonOutlineColor.Click += new System.EventHandler(this.ButtonOutlineColor_Click);
            // 
            // panelOutlineColor
            // 
            this.panelOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelOutlineColor, "panelOutlineColor");
            this.panelOutlineColor.Name = "panelOutlineColor";
            // 
            // checkBoxShowOutline
            // 
            resources.ApplyResources(this.checkBoxShowOutline, "checkBoxShowOutline");
            this.checkBoxShowOutline.Name = "checkBoxShowOutline";
            this.checkBoxShowOutline.UseVisualStyleBackColor = true;
            this.checkBoxShowOutline.CheckedChanged += new System.EventHandler(this.CheckBoxShowOutline_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // upDownLineThickness
            // 
            resources.ApplyResources(this.upDownLineThickness, "upDownLineThickness");
            this.upDownLineThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownLineThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownLineThickness.Name = "upDownLineThickness";
            this.upDownLineThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // HistogramSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.upDownLineThickness);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxShowOutline);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonOutlineColor);
            this.Controls.Add(this.panelOutlineColor);
            this.Controls.Add(this.radioButtonCount);
            this.Controls.Add(this.radioButtonPercent);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonBarColor);
            this.Controls.Add(this.panelBarColor);
            this.Controls.Add(this.upDownWidth);
            this.Controls.Add(this.label1);
            this.Name = "HistogramSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLineThickness)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownWidth;
        private System.Windows.Forms.Button buttonBarColor;
        private System.Windows.Forms.Panel panelBarColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButtonPercent;
        private System.Windows.Forms.RadioButton radioButtonCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonOutlineColor;
        private System.Windows.Forms.Panel panelOutlineColor;
        private System.Windows.Forms.CheckBox checkBoxShowOutline;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown upDownLineThickness;
    }
}
