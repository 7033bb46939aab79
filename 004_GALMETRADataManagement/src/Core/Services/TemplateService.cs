using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	/// <summary>
	/// Schema edits go through DataProvider with applyView: false; where a view table exists, this
	/// class writes the view records itself first.
	/// </summary>
	internal class TemplateService : DataService, ITemplateService, IFieldUnitProvider, IDatabaseExporter
	{
		/// <summary>
		/// Unit ids at or above this value count as external and are mapped to internal ids before
		/// lookup. For example, 8999 is used as is, while 9000 is converted.
		/// </summary>
		private const int ExternalUnitThreshold = 9000;

		public event EventHandler<SavingDatabaseTemplateEventArgs> DatabaseTemplateSaving;

		/// <summary>
		/// A set, so adding the same list type twice keeps one entry. GetSupportedListTypes returns
		/// a new list whose order is not defined.
		/// </summary>
		private HashSet<ListType> m_supportedListTypes = new HashSet<ListType>();

		public TemplateService(IDatabaseAccessor dataProvider)
			: base(dataProvider)
		{ }

		public List<TemplateOption> GetTemplateSaveOptions()
		{
			// The import-settings option is added before DatabaseTemplateSaving is raised. The
			// list is returned only after every handler has run.
			List<TemplateOption> options = new List<TemplateOption>();

			options.Add(new TemplateOption() { Name = Resources.ImportSettings, ModuleDataId = 16, EnabledByDefault = true });

			// notify about the template save event
			DatabaseTemplateSaving?.Invoke(this, new SavingDatabaseTemplateEventArgs(options));

			return options;
		}

		/// <summary>
		/// Gets the <see cref="IUnitItem"/> of the specified field.
		/// </summary>
		public IUnitItem GetFieldDatabaseUnit(string tableName, string fieldName)
		{
			// An unknown table or field yields null rather than an exception.
			Table table = Template.GetTableByName(tableName);
			if (table == null)
				return null;

			Field field = table.GetFieldByName(fieldName);
			if (field == null)
				return null;

			int databaseUnitId = field.UnitId;
			CheckInternalUnit(ref databaseUnitId);

			return UnitManager.GetUnitItem(databaseUnitId);
		}

		/// <summary>
		/// Gets the <see cref="IUnitItem"/> defined as the specified field's diplay unit.
		/// </summary>
		public IUnitItem GetFieldDisplayUnit(string tableName, string fieldName)
		{
			Table table = Template.GetTableByName(tableName);
			if (table == null)
				return null;

			Field field = table.GetFieldByName(fieldName);
			if (field == null)
				return null;

			int unitId = field.UnitId;
			CheckInternalUnit(ref unitId);
			return UnitManager.GetUnitItem(unitId);
		}

		/// <summary>
		/// Gets whether the specified table is empty.
		/// </summary>
		public bool TableIsEmpty(Table table)
		{
			// Any row count other than zero means the table is not empty.
			DataProvider.Sql = "SELECT COUNT(*) FROM [" + table.Name + "]";
			return Convert.ToInt32(DataProvider.ExecuteScalar()) == 0;
		}

		private void CheckInternalUnit(ref int idUnit)
		{
			// convert external unit to internal if needed
			if (idUnit >= ExternalUnitThreshold)
				idUnit = UnitManager.ExternalUnitToInternalUnit(idUnit);
		}

		public List<ListType> GetSupportedListTypes()
		{
			return m_supportedListTypes.ToList();
		}

		public void AddSupportedListType(ListType type)
		{
			m_supportedListTypes.Add(type);
		}

		/// <summary>
		/// Gets the values list for the given FK field.
		/// </summary>
		public DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField)
		{
			return ExecuteDataTable(Query.Select(valueField.As("Value"), displayField.As("Description")));
		}

		public DataTable GetListOfAllowedFKValues(Table parentTable, Field field)
		{
			return GetListOfAllowedFKValues(parentTable, field, field);
		}

		/// <summary>
		/// Gets the values list for the given FK field, that are relted to the given station. If there is no relation to the station, it simply returns the GetListOfAllowedFKValues(parentTable, field) result.
		/// </summary>
		public DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField, int stationID)
		{
			// Only tables linked to a station are filtered. The station table itself gets the
			// unfiltered list.
			if (parentTable.IsStationRelatedTable() && !parentTable.IsStationTable())
			{
				// retrieve the station column on the parent table
				Field stationRelatedField = GetFieldByName("station", "ID");
				string stationRefColumn = "";
				foreach (ForeignKey fk in parentTable.ForeignKeys)
				{
					// ReferencedFields and ReferencingFields are read as parallel lists: index i
					// pairs the station column with the local column. The break leaves only this
					// inner loop, so the last foreign key that matches decides the column.
					for (int i = 0; i < fk.ReferencedFields.Count; i++)
					{
						if (fk.ReferencedFields[i] == stationRelatedField)
						{
							stationRefColumn = fk.ReferencingFields[i].Name;
							break;
						}
					}
				}

				// No foreign key to station.ID, so the unfiltered list is returned.
				if (string.IsNullOrEmpty(stationRefColumn))
					return GetListOfAllowedFKValues(parentTable, valueField, displayField);

				// retrieve the value column data where the station is as specified
				if (displayField.Table == parentTable) // if the display name is in the same table as the value, just do a simple select query
					DataAccess.Instance.DataProvider.Sql = string.Format("SELECT [{0}] AS [{1}], [{2}] AS [{3}] FROM [{4}] WHERE [{5}] = @stationID", valueField.Name, "Value", displayField.Name, "Description", parentTable.Name, stationRefColumn);
				else // otherwise, perform a join additionally to the display table
					DataAccess.Instance.DataProvider.Sql = string.Format("SELECT parent.[{0}] AS [{1}], display.[{2}] AS [{3}] FROM [{4}] parent INNER JOIN [{5}] display ON parent.[{6}] = display.[{7}] WHERE parent.[{6}] = @stationID", valueField.Name, "Value", displayField.Name, "Description", parentTable.Name, displayField.Table.Name, stationRefColumn, stationRelatedField.Name);

				// The station id is bound as a parameter, not placed in the SQL text.
				DataAccess.Instance.DataProvider.AddParameter("@stationID", stationID, DataType.Integer);
				return DataAccess.Instance.DataProvider.ExecuteDataTable();
			}

			return GetListOfAllowedFKValues(parentTable, valueField, displayField);
		}

		public DataTable GetListOfReferenceValues(Field valueField, Field displayField)
		{
			if (valueField == null || displayField == null)
				throw new InvalidOperationException("Cannot get reference field data. The valueField and displayField must not be null.");

			if (valueField.Table != displayField.Table)
				throw new InvalidOperationException("Cannot get reference field data. The valueField and displayField are not from the same table.");

			return ExecuteDataTable(Query.Select(valueField.As("Value"), displayField.As("Description")));
		}

		public DataTable GetListOfAllowedFKValues(Table parentTable, Field field, int stationID)
		{
			return GetListOfAllowedFKValues(parentTable, field, field, stationID);
		}

		/// <summary>
		/// Linear search across all tables and fields; the first id match wins. Returns null if no
		/// template is loaded or nothing matches.
		/// </summary>
		public Field GetFieldByID(int fieldID)
		{
			// find matching table
			if (Template != null)
			{
				foreach (Table table in Template.Tables)
				{
					foreach (Field field in table.Fields)
					{
						if (field.Id == fieldID)
							return field;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a field from the database template by its table and field name.
		/// </summary>
		public Field GetFieldByName(string tableName, string fieldName)
		{
			if (Template != null)
			{
				Table table = Template.GetTableByName(tableName);
				if (table != null)
					return table.GetFieldByName(fieldName);
			}

			return null;
		}

		public Table GetTableByName(string tableName)
		{
			if (Template != null)
				return Template.GetTableByName(tableName);

			return null;
		}

		public void SaveDatabaseAsTemplate(string filePath, List<Table> dataTables, List<int> moduleIds, int templateVersion)
		{
			// Dictionary.Add throws if dataTables lists a table twice, or if it already holds
			// ModuleData and module ids are given.
			Dictionary<Table, Condition> whereConditions = new Dictionary<Table, Condition>();
			foreach (Table table in dataTables)
				whereConditions.Add(table, null);

			if (moduleIds != null && moduleIds.Count > 0)
			{
				// One module uses Equal and several use In. A null or empty list adds no
				// ModuleData entry at all.
				if (moduleIds.Count == 1)
					whereConditions.Add(KnownTables.ModuleData, Condition.Equal(KnownFields.ModuleData.ModuleId, moduleIds[0]));
				else
					whereConditions.Add(KnownTables.ModuleData, Condition.In(KnownFields.ModuleData.ModuleId, moduleIds.Select(x => (object)x).ToList()));
			}

			// The version is passed one lower: 5 becomes 4.
			DataProvider.SaveDatabaseAsTemplate(filePath, whereConditions, templateVersion - 1);
		}

		public void AddCategory(Category category)
		{
			DataProvider.AddViewCategoryRecord(category);
		}

		public void UpdateCategory(Category category)
		{
			DataProvider.UpdateViewCategoryRecord(category);
		}

		public void SetNewDefaultCategory(Category category)
		{
			DataProvider.SetNewViewDefaultCategory(category);
		}

		public void DeleteCategory(Category category)
		{
			if (category == null)
				throw new ArgumentNullException(Resources.Category, Resources.CannotRemoveNullCategory);

			// The default category cannot be deleted.
			if (category.IsDefault)
				throw new ArgumentException(Resources.CannotDeleteUncategorizedCategory, Resources.Category);

			DataProvider.DeleteViewCategoryRecord(category);
		}

		public void UpdateCategoriesOrder()
		{
			// Writes back every category record, one call each.
			foreach (Category category in Template.Categories)
				UpdateCategory(category);
		}


		public void AddTable(Table table)
		{
			if (table == null)
				throw new ArgumentNullException(Resources.Table, Resources.CannotAddNullTable);

			try
			{
				// One transaction covers the view record, the table and its keys. Foreign keys are
				// added after the table they belong to.
				DataProvider.BeginTransaction();
				if (KnownTables.ViewTable != null)
					DataProvider.AddViewTableRecord(table);

				DataProvider.AddTable(table, applyView: false);
				DataProvider.AddForeignKeys(table, applyView: false);
				DataProvider.CommitTransaction();
			}
			catch
			{
				// Any failure rolls back all three steps and rethrows.
				DataProvider.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Deletes the specified table from the database.
		/// </summary>
		/// <param name="table">The table to delete from the database.</param>
		public void DeleteTable(Table table, bool useTransaction = true)
		{
			if (table == null)
				throw new ArgumentNullException(Resources.Table, Resources.CannotDeleteNullTable);

			try
			{
				// With useTransaction false, the caller owns the transaction and any rollback.
				if (useTransaction)
					DataProvider.BeginTransaction();
				if (KnownTables.ViewTable != null)
					DataProvider.DeleteViewTableRecord(table);

				DataProvider.DeleteTable(table, applyView: false);
				if (useTransaction)
					DataProvider.CommitTransaction();
			}
			catch
			{
				if (useTransaction)
					DataProvider.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Updates the database table with passed name to have the new value.
		/// </summary>
		/// <param name="newTableName">The new value</param>
		public void RenameTable(string originalTableName, string newTableName, bool useTransaction = true)
		{
			Table table = null;
			string previousName = null;
			try
			{
				if (useTransaction)
					DataProvider.BeginTransaction();
				table = DataProvider.Template.GetTableByName(originalTableName);

				if (table == null || !DataProvider.Template.ContainsTable(originalTableName))
					throw new ArgumentException(Resources.Table, Resources.CannotRenameUnknownTable);

				// The template's table is renamed first, so the view-record update below already
				// sees the new name.
				previousName = table.Name;
				table.Name = newTableName;

				if (KnownTables.ViewTable != null)
					DataProvider.UpdateViewTableRecord(table);
				DataProvider.RenameTable(table, newTableName, applyView: false);
				if (useTransaction)
					DataProvider.CommitTransaction();
			}
			catch
			{
				if (useTransaction)
					DataProvider.RollbackTransaction();
				if (previousName != null)
					table.Name = previousName;
				throw;
			}
		}

		/// <summary>
		/// Updates the alias of the provided table.
		/// </summary>
		public void UpdateTableAlias(Table table)
		{
			if (table == null)
				throw new ArgumentNullException(Resources.Table, Resources.CannotUpdateAliasNullTable);

			DataProvider.RenameTableAlias(table, table.Alias, applyView: false);
		}

		/// <summary>
		/// Updates the description of the provided table.
		/// </summary>
		public void UpdateTableDescription(Table table)
		{
			if (table == null)
				throw new ArgumentNullException(Resources.Table, Resources.CannotUpdateDescriptionNullTable);

			DataProvider.RenameTableDescription(table, table.Description, applyView: false);
		}

		/// <summary>
		/// Updates the visibility of the provided table.
		/// </summary>
		public void UpdateTableVisibility(Table table)
		{
			if (table == null)
				throw new ArgumentNullException(Resources.Table, Resources.CannotSetVisibilityNullTable);

			DataProvider.UpdateViewTableRecord(table);
		}

		public void AddForeignKey(ForeignKey foreignKey)
		{
			DataProvider.AddForeignKey(foreignKey, applyView: false);
		}

		/// <summary>
		/// Removes the specified foreign key from the database table and updates the database.
		/// </summary>
		/// <param name="foreignKey">The foreig key to remove.</param>
		public void RemoveForeignKey(ForeignKey foreignKey)
		{

			if (foreignKey == null)
			{
				throw new ArgumentNullException("Cannot remove null foreign key!");
			}
			// Keys marked required can never be removed.
			if (foreignKey.IsRequired)
			{
				throw new InvalidOperationException("Cannot remove foreign key of required table");
			}

			DataProvider.RemoveForeignKey(foreignKey, applyView: false);
		}

		/// <summary>
		/// Changes the primary key of the given table in the database.
		/// </summary>
		/// <param name="table">The table to update.</param>
		public void UpdatePrimaryKey(Table table, List<Field> newPrimaryKey, bool removeDuplicatedRecords)
		{
			// Rules: the table must be non-null, the new key must have at least one field, and the
			// table must not be required.
			if (table == null)
				throw new ArgumentNullException(Resources.CannotUpdatePrimaryKeyOfNullTable);

			if (newPrimaryKey == null || newPrimaryKey.Count <= 0)
				throw new InvalidOperationException(Resources.CannotHaveTableWithoutPK);

			if (table.Required)
				throw new InvalidOperationException(Resources.CannotChangePKofRequiredTable);

			DataProvider.UpdateTablePrimaryKey(table, newPrimaryKey, removeDuplicatedRecords);
		}

		public void UpdateTablesOrder(Category category)
		{
			// Each table's view record is updated or created, then the category record is written.
			// Each step runs only when its view table exists.
			if (KnownTables.ViewTable != null)
			{
				foreach (Table table in category.Tables)
				{
					if (DataProvider.ViewTableRecordExists(table))
						DataProvider.UpdateViewTableRecord(table);
					else
						DataProvider.AddViewTableRecord(table);
				}
			}

			if (KnownTables.ViewCategory != null)
				DataProvider.UpdateViewCategoryRecord(category);
		}


		/// <summary>
		/// Gets all of the fields that should have default values in the specified table.
		/// </summary>
		/// <param name="table">The table to retrieve default values from.</param>
		/// <returns>A dictionary containing each field and its default value.</returns>
		public Dictionary<Field, object> GetDefaultValues(Table table)
		{
			return DataProvider.GetDefaultValues(table);
		}

		/// <summary>
		/// Adds a field to the database.
		/// </summary>
		/// <param name="field">The new field to add.</param>
		public void AddField(Field field, bool useTransaction = true)
		{
			if (field == null)
				throw new ArgumentNullException(Resources.field, Resources.CannotAddNullField);

			try
			{
				if (useTransaction)
					DataProvider.BeginTransaction();
				// View records are written before the column. The table's view record is created
				// first if missing, and an existing field record is updated in all views.
				if (KnownTables.ViewField != null)
				{
					if (!DataProvider.ViewFieldRecordExists(field))
					{
						if (!DataProvider.ViewTableRecordExists(field.Table))
							DataProvider.AddViewTableRecord(field.Table);
						DataProvider.AddViewFieldRecord(field);
					}
					else
					{
						DataProvider.UpdateViewFieldRecordForAllViews(field);
					}
				}
				DataProvider.AddField(field, applyView: false);
				if (useTransaction)
					DataProvider.CommitTransaction();
			}
			catch
			{
				if (useTransaction)
					DataProvider.RollbackTransaction();

				// remove the field from the local template
				if (field.Table.GetFieldByName(field.Name) != null)
					field.Table.RemoveField(field);

				throw;
			}
		}

		/// <summary>
		/// Removes the specified field from its parent table.
		/// </summary>
		/// <param name="field">The field to remove.</param>
		public void DeleteField(Field field)
		{
			if (field == null)
				throw new ArgumentNullException(Resources.field, Resources.CannotDeleteNullField);
			try
			{
				DataProvider.BeginTransaction();

				if (!string.IsNullOrEmpty(field.DefaultValue))
				{
					field.DefaultValue = ""; // to prevent late constraint removal and an exception
					// Passes false, so the template is not reloaded here. The default is cleared
					// inside the same transaction as the delete.
					UpdateFieldDefaultValue(field, false);
				}

				if (KnownTables.ViewField != null)
					DataProvider.DeleteViewFieldRecord(field);
				DataProvider.DeleteField(field, applyView: false);
				DataProvider.CommitTransaction();
			}
			catch
			{
				DataProvider.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Updates the given field's database name.
		/// </summary>
		/// <param name="field">The field to update.</param>
		/// <param name="newFieldName">The field's new name.</param>
		public void RenameField(Field field, string newFieldName)
		{
			try
			{
				DataProvider.BeginTransaction();

				if (field == null)
				{
					throw new ArgumentNullException(Resources.field, Resources.CannotRenameNullField);
				}

				field.Name = newFieldName;

				if (KnownTables.ViewField != null)
					DataProvider.UpdateViewFieldRecordForAllViews(field);
				DataProvider.RenameField(field, newFieldName, applyView: false);
				DataProvider.CommitTransaction();
			}
			catch
			{
				// undo the update in the db by loading the template and switching back to the current view
				int viewId = DataProvider.ViewId;
				DataProvider.RollbackTransaction();
				DataProvider.ReloadTemplate(1);

				// we need to change back the edited view to the current view
				DataProvider.ApplyView(viewId);
				
				// just in case the field is from the reloaded template now, we need to find it
				field = DataProvider.Template.GetTableByName(field.Table.OriginalName).GetFieldByName(field.OriginalName);

				throw;
			}
		}

		/// <summary>
		/// Updates the data type of the provided field in the datbase.
		/// </summary>
		public void UpdateFieldDataType(Field field, DataType newType, int newSize)
		{
			if (field == null)
				throw new ArgumentNullException(Resources.field, Resources.CannotUpdateFieldDataTypeOfNullField);

			// The checks run in this order, so when several apply the caller sees the first
			// message. The field must be free of required, key and default constraints.
			if (field.Required)
				throw new InvalidOperationException(Resources.CannotChangeFieldDataTypeOfRequiredField);

			if (field.PartOfPrimaryKey)
				throw new InvalidOperationException(Resources.CannotChangeFieldDataTypeOfPrimaryKey);

			if (field.PartOfUniqueKey)
				throw new InvalidOperationException(Resources.CannotChangeFieldDataTypeOfUniqueKey);

			if (field.PartOfForeignKey)
				throw new InvalidOperationException(Resources.CannotChangeFieldDataTypeOfForeignKey);

			if (!string.IsNullOrEmpty(field.DefaultValue))
				throw new InvalidOperationException(Resources.CannotChangeFieldDataTypeWithDefault);

			DataProvider.ModifyFieldDataType(field, newType, newSize);
		}

		public bool IsValidFieldValue(Field field, string value, out Exception ex)
		{
			return DataProvider.IsValidFieldValue(field, value, out ex);
		}

		public void UpdateFieldDefaultValue(Field field, bool reloadTemplate)
		{
			if (field == null)
				throw new ArgumentNullException(Resources.field, Resources.CannotUpdateDefaultValueOfNullField);

			DataProvider.ModifyFieldDefaultValue(field, field.DefaultValue, reloadTemplate);
		}

		public void UpdateFieldNullabledState(Field field, bool nullable)
		{
			DataProvider.UpdateFieldNullabledState(field, nullable);
		}

		public void UpdateFieldHyperlink(Field field, bool isHyperlink)
		{
			// The in-memory value is set before the view record is written and restored if that
			// write fails, so the template keeps its old value on error.
			bool cur = field.Hyperlink;
			try
			{
				field.Hyperlink = isHyperlink;
				UpdateFieldViewRecord(field);
			}
			catch
			{
				field.Hyperlink = cur;
				throw;
			}
		}

		public bool FieldHasNullValues(Field field)
		{
			return DataProvider.FieldHasNullValues(field);
		}

		public void UpdateFieldAlias(Field field, string newAlias)
		{
			string cur = field.Alias;
			field.Alias = newAlias;
			try
			{
				UpdateFieldViewRecord(field);
			}
			catch
			{
				field.Alias = cur;
				throw;
			}
		}

		/// <summary>
		/// Updates the field's display unit id in the current view.
		/// </summary>
		/// <param name="field">The field to update.</param>
		/// <param name="unitID">The new unit for the given field.</param>
		public void UpdateFieldUnit(Field field, int unitID)
		{
			int cur = field.UnitId;
			try
			{
				field.UnitId = unitID;
				UpdateFieldViewRecord(field);
			}
			catch
			{
				field.UnitId = cur;
				throw;
			}
		}

		/// <summary>
		/// Updates the field's display format string in the current view.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldDisplayFormat(Field field)
		{
			UpdateFieldViewRecord(field);
		}

		/// <summary>
		/// Updates the field's list style in the current view.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldListStyle(Field field)
		{
			// List style and the current-view list id touch only the current view. The other field
			// updates here write all views.
			UpdateFieldViewRecord(field, true);
		}

		/// <summary>
		/// Updates the field's list id in the current view.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldListIdForCurrentView(Field field)
		{
			UpdateFieldViewRecord(field, true);
		}

		/// <summary>
		/// Updates the field's list id in all views.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldListIdInAllViews(Field field)
		{
			UpdateFieldViewRecord(field);
		}

		/// <summary>
		/// Updates the field's description.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldDescription(Field field)
		{
			UpdateFieldViewRecord(field);
		}

		/// <summary>
		/// Updates the field's visibility in all views.
		/// </summary>
		/// <param name="field">The field to update.</param>
		public void UpdateFieldVisibility(Field field)
		{
			UpdateFieldViewRecord(field);
		}

		/// <summary>
		/// Updates the fields order in all views.
		/// </summary>
		/// <param name="table">The table whose fields to update.</param>
		public void UpdateFieldsOrder(Table table)
		{
			foreach (Field field in table.Fields)
				UpdateFieldViewRecord(field);
		}

		/// <summary>
		/// Updates an existing record. Otherwise it adds the table's view record if needed, then
		/// the field record. currentViewOnly affects only the update path.
		/// </summary>
		private void UpdateFieldViewRecord(Field field, bool currentViewOnly = false)
		{
			if (DataProvider.ViewFieldRecordExists(field))
			{
				if (currentViewOnly)
				{
					DataProvider.UpdateViewFieldRecordForCurrentView(field);
					return;
				}
				DataProvider.UpdateViewFieldRecordForAllViews(field);
				return;
			}

			// not existing yet, add the record
			if (!DataProvider.ViewTableRecordExists(field.Table))
				DataProvider.AddViewTableRecord(field.Table);
			DataProvider.AddViewFieldRecord(field);
		}
	}
}
