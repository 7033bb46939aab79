namespace GALMETRA.DataManagement.DatabaseManager
{
  partial class ManageDatabasesView
  {
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageDatabasesView));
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
      this.buttonClose = new System.Windows.Forms.Button();
      this.ultraGridProjects = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.panelProjects = new System.Windows.Forms.Panel();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonCompress = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDeleteDatabase = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDeleteProject = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
      this.labelProjects = new System.Windows.Forms.Label();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
      this.dataSourcePicker = new GALMETRA.DataManagement.DomainModel.DataSourcePicker();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridProjects)).BeginInit();
      this.panelProjects.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.UseVisualStyleBackColor = true;
      // 
      // ultraGridProjects
      // 
      appearance1.BackColor = System.Drawing.SystemColors.Window;
      appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
      this.ultraGridProjects.DisplayLayout.Appearance = appearance1;
      this.ultraGridProjects.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
      this.ultraGridProjects.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      this.ultraGridProjects.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
      appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
      appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
      appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance2.BorderColor = System.Drawing.SystemColors.Window;
      this.ultraGridProjects.DisplayLayout.GroupByBox.Appearance = appearance2;
      appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
      this.ultraGridProjects.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
      this.ultraGridProjects.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
      appearance4.BackColor2 = System.Drawing.SystemColors.Control;
      appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
      this.ultraGridProjects.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
      this.ultraGridProjects.DisplayLayout.MaxColScrollRegions = 1;
      this.ultraGridProjects.DisplayLayout.MaxRowScrollRegions = 1;
      appearance5.BackColor = System.Drawing.SystemColors.Window;
      appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ultraGridProjects.DisplayLayout.Override.ActiveCellAppearance = appearance5;
      appearance6.BackColor = System.Drawing.SystemColors.Highlight;
      appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
      this.ultraGridProjects.DisplayLayout.Override.ActiveRowAppearance = appearance6;
      this.ultraGridProjects.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
      this.ultraGridProjects.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
      this.ultraGridProjects.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
      appearance7.BackColor = System.Drawing.SystemColors.Window;
      this.ultraGridProjects.DisplayLayout.Override.CardAreaAppearance = appearance7;
      appearance8.BorderColor = System.Drawing.Color.Silver;
      appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
      this.ultraGridProjects.DisplayLayout.Override.CellAppearance = appearance8;
      this.ultraGridProjects.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
      this.ultraGridProjects.DisplayLayout.Override.CellPadding = 0;
      appearance9.BackColor = System.Drawing.SystemColors.Control;
      appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
      appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
      appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      appearance9.BorderColor = System.Drawing.SystemColors.Window;
      this.ultraGridProjects.DisplayLayout.Override.GroupByRowAppearance = appearance9;
      resources.ApplyResources(appearance10, "appearance10");
      this.ultraGridProjects.DisplayLayout.Override.HeaderAppearance = appearance10;
      this.ultraGridProjects.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.ultraGridProjects.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
      appearance11.BackColor = System.Drawing.SystemColors.Window;
      appearance11.BorderColor = System.Drawing.Color.Silver;
      this.ultraGridProjects.DisplayLayout.Override.RowAppearance = appearance11;
      this.ultraGridProjects.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
      this.ultraGridProjects.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.ultraGridProjects.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.ultraGridProjects.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.ultraGridProjects.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
      appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
      this.ultraGridProjects.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
      this.ultraGridProjects.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.ultraGridProjects.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      resources.ApplyResources(this.ultraGridProjects, "ultraGridProjects");
      this.ultraGridProjects.Name = "ultraGridProjects";
      // 
      // panelProjects
      // 
      resources.ApplyResources(this.panelProjects, "panelProjects");
      this.panelProjects.Controls.Add(this.ultraGridProjects);
      this.panelProjects.Controls.Add(this.toolStrip);
      this.panelProjects.Name = "panelProjects";
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCompress,
            this.toolStripButtonDeleteDatabase,
            this.toolStripButtonDeleteProject,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.toolStripComboBox});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      // 
      // toolStripButtonCompress
      // 
      this.toolStripButtonCompress.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCompress.Image = global::GALMETRA.DataManagement.DatabaseManager.Properties.Resources.compress_16;
      resources.ApplyResources(this.toolStripButtonCompress, "toolStripButtonCompress");
      this.toolStripButtonCompress.Name = "toolStripButtonCompress";
      this.toolStripButtonCompress.Click += new System.EventHandler(this.ToolStripButtonCompress_Click);
      // 
      // toolStripButtonDeleteDatabase
      // 
      this.toolStripButtonDeleteDatabase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDeleteDatabase.Image = global::GALMETRA.DataManagement.DatabaseManager.Properties.Resources.data_delete_16;
      resources.ApplyResources(this.toolStripButtonDeleteDatabase, "toolStripButtonDeleteDatabase");
      this.toolStripButtonDeleteDatabase.Name = "toolStripButtonDeleteDatabase";
      this.toolStripButtonDeleteDatabase.Click += new System.EventHandler(this.ToolStripButtonDeleteDatabase_Click);
      // 
      // toolStripButtonDeleteProject
      // 
      this.toolStripButtonDeleteProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDeleteProject.Image = global::GALMETRA.DataManagement.DatabaseManager.Properties.Resources.document_delete_16;
      resources.ApplyResources(this.toolStripButtonDeleteProject, "toolStripButtonDeleteProject");
      this.toolStripButtonDeleteProject.Name = "toolStripButtonDeleteProject";
      this.toolStripButtonDeleteProject.Click += new System.EventHandler(this.ToolStripButtonDeleteProject_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
      // 
      // toolStripComboBox
      // 
      resources.ApplyResources(this.toolStripComboBox, "toolStripComboBox");
      this.toolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolStripComboBox.DropDownWidth = 170;
      this.toolStripComboBox.Name = "toolStripComboBox";
      // 
      // labelProjects
      // 
      resources.ApplyResources(this.labelProjects, "labelProjects");
      this.labelProjects.Name = "labelProjects";
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.SizingGrip = false;
      // 
      // toolStripStatusLabel
      // 
      this.toolStripStatusLabel.Name = "toolStripStatusLabel";
      resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
      // 
      // toolStripProgressBar
      // 
      this.toolStripProgressBar.MarqueeAnimationSpeed = 50;
      this.toolStripProgressBar.Name = "toolStripProgressBar";
      resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
      this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // dataSourcePicker
      // 
      this.dataSourcePicker.Database = "";
      this.dataSourcePicker.DataSource = "";
      resources.ApplyResources(this.dataSourcePicker, "dataSourcePicker");
      this.dataSourcePicker.Name = "dataSourcePicker";
      this.dataSourcePicker.ShowDataSourcePicker = true;
      this.dataSourcePicker.ShowFileLocation = false;
      this.dataSourcePicker.ShowServerBasedSourcesOnly = true;
      this.dataSourcePicker.TestConnectionVisible = false;
      this.dataSourcePicker.OnDataSourceChanged += new GALMETRA.DataManagement.DomainModel.DataSourceChangedHandler(this.dataSourcePicker_OnDataSourceChanged);
      // 
      // ManageDatabasesView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.dataSourcePicker);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.labelProjects);
      this.Controls.Add(this.panelProjects);
      this.Controls.Add(this.buttonClose);
      this.Name = "ManageDatabasesView";
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridProjects)).EndInit();
      this.panelProjects.ResumeLayout(false);
      this.panelProjects.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button buttonClose;
    private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridProjects;
    private System.Windows.Forms.Panel panelProjects;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton toolStripButtonDeleteProject;
    private System.Windows.Forms.ToolStripButton toolStripButtonCompress;
    private System.Windows.Forms.Label labelProjects;
    private System.Windows.Forms.ToolStripButton toolStripButtonDeleteDatabase;
    private System.Windows.Forms.ToolStripComboBox toolStripComboBox;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
    private GALMETRA.DataManagement.DomainModel.DataSourcePicker dataSourcePicker;
  }
}
