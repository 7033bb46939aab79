/*
 * Draws a histogram as one bar per visible series, placed in the category slots laid out by
 * GroupedPlot. Each bar's height is the first coordinate of that series' first point. Appearance
 * lives in HistogramSettings, which round-trips through the CustomSettings JSON string.
 * InitializeAxes sets up range grouping with 10 categories over a single parameter. When counts
 * are not shown, AutoSizeAxes rewrites the bar values in place as percentages of their total
 * before sizing the axes. It then clamps the y range to suit counts or percentages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Infrastructure.Interface;

using Color = System.Drawing.Color;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Common.WinForms;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class Histogram : GroupedPlot
	{
		/// <summary>
		/// The settings control receives this same instance, so edits made there show up in the bar
		/// properties below. DeserializeCustomSettings replaces the instance outright.
		/// </summary>
		private HistogramSettings m_customSettings = new HistogramSettings();

		public override CustomSettingsControl GetCustomControl()
		{
			return new HistogramSettingsControl(m_customSettings);
		}

	    public int BarWidth => m_customSettings.BarWidth;

	    public Color BarColor => m_customSettings.BarColor;

	    public Color OutlineColor => m_customSettings.OutlineColor;
	    public float OutlineThickness => m_customSettings.OutlineThickness;

	    public bool ShowOutline => m_customSettings.ShowOutline;
	    public bool ShowCount => m_customSettings.ShowCount;

	    public override bool SupportsLegend => false;

		public override PlotType PlotType => PlotType.Histogram;

		protected override string GenerateTitle()
		{
			return GetDataSourceName() + " " + Resources.PlotNameHistogram;
		}
        
	    public override bool GroupedSeries => true;

		protected override List<string> ParameterlessAxes => new List<string> { Resources.YAxis};

		public override Dictionary<string, AxisType> SupportedLineAxes => new Dictionary<string, AxisType>
		{
			{Resources.YAxis, YAxis.DataType}
		};

		protected override void InitializeAxes()
		{
			// With the chemistry feature, the single parameter is preset to the field pH parameter
			// on a discontinuous x axis. Otherwise the parameter list starts empty.
			if (Licensing.Instance.ChemistryFeatureAvailable())
			{
				DataSettings.Parameters[0].Axis = Resources.XAxis;
                DataSettings.Parameters[0].Parameter = KnownParameters.pH_Field.Name;
			    DataSettings.Parameters[0].Parameters = new List<IParameter>() {KnownParameters.pH_Field};
                Title = Name + " - " + KnownParameters.pH_Field.Name;
                Settings.Axes.Add(new PlotAxis(Resources.XAxis, KnownParameters.pH_Field.Name) { Style = AxisStyle.Discontinuous });
			    XAxis.Unit = KnownParameters.pH_Field.Unit;
			}
			else
			{
				AddPlotParameter(0, new List<IParameter>(), Resources.XAxis);
				Title = Name ?? "";
				Settings.Axes.Add(new PlotAxis(Resources.XAxis, Resources.XAxis));
			    XAxis.Unit = null;
			}
			// The y axis unit is locked and cleared, because its values are either counts or
			// percentages.
			Settings.Axes.Add(new PlotAxis(Resources.YAxis, Resources.Percentage) { LockUnit =  true});
            YAxis.Unit = null;
			
			// The 10 categories given here are also what GroupedPlot.AutoSizeAxes passes to the x
			// axis.
			DataSettings.GroupingSettings = new GroupingSettings()
			{
				GroupingParameter = 0,
				Categories = 10,
				GroupType = SeriesGrouping.Range,
				SingleParameter = true,
				ValuesAggregated = true
			};
		}
        
		protected override void DeserializeCustomSettings()
		{
			// A blank string falls back to default settings instead of being handed to the JSON
			// parser.
			if (string.IsNullOrWhiteSpace(CustomSettings))
			{
				m_customSettings = new HistogramSettings();
			}
			else
			{
				m_customSettings = JsonConvert.DeserializeObject<HistogramSettings>(CustomSettings);
			}
		}

		public override void AutoSizeAxes()
		{
			// Converts bar values to percentages of the sum of all non-empty series, hidden ones
			// included. For example, values 3 and 1 give a total of 4 and become 75 and 25.
			// Because the new values sum to 100, running this again leaves them unchanged apart
			// from rounding.
			if (!ShowCount)
			{
				var total = 0f;
				foreach (var series in Series)
				{
					if (series.Points.Count > 0)
					{
						total += series.Points[0][0];
					}
				}
				// A zero total leaves the values as they are, which avoids dividing by zero.
				if (total > 0f)
				{
					foreach (var series in Series)
					{
						if (series.Points.Count > 0)
						{
							series.Points[0][0] = series.Points[0][0] / total * 100;
						}
					}
				}
			}
			base.AutoSizeAxes();
			// Clamping applies only to an automatically sized y axis. A manual range is left
			// alone.
			if (YAxis.Auto)
			{
				if (m_customSettings.ShowCount)
				{
					if (YAxis.Logarithmic)
					{
						// A logarithmic count axis needs a positive floor, so it starts at 1 and
						// spans at least one decade.
						YAxis.Min = 1f;
						if (YAxis.Max <= 1) YAxis.Max = 10;
					}
					else
					{
						YAxis.Min = 0f;
						if (YAxis.Max <= 0f) YAxis.Max = 1f;
					}
				}
				else
				{
					// Percent axes are capped at 100. Tick intervals too large for that range are
					// reduced so that ticks still appear.
					YAxis.Min = YAxis.Logarithmic ? 0.1f : 0f;
					if (YAxis.Max <= YAxis.Min) YAxis.Max = 100;
					if (YAxis.Max > 100) YAxis.Max = 100;
					if (YAxis.MajorTickMarks.Interval > 100) YAxis.MajorTickMarks.Interval = 50;
					if (YAxis.MinorTickMarks.Interval >= 100)
						YAxis.MinorTickMarks.Interval = 10;
				}
			}
		}
		
		protected override void DrawPoint(Graphics g, float x, float y, int sampleId, RectangleF plotBorder, PlotSeries series, bool nonDetect, int? alternateSize)
		{
			// Fills a fixed 10 px wide column from the point down to the plot's bottom edge, in
			// the series colour, with a black outline.
			var brush = new SolidBrush(series.Color);
			g.FillRectangle(brush, x - 5, y, 10, plotBorder.Bottom - y);
			g.DrawRectangle(Pens.Black, x - 5, y, 10, plotBorder.Bottom - y);
		}

		/// <summary>
		/// Empty, and GetLegendSize reports zero, so no legend is drawn and no room is reserved for
		/// one.
		/// </summary>
		public override void DrawLegend(Graphics g, RectangleF boundary)
		{
		}

		protected override Size GetLegendSize(Graphics g)
		{
			return new Size(0, 0);
		}
		
		protected override void DrawSeries(Graphics g, RectangleF plotBorder)
		{
			var counter = 1;
			var seriesCollection = new List<PlotSeries>();
			foreach (var item in Series)
			{
				if (!item.Hidden)
				{
					seriesCollection.Add(item);
				}
			}
			if (seriesCollection.Count == 0) return;
			// Bar width is the slot width scaled by BarWidth percent. For example, 600 px with two
			// visible series gives 200 px slots, and BarWidth 25 gives 50 px bars centred in the
			// slot.
			var width = plotBorder.Width / (seriesCollection.Count+1) * Convert.ToSingle(BarWidth)/100;
			var offset = width / 2f;
			var brush = new SolidBrush(BarColor);
		    var pen = new Pen(OutlineColor, OutlineThickness);
			var xInterval = Convert.ToSingle(plotBorder.Width) / (seriesCollection.Count + 1);
			// Axes[0] is the x axis, because InitializeAxes adds it first.
			var axis = Settings.Axes[0];
		    var gridLines = new Pen(axis.MajorGridLines.Color, axis.MajorGridLines.Thickness)
		    {
		        DashStyle = axis.MajorGridLines.Style
		    };
		    foreach (var series in seriesCollection)
			{
				// Bar centres use the same Left + interval·k positions as the tick marks in
				// GroupedPlot.DrawXAxis, so every bar sits on its titled tick.
				var x = plotBorder.Left + xInterval * counter;
				counter++;
				if (axis.MajorGridLines.Show)
				{
					g.DrawLine(gridLines, x, plotBorder.Top, x, plotBorder.Bottom);
				}
				if (series.Points.Count != 0)
				{
					// Empty series keep their slot and grid line but get no bar.
					var value = YToScreen(series.Points[0][0], plotBorder, YAxis);
					var rect = new RectangleF(x - offset, value, width, plotBorder.Bottom - value);
					g.FillRectangle(brush, rect);
				    if (ShowOutline)
				    {
				        g.DrawRectangle(pen, rect);
				    }
				}
			}
		}

		public override int MaximumNumberOfParameters => 1;

		public override int MinimumNumberOfParameters => 1;
		
		protected override void DrawYAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to, RectangleF labelRegion)
		{
			// The tick format and title are set before the base drawing uses them. Switching from
			// counts back to percentages turns the integer format "0" into "0.0".
			if (axis.AxisTitle.Auto)
			{
				if (m_customSettings.ShowCount)
				{
					axis.TickLabels.Format = "0";
					axis.AxisTitle.Text = Resources.Count;
				}
				else
				{
					if (axis.TickLabels.Format.Equals("0"))
					{
						axis.TickLabels.Format = "0.0";
					}
					axis.AxisTitle.Text = Resources.Percentage;
				}
			}
			base.DrawYAxis(g, axis, area, from, to, labelRegion);
		}
		
		/// <summary>
		/// Left empty because DrawSeries draws one vertical grid line per bar instead.
		/// </summary>
		protected override void DrawVerticalGridLines(Graphics g, PlotAxis axis, RectangleF area)
		{
		}
	}

	/// <summary>
	/// Saved with JSON.NET. Colours are skipped directly and stored through their ARGB integer
	/// counterparts.
	/// </summary>
	public class HistogramSettings : CustomPlotSettings
	{
		/// <summary>
		/// Bar width as a percentage of each category slot.
		/// </summary>
		public int BarWidth { get; set; } = 25;
		public float OutlineThickness { get; set; } = 1;

		[JsonIgnore] public Color BarColor { get; set; } = Color.DodgerBlue;

		[JsonIgnore] public Color OutlineColor { get; set; } = Color.Gray;

		public bool ShowOutline { get; set; }

		/// <summary>
		/// Lets JSON store the bar colour as an ARGB integer and rebuild it on load.
		/// </summary>
		public int BarColorStore
		{
			get => BarColor.ToArgb();

			set => BarColor = Color.FromArgb(value);
		}

		public int OutlineColorStore
		{
			get => OutlineColor.ToArgb();

			set => OutlineColor = Color.FromArgb(value);
		}

		public bool ShowCount { get; set; } = false;

		public override string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
