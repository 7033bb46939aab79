namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class PaletteEditorForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaletteEditorForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.groupBoxPresets = new System.Windows.Forms.GroupBox();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonEqual = new System.Windows.Forms.Button();
            this.buttonLog = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownClasses = new System.Windows.Forms.NumericUpDown();
            this.groupBoxClasses = new System.Windows.Forms.GroupBox();
            this.radioButtonClassified = new System.Windows.Forms.RadioButton();
            this.radioButtonStretched = new System.Windows.Forms.RadioButton();
            this.labelColorMax = new System.Windows.Forms.Label();
            this.labelColorMin = new System.Windows.Forms.Label();
            this.panelColorRamp = new System.Windows.Forms.Panel();
            this.panelColorGridView = new System.Windows.Forms.Panel();
            this.ultraGridColor = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.dialogButtonStripManager = new GALMETRA.Common.Controls.DialogButtonStripManager(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBoxPresets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownClasses)).BeginInit();
            this.groupBoxClasses.SuspendLayout();
            this.panelColorGridView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridColor)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonApply);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 467);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(439, 32);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(361, 3);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 4;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // groupBoxPresets
            // 
            this.groupBoxPresets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPresets.Controls.Add(this.buttonDefault);
            this.groupBoxPresets.Controls.Add(this.buttonEqual);
            this.groupBoxPresets.Controls.Add(this.buttonLog);
            this.groupBoxPresets.Location = new System.Drawing.Point(177, 12);
            this.groupBoxPresets.Name = "groupBoxPresets";
            this.groupBoxPresets.Size = new System.Drawing.Size(146, 134);
            this.groupBoxPresets.TabIndex = 13;
            this.groupBoxPresets.TabStop = false;
            this.groupBoxPresets.Text = "Presets";
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(18, 83);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(111, 23);
            this.buttonDefault.TabIndex = 21;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonEqual
            // 
            this.buttonEqual.Location = new System.Drawing.Point(18, 26);
            this.buttonEqual.Name = "buttonEqual";
            this.buttonEqual.Size = new System.Drawing.Size(111, 23);
            this.buttonEqual.TabIndex = 20;
            this.buttonEqual.Text = "Equal intervals";
            this.buttonEqual.UseVisualStyleBackColor = true;
            this.buttonEqual.Click += new System.EventHandler(this.buttonEqual_Click);
            // 
            // buttonLog
            // 
            this.buttonLog.Location = new System.Drawing.Point(18, 55);
            this.buttonLog.Name = "buttonLog";
            this.buttonLog.Size = new System.Drawing.Size(111, 23);
            this.buttonLog.TabIndex = 19;
            this.buttonLog.Text = "Log intervals";
            this.buttonLog.UseVisualStyleBackColor = true;
            this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(14, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Number of classes";
            // 
            // numericUpDownClasses
            // 
            this.numericUpDownClasses.Location = new System.Drawing.Point(17, 104);
            this.numericUpDownClasses.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numericUpDownClasses.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownClasses.Name = "numericUpDownClasses";
            this.numericUpDownClasses.Size = new System.Drawing.Size(91, 20);
            this.numericUpDownClasses.TabIndex = 2;
            this.numericUpDownClasses.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numericUpDownClasses.ValueChanged += new System.EventHandler(this.numericUpDownClasses_ValueChanged);
            // 
            // groupBoxClasses
            // 
            this.groupBoxClasses.Controls.Add(this.radioButtonClassified);
            this.groupBoxClasses.Controls.Add(this.radioButtonStretched);
            this.groupBoxClasses.Controls.Add(this.numericUpDownClasses);
            this.groupBoxClasses.Controls.Add(this.label1);
            this.groupBoxClasses.Location = new System.Drawing.Point(10, 12);
            this.groupBoxClasses.Name = "groupBoxClasses";
            this.groupBoxClasses.Size = new System.Drawing.Size(161, 134);
            this.groupBoxClasses.TabIndex = 12;
            this.groupBoxClasses.TabStop = false;
            this.groupBoxClasses.Text = "Classes";
            // 
            // radioButtonClassified
            // 
            this.radioButtonClassified.AutoSize = true;
            this.radioButtonClassified.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonClassified.Location = new System.Drawing.Point(17, 49);
            this.radioButtonClassified.Name = "radioButtonClassified";
            this.radioButtonClassified.Size = new System.Drawing.Size(69, 17);
            this.radioButtonClassified.TabIndex = 1;
            this.radioButtonClassified.Text = "Classified";
            this.radioButtonClassified.UseVisualStyleBackColor = true;
            // 
            // radioButtonStretched
            // 
            this.radioButtonStretched.AutoSize = true;
            this.radioButtonStretched.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonStretched.Location = new System.Drawing.Point(17, 26);
            this.radioButtonStretched.Name = "radioButtonStretched";
            this.radioButtonStretched.Size = new System.Drawing.Size(71, 17);
            this.radioButtonStretched.TabIndex = 0;
            this.radioButtonStretched.Text = "Stretched";
            this.radioButtonStretched.UseVisualStyleBackColor = true;
            this.radioButtonStretched.CheckedChanged += new System.EventHandler(this.radioButtonStretch_CheckedChanged);
            // 
            // labelColorMax
            // 
            this.labelColorMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelColorMax.AutoSize = true;
            this.labelColorMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelColorMax.Location = new System.Drawing.Point(329, 21);
            this.labelColorMax.Name = "labelColorMax";
            this.labelColorMax.Size = new System.Drawing.Size(61, 13);
            this.labelColorMax.TabIndex = 16;
            this.labelColorMax.Text = "Max: ####";
            // 
            // labelColorMin
            // 
            this.labelColorMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelColorMin.AutoSize = true;
            this.labelColorMin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelColorMin.Location = new System.Drawing.Point(329, 448);
            this.labelColorMin.Name = "labelColorMin";
            this.labelColorMin.Size = new System.Drawing.Size(58, 13);
            this.labelColorMin.TabIndex = 17;
            this.labelColorMin.Text = "Min: ####";
            // 
            // panelColorRamp
            // 
            this.panelColorRamp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelColorRamp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelColorRamp.Location = new System.Drawing.Point(332, 44);
            this.panelColorRamp.Name = "panelColorRamp";
            this.panelColorRamp.Size = new System.Drawing.Size(95, 401);
            this.panelColorRamp.TabIndex = 15;
            this.panelColorRamp.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColorRamp_Paint);
            this.panelColorRamp.Resize += new System.EventHandler(this.panelColorRamp_Resize);
            // 
            // panelColorGridView
            // 
            this.panelColorGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelColorGridView.Controls.Add(this.ultraGridColor);
            this.panelColorGridView.Location = new System.Drawing.Point(12, 152);
            this.panelColorGridView.Name = "panelColorGridView";
            this.panelColorGridView.Size = new System.Drawing.Size(311, 309);
            this.panelColorGridView.TabIndex = 14;
            // 
            // ultraGridColor
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridColor.DisplayLayout.Appearance = appearance1;
            this.ultraGridColor.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ultraGridColor.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridColor.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridColor.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridColor.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGridColor.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridColor.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridColor.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraGridColor.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridColor.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridColor.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridColor.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraGridColor.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridColor.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridColor.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGridColor.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraGridColor.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridColor.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridColor.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ultraGridColor.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ultraGridColor.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridColor.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridColor.DisplayLayout.Override.RowAppearance = appearance11;
            this.ultraGridColor.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridColor.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ultraGridColor.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridColor.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridColor.Location = new System.Drawing.Point(0, 0);
            this.ultraGridColor.Name = "ultraGridColor";
            this.ultraGridColor.Size = new System.Drawing.Size(311, 309);
            this.ultraGridColor.TabIndex = 3;
            this.ultraGridColor.Text = "ultraGrid1";
            this.ultraGridColor.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridColor_AfterCellUpdate);
            // 
            // dialogButtonStripManager
            // 
            this.dialogButtonStripManager.ButtonPanel = this.flowLayoutPanel1;
            this.dialogButtonStripManager.UseAcceptButton = false;
            this.dialogButtonStripManager.UseCancelButton = false;
            this.dialogButtonStripManager.OkClicked += new System.EventHandler(this.dialogButtonStripManager_OkClicked);
            this.dialogButtonStripManager.CancelClicked += new System.EventHandler(this.dialogButtonStripManager_CancelClicked);
            // 
            // PaletteEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 499);
            this.Controls.Add(this.groupBoxPresets);
            this.Controls.Add(this.groupBoxClasses);
            this.Controls.Add(this.labelColorMax);
            this.Controls.Add(this.labelColorMin);
            this.Controls.Add(this.panelColorRamp);
            this.Controls.Add(this.panelColorGridView);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "PaletteEditorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Palette Editor";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBoxPresets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownClasses)).EndInit();
            this.groupBoxClasses.ResumeLayout(false);
            this.groupBoxClasses.PerformLayout();
            this.panelColorGridView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridColor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Common.Controls.DialogButtonStripManager dialogButtonStripManager;
        private System.Windows.Forms.GroupBox groupBoxPresets;
        private System.Windows.Forms.NumericUpDown numericUpDownClasses;
        private System.Windows.Forms.GroupBox groupBoxClasses;
        private System.Windows.Forms.RadioButton radioButtonClassified;
        private System.Windows.Forms.RadioButton radioButtonStretched;
        private System.Windows.Forms.Label labelColorMax;
        private System.Windows.Forms.Label labelColorMin;
        private System.Windows.Forms.Panel panelColorRamp;
        private System.Windows.Forms.Panel panelColorGridView;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridColor;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonLog;
        private System.Windows.Forms.Button buttonEqual;
        private System.Windows.Forms.Button buttonDefault;
    }
}
