// Stands in for Altova.Types.SchemaDecimal of the Altova data-binding library.
using System;
using System.Globalization;

namespace Altova.Types
{
    /// <summary>
    /// An xs:decimal value.
    /// </summary>
    public class SchemaDecimal : ISchemaType
    {
        public SchemaDecimal()
        {
        }

        public SchemaDecimal(decimal newValue)
        {
            Value = newValue;
        }

        public SchemaDecimal(int newValue)
        {
            Value = newValue;
        }

        public SchemaDecimal(long newValue)
        {
            Value = newValue;
        }

        public SchemaDecimal(double newValue)
        {
            Value = (decimal)newValue;
        }

        public SchemaDecimal(string newValue)
        {
            try
            {
                Value = decimal.Parse(newValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is NullReferenceException)
            {
                throw new StringParseException("'" + newValue + "' is not a valid xs:decimal.", e);
            }
        }

        public SchemaDecimal(SchemaDecimal newValue)
        {
            Value = newValue.Value;
        }

        public decimal Value { get; set; }

        /// <summary>
        /// The value without its fraction (truncated toward zero).
        /// </summary>
        public int IntValue()
        {
            return (int)Value;
        }

        public double DoubleValue()
        {
            return (double)Value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
