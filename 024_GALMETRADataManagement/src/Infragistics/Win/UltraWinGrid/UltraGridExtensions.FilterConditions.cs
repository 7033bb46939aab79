/*
 * Turns the filter a user set on one UltraGrid column into a single data-layer Condition on the
 * source table. Each filter condition's comparison operator is mapped to the matching Condition
 * factory, applied to the field looked up by the column key. Text operators are built as LIKE
 * patterns with % wildcards. The results are combined with And or Or, following the column
 * filter's logical operator. An operator without a case adds nothing.
 */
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
    public static partial class UltraGridExtensions
    {
        /// <summary>
        /// Builds one combined condition for a column from its grid filter, joining the parts with
        /// And or Or to match the filter's logical operator.
        /// </summary>
        private static GALMETRA.DataManagement.Data.Condition GetConditions(UltraGrid ultraGrid, UltraGridColumn column, GALMETRA.DataManagement.Data.Table sourceTable)
        {

            // Only the first band's column filters are read, so filters on child bands are not
            // included.
            ColumnFilter filter = ultraGrid.DisplayLayout.Bands[0].ColumnFilters[column];
            string andOr = filter.LogicalOperator.ToString().ToUpper();
            var conditions = new List<GALMETRA.DataManagement.Data.Condition>();

            // Each filter condition adds at most one entry to conditions, and the field is looked
            // up by the column key again in every case.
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

                // Any operator without a case here adds no entry, so it drops out of the combined
                // condition.
                switch (condition.ComparisionOperator)
                {
                    case FilterComparisionOperator.Equals:
                        // Equals passes the compare value as it is, leaving any type handling to
                        // the Condition.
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
                        // StartsWith appends %: a compare value of abc gives the pattern abc%.
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), $"{condition.CompareValue}%"));
                        whereCondition.Operation = "LIKE";
                        whereCondition.Value = string.Format("{1}{0}", "%", whereCondition.Value);
                        break;
                    case FilterComparisionOperator.Like:
                        whereCondition.Operation = "LIKE";
                        // Like passes the value unchanged, so any wildcards must already be in
                        // what the user entered.
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        break;
                    case FilterComparisionOperator.DoesNotContain:
                        // DoesNotContain wraps the value on both sides: abc gives NOT LIKE %abc%.
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.NotLike(sourceTable.GetFieldByName(column.Key), $"%{condition.CompareValue}%"));
                        break;
                    case FilterComparisionOperator.NotLike:
                        // NotLike, like Like, uses the value as entered.
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.NotLike(sourceTable.GetFieldByName(column.Key), condition.CompareValue));
                        break;
                    case FilterComparisionOperator.EndsWith:
                        // EndsWith puts % in front: abc gives %abc.
                        conditions.Add(GALMETRA.DataManagement.Data.Condition.Like(sourceTable.GetFieldByName(column.Key), $"%{condition.CompareValue}"));
                        break;
                    case FilterComparisionOperator.Contains:
                        // Contains is the positive form of DoesNotContain: abc gives LIKE %abc%.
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
