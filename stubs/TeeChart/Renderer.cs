// Stands in for the drawing of TeeChart for .NET: turns a Chart into a ZedGraph GraphPane and
// draws it (lines with per-point pointers, bars with per-bar colours, error whiskers, marks,
// legend, titles, date or value axes, a secondary right axis).
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using ZedGraph;

namespace Steema.TeeChart
{
	/// <summary>
	/// Builds a new ZedGraph GraphPane from the Chart on every call. It first sets up the axes and
	/// legend, then adds one curve per visible series, picked by type: error series, then bar, else
	/// line. Marks and the legend style follow, and ZedGraph then scales and draws the pane. The
	/// owners map it returns ties each curve to its series, so TChart can hit-test clicks. Panel
	/// bevels, shadows, the top axis and the depth axes are never applied.
	/// </summary>
	internal static class Renderer
	{
		/// <summary>
		/// Draws chart on g within bounds and returns the pane used (for hit tests).
		/// </summary>
		public static GraphPane Draw(Chart chart, Graphics g, Rectangle bounds, out Dictionary<CurveItem, Series> owners)
		{
			owners = new Dictionary<CurveItem, Series>();
			var pane = new GraphPane(new RectangleF(bounds.X, bounds.Y, Math.Max(bounds.Width, 10), Math.Max(bounds.Height, 10)),
				chart.Header.Visible ? chart.Header.Text : "", chart.Axes.Bottom.Title.Text, chart.Axes.Left.Title.Text);
			pane.Border.IsVisible = false;
			pane.Fill = new Fill(chart.Panel.Brush.Color);
			pane.Chart.Fill = new Fill(chart.Walls.Back.Brush.Color);
			pane.Title.IsVisible = chart.Header.Visible && chart.Header.Text.Length > 0;
			ApplyFont(pane.Title.FontSpec, chart.Header.Font);
			pane.IsFontsScaled = false;

			bool dates = false, right = false;
			foreach (Series s in chart.Series)
			{
				dates |= s.XValues.DateTime;
				right |= s.Visible && s.VertAxis == VerticalAxis.Right;
			}

			ApplyAxis(pane.XAxis, chart.Axes.Bottom, dates);
			ApplyAxis(pane.YAxis, chart.Axes.Left, false);
			ApplyAxis(pane.Y2Axis, chart.Axes.Right, false);
			pane.Y2Axis.IsVisible = right && chart.Axes.Right.Visible;

			Legend legend = chart.Legend;
			pane.Legend.IsVisible = legend.Visible;
			pane.Legend.Position = legend.Alignment == LegendAlignments.Left ? LegendPos.Left
				: legend.Alignment == LegendAlignments.Top ? LegendPos.Top
				: legend.Alignment == LegendAlignments.Bottom ? LegendPos.Bottom : LegendPos.Right;
			pane.Legend.IsReverse = legend.Inverted;
			pane.Legend.Gap = legend.VertSpacing / 10f;
			ApplyFont(pane.Legend.FontSpec, legend.Font);

			var g3d = new Graphics3D(g);
			foreach (Series s in chart.Series)
			{
				if (!s.Visible)
					continue;
				s.CheckDataSource();
				s.RaiseBeforeDrawValues(g3d);
				CurveItem curve;
				if (s is CustomError error)
					curve = AddError(pane, error);
				else if (s is CustomBar bar)
					curve = AddBar(pane, bar);
				else
					curve = AddLine(pane, (CustomPoint)s);
				curve.IsY2Axis = s.VertAxis == VerticalAxis.Right;
				curve.Label.IsVisible = s.ShowInLegend;
				if (legend.FontSeriesColor)
					curve.Label.FontSpec = new FontSpec(legend.Font.Name, legend.Font.Size, s.Color, legend.Font.Bold, legend.Font.Italic, legend.Font.Underline) { Border = { IsVisible = false } };
				owners[curve] = s;
				if (s.Marks.Visible)
					AddMarks(pane, s);
			}

			ApplyLegendStyle(pane, chart, owners);
			pane.AxisChange(g);
			pane.Draw(g);
			legend.ShapeBounds = Rectangle.Round(pane.Legend.Rect);
			return pane;
		}

		/// <summary>
		/// Series legends name each series (LastValues adds its last value); Values and Palette
		/// legends list the points of the first series, with their colours for Palette.
		/// </summary>
		private static void ApplyLegendStyle(GraphPane pane, Chart chart, Dictionary<CurveItem, Series> owners)
		{
			LegendStyles style = chart.Legend.LegendStyle;
			if (style == LegendStyles.LastValues)
			{
				foreach (var pair in owners)
				{
					if (pair.Value.Count > 0)
						pair.Key.Label.Text = pair.Value.YValues[pair.Value.Count - 1].ToString("0.###") + " " + pair.Value.Title;
				}
				return;
			}
			// Auto falls through here and lists series titles even when there is only one series.
			// TeeChart instead lists the values of a lone series.
			if (style != LegendStyles.Values && style != LegendStyles.Palette)
				return;

			Series first = null;
			foreach (Series s in chart.Series)
			{
				if (s.Visible && s.ShowInLegend)
				{
					first = s;
					break;
				}
			}
			if (first == null)
				return;
			foreach (CurveItem curve in owners.Keys)
				curve.Label.IsVisible = false;
			Color[] colors = first is CustomBar bar ? bar.GetBarColors() : null;
			for (int i = 0; i < first.Count; i++)
			{
				string text = style == LegendStyles.Palette && first.XValues.DateTime
					? first.XValues.AsDateTime(i).ToShortDateString()
					: first.YValues[i].ToString("0.###");
				Color color = style == LegendStyles.Palette && colors != null ? colors[i] : first.Color;
				LineItem entry = pane.AddCurve(text, new PointPairList(), color, SymbolType.Square);
				entry.Symbol.Fill = new Fill(color);
				entry.Line.IsVisible = false;
			}
		}

		private static void ApplyFont(FontSpec spec, ChartFont font)
		{
			spec.Family = font.Name;
			spec.Size = font.Size;
			spec.IsBold = font.Bold;
			spec.IsItalic = font.Italic;
			spec.IsUnderline = font.Underline;
			spec.FontColor = font.Brush.Color;
		}

		private static void ApplyAxis(ZedGraph.Axis zed, Axis axis, bool dates)
		{
			zed.IsVisible = axis.Visible;
			zed.Type = dates ? AxisType.Date : axis.Logarithmic ? AxisType.Log : AxisType.Linear;
			zed.Title.Text = axis.Title.Text;
			zed.Title.IsVisible = axis.Title.Visible && axis.Title.Text.Length > 0;
			ApplyFont(zed.Title.FontSpec, axis.Title.Font);
			ApplyFont(zed.Scale.FontSpec, axis.Labels.Font);
			// ZedGraph turns the text of vertical axes by 90 degrees; TeeChart's angle 0 is level.
			zed.Scale.FontSpec.Angle = axis.Labels.Angle + (axis.Horizontal ? 0 : 90);
			zed.Scale.IsVisible = axis.Labels.Visible;
			zed.Scale.IsReverse = axis.Inverted;
			if (dates && axis.Labels.DateTimeFormat.Length > 0)
				zed.Scale.Format = axis.Labels.DateTimeFormat;
			zed.MajorGrid.IsVisible = axis.Grid.Visible;
			zed.MajorGrid.Color = axis.Grid.Color;
			zed.Color = axis.AxisPen.Color;
			if (!axis.Automatic && !axis.AutomaticMinimum)
				zed.Scale.Min = axis.Minimum;
			if (!axis.Automatic && !axis.AutomaticMaximum)
				zed.Scale.Max = axis.Maximum;
			if (axis.Increment > 0)
			{
				// TeeChart steps date axes in days (OLE dates).
				if (dates)
					zed.Scale.MajorUnit = DateUnit.Day;
				zed.Scale.MajorStep = axis.Increment;
			}
		}

		private static CurveItem AddLine(GraphPane pane, CustomPoint s)
		{
			var points = new PointPairList(s.XValues.Value, s.YValues.Value);
			LineItem line = pane.AddCurve(s.Title, points, s.Color, SymbolType.None);
			line.Line.IsVisible = s.LinePen.Visible;
			line.Line.Width = s.LinePen.Width;
			line.Line.Style = s.LinePen.Style;

			// The pointers, point by point (GetPointerStyle may change style and colour): one
			// symbol-only curve per style and colour, kept out of the legend.
			if (s.Pointer.Visible && s.Count > 0)
			{
				var groups = new Dictionary<string, LineItem>();
				for (int i = 0; i < s.Count; i++)
				{
					var e = s.GetPointerStyleOf(i);
					if (e.Style == PointerStyles.Nothing)
						continue;
					string key = e.Style + "|" + e.Color.ToArgb() + "|" + s.Pointer.HorizSize + "|" + s.Pointer.VertSize;
					if (!groups.TryGetValue(key, out LineItem symbols))
					{
						symbols = pane.AddCurve("", new PointPairList(), e.Color, ToSymbol(e.Style));
						symbols.Line.IsVisible = false;
						symbols.Label.IsVisible = false;
						symbols.Symbol.Fill = new Fill(e.Color);
						symbols.Symbol.Size = 2 * Math.Max(s.Pointer.HorizSize, s.Pointer.VertSize);
						symbols.IsY2Axis = s.VertAxis == VerticalAxis.Right;
						groups[key] = symbols;
					}
					symbols.AddPoint(s.XValues[i], s.YValues[i]);
				}
				if (s.Count > 0)
				{
					line.Symbol.Type = ToSymbol(s.Pointer.Style);
					line.Symbol.IsVisible = false;
				}
			}
			return line;
		}

		private static CurveItem AddBar(GraphPane pane, CustomBar s)
		{
			Color[] colors = s.GetBarColors();
			var points = new PointPairList();
			for (int i = 0; i < s.Count; i++)
				points.Add(s.XValues[i], s.YValues[i], i);
			BarItem bar = pane.AddBar(s.Title, points, s.Color);
			bar.Bar.Border.Color = s.Pen.Color;
			bar.Bar.Border.IsVisible = s.Pen.Visible;
			if (s.Count > 1)
			{
				// A colour per bar: the fill picks the colour by each point's Z, its index.
				for (int i = 0; i < colors.Length; i++)
					colors[i] = Color.FromArgb(s.Brush.ApplyTransparency().A, colors[i]);
				bar.Bar.Fill = new Fill(colors) { Type = FillType.GradientByZ, RangeMin = 0, RangeMax = s.Count - 1 };
			}
			else
			{
				bar.Bar.Fill = new Fill(Color.FromArgb(s.Brush.ApplyTransparency().A, s.Count == 1 ? colors[0] : s.Color));
			}
			pane.BarSettings.Type = s.MultiBar == MultiBars.Stacked ? BarType.Stack : BarType.Cluster;
			return bar;
		}

		private static CurveItem AddError(GraphPane pane, CustomError s)
		{
			var points = new PointPairList();
			for (int i = 0; i < s.Count; i++)
			{
				double err = i < s.ErrorValues.Count ? s.ErrorValues[i] : 0;
				points.Add(s.XValues[i], s.YValues[i] + err, s.YValues[i] - err);
			}
			ErrorBarItem bars = pane.AddErrorBar(s.Title, points, s.ErrorPen.Color);
			bars.Bar.PenWidth = s.ErrorPen.Width;
			bars.Bar.Symbol.Type = SymbolType.HDash;
			return bars;
		}

		private static void AddMarks(GraphPane pane, Series s)
		{
			for (int i = 0; i < s.Count; i++)
			{
				string text = s.GetMarkText(i);
				if (!s.Marks.Visible || string.IsNullOrEmpty(text))
					continue;
				var mark = new TextObj(text, s.XValues[i], s.YValues[i], CoordType.AxisXYScale, AlignH.Center, AlignV.Bottom);
				mark.IsClippedToChartRect = s.Marks.Clip;
				ApplyFont(mark.FontSpec, s.Marks.Font);
				mark.FontSpec.Border.IsVisible = !s.Marks.Transparent;
				mark.FontSpec.Fill = s.Marks.Transparent ? new Fill(Color.Transparent) : new Fill(s.Marks.Brush.Color);
				if (s.VertAxis == VerticalAxis.Right)
					mark.Location.CoordinateFrame = CoordType.AxisXY2Scale;
				pane.GraphObjList.Add(mark);
			}
		}

		private static SymbolType ToSymbol(PointerStyles style)
		{
			switch (style)
			{
				case PointerStyles.Circle: return SymbolType.Circle;
				case PointerStyles.Triangle: return SymbolType.Triangle;
				case PointerStyles.DownTriangle: return SymbolType.TriangleDown;
				case PointerStyles.Cross: return SymbolType.Plus;
				case PointerStyles.DiagCross: return SymbolType.XCross;
				case PointerStyles.Star: return SymbolType.Star;
				case PointerStyles.Diamond: return SymbolType.Diamond;
				case PointerStyles.Nothing: return SymbolType.None;
				default: return SymbolType.Square;
			}
		}
	}
}
