namespace telnetia.aoc.viewer.forms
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
