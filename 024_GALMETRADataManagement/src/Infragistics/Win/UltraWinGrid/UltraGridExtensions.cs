/*
 * Turns the first band of an Infragistics UltraGrid into query inputs and manages its column
 * visibility. Every helper here scans only band 0's columns. The two collectors replace both ref
 * lists with new ones, walk the columns in order, and hand each chosen column to AddConditions,
 * which appends one bracketed WhereCondition per supported filter condition. Only
 * GetColumnsAndConditions passes a template table, so only its conditions can be renamed to
 * template field and table names and have lookup display text turned back into stored values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace Infragistics.Win.UltraWinGrid
{
    public static partial class UltraGridExtensions
    {
        /// <summary>
        /// Sends the grid's ExitEditMode action, ending editing of the active cell if one is being
        /// edited.
        /// </summary>
        public static void ExitEditMode(this UltraGrid ultraGrid)
        {
            ultraGrid.PerformAction(UltraGridAction.ExitEditMode);
        }

        /// <summary>
        /// Stops at the first hidden column of band 0; child bands are not checked.
        /// </summary>
        public static bool HasHiddenColumn(this UltraGrid ultraGrid)
        {
            foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the keys of band 0's hidden columns in column order, as a new list that is empty
        /// when none are hidden.
        /// </summary>
        public static List<string> GetHiddenColumnNames(this UltraGrid ultraGrid)
        {
            var columns = new List<string>();

            foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                    columns.Add(column.Key);
            }

            return columns;
        }

        public static void UnhideAllColumns(this UltraGrid ultraGrid)
        {
            foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                column.Hidden = false;
            }
        }

        /// <summary>
        /// Any lists passed in are discarded, not appended to. Conditions are built for every
        /// column, hidden or not, and with no template table, so each keeps the grid key as
        /// FieldName and a null TableName.
        /// </summary>
        public static void GetHiddenColumnsAndConditions(this UltraGrid ultraGrid, ref List<WhereCondition> whereConditions, ref List<string> hiddenColumns)
        {
            whereConditions = new List<WhereCondition>();
            hiddenColumns = new List<string>();

            foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                    hiddenColumns.Add(column.Key);

                AddConditions(ultraGrid, column, ref whereConditions);
            }
        }
        
        /// <summary>
        /// Only visible columns give keys and conditions, so a filter on a hidden column is dropped
        /// here. A blank table name skips the template lookup and leaves selectedTable null.
        /// </summary>
        public static void GetColumnsAndConditions(this UltraGrid ultraGrid, ref List<WhereCondition> whereConditions, ref List<string> columns, string selectedTableName="")
        {
            whereConditions = new List<WhereCondition>();
            columns = new List<string>();

            // Get template table if table name provided.
            GALMETRA.DataManagement.Data.Table selectedTable = null;
            if (!string.IsNullOrWhiteSpace(selectedTableName))
            {
                selectedTable = BaseServices.TemplateService.GetTableByName(selectedTableName);
            }

            foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (!column.Hidden)
                {
                    columns.Add(column.Key);

                    AddConditions(ultraGrid, column, ref whereConditions, selectedTable);
                }
            }
        }

        /// <summary>
        /// Appends, never clears: conditions already in the list stay, and this column's conditions
        /// each get their own brackets.
        /// </summary>
        private static void AddConditions(UltraGrid ultraGrid, 
            UltraGridColumn column, ref List<WhereCondition> whereConditions, GALMETRA.DataManagement.Data.Table selectedTable = null)
        {
            // Compares the invariant string form of compareValue with each item's display text,
            // ignoring case, and returns the first match's stored value; text matching an item
            // whose DataValue is 7 yields 7. No value list, a null or blank value, no match, or a
            // list that is neither ValueList nor UltraDropDown returns the input unchanged.
            object TryResolveLookupValue(UltraGridColumn by, object compareValue)
            {
                if (by?.ValueList == null || compareValue == null)
                    return compareValue;

                var usage = Convert.ToString(compareValue, CultureInfo.InvariantCulture);
                if (string.IsNullOrWhiteSpace(usage))
                    return compareValue;

                if (by.ValueList is ValueList vl)
                {
                    foreach (var item in vl.ValueListItems)
                    {
                        if (string.Equals(Convert.ToString(item.DisplayText, CultureInfo.InvariantCulture), usage,
                                StringComparison.OrdinalIgnoreCase))
                        {
                            return item.DataValue;
                        }
                    }
                    return compareValue;
                }

                // A drop-down is searched by its DisplayMember cell, and the ValueMember cell of
                // the first matching row is returned.
                if (by.ValueList is UltraDropDown udd)
                {
                    var rows = udd.Rows;
                    if (rows == null || rows.Count == 0)
                        return compareValue;

                    for (int r = 0; r < rows.Count; r++)
                    {
                        var row = rows[r];
                        var item = row.Cells[udd.ValueMember].Value;
                        var display = Convert.ToString(row.Cells[udd.DisplayMember].Value, CultureInfo.InvariantCulture);

                        if (string.Equals(display, usage, StringComparison.OrdinalIgnoreCase))
                            return item;
                    }
                    return compareValue;
                }

                return compareValue;
            }

            // Tries an exact field name first, then a case-insensitive alias match; null if
            // neither matches or an argument is null.
            GALMETRA.DataManagement.Data.Field TryGetTemplateFieldForGridColumn(GALMETRA.DataManagement.Data.Table table, UltraGridColumn gridColumn)
            {
                if (table == null || gridColumn == null)
                    return null;

                // In this app, grid column keys are typically the template field name/alias used in SQL.
                var field = table.GetFieldByName(gridColumn.Key);
                if (field != null)
                    return field;

                // Fallback: try match by alias explicitly
                return table.Fields.FirstOrDefault(f => string.Equals(f.Alias, gridColumn.Key, StringComparison.OrdinalIgnoreCase));
            }

            var columnFilter = ultraGrid.DisplayLayout.Bands[0].ColumnFilters[column];
            // Upper-cased enum name, e.g. And becomes AND. Every condition of this column after
            // the first shares it.
            string logicalOperator = columnFilter.LogicalOperator.ToString().ToUpper();
            int firstIndex = whereConditions.Count;

            foreach (FilterCondition c in columnFilter.FilterConditions)
            {
                WhereCondition w = new WhereCondition();
                w.LeftBracket = "(";
                w.RightBracket = ")";
                // The first condition added for this column is linked by AND to whatever precedes
                // it, and later ones use the column's operator, so two conditions under Or give
                // AND (x) OR (y). A condition skipped by the default branch adds nothing, so the
                // next one added still counts as first.
                w.LogicLink = whereConditions.Count == firstIndex ? "AND" : logicalOperator;
                w.FieldName = column.Key;
                w.TableName = null;
                GALMETRA.DataManagement.Data.Field templateField = null;
                if (selectedTable != null)
                {
                    templateField = TryGetTemplateFieldForGridColumn(selectedTable, column);
                    if (templateField != null)
                    {
                        w.FieldName = templateField.Name;
                        w.TableName = templateField.Table?.Name;
                    }
                }

                // SSOT: resolve lookup display -> underlying value before queryizing.
                var compareValue = c.CompareValue;
                // Lookup resolution needs a matched template field of type Integer and a column
                // value list; otherwise the raw compare value is kept.
                if (templateField != null && templateField.DataType == GALMETRA.DataManagement.Data.DataType.Integer &&
                    column?.ValueList != null)
                {
                    // Resolve using the grid's assigned ValueList (includes filter-row lookups).
                    compareValue = TryResolveLookupValue(column, compareValue);
                }

                // The invariant culture keeps numbers and dates independent of the user's locale;
                // a null compare value becomes an empty string.
                w.Value = Convert.ToString(compareValue, CultureInfo.InvariantCulture);

                switch (c.ComparisionOperator)
                {
                    case FilterComparisionOperator.Equals:
                        w.Operation = "=";
                        break;
                    case FilterComparisionOperator.GreaterThan:
                        w.Operation = ">";
                        break;
                    case FilterComparisionOperator.GreaterThanOrEqualTo:
                        w.Operation = ">=";
                        break;
                    case FilterComparisionOperator.LessThan:
                        w.Operation = "<";
                        break;
                    case FilterComparisionOperator.LessThanOrEqualTo:
                        w.Operation = "<=";
                        break;
                    case FilterComparisionOperator.NotEquals:
                        w.Operation = "<>";
                        break;
                    case FilterComparisionOperator.StartsWith:
                        w.Operation = "LIKE";
                        // The wildcard goes after the value, so abc becomes abc%.
                        w.Value = string.Format("{1}{0}", "%", w.Value);
                        break;
                    // Like and NotLike pass the value unchanged, so any wildcards must already be
                    // in it.
                    case FilterComparisionOperator.Like:
                        w.Operation = "LIKE";
                        break;
                    case FilterComparisionOperator.DoesNotContain:
                        w.Operation = "NOT LIKE";
                        // Wildcards on both sides, so abc becomes %abc% and rows containing it are
                        // excluded.
                        w.Value = string.Format("{0}{1}{0}", "%", w.Value);
                        break;
                    case FilterComparisionOperator.NotLike:
                        w.Operation = "NOT LIKE";
                        break;
                    case FilterComparisionOperator.EndsWith:
                        w.Operation = "LIKE";
                        w.Value = string.Format("{0}{1}", "%", w.Value);
                        break;
                    case FilterComparisionOperator.Contains:
                        w.Operation = "LIKE";
                        w.Value = string.Format("{0}{1}{0}", "%", w.Value);
                        break;
                    // Any other operator yields no condition, since continue skips the Add.
                    default:
                        continue;
                }

                whereConditions.Add(w);
            }
        }
    }
}
