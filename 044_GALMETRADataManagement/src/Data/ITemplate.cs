/*
 * Defines a template of categories, tables and views, with a version and a load time. Its members
 * add, look up, move and remove tables and categories, and a default category is available. A
 * template can be cloned, serialized, compared for similarity, merged with another, or compared
 * with another to get a TemplateUpgrade.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GALMETRA.DataManagement.Data.Upgrading;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// The single-argument Merge comes from IMergable; the overload with mergeRequirementsOnly is
    /// declared here alongside it.
    /// </summary>
    public interface ITemplate : IMergable<ITemplate>
    {
        ReadOnlyCollection<Category> Categories { get; }

        Category DefaultCategory { get; }

        /// <summary>
        /// Gets the LegacyTableNames
        /// </summary>
        List<string> LegacyTableNames { get; }

        DateTime LoadTime { get; }

        ReadOnlyCollection<Table> Tables { get; }

        ReadOnlyCollection<View> Views { get; }

        /// <summary>
        /// Settable, unlike LoadTime, so callers can stamp a version on the template.
        /// </summary>
        int Version { get; set; }

        Category AddNewCategory(Category category);

        Category AddNewCategory(string name);

        Category AddNewCategory(string name, string description);

        Category AddNewCategory(string name, string description, int id);

        View AddNewView(string viewName);

        Table AddNewTable(string name);

        Table AddNewTable(Table table);

        Table AddNewTable(string name, Category category);

        Table AddNewTable(string name, string alias);

        Table AddNewTable(string name, string alias, Category category);

        Table AddNewTable(string name, string alias, string description);

        Table AddNewTable(string name, string alias, string description, Category category);

        /// <summary>
        /// Takes a whole template as its argument, rather than one table or category as the other
        /// members do.
        /// </summary>
        void ApplyTemplateProperties(ITemplate item);

        /// <summary>
        /// Accepts an existing Table instance rather than a name; the second overload also names
        /// the category to use.
        /// </summary>
        void AcquireTable(Table table);

        void AcquireTable(Table table, Category category);

        void Clear();

        ITemplate Clone();

        bool ContainsCategory(string categoryName);

        bool ContainsTable(string tableName);

        List<Table> GetAllVisibleTables();

        Category GetCategoryByName(string name);

        Field GetFieldFromSafeName(string safeName);

        Table GetTableByAlias(string alias);

        Table GetTableOrViewByName(string name);

        Table GetTableByName(string name);

        TemplateUpgrade GetUpgrade(ITemplate template);

        /// <summary>
        /// The onlyUpgradeRequirements flag parallels mergeRequirementsOnly on Merge.
        /// </summary>
        TemplateUpgrade GetUpgrade(ITemplate template, bool onlyUpgradeRequirements);

        bool IsSimilar(ITemplate templateToCompare, CompareType type);

        /// <summary>
        /// Same comparison as the overload above, also returning a text reason through the out
        /// parameter.
        /// </summary>
        bool IsSimilar(ITemplate templateToCompare, CompareType type, out string reason);

        MergeResult Merge(ITemplate item, bool mergeRequirementsOnly);

        void MoveTableToCategory(Table table, Category category);

        void RemoveCategory(Category category);

        void RemoveTable(Table table);

        string SerializeTemplate();

        /// <summary>
        /// Returns the tables as a new list ordered by their references rather than in collection
        /// order.
        /// </summary>
        List<Table> TablesOrderedByReferences();
    }
}
