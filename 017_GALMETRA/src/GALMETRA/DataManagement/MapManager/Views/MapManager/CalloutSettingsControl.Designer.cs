namespace GALMETRA.DataManagement.MapManager.Views.MapManager
{
    partial class CalloutSettingsControl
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
            this.radioButtonMap = new System.Windows.Forms.RadioButton();
            this.radioButtonScreen = new System.Windows.Forms.RadioButton();
            this.buttonOffset = new System.Windows.Forms.Button();
            this.labelXOffset = new System.Windows.Forms.Label();
            this.labelYOffset = new System.Windows.Forms.Label();
            this.upDownXOffset = new System.Windows.Forms.NumericUpDown();
            this.upDownYOffset = new System.Windows.Forms.NumericUpDown();
            this.comboBoxLeaderStyle = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.upDownLeaderWidth = new System.Windows.Forms.NumericUpDown();
            this.panelLeaderColor = new System.Windows.Forms.Panel();
            this.checkBoxShowLeader = new System.Windows.Forms.CheckBox();
            this.panelOffset = new System.Windows.Forms.Panel();
            this.panelLeader = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.upDownXOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownYOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeaderWidth)).BeginInit();
            this.panelOffset.SuspendLayout();
            this.panelLeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonMap
            // 
            this.radioButtonMap.AutoSize = true;
            this.radioButtonMap.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonMap.Location = new System.Drawing.Point(0, 75);
            this.radioButtonMap.Name = "radioButtonMap";
            this.radioButtonMap.Padding = new System.Windows.Forms.Padding(5);
            this.radioButtonMap.Size = new System.Drawing.Size(283, 27);
            this.radioButtonMap.TabIndex = 0;
            this.radioButtonMap.TabStop = true;
            this.radioButtonMap.Text = "Map layer";
            this.radioButtonMap.UseVisualStyleBackColor = true;
            // 
            // radioButtonScreen
            // 
            this.radioButtonScreen.AutoSize = true;
            this.radioButtonScreen.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonScreen.Location = new System.Drawing.Point(0, 0);
            this.radioButtonScreen.Name = "radioButtonScreen";
            this.radioButtonScreen.Padding = new System.Windows.Forms.Padding(5);
            this.radioButtonScreen.Size = new System.Drawing.Size(283, 27);
            this.radioButtonScreen.TabIndex = 1;
            this.radioButtonScreen.TabStop = true;
            this.radioButtonScreen.Text = "Screen layer";
            this.radioButtonScreen.UseVisualStyleBackColor = true;
            this.radioButtonScreen.CheckedChanged += new System.EventHandler(this.RadioButtonScreen_CheckedChanged);
            // 
            // buttonOffset
            // 
            this.buttonOffset.Location = new System.Drawing.Point(23, 132);
            this.buttonOffset.Name = "buttonOffset";
            this.buttonOffset.Size = new System.Drawing.Size(89, 23);
            this.buttonOffset.TabIndex = 49;
            this.buttonOffset.Text = "Reset offsets";
            this.buttonOffset.UseVisualStyleBackColor = true;
            // 
            // labelXOffset
            // 
            this.labelXOffset.AutoSize = true;
            this.labelXOffset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelXOffset.Location = new System.Drawing.Point(23, 5);
            this.labelXOffset.Name = "labelXOffset";
            this.labelXOffset.Size = new System.Drawing.Size(43, 13);
            this.labelXOffset.TabIndex = 44;
            this.labelXOffset.Text = "X offset";
            // 
            // labelYOffset
            // 
            this.labelYOffset.AutoSize = true;
            this.labelYOffset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelYOffset.Location = new System.Drawing.Point(126, 5);
            this.labelYOffset.Name = "labelYOffset";
            this.labelYOffset.Size = new System.Drawing.Size(43, 13);
            this.labelYOffset.TabIndex = 45;
            this.labelYOffset.Text = "Y offset";
            // 
            // upDownXOffset
            // 
            this.upDownXOffset.Location = new System.Drawing.Point(23, 21);
            this.upDownXOffset.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.upDownXOffset.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.upDownXOffset.Name = "upDownXOffset";
            this.upDownXOffset.Size = new System.Drawing.Size(89, 20);
            this.upDownXOffset.TabIndex = 46;
            // 
            // upDownYOffset
            // 
            this.upDownYOffset.Location = new System.Drawing.Point(126, 21);
            this.upDownYOffset.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.upDownYOffset.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.upDownYOffset.Name = "upDownYOffset";
            this.upDownYOffset.Size = new System.Drawing.Size(89, 20);
            this.upDownYOffset.TabIndex = 47;
            // 
            // comboBoxLeaderStyle
            // 
            this.comboBoxLeaderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLeaderStyle.FormattingEnabled = true;
            this.comboBoxLeaderStyle.Location = new System.Drawing.Point(23, 105);
            this.comboBoxLeaderStyle.Name = "comboBoxLeaderStyle";
            this.comboBoxLeaderStyle.Size = new System.Drawing.Size(146, 21);
            this.comboBoxLeaderStyle.TabIndex = 43;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(23, 89);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(51, 13);
            this.label14.TabIndex = 42;
            this.label14.Text = "Line style";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(23, 35);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 13);
            this.label9.TabIndex = 39;
            this.label9.Text = "Color";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(109, 35);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(35, 13);
            this.label13.TabIndex = 41;
            this.label13.Text = "Width";
            // 
            // upDownLeaderWidth
            // 
            this.upDownLeaderWidth.Location = new System.Drawing.Point(112, 51);
            this.upDownLeaderWidth.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.upDownLeaderWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownLeaderWidth.Name = "upDownLeaderWidth";
            this.upDownLeaderWidth.Size = new System.Drawing.Size(60, 20);
            this.upDownLeaderWidth.TabIndex = 40;
            this.upDownLeaderWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // panelLeaderColor
            // 
            this.panelLeaderColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeaderColor.Location = new System.Drawing.Point(26, 51);
            this.panelLeaderColor.Name = "panelLeaderColor";
            this.panelLeaderColor.Size = new System.Drawing.Size(60, 30);
            this.panelLeaderColor.TabIndex = 38;
            this.panelLeaderColor.Click += new System.EventHandler(this.PanelLeaderColor_Click);
            // 
            // checkBoxShowLeader
            // 
            this.checkBoxShowLeader.AutoSize = true;
            this.checkBoxShowLeader.Location = new System.Drawing.Point(23, 6);
            this.checkBoxShowLeader.Name = "checkBoxLeader";
            this.checkBoxShowLeader.Size = new System.Drawing.Size(85, 17);
            this.checkBoxShowLeader.TabIndex = 37;
            this.checkBoxShowLeader.Text = "Show leader";
            this.checkBoxShowLeader.UseVisualStyleBackColor = true;
            // 
            // panelOffset
            // 
            this.panelOffset.Controls.Add(this.upDownXOffset);
            this.panelOffset.Controls.Add(this.upDownYOffset);
            this.panelOffset.Controls.Add(this.labelYOffset);
            this.panelOffset.Controls.Add(this.labelXOffset);
            this.panelOffset.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelOffset.Location = new System.Drawing.Point(0, 27);
            this.panelOffset.Name = "panelOffset";
            this.panelOffset.Size = new System.Drawing.Size(283, 48);
            this.panelOffset.TabIndex = 50;
            // 
            // panelLeader
            // 
            this.panelLeader.Controls.Add(this.checkBoxShowLeader);
            this.panelLeader.Controls.Add(this.panelLeaderColor);
            this.panelLeader.Controls.Add(this.buttonOffset);
            this.panelLeader.Controls.Add(this.upDownLeaderWidth);
            this.panelLeader.Controls.Add(this.comboBoxLeaderStyle);
            this.panelLeader.Controls.Add(this.label13);
            this.panelLeader.Controls.Add(this.label14);
            this.panelLeader.Controls.Add(this.label9);
            this.panelLeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeader.Location = new System.Drawing.Point(0, 102);
            this.panelLeader.Name = "panelLeader";
            this.panelLeader.Size = new System.Drawing.Size(283, 161);
            this.panelLeader.TabIndex = 51;
            // 
            // CalloutSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLeader);
            this.Controls.Add(this.radioButtonMap);
            this.Controls.Add(this.panelOffset);
            this.Controls.Add(this.radioButtonScreen);
            this.Name = "CalloutSettingsControl";
            this.Size = new System.Drawing.Size(283, 374);
            ((System.ComponentModel.ISupportInitialize)(this.upDownXOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownYOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeaderWidth)).EndInit();
            this.panelOffset.ResumeLayout(false);
            this.panelOffset.PerformLayout();
            this.panelLeader.ResumeLayout(false);
            this.panelLeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonMap;
        private System.Windows.Forms.RadioButton radioButtonScreen;
        private System.Windows.Forms.Button buttonOffset;
        private System.Windows.Forms.Label labelXOffset;
        private System.Windows.Forms.Label labelYOffset;
        private System.Windows.Forms.NumericUpDown upDownXOffset;
        private System.Windows.Forms.NumericUpDown upDownYOffset;
        private System.Windows.Forms.ComboBox comboBoxLeaderStyle;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown upDownLeaderWidth;
        private System.Windows.Forms.Panel panelLeaderColor;
        private System.Windows.Forms.CheckBox checkBoxShowLeader;
        private System.Windows.Forms.Panel panelOffset;
        private System.Windows.Forms.Panel panelLeader;
    }
}
