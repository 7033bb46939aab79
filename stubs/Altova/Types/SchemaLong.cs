// Stands in for Altova.Types.SchemaLong of the Altova data-binding library.
using System;
using System.Globalization;

namespace Altova.Types
{
    /// <summary>
    /// An xs:long value.
    /// </summary>
    public class SchemaLong : ISchemaType
    {
        public SchemaLong()
        {
        }

        public SchemaLong(long newValue)
        {
            Value = newValue;
        }

        public SchemaLong(string newValue)
        {
            try
            {
                Value = long.Parse(newValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is NullReferenceException)
            {
                throw new StringParseException("'" + newValue + "' is not a valid xs:long.", e);
            }
        }

        public SchemaLong(SchemaLong newValue)
        {
            Value = newValue.Value;
        }

        public long Value { get; set; }

        public long LongValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
