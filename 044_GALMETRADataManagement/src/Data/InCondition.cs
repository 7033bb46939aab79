/*
 * Builds a membership test of the form "x IN (@a, @b, ...)" or "x NOT IN (...)". Each listed value
 * becomes its own parameter, so values never appear in the SQL text. The constructor rejects a
 * null or empty list. Rendering appends the parameters in the sequence's order to the shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALMETRA.DataManagement.Data
{
    internal class InCondition : Condition
    {
        #region Fields

        private readonly IEnumerable<object> m_values;

        #endregion Fields

        #region Constructors and Destructors

        public InCondition(ConditionValue value1, IEnumerable<object> values, bool negate)
        {
            // Count() enumerates the sequence here. ToSQL enumerates it again on every call, so a
            // lazily produced sequence is evaluated each time.
            if (values == null || values.Count() == 0)
            {
                throw new ArgumentException(
                    "Cannot create an In-condition with no values. Ensure the values parameter is not null and contains at least one item.");
            }

            m_value1 = value1;
            m_values = values;
            // The negate flag selects between the In and NotIn operators.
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
                // Unlike BinaryCondition, this registers the text returned by Value and passes no
                // DataType.
                parameters.Add(new DataProviderParameter(value1, m_value1.Value(parser, parameters, level), level));
            }

            var builder = new StringBuilder();
            var first = true;

            foreach (var value in m_values)
            {
                if (!first)
                {
                    builder.Append(", ");
                }

                // Each placeholder takes the list's current count. With three parameters already
                // present and values {5, 7}, the text becomes "<field> IN (@param3, @param4)".
                var param = string.Format("@param{0}", parameters.Count);
                builder.Append(param);
                parameters.Add(new DataProviderParameter(param, value, level));

                first = false;
            }

            return string.Format("{0} {1} ({2})", value1, m_operator.ToSql(), builder.ToString());
        }

        #endregion Methods
    }
}
