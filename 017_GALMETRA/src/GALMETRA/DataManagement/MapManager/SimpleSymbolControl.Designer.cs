namespace GALMETRA.DataManagement.MapManager {
  partial class SimpleSymbolControl {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxUniformShape = new System.Windows.Forms.ComboBox();
      this.panelStartColor = new System.Windows.Forms.Panel();
      this.panelEndColor = new System.Windows.Forms.Panel();
      this.panelRampSettings = new System.Windows.Forms.Panel();
      this.ultraGridPreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.labelEndSize = new System.Windows.Forms.Label();
      this.labelEndColor = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.comboBoxRampShape = new System.Windows.Forms.ComboBox();
      this.panelRampOutlineColor = new System.Windows.Forms.Panel();
      this.checkBoxRampShowOutline = new System.Windows.Forms.CheckBox();
      this.upDownRampOutlineThickness = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.upDownGroupCount = new System.Windows.Forms.NumericUpDown();
      this.upDownEndSize = new System.Windows.Forms.NumericUpDown();
      this.label5 = new System.Windows.Forms.Label();
      this.upDownFromSize = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.comboBoxField = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.checkBoxRampSize = new System.Windows.Forms.CheckBox();
      this.checkBoxColorRamp = new System.Windows.Forms.CheckBox();
      this.buttonAddParameter = new System.Windows.Forms.Button();
      this.radioButtonUniform = new System.Windows.Forms.RadioButton();
      this.radioButtonRamp = new System.Windows.Forms.RadioButton();
      this.panelUniformOption = new System.Windows.Forms.Panel();
      this.panelUniformSettings = new System.Windows.Forms.Panel();
      this.upDownUniformOutlineThickness = new System.Windows.Forms.NumericUpDown();
      this.label8 = new System.Windows.Forms.Label();
      this.upDownUniformSize = new System.Windows.Forms.NumericUpDown();
      this.label7 = new System.Windows.Forms.Label();
      this.panelUniformOutlineColor = new System.Windows.Forms.Panel();
      this.panelUniformColor = new System.Windows.Forms.Panel();
      this.checkBoxShowUniformOutline = new System.Windows.Forms.CheckBox();
      this.label6 = new System.Windows.Forms.Label();
      this.panelParameter = new System.Windows.Forms.Panel();
      this.panelRampSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridPreview)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownRampOutlineThickness)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownGroupCount)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownEndSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownFromSize)).BeginInit();
      this.panelUniformOption.SuspendLayout();
      this.panelUniformSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.upDownUniformOutlineThickness)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownUniformSize)).BeginInit();
      this.panelParameter.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(10, 5);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(38, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Shape";
      // 
      // comboBoxUniformShape
      // 
      this.comboBoxUniformShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxUniformShape.FormattingEnabled = true;
      this.comboBoxUniformShape.Location = new System.Drawing.Point(10, 25);
      this.comboBoxUniformShape.Name = "comboBoxUniformShape";
      this.comboBoxUniformShape.Size = new System.Drawing.Size(163, 21);
      this.comboBoxUniformShape.TabIndex = 1;
      // 
      // panelStartColor
      // 
      this.panelStartColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelStartColor.Location = new System.Drawing.Point(10, 66);
      this.panelStartColor.Name = "panelStartColor";
      this.panelStartColor.Size = new System.Drawing.Size(75, 30);
      this.panelStartColor.TabIndex = 3;
      this.panelStartColor.Click += new System.EventHandler(this.PanelStartColor_Click);
      // 
      // panelEndColor
      // 
      this.panelEndColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelEndColor.Location = new System.Drawing.Point(97, 66);
      this.panelEndColor.Name = "panelEndColor";
      this.panelEndColor.Size = new System.Drawing.Size(75, 30);
      this.panelEndColor.TabIndex = 5;
      this.panelEndColor.Visible = false;
      this.panelEndColor.Click += new System.EventHandler(this.PanelEndColor_Click);
      // 
      // panelRampSettings
      // 
      this.panelRampSettings.Controls.Add(this.ultraGridPreview);
      this.panelRampSettings.Controls.Add(this.labelEndSize);
      this.panelRampSettings.Controls.Add(this.labelEndColor);
      this.panelRampSettings.Controls.Add(this.label4);
      this.panelRampSettings.Controls.Add(this.comboBoxRampShape);
      this.panelRampSettings.Controls.Add(this.panelRampOutlineColor);
      this.panelRampSettings.Controls.Add(this.checkBoxRampShowOutline);
      this.panelRampSettings.Controls.Add(this.upDownRampOutlineThickness);
      this.panelRampSettings.Controls.Add(this.label3);
      this.panelRampSettings.Controls.Add(this.upDownGroupCount);
      this.panelRampSettings.Controls.Add(this.upDownEndSize);
      this.panelRampSettings.Controls.Add(this.label5);
      this.panelRampSettings.Controls.Add(this.upDownFromSize);
      this.panelRampSettings.Controls.Add(this.label2);
      this.panelRampSettings.Controls.Add(this.panelStartColor);
      this.panelRampSettings.Controls.Add(this.panelEndColor);
      this.panelRampSettings.Controls.Add(this.label10);
      this.panelRampSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelRampSettings.Location = new System.Drawing.Point(0, 249);
      this.panelRampSettings.MinimumSize = new System.Drawing.Size(371, 255);
      this.panelRampSettings.Name = "panelRampSettings";
      this.panelRampSettings.Size = new System.Drawing.Size(371, 255);
      this.panelRampSettings.TabIndex = 13;
      this.panelRampSettings.Visible = false;
      // 
      // ultraGridPreview
      // 
      this.ultraGridPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ultraGridPreview.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.ultraGridPreview.DisplayLayout.Override.FilterRowAppearance = appearance1;
      this.ultraGridPreview.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
      this.ultraGridPreview.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.ultraGridPreview.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
      this.ultraGridPreview.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
      this.ultraGridPreview.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.ultraGridPreview.Location = new System.Drawing.Point(188, 23);
      this.ultraGridPreview.MinimumSize = new System.Drawing.Size(171, 220);
      this.ultraGridPreview.Name = "ultraGridPreview";
      this.ultraGridPreview.Size = new System.Drawing.Size(171, 223);
      this.ultraGridPreview.TabIndex = 33;
      // 
      // labelEndSize
      // 
      this.labelEndSize.AutoSize = true;
      this.labelEndSize.Location = new System.Drawing.Point(94, 155);
      this.labelEndSize.Name = "labelEndSize";
      this.labelEndSize.Size = new System.Drawing.Size(47, 13);
      this.labelEndSize.TabIndex = 32;
      this.labelEndSize.Text = "End size";
      this.labelEndSize.Visible = false;
      // 
      // labelEndColor
      // 
      this.labelEndColor.AutoSize = true;
      this.labelEndColor.Location = new System.Drawing.Point(94, 50);
      this.labelEndColor.Name = "labelEndColor";
      this.labelEndColor.Size = new System.Drawing.Size(52, 13);
      this.labelEndColor.TabIndex = 31;
      this.labelEndColor.Text = "End color";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(10, 5);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(38, 13);
      this.label4.TabIndex = 29;
      this.label4.Text = "Shape";
      // 
      // comboBoxRampShape
      // 
      this.comboBoxRampShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxRampShape.FormattingEnabled = true;
      this.comboBoxRampShape.Location = new System.Drawing.Point(10, 23);
      this.comboBoxRampShape.Name = "comboBoxRampShape";
      this.comboBoxRampShape.Size = new System.Drawing.Size(163, 21);
      this.comboBoxRampShape.TabIndex = 30;
      this.comboBoxRampShape.SelectedIndexChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // panelRampOutlineColor
      // 
      this.panelRampOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelRampOutlineColor.Location = new System.Drawing.Point(10, 121);
      this.panelRampOutlineColor.Name = "panelRampOutlineColor";
      this.panelRampOutlineColor.Size = new System.Drawing.Size(75, 30);
      this.panelRampOutlineColor.TabIndex = 28;
      this.panelRampOutlineColor.Click += new System.EventHandler(this.PanelRampOutlineColor_Click);
      // 
      // checkBoxRampShowOutline
      // 
      this.checkBoxRampShowOutline.AutoSize = true;
      this.checkBoxRampShowOutline.Location = new System.Drawing.Point(10, 105);
      this.checkBoxRampShowOutline.Name = "checkBoxRampShowOutline";
      this.checkBoxRampShowOutline.Size = new System.Drawing.Size(59, 17);
      this.checkBoxRampShowOutline.TabIndex = 27;
      this.checkBoxRampShowOutline.Text = "Outline";
      this.checkBoxRampShowOutline.UseVisualStyleBackColor = true;
      this.checkBoxRampShowOutline.CheckedChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // upDownRampOutlineThickness
      // 
      this.upDownRampOutlineThickness.Location = new System.Drawing.Point(97, 122);
      this.upDownRampOutlineThickness.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.upDownRampOutlineThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownRampOutlineThickness.Name = "upDownRampOutlineThickness";
      this.upDownRampOutlineThickness.Size = new System.Drawing.Size(75, 20);
      this.upDownRampOutlineThickness.TabIndex = 26;
      this.upDownRampOutlineThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownRampOutlineThickness.ValueChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(94, 106);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(88, 13);
      this.label3.TabIndex = 25;
      this.label3.Text = "Outline thickness";
      // 
      // upDownGroupCount
      // 
      this.upDownGroupCount.Location = new System.Drawing.Point(10, 223);
      this.upDownGroupCount.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.upDownGroupCount.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.upDownGroupCount.Name = "upDownGroupCount";
      this.upDownGroupCount.Size = new System.Drawing.Size(75, 20);
      this.upDownGroupCount.TabIndex = 18;
      this.upDownGroupCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.upDownGroupCount.ValueChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // upDownEndSize
      // 
      this.upDownEndSize.Location = new System.Drawing.Point(97, 169);
      this.upDownEndSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownEndSize.Name = "upDownEndSize";
      this.upDownEndSize.Size = new System.Drawing.Size(75, 20);
      this.upDownEndSize.TabIndex = 13;
      this.upDownEndSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.upDownEndSize.Visible = false;
      this.upDownEndSize.ValueChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(10, 204);
      this.label5.Name = "label5";
      this.label5.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
      this.label5.Size = new System.Drawing.Size(41, 16);
      this.label5.TabIndex = 17;
      this.label5.Text = "Groups";
      // 
      // upDownFromSize
      // 
      this.upDownFromSize.Location = new System.Drawing.Point(10, 169);
      this.upDownFromSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownFromSize.Name = "upDownFromSize";
      this.upDownFromSize.Size = new System.Drawing.Size(75, 20);
      this.upDownFromSize.TabIndex = 12;
      this.upDownFromSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.upDownFromSize.ValueChanged += new System.EventHandler(this.RampSettingChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(10, 155);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(50, 13);
      this.label2.TabIndex = 24;
      this.label2.Text = "Start size";
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(10, 50);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(55, 13);
      this.label10.TabIndex = 23;
      this.label10.Text = "Start color";
      // 
      // comboBoxField
      // 
      this.comboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxField.FormattingEnabled = true;
      this.comboBoxField.Location = new System.Drawing.Point(10, 20);
      this.comboBoxField.Name = "comboBoxField";
      this.comboBoxField.Size = new System.Drawing.Size(163, 21);
      this.comboBoxField.TabIndex = 22;
      this.comboBoxField.SelectedIndexChanged += new System.EventHandler(this.ComboBoxField_SelectedIndexChanged);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(10, 5);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(29, 13);
      this.label9.TabIndex = 21;
      this.label9.Text = "Field";
      // 
      // checkBoxRampSize
      // 
      this.checkBoxRampSize.AutoSize = true;
      this.checkBoxRampSize.Location = new System.Drawing.Point(20, 65);
      this.checkBoxRampSize.Name = "checkBoxRampSize";
      this.checkBoxRampSize.Size = new System.Drawing.Size(75, 17);
      this.checkBoxRampSize.TabIndex = 20;
      this.checkBoxRampSize.Text = "Ramp size";
      this.checkBoxRampSize.UseVisualStyleBackColor = true;
      this.checkBoxRampSize.CheckedChanged += new System.EventHandler(this.CheckBoxRampSize_CheckedChanged);
      // 
      // checkBoxColorRamp
      // 
      this.checkBoxColorRamp.AutoSize = true;
      this.checkBoxColorRamp.Location = new System.Drawing.Point(20, 46);
      this.checkBoxColorRamp.Name = "checkBoxColorRamp";
      this.checkBoxColorRamp.Size = new System.Drawing.Size(80, 17);
      this.checkBoxColorRamp.TabIndex = 19;
      this.checkBoxColorRamp.Text = "Ramp color";
      this.checkBoxColorRamp.UseVisualStyleBackColor = true;
      this.checkBoxColorRamp.CheckedChanged += new System.EventHandler(this.CheckBoxColorRamp_CheckedChanged);
      // 
      // buttonAddParameter
      // 
      this.buttonAddParameter.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.table_16;
      this.buttonAddParameter.Location = new System.Drawing.Point(179, 20);
      this.buttonAddParameter.Name = "buttonAddParameter";
      this.buttonAddParameter.Size = new System.Drawing.Size(110, 23);
      this.buttonAddParameter.TabIndex = 6;
      this.buttonAddParameter.Text = "Add parameter";
      this.buttonAddParameter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonAddParameter.UseVisualStyleBackColor = true;
      this.buttonAddParameter.Click += new System.EventHandler(this.ButtonAddParameter_Click);
      // 
      // radioButtonUniform
      // 
      this.radioButtonUniform.AutoSize = true;
      this.radioButtonUniform.Checked = true;
      this.radioButtonUniform.Location = new System.Drawing.Point(10, 10);
      this.radioButtonUniform.Name = "radioButtonUniform";
      this.radioButtonUniform.Size = new System.Drawing.Size(101, 17);
      this.radioButtonUniform.TabIndex = 9;
      this.radioButtonUniform.TabStop = true;
      this.radioButtonUniform.Text = "Uniform symbols";
      this.radioButtonUniform.UseVisualStyleBackColor = true;
      this.radioButtonUniform.CheckedChanged += new System.EventHandler(this.RadioButtonUniform_CheckedChanged);
      // 
      // radioButtonRamp
      // 
      this.radioButtonRamp.AutoSize = true;
      this.radioButtonRamp.Location = new System.Drawing.Point(10, 30);
      this.radioButtonRamp.Name = "radioButtonRamp";
      this.radioButtonRamp.Size = new System.Drawing.Size(162, 17);
      this.radioButtonRamp.TabIndex = 10;
      this.radioButtonRamp.Text = "Ramp symbols based on field";
      this.radioButtonRamp.UseVisualStyleBackColor = true;
      this.radioButtonRamp.CheckedChanged += new System.EventHandler(this.RadioButtonRamp_CheckedChanged);
      // 
      // panelUniformOption
      // 
      this.panelUniformOption.Controls.Add(this.radioButtonUniform);
      this.panelUniformOption.Controls.Add(this.radioButtonRamp);
      this.panelUniformOption.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelUniformOption.Location = new System.Drawing.Point(0, 0);
      this.panelUniformOption.Name = "panelUniformOption";
      this.panelUniformOption.Size = new System.Drawing.Size(371, 51);
      this.panelUniformOption.TabIndex = 11;
      // 
      // panelUniformSettings
      // 
      this.panelUniformSettings.Controls.Add(this.upDownUniformOutlineThickness);
      this.panelUniformSettings.Controls.Add(this.label8);
      this.panelUniformSettings.Controls.Add(this.upDownUniformSize);
      this.panelUniformSettings.Controls.Add(this.label7);
      this.panelUniformSettings.Controls.Add(this.panelUniformOutlineColor);
      this.panelUniformSettings.Controls.Add(this.panelUniformColor);
      this.panelUniformSettings.Controls.Add(this.checkBoxShowUniformOutline);
      this.panelUniformSettings.Controls.Add(this.label6);
      this.panelUniformSettings.Controls.Add(this.label1);
      this.panelUniformSettings.Controls.Add(this.comboBoxUniformShape);
      this.panelUniformSettings.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelUniformSettings.Location = new System.Drawing.Point(0, 135);
      this.panelUniformSettings.Name = "panelUniformSettings";
      this.panelUniformSettings.Size = new System.Drawing.Size(371, 114);
      this.panelUniformSettings.TabIndex = 12;
      // 
      // upDownUniformOutlineThickness
      // 
      this.upDownUniformOutlineThickness.Location = new System.Drawing.Point(179, 74);
      this.upDownUniformOutlineThickness.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.upDownUniformOutlineThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownUniformOutlineThickness.Name = "upDownUniformOutlineThickness";
      this.upDownUniformOutlineThickness.Size = new System.Drawing.Size(75, 20);
      this.upDownUniformOutlineThickness.TabIndex = 15;
      this.upDownUniformOutlineThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(176, 58);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(88, 13);
      this.label8.TabIndex = 14;
      this.label8.Text = "Outline thickness";
      // 
      // upDownUniformSize
      // 
      this.upDownUniformSize.Location = new System.Drawing.Point(179, 25);
      this.upDownUniformSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.upDownUniformSize.Name = "upDownUniformSize";
      this.upDownUniformSize.Size = new System.Drawing.Size(75, 20);
      this.upDownUniformSize.TabIndex = 13;
      this.upDownUniformSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(176, 9);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(27, 13);
      this.label7.TabIndex = 6;
      this.label7.Text = "Size";
      // 
      // panelUniformOutlineColor
      // 
      this.panelUniformOutlineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelUniformOutlineColor.Location = new System.Drawing.Point(97, 74);
      this.panelUniformOutlineColor.Name = "panelUniformOutlineColor";
      this.panelUniformOutlineColor.Size = new System.Drawing.Size(75, 30);
      this.panelUniformOutlineColor.TabIndex = 5;
      this.panelUniformOutlineColor.Click += new System.EventHandler(this.PanelUniformOutlineColor_Click);
      // 
      // panelUniformColor
      // 
      this.panelUniformColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelUniformColor.Location = new System.Drawing.Point(10, 74);
      this.panelUniformColor.Name = "panelUniformColor";
      this.panelUniformColor.Size = new System.Drawing.Size(75, 30);
      this.panelUniformColor.TabIndex = 4;
      this.panelUniformColor.Click += new System.EventHandler(this.PanelUniformColor_Click);
      // 
      // checkBoxShowUniformOutline
      // 
      this.checkBoxShowUniformOutline.AutoSize = true;
      this.checkBoxShowUniformOutline.Location = new System.Drawing.Point(97, 57);
      this.checkBoxShowUniformOutline.Name = "checkBoxShowUniformOutline";
      this.checkBoxShowUniformOutline.Size = new System.Drawing.Size(59, 17);
      this.checkBoxShowUniformOutline.TabIndex = 3;
      this.checkBoxShowUniformOutline.Text = "Outline";
      this.checkBoxShowUniformOutline.UseVisualStyleBackColor = true;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(10, 58);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(31, 13);
      this.label6.TabIndex = 2;
      this.label6.Text = "Color";
      // 
      // panelParameter
      // 
      this.panelParameter.Controls.Add(this.label9);
      this.panelParameter.Controls.Add(this.buttonAddParameter);
      this.panelParameter.Controls.Add(this.checkBoxColorRamp);
      this.panelParameter.Controls.Add(this.checkBoxRampSize);
      this.panelParameter.Controls.Add(this.comboBoxField);
      this.panelParameter.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelParameter.Location = new System.Drawing.Point(0, 51);
      this.panelParameter.Name = "panelParameter";
      this.panelParameter.Size = new System.Drawing.Size(371, 84);
      this.panelParameter.TabIndex = 14;
      this.panelParameter.Visible = false;
      // 
      // SimpleSymbolControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.panelRampSettings);
      this.Controls.Add(this.panelUniformSettings);
      this.Controls.Add(this.panelParameter);
      this.Controls.Add(this.panelUniformOption);
      this.Name = "SimpleSymbolControl";
      this.Size = new System.Drawing.Size(371, 504);
      this.panelRampSettings.ResumeLayout(false);
      this.panelRampSettings.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridPreview)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownRampOutlineThickness)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownGroupCount)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownEndSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownFromSize)).EndInit();
      this.panelUniformOption.ResumeLayout(false);
      this.panelUniformOption.PerformLayout();
      this.panelUniformSettings.ResumeLayout(false);
      this.panelUniformSettings.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.upDownUniformOutlineThickness)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownUniformSize)).EndInit();
      this.panelParameter.ResumeLayout(false);
      this.panelParameter.PerformLayout();
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox comboBoxUniformShape;
    private System.Windows.Forms.Panel panelStartColor;
    private System.Windows.Forms.Panel panelEndColor;
    private System.Windows.Forms.NumericUpDown upDownEndSize;
    private System.Windows.Forms.NumericUpDown upDownFromSize;
    private System.Windows.Forms.NumericUpDown upDownGroupCount;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Panel panelRampSettings;
    private System.Windows.Forms.CheckBox checkBoxRampSize;
    private System.Windows.Forms.CheckBox checkBoxColorRamp;
    private System.Windows.Forms.Button buttonAddParameter;
    private System.Windows.Forms.RadioButton radioButtonUniform;
    private System.Windows.Forms.RadioButton radioButtonRamp;
    private System.Windows.Forms.Panel panelUniformOption;
    private System.Windows.Forms.Panel panelUniformSettings;
    private System.Windows.Forms.NumericUpDown upDownUniformOutlineThickness;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.NumericUpDown upDownUniformSize;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Panel panelUniformOutlineColor;
    private System.Windows.Forms.Panel panelUniformColor;
    private System.Windows.Forms.CheckBox checkBoxShowUniformOutline;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox comboBoxField;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Panel panelRampOutlineColor;
    private System.Windows.Forms.CheckBox checkBoxRampShowOutline;
    private System.Windows.Forms.NumericUpDown upDownRampOutlineThickness;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox comboBoxRampShape;
    private System.Windows.Forms.Panel panelParameter;
    private System.Windows.Forms.Label labelEndColor;
    private System.Windows.Forms.Label labelEndSize;
    private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridPreview;
  }
}
