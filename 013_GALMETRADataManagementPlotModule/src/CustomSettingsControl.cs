using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule
{
	/// <summary>
	/// Base of the page a plot type adds to the plot settings for its own settings
	/// (Plot.GetCustomControl): it loads them into its controls and copies them back.
	/// </summary>
	public class CustomSettingsControl : UserControl
	{
		/// <summary>
		/// The plot-specific settings the control edits.
		/// </summary>
		protected virtual CustomPlotSettings Settings
		{
			get { return null; }
		}

		/// <summary>
		/// Copies the controls' values into Settings.
		/// </summary>
		protected virtual void ApplySettings()
		{
		}

		/// <summary>
		/// Shows Settings in the controls; data is the plot's data settings.
		/// </summary>
		public virtual void LoadSettings(IPlotDataSettings data)
		{
		}

		/// <summary>
		/// Brings the controls in line with the plot's data settings (its parameters).
		/// </summary>
		public virtual void UpdateUI(IPlotDataSettings data)
		{
		}

		/// <summary>
		/// Applies the controls' values and returns the settings they were copied into.
		/// </summary>
		public CustomPlotSettings GetSettings()
		{
			ApplySettings();
			return Settings;
		}
	}
}
