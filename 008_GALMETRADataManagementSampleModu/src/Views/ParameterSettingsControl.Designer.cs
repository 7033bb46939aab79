namespace GALMETRA.DataManagement.SampleModule.Views
{
    partial class ParameterSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSettingsControl));
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            this.gridParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonAutoMap = new System.Windows.Forms.ToolStripButton();
            this.buttonCreateMissing = new System.Windows.Forms.ToolStripButton();
            this.labelWarning = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageRequired = new System.Windows.Forms.TabPage();
            this.tabPageOptional = new System.Windows.Forms.TabPage();
            this.gridOptional = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageRequired.SuspendLayout();
            this.tabPageOptional.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptional)).BeginInit();
            this.SuspendLayout();
            // 
            // gridParameters
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridParameters.DisplayLayout.Appearance = appearance1;
            this.gridParameters.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridParameters.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridParameters.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridParameters.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridParameters.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridParameters.DisplayLayout.MaxColScrollRegions = 1;
            this.gridParameters.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridParameters.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridParameters.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridParameters.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Silver;
            appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridParameters.DisplayLayout.Override.CellAppearance = appearance6;
            this.gridParameters.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridParameters.DisplayLayout.Override.CellPadding = 0;
            this.gridParameters.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            appearance7.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance7.BorderColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            resources.ApplyResources(appearance8, "appearance8");
            this.gridParameters.DisplayLayout.Override.HeaderAppearance = appearance8;
            this.gridParameters.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridParameters.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            this.gridParameters.DisplayLayout.Override.RowAppearance = appearance9;
            this.gridParameters.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridParameters.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridParameters.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridParameters.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridParameters.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this.gridParameters.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridParameters.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridParameters, "gridParameters");
            this.gridParameters.Name = "gridParameters";
            this.gridParameters.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridParameters_AfterCellUpdate);
            this.gridParameters.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.GridParameters_ClickCell);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAutoMap,
            this.buttonCreateMissing});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // buttonAutoMap
            // 
            this.buttonAutoMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAutoMap.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.pieces_16;
            resources.ApplyResources(this.buttonAutoMap, "buttonAutoMap");
            this.buttonAutoMap.Name = "buttonAutoMap";
            this.buttonAutoMap.Click += new System.EventHandler(this.ButtonAutoMap_Click);
            // 
            // buttonCreateMissing
            // 
            this.buttonCreateMissing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCreateMissing.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.cube_molecule_add_16;
            resources.ApplyResources(this.buttonCreateMissing, "buttonCreateMissing");
            this.buttonCreateMissing.Name = "buttonCreateMissing";
            this.buttonCreateMissing.Click += new System.EventHandler(this.ButtonCreateMissing_Click);
            // 
            // labelWarning
            // 
            this.labelWarning.AutoEllipsis = true;
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageRequired);
            this.tabControl.Controls.Add(this.tabPageOptional);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageRequired
            // 
            this.tabPageRequired.Controls.Add(this.gridParameters);
            this.tabPageRequired.Controls.Add(this.labelWarning);
            resources.ApplyResources(this.tabPageRequired, "tabPageRequired");
            this.tabPageRequired.Name = "tabPageRequired";
            this.tabPageRequired.UseVisualStyleBackColor = true;
            // 
            // tabPageOptional
            // 
            this.tabPageOptional.Controls.Add(this.gridOptional);
            this.tabPageOptional.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPageOptional, "tabPageOptional");
            this.tabPageOptional.Name = "tabPageOptional";
            this.tabPageOptional.UseVisualStyleBackColor = true;
            // 
            // gridOptional
            // 
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridOptional.DisplayLayout.Appearance = appearance11;
            this.gridOptional.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridOptional.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.gridOptional.DisplayLayout.GroupByBox.Appearance = appearance12;
            appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridOptional.DisplayLayout.GroupByBox.BandLabelAppearance = appearance13;
            this.gridOptional.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance14.BackColor2 = System.Drawing.SystemColors.Control;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridOptional.DisplayLayout.GroupByBox.PromptAppearance = appearance14;
            this.gridOptional.DisplayLayout.MaxColScrollRegions = 1;
            this.gridOptional.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridOptional.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridOptional.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridOptional.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            this.gridOptional.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BorderColor = System.Drawing.Color.Silver;
            appearance16.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridOptional.DisplayLayout.Override.CellAppearance = appearance16;
            this.gridOptional.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridOptional.DisplayLayout.Override.CellPadding = 0;
            this.gridOptional.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance17.BackColor = System.Drawing.SystemColors.Control;
            appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance17.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance17.BorderColor = System.Drawing.SystemColors.Window;
            this.gridOptional.DisplayLayout.Override.GroupByRowAppearance = appearance17;
            resources.ApplyResources(appearance18, "appearance18");
            this.gridOptional.DisplayLayout.Override.HeaderAppearance = appearance18;
            this.gridOptional.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridOptional.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            this.gridOptional.DisplayLayout.Override.RowAppearance = appearance19;
            this.gridOptional.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridOptional.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridOptional.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridOptional.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            appearance20.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridOptional.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
            this.gridOptional.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridOptional.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridOptional, "gridOptional");
            this.gridOptional.Name = "gridOptional";
            this.gridOptional.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridParameters_AfterCellUpdate);
            this.gridOptional.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.GridParameters_ClickCell);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ParameterSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolStrip);
            this.Name = "ParameterSettingsControl";
            this.Load += new System.EventHandler(this.ParameterSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageRequired.ResumeLayout(false);
            this.tabPageOptional.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridOptional)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid gridParameters;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton buttonAutoMap;
        private System.Windows.Forms.ToolStripButton buttonCreateMissing;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageRequired;
        private System.Windows.Forms.TabPage tabPageOptional;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridOptional;
        private System.Windows.Forms.Label label1;
    }
}
