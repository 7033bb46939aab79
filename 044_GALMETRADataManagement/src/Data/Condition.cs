/*
 * Base type for SQL WHERE-style conditions, with static factories that build the concrete
 * condition classes. Field-versus-value factories put the field on the left and turn the value
 * into a ParameterValue. Field-versus-field factories resolve both sides with GetConditionValue.
 * The three-argument object forms make both sides parameters. Null, NotNull, In and NotIn wrap the
 * field in a FunctionValue directly. A query parser later calls ToSQL on the tree, which fills a
 * shared parameter list as it goes.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public abstract class Condition
    {
        #region Fields

        /// <summary>
        /// First operand, set by the Binary, Unary, In and InSubQuery constructors.
        /// CompoundCondition never assigns it.
        /// </summary>
        protected ConditionValue m_value1;

        /// <summary>
        /// Operator rendered through OperatorExtensions.ToSql. CompoundCondition never assigns it,
        /// so Op on a compound condition returns the enum's default value.
        /// </summary>
        protected Operator m_operator;

        #endregion Fields

        #region Properties

        public Operator Op
        {
            get { return m_operator; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The literal is typed with the field's base data type, so it is sent as a typed parameter
        /// rather than written into the SQL text.
        /// </summary>
        public static Condition Equal(IQueryField field, object value)
        {
            return new BinaryCondition(GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.Equal);
        }

        /// <summary>
        /// Both sides go through GetConditionValue, so neither becomes a parameter, and the result
        /// compares two column or expression texts.
        /// </summary>
        public static Condition Equal(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.Equal);
        }

        public static Condition Equal(object value1, object value2, DataType type)
        {
            return new BinaryCondition(new ParameterValue(value1, type), new ParameterValue(value2, type), Operator.Equal);
        }

        public static Condition NotEqual(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.NotEqual);
        }

        public static Condition NotEqual(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.NotEqual);
        }

        public static Condition NotEqual(object value1, object value2, DataType type)
        {
            return new BinaryCondition(new ParameterValue(value1, type), new ParameterValue(value2, type),
                Operator.NotEqual);
        }

        /// <summary>
        /// Greater maps to Operator.GreaterThan, which ToSql renders as "&gt;".
        /// </summary>
        public static Condition Greater(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.GreaterThan);
        }

        public static Condition Greater(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.GreaterThan);
        }

        public static Condition Greater(object value1, object value2, DataType type)
        {
            return new BinaryCondition(
                new ParameterValue(value1, type), new ParameterValue(value2, type), Operator.GreaterThan);
        }

        public static Condition GreaterOrEqual(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.GreaterThanOrEqual);
        }

        public static Condition GreaterOrEqual(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.GreaterThanOrEqual);
        }

        public static Condition GreaterOrEqual(object value1, object value2, DataType type)
        {
            return new BinaryCondition(
                new ParameterValue(value1, type), new ParameterValue(value2, type), Operator.GreaterThanOrEqual);
        }

        /// <summary>
        /// Less maps to Operator.LessThan, which ToSql renders as "&lt;".
        /// </summary>
        public static Condition Less(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.LessThan);
        }

        public static Condition Less(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.LessThan);
        }

        public static Condition Less(object value1, object value2, DataType type)
        {
            return new BinaryCondition(
                new ParameterValue(value1, type), new ParameterValue(value2, type), Operator.LessThan);
        }

        public static Condition LessOrEqual(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, field.BaseField.DataType), Operator.LessThanOrEqual);
        }

        public static Condition LessOrEqual(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.LessThanOrEqual);
        }

        public static Condition LessOrEqual(object value1, object value2, DataType type)
        {
            return new BinaryCondition(
                new ParameterValue(value1, type), new ParameterValue(value2, type), Operator.LessThanOrEqual);
        }

        /// <summary>
        ///     Creates a Like condition checking the value of field 1 against field 2
        /// </summary>
        public static Condition Like(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.Like);
        }

        /// <summary>
        ///     Creates a Like condition checking the value of the field against a parameter value
        /// </summary>
        public static Condition Like(IQueryField field, object value)
        {
            // The pattern parameter is always typed as String, whatever the field's own data type,
            // unlike the comparison factories that use field.BaseField.DataType.
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, DataType.String), Operator.Like);
        }

        /// <summary>
        ///     Creates a Not Like condition checking the value of field 1 against field 2
        /// </summary>
        public static Condition NotLike(IQueryField field1, IQueryField field2)
        {
            return new BinaryCondition(GetConditionValue(field1), GetConditionValue(field2), Operator.NotLike);
        }

        /// <summary>
        ///     Creates a Not Like condition checking the value of the field against a parameter value
        /// </summary>
        public static Condition NotLike(IQueryField field, object value)
        {
            return new BinaryCondition(
                GetConditionValue(field), new ParameterValue(value, DataType.String), Operator.NotLike);
        }

        /// <summary>
        /// Passes false as orConditions. A null or empty argument list makes CompoundCondition
        /// throw ArgumentException.
        /// </summary>
        public static Condition And(params Condition[] conditions)
        {
            return new CompoundCondition(false, conditions);
        }

        /// <summary>
        /// Passes true as orConditions, so two or more children get the extra outer parentheses.
        /// </summary>
        public static Condition Or(params Condition[] conditions)
        {
            return new CompoundCondition(true, conditions);
        }

        public static Condition NotNull(IQueryField field)
        {
            // The field is wrapped in FunctionValue directly, skipping GetConditionValue, so its
            // text always comes from the parser's GetFieldCommand. It renders as "<field> IS NOT
            // NULL".
            return new UnaryCondition(new FunctionValue(field), Operator.NotNull);
        }

        public static Condition Null(IQueryField field)
        {
            return new UnaryCondition(new FunctionValue(field), Operator.Null);
        }

        /// <summary>
        /// Each item in values becomes its own parameter when rendered. A null or empty sequence
        /// throws ArgumentException at construction.
        /// </summary>
        public static Condition In(IQueryField field, IEnumerable<object> values)
        {
            return new InCondition(new FunctionValue(field), values, false);
        }

        public static Condition In(IQueryField field, Query subQuery)
        {
            // The sub-query must be a Select or SelectDistinct query with exactly one field,
            // otherwise InSubQueryCondition throws at construction.
            return new InSubQueryCondition(new FunctionValue(field), subQuery, false);
        }

        public static Condition NotIn(IQueryField field, IEnumerable<object> values)
        {
            return new InCondition(new FunctionValue(field), values, true);
        }

        public static Condition NotIn(IQueryField field, Query subQuery)
        {
            return new InSubQueryCondition(new FunctionValue(field), subQuery, true);
        }

        /// <summary>
        /// Implementations append any parameters they need to the list and return SQL text that
        /// refers to them by name. Level is passed down unchanged, except that sub-queries receive
        /// level + 1.
        /// </summary>
        internal abstract string ToSQL(List<DataProviderParameter> parameters, IQueryParser parser, int level);

        /// <summary>
        /// Chooses how a field appears in SQL. The ReparentedField check comes first, so such a
        /// field is rendered from its parent and alias even when it carries a function type.
        /// Otherwise, FunctionType.None gives a plain "[table].[column]" reference, and anything
        /// else is left to the parser.
        /// </summary>
        private static ConditionValue GetConditionValue(IQueryField field)
        {
            if (field is ReparentedField)
            {
                return new ReparentedValue(field);
            }

            if (field.Type == FunctionType.None)
            {
                return new FieldValue(field.BaseField);
            }
            return new FunctionValue(field);
        }

        #endregion Methods
    }
}
