namespace telnetia.aoc.Shared
{
	/// <summary>
	/// Plot types. A plot template stores its type as a number (AoPlotType); PlotTypeDefault
	/// stands for "no plot selected" and PlotEditor asks for the templates of the plot editor.
	/// </summary>
	public enum enPlotTypes
	{
		PlotTypeDefault = 0,
		PLOT = 1,
		Line = 2,
		TIME = 3,
		PlotEditor = 4,
	}
}
