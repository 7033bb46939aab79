using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
    partial class SurfaceSettingsControl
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
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.panelPhases = new System.Windows.Forms.Panel();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonAdd = new System.Windows.Forms.ToolStripButton();
            this.buttonDelete = new System.Windows.Forms.ToolStripButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxCounterIons = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxDiffusion = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxReaction = new System.Windows.Forms.CheckBox();
            this.checkBoxSaveAsSolution = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.entryEquilibrateSolution = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryTo = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryFrom = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.radioButtonExplicit = new System.Windows.Forms.RadioButton();
            this.radioButtonImplicit = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.entryThickness = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entrySaveAs = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entrySolutionNumber = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.panelPhases.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPhases
            // 
            this.panelPhases.Controls.Add(this.ultraGrid);
            this.panelPhases.Controls.Add(this.toolStrip);
            this.panelPhases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPhases.Location = new System.Drawing.Point(0, 185);
            this.panelPhases.Name = "panelPhases";
            this.panelPhases.Padding = new System.Windows.Forms.Padding(15, 5, 15, 5);
            this.panelPhases.Size = new System.Drawing.Size(697, 110);
            this.panelPhases.TabIndex = 29;
            // 
            // ultraGrid
            // 
            this.ultraGrid.AllowDrop = true;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid.DisplayLayout.Appearance = appearance5;
            this.ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            this.ultraGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance6.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance6.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance6.BackGradientStyle = GradientStyle.Vertical;
            appearance6.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.GroupByBox.Appearance = appearance6;
            appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance7;
            this.ultraGrid.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance8.BackColor2 = System.Drawing.SystemColors.Control;
            appearance8.BackGradientStyle = GradientStyle.Elliptical;
            appearance8.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance8;
            this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance9;
            appearance10.BackColor = System.Drawing.SystemColors.Highlight;
            appearance10.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance10;
            this.ultraGrid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.ultraGrid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance11;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            appearance12.TextTrimming = TextTrimming.EllipsisCharacter;
            this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance12;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance13.BackColor = System.Drawing.SystemColors.Control;
            appearance13.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance13.BackGradientAlignment = GradientAlignment.Element;
            appearance13.BackGradientStyle = GradientStyle.Elliptical;
            appearance13.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance13;
            appearance14.TextHAlignAsString = "Left";
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance14;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            appearance15.BorderColor = System.Drawing.Color.Silver;
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance15;
            this.ultraGrid.DisplayLayout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance16;
            this.ultraGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.ultraGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.ultraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(15, 30);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(667, 75);
            this.ultraGrid.TabIndex = 21;
            this.ultraGrid.Text = "ultraGrid1";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAdd,
            this.buttonDelete});
            this.toolStrip.Location = new System.Drawing.Point(15, 5);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(667, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // buttonAdd
            // 
            this.buttonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAdd.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.plus_16;
            this.buttonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(23, 22);
            this.buttonAdd.Text = "Add phase";
            this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.delete_16;
            this.buttonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(23, 22);
            this.buttonDelete.Text = "Delete selected phases";
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.entrySaveAs);
            this.panel2.Controls.Add(this.entrySolutionNumber);
            this.panel2.Controls.Add(this.entryThickness);
            this.panel2.Controls.Add(this.checkBoxCounterIons);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.comboBoxDiffusion);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.checkBoxReaction);
            this.panel2.Controls.Add(this.checkBoxSaveAsSolution);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 295);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(697, 170);
            this.panel2.TabIndex = 28;
            // 
            // checkBoxCounterIons
            // 
            this.checkBoxCounterIons.AutoSize = true;
            this.checkBoxCounterIons.Location = new System.Drawing.Point(29, 46);
            this.checkBoxCounterIons.Name = "checkBoxCounterIons";
            this.checkBoxCounterIons.Size = new System.Drawing.Size(107, 17);
            this.checkBoxCounterIons.TabIndex = 24;
            this.checkBoxCounterIons.Text = "Counter ions only";
            this.checkBoxCounterIons.UseVisualStyleBackColor = true;
            this.checkBoxCounterIons.CheckedChanged += new System.EventHandler(this.CheckBoxCounterIons_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(317, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Thickness";
            // 
            // comboBoxDiffusion
            // 
            this.comboBoxDiffusion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDiffusion.FormattingEnabled = true;
            this.comboBoxDiffusion.Items.AddRange(new object[] {
            "None",
            "No electrical double layer calculation",
            "Include diffuse layer calculation"});
            this.comboBoxDiffusion.Location = new System.Drawing.Point(17, 19);
            this.comboBoxDiffusion.Name = "comboBoxDiffusion";
            this.comboBoxDiffusion.Size = new System.Drawing.Size(297, 21);
            this.comboBoxDiffusion.TabIndex = 14;
            this.comboBoxDiffusion.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDiffusion_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Layer diffusion";
            // 
            // checkBoxReaction
            // 
            this.checkBoxReaction.AutoSize = true;
            this.checkBoxReaction.Location = new System.Drawing.Point(17, 77);
            this.checkBoxReaction.Name = "checkBoxReaction";
            this.checkBoxReaction.Size = new System.Drawing.Size(299, 17);
            this.checkBoxReaction.TabIndex = 12;
            this.checkBoxReaction.Text = "During a reaction, this surface will equilibrate with solution:";
            this.checkBoxReaction.UseVisualStyleBackColor = true;
            // 
            // checkBoxSaveAsSolution
            // 
            this.checkBoxSaveAsSolution.AutoSize = true;
            this.checkBoxSaveAsSolution.Location = new System.Drawing.Point(17, 123);
            this.checkBoxSaveAsSolution.Name = "checkBoxSaveAsSolution";
            this.checkBoxSaveAsSolution.Size = new System.Drawing.Size(107, 17);
            this.checkBoxSaveAsSolution.TabIndex = 10;
            this.checkBoxSaveAsSolution.Text = "Save as solution:";
            this.checkBoxSaveAsSolution.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.entryEquilibrateSolution);
            this.panel1.Controls.Add(this.entryTo);
            this.panel1.Controls.Add(this.entryFrom);
            this.panel1.Controls.Add(this.radioButtonExplicit);
            this.panel1.Controls.Add(this.radioButtonImplicit);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.textBoxDescription);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(697, 185);
            this.panel1.TabIndex = 27;
            // 
            // entryEquilibrateSolution
            // 
            this.entryEquilibrateSolution.IntegerOnly = true;
            this.entryEquilibrateSolution.Location = new System.Drawing.Point(36, 135);
            this.entryEquilibrateSolution.Max = 5000D;
            this.entryEquilibrateSolution.Min = 0D;
            this.entryEquilibrateSolution.Name = "entryEquilibrateSolution";
            this.entryEquilibrateSolution.Size = new System.Drawing.Size(72, 20);
            this.entryEquilibrateSolution.TabIndex = 26;
            this.entryEquilibrateSolution.Text = "0";
            this.entryEquilibrateSolution.Validated += new System.EventHandler(this.EntryEquilibrateSolution_Validated);
            // 
            // entryTo
            // 
            this.entryTo.IntegerOnly = true;
            this.entryTo.Location = new System.Drawing.Point(95, 74);
            this.entryTo.Max = 5000D;
            this.entryTo.Min = 0D;
            this.entryTo.Name = "entryTo";
            this.entryTo.Size = new System.Drawing.Size(72, 20);
            this.entryTo.TabIndex = 25;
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
            this.entryFrom.TabIndex = 24;
            this.entryFrom.Text = "0";
            this.entryFrom.Validated += new System.EventHandler(this.EntryFrom_Validated);
            // 
            // radioButtonExplicit
            // 
            this.radioButtonExplicit.AutoSize = true;
            this.radioButtonExplicit.Location = new System.Drawing.Point(17, 162);
            this.radioButtonExplicit.Name = "radioButtonExplicit";
            this.radioButtonExplicit.Size = new System.Drawing.Size(311, 17);
            this.radioButtonExplicit.TabIndex = 21;
            this.radioButtonExplicit.TabStop = true;
            this.radioButtonExplicit.Text = "Explicit Definition: Analysed or estimated surface composition";
            this.radioButtonExplicit.UseVisualStyleBackColor = true;
            // 
            // radioButtonImplicit
            // 
            this.radioButtonImplicit.AutoSize = true;
            this.radioButtonImplicit.Location = new System.Drawing.Point(17, 112);
            this.radioButtonImplicit.Name = "radioButtonImplicit";
            this.radioButtonImplicit.Size = new System.Drawing.Size(408, 17);
            this.radioButtonImplicit.TabIndex = 20;
            this.radioButtonImplicit.TabStop = true;
            this.radioButtonImplicit.Text = "Implicit Definition: Surface assemblage is defined to be in equilibrium with solu" +
    "tion:";
            this.radioButtonImplicit.UseVisualStyleBackColor = true;
            this.radioButtonImplicit.CheckedChanged += new System.EventHandler(this.RadioButtonImplicit_CheckedChanged);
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
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(92, 58);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(16, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "to";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(17, 25);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(667, 20);
            this.textBoxDescription.TabIndex = 1;
            this.textBoxDescription.TextChanged += new System.EventHandler(this.TextBoxDescription_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Number";
            // 
            // entryThickness
            // 
            this.entryThickness.IntegerOnly = false;
            this.entryThickness.Location = new System.Drawing.Point(320, 20);
            this.entryThickness.Max = 1.7976931348623157E+308D;
            this.entryThickness.Min = 0D;
            this.entryThickness.Name = "entryThickness";
            this.entryThickness.Size = new System.Drawing.Size(72, 20);
            this.entryThickness.TabIndex = 29;
            this.entryThickness.Text = "0";
            this.entryThickness.Validated += new System.EventHandler(this.EntryThickness_Validated);
            // 
            // entrySaveAs
            // 
            this.entrySaveAs.IntegerOnly = true;
            this.entrySaveAs.Location = new System.Drawing.Point(17, 142);
            this.entrySaveAs.Max = 5000D;
            this.entrySaveAs.Min = 0D;
            this.entrySaveAs.Name = "entrySaveAs";
            this.entrySaveAs.Size = new System.Drawing.Size(72, 20);
            this.entrySaveAs.TabIndex = 31;
            this.entrySaveAs.Text = "0";
            // 
            // entrySolutionNumber
            // 
            this.entrySolutionNumber.IntegerOnly = true;
            this.entrySolutionNumber.Location = new System.Drawing.Point(17, 97);
            this.entrySolutionNumber.Max = 5000D;
            this.entrySolutionNumber.Min = 0D;
            this.entrySolutionNumber.Name = "entrySolutionNumber";
            this.entrySolutionNumber.Size = new System.Drawing.Size(72, 20);
            this.entrySolutionNumber.TabIndex = 30;
            this.entrySolutionNumber.Text = "0";
            // 
            // SurfaceSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPhases);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "SurfaceSettingsControl";
            this.Size = new System.Drawing.Size(697, 465);
            this.Load += new System.EventHandler(this.SurfaceSettingsControl_Load);
            this.panelPhases.ResumeLayout(false);
            this.panelPhases.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelPhases;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton buttonAdd;
        private System.Windows.Forms.ToolStripButton buttonDelete;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox checkBoxReaction;
        private System.Windows.Forms.CheckBox checkBoxSaveAsSolution;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonExplicit;
        private System.Windows.Forms.RadioButton radioButtonImplicit;
        private UltraGrid ultraGrid;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryTo;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryFrom;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryEquilibrateSolution;
        private System.Windows.Forms.CheckBox checkBoxCounterIons;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxDiffusion;
        private System.Windows.Forms.Label label3;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryThickness;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entrySaveAs;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entrySolutionNumber;
    }
}
