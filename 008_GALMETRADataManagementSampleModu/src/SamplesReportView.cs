/*
 * A WinForms view for building and showing a sample report. The user picks the samples (the
 * current selection or a sample set), the parameters, the result fields, the water quality
 * standards and the summary statistics. UpdateSampleReportObject copies those choices into the
 * shared ISampleReport. ApplyFilters then asks the presenter for data, binds it to a tabular grid,
 * and binds a pivot table with one column block per sample to a second grid. The pivot grid's
 * InitializeLayout handler stores m_sampleStartIndex. Its row handler and the CSV header writer
 * read that value, so layout must run before either of them. Save, Save As and closing also copy
 * the UI state into the report before they save it or prompt the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;

namespace GALMETRA.DataManagement.SampleModule
{
  public partial class SamplesReportView : UserControl, ISamplesReportView, ICanCloseView
  {
    #region members
    /// <summary>
    /// Internal name of the qualifier result field. It is also the substring that marks a sample
    /// block's qualifier column in pivot column keys, and the CSV header strips it from those keys
    /// to get the sample name.
    /// </summary>
    const string m_qualifierConstant = "Qualifier";
    /// <summary>
    /// Re-entrancy guard for the two percentile spinners. The handler sets the other spinner's
    /// Value, which raises ValueChanged again.
    /// </summary>
    bool m_changeInProgress;
    /// <summary>
    /// One row per sample, filled by the presenter as an out value. Pivot layout reads it to build
    /// the per-sample group headers and to find the first sample column.
    /// </summary>
    DataTable m_samplesPerDateColumns;
    /// <summary>
    /// Pivot table bound to the pivot grid. It is assigned before binding because binding raises
    /// InitializeLayout, which reads it.
    /// </summary>
    DataTable m_pivotDataTable;
    /// <summary>
    /// Column index of the first sample column in the pivot band. The columns before it are the
    /// four parameter columns followed by any standard limit columns. It is set only in
    /// UltraGridPivot_InitializeLayout.
    /// </summary>
    int m_sampleStartIndex;
    /// <summary>
    /// Result tab (pivot or tabular) to show after a successful Execute. Settings is never stored
    /// here.
    /// </summary>
    TabPage m_lastPageViewed;
    SamplesReportViewPresenter m_presenter;
	  /// <summary>
	  /// Set by PopulateControls so the Load handler fills the controls only once.
	  /// </summary>
	  bool m_pageLoaded;
    ISampleReport m_sampleReport;
    /// <summary>
    /// Cleared while Execute switches tabs itself, so that switch is not recorded as a user choice.
    /// </summary>
    bool m_tabPageChangedByUser = true;
    /// <summary>
    /// True during a pivot export, so UltraGridPivot_InitializeRow skips its per-row editor and
    /// colouring work.
    /// </summary>
    bool m_exporting;
    #endregion members

    #region properties/constructors
    /// <summary>
    /// Chains to the parameterless constructor, so the controls and grid event hooks exist before
    /// the report is stored. The Load handler reads the report's Name, so the report is expected to
    /// be set by the time the control loads.
    /// </summary>
    public SamplesReportView(ISampleReport sampleReport)
			:this()
		{
            m_sampleReport = sampleReport;
		}

    public SamplesReportView()
    {
      InitializeComponent();

      // One presenter per view. Dispose releases it.
      m_presenter = new SamplesReportViewPresenter();
      
      m_lastPageViewed = this.tabPagePivot;
      // The tabular and pivot grids use separate layout and row handlers, because the pivot band
      // is regrouped per sample.
      dataManagementGridTabular.UltraGrid.InitializeLayout += new InitializeLayoutEventHandler(UltraGridTabular_InitializeLayout);
      dataManagementGridTabular.UltraGrid.InitializeRow += new InitializeRowEventHandler(UltraGridTabular_InitializeRow);

      dataManagementGridPivot.UltraGrid.InitializeLayout += new InitializeLayoutEventHandler(UltraGridPivot_InitializeLayout);
      dataManagementGridPivot.UltraGrid.InitializeRow += new InitializeRowEventHandler(UltraGridPivot_InitializeRow);

      // Only the pivot grid gets the print confirmation and the landscape preview settings. The
      // tabular grid prints without them.
      dataManagementGridPivot.UltraGrid.BeforePrint += new BeforePrintEventHandler(UltraGrid_BeforePrint);
      dataManagementGridPivot.UltraGrid.InitializePrintPreview += new InitializePrintPreviewEventHandler(UltraGrid_InitializePrintPreview);

    }
    void UpdateSelectedSampleSetLabel(string name)
    {
      // A null name produces "[]".
      labelSampleSet.Text = "["+name+"]";
    }

    public void UpdateViewTitle(string reportName)
    {
      // Needs a hosting form. ParentForm is null before the control is placed on one.
      ParentForm.Text = string.Format(GALMETRA.DataManagement.SampleModule.Properties.Resources.SampleReportViewTitle, reportName);
    }

    /// <summary>
    /// Shows a name dialog and returns false when the user does not press OK. Existing report names
    /// fetched from the report settings service become restricted values, and the suggested default
    /// is made unique against them, ignoring case. The accepted name is trimmed and limited to 50
    /// characters by the dialog.
    /// </summary>
    bool PromptUserForNewSampleReportNewName(string formTitle, out string newName)
    {
      newName = "";

      using (InputBox frm = new InputBox(CoreServices.Help))
      {
        frm.Text = formTitle;
        frm.DescriptionText = Properties.Resources.InputBoxDescription;
        frm.TextMaxLength = 50;
        frm.HelpTopicName = @"import_samples.htm";
        frm.Value = Properties.Resources.NewSampleReportName;
        var reportNames = CoreServices.ReportSettingsService.GetReportSettingsByType(3)?.Select(r => r.Name);
        if (reportNames != null)
        {
          frm.RestrictedValues = reportNames.ToList();
          frm.RestrictedValuesErrorMessage = Properties.Resources.SampleReportNameAlreadyExists;
          // If names already exist, the default suggestion is replaced with a variant that does
          // not clash with them.
          frm.Value = frm.RestrictedValues.GetUniqueValue(Properties.Resources.NewSampleReportName, StringComparison.InvariantCultureIgnoreCase);
        }

        if (frm.ShowDialog() != DialogResult.OK)
        {
          return false;
        }

        newName = frm.Value.Trim();
        return true;
      }
    }

    /// <summary>
    /// The exceedance and standards display modes only make sense with a standard, so both radios
    /// are enabled only when at least one standard is checked. It is called from PopulateControls
    /// after the standards list is filled, and every active standard starts checked.
    /// </summary>
    void EnableDisableExceedanceRelatedControls()
    {
      bool enabled = checkedLisBoxtWaterQualityStandards.CheckedItems.Count > 0;
      radioButtonParametersWithExceedance.Enabled = enabled;
      radioButtonParametersWithStandards.Enabled = enabled;
    }

    /// <summary>
    /// Number of statistic columns at the end of the pivot table: the checked statistics plus two
    /// when a percentile range is on. For example, 3 checked statistics with the range on gives 5.
    /// Pivot layout and the pivot row handler both use this count to skip those trailing columns,
    /// so it must match GetSelectedSummaryStats.
    /// </summary>
    int GetCountSelectedStatsCount()
    {
      int countOfSelectedStatistics = checkedListBoxSummaryStats.CheckedIndices.Count;
      if (checkBoxPercentileRange.Checked)
      {
        countOfSelectedStatistics += 2;
      }
      return countOfSelectedStatistics;
    }

    List<int> GetSelectedStandardIds()
    {
      var selectedStandards = new List<int>();
      // The items are the IWaterQualityStandard objects added by PopulateStandardsList, so the
      // cast holds for them.
      foreach (IWaterQualityStandard standard in checkedLisBoxtWaterQualityStandards.CheckedItems)
      {
        selectedStandards.Add(standard.Id);
      }
      return selectedStandards;
    }

    List<IParameter> GetSelectedParameters()
    {
      return parameterSelector.SelectedParameters.ToList();
    }

    List<IParameter> GetSelectedResultFields()
    {
      // Null entries in the result selector are dropped, so the report only holds real fields.
      return parameterSelectorResult.SelectedParameters.Where(parameter => parameter != null).ToList();
    }

    IStationGroup GetSelectedSampleSet()
    {
      return sampleSetPicker.SelectedSampleSet;
    }

    /// <summary>
    /// True when the statistic with the key "ExceedanceCount" is checked (case-insensitive).
    /// Validation then requires at least one standard.
    /// </summary>
    bool IsStatsExceedanceCountSelected()
    {
      foreach (SummaryStats stats in checkedListBoxSummaryStats.CheckedItems)
      {
        if(stats.Key.Equals("ExceedanceCount",StringComparison.CurrentCultureIgnoreCase))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Checked statistics in list order, followed by two percentile entries when the range is on.
    /// Each percentile entry uses the same text as key and caption. For example, From = 25 and To =
    /// 75 gives "25 Percentile" and then "75 Percentile".
    /// </summary>
    List<SummaryStats> GetSelectedSummaryStats()
    {
      var selectedSummaryStats = new List<SummaryStats>();

      foreach (SummaryStats summaryStatisticFunction in checkedListBoxSummaryStats.CheckedItems)
      {
        selectedSummaryStats.Add(summaryStatisticFunction);
      }
      if (checkBoxPercentileRange.Checked)
      {
        selectedSummaryStats.Add(new SummaryStats($"{numericUpDownPercentFrom.Value} {"Percentile"}", $"{numericUpDownPercentFrom.Value} {"Percentile"}"));
        selectedSummaryStats.Add(new SummaryStats($"{numericUpDownPercentTo.Value} {"Percentile"}", $"{numericUpDownPercentTo.Value} {"Percentile"}"));
      }
      return selectedSummaryStats;
    }

    /// <summary>
    /// Falls back to all selected parameters. The standards radio is checked before the exceedance
    /// radio.
    /// </summary>
    ShowParameterTypes GetSelectedShowParameterType()
    {
      ShowParameterTypes selectedType = ShowParameterTypes.AllSelectedParameters;

      if (radioButtonParametersWithStandards.Checked)
      {
        selectedType = ShowParameterTypes.WithApplicableStandards;
      }
      else if (radioButtonParametersWithExceedance.Checked)
      {
        selectedType = ShowParameterTypes.ExceedancesOnly;
      }
      return selectedType;
    }

    /// <summary>
    /// Runs the report. It copies and validates the UI state, fetches data, and binds both grids.
    /// It returns true only when both grids received data. Print and Export are disabled on cancel,
    /// exception or empty results, and only the empty case shows a message.
    /// </summary>
    bool ApplyFilters()
    {
      if (!UpdateSampleReportObject())
      {
        return false;
      }

      DataTable previousData;
      // previousData is the raw result. Calculated parameters are added and the rows sorted before
      // binding.
      var dataResult = m_presenter.GetSampleReportData(m_sampleReport, out previousData);

      // The message depends on the sample source: the current selection, or the named sample set.
      if (dataResult == ReportDataResult.NoSamplesSelected)
      {
        if (m_sampleReport.UseCurrentSelectedSamples)
        {
          Messaging.ShowInformationMessage(Properties.Resources.NoSamplesSelected);
        }
        else
        {
          Messaging.ShowInformationMessage(string.Format(Properties.Resources.EmptySampleSet, sampleSetPicker.SelectedSampleSet?.Name));
        }
        return false;
      }

      // Both grids are cleared before the failure checks, so a failed run leaves them empty and no
      // old results are shown.
      dataManagementGridTabular.UltraGrid.DataSource = null;
      dataManagementGridPivot.UltraGrid.DataSource = null;

      if ((dataResult == ReportDataResult.CancelledByUser) || (dataResult == ReportDataResult.Exception) ||  (dataResult == ReportDataResult.ReturnedNoData))
      {
        toolStripButtonPrint.Enabled = false;
        toolStripButtonExport.Enabled = false;
        if (dataResult == ReportDataResult.ReturnedNoData)
        {
          Messaging.ShowInformationMessage(Properties.Resources.NoData);
        }
        return false;
      }
      toolStripButtonPrint.Enabled = true;
      toolStripButtonExport.Enabled = true;
      var statsSelected = GetSelectedSummaryStats();

      DataTable reportData = m_presenter.AddCalculatedParameters(m_sampleReport, previousData);

      reportData = m_presenter.SortData(m_sampleReport, reportData);

      dataManagementGridTabular.UltraGrid.DataSource = reportData;

      // The pivot table and m_samplesPerDateColumns must both be assigned before the DataSource is
      // set. Binding raises UltraGridPivot_InitializeLayout, which reads them.
      m_pivotDataTable = m_presenter.GetPivotSampleReportData(reportData, statsSelected, m_sampleReport.SelectedResultFields, out m_samplesPerDateColumns);
      dataManagementGridPivot.UltraGrid.DataSource = m_pivotDataTable;

      // Row and column counts are taken after binding, so they reflect the pivot layout built
      // during binding.
      int rows = dataManagementGridPivot.UltraGrid.Rows.Count;
      int cols = dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns.Count;
      Logger.LogVerbose($"Run exceedance report with #rows={rows} and #columns={cols}");
      AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport, "Execute", null);

      return true;
    }

    /// <summary>
    /// Fills the standards and statistics lists, then enables the radios, because their state
    /// depends on which standards are checked. The presenter is notified once the lists exist.
    /// </summary>
    void PopulateControls()
    {
      PopulateStandardsList();
      PopulateSummaryStatsList();
      EnableDisableExceedanceRelatedControls();

      m_presenter.OnViewReady();
      m_pageLoaded = true;

    }
    /// <summary>
    /// Copies the UI choices into m_sampleReport. With validate on, it stops at the first missing
    /// input: samples, sample set, parameters, result fields, or standards when a standards-based
    /// option is chosen. It shows a message and returns false. CanCloseView passes false so the
    /// report is updated silently. Any exception is shown as a message and reported as false.
    /// </summary>
    bool UpdateSampleReportObject(bool validate = true)
    {
      try
      {
        m_sampleReport.UseCurrentSelectedSamples = radioButtonCurrentSelection.Checked;

        if (radioButtonCurrentSelection.Checked)
        {
          // Only the current selection is checked for emptiness here. A sample set's contents are
          // checked later by the presenter (NoSamplesSelected in ApplyFilters).
          if(validate &&  ChemistryServices.Samples.SelectedSamples?.Count <= 0)
          {
            Messaging.ShowInformationMessage(Properties.Resources.NoSamplesSelected);
            return false;
          }
          m_sampleReport.IsSampleSetStationGroup = false;

        }
        else
        {
          IStationGroup sampleSet = GetSelectedSampleSet();

          if (validate && sampleSet == null)
          {
            Messaging.ShowInformationMessage(Properties.Resources.SelectSampleSet);
            return false;
          }
          // Without validation, a missing sample set leaves the previously stored id and
          // station-group flag unchanged.
          if (sampleSet != null)
          {
            m_sampleReport.SelectedSampleSetId = sampleSet.Id;
            m_sampleReport.IsSampleSetStationGroup = sampleSet.IsStationGroup;
          }
        }
        var parameters = GetSelectedParameters();
        if (validate)
        {
          if (parameters == null || parameters.Count<=0)
          {
            Messaging.ShowInformationMessage(Properties.Resources.SelectParameters);
            return false;
          }
        }

        m_sampleReport.SelectedParameters = parameters;
        
        var resultFields = GetSelectedResultFields();
        if (validate)
        {
          if (resultFields == null || resultFields.Count <= 0)
          {
            Messaging.ShowInformationMessage(Properties.Resources.MissingSampleResultField);
            return false;
          }
        }

        m_sampleReport.SelectedResultFields = resultFields;

        var standards = GetSelectedStandardIds();
        // Standards are required only when the exceedance count statistic or one of the
        // standards-based display modes is selected.
        if (validate &&  standards?.Count <= 0 && (IsStatsExceedanceCountSelected() || radioButtonParametersWithStandards.Checked || radioButtonParametersWithExceedance.Checked))
        {
          Messaging.ShowInformationMessage(Properties.Resources.SelectStandards);
          return false;
        }
        m_sampleReport.SelectedStandardsIds = standards;

        m_sampleReport.CalculatePercentile = checkBoxPercentileRange.Checked;
        // The range is stored even when the percentile checkbox is off. CalculatePercentile
        // decides whether it is used.
        m_sampleReport.PercentileRange = new KeyValuePair<int, int>((int) numericUpDownPercentFrom.Value, (int) numericUpDownPercentTo.Value);
        m_sampleReport.ShowParameterTypes = GetSelectedShowParameterType();

        var summaryFunctions = GetSelectedSummaryStats();
        m_sampleReport.SummaryFunctions = summaryFunctions;

        return true;
      }
      catch (Exception exc)
      {
        Messaging.ShowInformationMessage(exc.Message);
        return false;
      }
    }

    /// <summary>
    /// Prepends one line of sample names to a CSV file written by ExportPivotGridDataAsCSV. The
    /// line sits above each sample's column block. It depends on m_sampleStartIndex and on the
    /// pivot band's column order from the last layout.
    /// </summary>
    void AddSamplesHeaderToCSVFile(string filePath)
    {
      if (!File.Exists(filePath))
      {
        return;
      }

      var columns = dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns;
      var sb = new StringBuilder();

      // Leading empty cells, one per exported (visible) column, keep the sample header aligned
      // above the first sample column in the exported data.
      for (var i = 0; i < m_sampleStartIndex; i++)
      {
        if (!columns[i].Hidden)
          sb.Append($",");
      }
      // Steps one sample block at a time, the block holding every selected result field plus a
      // hidden Qualifier or Value column when not selected, and writes one sample name per
      // block. The name comes from the Qualifier column's key with the "Qualifier" text removed,
      // followed by padding commas for the rest of the exported (visible) block.
      var resultFields = m_sampleReport.SelectedResultFields;
      // Block width in the pivot band. For example, selected fields {Value, Units} give 2 selected
      // fields, plus 1 for the missing Qualifier, plus 0 for Value, which makes 3. Only the 2
      // selected columns remain visible in the export.
      var blockWidth = resultFields.Count + (resultFields.Any(f => f.InternalName.Equals(m_qualifierConstant)) ? 0 : 1) + (resultFields.Any(f => f.InternalName.Equals("Value")) ? 0 : 1);
      for (var index = m_sampleStartIndex; index < columns.Count; index += blockWidth)
      {
        // Each block starts with a qualifier column, so its key holds the sample name. Blocks
        // whose first key lacks the marker write nothing.
        if (columns[index].Key.Contains(m_qualifierConstant))
        {
          sb.Append($"{columns[index].Key.Replace(m_qualifierConstant, "") + new string(',', resultFields.Count)}");
        }
      }

      // The file is rewritten as UTF-16 with a single byte order mark at the front, matching the
      // Unicode encoding used for the export.
      var preamble = Encoding.Unicode.GetPreamble();
      var line = Encoding.Unicode.GetBytes(sb + Environment.NewLine);

      // write the header line 
      using (var ms = new MemoryStream())
      {
        ms.Write(preamble, 0, preamble.Length);
        ms.Write(line, 0, line.Length);

        using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
          var fsb = new byte[fs.Length];
          fs.Read(fsb, 0, (int) fs.Length);
          // The file's own byte order mark is skipped if present, so the result does not carry a
          // second one after the new header line.
          var skip = fsb.Length >= preamble.Length && fsb.Take(preamble.Length).SequenceEqual(preamble) ? preamble.Length : 0;
          ms.Write(fsb, skip, fsb.Length - skip);
        }
        // The file is opened without truncation. The new content is always longer than the old
        // (old bytes plus a non-empty header line, minus at most one mark that is written back),
        // so every old byte is overwritten.
        using (var nfs = new FileStream(filePath, FileMode.Open, FileAccess.Write))
        {
          ms.WriteTo(nfs);
        }
      }
    }

    /// <summary>
    /// Exports the pivot data as a Unicode CSV with the sample header line, leaving out every
    /// column hidden in the grid. Hidden columns include DisplayFormat, Sample_Id and the padding
    /// qualifier or value columns. The export service picks the file name. The user may then open
    /// the file through the shell.
    /// </summary>
    void ExportPivotGridDataAsCSV()
    {
      var previousData = dataManagementGridPivot.UltraGrid.DataSource as DataTable;

      if (previousData == null)
      {
        return;
      }

      // Works on a copy, so removing columns does not change the table bound to the grid.
      var filteredDataTable = previousData.Copy();

      var removedColumnsKeys = new List<string>();

      string savedFileName;

      foreach (var item in dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (item.Hidden)
        {
          removedColumnsKeys.Add(item.Key);
        }
      }
      foreach (var key in removedColumnsKeys)
      {
        if (filteredDataTable.Columns.Contains(key))
        {
          filteredDataTable.Columns.Remove(filteredDataTable.Columns[key]);
        }
      }

      if (!CoreServices.Export.ExportDataTableToCSVFile(filteredDataTable, out savedFileName, Encoding.Unicode, false))
      {
        Messaging.ShowErrorMessage(Properties.Resources.ExportFileWasNotCreated);
        return;
      }
      // Runs after the export, because it reads and rewrites the file the export created.
      AddSamplesHeaderToCSVFile(savedFileName);

      if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.fileExportedWantToOpen, savedFileName), false) == DialogResult.Yes)
      {
        try
        {
          Process.Start(savedFileName);
        }
        catch (Exception exc)
        {
          Messaging.LogAndShowErrorMessage(exc, Properties.Resources.notPossibleOpenFile);
        }
      }
    }
    #endregion properties/constructors

    #region public functions

    #region ISamplesExceedanceReportView
    /// <summary>
    /// The view counts as alive while it is hosted in a form.
    /// </summary>
    public bool IsAlive => ParentForm != null;

    public void SetData(DataTable results)
    {
    }

    /// <summary>
    /// Empties the selectors, the standards list and both grids, disables the view, and drops the
    /// report. After this, CanCloseView returns true at once and Refresh skips reloading settings.
    /// </summary>
    public void Clear()
    {
		parameterSelector.Clear();
    parameterSelectorResult.Clear();
      checkedLisBoxtWaterQualityStandards.Items.Clear();
      if (dataManagementGridPivot.UltraGrid.DataSource != null)
      {
        dataManagementGridPivot.UltraGrid.DataSource = null;
      }
	  dataManagementGridPivot.UpdateStatusBar();

      if (dataManagementGridTabular.UltraGrid.DataSource != null)
      {
        dataManagementGridTabular.UltraGrid.DataSource = null;
      }
	  dataManagementGridTabular.UpdateStatusBar();

      EnableDisableControls(false);
      m_sampleReport = null;
    }

    /// <summary>
    /// The tab control and the toolbar are enabled or disabled together.
    /// </summary>
    public void EnableDisableControls(bool flag)
    {
      tabControlReport.Enabled = flag;
      toolStrip.Enabled = flag;

      if (flag && dataManagementGridTabular.UltraGrid.DataSource != null && (dataManagementGridTabular.UltraGrid.DataSource as DataTable)?.Rows.Count > 0)
      {
        toolStrip.Enabled = true;
      }
    }

    /// <summary>
    /// Populate parameter Groups List
    /// </summary>
    public void PopulateParameterGroupsList()
    {
		// Reloads the parameter lists offered by the main parameter selector. Refresh calls this
		// before the selections are reapplied.
		parameterSelector.LoadParameterLists();
    }

    /// <summary>
    /// Lists only active standards, each added already checked. LoadSampleReportSettings then sets
    /// the check state from the report's stored ids.
    /// </summary>
    public void PopulateStandardsList()
    {
      checkedLisBoxtWaterQualityStandards.Items.Clear();

      foreach (var standard in ChemistryServices.Samples.GetWaterQualityStandards().Where(o => o.Active).ToList())
      {
        checkedLisBoxtWaterQualityStandards.Items.Add(standard, true);
      }
    }

    /// <summary>
    /// Statistics come from the presenter and are added unchecked. They must be listed before
    /// LoadSampleReportSettings, which checks them by key.
    /// </summary>
    public void PopulateSummaryStatsList()
    {
      checkedListBoxSummaryStats.Items.Clear();

      foreach (var summaryStatsItem in m_presenter.GetAvailableSummaryStats())
      {
        checkedListBoxSummaryStats.Items.Add(summaryStatsItem);
      }
    }

    /// <summary>
    /// Pushes a report's stored settings into the controls. The standards and statistics lists must
    /// already be filled, because their items are matched by id and key. A null report leaves the
    /// controls unchanged.
    /// </summary>
    public void LoadSampleReportSettings(ISampleReport sampleReport)
    {
      if (sampleReport==null)
      {
        return;
      }

      //default value
      if (sampleReport.Id < 0)
      {
        sampleReport.SelectedResultFields = new List<IParameter>{ KnownParameters.GetParameter(m_qualifierConstant, ParameterType.Result) , KnownParameters.GetParameter("Value" , ParameterType.Result) };
      }

      labelSampleSet.Text = String.Empty;
      radioButtonCurrentSelection.Checked = sampleReport.UseCurrentSelectedSamples;
      
      if (!sampleReport.UseCurrentSelectedSamples)
      {
        // A sample set id of -1 selects the all-stations group. A positive id is resolved as a
        // station group or a sample set according to the stored flag. Any other value leaves the
        // picker as it is.
        if (sampleReport.SelectedSampleSetId == -1)
        {
          sampleSetPicker.ProjectTreeItemSelected(BaseServices.Stations.AllStationsGroup);
          UpdateSelectedSampleSetLabel(BaseServices.Stations.AllStationsGroup.Name);

        }
        else if (sampleReport.SelectedSampleSetId > 0)
        {
          IStationGroup sampleSet = null;
          if(sampleReport.IsSampleSetStationGroup)
          {
            sampleSet = BaseServices.Stations.GetStationGroupById(sampleReport.SelectedSampleSetId);
          }
          else
          {
            sampleSet = ChemistryServices.Samples.GetSampleSet(sampleReport.SelectedSampleSetId);
          }
          sampleSetPicker.ProjectTreeItemSelected(sampleSet);
          UpdateSelectedSampleSetLabel(sampleSet.Name);
        }

      }
		parameterSelector.SelectedParameters = new BindingList<IParameter>(sampleReport.SelectedParameters);
    parameterSelectorResult.SelectedParameters = new BindingList<IParameter>(sampleReport.SelectedResultFields);

      // Every listed standard is checked or unchecked, so standards added as checked by
      // PopulateStandardsList end up matching the report.
      for (int i = 0; i < checkedLisBoxtWaterQualityStandards.Items.Count; i++)
      {
        var standard = checkedLisBoxtWaterQualityStandards.Items[i] as IWaterQualityStandard;
        if (standard != null)
        {
          var shouldCheck = sampleReport.SelectedStandardsIds.Contains(standard.Id);
          checkedLisBoxtWaterQualityStandards.SetItemChecked(i , shouldCheck);
        }
      }

      // Setting Checked raises CheckedChanged, which enables or disables the spinners. From is set
      // before To, so the ValueChanged handler may move To for a moment. For example, loading (80,
      // 90) while To is 75 first pushes To to 81, and the next line then sets it to 90.
      checkBoxPercentileRange.Checked = sampleReport.CalculatePercentile;
      numericUpDownPercentFrom.Value = sampleReport.PercentileRange.Key;
      numericUpDownPercentTo.Value = sampleReport.PercentileRange.Value;

      if (sampleReport.ShowParameterTypes == ShowParameterTypes.ExceedancesOnly)
      {
        radioButtonParametersWithExceedance.Checked = true;
      }
      else if (sampleReport.ShowParameterTypes == ShowParameterTypes.WithApplicableStandards)
      {
        radioButtonParametersWithStandards.Checked = true;
      }
      else
      {
        radioButtonAllParameters.Checked = true;
      }
      // Items are only ever checked here, which is enough because PopulateSummaryStatsList adds
      // them unchecked.
      for (int i = 0; i < checkedListBoxSummaryStats.Items.Count; i++)
      {
        var stats = checkedListBoxSummaryStats.Items[i] as SummaryStats;
        if (stats != null)
        {
          if (sampleReport.SummaryFunctions.Select(f => f.Key).Contains(stats.Key))
          {
            checkedListBoxSummaryStats.SetItemChecked(i , true);
          }
        }
      }
    }
    #endregion ISamplesExceedanceReportView
    #endregion public functions

    #region event handlers

    /// <summary>
    /// Runs once per tabular row. It gives every double column a decimal editor using the row's
    /// DisplayFormat, or "#,##0.00" when that is blank. It colours the Value cell when the value
    /// reaches the effective upper limit and an exceedance colour is set. Cells are matched to
    /// DataTable columns by position.
    /// </summary>
    void UltraGridTabular_InitializeRow(object sender, InitializeRowEventArgs e)
    {

      try
      {
        var settings = new DefaultEditorOwnerSettings
        {
          DataType = typeof(decimal)
        };

        settings.Format = !string.IsNullOrWhiteSpace(e.Row.Cells["DisplayFormat"].Value?.ToString()) ? e.Row.Cells["DisplayFormat"].Value.ToString() : "#,##0.00";
        settings.MaskInput = settings.Format;

        var editorWithText = new EditorWithText(new DefaultEditorOwner(settings));
        DataTable dt = ((UltraGrid)sender).DataSource as DataTable;

        for (int i = 0; i < e.Row.Cells.Count; i++)
        {
          if (dt.Columns[i].DataType == typeof(double))
          {
            e.Row.Cells[i].Editor = editorWithText;
          }
        }
        // Only EffectiveUpperLimit is checked for existence. The other named columns are expected
        // in every tabular result, and an error shows a message for that row.
        if (e.Row.Band.Columns.Exists("EffectiveUpperLimit") && e.Row.Cells["Value"].Value != DBNull.Value && e.Row.Cells["EffectiveUpperLimit"].Value != DBNull.Value)
        {
          var currentValue = Convert.ToDouble(e.Row.Cells["Value"].Value);
          var stdValue = Convert.ToDouble(e.Row.Cells["EffectiveUpperLimit"].Value);
          var hasExceedanceColor = e.Row.Cells["ExceedanceColor"].Value != DBNull.Value;
          // The limit counts as reached when the value is equal or greater. For example, a Value
          // of 10 against a limit of 10 is coloured. The colour is stored as an ARGB integer.
          if ((currentValue >= stdValue) && hasExceedanceColor)
          {
            e.Row.Cells["Value"].Appearance.BackColor = Color.FromArgb(Convert.ToInt32(e.Row.Cells["ExceedanceColor"].Value));
          }
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Runs once per pivot row. In each sample block it puts a formatted decimal editor on the
    /// Value cell. It then compares the value with the standard limit columns before
    /// m_sampleStartIndex and colours the whole block when a limit is crossed. Trailing statistic
    /// columns are excluded using GetCountSelectedStatsCount.
    /// </summary>
    void UltraGridPivot_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        if(m_exporting)
        {
          return;
        }
        var settings = new DefaultEditorOwnerSettings
        {
          DataType = typeof(decimal)
        };


        settings.Format = !string.IsNullOrWhiteSpace(e.Row.Cells["DisplayFormat"].Value?.ToString()) ? e.Row.Cells["DisplayFormat"].Value.ToString() : "#,##0.00";
        settings.MaskInput = settings.Format;

        var editorWithText = new EditorWithText(new DefaultEditorOwner(settings));

        var dt = ((UltraGrid)sender).DataSource as DataTable;
        var countSelectedStatistics = GetCountSelectedStatsCount();

        // Works out the block width and where Value sits in it, matching the layout's hidden
        // padding. For example, {Value, Qualifier} gives width 2 with Value at 0. {Qualifier,
        // Units} gives width 3, with Value in the hidden last slot at 2.
        var existQualifier = false;
        int valueIndex = 0;
        bool existValue = false;
        for (var i = 0; i < m_sampleReport.SelectedResultFields.Count; i++)
        {
          var column = m_sampleReport.SelectedResultFields[i];
          if (column.InternalName.Equals(m_qualifierConstant))
          {
            existQualifier = true;
          }
          if (column.InternalName.Equals("Value"))
          {
            existValue = true;
            valueIndex = i;
          }
        }
        var numOfColumns = m_sampleReport.SelectedResultFields.Count;
        if (!existQualifier)
        {
          numOfColumns++;
        }
        if (!existValue)
        {
          valueIndex = numOfColumns;
          numOfColumns++;
        }

        for (var index = m_sampleStartIndex; index < e.Row.Cells.Count - countSelectedStatistics ; index += numOfColumns)
        {
          if (dt.Columns[index + valueIndex].DataType == typeof(double))
          {
            e.Row.Cells[index + valueIndex].Editor = editorWithText;
            if (e.Row.Cells[index + valueIndex].Value != DBNull.Value)
            {
              var currCellValue = Convert.ToDouble(e.Row.Cells[index + valueIndex].Value);
              // Columns before the samples are read in pairs starting at 0, and non-double columns
              // are skipped. A value at or below the first column of a pair, or at or above the
              // second, colours the block. The colour comes from the presenter's dictionary keyed
              // by that column's name. A later matching column overrides an earlier one.
              for (var j = 0; j < m_sampleStartIndex; j += 2)
              {
                if (dt.Columns[j].DataType != typeof(double))
                {
                  continue;
                }
                if (e.Row.Cells[j].Value != DBNull.Value)
                {
                  var cellValue = Convert.ToDouble(e.Row.Cells[j].Value);
                  if (currCellValue <= cellValue &&  m_presenter.m_waterQualityStandard.ContainsKey(dt.Columns[j].ColumnName))
                  {
                    for (int n = index; n < index + numOfColumns; n++)
                    {
                      e.Row.Cells[n].Appearance.BackColor = m_presenter.m_waterQualityStandard[dt.Columns[j].ColumnName];
                    }
                  }
                }
                if (e.Row.Cells[j + 1].Value != DBNull.Value)
                {
                  var cellValue = Convert.ToDouble(e.Row.Cells[j + 1].Value);
                  if (currCellValue >= cellValue &&  m_presenter.m_waterQualityStandard.ContainsKey(dt.Columns[j + 1].ColumnName))
                  {
                    for (int n = index; n < index + numOfColumns; n++)
                    {
                      e.Row.Cells[n].Appearance.BackColor = m_presenter.m_waterQualityStandard[dt.Columns[j + 1].ColumnName];
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Makes the tabular grid read-only, with alternating row colour and fixed headers. The
    /// DisplayFormat column is hidden because the row handler uses it for formatting. Errors are
    /// only logged.
    /// </summary>
    void UltraGridTabular_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      try
      {
        e.Layout.Override.RowAlternateAppearance.BackColor = Color.Lavender;
        e.Layout.Bands[0].Columns["DisplayFormat"].Hidden = true;
        e.Layout.Override.AllowAddNew = AllowAddNew.No;
        e.Layout.Override.AllowUpdate = DefaultableBoolean.False;
        e.Layout.Override.AllowDelete = DefaultableBoolean.False;
        e.Layout.UseFixedHeaders = true;
		dataManagementGridTabular.UpdateStatusBar();
      }
      catch (Exception exc)
      {
        Logger.LogException(exc);
      }
    }

    /// <summary>
    /// Fills the lists and applies the report settings on first load only. The lists come first
    /// because the settings are matched against their items.
    /// </summary>
    void SampleReportView_Load(object sender, EventArgs e)
    {
      try
      {
        if (m_pageLoaded)
        {
          return;
        }

        PopulateControls();
        LoadSampleReportSettings(m_sampleReport);

        UpdateViewTitle(m_sampleReport.Name);

        AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport, "Open", null);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Rebuilds the pivot band as a group layout. A fixed Parameters group holds the four parameter
    /// columns and, when standards are selected, a Standards group. A Samples group holds one child
    /// group per sample, captioned "name [MM/dd/yyyy]". A Stats group holds the trailing statistic
    /// columns. It also stores m_sampleStartIndex, which the row handler and CSV header rely on.
    /// </summary>
    void UltraGridPivot_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      var countSelectedStatistics = GetCountSelectedStatsCount();

      e.Layout.Override.RowAlternateAppearance.BackColor = Color.Lavender;
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowUpdate = DefaultableBoolean.False;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
      var band = e.Layout.Bands[0];
      band.Groups.Clear();
      e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
      var parameterGroup = band.Groups.Add("Parameters");
      parameterGroup.Header.Fixed = true;
      var samplesGroup = band.Groups.Add("Samples");
      UltraGridGroup statsGroup = null;
      if (countSelectedStatistics > 0)
      {
        statsGroup = band.Groups.Add("Stats");
      }

      var parameterColumn = band.Groups.Add("Parameter");
      parameterColumn.RowLayoutGroupInfo.ParentGroup = parameterGroup;

      var currentDateGroup = new List<UltraGridGroup>();
      //dynamic group column per each sample
      for (int i = 0; i < m_samplesPerDateColumns.Rows.Count; i++)
      {
        string date = "";
        if (m_samplesPerDateColumns.Rows[i]["SampleDate"] != DBNull.Value)
        {
          date = $"{Convert.ToDateTime(m_samplesPerDateColumns.Rows[i]["SampleDate"].ToString()):MM/dd/yyyy}";
        }
        var approvedGroup = band.Groups.Add(m_samplesPerDateColumns.Rows[i][0].ToString() , m_samplesPerDateColumns.Rows[i]["Sample"].ToString() + " [" + date + "]");
        approvedGroup.RowLayoutGroupInfo.ParentGroup = samplesGroup;
        currentDateGroup.Add(approvedGroup);
      }

      UltraGridGroup summaryGroup = null;
      if (countSelectedStatistics > 0)
      {
        summaryGroup = band.Groups.Add("Summary");
        summaryGroup.RowLayoutGroupInfo.ParentGroup = statsGroup;
      }

      // The first sample column is the first column whose name starts with the first sample's
      // name. Without a match, the value from the previous layout is kept.
      for (int i = 0; i < m_pivotDataTable.Columns.Count; i++)
      {
        if (m_pivotDataTable.Columns[i].ColumnName.StartsWith(m_samplesPerDateColumns.Rows[0]["sample"].ToString()))
        {
          m_sampleStartIndex = i;
          break;
        }
      }

      UltraGridGroup standardsGroup = null;
      // A Standards group is added only when standards are selected and there are columns between
      // the four parameter columns and the first sample.
      if (m_sampleReport.SelectedStandardsIds.Count > 0 && m_sampleStartIndex > 4)
      {
        standardsGroup = band.Groups.Add("Standards");
        standardsGroup.RowLayoutGroupInfo.ParentGroup = parameterGroup;
      }
      var index = 0;

      var allStatsGroup = m_pivotDataTable.Columns.Count;

      var existQualifier = false;
      var existValue = false;
      var hiddenColumn = 0;

      foreach (var column in m_sampleReport.SelectedResultFields)
      {
        if (column.InternalName.Equals(m_qualifierConstant))
        {
          existQualifier = true;
        }
        if (column.InternalName.Equals("Value"))
        {
          existValue = true;
        }
      }
      if (!existValue)
      {
        hiddenColumn++;
      }
      if (!existQualifier)
      {
        hiddenColumn++;
      }

      for (var i = 0; i < allStatsGroup - countSelectedStatistics; i++)
      {
        if (dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns[i].Hidden)
        {
          continue;
        }
        if (i < 4)
        {
          dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns[i].RowLayoutColumnInfo.ParentGroup = parameterColumn;
        }
        else if (i < m_sampleStartIndex)
        {
          // Every column between the parameter columns and the samples is expected to have an
          // entry in the presenter's standard colour dictionary.
          e.Layout.Bands[0].Columns[i].CellAppearance.BorderColor = m_presenter.m_waterQualityStandard[e.Layout.Bands[0].Columns[i].Key];
          e.Layout.Bands[0].Columns[i].RowLayoutColumnInfo.ParentGroup = standardsGroup;
        }
        else
        {
          // Assigns a whole sample block by advancing i inside the loop. The block is the selected
          // fields followed by the hidden padding columns, and the final i-- offsets the outer
          // loop's increment. For example, 2 fields and 1 padding column starting at 10 give
          // visible 10 and 11, hidden 12, and the next block starts at 13.
          for (var j=0; j< m_sampleReport.SelectedResultFields.Count; j++)
          {
            e.Layout.Bands[0].Columns[i].RowLayoutColumnInfo.ParentGroup = currentDateGroup[index];
            i++;
          }
          for (var j = 0; j < hiddenColumn; j++)
          {
            e.Layout.Bands[0].Columns[i].RowLayoutColumnInfo.ParentGroup = currentDateGroup[index];
            e.Layout.Bands[0].Columns[i].Hidden = true;
            i++;
          }
          if (m_sampleReport.SelectedResultFields.Count > 0)
          {
            i--;
          }
          index++;
        }
      }

      // The statistic columns are the last ones in the table, counted back from the end.
      for (var i = 0; i < countSelectedStatistics; i++)
      {
        dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns[allStatsGroup - i - 1].RowLayoutColumnInfo.ParentGroup = summaryGroup;
      }
      dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].ColHeadersVisible = true;
      dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].HeaderVisible = false;
      // DisplayFormat and Sample_Id stay in the data for formatting and lookups but are not shown.
      band.Columns["DisplayFormat"].Hidden = true;
      band.Columns["Sample_Id"].Hidden = true;
      e.Layout.UseFixedHeaders = true;
	  dataManagementGridPivot.UpdateStatusBar();
    }

    /// <summary>
    /// Prints the pivot grid in landscape. Side margins are the printer's hard margin plus 5,
    /// rounded up. For example, a HardMarginX of 12.5 gives 18.
    /// </summary>
    void UltraGrid_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
    {
      try
      {
        e.PrintDocument.DefaultPageSettings.Landscape = true;
        e.PrintDocument.DefaultPageSettings.Margins.Left = (int) Math.Ceiling(e.PrintDocument.DefaultPageSettings.HardMarginX + 5);
        e.PrintDocument.DefaultPageSettings.Margins.Right = (int)Math.Ceiling(e.PrintDocument.DefaultPageSettings.HardMarginX + 5);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    void UltraGrid_BeforePrint(object sender, CancelablePrintEventArgs e)
    {
      try
      {
        // Cancelling here stops the print job after the preview.
        var dr = MessageBox.Show("Proceed with printing ?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        if (dr == DialogResult.Cancel)
        {
          e.Cancel = true;
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }
    /// <summary>
    /// Previews the grid on the selected tab. Any tab other than pivot, including Settings,
    /// previews the tabular grid.
    /// </summary>
    void ToolStripButtonPrint_Click(object sender, EventArgs e)
    {
      try
      {
        if (tabControlReport.SelectedTab == tabPagePivot)
        {
          dataManagementGridPivot.UltraGrid.PrintPreview(); 
        }
        else
        {
          dataManagementGridTabular.UltraGrid.PrintPreview(); 
        }

      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Exports the grid on the selected tab. Pivot grids with more than 500 columns ask first. Yes
    /// uses the CSV export with a sample header line, No uses the grid's own export, and Cancel
    /// exports nothing. The finally block always clears m_exporting and restores the cursor.
    /// </summary>
    void ToolStripButtonExport_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      try
      {
        if (tabControlReport.SelectedTab == tabPagePivot)
        {
          // Set before any pivot export so the pivot row handler skips formatting while the export
          // runs.
          m_exporting = true;
          if (dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns.Count > 500)
          {
            var dr = Messaging.ShowYesNoCancelMessage(Properties.Resources.TooManySamplesToExport, false);
            if (dr == DialogResult.Yes)
            {
              ExportPivotGridDataAsCSV();
              AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport, "Export",new Dictionary<string , string> { { "Format" , ".csv" } , { "Pivot" , "false" } });

            }
            else if (dr == DialogResult.No)
            {
              dataManagementGridPivot.ExportGridData();
              AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport, "Export" , new Dictionary<string , string> { { "Format" , ".csv" } , { "Pivot" , "true" } });

            }
            else if (dr == DialogResult.Cancel)
            {
              return;
            }
          }
          else
          {
            dataManagementGridPivot.ExportGridData();
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport , "Export" , new Dictionary<string , string> { { "Format" , ".csv" } , { "Pivot" , "true" } });
          }
        }
        else
        {
          dataManagementGridTabular.ExportGridData();
          AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExceedenceReport , "Export" , new Dictionary<string , string> { { "Format" , ".csv" } , { "Pivot" , "false" } });
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
      finally
      {
        m_exporting = false;
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// The percentile spinners can be edited only while the range checkbox is on.
    /// </summary>
    void CheckBoxPercentileRange_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        numericUpDownPercentFrom.Enabled = checkBoxPercentileRange.Checked;
        numericUpDownPercentTo.Enabled = checkBoxPercentileRange.Checked;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }
    /// <summary>
    /// Runs the report with the status strip visible. On success it returns to the result tab the
    /// user last viewed. The info button is hidden again after every run.
    /// </summary>
    void ToolStripButtonExecute_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      statusStrip.Visible = true;
      try
      {
        if (ApplyFilters())
        {
          // The flag is cleared around the switch so the selection handler does not record this
          // programmatic change.
          m_tabPageChangedByUser = false;
          tabControlReport.SelectedTab = m_lastPageViewed;
          m_tabPageChangedByUser = true;
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
      finally
      {
        Cursor = Cursors.Default;
        statusStrip.Visible = false;
        toolStripButtonInfo.Visible = false;
      }
    }

    /// <summary>
    /// Remembers the last result tab the user opened, so Execute can return to it. Settings and
    /// programmatic switches are ignored.
    /// </summary>
    void TabControlReport_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if (!m_tabPageChangedByUser || tabControlReport.SelectedTab == tabPageSettings)
        {
          return;
        }

        m_lastPageViewed = tabControlReport.SelectedTab;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Offers to save pending changes and stops if the user cancels. It then reloads the parameter
    /// lists, standards and statistics, and reapplies the report settings, because repopulating the
    /// lists cleared their check states.
    /// </summary>
    void ToolStripButtonRefresh_Click(object sender, EventArgs e)
    {
      try
      {
        if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
        {
          return;
        }
        PopulateParameterGroupsList();
        PopulateControls();

        if (m_sampleReport == null)
        {
          return;
        }

        LoadSampleReportSettings(m_sampleReport);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Validates and copies the UI state, then saves only if the report is dirty. A report with Id
    /// zero or less asks for a name first, and a cancelled name prompt saves nothing.
    /// </summary>
    void ToolStripButtonSave_Click(object sender, EventArgs e)
    {
      try
      {
        if (m_sampleReport == null)
        {
          Messaging.ShowInformationMessage("m_sampleReport should never be null");
        }
        if (!UpdateSampleReportObject())
        {
          return;
        }

        if (!m_sampleReport.IsDirty)
        {
          return;
        }

        if (m_sampleReport.Id <= 0)
        {
          string newName;
          if (!PromptUserForNewSampleReportNewName(Properties.Resources.InputBoxTitleForSave, out newName))
          {
            return;
          }
          m_sampleReport.Name = newName;
        }

        m_presenter.SaveSampleReportSettings(m_sampleReport);
        UpdateViewTitle(m_sampleReport.Name);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Saves the current settings under a new name. Id -1 is the same marker
    /// LoadSampleReportSettings treats as unsaved, so the report is saved as a new one. A null
    /// report throws, and the message is shown by the catch block.
    /// </summary>
    void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
    {
      try
      {
        if (m_sampleReport == null)
        {
          throw new ArgumentException($"samplereport should never be null");
        }
        if (!UpdateSampleReportObject())
        {
          return;
        }

        string newName;
        if (!PromptUserForNewSampleReportNewName(Properties.Resources.InputBoxTitleForSaveAs, out newName))
        {
          return;
        }

        m_sampleReport.Id = -1;
        m_sampleReport.Name = newName;

        m_presenter.SaveSampleReportSettings(m_sampleReport);

        UpdateViewTitle(newName);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }


    /// <summary>
    /// Keeps From strictly below To. Changing From to be equal to or above To moves To to From + 1.
    /// At the top of the range, From steps back by one and To takes the maximum instead. Changing
    /// To works the same way in reverse against the minimum of 1. For example, To set to 1 becomes
    /// 2 and From becomes 1. The guard stops these assignments from re-entering the handler.
    /// </summary>
    void NumericUpDownPercent_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (m_changeInProgress)
        {
          return;
        }

        var control = sender as NumericUpDown;
        if (control == null)
        {
          return;
        }

        m_changeInProgress = true;

        if ((control == numericUpDownPercentFrom) && (control.Value >= numericUpDownPercentTo.Value))
        {
          if ((control.Value + 1) > numericUpDownPercentTo.Maximum)
          {
            numericUpDownPercentFrom.Value--;
            numericUpDownPercentTo.Value = numericUpDownPercentTo.Maximum;
          }
          else
          {
            numericUpDownPercentTo.Value = control.Value + 1;
          }
        }
        else if ((control == numericUpDownPercentTo) && (control.Value <= numericUpDownPercentFrom.Value))
        {
          if ((control.Value - 1) < numericUpDownPercentTo.Minimum)
          {
            numericUpDownPercentTo.Value++;
            numericUpDownPercentFrom.Value = numericUpDownPercentFrom.Minimum;
          }
          else
          {
            numericUpDownPercentFrom.Value = control.Value - 1;
          }
        }

        m_changeInProgress = false;
      }
      catch (Exception exc)
      {
        // The guard is reset here too, so a failed adjustment does not block later changes.
        m_changeInProgress = false;
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Both radios share this handler. The picker and its label are usable only when the sample set
    /// source is chosen.
    /// </summary>
    void RadioButtonSampleSetSelection_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        sampleSetPicker.Enabled = radioButtonSampleSet.Checked;
        labelSampleSet.Enabled = radioButtonSampleSet.Checked;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    void SampleSetPicker_SampleSetActivated(object sender, EventArgs e)
    {
      try
      {
        UpdateSelectedSampleSetLabel(sampleSetPicker.SelectedSampleSet?.Name);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    void SampleSetPicker_SampleSetSelected(object sender, EventArgs e)
    {
      try
      {
        UpdateSelectedSampleSetLabel(sampleSetPicker.SelectedSampleSet?.Name);
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Returns No when there is no report or nothing changed. Yes saves the report and turns a
    /// failed save into Cancel. No clears the dirty flag so the same changes are not offered again.
    /// </summary>
    DialogResult AskUserToCommitChangesIfAny()
    {
      if (m_sampleReport == null || !m_sampleReport.IsDirty)
      {
        return DialogResult.No;
      }

      var dr = Messaging.ShowYesNoCancelMessage(string.Format(Properties.Resources.PromptToSaveSampleReportSettings, m_sampleReport.Name), false);
      if (dr == DialogResult.Yes)
      {
        if (!m_presenter.SaveSampleReportSettings(m_sampleReport))
        {
          dr = DialogResult.Cancel;
        }
      }
      else if (dr == DialogResult.No)
      {
        m_sampleReport.IsDirty = false;
      }

      return dr;
    }


    /// <summary>
    /// Copies the controls into the report without validation, so the dirty state reflects what is
    /// on screen, then asks about unsaved changes. The view stays open when the copy fails or the
    /// user cancels.
    /// </summary>
    public bool CanCloseView()
    {
      if (m_sampleReport == null)
      {
        return true;
      }

      if(!UpdateSampleReportObject(false))
      {
        return false;
      }

      if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
      {
        return false;
      }

      return true;
    }
    #endregion event handlers

    #region misc
    /// <summary>
    /// Releases the designer components, the parameter selector and the presenter, and drops the
    /// cached tables.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        components?.Dispose();
        m_lastPageViewed = null;
        m_samplesPerDateColumns = null;
        m_pivotDataTable = null;
		parameterSelector?.Dispose();
        m_presenter?.Dispose();
        m_presenter = null;
      }
      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Shows the row and column counts of the grid on the selected tab. Any tab other than pivot
    /// reports the tabular grid.
    /// </summary>
    private void ToolStripButtonInfo_Click(object sender, EventArgs e)
    {
      try
      {
        if (tabControlReport.SelectedTab == tabPagePivot)
        {
          Messaging.ShowInformationMessage($"rows:{dataManagementGridPivot.UltraGrid.Rows.Count}, cols: {dataManagementGridPivot.UltraGrid.DisplayLayout.Bands[0].Columns.Count}");
        }
        else
        {
          Messaging.ShowInformationMessage($"rows:{dataManagementGridTabular.UltraGrid.Rows.Count}, cols: {dataManagementGridTabular.UltraGrid.DisplayLayout.Bands[0].Columns.Count}");
        }
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }

    /// <summary>
    /// Both parameter selectors share this handler. Any selection change marks the report as
    /// needing a save.
    /// </summary>
    private void ParameterSelector_ParameterSelectionChanged(object sender, EventArgs e)
    {
        try
        {
            m_sampleReport.IsDirty = true;
        }
        catch (Exception exc)
        {
            Messaging.LogAndShowErrorMessage(exc);
        }
    }

    private void ParameterSelector_ParameterOrderChanged(object sender, EventArgs e)
    {
      try
      {
        // Reordering parameters also marks the report dirty, because the stored order is part of
        // its settings.
        m_sampleReport.IsDirty = true;
      }
      catch (Exception exc)
      {
        Messaging.LogAndShowErrorMessage(exc);
      }
    }
  }
}
