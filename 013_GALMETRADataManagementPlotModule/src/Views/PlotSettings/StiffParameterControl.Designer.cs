namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class StiffParameterControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StiffParameterControl));
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.gridParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStripParameters = new System.Windows.Forms.ToolStrip();
            this.buttonAddParameter = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteParameters = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).BeginInit();
            this.toolStripParameters.SuspendLayout();
            this.SuspendLayout();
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
            this.gridParameters.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.gridParameters.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridParameters.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridParameters.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridParameters.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridParameters.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            this.gridParameters.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridParameters.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridParameters.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridParameters.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridParameters, "gridParameters");
            this.gridParameters.Name = "gridParameters";
            this.gridParameters.AfterCellActivate += new System.EventHandler(this.GridParameters_AfterCellActivate);
            // 
            // toolStripParameters
            // 
            this.toolStripParameters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddParameter,
            this.buttonDeleteParameters});
            resources.ApplyResources(this.toolStripParameters, "toolStripParameters");
            this.toolStripParameters.Name = "toolStripParameters";
            // 
            // buttonAddParameter
            // 
            this.buttonAddParameter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddParameter.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddParameter, "buttonAddParameter");
            this.buttonAddParameter.Name = "buttonAddParameter";
            this.buttonAddParameter.Click += new System.EventHandler(this.ButtonAddParameter_Click);
            // 
            // buttonDeleteParameters
            // 
            this.buttonDeleteParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteParameters.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteParameters, "buttonDeleteParameters");
            this.buttonDeleteParameters.Name = "buttonDeleteParameters";
            this.buttonDeleteParameters.Click += new System.EventHandler(this.ButtonDeleteParameters_Click);
            // 
            // StiffParameterControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridParameters);
            this.Controls.Add(this.toolStripParameters);
            this.Name = "StiffParameterControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).EndInit();
            this.toolStripParameters.ResumeLayout(false);
            this.toolStripParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.UltraWinGrid.UltraGrid gridParameters;
        private System.Windows.Forms.ToolStrip toolStripParameters;
        private System.Windows.Forms.ToolStripButton buttonAddParameter;
        private System.Windows.Forms.ToolStripButton buttonDeleteParameters;
    }
}
