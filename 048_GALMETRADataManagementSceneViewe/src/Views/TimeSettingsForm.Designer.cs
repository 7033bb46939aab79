namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class TimeSettingsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSettingsForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.dialogButtonStripManager = new GALMETRA.Common.Controls.DialogButtonStripManager(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageTime = new System.Windows.Forms.TabPage();
            this.numericUpDownIntervals = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageLabel = new System.Windows.Forms.TabPage();
            this.numericUpDownThickness = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.panelOutlineColor = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.panelBackgroundColor = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDownY = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.panelTextColor = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownX = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownTextSize = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxVisible = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabPageTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntervals)).BeginInit();
            this.tabPageLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTextSize)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // dialogButtonStripManager
            // 
            this.dialogButtonStripManager.ButtonPanel = this.flowLayoutPanel1;
            this.dialogButtonStripManager.UseAcceptButton = false;
            this.dialogButtonStripManager.UseCancelButton = false;
            this.dialogButtonStripManager.OkClicked += new System.EventHandler(this.dialogButtonStripManager_OkClicked);
            this.dialogButtonStripManager.CancelClicked += new System.EventHandler(this.dialogButtonStripManager_CancelClicked);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageTime);
            this.tabControl.Controls.Add(this.tabPageLabel);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageTime
            // 
            this.tabPageTime.Controls.Add(this.numericUpDownIntervals);
            this.tabPageTime.Controls.Add(this.label3);
            this.tabPageTime.Controls.Add(this.dateTimePickerEnd);
            this.tabPageTime.Controls.Add(this.label2);
            this.tabPageTime.Controls.Add(this.dateTimePickerStart);
            this.tabPageTime.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPageTime, "tabPageTime");
            this.tabPageTime.Name = "tabPageTime";
            this.tabPageTime.UseVisualStyleBackColor = true;
            // 
            // numericUpDownIntervals
            // 
            resources.ApplyResources(this.numericUpDownIntervals, "numericUpDownIntervals");
            this.numericUpDownIntervals.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericUpDownIntervals.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownIntervals.Name = "numericUpDownIntervals";
            this.numericUpDownIntervals.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dateTimePickerEnd
            // 
            resources.ApplyResources(this.dateTimePickerEnd, "dateTimePickerEnd");
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dateTimePickerStart
            // 
            resources.ApplyResources(this.dateTimePickerStart, "dateTimePickerStart");
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPageLabel
            // 
            this.tabPageLabel.Controls.Add(this.numericUpDownThickness);
            this.tabPageLabel.Controls.Add(this.label10);
            this.tabPageLabel.Controls.Add(this.panelOutlineColor);
            this.tabPageLabel.Controls.Add(this.label9);
            this.tabPageLabel.Controls.Add(this.panelBackgroundColor);
            this.tabPageLabel.Controls.Add(this.label8);
            this.tabPageLabel.Controls.Add(this.numericUpDownY);
            this.tabPageLabel.Controls.Add(this.label7);
            this.tabPageLabel.Controls.Add(this.panelTextColor);
            this.tabPageLabel.Controls.Add(this.label6);
            this.tabPageLabel.Controls.Add(this.numericUpDownX);
            this.tabPageLabel.Controls.Add(this.label5);
            this.tabPageLabel.Controls.Add(this.numericUpDownTextSize);
            this.tabPageLabel.Controls.Add(this.label4);
            this.tabPageLabel.Controls.Add(this.checkBoxVisible);
            resources.ApplyResources(this.tabPageLabel, "tabPageLabel");
            this.tabPageLabel.Name = "tabPageLabel";
            this.tabPageLabel.UseVisualStyleBackColor = true;
            // 
            // numericUpDownThickness
            // 
            resources.ApplyResources(this.numericUpDownThickness, "numericUpDownThickness");
            this.numericUpDownThickness.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericUpDownThickness.Name = "numericUpDownThickness";
            this.numericUpDownThickness.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // panelOutlineColor
            // 
            this.panelOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelOutlineColor, "panelOutlineColor");
            this.panelOutlineColor.Name = "panelOutlineColor";
            this.panelOutlineColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelOutlineColor_MouseClick);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panelBackgroundColor
            // 
            this.panelBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelBackgroundColor, "panelBackgroundColor");
            this.panelBackgroundColor.Name = "panelBackgroundColor";
            this.panelBackgroundColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelBackgroundColor_MouseClick);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // numericUpDownY
            // 
            resources.ApplyResources(this.numericUpDownY, "numericUpDownY");
            this.numericUpDownY.Name = "numericUpDownY";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panelTextColor
            // 
            this.panelTextColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelTextColor, "panelTextColor");
            this.panelTextColor.Name = "panelTextColor";
            this.panelTextColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelTextColor_MouseClick);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numericUpDownX
            // 
            resources.ApplyResources(this.numericUpDownX, "numericUpDownX");
            this.numericUpDownX.Name = "numericUpDownX";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // numericUpDownTextSize
            // 
            resources.ApplyResources(this.numericUpDownTextSize, "numericUpDownTextSize");
            this.numericUpDownTextSize.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericUpDownTextSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownTextSize.Name = "numericUpDownTextSize";
            this.numericUpDownTextSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxVisible
            // 
            resources.ApplyResources(this.checkBoxVisible, "checkBoxVisible");
            this.checkBoxVisible.Name = "checkBoxVisible";
            this.checkBoxVisible.UseVisualStyleBackColor = true;
            // 
            // TimeSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TimeSettingsForm";
            this.ShowIcon = false;
            this.tabControl.ResumeLayout(false);
            this.tabPageTime.ResumeLayout(false);
            this.tabPageTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntervals)).EndInit();
            this.tabPageLabel.ResumeLayout(false);
            this.tabPageLabel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTextSize)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private GALMETRA.Common.Controls.DialogButtonStripManager dialogButtonStripManager;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageTime;
        private System.Windows.Forms.TabPage tabPageLabel;
        private System.Windows.Forms.NumericUpDown numericUpDownIntervals;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePickerStart;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownThickness;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panelOutlineColor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panelBackgroundColor;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numericUpDownY;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelTextColor;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDownX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownTextSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxVisible;
    }
}
