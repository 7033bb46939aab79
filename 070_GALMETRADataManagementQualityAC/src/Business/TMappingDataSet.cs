/*
 * Builds a DataSet that pairs known data entities with available data sources. Its DataEntities
 * table lists each entity with its display name, default source and required flag. Its DataSources
 * table lists the source names in sorted order. Each table keys on its first column without
 * auto-increment, so a repeated entity name or source makes building throw. The tables are added
 * together, and AcceptChanges lets later edits to the source column be found as modified rows.
 */
using System;
using System.Data;
using System.Collections;

namespace GALMETRA.DataManagement.QualityAC.Business
{


	[System.Runtime.InteropServices.ComVisible(false)]
	public class TMappingDataSet
	{
		#region Fields

		public static readonly string MAPPING_DATA_SET = "MappingDataSet";

		public static readonly string DATA_ENTITIES = "DataEntities";
		public static readonly string DATA_SOURCES = "DataSources";

		public static readonly string DATA_ENTITY = "DataEntity";
		public static readonly string DATA_ENTITY_NAME = "DataEntityName";
		public static readonly string DATA_ENTITY_SOURCE = "DataEntitySource";
		public static readonly string DATA_ENTITY_SOURCE_VALUE = "DataEntitySourceValue";
		public static readonly string DATA_ENTITY_IS_REQUIRED = "DataEntityIsRequired";

		private DataSet mappingDataSet;

		public DataSet MappingDataSet
		{
			get { return this.mappingDataSet; }
		}

		#endregion

		#region Construction

		public TMappingDataSet(TDataEntityDetailsCollection dataEntityDetails, ICollection dataEntitySources)
		{
			DataTable dataEntitiesTable = BuildDataEntitiesTable(dataEntityDetails);
			DataTable dataSourcesTable = BuildDataSourcesTable(dataEntitySources);

			mappingDataSet = new DataSet(MAPPING_DATA_SET);

			if((null != dataEntitiesTable) && (null != dataSourcesTable))
			{
				mappingDataSet.Tables.AddRange(new DataTable[] { dataEntitiesTable, dataSourcesTable });
			}

			mappingDataSet.AcceptChanges();

			return;
		}

		private DataTable BuildDataEntitiesTable(TDataEntityDetailsCollection dataEntityDetails)
		{
			#region KLUDGE - Read Only causing problems

			// Every DataEntities column except DataEntitySource is read-only, so only each
			// entity's chosen source can be edited.
			const bool dataEntitiesTableReadOnly = true;

			#endregion

			TResourceManager rm = TResourceManager.GetInstance();

			DataColumn[] dataEntitiesColumns = new DataColumn[] {
				 BuildDataColumn(DATA_ENTITY, rm.GetResource(TResourceManager.LanguageResources.DATA_ENTITY), "System.String", dataEntitiesTableReadOnly)
				,BuildDataColumn(DATA_ENTITY_NAME, rm.GetResource(TResourceManager.LanguageResources.DATA_ENTITY_NAME), "System.String", dataEntitiesTableReadOnly)
				,BuildDataColumn(DATA_ENTITY_SOURCE, rm.GetResource(TResourceManager.LanguageResources.DATA_ENTITY_SOURCE), "System.String", false)
				,BuildDataColumn(DATA_ENTITY_IS_REQUIRED, rm.GetResource(TResourceManager.LanguageResources.REQUIRED), "System.Boolean", dataEntitiesTableReadOnly)
			};

			// Populate the data source table with known entities
			DataTable dataTable = BuildDataTable(DATA_ENTITIES, dataEntitiesColumns, DATA_ENTITY);
			// Each detail becomes one row in column order: name, localized display name, default
			// schema field as the initial source, and required flag. The display name gets a
			// trailing asterisk when required, so a required entity whose resource reads Depth is
			// shown as Depth*.
			foreach(TDataEntityDetail ded in dataEntityDetails.DataEntityDetails)
			{
				string displayName = rm.GetResource(ded.LanguageResourceID);
				if(true == ded.IsRequired)
				{
					displayName += "*";
				}

				object[] rowData = new object[] {
					 ded.Name
					,displayName
					,ded.DefaultSchemaField
					,ded.IsRequired
				};

				AddDataRow(dataTable, rowData);
			}

			return dataTable;
		}

		private DataTable BuildDataSourcesTable(ICollection dataEntitySources)
		{
			TResourceManager rm = TResourceManager.GetInstance();

			DataColumn[] dataSourcesColumns = new DataColumn[] {
				 BuildDataColumn(DATA_ENTITY_SOURCE, rm.GetResource(TResourceManager.LanguageResources.DATA_ENTITY_SOURCE), "System.String", true)
			};

			DataTable dataSourcesTable = BuildDataTable(DATA_SOURCES, dataSourcesColumns, DATA_ENTITY_SOURCE);

			// SortedList orders the sources by key so rows come out sorted; it rejects a repeated
			// source with an ArgumentException, and each entry's value is left unused.
			SortedList dataEntitySourceSortedList = new SortedList();
			dataEntitySourceSortedList.Clear();
			// The foreach casts each element to string, so dataEntitySources must contain only
			// strings.
			foreach(string dataEntitySource in dataEntitySources)
			{
				dataEntitySourceSortedList.Add(dataEntitySource.ToString(), null);
			}

			IDictionaryEnumerator deIter = dataEntitySourceSortedList.GetEnumerator();
			deIter.Reset();
			while(deIter.MoveNext())
			{
				string source = ((DictionaryEntry)deIter.Current).Key.ToString();

				object[] rowData = new object[] { source };
				AddDataRow(dataSourcesTable, rowData);
			}

			return dataSourcesTable;
		}

		#endregion

		#region DataTable, DataColumn and DataRow Helper Methods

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
		/// Makes indexString the primary key when it names one of the columns, marking that column
		/// non-null and unique; an empty or unknown name leaves the table without a key.
		/// </summary>
		private DataTable BuildDataTable(string tableName, DataColumn[] tableColumns, string indexString)
		{
			DataTable dt = new DataTable(tableName);

			dt.Columns.AddRange(tableColumns);
			if((null != indexString) && (0 < indexString.Length) && (dt.Columns.Contains(indexString)))
			{
				DataColumn dc = dt.Columns[indexString];

				// Set values
				dc.AllowDBNull = false;
				dc.Unique = true;
				dc.AutoIncrement = false;

				DataColumn[] dcc = new DataColumn[] { dc };
				dt.PrimaryKey = dcc;
			}

			return dt;
		}

		/// <summary>
		/// Both tables here key on a column with AutoIncrement false, so rowData goes into the row
		/// unchanged; Rows.Add then enforces the unique key and throws a ConstraintException on a
		/// repeated value.
		/// </summary>
		private void AddDataRow(DataTable dataTable, object[] rowData)
		{
			if(null == dataTable)
				return;

			DataRow dr = dataTable.NewRow();

			if(null != dataTable.PrimaryKey)
			{
				DataColumn dc = dataTable.PrimaryKey[0];
				if(true == dc.AutoIncrement)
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
