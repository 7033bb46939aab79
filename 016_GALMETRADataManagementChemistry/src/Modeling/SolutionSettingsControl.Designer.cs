namespace GALMETRA.DataManagement.Chemistry.Modeling
{
    partial class SolutionSettingsControl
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

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonConstantpH = new System.Windows.Forms.RadioButton();
            this.radioButtonEquilibriumpH = new System.Windows.Forms.RadioButton();
            this.radioButtonChargepH = new System.Windows.Forms.RadioButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.panelDensity = new System.Windows.Forms.Panel();
            this.entryDensity = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.label6 = new System.Windows.Forms.Label();
            this.panelTemp = new System.Windows.Forms.Panel();
            this.entryTemp = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.label5 = new System.Windows.Forms.Label();
            this.panelRedox = new System.Windows.Forms.Panel();
            this.entryPE = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryPESI = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxPEPhase = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.radioButtonRedoxCouple = new System.Windows.Forms.RadioButton();
            this.comboBoxRedoxCouple = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonEquilibriumPE = new System.Windows.Forms.RadioButton();
            this.radioButtonChargePE = new System.Windows.Forms.RadioButton();
            this.radioButtonConstantPE = new System.Windows.Forms.RadioButton();
            this.panelpH = new System.Windows.Forms.Panel();
            this.entryPHSI = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryPH = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxpHPhase = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tabPageConcentrations = new System.Windows.Forms.TabPage();
            this.ultraGridConcentrations = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelUnit = new System.Windows.Forms.Panel();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.entryTo = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryFrom = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.panelConcentrations = new System.Windows.Forms.Panel();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.panelDensity.SuspendLayout();
            this.panelTemp.SuspendLayout();
            this.panelRedox.SuspendLayout();
            this.panelpH.SuspendLayout();
            this.tabPageConcentrations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridConcentrations)).BeginInit();
            this.panelUnit.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelConcentrations.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Description";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(17, 25);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(552, 20);
            this.textBoxDescription.TabIndex = 1;
            this.textBoxDescription.Validated += new System.EventHandler(this.TextBoxDescription_Validated);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Start Id";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "pH value";
            // 
            // radioButtonConstantpH
            // 
            this.radioButtonConstantpH.AutoSize = true;
            this.radioButtonConstantpH.Location = new System.Drawing.Point(35, 53);
            this.radioButtonConstantpH.Name = "radioButtonConstantpH";
            this.radioButtonConstantpH.Size = new System.Drawing.Size(140, 17);
            this.radioButtonConstantpH.TabIndex = 5;
            this.radioButtonConstantpH.TabStop = true;
            this.radioButtonConstantpH.Text = "Constant during reaction";
            this.radioButtonConstantpH.UseVisualStyleBackColor = true;
            this.radioButtonConstantpH.CheckedChanged += new System.EventHandler(this.RadioButtonConstantpH_CheckedChanged);
            // 
            // radioButtonEquilibriumpH
            // 
            this.radioButtonEquilibriumpH.AutoSize = true;
            this.radioButtonEquilibriumpH.Location = new System.Drawing.Point(35, 76);
            this.radioButtonEquilibriumpH.Name = "radioButtonEquilibriumpH";
            this.radioButtonEquilibriumpH.Size = new System.Drawing.Size(209, 17);
            this.radioButtonEquilibriumpH.TabIndex = 6;
            this.radioButtonEquilibriumpH.TabStop = true;
            this.radioButtonEquilibriumpH.Text = "Determined by equilibratrion with phase";
            this.radioButtonEquilibriumpH.UseVisualStyleBackColor = true;
            this.radioButtonEquilibriumpH.CheckedChanged += new System.EventHandler(this.RadioButtonEquilibriumpH_CheckedChanged);
            // 
            // radioButtonChargepH
            // 
            this.radioButtonChargepH.AutoSize = true;
            this.radioButtonChargepH.Location = new System.Drawing.Point(30, 149);
            this.radioButtonChargepH.Name = "radioButtonChargepH";
            this.radioButtonChargepH.Size = new System.Drawing.Size(153, 17);
            this.radioButtonChargepH.TabIndex = 9;
            this.radioButtonChargepH.TabStop = true;
            this.radioButtonChargepH.Text = "Charge (not recommended)";
            this.radioButtonChargepH.UseVisualStyleBackColor = true;
            this.radioButtonChargepH.CheckedChanged += new System.EventHandler(this.RadioButtonChargepH_CheckedChanged);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageConcentrations);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(7, 5);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(570, 498);
            this.tabControl.TabIndex = 11;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.AutoScroll = true;
            this.tabPageGeneral.Controls.Add(this.panelDensity);
            this.tabPageGeneral.Controls.Add(this.panelTemp);
            this.tabPageGeneral.Controls.Add(this.panelRedox);
            this.tabPageGeneral.Controls.Add(this.panelpH);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(562, 472);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // panelDensity
            // 
            this.panelDensity.Controls.Add(this.entryDensity);
            this.panelDensity.Controls.Add(this.label6);
            this.panelDensity.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDensity.Location = new System.Drawing.Point(3, 419);
            this.panelDensity.Name = "panelDensity";
            this.panelDensity.Size = new System.Drawing.Size(556, 45);
            this.panelDensity.TabIndex = 14;
            // 
            // entryDensity
            // 
            this.entryDensity.IntegerOnly = false;
            this.entryDensity.Location = new System.Drawing.Point(35, 19);
            this.entryDensity.Max = double.MaxValue;
            this.entryDensity.Min = 0D;
            this.entryDensity.Name = "entryDensity";
            this.entryDensity.Size = new System.Drawing.Size(72, 20);
            this.entryDensity.TabIndex = 35;
            this.entryDensity.Text = "0";
            this.entryDensity.Validated += new System.EventHandler(this.EntryDensity_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Density (g/cm³)";
            // 
            // panelTemp
            // 
            this.panelTemp.Controls.Add(this.entryTemp);
            this.panelTemp.Controls.Add(this.label5);
            this.panelTemp.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTemp.Location = new System.Drawing.Point(3, 373);
            this.panelTemp.Name = "panelTemp";
            this.panelTemp.Size = new System.Drawing.Size(556, 46);
            this.panelTemp.TabIndex = 13;
            // 
            // entryTemp
            // 
            this.entryTemp.IntegerOnly = false;
            this.entryTemp.Location = new System.Drawing.Point(35, 19);
            this.entryTemp.Max = double.MaxValue;
            this.entryTemp.Min = 0D;
            this.entryTemp.Name = "entryTemp";
            this.entryTemp.Size = new System.Drawing.Size(72, 20);
            this.entryTemp.TabIndex = 34;
            this.entryTemp.Text = "0";
            this.entryTemp.Validated += new System.EventHandler(this.EntryTemp_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Temperature (°C)";
            // 
            // panelRedox
            // 
            this.panelRedox.Controls.Add(this.entryPE);
            this.panelRedox.Controls.Add(this.entryPESI);
            this.panelRedox.Controls.Add(this.label10);
            this.panelRedox.Controls.Add(this.comboBoxPEPhase);
            this.panelRedox.Controls.Add(this.label11);
            this.panelRedox.Controls.Add(this.radioButtonRedoxCouple);
            this.panelRedox.Controls.Add(this.comboBoxRedoxCouple);
            this.panelRedox.Controls.Add(this.label4);
            this.panelRedox.Controls.Add(this.radioButtonEquilibriumPE);
            this.panelRedox.Controls.Add(this.radioButtonChargePE);
            this.panelRedox.Controls.Add(this.radioButtonConstantPE);
            this.panelRedox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRedox.Location = new System.Drawing.Point(3, 170);
            this.panelRedox.Name = "panelRedox";
            this.panelRedox.Size = new System.Drawing.Size(556, 203);
            this.panelRedox.TabIndex = 12;
            // 
            // entryPE
            // 
            this.entryPE.IntegerOnly = false;
            this.entryPE.Location = new System.Drawing.Point(35, 29);
            this.entryPE.Max = double.MaxValue;
            this.entryPE.Min = double.MinValue;
            this.entryPE.Name = "entryPE";
            this.entryPE.Size = new System.Drawing.Size(72, 20);
            this.entryPE.TabIndex = 33;
            this.entryPE.Text = "0";
            this.entryPE.Validated += new System.EventHandler(this.EntryPE_Validated);
            // 
            // entryPESI
            // 
            this.entryPESI.IntegerOnly = false;
            this.entryPESI.Location = new System.Drawing.Point(210, 115);
            this.entryPESI.Max = double.MaxValue;
            this.entryPESI.Min = double.MinValue;
            this.entryPESI.Name = "entryPESI";
            this.entryPESI.Size = new System.Drawing.Size(72, 20);
            this.entryPESI.TabIndex = 32;
            this.entryPESI.Text = "0";
            this.entryPESI.Validated += new System.EventHandler(this.EntryPESI_Validated);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(207, 96);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 13);
            this.label10.TabIndex = 20;
            this.label10.Text = "Saturation index";
            // 
            // comboBoxPEPhase
            // 
            this.comboBoxPEPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPEPhase.Enabled = false;
            this.comboBoxPEPhase.FormattingEnabled = true;
            this.comboBoxPEPhase.Location = new System.Drawing.Point(75, 115);
            this.comboBoxPEPhase.Name = "comboBoxPEPhase";
            this.comboBoxPEPhase.Size = new System.Drawing.Size(121, 21);
            this.comboBoxPEPhase.TabIndex = 13;
            this.comboBoxPEPhase.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPEPhase_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(51, 96);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(37, 13);
            this.label11.TabIndex = 18;
            this.label11.Text = "Phase";
            // 
            // radioButtonRedoxCouple
            // 
            this.radioButtonRedoxCouple.AutoSize = true;
            this.radioButtonRedoxCouple.Location = new System.Drawing.Point(35, 162);
            this.radioButtonRedoxCouple.Name = "radioButtonRedoxCouple";
            this.radioButtonRedoxCouple.Size = new System.Drawing.Size(91, 17);
            this.radioButtonRedoxCouple.TabIndex = 16;
            this.radioButtonRedoxCouple.TabStop = true;
            this.radioButtonRedoxCouple.Text = "Redox couple";
            this.radioButtonRedoxCouple.UseVisualStyleBackColor = true;
            this.radioButtonRedoxCouple.CheckedChanged += new System.EventHandler(this.RadioButtonRedoxCouple_CheckedChanged);
            // 
            // comboBoxRedoxCouple
            // 
            this.comboBoxRedoxCouple.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRedoxCouple.Enabled = false;
            this.comboBoxRedoxCouple.FormattingEnabled = true;
            this.comboBoxRedoxCouple.Items.AddRange(new object[] {
            "O(0)/O(-2)",
            "N(+5)/(N-3)",
            "N(+5)/N(+3)",
            "Fe(+2)/Fe(+3)",
            "Mn(+2)/Mn(+3)"});
            this.comboBoxRedoxCouple.Location = new System.Drawing.Point(54, 180);
            this.comboBoxRedoxCouple.Name = "comboBoxRedoxCouple";
            this.comboBoxRedoxCouple.Size = new System.Drawing.Size(121, 21);
            this.comboBoxRedoxCouple.TabIndex = 17;
            this.comboBoxRedoxCouple.SelectedIndexChanged += new System.EventHandler(this.ComboBoxRedoxCouple_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Redox";
            // 
            // radioButtonEquilibriumPE
            // 
            this.radioButtonEquilibriumPE.AutoSize = true;
            this.radioButtonEquilibriumPE.Location = new System.Drawing.Point(35, 77);
            this.radioButtonEquilibriumPE.Name = "radioButtonEquilibriumPE";
            this.radioButtonEquilibriumPE.Size = new System.Drawing.Size(209, 17);
            this.radioButtonEquilibriumPE.TabIndex = 12;
            this.radioButtonEquilibriumPE.TabStop = true;
            this.radioButtonEquilibriumPE.Text = "Determined by equilibratrion with phase";
            this.radioButtonEquilibriumPE.UseVisualStyleBackColor = true;
            this.radioButtonEquilibriumPE.CheckedChanged += new System.EventHandler(this.RadioButtonEquilibriumPE_CheckedChanged);
            // 
            // radioButtonChargePE
            // 
            this.radioButtonChargePE.AutoSize = true;
            this.radioButtonChargePE.Location = new System.Drawing.Point(35, 139);
            this.radioButtonChargePE.Name = "radioButtonChargePE";
            this.radioButtonChargePE.Size = new System.Drawing.Size(153, 17);
            this.radioButtonChargePE.TabIndex = 15;
            this.radioButtonChargePE.TabStop = true;
            this.radioButtonChargePE.Text = "Charge (not recommended)";
            this.radioButtonChargePE.UseVisualStyleBackColor = true;
            this.radioButtonChargePE.CheckedChanged += new System.EventHandler(this.RadioButtonChargePE_CheckedChanged);
            // 
            // radioButtonConstantPE
            // 
            this.radioButtonConstantPE.AutoSize = true;
            this.radioButtonConstantPE.Location = new System.Drawing.Point(35, 54);
            this.radioButtonConstantPE.Name = "radioButtonConstantPE";
            this.radioButtonConstantPE.Size = new System.Drawing.Size(140, 17);
            this.radioButtonConstantPE.TabIndex = 11;
            this.radioButtonConstantPE.TabStop = true;
            this.radioButtonConstantPE.Text = "Constant during reaction";
            this.radioButtonConstantPE.UseVisualStyleBackColor = true;
            this.radioButtonConstantPE.CheckedChanged += new System.EventHandler(this.RadioButtonConstantPE_CheckedChanged);
            // 
            // panelpH
            // 
            this.panelpH.Controls.Add(this.entryPHSI);
            this.panelpH.Controls.Add(this.entryPH);
            this.panelpH.Controls.Add(this.label9);
            this.panelpH.Controls.Add(this.comboBoxpHPhase);
            this.panelpH.Controls.Add(this.label8);
            this.panelpH.Controls.Add(this.label3);
            this.panelpH.Controls.Add(this.radioButtonEquilibriumpH);
            this.panelpH.Controls.Add(this.radioButtonChargepH);
            this.panelpH.Controls.Add(this.radioButtonConstantpH);
            this.panelpH.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelpH.Location = new System.Drawing.Point(3, 3);
            this.panelpH.Name = "panelpH";
            this.panelpH.Size = new System.Drawing.Size(556, 167);
            this.panelpH.TabIndex = 11;
            // 
            // entryPHSI
            // 
            this.entryPHSI.IntegerOnly = false;
            this.entryPHSI.Location = new System.Drawing.Point(210, 120);
            this.entryPHSI.Max = double.MaxValue;
            this.entryPHSI.Min = double.MinValue;
            this.entryPHSI.Name = "entryPHSI";
            this.entryPHSI.Size = new System.Drawing.Size(72, 20);
            this.entryPHSI.TabIndex = 31;
            this.entryPHSI.Text = "0";
            this.entryPHSI.Validated += new System.EventHandler(this.EntryPHSI_Validated);
            // 
            // entryPH
            // 
            this.entryPH.IntegerOnly = false;
            this.entryPH.Location = new System.Drawing.Point(35, 27);
            this.entryPH.Max = 14D;
            this.entryPH.Min = 1D;
            this.entryPH.Name = "entryPH";
            this.entryPH.Size = new System.Drawing.Size(72, 20);
            this.entryPH.TabIndex = 30;
            this.entryPH.Text = "1";
            this.entryPH.Validated += new System.EventHandler(this.EntryPH_Validated);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(207, 101);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(83, 13);
            this.label9.TabIndex = 14;
            this.label9.Text = "Saturation index";
            // 
            // comboBoxpHPhase
            // 
            this.comboBoxpHPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxpHPhase.Enabled = false;
            this.comboBoxpHPhase.FormattingEnabled = true;
            this.comboBoxpHPhase.Location = new System.Drawing.Point(75, 120);
            this.comboBoxpHPhase.Name = "comboBoxpHPhase";
            this.comboBoxpHPhase.Size = new System.Drawing.Size(121, 21);
            this.comboBoxpHPhase.TabIndex = 7;
            this.comboBoxpHPhase.SelectedIndexChanged += new System.EventHandler(this.ComboBoxpHPhase_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(51, 101);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(37, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "Phase";
            // 
            // tabPageConcentrations
            // 
            this.tabPageConcentrations.Controls.Add(this.ultraGridConcentrations);
            this.tabPageConcentrations.Controls.Add(this.panelUnit);
            this.tabPageConcentrations.Location = new System.Drawing.Point(4, 22);
            this.tabPageConcentrations.Name = "tabPageConcentrations";
            this.tabPageConcentrations.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConcentrations.Size = new System.Drawing.Size(562, 472);
            this.tabPageConcentrations.TabIndex = 1;
            this.tabPageConcentrations.Text = "Concentrations";
            this.tabPageConcentrations.UseVisualStyleBackColor = true;
            // 
            // ultraGridConcentrations
            // 
            this.ultraGridConcentrations.AllowDrop = true;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridConcentrations.DisplayLayout.Appearance = appearance1;
            this.ultraGridConcentrations.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ultraGridConcentrations.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridConcentrations.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridConcentrations.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridConcentrations.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGridConcentrations.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridConcentrations.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridConcentrations.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraGridConcentrations.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridConcentrations.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridConcentrations.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridConcentrations.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraGridConcentrations.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridConcentrations.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridConcentrations.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGridConcentrations.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraGridConcentrations.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridConcentrations.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridConcentrations.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ultraGridConcentrations.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ultraGridConcentrations.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridConcentrations.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridConcentrations.DisplayLayout.Override.RowAppearance = appearance11;
            this.ultraGridConcentrations.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridConcentrations.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ultraGridConcentrations.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridConcentrations.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridConcentrations.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGridConcentrations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridConcentrations.Location = new System.Drawing.Point(3, 3);
            this.ultraGridConcentrations.Name = "ultraGridConcentrations";
            this.ultraGridConcentrations.Size = new System.Drawing.Size(556, 418);
            this.ultraGridConcentrations.TabIndex = 20;
            this.ultraGridConcentrations.Text = "ultraGrid1";
            this.ultraGridConcentrations.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGridConcentrations_AfterCellUpdate);
            // 
            // panelUnit
            // 
            this.panelUnit.Controls.Add(this.comboBoxUnit);
            this.panelUnit.Controls.Add(this.label7);
            this.panelUnit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelUnit.Location = new System.Drawing.Point(3, 421);
            this.panelUnit.Name = "panelUnit";
            this.panelUnit.Size = new System.Drawing.Size(556, 48);
            this.panelUnit.TabIndex = 13;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Location = new System.Drawing.Point(6, 19);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxUnit.TabIndex = 21;
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnit_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "Default unit";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(92, 58);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(38, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "End Id";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.entryTo);
            this.panel1.Controls.Add(this.entryFrom);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.textBoxDescription);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(582, 100);
            this.panel1.TabIndex = 20;
            // 
            // entryTo
            // 
            this.entryTo.IntegerOnly = true;
            this.entryTo.Location = new System.Drawing.Point(95, 74);
            this.entryTo.Max = 5000D;
            this.entryTo.Min = 0D;
            this.entryTo.Name = "entryTo";
            this.entryTo.Size = new System.Drawing.Size(72, 20);
            this.entryTo.TabIndex = 27;
            this.entryTo.Text = "0";
            this.entryTo.Validated += new System.EventHandler(this.EntryTo_Validated);
            // 
            // entryFrom
            // 
            this.entryFrom.IntegerOnly = true;
            this.entryFrom.Location = new System.Drawing.Point(17, 74);
            this.entryFrom.Max = 5000D;
            this.entryFrom.Min = 0D;
            this.entryFrom.Name = "entryFrom";
            this.entryFrom.Size = new System.Drawing.Size(72, 20);
            this.entryFrom.TabIndex = 26;
            this.entryFrom.Text = "0";
            this.entryFrom.Validated += new System.EventHandler(this.EntryFrom_Validated);
            // 
            // panelConcentrations
            // 
            this.panelConcentrations.Controls.Add(this.tabControl);
            this.panelConcentrations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConcentrations.Location = new System.Drawing.Point(0, 100);
            this.panelConcentrations.Name = "panelConcentrations";
            this.panelConcentrations.Padding = new System.Windows.Forms.Padding(7, 5, 5, 0);
            this.panelConcentrations.Size = new System.Drawing.Size(582, 503);
            this.panelConcentrations.TabIndex = 21;
            // 
            // SolutionSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelConcentrations);
            this.Controls.Add(this.panel1);
            this.Name = "SolutionSettingsControl";
            this.Size = new System.Drawing.Size(582, 603);
            this.Load += new System.EventHandler(this.SolutionSettingsControl_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.panelDensity.ResumeLayout(false);
            this.panelDensity.PerformLayout();
            this.panelTemp.ResumeLayout(false);
            this.panelTemp.PerformLayout();
            this.panelRedox.ResumeLayout(false);
            this.panelRedox.PerformLayout();
            this.panelpH.ResumeLayout(false);
            this.panelpH.PerformLayout();
            this.tabPageConcentrations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridConcentrations)).EndInit();
            this.panelUnit.ResumeLayout(false);
            this.panelUnit.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelConcentrations.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonConstantpH;
        private System.Windows.Forms.RadioButton radioButtonEquilibriumpH;
        private System.Windows.Forms.RadioButton radioButtonChargepH;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageConcentrations;
        private System.Windows.Forms.Panel panelDensity;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelTemp;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelRedox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButtonEquilibriumPE;
        private System.Windows.Forms.RadioButton radioButtonChargePE;
        private System.Windows.Forms.RadioButton radioButtonConstantPE;
        private System.Windows.Forms.Panel panelpH;
        private System.Windows.Forms.Panel panelUnit;
        private System.Windows.Forms.Label label7;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridConcentrations;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxpHPhase;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxRedoxCouple;
        private System.Windows.Forms.RadioButton radioButtonRedoxCouple;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBoxPEPhase;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelConcentrations;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryTo;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryFrom;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryDensity;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryTemp;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryPE;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryPESI;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryPHSI;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryPH;
    }
}
