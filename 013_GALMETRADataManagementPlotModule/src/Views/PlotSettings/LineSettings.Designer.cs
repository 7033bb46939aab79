namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings {
    partial class LineSettings {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineSettings));
            this.checkedListBoxLines = new System.Windows.Forms.CheckedListBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.buttonAdd = new System.Windows.Forms.ToolStripButton();
            this.buttonDelete = new System.Windows.Forms.ToolStripButton();
            this.panelLineSettings = new System.Windows.Forms.Panel();
            this.panelLabel = new System.Windows.Forms.Panel();
            this.upDownLabelLocation = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxAnchor = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.buttonLabelFont = new System.Windows.Forms.Button();
            this.buttonLabelColor = new System.Windows.Forms.Button();
            this.panelLabelColor = new System.Windows.Forms.Panel();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.checkBoxShowLabel = new System.Windows.Forms.CheckBox();
            this.panelCutoffs = new System.Windows.Forms.Panel();
            this.dateTimePickerUpperX = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerLowerX = new System.Windows.Forms.DateTimePicker();
            this.entryLowerCutoff = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryUpperCutoff = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.buttonResetUpperCutoff = new System.Windows.Forms.Button();
            this.buttonResetLowerCutoff = new System.Windows.Forms.Button();
            this.checkBoxUpperCutoff = new System.Windows.Forms.CheckBox();
            this.checkBoxLowerCutoff = new System.Windows.Forms.CheckBox();
            this.panelStandard = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonStandardTitle = new System.Windows.Forms.Button();
            this.buttonStandardColor = new System.Windows.Forms.Button();
            this.comboBoxParameter = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxStandard = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelLineStyle = new System.Windows.Forms.Panel();
            this.entryThickness = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxStyle = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonLineColor = new System.Windows.Forms.Button();
            this.panelLineColor = new System.Windows.Forms.Panel();
            this.panelLineDefinition = new System.Windows.Forms.Panel();
            this.panelParam2 = new System.Windows.Forms.Panel();
            this.dateTimePickerParam2 = new System.Windows.Forms.DateTimePicker();
            this.entryParam2 = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.buttonUseXMin = new System.Windows.Forms.Button();
            this.labelParam2 = new System.Windows.Forms.Label();
            this.panelTimeSeries = new System.Windows.Forms.Panel();
            this.entryParam3 = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.comboBoxTimeUnit = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panelParam1 = new System.Windows.Forms.Panel();
            this.rSquaredLabel = new System.Windows.Forms.Label();
            this.rSquaredEntry = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.dateTimePickerParam1 = new System.Windows.Forms.DateTimePicker();
            this.entryParam1 = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.labelParam1 = new System.Windows.Forms.Label();
            this.panelTrend = new System.Windows.Forms.Panel();
            this.comboBoxSeries = new System.Windows.Forms.ComboBox();
            this.buttonTrendLine = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxAxis = new System.Windows.Forms.ComboBox();
            this.labelAxis = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonR2Label = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.panelLineSettings.SuspendLayout();
            this.panelLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLabelLocation)).BeginInit();
            this.panelCutoffs.SuspendLayout();
            this.panelStandard.SuspendLayout();
            this.panelLineStyle.SuspendLayout();
            this.panelLineDefinition.SuspendLayout();
            this.panelParam2.SuspendLayout();
            this.panelTimeSeries.SuspendLayout();
            this.panelParam1.SuspendLayout();
            this.panelTrend.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBoxLines
            // 
            resources.ApplyResources(this.checkedListBoxLines, "checkedListBoxLines");
            this.checkedListBoxLines.FormattingEnabled = true;
            this.checkedListBoxLines.Name = "checkedListBoxLines";
            this.checkedListBoxLines.SelectedIndexChanged += new System.EventHandler(this.CheckedListBoxLines_SelectedIndexChanged);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.checkedListBoxLines);
            this.splitContainer.Panel1.Controls.Add(this.toolStrip);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelLineSettings);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.buttonAdd,
            this.buttonDelete});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // buttonAdd
            // 
            this.buttonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAdd.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // panelLineSettings
            // 
            resources.ApplyResources(this.panelLineSettings, "panelLineSettings");
            this.panelLineSettings.Controls.Add(this.panelLabel);
            this.panelLineSettings.Controls.Add(this.panelCutoffs);
            this.panelLineSettings.Controls.Add(this.panelStandard);
            this.panelLineSettings.Controls.Add(this.panelLineStyle);
            this.panelLineSettings.Controls.Add(this.panelLineDefinition);
            this.panelLineSettings.Controls.Add(this.panel1);
            this.panelLineSettings.Name = "panelLineSettings";
            // 
            // panelLabel
            // 
            this.panelLabel.Controls.Add(this.upDownLabelLocation);
            this.panelLabel.Controls.Add(this.label9);
            this.panelLabel.Controls.Add(this.comboBoxAnchor);
            this.panelLabel.Controls.Add(this.label10);
            this.panelLabel.Controls.Add(this.buttonLabelFont);
            this.panelLabel.Controls.Add(this.buttonLabelColor);
            this.panelLabel.Controls.Add(this.panelLabelColor);
            this.panelLabel.Controls.Add(this.textBoxLabel);
            this.panelLabel.Controls.Add(this.checkBoxShowLabel);
            resources.ApplyResources(this.panelLabel, "panelLabel");
            this.panelLabel.Name = "panelLabel";
            // 
            // upDownLabelLocation
            // 
            resources.ApplyResources(this.upDownLabelLocation, "upDownLabelLocation");
            this.upDownLabelLocation.Name = "upDownLabelLocation";
            this.upDownLabelLocation.ValueChanged += new System.EventHandler(this.UpDownLabelLocation_ValueChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBoxAnchor
            // 
            this.comboBoxAnchor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAnchor.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAnchor, "comboBoxAnchor");
            this.comboBoxAnchor.Name = "comboBoxAnchor";
            this.comboBoxAnchor.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAnchor_SelectedIndexChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // buttonLabelFont
            // 
            resources.ApplyResources(this.buttonLabelFont, "buttonLabelFont");
            this.buttonLabelFont.Name = "buttonLabelFont";
            this.buttonLabelFont.UseVisualStyleBackColor = true;
            this.buttonLabelFont.Click += new System.EventHandler(this.ButtonLabelFont_Click);
            // 
            // buttonLabelColor
            // 
            resources.ApplyResources(this.buttonLabelColor, "buttonLabelColor");
            this.buttonLabelColor.Name = "buttonLabelColor";
            this.buttonLabelColor.UseVisualStyleBackColor = true;
            this.buttonLabelColor.Click += new System.EventHandler(this.ButtonLabelColor_Click);
            // 
            // panelLabelColor
            // 
            this.panelLabelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLabelColor, "panelLabelColor");
            this.panelLabelColor.Name = "panelLabelColor";
            // 
            // textBoxLabel
            // 
            resources.ApplyResources(this.textBoxLabel, "textBoxLabel");
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.TextChanged += new System.EventHandler(this.TextBoxLabel_TextChanged);
            // 
            // checkBoxShowLabel
            // 
            resources.ApplyResources(this.checkBoxShowLabel, "checkBoxShowLabel");
            this.checkBoxShowLabel.Name = "checkBoxShowLabel";
            this.checkBoxShowLabel.UseVisualStyleBackColor = true;
            this.checkBoxShowLabel.CheckedChanged += new System.EventHandler(this.CheckBoxShowLabel_CheckedChanged);
            // 
            // panelCutoffs
            // 
            this.panelCutoffs.Controls.Add(this.dateTimePickerUpperX);
            this.panelCutoffs.Controls.Add(this.dateTimePickerLowerX);
            this.panelCutoffs.Controls.Add(this.entryLowerCutoff);
            this.panelCutoffs.Controls.Add(this.entryUpperCutoff);
            this.panelCutoffs.Controls.Add(this.buttonResetUpperCutoff);
            this.panelCutoffs.Controls.Add(this.buttonResetLowerCutoff);
            this.panelCutoffs.Controls.Add(this.checkBoxUpperCutoff);
            this.panelCutoffs.Controls.Add(this.checkBoxLowerCutoff);
            resources.ApplyResources(this.panelCutoffs, "panelCutoffs");
            this.panelCutoffs.Name = "panelCutoffs";
            // 
            // dateTimePickerUpperX
            // 
            resources.ApplyResources(this.dateTimePickerUpperX, "dateTimePickerUpperX");
            this.dateTimePickerUpperX.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerUpperX.Name = "dateTimePickerUpperX";
            this.dateTimePickerUpperX.ValueChanged += new System.EventHandler(this.DateTimePickerUpperX_ValueChanged);
            // 
            // dateTimePickerLowerX
            // 
            resources.ApplyResources(this.dateTimePickerLowerX, "dateTimePickerLowerX");
            this.dateTimePickerLowerX.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerLowerX.Name = "dateTimePickerLowerX";
            this.dateTimePickerLowerX.ValueChanged += new System.EventHandler(this.DateTimePickerLowerX_ValueChanged);
            // 
            // entryLowerCutoff
            // 
            this.entryLowerCutoff.IntegerOnly = false;
            resources.ApplyResources(this.entryLowerCutoff, "entryLowerCutoff");
            this.entryLowerCutoff.Max = double.MaxValue;
            this.entryLowerCutoff.Min = -1E+300D;
            this.entryLowerCutoff.Name = "entryLowerCutoff";
            this.entryLowerCutoff.Nullable = false;
            this.entryLowerCutoff.Validated += new System.EventHandler(this.UpDownLowerCutoff_ValueChanged);
            // 
            // entryUpperCutoff
            // 
            this.entryUpperCutoff.IntegerOnly = false;
            resources.ApplyResources(this.entryUpperCutoff, "entryUpperCutoff");
            this.entryUpperCutoff.Max = double.MaxValue;
            this.entryUpperCutoff.Min = -1E+300D;
            this.entryUpperCutoff.Name = "entryUpperCutoff";
            this.entryUpperCutoff.Nullable = false;
            this.entryUpperCutoff.Validated += new System.EventHandler(this.UpDownUpperCutoff_ValueChanged);
            // 
            // buttonResetUpperCutoff
            // 
            resources.ApplyResources(this.buttonResetUpperCutoff, "buttonResetUpperCutoff");
            this.buttonResetUpperCutoff.Name = "buttonResetUpperCutoff";
            this.buttonResetUpperCutoff.UseVisualStyleBackColor = true;
            this.buttonResetUpperCutoff.Click += new System.EventHandler(this.ButtonResetUpperCutoff_Click);
            // 
            // buttonResetLowerCutoff
            // 
            resources.ApplyResources(this.buttonResetLowerCutoff, "buttonResetLowerCutoff");
            this.buttonResetLowerCutoff.Name = "buttonResetLowerCutoff";
            this.buttonResetLowerCutoff.UseVisualStyleBackColor = true;
            this.buttonResetLowerCutoff.Click += new System.EventHandler(this.ButtonResetLowerCutoff_Click);
            // 
            // checkBoxUpperCutoff
            // 
            resources.ApplyResources(this.checkBoxUpperCutoff, "checkBoxUpperCutoff");
            this.checkBoxUpperCutoff.Name = "checkBoxUpperCutoff";
            this.checkBoxUpperCutoff.UseVisualStyleBackColor = true;
            this.checkBoxUpperCutoff.CheckedChanged += new System.EventHandler(this.CheckBoxUpperCutoff_CheckedChanged);
            // 
            // checkBoxLowerCutoff
            // 
            resources.ApplyResources(this.checkBoxLowerCutoff, "checkBoxLowerCutoff");
            this.checkBoxLowerCutoff.Name = "checkBoxLowerCutoff";
            this.checkBoxLowerCutoff.UseVisualStyleBackColor = true;
            this.checkBoxLowerCutoff.CheckedChanged += new System.EventHandler(this.CheckBoxLowerCutoff_CheckedChanged);
            // 
            // panelStandard
            // 
            this.panelStandard.Controls.Add(this.label8);
            this.panelStandard.Controls.Add(this.buttonStandardTitle);
            this.panelStandard.Controls.Add(this.buttonStandardColor);
            this.panelStandard.Controls.Add(this.comboBoxParameter);
            this.panelStandard.Controls.Add(this.label7);
            this.panelStandard.Controls.Add(this.comboBoxStandard);
            this.panelStandard.Controls.Add(this.label6);
            resources.ApplyResources(this.panelStandard, "panelStandard");
            this.panelStandard.Name = "panelStandard";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // buttonStandardTitle
            // 
            resources.ApplyResources(this.buttonStandardTitle, "buttonStandardTitle");
            this.buttonStandardTitle.Name = "buttonStandardTitle";
            this.buttonStandardTitle.UseVisualStyleBackColor = true;
            this.buttonStandardTitle.Click += new System.EventHandler(this.ButtonStandardTitle_Click);
            // 
            // buttonStandardColor
            // 
            resources.ApplyResources(this.buttonStandardColor, "buttonStandardColor");
            this.buttonStandardColor.Name = "buttonStandardColor";
            this.buttonStandardColor.UseVisualStyleBackColor = true;
            this.buttonStandardColor.Click += new System.EventHandler(this.ButtonStandardColor_Click);
            // 
            // comboBoxParameter
            // 
            this.comboBoxParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParameter.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxParameter, "comboBoxParameter");
            this.comboBoxParameter.Name = "comboBoxParameter";
            this.comboBoxParameter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxParameter_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // comboBoxStandard
            // 
            this.comboBoxStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStandard.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStandard, "comboBoxStandard");
            this.comboBoxStandard.Name = "comboBoxStandard";
            this.comboBoxStandard.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStandard_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // panelLineStyle
            // 
            this.panelLineStyle.Controls.Add(this.entryThickness);
            this.panelLineStyle.Controls.Add(this.label4);
            this.panelLineStyle.Controls.Add(this.comboBoxStyle);
            this.panelLineStyle.Controls.Add(this.label3);
            this.panelLineStyle.Controls.Add(this.buttonLineColor);
            this.panelLineStyle.Controls.Add(this.panelLineColor);
            resources.ApplyResources(this.panelLineStyle, "panelLineStyle");
            this.panelLineStyle.Name = "panelLineStyle";
            // 
            // entryThickness
            // 
            this.entryThickness.IntegerOnly = false;
            resources.ApplyResources(this.entryThickness, "entryThickness");
            this.entryThickness.Max = double.MaxValue;
            this.entryThickness.Min = -1E+300D;
            this.entryThickness.Name = "entryThickness";
            this.entryThickness.Nullable = false;
            this.entryThickness.Validated += new System.EventHandler(this.UpDownThickness_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxStyle
            // 
            this.comboBoxStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStyle, "comboBoxStyle");
            this.comboBoxStyle.Name = "comboBoxStyle";
            this.comboBoxStyle.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStyle_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonLineColor
            // 
            resources.ApplyResources(this.buttonLineColor, "buttonLineColor");
            this.buttonLineColor.Name = "buttonLineColor";
            this.buttonLineColor.UseVisualStyleBackColor = true;
            this.buttonLineColor.Click += new System.EventHandler(this.ButtonLineColor_Click);
            // 
            // panelLineColor
            // 
            this.panelLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLineColor, "panelLineColor");
            this.panelLineColor.Name = "panelLineColor";
            // 
            // panelLineDefinition
            // 
            resources.ApplyResources(this.panelLineDefinition, "panelLineDefinition");
            this.panelLineDefinition.Controls.Add(this.panelParam2);
            this.panelLineDefinition.Controls.Add(this.panelTimeSeries);
            this.panelLineDefinition.Controls.Add(this.panelParam1);
            this.panelLineDefinition.Controls.Add(this.panelTrend);
            this.panelLineDefinition.Name = "panelLineDefinition";
            // 
            // panelParam2
            // 
            this.panelParam2.Controls.Add(this.dateTimePickerParam2);
            this.panelParam2.Controls.Add(this.entryParam2);
            this.panelParam2.Controls.Add(this.buttonUseXMin);
            this.panelParam2.Controls.Add(this.labelParam2);
            resources.ApplyResources(this.panelParam2, "panelParam2");
            this.panelParam2.Name = "panelParam2";
            // 
            // dateTimePickerParam2
            // 
            resources.ApplyResources(this.dateTimePickerParam2, "dateTimePickerParam2");
            this.dateTimePickerParam2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerParam2.Name = "dateTimePickerParam2";
            this.dateTimePickerParam2.ValueChanged += new System.EventHandler(this.DateTimePickerParam2_ValueChanged);
            // 
            // entryParam2
            // 
            this.entryParam2.IntegerOnly = false;
            resources.ApplyResources(this.entryParam2, "entryParam2");
            this.entryParam2.Max = double.MaxValue;
            this.entryParam2.Min = -1E+300D;
            this.entryParam2.Name = "entryParam2";
            this.entryParam2.Nullable = false;
            this.entryParam2.Validated += new System.EventHandler(this.UpDownParam2_ValueChanged);
            // 
            // buttonUseXMin
            // 
            resources.ApplyResources(this.buttonUseXMin, "buttonUseXMin");
            this.buttonUseXMin.Name = "buttonUseXMin";
            this.buttonUseXMin.UseVisualStyleBackColor = true;
            this.buttonUseXMin.Click += new System.EventHandler(this.ButtonUseXMin_Click);
            // 
            // labelParam2
            // 
            resources.ApplyResources(this.labelParam2, "labelParam2");
            this.labelParam2.Name = "labelParam2";
            // 
            // panelTimeSeries
            // 
            this.panelTimeSeries.Controls.Add(this.entryParam3);
            this.panelTimeSeries.Controls.Add(this.comboBoxTimeUnit);
            this.panelTimeSeries.Controls.Add(this.label5);
            resources.ApplyResources(this.panelTimeSeries, "panelTimeSeries");
            this.panelTimeSeries.Name = "panelTimeSeries";
            // 
            // entryParam3
            // 
            this.entryParam3.IntegerOnly = false;
            resources.ApplyResources(this.entryParam3, "entryParam3");
            this.entryParam3.Max = double.MaxValue;
            this.entryParam3.Min = -1E+300D;
            this.entryParam3.Name = "entryParam3";
            this.entryParam3.Nullable = false;
            this.entryParam3.Validated += new System.EventHandler(this.UpDownParam3_ValueChanged);
            // 
            // comboBoxTimeUnit
            // 
            this.comboBoxTimeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimeUnit.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTimeUnit, "comboBoxTimeUnit");
            this.comboBoxTimeUnit.Name = "comboBoxTimeUnit";
            this.comboBoxTimeUnit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTimeUnit_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panelParam1
            // 
            this.panelParam1.Controls.Add(this.buttonR2Label);
            this.panelParam1.Controls.Add(this.rSquaredLabel);
            this.panelParam1.Controls.Add(this.rSquaredEntry);
            this.panelParam1.Controls.Add(this.dateTimePickerParam1);
            this.panelParam1.Controls.Add(this.entryParam1);
            this.panelParam1.Controls.Add(this.labelParam1);
            resources.ApplyResources(this.panelParam1, "panelParam1");
            this.panelParam1.Name = "panelParam1";
            // 
            // rSquaredLabel
            // 
            resources.ApplyResources(this.rSquaredLabel, "rSquaredLabel");
            this.rSquaredLabel.Name = "rSquaredLabel";
            // 
            // rSquaredEntry
            // 
            this.rSquaredEntry.IntegerOnly = false;
            resources.ApplyResources(this.rSquaredEntry, "rSquaredEntry");
            this.rSquaredEntry.Max = double.MaxValue;
            this.rSquaredEntry.Min = -1E+300D;
            this.rSquaredEntry.Name = "rSquaredEntry";
            this.rSquaredEntry.Nullable = false;
            // 
            // dateTimePickerParam1
            // 
            resources.ApplyResources(this.dateTimePickerParam1, "dateTimePickerParam1");
            this.dateTimePickerParam1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerParam1.Name = "dateTimePickerParam1";
            this.dateTimePickerParam1.ValueChanged += new System.EventHandler(this.DateTimePickerParam1_ValueChanged);
            // 
            // entryParam1
            // 
            this.entryParam1.IntegerOnly = false;
            resources.ApplyResources(this.entryParam1, "entryParam1");
            this.entryParam1.Max = double.MaxValue;
            this.entryParam1.Min = -1E+300D;
            this.entryParam1.Name = "entryParam1";
            this.entryParam1.Nullable = false;
            this.entryParam1.Validated += new System.EventHandler(this.UpDownParam1_ValueChanged);
            // 
            // labelParam1
            // 
            resources.ApplyResources(this.labelParam1, "labelParam1");
            this.labelParam1.Name = "labelParam1";
            // 
            // panelTrend
            // 
            this.panelTrend.Controls.Add(this.comboBoxSeries);
            this.panelTrend.Controls.Add(this.buttonTrendLine);
            resources.ApplyResources(this.panelTrend, "panelTrend");
            this.panelTrend.Name = "panelTrend";
            // 
            // comboBoxSeries
            // 
            this.comboBoxSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSeries.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSeries, "comboBoxSeries");
            this.comboBoxSeries.Name = "comboBoxSeries";
            // 
            // buttonTrendLine
            // 
            resources.ApplyResources(this.buttonTrendLine, "buttonTrendLine");
            this.buttonTrendLine.Name = "buttonTrendLine";
            this.buttonTrendLine.UseVisualStyleBackColor = true;
            this.buttonTrendLine.Click += new System.EventHandler(this.ButtonTrendLine_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxAxis);
            this.panel1.Controls.Add(this.labelAxis);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBoxName);
            this.panel1.Controls.Add(this.comboBoxType);
            this.panel1.Controls.Add(this.label2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxAxis
            // 
            this.comboBoxAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAxis.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAxis, "comboBoxAxis");
            this.comboBoxAxis.Name = "comboBoxAxis";
            this.comboBoxAxis.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAxis_SelectedIndexChanged);
            // 
            // labelAxis
            // 
            resources.ApplyResources(this.labelAxis, "labelAxis");
            this.labelAxis.Name = "labelAxis";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxName_TextChanged);
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxType_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonR2Label
            // 
            resources.ApplyResources(this.buttonR2Label, "buttonR2Label");
            this.buttonR2Label.Name = "buttonR2Label";
            this.buttonR2Label.UseVisualStyleBackColor = true;
            this.buttonR2Label.Click += new System.EventHandler(this.ButtonR2Label_Click);
            // 
            // LineSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "LineSettings";
            this.Load += new System.EventHandler(this.LineSettings_Load);
            this.VisibleChanged += new System.EventHandler(this.LineSettings_VisibleChanged);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelLineSettings.ResumeLayout(false);
            this.panelLineSettings.PerformLayout();
            this.panelLabel.ResumeLayout(false);
            this.panelLabel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLabelLocation)).EndInit();
            this.panelCutoffs.ResumeLayout(false);
            this.panelCutoffs.PerformLayout();
            this.panelStandard.ResumeLayout(false);
            this.panelStandard.PerformLayout();
            this.panelLineStyle.ResumeLayout(false);
            this.panelLineStyle.PerformLayout();
            this.panelLineDefinition.ResumeLayout(false);
            this.panelParam2.ResumeLayout(false);
            this.panelParam2.PerformLayout();
            this.panelTimeSeries.ResumeLayout(false);
            this.panelTimeSeries.PerformLayout();
            this.panelParam1.ResumeLayout(false);
            this.panelParam1.PerformLayout();
            this.panelTrend.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckedListBox checkedListBoxLines;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton buttonAdd;
        private System.Windows.Forms.ToolStripButton buttonDelete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Panel panelLineSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelLineStyle;
        private System.Windows.Forms.Panel panelLineDefinition;
        private System.Windows.Forms.ComboBox comboBoxStyle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonLineColor;
        private System.Windows.Forms.Panel panelLineColor;
        private System.Windows.Forms.Panel panelParam2;
        private System.Windows.Forms.Label labelParam2;
        private System.Windows.Forms.Panel panelParam1;
        private System.Windows.Forms.Label labelParam1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dateTimePickerParam2;
        private System.Windows.Forms.DateTimePicker dateTimePickerParam1;
        private System.Windows.Forms.Panel panelTimeSeries;
        private System.Windows.Forms.ComboBox comboBoxTimeUnit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonUseXMin;
        private System.Windows.Forms.Panel panelStandard;
        private System.Windows.Forms.ComboBox comboBoxParameter;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxStandard;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonStandardTitle;
        private System.Windows.Forms.Button buttonStandardColor;
        private System.Windows.Forms.Panel panelCutoffs;
        private System.Windows.Forms.CheckBox checkBoxUpperCutoff;
        private System.Windows.Forms.CheckBox checkBoxLowerCutoff;
        private System.Windows.Forms.Button buttonResetUpperCutoff;
        private System.Windows.Forms.Button buttonResetLowerCutoff;
        private System.Windows.Forms.DateTimePicker dateTimePickerLowerX;
        private System.Windows.Forms.DateTimePicker dateTimePickerUpperX;
        private System.Windows.Forms.ComboBox comboBoxAxis;
        private System.Windows.Forms.Label labelAxis;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryParam1;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryParam3;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryParam2;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryThickness;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryLowerCutoff;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryUpperCutoff;
        private System.Windows.Forms.Button buttonTrendLine;
        private System.Windows.Forms.Panel panelTrend;
        private System.Windows.Forms.ComboBox comboBoxSeries;
        private System.Windows.Forms.Label rSquaredLabel;
        private GALMETRA.Common.WinForms.Controls.NumericEntry rSquaredEntry;
        private System.Windows.Forms.Panel panelLabel;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.CheckBox checkBoxShowLabel;
        private System.Windows.Forms.Button buttonLabelColor;
        private System.Windows.Forms.Panel panelLabelColor;
        private System.Windows.Forms.Button buttonLabelFont;
        private System.Windows.Forms.NumericUpDown upDownLabelLocation;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxAnchor;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button buttonR2Label;
    }
}
