/*
 * Exposes a single schema version string constant through an otherwise empty struct.
 */
namespace GALMETRA.V3D.Schemas.vbh
{
	public struct Declarations
	{
		public const string SchemaVersion = "";
	}
}
