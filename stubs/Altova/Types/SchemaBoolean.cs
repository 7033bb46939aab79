// Stands in for Altova.Types.SchemaBoolean of the Altova data-binding library.
namespace Altova.Types
{
    /// <summary>
    /// An xs:boolean value: read from "true", "false", "1" or "0", written as "true" or "false".
    /// </summary>
    public class SchemaBoolean : ISchemaType
    {
        public SchemaBoolean()
        {
        }

        public SchemaBoolean(bool newValue)
        {
            Value = newValue;
        }

        public SchemaBoolean(string newValue)
        {
            switch (newValue == null ? null : newValue.Trim())
            {
                case "true":
                case "1":
                    Value = true;
                    break;
                case "false":
                case "0":
                    Value = false;
                    break;
                default:
                    throw new StringParseException("'" + newValue + "' is not a valid xs:boolean.");
            }
        }

        public SchemaBoolean(SchemaBoolean newValue)
        {
            Value = newValue.Value;
        }

        public bool Value { get; set; }

        public bool BoolValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value ? "true" : "false";
        }
    }
}
