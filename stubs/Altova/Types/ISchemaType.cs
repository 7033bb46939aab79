// Stands in for Altova.Types.ISchemaType of the Altova data-binding library.
namespace Altova.Types
{
    /// <summary>
    /// A value of an XML Schema simple type; ToString gives its text as written to XML.
    /// </summary>
    public interface ISchemaType
    {
    }
}
