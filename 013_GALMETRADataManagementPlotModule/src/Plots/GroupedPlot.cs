/*
 * Draws a category-style plot in which every visible series takes one evenly spaced slot along the
 * x axis, labelled with the series title. The y axis spans the values held in the first coordinate
 * of each point. AutoSizeAxes sets both axis ranges. GetXAxisHeight reserves vertical room for the
 * rotated titles. DrawXAxis splits the plot width into visible-series-count-plus-one gaps, draws a
 * tick at each gap boundary and puts a title on every inner tick. Derived plots can place their
 * marks at the same x positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public abstract class GroupedPlot : Scatter
	{
		public override bool SupportsLabels => false;

		public override bool SupportsSymbols => false;

			/// <summary>
			/// Gives the x axis a range from 0 to series count plus one, so the series slots sit
			/// between two empty end slots. Gives the y axis a range from the smallest to the
			/// largest first coordinate found among visible, non-empty series.
			/// </summary>
			public override void AutoSizeAxes()
		{
			// Counts all series, hidden ones included, plus one.
			float seriesCount = Series.Count + 1;
			// If no visible series has points, max stays negative infinity and minCategory stays
			// positive infinity, and both are passed to YAxis.AutoSize unchanged.
			var max = float.NegativeInfinity;
			var min = 0f;
			var minCategory = (float)(double.PositiveInfinity);
			foreach (var series in Series)
			{
				if (series.Points.Count != 0 && !series.Hidden)
				{
					var seriesMax = series.Points.Max(x=>x[0]);
					max = Math.Max(max, seriesMax);
					var seriesMin = series.Points.Min(x=>x[0]);
					minCategory = Math.Min(minCategory,seriesMin);
				}
			}

			// When grouping settings exist, their category count is also passed to the x axis
			// sizing.
			if (DataSettings.GroupingSettings != null)
			{
				XAxis.AutoSize(min, seriesCount, DataSettings.GroupingSettings.Categories, this);
			}
			else
			{
				XAxis.AutoSize(min, seriesCount, this);
			}
			YAxis.AutoSize(minCategory, max, this);
		}

		public override ParameterControl GetParameterControl()
		{
			return new DefaultParameterControl();
		}

			protected override float GetXAxisHeight(Graphics g, PlotAxis axis)
		{
			// A hidden axis or hidden tick labels take up no vertical room.
			if (!axis.Show || !axis.TickLabels.Show)
			{
				return 0f;
			}
			var radians = Convert.ToDouble(axis.TickLabels.Rotation)*Math.PI/180;
			var height = 0f;
			foreach (var series in Series)
			{
				if (!series.Hidden && !string.IsNullOrWhiteSpace(series.Title))
				{
					var size = g.MeasureString(series.Title, axis.TickLabels.Font);
					// Height of the rotated text's bounding box is |sin θ|·width + |cos θ|·height.
					// For example, a 40×10 title needs 10 at 0° and 40 at 90°.
					var temp = Convert.ToSingle(Math.Abs(Math.Sin(radians)*size.Width) + Math.Abs(Math.Cos(radians)*size.Height));
					height = Math.Max(height, temp);
				}
			}
			return height;
		}

		protected override void DrawXAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to)
		{
			if (!axis.Show)
			{
				return;
			}

			if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
			{
				var pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);
				var y = from.Y;
				// Inward ticks start a full tick length above the axis line and crossing ticks
				// start half a length above, so every tick is drawn downward from y.
				if (axis.MajorTickMarks.Location == TickLocation.In)
				{
					y -= axis.MajorTickMarks.Length;
				}
				else if (axis.MajorTickMarks.Location == TickLocation.Cross)
				{
					y -= axis.MajorTickMarks.Length / 2f;
				}

				var seriesCollection = new List<PlotSeries>();
			    foreach (var item in Series)
			    {
			        if (!item.Hidden)
			        {
			            seriesCollection.Add(item);
			        }
			    }

			    // With 300 px and two visible series the gap is 100, so ticks fall at offsets 0,
			    // 100, 200 and 300, and titles go at 100 and 200.
			    var xInterval = Convert.ToSingle(area.Width)/(seriesCollection.Count + 1);
				var count = 0;
				var minCenter = 0f;
				var rotation = axis.TickLabels.Rotation;
				for (var x = from.X; x <= to.X; x += xInterval)
				{
					if (axis.MajorTickMarks.Show)
					{
						g.DrawLine(pen, x, y, x, y + axis.MajorTickMarks.Length);
					}
					// Tick 0 is the left end of the axis and has no series. Tick k carries the
					// title of the k-th visible series, and ticks past the last series stay
					// unlabelled.
					if (axis.TickLabels.Show && count > 0 && count <= seriesCollection.Count)
					{
						var title = seriesCollection[count - 1].Title;
						var size = g.MeasureString(title, axis.TickLabels.Font);
					    var textCenter = size.Height/2;
						if (rotation == 0)
						{
							// Unrotated titles are centred on the tick. A title is skipped when
							// its left edge would not clear the right edge of the last title
							// drawn, which minCenter holds.
							if (x - size.Width / 2f > minCenter)
							{
								g.DrawString(title, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), x - size.Width / 2f, y + axis.MajorTickMarks.Length + 1);
								minCenter = x + size.Width/2f;
							}
						}
						else if (rotation > 0)
						{
						    // Rotated titles are shifted by half the text height: left with
						    // top-left alignment for positive angles, right with top-right
						    // alignment for negative angles.
						    g.DrawText(title, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x - textCenter, y + axis.MajorTickMarks.Length + 1), ContentAlignment.TopLeft, rotation);
						}
						else if (rotation < 0)
						{
						    g.DrawText(title, axis.TickLabels.Font, new SolidBrush(axis.TickLabels.Color), new PointF(x + textCenter, y + axis.MajorTickMarks.Length + 1), ContentAlignment.TopRight, rotation);
						}
					}
					count++;
				}
			}
			// The axis line itself is drawn even when ticks and labels are off.
			g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
		}
	}
}
