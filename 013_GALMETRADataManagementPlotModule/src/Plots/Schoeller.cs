/*
 * Draws a Schoeller diagram: each grouped sample becomes a polyline across six fixed ion positions
 * on the X axis, with concentrations on a logarithmic Y axis. InitializeAxes sets up the six
 * parameters, both axes, and distinct grouping on parameter 0. AutoSizeAxes then fits the X range
 * around positions 1 to 6 and the Y range to the positive data. DrawSeries and DrawLabels place
 * dimension i at X position i+1, the same spacing DrawXAxis uses for its ticks and parameter
 * labels, and GetXAxisHeight reserves room for those labels at their rotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class Schoeller : Scatter
	{
		public override PlotType PlotType { get { return PlotType.Schoeller; } }
		protected override string GenerateTitle()
		{
			return GetDataSourceName() + " Schoeller";
		}
		public override bool GroupedSeries { get { return true; } }
		protected override void InitializeAxes()
		{
			// Indices 0 to 5 fix the left-to-right order of the ions; dimension i of each point is
			// later drawn at X position i+1.
			AddPlotParameter(0, new List<IParameter>() { KnownParameters.Mg }, Properties.Resources.XAxis);
			AddPlotParameter(1, new List<IParameter>() { KnownParameters.Ca }, Properties.Resources.XAxis);
			AddPlotParameter(2, new List<IParameter>() { KnownParameters.Na }, Properties.Resources.XAxis);
			AddPlotParameter(3, new List<IParameter>() { KnownParameters.Cl }, Properties.Resources.XAxis);
			AddPlotParameter(4, new List<IParameter>() { KnownParameters.SO4 }, Properties.Resources.XAxis);
			AddPlotParameter(5, new List<IParameter>() { KnownParameters.HCO3 }, Properties.Resources.XAxis);
			Title = Name ?? "";
			Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.Parameters) { Style = AxisStyle.Schoeller, LockUnit = true });
			// One concentration unit, taken from Mg, is shared by all six ions on the logarithmic
			// Y axis.
			Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.Concentration) { Logarithmic = true, Unit = KnownParameters.Mg.Unit, DataType = AxisType.String });
			XAxis.AxisTitle.DefaultText = Properties.Resources.Parameters;
			DataSettings.GroupingSettings = new GroupingSettings() { GroupingParameter = 0, Categories = 10, GroupType = SeriesGrouping.Distinct, SingleParameter = true, ValuesAggregated = true };
		}
		public override ParameterControl GetParameterControl()
		{
			return new DefaultParameterControl();
		}

		public override bool ShowLine { get { return true; } }

		public override int MaximumNumberOfParameters { get { return 6; } }

		/// <summary>
		/// Equal minimum and maximum pin the plot to exactly the six ions laid out in
		/// InitializeAxes.
		/// </summary>
		public override int MinimumNumberOfParameters { get { return 6; } }
		public override Dictionary<string, AxisType> SupportedLineAxes
		{
			get
			{
				return new Dictionary<string, AxisType> { { Properties.Resources.YAxis, YAxis.DataType } };
			}
		}
		public override void AutoSizeAxes()
		{
			// The X range runs from 0 to parameter count + 1, leaving an empty slot on each side:
			// with six parameters the axis spans 0 to 7 and the ions sit at 1 to 6.
			float params_count = (float)(DataSettings.Parameters.Count + 1);
			float max = float.NegativeInfinity;
			float min = 0;
			float positive_min = float.PositiveInfinity;
			foreach (var series in Series)
			{
				foreach (PlotPoint point in series.Points)
				{
					for (int i = 0; i < series.Dimensions; i++)
					{
						float max_value = series.Points.Max(x => x[i]);
						max = Math.Max(max, max_value);
						// Non-positive values are mapped to +Infinity so they never become the
						// minimum, since a logarithmic axis cannot show zero or negatives; if no
						// value is positive, positive_min stays +Infinity.
						float min_value = series.Points.Min(x => x[i] > 0 ? x[i] : float.PositiveInfinity);
						positive_min = Math.Min(positive_min, min_value);
					}
				}
			}
			XAxis.AutoSize(min, params_count, this);
			YAxis.AutoSize(positive_min, max, this);
		}
		protected override bool ValidateAxisUnits()
		{
			return true;
		}

		protected override List<string> ParameterlessAxes => new List<string>() { Properties.Resources.XAxis, Properties.Resources.YAxis };

		protected override void DrawSeries(Graphics g, RectangleF plotBorder)
		{
			foreach (PlotSeries series in Series)
			{
				Pen pen = new Pen(series.Color);
				if (series.Symbol != null)
				{
					Size symbol_size = series.Symbol.GetImage().Size;
					pen = new Pen(series.Symbol.LineColor, series.Symbol.LineThickness) { DashStyle = (System.Drawing.Drawing2D.DashStyle)series.Symbol.LineStyle };
				}
				PointF null_point = Plot.NullPoint;
				List<PointF> points = new List<PointF>();
				foreach (PlotPoint point in series.Points)
				{
					points.Clear();
					for (int i = 0; i < series.Dimensions; i++)
					{
						// Dimension i maps linearly to X position i+1; with the axis at 0..7 and a
						// 700 px wide border, dimension 0 lands 100 px from the left edge.
						float X = plotBorder.Left + (plotBorder.Width / (XAxis.Max - XAxis.Min)) * (i + 1f - XAxis.Min);

						float Y = plotBorder.Bottom - (plotBorder.Height / (YAxis.Max - YAxis.Min)) * (point[i] - YAxis.Min);
						Y = YToScreen(point[i], plotBorder, YAxis);

						points.Add(new PointF(X, Y));
					}
					// The line is drawn before the markers, so markers sit on top of it.
					if (ShowLine)
					{
						g.DrawLines(pen, points.ToArray());
					}
					for (int i = 0; i < points.Count; i++)
					{
						PointF p = points[i];
						AddPointHitBox(p.X, p.Y, point.HashKey);
						// Each point stores extra values after its Dimensions coordinates; the one
						// Dimensions slots past value i is passed to DrawPoint as a flag that is
						// true when nonzero.
						DrawPoint(g, p.X, p.Y, point.SampleId, plotBorder, series, point[i + series.Dimensions] != 0, null);
					}
				}
			}
		}
		protected override void DrawLabels(Graphics g, RectangleF plotBorder)
		{
			foreach (PlotSeries series in Series)
			{
				foreach (PlotPoint point in series.Points)
				{
					// Labels.Points acts as an exception list: a point is labelled only when
					// DefaultShow and membership differ, so DefaultShow true plus listed means
					// hidden, and DefaultShow false plus listed means shown.
					if (Labels.DefaultShow && Labels.Points.Contains(point.HashKey))
					{
						continue;
					}
					if (!Labels.DefaultShow && !Labels.Points.Contains(point.HashKey))
					{
						continue;
					}
					// Each of the point's values gets its own copy of the label, at the position
					// of its marker.
					for (int i = 0; i < series.Dimensions; i++)
					{
						float X = plotBorder.Left + (plotBorder.Width / (XAxis.Max - XAxis.Min)) * (i + 1f - XAxis.Min);
						float Y = plotBorder.Bottom - (plotBorder.Height / (YAxis.Max - YAxis.Min)) * (point[i] - YAxis.Min);
						Y = YToScreen(point[i], plotBorder, YAxis);
						Labels.DrawLabel(g, point.Label, new PointF(X, Y));
					}
				}
			}
		}

		protected override float GetXAxisHeight(Graphics g, PlotAxis axis)
		{
			if (!axis.Show || !axis.TickLabels.Show)
			{
				return 0f;
			}
			double angle_rad = Convert.ToDouble(axis.TickLabels.Rotation) * Math.PI / 180;
			var max_size = 0f;
			foreach (var param in DataSettings.Parameters)
			{
				if (string.IsNullOrWhiteSpace(param.Label))
				{
					continue;
				}
				var text_size = g.MeasureString(param.Label, axis.TickLabels.Font);
				// Vertical extent of a rotated label is |sin|·width + |cos|·height, so 0° gives
				// the text height and 90° its width.
				var new_size = Convert.ToSingle(Math.Abs(Math.Sin(angle_rad) * text_size.Width) + Math.Abs(Math.Cos(angle_rad) * text_size.Height));
				max_size = Math.Max(max_size, new_size);
			}
			return max_size;
		}

		protected override void DrawXAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
		{
			if (!axis.Show)
			{
				return;
			}
			if (axis.MajorTickMarks.Show || axis.MajorGridLines.Show || axis.TickLabels.Show)
			{
				Pen tick_pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
				Pen grid_pen = new Pen(axis.MajorGridLines.Color, axis.MajorGridLines.Thickness) { DashStyle = axis.MajorGridLines.Style };
				var y_from = from.Y;
				// Ticks pointing in start above the axis line and end on it; Cross centres them on
				// the line; otherwise they hang down from the line.
				if (axis.MajorTickMarks.Location == TickLocation.In)
				{
					y_from -= axis.MajorTickMarks.Length;
				}
				else if (axis.MajorTickMarks.Location == TickLocation.Cross)
				{
					y_from -= axis.MajorTickMarks.Length / 2f;
				}
				// Spacing matches the X range of 0 to count + 1, so tick k (k ≥ 1) falls where
				// DrawSeries puts dimension k-1.
				var step = Convert.ToSingle(area.Width) / (DataSettings.Parameters.Count + 1);
				var param_counter = 0;
				var rotation = Convert.ToSingle(axis.TickLabels.Rotation);
				for (float x = from.X; x <= to.X; x += step)
				{
					// The origin has no parameter; skipping it keeps param_counter aligned so the
					// k-th tick after it shows parameter k-1.
					if (x == from.X)
					{
						continue;
					}
					if (axis.MajorGridLines.Show)
					{
						if (x > from.X && x < to.X)
						{
							g.DrawLine(grid_pen, x, area.Top, x, area.Bottom);
						}
					}
					if (axis.MajorTickMarks.Show)
					{
						g.DrawLine(tick_pen, x, y_from, x, y_from + axis.MajorTickMarks.Length);
					}
					if (axis.TickLabels.Show)
					{
						// The final step can land on to.X with param_counter equal to the
						// parameter count, so that tick gets no label.
						if (param_counter >= 0 && param_counter < DataSettings.Parameters.Count)
						{
							var label = DataSettings.Parameters[param_counter].Label;
							if (string.IsNullOrWhiteSpace(label))
							{
								// A blank label falls back to the Parameter value.
								label = DataSettings.Parameters[param_counter].Parameter;
							}
							var text_size = g.MeasureString(label, axis.TickLabels.Font);
							var part = text_size.Height / 2f;
							// Unrotated labels are centred under the tick; rotated ones are
							// anchored at a corner offset by half the text height, top-left for
							// positive angles and top-right for negative.
							if (rotation == 0f)
							{
								g.DrawString(label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), x - text_size.Width / 2f, y_from + axis.MajorTickMarks.Length + 1f);
							}
							else if (rotation > 0)
							{
								g.DrawText(label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x - part, y_from + axis.MajorTickMarks.Length + 1), ContentAlignment.TopLeft, rotation);
							}
							else if (rotation < 0)
							{
								g.DrawText(label, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x + part, y_from + axis.MajorTickMarks.Length + 1), ContentAlignment.TopRight, rotation);
							}
						}

					}
					param_counter++;
				}
			}

			// The axis line is drawn even when ticks, grid lines and labels are all hidden.
			g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
		}
	}
}
