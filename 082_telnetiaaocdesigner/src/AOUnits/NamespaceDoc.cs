namespace AOUnits
{
	/// <summary>
	/// Namespace of the units library that the designer's adapters import; none of its types is
	/// used (units come from Telnetia.Aoc.Units), so it holds only this description.
	/// </summary>
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
