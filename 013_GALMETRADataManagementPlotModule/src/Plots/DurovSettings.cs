/*
 * Holds the Durov plot's custom options (whether the right and bottom plots are shown, and their
 * size percentages) and serializes them to JSON.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
	using System.Drawing.Imaging;

	using Chemistry;
	using Chemistry.Data;


	using Core.Services;
	using Core.Units;
	using Core.WinForms;

	using Infragistics.Win.UltraWinGrid;

	using Newtonsoft.Json;

	using Views.PlotSettings;

	public class DurovSettings : CustomPlotSettings
	{
		public bool ShowRightPlot { get; set; } = true;
		public float RightWidthPercent { get; set; } = 100;

		public bool ShowBottomPlot { get; set; } = true;
		public float BottomHeightPercent { get; set; } = 50;

		/// <summary>
		/// Serializes the whole object with Newtonsoft's default settings.
		/// </summary>
		public override string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
