namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class AddPlumeColorMap
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton radioButtonNorthSouth;
        private System.Windows.Forms.RadioButton radioButtonEastWest;
        private System.Windows.Forms.RadioButton radioButtonHorizontal;
        private System.Windows.Forms.RadioButton radioButtonCrossSection;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private GALMETRA.Common.Controls.DialogButtonStripManager dialogButtonStripManager1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownX1;
        private System.Windows.Forms.NumericUpDown numericUpDownX2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownY1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownY2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownZ;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListBox listBoxCrossSections;
        private System.Windows.Forms.CheckBox checkBoxSyncX;
        private System.Windows.Forms.CheckBox checkBoxSyncY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Panel panelNorthSouth;
        private System.Windows.Forms.Panel panelEastWest;
        private System.Windows.Forms.Panel panelHorizontal;
        private System.Windows.Forms.TrackBar trackBarX2;
        private System.Windows.Forms.TrackBar trackBarX1;
        private System.Windows.Forms.TrackBar trackBarY2;
        private System.Windows.Forms.TrackBar trackBarY1;
        private System.Windows.Forms.TrackBar trackBarZ;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radioButtonNorthSouth = new System.Windows.Forms.RadioButton();
            this.radioButtonEastWest = new System.Windows.Forms.RadioButton();
            this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
            this.radioButtonCrossSection = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.dialogButtonStripManager1 = new GALMETRA.Common.Controls.DialogButtonStripManager(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownX1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownX2 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownY1 = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownY2 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownZ = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.listBoxCrossSections = new System.Windows.Forms.ListBox();
            this.checkBoxSyncX = new System.Windows.Forms.CheckBox();
            this.checkBoxSyncY = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelError = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.panelNorthSouth = new System.Windows.Forms.Panel();
            this.trackBarX2 = new System.Windows.Forms.TrackBar();
            this.trackBarX1 = new System.Windows.Forms.TrackBar();
            this.panelEastWest = new System.Windows.Forms.Panel();
            this.trackBarY2 = new System.Windows.Forms.TrackBar();
            this.trackBarY1 = new System.Windows.Forms.TrackBar();
            this.panelHorizontal = new System.Windows.Forms.Panel();
            this.trackBarZ = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZ)).BeginInit();
            this.panelNorthSouth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarX1)).BeginInit();
            this.panelEastWest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarY2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarY1)).BeginInit();
            this.panelHorizontal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarZ)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonNorthSouth
            // 
            this.radioButtonNorthSouth.AutoSize = true;
            this.radioButtonNorthSouth.Location = new System.Drawing.Point(12, 65);
            this.radioButtonNorthSouth.Name = "radioButtonNorthSouth";
            this.radioButtonNorthSouth.Size = new System.Drawing.Size(106, 17);
            this.radioButtonNorthSouth.TabIndex = 0;
            this.radioButtonNorthSouth.TabStop = true;
            this.radioButtonNorthSouth.Text = "North-South slice";
            this.radioButtonNorthSouth.UseVisualStyleBackColor = true;
            this.radioButtonNorthSouth.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // radioButtonEastWest
            // 
            this.radioButtonEastWest.AutoSize = true;
            this.radioButtonEastWest.Location = new System.Drawing.Point(10, 181);
            this.radioButtonEastWest.Name = "radioButtonEastWest";
            this.radioButtonEastWest.Size = new System.Drawing.Size(98, 17);
            this.radioButtonEastWest.TabIndex = 1;
            this.radioButtonEastWest.TabStop = true;
            this.radioButtonEastWest.Text = "East-West slice";
            this.radioButtonEastWest.UseVisualStyleBackColor = true;
            this.radioButtonEastWest.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // radioButtonHorizontal
            // 
            this.radioButtonHorizontal.AutoSize = true;
            this.radioButtonHorizontal.Location = new System.Drawing.Point(12, 289);
            this.radioButtonHorizontal.Name = "radioButtonHorizontal";
            this.radioButtonHorizontal.Size = new System.Drawing.Size(96, 17);
            this.radioButtonHorizontal.TabIndex = 2;
            this.radioButtonHorizontal.TabStop = true;
            this.radioButtonHorizontal.Text = "Horizontal slice";
            this.radioButtonHorizontal.UseVisualStyleBackColor = true;
            this.radioButtonHorizontal.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // radioButtonCrossSection
            // 
            this.radioButtonCrossSection.AutoSize = true;
            this.radioButtonCrossSection.Location = new System.Drawing.Point(12, 349);
            this.radioButtonCrossSection.Name = "radioButtonCrossSection";
            this.radioButtonCrossSection.Size = new System.Drawing.Size(88, 17);
            this.radioButtonCrossSection.TabIndex = 3;
            this.radioButtonCrossSection.TabStop = true;
            this.radioButtonCrossSection.Text = "Cross section";
            this.radioButtonCrossSection.UseVisualStyleBackColor = true;
            this.radioButtonCrossSection.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 512);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(460, 31);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // dialogButtonStripManager1
            // 
            this.dialogButtonStripManager1.ButtonPanel = this.flowLayoutPanel1;
            this.dialogButtonStripManager1.UseAcceptButton = false;
            this.dialogButtonStripManager1.UseCancelButton = false;
            this.dialogButtonStripManager1.OkClicked += new System.EventHandler(this.DialogButtonStripManager1_OkClicked);
            this.dialogButtonStripManager1.CancelClicked += new System.EventHandler(this.DialogButtonStripManager1_CancelClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "X1";
            // 
            // numericUpDownX1
            // 
            this.numericUpDownX1.Location = new System.Drawing.Point(44, 3);
            this.numericUpDownX1.Name = "numericUpDownX1";
            this.numericUpDownX1.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownX1.TabIndex = 7;
            this.numericUpDownX1.ValueChanged += new System.EventHandler(this.NumericUpDownX1_ValueChanged);
            // 
            // numericUpDownX2
            // 
            this.numericUpDownX2.Location = new System.Drawing.Point(44, 29);
            this.numericUpDownX2.Name = "numericUpDownX2";
            this.numericUpDownX2.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownX2.TabIndex = 10;
            this.numericUpDownX2.ValueChanged += new System.EventHandler(this.NumericUpDownX2_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "X2";
            // 
            // numericUpDownY1
            // 
            this.numericUpDownY1.Location = new System.Drawing.Point(44, 3);
            this.numericUpDownY1.Name = "numericUpDownY1";
            this.numericUpDownY1.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownY1.TabIndex = 13;
            this.numericUpDownY1.ValueChanged += new System.EventHandler(this.NumericUpDownY1_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Y1";
            // 
            // numericUpDownY2
            // 
            this.numericUpDownY2.Location = new System.Drawing.Point(44, 29);
            this.numericUpDownY2.Name = "numericUpDownY2";
            this.numericUpDownY2.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownY2.TabIndex = 16;
            this.numericUpDownY2.ValueChanged += new System.EventHandler(this.NumericUpDownY2_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Y2";
            // 
            // numericUpDownZ
            // 
            this.numericUpDownZ.Location = new System.Drawing.Point(44, 7);
            this.numericUpDownZ.Name = "numericUpDownZ";
            this.numericUpDownZ.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownZ.TabIndex = 19;
            this.numericUpDownZ.ValueChanged += new System.EventHandler(this.NumericUpDownZ_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(14, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "Z";
            // 
            // listBoxCrossSections
            // 
            this.listBoxCrossSections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxCrossSections.FormattingEnabled = true;
            this.listBoxCrossSections.Location = new System.Drawing.Point(33, 372);
            this.listBoxCrossSections.Name = "listBoxCrossSections";
            this.listBoxCrossSections.Size = new System.Drawing.Size(221, 121);
            this.listBoxCrossSections.TabIndex = 20;
            this.listBoxCrossSections.SelectedIndexChanged += new System.EventHandler(this.ListBoxCrossSections_SelectedIndexChanged);
            // 
            // checkBoxSyncX
            // 
            this.checkBoxSyncX.AutoSize = true;
            this.checkBoxSyncX.Location = new System.Drawing.Point(44, 55);
            this.checkBoxSyncX.Name = "checkBoxSyncX";
            this.checkBoxSyncX.Size = new System.Drawing.Size(126, 17);
            this.checkBoxSyncX.TabIndex = 21;
            this.checkBoxSyncX.Text = "Synchronize x values";
            this.checkBoxSyncX.UseVisualStyleBackColor = true;
            this.checkBoxSyncX.CheckedChanged += new System.EventHandler(this.CheckBoxSyncX_CheckedChanged);
            // 
            // checkBoxSyncY
            // 
            this.checkBoxSyncY.AutoSize = true;
            this.checkBoxSyncY.Location = new System.Drawing.Point(44, 58);
            this.checkBoxSyncY.Name = "checkBoxSyncY";
            this.checkBoxSyncY.Size = new System.Drawing.Size(126, 17);
            this.checkBoxSyncY.TabIndex = 22;
            this.checkBoxSyncY.Text = "Synchronize y values";
            this.checkBoxSyncY.UseVisualStyleBackColor = true;
            this.checkBoxSyncY.CheckedChanged += new System.EventHandler(this.CheckBoxSyncY_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 13);
            this.label6.TabIndex = 23;
            this.label6.Text = "Color map name";
            // 
            // labelError
            // 
            this.labelError.AutoSize = true;
            this.labelError.ForeColor = System.Drawing.Color.DarkRed;
            this.labelError.Location = new System.Drawing.Point(13, 48);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(202, 13);
            this.labelError.TabIndex = 25;
            this.labelError.Text = "A color map with this name already exists.";
            this.labelError.Visible = false;
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(12, 25);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(250, 20);
            this.textBoxName.TabIndex = 24;
            this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxName_TextChanged);
            // 
            // panelNorthSouth
            // 
            this.panelNorthSouth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNorthSouth.Controls.Add(this.trackBarX2);
            this.panelNorthSouth.Controls.Add(this.trackBarX1);
            this.panelNorthSouth.Controls.Add(this.label1);
            this.panelNorthSouth.Controls.Add(this.numericUpDownX1);
            this.panelNorthSouth.Controls.Add(this.checkBoxSyncX);
            this.panelNorthSouth.Controls.Add(this.label2);
            this.panelNorthSouth.Controls.Add(this.numericUpDownX2);
            this.panelNorthSouth.Location = new System.Drawing.Point(0, 85);
            this.panelNorthSouth.Name = "panelNorthSouth";
            this.panelNorthSouth.Size = new System.Drawing.Size(460, 79);
            this.panelNorthSouth.TabIndex = 26;
            // 
            // trackBarX2
            // 
            this.trackBarX2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarX2.Location = new System.Drawing.Point(172, 29);
            this.trackBarX2.Maximum = 100;
            this.trackBarX2.Name = "trackBarX2";
            this.trackBarX2.Size = new System.Drawing.Size(265, 45);
            this.trackBarX2.TabIndex = 23;
            this.trackBarX2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarX2.Scroll += new System.EventHandler(this.TrackBarX2_Scroll);
            // 
            // trackBarX1
            // 
            this.trackBarX1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarX1.Location = new System.Drawing.Point(172, 3);
            this.trackBarX1.Maximum = 100;
            this.trackBarX1.Name = "trackBarX1";
            this.trackBarX1.Size = new System.Drawing.Size(265, 45);
            this.trackBarX1.TabIndex = 22;
            this.trackBarX1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarX1.Scroll += new System.EventHandler(this.TrackBarX1_Scroll);
            // 
            // panelEastWest
            // 
            this.panelEastWest.Controls.Add(this.trackBarY2);
            this.panelEastWest.Controls.Add(this.trackBarY1);
            this.panelEastWest.Controls.Add(this.numericUpDownY1);
            this.panelEastWest.Controls.Add(this.label3);
            this.panelEastWest.Controls.Add(this.label4);
            this.panelEastWest.Controls.Add(this.numericUpDownY2);
            this.panelEastWest.Controls.Add(this.checkBoxSyncY);
            this.panelEastWest.Location = new System.Drawing.Point(0, 202);
            this.panelEastWest.Name = "panelEastWest";
            this.panelEastWest.Size = new System.Drawing.Size(460, 79);
            this.panelEastWest.TabIndex = 27;
            // 
            // trackBarY2
            // 
            this.trackBarY2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarY2.Location = new System.Drawing.Point(172, 29);
            this.trackBarY2.Maximum = 100;
            this.trackBarY2.Name = "trackBarY2";
            this.trackBarY2.Size = new System.Drawing.Size(265, 45);
            this.trackBarY2.TabIndex = 24;
            this.trackBarY2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarY2.Scroll += new System.EventHandler(this.TrackBarY2_Scroll);
            // 
            // trackBarY1
            // 
            this.trackBarY1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarY1.Location = new System.Drawing.Point(172, 3);
            this.trackBarY1.Maximum = 100;
            this.trackBarY1.Name = "trackBarY1";
            this.trackBarY1.Size = new System.Drawing.Size(265, 45);
            this.trackBarY1.TabIndex = 23;
            this.trackBarY1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarY1.Scroll += new System.EventHandler(this.trackBarY1_Scroll);
            // 
            // panelHorizontal
            // 
            this.panelHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelHorizontal.Controls.Add(this.trackBarZ);
            this.panelHorizontal.Controls.Add(this.label5);
            this.panelHorizontal.Controls.Add(this.numericUpDownZ);
            this.panelHorizontal.Location = new System.Drawing.Point(0, 310);
            this.panelHorizontal.Name = "panelHorizontal";
            this.panelHorizontal.Size = new System.Drawing.Size(460, 33);
            this.panelHorizontal.TabIndex = 28;
            // 
            // trackBarZ
            // 
            this.trackBarZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarZ.Location = new System.Drawing.Point(172, 7);
            this.trackBarZ.Maximum = 100;
            this.trackBarZ.Name = "trackBarZ";
            this.trackBarZ.Size = new System.Drawing.Size(265, 45);
            this.trackBarZ.TabIndex = 25;
            this.trackBarZ.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarZ.Scroll += new System.EventHandler(this.TrackBarZ_Scroll);
            // 
            // AddPlumeColorMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 543);
            this.Controls.Add(this.panelHorizontal);
            this.Controls.Add(this.panelEastWest);
            this.Controls.Add(this.radioButtonNorthSouth);
            this.Controls.Add(this.panelNorthSouth);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.listBoxCrossSections);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.radioButtonCrossSection);
            this.Controls.Add(this.radioButtonHorizontal);
            this.Controls.Add(this.radioButtonEastWest);
            this.Name = "AddPlumeColorMap";
            this.ShowIcon = false;
            this.Text = "Add Color Map";
            this.Load += new System.EventHandler(this.AddPlumeColorMap_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZ)).EndInit();
            this.panelNorthSouth.ResumeLayout(false);
            this.panelNorthSouth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarX1)).EndInit();
            this.panelEastWest.ResumeLayout(false);
            this.panelEastWest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarY2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarY1)).EndInit();
            this.panelHorizontal.ResumeLayout(false);
            this.panelHorizontal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarZ)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
