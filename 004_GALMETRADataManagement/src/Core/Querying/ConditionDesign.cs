/*
 * Turns the designer's WHERE and HAVING condition tree into the query library's Condition objects.
 * Each ConditionDesign subclass implements ToCondition and receives the same queriedTables set.
 * The expression conversions add every table they touch to that set, so the caller can join those
 * tables later. The caller's subquery map is used only to resolve IN and NOT IN.
 * AggregateCondition nests other designs and converts them depth-first in list order, while Text
 * gives a display string for each node.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Querying
{
    /// <summary>
    /// Passes the same queriedTables set and subquery map to every child, so tables referenced deep
    /// inside nested groups still reach the caller.
    /// </summary>
    public class AggregateCondition : ConditionDesign
    {
        /// <summary>
        /// True joins the children with AND; false joins them with OR.
        /// </summary>
        public bool And { get; set; } = true;

        public List<ConditionDesign> Conditions = new List<ConditionDesign>();

        public override Condition ToCondition(HashSet<Table> queriedTables, Dictionary<string, QueryDesign> subQueries)
        {
            // A single child is returned as it is, with no AND/OR wrapper, whatever And says.
            if (Conditions.Count == 1)
            {
                return Conditions[0].ToCondition(queriedTables, subQueries);
            }

            Condition[] conditions = new Condition[Conditions.Count];
            for (int i = 0; i < Conditions.Count; i++)
            {
                conditions[i] = Conditions[i].ToCondition(queriedTables, subQueries);
            }

            if (And)
            {
                return Condition.And(conditions);
            }

            return Condition.Or(conditions);
        }

        public override string Text
        {
            get
            {
                return "Aggregate";
            }
        }
    }

    public abstract class ConditionDesign
    {
        /// <summary>
        /// This aggregate is applied to the left (or only) expression before comparing, as in
        /// HAVING conditions. Values other than Avg, Count, Max, Min and Sum leave the field
        /// unwrapped.
        /// </summary>
        public FunctionType Function;
        public abstract Condition ToCondition(HashSet<Table> queriedTables, Dictionary<string, QueryDesign> subQueries);
        public abstract string Text
        {
            get;
        }
    }

    public class UnaryCondition : ConditionDesign
    {
        public Expression Expression { get; set; }
        /// <summary>
        /// Defaults to IS NOT NULL. ToCondition accepts only Null and NotNull; any other value
        /// throws NotSupportedException.
        /// </summary>
        public Operator Operator { get; set; } = Operator.NotNull;

        public override Condition ToCondition(HashSet<Table> queriedTables, Dictionary<string, QueryDesign> subQueries)
        {
            switch (Operator)
            {
                case Operator.NotNull:
                    return Condition.NotNull(Expression.ToQueryField(queriedTables, Function));
                case Operator.Null:
                    return Condition.Null(Expression.ToQueryField(queriedTables, Function));
            }

            throw new NotSupportedException(string.Format("Unsupported unary operator {0}.", Operator));
        }

        public override string Text
        {
            get
            {
                // Any operator other than Null is displayed as NOT NULL.
                string op = Operator == Operator.Null ? "NULL" : "NOT NULL";
                return Expression.ToString() + " is " + op;
            }
        }
    }

    public class BinaryCondition : ConditionDesign
    {
        public Expression LeftExpression { get; set; }
        public Expression RightExpression { get; set; }
        public Operator Operator { get; set; }

        public override Condition ToCondition(HashSet<Table> queriedTables, Dictionary<string, QueryDesign> subQueries)
        {
            // Only the left field gets Function applied; the right side is converted without an
            // aggregate. For example, Function Max with GreaterThan gives MAX(left) > right.
            IQueryField leftField = LeftExpression.ToQueryField(queriedTables, Function);
            IQueryField rightField = RightExpression.ToQueryField(queriedTables);

            switch (Operator)
            {
                case Operator.Equal:
                    return Condition.Equal(leftField, rightField);
                case Operator.NotEqual:
                    return Condition.NotEqual(leftField, rightField);
                case Operator.GreaterThan:
                    return Condition.Greater(leftField, rightField);
                case Operator.GreaterThanOrEqual:
                    return Condition.GreaterOrEqual(leftField, rightField);
                case Operator.LessThan:
                    return Condition.Less(leftField, rightField);
                case Operator.LessThanOrEqual:
                    return Condition.LessOrEqual(leftField, rightField);
                case Operator.Like:
                    return Condition.Like(leftField, rightField);
                case Operator.NotLike:
                    return Condition.NotLike(leftField, rightField);
                case Operator.In:
                    // The RHS variable holds the subquery's reference
                    if (subQueries.ContainsKey(RightExpression.ToString()))
                    {
                        // The right expression's text must equal a key of subQueries, and that
                        // design's own ToQuery builds the inner query. If the key is missing, a
                        // plain Exception is thrown.
                        return Condition.In(leftField, subQueries[RightExpression.ToString()].ToQuery());
                    }

                    throw new Exception("IN operator requires a subquery");
                    
                case Operator.NotIn:
                    // The RHS variable holds the subquery's reference
                    if (subQueries.ContainsKey(RightExpression.ToString()))
                    {
                        return Condition.NotIn(leftField, subQueries[RightExpression.ToString()].ToQuery());
                    }

                    throw new Exception("NOT IN operator requires a subquery");
            }

            throw new NotSupportedException(string.Format("Unsupported binary operator: {0}", Operator));
        }

        public override string Text
        {
            get
            {
                // The operator is written by its enum name, for example "[Sample].[Id] Equal 5".
                return string.Format("{0} {1} {2}", LeftExpression.ToString(), Operator, RightExpression);
            }
        }
    }
}
