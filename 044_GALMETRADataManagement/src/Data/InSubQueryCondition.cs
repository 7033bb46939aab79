/*
 * Builds "x IN (subquery)" or "x NOT IN (subquery)" from a single-column select query. The
 * constructor checks that the sub-query exists, is a Select or SelectDistinct query, and selects
 * exactly one field. The parser turns the sub-query into SQL text and shares the outer parameter
 * list with it.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    internal class InSubQueryCondition : Condition
    {
        #region Fields

        private readonly SelectQuery m_subQuery;

        #endregion Fields

        #region Constructors and Destructors

        public InSubQueryCondition(ConditionValue value1, Query subQuery, bool negate)
        {
            if (subQuery == null)
            {
                // A null sub-query is checked first, before its properties are read below.
                throw new ArgumentNullException("subQuery");
            }

            if (subQuery.QueryCommand != Query.QueryType.Select &&
                subQuery.QueryCommand != Query.QueryType.SelectDistinct)
            {
                throw new ArgumentException("The subQuery must be a select select query.");
            }

            // IN needs exactly one column, so zero fields or two or more fields throw
            // ArgumentException.
            if (subQuery.Fields.Count != 1)
            {
                throw new ArgumentException("The sub-query must contain exactly one field to select.");
            }

            m_value1 = value1;
            // The as-cast stores the query as a SelectQuery, which is the type ParseSubQuery
            // receives.
            m_subQuery = subQuery as SelectQuery;
            m_operator = negate ? Operator.NotIn : Operator.In;
        }

        #endregion Constructors and Destructors

        #region Methods

        internal override string ToSQL(List<DataProviderParameter> parameters, IQueryParser parser, int level)
        {
            var value1 = m_value1.Value(parser, parameters, level);

            if (m_value1.Parameter)
            {
                value1 = string.Format("@param{0}", parameters.Count);
                parameters.Add(new DataProviderParameter(value1, m_value1.Value(parser, parameters, level), level));
            }

            // The sub-query gets level + 1 and the same parameter list, so its placeholders carry
            // on the outer numbering. For example, if the outer part used @param0, the sub-query's
            // first parameter is @param1.
            return string.Format("{0} {1} ({2})", value1, m_operator.ToSql(), parser.ParseSubQuery(m_subQuery, parameters, level + 1));
        }

        #endregion Methods
    }
}
