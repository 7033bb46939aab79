namespace GALMETRA.DataManagement.SampleModule
{
  partial class SamplesReportView
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

	private System.Windows.Forms.Label labelStandards;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.Label labelstats;
	private System.Windows.Forms.CheckedListBox checkedLisBoxtWaterQualityStandards;
	private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid dataManagementGridTabular;
	private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid dataManagementGridPivot;
	private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton toolStripButtonPrint;
    private System.Windows.Forms.ToolStripButton toolStripButtonExport;
    private System.Windows.Forms.TabControl tabControlReport;
    private System.Windows.Forms.TabPage tabPagePivot;
    private System.Windows.Forms.TabPage tabPageTabular;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numericUpDownPercentFrom;
    private System.Windows.Forms.CheckedListBox checkedListBoxSummaryStats;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox checkBoxPercentileRange;
		private System.Windows.Forms.NumericUpDown numericUpDownPercentTo;
	private System.Windows.Forms.TabPage tabPageSettings;
	private System.Windows.Forms.GroupBox groupBoxShow;
	private System.Windows.Forms.RadioButton radioButtonParametersWithStandards;
	private System.Windows.Forms.RadioButton radioButtonParametersWithExceedance;
	private System.Windows.Forms.RadioButton radioButtonAllParameters;
	private Chemistry.Design.ParameterSelector parameterSelector;
	private System.Windows.Forms.ToolStripButton toolStripButtonExecute;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
    private System.Windows.Forms.ToolStripButton toolStripButtonSave;
    private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	private GALMETRA.DataManagement.Chemistry.Design.SampleSetPicker sampleSetPicker;
	private System.Windows.Forms.GroupBox groupBoxSampleSet;
    private System.Windows.Forms.RadioButton radioButtonSampleSet;
    private System.Windows.Forms.RadioButton radioButtonCurrentSelection;
    private System.Windows.Forms.Label labelSampleSet;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelRunning;
    private System.Windows.Forms.ToolStripButton toolStripButtonInfo;
    private System.Windows.Forms.Label label2;
    private Chemistry.Design.ParameterSelector parameterSelectorResult;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplesReportView));
      this.labelstats = new System.Windows.Forms.Label();
      this.checkedLisBoxtWaterQualityStandards = new System.Windows.Forms.CheckedListBox();
      this.labelStandards = new System.Windows.Forms.Label();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonExecute = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonInfo = new System.Windows.Forms.ToolStripButton();
      this.label5 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.checkBoxPercentileRange = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.numericUpDownPercentTo = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownPercentFrom = new System.Windows.Forms.NumericUpDown();
      this.checkedListBoxSummaryStats = new System.Windows.Forms.CheckedListBox();
      this.tabControlReport = new System.Windows.Forms.TabControl();
      this.tabPageSettings = new System.Windows.Forms.TabPage();
      this.parameterSelectorResult = new GALMETRA.DataManagement.Chemistry.Design.ParameterSelector();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBoxSampleSet = new System.Windows.Forms.GroupBox();
      this.labelSampleSet = new System.Windows.Forms.Label();
      this.radioButtonSampleSet = new System.Windows.Forms.RadioButton();
      this.sampleSetPicker = new GALMETRA.DataManagement.Chemistry.Design.SampleSetPicker();
      this.radioButtonCurrentSelection = new System.Windows.Forms.RadioButton();
      this.parameterSelector = new GALMETRA.DataManagement.Chemistry.Design.ParameterSelector();
      this.groupBoxShow = new System.Windows.Forms.GroupBox();
      this.radioButtonParametersWithStandards = new System.Windows.Forms.RadioButton();
      this.radioButtonParametersWithExceedance = new System.Windows.Forms.RadioButton();
      this.radioButtonAllParameters = new System.Windows.Forms.RadioButton();
      this.tabPagePivot = new System.Windows.Forms.TabPage();
      this.dataManagementGridPivot = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
      this.tabPageTabular = new System.Windows.Forms.TabPage();
      this.dataManagementGridTabular = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
      this.toolStripStatusLabelRunning = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStrip.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPercentTo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPercentFrom)).BeginInit();
      this.tabControlReport.SuspendLayout();
      this.tabPageSettings.SuspendLayout();
      this.groupBoxSampleSet.SuspendLayout();
      this.groupBoxShow.SuspendLayout();
      this.tabPagePivot.SuspendLayout();
      this.tabPageTabular.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelstats
      // 
      resources.ApplyResources(this.labelstats, "labelstats");
      this.labelstats.Name = "labelstats";
      // 
      // checkedLisBoxtWaterQualityStandards
      // 
      this.checkedLisBoxtWaterQualityStandards.CheckOnClick = true;
      resources.ApplyResources(this.checkedLisBoxtWaterQualityStandards, "checkedLisBoxtWaterQualityStandards");
      this.checkedLisBoxtWaterQualityStandards.Name = "checkedLisBoxtWaterQualityStandards";
      // 
      // labelStandards
      // 
      resources.ApplyResources(this.labelStandards, "labelStandards");
      this.labelStandards.Name = "labelStandards";
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonExecute,
            this.toolStripSeparator1,
            this.toolStripButtonSave,
            this.toolStripButtonSaveAs,
            this.toolStripSeparator2,
            this.toolStripButtonRefresh,
            this.toolStripSeparator3,
            this.toolStripButtonPrint,
            this.toolStripButtonExport,
            this.toolStripButtonInfo});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      // 
      // toolStripButtonExecute
      // 
      this.toolStripButtonExecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonExecute, "toolStripButtonExecute");
      this.toolStripButtonExecute.Name = "toolStripButtonExecute";
      this.toolStripButtonExecute.Click += new System.EventHandler(this.ToolStripButtonExecute_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripButtonSave
      // 
      this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
      resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
      this.toolStripButtonSave.Name = "toolStripButtonSave";
      this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
      // 
      // toolStripButtonSaveAs
      // 
      this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSaveAs.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disks_16;
      resources.ApplyResources(this.toolStripButtonSaveAs, "toolStripButtonSaveAs");
      this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
      this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ToolStripButtonSaveAs_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripButtonRefresh
      // 
      this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRefresh.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
      resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
      this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
      this.toolStripButtonRefresh.Click += new System.EventHandler(this.ToolStripButtonRefresh_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripButtonPrint
      // 
      this.toolStripButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonPrint.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.printer_16;
      resources.ApplyResources(this.toolStripButtonPrint, "toolStripButtonPrint");
      this.toolStripButtonPrint.Name = "toolStripButtonPrint";
      this.toolStripButtonPrint.Click += new System.EventHandler(this.ToolStripButtonPrint_Click);
      // 
      // toolStripButtonExport
      // 
      this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonExport.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
      resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
      this.toolStripButtonExport.Name = "toolStripButtonExport";
      this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExport_Click);
      // 
      // toolStripButtonInfo
      // 
      this.toolStripButtonInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonInfo.Image = global::GALMETRA.DataManagement.SampleModule.Properties.Resources.speech_balloon_answer_16;
      resources.ApplyResources(this.toolStripButtonInfo, "toolStripButtonInfo");
      this.toolStripButtonInfo.Name = "toolStripButtonInfo";
      this.toolStripButtonInfo.Click += new System.EventHandler(this.ToolStripButtonInfo_Click);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.checkBoxPercentileRange);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.numericUpDownPercentTo);
      this.groupBox1.Controls.Add(this.numericUpDownPercentFrom);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // checkBoxPercentileRange
      // 
      resources.ApplyResources(this.checkBoxPercentileRange, "checkBoxPercentileRange");
      this.checkBoxPercentileRange.BackColor = System.Drawing.Color.White;
      this.checkBoxPercentileRange.Name = "checkBoxPercentileRange";
      this.checkBoxPercentileRange.UseVisualStyleBackColor = false;
      this.checkBoxPercentileRange.CheckedChanged += new System.EventHandler(this.CheckBoxPercentileRange_CheckedChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // numericUpDownPercentTo
      // 
      resources.ApplyResources(this.numericUpDownPercentTo, "numericUpDownPercentTo");
      this.numericUpDownPercentTo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownPercentTo.Name = "numericUpDownPercentTo";
      this.numericUpDownPercentTo.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
      this.numericUpDownPercentTo.ValueChanged += new System.EventHandler(this.NumericUpDownPercent_ValueChanged);
      // 
      // numericUpDownPercentFrom
      // 
      resources.ApplyResources(this.numericUpDownPercentFrom, "numericUpDownPercentFrom");
      this.numericUpDownPercentFrom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownPercentFrom.Name = "numericUpDownPercentFrom";
      this.numericUpDownPercentFrom.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
      this.numericUpDownPercentFrom.ValueChanged += new System.EventHandler(this.NumericUpDownPercent_ValueChanged);
      // 
      // checkedListBoxSummaryStats
      // 
      this.checkedListBoxSummaryStats.CheckOnClick = true;
      this.checkedListBoxSummaryStats.Items.AddRange(new object[] {
            resources.GetString("checkedListBoxSummaryStats.Items"),
            resources.GetString("checkedListBoxSummaryStats.Items1"),
            resources.GetString("checkedListBoxSummaryStats.Items2"),
            resources.GetString("checkedListBoxSummaryStats.Items3"),
            resources.GetString("checkedListBoxSummaryStats.Items4"),
            resources.GetString("checkedListBoxSummaryStats.Items5")});
      resources.ApplyResources(this.checkedListBoxSummaryStats, "checkedListBoxSummaryStats");
      this.checkedListBoxSummaryStats.Name = "checkedListBoxSummaryStats";
      // 
      // tabControlReport
      // 
      this.tabControlReport.Controls.Add(this.tabPageSettings);
      this.tabControlReport.Controls.Add(this.tabPagePivot);
      this.tabControlReport.Controls.Add(this.tabPageTabular);
      resources.ApplyResources(this.tabControlReport, "tabControlReport");
      this.tabControlReport.Name = "tabControlReport";
      this.tabControlReport.SelectedIndex = 0;
      this.tabControlReport.SelectedIndexChanged += new System.EventHandler(this.TabControlReport_SelectedIndexChanged);
      // 
      // tabPageSettings
      // 
      this.tabPageSettings.Controls.Add(this.parameterSelectorResult);
      this.tabPageSettings.Controls.Add(this.label2);
      this.tabPageSettings.Controls.Add(this.groupBoxSampleSet);
      this.tabPageSettings.Controls.Add(this.parameterSelector);
      this.tabPageSettings.Controls.Add(this.groupBoxShow);
      this.tabPageSettings.Controls.Add(this.groupBox1);
      this.tabPageSettings.Controls.Add(this.checkedListBoxSummaryStats);
      this.tabPageSettings.Controls.Add(this.labelstats);
      this.tabPageSettings.Controls.Add(this.checkedLisBoxtWaterQualityStandards);
      this.tabPageSettings.Controls.Add(this.labelStandards);
      resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
      this.tabPageSettings.Name = "tabPageSettings";
      this.tabPageSettings.UseVisualStyleBackColor = true;
      // 
      // parameterSelectorResult
      // 
      this.parameterSelectorResult.CustomSelection = ((GALMETRA.DataManagement.Chemistry.ParameterGroupType)(((((((GALMETRA.DataManagement.Chemistry.ParameterGroupType.Sample | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Modeled) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Analyzed) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Station) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Calculated) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Modeled) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Result)));
      resources.ApplyResources(this.parameterSelectorResult, "parameterSelectorResult");
      this.parameterSelectorResult.Name = "parameterSelectorResult";
      this.parameterSelectorResult.SelectedParameters = null;
      this.parameterSelectorResult.ShowAnalyzedParameters = false;
      this.parameterSelectorResult.ShowCalculatedParameters = false;
      this.parameterSelectorResult.ShowEmptyParameter = false;
      this.parameterSelectorResult.ShowModeledParameter = false;
      this.parameterSelectorResult.ShowResultParameters = true;
      this.parameterSelectorResult.ShowSampleParameters = false;
      this.parameterSelectorResult.ShowStationParameters = false;
      this.parameterSelectorResult.UseCustomGroups = false;
      this.parameterSelectorResult.ParameterSelectionChanged += new System.EventHandler(this.ParameterSelector_ParameterSelectionChanged);
      this.parameterSelectorResult.ParameterOrderChanged += ParameterSelector_ParameterOrderChanged;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // groupBoxSampleSet
      // 
      resources.ApplyResources(this.groupBoxSampleSet, "groupBoxSampleSet");
      this.groupBoxSampleSet.Controls.Add(this.labelSampleSet);
      this.groupBoxSampleSet.Controls.Add(this.radioButtonSampleSet);
      this.groupBoxSampleSet.Controls.Add(this.sampleSetPicker);
      this.groupBoxSampleSet.Controls.Add(this.radioButtonCurrentSelection);
      this.groupBoxSampleSet.Name = "groupBoxSampleSet";
      this.groupBoxSampleSet.TabStop = false;
      // 
      // labelSampleSet
      // 
      resources.ApplyResources(this.labelSampleSet, "labelSampleSet");
      this.labelSampleSet.Name = "labelSampleSet";
      // 
      // radioButtonSampleSet
      // 
      resources.ApplyResources(this.radioButtonSampleSet, "radioButtonSampleSet");
      this.radioButtonSampleSet.Checked = true;
      this.radioButtonSampleSet.Name = "radioButtonSampleSet";
      this.radioButtonSampleSet.TabStop = true;
      this.radioButtonSampleSet.UseVisualStyleBackColor = true;
      this.radioButtonSampleSet.CheckedChanged += new System.EventHandler(this.RadioButtonSampleSetSelection_CheckedChanged);
      // 
      // sampleSetPicker
      // 
      resources.ApplyResources(this.sampleSetPicker, "sampleSetPicker");
      this.sampleSetPicker.IncludeStationGroups = true;
      this.sampleSetPicker.Name = "sampleSetPicker";
      this.sampleSetPicker.SampleSetType = GALMETRA.DataManagement.Chemistry.Design.SampleSetTypes.All;
      this.sampleSetPicker.SampleSetSelected += new System.EventHandler(this.SampleSetPicker_SampleSetSelected);
      this.sampleSetPicker.SampleSetActivated += new System.EventHandler(this.SampleSetPicker_SampleSetActivated);
      // 
      // radioButtonCurrentSelection
      // 
      resources.ApplyResources(this.radioButtonCurrentSelection, "radioButtonCurrentSelection");
      this.radioButtonCurrentSelection.Name = "radioButtonCurrentSelection";
      this.radioButtonCurrentSelection.UseVisualStyleBackColor = true;
      this.radioButtonCurrentSelection.CheckedChanged += new System.EventHandler(this.RadioButtonSampleSetSelection_CheckedChanged);
      // 
      // parameterSelector
      // 
      this.parameterSelector.CustomSelection = ((GALMETRA.DataManagement.Chemistry.ParameterGroupType)(((((((GALMETRA.DataManagement.Chemistry.ParameterGroupType.Sample | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Modeled) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Analyzed) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Station) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Calculated) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Modeled) 
            | GALMETRA.DataManagement.Chemistry.ParameterGroupType.Result)));
      resources.ApplyResources(this.parameterSelector, "parameterSelector");
      this.parameterSelector.Name = "parameterSelector";
      this.parameterSelector.SelectedParameters = null;
      this.parameterSelector.ShowAnalyzedParameters = true;
      this.parameterSelector.ShowCalculatedParameters = true;
      this.parameterSelector.ShowEmptyParameter = false;
      this.parameterSelector.ShowModeledParameter = true;
      this.parameterSelector.ShowResultParameters = false;
      this.parameterSelector.ShowSampleParameters = false;
      this.parameterSelector.ShowStationParameters = false;
      this.parameterSelector.UseCustomGroups = false;
      this.parameterSelector.ParameterSelectionChanged += new System.EventHandler(this.ParameterSelector_ParameterSelectionChanged);
      this.parameterSelector.ParameterOrderChanged += ParameterSelector_ParameterOrderChanged;
      // 
      // groupBoxShow
      // 
      this.groupBoxShow.Controls.Add(this.radioButtonParametersWithStandards);
      this.groupBoxShow.Controls.Add(this.radioButtonParametersWithExceedance);
      this.groupBoxShow.Controls.Add(this.radioButtonAllParameters);
      resources.ApplyResources(this.groupBoxShow, "groupBoxShow");
      this.groupBoxShow.Name = "groupBoxShow";
      this.groupBoxShow.TabStop = false;
      // 
      // radioButtonParametersWithStandards
      // 
      resources.ApplyResources(this.radioButtonParametersWithStandards, "radioButtonParametersWithStandards");
      this.radioButtonParametersWithStandards.Name = "radioButtonParametersWithStandards";
      this.radioButtonParametersWithStandards.UseVisualStyleBackColor = true;
      // 
      // radioButtonParametersWithExceedance
      // 
      resources.ApplyResources(this.radioButtonParametersWithExceedance, "radioButtonParametersWithExceedance");
      this.radioButtonParametersWithExceedance.Name = "radioButtonParametersWithExceedance";
      this.radioButtonParametersWithExceedance.UseVisualStyleBackColor = true;
      // 
      // radioButtonAllParameters
      // 
      resources.ApplyResources(this.radioButtonAllParameters, "radioButtonAllParameters");
      this.radioButtonAllParameters.Checked = true;
      this.radioButtonAllParameters.Name = "radioButtonAllParameters";
      this.radioButtonAllParameters.TabStop = true;
      this.radioButtonAllParameters.UseVisualStyleBackColor = true;
      // 
      // tabPagePivot
      // 
      this.tabPagePivot.Controls.Add(this.dataManagementGridPivot);
      resources.ApplyResources(this.tabPagePivot, "tabPagePivot");
      this.tabPagePivot.Name = "tabPagePivot";
      this.tabPagePivot.UseVisualStyleBackColor = true;
      // 
      // dataManagementGridPivot
      // 
      this.dataManagementGridPivot.AllowAddNewRecord = false;
      this.dataManagementGridPivot.AllowRemoveRecord = false;
      this.dataManagementGridPivot.AllowShowHideColumns = true;
      this.dataManagementGridPivot.AskToIncludeHiddenColumns = false;
      this.dataManagementGridPivot.Cursor = System.Windows.Forms.Cursors.Default;
      this.dataManagementGridPivot.DataGroupName = "dataGroup";
      resources.ApplyResources(this.dataManagementGridPivot, "dataManagementGridPivot");
      this.dataManagementGridPivot.Name = "dataManagementGridPivot";
      this.dataManagementGridPivot.SelectedDataGroupName = "dataGroupName";
      this.dataManagementGridPivot.ShowDataGroupName = false;
      this.dataManagementGridPivot.StatusListener = null;
      this.dataManagementGridPivot.ToolStrip = null;
      // 
      // tabPageTabular
      // 
      this.tabPageTabular.Controls.Add(this.dataManagementGridTabular);
      resources.ApplyResources(this.tabPageTabular, "tabPageTabular");
      this.tabPageTabular.Name = "tabPageTabular";
      this.tabPageTabular.UseVisualStyleBackColor = true;
      // 
      // dataManagementGridTabular
      // 
      this.dataManagementGridTabular.AllowAddNewRecord = false;
      this.dataManagementGridTabular.AllowRemoveRecord = false;
      this.dataManagementGridTabular.AllowShowHideColumns = true;
      this.dataManagementGridTabular.AskToIncludeHiddenColumns = false;
      this.dataManagementGridTabular.Cursor = System.Windows.Forms.Cursors.Default;
      this.dataManagementGridTabular.DataGroupName = "dataGroup";
      resources.ApplyResources(this.dataManagementGridTabular, "dataManagementGridTabular");
      this.dataManagementGridTabular.Name = "dataManagementGridTabular";
      this.dataManagementGridTabular.SelectedDataGroupName = "dataGroupName";
      this.dataManagementGridTabular.ShowDataGroupName = false;
      this.dataManagementGridTabular.StatusListener = null;
      this.dataManagementGridTabular.ToolStrip = null;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabelRunning});
      resources.ApplyResources(this.statusStrip, "statusStrip");
      this.statusStrip.Name = "statusStrip";
      // 
      // toolStripProgressBar1
      // 
      this.toolStripProgressBar1.Name = "toolStripProgressBar1";
      resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
      this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // toolStripStatusLabelRunning
      // 
      this.toolStripStatusLabelRunning.Name = "toolStripStatusLabelRunning";
      resources.ApplyResources(this.toolStripStatusLabelRunning, "toolStripStatusLabelRunning");
      // 
      // SampleReportView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControlReport);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.toolStrip);
      this.Name = "SamplesReportView";
      this.Load += new System.EventHandler(this.SampleReportView_Load);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPercentTo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPercentFrom)).EndInit();
      this.tabControlReport.ResumeLayout(false);
      this.tabPageSettings.ResumeLayout(false);
      this.tabPageSettings.PerformLayout();
      this.groupBoxSampleSet.ResumeLayout(false);
      this.groupBoxSampleSet.PerformLayout();
      this.groupBoxShow.ResumeLayout(false);
      this.groupBoxShow.PerformLayout();
      this.tabPagePivot.ResumeLayout(false);
      this.tabPageTabular.ResumeLayout(false);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Component Designer generated code
  }
}
