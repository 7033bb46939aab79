/*
 * Builds a postfix test of the form "operand OPERATOR". Condition.Null and NotNull use it to
 * render, for example, "<field> IS NULL". A parameter operand is registered and replaced by a
 * "@paramN" placeholder first.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    internal class UnaryCondition : Condition
    {
        #region Constructors and Destructors

        public UnaryCondition(ConditionValue value, Operator op)
        {
            m_value1 = value;
            m_operator = op;
        }

        #endregion Constructors and Destructors

        #region Methods

        internal override string ToSQL(List<DataProviderParameter> parameters, IQueryParser parser, int level)
        {
            var value1 = m_value1.Value(parser, parameters, level);

            if (m_value1.Parameter)
            {
                value1 = string.Format("@param{0}", parameters.Count);
                // Registers the text returned by Value, with no DataType, as BinaryCondition does
                // not.
                parameters.Add(new DataProviderParameter(value1, m_value1.Value(parser, parameters, level), level));
            }

            return string.Format("{0} {1}", value1, m_operator.ToSql());
        }

        #endregion Methods
    }
}
