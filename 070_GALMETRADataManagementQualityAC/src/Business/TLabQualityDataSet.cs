/*
 * Turns column-major lab measurements into one DataTable wrapped in a DataSet, ready for quality
 * checks to fill in. The constructor delegates to BuildLabQualityDataTable. That method validates
 * the inputs and adds an auto-incrementing Int64 key column. It then adds one column per header,
 * taking type and caption from the schema fields and the column name from the mapping collection.
 * Next it transposes the per-column arrays into rows and appends empty result columns for
 * duplicate, spike, blank, holding-time and MDL results. Any failed check logs a warning and makes
 * the builder return null, which leaves the DataSet with no tables.
 */
using System;
using System.Data;
using System.Collections;

namespace GALMETRA.DataManagement.QualityAC.Business
{

	using TMappingCollection = GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection;
	using TMapping = GALMETRA.DataManagement.QualityAC.Persistence.TMapping;
	using TDataSchemaField = GALMETRA.DataManagement.QualityAC.Persistence.TDataSchemaField;

	[System.Runtime.InteropServices.ComVisible(false)]
    public class TLabQualityDataSet
    {
        #region Fields

        /// <summary>
        /// DataSet and table names; when building succeeds the table can be reached as
        /// LabQualityDataSet.Tables[LAB_DATA_TABLE].
        /// </summary>
        public static readonly string LAB_QUALITY_DATA_SET = "LabQualityData";
        public static readonly string LAB_DATA_TABLE = "LabData";

        public static readonly string LAB_QUALITY_DATA_INDEX_COLUMN = "LabQualityDataIndex";

        /// <summary>
        /// Names of the result columns appended after the data columns; the violation flags use
        /// their name as caption, the others take a localized caption from the resource manager.
        /// </summary>
        public static readonly string DUPLICATE_RPD_COLUMN = "RPD";
        public static readonly string DUPLICATE_RPD_VIOLATION_COLUMN = "RPDViolation";
        public static readonly string DUPLICATE_COV_COLUMN = "COV";
        public static readonly string DUPLICATE_COV_VIOLATION_COLUMN = "COVViolation";

        public static readonly string SPIKE_PR_COLUMN = "PR";
        public static readonly string SPIKE_PR_VIOLATION_COLUMN = "PRViolation";
        public static readonly string SPIKE_CONCENTRATION_COLUMN = "SpikeConcentration";

        public static readonly string BLANK_MEASUREMENT_COLUMN = "BlankMeasurement";
        public static readonly string BLANK_MEASUREMENT_VIOLATION_COLUMN = "BlankViolation";

        public static readonly string HOLDING_TIME_MEASUREMENT_COLUMN = "HoldingTimeMeasurement";
        public static readonly string STANDARD_HOLDING_TIME_COLUMN = "StandardHoldingTime";

        public static readonly string MDL_COLUMN = "MDLColumn";

        /// <summary>
        /// Both are set once by the constructor; labQualityDataTable is null when building failed,
        /// and otherwise it is the only table in labQualityDataSet.
        /// </summary>
        private DataSet labQualityDataSet;
		private DataTable labQualityDataTable;

		public DataSet LabQualityDataSet
		{
			get { return this.labQualityDataSet; }
		}

		public DataTable LabQualityDataTable
		{
			get { return this.labQualityDataTable; }
		}

		#endregion

		#region Construction

		/// <summary>
		/// dataColumns must hold one object[] per header, in the same order as dataHeaders, each
		/// with the same number of values. The DataSet is created even when the table could not be
		/// built, so LabQualityDataSet is never null but may hold no tables.
		/// </summary>
		public TLabQualityDataSet(ref object[] dataHeaders, ref object[] dataColumns, Hashtable schemaFieldsTable,
			TMappingCollection entityMappingCollection)
		{
			labQualityDataTable = BuildLabQualityDataTable(ref dataHeaders, ref dataColumns, ref schemaFieldsTable, ref entityMappingCollection);

			labQualityDataSet = new DataSet(LAB_QUALITY_DATA_SET);

			if(labQualityDataTable != null)
			{
				labQualityDataSet.Tables.Add(labQualityDataTable);
			}

			// AcceptChanges marks every added row Unchanged, so values written later by the
			// quality checks show up as Modified row states.
			labQualityDataSet.AcceptChanges();
		}

		/// <summary>
		/// Returns null rather than throwing on invalid input, logging the reason first; the ref
		/// parameters are only read, never reassigned.
		/// </summary>
		private DataTable BuildLabQualityDataTable(ref object[] dataHeaders, ref object[] dataColumns, ref Hashtable schemaFieldsTable,
			ref TMappingCollection entityMappingCollection)
		{
			#region Validate Arguments

			if(dataHeaders == null)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Data headers are null, unable to build table");
				return null;
			}

			if(dataColumns == null)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Data columns are null, unable to build table");
				return null;
			}

			if(schemaFieldsTable == null)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Schema fields table is null, unable to build table");
				return null;
			}

			if(entityMappingCollection == null)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Entity mapping collection is null, unable to build table");
				return null;
			}

			// Headers are paired with columns by position, so the two counts must match and be at
			// least one.
			int numColumns = dataColumns.Length;
			if(1 > numColumns)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: No data columns provided, unable to build table");
				return null;
			}

			if(numColumns != dataHeaders.Length)
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Number of headers does not match number of data columns");
				return null;
			}

			#endregion

			DataTable dataTable = new DataTable(LAB_DATA_TABLE);

			// The key column is read-only and auto-incrementing; with the default seed 0 and step
			// 1, rows get keys 0, 1, 2 and so on, which NewRow fills in inside AddDataRow.
			DataColumn dc = BuildDataColumn(LAB_QUALITY_DATA_INDEX_COLUMN, LAB_QUALITY_DATA_INDEX_COLUMN, "System.Int64", true);
			dc.AllowDBNull = false;
			dc.Unique = true;
			dc.AutoIncrement = true;
			dataTable.Columns.Add(dc);
			dataTable.PrimaryKey = new DataColumn[] { dc };

			// Add user defined columns
			if(!AddDataColumnsToTable(ref dataTable, ref dataHeaders, ref schemaFieldsTable, ref entityMappingCollection))
			{
				Common.Logger.LogWarning("BuildLabQualityDataTable: Columns could not be added to table");
				return null;
			}

			// Add user defined data
			int numRows = -1;
			// Slot 0 mirrors the key column and stays empty, so data column i sits at slot i + 1,
			// matching the table's column order. With three headers of two values each, slots 1 to
			// 3 hold the columns and row r becomes {key, c1[r], c2[r], c3[r]}.
			object[][] columnData = new object[numColumns + 1][]; // LabQualityDataIndex + numColumns
			for(int columnNumIndex = 1; columnNumIndex < numColumns + 1; ++columnNumIndex)
			{
				object[] column = dataColumns[columnNumIndex - 1] as object[];
				if(column == null)
				{
					Common.Logger.LogWarning("BuildLabQualityDataTable: A null data column found, index: " + (columnNumIndex - 1).ToString());
					return null;
				}

				// numRows starts at -1 to mean unset; the first column fixes the row count and
				// every later column must match it. Columns of length zero give a table with no
				// rows.
				if(0 > numRows) // Number of rows has not been defined
				{
					numRows = column.Length;
				}

				if(numRows != column.Length)
				{
					Common.Logger.LogWarning("BuildLabQualityDataTable: Column has invalid number of rows, index: " + (columnNumIndex - 1).ToString());
					return null;
				}

				columnData[columnNumIndex] = column;
			}

			object[] rowData = new object[numColumns + 1];
			// Placeholder only, since AddDataRow overwrites slot 0 with the generated key. The
			// same array is reused for every row, which works because setting ItemArray copies the
			// values into the row.
			rowData[0] = 0; // Row index, auto incremented

			// Add rows
			for(int rowNumIndex = 0; rowNumIndex < numRows; ++rowNumIndex)
			{
				// Get this row
				for(int columnNumIndex = 1; columnNumIndex < numColumns + 1; ++columnNumIndex)
				{
					rowData[columnNumIndex] = columnData[columnNumIndex][rowNumIndex];
				}

				AddDataRow(dataTable, rowData);
			}

			// Add additional columns
			AddResultColumnsToTable(ref dataTable);

			return dataTable;
		}

		/// <summary>
		/// Adds one column per header in header order and returns false on the first header missing
		/// from the schema table; columns added before that point stay on the table, which the
		/// caller then discards.
		/// </summary>
		private bool AddDataColumnsToTable(ref DataTable dataTable, ref object[] dataHeaders, ref Hashtable schemaFieldsTable,
			ref TMappingCollection entityMappingCollection)
		{
			foreach(object dataHeader in dataHeaders)
			{
				string headerName = dataHeader.ToString();

				Common.Logger.LogVerbose("AddDataColumnsToTable: Found column heading: <" + headerName + ">");

				if(!schemaFieldsTable.Contains(headerName))
				{
					Common.Logger.LogWarning("AddDataColumnsToTable: Column heading not found in schema: " + headerName);
					return false;
				}

				TDataSchemaField schemaField = (schemaFieldsTable[headerName] as TDataSchemaField);

				// Only a schema type of exactly DOUBLE becomes a Decimal column; every other type
				// is stored as text.
				string schemaType = schemaField.DataType.ToString();
				string columnType = "System.String";
				if("DOUBLE" == schemaType)
					columnType = "System.Decimal";

				string schemaName = schemaField.Name.ToString();
				string schemaCaption = schemaField.Caption.ToString();

				// The first mapping whose entity source equals the schema field name renames the
				// column to that mapping's entity; without a match, the schema field name is kept.
				// Two headers that resolve to the same name make Columns.Add throw a
				// DuplicateNameException.
				var mappingIter = entityMappingCollection.MyMappings.GetEnumerator();
				while(mappingIter.MoveNext())
				{
					TMapping mapping = (mappingIter.Current as TMapping);

					if(mapping.HasEntitySource() && (schemaName == mapping.EntitySource.ToString()))
					{
						schemaName = mapping.Entity.ToString();
						break;
					}
				}

				Common.Logger.LogVerbose("AddDataColumnsToTable: Found mapping: <" +
					headerName + " -> " + schemaName + ">");

				DataColumn dc = BuildDataColumn(schemaName, schemaCaption, columnType, false);
				dataTable.Columns.Add(dc);

				Common.Logger.LogVerbose("AddDataColumnsToTable: Added column: <" + schemaName + ", " + schemaCaption + ", " + columnType + ">");
			}

			return true;
		}

		/// <summary>
		/// All result columns are writable and allow nulls; their order here fixes their position
		/// after the data columns.
		/// </summary>
		private void AddResultColumnsToTable(ref DataTable dataTable)
		{
			TResourceManager rm = TResourceManager.GetInstance();
			DataColumn[] resultColumns = new DataColumn[] {
				 BuildDataColumn(DUPLICATE_RPD_COLUMN, rm.GetResource(TResourceManager.LanguageResources.RELATIVE_PERCENT_DIFFERENCE), "System.Decimal", false)
				,BuildDataColumn(DUPLICATE_RPD_VIOLATION_COLUMN, DUPLICATE_RPD_VIOLATION_COLUMN, "System.Boolean", false)
				,BuildDataColumn(DUPLICATE_COV_COLUMN, rm.GetResource(TResourceManager.LanguageResources.COEFFICIENT_OF_VARIATION), "System.Decimal", false)
				,BuildDataColumn(DUPLICATE_COV_VIOLATION_COLUMN, DUPLICATE_COV_VIOLATION_COLUMN, "System.Boolean", false)
				,BuildDataColumn(SPIKE_CONCENTRATION_COLUMN, rm.GetResource(TResourceManager.LanguageResources.SPIKED_CONCENTRATION), "System.Decimal", false)
				,BuildDataColumn(SPIKE_PR_COLUMN, rm.GetResource(TResourceManager.LanguageResources.PERCENT_RECOVERY), "System.Decimal", false)
				,BuildDataColumn(SPIKE_PR_VIOLATION_COLUMN, SPIKE_PR_VIOLATION_COLUMN, "System.Boolean", false)
				,BuildDataColumn(BLANK_MEASUREMENT_COLUMN, rm.GetResource(TResourceManager.LanguageResources.BLANK_MEASUREMENT), "System.String", false)
				,BuildDataColumn(BLANK_MEASUREMENT_VIOLATION_COLUMN, BLANK_MEASUREMENT_VIOLATION_COLUMN, "System.Boolean", false)
				,BuildDataColumn(HOLDING_TIME_MEASUREMENT_COLUMN, rm.GetResource(TResourceManager.LanguageResources.HOLDINGTIME_MEASUREMENT), "System.Decimal", false)
				,BuildDataColumn(STANDARD_HOLDING_TIME_COLUMN, rm.GetResource(TResourceManager.LanguageResources.HOLDINGTIME_STANDARD), "System.Decimal", false)
				,BuildDataColumn(MDL_COLUMN, rm.GetResource(TResourceManager.LanguageResources.MDL_STANDARD), "System.Decimal", false)
			};
			dataTable.Columns.AddRange(resultColumns);
		}

		/// <summary>
		/// Returns null when Type.GetType cannot resolve the name; every type name passed in this
		/// class is a System type, so that branch is not reached by these calls.
		/// </summary>
		private DataColumn BuildDataColumn(string columnName, string columnCaption, string columnType, bool isReadOnly)
		{
			Type dataType = System.Type.GetType(columnType);
			if(null == dataType)
			{
				return null;
			}

			DataColumn dc = new DataColumn(columnName, dataType);
			dc.ReadOnly = false; // Needed to be modifiable for next operation
			dc.Caption = columnCaption;
			dc.ReadOnly = isReadOnly;

			return dc;
		}

		/// <summary>
		/// NewRow assigns the next auto-increment key. Copying that key into rowData before setting
		/// ItemArray keeps the generated value instead of the caller's placeholder. As a side
		/// effect, rowData is modified in place.
		/// </summary>
		private void AddDataRow(DataTable dataTable, object[] rowData)
		{
			if(null == dataTable)
			{
				return;
			}

			DataRow dr = dataTable.NewRow();

			if(dataTable.PrimaryKey != null)
			{
				DataColumn dc = dataTable.PrimaryKey[0];
				if(dc.AutoIncrement)
				{
					int index = dataTable.Columns.IndexOf(dc.ColumnName);
					rowData[index] = dr.ItemArray[index];
				}
			}

			dr.ItemArray = rowData;
			dataTable.Rows.Add(dr);
		}

		#endregion
	}
}
