/*
 * Defines two query-field kinds that carry a value instead of reading a column. Literal holds
 * expression text under a forced alias, "Expression" by default, and has no base field or support
 * fields. Constant holds a value under the forced alias "Constant" by default. Its typed
 * constructors attach a bare Field only to carry the DataType, and one of them also sets Level.
 */
namespace GALMETRA.DataManagement.Data
{
    public class Literal : IQueryField
    {
        public Field BaseField { get { return null; } }
        public IQueryField[] SupportFields { get { return null; } }
        public FunctionType Type { get { return FunctionType.Literal; } }
        public string Alias { get; set;  }
        public bool ForceAlias { get; private set; }
        public object Value { get; private set; }
        public Condition Condition { get; private set; }
        public string Parent { get; set; }
        public Literal(string expression) : this(expression, "Expression")  { }
        public Literal(string expression, string alias) 
        {
            ForceAlias = true;
            Alias = alias;
            Value = expression;
        }
    }

    public class Constant : IQueryField
    {
        public Field BaseField { get; private set; }
        public IQueryField[] SupportFields { get; private set; }
        /// <summary>
        /// Stays -1 unless the three-argument typed constructor supplies an order.
        /// </summary>
        public int Level { get; private set; } = -1;
        public FunctionType Type { get; private set; }
        public string Alias { get; private set; }
        public bool ForceAlias { get; private set; }
        public object Value { get; private set; }
        public Condition Condition { get; private set; }
        public string Parent { get; set; }
        public Constant(object value) : this(value, "Constant") { }
        /// <summary>
        /// Chains to the alias constructor first, so the null BaseField set there is then replaced
        /// by a Field that carries only the data type.
        /// </summary>
        public Constant(object value, DataType dataType) : this(value, "Constant") 
        {
            this.BaseField = new Field() { DataType = dataType };
        }

        public Constant(object value, DataType dataType, int order) : this(value, "Constant")
        {
            this.BaseField = new Field() { DataType = dataType };
            this.Level = order;
        }
        public Constant(object value, string alias)
        {
            this.Value = value;
            this.BaseField = null;
            this.Type = FunctionType.Constant;
            this.Alias = alias;
            this.ForceAlias = true;
        }
    }
}
