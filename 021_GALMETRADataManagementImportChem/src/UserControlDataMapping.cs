/*
 * Maps the columns of a loaded file table onto the fields of a template table for one import
 * wizard step, then checks the result. Two grids stand side by side: the destination grid lists
 * template fields built from m_destinationTableStructure, and the source grid holds one row per
 * destination row, in which the user picks a file column. Rows are matched by index, so every
 * rebuild runs in a fixed order: fill the destination rows, create the same number of source rows,
 * pre-map by name, then colour the required fields. Each pick is also written into the
 * FieldMapping lists of DataMappingFormat. PerformValidation turns those lists into DataTables,
 * runs the validators and applies the user's or the automatic answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;

namespace GALMETRA.DataManagement.ImportChemicalData
{
	public partial class UserControlDataMapping: MyWizardControlTabs
	{
		/// <summary>
		/// Replaced by a fresh OneAnalyzedValuePerRowDataFormat each time InitializeView runs,
		/// which drops every mapping made so far.
		/// </summary>
		public DataFormat DataMappingFormat { get; set; }
		/// <summary>
		/// Must be set, with a selected DataTable, before the control becomes visible; every source
		/// column name and type is read from FileData.SelectedDataTable.
		/// </summary>
		public FileFormat FileData { get; set; }
		/// <summary>
		/// Recreated at the start of each PerformValidation; only a rejected duplication adds a
		/// message to it here.
		/// </summary>
		public List<string> LogErrors { get; set; }
		public bool IsEDDInstance { get; set; }
		/// <summary>
		/// Rebuilt at each PerformValidation and filled through ValidationLog_Validated as each
		/// validator reports.
		/// </summary>
		public List<ValidationLog> ValidationLogs { get; set; }

		/// <summary>
		/// Choices given beforehand by action type (the EDD loader's duplicate rule); they answer
		/// the matching logs without asking.
		/// </summary>
		public Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> AutoResolutions { get; } = new Dictionary<ValidationLogActionRequiredType, ValidationUserSelection>();

		/// <summary>
		/// Set when an automatic choice skipped the whole file; PerformValidation then fails.
		/// </summary>
		public bool FileSkipped { get; private set; }

		/// <summary>
		/// File name, sheet name and column count from the last rebuild. VisibleChanged compares
		/// them so that returning to this step keeps the user's mapping unless the input has
		/// changed.
		/// </summary>
		private int m_previousTableNumberOfColumns;
		private string m_previousFileName = "";
		private string m_previousTableName = "";
		private DataTable m_destinationTableStructure;
		private DataTable m_sourceTableStructure;
		/// <summary>
		/// Grid cell last clicked in the source grid, recorded by DataGridViewSource_CellClick and
		/// read by Combo_SelectionChangeCommitted to find the destination row that goes with the
		/// edited combo.
		/// </summary>
		private int m_currentSourceColumn;
		private int m_currentSourceRow;
		/// <summary>
		/// File column names offered in the source combo column; entry 0 is the empty "no column"
		/// choice.
		/// </summary>
		private List<string> m_sourceFieldList;
		/// <summary>
		/// Destination name of the extra unit row that AddUnitIdIfRequired adds for sample analysis
		/// tables in EDD mode; CompareFieldNames matches it only by exact name, ignoring case.
		/// </summary>
		private string m_unitColumnName = "Parameter#Unit_ID";
		/// <summary>
		/// Referenced table of the last foreign key whose fields were appended;
		/// CreateDataTableWithDataFromParentTableBasedOnMappedFieldsList names the parent DataTable
		/// after it.
		/// </summary>
		private Table m_parentTable;

		// ReSharper disable InconsistentNaming
		private const string COLUMN_USE_FIELD = "ColumnUseField";
		/// <summary>
		/// These names equal both the DataTable column names and the DataPropertyName set on the
		/// designer grid columns, which is what binds each grid column to its DataTable column.
		/// </summary>
		private const string COLUMN_SOURCE_FIELD_NAME = "ColumnSourceFieldName";
		private const string COLUMN_SOURCE_DATA_TYPE = "ColumnSourceDataType";
		private const string COLUMN_DESTINATION_FIELD_NAME = "ColumnDestFieldName";
		private const string COLUMN_DESTINATION_DATA_TYPE = "ColumnDestDataType";
		private const string COLUMN_DESTINATION_TABLE = "ColumnDestTable";
		// ReSharper restore InconsistentNaming

		public ITemplate Template;

		/// <summary>
		/// The DataTable schemas are built once here; later rebuilds only clear and refill their
		/// rows.
		/// </summary>
		public UserControlDataMapping()
		{
			InitializeComponent();
			IsEDDInstance = false;
			CreateSourceTable();
			CreateDestinationTable();
		}

		/// <summary>
		/// Schema behind the source grid: a use flag, the chosen file column name and that column's
		/// data type.
		/// </summary>
		private void CreateSourceTable()
		{
			m_sourceTableStructure = new DataTable();
			m_sourceTableStructure.Columns.Add(COLUMN_USE_FIELD, typeof(bool));
			m_sourceTableStructure.Columns.Add(COLUMN_SOURCE_FIELD_NAME, typeof(string));
			m_sourceTableStructure.Columns.Add(COLUMN_SOURCE_DATA_TYPE, typeof(string));
		}

		/// <summary>
		/// Schema behind the destination grid. The table column lets rows from a parent table sit
		/// under those of the selected table and still be looked up in the template.
		/// </summary>
		private void CreateDestinationTable()
		{
			m_destinationTableStructure = new DataTable();
			m_destinationTableStructure.Columns.Add(COLUMN_DESTINATION_FIELD_NAME, typeof(string));
			m_destinationTableStructure.Columns.Add(COLUMN_DESTINATION_DATA_TYPE, typeof(string));
			m_destinationTableStructure.Columns.Add(COLUMN_DESTINATION_TABLE, typeof(string));
		}

	    public void InitializeView()
		{
			// Starting a new format object discards SelectedTable and every field mapping, so
			// callers must refill the grids after this.
			DataMappingFormat = new OneAnalyzedValuePerRowDataFormat();
		}

		/// <summary>
		///     Fill the Categories combo box
		/// </summary>
		private void UpdateCategoryList()
		{
			// Setting DataSource does not raise SelectionChangeCommitted, which fires only for
			// user changes, so the chain of table and field loading is started by hand at the end.
			comboBoxCategory.DisplayMember = "Name";
			comboBoxCategory.DataSource = Template.Categories.Where(oo => oo.Visible).ToList();

			// The first category whose name starts with "Monitoring", ignoring case, is preferred;
			// otherwise the first category. With no categories nothing is selected and the
			// handler's index check stops the chain.
			var defaultCategory = Template.Categories.Where(oo => oo.Name.StartsWith("Monitoring", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
			if (defaultCategory == null)
			{
				if (Template.Categories.Count > 0)
				{
					comboBoxCategory.SelectedItem = Template.Categories[0];
				}
			}
			else
			{
				comboBoxCategory.SelectedItem = defaultCategory;
			}
			ComboBoxCategory_SelectionChangeCommitted(null, null);
		}

		/// <summary>
		///     Fill the tables combo box data source with the tables in the selected category
		/// </summary>
		/// <param name="selectedCategory"></param>
		private void UpdateTables(Category selectedCategory)
		{
			// A null category leaves the table list and the grids as they were.
			comboBoxTable.DisplayMember = "Alias";
			if (selectedCategory == null)
			{
				return;
			}
			// Only tables that are both visible and exposed are offered.
			var tables = selectedCategory.Tables.Where(oo=>oo.Visible && oo.Exposed).ToList();
			comboBoxTable.DataSource = tables;

			if (tables != null && tables.Count > 0)
			{
				comboBoxTable.SelectedItem = selectedCategory.Tables[0];
			}
			// Called directly for the same reason as in UpdateCategoryList; the handler rebuilds
			// the fields of whichever table ended up selected.
			ComboBoxTable_SelectionChangeCommitted(null, null);
		}

		/// <summary>
		/// Returns null, adding no row, unless the selected table is a sample analysis table and
		/// the control runs in EDD mode. The row it adds has no template field behind it.
		/// </summary>
		private FieldMapping AddUnitIdIfRequired()
		{
			if (!DataMappingFormat.SelectedTable.IsSampleAnalysisTable() || !IsEDDInstance)
			{
				return null;
			}

			var unitFieldMapping = new FieldMapping
			{
				DestinationColumnName = m_unitColumnName,
				DestinationType = DataType.String,
			};
			var destinationDataRow = m_destinationTableStructure.NewRow();
			destinationDataRow[COLUMN_DESTINATION_FIELD_NAME] = m_unitColumnName;
			destinationDataRow[COLUMN_DESTINATION_DATA_TYPE] = DataType.String;
			destinationDataRow[COLUMN_DESTINATION_TABLE] = DataMappingFormat.SelectedTable.Name;
			m_destinationTableStructure.Rows.Add(destinationDataRow);
			return unitFieldMapping;
		}

		private FieldMapping AddRequiredStationFields()
		{
			// Reads DataMappingFormat.SelectedTable, not the table passed to UpdateFields, so
			// SelectedTable must be set before UpdateFields runs. Any foreign key to a station
			// table is enough to add the row.
			var hasStationFk = false;
			if (DataMappingFormat.SelectedTable.ForeignKeys != null && DataMappingFormat.SelectedTable.ForeignKeys.Count > 0)
			{
				foreach (var fk in DataMappingFormat.SelectedTable.ForeignKeys)
				{
					if (fk.ReferencedTable.IsStationTable())
					{
						hasStationFk = true;
					}
				}
			}

			FieldMapping stationFieldMapping = null;

			if (hasStationFk)
			{
				var destinationDataRow = m_destinationTableStructure.NewRow();
				destinationDataRow[COLUMN_DESTINATION_FIELD_NAME] = "Station";
				destinationDataRow[COLUMN_DESTINATION_DATA_TYPE] = "";
				destinationDataRow[COLUMN_DESTINATION_TABLE] = DataMappingFormat.SelectedTable.Name;
				m_destinationTableStructure.Rows.Add(destinationDataRow);
				// The mapping is keyed by the literal name "Station", and the grid row shows that
				// same name. CompareFieldNames and
				// Combo_SelectionChangeCommitted fall back to "Station" when no field by the shown
				// name is found, which is how they reach this mapping.
				stationFieldMapping = new FieldMapping
				{
					DestinationColumnName = "Station",
					DestinationType = DataType.String,
					IsMandatory = true,
					IsPK = true,
					IsStationFK = true,
					IsForeignKey = !DataMappingFormat.SelectedTable.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase)
				};
			}
			// Null when the table has no station foreign key; UpdateFields then adds no Station
			// entry.
			return stationFieldMapping;
		}

		/// <summary>
		///     Fill the fileds combo box source with all the possible fields in the selected table
		/// </summary>
		/// <param name="selectedTable"></param>
		private List<FieldMapping> UpdateFields(Table selectedTable)
		{
			// Appends to m_destinationTableStructure without clearing it, so callers clear it
			// first. A parent table's rows then follow the selected table's in the same grid. The
			// list returned and the rows added come out in the same order: Station, unit, then
			// fields.
			var result = new List<FieldMapping>();
			var stationFieldMapping = AddRequiredStationFields();
			if (stationFieldMapping != null)
			{
				result.Add(stationFieldMapping);
			}

			var unitFieldMapping = AddUnitIdIfRequired();
			if (unitFieldMapping != null)
			{
				result.Add(unitFieldMapping);
			}

			foreach (var field in selectedTable.Fields)
			{
				// A hidden field is still listed when it belongs to the primary key.
				if (!field.Visible && !field.PartOfPrimaryKey)
				{
					continue;
				}
				// Station key and station id fields are left out because the single Station row
				// stands for them. Identity fields are left out because the database fills them.
				if (!field.IsStationFK() && !field.IsStationID() && !field.Identity)
				{
					var destinationFieldMapping  = new FieldMapping
					{
						DestinationColumnName = field.Name,
					};


					// SampleId is always mapped as String whatever the field's own DataType, so
					// its mapped column holds text.
					if (field.Equals(KnownFields.SampleAnalysis.SampleId))
						destinationFieldMapping.DestinationType = DataType.String;
					else
						destinationFieldMapping.DestinationType = field.DataType;

					destinationFieldMapping.IsForeignKey = field.PartOfForeignKey;

					// On the station table itself the Name field is required even when the column
					// is nullable.
					if (selectedTable.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase) && field.Name == "Name")
					{
						destinationFieldMapping.IsMandatory = true;
					}
					else
					{
						destinationFieldMapping.IsMandatory = !field.Nullable;
					}

					// Parameter and sample ids count as key fields for the mapping even if the
					// table's own key does not include them.
					if (ReferenceEquals(field, KnownFields.SampleAnalysis.ParameterId) || ReferenceEquals(field, KnownFields.SampleAnalysis.SampleId))
						destinationFieldMapping.IsPK = true;
					else
						destinationFieldMapping.IsPK = field.PartOfPrimaryKey;

					destinationFieldMapping.IsIdentity = field.Identity;
					destinationFieldMapping.IsStationFK = false;
						
					result.Add(destinationFieldMapping);

					var destinationDataRow = m_destinationTableStructure.NewRow();
					destinationDataRow[COLUMN_DESTINATION_FIELD_NAME] = field.Name;
					// The grid shows the field's own data type, so for SampleId it can differ from
					// the String type held in the mapping.
					destinationDataRow[COLUMN_DESTINATION_DATA_TYPE] = field.DataType;
					destinationDataRow[COLUMN_DESTINATION_TABLE] = selectedTable.Name;
					m_destinationTableStructure.Rows.Add(destinationDataRow);
				}
			}
			// Rebinding after the rows are added makes the grid show both the selected table's
			// rows and any appended parent rows.
			dataGridViewDestination.DataSource = m_destinationTableStructure;
			return result;
		}

		/// <summary>
		///     Compare base on the name or the display name
		/// </summary>
		/// <param name = "sourceField"></param>
		/// <param name = "destinationFieldName"></param>
		/// <returns></returns>
		private bool CompareFieldNames(string sourceField, string destinationFieldName, out string destinationType)
		{
			// Callers ignore destinationType; the result that matters is the bool.
			destinationType = "";
			try
			{
				// The unit row has no template field, so it is matched only when the file column
				// carries exactly the same name, ignoring case.
				if(destinationFieldName.Equals(m_unitColumnName, StringComparison.CurrentCultureIgnoreCase) && sourceField.Equals(destinationFieldName, StringComparison.CurrentCultureIgnoreCase))
				{
					destinationType = DataType.String.ToString();
					return true;
				}
				
				var expectedTable = DataMappingFormat.SelectedTable.Name;
				// A "Table#Field" source name is split into table and field. A name without '#' is
				// taken to belong to the selected table. Example: "Station#Name" gives
				// expectedTable "Station" and sourceField "Name".
				if (sourceField.Contains('#'))
				{
					expectedTable   = sourceField.Split('#')[0];
					sourceField     = sourceField.Split('#')[1];
				}

				var destinationField = DataMappingFormat.SelectedTable.GetFieldByName(destinationFieldName);
				if (destinationField == null)
				{
					//this means that the station field will be hidden after the file mapping - so we auto map it here
					if (destinationFieldName.Equals("Station", StringComparison.CurrentCultureIgnoreCase))
					{
						destinationFieldName = "Station";
					}
					else
					{
						return false;
					}
				}
				else
				{
					destinationType = destinationField.DataType.ToString();
				}

				// The Station row accepts a station table column called Name or ID. Example:
				// "Station#ID" matches it, while a bare "ID" matches only when the selected table
				// itself is named station.
				if (destinationFieldName == "Station"&& expectedTable.Equals("station", StringComparison.CurrentCultureIgnoreCase))
				{
					if (sourceField.Equals("Name", StringComparison.CurrentCultureIgnoreCase) || 
						sourceField.Equals("ID", StringComparison.CurrentCultureIgnoreCase))
					{
						return true;
					}
				}

				// Other fields match when the field part equals the template field's name or
				// alias, ignoring case. The table prefix is not compared here.
				if (destinationField != null &&
					(sourceField.Equals(destinationField.Name, StringComparison.CurrentCultureIgnoreCase) ||
					sourceField.Equals(destinationField.Alias, StringComparison.CurrentCultureIgnoreCase)))
				{
					return true;
				}
			}
			catch (Exception e)
			{
				// Any error is shown to the user and counted as no match, so pre-mapping goes on
				// with the next pair.
				MessageBox.Show(e.Message);
			}
			return false;
		}

		/// <summary>
		///     Map the fields that has the exact name
		///     Select only the correct data type
		/// </summary>
		private void TryPreMapFields()
		{
			const string sysSampleNameColumn = "SYS_Sample#Name";
			foreach (var sourceField in m_sourceFieldList)
			{
				// The empty placeholder at index 0 of m_sourceFieldList is never pre-mapped.
				if (sourceField == "")
				{
					continue;
				}
				foreach (DataGridViewRow destinationRow in dataGridViewDestination.Rows)
				{
					// Needs LoadGridSource to have run first, because the match is written into
					// the source grid row with the same index as the destination row.
					var tableName = destinationRow.Cells[COLUMN_DESTINATION_TABLE].Value.ToString();
					var sourceTable = Template.GetTableByName(tableName);
					if (sourceTable == null)
					{
						continue;
					}
					var sourceDataType = GetSourceFieldType(sourceField);
					var destinationFieldName = destinationRow.Cells[COLUMN_DESTINATION_FIELD_NAME].Value.ToString();
					// The alias lookup is replaced by a name lookup in EDD mode. The result is
					// used only for the SampleId test below.
					var destinationField = sourceTable.GetFieldByAlias(destinationFieldName);
					if (IsEDDInstance)
					{
						destinationField = sourceTable.GetFieldByName(destinationFieldName);
					}

					var destinationType = "";
					// In EDD mode a SYS_Sample#Name column is also accepted for the sample id
					// field, which fits the String type UpdateFields gives SampleId.
					if (CompareFieldNames(sourceField, destinationFieldName, out destinationType) ||
						(IsEDDInstance && ReferenceEquals(destinationField, KnownFields.SampleAnalysis.SampleId)  && sourceField.Equals(sysSampleNameColumn, StringComparison.CurrentCultureIgnoreCase)))
					{
						dataGridViewSource.Rows[destinationRow.Index].Cells[COLUMN_SOURCE_FIELD_NAME].Value = sourceField;
						dataGridViewSource.Rows[destinationRow.Index].Cells[COLUMN_USE_FIELD].Value = true;
						dataGridViewSource.Rows[destinationRow.Index].Cells[COLUMN_SOURCE_DATA_TYPE].Value = sourceDataType;
						// source
						foreach (var fieldMapping in DataMappingFormat.SelectedTableFieldsMapping.Where(oo => oo.DestinationColumnName == destinationFieldName))
						{
							fieldMapping.SourceColumnName = sourceField;
							fieldMapping.UseField = true;
							fieldMapping.SourceType = sourceDataType;
						}

						// parent
						SetParentMapping(destinationFieldName, sourceField, sourceDataType, true);
						// Without parent fields a file column fills only the first destination row
						// it matches. With parent fields shown, the same column may also fill a
						// matching parent row further down.
						if (!checkBoxListParent.Checked)
						{
							break;
						}
					}
				}
			}
		}

		private bool ValidStationMappingType()
		{
			// True while no validator has logged an invalid station type mapping.
			// PerformValidation uses it to skip the database duplication check, which relies on
			// that mapping.
			return ValidationLogs.Where(oo => oo.ValidationLogDescription == Properties.Resources.msgInvalidStationTypeMapped).Count() <= 0;
		}

		private void SetColorForMandatoryFields()
		{
			if (dataGridViewDestination.RowCount > 0)
			{
				foreach (DataGridViewRow destinationRow in dataGridViewDestination.Rows)
				{
					var isMandatoryField = IsMandatoryField(destinationRow.Cells[COLUMN_DESTINATION_TABLE].Value.ToString(), destinationRow.Cells[COLUMN_DESTINATION_FIELD_NAME].Value.ToString());
					if (isMandatoryField)
					{
						// The source row at the same index is painted too, so both halves of a
						// required row show the LightGreen used by the legend panel.
						destinationRow.DefaultCellStyle.BackColor = Color.LightGreen;
						dataGridViewSource.Rows[destinationRow.Index].DefaultCellStyle.BackColor = Color.LightGreen;
					}
				}
			}
		}

		private bool IsMandatoryField(string tableName, string fieldName)
		{
			var theTable = Template.GetTableByName(tableName);
			if (theTable == null)
			{
				// Every destination row carries a table name taken from the template, so an
				// unknown name here means the grid and Template no longer agree.
				throw new ArgumentException($"table {tableName} doesnt exist in the template");
			}

			// The rules run in order: Station is always required, a name with no field returns
			// false, a station table's name field is required, identity fields never are, key
			// fields always are, and any other field is required only if it is not nullable and
			// has no default value.
			if (fieldName == "Station")
			{
				return true;
			}

			var field = theTable.GetFieldByName(fieldName);
			if (field == null)
			{
				return false;
			}

			if (theTable.IsStationTable() && field.IsStationName())
			{
				return true;
			}

			if (field.Identity)
			{
				return false;
			}

			if (field.PartOfPrimaryKey)
			{
				return true;
			}

			return !field.Nullable && string.IsNullOrWhiteSpace(field.DefaultValue);
		}

		private void LoadGridDestination()
		{
			// Loading the categories selects a category and a table, which fills both grids
			// through the handlers.
			UpdateCategoryList();
			if (dataGridViewDestination.CurrentRow != null)
			{
				dataGridViewDestination.CurrentRow.Selected = false;
			}
			// The table column is only useful when parent rows are listed;
			// CheckBoxListParent_CheckedChanged shows it again when they are.
			dataGridViewDestination.Columns[COLUMN_DESTINATION_TABLE].Visible = false;
		}

		private List<string> GetSourceFieldColumnNames()
		{
			// The leading empty entry becomes combo index 0. Combo_SelectionChangeCommitted treats
			// it as clearing the mapping.
			var sourceFieldColumns = new List<string> { "" };
			foreach (DataColumn column in FileData.SelectedDataTable.Columns)
			{
				sourceFieldColumns.Add(column.ColumnName);
			}
			return sourceFieldColumns;
		}

		private void LoadGridSource()
		{
			m_sourceFieldList = GetSourceFieldColumnNames();
			((DataGridViewComboBoxColumn)dataGridViewSource.Columns[COLUMN_SOURCE_FIELD_NAME]).DataSource = m_sourceFieldList;
			// Exactly one unbound source row is created per destination row, with the use flag
			// off. Row indices in both grids must match for pre-mapping, colouring, editing and
			// scroll syncing.
			m_sourceTableStructure.Rows.Clear();
			dataGridViewSource.Columns[COLUMN_USE_FIELD].Width = 50;
			dataGridViewSource.Columns[COLUMN_SOURCE_DATA_TYPE].Width = 100;
			for (var i = 0; i < m_destinationTableStructure.Rows.Count; i++)
			{
				var dataRow = m_sourceTableStructure.NewRow();
				dataRow[COLUMN_USE_FIELD] = false;
				m_sourceTableStructure.Rows.Add(dataRow);
			}
			dataGridViewSource.DataSource = m_sourceTableStructure;
			if (dataGridViewSource.CurrentCell != null)
			{
				dataGridViewSource.CurrentCell.Selected = false;
				dataGridViewSource.Refresh();
			}
		}

		/// <summary>
		/// The match is exact and case-sensitive. A name that is not a column of the selected file
		/// table throws ArgumentOutOfRangeException instead of returning Unknown.
		/// </summary>
		private DataType GetSourceFieldType(string columnName)
		{
			var dataType = DataType.Unknown;
			foreach (DataColumn column in FileData.SelectedDataTable.Columns)
			{
				if (column.ColumnName == columnName)
				{
					return dataType.ConvertFromCSharpType(column.DataType);
				}
			}
			throw new ArgumentOutOfRangeException(columnName, "Column name doesn't exists on selected file");
		}

		/// <summary>
		///     Event called every time the user enters to this step
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserControlDataMapping_VisibleChanged(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				// Runs only when the control becomes visible with a selected file table; hiding
				// the control changes nothing.
				if (Visible && FileData?.SelectedDataTable != null)
				{
					// A rebuild happens on the first visit, after a different file, sheet or
					// column count, or while no table is selected. Otherwise the existing mapping
					// is kept.
					if (m_previousTableName == "" || m_previousFileName == "" || (m_previousFileName != FileData.FileName) ||
						m_previousTableName != FileData.SelectedDataTable.TableName || m_previousTableNumberOfColumns != FileData.SelectedDataTable.Columns.Count || comboBoxTable.SelectedIndex < 0)
					{
						InitializeView();
						LoadGridDestination();
						m_previousTableName = FileData.SelectedDataTable.TableName;
						m_previousFileName = FileData.FileName;
						m_previousTableNumberOfColumns = FileData.SelectedDataTable.Columns.Count;
					}
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// A sheet named station is never treated as holding several tables.
		/// </summary>
		private bool HasMultipleTablesInOneSheet()
		{
			var table = FileData.SelectedDataTable;
			if (table.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
			{
				return false;
			}

			// Skips leading columns whose "Table#" prefix is station and takes the next prefix as
			// the first table. Any later column with another prefix means several tables share the
			// sheet. Example: Station#Name, Sample#Id, SampleAnalysis#Value gives "Sample" first,
			// then "SampleAnalysis" differs, so true. Column 0 is read unconditionally, so the
			// table needs at least one column.
			var columnPosition = -1;
			var firstTableName = "";
			do
			{
				columnPosition++;
				firstTableName = table.Columns[columnPosition].ColumnName.Split('#')[0];
			} while (firstTableName.Equals("station", StringComparison.CurrentCultureIgnoreCase) && columnPosition < table.Columns.Count - 1);

			for (var i = columnPosition; i < table.Columns.Count; i++)
			{
				var childTableName = table.Columns[i].ColumnName.Split('#')[0];
				if (!childTableName.Equals(firstTableName, StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Chooses the destination table from the file table's own name instead of from the combos.
		/// Returns false without mapping when that table's category name is empty.
		/// </summary>
		public bool SetTargetTable(DataTable dataTable)
		{
			FileData.SetSelectedDataTable(dataTable);
			var selectedTable = Template.GetTableByName(dataTable.TableName);
			if (selectedTable.Category.Name.Equals(string.Empty))
			{
				return false;
			}
			DataMappingFormat.SelectedTable = selectedTable;
			// Station creation starts enabled; a Reject answer in PerformValidation turns it off.
			DataMappingFormat.AutoCreateNewStations = true;

			m_destinationTableStructure.Rows.Clear();
			DataMappingFormat.SelectedTableFieldsMapping = UpdateFields(selectedTable);
			var foreignKeys = DataMappingFormat.SelectedTable.AllForeignKeysButStation();
			// Parent rows are added only when the table has a non-station foreign key and the
			// sheet really holds columns of more than one table. With several such keys, each adds
			// its rows to the grid, but the last one sets ParentTableFieldsMapping and
			// m_parentTable.
			if (foreignKeys != null && foreignKeys.Count > 0 && HasMultipleTablesInOneSheet())
			{
				foreach (var fk in foreignKeys)
				{
					DataMappingFormat.ParentTableFieldsMapping = UpdateFields(fk.ReferencedTable);
					m_parentTable = fk.ReferencedTable;
				}
			}
			// Order matters: the source rows are counted from the destination rows, pre-mapping
			// needs both grids, and colouring needs the final rows.
			LoadGridSource();
			TryPreMapFields();
			SetColorForMandatoryFields();
			return true;
		}

		private void ComboBoxCategory_SelectionChangeCommitted(object sender, EventArgs e)
		{
			try
			{
				if (comboBoxCategory.SelectedIndex >= 0)
				{
					UpdateTables(comboBoxCategory.SelectedItem as Category);
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void ComboBoxTable_SelectionChangeCommitted(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				if (comboBoxCategory.SelectedIndex >= 0 && comboBoxTable.SelectedIndex >= 0)
				{
					// SelectedTable is set before UpdateFields because the station and unit
					// helpers read it.
					DataMappingFormat.SelectedTable = comboBoxTable.SelectedItem as Table;
					m_destinationTableStructure.Rows.Clear();
					DataMappingFormat.SelectedTableFieldsMapping = UpdateFields(comboBoxTable.SelectedValue as Table);

					var foreignKeys = DataMappingFormat.SelectedTable.AllForeignKeysButStation();
					if (foreignKeys != null && foreignKeys.Count > 0)
					{
						checkBoxListParent.Visible = true;
						// The check box caption names only the first foreign key's referenced
						// table.
						checkBoxListParent.Text = string.Format(Properties.Resources.checkBoxShowParentFields, foreignKeys[0].ReferencedTable.Name);
						// Parent rows are listed only while the user has ticked the box; otherwise
						// ParentTableFieldsMapping keeps whatever it last held until validation
						// clears it.
						if (checkBoxListParent.Checked)
						{
							foreach (var fk in foreignKeys)
							{
								DataMappingFormat.ParentTableFieldsMapping = UpdateFields(fk.ReferencedTable);
								m_parentTable = fk.ReferencedTable;
							}
						}
					}
					else
					{
						checkBoxListParent.Visible = false;
						checkBoxListParent.Checked = false;
					}
					LoadGridSource();
					TryPreMapFields();
					SetColorForMandatoryFields();
				}
				else if (comboBoxTable.SelectedIndex < 0)
				{
					// With no table selected the destination rows are emptied so no stale fields
					// stay on screen.
					var destinationTableSource = dataGridViewDestination.DataSource as DataTable;
					destinationTableSource?.Rows.Clear();
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}


		// Return selection change Comboxbox event handler
		private void DataGridViewSource_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			try
			{
				// Remove an existing event-handler, if present, to avoid 
				// adding multiple handlers when the editing control is reused.
				if (e.Control is ComboBox combo)
				{
					combo.SelectionChangeCommitted -= Combo_SelectionChangeCommitted;
					// Add the event handler. 
					combo.SelectionChangeCommitted += Combo_SelectionChangeCommitted;
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void Combo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			try
			{
				// Combined with the index check below, this keeps out calls that have no usable
				// grid cell or combo selection.
				if (m_currentSourceRow < 0 && m_currentSourceColumn < 0)
				{
					return;
				}

				if(((ComboBox) sender).SelectedIndex == -1)
				{
					return;
				}

				// The destination row with the clicked index tells which template field is being
				// mapped.
				var tableName = dataGridViewDestination.Rows[m_currentSourceRow].Cells[COLUMN_DESTINATION_TABLE].Value.ToString();
				var table = Template.GetTableByName(tableName);
				var destinationDataBaseFieldName = dataGridViewDestination.Rows[m_currentSourceRow].Cells[COLUMN_DESTINATION_FIELD_NAME].Value.ToString();
				var field = table.GetFieldByName(destinationDataBaseFieldName);
				// Rows with no template field behind them are taken as the Station row. That is
				// the name AddRequiredStationFields gives its mapping.
				var destinationDBfieldName = "Station";

				if (field != null)
				{
					destinationDBfieldName = field.Name;
				}

				// Index 0 is the empty entry from GetSourceFieldColumnNames, so the row and its
				// mappings are cleared and marked unused.
				if (((ComboBox) sender).SelectedIndex == 0)
				{
					// NULL was selected
					dataGridViewSource.Rows[m_currentSourceRow].Cells[COLUMN_USE_FIELD].Value = false;
					dataGridViewSource.Rows[m_currentSourceRow].Cells[COLUMN_SOURCE_DATA_TYPE].Value = "";

					foreach (var fieldMapping in DataMappingFormat.SelectedTableFieldsMapping.Where(oo => oo.DestinationColumnName == destinationDBfieldName))
					{
						fieldMapping.SourceColumnName = "";
						fieldMapping.SourceType = DataType.Unknown;
						fieldMapping.UseField = false;
					}

					SetParentMapping(destinationDBfieldName, "", DataType.Unknown, false);
				}
				else
				{
					var currentFieldName = ((ComboBox) sender).Text;
					var currentFieldType = GetSourceFieldType(currentFieldName);

					dataGridViewSource.Rows[dataGridViewSource.CurrentCell.RowIndex].Cells[COLUMN_USE_FIELD].Value = true;
					dataGridViewSource.Rows[dataGridViewSource.CurrentCell.RowIndex].Cells[COLUMN_SOURCE_DATA_TYPE].Value = currentFieldType;
					dataGridViewSource.Rows[dataGridViewSource.CurrentCell.RowIndex].Cells[COLUMN_SOURCE_FIELD_NAME].Value = currentFieldName;

					foreach (var fieldMapping in DataMappingFormat.SelectedTableFieldsMapping.Where(oo => oo.DestinationColumnName == destinationDBfieldName))
					{
						fieldMapping.SourceColumnName = currentFieldName;
						fieldMapping.SourceType = currentFieldType;
						fieldMapping.UseField = true;
					}

					SetParentMapping(destinationDBfieldName, currentFieldName, currentFieldType, true);
					// With parent fields shown, picking a column for a foreign key field also
					// fills the matching field of the referenced table.
					if (checkBoxListParent.Checked && field != null && field.PartOfForeignKey)
					{
						ApplySelectionOnFKs(table, field, currentFieldName, currentFieldType);
					}
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Looks for the first foreign key of the table whose referenced fields include one named
		/// like the chosen file column, ignoring case, and returns -1 when none does. Every
		/// destination row for that key's first referenced field in the referenced table then gets
		/// the same source column and type, both in the grid and in the parent mappings.
		/// </summary>
		private int ApplySelectionOnFKs(Table table, Field destFieldToMatch, string sourceFieldName, DataType sourceFieldType)
		{
			var counter = 0;
			ForeignKey fkMatched = null;
			foreach (var fk in table.ForeignKeys)
			{
				foreach (var field in fk.ReferencedFields)
				{
					if (field.Name.Equals(sourceFieldName, StringComparison.OrdinalIgnoreCase))
					{
						fkMatched = fk;
						break;
					}
				}
				if (fkMatched != null)
				{
					break;
				}
			}
			if (fkMatched == null)
			{
				return -1;
			}

			foreach (DataGridViewRow row in dataGridViewDestination.Rows)
			{
				var tableName = row.Cells[COLUMN_DESTINATION_TABLE].Value.ToString();
				var table1 = Template.GetTableByName(tableName);
				var fieldName = row.Cells[COLUMN_DESTINATION_FIELD_NAME].Value.ToString();
				var field = table1.GetFieldByName(fieldName);
				if (field == null)
				{
					continue;
				}
				if ((field.Name.Equals(fkMatched.ReferencedFields[0].Name) && table1.Name.Equals(fkMatched.ReferencedTable.Name)) ||
					(field.Name.Equals(fkMatched.ReferencedFields[0].Name) && table1.Name.Equals(fkMatched.ReferencedTable.Name)))
				{
					// mapped
					dataGridViewSource.Rows[row.Index].Cells[COLUMN_USE_FIELD].Value = true;
					dataGridViewSource.Rows[row.Index].Cells[COLUMN_SOURCE_FIELD_NAME].Value = sourceFieldName;
					dataGridViewSource.Rows[row.Index].Cells[COLUMN_SOURCE_DATA_TYPE].Value = sourceFieldType;
					SetParentMapping(field.Name, sourceFieldName, sourceFieldType, true);
				}
			}
			return counter;
		}

		/// <summary>
		/// Sets the source of every parent-table mapping with the given destination column. Does
		/// nothing when there are no parent mappings.
		/// </summary>
		private void SetParentMapping(string destinationName, string source, DataType type, bool use)
		{
			// Parent mappings are matched by destination name alone, so a parent field whose name
			// equals a selected-table field gets the same source.
			if (DataMappingFormat.ParentTableFieldsMapping != null)
			{
				foreach (var fieldMapping in DataMappingFormat.ParentTableFieldsMapping.Where(oo => oo.DestinationColumnName == destinationName))
				{
					fieldMapping.SourceColumnName = source;
					fieldMapping.SourceType = type;
					fieldMapping.UseField = use;
				}
			}
		}

		private void DataGridViewSource_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// The header row reports index -1 here; the row index is used later as a grid
				// index.
				m_currentSourceColumn = e.ColumnIndex;
				m_currentSourceRow = e.RowIndex;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void CheckBoxListParent_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Reruns the full table rebuild, which lists or drops the parent rows and
				// recreates the source rows, so manual picks are replaced by a fresh pre-mapping.
				ComboBoxTable_SelectionChangeCommitted(sender, e);
				dataGridViewDestination.Columns[COLUMN_DESTINATION_TABLE].Visible = checkBoxListParent.Checked;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void DataGridViewDestination_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				// Clearing the selection at once keeps the read-only destination grid from showing
				// a highlighted row.
				dataGridViewDestination.CurrentRow.Selected = false;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void DataGridViewDestination_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
				{
					// Mirrors the vertical scroll to the other grid so that rows with the same
					// index stay side by side.
					dataGridViewSource.FirstDisplayedScrollingRowIndex = e.NewValue;
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void DataGridViewSource_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
				{
					dataGridViewDestination.FirstDisplayedScrollingRowIndex = e.NewValue;
				}
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		///     Create the data table based on the selected fields on the field mapping object
		/// </summary>
		private void CreateDataTableWithDataFromParentTableBasedOnMappedFieldsList()
		{
			// With parent fields hidden, any parent mapping left from earlier is dropped so it is
			// not imported.
			if (!checkBoxListParent.Checked)
			{
				DataMappingFormat.ParentTableMapped = null;
				DataMappingFormat.ParentTableFieldsMapping = null;
				return;
			}

			DataMappingFormat.UserChooseToMapParent = checkBoxListParent.Checked;
			DataMappingFormat.ParentTableMapped = CreateDataTableBasedOnMappedFields(m_parentTable.Name, DataMappingFormat.ParentTableFieldsMapping);
			DataMappingFormat.ParentTableMapped.TableName = m_parentTable.Name;
		}

		/// <summary>
		///     Create the data table based on the selected fields on the field mapping object
		/// </summary>
		private void CreateDataTableWithDataFromSelectedTableBasedOnMappedFieldsList()
		{
			DataMappingFormat.SelectedTableMapped = CreateDataTableBasedOnMappedFields(DataMappingFormat.SelectedTable.Name, DataMappingFormat.SelectedTableFieldsMapping);
		}

		private DataTable CreateDataTableBasedOnMappedFields(string tableName, List<FieldMapping> theFieldsMapped)
		{
			// The file's culture is used for dates and, except for web and Excel sources, for
			// numbers.
			var sourceCultureToUse = FileData.SourceCulture;
			var webCulture = new CultureInfo("en-US");
			DataTable theTable = null;

			theTable = new DataTable();
			theTable.TableName = tableName;
			// Only mappings marked UseField become columns, named by destination column. Unmapped
			// fields are absent instead of null.
			var usedFieldsMapping = theFieldsMapped.Where(oo => oo.UseField).ToList();
			foreach (var fieldMapping in usedFieldsMapping)
			{
				Type dataType;
				// The Station column takes int when the chosen file column is numeric and string
				// otherwise, since it may hold station ids or names.
				if (fieldMapping.IsStationFK)
				{
					if (fieldMapping.SourceType.IsNumeric())
					{
						dataType = typeof(int);
					}
					else
					{
						dataType = typeof(string);
					}
				}
				else
				{
					dataType = fieldMapping.DestinationType.ToCSharpType();
				}

				var theColumn = new DataColumn(fieldMapping.DestinationColumnName, dataType);
				// Keeps the template type on the column, since the column's own type can differ
				// from it, as for Station.
				theColumn.ExtendedProperties.Add("templateDataType", fieldMapping.DestinationType);
				theTable.Columns.Add(theColumn);
			}
			// One output row is created per file row, in the same order, even when all of its
			// mapped values are empty.
			foreach (DataRow sourceRow in FileData.SelectedDataTable.Rows)
			{
				var newRow = theTable.NewRow();
				foreach (DataColumn d1 in theTable.Columns)
				{
					foreach (var fieldMapping in usedFieldsMapping)
					{
						if (string.Compare(d1.ColumnName, fieldMapping.DestinationColumnName, true) == 0)
						{
							// found field that matches, now insert data
							string sValue = sourceRow[fieldMapping.SourceColumnName]?.ToString();
							// Empty values, including DBNull whose text is empty, leave the cell
							// as DBNull.
							if (!string.IsNullOrEmpty(sValue))
							{
								// only add to table if there is a string 
								try
								{
									if (d1.DataType == typeof(DateTime))
									{
										if (FileData.SelectedDataTable.Columns[fieldMapping.SourceColumnName].DataType == typeof(DateTime))
										{
											newRow[d1] = sourceRow[fieldMapping.SourceColumnName]; // it's already a datetime
										}
										else
										{
											// Text dates are parsed with the file's culture.
											// Example: "03/04/2020" is 3 April under fr-FR and 4
											// March under en-US.
											newRow[d1] = Convert.ToDateTime(sValue, sourceCultureToUse);
										}
									}
									else if (d1.DataType == typeof(double))
									{
										// Web sources are read with en-US, Excel cells (stored
										// with a '.' decimal point) with the invariant culture,
										// others with the file's own culture.
										if (FileData.IsWebSource)
										{
											newRow[d1] = Convert.ToDouble(sourceRow[fieldMapping.SourceColumnName], webCulture);
										}
										else
										{
											newRow[d1] = Convert.ToDouble(sourceRow[fieldMapping.SourceColumnName], FileData is ExcelFileFormat ? CultureInfo.InvariantCulture : sourceCultureToUse);
										}
									}
									else
									{
										// Other types are stored as the raw value and left to the
										// DataColumn to convert; a failure falls into the catch
										// below.
										newRow[d1] = sourceRow[fieldMapping.SourceColumnName];
									}

								}
								catch (Exception exception)
								{
									// The error names the value, the target type and the culture,
									// and is then rethrown. Building the table, and so
									// PerformValidation, stops at the first bad cell.
									Messaging.LogAndShowErrorMessage(exception, string.Format(Properties.Resources.InvalidData, sourceRow[fieldMapping.SourceColumnName], d1.DataType.ToString(), sourceCultureToUse.DisplayName));
									throw;
								}

							}
						}
					}
				}
				theTable.Rows.Add(newRow);
			}
			return theTable;
		}

		/// <summary>
		///     This method is necessary to validation each tab properly
		/// </summary>
		/// <returns></returns>
		public override bool PerformValidation()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				// Logs and messages start empty on every call, so earlier runs leave nothing
				// behind.
				ValidationLogs = new List<ValidationLog>();
				LogErrors = new List<string>();
				// Both tables must exist before the validators run, since they read them through
				// DataMappingFormat.
				CreateDataTableWithDataFromSelectedTableBasedOnMappedFieldsList();
				CreateDataTableWithDataFromParentTableBasedOnMappedFieldsList();

				var validateMandatoryFields = new ValidateMandatoryFields
				{
					IsEDDInstance = IsEDDInstance
				};
				// Each validator reports through an event; unsubscribing first keeps the handler
				// from being attached twice.
				validateMandatoryFields.validated -= ValidationLog_Validated;
				validateMandatoryFields.validated += ValidationLog_Validated;
				validateMandatoryFields.Validate(DataMappingFormat);

				var validateFileDuplication = new ValidateFileDuplication
				{
					IsEDDInstance = IsEDDInstance
				};
				validateFileDuplication.validated -= ValidationLog_Validated;
				validateFileDuplication.validated += ValidationLog_Validated;
				validateFileDuplication.Validate(DataMappingFormat, FileData);

				// Checks the logs from the first two validators, so the database duplication check
				// must run after them.
				if (ValidStationMappingType())
				{
					var validateDbDup = new ValidateDBDuplication
					{
						IsEDDInstance = IsEDDInstance
					};
					validateDbDup.Validated -= ValidationLog_Validated;
					validateDbDup.Validated += ValidationLog_Validated;
					validateDbDup.Validate(ProjectID, DataMappingFormat, FileData);
				}

				FileSkipped = false;
				// An automatic answer is written into each matching log. A SkipFile answer stops
				// at once, before the dialog, and the remaining logs are left unanswered.
				foreach (var validationLog in ValidationLogs.Where(l => AutoResolutions.ContainsKey(l.ValidationLogResultActionRequiredType)))
				{
					validationLog.ValidationUserSelection = AutoResolutions[validationLog.ValidationLogResultActionRequiredType];
					if (validationLog.ValidationUserSelection == ValidationUserSelection.SkipFile)
					{
						FileSkipped = true;
						return false;
					}
				}

				// Stops without applying any answer when the dialog is aborted or not confirmed.
				if (!ShowValidationLog())
				{
					return false;
				}
				// Applies each answer in log order. Station and duplication logs allow only their
				// two answers and throw on anything else. Rows with errors are removed only on
				// Reject.
				foreach (var validationLog in ValidationLogs)
				{
					if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject)
					{
						if (validationLog.ValidationUserSelection == ValidationUserSelection.Append)
						{
							DataMappingFormat.AutoCreateNewStations = true;
						}
						else if (validationLog.ValidationUserSelection == ValidationUserSelection.Reject)
						{
							//we need to remove all the records from the list that contains this station that we dont want to create on the database
							DataMappingFormat.AutoCreateNewStations = false;
							DataMappingFormat.RemoveRecordsWithIgnoredStations();
						}
						else
						{
							throw new ArgumentOutOfRangeException("Station Missing can only be appended or rejected, not " + validationLog.ValidationUserSelection);
						}
					}
					else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject)
					{
						if (validationLog.ValidationUserSelection == ValidationUserSelection.Replace)
						{
							DataMappingFormat.ReplaceDuplicatedPKsOnSelectedTable = true;
						}
						else if (validationLog.ValidationUserSelection == ValidationUserSelection.Reject)
						{
							// we need to remove all the duplicated records from the list that we dont want to write on the database
							DataMappingFormat.ReplaceDuplicatedPKsOnSelectedTable = false;
							// Duplicates are found by the comma-separated primary key fields of
							// the format.
							DataMappingFormat.RemoveDuplicatedRecordsFromSourceList(DataMappingFormat.PKFieldsSeparatedByComma);
							LogErrors.Add(Properties.Resources.msgDuplicatedRecordsWereRemovedFromList);
						}
						else
						{
							throw new ArgumentOutOfRangeException("Duplications can only be replaced or rejected, not " + validationLog.ValidationUserSelection);
						}
					}
					else if (validationLog.ValidationLogResultActionRequiredType == ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors)
					{
						if (validationLog.ValidationUserSelection == ValidationUserSelection.Reject)
						{
							DataMappingFormat.RemoveRecordsWithErrorsFromSelectedTable();
						}
					}
				}
			}
			finally
			{
				// The cursor is restored even when table building or a validator throws; the
				// exception still reaches the caller.
				Cursor = Cursors.Default;
			}
			return true;
		}

		private void ValidationLog_Validated(ValidationLog validationLog)
		{
			try
			{
				ValidationLogs.Add(validationLog);
			}
			catch(Exception error)
			{
				Messaging.LogAndShowErrorMessage(error);
			}
		}

		private bool ShowValidationLog()
		{
			// With nothing logged the dialog is skipped and validation passes.
			if (ValidationLogs.Count <= 0)
			{
				return true;
			}

			using (var formValidationLogBox = new FormShowLogBox(CoreServices.Help))
			{
				formValidationLogBox.ValidationLogs = ValidationLogs;
				formValidationLogBox.FormTitle = Properties.Resources.msgValidationResults;
				var result = formValidationLogBox.ShowDialog();
				// Abort closes the hosting form, when there is one, as well as failing this step.
				// Any other result except OK only fails the step.
				if (result == DialogResult.Abort)
				{
					if (FindForm() != null)
					{
						FindForm().Close();
					}
					return false;
				}
				if (result != DialogResult.OK)
				{
					return false;
				}
			}
			return true;
		}
	}
}
