/*
 * Turns a two-operand comparison such as "a = b" into a SQL fragment. Any literal operand is added
 * to the shared parameter list, and the text refers to it by a placeholder name instead of holding
 * the value itself.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    internal class BinaryCondition : Condition
    {
        #region Fields

        /// <summary>
        /// Right-hand operand. The left operand and the operator come from the Condition base
        /// fields.
        /// </summary>
        private ConditionValue m_value2;

        #endregion Fields

        #region Constructors and Destructors

        public BinaryCondition(ConditionValue value1, ConditionValue value2, Operator op)
        {
            m_value1 = value1;
            m_value2 = value2;
            m_operator = op;
        }

        #endregion Constructors and Destructors

        #region Methods

        internal override string ToSQL(List<DataProviderParameter> parameters, IQueryParser parser, int level)
        {
            // For a parameter operand, the text from Value is only a temporary result and is
            // overwritten by the placeholder name below.
            var value1 = m_value1.Value(parser, parameters, level);

            if (m_value1.Parameter)
            {
                // Placeholder numbers come from the list's current count, so the left operand is
                // numbered before the right. For example, with two parameters already in the list,
                // value1 becomes @param2 and value2 becomes @param3.
                value1 = string.Format("@param{0}", parameters.Count);
                parameters.Add(new DataProviderParameter(value1, m_value1.SourceValue, level, m_value1.DataType));
            }

            var value2 = m_value2.Value(parser, parameters, level);

            if (m_value2.Parameter)
            {
                value2 = string.Format("@param{0}", parameters.Count);
                parameters.Add(new DataProviderParameter(value2, m_value2.SourceValue, level, m_value2.DataType));
            }

            // The result has no surrounding parentheses; CompoundCondition adds them when
            // conditions are combined.
            return string.Format("{0} {1} {2}", value1, m_operator.ToSql(), value2);
        }

        #endregion Methods
    }
}
