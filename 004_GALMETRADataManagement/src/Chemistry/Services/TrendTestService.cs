/*
 * Reads and writes saved trend test settings and loads the sample values that a trend test needs.
 * The save, list and delete methods pass straight through to the module-data base class, using the
 * module number given in the constructor. GetTrendTestData builds one query for a single station
 * and parameter and returns the result as a DataTable. That query reads the chemical sample
 * service's optional duplicate and QC type fields on every call.
 */
using System.Collections.Generic;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using System.Data;
using GALMETRA.DataManagement.Chemistry.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
  internal class TrendTestService : SimpleModuleDataService<TrendTestSettings>, ITrendTestService
  {
    /// <summary>
    /// The fixed value 17 passed here selects which module's records the base class reads and
    /// writes.
    /// </summary>
    public TrendTestService(IDatabaseAccessor databaseAccessor) : base(databaseAccessor, 17)
    { }

    #region ITrendTestService Members

    public List<ModuleDataRecord<TrendTestSettings>> GetAllTrendTests()
    {
      return base.GetAllModuleData();
    }

    public void SaveTrendTest(ModuleDataRecord<TrendTestSettings> settings)
    {
      base.SaveModuleData(settings);
    }

    public void DeleteTrendTest(ModuleDataRecord<TrendTestSettings> settings)
    {
      // Only the record's Id is used, so the rest of the settings object is ignored.
      base.DeleteModuleData(settings.Id);
    }

    public DataTable GetTrendTestData(IStation station, IParameter parameter)
    {
      // The sample id is aliased to "Sample_Id" so the result column has a fixed name that callers
      // can look up.
      List<IQueryField> fieldList = new List<IQueryField> 
      {
        KnownFields.Sample.Id.As("Sample_Id"), KnownFields.Sample.StationId, KnownFields.Sample.SampleDate, KnownFields.SampleAnalysis.Qualifier,
        KnownFields.SampleAnalysis.Value,KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.QCFlag
     };
      // The duplicate and QC type columns are added only when the sample service defines those
      // fields, so the returned table may or may not contain "Duplicate" and "QC Type".
      if (ChemicalServices.Samples.GetDuplicateIdField() != null)
      {
        fieldList.Add(ChemicalServices.Samples.GetDuplicateIdField().As("Duplicate"));
      }
      if (ChemicalServices.Samples.GetQCTypeField() != null)
      {
        fieldList.Add(ChemicalServices.Samples.GetQCTypeField().As("QC Type"));
      }

      // Samples are joined to their analyses and limited to the given station and parameter, with
      // null values dropped, and rows are sorted oldest first by sample date.
      var query = Query.Select(fieldList.ToArray())
        .LeftJoin(KnownTables.Sample, KnownTables.SampleAnalysis, Condition.Equal(KnownFields.Sample.Id, KnownFields.SampleAnalysis.SampleId))
        .Where(
          Condition.Equal(KnownFields.Sample.StationId, station.Id),
          Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id),
          Condition.NotNull(KnownFields.SampleAnalysis.Value)
        )
        .OrderByAscending(KnownFields.Sample.SampleDate);
      return ExecuteDataTable(query);
    }
    #endregion
  }
}
