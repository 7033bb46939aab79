namespace GALMETRA.Diagnostics
{
    partial class DiagnosticsUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainerEvidence = new System.Windows.Forms.SplitContainer();
            this.labelEvidence = new System.Windows.Forms.Label();
            this.textBoxEvidence = new System.Windows.Forms.TextBox();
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
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.labelProfile = new System.Windows.Forms.Label();
            this.comboBoxProfile = new System.Windows.Forms.ComboBox();
            this.ultraButtonRunAll = new Infragistics.Win.Misc.UltraButton();
            this.ultraButtonRunSelected = new Infragistics.Win.Misc.UltraButton();
            this.ultraButtonReport = new Infragistics.Win.Misc.UltraButton();
            this.ultraPanelUserControlMain = new Infragistics.Win.Misc.UltraPanel();
            this.ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            this.ultraPanelGridSide = new Infragistics.Win.Misc.UltraPanel();
            this.ultraGridDiagnostics = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraPanelTreeSide = new Infragistics.Win.Misc.UltraPanel();
            this.ultraTreeChecks = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTreePrintDocument1 = new Infragistics.Win.UltraWinTree.UltraTreePrintDocument(this.components);
            this.ultraProgressBarChecks = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.ultraLabelStatusCount = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEvidence)).BeginInit();
            this.splitContainerEvidence.Panel1.SuspendLayout();
            this.splitContainerEvidence.Panel2.SuspendLayout();
            this.splitContainerEvidence.SuspendLayout();
            this.ultraPanelUserControlMain.ClientArea.SuspendLayout();
            this.ultraPanelUserControlMain.SuspendLayout();
            this.ultraPanelGridSide.ClientArea.SuspendLayout();
            this.ultraPanelGridSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDiagnostics)).BeginInit();
            this.ultraPanelTreeSide.ClientArea.SuspendLayout();
            this.ultraPanelTreeSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeChecks)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraButtonRunAll
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance1.Image = GALMETRA.Diagnostics.Properties.Resources.IconRunGreen;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            this.ultraButtonRunAll.Appearance = appearance1;
            this.ultraButtonRunAll.Location = new System.Drawing.Point(12, 9);
            this.ultraButtonRunAll.Name = "ultraButtonRunAll";
            this.ultraButtonRunAll.Padding = new System.Drawing.Size(10, 0);
            this.ultraButtonRunAll.Size = new System.Drawing.Size(186, 32);
            this.ultraButtonRunAll.TabIndex = 6;
            this.ultraButtonRunAll.Text = "Run All";
            this.ultraButtonRunAll.Click += new System.EventHandler(this.UltraButtonRunAllAsync_Click);
            // 
            // ultraButtonRunSelected
            // 
            appearance2.Image = GALMETRA.Diagnostics.Properties.Resources.IconRunBlue;
            this.ultraButtonRunSelected.Appearance = appearance2;
            this.ultraButtonRunSelected.Location = new System.Drawing.Point(204, 9);
            this.ultraButtonRunSelected.Name = "ultraButtonRunSelected";
            this.ultraButtonRunSelected.Padding = new System.Drawing.Size(10, 0);
            this.ultraButtonRunSelected.Size = new System.Drawing.Size(184, 32);
            this.ultraButtonRunSelected.TabIndex = 5;
            this.ultraButtonRunSelected.Text = "Run Selected";
            this.ultraButtonRunSelected.Click += new System.EventHandler(this.UltraButtonRunSelectedAsync_Click);
            // 
            // ultraButtonReport
            // 
            appearance3.Image = GALMETRA.Diagnostics.Properties.Resources.IconReport;
            this.ultraButtonReport.Appearance = appearance3;
            this.ultraButtonReport.Location = new System.Drawing.Point(394, 9);
            this.ultraButtonReport.Name = "ultraButtonReport";
            this.ultraButtonReport.Padding = new System.Drawing.Size(10, 0);
            this.ultraButtonReport.Size = new System.Drawing.Size(191, 32);
            this.ultraButtonReport.TabIndex = 4;
            this.ultraButtonReport.Text = "Generate Report";
            this.ultraButtonReport.Click += new System.EventHandler(this.UltraButtonReport_Click);
            // 
            // ultraPanelUserControlMain
            // 
            this.ultraPanelUserControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // ultraPanelUserControlMain.ClientArea
            // 
            this.ultraPanelUserControlMain.ClientArea.Controls.Add(this.ultraSplitter1);
            this.ultraPanelUserControlMain.ClientArea.Controls.Add(this.ultraPanelGridSide);
            this.ultraPanelUserControlMain.ClientArea.Controls.Add(this.ultraPanelTreeSide);
            this.ultraPanelUserControlMain.Location = new System.Drawing.Point(3, 51);
            this.ultraPanelUserControlMain.Name = "ultraPanelUserControlMain";
            this.ultraPanelUserControlMain.Size = new System.Drawing.Size(1594, 946);
            this.ultraPanelUserControlMain.TabIndex = 7;
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.Location = new System.Drawing.Point(296, 0);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.RestoreExtent = 449;
            this.ultraSplitter1.Size = new System.Drawing.Size(10, 946);
            this.ultraSplitter1.TabIndex = 7;
            // 
            // ultraPanelGridSide
            // 
            // 
            // ultraPanelGridSide.ClientArea
            // 
            this.ultraPanelGridSide.ClientArea.Controls.Add(this.splitContainerEvidence);
            this.ultraPanelGridSide.ClientArea.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ultraPanelGridSide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanelGridSide.Location = new System.Drawing.Point(296, 0);
            this.ultraPanelGridSide.Name = "ultraPanelGridSide";
            this.ultraPanelGridSide.Size = new System.Drawing.Size(1298, 946);
            this.ultraPanelGridSide.TabIndex = 6;
            // 
            // splitContainerEvidence
            // 
            this.splitContainerEvidence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerEvidence.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerEvidence.SplitterDistance = 780;
            this.splitContainerEvidence.SplitterWidth = 6;
            this.splitContainerEvidence.Name = "splitContainerEvidence";
            this.splitContainerEvidence.TabIndex = 11;
            // 
            // splitContainerEvidence.Panel1
            // 
            this.splitContainerEvidence.Panel1.Controls.Add(this.ultraGridDiagnostics);
            this.splitContainerEvidence.Panel1MinSize = 100;
            // 
            // splitContainerEvidence.Panel2
            // 
            this.splitContainerEvidence.Panel2.Controls.Add(this.textBoxEvidence);
            this.splitContainerEvidence.Panel2.Controls.Add(this.labelEvidence);
            this.splitContainerEvidence.Panel2.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.splitContainerEvidence.Panel2MinSize = 60;
            // 
            // ultraGridDiagnostics
            // 
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            appearance4.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridDiagnostics.DisplayLayout.Appearance = appearance4;
            this.ultraGridDiagnostics.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridDiagnostics.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance5.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridDiagnostics.DisplayLayout.GroupByBox.Appearance = appearance5;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridDiagnostics.DisplayLayout.GroupByBox.BandLabelAppearance = appearance6;
            this.ultraGridDiagnostics.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridDiagnostics.DisplayLayout.GroupByBox.Hidden = true;
            appearance7.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance7.BackColor2 = System.Drawing.SystemColors.Control;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridDiagnostics.DisplayLayout.GroupByBox.PromptAppearance = appearance7;
            this.ultraGridDiagnostics.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridDiagnostics.DisplayLayout.MaxRowScrollRegions = 1;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            appearance8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridDiagnostics.DisplayLayout.Override.ActiveCellAppearance = appearance8;
            appearance9.BackColor = System.Drawing.SystemColors.Highlight;
            appearance9.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridDiagnostics.DisplayLayout.Override.ActiveRowAppearance = appearance9;
            this.ultraGridDiagnostics.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridDiagnostics.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.ultraGridDiagnostics.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridDiagnostics.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridDiagnostics.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridDiagnostics.DisplayLayout.Override.CardAreaAppearance = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            appearance11.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGridDiagnostics.DisplayLayout.Override.CellAppearance = appearance11;
            this.ultraGridDiagnostics.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridDiagnostics.DisplayLayout.Override.CellPadding = 0;
            this.ultraGridDiagnostics.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance12.BackColor = System.Drawing.SystemColors.Control;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridDiagnostics.DisplayLayout.Override.GroupByRowAppearance = appearance12;
            appearance13.TextHAlignAsString = "Left";
            this.ultraGridDiagnostics.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.ultraGridDiagnostics.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridDiagnostics.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance14.BackColor = System.Drawing.SystemColors.Window;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridDiagnostics.DisplayLayout.Override.RowAppearance = appearance14;
            this.ultraGridDiagnostics.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance15.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridDiagnostics.DisplayLayout.Override.TemplateAddRowAppearance = appearance15;
            this.ultraGridDiagnostics.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridDiagnostics.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridDiagnostics.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGridDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.ultraGridDiagnostics.Name = "ultraGridDiagnostics";
            this.ultraGridDiagnostics.Size = new System.Drawing.Size(1298, 780);
            this.ultraGridDiagnostics.TabIndex = 4;
            this.ultraGridDiagnostics.Text = "ultraGrid1";
            this.ultraGridDiagnostics.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGridDiagnostics_CellChange);
            this.ultraGridDiagnostics.AfterRowActivate += new System.EventHandler(this.UltraGridDiagnostics_AfterRowActivate);
            // 
            // labelEvidence
            // 
            this.labelEvidence.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelEvidence.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelEvidence.Height = 20;
            this.labelEvidence.Name = "labelEvidence";
            this.labelEvidence.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.labelEvidence.Text = "Raw Evidence";
            this.labelEvidence.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // textBoxEvidence
            // 
            this.textBoxEvidence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEvidence.Multiline = true;
            this.textBoxEvidence.Name = "textBoxEvidence";
            this.textBoxEvidence.ReadOnly = true;
            this.textBoxEvidence.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxEvidence.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxEvidence.Font = new System.Drawing.Font("Consolas", 8.25F);
            // 
            // ultraPanelTreeSide
            // 
            // 
            // ultraPanelTreeSide.ClientArea
            // 
            this.ultraPanelTreeSide.ClientArea.Controls.Add(this.ultraTreeChecks);
            this.ultraPanelTreeSide.Dock = System.Windows.Forms.DockStyle.Left;
            this.ultraPanelTreeSide.Location = new System.Drawing.Point(0, 0);
            this.ultraPanelTreeSide.Name = "ultraPanelTreeSide";
            this.ultraPanelTreeSide.Size = new System.Drawing.Size(296, 946);
            this.ultraPanelTreeSide.TabIndex = 5;
            // 
            // ultraTreeChecks
            // 
            this.ultraTreeChecks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeChecks.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeChecks.Name = "ultraTreeChecks";
            this.ultraTreeChecks.Size = new System.Drawing.Size(296, 946);
            this.ultraTreeChecks.TabIndex = 5;
            this.ultraTreeChecks.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.UltraTreeChecks_AfterCheck);
            // 
            // ultraProgressBarChecks
            // 
            this.ultraProgressBarChecks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraProgressBarChecks.Location = new System.Drawing.Point(1139, 9);
            this.ultraProgressBarChecks.Name = "ultraProgressBarChecks";
            this.ultraProgressBarChecks.Size = new System.Drawing.Size(449, 32);
            this.ultraProgressBarChecks.TabIndex = 8;
            this.ultraProgressBarChecks.Text = "[Formatted]";
            this.ultraProgressBarChecks.Visible = false;
            // 
            // ultraLabelStatusCount
            // 
            appearance16.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabelStatusCount.Appearance = appearance16;
            this.ultraLabelStatusCount.Location = new System.Drawing.Point(912, 20);
            this.ultraLabelStatusCount.Name = "ultraLabelStatusCount";
            this.ultraLabelStatusCount.Size = new System.Drawing.Size(215, 25);
            this.ultraLabelStatusCount.TabIndex = 9;
            // 
            // labelProfile
            // 
            this.labelProfile.AutoSize = true;
            this.labelProfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelProfile.Location = new System.Drawing.Point(590, 18);
            this.labelProfile.Name = "labelProfile";
            this.labelProfile.Text = "Profile:";
            // 
            // comboBoxProfile
            // 
            this.comboBoxProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfile.Location = new System.Drawing.Point(662, 12);
            this.comboBoxProfile.Name = "comboBoxProfile";
            this.comboBoxProfile.Size = new System.Drawing.Size(245, 26);
            this.comboBoxProfile.TabIndex = 10;
            this.comboBoxProfile.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxProfile_SelectionChangeCommitted);
            // 
            // DiagnosticsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabelStatusCount);
            this.Controls.Add(this.ultraProgressBarChecks);
            this.Controls.Add(this.ultraPanelUserControlMain);
            this.Controls.Add(this.labelProfile);
            this.Controls.Add(this.comboBoxProfile);
            this.Controls.Add(this.ultraButtonRunAll);
            this.Controls.Add(this.ultraButtonRunSelected);
            this.Controls.Add(this.ultraButtonReport);
            this.Name = "DiagnosticsUserControl";
            this.Size = new System.Drawing.Size(1600, 1000);
            this.splitContainerEvidence.Panel1.ResumeLayout(false);
            this.splitContainerEvidence.Panel2.ResumeLayout(false);
            this.splitContainerEvidence.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEvidence)).EndInit();
            this.splitContainerEvidence.ResumeLayout(false);
            this.ultraPanelUserControlMain.ClientArea.ResumeLayout(false);
            this.ultraPanelUserControlMain.ResumeLayout(false);
            this.ultraPanelGridSide.ClientArea.ResumeLayout(false);
            this.ultraPanelGridSide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDiagnostics)).EndInit();
            this.ultraPanelTreeSide.ClientArea.ResumeLayout(false);
            this.ultraPanelTreeSide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeChecks)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton ultraButtonRunAll;
        private Infragistics.Win.Misc.UltraButton ultraButtonRunSelected;
        private Infragistics.Win.Misc.UltraButton ultraButtonReport;
        private Infragistics.Win.Misc.UltraPanel ultraPanelUserControlMain;
        private Infragistics.Win.UltraWinTree.UltraTreePrintDocument ultraTreePrintDocument1;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar ultraProgressBarChecks;
        private Infragistics.Win.Misc.UltraPanel ultraPanelGridSide;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridDiagnostics;
        private Infragistics.Win.Misc.UltraPanel ultraPanelTreeSide;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeChecks;
        private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
        private Infragistics.Win.Misc.UltraLabel ultraLabelStatusCount;
        private System.Windows.Forms.SplitContainer splitContainerEvidence;
        private System.Windows.Forms.Label labelEvidence;
        private System.Windows.Forms.TextBox textBoxEvidence;
        private System.Windows.Forms.Label labelProfile;
        private System.Windows.Forms.ComboBox comboBoxProfile;
    }
}
