namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class DefaultParameterControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultParameterControl));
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
            this.panelGrouping = new System.Windows.Forms.Panel();
            this.checkBoxContinuous = new System.Windows.Forms.CheckBox();
            this.labelCategories = new System.Windows.Forms.Label();
            this.upDownCategories = new System.Windows.Forms.NumericUpDown();
            this.comboBoxGrouping = new System.Windows.Forms.ComboBox();
            this.labelGrouping = new System.Windows.Forms.Label();
            this.gridParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStripParameters = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddParameter = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteParameters = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonMoveParameterUp = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveParameterDown = new System.Windows.Forms.ToolStripButton();
            this.panelGrouping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCategories)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).BeginInit();
            this.toolStripParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGrouping
            // 
            this.panelGrouping.Controls.Add(this.checkBoxContinuous);
            this.panelGrouping.Controls.Add(this.labelCategories);
            this.panelGrouping.Controls.Add(this.upDownCategories);
            this.panelGrouping.Controls.Add(this.comboBoxGrouping);
            this.panelGrouping.Controls.Add(this.labelGrouping);
            resources.ApplyResources(this.panelGrouping, "panelGrouping");
            this.panelGrouping.Name = "panelGrouping";
            // 
            // checkBoxContinuous
            // 
            resources.ApplyResources(this.checkBoxContinuous, "checkBoxContinuous");
            this.checkBoxContinuous.Name = "checkBoxContinuous";
            this.checkBoxContinuous.UseVisualStyleBackColor = true;
            this.checkBoxContinuous.CheckedChanged += new System.EventHandler(this.CheckBoxContinuous_CheckedChanged);
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.AutoEllipsis = true;
            this.labelCategories.Name = "labelCategories";
            // 
            // upDownCategories
            // 
            resources.ApplyResources(this.upDownCategories, "upDownCategories");
            this.upDownCategories.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.upDownCategories.Name = "upDownCategories";
            this.upDownCategories.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownCategories.ValueChanged += new System.EventHandler(this.UpDownCategories_ValueChanged);
            // 
            // comboBoxGrouping
            // 
            this.comboBoxGrouping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGrouping.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxGrouping, "comboBoxGrouping");
            this.comboBoxGrouping.Name = "comboBoxGrouping";
            this.comboBoxGrouping.SelectedIndexChanged += new System.EventHandler(this.ComboBoxGrouping_SelectedIndexChanged);
            // 
            // labelGrouping
            // 
            resources.ApplyResources(this.labelGrouping, "labelGrouping");
            this.labelGrouping.Name = "labelGrouping";
            // 
            // gridParameters
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridParameters.DisplayLayout.Appearance = appearance1;
            this.gridParameters.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridParameters.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridParameters.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridParameters.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridParameters.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridParameters.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridParameters.DisplayLayout.MaxBandDepth = 1;
            this.gridParameters.DisplayLayout.MaxColScrollRegions = 1;
            this.gridParameters.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridParameters.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridParameters.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridParameters.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridParameters.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridParameters.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridParameters.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridParameters.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridParameters.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridParameters.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridParameters.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridParameters.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridParameters.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridParameters.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridParameters.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridParameters.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridParameters.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridParameters.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridParameters, "gridParameters");
            this.gridParameters.Name = "gridParameters";
            this.gridParameters.AfterCellActivate += new System.EventHandler(this.GridParameters_AfterCellActivate);
            this.gridParameters.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridParameters_AfterCellUpdate);
            this.gridParameters.AfterRowActivate += new System.EventHandler(this.GridParameters_AfterRowActivate);
            this.gridParameters.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridParameters_AfterCellListCloseUp);
            // 
            // toolStripParameters
            // 
            this.toolStripParameters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddParameter,
            this.toolStripButtonDeleteParameters,
            this.toolStripSeparator1,
            this.buttonMoveParameterUp,
            this.buttonMoveParameterDown});
            resources.ApplyResources(this.toolStripParameters, "toolStripParameters");
            this.toolStripParameters.Name = "toolStripParameters";
            // 
            // toolStripButtonAddParameter
            // 
            this.toolStripButtonAddParameter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddParameter.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAddParameter, "toolStripButtonAddParameter");
            this.toolStripButtonAddParameter.Name = "toolStripButtonAddParameter";
            this.toolStripButtonAddParameter.Click += new System.EventHandler(this.ButtonAddParameter_Click);
            // 
            // toolStripButtonDeleteParameters
            // 
            this.toolStripButtonDeleteParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteParameters.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonDeleteParameters, "toolStripButtonDeleteParameters");
            this.toolStripButtonDeleteParameters.Name = "toolStripButtonDeleteParameters";
            this.toolStripButtonDeleteParameters.Click += new System.EventHandler(this.ToolStripButtonDeleteParameters_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonMoveParameterUp
            // 
            this.buttonMoveParameterUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveParameterUp.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_up_16;
            resources.ApplyResources(this.buttonMoveParameterUp, "buttonMoveParameterUp");
            this.buttonMoveParameterUp.Name = "buttonMoveParameterUp";
            this.buttonMoveParameterUp.Click += new System.EventHandler(this.ButtonMoveParameterUp_Click);
            // 
            // buttonMoveParameterDown
            // 
            this.buttonMoveParameterDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveParameterDown.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_down_16;
            resources.ApplyResources(this.buttonMoveParameterDown, "buttonMoveParameterDown");
            this.buttonMoveParameterDown.Name = "buttonMoveParameterDown";
            this.buttonMoveParameterDown.Click += new System.EventHandler(this.ButtonMoveParameterDown_Click);
            // 
            // DefaultParameterControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridParameters);
            this.Controls.Add(this.toolStripParameters);
            this.Controls.Add(this.panelGrouping);
            this.Name = "DefaultParameterControl";
            this.panelGrouping.ResumeLayout(false);
            this.panelGrouping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCategories)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).EndInit();
            this.toolStripParameters.ResumeLayout(false);
            this.toolStripParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelGrouping;
        private System.Windows.Forms.CheckBox checkBoxContinuous;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.NumericUpDown upDownCategories;
        private System.Windows.Forms.ComboBox comboBoxGrouping;
        private System.Windows.Forms.Label labelGrouping;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridParameters;
        private System.Windows.Forms.ToolStrip toolStripParameters;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddParameter;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteParameters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonMoveParameterUp;
        private System.Windows.Forms.ToolStripButton buttonMoveParameterDown;
    }
}
