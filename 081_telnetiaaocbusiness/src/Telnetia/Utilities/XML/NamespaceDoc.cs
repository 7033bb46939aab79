namespace Telnetia.Utilities.XML
{
	/// <summary>
	/// Namespace of the chart designer's shared libraries that its files import; none of its
	/// types is used by this library, so it holds only this description.
	/// </summary>
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
