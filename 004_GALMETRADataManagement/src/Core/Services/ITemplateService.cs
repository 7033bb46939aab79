/*
 * Declares editing of the data template on top of IFieldUnitProvider and IDatabaseExporter:
 * tables, fields, categories, foreign and primary keys, supported list types, value lists for
 * foreign keys and references, and a saving event. Most edits return void and take the Table,
 * Field or Category to change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ITemplateService : IFieldUnitProvider, IDatabaseExporter
    {
        event EventHandler<SavingDatabaseTemplateEventArgs> DatabaseTemplateSaving;

        /// <summary>
        /// The fully qualified name selects the Data namespace ITemplate.
        /// </summary>
        GALMETRA.DataManagement.Data.ITemplate Template { get; }

        List<TemplateOption> GetTemplateSaveOptions();

        Field GetFieldByName(string tableName, string fieldName);
        Field GetFieldByID(int fieldID);

        Table GetTableByName(string tableName);

        #region Generic Lists

        List<ListType> GetSupportedListTypes();
        void AddSupportedListType(ListType type);

        /// <summary>
        /// Foreign-key value overloads vary by giving one field or separate value and display
        /// fields, and by adding a station id.
        /// </summary>
        DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField);
        DataTable GetListOfAllowedFKValues(Table parentTable, Field field);
        DataTable GetListOfAllowedFKValues(Table parentTable, Field field, int stationID);

        DataTable GetListOfAllowedFKValues(Table parentTable, Field valueField, Field displayField, int stationID);

        DataTable GetListOfReferenceValues(Field valueField, Field displayField);

        #endregion
        #region Category Methods
        void AddCategory(Category category);
        void UpdateCategory(Category category);
        void SetNewDefaultCategory(Category category);
        void DeleteCategory(Category category);
        void UpdateCategoriesOrder();
        #endregion Category Methods

        #region Table Methods
        void AddTable(Table table);
        /// <summary>
        /// useTransaction defaults to true; pass false only inside a transaction the caller already
        /// runs.
        /// </summary>
        void DeleteTable(Table table, bool useTransaction = true);
        /// <summary>
        /// As with DeleteTable, useTransaction defaults to true.
        /// </summary>
        void RenameTable(string originalTableName, string newTableName, bool useTransaction = true);
        void UpdateTableAlias(Table table);
        void UpdateTableDescription(Table table);
        void UpdateTableVisibility(Table table);
        void AddForeignKey(ForeignKey foreignKey);
        void RemoveForeignKey(ForeignKey foreignKey);
        /// <summary>
        /// removeDuplicatedRecords is passed explicitly with the new key fields.
        /// </summary>
        void UpdatePrimaryKey(Table table, List<Field> newPrimaryKey, bool removeDuplicatedRecords);
        void UpdateTablesOrder(Category category);
        #endregion Table Methods

        #region Field Methods
        /// <summary>
        /// Returns default values per Field of the given table.
        /// </summary>
        Dictionary<Field, object> GetDefaultValues(Table table);
        /// <summary>
        /// Returns a bool and hands any exception back through an out parameter.
        /// </summary>
        bool IsValidFieldValue(Field field, string value, out Exception ex);
        /// <summary>
        /// useTransaction defaults to true here as well.
        /// </summary>
        void AddField(Field field, bool useTransaction = true);
        void DeleteField(Field field);
        void RenameField(Field field, string newFieldName);
        void UpdateFieldDataType(Field field, DataType newType, int newSize);
        /// <summary>
        /// The caller decides through reloadTemplate; there is no default.
        /// </summary>
        void UpdateFieldDefaultValue(Field field, bool reloadTemplate);
        void UpdateFieldNullabledState(Field field, bool nullable);
        void UpdateFieldHyperlink(Field field, bool isHyperlink);

        bool FieldHasNullValues(Field field);

        void UpdateFieldAlias(Field field, string newAlias);
        void UpdateFieldUnit(Field field, int unitId);
        void UpdateFieldDisplayFormat(Field field);

        /// <summary>
        /// Two variants differ in scope: the current view only, or every view.
        /// </summary>
        void UpdateFieldListIdForCurrentView(Field field);
        void UpdateFieldListIdInAllViews(Field field);

        void UpdateFieldListStyle(Field field);

        void UpdateFieldDescription(Field field);

        void UpdateFieldVisibility(Field field);

        void UpdateFieldsOrder(Table table);
        #endregion Field Methods
    }
}
