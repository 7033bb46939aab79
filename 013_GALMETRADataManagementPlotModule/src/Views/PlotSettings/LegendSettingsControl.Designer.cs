namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
	partial class LegendSettingsControl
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
			this.upDownLegendOutlinethickness = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonLegendBackgroundColor = new System.Windows.Forms.Button();
			this.panelLegendBackgroundColor = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonLegendOutlineColor = new System.Windows.Forms.Button();
			this.panelLegendOutlineColor = new System.Windows.Forms.Panel();
			this.checkBoxSymbolSize = new System.Windows.Forms.CheckBox();
			this.label13 = new System.Windows.Forms.Label();
			this.numericUpDownColumns = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.buttonLegendFont = new System.Windows.Forms.Button();
			this.buttonLegendColor = new System.Windows.Forms.Button();
			this.labelLegendFont = new System.Windows.Forms.Label();
			this.checkBoxLegend = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxLocation = new System.Windows.Forms.ComboBox();
			this.panelFloatingSettings = new System.Windows.Forms.Panel();
			this.upDownVertical = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.upDownHorizontal = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxAnchor = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			((System.ComponentModel.ISupportInitialize)(this.upDownLegendOutlinethickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).BeginInit();
			this.panelFloatingSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDownVertical)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.upDownHorizontal)).BeginInit();
			this.SuspendLayout();
			// 
			// upDownLegendOutlinethickness
			// 
			this.upDownLegendOutlinethickness.Location = new System.Drawing.Point(26, 343);
			this.upDownLegendOutlinethickness.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.upDownLegendOutlinethickness.MaximumSize = new System.Drawing.Size(120, 0);
			this.upDownLegendOutlinethickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.upDownLegendOutlinethickness.Name = "upDownLegendOutlinethickness";
			this.upDownLegendOutlinethickness.Size = new System.Drawing.Size(104, 20);
			this.upDownLegendOutlinethickness.TabIndex = 60;
			this.upDownLegendOutlinethickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(17, 327);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 59;
			this.label1.Text = "Outline thickness";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(14, 224);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(91, 13);
			this.label3.TabIndex = 53;
			this.label3.Text = "Background color";
			// 
			// buttonLegendBackgroundColor
			// 
			this.buttonLegendBackgroundColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonLegendBackgroundColor.Location = new System.Drawing.Point(26, 240);
			this.buttonLegendBackgroundColor.Name = "buttonLegendBackgroundColor";
			this.buttonLegendBackgroundColor.Size = new System.Drawing.Size(75, 23);
			this.buttonLegendBackgroundColor.TabIndex = 55;
			this.buttonLegendBackgroundColor.Text = "Color";
			this.buttonLegendBackgroundColor.UseVisualStyleBackColor = true;
			this.buttonLegendBackgroundColor.Click += new System.EventHandler(this.ButtonLegendBackgroundColor_Click);
			// 
			// panelLegendBackgroundColor
			// 
			this.panelLegendBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelLegendBackgroundColor.Location = new System.Drawing.Point(107, 240);
			this.panelLegendBackgroundColor.Name = "panelLegendBackgroundColor";
			this.panelLegendBackgroundColor.Size = new System.Drawing.Size(23, 23);
			this.panelLegendBackgroundColor.TabIndex = 57;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label4.Location = new System.Drawing.Point(17, 277);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 13);
			this.label4.TabIndex = 54;
			this.label4.Text = "Outline color";
			// 
			// buttonLegendOutlineColor
			// 
			this.buttonLegendOutlineColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonLegendOutlineColor.Location = new System.Drawing.Point(26, 293);
			this.buttonLegendOutlineColor.Name = "buttonLegendOutlineColor";
			this.buttonLegendOutlineColor.Size = new System.Drawing.Size(75, 23);
			this.buttonLegendOutlineColor.TabIndex = 56;
			this.buttonLegendOutlineColor.Text = "Color";
			this.buttonLegendOutlineColor.UseVisualStyleBackColor = true;
			this.buttonLegendOutlineColor.Click += new System.EventHandler(this.ButtonLegendOutlineColor_Click);
			// 
			// panelLegendOutlineColor
			// 
			this.panelLegendOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelLegendOutlineColor.Location = new System.Drawing.Point(107, 293);
			this.panelLegendOutlineColor.Name = "panelLegendOutlineColor";
			this.panelLegendOutlineColor.Size = new System.Drawing.Size(23, 23);
			this.panelLegendOutlineColor.TabIndex = 58;
			// 
			// checkBoxSymbolSize
			// 
			this.checkBoxSymbolSize.AutoSize = true;
			this.checkBoxSymbolSize.Checked = true;
			this.checkBoxSymbolSize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSymbolSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxSymbolSize.Location = new System.Drawing.Point(13, 92);
			this.checkBoxSymbolSize.Name = "checkBoxSymbolSize";
			this.checkBoxSymbolSize.Size = new System.Drawing.Size(133, 17);
			this.checkBoxSymbolSize.TabIndex = 52;
			this.checkBoxSymbolSize.Text = "Use actual symbol size";
			this.checkBoxSymbolSize.UseVisualStyleBackColor = true;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label13.Location = new System.Drawing.Point(10, 50);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(98, 13);
			this.label13.TabIndex = 51;
			this.label13.Text = "Number of columns";
			// 
			// numericUpDownColumns
			// 
			this.numericUpDownColumns.Location = new System.Drawing.Point(13, 66);
			this.numericUpDownColumns.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownColumns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownColumns.Name = "numericUpDownColumns";
			this.numericUpDownColumns.Size = new System.Drawing.Size(120, 20);
			this.numericUpDownColumns.TabIndex = 50;
			this.numericUpDownColumns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label12.Location = new System.Drawing.Point(10, 125);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(63, 13);
			this.label12.TabIndex = 46;
			this.label12.Text = "Legend text";
			// 
			// buttonLegendFont
			// 
			this.buttonLegendFont.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonLegendFont.Location = new System.Drawing.Point(13, 141);
			this.buttonLegendFont.Name = "buttonLegendFont";
			this.buttonLegendFont.Size = new System.Drawing.Size(75, 23);
			this.buttonLegendFont.TabIndex = 47;
			this.buttonLegendFont.Text = "Font";
			this.buttonLegendFont.UseVisualStyleBackColor = true;
			this.buttonLegendFont.Click += new System.EventHandler(this.ButtonLegendFont_Click);
			// 
			// buttonLegendColor
			// 
			this.buttonLegendColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonLegendColor.Location = new System.Drawing.Point(93, 141);
			this.buttonLegendColor.Name = "buttonLegendColor";
			this.buttonLegendColor.Size = new System.Drawing.Size(75, 23);
			this.buttonLegendColor.TabIndex = 48;
			this.buttonLegendColor.Text = "Color";
			this.buttonLegendColor.UseVisualStyleBackColor = true;
			this.buttonLegendColor.Click += new System.EventHandler(this.ButtonLegendColor_Click);
			// 
			// labelLegendFont
			// 
			this.labelLegendFont.AutoEllipsis = true;
			this.labelLegendFont.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLegendFont.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelLegendFont.Location = new System.Drawing.Point(13, 176);
			this.labelLegendFont.Name = "labelLegendFont";
			this.labelLegendFont.Size = new System.Drawing.Size(158, 38);
			this.labelLegendFont.TabIndex = 49;
			this.labelLegendFont.Text = "Font";
			this.labelLegendFont.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkBoxLegend
			// 
			this.checkBoxLegend.AutoSize = true;
			this.checkBoxLegend.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxLegend.Location = new System.Drawing.Point(13, 12);
			this.checkBoxLegend.Name = "checkBoxLegend";
			this.checkBoxLegend.Size = new System.Drawing.Size(88, 17);
			this.checkBoxLegend.TabIndex = 45;
			this.checkBoxLegend.Text = "Show legend";
			this.checkBoxLegend.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(10, 382);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 13);
			this.label2.TabIndex = 61;
			this.label2.Text = "Location";
			// 
			// comboBoxLocation
			// 
			this.comboBoxLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLocation.FormattingEnabled = true;
			this.comboBoxLocation.Location = new System.Drawing.Point(13, 398);
			this.comboBoxLocation.Name = "comboBoxLocation";
			this.comboBoxLocation.Size = new System.Drawing.Size(158, 21);
			this.comboBoxLocation.TabIndex = 62;
			this.comboBoxLocation.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLocation_SelectedIndexChanged);
			// 
			// panelFloatingSettings
			// 
			this.panelFloatingSettings.Controls.Add(this.upDownVertical);
			this.panelFloatingSettings.Controls.Add(this.label7);
			this.panelFloatingSettings.Controls.Add(this.upDownHorizontal);
			this.panelFloatingSettings.Controls.Add(this.label6);
			this.panelFloatingSettings.Controls.Add(this.comboBoxAnchor);
			this.panelFloatingSettings.Controls.Add(this.label5);
			this.panelFloatingSettings.Location = new System.Drawing.Point(3, 425);
			this.panelFloatingSettings.Name = "panelFloatingSettings";
			this.panelFloatingSettings.Size = new System.Drawing.Size(237, 121);
			this.panelFloatingSettings.TabIndex = 63;
			// 
			// upDownVertical
			// 
			this.upDownVertical.Location = new System.Drawing.Point(20, 95);
			this.upDownVertical.MaximumSize = new System.Drawing.Size(120, 0);
			this.upDownVertical.Name = "upDownVertical";
			this.upDownVertical.Size = new System.Drawing.Size(104, 20);
			this.upDownVertical.TabIndex = 67;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label7.Location = new System.Drawing.Point(17, 79);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(99, 13);
			this.label7.TabIndex = 66;
			this.label7.Text = "Vertical location (%)";
			// 
			// upDownHorizontal
			// 
			this.upDownHorizontal.Location = new System.Drawing.Point(20, 56);
			this.upDownHorizontal.MaximumSize = new System.Drawing.Size(120, 0);
			this.upDownHorizontal.Name = "upDownHorizontal";
			this.upDownHorizontal.Size = new System.Drawing.Size(104, 20);
			this.upDownHorizontal.TabIndex = 65;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label6.Location = new System.Drawing.Point(17, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(111, 13);
			this.label6.TabIndex = 64;
			this.label6.Text = "Horizontal location (%)";
			// 
			// comboBoxAnchor
			// 
			this.comboBoxAnchor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAnchor.FormattingEnabled = true;
			this.comboBoxAnchor.Location = new System.Drawing.Point(17, 16);
			this.comboBoxAnchor.Name = "comboBoxAnchor";
			this.comboBoxAnchor.Size = new System.Drawing.Size(151, 21);
			this.comboBoxAnchor.TabIndex = 63;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label5.Location = new System.Drawing.Point(14, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(67, 13);
			this.label5.TabIndex = 62;
			this.label5.Text = "Anchor point";
			// 
			// LegendSettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.panelFloatingSettings);
			this.Controls.Add(this.comboBoxLocation);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.upDownLegendOutlinethickness);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.buttonLegendBackgroundColor);
			this.Controls.Add(this.panelLegendBackgroundColor);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonLegendOutlineColor);
			this.Controls.Add(this.panelLegendOutlineColor);
			this.Controls.Add(this.checkBoxSymbolSize);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.numericUpDownColumns);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.buttonLegendFont);
			this.Controls.Add(this.buttonLegendColor);
			this.Controls.Add(this.labelLegendFont);
			this.Controls.Add(this.checkBoxLegend);
			this.Name = "LegendSettingsControl";
			this.Size = new System.Drawing.Size(446, 547);
			this.Load += new System.EventHandler(this.LegendSettingsControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.upDownLegendOutlinethickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).EndInit();
			this.panelFloatingSettings.ResumeLayout(false);
			this.panelFloatingSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDownVertical)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.upDownHorizontal)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.NumericUpDown upDownLegendOutlinethickness;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonLegendBackgroundColor;
		private System.Windows.Forms.Panel panelLegendBackgroundColor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonLegendOutlineColor;
		private System.Windows.Forms.Panel panelLegendOutlineColor;
		private System.Windows.Forms.CheckBox checkBoxSymbolSize;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown numericUpDownColumns;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button buttonLegendFont;
		private System.Windows.Forms.Button buttonLegendColor;
		private System.Windows.Forms.Label labelLegendFont;
		private System.Windows.Forms.CheckBox checkBoxLegend;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxLocation;
		private System.Windows.Forms.Panel panelFloatingSettings;
		private System.Windows.Forms.NumericUpDown upDownVertical;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown upDownHorizontal;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox comboBoxAnchor;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.FontDialog fontDialog;
	}
}
