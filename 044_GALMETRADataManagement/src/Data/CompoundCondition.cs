/*
 * Joins several conditions with AND or OR into one parenthesised SQL fragment. Each child renders
 * itself against the same parameter list and level, so placeholder numbering carries on from one
 * child to the next. The constructor rejects a null or empty set and any null element, so every
 * stored child can be rendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALMETRA.DataManagement.Data
{
    internal class CompoundCondition : Condition
    {
        #region Fields

        /// <summary>
        /// Child conditions, stored as the array that was passed in.
        /// </summary>
        private readonly Condition[] m_conditions;

        /// <summary>
        /// True joins the children with OR; false joins them with AND.
        /// </summary>
        private readonly bool m_orConditions;

        #endregion Fields

        #region Constructors and Destructors

        public CompoundCondition(bool orConditions, params Condition[] conditions)
        {
            // A null or empty array throws ArgumentException. A single condition is allowed and is
            // simply wrapped in parentheses.
            if (conditions == null || conditions.Count() == 0)
            {
                throw new ArgumentException(
                    "Cannot create a compound condition with no conditions. Ensure the conditions parameter is not null and contains at least one item.");
            }

            foreach (var condition in conditions)
            {
                if (condition == null)
                {
                    throw new ArgumentException(
                        "Cannot create a compount condition with a null condition. All conditions must be non-null.");
                }
            }

            m_conditions = conditions;
            m_orConditions = orConditions;
        }

        #endregion Constructors and Destructors

        #region Methods

        internal override string ToSQL(List<DataProviderParameter> parameters, IQueryParser parser, int level)
        {
            if (m_conditions.Length == 0)
            {
                return string.Empty;
            }

            // The opening parenthesis belongs to the first child. Each separator closes the
            // previous child and opens the next one.
            var builder = new StringBuilder("(");

            // With OR and two or more children, an extra outer pair makes the whole disjunction a
            // single term. Or(a, b) renders as "((a) OR (b))", And(a, b) as "(a) AND (b)", and a
            // single child as "(a)".
            if (m_conditions.Length > 1 && m_orConditions)
            {
                builder.Append('(');
            }

            var first = true;

            foreach (var condition in m_conditions)
            {
                if (!first)
                {
                    if (m_orConditions)
                    {
                        builder.Append(") OR (");
                    }
                    else
                    {
                        builder.Append(") AND (");
                    }
                }

                // Children are rendered in array order. This fixes the order in which their
                // parameters are numbered.
                builder.Append(condition.ToSQL(parameters, parser, level));

                first = false;
            }

            builder.Append(")");

            if (m_conditions.Length > 1 && m_orConditions)
            {
                builder.Append(')');
            }

            return builder.ToString();
        }

        #endregion Methods
    }
}
