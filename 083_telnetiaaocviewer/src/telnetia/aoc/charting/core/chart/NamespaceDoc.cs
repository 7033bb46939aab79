namespace telnetia.aoc.charting.core.chart
{
	/// <summary>
	/// Namespace of the chart core that the viewer's plot page imports; none of its types is
	/// used by this library, so it holds only this description.
	/// </summary>
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
