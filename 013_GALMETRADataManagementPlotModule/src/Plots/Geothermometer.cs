/*
 * A Scatter plot that reports PlotType.Geothermometer and uses DefaultParameterControl; everything
 * else is inherited from Scatter.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
	using System.Drawing.Drawing2D;

	using Chemistry;
	using Chemistry.Data;


	using Views.PlotSettings;

	public class Geothermometer : Scatter
	{
		public override PlotType PlotType
		{
			get
			{
				return PlotType.Geothermometer;
			}
		}

		public override ParameterControl GetParameterControl()
		{
			return new DefaultParameterControl();
		}
	}
}
