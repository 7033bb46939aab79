/*
 * Lets the user create, open, edit, save, delete and run trend test settings: a list of stations,
 * a list of parameters and an options object shown in a property grid, all held in a
 * ModuleDataRecord whose Data is the settings. Whether there are unsaved changes is tracked only
 * by the Save button's Enabled flag. MakeDirty sets it, LoadSettings and SaveTestSettings clear
 * it, and CanCloseView reads it before New or Open replaces the current test. The two list boxes
 * are the working copy of stations and parameters, and CommitStationAndParameters copies them into
 * the settings before a save or a run. Running builds a TrendTest, fills the results grid with
 * grouped, coloured and formatted columns, and plotting turns the selected result rows into
 * time-series plots with fitted lines; a sample data migration pending at Load keeps the controls
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using Res = GALMETRA.DataManagement.TrendAnalysis.Properties.Resources;

namespace GALMETRA.DataManagement.TrendAnalysis.Views
{
  public partial class TrendAnalysisControl : UserControl, ICanCloseView
  {
    #region Fields

    /// <summary>
    /// The record being edited. It is null after the one-argument constructor until a test is
    /// created or opened, and most handlers reach the settings through it.
    /// </summary>
    private ModuleDataRecord<TrendTestSettings> m_trendTest;
    /// <summary>
    /// Scratch list that GetNewName refills from the stored tests on every call and then hands to
    /// the input box as its forbidden names.
    /// </summary>
    private readonly List<string> m_allTestNames = new List<string>();
    private readonly TrendAnalysisControlPresenter m_presenter;
    /// <summary>
    /// Optional tree refresh hook, may be null; it is called with ?. after every save and delete.
    /// </summary>
    private readonly ITreeReload m_treeReload;
    /// <summary>
    /// Results of the last run. Plotting returns early while this is null, and AddLinesToPlot
    /// checks its columns to decide which lines to draw.
    /// </summary>
    private TestResults m_results;
    // Set in Load while a sample data migration is pending, cleared once it succeeds. LoadSettings
    // keeps the controls disabled while it is set.
    private bool m_migrationPending;

    #endregion End Fields

    #region Properties

    /// <summary>
    /// Null whenever no record is loaded. LoadSettings and CommitStationAndParameters dereference
    /// it without a check, so they need a loaded test.
    /// </summary>
    private TrendTestSettings CurrentSettings => m_trendTest?.Data;

    public ModuleDataRecord<TrendTestSettings> CurrentTest => m_trendTest;

    /// <summary>
    /// Returns if any changes have been made to the settings that have not been saved.
    /// </summary>
    private bool IsDirty => buttonSave.Enabled;

    #endregion End Properties

    #region Constructors

    /// <summary>
    /// Only stores the record; it is shown later, when the Load handler calls LoadSettings.
    /// </summary>
    public TrendAnalysisControl(ITreeReload treeReload, ModuleDataRecord<TrendTestSettings> trendTest)
    {
      m_treeReload = treeReload;
      m_trendTest = trendTest;
      InitializeComponent();
      m_presenter = new TrendAnalysisControlPresenter(this);
    }

    /// <summary>
    /// With no record, the Load handler leaves the control cleared and shows the no-test title.
    /// </summary>
    public TrendAnalysisControl(ITreeReload treeReload)
    {
      m_treeReload = treeReload;
      InitializeComponent();
      m_presenter = new TrendAnalysisControlPresenter(this);
    }

    #endregion End Constructors

    #region Methods

    /// <summary>
    /// Validates a title typed into the property grid. A blank title is refused, and so is any
    /// title that matches the name of a stored test ignoring case, e.g. "nitrate" against a stored
    /// "Nitrate". In both cases a message is shown and false is returned.
    /// </summary>
    private bool ValidateTitle(string title)
    {
      if (string.IsNullOrWhiteSpace(title))
      {
        Messaging.ShowInformationMessage(Res.TestNameCannotBeEmpty);
        return false;
      }

      var trendTests = ChemicalServices.TrendTest.GetAllTrendTests();
      foreach (var test in trendTests)
      {
        if (test.Name.Equals(title, StringComparison.InvariantCultureIgnoreCase))
        {
          Messaging.ShowInformationMessage(Res.TestNameAlreadyInUse);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Sets the enabled state of the controls.
    /// </summary>
    /// <param name="enabled"></param>
    private void SetEnable(bool enabled)
    {
      // Every item on the main toolstrip is switched, including the title label and separators;
      // callers then adjust Save, New and Open on their own.
      foreach (ToolStripItem item in toolStrip.Items)
      {
        item.Enabled = enabled;
      }

      // The station and parameter panes are switched as a whole through their split container.
      propertyGridOptions.Enabled = enabled;
      splitContainerData.Enabled = enabled;
    }

    /// <summary>
    /// Loads in the test settings from the model to the user control.
    /// </summary>
    private void LoadSettings()
    {
      propertyGridOptions.SelectedObject = CurrentSettings;
      labelTitle.Text = CurrentSettings.Title;

      listBoxStations.Items.Clear();
      foreach (var stationId in CurrentSettings.StationIds)
      {
        // The lists hold the looked-up station and parameter objects, not their ids;
        // CommitStationAndParameters casts them back to IStation and IParameter.
        listBoxStations.Items.Add(BaseServices.Stations.GetStationById(stationId, true));
      }

      listBoxParameters.Items.Clear();
      foreach (var parameterId in CurrentSettings.ParameterIds)
      {
        listBoxParameters.Items.Add(ChemicalServices.Parameters.GetParameter(parameterId));
      }

      // While a migration is pending, every control stays disabled even after a test is loaded.
      SetEnable(!m_migrationPending);
      // Must follow SetEnable, which also enables Save; otherwise every freshly loaded test
      // would look unsaved.
      buttonSave.Enabled = false;

      // Selecting the first station and the first parameter raises
      // ListBoxData_SelectedIndexChanged, which fills the preview grid once both lists have a
      // selection.
      if (listBoxStations.Items.Count > 0)
        listBoxStations.SelectedIndex = 0;

      if (listBoxParameters.Items.Count > 0)
        listBoxParameters.SelectedIndex = 0;
    }

    /// <summary>
    /// Enabling Save is the only record of unsaved changes; IsDirty reads it back.
    /// </summary>
    private void MakeDirty()
    {
      buttonSave.Enabled = true;
    }

    /// <summary>
    /// Commits current stations and parameters to the test settings and saves it to the project.
    /// </summary>
    private void SaveTestSettings()
    {
      // Must run first so the saved record holds the current list box contents rather than the
      // last committed ones.
      CommitStationAndParameters();

      ChemicalServices.TrendTest.SaveTrendTest(m_trendTest);

      m_treeReload?.RebuildTreeNode();

      // Marks the view clean, so CanCloseView no longer prompts.
      buttonSave.Enabled = false;
    }

    /// <summary>
    /// Updates the current test setting with the new stations and parameters.
    /// </summary>
    private void CommitStationAndParameters()
    {
      // Rebuilds the settings' objects and id lists from the list boxes in display order. Entries
      // are copied as they stand, so a station added twice is stored twice.
      var stations = new List<int>();
      CurrentSettings.Stations.Clear();
      foreach (IStation entry in listBoxStations.Items)
      {
        stations.Add(entry.Id);
        CurrentSettings.Stations.Add(entry);
      }

      CurrentSettings.StationIds = stations;

      var parameters = new List<int>();
      CurrentSettings.Parameters.Clear();
      foreach (IParameter entry in listBoxParameters.Items)
      {
        parameters.Add(entry.Id);
        CurrentSettings.Parameters.Add(entry);
      }

      CurrentSettings.ParameterIds = parameters;
    }

    /// <summary>
    /// DispLays a InputBox for the user to set the name of the test.
    /// </summary>
    /// <param name="defaultName"></param>
    /// <param name="saveAs"></param>
    /// <returns></returns>
    private string GetNewName(string defaultName, bool saveAs)
    {
      // The list of names is rebuilt from storage on each call, so a test saved or deleted since
      // the last call is taken into account.
      var trendTests = ChemicalServices.TrendTest.GetAllTrendTests();
      m_allTestNames.Clear();
      foreach (var test in trendTests)
      {
        m_allTestNames.Add(test.Name);
      }

      // The proposed name is passed through GetUniqueValue against the stored names, ignoring
      // case, before it is offered as the default.
      defaultName = m_allTestNames.GetUniqueValue(defaultName, StringComparison.InvariantCultureIgnoreCase);
      using (var dlg = new InputBox(CoreServices.Help))
      {
        dlg.Text = saveAs ? Res.SaveAsTitle : Res.NewTestTitle;
        dlg.DescriptionText = Res.NewTestNameLabel;
        // The input box itself refuses stored names and empty values, showing these messages, so a
        // returned value has already passed both checks.
        dlg.RestrictedValues = m_allTestNames;
        dlg.RestrictedValuesErrorMessage = Res.TestNameAlreadyInUse;
        dlg.ValueRequiredErrorMessage = Res.TestNameCannotBeEmpty;
        dlg.HelpTopicName = "well_profile.htm";
        dlg.Value = defaultName;
        // Names are limited to 50 characters in the input box.
        dlg.TextMaxLength = 50;
        // On cancel this returns null; callers treat a null or blank result as an abort.
        if (dlg.ShowDialog() != DialogResult.OK)
          return null;
        return dlg.Value;
      }
    }

    /// <summary>
    /// Creates a new test with the name provided from the InputBox.
    /// </summary>
    public void CreateNewTest()
    {
      // Offers to save pending changes first; if the user cancels, the current test stays loaded.
      if (!CanCloseView())
        return;

      var title = GetNewName(Res.NewTestName, false);
      if (string.IsNullOrWhiteSpace(title))
        return;

      // The new record exists only in memory until it is saved. MakeDirty after LoadSettings
      // leaves Save enabled, so closing or opening another test prompts for it.
      m_trendTest = new ModuleDataRecord<TrendTestSettings>
      {
        Name = title,
        Data = new TrendTestSettings { Title = title }
      };

      LoadSettings();
      MakeDirty();
    }

    /// <summary>
    /// Load the test settings provided. This should only be called externally.
    /// </summary>
    /// <param name="settings"></param>
    public void LoadSettings(ModuleDataRecord<TrendTestSettings> settings)
    {
      // Public entry for callers outside the control; the record is replaced without asking about
      // unsaved changes in the previous one.
      m_trendTest = settings;
      LoadSettings();
    }

    /// <summary>
    /// Clears the user control of the test settings and the results.
    /// </summary>
    public void Clear()
    {
      // Leaves only New and Open enabled and empties both grids; m_trendTest itself is not reset
      // here.
      propertyGridOptions.SelectedObject = null;
      labelTitle.Text = Res.NoTrendTest;
      listBoxStations.Items.Clear();
      listBoxParameters.Items.Clear();
      SetEnable(false);
      buttonNew.Enabled = true;
      buttonOpen.Enabled = true;
      gridPreview.DataSource = null;
      gridResults.DataSource = null;
    }

    /// <summary>
    /// Sets whether the control is enabled or not.
    /// </summary>
    /// <param name="enabled"></param>
    public void SetModuleEnabled(bool enabled)
    {
      Enabled = enabled;
    }

    /// <summary>
    /// Prompts the user to save changes if any have been made. Returns true if the view
    /// may be closed.
    /// </summary>
    /// <returns></returns>
    public bool CanCloseView()
    {
      // Yes saves and allows closing, No discards by clearing the dirty flag, and Cancel (any
      // other result) keeps the view open.
      if (!IsDirty)
        return true;

      var ret = Messaging.ShowYesNoCancelMessage(
               string.Format(Res.ConfirmSaveChanges, CurrentSettings.Title), false);
      if (ret == DialogResult.Yes)
      {
        SaveTestSettings();
        return true;
      }
      else if (ret == DialogResult.No)
      {
        buttonSave.Enabled = false; //we don't want the parent to prompt us again.
        return true;
      }

      return false;
    }

    #endregion

    #region Events

    private void UltraGrid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
    {
      try
      {
        // Lists columns alphabetically in the chooser dialog and centres it on the screen.
        e.Dialog.ColumnChooserControl.ColumnDisplayOrder = ColumnDisplayOrder.Alphabetical;
        e.Dialog.StartPosition = FormStartPosition.CenterScreen;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonNew_Click(object sender, EventArgs e)
    {
      try
      {
        CreateNewTest();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void TrendAnalysisControl_Load(object sender, EventArgs e)
    {
      try
      {
        // Starts from the empty, mostly disabled state; the migration check and the test loading
        // below then build on it.
        Clear();

        // Reads the pending-migration state once at load; LoadSettings and SetEnable use this flag
        // later.
        m_migrationPending = GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Samples.IsMigrationCandidate();
        if (m_migrationPending)
        {
          toolStripMigrationWarning.Visible = true;
          SetEnable(false);
        }
        else
          toolStripMigrationWarning.Visible = false;

        // With no test, the cleared state from Clear is kept and only the title is reset.
        if (m_trendTest != null)
          LoadSettings();
        else
          labelTitle.Text = Res.NoTrendTest;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PropertyGridOptions_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
      try
      {
        var cs = propertyGridOptions.SelectedObject as TrendTestSettings;
        // Only a change whose label is Title is validated; any other property change simply marks
        // the test dirty.
        if (cs != null && CurrentSettings != null && e.ChangedItem.Label.Trim().Equals("Title"))
        {
          //Check to make sure the new name is unique and if so update the nametag.
          if (!ValidateTitle(cs.Title))
          {
            // Writes the previous title back; returning here skips MakeDirty, so a rejected rename
            // leaves the dirty state as it was.
            cs.Title = e.OldValue.ToString();
            return;
          }

          // Keeps the record name and the toolbar label in step with the new title.
          m_trendTest.Name = cs.Title;
          labelTitle.Text = CurrentSettings.Title;
        }

        MakeDirty();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonAddStations_Click(object sender, EventArgs e)
    {
      try
      {
        using (var stationPicker = new StationPicker(true))
        {
          if (stationPicker.ShowDialog() != DialogResult.OK)
            return;
          // The picked stations are appended to the end of the list; stations already in the list
          // are not filtered out.
          listBoxStations.Items.AddRange(stationPicker.SelectedStations.ToArray());
          MakeDirty();
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonRemoveStations_Click(object sender, EventArgs e)
    {
      try
      {
        // The first selected index is remembered so the selection can be placed near the same
        // position after removal.
        var index = listBoxStations.SelectedIndex;
        if (index < 0)
          return;

        // The selection is copied to an array first, because removing items changes SelectedItems
        // while it is being walked.
        var selected = new IStation[listBoxStations.SelectedItems.Count];
        listBoxStations.SelectedItems.CopyTo(selected, 0);
        foreach (var item in selected)
        {
          listBoxStations.Items.Remove(item);
        }

        // E.g. five items with index 4 removed leaves four, and Math.Min(4, 3) selects the new
        // last item, index 3.
        if (listBoxStations.Items.Count > 0)
          listBoxStations.SelectedIndex = Math.Min(index, listBoxStations.Items.Count - 1);

        MakeDirty();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonAddParameters_Click(object sender, EventArgs e)
    {
      try
      {
        using (var pp = new ParameterPickerForm())
        {
          pp.ShowStationParameters = false;
          pp.ShowSampleParameters = false;
          pp.ShowStandardParameters = false;
          pp.ShowCalculatedParameters = false;
          pp.ShowStandardParameters = true;

          if (pp.ShowDialog() != DialogResult.OK)
            return;

          // The picked parameters are appended to the end of the list; parameters already in the
          // list are not filtered out.
          listBoxParameters.Items.AddRange(pp.GetSelectedParameters().ToArray());
          MakeDirty();
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonRemoveParameters_Click(object sender, EventArgs e)
    {
      try
      {
        // Same removal scheme as for stations: keep the first index, remove a copied selection,
        // then reselect within range.
        var index = listBoxParameters.SelectedIndex;
        if (index < 0)
          return;

        var selected = new IParameter[listBoxParameters.SelectedItems.Count];
        listBoxParameters.SelectedItems.CopyTo(selected, 0);
        foreach (var item in selected)
        {
          listBoxParameters.Items.Remove(item);
        }

        if (listBoxParameters.Items.Count > 0)
          listBoxParameters.SelectedIndex = Math.Min(index, listBoxParameters.Items.Count - 1);

        MakeDirty();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonOpen_Click(object sender, EventArgs e)
    {
      try
      {
        // Offers to save unsaved changes before another test replaces this one; if the user
        // cancels, nothing is opened.
        if (!CanCloseView())
          return;

        using (var trendTestPicker = new TestPickerForm())
        {
          if (trendTestPicker.ShowDialog() != DialogResult.OK)
            return;

          // The picked record replaces the current one and is loaded, which also marks it clean.
          m_trendTest = trendTestPicker.SelectedSettings;
          LoadSettings();
        }

      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonSave_Click(object sender, EventArgs e)
    {
      try
      {
        SaveTestSettings();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
      try
      {
        // Nothing is deleted unless the user answers Yes.
        if (Messaging.ShowYesNoMessage(Res.ConfirmDeleteTestSettings, false) != DialogResult.Yes)
          return;

        ChemicalServices.TrendTest.DeleteTrendTest(m_trendTest);

        m_treeReload?.RebuildTreeNode();

        // After deletion only New and Open remain usable.
        Clear();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonRun_Click(object sender, EventArgs e)
    {
      try
      {
        // With no stations, the station picker is opened once; if the list is still empty
        // afterwards, the run is abandoned. Parameters are handled the same way below.
        if (listBoxStations.Items.Count < 1)
        {
          ButtonAddStations_Click(sender, e);

          if (listBoxStations.Items.Count < 1)
            return;
        }

        if (listBoxParameters.Items.Count < 1)
        {
          ButtonAddParameters_Click(sender, e);

          if (listBoxParameters.Items.Count < 1)
            return;
        }

        // The run reads the settings, so the list contents are committed first; this does not save
        // them or clear the dirty flag.
        CommitStationAndParameters();

        tabControl.SelectedTab = tabPageResults;
        CoreServices.Shell.SetStatusText(Res.TrendTestRunning);

        var sn = new TrendTest(CurrentSettings);

        // The task is started and then waited on, so the UI thread blocks until Run returns. An
        // exception from Run comes out of Wait as an AggregateException and reaches the catch
        // below.
        var task = new Task<TestResults>(() => { return sn.Run(); });
        task.Start();
        task.Wait();

        m_results = task.Result;

        gridResults.DataSource = task.Result.Data;
        gridResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

        GroupColumns(task.Result);

        // Trend result columns whose increasing or decreasing values are coloured; only those
        // present in the result table are touched.
        var columnsToColor = new List<string> { Col.MannKendallResult, Col.MannKendallSeasonalResult, Col.SenResult };

        foreach (UltraGridRow row in gridResults.Rows)
        {
          foreach (var column in columnsToColor)
          {
            if (task.Result.Data.ContainsColumn(column))
            {
              AddCellWarning(column, row);
              if (row.Cells[column].Value.ToString().Equals(Res.TrendIncreasing))
                row.Cells[column].Appearance.BackColor = Color.SkyBlue;
              else if (row.Cells[column].Value.ToString().Equals(Res.TrendDecreasing))
                row.Cells[column].Appearance.BackColor = Color.Tomato;
            }
          }

          // Any quality check value other than the passed text is coloured, empty values included.
          if (!row.Cells[Col.QualityCheck].Value.ToString().Equals(Res.QualityCheckPassed))
            row.Cells[Col.QualityCheck].Appearance.BackColor = Color.Tomato;
        }

        foreach (var column in gridResults.DisplayLayout.Bands[0].Columns)
        {
          // Double columns show four significant digits, e.g. 0.000123456 is displayed as
          // 0.0001235.
          if (column.DataType.Equals(typeof(double)))
          {
            column.Format = "G4";
          }
        }

        CoreServices.Shell.SetStatusText(Res.TrendTestComplete);
      }
      catch (Exception ex)
      {
        CoreServices.Shell.SetStatusText(Res.TrendTestFailed);
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void AddCellWarning(string targetColumn, UltraGridRow row)
    {
      // Only for the Sen column: a row with fewer than 10 valid samples gets a column error on its
      // underlying DataRow, e.g. 7 sets it and 12 does not. Rows not bound through a DataRowView
      // are skipped.
      if (targetColumn == Col.SenResult && Convert.ToInt32(row.Cells[Col.ValidSampleCount].Value.ToString()) < 10)
      {
        DataRowView grr = row.ListObject as DataRowView;
        if (grr != null)
        {
          grr.Row.SetColumnError(targetColumn, Res.SensSlopesAreApproximate);
        }
      }
    }

    private void GroupColumns(TestResults results)
    {
      var band = gridResults.DisplayLayout.Bands[0];
      // Groups from a previous run are removed before the new ones are added.
      band.Groups.Clear();
      // Group layout must be on for the ParentGroup assignments below to place columns under group
      // headers.
      gridResults.DisplayLayout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

      // Each key in ColumnGroups becomes a group header, and the columns listed under it are moved
      // into that group.
      foreach (var key in results.ColumnGroups.Keys)
      {
        var group = band.Groups.Add(key);
        foreach (var col in results.ColumnGroups[key])
        {
          gridResults.DisplayLayout.Bands[0].Columns[col].RowLayoutColumnInfo.ParentGroup = group;
        }
      }

      gridResults.DisplayLayout.Bands[0].ColHeadersVisible = true;
      gridResults.DisplayLayout.Bands[0].HeaderVisible = false;
      gridResults.DisplayLayout.UseFixedHeaders = true;
    }

    private void AddLinesToPlot(IPlot plot, UltraGridRow results)
    {
      // The regression line is drawn only if the result table has regression columns and both
      // slope and intercept are numbers.
      if (m_results.Data.Columns.Contains(Col.LinearRegressionSlope))
      {
        // Slope and intercept are converted to float and checked for NaN below.
        var slope = Convert.ToSingle(results.Cells[Col.LinearRegressionSlope].Value);
        var intercept = Convert.ToSingle(results.Cells[Col.LinearRegressionYIntercept].Value);
        var R = Convert.ToDouble(results.Cells[Col.LinearRegressionR].Value);

        if (!double.IsNaN(slope) && !double.IsNaN(intercept))
        {
          var line = PlotLine.NewOADateTimeSeries(slope, intercept);
          line.LineColor = Color.Crimson;
          line.LineThickness = 2;
          line.Label = $"Correlation line (R² = {R:0.00})";

          // A negative intercept is written with a minus sign and its absolute value, e.g. slope
          // 0.5 and intercept -2 give "y = 0.5x - 2".
          if (intercept < 0)
            line.LabelText = $"y = {slope:G4}x - {Math.Abs(intercept):G4}";
          else
            line.LabelText = $"y = {slope:G4}x + {intercept:G4}";

          line.LabelText = line.LabelText + Environment.NewLine + $"R² = {R:G4}";
          line.ShowLabel = true;
          plot.Lines.Add(line);
        }
      }

      // The Sen line follows the same rule, using the Sen slope and intercept columns.
      if (m_results.Data.Columns.Contains(Col.SenSlope))
      {
        var slope = Convert.ToSingle(results.Cells[Col.SenSlope].Value);
        var intercept = Convert.ToSingle(results.Cells[Col.SenYIntercept].Value);

        if (!double.IsNaN(slope) && !double.IsNaN(intercept))
        {
          var line = PlotLine.NewOADateTimeSeries(slope, intercept);
          line.LineColor = Color.DarkGreen;
          line.LineThickness = 2;
          line.Label = Res.SenTrendLineLabel;
          plot.Lines.Add(line);
        }
      }
    }

    private void ButtonSaveAs_Click(object sender, EventArgs e)
    {
      try
      {
        // The proposed name is the current title followed by the copy text, passed through
        // GetNewName so it does not clash with a stored name.
        var title = GetNewName(CurrentSettings.Title + " " + Res.Copy, true);
        if (string.IsNullOrWhiteSpace(title))
          return;

        CurrentSettings.Title = title;
        m_trendTest.Name = title;
        // The same record object is renamed and given Id -1 before it is saved, and it then stays
        // loaded under the new name.
        m_trendTest.Id = -1;

        SaveTestSettings();

        LoadSettings();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    //Preview data.
    private void ListBoxData_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // The preview is only fetched when both a station and a parameter are selected.
        if (listBoxStations.SelectedIndex < 0)
          return;

        if (listBoxParameters.SelectedIndex < 0)
          return;

        var data = ChemicalServices.TrendTest.GetTrendTestData(listBoxStations.SelectedItem as IStation, listBoxParameters.SelectedItem as IParameter);

        gridPreview.DataSource = data;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonPlot_Click(object sender, EventArgs e)
    {
      try
      {
        // Plotting needs the results of a run in this session.
        if (gridResults.Selected.Rows.Count < 0 || m_results == null)
          return;

        var plotView = PlotService.OpenNewPlotWindow(null);

        if (plotView == null)
          return;

        // The active row is added to the selection, so a single clicked row is plotted even if it
        // was not selected.
        if (gridResults.ActiveRow != null)
          gridResults.ActiveRow.Selected = true;

        // One time-series plot is added to the same new window for each selected row.
        foreach (UltraGridRow row in gridResults.Selected.Rows)
        {
          var parameter = row.Cells[Col.ParameterName].Value.ToString();
          var station = row.Cells[Col.StationName].Value.ToString();

          var newPlot = plotView.AddPlot(PlotType.TimeSeries);
          newPlot.Title = station + " - " + parameter;
          newPlot.Settings.AutoTitle = false;
          newPlot.DataSettings.DataSource = PlotDataSource.Station;
          // The station id is found by matching the row's station name exactly against the
          // settings' stations; the first match wins, and with no match StationId is not set.
          foreach (var test in CurrentSettings.Stations)
          {
            if (test.Name.Equals(station))
            {
              newPlot.DataSettings.StationId = test.Id;
              break;
            }
          }

          // The parameter is looked up by its display name as a measured parameter, the kind the
          // test's parameter picker offers.
          var dbParam = KnownParameters.GetParameter(parameter, ParameterType.Measured);
          newPlot.DataSettings.Parameters[1].Parameters = new List<IParameter> { dbParam };
          newPlot.DataSettings.Parameters[1].Label = dbParam.Name;
          newPlot.DataSettings.Parameters[1].Parameter = dbParam.Name;
          newPlot.Settings.Axes[1].AxisTitle.Text = dbParam.Name;
          newPlot.Settings.Axes[1].Unit = dbParam.Unit;
          AddLinesToPlot(newPlot, row);
        }
        // Refreshed once, after all plots and lines have been added.
        plotView.RefreshPlots();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ToolStripButtonYes_Click(object sender, EventArgs e)
    {
      try
      {
        bool errorsFound;
        // Only a successful migration re-enables the view. Without a test, Clear reduces it again
        // to New and Open; with a test, Save is disabled so the test does not look unsaved.
        if (GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Samples.SampleDataMigration(out errorsFound))
        {
          m_migrationPending = false;
          toolStripMigrationWarning.Visible = false;
          SetEnable(true);
          if (m_trendTest == null)
            Clear();
          else
            buttonSave.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ToolStripButtonNo_Click(object sender, EventArgs e)
    {
      try
      {
        // Only hides the bar; m_migrationPending stays set, so the controls stay disabled and
        // later loads keep them disabled.
        toolStripMigrationWarning.Visible = false;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ToolStripButtonMigrationHelp_Click(object sender, EventArgs e)
    {
      try
      {
        CoreServices.Help.ShowHelpTopic(this, "zalnevex_upgrading-projects-to-hgap.htm");
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonColumnChooser_Click(object sender, EventArgs e)
    {
      try
      {
        // No chooser is shown before the first run has set a data source.
        if (gridResults.DataSource == null)
          return;

        gridResults.ShowColumnChooser(true);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonToggleColumnFit_Click(object sender, EventArgs e)
    {
      try
      {
        // Toggles between fitting all columns to the grid width and a fixed width of 100 for every
        // column.
        if (gridResults.DisplayLayout.AutoFitStyle == AutoFitStyle.None)
        {
          gridResults.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }
        else
        {
          gridResults.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
          foreach (var column in gridResults.DisplayLayout.Bands[0].Columns)
          {
            column.Width = 100;
          }
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonExport_Click(object sender, EventArgs e)
    {
      try
      {
        // Export is only offered to the service when the results grid has rows.
        if (gridResults.Rows.Count > 0)
          CoreServices.Export.Export(gridResults, false);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    #endregion
  }
}
