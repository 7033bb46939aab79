// Stands in for the Altova.Schema namespace of the Altova data-binding library. The generated
// classes import it, but call nothing in it; this type only makes the namespace exist.
namespace Altova.Schema
{
    internal static class SchemaNamespace
    {
    }
}
