/*
 * Defines the operand kinds a condition can compare. Each one renders its own SQL text through
 * Value and says, through Parameter, whether it stands for a literal. A condition first calls
 * Value; if Parameter is true it discards that text, puts a "@paramN" placeholder in its place and
 * registers SourceValue and DataType in the parameter list. Fields, reparented fields and function
 * expressions are written straight into the SQL, and only ParameterValue is bound.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public abstract class ConditionValue
    {
        /// <summary>
        /// Returns the SQL text for this operand. The parser and list are passed so that
        /// parser-rendered expressions can add parameters of their own.
        /// </summary>
        public abstract string Value(IQueryParser parser, List<DataProviderParameter> parameters, int level);

        public abstract object SourceValue { get; }

        public abstract DataType DataType { get; }

        /// <summary>
        /// When true, the caller must bind SourceValue as a parameter instead of writing the Value
        /// text into the SQL.
        /// </summary>
        public abstract bool Parameter { get; }
    }

    public class FieldValue : ConditionValue
    {
        #region Fields

        private Field m_field;

        #endregion Fields

        #region Constructors and Destructors

        public FieldValue(Field field)
        {
            m_field = field;
        }

        #endregion Constructors and Destructors

        #region Properties

        public override object SourceValue
        {
            get { return m_field; }
        }

        public override DataType DataType
        {
            get { return m_field.DataType; }
        }

        public override bool Parameter
        {
            get { return false; }
        }

        #endregion Properties

        #region Methods

        public override string Value(IQueryParser parser, List<DataProviderParameter> parameters, int level)
        {
            // Writes the table and column names in square brackets. For example, table "Orders"
            // and field "Id" give "[Orders].[Id]".
            return string.Format("[{0}].[{1}]", m_field.Table.Name, m_field.Name);
        }

        #endregion Methods
    }

    public class ReparentedValue : ConditionValue
    {
        #region Fields

        private IQueryField m_field;

        #endregion Fields

        #region Constructors and Destructors

        public ReparentedValue(IQueryField field)
        {
            m_field = field;
        }

        #endregion Constructors and Destructors

        #region Properties

        public override object SourceValue
        {
            get { return m_field; }
        }

        public override DataType DataType
        {
            get { return m_field.BaseField.DataType; }
        }

        public override bool Parameter
        {
            get { return false; }
        }

        #endregion Properties

        #region Methods

        public override string Value(IQueryParser parser, List<DataProviderParameter> parameters, int level)
        {
            // Uses the query field's Parent and Alias instead of the base table and column names,
            // both placed in square brackets through string.Format.
            return string.Format("[{0}].[{1}]", m_field.Parent, m_field.Alias);
        }

        #endregion Methods
    }

    public class FunctionValue : ConditionValue
    {
        #region Fields

        private IQueryField m_field;

        #endregion Fields

        #region Constructors and Destructors

        public FunctionValue(IQueryField field)
        {
            m_field = field;
        }

        #endregion Constructors and Destructors

        #region Properties

        public override object SourceValue
        {
            get { return m_field; }
        }

        public override DataType DataType
        {
            get { return DataType.Byte; }
        }

        public override bool Parameter
        {
            get { return false; }
        }

        #endregion Properties

        #region Methods

        public override string Value(IQueryParser parser, List<DataProviderParameter> parameters, int level)
        {
            // Leaves the whole rendering to the parser and passes it the shared parameter list and
            // level.
            return parser.GetFieldCommand(m_field, parameters, level, true);
        }

        #endregion Methods
    }

    public class ParameterValue : ConditionValue
    {
        #region Fields

        private object m_value;

        private DataType m_type;

        #endregion Fields

        #region Constructors and Destructors

        public ParameterValue(object value, DataType type)
        {
            m_value = value;
            m_type = type;
        }

        #endregion Constructors and Destructors

        #region Properties

        public override object SourceValue
        {
            get { return m_value; }
        }

        public override DataType DataType
        {
            get { return m_type; }
        }

        public override bool Parameter
        {
            // Always true, so every condition that holds a ParameterValue replaces its text with a
            // placeholder.
            get { return true; }
        }

        #endregion Properties

        #region Methods

        public override string Value(IQueryParser parser, List<DataProviderParameter> parameters, int level)
        {
            // Calls ToString on the stored value, so a null value throws NullReferenceException
            // here. BinaryCondition calls Value before it checks Parameter, so this also applies
            // to binary conditions.
            return m_value.ToString();
        }

        #endregion Methods
    }
}
