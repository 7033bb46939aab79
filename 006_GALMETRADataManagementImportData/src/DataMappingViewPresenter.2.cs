/*
 * Connects a data-mapping wizard view to an import object that holds the mapping state. It reads
 * the project template once, in the constructor, and resolves every destination table and field
 * alias against that copy. Callers build or drop one mapping table per destination alias. Related
 * parent and child tables come from the template, with station, parameter and unit tables left
 * out. The class also reads source data (distinct parameter names, unit categories), runs
 * validation with the view acting as station disambiguator, and sets the importer's coordinate
 * flags once it knows whether station X/Y are mapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Views.SamplesImport;

namespace GALMETRA.DataManagement.ImportData
{
    public class DataMappingViewPresenter : Presenter<IDataMappingView>
    {
        #region Private members

        /// <summary>
        /// Taken from the importer at construction and never reassigned, so every alias lookup
        /// below uses the template the importer had then.
        /// </summary>
        private ITemplate m_projectTemplate;
        private readonly IDataImport _importer;

        #endregion

        #region Public Members

        /// <summary>
        /// The importer must not be null, because its ProjectTemplate is read at once.
        /// </summary>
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

        public bool MapToStationIds
        {
            get => _importer.DataMapping.MapStationIdsInsteadOfNames;

            set => _importer.DataMapping.MapStationIdsInsteadOfNames = value;
        }

        /// <summary>
        /// Flag to indicate whether the Sample/Analysis table is mapped
        /// </summary>
        public bool IsSampleAnalysisTableMapped => _importer.IsSampleAnalysisTableMapped;

        /// <summary>
        /// True as soon as the mapping holds any mapping table, whether or not any column has been
        /// mapped.
        /// </summary>
        public bool SourceIsMapped => _importer.DataMapping.MappingTables.Count > 0;

        /// <summary>
        /// Flag to indicate whether any of the destination tables are mapped
        /// </summary>
        public bool HasMappedTable
        {
            get {
                var mapping = _importer.DataMapping;
                // Both a null and an empty MappedTables give false.
                return mapping.MappedTables != null && mapping.MappedTables.Count > 0;
            }
        }

        /// <summary>
        /// The getter returns the local field and never reads back from the mapping. The setter
        /// writes both, so a running validation on the mapping sees the same value.
        /// </summary>
        public bool CancelValidation
        {
            get => m_cancelValidation;
            set
            {
                m_cancelValidation = value;
                _importer.DataMapping.CancelValidation = value;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Based on the table alias or the parent table alias, it will remove particular tables that should not be
        /// displayed on the parent/table tab control. i.e. SOURCE map, Table mapping dialogs
        /// </summary>
        /// <returns></returns>
        private bool ParentTableShouldBeAdded(Table parentTable)
        {
            //YOU ONLY WANT TO IMPORT INTO SOURCE AND PARENT TABLES THAT ARE NOT STATION RELATED TABLES
            if(parentTable.Name.Equals("station", StringComparison.InvariantCultureIgnoreCase))
                return false;
            //YOU ONLY WANT TO MAP FROM SOURCE TO PARAMETER IF THE SOURCE COLUMN IS A PARAMETER AND NOT NAME OR CODE THEREFORE REMOVED FROM MAPPING
            if(parentTable.Name.Equals("Parameter", StringComparison.InvariantCultureIgnoreCase))
                return false;

            // The three names are compared ordinally, ignoring case. Any other parent table,
            // including one with an empty name, is accepted.
            if(parentTable.Name.Equals("Unit", StringComparison.InvariantCultureIgnoreCase))
                return false;

            return true;

        }

        /// <summary>
        /// Shows hundredths of a second by dividing milliseconds by ten: a span of 1.531 s prints
        /// as "00:00:01.53".
        /// </summary>
        private static void LogVerbose(string validationText, TimeSpan ts)
        {
            //Time Elapsed value = ts.Hours + ts.Minutes + ts.Seconds + ts.Milliseconds
            //Sample log output
            //Validating RawField values... 00:00:01.5310000
            string elapsedTime = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}.{(ts.Milliseconds / 10):00}";
            // The elapsed time is appended with no separator, so the caller's text supplies its
            // own trailing space or punctuation.
            Logger.LogVerbose(validationText + elapsedTime);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// if the source table is mapped will get all distinct parameters from the source table
        /// </summary>
        public IList<string> GetSourceParameterNames()
        {
            // Returns null rather than an empty list, so callers must check for null before using
            // the result.
            if (!IsSampleAnalysisTableMapped)
            {
                return null;
            }

            // The cast uses "as", so it relies on the mapping implementing
            // IDataMappingSampleAnalysis whenever the Sample/Analysis table is mapped.
            var mappingSampleAnalysis = _importer.DataMapping as IDataMappingSampleAnalysis;
            var parametersSourceColumnName = mappingSampleAnalysis.GetSourceColumnMappedToParameterId();
            // A mapping with no source column assigned to the parameter id stops here with an
            // exception instead of returning an empty list.
            if (string.IsNullOrWhiteSpace(parametersSourceColumnName))
            {
                throw new InvalidOperationException("Parameter id must be mapped!");
            }
            if (!_importer.DataMapping.SourceTable.Columns.Contains(parametersSourceColumnName))
            {
                throw new InvalidOperationException("Column '" + parametersSourceColumnName + "' doesn't exists on the source table");
            }

            // Values are trimmed before comparison, so "Ca " and "Ca" count as one parameter.
            var parameters = (from r in _importer.DataMapping.SourceTable.AsEnumerable()
                              select r.Field<string>(parametersSourceColumnName).Trim()).ToList();

            // Duplicates are matched case-insensitively in the current culture: "ca", "CA" and
            // "Ca" collapse to a single entry.
            return parameters.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public ITemplate GetTemplate()
        {
            return m_projectTemplate;
        }

        /// <summary>
        /// An unknown alias returns null instead of throwing, so the caller must handle a missing
        /// table.
        /// </summary>
        public DataTable AddMappingTable(string tableAlias, ImportMappingSettings savedMapping)
        {
            var targetTable = m_projectTemplate.GetTableByAlias(tableAlias);
            return targetTable == null ? null : _importer.DataMapping.CreateMappingTable(targetTable, savedMapping);
        }

        /// <summary>
        /// Unlike AddMappingTable, an unknown alias here throws ArgumentException. Each parent that
        /// passes ParentTableShouldBeAdded gets its own mapping table, in the order GetParentTables
        /// yields them, and all of them use the same saved settings.
        /// </summary>
        public List<DataTable> AddParentsMappingTables(string tableAlias, ImportMappingSettings savedMapping)
        {
            var createdMappings = new List<DataTable>();
            var targetTable = m_projectTemplate.GetTableByAlias(tableAlias);
            if (targetTable == null) throw new ArgumentException();
            foreach (var parentTable in targetTable.GetParentTables())
            {
                if (ParentTableShouldBeAdded(parentTable) == false)
                    continue;

                var mappingTable = AddMappingTable(parentTable.Alias, savedMapping);
                createdMappings.Add(mappingTable);
            }
            return createdMappings;
        }

        public List<string> GetChildrenTableAlias(string tableAlias)
        {
            var results = new List<string>();
            var targetTable = m_projectTemplate.GetTableByAlias(tableAlias);

            // A station target has no child tabs. The check compares the table name, not the
            // IsStationTable test used in GetParentTablesAlias.
            if (targetTable.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase)) return results;

            foreach (var childTable in m_projectTemplate.GetChildTables(targetTable))
            {
                results.Add(childTable.Alias);
            }

            return results;
        }

        public List<string> GetParentTablesAlias(string tableAlias)
        {
            var results = new List<string>();
            var targetTable = m_projectTemplate.GetTableByAlias(tableAlias);

            // A station target returns an empty list, and station parents of any other table are
            // skipped. Parameter and Unit parents are still listed here, unlike in
            // AddParentsMappingTables.
            if (targetTable.IsStationTable()) return results;

            foreach (var parent in targetTable.GetParentTables())
            {
                if (parent.IsStationTable()) continue;
                results.Add(parent.Alias);
            }

            return results;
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
            var shortNames = new List<string>();
            // Short names keep the order in which the category returns its units.
            var units = category.GetUnitsWithoutNullValues(true);

            foreach (var unit in units)
            {
                shortNames.Add(unit.ShortName);
            }
            return shortNames;
        }

        public UnitCategory GetUnitCategory(string destinationColValue)
        {
            // The category name is read from the text inside the last pair of parentheses. For
            // "Value (Length)" (length 14, '(' at 6), Substring(7, 14 - 8) gives "Length".
            var index = destinationColValue.LastIndexOf('(');
            var endIndex = destinationColValue.LastIndexOf(')');
            if (index != -1 && endIndex != -1)
            {
                // The substring length runs to the string's final character, so the closing
                // parenthesis has to be the last character. GetCategoryId returning -1 for the
                // name leads to null.
                var categoryId = UnitManager.GetCategoryId(destinationColValue.Substring(index + 1, destinationColValue.Length - (index + 2)));
                if (categoryId != -1)
                {
                    return UnitManager.GetUnitCategory(categoryId);
                }
            }
            return null;
        }

        public bool IsStationXYOnEarth(DataTable dataTable, string fieldName)
        {
            // Missing inputs give false, while an unknown table or field alias throws below.
            if (dataTable == null || string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(dataTable.TableName))
            { 
                return false;
            }

            var destinationTable = m_projectTemplate.GetTableByAlias(dataTable.TableName);
            if (destinationTable == null)
            {
                // The table name is passed as the parameter name of the exception.
                throw new ArgumentNullException(dataTable.TableName, "cannot check if is XY field of null table");
            }                   
            var destinationField = destinationTable.GetFieldByAlias(fieldName);
            if (destinationField == null)
            {
                throw new ArgumentNullException(fieldName, "cannot check if is XY field of null field");
            }                

            // All three conditions must hold: a station table, its X or Y field, and a project
            // coordinate type other than EuclideanCartesian.
            return destinationTable.IsStationTable() && destinationField.IsStationXorY() && CoreServices.Projection.ProjectCoordinateSystem.CoordinateType != GALMETRA.DataManagement.Core.Services.CoordinateType.EuclideanCartesian;
        }

        public bool IsFieldRequired(string tableAlias, string destinationColValue)
        {
            String fieldName = destinationColValue;
            
            var destinationField = m_projectTemplate.GetTableByAlias(tableAlias).GetFieldByAlias(fieldName);
            // Identity fields are never reported as required.
            if (destinationField.Identity) return false;
            
            // Required means not nullable and with no default value. A non-nullable field whose
            // default is an empty string still counts as required.
            return (!destinationField.Nullable && String.IsNullOrEmpty(destinationField.DefaultValue));
        }

        public void CreateMappedTables()
        {
            // Builds the MappedTables that HasMappedTable and HasDataToBeImported read.
            _importer.DataMapping.CreateMappedTables();
        }

        /// <summary>
        /// Checks if an import settings store exists for this project and returns a list of mappings
        /// </summary>
        /// <returns></returns>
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
            // Null settings, or settings with no table entries, add no tabs.
            if (settings == null || settings.TableMappingSettings.Count <= 0) return;

            foreach (var mappedTableSetting in settings.TableMappingSettings)
            {
                // Each table setting opens its tabs from its target alias, and the whole settings
                // object is passed so every tab can restore its saved columns.
                View.AddParentAndTableTabs(mappedTableSetting.TargetTableAlias, settings);
            }
        }

        public string SourceParameterUnitColumn
        {
            get
            {
                return (_importer.DataMapping as IDataMappingSampleAnalysis).SourceParameterUnitColumnName;
            }
            // The unit column is stored on the mapping first, so GetSourceUnits below reads units
            // from the new column.
            set
            {
                (_importer.DataMapping as IDataMappingSampleAnalysis).SourceParameterUnitColumnName = value;
                // The wizard may have no unit-mapping step. In that case only the column name is
                // stored.
                UnitMappingStep unitMappingStep = View.FormWizard.GetStepOfType<UnitMappingStep>() as UnitMappingStep;
                if (unitMappingStep != null)
                {
                    var units = (_importer.DataMapping as IDataMappingSampleAnalysis).GetSourceUnits();
                    unitMappingStep.UpdateUnits(units, _importer.DataMapping.ImportMappingSettings);
                }
            }
        }

        public List<ValidationLog> ValidateMappedData()
        {
            // The direct cast throws InvalidCastException if the view does not implement
            // IStationDisambiguator.
            return _importer.DataMapping.ValidateMappedData((IStationDisambiguator)this.View);
        }

        public void TakeUserActions(List<ValidationLog> problems)
        {
            _importer.ResolveProblems(problems);
        }

        private bool m_cancelValidation;

        public bool HasDataToBeImported()
        {
            // True when at least one mapped table has a row. An empty MappedTables gives false.
            return _importer.DataMapping.MappedTables.Any(
                table => table.Value.Rows.Count > 0);
        }

        /// <summary>
        /// Three outcomes. A Euclidean Cartesian project clears both importer flags. A mapped
        /// station table sets verification and sets transformation only if X or Y has a real source
        /// column. An unmapped station table clears both flags.
        /// </summary>
        public bool IsProjectionConversionNeeded()
        {
            if (CoreServices.Data.Projects.GetCoordinateType() == Core.Services.CoordinateType.EuclideanCartesian)
            {
                _importer.CoordinateTransformationNeeded = false;
                _importer.CoordinateVerificationNeeded = false;
                return false;
            }
            // X and Y are found by field name, but mapping rows store field aliases, so the
            // aliases are compared below.
            var stationTable = m_projectTemplate.GetTableByName("station");
            var xField = stationTable.GetFieldByName("X");
            var yField = stationTable.GetFieldByName("Y");
            if (_importer.DataMapping.MappingTables.Keys.Contains(stationTable.Alias))
            {
                _importer.CoordinateVerificationNeeded = true;
                foreach (DataRow r in _importer.DataMapping.MappingTables[stationTable.Alias].Rows)
                {
                    // Each mapping-table row pairs a destination field alias ("colDestination")
                    // with a source column name ("colSource").
                    var destinationValue = r["colDestination"] as string;
                    var sourceValue = r["colSource"] as string;
                    if (destinationValue.Equals(xField.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                       destinationValue.Equals(yField.Alias, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // An empty source, or the text of the None resource, means the X or Y
                        // field has no source column chosen.
                        if (!String.IsNullOrEmpty(sourceValue) && !sourceValue.Equals(Properties.Resources.None))
                        {
                            _importer.CoordinateTransformationNeeded = true;
                            // Returns at the first X or Y row with a real source.
                            // CoordinateVerificationNeeded stays true from above.
                            return true;
                        }
                    }
                }
                // The station table is mapped but neither X nor Y has a source, so verification is
                // still needed and transformation is not.
                _importer.CoordinateTransformationNeeded = false;
                return false;
            }
            _importer.CoordinateTransformationNeeded = false;
            _importer.CoordinateVerificationNeeded = false;
            return false;
        }

        #endregion
    }
}
