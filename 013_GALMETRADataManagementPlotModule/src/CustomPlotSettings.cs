/*
 * Base for plot-specific settings that each subclass turns into a string.
 */
namespace GALMETRA.DataManagement.PlotModule
{
	public abstract class CustomPlotSettings
	{
		public abstract string Serialize();
	}
}
