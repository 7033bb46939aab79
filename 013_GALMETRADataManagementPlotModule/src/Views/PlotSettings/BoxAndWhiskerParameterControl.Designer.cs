namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class BoxAndWhiskerParameterControl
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
            this.parameterPicker = new GALMETRA.DataManagement.Chemistry.Design.ParameterPicker();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.gridParameters = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStripOrder = new System.Windows.Forms.ToolStrip();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.buttonAddAndCombine = new System.Windows.Forms.Button();
            this.buttonRemoveSelected = new System.Windows.Forms.Button();
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveToTop = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveToBottom = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.defaultParameterControl1 = new GALMETRA.DataManagement.PlotModule.Views.PlotSettings.DefaultParameterControl();
            this.panelMultiparameter = new System.Windows.Forms.Panel();
            this.comboBoxStyle = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).BeginInit();
            this.toolStripOrder.SuspendLayout();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelMultiparameter.SuspendLayout();
            this.SuspendLayout();
            // 
            // parameterPicker
            // 
            this.parameterPicker.AllowMultiSelect = true;
            this.parameterPicker.CustomSelection = GALMETRA.DataManagement.Chemistry.ParameterGroupType.All;
            this.parameterPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parameterPicker.HighlightRequiredParameters = false;
            this.parameterPicker.Location = new System.Drawing.Point(32, 19);
            this.parameterPicker.Name = "parameterPicker";
            this.parameterPicker.ShowAnalyzedParameters = true;
            this.parameterPicker.ShowCalculatedParameters = true;
            this.parameterPicker.ShowEmptyParameter = false;
            this.parameterPicker.ShowLabelMultiSelect = false;
            this.parameterPicker.ShowModeledParameters = false;
            this.parameterPicker.ShowRequiredParameters = false;
            this.parameterPicker.ShowSampleParameters = true;
            this.parameterPicker.ShowStandardParameters = true;
            this.parameterPicker.ShowStationParameters = true;
            this.parameterPicker.Size = new System.Drawing.Size(286, 467);
            this.parameterPicker.TabIndex = 0;
            this.parameterPicker.UseCustomGroups = false;
            this.parameterPicker.ParameterDoubleClicked += new GALMETRA.DataManagement.Chemistry.Design.ParameterPicker.ParameterSelectionHandler(this.ParameterPicker_ParameterDoubleClicked);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.gridParameters);
            this.splitContainer.Panel1.Controls.Add(this.toolStripOrder);
            this.splitContainer.Panel1.Controls.Add(this.label2);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.parameterPicker);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Panel2.Controls.Add(this.panelButtons);
            this.splitContainer.Size = new System.Drawing.Size(481, 486);
            this.splitContainer.SplitterDistance = 159;
            this.splitContainer.TabIndex = 3;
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
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridParameters.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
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
            this.gridParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridParameters.Location = new System.Drawing.Point(0, 44);
            this.gridParameters.Name = "gridParameters";
            this.gridParameters.Size = new System.Drawing.Size(159, 442);
            this.gridParameters.TabIndex = 37;
            this.gridParameters.Text = "ultraGrid1";
            // 
            // toolStripOrder
            // 
            this.toolStripOrder.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonMoveUp,
            this.buttonMoveToTop,
            this.buttonMoveDown,
            this.buttonMoveToBottom});
            this.toolStripOrder.Location = new System.Drawing.Point(0, 19);
            this.toolStripOrder.Name = "toolStripOrder";
            this.toolStripOrder.Size = new System.Drawing.Size(159, 25);
            this.toolStripOrder.TabIndex = 3;
            this.toolStripOrder.Text = "toolStrip1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(3);
            this.label2.Size = new System.Drawing.Size(86, 19);
            this.label2.TabIndex = 38;
            this.label2.Text = "Plot parameters";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(32, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(111, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Available parameters";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonRemoveAll);
            this.panelButtons.Controls.Add(this.buttonAddAndCombine);
            this.panelButtons.Controls.Add(this.buttonRemoveSelected);
            this.panelButtons.Controls.Add(this.buttonAddAll);
            this.panelButtons.Controls.Add(this.buttonAddSelected);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(32, 486);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonRemoveAll
            // 
            this.buttonRemoveAll.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_right2_16;
            this.buttonRemoveAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveAll.Location = new System.Drawing.Point(3, 148);
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.buttonRemoveAll.Size = new System.Drawing.Size(25, 25);
            this.buttonRemoveAll.TabIndex = 44;
            this.toolTip1.SetToolTip(this.buttonRemoveAll, "Remove all parameters");
            this.buttonRemoveAll.UseVisualStyleBackColor = true;
            this.buttonRemoveAll.Click += new System.EventHandler(this.ButtonRemoveAll_Click);
            // 
            // buttonAddAndCombine
            // 
            this.buttonAddAndCombine.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_left_add_16;
            this.buttonAddAndCombine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddAndCombine.Location = new System.Drawing.Point(3, 55);
            this.buttonAddAndCombine.Name = "buttonAddAndCombine";
            this.buttonAddAndCombine.Size = new System.Drawing.Size(25, 25);
            this.buttonAddAndCombine.TabIndex = 43;
            this.toolTip1.SetToolTip(this.buttonAddAndCombine, "Add selected parameters as single parameter");
            this.buttonAddAndCombine.UseVisualStyleBackColor = true;
            this.buttonAddAndCombine.Click += new System.EventHandler(this.ButtonAddAndCombine_Click);
            // 
            // buttonRemoveSelected
            // 
            this.buttonRemoveSelected.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_right_16;
            this.buttonRemoveSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveSelected.Location = new System.Drawing.Point(3, 117);
            this.buttonRemoveSelected.Name = "buttonRemoveSelected";
            this.buttonRemoveSelected.Size = new System.Drawing.Size(25, 25);
            this.buttonRemoveSelected.TabIndex = 42;
            this.toolTip1.SetToolTip(this.buttonRemoveSelected, "Remove selected parameters");
            this.buttonRemoveSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveSelected.Click += new System.EventHandler(this.ButtonRemoveSelected_Click);
            // 
            // buttonAddAll
            // 
            this.buttonAddAll.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_left2_16;
            this.buttonAddAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddAll.Location = new System.Drawing.Point(3, 86);
            this.buttonAddAll.Name = "buttonAddAll";
            this.buttonAddAll.Size = new System.Drawing.Size(25, 25);
            this.buttonAddAll.TabIndex = 41;
            this.toolTip1.SetToolTip(this.buttonAddAll, "Add all parameters in selected group");
            this.buttonAddAll.UseVisualStyleBackColor = true;
            this.buttonAddAll.Click += new System.EventHandler(this.ButtonAddAll_Click);
            // 
            // buttonAddSelected
            // 
            this.buttonAddSelected.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_left_16;
            this.buttonAddSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddSelected.Location = new System.Drawing.Point(3, 24);
            this.buttonAddSelected.Name = "buttonAddSelected";
            this.buttonAddSelected.Size = new System.Drawing.Size(25, 25);
            this.buttonAddSelected.TabIndex = 40;
            this.toolTip1.SetToolTip(this.buttonAddSelected, "Add selected parameters");
            this.buttonAddSelected.UseVisualStyleBackColor = true;
            this.buttonAddSelected.Click += new System.EventHandler(this.ButtonAddSelected_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveUp.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_up_16;
            this.buttonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveUp.Text = "Move up";
            this.buttonMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
            // 
            // buttonMoveToTop
            // 
            this.buttonMoveToTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveToTop.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_up2_16;
            this.buttonMoveToTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveToTop.Name = "buttonMoveToTop";
            this.buttonMoveToTop.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveToTop.Text = "Move to top";
            this.buttonMoveToTop.Click += new System.EventHandler(this.ButtonMoveToTop_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveDown.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_down_16;
            this.buttonMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveDown.Text = "Move down";
            this.buttonMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
            // 
            // buttonMoveToBottom
            // 
            this.buttonMoveToBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveToBottom.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_down2_16;
            this.buttonMoveToBottom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveToBottom.Name = "buttonMoveToBottom";
            this.buttonMoveToBottom.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveToBottom.Text = "Move to bottom";
            this.buttonMoveToBottom.Click += new System.EventHandler(this.ButtonMoveToBottom_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 29);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.defaultParameterControl1);
            this.splitContainer1.Size = new System.Drawing.Size(873, 486);
            this.splitContainer1.SplitterDistance = 481;
            this.splitContainer1.TabIndex = 1;
            // 
            // defaultParameterControl1
            // 
            this.defaultParameterControl1.AllowMoving = false;
            this.defaultParameterControl1.Axes = null;
            this.defaultParameterControl1.AxesOptions = null;
            this.defaultParameterControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.defaultParameterControl1.GroupingSetting = null;
            this.defaultParameterControl1.Location = new System.Drawing.Point(0, 0);
            this.defaultParameterControl1.LockedParameters = 0;
            this.defaultParameterControl1.MaximumParameterCount = 0;
            this.defaultParameterControl1.MinimumParameterCount = 1;
            this.defaultParameterControl1.Name = "defaultParameterControl1";
            this.defaultParameterControl1.Parameters = null;
            this.defaultParameterControl1.PlotType = GALMETRA.DataManagement.PlotModule.PlotType.Scatter;
            this.defaultParameterControl1.ShowGroupingOptions = false;
            this.defaultParameterControl1.ShowLabels = true;
            this.defaultParameterControl1.Size = new System.Drawing.Size(388, 486);
            this.defaultParameterControl1.SymbolGroup = null;
            this.defaultParameterControl1.TabIndex = 0;
            // 
            // panelMultiparameter
            // 
            this.panelMultiparameter.Controls.Add(this.comboBoxStyle);
            this.panelMultiparameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMultiparameter.Location = new System.Drawing.Point(0, 0);
            this.panelMultiparameter.Name = "panelMultiparameter";
            this.panelMultiparameter.Size = new System.Drawing.Size(873, 29);
            this.panelMultiparameter.TabIndex = 4;
            // 
            // comboBoxStyle
            // 
            this.comboBoxStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyle.FormattingEnabled = true;
            this.comboBoxStyle.Items.AddRange(new object[] {
            "Multiple stations with single parameter",
            "Single station with multiple parameters"});
            this.comboBoxStyle.Location = new System.Drawing.Point(16, 3);
            this.comboBoxStyle.MaximumSize = new System.Drawing.Size(300, 0);
            this.comboBoxStyle.Name = "comboBoxStyle";
            this.comboBoxStyle.Size = new System.Drawing.Size(232, 21);
            this.comboBoxStyle.TabIndex = 2;
            this.comboBoxStyle.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStyle_SelectedIndexChanged);
            // 
            // BoxAndWhiskerParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelMultiparameter);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.Name = "BoxAndWhiskerParameterControl";
            this.Size = new System.Drawing.Size(873, 515);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridParameters)).EndInit();
            this.toolStripOrder.ResumeLayout(false);
            this.toolStripOrder.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelMultiparameter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GALMETRA.DataManagement.Chemistry.Design.ParameterPicker parameterPicker;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DefaultParameterControl defaultParameterControl1;
        private System.Windows.Forms.Panel panelMultiparameter;
        private System.Windows.Forms.ComboBox comboBoxStyle;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonRemoveSelected;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Button buttonAddAndCombine;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStrip toolStripOrder;
        private System.Windows.Forms.ToolStripButton buttonMoveUp;
        private System.Windows.Forms.ToolStripButton buttonMoveToTop;
        private System.Windows.Forms.ToolStripButton buttonMoveDown;
        private System.Windows.Forms.ToolStripButton buttonMoveToBottom;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridParameters;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonRemoveAll;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
    }
}
