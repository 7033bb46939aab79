// Stands in for Altova.Types.SchemaBase64Binary of the Altova data-binding library.
using System;

namespace Altova.Types
{
    /// <summary>
    /// An xs:base64Binary value: bytes, read from and written as base64 text.
    /// </summary>
    public class SchemaBase64Binary : ISchemaType
    {
        public SchemaBase64Binary()
        {
        }

        public SchemaBase64Binary(byte[] newValue)
        {
            Value = newValue;
        }

        public SchemaBase64Binary(string newValue)
        {
            try
            {
                Value = Convert.FromBase64String(newValue);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException)
            {
                throw new StringParseException("The text is not valid xs:base64Binary.", e);
            }
        }

        public SchemaBase64Binary(SchemaBase64Binary newValue)
        {
            Value = newValue.Value;
        }

        public byte[] Value { get; set; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Convert.ToBase64String(Value);
        }
    }
}
