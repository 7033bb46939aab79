// Stands in for Altova.Types.SchemaInt of the Altova data-binding library.
using System;
using System.Globalization;

namespace Altova.Types
{
    /// <summary>
    /// An xs:int value.
    /// </summary>
    public class SchemaInt : ISchemaType
    {
        public SchemaInt()
        {
        }

        public SchemaInt(int newValue)
        {
            Value = newValue;
        }

        public SchemaInt(string newValue)
        {
            try
            {
                Value = int.Parse(newValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is NullReferenceException)
            {
                throw new StringParseException("'" + newValue + "' is not a valid xs:int.", e);
            }
        }

        public SchemaInt(SchemaInt newValue)
        {
            Value = newValue.Value;
        }

        public int Value { get; set; }

        public int IntValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
