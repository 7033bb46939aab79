/*
 * Presenter between the data-mapping view and an IDataImport importer. It answers template
 * questions for the view (parent and child tables, required fields, unit categories, station X/Y
 * fields), adds and removes mapping tables through the importer, and hands validation and problem
 * resolution back to the importer's DataMapping. Almost all state lives on the importer and its
 * DataMapping; the presenter keeps only the template read at construction and a cancel flag that
 * it mirrors into the mapping. IsProjectionConversionNeeded sets the importer's coordinate
 * transformation and verification flags as a side effect, so those flags only reflect the current
 * mapping after it has run. ApplySmartFieldMatching scores source column names against one table's
 * mapping rows with a fuzzy scorer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Properties;
using GALMETRA.DataManagement.ImportData.SmartMatching;
using GALMETRA.DataManagement.ImportData.Views.SamplesImport;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Engine;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Scoring;

namespace GALMETRA.DataManagement.ImportData
{
    public class DataMappingViewPresenter : Presenter<IDataMappingView>
    {
        /// <summary>
        /// Read once in the constructor, so every template lookup in this presenter uses the
        /// template the importer exposed at that moment.
        /// </summary>
        private ITemplate m_projectTemplate;
        private IDataImport _importer;
        /// <summary>
        /// Backing value for CancelValidation; the getter reads only this field, so a value written
        /// directly to DataMapping.CancelValidation is not reported back here.
        /// </summary>
        private bool m_cancelValidation;

        public DataMappingViewPresenter(IDataImport importer)
        {
            _importer = importer;
            m_projectTemplate = importer.ProjectTemplate;
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Indicates whether it is map to station ids or not (in case we have a table on the source which had more than 1 column mapped to the station table)
        /// </summary>
        public bool MapToStationIds
        {
            get { return _importer.DataMapping.MapStationIdsInsteadOfNames; }
            set { _importer.DataMapping.MapStationIdsInsteadOfNames = value; }
        }

        public bool IsSampleAnalysisTableMapped
        {
            get
            {
                return _importer.IsSampleAnalysisTableMapped;
            }
        }

        /// <summary>
        /// Indicates whether the source has been mapped or not
        /// </summary>
        public bool SourceIsMapped
        {
            // True as soon as any mapping table exists, whether or not its rows have been given
            // source columns.
            get { return (_importer.DataMapping.MappingTables.Count > 0); }
        }

        /// <summary>
        /// Indicates whether the source contains a mapped table or not
        /// </summary>
        public bool HasMappedTable
        {
            get
            {
                var mapping = _importer.DataMapping;
                // A null MappedTables collection counts the same as an empty one.
                return (mapping.MappedTables != null && mapping.MappedTables.Count > 0);
            }
        }

        public bool CancelValidation
        {
            get
            {
                return m_cancelValidation;
            }
            set
            {
                m_cancelValidation = value;
                _importer.DataMapping.CancelValidation = value;
            }
        }

        /// <summary>
        /// Gets whether the parent table should also be created in the mapping or not
        /// </summary>
        /// <param name="parentTable">
        /// Parent table that we need to verify
        /// </param>
        /// <returns>
        /// A bool indicating whether the parent table option is needed to be shown or not
        /// </returns>
        private bool ParentTableShouldBeAdded(Table parentTable)
        {
            // Station, Parameter and Unit parents are never offered as extra mapping tables; the
            // name checks ignore case under the invariant culture.
            if (parentTable.Name.Equals("station", StringComparison.InvariantCultureIgnoreCase)) { return false; }
            if (parentTable.Name.Equals("Parameter", StringComparison.InvariantCultureIgnoreCase)) { return false; }
            if (parentTable.Name.Equals("Unit", StringComparison.InvariantCultureIgnoreCase)) { return false; }
            return true;
        }

        private static void LogVerbose(string validationText, TimeSpan ts)
        {
            // Formats hours:minutes:seconds.hundredths; for example 1 h 2 min 3.456 s gives
            // "01:02:03.45", since 456 ms / 10 = 45. The time is appended straight after
            // validationText with no separator.
            string elapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
            Logger.LogVerbose(validationText + elapsedTime);
        }

        public IList<string> GetSourceParameterNames()
        {
            // Returns null rather than an empty list when no sample analysis table is mapped, so
            // callers must check for null.
            if (!IsSampleAnalysisTableMapped)
            {
                return null;
            }

            IDataMappingSampleAnalysis dataMapping = _importer.DataMapping as IDataMappingSampleAnalysis;
            string parametersSourceColumnName = dataMapping.GetSourceColumnMappedToParameterId();
            if (string.IsNullOrWhiteSpace(parametersSourceColumnName))
            {
                throw new InvalidOperationException("Parameter id must be mapped!");
            }
            if (!_importer.DataMapping.SourceTable.Columns.Contains(parametersSourceColumnName))
            {
                throw new InvalidOperationException(string.Format("Column '{0}' doesn't exists on the source table", parametersSourceColumnName));
            }
            // Each cell is read as a string and trimmed, then duplicates are removed ignoring case
            // under the current culture, keeping the first spelling seen; for example " Ca", "CA",
            // "ca " yield just "Ca".
            return _importer.DataMapping.SourceTable.AsEnumerable().Select(r => r.Field<string>(parametersSourceColumnName).Trim()).ToList().Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public ITemplate GetTemplate()
        {
            return m_projectTemplate;
        }

        public DataTable AddMappingTable(string tableAlias, ImportMappingSettings savedMapping)
        {
            Table table = m_projectTemplate.GetTableByAlias(tableAlias);

            if (table == null)
            {
                // An unknown alias yields null here, while AddParentsMappingTables throws for the
                // same case.
                return null;
            }

            return _importer.CreateMappingTable(table, savedMapping);
        }

        public List<DataTable> AddParentsMappingTables(string tableAlias, ImportMappingSettings savedMapping)
        {
            List<DataTable> addedTables = new List<DataTable>();
            Table table = m_projectTemplate.GetTableByAlias(tableAlias);

            if (table == null)
            {
                throw new ArgumentException();
            }

            // Only parents that pass ParentTableShouldBeAdded get a mapping table, so the returned
            // list can be shorter than the template's parent list.
            foreach (Table parentTable in table.GetParentTables())
            {
                if (ParentTableShouldBeAdded(parentTable))
                {
                    DataTable parentDataTable = AddMappingTable(parentTable.Alias, savedMapping);
                    addedTables.Add(parentDataTable);
                }
            }

            return addedTables;
        }

        public List<string> GetChildrenTableAlias(string tableAlias)
        {
            var childrenAlias = new List<string>();
            Table table = m_projectTemplate.GetTableByAlias(tableAlias);

            
            // The station table reports no children, so the view never adds child tabs from it.
            if (table.Name.Equals("station" , StringComparison.CurrentCultureIgnoreCase))
            {
                return childrenAlias;
            }

            foreach (Table childTable in m_projectTemplate.GetChildTables(table))
            {
                childrenAlias.Add(childTable.Alias);
            }

            return childrenAlias;
        }

        public List<string> GetParentTablesAlias(string tableAlias)
        {
            var parentAlias = new List<string>();
            Table table = m_projectTemplate.GetTableByAlias(tableAlias);

            
            // Uses IsStationTable rather than the name check in GetChildrenTableAlias; station
            // parents of other tables are also left out below.
            if (table.IsStationTable())
            {
                return parentAlias;
            }

            foreach (Table parentTable in table.GetParentTables())
            {
                if (!parentTable.IsStationTable()) { parentAlias.Add(parentTable.Alias); }
            }

            return parentAlias;
        }

        public void RemoveMappingTable(string tableAlias)
        {
            _importer.DataMapping.RemoveMappingTable(tableAlias);
        }

        public List<string> GetSourceFieldNames()
        {
            return _importer.DataMapping.GetSourceColumnNames(false);
        }

        public List<string> GetListCategoryUnitShortNames(UnitCategory category)
        {
            List<string> unitShortNames = new List<string>();
            // Returns each unit's short name in the order the category yields them.
            foreach (IUnitItem unit in category.GetUnitsWithoutNullValues(true))
            {
                unitShortNames.Add(unit.ShortName);
            }
            return unitShortNames;
        }

        //1.Gets Unit Category from unit category id which is extracted from destination column value
        //2.if category is not available return null
        public UnitCategory GetUnitCategory(string destinationColValue)
        {
            // Only the last parentheses are considered, so a label such as "Depth (a) (Length)"
            // looks up "Length".
            int iStart = destinationColValue.LastIndexOf('(');
            int iEnd = destinationColValue.LastIndexOf(')');
            if (iStart != -1 && iEnd != -1)
            {
                // The length runs from after '(' to one character before the end, so it assumes
                // ')' is the final character; for "Depth (Length)", iStart is 6 and the length is
                // 14 - 8 = 6, giving "Length".
                string categoryShortName = destinationColValue.Substring(iStart + 1, destinationColValue.Length - (iStart + 2));

                int category = UnitManager.GetCategoryId(categoryShortName);

                // GetCategoryId returns -1 for an unknown short name, which falls through to null.
                if (category != -1)
                    return UnitManager.GetUnitCategory(category);
            }
            return null;
        }

        /// <summary>
        /// Check whether field is for Stationx or Stationy and project coordinates are not dummy coordinates
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="fieldName"></param>
        public bool IsStationXYOnEarth(DataTable dataTable, string fieldName)
        {
            // Missing inputs give false, but a table or field alias that the template does not
            // know throws instead.
            if (dataTable == null || string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(dataTable.TableName)) { return false; }

            Table table = m_projectTemplate.GetTableByAlias(dataTable.TableName);
            if (table == null) { throw new ArgumentNullException(dataTable.TableName, "cannot check if is XY field of null table"); }

            Field field = table.GetFieldByAlias(fieldName);
            if (field == null) { throw new ArgumentNullException(fieldName, "cannot check if is XY field of null field"); }

            // True only for the station table's X or Y field while the project coordinate system
            // is an earth system.
            return table.IsStationTable() && field.IsStationXorY() && CoreServices.Projection.ProjectCoordinateSystem.CoordinateType != CoordinateType.NonEarth;
        }

        public bool IsFieldRequired(String tableAlias, String destinationColValue)
        {
            Field field = m_projectTemplate.GetTableByAlias(tableAlias).GetFieldByAlias(destinationColValue);
            // Identity fields are generated, so they never need a source column.
            if (field.Identity)
            {
                return false;
            }
            // Otherwise a field is required only when it is not nullable and has no default value
            // to fall back on.
            return !field.Nullable && String.IsNullOrEmpty(field.DefaultValue);
        }

        public void CreateMappedTables()
        {
            _importer.SyncDataMapping();
        }


        /// <summary>
        /// Gets all import settings. Called on view load before other controls are populated
        /// </summary>
        /// <returns>A list of import settings</returns>
        public List<ImportSettingsStore> GetSavedMappings()
        {
            return _importer.GetSavedMappingSettings();
        }

        public void DeleteImportSettings(ImportSettingsStore importSettings)
        {
            BaseServices.Import.DeleteImportSettings(importSettings);
        }

        public void LoadImportSettings(ImportMappingSettings settings)
        {
            if (settings == null || settings.TableMappingSettings.Count <= 0)
            {
                return;
            }

            foreach (TableMappingSettings tableMappingSetting in settings.TableMappingSettings)
            {
                // Each saved table mapping opens that table's tab and its parent tabs in the view,
                // with the whole settings object passed along so the tabs can restore their
                // columns.
                View.AddParentAndTableTabs(tableMappingSetting.TargetTableAlias, settings);

            }
        }

        public string SourceParameterUnitColumn
        {
            get
            {
                return (_importer.DataMapping as IDataMappingSampleAnalysis).SourceParameterUnitColumnName;
            }
            set
            {
                (_importer.DataMapping as IDataMappingSampleAnalysis).SourceParameterUnitColumnName = value;
                // After the unit column changes, an existing unit mapping step in the wizard is
                // refreshed with the units read from the newly chosen column; if no such step
                // exists the column is still stored.
                WizardUserControl stepOfType = View.FormWizard.GetStepOfType<UnitMappingStep>();
                UnitMappingStep step = stepOfType as UnitMappingStep;

                if (step != null)
                {
                    var newUnitList = (_importer.DataMapping as IDataMappingSampleAnalysis).GetSourceUnits();
                    step.UpdateUnits(newUnitList, _importer.DataMapping.ImportMappingSettings);
                }
            }
        }

        public List<ValidationLog> ValidateMappedData()
        {
            return this._importer.DataMapping.ValidateMappedData(View);
        }

        public void TakeUserActions(List<ValidationLog> problems)
        {
            this._importer.ResolveProblems(problems);
        }

        public bool HasDataToBeImported()
        {
            // Stops at the first mapped table that holds any row; empty or missing tables all give
            // false.
            foreach (KeyValuePair<string, DataTable> pair in _importer.DataMapping.MappedTables)
            {
                if (pair.Value.Rows.Count > 0)
                    return true;
            }
            return false;
        }

        public bool IsProjectionConversionNeeded()
        {
            // Projects with a non-earth coordinate system need neither transformation nor
            // verification, so both flags are cleared.
            if (CoreServices.Data.Projects.GetCoordinateType() == CoordinateType.NonEarth)
            {
                _importer.CoordinateTransformationNeeded = false;
                _importer.CoordinateVerificationNeeded = false;
                return false;
            }

            // Is station table mapped? 
            Table tableStation = m_projectTemplate.GetTableByName("station");
            Field fieldStationX = tableStation.GetFieldByName("X");
            Field fieldStationY = tableStation.GetFieldByName("Y");

            IList<string> mappedTables = new List<string>(_importer.DataMapping.MappingTables.Keys);

            // Only a mapped station table can carry coordinates; if it is mapped, verification is
            // needed even when no X or Y column is mapped.
            if (mappedTables.Contains(tableStation.Alias))
            {
                // Do we even have XY mappings?
                _importer.CoordinateVerificationNeeded = true;

                // Each mapping row pairs a destination field alias (colDestination) with a source
                // column (colSource). For example, a row with colDestination equal to X's alias
                // and colSource "Easting" sets the transformation flag and returns at once, while
                // a row whose colSource is empty or Resources.None is skipped.
                foreach (System.Data.DataRow rw in _importer.DataMapping.MappingTables[tableStation.Alias].Rows)
                {
                    string colDestination = (rw["colDestination"] as string);
                    string colSource = (rw["colSource"] as string);
                    if (colDestination.Equals(fieldStationX.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                       colDestination.Equals(fieldStationY.Alias, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(colSource) && !colSource.Equals(Resources.None))
                        {
                            _importer.CoordinateTransformationNeeded = true;
                            return true;
                        }
                    }
                }

                // No station row mapped X or Y to a real source column, so no transformation is
                // required.
                _importer.CoordinateTransformationNeeded = false;
                return false;
            }
            else
            {
                _importer.CoordinateTransformationNeeded = false;
                _importer.CoordinateVerificationNeeded = false;
                return false;
            }
        }
        public IReadOnlyDictionary<string, MatchResult> ApplySmartFieldMatching(string tableAlias, SmartMatchOptions options)
        {
            var mapping = _importer.DataMapping;
            // An empty alias or a table with no mapping rows yields an empty result instead of an
            // error.
            if (string.IsNullOrEmpty(tableAlias) || !mapping.MappingTables.ContainsKey(tableAlias))
            {
                // Nothing mapped yet for this table.
                return new Dictionary<string, MatchResult>();
            }

            var mappingTable = mapping.MappingTables[tableAlias];
            var sourceColumns = mapping.GetSourceColumnNames(false); // all source column names
            // The adapter is given Resources.None as its no-source value, the same placeholder
            // IsProjectionConversionNeeded treats as unmapped.
            var adapter = new FieldMappingSmartMatchAdapter(
                new SmartFieldMatcher(new FuzzySharpScorer()),
                Resources.None);
            // Null options are replaced by a default SmartMatchOptions instance.
            return adapter.Apply(mappingTable, sourceColumns, options ?? new SmartMatchOptions());
        }
    }
}
