namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class SceneViewerSettingsControl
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

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonUseMsDriver = new System.Windows.Forms.RadioButton();
            this.radioButtonUseHardDriver = new System.Windows.Forms.RadioButton();
            this.groupBoxVirtualGrid = new System.Windows.Forms.GroupBox();
            this.numericUpDownQuality = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxUseVirtualGrid = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBoxVirtualGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonUseMsDriver);
            this.groupBox1.Controls.Add(this.radioButtonUseHardDriver);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(232, 86);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "OpenGL Driver";
            // 
            // radioButtonUseMsDriver
            // 
            this.radioButtonUseMsDriver.AutoSize = true;
            this.radioButtonUseMsDriver.Location = new System.Drawing.Point(23, 51);
            this.radioButtonUseMsDriver.Name = "radioButtonUseMsDriver";
            this.radioButtonUseMsDriver.Size = new System.Drawing.Size(94, 17);
            this.radioButtonUseMsDriver.TabIndex = 1;
            this.radioButtonUseMsDriver.Text = "Use MS Driver";
            this.radioButtonUseMsDriver.UseVisualStyleBackColor = true;
            // 
            // radioButtonUseHardDriver
            // 
            this.radioButtonUseHardDriver.AutoSize = true;
            this.radioButtonUseHardDriver.Checked = true;
            this.radioButtonUseHardDriver.Location = new System.Drawing.Point(23, 28);
            this.radioButtonUseHardDriver.Name = "radioButtonUseHardDriver";
            this.radioButtonUseHardDriver.Size = new System.Drawing.Size(147, 17);
            this.radioButtonUseHardDriver.TabIndex = 0;
            this.radioButtonUseHardDriver.TabStop = true;
            this.radioButtonUseHardDriver.Text = "Use hardware accelerator";
            this.radioButtonUseHardDriver.UseVisualStyleBackColor = true;
            // 
            // groupBoxVirtualGrid
            // 
            this.groupBoxVirtualGrid.Controls.Add(this.numericUpDownQuality);
            this.groupBoxVirtualGrid.Controls.Add(this.label1);
            this.groupBoxVirtualGrid.Controls.Add(this.checkBoxUseVirtualGrid);
            this.groupBoxVirtualGrid.Location = new System.Drawing.Point(13, 105);
            this.groupBoxVirtualGrid.Name = "groupBoxVirtualGrid";
            this.groupBoxVirtualGrid.Size = new System.Drawing.Size(232, 98);
            this.groupBoxVirtualGrid.TabIndex = 2;
            this.groupBoxVirtualGrid.TabStop = false;
            this.groupBoxVirtualGrid.Text = "Virtual grid options";
            // 
            // numericUpDownQuality
            // 
            this.numericUpDownQuality.Location = new System.Drawing.Point(23, 65);
            this.numericUpDownQuality.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numericUpDownQuality.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownQuality.Name = "numericUpDownQuality";
            this.numericUpDownQuality.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownQuality.TabIndex = 2;
            this.numericUpDownQuality.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Quality";
            // 
            // checkBoxUseVirtualGrid
            // 
            this.checkBoxUseVirtualGrid.AutoSize = true;
            this.checkBoxUseVirtualGrid.Location = new System.Drawing.Point(23, 29);
            this.checkBoxUseVirtualGrid.Name = "checkBoxUseVirtualGrid";
            this.checkBoxUseVirtualGrid.Size = new System.Drawing.Size(96, 17);
            this.checkBoxUseVirtualGrid.TabIndex = 0;
            this.checkBoxUseVirtualGrid.Text = "Use virtual grid";
            this.checkBoxUseVirtualGrid.UseVisualStyleBackColor = true;
            // 
            // SceneViewerSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxVirtualGrid);
            this.Controls.Add(this.groupBox1);
            this.Name = "SceneViewerSettingsControl";
            this.Size = new System.Drawing.Size(568, 278);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxVirtualGrid.ResumeLayout(false);
            this.groupBoxVirtualGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownQuality)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonUseMsDriver;
        private System.Windows.Forms.RadioButton radioButtonUseHardDriver;
        private System.Windows.Forms.GroupBox groupBoxVirtualGrid;
        private System.Windows.Forms.NumericUpDown numericUpDownQuality;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxUseVirtualGrid;
    }
}
