/*
 * Serves a sample-management view. It holds the sample list and, for the selected sample, tables
 * of measured, modeled and calculated results plus exceedances, all loaded from chemistry services
 * and handed to the view. Choosing a sample, parameter group or display unit reloads these tables
 * through SelectSample, either on the calling thread or on a worker task. When a unit is chosen,
 * an extra column shows each value converted to it, and edits to that column are converted back
 * into Value. Save methods check sample names and commit tables, and GetMissingMajorIon estimates
 * one ion from the charge balance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SampleModule.Properties;
using Resources = GALMETRA.DataManagement.SampleModule.Properties.Resources;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule
{
  public class SampleManagerPresenter : Presenter<ISampleManagerView>
  {
    /// <summary>
    /// Exposed by reference through SelectedStandards, so callers change it in place; the new
    /// standards are used on the next measured-results load.
    /// </summary>
    private readonly List<IWaterQualityStandard> m_selectedStandards = new List<IWaterQualityStandard>();

    /// <summary>
    /// Null means no extra unit column. The public AddUnitColumn stores null for a missing unit, an
    /// id of -1 or a blank name.
    /// </summary>
    private IUnitItem m_selectedUnit;

    /// <summary>
    /// The sample whose results are shown. It is cleared on project close, and RefreshSampleData
    /// reloads it by id.
    /// </summary>
    private ISample m_lastSelectedSample;
    private DataTable m_sampleMeasuredResults;
    private DataTable m_modeledResults;
    private DataTable m_calculatedResults;
    /// <summary>
    /// Stays null until the first load, and GetExceedanceColor then answers White/false.
    /// </summary>
    private DataTable m_exceedances;

    private ParameterGroup m_selectedParameterGroup;

    /// <summary>
    /// Starts as an empty table so SaveSampleChanges can call GetChanges before RefreshData has
    /// replaced it with the service's sample list.
    /// </summary>
    private DataTable m_sampleData = new DataTable();

    public const string COLUMN_EXTRA_UNIT = "column_unit";

    /// <summary>
    /// Reads the measured table, so a sample load must have run first.
    /// </summary>
    public bool HasAdditionalUnitColumn => m_sampleMeasuredResults.Columns.Contains(COLUMN_EXTRA_UNIT);

    public List<IWaterQualityStandard> SelectedStandards => m_selectedStandards;

    public ParameterGroup SelectedParameterGroup
    {
      get => m_selectedParameterGroup;
      // Every assignment reloads the selected sample, even when the group is unchanged.
      set {
        m_selectedParameterGroup = value;
        RefreshSampleData();
      }
    }

    /// <summary>
    /// True while an async load is running. Both SelectSample overloads return at once while it is
    /// set, so unit, group and refresh requests made in that time are dropped.
    /// </summary>
    private bool m_block;

    public List<ParameterGroup> GetParameterResultGroups()
    {
      return ChemicalServices.Parameters.GetParametersGroupList(ParameterGroupType.Result);
    }

    /// <summary>
    /// Scans the exceedance rows in order and uses the first row whose Parameter_Id matches. The
    /// colour is stored as an ARGB integer. When there is no table or no match, it returns false
    /// with White.
    /// </summary>
    public bool GetExceedanceColor(int parameterId, out System.Drawing.Color exceedanceColor)
    {
      if (m_exceedances == null)
      {
        exceedanceColor = System.Drawing.Color.White;
        return false;
      }

      foreach (DataRow dataRow in m_exceedances.Rows)
      {
        if (Convert.ToInt32(dataRow["Parameter_Id"]) == parameterId)
        {
          exceedanceColor = System.Drawing.Color.FromArgb(Convert.ToInt32(dataRow["ExceedanceColor"]));
          return true;
        }
      }
      exceedanceColor = System.Drawing.Color.White;
      return false;
    }

    public void RefreshSampleData()
    {
      // With no sample selected, -1 is passed on to the service lookup.
      int sampleId = -1;

      if (m_lastSelectedSample != null)
      {
        sampleId = m_lastSelectedSample.Id;
      }

      SelectSample(sampleId);
    }

    public override void OnViewReady()
    {
    }

    protected override void OnProjectOpened()
    {
      try
      {
        // Returns early when the view has not been created yet.
        if (!View.Created)
          return;

        View.PopulateParameterGroups();

        // Only the major ions the project has (a new project has none until they are made).
        View.PopulateMajorIons(new List<IParameter>(){
          KnownParameters.Na, KnownParameters.Ca, KnownParameters.Mg, KnownParameters.Cl, KnownParameters.HCO3, KnownParameters.SO4}.Where(p => p != null).ToList());
        RefreshData();
        View.EnableDisableControls(true);
        View.UpdateMigrateOption(true);
      }
      catch(Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Drops the selected sample so later refreshes do nothing until a sample is chosen again.
    /// </summary>
    protected override void OnProjectClosed()
    {
      try
      {
        if (!View.Created)
          return;

        m_lastSelectedSample = null;
        View.Clear();
        View.EnableDisableControls(false);
        View.UpdateMigrateOption(false);
      }
      catch(Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Checks names in two stages: first within the batch, then against stored samples. Names are
    /// compared as strings with exact case. A DBNull name becomes an empty string. For example,
    /// rows named A, B, A fail at once with "A" listed. A null or empty batch is valid.
    /// </summary>
    private bool ValidateSampleNames(bool IsUpdate, DataTable records, out string errorMessage)
    {
      errorMessage = "";
      if (records == null || records.Rows.Count == 0)
      {
        return true;
      }

      // Get a list of sample names and the names that occur more than once
      List<string> existingSampleNames = new List<string>();
      List<string> duplicateSampleNames = new List<string>();
      List<object> updatingSampleIds = new List<object>();
      foreach (DataRow row in records.Rows)
      {

        if (!existingSampleNames.Contains(row["Name"].ToString()))
        {
          existingSampleNames.Add(row["Name"].ToString());
        }
        else
        {
          if (!duplicateSampleNames.Contains(row["Name"].ToString()))
          {
            duplicateSampleNames.Add(row["Name"].ToString());
          }
        }

        // Only positive parseable Ids count as rows already stored. Rows with other Ids are not
        // excluded from the database check.
        if (int.TryParse(row["Id"]?.ToString(), out int id))
        {
          if (id > 0)
          {
            updatingSampleIds.Add(id);
          }
        }
      }

      if (duplicateSampleNames.Count > 0)
      {
        errorMessage = string.Format(Resources.MsgSampleNameAlreadyExists, string.Join(",", duplicateSampleNames));
        return false;
      }

      var query =
    Query.SelectDistinct(KnownFields.Sample.Name)
        .Where(Condition.In(KnownFields.Sample.Name, existingSampleNames));

      // In update mode, the rows being saved are left out of the lookup, so a row that keeps its
      // own name does not clash with itself. Without update mode, any stored sample with the same
      // name fails.
      if (IsUpdate && updatingSampleIds.Count > 0)
      {
        query =
    Query.SelectDistinct(KnownFields.Sample.Name)
        .Where(Condition.And(
      Condition.In(KnownFields.Sample.Name, existingSampleNames),
      Condition.NotIn(KnownFields.Sample.Id, updatingSampleIds)));
      }
      var result = CoreServices.QueryExecuter.ExecuteDataTable(query);

      if (result != null && result.Rows.Count > 0)
      {
        foreach (DataRow dr in result.Rows)
        {
          // The list is empty at this point, because in-batch duplicates already returned, so the
          // message names only the stored clashes.
          duplicateSampleNames.Add(dr["Name"].ToString());
        }
        errorMessage = string.Format(Resources.MsgSampleNameAlreadyExists, string.Join(",", duplicateSampleNames));
        return false;
      }
      return true;
    }

    public void SaveCalculatedIonValue(IParameter parameter, double value)
    {
      // Writes to the currently selected sample and passes the ion-balance resource text along
      // with the value.
      ChemicalServices.Samples.SetParameterValue(m_lastSelectedSample, parameter, value, Resources.IonBalanceEstimation);
    }

    public bool SaveSampleChanges(out string errorMessage)
    {
      // Only rows in the Modified state are checked. GetChanges gives null when there are none,
      // and ValidateSampleNames treats that as valid.
      DataTable modifiedItem = m_sampleData.GetChanges(DataRowState.Modified);

      if (!ValidateSampleNames(true, modifiedItem, out errorMessage))
        return false;

      // The whole table is committed, not just the checked subset.
      CoreServices.Data.General.CommitTableChanges(KnownTables.Sample, m_sampleData);
      return true;
    }

    public void SelectSample(int sampleId)
    {
      m_lastSelectedSample = ChemistryServices.Samples.GetSample(sampleId);
      SelectSample();
    }

    /// <summary>
    /// Reloads all four result tables on the calling thread before giving them to the view. The
    /// extra unit columns are added last, directly into the same table objects the view has just
    /// received.
    /// </summary>
    public void SelectSample()
    {
      if (m_block)
        return;

      ISample currentSample = m_lastSelectedSample;

      m_sampleMeasuredResults = ChemistryServices.Samples.GetSampleResults(currentSample, m_selectedParameterGroup, m_selectedStandards);
      m_sampleMeasuredResults.TableName = Resources.MeasuredResult;
      m_modeledResults = ChemistryServices.Samples.GetModeledSampleResults(currentSample, new List<IWaterQualityStandard>());
      m_modeledResults.TableName = Resources.ModeledResult;
      m_calculatedResults = ChemistryServices.Samples.GetSampleCalculations(currentSample,m_selectedUnit, out List<string> warnings);
      m_calculatedResults.TableName = Resources.CalculatedResult;
      m_exceedances = ChemistryServices.Samples.GetSampleExceedances(currentSample);
     

      View.SetSampleResults(currentSample, m_sampleMeasuredResults, m_modeledResults);
      View.SetCalculatedResults(m_calculatedResults,warnings);
      ApplyExtraUnitColumns();
    }

    /// <summary>
    /// Does the same loading as SelectSample, but the service calls run on a worker and fill
    /// locals. The continuation moves them into the fields and updates the view. It must be called
    /// from a thread that has a synchronization context, such as the UI thread.
    /// </summary>
    public void SelectSampleAsync()
    {
      if (m_block)
        return;

      ISample currentSample = m_lastSelectedSample;

      Exception exception = null;

      List<string> warnings = new List<string>();
      DataTable measured = null;
      DataTable modeled = null;
      DataTable calculated = null;
      DataTable exceedances = null;

      // The task is created unstarted so the continuation can be attached before it runs.
      Task task = new Task(() =>
        {
          /* perform the actual function */
          m_block = true;
          try
          {
            measured = ChemistryServices.Samples.GetSampleResults(currentSample, m_selectedParameterGroup, m_selectedStandards);
            measured.TableName = Resources.MeasuredResult;
            modeled = ChemistryServices.Samples.GetModeledSampleResults(currentSample, new List<IWaterQualityStandard>());
            modeled.TableName = Resources.ModeledResult;
            calculated = ChemistryServices.Samples.GetSampleCalculations(currentSample,m_selectedUnit, out warnings);
            calculated.TableName = Resources.CalculatedResult;
            exceedances = ChemistryServices.Samples.GetSampleExceedances(currentSample);
          }
          catch (Exception ex)
          {
            exception = ex;
          }
        });
      // The continuation runs on the context captured here, so field updates and view calls happen
      // on the caller's thread.
      task.ContinueWith(t2 =>
        {
          /* change the UI */
          try
          {
            if (exception != null)
            {
              // The exception caught on the worker is reported on the UI thread, and the finally
              // still clears the block flag so later reloads are not locked out.
              Messaging.LogAndShowErrorMessage(exception);
              return;
            }
            // Fields are replaced only after every load has succeeded. On an exception the
            // previous tables stay in place.
            m_sampleMeasuredResults = measured;
            m_modeledResults = modeled;
            m_calculatedResults = calculated;
            m_exceedances = exceedances;
            View.SetSampleResults(currentSample, m_sampleMeasuredResults, m_modeledResults);
            View.SetCalculatedResults(m_calculatedResults,warnings);
            ApplyExtraUnitColumns();

          }
          finally
          {
            m_block = false;
          }
        }, TaskScheduler.FromCurrentSynchronizationContext());
      task.Start();
    }

    public void RefreshData()
    {
      // The sample list is reloaded only while a project is open; otherwise the view is cleared.
      if (CoreServices.Project.ProjectIsOpened)
      {
        m_sampleData = ChemistryServices.SampleList.Data;
        if (m_sampleData == null)
          return;

        View.SetSampleData(m_sampleData, KnownTables.Sample, ChemistryServices.Samples.ActiveSampleSet.Name);

        // Each of these refreshes does nothing when no sample is selected.
        RefreshSampleMeasuredResults();
        RefreshSampleCalculatedResults();
        RefreshModeledResults();
      }
      else
        View.Clear();
    }

    public SimulationResult RunPHREEQC()
    {
      // Computes saturation indices for the selected sample. A full refresh follows only on
      // success, and the result is returned either way.
      SimulationResult result = ChemicalServices.Modeling.CalculateSaturationIndices(m_lastSelectedSample);
      if (result.Success)
        RefreshData();
      return result;
    }

    public void SaveMeasuredValuesChanges(HashSet<int> parametersToAdd)
    {
      // Works on a copy so the displayed table keeps its extra columns. The copy keeps the row
      // states, so the commit still sees the pending edits.
      DataTable unitDataTable = m_sampleMeasuredResults.Copy();

      // Runs backwards so removing a column does not shift the ones still to be checked. Any
      // column whose name is not a SampleAnalysis field (case-insensitive), including the extra
      // unit column, is dropped.
      for (int i = unitDataTable.Columns.Count - 1; i >= 0; i--)
      {
        if (!KnownTables.SampleAnalysis.Fields.Where(f => f.Name.Equals(unitDataTable.Columns[i].ColumnName, StringComparison.CurrentCultureIgnoreCase)).Any())
          unitDataTable.Columns.Remove(unitDataTable.Columns[i]);
      }

      CoreServices.Data.General.CommitTableChanges(KnownTables.SampleAnalysis, unitDataTable);

      foreach (DataRow dr in unitDataTable.Rows)
      {
        int paraId = Convert.ToInt32(dr["Parameter_Id"]);
        // Only parameters the caller listed with a non-null value are written through
        // SetParameterValue, after the table commit.
        if (parametersToAdd.Contains(paraId) && dr["Value"] != DBNull.Value)
        {
          double valueToAdd = Convert.ToDouble(dr["Value"]);

          ChemicalServices.Samples.SetParameterValue(m_lastSelectedSample, ChemicalServices.Parameters.GetParameter(paraId), valueToAdd, null);
        }
      }
      m_exceedances = ChemistryServices.Samples.GetSampleExceedances(m_lastSelectedSample);
      RefreshSampleMeasuredResults();
    }

    public void RefreshSampleMeasuredResults()
    {
      if (m_lastSelectedSample == null)
        return;

      m_sampleMeasuredResults = ChemistryServices.Samples.GetSampleResults(m_lastSelectedSample, m_selectedParameterGroup, m_selectedStandards);
      m_sampleMeasuredResults.TableName = Resources.MeasuredResult;
      m_exceedances = ChemistryServices.Samples.GetSampleExceedances(m_lastSelectedSample);
      View.SetMeasuredResults(m_sampleMeasuredResults);
      // Adds the extra unit column to the fresh table and passes its conversion warnings to the
      // view.
      View.AddMeasuredWarnings(AddUnitColumn(m_sampleMeasuredResults));
    }

    /// <summary>
    /// Solves the charge balance in meq/L for one ion. Any warning from the cation or anion sums
    /// returns NaN, and the warning stays in the out value.
    /// </summary>
    public double GetMissingMajorIon(IParameter parameter, out string warning)
    {
      IAnalysisCollection sampleAnalysis = ChemicalServices.Samples.GetAnalyses(m_lastSelectedSample);

      double targetIonValue = 0.0;
      if (sampleAnalysis.ContainsParameter(parameter))
      {
        // The target's current value, or 0 if absent, is taken out of its own side of the sum
        // below.
        targetIonValue = ConcentrationConverter.Convert(sampleAnalysis[parameter].Unit, ConcentrationUnits.meqPerL
                                                   , sampleAnalysis[parameter].Value, parameter);
      }

      // We can assume the Sample Cations and Anions go together as a full list and isn't missing data.
      double cationSum = Calculations.SumOfCations(sampleAnalysis, ConcentrationUnits.meqPerL, out warning);
      if (!string.IsNullOrWhiteSpace(warning))
      {
        return double.NaN;
      }
      double anionSum = Calculations.SumOfAnions(sampleAnalysis, ConcentrationUnits.meqPerL, out warning);
      if (!string.IsNullOrWhiteSpace(warning))
      {
        return double.NaN;
      }
      double missing = 0.0;
      if (parameter.Valency > 0)
      {
        // Cation case. For example, cations total 5.0 with Na at 2.0 and anions total 6.0; then Na
        // = 6.0 − (5.0 − 2.0) = 3.0 meq/L, which is then converted to the parameter's unit.
        missing = anionSum - (cationSum - targetIonValue);
      }
      else if (parameter.Valency < 0)
      {
        // Anion case, mirrored. A valency of 0 leaves missing at 0.
        missing = cationSum - (anionSum - targetIonValue);
      }

      return ConcentrationConverter.Convert(ConcentrationUnits.meqPerL, parameter.Unit, missing, parameter);
    }
    public void RefreshSampleCalculatedResults()
    {
      if (m_lastSelectedSample == null)
        return;

      // Calculations are produced in the selected unit, or with a null unit when none is chosen.
      m_calculatedResults = ChemistryServices.Samples.GetSampleCalculations(m_lastSelectedSample, m_selectedUnit, out List<string> warnings);

      View.SetCalculatedResults(m_calculatedResults, warnings);
    }

    public void SaveModeledValuesChanges()
    {
      // Commits the modeled table as it stands, with no column filtering.
      CoreServices.Data.General.CommitTableChanges(KnownTables.SampleAnalysis, m_modeledResults);
    }

    public void RefreshModeledResults()
    {
      if (m_lastSelectedSample == null)
        return;

      m_modeledResults = ChemistryServices.Samples.GetModeledSampleResults(m_lastSelectedSample, new List<IWaterQualityStandard>());
      View.SetModeledResults(m_modeledResults);
      // Warnings from this conversion are discarded.
      AddUnitColumn(m_modeledResults);
    }

    /// <summary>
    /// Maps each parameter id to its first non-deleted measured value, with NaN for a DBNull value.
    /// Later rows for the same id are ignored.
    /// </summary>
    public Dictionary<long, double> GetSelectedSampleAlreadyMeasuredParameters()
    {
      Dictionary<long, double> singleParameters = new Dictionary<long, double>();
      foreach (DataRow dr in m_sampleMeasuredResults.Rows)
      {
        if (dr.RowState == DataRowState.Deleted)
          continue;

        long paraId = Convert.ToInt64(dr["Parameter_Id"]);
        if (singleParameters.ContainsKey(paraId))
          continue;

        if (dr["Value"] == DBNull.Value)
          singleParameters.Add(paraId, double.NaN);
        else
        {
          double value1 = Convert.ToDouble(dr["Value"]);
          singleParameters.Add(paraId, value1);
        }
      }
      return singleParameters;
    }

    /// <summary>
    /// Stores the unit, or null when it is unusable, then reloads the sample so the calculations
    /// and both extra columns reflect it.
    /// </summary>
    public void AddUnitColumn(IUnitItem selectedUnit)
    {
      if (selectedUnit == null || selectedUnit.UnitId == -1 || string.IsNullOrWhiteSpace(selectedUnit.Name))
      {
        m_selectedUnit = null;
      }
      else
      {
        m_selectedUnit = selectedUnit;
      }
      RefreshSampleData();
    }

    // With a unit selected, adds the extra unit column to the measured and modeled tables and
    // passes the measured conversion warnings to the view.
    private void ApplyExtraUnitColumns()
    {
      // With no unit, nothing is added here, because the fresh tables from the load have no extra
      // column.
      if (m_selectedUnit != null)
      {
        List<string> messages = AddUnitColumn(m_sampleMeasuredResults);
        AddUnitColumn(m_modeledResults);
        View.AddMeasuredWarnings(messages);
      }
    }

    /// <summary>
    /// Rebuilds the extra column on one table and returns the conversion warnings.
    /// </summary>
    private List<string> AddUnitColumn(DataTable dataTable)
    {
      List<string> retList = new List<string>();

      // Removed first, so clearing the unit also removes a column left from before.
      if (dataTable.Columns.Contains(COLUMN_EXTRA_UNIT))
      {
        dataTable.Columns.Remove(COLUMN_EXTRA_UNIT);
      }

      // Tables without a Unit_ID column never get the extra column.
      if (!dataTable.Columns.Contains("Unit_ID"))
      {
        return retList;
      }

      // If no valid unit is selected, no extra column is appended
      if (m_selectedUnit == null || m_selectedUnit.UnitId == -1 || string.IsNullOrWhiteSpace(m_selectedUnit.Name))
      {
        return retList;
      }

      dataTable.Columns.Add(COLUMN_EXTRA_UNIT, typeof(double));
      dataTable.Columns[COLUMN_EXTRA_UNIT].Caption = m_selectedUnit.ShortName;
      foreach (DataRow row in dataTable.Rows)
      {
        ConvertToSelectedUnit(row, m_selectedUnit, out string message);
        if (!string.IsNullOrWhiteSpace(message))
        {
          retList.Add(message);
        }
      }
      // Marks every row as unchanged, including edits made before this call, so later commits do
      // not pick up the filled-in column.
      dataTable.AcceptChanges();

      return retList;
    }

    /// <summary>
    /// Converts a single row into the selected unit and returns any warning, for example after the
    /// user edits Value.
    /// </summary>
    public string ConvertToSelectedUnit(DataRow row)
    {
      ConvertToSelectedUnit(row, m_selectedUnit, out string message);
      return message;
    }
    private void ConvertToSelectedUnit(DataRow row, IUnitItem selectedUnit, out string warning)
    {
      warning = null;
      if (selectedUnit == null || string.IsNullOrWhiteSpace(selectedUnit.Name))
      {
        return;
      }

      // A DBNull or non-numeric unit id leaves the extra column empty.
      bool hasUnit = int.TryParse(row["Unit_ID"]?.ToString(), out int unitId);
      if (!hasUnit)
      {
        return;
      }

      IUnitItem sampleUnit = UnitManager.GetUnitItem(unitId);

      // Converts only when the row's unit and the selected unit are in the same category.
      bool sameCategory = sampleUnit != null && sampleUnit.CategoryId == selectedUnit.CategoryId;

      bool columnConverted = double.TryParse(row["Value"]?.ToString(), out double value);

      // double.Equals treats NaN as equal to NaN, so NaN values are skipped here. Skipped rows
      // keep DBNull in the extra column.
      if (sameCategory && columnConverted && !value.Equals(double.NaN))
      {
        // With a parameter available, the concentration converter is used, and it can return a
        // warning. Otherwise a plain unit conversion is done.
        if (row.Table.Columns.Contains("Parameter_Id"))
        {
          int paramId = Convert.ToInt32(row["Parameter_Id"]);
          IParameter param = ChemicalServices.Parameters.GetParameter(paramId);
          row[COLUMN_EXTRA_UNIT] = ConcentrationConverter.Convert(sampleUnit, selectedUnit, value, param, out warning);
        }
        else
        {
          row[COLUMN_EXTRA_UNIT] = UnitManager.Convert(sampleUnit, selectedUnit, value);
        }
      }
    }

    /// <summary>
    /// Reverses ConvertToSelectedUnit: it takes the value in the extra column, converts it from the
    /// selected unit to the row's own unit, and writes the result to Value. It does nothing when
    /// there is no row, no extra column, or an unparseable unit id.
    /// </summary>
    public void ConvertToOriginalUnit(DataRow row)
    {
      if (row == null)
        return;
      if (!row.Table.Columns.Contains(COLUMN_EXTRA_UNIT))
      {
        return;
      }
      bool isRowUnitFound = int.TryParse(row["Unit_ID"]?.ToString(), out int unitId);

      if (!isRowUnitFound)
      {
        return;
      }

      IUnitItem sampleUnit = UnitManager.GetUnitItem(unitId);

      // Relies on m_selectedUnit being set, since the extra column exists only when a unit was
      // chosen at the time it was added.
      bool isRowCategoryTheSame = sampleUnit != null && sampleUnit.CategoryId == m_selectedUnit.CategoryId;

      bool isColumnConverted = double.TryParse(row[COLUMN_EXTRA_UNIT]?.ToString(), out double value);

      if (isRowUnitFound && isRowCategoryTheSame && isColumnConverted)
      {
        // Reads Parameter_Id without checking for the column, so this method is for result tables
        // that have one.
        int paramId = Convert.ToInt32(row["Parameter_Id"]);
        IParameter param = ChemicalServices.Parameters.GetParameter(paramId);
        row["Value"] = ConcentrationConverter.Convert(m_selectedUnit, sampleUnit, value, param);
      }
    }
  }
}
