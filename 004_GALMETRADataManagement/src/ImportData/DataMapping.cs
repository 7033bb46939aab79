/*
 * Turns a loaded source table into per-table DataTables shaped for the template's destination
 * tables, then checks them before import. The caller first fills SourceTable and calls
 * CreateMappingTable for each destination table; each call yields a grid of destination fields and
 * the source columns chosen for them, either auto-matched or restored from saved
 * ImportMappingSettings. CreateMappedTables then reads every source row through those grids into
 * typed MappedTables, converting units and dates and collecting station names along the way.
 * ValidateMappedData and the other Validate methods inspect MappedTables and SourceTable, mark
 * rows with errors and return ValidationLog entries whose action types tell the caller which
 * Remove method to run. The sample analysis steps UpdateMappedTableWithParameterId and
 * ConvertSampleAnalysisValues must run in that order, after CreateMappedTables, because the second
 * reads the column the first adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.ImportData {
	/// <summary>
	/// Holds two layers of state that the methods share: m_mappingTables, one editable grid per
	/// destination table alias, and m_mappedTables, the converted data built from those grids. Any
	/// change to a grid only reaches the data after CreateMappedTables runs again.
	/// </summary>
	public  class DataMapping : IDataMapping, IDataMappingSampleAnalysis {

		ITemplate m_template;
		bool m_mapStationsById;
		IDataImport _importer;
		/// <summary>
		/// Source unit mappings last passed to ConvertSampleAnalysisValues; this stays null until
		/// that method completes, and GetImportSettings saves whatever it holds.
		/// </summary>
		List<UnitMapping> m_unitMapping;
		/// <summary>
		/// Copy of the mapped station table taken before its first coordinate projection, so
		/// DoProjectionSystemConversionOnLocation always starts from the original values;
		/// CreateMappedTables clears it.
		/// </summary>
		DataTable m_unconvertedLocationTable;
		
		public DataMapping(IDataImport importer, ITemplate template) {
			_importer = importer;
			m_template = template;
		}

		public string SourceParameterUnitColumnName { get; set; }

		public void Reset() {
			MappedTables.Clear();
			m_mappingTables.Clear();
			ImportMappingSettings = null;
		}

		/// <summary>
		/// Wraps the list of station names seen in station-related tables. CreateMappedTables swaps
		/// in a new list instance, so a view read before that call keeps showing the old names.
		/// </summary>
		public IReadOnlyList<string> StationsToAdd
		{
			get
			{
				return m_stationNamesInStationRelatedTables.AsReadOnly();
			}
		}

		public bool XYProjectionTransformationApplied
		{
			get; private set;
		}

		/// <summary>
		/// Changing the flag also edits any mapping grids that already exist through
		/// VerifyStationIdInMappedTables; CreateMappingTable and ForceMappingToBeString read it
		/// when building new rows.
		/// </summary>
		public bool MapStationIdsInsteadOfNames {
			get {
				return m_mapStationsById;
			}
			set {
				m_mapStationsById = value;
				VerifyStationIdInMappedTables();
			}
		}

		public bool CancelValidation { get; set; }

		public bool SkipDuplicateCheck { get; set; }

		// we have to keep this variable for future steps if user needs to go back
		public ImportMappingSettings ImportMappingSettings { get; set; }

		/// <summary>
		/// Mapping grids keyed by destination table alias. Each has colDestination,
		/// colDestinationWithUnit, colSource, colSourceUnit and colDestinationType, and
		/// colSourceUnit also carries a date format for date fields.
		/// </summary>
		Dictionary<string, DataTable> m_mappingTables = new Dictionary<string, DataTable>();
		/// <summary>
		/// Builds a new read-only wrapper on each read, but the wrapper sees the live dictionary
		/// and the DataTables inside it stay editable.
		/// </summary>
		public ReadOnlyDictionary<string, DataTable> MappingTables {
			get {
				return new ReadOnlyDictionary<string, DataTable>(m_mappingTables);
			}
		}

		/// <summary>
		/// Converted data keyed by the same aliases as m_mappingTables; the Remove and Validate
		/// methods change these tables in place or swap them out.
		/// </summary>
		Dictionary<string, DataTable> m_mappedTables = new Dictionary<string, DataTable>();
		public Dictionary<string, DataTable> MappedTables {
			get {
				return m_mappedTables;
			}
		}
		
		public System.Data.DataTable SourceTable { get; set; }

		/// <summary>
		/// Captures the current state for saving. ChemicalParameterMappings and UnitMappings are
		/// only non-null once UpdateMappedTableWithParameterId and ConvertSampleAnalysisValues have
		/// run.
		/// </summary>
		public ImportMappingSettings GetImportSettings() {
			return new ImportMappingSettings {
				UseStationId = MapStationIdsInsteadOfNames,
				SouceColunmForParameterUnit = SourceParameterUnitColumnName,
				ChemicalParameterMappings = m_chemicalParameterMappingTable,
				TableMappingSettings = GetTableMappingSettings(),
				UnitMappings = m_unitMapping
			};
		}

		/// <summary>
		/// Turns each grid into a TableMappingSettings that lists only rows with a real source
		/// column, so "None" and blank choices are left out. A table that has no mapped rows is
		/// left out entirely, which means CreateMappingTable cannot restore it from these settings.
		/// </summary>
		private List<TableMappingSettings> GetTableMappingSettings() {
			List<TableMappingSettings> tableMappingSettings = new List<TableMappingSettings>();
			foreach (var tableMapping in m_mappingTables) {
				string tableAlias = tableMapping.Key;
				DataTable mappingTable = tableMapping.Value;

				var tableMappingSetting = new TableMappingSettings();
				tableMappingSetting.TargetTableAlias = tableAlias;
				List<FieldMappingSettings> fieldsMappingSetting = new List<FieldMappingSettings>();
				foreach (DataRow row in mappingTable.Rows) {
					string destinationFieldName = row["colDestination"] as string;
					string sourceColumnName = row["colSource"] as string;
					string unit = row["colSourceUnit"] as string;

					if (IsFieldMapped(sourceColumnName)) {
						FieldMappingSettings fieldSetting = new FieldMappingSettings();
						fieldSetting.TargetFieldAlias = destinationFieldName;
						fieldSetting.SourceColumnName = sourceColumnName;
						fieldSetting.SourceUnit = unit;
						fieldsMappingSetting.Add(fieldSetting);
					}
				}
				if (fieldsMappingSetting.Count > 0) {
					tableMappingSetting.FieldsMappingSettings = fieldsMappingSetting;

					tableMappingSettings.Add(tableMappingSetting);
				}
			}
			return tableMappingSettings;
		}

		/// <summary>
		/// Only the grid is removed; any MappedTables entry under the same alias stays until
		/// CreateMappedTables rebuilds the dictionary.
		/// </summary>
		public void RemoveMappingTable(string tableAlias) {
			if (MappingTables.ContainsKey(tableAlias)) {
				m_mappingTables.Remove(tableAlias);
			}
		}

		/// <summary>
		/// Returns the existing grid when the alias already has one, so saved settings passed on a
		/// later call do not replace earlier choices. Callers must set SourceTable first, since
		/// auto-matching and restored mappings look up its columns.
		/// </summary>
		public DataTable CreateMappingTable(Data.Table tableTemplate, ImportMappingSettings mappingSettings = null) {
			if (tableTemplate == null) {
				throw new ArgumentNullException("Cannot create mapping of null table");
			}
			if (MappingTables.ContainsKey(tableTemplate.Alias)) {
				return MappingTables[tableTemplate.Alias];
			}

			var mappingTable = new DataTable();
			if (tableTemplate == null) {
				return mappingTable;
			}
			Logger.LogVerbose($"Creating table mapping for table {tableTemplate.Name}");
			mappingTable.TableName = tableTemplate.Alias;
			mappingTable.Columns.Add("colDestination");
			mappingTable.Columns.Add("colDestinationWithUnit");
			mappingTable.Columns.Add("colSource");
			mappingTable.Columns.Add("colSourceUnit");
			mappingTable.Columns.Add("colDestinationType");
			mappingTable.Columns["colDestination"].Caption = Core.Properties.Resources.Destination;
			mappingTable.Columns["colDestinationWithUnit"].Caption = Core.Properties.Resources.Destination;
			mappingTable.Columns["colSource"].Caption = Core.Properties.Resources.Source;
			mappingTable.Columns["colSourceUnit"].Caption = Core.Properties.Resources.SourceUnit;
			mappingTable.Columns["colDestinationType"].Caption = Core.Properties.Resources.DestinationType;

			TableMappingSettings settingForMappingTable = null;
			// Looks up the saved entry for this table by alias, ignoring case; when none matches,
			// settingForMappingTable stays null and every row of this grid is left unmapped.
			if (mappingSettings != null && mappingSettings.HasData()) {
				settingForMappingTable = mappingSettings.TableMappingSettings.Where(s => s.TargetTableAlias.Equals(tableTemplate.Alias, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
			}

			// A field gets a row when station IDs are being mapped and it is a station ID or FK.
			// Otherwise it must be non-identity (unless the settings allow identity), exposed, and
			// visible, a station FK or non-nullable, and it must not be the station ID of the
			// station table itself.
			foreach (var fieldTemplate in tableTemplate.Fields) {
				// If there is a mapped station ID field then we don't show any other station fields except the FK
				if (MapStationIdsInsteadOfNames && (fieldTemplate.IsStationFK() || fieldTemplate.IsStationID()) ||
					(!fieldTemplate.Identity || (mappingSettings != null && mappingSettings.AllowMapIdentityField)) &&
					fieldTemplate.Exposed &&
					(fieldTemplate.Visible || fieldTemplate.IsStationFK() || !fieldTemplate.Nullable) &&
					!(tableTemplate.IsStationTable() && fieldTemplate.IsStationID())) {
					var row = mappingTable.NewRow();
					string unitName = string.Empty;

					var unitItem = fieldTemplate.GetUnitItem();
					if (unitItem != null) {
						unitName = $" ({unitItem.ShortName})";
					}

					row["colDestination"] = fieldTemplate.Alias;
					row["colDestinationWithUnit"] = $"{fieldTemplate.Alias}{unitName}";
					// Foreign keys that ForceMappingToBeString picks are typed String here so the
					// grid and the mapped column hold the text from the source rather than an
					// integer key.
					if (ForceMappingToBeString(fieldTemplate)) {
						row["colDestinationType"] = Data.DataType.String.ToString();
					} else {
						row["colDestinationType"] = fieldTemplate.DataType.ToString();
					}

					string sourceColumnName = string.Empty;
					// With no saved table settings, a field is auto-matched to a source column of
					// the same alias, or failing that the same name. Reading ColumnName back
					// stores the source's own spelling of the name.
					if (mappingSettings == null || mappingSettings.TableMappingSettings.Count == 0) {
						if (SourceTable.Columns.Contains(fieldTemplate.Alias)) {
							sourceColumnName = SourceTable.Columns[fieldTemplate.Alias].ColumnName;
						} else if (SourceTable.Columns.Contains(fieldTemplate.Name)) {
							sourceColumnName = SourceTable.Columns[fieldTemplate.Name].ColumnName;
						}
						if (!sourceColumnName.Equals(string.Empty)) {
							Logger.LogVerbose($"  Auto-mapping source {sourceColumnName} to field {fieldTemplate.Name}");
							row["colSource"] = sourceColumnName;
						}
					} else if (settingForMappingTable != null) {
						FieldMappingSettings fieldSetting = settingForMappingTable.FieldsMappingSettings.Where(f => f.TargetFieldAlias.Equals(fieldTemplate.Alias, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
						// A saved mapping is restored only when its source column is still present
						// in the current SourceTable, so a file that lacks that column leaves the
						// field unmapped.
						if (fieldSetting != null && SourceTable.Columns.Contains(fieldSetting.SourceColumnName)) {

							Logger.LogVerbose($"  Mapping saved source {fieldSetting.SourceColumnName} to field {fieldTemplate.Name}");
							row["colSource"] = fieldSetting.SourceColumnName;
							row["colSourceUnit"] = fieldSetting.SourceUnit;
						}
					}
					mappingTable.Rows.Add(row);
				}
			}

			// Rows are accepted before the destination columns turn read-only, so the grid starts
			// with no pending changes and the user can edit only colSource and colSourceUnit.
			mappingTable.AcceptChanges();

			// Make grid cells read-only
			mappingTable.Columns["colDestination"].ReadOnly = true;
			mappingTable.Columns["colDestinationWithUnit"].ReadOnly = true;
			mappingTable.Columns["colDestinationType"].ReadOnly = true;

			m_mappingTables.Add(tableTemplate.Alias, mappingTable);

			return mappingTable;
		}

		/// <summary>
		/// Checks that saved settings agree with the grids built for the current file. It returns
		/// an error at the first saved field whose table has no grid, whose source column is mapped
		/// to a different destination, or whose source column is not chosen at all; null means
		/// every saved field matched.
		/// </summary>
		public ValidationLog VerifyConsistency(ImportMappingSettings settings) {
			if (settings == null) {
				return null;
			}

			foreach (var tableMappingSettings in settings.TableMappingSettings) {

				foreach (var fieldMappingSettings in tableMappingSettings.FieldsMappingSettings) {
					if (!MappingTables.ContainsKey(tableMappingSettings.TargetTableAlias)) {
						// different file needs the same mapping for our situation to work, sadly verify cannot continue past first error
						return new ValidationLog(ValidationResultType.Error, string.Format(Core.Properties.Resources.MultiFileMappingError, fieldMappingSettings.SourceColumnName));
					}

					bool mappingVerified = false;
					foreach (DataRow row in MappingTables[tableMappingSettings.TargetTableAlias].Rows) {
						// Both sides are compared as objects, so the match is case-sensitive and a
						// blank DBNull cell never matches a saved column name.
						if (row["colSource"].Equals(fieldMappingSettings.SourceColumnName)) {
							if (!row["colDestination"].Equals(fieldMappingSettings.TargetFieldAlias)) {
								// different file needs the same mapping for our situation to work, sadly verify cannot continue past first error
								return new ValidationLog(ValidationResultType.Error, string.Format(Core.Properties.Resources.MultiFileMappingError, fieldMappingSettings.SourceColumnName));
							}
							mappingVerified = true;
							break;
						}
					}
					// different file needs the same mapping for our situation to work, sadly verify cannot continue past first error
					if (!mappingVerified) {
						return new ValidationLog(ValidationResultType.Error, string.Format(Core.Properties.Resources.MultiFileMappingError, fieldMappingSettings.SourceColumnName));
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns true for a field whose foreign key points at the ID of station, or the Id of
		/// Unit, SYS_Sample or Parameter, so the user maps text to it. For a station key under ID
		/// mapping it returns false at once without looking at the field's other keys.
		/// </summary>
		bool ForceMappingToBeString(Field fieldToMap) {

			foreach (ForeignKey fk in fieldToMap.ForeignKeys) {
				if (fk.ReferencedTable.Name.Equals("station", StringComparison.InvariantCultureIgnoreCase)) {
					if (MapStationIdsInsteadOfNames) {
						return false;
					}

					// The referenced and referencing field lists are paired by index; only the
					// pair in which this field points at the ID column counts.
					for (int fcnt = 0; fcnt < fk.ReferencedFields.Count; fcnt++) {
						if (fk.ReferencingFields[fcnt] == fieldToMap && fk.ReferencedFields[fcnt].Name.Equals("ID", StringComparison.InvariantCultureIgnoreCase)) {
							return true;
						}
					}
				}

				if (fk.ReferencedTable.Name.Equals("Unit", StringComparison.InvariantCultureIgnoreCase)) {
					for (int fcnt = 0; fcnt < fk.ReferencedFields.Count; fcnt++) {
						if (fk.ReferencingFields[fcnt] == fieldToMap && fk.ReferencedFields[fcnt].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase)) {
							return true;
						}
					}
				}

				if (fk.ReferencedTable.Name.Equals("SYS_Sample", StringComparison.InvariantCultureIgnoreCase)) {
					for (int fcnt = 0; fcnt < fk.ReferencedFields.Count; fcnt++) {
						if (fk.ReferencingFields[fcnt] == fieldToMap && fk.ReferencedFields[fcnt].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase)) {
							return true;
						}
					}
				}

				if (fk.ReferencedTable.Name.Equals("Parameter", StringComparison.InvariantCultureIgnoreCase)) {
					for (int fcnt = 0; fcnt < fk.ReferencedFields.Count; fcnt++) {
						if (fk.ReferencingFields[fcnt] == fieldToMap && fk.ReferencedFields[fcnt].Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase)) {
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Builds the choices for a source drop-down. The first entry is always the localized
		/// "None" text, which IsFieldMapped treats as unmapped, and a column named rowid in any
		/// case is never offered.
		/// </summary>
		public List<string> GetSourceColumnNames(bool dataTypeStringOnly = false) {
			var sourceList = new List<string>();
			sourceList.Add(Core.Properties.Resources.None);
			if (SourceTable != null) {
				foreach (DataColumn column in SourceTable.Columns) {
					if (!column.ColumnName.ToLower().Equals("rowid")) {
						if (dataTypeStringOnly == false || (dataTypeStringOnly == true && column.DataType == typeof(string))) {
							sourceList.Add(column.ColumnName);
						}
					}
				}
			}
			return sourceList;
		}

		/// <summary>
		/// Returns an empty string unless the importer reports the sample analysis table as mapped;
		/// when it is, a missing ParameterId row throws in
		/// GetSourceColumnMappedToDestinationColumnName.
		/// </summary>
		public string GetSourceColumnMappedToParameterId() {
			string parameterSourceColumnName = string.Empty;
			if (_importer.IsSampleAnalysisTableMapped) {
				parameterSourceColumnName = GetSourceColumnMappedToDestinationColumnName(KnownTables.SampleAnalysis, KnownFields.SampleAnalysis.ParameterId.Alias);
			}
			return parameterSourceColumnName;
		}

		/// <summary>
		/// Lists each unit spelling once, ignoring case and keeping the first spelling seen, so
		/// "mg/L", "MG/L", "ug/L" gives "mg/L" and "ug/L".
		/// </summary>
		public List<string> GetSourceUnits() {
			if (string.IsNullOrWhiteSpace(SourceParameterUnitColumnName)) {
				throw new InvalidOperationException("SourceParameterUnitColumnName should be set by now");
			}

			return SourceTable.AsEnumerable().Select(r => r.Field<string>(SourceParameterUnitColumnName)).ToList().Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
		}

		/// <summary>
		/// Returns the .NET type name of a source column, such as "String" or "Double", or an empty
		/// string when the name is unmapped or not in SourceTable.
		/// </summary>
		public string GetSourceType(string sourceColumnName) {
			var sourceType = string.Empty;
			if (IsFieldMapped(sourceColumnName) && SourceTable != null && SourceTable.Columns.Count > 0 && SourceTable.Columns.Contains(sourceColumnName)) {
				sourceType = SourceTable.Columns[sourceColumnName].DataType.Name;
			}
			return sourceType;
		}

		/// <summary>
		/// Filled by CreateMappedTables from the station table's name column, untrimmed;
		/// ValidateStationsToBeIncluded reads it to skip stations that arrive with this import.
		/// </summary>
		List<string> m_stationNamesToBeAdded = new List<string>();
		/// <summary>
		/// Distinct trimmed non-blank station names or IDs found in station-related tables; read by
		/// StationsToAdd and ValidateStationsToBeIncluded.
		/// </summary>
		List<string> m_stationNamesInStationRelatedTables = new List<string>();

		/// <summary>
		/// Rebuilds every mapped table from SourceTable and the current grids. Station lists, the
		/// unprojected station copy and the projection flag are reset first, so coordinate
		/// conversion has to be redone after this call.
		/// </summary>
		public void CreateMappedTables() {
			m_mappedTables.Clear();
			m_stationNamesInStationRelatedTables = new List<string>();
			m_stationNamesToBeAdded = new List<string>();
			m_unconvertedLocationTable = null;
			XYProjectionTransformationApplied = false;

			foreach (var mapping in m_mappingTables) {
				Data.Table t = m_template.GetTableByAlias(mapping.Key);

				bool isStationTable = t.IsStationTable();
				bool isStationRelatedTable = t.IsStationRelatedTable();
				string colStationNameAlias = string.Empty;
				// For the station table the station name's source column is used; for
				// station-related tables the source column of their station ID field is used. A
				// blank result turns both station flags off, so no names are collected for that
				// table.
				if (isStationTable) {
					colStationNameAlias = GetSourceColumnMappedToDestinationColumnName(t, KnownFields.Station.Name.Alias);
				} else if (isStationRelatedTable) {
					colStationNameAlias = GetSourceColumnMappedToDestinationColumnName(t, t.GetStationIdField().Alias);
				}
				if (string.IsNullOrWhiteSpace(colStationNameAlias)) {
					isStationTable = false;
					isStationRelatedTable = false;
				}

				DataTable tableMapping = mapping.Value;
				var sourceTable = new DataTable();
				sourceTable.TableName = t.Name;
				//Create columns in the new table
				foreach (DataRow row in tableMapping.Rows) {
					if (CancelValidation) {
						CancelImportValidation();
					}
					if (IsFieldMapped(row["colSource"] as string)) {
						Type type = DotNetTypes.GetType(row["colDestinationType"].ToString());
						var column = new DataColumn(row["colDestination"].ToString(), type);
						column.Caption = row["colDestinationWithUnit"].ToString();
						column.ExtendedProperties.Add("SourceUnit", row["colSourceUnit"].ToString());
						column.ExtendedProperties.Add("SourceColumnName", row["colSource"].ToString());
						sourceTable.Columns.Add(column);
					}
				}

				// add the source parameter unit column if it is a chemical table (i.e target Table is Sample Analysis table)
				// this is only applicalbe to SesarChem and EnviroChem 
				if (!string.IsNullOrWhiteSpace(SourceParameterUnitColumnName) && _importer.IsSampleAnalysisTableMapped && t.Name.Equals(KnownTables.SampleAnalysis.Name, StringComparison.CurrentCultureIgnoreCase)) {
					// This extra column carries each row's source unit text for
					// ConvertSampleAnalysisValues; it has no destination field, so ConvertValue
					// gets a null field and returns the text trimmed.
					DataColumn columnParameter = new DataColumn("colParameterUnit", typeof(string));
					columnParameter.ExtendedProperties.Add("SourceUnit", "");
					columnParameter.ExtendedProperties.Add("SourceColumnName", SourceParameterUnitColumnName);
					sourceTable.Columns.Add(columnParameter);
				}

				// True only for the Sample table when sample analysis is also mapped and the
				// sample name column exists; then just the first row for each sample name is kept.
				bool sample_PrimaryKey_Sample_PrimaryKey = (t.Name.Equals(KnownTables.Sample.Name, StringComparison.CurrentCultureIgnoreCase) && _importer.IsSampleAnalysisTableMapped && sourceTable.Columns.Contains(KnownFields.Sample.Name.Alias));

				List<string> uniqueRows = new List<string>();

				List<string> uniqueSamples = new List<string>();

				foreach (DataRow row in SourceTable.Rows) {
					if (CancelValidation) {
						CancelImportValidation();
					}
					DataRow newRow = sourceTable.NewRow();
					string uniqueRow = string.Empty;
					foreach (DataColumn column in sourceTable.Columns) {
						string destinationColName = column.ColumnName;
						string sourceColName = column.ExtendedProperties["SourceColumnName"].ToString();

						// When the recorded source name is not a column of SourceTable, the name
						// itself becomes the value for every row, and ValidateMappedTypesMismatch
						// checks it the same way.
						object fieldValue = sourceColName;
						if (SourceTable.Columns.Contains(sourceColName)) {
							if (column.DataType == typeof(string)) {
								// Interpolation turns DBNull into an empty string, so string
								// columns receive "" rather than DBNull before trimming.
								fieldValue = $"{row[sourceColName]}".Trim();
							} else {
								fieldValue = row[sourceColName];
							}
						}

						try {
							Field destinationField = t.GetFieldByAlias(destinationColName);
							CoordinateType projectCoordinateType;
							// Reading SourceCoordinateSystem may throw; the catch falls back to
							// Geographic, which means station X and Y skip unit conversion.
							try {
								projectCoordinateType = _importer.SourceCoordinateSystem.CoordinateType;
							} catch {
								projectCoordinateType = CoordinateType.Geographic; //probably from studio operation != import, so coordinate sys is not set
							}
							newRow[destinationColName] = ConvertValue(destinationField, fieldValue, column.ExtendedProperties["SourceUnit"].ToString(), projectCoordinateType == CoordinateType.NonEarth);
						} catch (Exception ex) {
							newRow.SetColumnError(destinationColName, string.Format(Core.Properties.Resources.ValueIsNotValidNumber, fieldValue));
							Logger.LogMessage("Error creating mapped table:" + Environment.NewLine + ex.Message, LoggingLevel.Verbose);
						}
						// Builds a row key by joining every converted value with "-", so the
						// values "W1" and 5 give "W1-5-".
						uniqueRow = uniqueRow + newRow[destinationColName].ToString() + "-";
					}

					// Station names are collected from the raw source row before the duplicate and
					// empty checks below, so a skipped row still contributes its station.
					if (SourceTable.Columns.Contains(colStationNameAlias)) {
						if (isStationTable) {
							if (!m_stationNamesToBeAdded.Contains(row[colStationNameAlias].ToString())) {
								m_stationNamesToBeAdded.Add(row[colStationNameAlias].ToString());
							}
						} else if (isStationRelatedTable) {
							string stationName = row[colStationNameAlias].ToString().Trim();
							if (!string.IsNullOrWhiteSpace(stationName)) {
								if (!m_stationNamesInStationRelatedTables.Contains(stationName)) {
									m_stationNamesInStationRelatedTables.Add(stationName);
								}
							}
						}
					}

					// A key made only of dashes means every value was empty, so the row is
					// dropped; an identical key seen earlier drops the row as an exact duplicate.
					if (!string.IsNullOrWhiteSpace(uniqueRow.Replace("-", ""))) {
						if (!uniqueRows.Contains(uniqueRow)) {

							if (sample_PrimaryKey_Sample_PrimaryKey) {
								var sample_PrimaryKey = newRow[KnownFields.Sample.Name.Alias].ToString();

								// A repeated sample name skips the row without recording its key,
								// so other rows carrying that sample name are dropped the same
								// way.
								if (uniqueSamples.Contains(sample_PrimaryKey)) {
									continue;
								} else {
									uniqueSamples.Add(sample_PrimaryKey);
								}
							}
							sourceTable.Rows.Add(newRow);

							uniqueRows.Add(uniqueRow);
						}
					}
				}
				sourceTable.AcceptChanges(); // this is needed for validation duplicate detection to work
				m_mappedTables[mapping.Key] = sourceTable;
			}
		}

		/// <summary>
		/// Runs the checks in a fixed order over the tables from CreateMappedTables, checking
		/// CancelValidation between steps. ValidateRequiredList runs before the duplicate checks
		/// and rewrites list values to the list's own casing, and ValidateEmptyPrimaryKeys sets the
		/// row errors that RemoveMappedTableRowsWithErrors uses.
		/// </summary>
		public List<ValidationLog> ValidateMappedData(IStationDisambiguator unambiguousStation) {
			var result = new List<ValidationLog>();

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			Stopwatch stopWatch = new Stopwatch();
			var log = ValidateSourceIsMapped(result.Count);
			if (log != null && log.Count > 0) {
				result.AddRange(log);
			}

			stopWatch.Start();
			var log2 = ValidateRequiredList(result.Count);
			if (log2 != null && log2.Count > 0) {
				result.AddRange(log2);
			}
			stopWatch.Stop();
			LogVerbose("ValidateRequiredList time =>", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log4 = ValidateEmptyPrimaryKeys(result.Count);
			if (log4 != null && log4.Count > 0) {
				result.AddRange(log4);
			}
			stopWatch.Stop();
			LogVerbose("ValidateEmptyPrimaryKeys time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log7 = ValidateEmptyXYCoordinate(result.Count);
			if (log7 != null) {
				result.Add(log7);
			}
			stopWatch.Stop();
			LogVerbose("ValidateEmptyXYCoordinate time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log8 = ValidateStationsToBeIncluded(result.Count, unambiguousStation);
			if (log8 != null) {
				result.Add(log8);
			}
			stopWatch.Stop();
			LogVerbose("ValidateStationsToBeIncluded time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log9 = ValidateSourceDuplicateStationNameForStationTable(result.Count);
			if (log9 != null) {
				result.Add(log9);
			}
			stopWatch.Stop();
			LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log10 = ValidateSourceDuplicateSampleName(result.Count);
			if (log10 != null) {
				result.Add(log10);
			}
			stopWatch.Stop();
			LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log1mm = ValidateSourceDuplicateSampleAnalysis(result.Count);
			if (log1mm != null) {
				result.Add(log1mm);
			}
			stopWatch.Stop();
			LogVerbose("ValidateSourceDuplicateStationNameForStationTable time => ", stopWatch.Elapsed);

			if (CancelValidation) {
				throw new OperationCanceledException();
			}
			stopWatch.Start();
			var log11 = ValidateSourceHasDuplicateRecords();
			if (log11 != null && log11.Count > 0) {
				result.AddRange(log11);
			}
			stopWatch.Stop();
			LogVerbose("ValidateSourceHasDuplicateRecords time => ", stopWatch.Elapsed);
			return result;
		}

		/// <summary>
		/// A source counts as mapped only when it is not blank and is not the localized "None"
		/// entry that GetSourceColumnNames puts first.
		/// </summary>
		public bool IsFieldMapped(string sourceFieldName) {
			return !string.IsNullOrWhiteSpace(sourceFieldName) && !sourceFieldName.Equals(Core.Properties.Resources.None);
		}

		/// <summary>
		/// Returns an error only when the grid has the sample analysis Value row and its source is
		/// blank; a grid without that row passes.
		/// </summary>
		public ValidationLog ValidateSampleImportValueMappedMapping() {
			if (!_importer.IsSampleAnalysisTableMapped) {
				return null;
			}
			if (!MappingTables.ContainsKey(KnownTables.SampleAnalysis.Alias)) {
				return null;
			}

			foreach (DataRow row in MappingTables[KnownTables.SampleAnalysis.Alias].Rows) {
				if ((row["colDestination"] as string).Equals(KnownFields.SampleAnalysis.Value.Alias, StringComparison.CurrentCultureIgnoreCase)) {
					if (string.IsNullOrWhiteSpace(row["colSource"] as string)) {
						return new ValidationLog(ValidationResultType.Error, Core.Properties.Resources.AnalysisValueNotMapped, Core.Properties.Resources.PleaseMapAnalysisValue);
					}
					return null;
				}
			}
			return null;
		}

		public ValidationLog ValidateSampleImportParameterUnitSourceColumnNameMapping() {
			if (_importer.IsSampleAnalysisTableMapped) {
				if (string.IsNullOrWhiteSpace(SourceParameterUnitColumnName)) {
					return new ValidationLog(ValidationResultType.Error, Core.Properties.Resources.UnitNotMapped, Core.Properties.Resources.SourceParameterUnitNotMapped);
				}
			}
			return null;
		}

		/// <summary>
		/// Reports numeric fields that carry a unit and have a source column but no source unit.
		/// Station X and Y are exempt unless the project is NonEarth, matching ConvertValue, which
		/// leaves geographic coordinates unconverted.
		/// </summary>
		public ValidationLog ValidateFieldAndUnitsAreMapped(int errorNumber, CoordinateType projectCoordinateType) {
			var results = CreateRequiredFieldErrorsTable();

			foreach (var item in m_mappingTables) {
				string tableAlias = item.Key;
				Data.Table table = m_template.GetTableByAlias(tableAlias);
				bool isStationTable = table.IsStationTable();
				// required field verification
				foreach (DataRow row in item.Value.Rows) {
					string source = row["colSource"] as string;
					if (IsFieldMapped(source)) {
						string destination = row["colDestination"].ToString();
						Field field = table.GetFieldByAlias(destination);

						// are there any numeric fileds with unit that are not mapped
						if (field.DataType.IsNumeric() && field.UnitId > 0 && !IsFieldMapped(row["colSourceUnit"] as string)) {
							if (!(isStationTable && field.IsStationXorY() && projectCoordinateType != CoordinateType.NonEarth)) {
								var resultRow = results.NewRow();
								resultRow["tableName"] = tableAlias;
								resultRow["RequiredFieldNotMapped"] = field.Alias;
								results.Rows.Add(resultRow);
							}
						}
					}
				}
			}
			if (results.Rows.Count > 0) {
				string longDescription = Core.Properties.Resources.UnitNotMapped;
				return new ValidationLog(ValidationResultType.Error, Core.Properties.Resources.UnitNotMapped, longDescription, results);
			}
			return null;
		}

		/// <summary>
		/// Lists each field that is non-nullable, has no default value and has no source column,
		/// one row per field in a table with tableName and field alias.
		/// </summary>
		public ValidationLog ValidateRequiredFieldAreMapped(int errorNumber) {
			var results = CreateRequiredFieldErrorsTable();

			foreach (var item in m_mappingTables) {
				string tableAlias = item.Key;
				DataTable tableMapping = item.Value;
				Data.Table table = m_template.GetTableByAlias(tableAlias);
				// required field verification
				foreach (DataRow row in tableMapping.Rows) {
					string destination = row["colDestination"] as string;
					string source = row["colSource"] as string;
					Field field = table.GetFieldByAlias(destination);
					if (field == null || (!field.Nullable && string.IsNullOrEmpty(field.DefaultValue) && !IsFieldMapped(source))
					) {
						var resultRow = results.NewRow();
						resultRow["tableName"] = tableAlias;
						resultRow["RequiredFieldNotMapped"] = field.Alias;
						results.Rows.Add(resultRow);
					}
				}
			}
			if (results.Rows.Count > 0) {
				string longDescription = Core.Properties.Resources.RequiredNotMapped;
				return new ValidationLog(ValidationResultType.Error, Core.Properties.Resources.FailedDBConstraint, longDescription, results);
			}
			return null;

		}

		/// <summary>
		/// Checks raw SourceTable values against each mapped non-string destination type, marking
		/// bad cells on the source rows with SetColumnError. The log it returns copies every source
		/// row that has any error, including errors set earlier, for
		/// RemoveSourceTableRowsWithErrors.
		/// </summary>
		public ValidationLog ValidateMappedTypesMismatch(int errorNumber) {
			bool atLeastOneTypeMismatchFound = false;

			foreach (KeyValuePair<string, DataTable> item in m_mappingTables) {
				string tableAlias = item.Key;
				DataTable tableMapping = item.Value;
				Data.Table table = m_template.GetTableByAlias(tableAlias);
				foreach (DataRow row in tableMapping.Rows) {
					string sourceUnitOrDateFormat = row["colSourceUnit"]?.ToString(); // it contains source unit or date.ToString(customformat)
					string source = row["colSource"] as string;
					if (IsFieldMapped(source)) {
						string destination = row["colDestination"] as string;

						Field field = table.GetFieldByAlias(destination);
						DataType fieldDataType = field.DataType;
						// Fields forced to String by ForceMappingToBeString are skipped because
						// their text is resolved by name, not parsed.
						if (fieldDataType != DataType.String && !ForceMappingToBeString(field)) { // column in mapping is string to allow validation
							bool sourceNotInDataTable = SourceTable.Columns.Contains(source) == false;
							foreach (DataRow dataRow in SourceTable.Rows) {
								string fieldValue = source;
								if (!sourceNotInDataTable) {
									fieldValue = dataRow[source].ToString();
								}
								// Blank values are checked only for fields that are non-nullable
								// and not identity; such a field with no default value gets the
								// empty-value error.
								if (!string.IsNullOrWhiteSpace(fieldValue) || !field.Nullable && !field.Identity) {
									if (string.IsNullOrWhiteSpace(fieldValue) && !field.Nullable && string.IsNullOrEmpty(field.DefaultValue)) {
										dataRow.SetColumnError(source, string.Format(Core.Properties.Resources.EmptyValuesNotAllowed, destination));
										atLeastOneTypeMismatchFound = true;
									} else if (fieldDataType.IsNumeric()) {
										double result = 0;
										// Numbers are parsed with the source table's locale and
										// NumberStyles.Any, so thousands separators and currency
										// symbols are accepted.
										if (double.TryParse(fieldValue, NumberStyles.Any, SourceTable.Locale, out result) == false) {
											dataRow.SetColumnError(source, string.Format(Core.Properties.Resources.ValueIsNotValidNumber, fieldValue));
											atLeastOneTypeMismatchFound = true;
										}
									} else if (fieldDataType.IsDateAndOrTime()) {
										DateTime dt, localDt;
										TimeSpan ts;
										double dtNumericOA;
										// A date passes when the colSourceUnit format matches
										// exactly, or an invariant parse works; a Time field also
										// passes as a TimeSpan or as a day fraction, so "0.5" is
										// noon and "1" fails.
										if (
												(string.IsNullOrWhiteSpace(sourceUnitOrDateFormat) || DateTime.TryParseExact(fieldValue.Trim(), sourceUnitOrDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) == false)
												&&
												DateTime.TryParse(fieldValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out localDt) == false
												&&
												(fieldDataType != DataType.Time || TimeSpan.TryParse(fieldValue, CultureInfo.InvariantCulture, out ts) == false)
												&&
												(fieldDataType != DataType.Time || !(double.TryParse(fieldValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dtNumericOA) && dtNumericOA >= 0 && dtNumericOA < 1))
											) {
											dataRow.SetColumnError(source, string.Format(Core.Properties.Resources.ValueIsNotValidDateTime, fieldValue));
											atLeastOneTypeMismatchFound = true;
										}
									} else if (fieldDataType == DataType.Boolean) {
										bool boolValue = false;
										// bool.TryParse accepts only "true" or "false" in any
										// case, so "1" or "yes" marks the cell.
										if (bool.TryParse(fieldValue, out boolValue) == false) {
											dataRow.SetColumnError(source, string.Format(Core.Properties.Resources.ValueIsNotValidBoolean, fieldValue));
											atLeastOneTypeMismatchFound = true;
										}
									}
								}
							}
						}
					}
				}
			}

			if (atLeastOneTypeMismatchFound) {
				DataRow[] errors = SourceTable.GetErrors();
				if (errors.Length > 0) {
					var errorTable = SourceTable.Clone();
					foreach (DataRow row in errors) {
						errorTable.ImportRow(row);
					}
					errorTable.AcceptChanges();
					string longDescription = Core.Properties.Resources.TypeMismatch;
					return new ValidationLog(ValidationResultType.Warning,
							 Core.Properties.Resources.TypeIncompatibility,
							 longDescription,
							 ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors,
							 errorTable);
				}
				return null;
			}
			return null;

		}

		/// <summary>
		/// Compares every non-blank value of a list field in its mapped table with the list items,
		/// ignoring case. Matches are rewritten to the list's own spelling, for example "high"
		/// becomes "High", and each rejected value is listed once in invalidItems.
		/// </summary>
		bool ValidListItems(Data.Field field, out DataTable invalidItems) {

			invalidItems = new DataTable();
			invalidItems.Columns.Add(Core.Properties.Resources.InvalidItemsColumnName, typeof(string));

			var dt = MappedTables[field.Table.Alias];
			List<string> validItems = BaseServices.Lists.GetListValues(field.ListId, true);
			var rejectedItems = new List<string>();

			foreach (DataRow row in dt.Rows) {
				if (!string.IsNullOrWhiteSpace(row[field.Alias] as string)) {
					string sourceItem = row[field.Alias].ToString();

					string foundItem = validItems.Find(oo => oo.Equals(sourceItem, StringComparison.OrdinalIgnoreCase));
					if (string.IsNullOrEmpty(foundItem)) {
						if (!rejectedItems.Contains(sourceItem, StringComparer.OrdinalIgnoreCase)) {
							DataRow dataRow = invalidItems.NewRow();
							dataRow[Core.Properties.Resources.InvalidItemsColumnName] = sourceItem;
							invalidItems.Rows.Add(dataRow);
							rejectedItems.Add(sourceItem);
						}
					} else if (!foundItem.Equals(sourceItem, StringComparison.Ordinal)) {
						// update row to have the right list item with right casing letters
						row[field.Alias] = foundItem;
					}
				}
			}
			// Accepting here keeps the casing rewrites from looking like pending edits to the
			// duplicate checks that run later.
			dt.AcceptChanges(); // commit row changes

			return invalidItems.Rows.Count > 0 ? false : true;
		}

		/// <summary>
		/// Checks only fields with a Required list style whose column exists in the mapped table;
		/// one warning per failing field carries the field in Tag for
		/// RemoveRecordsWithInvalidListItems. It returns null rather than an empty list when all
		/// fields pass.
		/// </summary>
		public IList<ValidationLog> ValidateRequiredList(int errorNumber) {

			List<ValidationLog> resultLogs = new List<ValidationLog>();

			foreach (string tableName in this.MappedTables.Keys) {
				foreach (Field field in m_template.GetTableByAlias(tableName).Fields) {
					if (field.ListId != null && field.ListStyle == ListStyle.Required) {
						if (MappedTables[tableName].Columns.Contains(field.Alias)) {

							if (CancelValidation) {
								CancelImportValidation();
							}
							DataTable invalidItems;
							bool isvalid = ValidListItems(field, out invalidItems);
							if (!isvalid) {
								string ldes1 = Core.Properties.Resources.SourceHasInvalidItems;
								ValidationLog log = new ValidationLog(ValidationResultType.Warning, string.Format(Core.Properties.Resources.FieldHasInvalidListItems, field.Alias), ldes1, ValidationLogActionRequiredType.ListItem_AppendOrReject, invalidItems);
								log.Tag = field;
								resultLogs.Add(log);
							}
						}
					}
				}
			}

			if (resultLogs.Count > 0) {
				return resultLogs;

			}

			return null;

		}

		public IList<ValidationLog> ValidateSourceIsMapped(int errorNumber) {
			return new List<ValidationLog>();
		}

		/// <summary>
		/// Groups the mapped station rows by ID when station IDs are mapped, otherwise by name;
		/// grouping compares the boxed values, so "W1" and "w1" stay apart. Every row of each
		/// group, including the first, goes into the log table.
		/// </summary>
		public ValidationLog ValidateSourceDuplicateStationNameForStationTable(int errorNumber) {
			Data.Table table = m_template.GetTableByName("station");
			if (!MappedTables.Keys.Contains(table.Alias)) {
				return null;
			}

			System.Data.DataTable mappedDataTable = m_mappedTables[table.Alias];
			System.Data.DataTable duplicatedStationTable = mappedDataTable.Clone();

			Field fieldStationName = table.GetFieldByName("Name");
			Field fieldStationId = table.GetFieldByName("ID");

			if (mappedDataTable.Columns.Contains(fieldStationName.Alias)) {
				IEnumerable<System.Linq.IGrouping<object, System.Data.DataRow>> duplicates = null;
				if (MapStationIdsInsteadOfNames) {
					duplicates = from row in mappedDataTable.AsEnumerable()
								 group row by row[fieldStationId.Alias] into gr
								 where gr.Count() > 1
								 select gr;
				} else {
					duplicates = from row in mappedDataTable.AsEnumerable()
								 group row by row[fieldStationName.Alias] into gr
								 where gr.Count() > 1
								 select gr;
				}

				if (duplicates.Any()) {
					foreach (var item in duplicates) {
						foreach (var item2 in item) {
							if (CancelValidation) {
								CancelImportValidation();
							}
							duplicatedStationTable.ImportRow(item2);
						}
					}
					duplicatedStationTable.AcceptChanges();
				}
			}

			if (duplicatedStationTable.Rows.Count > 0) {
				// we remove duplicates
				string longDescription = Core.Properties.Resources.DuplicateNameRemoved;
				return new ValidationLog(ValidationResultType.Information,
						 Core.Properties.Resources.DuplicateStationName,
						 longDescription,
						 ValidationLogActionRequiredType.StationNameDuplication_Remove, duplicatedStationTable);
			}
			return null;
		}

		/// <summary>
		/// Flags sample analysis rows that share both sample and parameter; the anonymous-type key
		/// compares both values, so the same parameter in two samples is not a duplicate.
		/// </summary>
		public ValidationLog ValidateSourceDuplicateSampleAnalysis(int errorNumber) {
			if (!MappedTables.Keys.Contains(KnownTables.SampleAnalysis.Alias)) {
				return null;
			}

			System.Data.DataTable mappedDataTable = m_mappedTables[KnownTables.SampleAnalysis.Alias];
			System.Data.DataTable duplicatedSampleAnalysisTable = mappedDataTable.Clone();

			string parameterColumnName = KnownFields.SampleAnalysis.ParameterId.Alias;
			string sampleColumnName = KnownFields.SampleAnalysis.SampleId.Alias;

			if (mappedDataTable.Columns.Contains(sampleColumnName) && mappedDataTable.Columns.Contains(parameterColumnName)) {
				IEnumerable<System.Linq.IGrouping<object, System.Data.DataRow>> duplicates = from row in mappedDataTable.AsEnumerable()
																							 group row by new { Sample = row[sampleColumnName], Parameter = row[parameterColumnName] } into gr
																							 where gr.Count() > 1
																							 select gr;

				if (duplicates.Any()) {
					foreach (var item in duplicates) {
						foreach (var item2 in item) {
							if (CancelValidation) {
								CancelImportValidation();
							}
							duplicatedSampleAnalysisTable.ImportRow(item2);
						}
					}
					duplicatedSampleAnalysisTable.AcceptChanges();
				}
			}

			if (duplicatedSampleAnalysisTable.Rows.Count > 0) {
				string ldesc = string.Format(Core.Properties.Resources.DuplicateSampleAnalysisInSource, Product.CurrentProduct.ProductName);
				return new ValidationLog(ValidationResultType.Warning,
						Core.Properties.Resources.DuplicateSampleAnalysis,
						ldesc,
						ValidationLogActionRequiredType.UserConfirmationRequired, duplicatedSampleAnalysisTable);
			}
			return null;
		}

		/// <summary>
		/// Groups the mapped Sample rows by sample name and returns every row of any name that
		/// appears more than once.
		/// </summary>
		public ValidationLog ValidateSourceDuplicateSampleName(int errorNumber) {
			if (!MappedTables.Keys.Contains(KnownTables.Sample.Alias)) {
				return null;
			}

			System.Data.DataTable mappedDataTable = m_mappedTables[KnownTables.Sample.Alias];
			System.Data.DataTable duplicatedSampleTable = mappedDataTable.Clone();

			string sampleColumnName = KnownFields.Sample.Name.Alias;

			if (mappedDataTable.Columns.Contains(sampleColumnName)) {
				IEnumerable<System.Linq.IGrouping<object, System.Data.DataRow>> duplicates = null;
				duplicates = from row in mappedDataTable.AsEnumerable()
							 group row by row[sampleColumnName] into gr
							 where gr.Count() > 1
							 select gr;

				if (duplicates.Any()) {
					foreach (var item in duplicates) {
						foreach (var item2 in item) {
							if (CancelValidation) {
								CancelImportValidation();
							}
							duplicatedSampleTable.ImportRow(item2);
						}
					}
					duplicatedSampleTable.AcceptChanges();
				}
			}

			if (duplicatedSampleTable.Rows.Count > 0) {
				string longDescription = Core.Properties.Resources.DuplicateSampleNameInSource;
				return new ValidationLog(ValidationResultType.Warning,
						 Core.Properties.Resources.DuplicateSampleNames,
						 longDescription,
				 ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject, duplicatedSampleTable);
			}
			return null;
		}

		/// <summary>
		/// Runs only when the importer asks for coordinate checks. Station rows that have an X but
		/// no Y, an X outside -180..180 or a Y outside -90..90 get a RowError, and Tag holds the
		/// table alias for RemoveMappedTableRowsWithErrors.
		/// </summary>
		public ValidationLog ValidateXYCoordinates(int errorNumber) {
			if (!_importer.CoordinateVerificationNeeded) {
				return null;
			}

			Data.Table table = m_template.GetTableByName("station");

			if (!m_mappedTables.Keys.Contains(table.Alias)) {
				return null;
			}
			System.Data.DataTable mappedStationDataTable = m_mappedTables[table.Alias];

			string xColumnName = table.GetFieldByName("X").Alias;
			string yColumnName = table.GetFieldByName("Y").Alias;

			if (mappedStationDataTable.Columns.Contains(xColumnName) == false ||
				mappedStationDataTable.Columns.Contains(yColumnName) == false) {
				return null;
			}

			var badCoordinates = mappedStationDataTable.Clone();

			foreach (DataRow row in mappedStationDataTable.Rows) {
				if (row[xColumnName] != null && string.IsNullOrWhiteSpace(row[xColumnName].ToString()) == false) {
					if (row[yColumnName] == null || string.IsNullOrWhiteSpace(row[yColumnName].ToString())) {
						badCoordinates.ImportRow(row);
						row.RowError = Core.Properties.Resources.RowContainsError;
						continue;
					}
					double y = Convert.ToDouble(row[yColumnName]);
					double x = Convert.ToDouble(row[xColumnName]);

					if (x > 180 || x < -180) {
						badCoordinates.ImportRow(row);
						row.RowError = Core.Properties.Resources.RowContainsError;
					} else if (y > 90 || y < -90) {
						badCoordinates.ImportRow(row);
						row.RowError = Core.Properties.Resources.RowContainsError;
					}
				}
			}
			badCoordinates.AcceptChanges();
			mappedStationDataTable.AcceptChanges();

			if (badCoordinates.Rows.Count > 0) {
				string longDescription = Core.Properties.Resources.StationsWithInvalidCoordinates;
				return new ValidationLog(ValidationResultType.Warning,
						Core.Properties.Resources.InvalidCoordinates,
						longDescription,
				 ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors, badCoordinates) { Tag = table.Alias };
			}
			return null;
		}

		/// <summary>
		/// Only the X column is checked: rows with an empty X are copied into an informational log,
		/// and the rows themselves are left unmarked.
		/// </summary>
		public ValidationLog ValidateEmptyXYCoordinate(int errorNumber) {
			Data.Table table = m_template.GetTableByName("station");

			if (!m_mappedTables.Keys.Contains(table.Alias)) {
				return null;
			}
			System.Data.DataTable mappedStationDataTable = m_mappedTables[table.Alias];

			string xColumnName = table.GetFieldByName("X").Alias;
			string yColumnName = table.GetFieldByName("Y").Alias;

			if (mappedStationDataTable.Columns.Contains(xColumnName) == false ||
				mappedStationDataTable.Columns.Contains(yColumnName) == false) {
				return null;
			}

			var emptyCoordinates = mappedStationDataTable.Clone();

			foreach (DataRow row in mappedStationDataTable.Rows) {
				if (row[xColumnName] == null || string.IsNullOrWhiteSpace(row[xColumnName].ToString())) {
					emptyCoordinates.ImportRow(row);
				}
			}
			emptyCoordinates.AcceptChanges();

			if (emptyCoordinates.Rows.Count > 0) {
				string longDescription = Core.Properties.Resources.StationsWithoutCoordintatesInSourceFile;
				return new ValidationLog(ValidationResultType.Information,
						 Core.Properties.Resources.CoordinatesMissing,
						 longDescription,
						 ValidationLogActionRequiredType.NoUserActionNeeded, emptyCoordinates);
			}
			return null;
		}

		/// <summary>
		/// For each mapped table that has rows with empty key values, copies every row with errors
		/// into a warning. That includes cells marked by CreateMappedTables when a conversion
		/// failed, not only the empty keys.
		/// </summary>
		public IList<ValidationLog> ValidateEmptyPrimaryKeys(int errorNumber) {
			List<ValidationLog> result = new List<ValidationLog>();

			foreach (string tableAlias in MappedTables.Keys) {

				Data.Table t = m_template.GetTableByAlias(tableAlias);

				if (FindRecordsWithEmptyPKInSource(t)) {

					DataRow[] errors = MappedTables[tableAlias].GetErrors();
					if (errors.Length > 0) {
						var errorTable = MappedTables[tableAlias].Clone();
						foreach (DataRow row in errors) {
							errorTable.ImportRow(row);
						}
						errorTable.AcceptChanges();

						string ldes = Core.Properties.Resources.FieldsMappedToPKFieldsMustContainData;
						var log = new ValidationLog(ValidationResultType.Warning,
												 Core.Properties.Resources.SourceContainRowsWithEmptyPrimaryKey,
												 ldes,
												 ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors,
												 errorTable);
						log.Tag = t.Alias;
						result.Add(log);
					}
				}
			}
			return result;
		}

		public ValidationLog ValidateSourceUnitMatches(int errorNumber) {
			return null;
		}

		/// <summary>
		/// Lists the station references from related tables that match no station. By name, a
		/// station counts as found when the station table in this import holds it or the importer
		/// resolves it; by ID, it must be in the import or be an integer ID that exists in the
		/// database.
		/// </summary>
		public ValidationLog ValidateStationsToBeIncluded(int errorNumber, IStationDisambiguator unambiguousStation) {
			if (m_stationNamesInStationRelatedTables.Count == 0) {
				return null;
			}

			var stationsToBeIncluded = new DataTable();
			stationsToBeIncluded.Columns.Add("Station Name", typeof(string));

			foreach (var stationName in m_stationNamesInStationRelatedTables) {
				int tmp = -1;
				if (!MapStationIdsInsteadOfNames) {
					if (m_stationNamesToBeAdded.Contains(stationName)) {
						continue;
					} else {
						if (_importer.GetStationIdOptimized(stationName, unambiguousStation).HasValue) {
							continue;
						}
					}
				}

				if (MapStationIdsInsteadOfNames) {
					if (m_stationNamesToBeAdded.Contains(stationName) || (int.TryParse(stationName, out tmp) && BaseServices.Stations.GetStationById(Convert.ToInt32(stationName), true) != null)) {
						continue;
					}
				}

				var row = stationsToBeIncluded.NewRow();
				// Under ID mapping the row reads "Station" plus the ID, so ID 17 becomes
				// "Station17".
				if (MapStationIdsInsteadOfNames) {
					row[0] = "Station" + stationName;
				} else {
					row[0] = stationName;
				}
				stationsToBeIncluded.Rows.Add(row);
			}

			stationsToBeIncluded.AcceptChanges();

			if (stationsToBeIncluded.Rows.Count > 0) {
				string ldesc = Core.Properties.Resources.MissingStationFound;
				return new ValidationLog(ValidationResultType.Information,
						Core.Properties.Resources.StationsWillBeAdded,
						ldesc,
						ValidationLogActionRequiredType.NoUserActionNeeded, stationsToBeIncluded);
			}
			return null;
		}

		/// <summary>
		/// True only for a table whose single primary key field is an identity and whose grid row
		/// for that field has a non-blank source.
		/// </summary>
		public bool IsIdentityPKMapped(Data.Table table) {
			if (!MappingTables.ContainsKey(table.Alias)) {
				return false;
			}

			if (!table.PKIsIdentityField() || !table.HasPrimaryKey || table.PrimaryKeyFields.Count > 1) {
				return false;
			}

			// we expect Identity Primary Key field to be the first row in the mapping e.g station related tables
			string pkFieldAlias = table.PrimaryKeyFields[0].Alias;
			foreach (DataRow row in MappingTables[table.Alias].Rows) {
				if ((row["colDestination"] as string).Equals(pkFieldAlias, StringComparison.InvariantCultureIgnoreCase)) {
					if (string.IsNullOrWhiteSpace(row["colSource"] as string)) {
						return false;
					}
					return true;
				}
			}
			return false;

		}

		/// <summary>
		/// Tables with an identity key left unmapped, or with no key, are skipped unless they are
		/// Sample, Station or Parameter tables. Tag2 is the whole mapped table with its duplicate
		/// flag column, while the log's own table holds only the flagged rows.
		/// </summary>
		public IList<ValidationLog> ValidateSourceHasDuplicateRecords(string tableAlias) {
			var resultLogs = new List<ValidationLog>();

			Data.Table table = m_template.GetTableByAlias(tableAlias);
			bool pkIsIdentityAndNotMapped = table.PKIsIdentityField() && !IsIdentityPKMapped(table);
			if ((pkIsIdentityAndNotMapped) || !table.HasPrimaryKey) {
				if (!table.IsSampleTable() && !table.IsStationTable() && !table.IsParameterTable()) {
					return resultLogs;
				}
			}

			var duplicatedData = new DataTable();
			bool duplicationExists = false;
			try {
				duplicationExists = FindDuplicateNames(table, out duplicatedData);
			} catch (DuplicateDataCheckException) {
				var vLog = new ValidationLog(ValidationResultType.Warning, Core.Properties.Resources.ImportDuplicationFailure, Core.Properties.Resources.ImportDuplicationFailureDescription, ValidationLogActionRequiredType.UserConfirmationRequired, duplicatedData);
				vLog.Tag = table;
				vLog.Tag2 = duplicatedData;
				resultLogs.Add(vLog);
				return resultLogs;
			}

			if (duplicationExists) {
				// This filter reads the flag column that FindDuplicateNames adds; CopyToDataTable
				// is reached only when some rows match, since it cannot build a table from none.
				DataRow[] rows = duplicatedData.Select("zalnevex_internal_duplicated = true");
				if (rows.Length > 0) {
					var duplicatedDataSource = rows.CopyToDataTable();
					string longDescription = Core.Properties.Resources.SourceContainDuplicationsDescritpion;
					var vLog = new ValidationLog(ValidationResultType.Warning,
							  string.Format(Core.Properties.Resources.SourceContainDuplicationsIssue, table.Alias),
							 longDescription,
					 ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject, duplicatedDataSource);
					vLog.Tag = table;
					vLog.Tag2 = duplicatedData;
					resultLogs.Add(vLog);
				}
			}
			return resultLogs;
		}

		public IList<ValidationLog> ValidateSourceHasDuplicateRecords() {
			var resultLogs = new List<ValidationLog>();

			foreach (string tableName in MappedTables.Keys) {
				resultLogs.AddRange(ValidateSourceHasDuplicateRecords(tableName));
			}

			return resultLogs;
		}

		/// <summary>
		/// For each name in stationsToRemove, deletes every mapped station row with that name
		/// except the first. Three rows named "A" lose indexes 2 and 1, and a name listed again in
		/// stationsToRemove then finds one row and removes nothing.
		/// </summary>
		public void RemoveDuplicatedStationsFromStationDataTable(DataTable stationsToRemove) {
			foreach (DataRow sr in stationsToRemove.Rows) {
				Data.Table table = m_template.GetTableByName("station");
				string tableAlias = table.Alias;
				string tableNameField = table.GetFieldByName("Name").Alias;
				if (stationsToRemove.Columns.Contains(tableNameField)) {
					string stationName = sr[tableNameField] as string;
					string colStationAlias = GetColStationAlias(table);

					if (!string.IsNullOrEmpty(colStationAlias)) {
						if (MappedTables.Keys.Contains(tableAlias)) {
							System.Data.DataTable sourceDataTable = MappedTables[tableAlias];

							List<DataRow> duplicateRows = (from DataRow row in sourceDataTable.AsEnumerable()
														   where row.Field<string>(colStationAlias) == stationName
														   select row).ToList();
							int count = duplicateRows.Count;
							for (int i = (count - 1); i > 0; i--) {
								duplicateRows[i].Delete();
								count--;
							}
							sourceDataTable.AcceptChanges();
						}
					}
				} else {
					Logger.LogMessage("RemoveDuplicatedStationsFromStationDataTable => stationsToRemove doesn't have station name column!!! how come?", LoggingLevel.Error);
					throw new InvalidOperationException("stationsToRemove doesn't have station name column!");
				}
			}
		}

		/// <summary>
		/// Deletes mapped rows whose list value matches a rejected item, ignoring case. It iterates
		/// backward so index positions stay valid whether Delete removes a row at once or only
		/// marks it.
		/// </summary>
		public void RemoveRecordsWithInvalidListItems(Field field, List<string> rejectedItems) {
			if (field == null) {
				throw new ArgumentNullException("Field cannot be null in order to RemoveRecordsWithInvalidListItems. ");
			}
			if (rejectedItems.Count <= 0) {
				return;
			}
			DataTable sourceTable = MappedTables[field.Table.Alias];

			for (int i = (sourceTable.Rows.Count - 1); i >= 0; i--) {
				DataRow row = sourceTable.Rows[i];

				if (!string.IsNullOrWhiteSpace(row[field.Alias] as string)) {
					if (rejectedItems.Contains(row[field.Alias].ToString(), StringComparer.OrdinalIgnoreCase)) {
						row.Delete();
					}
				}
			}
			sourceTable.AcceptChanges();
		}

		/// <summary>
		/// Rewrites sample analysis values from each row's source unit to its parameter's unit, in
		/// place, so a second call converts them again. Needs colParameterIdPK filled by
		/// UpdateMappedTableWithParameterId; a row still holding DBNull there is skipped. Rows that
		/// cannot be converted keep their value and appear only in the logged errors.
		/// </summary>
		public void ConvertSampleAnalysisValues(List<UnitMapping> sourceUnitMapping, out string conversionWarnings) {
			conversionWarnings = string.Empty;
			// An empty unit mapping list returns with no conversion and leaves m_unitMapping as it
			// was.
			if (sourceUnitMapping?.Count == 0) {
				return;
			}
			if (!_importer.IsSampleAnalysisTableMapped) {
				return;
			}

			if (!MappedTables.ContainsKey(KnownTables.SampleAnalysis.Alias)) {
				return;
			}
			if (!MappedTables[KnownTables.SampleAnalysis.Alias].Columns.Contains("colParameterUnit")) {
				return;
			}

			var allParameters = ChemicalServices.Parameters.GetAllParameters();

			var warningLog = new StringBuilder();
			var errorLog = new StringBuilder();
			List<int> loggedParameterIds = new List<int>();

			foreach (DataRow row in MappedTables[KnownTables.SampleAnalysis.Alias].Rows) {
				// The value is parsed with the current culture; a value that fails parsing is
				// logged with its row index and left as it is.
				if (!double.TryParse(row[KnownFields.SampleAnalysis.Value.Alias]?.ToString(), out double sourceValue)) {
					errorLog.AppendLine($"MappedTables has Invalid SampleAnalysis Value at row {MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row)}: {row[KnownFields.SampleAnalysis.Value.Alias]?.ToString()}");
					continue;
				}

				string sourceUnitName = row["colParameterUnit"]?.ToString();
				if (string.IsNullOrWhiteSpace(sourceUnitName)) {
					errorLog.AppendLine("No source unit name found for SampleAnalysis Value at row " + MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row));
					continue;
				}

				var unitMapping = sourceUnitMapping.Where(o => o.SourceUnitName.Equals(sourceUnitName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
				if (unitMapping?.SourceMappedUnit == null) {
					errorLog.AppendLine($"No unit mapping found for SampleAnalysis Value at row {MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row)} with source unit name: {sourceUnitName}");
					continue;
				}

				if (row["colParameterIdPK"] == DBNull.Value) {
					errorLog.AppendLine($"No parameter found for SampleAnalysis Value at row {MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row)}");
					continue;
				}
				int parameterId = Convert.ToInt32(row["colParameterIdPK"]);
				var parameter = allParameters.Where(o => o.Id == parameterId).FirstOrDefault();
				if (parameter == null || parameter.Unit == null) {
					if (parameter == null) {
						errorLog.AppendLine($"No parameter found for SampleAnalysis Value at row {MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row)} with parameter id: {parameterId}");
					} else if (parameter.Unit == null) {
						errorLog.AppendLine($"No parameter unit found for SampleAnalysis Value at row {MappedTables[KnownTables.SampleAnalysis.Alias].Rows.IndexOf(row)} with parameter {parameter.Name}");
					}
					continue;
				}

				string logMessage;
				var convertedValue = ConcentrationConverter.Convert(unitMapping.SourceMappedUnit, parameter.Unit, sourceValue, parameter, out logMessage);

				// Only the first converter message per parameter is kept, so 50 rows of one
				// parameter that each produce a message add a single warning line.
				if (!string.IsNullOrEmpty(logMessage) && !loggedParameterIds.Contains(parameter.Id)) {
					warningLog.AppendLine(logMessage);
					loggedParameterIds.Add(parameter.Id);
				}

				// A NaN result puts the unconverted source value back, so a failed conversion
				// leaves the number as it arrived.
				if (double.IsNaN(convertedValue)) {
					convertedValue = sourceValue;
				}
				row[KnownFields.SampleAnalysis.Value.Alias] = convertedValue;
			}
			if (warningLog.Length > 0) {
				warningLog.Insert(0, Core.Properties.Resources.ConversionWarnings + Environment.NewLine + Environment.NewLine);
			}
			if (errorLog.Length > 0) {
				Logger.LogWarning(errorLog.ToString());
			}
			conversionWarnings = warningLog.ToString();
			MappedTables[KnownTables.SampleAnalysis.Alias].AcceptChanges();

			m_unitMapping = sourceUnitMapping;
		}

		List<ChemicalParameterMapping> m_chemicalParameterMappingTable;
		/// <summary>
		/// Adds the int column colParameterIdPK and fills it by matching each row's ParameterId
		/// text to a source chemical name, ignoring case. Rows with a blank or unmatched name keep
		/// DBNull, which ConvertSampleAnalysisValues then logs and skips.
		/// </summary>
		public void UpdateMappedTableWithParameterId(List<ChemicalParameterMapping> chemicalParameterMappings) {
			if (chemicalParameterMappings?.Count == 0) {
				return;
			}
			if (!_importer.IsSampleAnalysisTableMapped) {
				return;
			}
			string key = KnownTables.SampleAnalysis.Alias;
			if (!MappedTables.ContainsKey(key)) {
				return;
			}

			if (!MappedTables[key].Columns.Contains("colParameterIdPK")) {
				MappedTables[key].Columns.Add("colParameterIdPK", typeof(int));
			}

			foreach (DataRow row in MappedTables[key].Rows) {
				string parameterName = row[KnownFields.SampleAnalysis.ParameterId.Alias]?.ToString();
				if (!string.IsNullOrWhiteSpace(parameterName)) {
					var parameter = chemicalParameterMappings.Where(r => r.SourceChemicalName.Equals(parameterName, StringComparison.CurrentCultureIgnoreCase)).Select(r => r.DestinationParameter).FirstOrDefault();
					if (parameter != null) {
						row["colParameterIdPK"] = parameter.Id;
					}
				}
			}
			m_chemicalParameterMappingTable = chemicalParameterMappings;
			MappedTables[key].AcceptChanges();
		}

		/// <summary>
		/// Expects a table carrying the flag column that FindDuplicateNames adds; it deletes the
		/// flagged rows and then makes that table the mapped table for the alias, replacing the one
		/// held before.
		/// </summary>
		public void RemoveSourceDuplicates(Data.Table table, DataTable sourceDataTableClone) {
			if (!MappedTables.ContainsKey(table.Alias)) {
				Logger.LogMessage($"Tried to remove data from table '{table.Name}' but it doesn't exist in the MappedTable colection! how come?", LoggingLevel.Warning);
				return;
			}

			if (sourceDataTableClone == null) {
				Logger.LogMessage($"Tried to remove data from table '{table.Name}' but source is null ! how come?", LoggingLevel.Warning);
				return;
			}

			// make sure the table has duplication column
			if (!sourceDataTableClone.Columns.Contains("zalnevex_internal_duplicated")) {
				Logger.LogMessage($"Tried to remove data from table '{table.Name}' but table doesn't contains internal_duplicated column ! how come?", LoggingLevel.Warning);
				return;
			}

			if (sourceDataTableClone.Rows.Count > 0) {
				for (int i = (sourceDataTableClone.Rows.Count - 1); i >= 0; i--) {
					if (Convert.ToBoolean(sourceDataTableClone.Rows[i]["zalnevex_internal_duplicated"])) {
						sourceDataTableClone.Rows[i].Delete();
					}
				}
				sourceDataTableClone.AcceptChanges();
			}
			MappedTables[table.Alias] = sourceDataTableClone;
		}

		public void RemoveMappedTableRowsWithErrors(string tableAlias) {
			if (MappedTables.ContainsKey(tableAlias)) {
				RemoveRowsWithErrors(MappedTables[tableAlias]);
			}
		}

		public void RemoveSourceTableRowsWithErrors() {
			RemoveRowsWithErrors(SourceTable);
		}

		/// <summary>
		/// Rows.Remove drops each erroring row outright rather than marking it deleted;
		/// AcceptChanges then clears the pending state of the rows that remain.
		/// </summary>
		void RemoveRowsWithErrors(DataTable dataTable) {
			if (dataTable == null) {
				return;
			}

			DataRow[] errors = dataTable.GetErrors();
			if (errors != null && errors.Length > 0) {
				foreach (DataRow row in errors) {
					dataTable.Rows.Remove(row);
				}
				dataTable.AcceptChanges();
			}
		}

		private static void LogVerbose(string validationText, TimeSpan ts) {
			// Formats the elapsed time with hundredths, so 1 minute 2.345 seconds prints
			// "00:01:02.34".
			string elapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
			Logger.LogVerbose(validationText + elapsedTime);
		}

		/// <summary>
		/// The out table is the mapped table itself, not a copy, so the flag column with default
		/// false is added to the entry in MappedTables and stays there. The importer sets the
		/// flags.
		/// </summary>
		public bool FindDuplicateNames(Data.Table table, out DataTable dataTableWithDuplicationFlag) {
			dataTableWithDuplicationFlag = MappedTables[table.Alias];

			// Add duplication flag column if it doesn't exist
			if (dataTableWithDuplicationFlag.Columns.Contains("zalnevex_internal_duplicated") == false) {

				DataColumn column = new DataColumn("zalnevex_internal_duplicated", typeof(bool));
				column.DefaultValue = false;
				dataTableWithDuplicationFlag.Columns.Add(column);
				column.Caption = Core.Properties.Resources.DuplicateRecordColumnName;

			}

			// we cannot compare identity field in both source and target DBs (station file could have duplicated names with ID and it wont reflect in DB if the field is marked as identity)
			bool pkIsIdentityAndNotMapped = table.PKIsIdentityField() && !IsIdentityPKMapped(table);
			if ((pkIsIdentityAndNotMapped) || !table.HasPrimaryKey) {
				// Validate had different requirement for sample table
				if (!table.IsSampleTable() && !table.IsStationTable() && !table.IsParameterTable()) {
					return false;
				}
			}

			// The station table is checked by name only when names are mapped; under ID mapping it
			// falls through to the primary key check, which SkipDuplicateCheck can turn off.
			if (table.IsStationTable() && !MapStationIdsInsteadOfNames) {
				return _importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Station.Name);
			} else if (table.IsSampleTable()) {
				return _importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Sample.Name);
			} else if (table.IsParameterTable()) {
				return _importer.SourceDataIsDuplicatedInDatabase(dataTableWithDuplicationFlag, KnownFields.Parameter.ShortName);
			} else {
				if (SkipDuplicateCheck) {
					Logger.LogVerbose($"User has elected to skip the duplicate data check during import.");
					return false;
				}
				return _importer.SourceDataHasExistingPK(dataTableWithDuplicationFlag, table);
			}
		}

		/// <summary>
		/// Marks rows whose key is blank with a RowError and a column error and returns whether any
		/// were found. Station rows need only a name and sample rows only a sample name; other
		/// tables need every primary key field filled.
		/// </summary>
		private bool FindRecordsWithEmptyPKInSource(Data.Table table) {
			if (table.PKIsIdentityField() || !table.HasPrimaryKey) {
				if (!table.IsSampleTable()) {
					return false;
				}
			}

			bool invalidEmptyPK = false;
			System.Data.DataTable MappedDataTable = MappedTables[table.Alias];
			IList<Field> fkFields = table.PrimaryKeyFields;
			bool isStationTable = table.IsStationTable();
			string colNameName = string.Empty;
			if (isStationTable)// Sample table can be import without parameter and value, i.e it can be imported with only name, use case EnvCA and SesarChem
			{
				colNameName = table.GetFieldByName("Name").Alias;
			}

			foreach (DataRow row in MappedDataTable.Rows) {
				if (CancelValidation) {
					CancelImportValidation();
				}
				if (isStationTable) {
					if (string.IsNullOrWhiteSpace(row[colNameName].ToString())) {
						invalidEmptyPK = true;
						row.RowError = Core.Properties.Resources.RowContainsError;

						row.SetColumnError("Name", Core.Properties.Resources.MustProvideStationName);
					}
				} else if (table.IsSampleTable()) {
					if (string.IsNullOrWhiteSpace(row[KnownFields.Sample.Name.Alias].ToString())) {
						invalidEmptyPK = true;
						row.RowError = Core.Properties.Resources.RowContainsError;

						row.SetColumnError("Name", Core.Properties.Resources.MustProvideSampleId);
					}
				}
				// in both cases above, the other pk fields does not need to be checked
				else {
					foreach (Field f in fkFields) {
						if (string.IsNullOrWhiteSpace(row[f.Alias].ToString())) {
							invalidEmptyPK = true;
							row.RowError = Core.Properties.Resources.RowContainsError;

							row.SetColumnError(f.Alias, Core.Properties.Resources.MustProvidePK);
						}
					}
				}
			}
			return invalidEmptyPK;
		}

		/// <summary>
		/// Returns true when every cell is DBNull; a row in a table with no columns also counts as
		/// empty.
		/// </summary>
		private bool IsRowEmpty(DataRow row) {
			for (int i = 0; i < row.Table.Columns.Count; i++) {
				if (row[i] != System.DBNull.Value) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Brings existing grids in line with the station ID flag. In each grid it edits, removes
		/// or inserts at most one station ID or FK row and then moves on to the next grid; by name,
		/// a station ID row is removed and the FK is typed String, while by ID the FK gets the
		/// field's real type.
		/// </summary>
		private void VerifyStationIdInMappedTables() {
			foreach (var table in m_mappingTables) {
				Data.Table t = m_template.GetTableByAlias(table.Key);
				foreach (Field f in t.Fields) {
					if (f.IsStationID() || f.IsStationFK()) {
						bool found = false;
						foreach (DataRow row in table.Value.Rows) {
							if (row["colDestination"].ToString().Equals(f.Alias)) {
								found = true;

								if (MapStationIdsInsteadOfNames == false && f.IsStationID()) {
									table.Value.Rows.Remove(row);
									break;
								} else if (MapStationIdsInsteadOfNames == true && f.IsStationFK()) {
									// colDestinationType is read-only in the grid, so the column
									// is unlocked just long enough to store the new type.
									table.Value.Columns["colDestinationType"].ReadOnly = false;
									row["colDestinationType"] = f.DataType.ToString();
									table.Value.Columns["colDestinationType"].ReadOnly = true;
									break;
								} else if (MapStationIdsInsteadOfNames == false && f.IsStationFK()) {
									table.Value.Columns["colDestinationType"].ReadOnly = false;
									row["colDestinationType"] = Data.DataType.String.ToString();
									table.Value.Columns["colDestinationType"].ReadOnly = true;
									break;
								}
								break;
							}
						}
						if (found) {
							break;
						}
						// A missing station field is inserted at the top, except a station ID
						// while names are mapped, in which case the search goes on to the next
						// field.
						if (MapStationIdsInsteadOfNames == true || !f.IsStationID()) {
							DataRow row = table.Value.NewRow();
							row["colDestination"] = f.Alias;
							row["colDestinationWithUnit"] = f.Alias;
							row["colDestinationType"] = f.DataType.ToString();
							table.Value.Rows.InsertAt(row, 0);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the name field's alias for a table named exactly "station", otherwise the alias
		/// of the table's station ID field, or an empty string when it has none.
		/// </summary>
		private string GetColStationAlias(Data.Table table) {
			Field fStation = null;
			if (table.Name.Equals("station")) {
				fStation = table.GetFieldByName("Name");
			} else {
				fStation = table.GetStationIdField(); // ignore StationFields
			}

			if (fStation != null) {
				return fStation.Alias;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the source chosen for a destination field, with DBNull giving an empty string.
		/// It returns "" when no grids exist and throws when the field has no row in the table's
		/// grid.
		/// </summary>
		private string GetSourceColumnMappedToDestinationColumnName(Data.Table table, string destinationColumnName) {
			if (m_mappingTables?.Count < 1) {
				return "";
			}
			foreach (DataRow row in m_mappingTables[table.Alias].Rows) {
				if (row["colDestination"].Equals(destinationColumnName)) {
					return row["colSource"].ToString();
				}
			}
			throw new ArgumentException($"destination column {destinationColumnName} is not mapped");
		}

		private DataTable CreateRequiredFieldErrorsTable() {
			var resultTable = new DataTable() {
				Columns = { { "tableName", typeof(string) } }
			};
			resultTable.Columns["tableName"].Caption = Core.Properties.Resources.Table;
			resultTable.Columns.Add("RequiredFieldNotMapped", typeof(string));
			resultTable.Columns["RequiredFieldNotMapped"].Caption = Core.Properties.Resources.ReqFieldNotMapped;
			return resultTable;
		}

		/// <summary>
		/// Clears the collected station names and all mapped tables before throwing, so an
		/// interrupted run leaves nothing half-built for later checks.
		/// </summary>
		private void CancelImportValidation() {
			m_stationNamesToBeAdded.Clear();
			m_stationNamesInStationRelatedTables.Clear();
			m_mappedTables.Clear();
			throw new OperationCanceledException();

		}

		/// <summary>
		/// Converts one source value to the destination field's type and unit. Text that cannot be
		/// parsed is returned unchanged, which makes the typed column reject it and
		/// CreateMappedTables mark the cell; a missing or unknown source unit on a numeric field
		/// with a unit throws.
		/// </summary>
		public static object ConvertValue(Field field, object fieldValue, string sourceUnitOrDateFormat, bool isLocalCoordinate) {
			if (fieldValue == null) {
				return fieldValue;
			}
			if (field == null || field.DataType == DataType.String || field.IsStationFK()) {
				return fieldValue.ToString().Trim();
			}

			// Time text is tried as a date (current culture) and its time of day, then as an
			// invariant TimeSpan, then as a day fraction, so "0.25" becomes 06:00.
			if (field.DataType == DataType.Time && fieldValue is string) {
				string text = fieldValue.ToString();
				DateTime dateValue;
				if (DateTime.TryParse(text, out dateValue)) {
					return dateValue.TimeOfDay;
				}
				TimeSpan timeValue;
				if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out timeValue)) {
					return timeValue;
				}
				double days;
				if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out days) && days >= 0 && days <= 1) {
					return TimeSpan.FromDays(days);
				}
				return fieldValue;
			}

			if (field.DataType == DataType.Date || field.DataType == DataType.DateTime) {
				DateTime exactDate, parsedDate;
				// The grid's colSourceUnit holds a date format for date fields; an exact match
				// wins, then an invariant parse is tried.
				if (!string.IsNullOrWhiteSpace(sourceUnitOrDateFormat)) {
					if (DateTime.TryParseExact(fieldValue.ToString(), sourceUnitOrDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out exactDate)) {
						return exactDate;
					}
				}
				if (DateTime.TryParse(fieldValue.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate)) {
					return parsedDate;
				}
				return fieldValue;
			}

			if (!field.DataType.IsNumeric()) {
				return fieldValue;
			}

			double value = 0;
			// Read in the current culture, the locale of the source table that
			// ValidateMappedTypesMismatch checks numbers in, so "1,5" is 1.5 where "," is the
			// decimal separator.
			if (!double.TryParse(fieldValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out value)) {
				return fieldValue;
			}
			// A unit ID of -1 or 0 means the field has no unit, so the parsed number is stored as
			// it is.
			if (field.UnitId == -1 || field.UnitId == 0) {
				return value;
			}

			// geographic coordinates are kept as they are, local ones are converted like any other value
			if (!isLocalCoordinate && field.IsStationXorY()) {
				return value;
			}

			if (string.IsNullOrWhiteSpace(sourceUnitOrDateFormat)) {
				throw new ArgumentNullException("Source unit name cannot be null");
			}
			IUnitItem sourceUnit = UnitManager.GetUnitItem(UnitManager.GetCategoryId(sourceUnitOrDateFormat), sourceUnitOrDateFormat);
			if (sourceUnit == null) {
				throw new ArgumentException("Invalid unit name", sourceUnitOrDateFormat);
			}
			return UnitManager.Convert(sourceUnit.UnitId, field.UnitId, value);
		}

		/// <summary>
		/// Maps the lowercased, trimmed DataType names stored in colDestinationType to .NET types,
		/// so "Double" gives double and "DateTime" gives DateTime; a name not in the table falls
		/// back to string.
		/// </summary>
		private static class DotNetTypes {
			static Dictionary<string, Type> m_primitivesTypes;

			static DotNetTypes() {
				m_primitivesTypes = new Dictionary<string, Type>();
				m_primitivesTypes.Add("int", typeof(int));
				m_primitivesTypes.Add("int16", typeof(short));
				m_primitivesTypes.Add("int32", typeof(int));
				m_primitivesTypes.Add("int64", typeof(long));
				m_primitivesTypes.Add("decimal", typeof(decimal));
				m_primitivesTypes.Add("double", typeof(double));
				m_primitivesTypes.Add("date", typeof(DateTime));
				m_primitivesTypes.Add("datetime", typeof(DateTime));
				m_primitivesTypes.Add("time", typeof(TimeSpan));
				m_primitivesTypes.Add("boolean", typeof(bool));
				m_primitivesTypes.Add("char", typeof(char));
				m_primitivesTypes.Add("string", typeof(string));
			}

			public static Type GetType(string shortTypeName) {
				var s = shortTypeName.ToLower().Trim();
				if (m_primitivesTypes.Keys.Contains(s)) {
					return m_primitivesTypes[s];
				}
				return m_primitivesTypes["string"];
			}

		}

		/// <summary>
		/// The first call keeps an unprojected copy of the station table; later calls restore that
		/// copy before converting, so calling again does not project coordinates twice. The flag is
		/// set even when no X and Y columns are found.
		/// </summary>
		public void DoProjectionSystemConversionOnLocation() {
			if (!_importer.CoordinateTransformationNeeded) {
				return;
			}

			var t = m_template.GetTableByName("station");
			if (MappedTables.ContainsKey(t.Alias)) {
				if (m_unconvertedLocationTable == null) {
					m_unconvertedLocationTable = MappedTables[t.Alias].Copy();
				} else {
					MappedTables[t.Alias] = m_unconvertedLocationTable.Copy();
				}

				string colnameX = "";
				string colnameY = "";
				foreach (DataColumn column in MappedTables[t.Alias].Columns) {
					var f = t.GetFieldByAlias(column.ColumnName);
					if (f != null) {
						if (f.IsStationX()) {
							colnameX = f.Alias;
						} else if (f.IsStationY()) {
							colnameY = f.Alias;
						}
					}
					if (!string.IsNullOrEmpty(colnameX) && !string.IsNullOrEmpty(colnameY)) {
						break;
					}
				}
				if (!string.IsNullOrWhiteSpace(colnameX) && !string.IsNullOrWhiteSpace(colnameY)) {
					_importer.ConvertTableCoordinates(MappedTables[t.Alias], colnameX, colnameY);
				}

				XYProjectionTransformationApplied = true;
			}
		}
	}
}
