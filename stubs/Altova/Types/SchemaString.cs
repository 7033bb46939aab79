// Stands in for Altova.Types.SchemaString of the Altova data-binding library.
namespace Altova.Types
{
    /// <summary>
    /// An xs:string value; null when made without a value.
    /// </summary>
    public class SchemaString : ISchemaType
    {
        public SchemaString()
        {
        }

        public SchemaString(string newValue)
        {
            Value = newValue;
        }

        public SchemaString(SchemaString newValue)
        {
            Value = newValue == null ? null : newValue.Value;
        }

        public string Value { get => myValue; set => myValue = value; }

        // The generated classes and their callers also read the value through this field.
        public string myValue;

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
