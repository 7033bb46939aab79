namespace GALMETRA.DataManagement.TrendAnalysis.Views
{
  partial class TrendAnalysisControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendAnalysisControl));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.buttonNew = new System.Windows.Forms.ToolStripButton();
      this.buttonOpen = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.labelTitle = new System.Windows.Forms.ToolStripLabel();
      this.buttonSave = new System.Windows.Forms.ToolStripButton();
      this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
      this.buttonDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.buttonRun = new System.Windows.Forms.ToolStripButton();
      this.buttonPlot = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.buttonColumnChooser = new System.Windows.Forms.ToolStripButton();
      this.buttonToggleColumnFit = new System.Windows.Forms.ToolStripButton();
      this.buttonExport = new System.Windows.Forms.ToolStripButton();
      this.panelData = new System.Windows.Forms.Panel();
      this.splitContainerData = new System.Windows.Forms.SplitContainer();
      this.listBoxStations = new System.Windows.Forms.ListBox();
      this.toolStripStations = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.buttonAddStations = new System.Windows.Forms.ToolStripButton();
      this.buttonRemoveStations = new System.Windows.Forms.ToolStripButton();
      this.listBoxParameters = new System.Windows.Forms.ListBox();
      this.toolStripParameters = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.buttonAddParameters = new System.Windows.Forms.ToolStripButton();
      this.buttonRemoveParameters = new System.Windows.Forms.ToolStripButton();
      this.panelOptions = new System.Windows.Forms.Panel();
      this.propertyGridOptions = new System.Windows.Forms.PropertyGrid();
      this.label4 = new System.Windows.Forms.Label();
      this.toolStripMigrationWarning = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelWarning = new System.Windows.Forms.ToolStripLabel();
      this.toolStripButtonYes = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonNo = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tabPageSettings = new System.Windows.Forms.TabPage();
      this.gridPreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.splitterOptions = new System.Windows.Forms.Splitter();
      this.splitterData = new System.Windows.Forms.Splitter();
      this.tabPageResults = new System.Windows.Forms.TabPage();
      this.gridResults = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
      this.toolStrip.SuspendLayout();
      this.panelData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerData)).BeginInit();
      this.splitContainerData.Panel1.SuspendLayout();
      this.splitContainerData.Panel2.SuspendLayout();
      this.splitContainerData.SuspendLayout();
      this.toolStripStations.SuspendLayout();
      this.toolStripParameters.SuspendLayout();
      this.panelOptions.SuspendLayout();
      this.toolStripMigrationWarning.SuspendLayout();
      this.tabControl.SuspendLayout();
      this.tabPageSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridPreview)).BeginInit();
      this.tabPageResults.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonNew,
            this.buttonOpen,
            this.toolStripSeparator3,
            this.labelTitle,
            this.buttonSave,
            this.buttonSaveAs,
            this.buttonDelete,
            this.toolStripSeparator2,
            this.buttonRun,
            this.toolStripSeparator4,
            this.toolStripLabel3,
            this.buttonPlot,
            this.buttonColumnChooser,
            this.buttonToggleColumnFit,
            this.buttonExport});
      this.toolStrip.Location = new System.Drawing.Point(0, 25);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(1000, 25);
      this.toolStrip.TabIndex = 0;
      this.toolStrip.Text = "toolStrip1";
      // 
      // buttonNew
      // 
      this.buttonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonNew.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.document_new_16;
      this.buttonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonNew.Name = "buttonNew";
      this.buttonNew.Size = new System.Drawing.Size(23, 22);
      this.buttonNew.Text = "New test";
      this.buttonNew.Click += new System.EventHandler(this.ButtonNew_Click);
      // 
      // buttonOpen
      // 
      this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonOpen.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.folder_document_16;
      this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonOpen.Name = "buttonOpen";
      this.buttonOpen.Size = new System.Drawing.Size(23, 22);
      this.buttonOpen.Text = "Open test";
      this.buttonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // labelTitle
      // 
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new System.Drawing.Size(105, 22);
      this.labelTitle.Text = "<No test settings>";
      // 
      // buttonSave
      // 
      this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonSave.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.floppy_disk_16;
      this.buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.Size = new System.Drawing.Size(23, 22);
      this.buttonSave.Text = "Save test settings";
      this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
      // 
      // buttonSaveAs
      // 
      this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonSaveAs.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.floppy_disks_16;
      this.buttonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonSaveAs.Name = "buttonSaveAs";
      this.buttonSaveAs.Size = new System.Drawing.Size(23, 22);
      this.buttonSaveAs.Text = "Save as...";
      this.buttonSaveAs.Click += new System.EventHandler(this.ButtonSaveAs_Click);
      // 
      // buttonDelete
      // 
      this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonDelete.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.delete_16;
      this.buttonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.Size = new System.Drawing.Size(23, 22);
      this.buttonDelete.Text = "Delete test settings";
      this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // buttonRun
      // 
      this.buttonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonRun.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.media_play_16;
      this.buttonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonRun.Name = "buttonRun";
      this.buttonRun.Size = new System.Drawing.Size(23, 22);
      this.buttonRun.Text = "Run analysis";
      this.buttonRun.Click += new System.EventHandler(this.ButtonRun_Click);
      // 
      // buttonPlot
      // 
      this.buttonPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonPlot.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.chart_line_16;
      this.buttonPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonPlot.Name = "buttonPlot";
      this.buttonPlot.Size = new System.Drawing.Size(23, 22);
      this.buttonPlot.Text = "Plot selected tests";
      this.buttonPlot.Click += new System.EventHandler(this.ButtonPlot_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
      // 
      // buttonColumnChooser
      // 
      this.buttonColumnChooser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonColumnChooser.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.table_selection_column_16;
      this.buttonColumnChooser.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonColumnChooser.Name = "buttonColumnChooser";
      this.buttonColumnChooser.Size = new System.Drawing.Size(23, 22);
      this.buttonColumnChooser.Text = "Column chooser";
      this.buttonColumnChooser.Click += new System.EventHandler(this.ButtonColumnChooser_Click);
      // 
      // buttonToggleColumnFit
      // 
      this.buttonToggleColumnFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonToggleColumnFit.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.fit_to_width_16;
      this.buttonToggleColumnFit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonToggleColumnFit.Name = "buttonToggleColumnFit";
      this.buttonToggleColumnFit.Size = new System.Drawing.Size(23, 22);
      this.buttonToggleColumnFit.Text = "Auto-fit columns";
      this.buttonToggleColumnFit.Click += new System.EventHandler(this.ButtonToggleColumnFit_Click);
      // 
      // buttonExport
      // 
      this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonExport.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.data_out_16;
      this.buttonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonExport.Name = "buttonExport";
      this.buttonExport.Size = new System.Drawing.Size(23, 22);
      this.buttonExport.Text = "Export results";
      this.buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
      // 
      // panelData
      // 
      this.panelData.Controls.Add(this.splitContainerData);
      this.panelData.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelData.Location = new System.Drawing.Point(3, 3);
      this.panelData.Name = "panelData";
      this.panelData.Size = new System.Drawing.Size(191, 427);
      this.panelData.TabIndex = 1;
      // 
      // splitContainerData
      // 
      this.splitContainerData.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerData.Location = new System.Drawing.Point(0, 0);
      this.splitContainerData.Name = "splitContainerData";
      this.splitContainerData.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainerData.Panel1
      // 
      this.splitContainerData.Panel1.Controls.Add(this.listBoxStations);
      this.splitContainerData.Panel1.Controls.Add(this.toolStripStations);
      // 
      // splitContainerData.Panel2
      // 
      this.splitContainerData.Panel2.Controls.Add(this.listBoxParameters);
      this.splitContainerData.Panel2.Controls.Add(this.toolStripParameters);
      this.splitContainerData.Size = new System.Drawing.Size(191, 427);
      this.splitContainerData.SplitterDistance = 213;
      this.splitContainerData.TabIndex = 5;
      // 
      // listBoxStations
      // 
      this.listBoxStations.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listBoxStations.FormattingEnabled = true;
      this.listBoxStations.Location = new System.Drawing.Point(0, 25);
      this.listBoxStations.Name = "listBoxStations";
      this.listBoxStations.Size = new System.Drawing.Size(191, 188);
      this.listBoxStations.TabIndex = 3;
      this.listBoxStations.SelectedIndexChanged += new System.EventHandler(this.ListBoxData_SelectedIndexChanged);
      // 
      // toolStripStations
      // 
      this.toolStripStations.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripStations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.buttonAddStations,
            this.buttonRemoveStations});
      this.toolStripStations.Location = new System.Drawing.Point(0, 0);
      this.toolStripStations.Name = "toolStripStations";
      this.toolStripStations.Size = new System.Drawing.Size(191, 25);
      this.toolStripStations.TabIndex = 2;
      this.toolStripStations.Text = "toolStrip1";
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(49, 22);
      this.toolStripLabel1.Text = "Stations";
      // 
      // buttonAddStations
      // 
      this.buttonAddStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonAddStations.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.plus_16;
      this.buttonAddStations.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonAddStations.Name = "buttonAddStations";
      this.buttonAddStations.Size = new System.Drawing.Size(23, 22);
      this.buttonAddStations.Text = "Add stations";
      this.buttonAddStations.Click += new System.EventHandler(this.ButtonAddStations_Click);
      // 
      // buttonRemoveStations
      // 
      this.buttonRemoveStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonRemoveStations.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.delete_16;
      this.buttonRemoveStations.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonRemoveStations.Name = "buttonRemoveStations";
      this.buttonRemoveStations.Size = new System.Drawing.Size(23, 22);
      this.buttonRemoveStations.Text = "Remove stations";
      this.buttonRemoveStations.Click += new System.EventHandler(this.ButtonRemoveStations_Click);
      // 
      // listBoxParameters
      // 
      this.listBoxParameters.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listBoxParameters.FormattingEnabled = true;
      this.listBoxParameters.Location = new System.Drawing.Point(0, 25);
      this.listBoxParameters.Name = "listBoxParameters";
      this.listBoxParameters.Size = new System.Drawing.Size(191, 185);
      this.listBoxParameters.TabIndex = 6;
      this.listBoxParameters.SelectedIndexChanged += new System.EventHandler(this.ListBoxData_SelectedIndexChanged);
      // 
      // toolStripParameters
      // 
      this.toolStripParameters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.buttonAddParameters,
            this.buttonRemoveParameters});
      this.toolStripParameters.Location = new System.Drawing.Point(0, 0);
      this.toolStripParameters.Name = "toolStripParameters";
      this.toolStripParameters.Size = new System.Drawing.Size(191, 25);
      this.toolStripParameters.TabIndex = 5;
      this.toolStripParameters.Text = "toolStrip1";
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new System.Drawing.Size(66, 22);
      this.toolStripLabel2.Text = "Parameters";
      // 
      // buttonAddParameters
      // 
      this.buttonAddParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonAddParameters.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.plus_16;
      this.buttonAddParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonAddParameters.Name = "buttonAddParameters";
      this.buttonAddParameters.Size = new System.Drawing.Size(23, 22);
      this.buttonAddParameters.Text = "Add parameters";
      this.buttonAddParameters.Click += new System.EventHandler(this.ButtonAddParameters_Click);
      // 
      // buttonRemoveParameters
      // 
      this.buttonRemoveParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonRemoveParameters.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.delete_16;
      this.buttonRemoveParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonRemoveParameters.Name = "buttonRemoveParameters";
      this.buttonRemoveParameters.Size = new System.Drawing.Size(23, 22);
      this.buttonRemoveParameters.Text = "Remove parameters";
      this.buttonRemoveParameters.Click += new System.EventHandler(this.ButtonRemoveParameters_Click);
      // 
      // panelOptions
      // 
      this.panelOptions.Controls.Add(this.propertyGridOptions);
      this.panelOptions.Controls.Add(this.label4);
      this.panelOptions.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelOptions.Location = new System.Drawing.Point(197, 3);
      this.panelOptions.Name = "panelOptions";
      this.panelOptions.Size = new System.Drawing.Size(200, 427);
      this.panelOptions.TabIndex = 3;
      // 
      // propertyGridOptions
      // 
      this.propertyGridOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGridOptions.Location = new System.Drawing.Point(0, 19);
      this.propertyGridOptions.Name = "propertyGridOptions";
      this.propertyGridOptions.Size = new System.Drawing.Size(200, 408);
      this.propertyGridOptions.TabIndex = 1;
      this.propertyGridOptions.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridOptions_PropertyValueChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Dock = System.Windows.Forms.DockStyle.Top;
      this.label4.Location = new System.Drawing.Point(0, 0);
      this.label4.Name = "label4";
      this.label4.Padding = new System.Windows.Forms.Padding(3);
      this.label4.Size = new System.Drawing.Size(49, 19);
      this.label4.TabIndex = 0;
      this.label4.Text = "Options";
      // 
      // toolStripMigrationWarning
      // 
      this.toolStripMigrationWarning.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripMigrationWarning.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelWarning,
            this.toolStripButtonYes,
            this.toolStripSeparator6,
            this.toolStripButtonNo,
            this.toolStripSeparator7,
            this.toolStripButton1});
      this.toolStripMigrationWarning.Location = new System.Drawing.Point(0, 0);
      this.toolStripMigrationWarning.Name = "toolStripMigrationWarning";
      this.toolStripMigrationWarning.Size = new System.Drawing.Size(1000, 25);
      this.toolStripMigrationWarning.TabIndex = 16;
      this.toolStripMigrationWarning.Text = "toolStrip1";
      // 
      // toolStripLabelWarning
      // 
      this.toolStripLabelWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.toolStripLabelWarning.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.sign_warning_16;
      this.toolStripLabelWarning.Name = "toolStripLabelWarning";
      this.toolStripLabelWarning.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.toolStripLabelWarning.Size = new System.Drawing.Size(372, 22);
      this.toolStripLabelWarning.Text = "It seems like you have data to be migrated. Would you like to do it now?";
      // 
      // toolStripButtonYes
      // 
      this.toolStripButtonYes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonYes.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonYes.Image")));
      this.toolStripButtonYes.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonYes.Name = "toolStripButtonYes";
      this.toolStripButtonYes.Size = new System.Drawing.Size(28, 22);
      this.toolStripButtonYes.Text = "Yes";
      this.toolStripButtonYes.Click += new System.EventHandler(this.ToolStripButtonYes_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonNo
      // 
      this.toolStripButtonNo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonNo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNo.Image")));
      this.toolStripButtonNo.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNo.Name = "toolStripButtonNo";
      this.toolStripButtonNo.Size = new System.Drawing.Size(27, 22);
      this.toolStripButtonNo.Text = "No";
      this.toolStripButtonNo.Click += new System.EventHandler(this.ToolStripButtonNo_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButton1
      // 
      this.toolStripButton1.Image = global::GALMETRA.DataManagement.TrendAnalysis.Properties.Resources.speech_balloon_answer_16;
      this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Size = new System.Drawing.Size(109, 22);
      this.toolStripButton1.Text = "Tell me about it";
      this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButtonMigrationHelp_Click);
      // 
      // tabControl
      // 
      this.tabControl.Controls.Add(this.tabPageSettings);
      this.tabControl.Controls.Add(this.tabPageResults);
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.Location = new System.Drawing.Point(0, 50);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(1000, 459);
      this.tabControl.TabIndex = 17;
      // 
      // tabPageSettings
      // 
      this.tabPageSettings.Controls.Add(this.gridPreview);
      this.tabPageSettings.Controls.Add(this.splitterOptions);
      this.tabPageSettings.Controls.Add(this.panelOptions);
      this.tabPageSettings.Controls.Add(this.splitterData);
      this.tabPageSettings.Controls.Add(this.panelData);
      this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
      this.tabPageSettings.Name = "tabPageSettings";
      this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageSettings.Size = new System.Drawing.Size(992, 433);
      this.tabPageSettings.TabIndex = 0;
      this.tabPageSettings.Text = "Settings";
      this.tabPageSettings.UseVisualStyleBackColor = true;
      // 
      // gridPreview
      // 
      this.gridPreview.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.gridPreview.DisplayLayout.Override.FilterRowAppearance = appearance1;
      this.gridPreview.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
      this.gridPreview.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
      this.gridPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridPreview.Location = new System.Drawing.Point(400, 3);
      this.gridPreview.Name = "gridPreview";
      this.gridPreview.Size = new System.Drawing.Size(589, 427);
      this.gridPreview.TabIndex = 11;
      // 
      // splitterOptions
      // 
      this.splitterOptions.Location = new System.Drawing.Point(397, 3);
      this.splitterOptions.Name = "splitterOptions";
      this.splitterOptions.Size = new System.Drawing.Size(3, 427);
      this.splitterOptions.TabIndex = 5;
      this.splitterOptions.TabStop = false;
      // 
      // splitterData
      // 
      this.splitterData.Location = new System.Drawing.Point(194, 3);
      this.splitterData.Name = "splitterData";
      this.splitterData.Size = new System.Drawing.Size(3, 427);
      this.splitterData.TabIndex = 4;
      this.splitterData.TabStop = false;
      // 
      // tabPageResults
      // 
      this.tabPageResults.Controls.Add(this.gridResults);
      this.tabPageResults.Location = new System.Drawing.Point(4, 22);
      this.tabPageResults.Name = "tabPageResults";
      this.tabPageResults.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageResults.Size = new System.Drawing.Size(992, 433);
      this.tabPageResults.TabIndex = 1;
      this.tabPageResults.Text = "Results";
      this.tabPageResults.UseVisualStyleBackColor = true;
      // 
      // gridResults
      // 
      this.gridResults.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.gridResults.DisplayLayout.Override.FilterRowAppearance = appearance2;
      this.gridResults.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
      this.gridResults.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
      this.gridResults.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridResults.Location = new System.Drawing.Point(3, 3);
      this.gridResults.Name = "gridResults";
      this.gridResults.Size = new System.Drawing.Size(986, 427);
      this.gridResults.TabIndex = 10;
      this.gridResults.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.UltraGrid_BeforeColumnChooserDisplayed);
      // 
      // toolStripLabel3
      // 
      this.toolStripLabel3.Name = "toolStripLabel3";
      this.toolStripLabel3.Size = new System.Drawing.Size(44, 22);
      this.toolStripLabel3.Text = "Results";
      // 
      // TrendAnalysisControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.toolStripMigrationWarning);
      this.Name = "TrendAnalysisControl";
      this.Size = new System.Drawing.Size(1000, 509);
      this.Load += new System.EventHandler(this.TrendAnalysisControl_Load);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.panelData.ResumeLayout(false);
      this.splitContainerData.Panel1.ResumeLayout(false);
      this.splitContainerData.Panel1.PerformLayout();
      this.splitContainerData.Panel2.ResumeLayout(false);
      this.splitContainerData.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerData)).EndInit();
      this.splitContainerData.ResumeLayout(false);
      this.toolStripStations.ResumeLayout(false);
      this.toolStripStations.PerformLayout();
      this.toolStripParameters.ResumeLayout(false);
      this.toolStripParameters.PerformLayout();
      this.panelOptions.ResumeLayout(false);
      this.panelOptions.PerformLayout();
      this.toolStripMigrationWarning.ResumeLayout(false);
      this.toolStripMigrationWarning.PerformLayout();
      this.tabControl.ResumeLayout(false);
      this.tabPageSettings.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridPreview)).EndInit();
      this.tabPageResults.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton buttonRun;
    private System.Windows.Forms.ToolStripButton buttonNew;
    private System.Windows.Forms.ToolStripButton buttonOpen;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton buttonSave;
    private System.Windows.Forms.ToolStripButton buttonDelete;
    private System.Windows.Forms.Panel panelData;
    private System.Windows.Forms.Panel panelOptions;
    private System.Windows.Forms.PropertyGrid propertyGridOptions;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ToolStrip toolStripStations;
    private System.Windows.Forms.ToolStripButton buttonAddStations;
    private System.Windows.Forms.ListBox listBoxParameters;
    private System.Windows.Forms.ToolStrip toolStripParameters;
    private System.Windows.Forms.ToolStripLabel toolStripLabel2;
    private System.Windows.Forms.ToolStripButton buttonAddParameters;
    private System.Windows.Forms.ToolStripButton buttonRemoveParameters;
    private System.Windows.Forms.ListBox listBoxStations;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.ToolStripButton buttonRemoveStations;
    private System.Windows.Forms.SplitContainer splitContainerData;
    private System.Windows.Forms.ToolStripButton buttonSaveAs;
    private System.Windows.Forms.ToolStripButton buttonPlot;
    private System.Windows.Forms.ToolStrip toolStripMigrationWarning;
    private System.Windows.Forms.ToolStripLabel toolStripLabelWarning;
    private System.Windows.Forms.ToolStripButton toolStripButtonYes;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripButton toolStripButtonNo;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripButton toolStripButton1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripLabel labelTitle;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton buttonColumnChooser;
    private System.Windows.Forms.ToolStripButton buttonToggleColumnFit;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPageSettings;
    private System.Windows.Forms.TabPage tabPageResults;
    private System.Windows.Forms.Splitter splitterOptions;
    private System.Windows.Forms.Splitter splitterData;
    private Infragistics.Win.UltraWinGrid.UltraGrid gridResults;
    private Infragistics.Win.UltraWinGrid.UltraGrid gridPreview;
    private System.Windows.Forms.ToolStripButton buttonExport;
    private System.Windows.Forms.ToolStripLabel toolStripLabel3;
  }
}
