namespace telnetia.aoc.viewer.payload
{
	/// <summary>
	/// Namespace of the viewer that the designer's adapters import; none of its types is used,
	/// so it holds only this description.
	/// </summary>
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
