/*
 * Draws one stacked bar per series, where series are the distinct values of parameter 0 and each
 * bar segment is the mean of one dimension over that series' points. AutoSizeAxes sizes the Y axis
 * from the same per-series sums of means that DrawSeries stacks. The legend pairs bar color i with
 * parameter i+1. Bar width, outline and colors live in a StackedBarSettings object, which
 * DeserializeCustomSettings rebuilds from the CustomSettings JSON. DrawSeries writes that object
 * back to the JSON when it has to add colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.Common;
using Newtonsoft.Json;
using System.Windows.Forms;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class StackedBars : GroupedPlot
	{
		/// <summary>
		/// Replaced wholesale by DeserializeCustomSettings and handed to the settings control.
		/// </summary>
		private StackedBarSettings m_customSettings = new StackedBarSettings();
		public override PlotType PlotType { get { return PlotType.StackedBar; } }

		public override bool GroupedSeries { get { return true; } }

		/// <summary>
		/// Percentage of each series' horizontal slot that the bar fills.
		/// </summary>
		public int BarWidth
		{
			get { return m_customSettings.BarWidth; }
		}

		public override int MinimumNumberOfParameters { get { return 2; } }

		public override int MaximumNumberOfParameters { get { return 0; } }

		private int LegendRows
		{
			// Rows needed to spread all parameters but parameter 0 over LegendColumns columns; 5
			// parameters and 3 columns give ceil(4/3) = 2 rows.
			get { return Convert.ToInt32(Math.Ceiling(Convert.ToDouble(this.DataSettings.Parameters.Count - 1) / Convert.ToDouble(this.Settings.LegendColumns))); }
		}

		protected override void InitializeAxes()
		{
			Title = Name ?? "";

			// With the chemistry feature, bars default to station names stacked with Ca, Mg and Na
			// in Ca's unit; otherwise both axes start with empty parameter lists.
			if (Licensing.Instance.ChemistryFeatureAvailable())
			{
				this.AddPlotParameter(0, new List<IParameter> { KnownParameters.StationName }, Properties.Resources.XAxis);
				this.AddPlotParameter(1, new List<IParameter> { KnownParameters.Ca }, Properties.Resources.YAxis);
				this.AddPlotParameter(2, new List<IParameter> { KnownParameters.Mg }, Properties.Resources.YAxis);
				this.AddPlotParameter(3, new List<IParameter> { KnownParameters.Na }, Properties.Resources.YAxis);
				Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, KnownParameters.StationName.Name) { DataType = AxisType.String });
				Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.Concentration) { });
				this.XAxis.Unit = null;
				this.YAxis.Unit = GALMETRA.DataManagement.Chemistry.Data.KnownParameters.Ca.Unit;
			}
			else
			{
				this.AddPlotParameter(0, new List<IParameter> { }, Properties.Resources.XAxis);
				this.AddPlotParameter(1, new List<IParameter> { }, Properties.Resources.YAxis);
				Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.XAxis) { });
				Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.YAxis) { });
			}
			YAxis.AxisTitle.Auto = false;
			YAxis.Style = AxisStyle.Aggregate;
			this.DataSettings.GroupingSettings = new GroupingSettings() { GroupingParameter = 0, GroupType = SeriesGrouping.Distinct, SingleParameter = false, ValuesAggregated = false };
			var r = new Random();
			// Three colors are stored up front, one per default stacked parameter; DrawSeries adds
			// more when a series has more dimensions.
			while (m_customSettings.BarColorsStore.Count < 3)
			{
				m_customSettings.BarColorsStore.Add(r.NextColor().ToArgb());
			}
		}

		public override CustomSettingsControl GetCustomControl()
		{
			return new StackedBarsSettingsControl(m_customSettings);
		}

		public override Dictionary<string, AxisType> SupportedLineAxes
		{
			get
			{
				return new Dictionary<string, AxisType> { { Properties.Resources.YAxis, YAxis.DataType } };
			}
		}
		protected override void DeserializeCustomSettings()
		{
			// A blank string restores the defaults instead of going through the JSON parser.
			if (string.IsNullOrWhiteSpace(CustomSettings))
			{
				m_customSettings = new StackedBarSettings();
				return;
			}
			m_customSettings = JsonConvert.DeserializeObject<StackedBarSettings>(CustomSettings);
		}
		public override void AutoSizeAxes()
		{
			float max = float.NegativeInfinity;
			float min = float.PositiveInfinity;
			foreach (var series in Series)
			{
				// ser_val is the bar's total height in data units: the sum, over dimensions, of
				// each dimension's mean over its non-NaN values; an all-NaN dimension adds
				// nothing.
				float ser_val = 0f;
				for (int i = 0; i < series.Dimensions; i++)
				{
					float it_val = 0f;
					float counter = 0f;
					foreach (var point in series.Points)
					{
						if (!float.IsNaN(point[i]))
						{
							it_val += point[i];
							counter++;
						}
					}
					if (counter > 0)
					{
						ser_val += it_val / counter;
					}
				}
				max = Math.Max(max, ser_val);
				min = Math.Min(min, ser_val);
			}
			// Only the Y axis is resized here, and min is the shortest bar total rather than zero.
			YAxis.AutoSize(min, max, this);
		}
		protected override void DrawSeries(Graphics g, RectangleF plotBorder)
		{
			if (base.Series.Count == 0)
			{
				return;
			}
			var curr_ser = 1;
			// Each series gets a slot of width / (series count + 1), and the bar takes BarWidth
			// percent of it; 600 px and 2 series give 200 px slots, and the default 25 gives 50 px
			// bars centred 200 and 400 px from the left.
			var xDistance = (((plotBorder.Width / (Series.Count + 1)) * Convert.ToSingle(this.BarWidth)) / 100);
			var halfDistance = xDistance / 2f;
			var interval = Convert.ToSingle(plotBorder.Width) / (Series.Count + 1);
			float prev = 0f;
			//Add random colors to support a variable number of dimensions
			if (m_customSettings.BarColorsStore.Count < Series[0].Dimensions)
			{
				var r = new Random();
				while (m_customSettings.BarColorsStore.Count < Series[0].Dimensions)
				{
					m_customSettings.BarColorsStore.Add(r.NextColor().ToArgb());
				}
				// Writing the enlarged color list back to CustomSettings keeps the added colors
				// the next time the settings are deserialized.
				this.CustomSettings = m_customSettings.Serialize();
			}
			var pen = new Pen(m_customSettings.LineColor, m_customSettings.LineThickness);
			foreach (var ser in base.Series)
			{

				prev = 0f;
				if (ser.Points.Count == 0)
				{
					continue;
				}
				// Stacking runs from the last dimension down to 0, so the last dimension is the
				// bottom segment and dimension 0 the top.
				for (int i = ser.Dimensions - 1; i >= 0; i--)
				{
					var brush = new SolidBrush(m_customSettings.BarColors[i]);
					var point1val = plotBorder.Left + interval * curr_ser;
					var point2val = 0f;
					var counter = 0f;
					foreach (var point in ser.Points)
					{
						if (!float.IsNaN(point[i]))
						{
							point2val += point[i];
							counter++;
						}
					}
					if (counter > 0)
					{
						point2val = point2val / counter;
					}
					// Pixels are height / YAxis.Max × mean, added to prev, the top of the segment
					// below; height 400, Max 100 and means 20 then 30 give tops at 80 and 200 px.
					var point2 = (plotBorder.Height / YAxis.Max) * point2val + prev;
					// Height point2 - prev makes each segment start where the previous one ended;
					// a dimension with no values has mean 0 and a zero-height rectangle.
					g.FillRectangle(brush, point1val - halfDistance, plotBorder.Bottom - point2, xDistance, point2 - prev);
					if (m_customSettings.ShowLines)
					{
						g.DrawRectangle(pen, point1val - halfDistance, plotBorder.Bottom - point2, xDistance, point2 - prev);
					}
					prev = point2;
				}
				curr_ser++;
			}
		}
		protected override Size GetLegendSize(Graphics g)
		{
			if (!Settings.ShowLegend)
			{
				return new Size(0, 0);
			}
			float maxW = 0f;
			float labelWidth = 0f;
			float rowHeight = g.MeasureString("TEST", Settings.LegendFont).Height;
			// Each row must fit both the text and the color dot, whose diameter is 2 ×
			// m_symbolSize.
			if (m_symbolSize * 2 > rowHeight)
			{
				rowHeight = m_symbolSize * 2;
			}
			for (int i = 1; i < DataSettings.Parameters.Count; i++)
			{
				var param = DataSettings.Parameters[i];
				labelWidth = g.MeasureString(param.Label, Settings.LegendFont).Width;
				if (labelWidth > maxW)
				{
					maxW = labelWidth;
				}
			}
			// Each column is the widest label plus the dot slot plus 10 px; the height stacks
			// LegendRows rows of rowHeight with 5 px gaps, matching the box DrawLegend fills.
			return new Size(Convert.ToInt32((maxW + rowHeight + 10) * Settings.LegendColumns + 5), Convert.ToInt32(5f + LegendRows * (5f + rowHeight)));
		}
		public override void DrawLegend(Graphics g, RectangleF boundary)
		{
			if (base.Series.Count == 0)
			{
				return;
			}
			float rowHeight = TextRenderer.MeasureText("TEST", Settings.LegendFont).Height;
			if (rowHeight < m_symbolSize * 2)
			{
				rowHeight = m_symbolSize * 2;
			}
			var maxWidth = 0f;
			var curWidth = 0f;
			var curCol = 0;
			int rows = LegendRows;
			for (int i = 1; i < DataSettings.Parameters.Count; i++)
			{
				var param = DataSettings.Parameters[i];
				curWidth = g.MeasureString(param.Label, Settings.LegendFont).Width;
				if (curWidth > maxWidth)
				{
					maxWidth = curWidth;
				}
			}
			maxWidth += 10f + rowHeight;
			var backRect = new RectangleF(boundary.Left, boundary.Top, boundary.Width, (int)(5f + (rows) * (5f + rowHeight)));
			g.FillRectangle(new SolidBrush(Settings.BackgroundColor), backRect);
			g.DrawRectangle(new Pen(Settings.LineColor), backRect);

			var offset = (rowHeight - m_symbolSize * 2) / 2;
			for (int i = 0; i < DataSettings.Parameters.Count - 1; i++)
			{
				// Entries fill columns top to bottom: with 2 rows, entries 0 and 1 go in column 0,
				// and 2 and 3 in column 1.
				curCol = i / rows;
				float lwidth = backRect.Left + 5f + curCol * maxWidth;
				float top = backRect.Top + 5f + (i - curCol * rows) * (rowHeight + 5);
				// Color i belongs to parameter i+1, the same color DrawSeries gives dimension i,
				// since parameter 0 is the grouping category.
				g.FillEllipse(new SolidBrush(m_customSettings.BarColors[i]), new RectangleF(lwidth + offset, top + offset, m_symbolSize * 2f, m_symbolSize * 2));
				g.DrawText(DataSettings.Parameters[i + 1].Label, Settings.LegendFont, new SolidBrush(Settings.LegendTextColor), lwidth + rowHeight + 5, top, ContentAlignment.TopLeft);

			}
		}

		protected override string GenerateTitle()
		{
			return Name;
		}
	}
	public class StackedBarSettings : CustomPlotSettings
	{
		public int BarWidth { get; set; } = 25;

		public bool ShowLines { get; set; } = true;
		public float LineThickness { get; set; } = 1f;
		[JsonIgnore]
		public Color LineColor { get; set; } = Color.Black;
		public List<int> BarColorsStore { get; set; } = new List<int>();

		public int LineColorStore
		{
			get { return LineColor.ToArgb(); }
			set { LineColor = Color.FromArgb(value); }
		}
		[JsonIgnore]
		public List<Color> BarColors
		{
			get
			{
				if (BarColorsStore == null)
				{
					return new List<Color>();
				}
				else
				{
					return BarColorsStore.Select(c => Color.FromArgb(c)).ToList();
				}
			}
		}

		public override string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}

	}
}
