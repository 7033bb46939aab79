using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Win.UltraWinGrid
{
    using DM = GALMETRA.DataManagement;

    /// <summary>
    /// Contails Ultragrid extensions
    /// </summary>
    public static class UltraGridExtensions
    {
        /// <summary>
        /// Leaves any active cell editor so its pending value is committed or discarded before the
        /// grid is read or changed.
        /// </summary>
        public static void ExitEditMode(this UltraGrid ultraGrid)
        {
            ultraGrid.PerformAction(UltraGridAction.ExitEditMode);
        }

        /// <summary>
        /// Determines if the given ultra grid contains hidden columns.
        /// </summary>
        /// <param name="ultraGrid">Ultra grid to check.</param>
        /// <returns>True if ultragrid has at least one hidden column; otherwise false.</returns>
        public static bool HasHiddenColumn(this UltraGrid ultraGrid)
        {
            // Only the first band is inspected, so hidden columns in child bands are not reported.
            // Returns false when the band has no columns.
            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets collection of names of hidden columns in given ultragrid.
        /// </summary>
        /// <param name="ultraGrid">Ultra grid to check.</param>
        /// <returns>Collection of column names in the given ultragrid.</returns>
        public static List<string> GetHiddenColumnNames(this UltraGrid ultraGrid)
        {
            // The list is empty, never null, when no column is hidden.
            List<string> hiddenColumns = new List<string>();
            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                {
                    hiddenColumns.Add(column.Key);
                }
            }

            return hiddenColumns;
        }

        /// <summary>
        /// Unhides all columns in grid.
        /// </summary>
        /// <param name="ultraGrid">Ultra grid to unhide.</param>
        public static void UnhideAllColumns(this UltraGrid ultraGrid)
        {
            // Only columns of the first band are shown again; child bands keep their hidden state.
            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                column.Hidden = false;
            }
        }

        /// <summary>
        /// Both lists are replaced, not appended to, so callers receive fresh lists on every call.
        /// Filter conditions are collected for every column, hidden or not.
        /// </summary>
        public static void GetHiddenColumnsAndConditions(this UltraGrid ultraGrid, ref List<DM.Core.WhereCondition> whereConditions, ref List<string> hiddenColumns)
        {
            whereConditions = new List<DM.Core.WhereCondition>();
            hiddenColumns = new List<string>();

            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden)
                {
                    hiddenColumns.Add(column.Key);
                }

                // Runs outside the hidden check, so a filter on a hidden column still restricts
                // the query.
                AddConditions(ultraGrid, column, ref whereConditions);

            }
        }
             
        /// <summary>
        /// Mirror of the method above but restricted to visible columns: hidden columns contribute
        /// neither a name nor a filter condition.
        /// </summary>
        public static void GetColumnsAndConditions(this UltraGrid ultraGrid, ref List<DM.Core.WhereCondition> whereConditions, ref List<string> columns)
        {
            whereConditions = new List<DM.Core.WhereCondition>();
            columns = new List<string>();

            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Hidden == false)
                {
                    columns.Add(column.Key);
                    AddConditions(ultraGrid, column, ref whereConditions);
                }
            }
        }

        /// <summary>
        /// Turns one column's grid filter into bracketed where conditions. Each condition carries
        /// the filter's own AND or OR as its link.
        /// </summary>
        private static void AddConditions(UltraGrid ultraGrid, UltraGridColumn column, ref List<DM.Core.WhereCondition> whereConditions)
        {
            
            ColumnFilter filter = ultraGrid.DisplayLayout.Bands[0].ColumnFilters[column];
            // The enum name is upper-cased to serve as the link text, for example And becomes
            // "AND".
            string andOr = filter.LogicalOperator.ToString().ToUpper();

            foreach (FilterCondition condition in filter.FilterConditions)
            {
                DM.Core.WhereCondition whereCondition = new DM.Core.WhereCondition();
                whereCondition.LeftBracket = "(";
                whereCondition.RightBracket = ")";
                whereCondition.LogicLink = andOr;
                whereCondition.FieldName = column.Key;
                // Invariant culture keeps numbers and dates stable across user locales, for
                // example 1.5 stays "1.5" rather than "1,5".
                whereCondition.Value = Convert.ToString(condition.CompareValue, CultureInfo.InvariantCulture);

                switch (condition.ComparisionOperator)
                {
                    case FilterComparisionOperator.Equals:
                        whereCondition.Operation = "=";
                        break;
                    case FilterComparisionOperator.GreaterThan:
                        whereCondition.Operation = ">";
                        break;
                    case FilterComparisionOperator.GreaterThanOrEqualTo:
                        whereCondition.Operation = ">=";
                        break;
                    case FilterComparisionOperator.LessThan:
                        whereCondition.Operation = "<";
                        break;
                    case FilterComparisionOperator.LessThanOrEqualTo:
                        whereCondition.Operation = "<=";
                        break;
                    case FilterComparisionOperator.NotEquals:
                        whereCondition.Operation = "<>";
                        break;
                    case FilterComparisionOperator.StartsWith:
                        whereCondition.Operation = "LIKE";
                        // The format places the value first and the wildcard last, so "abc"
                        // becomes "abc%".
                        whereCondition.Value = string.Format("{1}{0}", "%", whereCondition.Value);
                        break;
                    case FilterComparisionOperator.Like:
                        whereCondition.Operation = "LIKE";
                        // The compare value is passed through unchanged, so any wildcards must
                        // already be in it.
                        break;
                    case FilterComparisionOperator.DoesNotContain:
                        whereCondition.Operation = "NOT LIKE";
                        // The value is wrapped on both sides, so "abc" becomes "%abc%" and the NOT
                        // LIKE excludes any row containing it.
                        whereCondition.Value = string.Format("{0}{1}{0}", "%", whereCondition.Value);
                        break;
                    case FilterComparisionOperator.NotLike:
                        whereCondition.Operation = "NOT LIKE";
                        break;
                    case FilterComparisionOperator.EndsWith:
                        whereCondition.Operation = "LIKE";
                        // The wildcard goes first, so "abc" becomes "%abc" and matches values
                        // ending with it.
                        whereCondition.Value = string.Format("{0}{1}", "%", whereCondition.Value);
                        break;
                    case FilterComparisionOperator.Contains:
                        whereCondition.Operation = "LIKE";
                        whereCondition.Value = string.Format("{0}{1}{0}", "%", whereCondition.Value);
                        break;
                    default:
                        // Operators with no mapping skip the add below, so those filter conditions
                        // are silently left out of the result.
                        continue;
                }

                whereConditions.Add(whereCondition);
            }
        }

        /// <summary>
        /// Builds one combined condition for a column from its grid filter, joining the parts with
        /// And or Or to match the filter's logical operator.
        /// </summary>
        private static GALMETRA.DataManagement.Data.Condition GetConditions(UltraGrid ultraGrid, UltraGridColumn column, GALMETRA.DataManagement.Data.Table sourceTable)
        {

            ColumnFilter filter = ultraGrid.DisplayLayout.Bands[0].ColumnFilters[column];
            string andOr = filter.LogicalOperator.ToString().ToUpper();
            var conditions = new List<GALMETRA.DataManagement.Data.Condition>();

            foreach (FilterCondition condition in filter.FilterConditions)
            {
                DM.Core.WhereCondition whereCondition = new DM.Core.WhereCondition();
                whereCondition.LeftBracket = "(";
                whereCondition.RightBracket = ")";
                whereCondition.LogicLink = andOr;
                whereCondition.FieldName = column.Key;
                // Wildcards are added in the interpolated strings below using the raw compare
                // value.
                var conditionValue = Convert.ToString(condition.CompareValue, CultureInfo.InvariantCulture);

                switch (condition.ComparisionOperator)
                {
                    case FilterComparisionOperator.Equals:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Equal(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        break;

                    case FilterComparisionOperator.GreaterThan:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Greater(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        whereCondition.Operation = ">";
                        break;
                    case FilterComparisionOperator.GreaterThanOrEqualTo:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.GreaterOrEqual(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        whereCondition.Operation = ">=";
                        break;
                    case FilterComparisionOperator.LessThan:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Less(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        whereCondition.Operation = "<";
                        break;
                    case FilterComparisionOperator.LessThanOrEqualTo:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.LessOrEqual(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        whereCondition.Operation = "<=";
                        break;
                    case FilterComparisionOperator.NotEquals:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.NotEqual(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        whereCondition.Operation = "<>";
                        break;
                    case FilterComparisionOperator.StartsWith:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), $"{condition.CompareValue}%"));
                        whereCondition.Operation = "LIKE";
                        whereCondition.Value = string.Format("{1}{0}", "%", whereCondition.Value);
                        break;
                    case FilterComparisionOperator.Like:
                        whereCondition.Operation = "LIKE";
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        break;
                    case FilterComparisionOperator.DoesNotContain:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.NotLike(sourceTable.GetFieldByName(column.Key), $"%{condition.CompareValue}%"));
                        break;
                    case FilterComparisionOperator.NotLike:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.NotLike(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        break;
                    case FilterComparisionOperator.EndsWith:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), $"%{condition.CompareValue}"));
                        break;
                    case FilterComparisionOperator.Contains:
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), $"%{condition.CompareValue}%"));
                        break;
                }
            }
            // With no usable filter conditions the array passed here is empty.
            if (filter.LogicalOperator == FilterLogicalOperator.And)
                return GALMETRA.DataManagement.Data.Condition.And(conditions.ToArray());
            else
                return GALMETRA.DataManagement.Data.Condition.Or(conditions.ToArray());

        }
    }
}
