/*
 * Builds and reshapes the IQueryField objects used as query columns and expressions. As copies a
 * field into a private wrapper under a new, forced alias. ReparentedField shows an existing field
 * under another parent, and turns forced-alias fields into plain fields named by their alias.
 * Function builds aggregate and arithmetic expressions through static factories, whose default
 * aliases are built from the operands' aliases. AliasedField copies its values when it is built,
 * while ReparentedField reads BaseField, Value and Condition from its source each time.
 */
using System.Linq;

namespace GALMETRA.DataManagement.Data
{
    public static class QueryFieldExtensions
    {
        /// <summary>
        /// Works for any IQueryField and keeps its base field, parent, type, value, support fields
        /// and condition. Only the alias changes, and ForceAlias becomes true.
        /// </summary>
        public static IQueryField As(this IQueryField field, string alias)
        {
            return new AliasedField(field.BaseField, field.Parent, field.Type, field.Value, alias, field.SupportFields, field.Condition);
        }

        private class AliasedField : IQueryField
        {
            public Field BaseField { get; private set; }
            public IQueryField[] SupportFields { get; private set; }
            public FunctionType Type { get; private set; }
            public string Alias { get; private set; }
            public bool ForceAlias { get; private set; }
            public object Value { get; private set; }
            public Condition Condition { get; private set; }
            public string Parent { get; private set; }

            public AliasedField(Field field, string parent, FunctionType type, object value, string alias, IQueryField[] supportFields, Condition condition)
            {
                this.BaseField = field;
                this.Type = type;
                this.Alias = alias;
                this.ForceAlias = true;
                this.Value = value;
                this.SupportFields = supportFields;
                this.Condition = condition;
                this.Parent = parent;
            }
        }
    }

    public class ReparentedField : IQueryField
    {
        /// <summary>
        /// Either the field being reparented or, when that field forced its alias, a new Field
        /// built from that alias.
        /// </summary>
        IQueryField m_source;

        public Field BaseField
        {
            get { return m_source.BaseField; }
        }

        public IQueryField[] SupportFields
        {
            get
            {
                // Constant, Literal and None return the source's array as it is. Every other kind
                // gets each support field wrapped again with this object's current Parent, so a
                // nested expression moves to the new parent as a whole.
                if (this.Type == FunctionType.Constant ||
                    this.Type == FunctionType.Literal ||
                    this.Type == FunctionType.None)
                    return m_source.SupportFields;

                IQueryField[] supportFields = new IQueryField[m_source.SupportFields.Length];
                for (int x = 0; x < m_source.SupportFields.Length; x++)
                    supportFields[x] = new ReparentedField(m_source.SupportFields[x], this.Parent);
                return supportFields;
            }
        }

        /// <summary>
        /// The constructor never sets Type, so it keeps the enum's default value until a caller
        /// assigns it.
        /// </summary>
        public FunctionType Type { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// Always false, unlike the other field kinds here, which force their aliases.
        /// </summary>
        public bool ForceAlias { get { return false; } }
        public object Value { get { return m_source.Value; } }
        public Condition Condition { get { return m_source.Condition; } }

        public ReparentedField(IQueryField f, string parentName)
        {
            // When the source forces its alias, the wrapper points at a Field given that alias as
            // both constructor arguments instead of at the source's expression.
            if (f.ForceAlias)
                m_source = new Field(f.Alias, f.Alias);
            else
                m_source = f;

            this.Alias = m_source.Alias;
            this.Parent = parentName;
        }
        public string Parent { get; set; }
    }

    public class Function : IQueryField
    {
        public Field BaseField { get; private set; }
        public IQueryField[] SupportFields { get; private set; }
        public FunctionType Type { get; private set; }
        public string Alias { get; private set; }
        public bool ForceAlias { get; private set; }
        public object Value { get; private set; }
        public Condition Condition { get; private set; }
        public string Parent { get; set; }

        /// <summary>
        /// Parent is copied from the single base field.
        /// </summary>
        internal Function(Field field, FunctionType type, string alias)
        {
            BaseField = field;
            Type = type;
            Alias = alias;
            ForceAlias = true;
            this.Parent = field.Parent;
        }
        internal Function(IQueryField[] fields, FunctionType type, string alias)
        {
            // Only a single plain Field operand sets BaseField and Parent. With several operands,
            // or one nested expression, both stay null.
            if (fields.Length == 1 && fields[0] is Field)
            {
                this.BaseField = fields[0] as Field;
                this.Parent = this.BaseField.Parent;
            }

            this.SupportFields = fields;
            this.Type = type;
            this.Alias = alias;
            this.ForceAlias = true;
        }
        /// <summary>
        /// Used by If: it keeps the condition and never sets Parent.
        /// </summary>
        internal Function(IQueryField[] fields, FunctionType type, string alias, Condition condition)
        {
            this.BaseField = null;
            this.SupportFields = fields;
            this.Type = type;
            this.Alias = alias;
            this.ForceAlias = true;
            this.Condition = condition;
        }
        public static Function Max(IQueryField field)
        {
            // The alias wraps the operand's alias, so a field aliased Price gives MAX(Price).
            return new Function(new IQueryField[] { field }, FunctionType.Max, "MAX(" + field.Alias + ")");
        }
        public static Function Min(IQueryField field)
        {
            return new Function(new IQueryField[] { field }, FunctionType.Min, "MIN(" + field.Alias + ")");
        }
        public static Function Avg(IQueryField field)
        {
            return new Function(new IQueryField[] { field }, FunctionType.Avg, "AVG(" + field.Alias + ")");
        }
        public static Function Count(IQueryField field)
        {
            return new Function(new IQueryField[] { field }, FunctionType.Count, "COUNT(" + field.Alias + ")");
        }
        public static Function Sum(IQueryField field)
        {
            return new Function(new IQueryField[] { field }, FunctionType.Sum, "SUM(" + field.Alias + ")");
        }
        public static Function Add(params IQueryField[] fields)
        {
            // Joins every operand's alias, so Add(a, b, c) with aliases A, B and C gives "A + B +
            // C". With no operands the alias is empty.
            string alias = string.Join(" + ", fields.Select(f => f.Alias));
            return new Function(fields, FunctionType.Add, alias);
        }
        public static Function Subtract(params IQueryField[] fields)
        {
            string alias = string.Join(" - ", fields.Select(f => f.Alias));
            return new Function(fields, FunctionType.Subtract, alias);
        }
        public static Function Multiply(params IQueryField[] fields)
        {
            string alias = string.Join(" * ", fields.Select(f => f.Alias));
            return new Function(fields, FunctionType.Multiply, alias);
        }
        /// <summary>
        /// Takes exactly two operands, the dividend first and then the divisor.
        /// </summary>
        public static Function Divide(IQueryField field1, IQueryField field2)
        {
            string alias = field1.Alias + " / " + field2.Alias;
            return new Function(new IQueryField[] { field1, field2 }, FunctionType.Divide, alias);
        }
        public static Function If(Condition condition, IQueryField field1, IQueryField field2)
        {
            string alias = field1.Alias + " / " + field2.Alias;
            return new Function(new IQueryField[] { field1, field2 }, FunctionType.If, alias, condition);
        }
    }
}
