// Stands in for Steema.TeeChart (Chart, Axes, Axis, Legend, Title, Walls, Panel, Zoom, Aspect,
// SeriesCollection) of TeeChart for .NET: the chart object model, drawn by ZedGraph (Renderer.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	/// <summary>
	/// Holds the chart's settings as plain properties. Only series changes, SetMinMax and zoom undo
	/// call Invalidate, which raises the Changed event that a TChart listens to. Setting any other
	/// property redraws nothing until the control next repaints, whereas TeeChart repaints on each
	/// change. The zoom history and axis extremes are worked out from the axes and series held
	/// here.
	/// </summary>
	public delegate void PaintChartEventHandler(object sender, Graphics3D g);

	public enum LegendAlignments
	{
		Left,
		Right,
		Top,
		Bottom,
	}

	public enum LegendStyles
	{
		Auto,
		Series,
		Values,
		LastValues,
		Palette,
	}

	public class AxisLabels
	{
		public ChartFont Font { get; } = new ChartFont("Arial", 8);
		public Shadow Shadow { get; } = new Shadow();
		public int Angle { get; set; }
		public string DateTimeFormat { get; set; } = "";
		public string ValueFormat { get; set; } = "#,##0.###";
		public bool Visible { get; set; } = true;
	}

	public class AxisTitle
	{
		public ChartFont Font { get; } = new ChartFont("Arial", 8);
		public Shadow Shadow { get; } = new Shadow();
		public int Angle { get; set; }
		public string Text { get; set; } = "";
		public bool Visible { get; set; } = true;
	}

	public class GridPen : ChartPen
	{
		public GridPen() : base(Color.Gray)
		{
			Style = System.Drawing.Drawing2D.DashStyle.Dot;
		}

		public double ZPosition { get; set; }
	}

	/// <summary>
	/// An axis: automatic or fixed range, logarithmic, inverted, its title, labels and grid.
	/// </summary>
	public class Axis
	{
		private readonly Chart chart;
		private readonly bool horizontal;

		internal Axis(Chart chart, bool horizontal)
		{
			this.chart = chart;
			this.horizontal = horizontal;
		}

		public AxisTitle Title { get; } = new AxisTitle();
		public AxisLabels Labels { get; } = new AxisLabels();
		public GridPen Grid { get; } = new GridPen();
		public ChartPen AxisPen { get; } = new ChartPen(Color.Black);
		public ChartPen MinorTicks { get; } = new ChartPen(Color.Gray);
		public ChartPen Ticks { get; } = new ChartPen(Color.Black);
		public bool Automatic { get; set; } = true;
		public bool AutomaticMaximum { get; set; } = true;
		public bool AutomaticMinimum { get; set; } = true;
		public double Maximum { get; set; }
		public double Minimum { get; set; }
		public bool Visible { get; set; } = true;
		public bool Logarithmic { get; set; }
		public bool Inverted { get; set; }
		public double Increment { get; set; }
		public bool TickOnLabelsOnly { get; set; } = true;

		public bool Horizontal
		{
			get { return horizontal; }
		}

		/// <summary>
		/// Fixes the range and turns the automatic range off.
		/// </summary>
		public void SetMinMax(double min, double max)
		{
			Automatic = false;
			AutomaticMinimum = false;
			AutomaticMaximum = false;
			Minimum = min;
			Maximum = max;
			chart.Invalidate();
		}

		public double MaxXValue
		{
			get { return Extreme(s => s.XValues, true); }
		}

		public double MinXValue
		{
			get { return Extreme(s => s.XValues, false); }
		}

		public double MaxYValue
		{
			get { return Extreme(s => s.YValues, true); }
		}

		public double MinYValue
		{
			get { return Extreme(s => s.YValues, false); }
		}

		/// <summary>
		/// The largest or smallest value of the visible series drawn on this axis.
		/// </summary>
		private double Extreme(Func<Series, ValueList> values, bool max)
		{
			double result = max ? double.MinValue : double.MaxValue;
			bool any = false;
			foreach (Series s in chart.Series)
			{
				if (!s.Visible || s.Count == 0 || !chart.Axes.IsAxisOf(this, s))
					continue;
				any = true;
				result = max ? Math.Max(result, values(s).Maximum) : Math.Min(result, values(s).Minimum);
			}
			return any ? result : 0;
		}
	}

	public class Axes
	{
		internal Axes(Chart chart)
		{
			Left = new Axis(chart, false);
			Right = new Axis(chart, false);
			Top = new Axis(chart, true);
			Bottom = new Axis(chart, true);
			Depth = new Axis(chart, false) { Visible = false };
			DepthTop = new Axis(chart, false) { Visible = false };
		}

		public Axis Left { get; }
		public Axis Right { get; }
		public Axis Top { get; }
		public Axis Bottom { get; }
		public Axis Depth { get; }
		public Axis DepthTop { get; }

		internal bool IsAxisOf(Axis axis, Series s)
		{
			if (axis == Bottom || axis == Top)
				return true;
			if (axis == Left)
				return s.VertAxis != VerticalAxis.Right;
			if (axis == Right)
				return s.VertAxis != VerticalAxis.Left;
			return false;
		}
	}

	public class Title
	{
		public Title(bool visible)
		{
			Visible = visible;
		}

		public ChartFont Font { get; } = new ChartFont("Arial", 10);
		public Shadow Shadow { get; } = new Shadow();
		public string[] Lines { get; set; } = new string[0];
		public StringAlignment Alignment { get; set; } = StringAlignment.Center;
		public bool Visible { get; set; }
		public bool AdjustFrame { get; set; } = true;

		public string Text
		{
			get { return string.Join(Environment.NewLine, Lines); }
			set { Lines = (value ?? "").Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None); }
		}
	}

	public class LegendTitle : Title
	{
		public LegendTitle() : base(false)
		{
		}

		public ChartPen Pen { get; } = new ChartPen(Color.Black);
	}

	/// <summary>
	/// The legend: one entry per series shown in it, or per value (palette).
	/// </summary>
	public class Legend
	{
		/// <summary>
		/// Renderer never reads the legend title, so it is not drawn even when made visible, unlike
		/// TeeChart.
		/// </summary>
		public LegendTitle Title { get; } = new LegendTitle();
		public LegendStyles LegendStyle { get; set; } = LegendStyles.Auto;
		public ChartFont Font { get; } = new ChartFont("Arial", 8);
		public LegendAlignments Alignment { get; set; } = LegendAlignments.Right;
		public bool Visible { get; set; } = true;
		/// <summary>
		/// Renderer never reads CheckBoxes, so the legend never shows check boxes here, unlike
		/// TeeChart.
		/// </summary>
		public bool CheckBoxes { get; set; }
		public bool FontSeriesColor { get; set; }
		public bool Inverted { get; set; }
		public int VertSpacing { get; set; }
		public Shadow Shadow { get; } = new Shadow();

		/// <summary>
		/// Where the legend was last drawn.
		/// </summary>
		public Rectangle ShapeBounds { get; internal set; }
	}

	public class Wall
	{
		public bool AutoHide { get; set; }
		public bool Visible { get; set; } = true;
		public Shadow Shadow { get; } = new Shadow();
		public ChartBrush Brush { get; } = new ChartBrush(Color.White);
	}

	public class Walls
	{
		public Wall Back { get; } = new Wall();
		public Wall Bottom { get; } = new Wall();
		public Wall Left { get; } = new Wall();
		public Wall Right { get; } = new Wall();
		public bool Visible { get; set; } = true;
	}

	public class TChartPanel
	{
		public Shadow Shadow { get; } = new Shadow();
		public Bevel Bevel { get; } = new Bevel();
		public ChartBrush Brush { get; } = new ChartBrush(Color.White);
		public Bevel ImageBevel { get; } = new Bevel();
		public int MarginBottom { get; set; } = 4;
		public int MarginTop { get; set; } = 4;
		public int MarginLeft { get; set; } = 3;
		public int MarginRight { get; set; } = 3;
	}

	public class Aspect
	{
		/// <summary>
		/// Renderer never reads View3D, ElevationFloat or RotationFloat, so this stub always draws
		/// flat. In TeeChart, View3D starts true and the chart is drawn in 3D.
		/// </summary>
		public bool View3D { get; set; }
		public double ElevationFloat { get; set; }
		public double RotationFloat { get; set; }
		public int ColorPaletteIndex { get; set; } = -1;
	}

	/// <summary>
	/// Zooming by dragging a rectangle (left to right); dragging right to left undoes it.
	/// </summary>
	public class Zoom
	{
		private readonly Chart chart;
		private readonly Stack<double[]> history = new Stack<double[]>();

		internal Zoom(Chart chart)
		{
			this.chart = chart;
		}

		public bool Allow { get; set; } = true;

		public bool Zoomed
		{
			get { return history.Count > 0; }
		}

		/// <summary>
		/// Zooms to the given ranges of the bottom and left axes.
		/// </summary>
		public void ZoomRect(double xMin, double xMax, double yMin, double yMax)
		{
			Axis x = chart.Axes.Bottom, y = chart.Axes.Left;
			history.Push(new double[] { x.Automatic ? 1 : 0, x.Minimum, x.Maximum, y.Automatic ? 1 : 0, y.Minimum, y.Maximum,
				x.AutomaticMinimum ? 1 : 0, x.AutomaticMaximum ? 1 : 0, y.AutomaticMinimum ? 1 : 0, y.AutomaticMaximum ? 1 : 0 });
			x.SetMinMax(Math.Min(xMin, xMax), Math.Max(xMin, xMax));
			y.SetMinMax(Math.Min(yMin, yMax), Math.Max(yMin, yMax));
			chart.RaiseZoomed();
		}

		/// <summary>
		/// Restores the axis ranges from before the first zoom.
		/// </summary>
		public void Undo()
		{
			if (history.Count == 0)
				return;
			double[] s = null;
			while (history.Count > 0)
				s = history.Pop();
			Axis x = chart.Axes.Bottom, y = chart.Axes.Left;
			x.Automatic = s[0] == 1; x.Minimum = s[1]; x.Maximum = s[2];
			y.Automatic = s[3] == 1; y.Minimum = s[4]; y.Maximum = s[5];
			x.AutomaticMinimum = s[6] == 1; x.AutomaticMaximum = s[7] == 1;
			y.AutomaticMinimum = s[8] == 1; y.AutomaticMaximum = s[9] == 1;
			chart.RaiseUndoneZoom();
			chart.Invalidate();
		}
	}

	/// <summary>
	/// The series of a chart, in drawing order.
	/// </summary>
	public class SeriesCollection : IEnumerable
	{
		private readonly Chart chart;
		private readonly List<Series> list = new List<Series>();

		internal SeriesCollection(Chart chart)
		{
			this.chart = chart;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public Series this[int index]
		{
			get { return list[index]; }
		}

		public Series Add(Series s)
		{
			if (!list.Contains(s))
			{
				list.Add(s);
				s.Chart = chart;
			}
			chart.Invalidate();
			return s;
		}

		public void Remove(Series s)
		{
			if (list.Remove(s))
				s.Chart = null;
			chart.Invalidate();
		}

		public void Clear()
		{
			foreach (Series s in list)
				s.Chart = null;
			list.Clear();
			chart.Invalidate();
		}

		public int IndexOf(Series s)
		{
			return list.IndexOf(s);
		}

		public bool Contains(Series s)
		{
			return list.Contains(s);
		}

		public IEnumerator GetEnumerator()
		{
			return list.ToArray().GetEnumerator();
		}
	}

	/// <summary>
	/// Everything a chart shows. TChart draws its Chart; two TCharts may share one.
	/// </summary>
	public class Chart
	{
		internal event EventHandler Changed;
		internal event EventHandler ZoomedEvent;
		internal event EventHandler UndoneZoomEvent;

		public Chart()
		{
			Axes = new Axes(this);
			Series = new SeriesCollection(this);
			Zoom = new Zoom(this);
			Header.Lines = new[] { "TeeChart" };
		}

		public Axes Axes { get; }
		public SeriesCollection Series { get; }
		public Legend Legend { get; } = new Legend();
		public Walls Walls { get; } = new Walls();
		public Title Header { get; } = new Title(true);
		/// <summary>
		/// Renderer draws only Header, so SubHeader, Footer and SubFooter stay hidden even when
		/// made visible, unlike TeeChart.
		/// </summary>
		public Title SubHeader { get; } = new Title(false);
		public Title Footer { get; } = new Title(false);
		public Title SubFooter { get; } = new Title(false);
		public TChartPanel Panel { get; } = new TChartPanel();
		public Zoom Zoom { get; }
		public Aspect Aspect { get; } = new Aspect();

		/// <summary>
		/// Asks the controls that show this chart to draw it again.
		/// </summary>
		public void Invalidate()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseZoomed()
		{
			ZoomedEvent?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseUndoneZoom()
		{
			UndoneZoomEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
