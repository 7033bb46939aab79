using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;

namespace GALMETRA.DataManagement.Core.Services
{
  /// <summary>
  /// Implementation of the <see cref="ITemplateService"/> and
  /// <see cref="IFieldUnitProvider"/> interfaces.
  /// </summary>
  internal class TemplateService : DataService, ITemplateService, IFieldUnitProvider, IDatabaseExporter
  {
    private HashSet<ListType> m_supportedListTypes =
        new HashSet<ListType>();

    /// <summary>
    /// Initializes a new instance of the <see cref="TemplateService"/> class.
    /// </summary>
    /// <param name="dataProvider">The <see cref="IDatabaseAccessor"/>
    /// instance that provides access to the database.</param>
    public TemplateService(IDatabaseAccessor dataProvider)
      : base(dataProvider)
    {
    }

    /// <summary>
    /// Event fired when a database is saved as a template.
    /// </summary>
    public event System.EventHandler<SavingDatabaseTemplateEventArgs> DatabaseTemplateSaving;

    /// <summary>
    /// Gets template save options.
    /// </summary>
    public List<TemplateOption> GetTemplateSaveOptions()
    {
      // Subscribers fill this list through the event args; with no subscribers an empty list is
      // returned.
      var options = new List<TemplateOption>();
      // Copying the handler to a local first means a subscriber removed on another thread between
      // the null check and the call cannot make the call throw.
      var evnt = this.DatabaseTemplateSaving;
      if (evnt != null)
      {
        evnt(this, new SavingDatabaseTemplateEventArgs(options));
      }

      return options;
    }

    /// <summary>
    /// Gets the database unit for a specific field.
    /// </summary>
    /// <param name="tableName">Name of table that contains the field</param>
    /// <param name="fieldName">Name of the field</param>
    /// <returns>IUnitItem object</returns>
    public IUnitItem GetFieldDatabaseUnit(string tableName, string fieldName)
    {
      // Returns null rather than throwing when the table or field can no longer be found in the
      // template.
      Table table = Template.GetTableByName(tableName);
      if (table == null)
      {
        // Table no longer exists.
        return null;
      }

      Field field = table.GetFieldByName(fieldName);
      if (field == null)
      {
        // Field no longer exists.
        return null;
      }

      // This is identical to GetFieldDisplayUnit: both return the unit stored on the field, after
      // the same external-to-internal mapping.
      int idUnit = field.UnitId;
      this.CheckInternalUnit(ref idUnit);

      return UnitManager.GetUnitItem(idUnit);
    }

    /// <summary>
    /// Provides the display unit for the given table and field names.
    /// </summary>
    /// <param name="tableName">Name of table that contains the field</param>
    /// <param name="fieldName">Name of the field</param>
    /// <returns>IUnitItem object</returns>
    public IUnitItem GetFieldDisplayUnit(string tableName, string fieldName)
    {
      Table table = Template.GetTableByName(tableName);
      if (table == null)
      {
        // Table no longer exists.
        return null;
      }

      Field field = table.GetFieldByName(fieldName);
      if (field == null)
      {
        // Field no longer exists.
        return null;
      }

      int idUnit = field.UnitId;
      this.CheckInternalUnit(ref idUnit);

      return UnitManager.GetUnitItem(idUnit);
    }

    /// <summary>
    /// Checks the unit whether external unit ids should be converted
    /// to internal unit ids
    /// </summary>
    /// <param name="idUnit">The unit identifier</param>
    private void CheckInternalUnit(ref int idUnit)
    {
      // Ids at or above 9000 are external ids and are mapped to internal ids before lookup; ids
      // below 9000 pass through unchanged.
      if (idUnit >= ExternalUnitThreshold)
      {
        idUnit = UnitManager.ExternalUnitToInternalUnit(idUnit);
      }
    }

    /// <summary>
    /// Returns the supported list types that should be available to the
    /// user for selection during a list change operation.
    /// </summary>
    public List<ListType> GetSupportedListTypes()
    {
      // A copy is returned so callers cannot change the set held here.
      return new List<ListType>(this.m_supportedListTypes);
    }

    /// <summary>
    /// Adds a new <see cref="ListType"/> to the total list of supported list
    /// types.
    /// </summary>
    public void AddSupportedListType(ListType type)
    {
      // The backing set is a HashSet, so adding a type that is already present has no effect.
      this.m_supportedListTypes.Add(type);
    }

    /// <summary>
    /// Returns the a list of the referenced table's primary keys.
    /// </summary>
    /// <param name="parentTable">Name of the parent table.</param>
    /// <returns>DataTable object</returns>
    public DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField)
    {
      // The columns are aliased "Value" and "Description" so callers can read any pair of fields
      // by the same column names.
      Query query = (Query)Query.Select(new IQueryField[] { valueField.As("Value"),
                                                            displayField.As("Description")
                                               });

      return ExecuteDataTable(query);
    }

    /// <summary>
    /// Returns the a list of the referenced table's primary keys.
    /// </summary>
    /// <param name="parentTable">Name of the parent table.</param>
    /// <returns>DataTable object</returns>
    public DataTable GetListOfAllowedFKValues(Table parentTable, Field field)
    {
      return GetListOfAllowedFKValues(parentTable, field, field);
    }

    /// <summary>
    /// Returns the a list of the referenced table's primary keys.
    /// </summary>
    /// <param name="parentTable">Name of the parent table.</param>
    /// <returns>DataTable object</returns>
    public DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField, int stationID)
    {
      // Get the related tables field names, as the may difer between tables
      if (parentTable.IsStationRelatedTable() && !parentTable.IsStationTable())
      {
        // Finds which column of parentTable references station.ID; if no foreign key references
        // it, the name stays empty and the WHERE clause names an empty column.
        var stationIdField = GetFieldByName("station", "ID");
        var referencingFieldName = "";
        foreach (var foreignKey in parentTable.ForeignKeys)
        {
          for (var i = 0; i < foreignKey.ReferencedFields.Count; i++)
          {
            if (foreignKey.ReferencedFields[i] == stationIdField)
            {
              referencingFieldName = foreignKey.ReferencingFields[i].Name;
              // This break ends only the inner loop, so a later foreign key that also references
              // station.ID overwrites the name found earlier.
              break;
            }
          }
        }

        // Use non-abstracting classes as we need full SQL control
        DataAccess.Instance.DataProvider.Sql = $@"SELECT [{valueField.Name}] AS [{"Value"}], [{displayField.Name}] AS [{"Description"}] FROM [{parentTable.Name}] WHERE [{referencingFieldName}] = @stationID";
        // The station id is bound as a parameter, while the table and column names are inserted
        // into the SQL text inside brackets.
        DataAccess.Instance.DataProvider.AddParameter("@stationID", stationID, DataType.Integer);
        return DataAccess.Instance.DataProvider.ExecuteDataTable();
      }

      // Tables that are not station-related, and the station table itself, are returned
      // unfiltered.
      return GetListOfAllowedFKValues(parentTable, valueField, displayField);
    }

    /// <summary>
    /// Returns the values and descriptions of the given reference fields.
    /// </summary>
    /// <param name="valueField">The field providing the values.</param>
    /// <param name="displayField">The field providing the descriptions.</param>
    /// <returns>DataTable object</returns>
    public DataTable GetListOfReferenceValues(Field valueField, Field displayField)
    {
      if (valueField == null || displayField == null)
      {
        throw new System.InvalidOperationException(
            "Cannot get reference field data. The valueField and displayField must not be null.");
      }

      // Both fields must come from one table, because the query selects them side by side as a
      // single row.
      if (valueField.Table != displayField.Table)
      {
        throw new System.InvalidOperationException(
            "Cannot get reference field data. The valueField and displayField are not from the " +
            "same table.");
      }

      Query query = (Query)Query.Select(new IQueryField[] { valueField.As("Value"),
                                                            displayField.As("Description")
                                               });

      return ExecuteDataTable(query);
    }

    /// <summary>
    /// Returns the a list of the referenced table's primary keys.
    /// </summary>
    /// <param name="parentTable">Name of the parent table.</param>
    /// <returns>DataTable object</returns>
    public DataTable GetListOfAllowedFKValues(Table parentTable, Field field, int stationID)
    {
      return GetListOfAllowedFKValues(parentTable, field, field, stationID);
    }

    /// <summary>
    /// Gets the field by ID.
    /// </summary>
    /// <param name="fieldID">The field ID.</param>
    public Field GetFieldByID(int fieldID)
    {
      if (Template != null)
      {
        // This is a linear scan over every field of every table; the first field whose id matches
        // is returned.
        foreach (Table table in Template.Tables)
        {
          foreach (Field field in table.Fields)
          {
            if (field.Id == fieldID)
            {
              return field;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the field by name.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    /// <param name="fieldName">Name of the field.</param>
    public Field GetFieldByName(string tableName, string fieldName)
    {
      if (Template != null)
      {
        Table table = Template.GetTableByName(tableName);
        if (table != null)
        {
          return table.GetFieldByName(fieldName);
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the table by name.
    /// </summary>
    /// <param name="tableName">The table name.</param>
    public Table GetTableByName(string tableName)
    {
      if (Template != null)
      {
        return Template.GetTableByName(tableName);
      }

      return null;
    }

    #region ITemplateService Members

    /// <summary>
    /// Saves the database to a template file.
    /// </summary>
    /// <param name="filePath">Path to file to save template to.</param>
    /// <param name="dataTables">The list of selected tables and the 
    /// amount of example records to copy.</param>
    /// <param name="templateVersion">The version of the created template.</param>
    public void SaveDatabaseAsTemplate(string filePath, List<Table> dataTables, int templateVersion)
    {
      // Version 1.0.0.0 should be saved as 0.1,
      // except that the default version is 0.0.0.0 so in fact when set
      // as default version here, should be saved as 0.0.
      this.DataProvider.SaveDatabaseAsTemplate(filePath, dataTables, templateVersion - 1);
    }

    /// <summary>
    /// Adds a new category to the specified template
    /// </summary>
    /// <param name="category">The category to add to the template.</param>
    public void AddCategory(Category category)
    {
      this.DataProvider.AddViewCategoryRecord(category);
    }

    /// <summary>
    /// Updates the category.
    /// </summary>
    /// <param name="category">The category to rename.</param>
    public void UpdateCategory(Category category)
    {
      this.DataProvider.UpdateViewCategoryRecord(category);
    }

    /// <summary>
    /// Updates the default category
    /// </summary>
    /// <param name="category">The category to update to the default category.</param>
    public void SetNewDefaultCategory(Category category)
    {
      this.DataProvider.SetNewViewDefaultCategory(category);
    }

    /// <summary>
    /// Deletes an existing category from a specified template.
    /// </summary>
    /// <param name="category">The category to delete</param>
    public void DeleteCategory(Category category)
    {
      if (category == null)
      {
        throw new System.ArgumentNullException(Resources.Category,
                                               Resources.CannotRemoveNullCategory);
      }

      // The default category cannot be deleted; it is checked before any database call is made.
      if (category.IsDefault)
      {
        throw new System.ArgumentException(
            Resources.CannotDeleteUncategorizedCategory,
            Resources.Category);
      }
      this.DataProvider.DeleteViewCategoryRecord(category);
    }

    /// <summary>
    /// Updates the order of the categories.
    /// </summary>
    public void UpdateCategoriesOrder()
    {
      // Each category is written back in turn so the order held in the template is persisted; no
      // ordering is computed here.
      foreach (Category category in this.Template.Categories)
      {
        this.UpdateCategory(category);
      }
    }

    #region Table Methods

    /// <summary>
    /// Adds a new table to the template.
    /// </summary>
    /// <param name="table">The Table to Add</param>
    /// <remarks>
    /// Table is added to the selected template, which will be updated 
    /// as active template.
    /// </remarks>
    public void AddTable(Table table)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(Resources.Table,
                                               Resources.CannotAddNullTable);
      }

      try
      {
        // The view record, the table and its foreign keys are created in one transaction, so if
        // any step fails all of them are rolled back.
        DataProvider.BeginTransaction();

        // The ViewTable record is written only when the database has a ViewTable; the same guard
        // is used for ViewField and ViewCategory below.
        if (KnownTables.ViewTable != null)
        {
          this.DataProvider.AddViewTableRecord(table, null);
        }

        DataProvider.AddTable(table, false);
        DataProvider.AddForeignKeys(table, false);

        DataProvider.CommitTransaction();
      }
      catch
      {
        DataProvider.RollbackTransaction();
        throw;
      }
    }

    /// <summary>
    /// Deletes an existing table from the template.
    /// </summary>
    /// <param name="table">The table to delete.</param>
    /// <remarks>
    /// The table, including all data, is removed from the database.
    /// </remarks>
    public void DeleteTable(Table table, bool useTransaction = true)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(
            Resources.Table,
            Resources.CannotDeleteNullTable);
      }

      try
      {
        // With useTransaction false the caller owns the transaction, and this method neither
        // commits nor rolls back.
        if (useTransaction)
        {
          this.DataProvider.BeginTransaction();
        }

        if (KnownTables.ViewTable != null)
        {
          //	Call to the abstract classes
          this.DataProvider.DeleteViewTableRecord(table);
        }

        this.DataProvider.DeleteTable(table, false);

        if (useTransaction)
        {
          this.DataProvider.CommitTransaction();
        }
      }
      catch
      {
        if (useTransaction)
        {
          this.DataProvider.RollbackTransaction();
        }
        throw;
      }
    }

    /// <summary>
    /// Renames a specified table in the template.
    /// </summary>
    /// <param name="originalTableName">The name of the table to rename.</param>
    /// <param name="newTableName">The new name of the table.</param>
    public void RenameTable(string originalTableName, string newTableName, bool useTransaction = true)
    {
      Table source = null;
      string originalName = null;
      try
      {
        if (useTransaction)
        {
          DataProvider.BeginTransaction();
        }

        //	Get the latest source table from the active Template
        source = this.DataProvider.Template.GetTableByName(originalTableName);
        // The table is looked up in the template the data provider holds, so the rename acts on
        // the current in-memory table.
        if ((source == null) || !(this.DataProvider.Template.ContainsTable(originalTableName)))
        {
          throw new System.ArgumentException(Resources.CannotRenameUnknownTable,
                                             Resources.Table);
        }

        // The in-memory name is changed before the database rename. After a failure the original
        // name is restored along with the rollback.
        originalName = source.Name;
        source.Name = newTableName;
        if (KnownTables.ViewTable != null)
        {
          //	Call to the abstract classes
          this.DataProvider.UpdateViewTableRecord(source);
        }

        this.DataProvider.RenameTable(source, newTableName, false);

        if (useTransaction)
        {
          DataProvider.CommitTransaction();
        }
      }
      catch
      {
        if (useTransaction)
        {
          DataProvider.RollbackTransaction();
        }
        if (originalName != null)
        {
          source.Name = originalName;
        }
        throw;
      }
    }

    /// <summary>
    /// Updates the alias of the specified table.
    /// </summary>
    /// <param name="table">The table to update the alias of.</param>
    public void UpdateTableAlias(Table table)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(Resources.Table,
                                               Resources.CannotUpdateAliasNullTable);
      }

      this.DataProvider.RenameTableAlias(table, table.Alias, false);
    }

    /// <summary>
    /// Updates the description of the specified table.
    /// </summary>
    /// <param name="table">The table to update the description of.</param>
    public void UpdateTableDescription(Table table)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(Resources.Table,
                                               Resources.CannotUpdateDescriptionNullTable);
      }

      this.DataProvider.RenameTableDescription(table, table.Description, false);
    }

    /// <summary>
    /// Updates the visibility of the specified table.
    /// </summary>
    /// <param name="table">The table to set the visibility of.</param>
    public void UpdateTableVisibility(Table table)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(Resources.Table,
                                               Resources.CannotSetVisibilityNullTable);
      }

      this.DataProvider.UpdateViewTableRecord(table);
    }

    #endregion

    #region ForeignKey Methods

    /// <summary>
    /// Adds the foreign key.
    /// </summary>
    /// <param name="foreignKey">The foreign key.</param>
    public void AddForeignKey(ForeignKey foreignKey)
    {
      DataProvider.AddForeignKey(foreignKey, false);
    }

    /// <summary>
    /// Removes the foreign key.
    /// </summary>
    /// <param name="foreignKey">The foreign key.</param>
    public void RemoveForeignKey(ForeignKey foreignKey)
    {
      if (foreignKey == null)
      {
        throw new System.ArgumentNullException("Cannot remove null foreign key!");
      }

      // A foreign key marked as required cannot be removed.
      if (foreignKey.IsRequired)
      {
        throw new System.InvalidOperationException("Cannot remove foreign key of required table");
      }

      DataProvider.RemoveForeignKey(foreignKey, false);
    }

    /// <summary>
    /// Update the primary key, possibly discarding new duplicate records.
    /// </summary>
    /// <param name = "table">The table the primary key belongs to</param>
    /// <param name = "newPrimaryKey">The new primary key</param>
    /// <param name = "removeDuplicatedRecords">if true, remove duplicate records</param>
    /// <exception cref="System.ArgumentNullException">Thrown when table is null
    /// </exception>
    /// <exception cref="System.InvalidOperationException">Thrown when
    /// 1) newPrimaryKey is null 
    /// 2) .Required property of table is true
    /// 3) newPrimaryKey.Count == 0
    /// </exception> 
    public void UpdatePrimaryKey(Table table, List<Field> newPrimaryKey, bool removeDuplicatedRecords)
    {
      if (table == null)
      {
        throw new System.ArgumentNullException(Resources.CannotUpdatePrimaryKeyOfNullTable);
      }

      // A table must keep at least one primary-key field, so a null or empty key list is rejected.
      if (newPrimaryKey == null || newPrimaryKey.Count <= 0)
      {
        throw new System.InvalidOperationException(Resources.CannotHaveTableWithoutPK);
      }

      if (table.Required)
      {
        throw new System.InvalidOperationException(Resources.CannotChangePKofRequiredTable);
      }

      // When removeDuplicatedRecords is true, rows that would duplicate the new key may be
      // discarded.
      DataProvider.UpdateTablePrimaryKey(table, newPrimaryKey, removeDuplicatedRecords);
    }

    #endregion

    /// <summary>
    /// Updates the order of the tables
    /// </summary>
    /// <param name="category">The category that (may) contain  tables</param>
    public void UpdateTablesOrder(Category category)
    {
      if (KnownTables.ViewTable != null)
      {
        foreach (Table table in category.Tables)
        {
          // Tables that do not yet have a ViewTable record are given one, so every table in the
          // category ends up with a record that stores its order.
          if (this.DataProvider.ViewTableRecordExists(table))
          {
            //Update existing ViewTable record
            this.DataProvider.UpdateViewTableRecord(table);
          }
          else
          {
            //Create new ViewTable record
            this.DataProvider.AddViewTableRecord(table, null);
          }
        }
      }

      if (KnownTables.ViewCategory != null)
      {
        //Update ViewCategory (should already exists)
        this.DataProvider.UpdateViewCategoryRecord(category);
      }
    }

    #region Field Methods

    /// <summary>
    /// Returns a collection of default values indexed by a field object.
    /// </summary>
    /// <param name="table">The table to get default values for.</param>
    public Dictionary<Field, object> GetDefaultValues(Table table)
    {
      return DataProvider.GetDefaultValues(table);
    }

    /// <summary>
    /// Adds a field to the database.
    /// </summary>
    /// <param name="field">The field to add</param>
    public void AddField(Field field, bool useTransaction = true)
    {
      if (field == null)
      {
        throw new System.ArgumentNullException(Resources.field,
                                               Resources.CannotAddNullField);
      }

      try
      {
        if (useTransaction)
        {
          DataProvider.BeginTransaction();
        }

        if (KnownTables.ViewField != null)
        {
          // Only add the ViewField record if one does not already exist
          // because it is possible for fields that don't actually exist yet to
          // have ViewField records, i.e. the EDD requirement when reloading the EDD.

          //Add field view record
          if (!this.DataProvider.ViewFieldRecordExists(field))
          {
            // The ViewTable record is created before the ViewField record that belongs under it.
            if (!this.DataProvider.ViewTableRecordExists(field.Table))
            {
              //Add View-Table record
              DataProvider.AddViewTableRecord(field.Table, null);
            }

            //Add View-Field record
            DataProvider.AddViewFieldRecord(field);
          }
          else
          {
            //Update Existing View Field record
            DataProvider.UpdateViewFieldRecordForAllViews(field);
          }
        }

        // The view records are written before the column is created; both happen inside the same
        // transaction when useTransaction is true.
        DataProvider.AddField(field, false);

        if (useTransaction)
        {
          DataProvider.CommitTransaction();
        }
      }
      catch
      {
        if (useTransaction)
        {
          DataProvider.RollbackTransaction();
        }
        throw;
      }
    }

    /// <summary>
    /// Deletes a field from the database.
    /// </summary>
    /// <param name="field">The field to delete</param>
    public void DeleteField(Field field)
    {
      if (field == null)
      {
        throw new System.ArgumentNullException(Resources.field,
                                               Resources.CannotDeleteNullField);
      }

      try
      {
        DataProvider.BeginTransaction();

        // Any default value is removed before the column is dropped. The empty string is what
        // signals removal; null is not used for this.
        if (!string.IsNullOrEmpty(field.DefaultValue))
        {
          // Update the field's default value property with an empty string
          // so that the code generated to remove the default value
          // will execute properly.  This is the simplest way to set the
          // of DataProvider function to an empty string to force
          // the removal of the default value.  Setting the field's 
          // DefaultValue property to null generates an exception.
          field.DefaultValue = "";
          // Passing false means the template is not reloaded partway through the transaction.
          this.UpdateFieldDefaultValue(field, false);
        }

        if (KnownTables.ViewField != null)
        {
          //Update View Field record (for this view only)
          this.DataProvider.DeleteViewFieldRecord(field);
        }
        DataProvider.DeleteField(field, false);

        DataProvider.CommitTransaction();
      }
      catch
      {
        DataProvider.RollbackTransaction();
        throw;
      }
    }

    /// <summary>
    /// Renames a field.
    /// </summary>
    /// <param name="field">The source field</param>
    /// <param name="newFieldName">The new field name</param>
    public void RenameField(Field field, string newFieldName)
    {
      try
      {
        DataProvider.BeginTransaction();

        // The null check runs after the transaction has begun, so a null field takes the catch
        // path, which rolls back and reloads the template.
        if (field == null)
        {
          throw new System.ArgumentNullException(Resources.field, Resources.CannotRenameNullField);
        }
        field.Name = newFieldName;

        if (KnownTables.ViewField != null)
        {
          //Update Existing View-Field record for all VIEWS
          this.DataProvider.UpdateViewFieldRecordForAllViews(field);
        }
        DataProvider.RenameField(field, newFieldName, false);

        DataProvider.CommitTransaction();
      }
      catch
      {
        // The view id is read before the rollback so the same view can be applied again after the
        // template is reloaded.
        int viewId = this.DataProvider.ViewId;
        DataProvider.RollbackTransaction();

        //Reload template (need this in case .RenameField
        //failed which would result in all fields being
        //named for the new field name)
        this.DataProvider.ReloadTemplate();
        this.DataProvider.ApplyView(viewId);
        // This assignment changes only the local variable; the caller's reference is not updated.
        field = DataProvider.Template.GetTableByName(
                field.Table.OriginalName).GetFieldByName(field.OriginalName);

        throw;
      }
    }

    /// <summary>
    /// Updates the data type of the specified field.
    /// </summary>
    /// <param name="field">The field to update</param>
    /// <param name="newType">The new data type</param>
    /// <param name="newSize">The new data size</param>
    public void UpdateFieldDataType(Field field, DataType newType, int newSize)
    {
      if (field == null)
      {
        throw new System.ArgumentNullException(Resources.field,
                                               Resources.CannotUpdateFieldDataTypeOfNullField);
      }

      // A data type change is refused for required fields, for fields in any primary, unique or
      // foreign key, and for fields that have a default value.
      if (field.Required)
      {
        throw new System.InvalidOperationException(
            Resources.CannotChangeFieldDataTypeOfRequiredField);
      }

      if (field.PartOfPrimaryKey)
      {
        throw new System.InvalidOperationException(
            Resources.CannotChangeFieldDataTypeOfPrimaryKey);
      }

      if (field.PartOfUniqueKey)
      {
        throw new System.InvalidOperationException(
            Resources.CannotChangeFieldDataTypeOfUniqueKey);
      }

      if (field.PartOfForeignKey)
      {
        throw new System.InvalidOperationException(
            Resources.CannotChangeFieldDataTypeOfForeignKey);
      }

      if (!string.IsNullOrEmpty(field.DefaultValue))
      {
        throw new System.InvalidOperationException(
            Resources.CannotChangeFieldDataTypeWithDefault);
      }

      DataProvider.ModifyFieldDataType(field, newType, newSize);
    }

    /// <summary>
    /// Checks if a specific field value is valid.
    /// </summary>
    /// <param name="field">The field to check</param>
    /// <param name="value">The value to check</param>
    /// <param name="ex">If value is not valid, an exception that describes the problem
    /// with the value, otherwise null.</param>
    public bool IsValidFieldValue(Field field, string value, out System.Exception ex)
    {
      return DataProvider.IsValidFieldValue(field, value, out ex);
    }

    /// <summary>
    /// Updates the default value of the specified field.
    /// </summary>
    /// <param name="field">The field to update</param>
    public void UpdateFieldDefaultValue(Field field, bool reloadTemplate)
    {
      if (field == null)
      {
        throw new System.ArgumentNullException(Resources.field,
                                               Resources.CannotUpdateDefaultValueOfNullField);
      }
      DataProvider.ModifyFieldDefaultValue(field, field.DefaultValue, reloadTemplate);
    }

    /// <summary>
    /// Changes whether a field value is allowed to be null.
    /// </summary>
    /// <param name="field">The field to change.</param>
    /// <param name="nullable">Whether NULL values ARE allowed.</param>
    public void UpdateFieldNullabledState(Field field, bool nullable)
    {
      DataProvider.UpdateFieldNullabledState(field, nullable);
    }

    /// <summary>
    /// Updates whether the specified field is a hyperlink or not.
    /// </summary>
    /// <param name="field">The field to update</param>
    public void UpdateFieldHyperlink(Field field, bool isHyperlink)
    {
      // The original value is kept so the in-memory field can be restored if writing the view
      // record fails; the alias and unit methods below work the same way.
      bool originalValue = field.Hyperlink;

      try
      {
        field.Hyperlink = isHyperlink;
        this.UpdateFieldViewRecord(field, false);
      }
      catch
      {
        field.Hyperlink = originalValue;
        throw;
      }
    }

    /// <summary>
    /// Determines whether the field contains any null values.
    /// </summary>
    /// <param name="field">The field to check.</param>
    /// <returns>true if the field contains null values; otherwise, false.</returns>
    public bool FieldHasNullValues(Field field)
    {
      return DataProvider.FieldHasNullValues(field);
    }

    /// <summary>
    /// Updates the alias of the specified field.
    /// </summary>
    /// <param name="field">The field to update</param>
    public void UpdateFieldAlias(Field field, string newAlias)
    {
      string originalValue = field.Alias;
      field.Alias = newAlias;

      try
      {
        this.UpdateFieldViewRecord(field, false);
      }
      catch
      {
        field.Alias = originalValue;
        throw;
      }
    }

    /// <summary>
    /// Updates the field's unit id
    /// </summary>
    /// <param name="field">The field to update</param>
    /// <param name="unitID">The unit id to set</param>
    public void UpdateFieldUnit(Field field, int unitID)
    {
      int originalValue = field.UnitId;

      try
      {
        field.UnitId = unitID;
        this.UpdateFieldViewRecord(field, false);
      }
      catch
      {
        field.UnitId = originalValue;
        throw;
      }
    }

    /// <summary>
    /// Updates the display format of the specified field.
    /// </summary>
    /// <param name="field">The field to update</param>
    public void UpdateFieldDisplayFormat(Field field)
    {
      this.UpdateFieldViewRecord(field, false);
    }

    /// <summary>
    /// Only the current view's record is updated, not the records of all views.
    /// </summary>
    public void UpdateFieldListStyle(Field field)
    {
      this.UpdateFieldViewRecord(field, true);
    }

    /// <summary>
    /// Updates the list id for the specified field.
    /// </summary>
    /// <param name="field">The field to update.</param>
    public void UpdateFieldListIdForCurrentView(Field field)
    {
      this.UpdateFieldViewRecord(field, true);
    }

    /// <summary>
    /// Updates the list id for the specified field in ALL views that the field is in.
    /// </summary>
    /// <param name="field">The field to update.</param>
    public void UpdateFieldListIdInAllViews(Field field)
    {
      // The parameter is left at its default of false, which updates the record in all views.
      this.UpdateFieldViewRecord(field);
    }

    /// <summary>
    /// Updates the description of the specified field.
    /// </summary>
    /// <param name="field">The field to update</param>
    public void UpdateFieldDescription(Field field)
    {
      this.UpdateFieldViewRecord(field, false);
    }

    /// <summary>
    /// Update the visibility of the specified field.
    /// </summary>
    /// <param name="field">The field to set the visibility of.</param>
    public void UpdateFieldVisibility(Field field)
    {
      //Update ViewField records
      this.UpdateFieldViewRecord(field, false);
    }

    /// <summary>
    /// Updates the order of the fields
    /// </summary>
    /// <param name="table">The table that contains  fields in the selected view</param>
    public void UpdateFieldsOrder(Table table)
    {
      // Every field of the table is written, and each write can update all views.
      foreach (Field field in table.Fields)
      {
        UpdateFieldViewRecord(field, false);
      }
    }

    private void UpdateFieldViewRecord(Field field, bool currentViewOnly = false)
    {
      // When no ViewField record exists a new one is added, together with its ViewTable record if
      // that is missing too. In that case currentViewOnly has no effect.
      if (this.DataProvider.ViewFieldRecordExists(field))
      {
        if (currentViewOnly)
        {
          DataProvider.UpdateViewFieldRecordForCurrentView(field);
        }
        else
        {
          DataProvider.UpdateViewFieldRecordForAllViews(field);
        }
      }
      else
      {
        if (!this.DataProvider.ViewTableRecordExists(field.Table))
        {
          //Add View-Table record
          DataProvider.AddViewTableRecord(field.Table, (Category)null);
        }

        //Add View-Field record
        DataProvider.AddViewFieldRecord(field);
      }
    }

    #endregion

    /// <summary>
    /// Unit ids greater than or equal to this value are external unit ids
    /// that are converted to internal unit ids.
    /// </summary>
    private const int ExternalUnitThreshold = 9000;

    #endregion
  }
}
