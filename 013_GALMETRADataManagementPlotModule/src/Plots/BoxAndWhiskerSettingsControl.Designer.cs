namespace GALMETRA.DataManagement.PlotModule.Plots
{
    partial class BoxAndWhiskerSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoxAndWhiskerSettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.upDownWidth = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxBoxPercentile = new System.Windows.Forms.ComboBox();
            this.comboBoxWhiskerPercentile = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxShowMax = new System.Windows.Forms.CheckBox();
            this.checkBoxShowMin = new System.Windows.Forms.CheckBox();
            this.checkBoxShowAverage = new System.Windows.Forms.CheckBox();
            this.buttonBoxColor = new System.Windows.Forms.Button();
            this.panelBoxColor = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonMaxSymbol = new System.Windows.Forms.Button();
            this.pictureBoxMax = new System.Windows.Forms.PictureBox();
            this.pictureBoxMin = new System.Windows.Forms.PictureBox();
            this.buttonMinSymbol = new System.Windows.Forms.Button();
            this.pictureBoxAverage = new System.Windows.Forms.PictureBox();
            this.buttonAverageSymbol = new System.Windows.Forms.Button();
            this.checkBoxShowMaxLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxShowMinLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxShowAvgLabel = new System.Windows.Forms.CheckBox();
            this.buttonLabelFont = new System.Windows.Forms.Button();
            this.panelLabelsColor = new System.Windows.Forms.Panel();
            this.buttonLabelColor = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxRightAlignLabels = new System.Windows.Forms.CheckBox();
            this.textBoxLabelFormat = new System.Windows.Forms.TextBox();
            this.checkBoxShowBoxLabels = new System.Windows.Forms.CheckBox();
            this.checkBoxShowWhiskerLabels = new System.Windows.Forms.CheckBox();
            this.comboBoxAxisLabel = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAverage)).BeginInit();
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxBoxPercentile
            // 
            this.comboBoxBoxPercentile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBoxPercentile.FormattingEnabled = true;
            this.comboBoxBoxPercentile.Items.AddRange(new object[] {
            resources.GetString("comboBoxBoxPercentile.Items"),
            resources.GetString("comboBoxBoxPercentile.Items1"),
            resources.GetString("comboBoxBoxPercentile.Items2"),
            resources.GetString("comboBoxBoxPercentile.Items3")});
            resources.ApplyResources(this.comboBoxBoxPercentile, "comboBoxBoxPercentile");
            this.comboBoxBoxPercentile.Name = "comboBoxBoxPercentile";
            // 
            // comboBoxWhiskerPercentile
            // 
            this.comboBoxWhiskerPercentile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWhiskerPercentile.FormattingEnabled = true;
            this.comboBoxWhiskerPercentile.Items.AddRange(new object[] {
            resources.GetString("comboBoxWhiskerPercentile.Items"),
            resources.GetString("comboBoxWhiskerPercentile.Items1"),
            resources.GetString("comboBoxWhiskerPercentile.Items2"),
            resources.GetString("comboBoxWhiskerPercentile.Items3")});
            resources.ApplyResources(this.comboBoxWhiskerPercentile, "comboBoxWhiskerPercentile");
            this.comboBoxWhiskerPercentile.Name = "comboBoxWhiskerPercentile";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxShowMax
            // 
            resources.ApplyResources(this.checkBoxShowMax, "checkBoxShowMax");
            this.checkBoxShowMax.Name = "checkBoxShowMax";
            this.checkBoxShowMax.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowMin
            // 
            resources.ApplyResources(this.checkBoxShowMin, "checkBoxShowMin");
            this.checkBoxShowMin.Name = "checkBoxShowMin";
            this.checkBoxShowMin.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowAverage
            // 
            resources.ApplyResources(this.checkBoxShowAverage, "checkBoxShowAverage");
            this.checkBoxShowAverage.Name = "checkBoxShowAverage";
            this.checkBoxShowAverage.UseVisualStyleBackColor = true;
            // 
            // buttonBoxColor
            // 
            resources.ApplyResources(this.buttonBoxColor, "buttonBoxColor");
            this.buttonBoxColor.Name = "buttonBoxColor";
            this.buttonBoxColor.UseVisualStyleBackColor = true;
            this.buttonBoxColor.Click += new System.EventHandler(this.ButtonBoxColor_Click);
            // 
            // panelBoxColor
            // 
            this.panelBoxColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelBoxColor, "panelBoxColor");
            this.panelBoxColor.Name = "panelBoxColor";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonMaxSymbol
            // 
            resources.ApplyResources(this.buttonMaxSymbol, "buttonMaxSymbol");
            this.buttonMaxSymbol.Name = "buttonMaxSymbol";
            this.buttonMaxSymbol.UseVisualStyleBackColor = true;
            this.buttonMaxSymbol.Click += new System.EventHandler(this.ButtonMaxSymbol_Click);
            // 
            // pictureBoxMax
            // 
            this.pictureBoxMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxMax, "pictureBoxMax");
            this.pictureBoxMax.Name = "pictureBoxMax";
            this.pictureBoxMax.TabStop = false;
            this.pictureBoxMax.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxMax_Paint);
            // 
            // pictureBoxMin
            // 
            this.pictureBoxMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxMin, "pictureBoxMin");
            this.pictureBoxMin.Name = "pictureBoxMin";
            this.pictureBoxMin.TabStop = false;
            this.pictureBoxMin.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxMin_Paint);
            // 
            // buttonMinSymbol
            // 
            resources.ApplyResources(this.buttonMinSymbol, "buttonMinSymbol");
            this.buttonMinSymbol.Name = "buttonMinSymbol";
            this.buttonMinSymbol.UseVisualStyleBackColor = true;
            this.buttonMinSymbol.Click += new System.EventHandler(this.ButtonMinSymbol_Click);
            // 
            // pictureBoxAverage
            // 
            this.pictureBoxAverage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxAverage, "pictureBoxAverage");
            this.pictureBoxAverage.Name = "pictureBoxAverage";
            this.pictureBoxAverage.TabStop = false;
            this.pictureBoxAverage.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxAverage_Paint);
            // 
            // buttonAverageSymbol
            // 
            resources.ApplyResources(this.buttonAverageSymbol, "buttonAverageSymbol");
            this.buttonAverageSymbol.Name = "buttonAverageSymbol";
            this.buttonAverageSymbol.UseVisualStyleBackColor = true;
            this.buttonAverageSymbol.Click += new System.EventHandler(this.ButtonAverageSymbol_Click);
            // 
            // checkBoxShowMaxLabel
            // 
            resources.ApplyResources(this.checkBoxShowMaxLabel, "checkBoxShowMaxLabel");
            this.checkBoxShowMaxLabel.Name = "checkBoxShowMaxLabel";
            this.checkBoxShowMaxLabel.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowMinLabel
            // 
            resources.ApplyResources(this.checkBoxShowMinLabel, "checkBoxShowMinLabel");
            this.checkBoxShowMinLabel.Name = "checkBoxShowMinLabel";
            this.checkBoxShowMinLabel.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowAvgLabel
            // 
            resources.ApplyResources(this.checkBoxShowAvgLabel, "checkBoxShowAvgLabel");
            this.checkBoxShowAvgLabel.Name = "checkBoxShowAvgLabel";
            this.checkBoxShowAvgLabel.UseVisualStyleBackColor = true;
            // 
            // buttonLabelFont
            // 
            resources.ApplyResources(this.buttonLabelFont, "buttonLabelFont");
            this.buttonLabelFont.Name = "buttonLabelFont";
            this.buttonLabelFont.UseVisualStyleBackColor = true;
            this.buttonLabelFont.Click += new System.EventHandler(this.ButtonLabelFont_Click);
            // 
            // panelLabelsColor
            // 
            this.panelLabelsColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLabelsColor, "panelLabelsColor");
            this.panelLabelsColor.Name = "panelLabelsColor";
            // 
            // buttonLabelColor
            // 
            resources.ApplyResources(this.buttonLabelColor, "buttonLabelColor");
            this.buttonLabelColor.Name = "buttonLabelColor";
            this.buttonLabelColor.UseVisualStyleBackColor = true;
            this.buttonLabelColor.Click += new System.EventHandler(this.ButtonLabelColor_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // checkBoxRightAlignLabels
            // 
            resources.ApplyResources(this.checkBoxRightAlignLabels, "checkBoxRightAlignLabels");
            this.checkBoxRightAlignLabels.Name = "checkBoxRightAlignLabels";
            this.checkBoxRightAlignLabels.UseVisualStyleBackColor = true;
            // 
            // textBoxLabelFormat
            // 
            resources.ApplyResources(this.textBoxLabelFormat, "textBoxLabelFormat");
            this.textBoxLabelFormat.Name = "textBoxLabelFormat";
            // 
            // checkBoxShowBoxLabels
            // 
            resources.ApplyResources(this.checkBoxShowBoxLabels, "checkBoxShowBoxLabels");
            this.checkBoxShowBoxLabels.Name = "checkBoxShowBoxLabels";
            this.checkBoxShowBoxLabels.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowWhiskerLabels
            // 
            resources.ApplyResources(this.checkBoxShowWhiskerLabels, "checkBoxShowWhiskerLabels");
            this.checkBoxShowWhiskerLabels.Name = "checkBoxShowWhiskerLabels";
            this.checkBoxShowWhiskerLabels.UseVisualStyleBackColor = true;
            // 
            // comboBoxAxisLabel
            // 
            this.comboBoxAxisLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAxisLabel.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAxisLabel, "comboBoxAxisLabel");
            this.comboBoxAxisLabel.Name = "comboBoxAxisLabel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // BoxAndWhiskerSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxAxisLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.checkBoxShowWhiskerLabels);
            this.Controls.Add(this.checkBoxShowBoxLabels);
            this.Controls.Add(this.textBoxLabelFormat);
            this.Controls.Add(this.checkBoxRightAlignLabels);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonLabelFont);
            this.Controls.Add(this.panelLabelsColor);
            this.Controls.Add(this.buttonLabelColor);
            this.Controls.Add(this.checkBoxShowAvgLabel);
            this.Controls.Add(this.checkBoxShowMinLabel);
            this.Controls.Add(this.checkBoxShowMaxLabel);
            this.Controls.Add(this.pictureBoxAverage);
            this.Controls.Add(this.buttonAverageSymbol);
            this.Controls.Add(this.pictureBoxMin);
            this.Controls.Add(this.buttonMinSymbol);
            this.Controls.Add(this.pictureBoxMax);
            this.Controls.Add(this.buttonMaxSymbol);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonBoxColor);
            this.Controls.Add(this.panelBoxColor);
            this.Controls.Add(this.checkBoxShowAverage);
            this.Controls.Add(this.checkBoxShowMin);
            this.Controls.Add(this.checkBoxShowMax);
            this.Controls.Add(this.comboBoxWhiskerPercentile);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxBoxPercentile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.upDownWidth);
            this.Controls.Add(this.label1);
            this.Name = "BoxAndWhiskerSettingsControl";
            this.Load += new System.EventHandler(this.BoxAndWhiskerSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.upDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAverage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxBoxPercentile;
        private System.Windows.Forms.ComboBox comboBoxWhiskerPercentile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxShowMax;
        private System.Windows.Forms.CheckBox checkBoxShowMin;
        private System.Windows.Forms.CheckBox checkBoxShowAverage;
        private System.Windows.Forms.Button buttonBoxColor;
        private System.Windows.Forms.Panel panelBoxColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonMaxSymbol;
        private System.Windows.Forms.PictureBox pictureBoxMax;
        private System.Windows.Forms.PictureBox pictureBoxMin;
        private System.Windows.Forms.Button buttonMinSymbol;
        private System.Windows.Forms.PictureBox pictureBoxAverage;
        private System.Windows.Forms.Button buttonAverageSymbol;
        private System.Windows.Forms.CheckBox checkBoxShowMaxLabel;
        private System.Windows.Forms.CheckBox checkBoxShowMinLabel;
        private System.Windows.Forms.CheckBox checkBoxShowAvgLabel;
        private System.Windows.Forms.Button buttonLabelFont;
        private System.Windows.Forms.Panel panelLabelsColor;
        private System.Windows.Forms.Button buttonLabelColor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxRightAlignLabels;
        private System.Windows.Forms.TextBox textBoxLabelFormat;
        private System.Windows.Forms.CheckBox checkBoxShowBoxLabels;
        private System.Windows.Forms.CheckBox checkBoxShowWhiskerLabels;
        private System.Windows.Forms.ComboBox comboBoxAxisLabel;
        private System.Windows.Forms.Label label7;
    }
}
