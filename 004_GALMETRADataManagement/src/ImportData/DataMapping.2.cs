/*
 * Turns a loaded source table into per-table data ready for import. For each target template table
 * a mapping table of destination, source, unit and type rows is built; CreateMappedTables then
 * copies, trims and converts every source row into a mapped DataTable whose columns are the
 * destination aliases. The mapping tables are the shared state every later step reads, so
 * SourceTable must be set and CreateMappingTable called before CreateMappedTables. The validators
 * and the Remove, Update and Convert methods all work on the mapped tables that call produces.
 * Validators return ValidationLog entries that carry a table of offending rows and an action type,
 * and the matching Remove method applies the chosen action back onto the mapped or source tables.
 * Long loops poll CancelValidation and abort through OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
  /// <summary>
  /// Holds the mapping for one import run. Its state is built in order: mapping tables per target
  /// table, then mapped tables, then validation marks and corrections on those mapped tables.
  /// </summary>
  public class DataMapping : IDataMapping, IDataMappingSampleAnalysis
  {
    #region Fields

    /// <summary>
    /// Resolves table aliases and names to template tables, whose fields supply types, keys, units,
    /// lists and foreign keys.
    /// </summary>
    private ITemplate m_template;

    /// <summary>
    /// Keyed by target table alias. Each table has the columns colDestination,
    /// colDestinationWithUnit, colSource, colSourceUnit and colDestinationType, with one row per
    /// destination field that may take a source.
    /// </summary>
    private Dictionary<string, DataTable> m_mappingTables = new Dictionary<string, DataTable>();

    /// <summary>
    /// Keyed by the same alias as the mapping tables and rebuilt from scratch by
    /// CreateMappedTables. Each table is named after the template table's Name, not its alias, and
    /// each column stores its source column and unit in extended properties.
    /// </summary>
    private Dictionary<string, DataTable> m_mappedTables = new Dictionary<string, DataTable>();

    /// <summary>
    /// Raw station names read from the station table's source rows during CreateMappedTables. Blank
    /// names are included. ValidateStationsToBeIncluded uses them to tell which stations arrive
    /// with the import itself.
    /// </summary>
    private List<string> m_stationNamesToBeAdded = new List<string>();

    /// <summary>
    /// Trimmed, non-blank station names (or ids, when mapping by id) found in station-related
    /// tables, each kept once. The list is exposed through StationsToAdd.
    /// </summary>
    private List<string> m_stationNamesInStationRelatedTables = new List<string>();

    /// <summary>
    /// When true, station references are matched by numeric id rather than by name. This changes
    /// which fields get mapping rows, how foreign keys are typed and how stations are looked up.
    /// </summary>
    private bool m_mapStationsById = false;

    /// <summary>
    /// Supplies the sample-analysis flag, the coordinate system settings, and the database lookups
    /// used for station and duplicate checks.
    /// </summary>
    private IDataImport _importer = null;

    /// <summary>
    /// Set by UpdateMappedTableWithParameterId and handed back in GetImportSettings so the
    /// parameter mapping can be reused.
    /// </summary>
    private List<ChemicalParameterMapping> m_chemicalParameterMappingTable;

    /// <summary>
    /// Set by ConvertSampleAnalysisValues only after conversion actually ran, and returned in
    /// GetImportSettings.
    /// </summary>
    private List<UnitMapping> m_unitMapping;

    /// <summary>
    /// Copy of the station mapped table taken before the first coordinate transformation. Later
    /// calls restore from it, and CreateMappedTables resets it to null.
    /// </summary>
    private DataTable m_unconvertedLocationTable;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Nothing is mapped yet. SourceTable has to be assigned before CreateMappingTable, because
    /// field matching reads its columns.
    /// </summary>
    public DataMapping(IDataImport importer, ITemplate template)
    {
      _importer = importer;
      m_template = template;
    }

    #endregion Constructor

    #region Properties

    public ImportMappingSettings ImportMappingSettings { get; set; }

    /// <summary>
    /// Name of the source column that holds each analysis unit. When it is set and sample analyses
    /// are mapped, CreateMappedTables adds a colParameterUnit column filled from it, and
    /// GetSourceUnits lists its distinct values.
    /// </summary>
    public string SourceParameterUnitColumnName { get; set; }

    /// <summary>
    /// The view wraps the list object current at the time of the call. CreateMappedTables swaps in
    /// a new list, so a view taken earlier keeps showing the previous run's names.
    /// </summary>
    public IReadOnlyList<string> StationsToAdd
    {
      get
      {
        return m_stationNamesInStationRelatedTables.AsReadOnly();
      }
    }

    /// <summary>
    /// Set to true by DoProjectionSystemConversionOnLocation whenever a station mapped table
    /// exists, and set back to false by CreateMappedTables.
    /// </summary>
    public bool XYProjectionTransformationApplied { get; private set; }
    #endregion Properties

    #region IDataMapping Members

    /// <summary>
    /// The setter reworks the station rows of every existing mapping table through
    /// VerifyStationIdInMappedTables. Mapping tables created later read the flag directly in
    /// CreateMappingTable and ForceMappingToBeString.
    /// </summary>
    public bool MapStationIdsInsteadOfNames
    {
      get
      {
        return m_mapStationsById;
      }
      set
      {
        m_mapStationsById = value;
        VerifyStationIdInMappedTables();
      }
    }

    /// <summary>
    /// Polled between validation steps and inside long row loops. Once it is set, those loops clear
    /// the collected state and throw OperationCanceledException.
    /// </summary>
    public bool CancelValidation { get; set; }
    /// <summary>
    /// Only bypasses the primary-key check against the database in FindDuplicateNames. The
    /// name-based station, sample and parameter checks run regardless.
    /// </summary>
    public bool SkipDuplicateCheck { get; set; }

    /// <summary>
    /// A new read-only wrapper is made on each call around the live dictionary. The DataTables
    /// inside are the same instances, so their colSource and colSourceUnit cells can still be
    /// edited through it.
    /// </summary>
    public ReadOnlyDictionary<string, DataTable> MappingTables
    {
      get
      {
        return new ReadOnlyDictionary<string, DataTable>(m_mappingTables);
      }
    }

    /// <summary>
    /// Returns the live dictionary, so callers can replace entries in it, as RemoveSourceDuplicates
    /// does.
    /// </summary>
    public Dictionary<string, DataTable> MappedTables
    {
      get
      {
        return m_mappedTables;
      }
    }

    public DataTable SourceTable { get; set; }

    /// <summary>
    /// Captures the current mapping in a form CreateMappingTable accepts as mappingSettings.
    /// Parameter and unit mappings are present only after UpdateMappedTableWithParameterId and
    /// ConvertSampleAnalysisValues have stored them.
    /// </summary>
    public ImportMappingSettings GetImportSettings()
    {
      return new ImportMappingSettings()
      {
        UseStationId = MapStationIdsInsteadOfNames,
        SouceColunmForParameterUnit = SourceParameterUnitColumnName,
        ChemicalParameterMappings = m_chemicalParameterMappingTable,
        TableMappingSettings = GetTableMappingSettings(),
        UnitMappings = m_unitMapping
      };
    }

    /// <summary>
    /// Keeps only rows whose source passes IsFieldMapped and drops tables left without any such
    /// row. For example, a table with five destination rows of which two have a source yields one
    /// entry holding two field settings.
    /// </summary>
    private List<TableMappingSettings> GetTableMappingSettings()
    {
      List<TableMappingSettings> tableMappingSettigns = new List<TableMappingSettings>();
      foreach (var mt in m_mappingTables)
      {
        string targetTableAlias = mt.Key;
        DataTable dt = mt.Value;

        TableMappingSettings tms = new TableMappingSettings()
        {
          TargetTableAlias = targetTableAlias
        };
        List<FieldMappingSettings> fms = new List<FieldMappingSettings>();
        foreach (DataRow dr in dt.Rows)
        {
          string colDestination = dr["colDestination"] as string;
          string colSource = dr["colSource"] as string;
          string sourceUnit = dr["colSourceUnit"] as string;

          if (this.IsFieldMapped(colSource))
          {
            FieldMappingSettings fieldSetting = new FieldMappingSettings();
            fieldSetting.TargetFieldAlias = colDestination;
            fieldSetting.SourceColumnName = colSource;
            fieldSetting.SourceUnit = sourceUnit;

            fms.Add(fieldSetting);
          }
        }

        if (fms.Count > 0)
        {
          tms.FieldsMappingSettings = fms;
          tableMappingSettigns.Add(tms);
        }
      }
      return tableMappingSettigns;
    }

    /// <summary>
    /// Only the mapping table is removed. A mapped table under the same alias remains until the
    /// next CreateMappedTables clears the dictionary.
    /// </summary>
    public void RemoveMappingTable(string tableAlias)
    {
      if (MappingTables.ContainsKey(tableAlias))
      {
        m_mappingTables.Remove(tableAlias);
      }
    }

    /// <summary>
    /// When a mapping table already exists for the alias it is returned unchanged and
    /// mappingSettings is ignored, so RemoveMappingTable must be called first to rebuild it.
    /// Otherwise one row is added per eligible template field, and its source is either guessed
    /// from SourceTable or taken from saved settings.
    /// </summary>
    public DataTable CreateMappingTable(Table tableTemplate, ImportMappingSettings mappingSettings = null)
    {
      if (tableTemplate == null)
        throw new ArgumentNullException("Cannot create mapping of null table");

      if (MappingTables.ContainsKey(tableTemplate.Alias))
      {
        return MappingTables[tableTemplate.Alias];
      }

      DataTable dt = new DataTable();

      if (tableTemplate != null)
      {
        dt.TableName = tableTemplate.Alias;

        dt.Columns.Add("colDestination");
        dt.Columns.Add("colDestinationWithUnit");
        dt.Columns.Add("colSource");
        dt.Columns.Add("colSourceUnit");
        dt.Columns.Add("colDestinationType");

        dt.Columns["colDestination"].Caption = Resources.Destination;
        dt.Columns["colDestinationWithUnit"].Caption = Resources.Destination;
        dt.Columns["colSource"].Caption = Resources.Source;
        dt.Columns["colSourceUnit"].Caption = Resources.SourceUnit;
        dt.Columns["colDestinationType"].Caption = Resources.DestinationType;

        TableMappingSettings currentTableMappings = null;
        if (mappingSettings != null && mappingSettings.HasData())
        {
          // Saved table settings are matched to the template alias case-insensitively, and the
          // first match wins.
          currentTableMappings = mappingSettings.TableMappingSettings.Where(s => s.TargetTableAlias.Equals(tableTemplate.Alias, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
        }

        foreach (Field fieldTemplate in tableTemplate.Fields)
        {
          // With && binding tighter than ||, a field qualifies in either of two ways. Station id
          // or station foreign-key fields always qualify in id mode. Any other field must be
          // non-identity (unless identity mapping is allowed), exposed, and visible, a station
          // foreign key or non-nullable, and must not be the station table's own ID.
          if ((MapStationIdsInsteadOfNames && (FieldExtensions.IsStationFK(fieldTemplate) || FieldExtensions.IsStationID(fieldTemplate)))
              || (!fieldTemplate.Identity || (mappingSettings != null && mappingSettings.AllowMapIdentityField)) && fieldTemplate.Exposed && (fieldTemplate.Visible || FieldExtensions.IsStationFK(fieldTemplate) || !fieldTemplate.Nullable)
              && (!tableTemplate.IsStationTable() || !FieldExtensions.IsStationID(fieldTemplate)))
          {
            DataRow drDest = dt.NewRow();

            string unitTitle = string.Empty;
            IUnitItem unitItem = fieldTemplate.GetUnitItem();
            if (unitItem != null)
            {
              // For a field aliased Depth whose unit short name is m, this gives Depth (m). It is
              // used only for display, while colDestination keeps the bare alias that later
              // lookups by field alias depend on.
              unitTitle = " (" + unitItem.ShortName + ")";
            }

            drDest["colDestination"] = fieldTemplate.Alias;
            drDest["colDestinationWithUnit"] = fieldTemplate.Alias + unitTitle;

            // If targeting an FK field, it should not be mapped as a key. If such comes as actual new data then data insertion will fail because the key is missing.
            // Ex. MonitoringWell.WellScreen_ID -> WellScreen.ID , WellScreen is not mapped
            // Set it to string but keep the original foreign keys in the list of fields mapped to the datatable
            if (ForceMappingToBeString(fieldTemplate))
            {
              drDest["colDestinationType"] = DataType.Str.ToString();
            }
            else
            {
              drDest["colDestinationType"] = fieldTemplate.DataType.ToString();
            }

            // try to do the mapping (will set the colSource)
            string sourceFieldMapped = string.Empty;

            // Without saved settings, the source column is guessed by the field alias first and
            // then by the field name. The stored value comes from the found column's ColumnName,
            // so it is spelled as the source spells it.
            if (mappingSettings == null || (mappingSettings.TableMappingSettings.Count == 0))
            {
              if (SourceTable.Columns.Contains(fieldTemplate.Alias))
              {
                sourceFieldMapped = SourceTable.Columns[fieldTemplate.Alias].ColumnName;
              }
              else if (SourceTable.Columns.Contains(fieldTemplate.Name))
              {
                sourceFieldMapped = SourceTable.Columns[fieldTemplate.Name].ColumnName;
              }

              if (sourceFieldMapped != string.Empty)
              {
                drDest["colSource"] = sourceFieldMapped;
              }
            }
            else
            {
              // With saved settings, a field is mapped only when a saved entry names it and that
              // source column still exists in SourceTable. There is no fallback to guessing by
              // name, and a table with no saved entry gets no sources at all.
              if (currentTableMappings != null)
              {
                FieldMappingSettings fms = currentTableMappings.FieldsMappingSettings.Where(f => f.TargetFieldAlias.Equals(fieldTemplate.Alias, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                // we allow to import into the table a predefined set of fields
                if (fms != null && SourceTable.Columns.Contains(fms.SourceColumnName))
                {
                  drDest["colSource"] = fms.SourceColumnName;
                  drDest["colSourceUnit"] = fms.SourceUnit;
                }
              }
            }
            dt.Rows.Add(drDest);
          }
        }
        // Once the rows are accepted, the destination columns are made read-only so that only
        // colSource and colSourceUnit stay editable. VerifyStationIdInMappedTables briefly lifts
        // this on colDestinationType to retype station keys.
        dt.AcceptChanges();
        dt.Columns["colDestination"].ReadOnly = true;
        dt.Columns["colDestinationWithUnit"].ReadOnly = true;
        dt.Columns["colDestinationType"].ReadOnly = true;

        m_mappingTables.Add(tableTemplate.Alias, dt);
      }

      return dt;
    }

    /// <summary>
    /// Returns true when the field is the referencing side of a foreign key to the ID or Id field
    /// of the station, Unit, SYS_Sample or Parameter tables, so the mapped column is typed as text.
    /// For a station key in id mode it returns false at once, without looking at the field's other
    /// foreign keys.
    /// </summary>
    private bool ForceMappingToBeString(Field fieldToMap)
    {
      foreach (var fk in fieldToMap.ForeignKeys)
      {
        if (fk.ReferencedTable.Name.Equals("station", StringComparison.InvariantCultureIgnoreCase))
        {
          // if mapping via ID is requested, don't force it
          if (this.MapStationIdsInsteadOfNames)
          {
            return false;
          }
          else
          {
            // Referencing and referenced fields are paired by position, so for a composite key
            // only the column paired with the ID field forces text.
            for (int i = 0; i < fk.ReferencedFields.Count; i++)
            {
              if (fk.ReferencingFields[i] == fieldToMap
                && fk.ReferencedFields[i].Name.Equals("ID", StringComparison.InvariantCultureIgnoreCase))
              {
                return true;
              }
            }
          }
        }

        if (fk.ReferencedTable.Name.Equals("Unit", StringComparison.InvariantCultureIgnoreCase))
        {
          for (int i = 0; i < fk.ReferencedFields.Count; i++)
          {
            if (fk.ReferencingFields[i] == fieldToMap
              && fk.ReferencedFields[i].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase))
            {
              return true;
            }
          }
        }

        if (fk.ReferencedTable.Name.Equals("SYS_Sample", StringComparison.InvariantCultureIgnoreCase))
        {
          for (int i = 0; i < fk.ReferencedFields.Count; i++)
          {
            if (fk.ReferencingFields[i] == fieldToMap
              && fk.ReferencedFields[i].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase))
            {
              return true;
            }
          }
        }

        if (fk.ReferencedTable.Name.Equals("Parameter", StringComparison.InvariantCultureIgnoreCase))
        {
          for (int i = 0; i < fk.ReferencedFields.Count; i++)
          {
            if (fk.ReferencingFields[i] == fieldToMap
              && fk.ReferencedFields[i].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase))
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The first entry is always Resources.None, which IsFieldMapped treats as unmapped, so a
    /// caller can offer it as the no-source choice. A column named rowid in any casing is left out,
    /// and with no SourceTable the list holds only that first entry.
    /// </summary>
    public List<string> GetSourceColumnNames(bool dataTypeStringOnly = false)
    {
      List<string> sourceColumnNames = new List<string>();
      sourceColumnNames.Add(Resources.None);

      if (SourceTable != null)
      {
        foreach (DataColumn column in SourceTable.Columns)
        {
          if (!column.ColumnName.ToLower().Equals("rowid"))
          {
            if (dataTypeStringOnly && column.DataType != typeof(string))
            {
              continue;
            }

            sourceColumnNames.Add(column.ColumnName);
          }
        }
      }

      return sourceColumnNames;
    }

    /// <summary>
    /// Empty when sample analyses are not mapped. Otherwise the helper returns the colSource text
    /// of the ParameterId row, which may itself be empty, and throws when that destination has no
    /// row.
    /// </summary>
    public string GetSourceColumnMappedToParameterId()
    {
      string parameterIdColumnName = string.Empty;
      if (this._importer.IsSampleAnalysisTableMapped)
      {
        parameterIdColumnName = this.GetSourceColumnMappedToDestinationColumnName(KnownTables.SampleAnalysis, KnownFields.SampleAnalysis.ParameterId.Alias);
      }

      return parameterIdColumnName;
    }

    /// <summary>
    /// Gives the distinct unit values, compared case-insensitively under the current culture with
    /// the first spelling kept. For example mg/L, MG/L and ug/L give mg/L and ug/L. Empty cells
    /// read through Field&lt;string&gt; come back as a null entry.
    /// </summary>
    public List<string> GetSourceUnits()
    {
      if (string.IsNullOrWhiteSpace(SourceParameterUnitColumnName))
        throw new InvalidOperationException("SourceParameterUnitColumnName should be set by now");
      return SourceTable.AsEnumerable().Select(r => r.Field<string>(SourceParameterUnitColumnName)).ToList().Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    /// <summary>
    /// Returns the CLR type name of the source column, such as String or Double. It is empty when
    /// the name is unmapped or not a column of SourceTable.
    /// </summary>
    public string GetSourceType(string sourceColumnName)
    {
      string sourceType = string.Empty;

      if (IsFieldMapped(sourceColumnName) && SourceTable != null && SourceTable.Columns.Count > 0 && SourceTable.Columns.Contains(sourceColumnName))
      {
        sourceType = SourceTable.Columns[sourceColumnName].DataType.Name;
      }

      return sourceType;
    }

    /// <summary>
    /// Rebuilds every mapped table from the mapping tables and SourceTable. For each table it first
    /// creates one typed column per mapped destination. It then converts each source row into those
    /// columns, collects station names, and drops empty and exactly repeated rows.
    /// </summary>
    public void CreateMappedTables()
    {
      // All per-run state is reset so that a repeated call neither keeps stations from an earlier
      // mapping nor restores an outdated unconverted location copy.
      m_mappedTables.Clear();
      m_stationNamesInStationRelatedTables = new List<string>();
      m_stationNamesToBeAdded = new List<string>();
      this.m_unconvertedLocationTable = null;
      this.XYProjectionTransformationApplied = false;

      foreach (KeyValuePair<string, DataTable> mappingTableKVP in m_mappingTables)
      {
        Table tableTemplate = m_template.GetTableByAlias(mappingTableKVP.Key);
        bool isStationTable = tableTemplate.IsStationTable();
        bool isStationRelatedTable = tableTemplate.IsStationRelatedTable();

        string sourceStationColumnName = string.Empty;
        if (isStationTable)
        {
          // For the station table, the station name comes from whatever source column feeds Name.
          // For station-related tables it comes from the column feeding the station id field. The
          // helper throws when that destination has no mapping row.
          sourceStationColumnName = this.GetSourceColumnMappedToDestinationColumnName(tableTemplate, KnownFields.Station.Name.Alias);
        }
        else if (isStationRelatedTable)
        {
          sourceStationColumnName = this.GetSourceColumnMappedToDestinationColumnName(tableTemplate, TableExtensions.GetStationIdField(tableTemplate).Alias);
        }

        DataTable dtMapping = mappingTableKVP.Value;
        DataTable dtMapped = new DataTable();
        dtMapped.TableName = tableTemplate.Name;

        bool sampleAnalysisDefined = false;
        List<string> sampleTableAddedKeys = null;
        List<string> sampleNameInTheGeneratedSampleAnalysisTable = null;

        foreach (DataRow dr in dtMapping.Rows)
        {
          if (this.CancelValidation)
          {
            this.CancelImportValidation();
          }

          if (IsFieldMapped(dr["colSource"] as string))
          {
            // The destination type text is turned into a CLR type through DotNetTypes. Names it
            // does not list, such as Str, become string, so forced-text foreign keys get string
            // columns.
            System.Type fieldDataType = DataMapping.DotNetTypes.GetType(dr["colDestinationType"].ToString());

            DataColumn dc = new DataColumn(dr["colDestination"].ToString(), fieldDataType);
            dc.Caption = dr["colDestinationWithUnit"].ToString();

            // Store the column source name inside of an extended property of this column
            dc.ExtendedProperties.Add("SourceUnit", dr["colSourceUnit"].ToString());
            // Keeping the source column and unit on the column itself lets the row loop below
            // convert values without going back to the mapping table.
            dc.ExtendedProperties.Add("SourceColumnName", dr["colSource"].ToString());
            dtMapped.Columns.Add(dc);
          }
        }

        // for each sample analysis that we import, we should also populate the unit
        if (!string.IsNullOrWhiteSpace(this.SourceParameterUnitColumnName))
        {
          if (_importer.IsSampleAnalysisTableMapped && tableTemplate.Name.Equals(KnownTables.SampleAnalysis.Name, StringComparison.CurrentCultureIgnoreCase))
          {
            // This column is not a template field. It receives the raw unit text from
            // SourceParameterUnitColumnName for each analysis row, and ConvertSampleAnalysisValues
            // reads it later to pick a unit mapping.
            DataColumn dc = new DataColumn("colParameterUnit", typeof(string));
            dc.ExtendedProperties.Add("SourceUnit", "");
            dc.ExtendedProperties.Add("SourceColumnName", this.SourceParameterUnitColumnName);
            dtMapped.Columns.Add(dc);
          }
        }

        // For the sample table, while analyses are mapped, the source usually has one row per
        // analysis. Only the first row for each sample name is kept, so source rows named S1, S1
        // and S2 give two sample rows.
        sampleAnalysisDefined = (tableTemplate.Name.Equals(KnownTables.Sample.Name, StringComparison.CurrentCultureIgnoreCase) && _importer.IsSampleAnalysisTableMapped && dtMapped.Columns.Contains(KnownFields.Sample.Name.Alias));
        sampleTableAddedKeys = new List<string>();
        sampleNameInTheGeneratedSampleAnalysisTable = new List<string>();
        foreach (DataRow sourceDataRow in SourceTable.Rows)
        {
          if (this.CancelValidation)
          {
            this.CancelImportValidation();
          }

          DataRow drMapped = dtMapped.NewRow();

          String tableAndFieldNameConcatenatedForValidation = String.Empty;

          foreach (DataColumn dcMapped in dtMapped.Columns)
          {
            string destinationFieldName = dcMapped.ColumnName;
            string sourceColumnName = dcMapped.ExtendedProperties["SourceColumnName"].ToString();
            // When the stored source column is not in SourceTable, the column name text itself is
            // passed on as the value.
            object o = sourceColumnName;

            if (SourceTable.Columns.Contains(sourceColumnName))
            {
              // string columns are taken as trimmed text, all other columns keep the source value
              if (dcMapped.DataType == typeof(string))
              {
                // DBNull formats as an empty string, so empty source cells become empty text here
                // rather than null.
                o = string.Format("{0}", sourceDataRow[sourceColumnName]).Trim();
              }
              else
              {
                o = sourceDataRow[sourceColumnName];
              }
            }

            try
            {
              GALMETRA.DataManagement.Data.Field fieldTemplate = tableTemplate.GetFieldByAlias(destinationFieldName);
              CoordinateType sourceSysCoordinateSyst;
              // Any failure reading the source coordinate system, for instance when none is set,
              // is treated as Geographic, which turns off local-coordinate conversion for the row.
              try
              {
                sourceSysCoordinateSyst = _importer.SourceCoordinateSystem.CoordinateType;
              }
              catch
              {
                sourceSysCoordinateSyst = CoordinateType.Geographic;
              }

              // Only a NonEarth source system counts as local. In that case ConvertValue converts
              // unit-bearing values, station X and Y included, from the mapped source unit instead
              // of passing X and Y through.
              drMapped[destinationFieldName] = ConvertValue(fieldTemplate, o, dcMapped.ExtendedProperties["SourceUnit"].ToString(), sourceSysCoordinateSyst == CoordinateType.NonEarth);
            }
            catch (Exception ex)
            {
              // A failed conversion, or a value that does not fit the column type, marks only that
              // cell. The cell keeps its default and the row still goes on to the empty and
              // duplicate checks below.
              drMapped.SetColumnError(destinationFieldName, String.Format(Resources.ValueIsNotValidNumber, o));
              Logger.LogMessage("Error creating mapped table:" + Environment.NewLine + ex.Message, LoggingLevel.Debug);
            }

            // The row key joins every mapped value with a dash, read back from the row after
            // conversion. For example W1 and 12.5 give W1-12.5- and a row of two empty values
            // gives --.
            tableAndFieldNameConcatenatedForValidation = tableAndFieldNameConcatenatedForValidation + drMapped[destinationFieldName] + "-";
          }

          if (isStationTable)
          {
            // The station table check reads the raw source cell, untrimmed, and records blank
            // names as well.
            if (m_stationNamesToBeAdded.Contains(sourceDataRow[sourceStationColumnName].ToString()) == false)
            {
              m_stationNamesToBeAdded.Add(sourceDataRow[sourceStationColumnName].ToString());
            }
          }
          else if (isStationRelatedTable)
          {
            // Station-related names are trimmed and blank ones are ignored, so W1 and W1 followed
            // by a space count as one station.
            string stationName = sourceDataRow[sourceStationColumnName].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(stationName) && m_stationNamesInStationRelatedTables.Contains(stationName) == false)
            {
              m_stationNamesInStationRelatedTables.Add(stationName);
            }
          }

          // skip empty rows and rows that are exact duplicates of an already added row
          if (!string.IsNullOrWhiteSpace(tableAndFieldNameConcatenatedForValidation.Replace("-", "")) &&
              !sampleTableAddedKeys.Contains(tableAndFieldNameConcatenatedForValidation))
          {
            // dealing with sample name anomaly: store the sample name
            // to prevent creating multiple records for the same sample
            if (sampleAnalysisDefined)
            {
              string theSampleName = drMapped[KnownFields.Sample.Name.Alias].ToString();
              if (sampleNameInTheGeneratedSampleAnalysisTable.Contains(theSampleName))
              {
                // A skipped sample row leaves its key unrecorded, which does no harm because the
                // name check alone already rejects any later row with the same name.
                continue;
              }
              else
              {
                sampleNameInTheGeneratedSampleAnalysisTable.Add(theSampleName);
              }
            }

            dtMapped.Rows.Add(drMapped);
            sampleTableAddedKeys.Add(tableAndFieldNameConcatenatedForValidation);
          }
        }

        dtMapped.AcceptChanges();

        // Stored under the mapping alias, which replaces any earlier result for that table.
        m_mappedTables[mappingTableKVP.Key] = dtMapped;
      }
    }

    /// <summary>
    /// Runs the standard checks in a fixed order and gathers their logs: list items, empty keys,
    /// missing X, new stations, duplicated station names, sample names, sample analyses, and
    /// duplicates against the database. Cancellation between steps throws without clearing state,
    /// unlike the in-loop checks that go through CancelImportValidation.
    /// </summary>
    public List<ValidationLog> ValidateMappedData(IStationDisambiguator unambiguousStation)
    {
      List<ValidationLog> validationLogs = new List<ValidationLog>();

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      int errorNumber = 0;

      Stopwatch sw = new Stopwatch();
      // The stopwatch is started and stopped without a reset, so each logged time is the running
      // total up to and including that step.
      sw.Start();

      // The list check runs first because ValidListItems rewrites list values to the list's own
      // casing in the mapped tables before the duplicate checks group them.
      IList<ValidationLog> vlRequired = ValidateRequiredList(errorNumber + validationLogs.Count);
      if (vlRequired != null && vlRequired.Count > 0)
      {
        validationLogs.AddRange(vlRequired);
      }

      sw.Stop();
      LogVerbose("ValidateRequiredList time =>", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      IList<ValidationLog> vlPK = ValidateEmptyPrimaryKeys(errorNumber + validationLogs.Count);
      if (vlPK != null && vlPK.Count > 0)
      {
        validationLogs.AddRange(vlPK);
      }
      sw.Stop();
      LogVerbose("ValidateEmptyPrimaryKeys time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      ValidationLog xyEmptyValidationLog = ValidateEmptyXYCoordinate(errorNumber + validationLogs.Count);
      if (xyEmptyValidationLog != null)
      {
        validationLogs.Add(xyEmptyValidationLog);
      }
      sw.Stop();
      LogVerbose("ValidateEmptyXYCoordinate time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      // Depends on the two station name lists filled by CreateMappedTables, so it reports nothing
      // if that has not run.
      ValidationLog newStationValidationLog = ValidateStationsToBeIncluded(errorNumber + validationLogs.Count, unambiguousStation);
      if (newStationValidationLog != null)
      {
        validationLogs.Add(newStationValidationLog);
      }
      sw.Stop();
      LogVerbose("ValidateStationsToBeIncluded time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      ValidationLog stationNameDuplicationSource = ValidateSourceDuplicateStationNameForStationTable(errorNumber + validationLogs.Count);
      if (stationNameDuplicationSource != null)
      {
        validationLogs.Add(stationNameDuplicationSource);
      }
      sw.Stop();
      LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      ValidationLog sampleNameDuplicationSource = ValidateSourceDuplicateSampleName(errorNumber + validationLogs.Count);
      if (sampleNameDuplicationSource != null)
      {
        validationLogs.Add(sampleNameDuplicationSource);
      }
      sw.Stop();
      LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      ValidationLog sampleAnalysisDuplicationSource = ValidateSourceDuplicateSampleAnalysis(errorNumber + validationLogs.Count);
      if (sampleAnalysisDuplicationSource != null)
      {
        validationLogs.Add(sampleAnalysisDuplicationSource);
      }
      sw.Stop();
      LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", sw.Elapsed);

      if (this.CancelValidation)
      {
        throw new OperationCanceledException();
      }

      sw.Start();
      IList<ValidationLog> vlDuplicate = ValidateSourceHasDuplicateRecords();
      if (vlDuplicate != null && vlDuplicate.Count > 0)
      {
        validationLogs.AddRange(vlDuplicate);
      }
      sw.Stop();
      LogVerbose("ValidateSourceHasDuplicateRecords time => ", sw.Elapsed);

      return validationLogs;
    }

    #region IDataMappingSampleAnalysis Members

    /// <summary>
    /// A name counts as mapped unless it is blank or exactly equals Resources.None, the placeholder
    /// from GetSourceColumnNames.
    /// </summary>
    public bool IsFieldMapped(string sourceFieldName)
    {
      return (!string.IsNullOrWhiteSpace(sourceFieldName) && !sourceFieldName.Equals(Resources.None));
    }

    /// <summary>
    /// Reports an error only when the mapping table has a Value row with a blank source. An
    /// unmapped sample analysis table, or no Value row at all, yields null.
    /// </summary>
    public ValidationLog ValidateSampleImportValueMappedMapping()
    {
      if (!this._importer.IsSampleAnalysisTableMapped)
      {
        return null;
      }

      if (!this.MappingTables.ContainsKey(KnownTables.SampleAnalysis.Alias))
      {
        return null;
      }

      foreach (DataRow dr in this.MappingTables[KnownTables.SampleAnalysis.Alias].Rows)
      {
        if ((dr["colDestination"] as string).Equals(KnownFields.SampleAnalysis.Value.Alias, StringComparison.CurrentCultureIgnoreCase))
        {
          if (string.IsNullOrWhiteSpace(dr["colSource"] as string))
          {
            return new ValidationLog(ValidationResultType.Error, Resources.AnalysisValueNotMapped, Resources.PleaseMapAnalysisValue);
          }
          else
          {
            return null;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// The unit column is required as soon as sample analyses are mapped, because conversion and
    /// the colParameterUnit column depend on it.
    /// </summary>
    public ValidationLog ValidateSampleImportParameterUnitSourceColumnNameMapping()
    {
      if (this._importer.IsSampleAnalysisTableMapped)
      {
        if (string.IsNullOrWhiteSpace(this.SourceParameterUnitColumnName))
        {
          return new ValidationLog(ValidationResultType.Error, Resources.UnitNotMapped, Resources.SourceParameterUnitNotMapped);
        }
      }
      return null;
    }

    /// <summary>
    /// Lists every mapped numeric destination that has a template unit but no source unit, and
    /// returns one error log holding them all, or null when none are found.
    /// </summary>
    public ValidationLog ValidateFieldAndUnitsAreMapped(int errorNumber, CoordinateType projectCoordinateType)
    {
      DataTable unitMissingFieldMappedTable = this.CreateRequiredFieldErrorsTable();

      foreach (KeyValuePair<string, DataTable> mappingTableKVP in this.m_mappingTables)
      {
        string tableAlias = mappingTableKVP.Key;
        Table tableTemplate = this.m_template.GetTableByAlias(tableAlias);
        bool isStationTable = tableTemplate.IsStationTable();
        DataTable dtMapping = mappingTableKVP.Value;

        foreach (DataRow row in dtMapping.Rows)
        {
          string sourceColumnName = row["colSource"] as string;
          if (this.IsFieldMapped(sourceColumnName))
          {
            // for each field, test that if there is a unit loaded on template, there is also a source unit
            Field field = tableTemplate.GetFieldByAlias(row["colDestination"].ToString());
            // UnitId values of zero or below mean no unit, matching the no-unit exit in
            // ConvertValue, so only fields with a real unit need a source unit.
            if (field.DataType.IsNumeric() && field.UnitId > 0)
            {
              string sourceUnitColumnName = row["colSourceUnit"] as string;
              if (!this.IsFieldMapped(sourceUnitColumnName))
              {
                // Station-table X and Y may lack a source unit unless the project coordinates are
                // NonEarth. For example, an unmapped unit on station X is reported only in a
                // NonEarth project.
                if (!isStationTable || !field.IsStationXorY() || projectCoordinateType == CoordinateType.NonEarth)
                {
                  DataRow missingUnitRow = unitMissingFieldMappedTable.NewRow();
                  missingUnitRow["tableName"] = tableAlias;
                  missingUnitRow["RequiredFieldNotMapped"] = field.Alias;

                  unitMissingFieldMappedTable.Rows.Add(missingUnitRow);
                }
              }
            }
          }
        }
      }

      // if there are numeric destinations in the WH DB that do not have a unit mapped then report an error
      if (unitMissingFieldMappedTable.Rows.Count > 0)
      {
        const ValidationResultType vrt = ValidationResultType.Error;
        string problemDescription = Resources.UnitNotMapped;
        string title = Resources.UnitNotMapped;

        return new ValidationLog(vrt, title, problemDescription, unitMissingFieldMappedTable);
      }

      return null;
    }

    /// <summary>
    /// This method will validate the mapped data to be imported.
    ///  Any required fields need columns assigned to them. This is a yes or no situation.
    ///  All required fields must have a source mapped to them otherwise the resulting SQL will fail.
    /// </summary>
    /// <param name="errorNumber"></param>
    /// <returns></returns>
    public ValidationLog ValidateRequiredFieldAreMapped(int errorNumber)
    {
      // 1) build up the error message row descriptions and then we can determine if there were any messages overall
      DataTable missingRequiredFieldMappedTable = this.CreateRequiredFieldErrorsTable();

      // 2) check every mapping table for required destinations without a source
      foreach (KeyValuePair<string, DataTable> mappingTableKVP in this.m_mappingTables)
      {
        var tableNameAlias = mappingTableKVP.Key;
        GALMETRA.DataManagement.Data.Table tableTemplate = this.m_template.GetTableByAlias(tableNameAlias);
        DataTable dtMapping = mappingTableKVP.Value;

        foreach (DataRow row in dtMapping.Rows)
        {
          string sourceColumnName = row["colSource"] as string;
          Field field = tableTemplate.GetFieldByAlias(row["colDestination"].ToString());
          // A destination is reported when the template has no field for it, or when the field is
          // non-nullable, has no default value and has no source. A required field with a default
          // such as 0 is therefore not reported.
          if (field == null || (!field.Nullable && string.IsNullOrEmpty(field.DefaultValue) && !this.IsFieldMapped(sourceColumnName)))
          {
            DataRow drError = missingRequiredFieldMappedTable.NewRow();
            drError["tableName"] = tableNameAlias;
            drError["RequiredFieldNotMapped"] = field != null ? field.Alias : row["colDestination"].ToString();

            missingRequiredFieldMappedTable.Rows.Add(drError);
          }
        }
      }

      // 3) do we need any new validation item?
      if (missingRequiredFieldMappedTable.Rows.Count > 0)
      {
        ValidationResultType vrt = ValidationResultType.Error;
        string problemDescription = Resources.RequiredNotMapped;
        string title = Resources.FailedDBConstraint;

        return new ValidationLog(vrt, title, problemDescription, missingRequiredFieldMappedTable);
      }

      return null;
    }

    /// <summary>
    /// This method checks that the source data has no empty values where none are allowed and that numerics, dates and booleans can be parsed.
    /// Rows that don't conform are marked with errors.
    /// </summary>
    /// <param name="errorNumber"></param>
    /// <returns></returns>
    public ValidationLog ValidateMappedTypesMismatch(int errorNumber)
    {
      bool hasErrors = false;
      foreach (KeyValuePair<string, DataTable> mappingTableKVP in this.m_mappingTables)
      {
        string tableAlias = mappingTableKVP.Key;
        DataTable dtMapping = mappingTableKVP.Value;
        GALMETRA.DataManagement.Data.Table tableTemplate = this.m_template.GetTableByAlias(tableAlias);
        foreach (DataRow row in dtMapping.Rows)
        {
          //construct the unitOrFormat from the colSourceUnit string, this indicates if a conversion is needed, and if trying to convert date or time, it's the
          // input format to be used
          string unitOrFormat = row["colSourceUnit"]?.ToString();

          string sourceColumnName = row["colSource"] as string;
          if (this.IsFieldMapped(sourceColumnName))
          {
            string destinationColumnName = row["colDestination"] as string;
            Field field = tableTemplate.GetFieldByAlias(destinationColumnName);
            DataType dataType = field.DataType;
            // Text destinations and foreign keys forced to text are not type-checked, since any
            // value fits them.
            if (dataType != DataType.Str && !ForceMappingToBeString(field))
            {
              // if the source column is missing, the source column name itself is tested
              bool correctSourceColumn = !SourceTable.Columns.Contains(sourceColumnName);
              foreach (DataRow sourceRow in SourceTable.Rows)
              {
                string dataSource = sourceColumnName;
                if (!correctSourceColumn)
                {
                  dataSource = sourceRow[sourceColumnName].ToString();
                }

                // Null Check
                if (string.IsNullOrWhiteSpace(dataSource) && (field.Nullable || field.Identity))
                {
                  // empty values are allowed here
                }
                else if (dataSource == null || string.IsNullOrWhiteSpace(dataSource) && !field.Nullable && string.IsNullOrEmpty(field.DefaultValue))
                {
                  sourceRow.SetColumnError(sourceColumnName, string.Format(Resources.EmptyValuesNotAllowed, destinationColumnName));
                  hasErrors = true;
                }
                else if (dataType.IsNumeric() == true)
                {
                  double d = 0;
                  // Numbers are parsed with NumberStyles.Any under the source table's locale, so
                  // under a German locale 1,5 is read as 1.5. Currency symbols and group
                  // separators are accepted as well.
                  bool success = double.TryParse(dataSource, NumberStyles.Any, SourceTable.Locale, out d);
                  if (success == false)
                  {
                    sourceRow.SetColumnError(sourceColumnName, string.Format(Resources.ValueIsNotValidNumber, dataSource));
                    hasErrors = true;
                  }
                }
                else if (dataType.IsDateAndOrTime() == true)
                {
                  DateTime result;
                  bool failedParsing;
                  // With a format in colSourceUnit, the trimmed value is tried against that exact
                  // format first and then by general invariant parsing. Without a format, only the
                  // general parse is used.
                  if (!string.IsNullOrWhiteSpace(unitOrFormat))
                  {
                    failedParsing = !DateTime.TryParseExact(dataSource.Trim(), unitOrFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) &&
                                    !DateTime.TryParse(dataSource, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
                  }
                  else
                  {
                    failedParsing = !DateTime.TryParse(dataSource, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
                  }

                  if (failedParsing)
                  {
                    sourceRow.SetColumnError(sourceColumnName, string.Format(Resources.ValueIsNotValidDateTime, dataSource));
                    hasErrors = true;
                  }
                }
                else
                {
                  // Boolean.TryParse accepts only true or false in any casing, so values such as 1
                  // or yes are marked invalid.
                  if (dataType == DataType.Logical)
                  {
                    bool result = false;
                    bool failedParsing = !Boolean.TryParse(dataSource, out result);
                    if (failedParsing)
                    {
                      sourceRow.SetColumnError(sourceColumnName, string.Format(Resources.ValueIsNotValidBoolean, dataSource));
                      hasErrors = true;
                    }
                  }
                }
              }
            }
          }
        }
      }

      if (hasErrors)
      {
        // The errors stay on the SourceTable rows themselves, so RemoveSourceTableRowsWithErrors
        // can later delete exactly these rows. The fall-out table is a copy used for the log.
        DataRow[] dataRows = SourceTable.GetErrors();

        if (dataRows.Length > 0)
        {
          DataTable fallOutTable = SourceTable.Clone();

          foreach (DataRow row in dataRows)
          {
            fallOutTable.ImportRow(row);
          }

          fallOutTable.AcceptChanges();

          String body = Resources.TypeMismatch;

          return new ValidationLog(ValidationResultType.Warning, Resources.TypeIncompatibility, body,
            ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors, fallOutTable);
        }
        else
          return null;
      }
      // by default kick back out NO message and no fallouttable
      return null;
    }

    /// <summary>
    /// Checks one list field in its mapped table, matching values against the list
    /// case-insensitively. Values that differ only in case are rewritten to the list's spelling.
    /// Each invalid value is collected once, so with the list Clay and Sand, the values clay, Silt
    /// and SILT give Clay in place and one invalid item, Silt.
    /// </summary>
    private bool ValidListItems(GALMETRA.DataManagement.Data.Field field, out System.Data.DataTable invalidItems)
    {
      invalidItems = new System.Data.DataTable();
      invalidItems.Columns.Add(GALMETRA.DataManagement.Core.Properties.Resources.InvalidItemsColumnName, typeof(string));

      DataTable dt = this.MappedTables[field.Table.Alias];

      // get all the list values
      List<string> listValues = GALMETRA.DataManagement.Core.Services.BaseServices.Lists.GetListValues(field.ListId, true);
      List<string> itemsAdded = new List<string>();
      // test that each value is in the list
      // add items that are not in the list to invalidItems datatable
      // return the status of this list
      foreach (DataRow row in dt.Rows)
      {
        // Only string cells are checked. Blank cells, and values in columns that are not strings,
        // are skipped.
        if (!string.IsNullOrWhiteSpace(row[field.Alias] as string))
        {
          string sourceItem = row[field.Alias].ToString();
          string foundListItem = listValues.Find(oo => oo.Equals(sourceItem, StringComparison.OrdinalIgnoreCase));
          if (string.IsNullOrEmpty(foundListItem))
          {
            // problem item
            if (!itemsAdded.Contains(sourceItem, StringComparer.OrdinalIgnoreCase))
            {
              DataRow newInvalidItem = invalidItems.NewRow();
              newInvalidItem[GALMETRA.DataManagement.Core.Properties.Resources.InvalidItemsColumnName] = sourceItem;
              invalidItems.Rows.Add(newInvalidItem);
              itemsAdded.Add(sourceItem);
            }
          }
          else if (!foundListItem.Equals(sourceItem, StringComparison.Ordinal))
          {
            // the value we found in the list doesn't have the same case, so we must put it there
            row[field.Alias] = foundListItem;
          }
        }
      }

      dt.AcceptChanges();
      // True when every non-blank value matched a list item.
      return invalidItems.Rows.Count <= 0;
    }

    /// <summary>
    /// Runs ValidListItems for every mapped column backed by a user list. It adds one warning per
    /// field with invalid items and stores the Field in Tag so RemoveRecordsWithInvalidListItems
    /// can act on it. Returns null rather than an empty list when nothing is wrong.
    /// </summary>
    public IList<ValidationLog> ValidateRequiredList(int errorNumber)
    {
      List<ValidationLog> lstValidationLogs = new List<ValidationLog>();

      foreach (string tableAlias in this.MappedTables.Keys)
      {
        GALMETRA.DataManagement.Data.Table table = this.m_template.GetTableByAlias(tableAlias);
        foreach (GALMETRA.DataManagement.Data.Field field in table.Fields)
        {
          // Allow mapping to user defined lists
          if (field.ListId.HasValue && field.ListStyle == ListStyle.UseList && this.MappedTables[tableAlias].Columns.Contains(field.Alias))
          {
            if (this.CancelValidation)
            {
              this.CancelImportValidation();
            }

            DataTable tableWithInvalidItems;
            if (!this.ValidListItems(field, out tableWithInvalidItems))
            {
              var vrt = ValidationResultType.Warning;

              ValidationLog vl = new ValidationLog(vrt, string.Format(GALMETRA.DataManagement.Core.Properties.Resources.FieldHasInvalidListItems, field.Alias), GALMETRA.DataManagement.Core.Properties.Resources.SourceHasInvalidItems,
                         GALMETRA.DataManagement.ImportChemicalData.ValidationLogActionRequiredType.ListItem_AppendOrReject, tableWithInvalidItems);
              vl.Tag = field;

              lstValidationLogs.Add(vl);
            }
          }
        }
      }

      return lstValidationLogs.Count > 0 ? lstValidationLogs : null;
    }

    /// <summary>
    /// Reports every row of each group sharing a station name, or a station id in id mode, within
    /// the mapped station table. Values are compared by object equality, so kni and KNI fall in
    /// different groups. Both modes need the Name column to be mapped.
    /// </summary>
    public ValidationLog ValidateSourceDuplicateStationNameForStationTable(int errorNumber)
    {
      Table tableStation = this.m_template.GetTableByName("station");
      if (!this.MappedTables.Keys.Contains(tableStation.Alias))
      {
        //need this table to validate this
        return null;
      }

      DataTable tableMapped = m_mappedTables[tableStation.Alias];
      DataTable dataTableDuplicates = tableMapped.Clone();

      Field fieldStationName = tableStation.GetFieldByName("Name");
      Field fieldStationId = tableStation.GetFieldByName("ID");

      if (tableMapped.Columns.Contains(fieldStationName.Alias))
      {
        //get duplicated records
        IEnumerable<IGrouping<object, DataRow>> duplicates = null;
        if (this.m_mapStationsById)
        {
          duplicates = tableMapped
                   .AsEnumerable()
                   .GroupBy(row => row[fieldStationId.Alias])
                   .Where(gr => gr.Count() > 1);
        }
        else
        {
          duplicates = tableMapped
                   .AsEnumerable()
                   .GroupBy(row => row[fieldStationName.Alias])
                   .Where(gr => gr.Count() > 1);
        }

        // insert duplicated records in dataTableDuplicates
        if (duplicates.Any())
        {
          //window of opportunity for cancel validation of a potentially very long operation
          foreach (IGrouping<object, DataRow> gDataRow in duplicates)
          {
            foreach (DataRow dr in gDataRow)
            {
              // take some control as to when this can be stopped if its taking too long to run.
              if (this.CancelValidation)
              {
                this.CancelImportValidation();
              }

              // Every member of a group is copied, the first included.
              // RemoveDuplicatedStationsFromStationDataTable later keeps one row per name.
              dataTableDuplicates.ImportRow(dr);
            }
          }

          dataTableDuplicates.AcceptChanges();
        }
      }

      // StationNameDuplication
      if (dataTableDuplicates.Rows.Count > 0)
      {
        ValidationResultType vrt = ValidationResultType.Information;
        string problemDescription = Resources.DuplicateNameRemoved;
        ValidationLogActionRequiredType atrt = ValidationLogActionRequiredType.StationNameDuplication_Remove;
        string title = Resources.DuplicateStationName;

        return new ValidationLog(vrt, title, problemDescription,
          atrt, dataTableDuplicates);
      }
      else
        return null;
    }

    /// <summary>
    /// Groups analysis rows by the pair of sample and parameter values, using anonymous-type
    /// equality. For example the rows S1 Ca, S1 Ca and S1 Mg report the two S1 Ca rows for user
    /// confirmation.
    /// </summary>
    public ValidationLog ValidateSourceDuplicateSampleAnalysis(int errorNumber)
    {
      if (!this.MappedTables.Keys.Contains(KnownTables.SampleAnalysis.Alias))
      {
        //need this table to validate this
        return null;
      }

      DataTable analysisTableMapped = m_mappedTables[KnownTables.SampleAnalysis.Alias];
      DataTable dataTableSampleAnalysisDuplicates = analysisTableMapped.Clone();

      string parameterColumnName = KnownFields.SampleAnalysis.ParameterId.Alias;
      string sampleColumnName = KnownFields.SampleAnalysis.SampleId.Alias;

      if (analysisTableMapped.Columns.Contains(sampleColumnName) && analysisTableMapped.Columns.Contains(parameterColumnName))
      {
        //get duplicated records grouped by sample and parameter
        IEnumerable<IGrouping<object, DataRow>> duplicates = null;
        duplicates = analysisTableMapped
                   .AsEnumerable()
                   .GroupBy(
                    row => new
                    {
                      sampleColumn = row[sampleColumnName],
                      parameterColumn = row[parameterColumnName],
                    }

                   )
                   .Where(gr => gr.Count() > 1);

        // insert duplicated records in dataTableSampleAnalysisDuplicates
        if (duplicates.Any())
        {
          //window of opportunity for cancel validation of a potentially very long operation
          foreach (IGrouping<object, DataRow> gDataRow in duplicates)
          {
            foreach (DataRow dr in gDataRow)
            {
              // take some control as to when this can be stopped if its taking too long to run.
              if (this.CancelValidation)
              {
                this.CancelImportValidation();
              }

              dataTableSampleAnalysisDuplicates.ImportRow(dr);
            }
          }

          dataTableSampleAnalysisDuplicates.AcceptChanges();
        }
      }

      if (dataTableSampleAnalysisDuplicates.Rows.Count > 0)
      {
        string problemDescription = string.Format(Resources.DuplicateSampleAnalysisInSource,
          GALMETRA.DataManagement.Core.Product.CurrentProduct.ProductName);

        return new ValidationLog(ValidationResultType.Warning, Resources.DuplicateSampleAnalysis, problemDescription, ValidationLogActionRequiredType.UserConfirmationRequired,
          dataTableSampleAnalysisDuplicates);
      }
      else
        return null;
    }

    /// <summary>
    /// Reports every row of each group that shares a sample name. When CreateMappedTables kept one
    /// row per sample name, no group can form here.
    /// </summary>
    public ValidationLog ValidateSourceDuplicateSampleName(int errorNumber)
    {
      if (!this.MappedTables.Keys.Contains(KnownTables.Sample.Alias))
      {
        //need this table to validate this
        return null;
      }

      DataTable tableMapped = m_mappedTables[KnownTables.Sample.Alias];
      DataTable dataTableSampleDuplicates = tableMapped.Clone();

      string sampleColumnName = KnownFields.Sample.Name.Alias;

      if (tableMapped.Columns.Contains(sampleColumnName))
      {
        //get duplicated records
        IEnumerable<IGrouping<object, DataRow>> duplicates = null;
        duplicates = tableMapped
                   .AsEnumerable()
                   .GroupBy(row => row[sampleColumnName])
                   .Where(gr => gr.Count() > 1);

        // insert duplicated records in dataTableSampleDuplicates
        if (duplicates.Any())
        {
          //window of opportunity for cancel validation of a potentially very long operation
          foreach (IGrouping<object, DataRow> gDataRow in duplicates)
          {
            foreach (DataRow dr in gDataRow)
            {
              // take some control as to when this can be stopped if its taking too long to run.
              if (this.CancelValidation)
              {
                this.CancelImportValidation();
              }

              dataTableSampleDuplicates.ImportRow(dr);
            }
          }

          dataTableSampleDuplicates.AcceptChanges();
        }
      }

      if (dataTableSampleDuplicates.Rows.Count > 0)
      {
        ValidationResultType vrt = ValidationResultType.Warning;
        string problemDescription = Resources.DuplicateSampleNameInSource;
        ValidationLogActionRequiredType atrt = ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject;
        string title = Resources.DuplicateSampleNames;

        return new ValidationLog(vrt, title, problemDescription,
          atrt, dataTableSampleDuplicates);
      }
      else
        return null;
    }

    /// <summary>
    /// Runs only when the importer asks for coordinate verification. Station rows that have X are
    /// checked against geographic limits, and rows with blank X are left to
    /// ValidateEmptyXYCoordinate. For example X 200 or Y 95 is flagged, as is X with no Y.
    /// </summary>
    public ValidationLog ValidateXYCoordinates(int errorNumber)
    {
      if (!this._importer.CoordinateVerificationNeeded)
      {
        return null;
      }

      Table tableStation = this.m_template.GetTableByName("station");

      if (!this.MappedTables.Keys.Contains(tableStation.Alias))
      {
        //need this table to validate this
        return null;
      }

      DataTable tableMapped = m_mappedTables[tableStation.Alias];

      string stationXColumnName = tableStation.GetFieldByName("X").Alias;
      string stationYColumnName = tableStation.GetFieldByName("Y").Alias;

      if (!tableMapped.Columns.Contains(stationXColumnName) || !tableMapped.Columns.Contains(stationYColumnName))
      {
        return null;
      }

      DataTable dataTableXYCoordDuplicates = tableMapped.Clone();

      foreach (DataRow row in tableMapped.Rows)
      {
        // Only rows that have X are checked. A row with X but no Y is flagged.
        if (row[stationXColumnName] != null && !string.IsNullOrWhiteSpace(row[stationXColumnName].ToString()))
        {
          if (row[stationYColumnName] == null || string.IsNullOrWhiteSpace(row[stationYColumnName].ToString()))
          {
            dataTableXYCoordDuplicates.ImportRow(row);
            // The row error is set on the mapped station row itself, and the log's Tag carries the
            // table alias, so RemoveMappedTableRowsWithErrors can delete these rows.
            row.RowError = Resources.RowContainsError;
            continue;
          }
          // geographic coordinates must be within +-180 (X) and +-90 (Y)
          double yc = System.Convert.ToDouble(row[stationYColumnName]);
          double xc = System.Convert.ToDouble(row[stationXColumnName]);

          if (xc > 180 || xc < -180)
          {
            dataTableXYCoordDuplicates.ImportRow(row);
            row.RowError = Resources.RowContainsError;
          }
          else if (yc > 90 || yc < -90)
          {
            dataTableXYCoordDuplicates.ImportRow(row);
            row.RowError = Resources.RowContainsError;
          }
        }
      }
      dataTableXYCoordDuplicates.AcceptChanges();

      tableMapped.AcceptChanges();
      // invalid coordinates in the Station Table
      if (dataTableXYCoordDuplicates.Rows.Count > 0)
      {
        ValidationResultType vrt = ValidationResultType.Warning;
        string problemDescription = Resources.StationsWithInvalidCoordinates;
        ValidationLogActionRequiredType atrt = ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors;
        string title = Resources.InvalidCoordinates;
        string tableName = tableStation.Alias;

        return new ValidationLog(vrt, title, problemDescription,
          atrt, dataTableXYCoordDuplicates)
        { Tag = tableName };
      }
      else
        return null;
    }

    /// <summary>
    /// Only X is checked: any station row whose X is blank is listed in an informational log that
    /// needs no user action. The mapped rows are not marked.
    /// </summary>
    public ValidationLog ValidateEmptyXYCoordinate(int errorNumber)
    {
      Table tableStation = this.m_template.GetTableByName("station");
      if (!this.MappedTables.Keys.Contains(tableStation.Alias))
      {
        //need this table to validate this
        return null;
      }

      DataTable tableMapped = m_mappedTables[tableStation.Alias];
      string stationXColumnName = tableStation.GetFieldByName("X").Alias;
      string stationYColumnName = tableStation.GetFieldByName("Y").Alias;

      if (!tableMapped.Columns.Contains(stationXColumnName) || !tableMapped.Columns.Contains(stationYColumnName))
      {
        return null;
      }

      DataTable dataTableXYCoordDuplicates = tableMapped.Clone();

      foreach (DataRow row in tableMapped.Rows)
      {
        if (row[stationXColumnName] == null || string.IsNullOrWhiteSpace(row[stationXColumnName].ToString()))
        {
          dataTableXYCoordDuplicates.ImportRow(row);
        }
      }
      dataTableXYCoordDuplicates.AcceptChanges();

      // missing coordinates in the Station Table
      if (dataTableXYCoordDuplicates.Rows.Count > 0)
      {
        ValidationResultType vrt = ValidationResultType.Information;
        string problemDescription = Resources.StationsWithoutCoordintatesInSourceFile;
        ValidationLogActionRequiredType atrt = ValidationLogActionRequiredType.NoUserActionNeeded;
        string title = Resources.CoordinatesMissing;

        return new ValidationLog(vrt, title, problemDescription, atrt, dataTableXYCoordDuplicates);
      }
      else
        return null;
    }

    /// <summary>
    /// Adds one warning per mapped table that has rows with empty keys, with the alias in Tag for
    /// RemoveMappedTableRowsWithErrors. An empty list, never null, means no problems.
    /// </summary>
    public IList<ValidationLog> ValidateEmptyPrimaryKeys(int errorNumber)
    {
      List<ValidationLog> lstValidationLogs = new List<ValidationLog>();

      foreach (string tableAlias in this.MappedTables.Keys)
      {
        Table table = this.m_template.GetTableByAlias(tableAlias);
        if (this.FindRecordsWithEmptyPKInSource(table))
        {
          DataRow[] dataRows = MappedTables[tableAlias].GetErrors();
          if (dataRows.Length > 0)
          {
            DataTable tableWitErrors = MappedTables[tableAlias].Clone();

            foreach (DataRow row in dataRows)
            {
              tableWitErrors.ImportRow(row);
            }

            tableWitErrors.AcceptChanges();

            string bodyMessageOrProblemDescription = Resources.FieldsMappedToPKFieldsMustContainData;

            ValidationLog vl = new ValidationLog(ValidationResultType.Warning, Resources.SourceContainRowsWithEmptyPrimaryKey, bodyMessageOrProblemDescription,
             ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors, tableWitErrors);
            vl.Tag = table.Alias;

            lstValidationLogs.Add(vl);
          }
        }
      }

      return lstValidationLogs;
    }

    public ValidationLog ValidateSourceUnitMatches(int errorNumber)
    {
      return null;
    }
    #endregion IDataMappingSampleAnalysis Members

    /// <summary>
    /// Lists station names used by related tables that neither arrive in the station table nor
    /// already exist, so they will be added. In name mode existence is looked up by name through
    /// the importer. In id mode the value must parse as an int and match a station id.
    /// </summary>
    public ValidationLog ValidateStationsToBeIncluded(int errorNumber, IStationDisambiguator unambiguousStation)
    {
      if (m_stationNamesInStationRelatedTables.Count == 0)
      {
        return null;
      }

      DataTable sourceStationTable = new DataTable();
      sourceStationTable.Columns.Add("Station Name", typeof(string));
      foreach (string s in m_stationNamesInStationRelatedTables)
      {
        int stationIdValue = -1;
        if (!m_mapStationsById)
        {
          if (m_stationNamesToBeAdded.Contains(s))
          {
            continue;
          }
          else if (_importer.GetStationIdOptimized(s, unambiguousStation) != null)
          {
            continue;
          }
        }
        else if (m_mapStationsById)
        {
          if (m_stationNamesToBeAdded.Contains(s) ||
            (int.TryParse(s, out stationIdValue) &&
            BaseServices.Stations.GetStationById(Convert.ToInt32(s), true) != null))
          {
            continue;
          }
        }

        {
          DataRow dr = sourceStationTable.NewRow();
          if (m_mapStationsById)
          {
            // In id mode the listed entry is the value prefixed with Station, so id 17 is shown as
            // Station17.
            dr[0] = "Station" + s;
          }
          else
          {
            dr[0] = s;
          }

          sourceStationTable.Rows.Add(dr);
        }
      }

      sourceStationTable.AcceptChanges();

      if (sourceStationTable.Rows.Count > 0)
      {
        string problemDescription = Resources.MissingStationFound;

        return new ValidationLog(ValidationResultType.Information, Resources.StationsWillBeAdded, problemDescription,
          ValidationLogActionRequiredType.NoUserActionNeeded, sourceStationTable);
      }
      else
        return null;
    }

    /// <summary>
    /// True only when the table has a mapping table, its primary key is an identity field, and the
    /// mapping row of the first key field has a non-blank source.
    /// </summary>
    public bool IsIdentityPKMapped(Table table)
    {
      if (!MappingTables.ContainsKey(table.Alias))
      {
        return false;
      }

      if (!table.PKIsIdentityField() || !table.HasPrimaryKey)
      {
        return false;
      }

      string fieldAlias = table.PrimaryKeyFields[0].Alias;

      foreach (DataRow row in MappingTables[table.Alias].Rows)
      {
        if ((row["colDestination"] as string).Equals(fieldAlias, StringComparison.InvariantCultureIgnoreCase))
        {
          if (string.IsNullOrWhiteSpace(row["colSource"] as string))
          {
            return false;
          }
          else
          {
            return true;
          }
        }
      }
      return false;
    }

    public IList<ValidationLog> ValidateSourceHasDuplicateRecords(string tableAlias)
    {
      List<ValidationLog> lstValidationLogs = new List<ValidationLog>();

      Table table = this.m_template.GetTableByAlias(tableAlias);

      // Tables whose key comes from an unmapped identity, and tables with no key, are skipped. The
      // sample and station tables are still checked, because their duplicates are detected by name.
      if ((table.PKIsIdentityField() && !this.IsIdentityPKMapped(table)) || !table.HasPrimaryKey)
      {
        if (!table.IsSampleTable() && !table.IsStationTable())
        {
          return lstValidationLogs;
        }
      }

      DataTable dataTableWithDuplicationFlag = new DataTable();
      bool duplicationDetected = false;
      try
      {
        // The out parameter is written before any database check in FindDuplicateNames, so even
        // the caught case below carries the mapped table with its flag column.
        duplicationDetected = this.FindDuplicateNames(table, out dataTableWithDuplicationFlag);
      }
      catch (DuplicateDataCheckException)
      {
        ValidationLog vl = new ValidationLog(ValidationResultType.Warning,
            Resources.ImportDuplicationFailure,
            Resources.ImportDuplicationFailureDescription,
            ValidationLogActionRequiredType.UserConfirmationRequired,
            dataTableWithDuplicationFlag);
        vl.Tag = table;                // the table in question that caused the error so this can be stored and re-emitted as negotiated
        vl.Tag2 = dataTableWithDuplicationFlag;

        lstValidationLogs.Add(vl);
        return lstValidationLogs;
      }

      // Rows flagged true are copied into the log for display. Tag2 keeps the whole flagged table,
      // which RemoveSourceDuplicates takes back when the user rejects the duplicates.
      if (duplicationDetected)
      {
        // we just want to know where all the duplication records are.
        DataRow[] dataRows = dataTableWithDuplicationFlag.Select("zalnevex_internal_duplicated = true");
        if (dataRows.Length > 0)
        {
          DataTable tableDuplicates = dataRows.CopyToDataTable();
          string problemDescription = Resources.SourceContainDuplicationsDescritpion;

          ValidationLog vl = new ValidationLog(ValidationResultType.Warning, string.Format(Resources.SourceContainDuplicationsIssue, table.Alias), problemDescription,
          ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject, tableDuplicates);
          vl.Tag = table; // the table in question that caused the error so this can be stored and re-emitted as negotiated
          vl.Tag2 = dataTableWithDuplicationFlag;

          lstValidationLogs.Add(vl);
        }
      }

      return lstValidationLogs;
    }

    /// <summary>
    /// Runs the single-table check over every mapped table alias and merges the logs, one list per
    /// table.
    /// </summary>
    public IList<ValidationLog> ValidateSourceHasDuplicateRecords()
    {
      List<ValidationLog> lstValidationLogs = new List<ValidationLog>();

      foreach (string tableAlias in this.MappedTables.Keys)
      {
        lstValidationLogs.AddRange(ValidateSourceHasDuplicateRecords(tableAlias));
      }

      return lstValidationLogs;
    }

    /// <summary>
    /// For each name in the given rows, deletes all but the first mapped station row with exactly
    /// that name. The duplicates log lists every member of a group, so a name is met several times,
    /// but after the first pass only one row remains and later passes delete nothing. For example
    /// three W1 rows become one.
    /// </summary>
    public void RemoveDuplicatedStationsFromStationDataTable(DataTable stationsToRemove)
    {
      foreach (DataRow dr in stationsToRemove.Rows)
      {
        Table tableStation = this.m_template.GetTableByName("station");
        string tableAlias = tableStation.Alias;
        string fieldAlias = tableStation.GetFieldByName("Name").Alias;

        if (stationsToRemove.Columns.Contains(fieldAlias))
        {
          string stationName = dr[fieldAlias] as string;
          string colStationAlias = this.GetColStationAlias(tableStation);
          if (!string.IsNullOrEmpty(colStationAlias))
          {
            if (this.m_mappedTables.Keys.Contains(tableAlias))
            {
              DataTable tableStationMapped = m_mappedTables[tableAlias];
              List<DataRow> matchedRows = tableStationMapped.AsEnumerable().Where(r => r.Field<string>(colStationAlias) == stationName).ToList();
              int matchedRowsLength = matchedRows.Count;
              //first record is kept for duplicate values that could not be considered equal by the DBMS, (ex: kni vs KNI)
              for (int i = matchedRowsLength - 1; i > 0; i--)
              {
                matchedRows[i].Delete();
                matchedRowsLength--;
              }
              tableStationMapped.AcceptChanges();
            }
          }
        }
        else
        {
          Logger.LogMessage("RemoveDuplicatedStationsFromStationDataTable => stationsToRemove doesn't have station name column!!! how come?", LoggingLevel.Error);
          // The rows passed in must carry the station Name column. Without it the name cannot be
          // matched, so the call logs and throws.
          throw new InvalidOperationException("stationsToRemove doesn't have station name column!");
        }
      }
    }

    /// <summary>
    /// Deletes every mapped row whose list field holds one of the rejected values, compared
    /// case-insensitively. An empty rejection list changes nothing.
    /// </summary>
    public void RemoveRecordsWithInvalidListItems(GALMETRA.DataManagement.Data.Field field, List<string> rejectedItems)
    {
      if (field == null)
      {
        throw new ArgumentNullException("Field cannot be null in order to RemoveRecordsWithInvalidListItems. ");
      }

      if (rejectedItems.Count <= 0)
      {
        return;
      }

      DataTable dt = this.MappedTables[field.Table.Alias];
      for (int i = dt.Rows.Count - 1; i >= 0; i--)
      {
        DataRow row = dt.Rows[i];
        if (!string.IsNullOrWhiteSpace(row[field.Alias] as string))
        {
          if (rejectedItems.Contains(row[field.Alias].ToString(),StringComparer.OrdinalIgnoreCase))
          {
            // Delete only marks the row, and the AcceptChanges below then removes it from the
            // table.
            row.Delete();
          }
        }
      }

      dt.AcceptChanges();
    }

    /// <summary>
    /// Converts mapped analysis values from their source unit to the parameter's own unit. It needs
    /// colParameterUnit, from SourceParameterUnitColumnName, and colParameterIdPK, added by
    /// UpdateMappedTableWithParameterId, so that method must run first. Values that do not parse,
    /// or that have no unit, unit mapping, parameter id or parameter unit, are left as they are.
    /// </summary>
    public void ConvertSampleAnalysisValues(List<UnitMapping> sourceUnitMapping, out string conversionWarnings)
    {
      conversionWarnings = string.Empty;
      //nothing changes when no unit mappings provided
      if (sourceUnitMapping == null || sourceUnitMapping.Count == 0)
      {
        return;
      }

      if (!this._importer.IsSampleAnalysisTableMapped)
      {
        return;
      }

      if (!this.MappedTables.ContainsKey(KnownTables.SampleAnalysis.Alias))
      {
        return;
      }

      if (!this.MappedTables[KnownTables.SampleAnalysis.Alias].Columns.Contains("colParameterUnit"))
      {
        return;
      }

      // get the list of all Wellhealth Parameters
      var allParameters = ChemicalServices.Parameters.GetAllParameters();

      var conversionWarningBuilder = new StringBuilder();
      var convertedParameters = new List<int>();

      foreach (DataRow mappedSampleAnalysis in this.MappedTables[KnownTables.SampleAnalysis.Alias].Rows)
      {
        double sourceAnalysisValue;
        if (double.TryParse(mappedSampleAnalysis[KnownFields.SampleAnalysis.Value.Alias]?.ToString(), out sourceAnalysisValue))
        {
          // we take the source column from the colParameterUnit
          var sourceUnitName = mappedSampleAnalysis["colParameterUnit"]?.ToString();
          if (!string.IsNullOrWhiteSpace(sourceUnitName))
          {
            // The unit mapping is found by source unit name, case-insensitively, and the first
            // match is used.
            var unitMapping = sourceUnitMapping.Where(o => o.SourceUnitName.Equals(sourceUnitName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();

            if (unitMapping?.SourceMappedUnit != null)
            {
              // we get the Parameter destination, using the parameter Id to create a parameter
              if (mappedSampleAnalysis["colParameterIdPK"] == DBNull.Value)
              {
                continue;
              }
              var parameterId = Convert.ToInt32(mappedSampleAnalysis["colParameterIdPK"]);

              var wellHealthParameter = allParameters.Where(o => o.Id == parameterId).FirstOrDefault();

              if (wellHealthParameter != null && wellHealthParameter.Unit != null)
              {
                var convertedDestinationValue = ConcentrationConverter.Convert(unitMapping.SourceMappedUnit, wellHealthParameter.Unit, sourceAnalysisValue, wellHealthParameter, out var conversionWarning);
                // Each parameter contributes at most one warning line, so fifty Calcium rows that
                // each raise a warning add one line.
                if (!string.IsNullOrEmpty(conversionWarning) && !convertedParameters.Contains(wellHealthParameter.Id))
                {
                  conversionWarningBuilder.AppendLine(conversionWarning);
                  convertedParameters.Add(wellHealthParameter.Id);
                }
                // A NaN result keeps the original source value rather than writing NaN into the
                // row.
                if (double.IsNaN(convertedDestinationValue))
                  convertedDestinationValue = sourceAnalysisValue;

                mappedSampleAnalysis[KnownFields.SampleAnalysis.Value.Alias] = convertedDestinationValue;
              }
            }
          }
        }
      }

      if (conversionWarningBuilder.Length > 0)
      {
        // The header and a blank line are added only when at least one warning was collected, so
        // no warnings gives an empty string.
        conversionWarningBuilder.Insert(0, Resources.ConversionWarnings + Environment.NewLine + Environment.NewLine);
      }

      conversionWarnings = conversionWarningBuilder.ToString();

      //keep changes in the table
      this.MappedTables[KnownTables.SampleAnalysis.Alias].AcceptChanges();

      // store the unit mappings in case needed later
      m_unitMapping = sourceUnitMapping;
    }

    /// <summary>
    /// Fills colParameterIdPK with the destination parameter id matched by source chemical name,
    /// case-insensitively. For example a ParameterId cell holding Calcium, mapped to parameter 12,
    /// gets 12. Unmatched rows keep DBNull, which ConvertSampleAnalysisValues then skips.
    /// </summary>
    public void UpdateMappedTableWithParameterId(List<ChemicalParameterMapping> chemicalParameterMappings)
    {
      if (chemicalParameterMappings == null || chemicalParameterMappings.Count == 0)
      {
        return;
      }
      if (!this._importer.IsSampleAnalysisTableMapped)
      {
        return;
      }

      string tableName = KnownTables.SampleAnalysis.Alias;
      if (!this.MappedTables.ContainsKey(tableName))
      {
        return;
      }

      if (!this.MappedTables[tableName].Columns.Contains("colParameterIdPK"))
      {
        this.MappedTables[tableName].Columns.Add("colParameterIdPK", typeof(int));
      }

      foreach (DataRow row in this.MappedTables[tableName].Rows)
      {
        // set the column colParameterIdPK to the Parameter Id
        string parameterName = row[KnownFields.SampleAnalysis.ParameterId.Alias]?.ToString();
        if (!string.IsNullOrWhiteSpace(parameterName))
        {
          var parameter = chemicalParameterMappings.Where(r => r.SourceChemicalName.Equals(parameterName, StringComparison.CurrentCultureIgnoreCase))
            .Select(r => r.DestinationParameter).FirstOrDefault();
          if (parameter != null)
          {
            row["colParameterIdPK"] = parameter.Id;
          }
        }
      }

      this.m_chemicalParameterMappingTable = chemicalParameterMappings;
      this.MappedTables[tableName].AcceptChanges();
    }

    /// <summary>
    /// Deletes the rows flagged in zalnevex_internal_duplicated from the flagged table of a
    /// duplicates log, then installs that table as the mapped table for the alias. The flag column
    /// stays in the table.
    /// </summary>
    public void RemoveSourceDuplicates(Table table, DataTable sourceDataTableClone)
    {
      //sanity check
      if (!this.MappedTables.ContainsKey(table.Alias))
      {
        Logger.LogMessage(string.Format("Tried to remove data from table '{0}' but it doesn't exist in the MappedTable colection! how come?", table.Name), LoggingLevel.Warning);
        return;
      }

      if (sourceDataTableClone == null)
      {
        Logger.LogMessage(string.Format("Tried to remove data from table '{0}' but source is null ! how come?", table.Name), LoggingLevel.Warning);
        return;
      }

      if (!sourceDataTableClone.Columns.Contains("zalnevex_internal_duplicated"))
      {
        Logger.LogMessage(string.Format("Tried to remove data from table '{0}' but table doesn't contains internal_duplicated column ! how come?", table.Name), LoggingLevel.Warning);
        return;
      }

      // do the remove
      if (sourceDataTableClone.Rows.Count > 0)
      {
        // The loop runs backwards over the rows while deleting.
        for (int i = sourceDataTableClone.Rows.Count - 1; i >= 0; i--)
        {
          if (Convert.ToBoolean(sourceDataTableClone.Rows[i]["zalnevex_internal_duplicated"]))
          {
            sourceDataTableClone.Rows[i].Delete();
          }
        }

        //keep changes in the table
        sourceDataTableClone.AcceptChanges();
      }

      MappedTables[table.Alias] = sourceDataTableClone;
    }

    /// <summary>
    /// Removes mapped rows that carry a row or column error, as set by ValidateEmptyPrimaryKeys,
    /// ValidateXYCoordinates or a failed conversion.
    /// </summary>
    public void RemoveMappedTableRowsWithErrors(string tableAlias)
    {
      if (this.MappedTables.ContainsKey(tableAlias))
      {
        this.RemoveRowsWithErrors(this.MappedTables[tableAlias]);
      }
    }

    /// <summary>
    /// Removes the source rows marked by ValidateMappedTypesMismatch. CreateMappedTables must run
    /// again for the removal to reach the mapped tables.
    /// </summary>
    public void RemoveSourceTableRowsWithErrors()
    {
      this.RemoveRowsWithErrors(this.SourceTable);
    }

    #endregion IDataMapping Members

    #region Private Methods

    private void RemoveRowsWithErrors(DataTable dataTable)
    {
      if (dataTable == null)
      {
        return;
      }

      // GetErrors returns every row holding a row error or any column error. These rows are
      // removed outright rather than marked deleted.
      DataRow[] dataRows = dataTable.GetErrors();
      if (dataRows != null && dataRows.Length > 0)
      {
        foreach (DataRow row in dataRows)
        {
          dataTable.Rows.Remove(row);
        }
        dataTable.AcceptChanges();
      }
    }

    /// <summary>
    /// Formats as hours, minutes, seconds and hundredths, so 1.234 seconds is logged as
    /// 00:00:01.23.
    /// </summary>
    private static void LogVerbose(string validationText, TimeSpan ts)
    {
      // Format and display the TimeSpan value.
      string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
      ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);

      Logger.LogVerbose(validationText + elapsedTime);
    }

    /// <summary>
    /// Checks the mapped table of the given table for duplication against the database.
    /// A boolean 'zalnevex_internal_duplicated' column is added to the mapped table to flag the duplicated rows.
    /// </summary>
    /// <param name="table"></param>
    /// <param name="dataTableWithDuplicationFlag"></param>
    /// <returns></returns>
    public bool FindDuplicateNames(Table table, out DataTable dataTableWithDuplicationFlag)
    {
      dataTableWithDuplicationFlag = this.MappedTables[table.Alias];

      const string internal_DuplicationColumnName = "zalnevex_internal_duplicated";
      // The flag column is added once, defaults to false, and remains on the mapped table, where
      // the importer's checks set it for duplicated rows.
      if (!dataTableWithDuplicationFlag.Columns.Contains(internal_DuplicationColumnName))
      {
        DataColumn dc = new DataColumn(internal_DuplicationColumnName, typeof(Boolean));
        dc.DefaultValue = false;

        dataTableWithDuplicationFlag.Columns.Add(dc);
      }

      // Tables keyed by an unmapped identity, or with no key, cannot be matched by key. Such
      // tables return false unless they are sample, station or parameter tables, which are matched
      // by name instead.
      if ((table.PKIsIdentityField() == true && !IsIdentityPKMapped(table)) || !table.HasPrimaryKey)
      {
        if (!table.IsSampleTable() && !table.IsStationTable() && !table.IsParameterTable())
        {
          return false;
        }
      }

      // Check Station data against the database and see if there is duplication by name here.
      if (table.IsStationTable() && !this.MapStationIdsInsteadOfNames)
      {
        // the stations are looked up in the database via name
        return this._importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Station.Name);
      }
      // let's check the sample table for duplication on its Name as well
      else if (table.IsSampleTable())
      {
        return this._importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Sample.Name);
      }
      else if (table.IsParameterTable())
      {
        return this._importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Parameter.ShortName);
      }

      if (SkipDuplicateCheck)
      {
        Logger.LogVerbose("User has elected to skip the duplicate data check during import.");
        return false;
      }

      // cross check against the database whether this data matches existing primary key values of the table
      return this._importer.SourceDataHasExistingPK(dataTableWithDuplicationFlag, table);
    }


    /// <summary>
    /// Marks mapped rows that lack an identifying value and returns whether any were found. Station
    /// rows need a Name, sample rows a sample name, and other tables every primary key field.
    /// Tables keyed by identity, or with no key, are skipped unless they are the sample table.
    /// </summary>
    private bool FindRecordsWithEmptyPKInSource(Table table)
    {
      if (table.PKIsIdentityField() || !table.HasPrimaryKey)
      {
        if (!table.IsSampleTable())
        {
          return false;
        }
      }

      bool duplication = false;

      DataTable dataTableSource = this.MappedTables[table.Alias];
      IList<Field> pkFieldList = table.PrimaryKeyFields;

      bool isStationTable = table.IsStationTable();
      string stationNameFieldAlias = string.Empty;
      if (isStationTable)
      {
        stationNameFieldAlias = table.GetFieldByName("Name").Alias;
      }

      foreach (DataRow sourceDataRow in dataTableSource.Rows)
      {
        if (this.CancelValidation)
        {
          this.CancelImportValidation();
        }

        if (isStationTable)
        {
          if (string.IsNullOrWhiteSpace(sourceDataRow[stationNameFieldAlias].ToString()))
          {
            duplication = true;
            sourceDataRow.RowError = Resources.RowContainsError;
            sourceDataRow.SetColumnError("Name", Resources.MustProvideStationName);
          }
        }
        else if (table.IsSampleTable())
        {
          if (string.IsNullOrWhiteSpace(sourceDataRow[KnownFields.Sample.Name.Alias].ToString()))
          {
            duplication = true;
            sourceDataRow.RowError = Resources.RowContainsError;
            sourceDataRow.SetColumnError("Name", Resources.MustProvideSampleId);
          }
        }
        else
        {
          // for each primary key field, check that the row has a value
          foreach (Field av in pkFieldList)
          {
            // DBNull reads as an empty string here, so an absent key value is caught as blank.
            if (string.IsNullOrWhiteSpace(sourceDataRow[av.Alias].ToString()))
            {
              duplication = true;
              sourceDataRow.RowError = Resources.RowContainsError;
              sourceDataRow.SetColumnError(av.Alias, Resources.MustProvidePK);
            }
          }
        }
      }

      return duplication;
    }

    private bool IsRowEmpty(DataRow row)
    {
      for (int i = 0; i < row.Table.Columns.Count; i++)
      {
        if (row[i] != DBNull.Value)
        {
          return false;
        }
      }
      return true;
    }

    // This method will iterate over the the maping tables and check if the destination cols require a station even if not explicitly mapped
    // then add the station id as an unmapped column if they need it
    private void VerifyStationIdInMappedTables()
    {
      foreach (KeyValuePair<string, DataTable> mappingTableKVP in this.m_mappingTables)
      {
        Table tableTemplate = this.m_template.GetTableByAlias(mappingTableKVP.Key);
        foreach (Field fieldTemplate in tableTemplate.Fields)
        {
          if (fieldTemplate.IsStationID() || fieldTemplate.IsStationFK())
          {
            // Check if this field is mapped
            bool stationFieldMapped = false;
            // The first mapping row with the field's alias decides the action, and each branch
            // breaks at once. This matters most after Rows.Remove, because continuing to enumerate
            // the changed collection would throw.
            foreach (DataRow dr in mappingTableKVP.Value.Rows)
            {
              if (dr["colDestination"].ToString().Equals(fieldTemplate.Alias))
              {
                stationFieldMapped = true;

                // If we are not using stationId we need to remove the Id field
                if (!this.MapStationIdsInsteadOfNames && fieldTemplate.IsStationID())
                {
                  mappingTableKVP.Value.Rows.Remove(dr);
                  break;
                }
                //If we are mapping using station Id we need to make sure the Type of the fk is set to int
                else if (this.MapStationIdsInsteadOfNames && fieldTemplate.IsStationFK())
                {
                  // colDestinationType was made read-only by CreateMappingTable, so it is unlocked
                  // only to write the type and then locked again.
                  mappingTableKVP.Value.Columns["colDestinationType"].ReadOnly = false;
                  dr["colDestinationType"] = fieldTemplate.DataType.ToString();
                  mappingTableKVP.Value.Columns["colDestinationType"].ReadOnly = true;
                  break;
                }
                else if (!this.MapStationIdsInsteadOfNames && fieldTemplate.IsStationFK())
                {
                  mappingTableKVP.Value.Columns["colDestinationType"].ReadOnly = false;
                  dr["colDestinationType"] = DataType.Str.ToString();
                  mappingTableKVP.Value.Columns["colDestinationType"].ReadOnly = true;
                  break;
                }
                else
                {
                  break;
                }
              }
            }

            // Once any station field is found in this mapping table, the remaining fields of that
            // table are not examined.
            if (stationFieldMapped)
            {
              break;
            }

            // the station field was not found, we need to add it unless it is the Id field while NOT using stationId
            if (this.MapStationIdsInsteadOfNames || !fieldTemplate.IsStationID())
            {
              DataRow drDest = mappingTableKVP.Value.NewRow();
              drDest["colDestination"] = fieldTemplate.Alias;
              drDest["colDestinationWithUnit"] = fieldTemplate.Alias;
              drDest["colDestinationType"] = fieldTemplate.DataType.ToString();
              mappingTableKVP.Value.Rows.InsertAt(drDest, 0);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the Name field alias for a table named exactly station, otherwise the alias of the
    /// template's station id field, and an empty string when there is none.
    /// </summary>
    private string GetColStationAlias(Table table)
    {
      Field fieldStation = null;
      if (table.Name.Equals("station"))
      {
        fieldStation = table.GetFieldByName("Name");
      }
      else
      {
        fieldStation = table.GetStationIdField();
      }

      if (fieldStation != null)
      {
        return fieldStation.Alias;
      }

      return string.Empty;
    }

    private string GetSourceColumnMappedToDestinationColumnName(Table table, string destinationColumnName)
    {
      // Returns an empty string only when no mapping tables exist at all. A missing table alias
      // fails in the dictionary indexer, and a missing destination row throws ArgumentException.
      if (this.m_mappingTables?.Count < 1)
      {
        return "";
      }

      DataTable mappingTable = this.m_mappingTables[table.Alias];
      foreach (DataRow dr in mappingTable.Rows)
      {
        // The destination match is exact and case-sensitive. The returned source may be empty or
        // the None placeholder when the field is unmapped.
        if (dr["colDestination"].Equals(destinationColumnName))
        {
          return dr["colSource"].ToString();
        }
      }
      throw new ArgumentException(string.Format("destination column {0} is not mapped", destinationColumnName));
    }

    /// <summary>
    /// Builds the shared two-column report, with a table name and a field, used by both the
    /// required-field check and the unit check.
    /// </summary>
    private DataTable CreateRequiredFieldErrorsTable()
    {
      DataTable missingRequiredFieldMappedTable = new DataTable()
      {
        Columns =
            {
              { "tableName", typeof(string) }
            }
      };
      missingRequiredFieldMappedTable.Columns["tableName"].Caption = Resources.Table;
      missingRequiredFieldMappedTable.Columns.Add("RequiredFieldNotMapped", typeof(string));
      missingRequiredFieldMappedTable.Columns["RequiredFieldNotMapped"].Caption = Resources.ReqFieldNotMapped;

      return missingRequiredFieldMappedTable;
    }

    /// <summary>
    /// Discards the station lists and mapped tables so that no half-built result survives, then
    /// throws. The mapping tables are kept, so CreateMappedTables can run again.
    /// </summary>
    private void CancelImportValidation()
    {
      this.m_stationNamesToBeAdded.Clear();
      this.m_stationNamesInStationRelatedTables.Clear();
      this.m_mappedTables.Clear();
      throw new OperationCanceledException();
    }

    /// <summary>
    /// Converts one source value to the destination field's form. Text, missing fields and station
    /// keys become trimmed text. Times, dates and numbers are parsed, and numbers are then
    /// unit-converted. Values that do not parse are returned unchanged, so the typed DataRow
    /// assignment in CreateMappedTables reports them. For example 12.5 into a numeric field without
    /// a unit gives the double 12.5.
    /// </summary>
    public static object ConvertValue(Field field, object fieldValue, string sourceUnitOrDateFormat, bool isLocalCoordinate)
    {
      if (fieldValue == null)
      {
        return fieldValue;
      }

      if (field == null || field.DataType == DataType.Str || FieldExtensions.IsStationFK(field))  // These conditions always convert to string
      {
        return fieldValue.ToString().Trim();
      }

      if (field.DataType == DataType.Time && fieldValue is string)
      {
        DateTime temp;
        // Only string input is parsed, and just the time of day is kept, so 14:30 becomes a
        // TimeSpan of 14 hours 30 minutes.
        if (DateTime.TryParse(fieldValue?.ToString(), out temp))
        {
          return temp.TimeOfDay;
        }
        else
        {
          return fieldValue;
        }
      }

      if (field.DataType == DataType.DateTime || field.DataType == DataType.Date)
      {
        // For date fields, the source unit slot holds an input format. The exact format is tried
        // first, then general invariant parsing.
        if (!string.IsNullOrWhiteSpace(sourceUnitOrDateFormat))
        {
          if (DateTime.TryParseExact(fieldValue?.ToString(), sourceUnitOrDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime temp2))
          {
            return temp2;
          }
        }

        if (DateTime.TryParse(fieldValue?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime temp))
        {
          return temp;
        }
        else
        {
          return fieldValue;
        }
      }
      else if (!field.DataType.IsNumeric())
      {
        return fieldValue;
      }

      // For numeric columns, apply unit conversion if needed
      double numeric = 0;
      // Numbers are parsed with the current culture, the source table locale that the type check
      // in ValidateMappedTypesMismatch uses, so a value such as "1,5" is read as the check read it.
      if (!double.TryParse(fieldValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out numeric))
      {
        return fieldValue;
      }

      // No unit in WH database
      if (field.UnitId == -1 || field.UnitId == 0)
      {
        return numeric;
      }

      // X/Y coordinates of type local are converted with the mapped source unit
      if (isLocalCoordinate)
      {
        // Local coordinates need a source unit, and the exception raised without one is caught in
        // CreateMappedTables as a column error.
        if (string.IsNullOrWhiteSpace(sourceUnitOrDateFormat))
          throw new ArgumentNullException("Source unit name cannot be null");

        // The unit's category is looked up from its name first, and the unit item is then found
        // within that category.
        IUnitItem localUnit = UnitManager.GetUnitItem(UnitManager.GetCategoryId(sourceUnitOrDateFormat), sourceUnitOrDateFormat);
        if (localUnit == null)
        {
          throw new ArgumentException("Invalid unit name", sourceUnitOrDateFormat);
        }

        return UnitManager.Convert(localUnit.UnitId, field.UnitId, numeric);
      }

      if (FieldExtensions.IsStationXorY(field))
      {
        // Outside local systems, station X and Y keep their parsed number without unit conversion,
        // which is why ValidateFieldAndUnitsAreMapped does not require a unit for them there.
        return numeric;
      }

      // Unit conversion
      if (string.IsNullOrWhiteSpace(sourceUnitOrDateFormat))
        throw new ArgumentNullException("Source unit name cannot be null");

      int category = UnitManager.GetCategoryId(sourceUnitOrDateFormat);
      IUnitItem sourceUnit = UnitManager.GetUnitItem(category, sourceUnitOrDateFormat);
      if (sourceUnit == null)
      {
        throw new ArgumentException("Invalid unit name", sourceUnitOrDateFormat);
      }

      return UnitManager.Convert(sourceUnit.UnitId, field.UnitId, numeric);
    }

    /// <summary>
    /// Transforms station X and Y in the mapped station table when the importer asks for it. The
    /// first call saves an unconverted copy and later calls restore from that copy, so coordinates
    /// are never transformed twice. The applied flag is set even when X or Y is not mapped and
    /// nothing was transformed.
    /// </summary>
    public void DoProjectionSystemConversionOnLocation()
    {
      if (!_importer.CoordinateTransformationNeeded)
      {
        return;
      }

      Table stationTable = this.m_template.GetTableByName("station");
      if (this.MappedTables.ContainsKey(stationTable.Alias))
      {
        if (this.m_unconvertedLocationTable == null)
        {
          this.m_unconvertedLocationTable = this.MappedTables[stationTable.Alias].Copy();
        }
        else
        {
          this.MappedTables[stationTable.Alias] = this.m_unconvertedLocationTable.Copy();
        }

        string stationTableXalias = "";
        string stationTableYalias = "";

        // X and Y columns are found through their template fields, and the search stops once both
        // are known.
        foreach (DataColumn col in this.MappedTables[stationTable.Alias].Columns)
        {
          var f = stationTable.GetFieldByAlias(col.ColumnName);
          if (f != null)
          {
            if (f.IsStationX())
            {
              stationTableXalias = f.Alias;
            }
            else if (f.IsStationY())
            {
              stationTableYalias = f.Alias;
            }
          }

          if (!string.IsNullOrEmpty(stationTableXalias) && !string.IsNullOrEmpty(stationTableYalias))
            break;
        }

        if (!string.IsNullOrWhiteSpace(stationTableXalias) && !string.IsNullOrWhiteSpace(stationTableYalias))
        {
          _importer.ConvertTableCoordinates(this.MappedTables[stationTable.Alias], stationTableXalias, stationTableYalias);
        }

        this.XYProjectionTransformationApplied = true;
      }
    }
    #endregion Private Methods
    #region Nested classes

    /// <summary>
    /// Maps short type names, as written in colDestinationType, to CLR column types for the mapped
    /// tables.
    /// </summary>
    private static class DotNetTypes
    {
      static Dictionary<string, Type> m_primitivesTypes;

      static DotNetTypes()
      {
        m_primitivesTypes = new Dictionary<string, Type>();

        m_primitivesTypes.Add("int", typeof(int));

        m_primitivesTypes.Add("int16", typeof(Int16));
        m_primitivesTypes.Add("int32", typeof(Int32));
        m_primitivesTypes.Add("int64", typeof(Int64));
        m_primitivesTypes.Add("decimal", typeof(Decimal));
        m_primitivesTypes.Add("double", typeof(Double));
        m_primitivesTypes.Add("date", typeof(DateTime));
        m_primitivesTypes.Add("datetime", typeof(DateTime));
        m_primitivesTypes.Add("time", typeof(TimeSpan));
        m_primitivesTypes.Add("boolean", typeof(Boolean));
        m_primitivesTypes.Add("char", typeof(Char));
        m_primitivesTypes.Add("string", typeof(String));
      }

      public static Type GetType(string shortTypeName)
      {
        // Names are lowercased and trimmed before lookup, so DateTime matches. Any name not
        // listed, such as Str, gives string.
        string s = shortTypeName.ToLower().Trim();
        if (m_primitivesTypes.Keys.Contains(s))
        {
          return m_primitivesTypes[s];
        }

        return m_primitivesTypes["string"];
      }
    }

    #endregion Nested classes
  }
}
