// Stands in for Steema.TeeChart.Styles of TeeChart for .NET: the series (line, bar, error bars),
// their value lists, pointers and marks, and the per-point drawing events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Functions;

namespace Steema.TeeChart.Styles
{
	public enum MarksStyles
	{
		Value,
		Label,
		Percent,
	}

	public enum PointerStyles
	{
		Rectangle,
		Circle,
		Triangle,
		DownTriangle,
		Cross,
		DiagCross,
		Star,
		Diamond,
		Nothing,
	}

	public enum VerticalAxis
	{
		Left,
		Right,
		Both,
	}

	public enum MultiBars
	{
		None,
		Side,
		Stacked,
	}

	public enum ArrowHeadStyles
	{
		None,
		Line,
		Solid,
	}

	/// <summary>
	/// The x or y values of a series. DateTime marks values that are OLE dates.
	/// </summary>
	public class ValueList
	{
		private readonly List<double> values = new List<double>();

		public string DataMember { get; set; } = "";
		public bool DateTime { get; set; }

		public int Count
		{
			get { return values.Count; }
		}

		public double this[int index]
		{
			get { return values[index]; }
			set { values[index] = value; }
		}

		/// <summary>
		/// The values as an array (a copy).
		/// </summary>
		public double[] Value
		{
			get { return values.ToArray(); }
		}

		public double Maximum
		{
			get { return values.Count == 0 ? 0 : Max(); }
		}

		public double Minimum
		{
			get { return values.Count == 0 ? 0 : Min(); }
		}

		public System.DateTime AsDateTime(int index)
		{
			return System.DateTime.FromOADate(values[index]);
		}

		internal void Add(double value)
		{
			values.Add(value);
		}

		internal void Clear()
		{
			values.Clear();
		}

		internal void RemoveAt(int index)
		{
			values.RemoveAt(index);
		}

		private double Max()
		{
			double m = double.MinValue;
			foreach (double v in values) m = Math.Max(m, v);
			return m;
		}

		private double Min()
		{
			double m = double.MaxValue;
			foreach (double v in values) m = Math.Min(m, v);
			return m;
		}
	}

	public class MarksCallout
	{
		public ArrowHeadStyles ArrowHead { get; set; } = ArrowHeadStyles.None;
		public ChartBrush Brush { get; } = new ChartBrush(Color.White);
	}

	/// <summary>
	/// The labels drawn at the points of a series.
	/// </summary>
	public class SeriesMarks
	{
		public bool Visible { get; set; }
		public MarksStyles Style { get; set; } = MarksStyles.Value;
		public ChartFont Font { get; } = new ChartFont("Arial", 8);
		public ChartPen Arrow { get; } = new ChartPen(Color.White);
		public int ArrowLength { get; set; } = 8;
		public MarksCallout Callout { get; } = new MarksCallout();
		public bool Clip { get; set; }
		public bool Transparent { get; set; }
		public ChartBrush Brush { get; } = new ChartBrush(Color.LightYellow);
	}

	/// <summary>
	/// The symbol drawn at each point of a line.
	/// </summary>
	public class SeriesPointer
	{
		private readonly Series series;

		internal SeriesPointer(Series series)
		{
			this.series = series;
		}

		public bool Visible { get; set; } = true;
		public bool Draw3D { get; set; }
		public PointerStyles Style { get; set; } = PointerStyles.Rectangle;
		public int HorizSize { get; set; } = 4;
		public int VertSize { get; set; } = 4;
		public ChartBrush Brush { get; } = new ChartBrush(Color.Empty);
		public ChartPen Pen { get; } = new ChartPen(Color.Black);

		/// <summary>
		/// The pointer's colour: the brush colour, else the series colour.
		/// </summary>
		public Color Color
		{
			get { return Brush.Color.IsEmpty ? series.Color : Brush.Color; }
			set { Brush.Color = value; }
		}

		/// <summary>
		/// Draws the pointer centred at (x, y) on g.
		/// </summary>
		public void Draw(Graphics3D g, int x, int y, Color color, PointerStyles style)
		{
			int w = HorizSize, h = VertSize;
			using (var brush = new SolidBrush(color))
			using (var pen = new Pen(Pen.Color, Pen.Width))
			{
				var gr = g.Graphics;
				switch (style)
				{
					case PointerStyles.Circle:
						gr.FillEllipse(brush, x - w, y - h, 2 * w, 2 * h);
						break;
					case PointerStyles.Triangle:
						gr.FillPolygon(brush, new[] { new Point(x, y - h), new Point(x + w, y + h), new Point(x - w, y + h) });
						break;
					case PointerStyles.Diamond:
						gr.FillPolygon(brush, new[] { new Point(x, y - h), new Point(x + w, y), new Point(x, y + h), new Point(x - w, y) });
						break;
					case PointerStyles.Cross:
						gr.DrawLine(pen, x - w, y, x + w, y);
						gr.DrawLine(pen, x, y - h, x, y + h);
						break;
					default:
						gr.FillRectangle(brush, x - w, y - h, 2 * w, 2 * h);
						break;
				}
			}
		}
	}

	public class GetSeriesMarkEventArgs : EventArgs
	{
		public GetSeriesMarkEventArgs(int valueIndex, string markText)
		{
			ValueIndex = valueIndex;
			MarkText = markText;
		}

		public int ValueIndex { get; }
		public string MarkText { get; set; }
	}

	/// <summary>
	/// A series of (x, y) points drawn on the chart.
	/// </summary>
	public abstract class Series
	{
		public delegate void GetSeriesMarkEventHandler(Series series, GetSeriesMarkEventArgs e);

		/// <summary>
		/// Raised for each point whose mark is drawn, to change its text.
		/// </summary>
		public event GetSeriesMarkEventHandler GetSeriesMark;

		/// <summary>
		/// Raised before the series draws its points.
		/// </summary>
		public event PaintChartEventHandler BeforeDrawValues;

		private static readonly Color[] palette =
		{
			Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.White, Color.Gray, Color.Fuchsia, Color.Teal,
		};

		private static int created;

		protected Series()
		{
			Color = palette[created++ % palette.Length];
			Pointer = new SeriesPointer(this);
			Brush = new ChartBrush(() => Color, c => Color = c);
		}

		/// <summary>
		/// The series' fill; its colour is the series colour.
		/// </summary>
		public ChartBrush Brush { get; }

		public string Title { get; set; } = "";
		public Color Color { get; set; }
		public bool ColorEach { get; set; }
		public bool Visible { get; set; } = true;
		public bool ShowInLegend { get; set; } = true;
		public int Depth { get; set; }
		public ValueList XValues { get; } = new ValueList();
		public ValueList YValues { get; } = new ValueList();
		public SeriesMarks Marks { get; } = new SeriesMarks();
		public VerticalAxis VertAxis { get; set; } = VerticalAxis.Left;
		public Cursor Cursor { get; set; } = Cursors.Default;
		public SeriesPointer Pointer { get; }

		/// <summary>
		/// The series the Function is computed from.
		/// </summary>
		public object DataSource { get; set; }

		public Function Function { get; set; }

		/// <summary>
		/// The chart the series was added to, or null.
		/// </summary>
		public Chart Chart { get; internal set; }

		public int Count
		{
			get { return XValues.Count; }
		}

		public virtual int Add(double x, double y)
		{
			XValues.Add(x);
			YValues.Add(y);
			Changed();
			return XValues.Count - 1;
		}

		public int Add(DateTime x, double y)
		{
			XValues.DateTime = true;
			return Add(x.ToOADate(), y);
		}

		public virtual void Clear()
		{
			XValues.Clear();
			YValues.Clear();
			Changed();
		}

		public virtual void Delete(int index)
		{
			XValues.RemoveAt(index);
			YValues.RemoveAt(index);
			Changed();
		}

		public double MaxYValue()
		{
			return YValues.Maximum;
		}

		public double MinYValue()
		{
			return YValues.Minimum;
		}

		public double MaxXValue()
		{
			return XValues.Maximum;
		}

		public double MinXValue()
		{
			return XValues.Minimum;
		}

		/// <summary>
		/// The mark text of a point: its value (or its x label), passed through GetSeriesMark.
		/// </summary>
		internal string GetMarkText(int index)
		{
			string text = Marks.Style == MarksStyles.Label && XValues.DateTime
				? XValues.AsDateTime(index).ToShortDateString()
				: YValues[index].ToString("0.###");
			if (GetSeriesMark != null)
			{
				var e = new GetSeriesMarkEventArgs(index, text);
				GetSeriesMark(this, e);
				text = e.MarkText;
			}
			return text;
		}

		internal void RaiseBeforeDrawValues(Graphics3D g)
		{
			BeforeDrawValues?.Invoke(this, g);
		}

		/// <summary>
		/// Recomputes a function series from its DataSource series.
		/// </summary>
		internal void CheckDataSource()
		{
			if (Function == null || !(DataSource is Series source))
				return;
			XValues.Clear();
			YValues.Clear();
			XValues.DateTime = source.XValues.DateTime;
			foreach (var point in Function.Calculate(source.XValues.Value, source.YValues.Value))
			{
				XValues.Add(point.Key);
				YValues.Add(point.Value);
			}
		}

		protected void Changed()
		{
			Chart?.Invalidate();
		}
	}

	/// <summary>
	/// A series drawn as points joined by a line, each with a pointer.
	/// </summary>
	public abstract class CustomPoint : Series
	{
		public class GetPointerStyleEventArgs : EventArgs
		{
			public GetPointerStyleEventArgs(int valueIndex, PointerStyles style, Color color)
			{
				ValueIndex = valueIndex;
				Style = style;
				Color = color;
			}

			public int ValueIndex { get; }
			public PointerStyles Style { get; set; }
			public Color Color { get; set; }
		}

		public delegate void GetPointerStyleEventHandler(CustomPoint series, GetPointerStyleEventArgs e);

		/// <summary>
		/// Raised for each point before its pointer is drawn, to change its style and colour.
		/// </summary>
		public event GetPointerStyleEventHandler GetPointerStyle;

		public ChartPen LinePen { get; } = new ChartPen(Color.Black);

		internal GetPointerStyleEventArgs GetPointerStyleOf(int index)
		{
			var e = new GetPointerStyleEventArgs(index, Pointer.Style, Pointer.Color);
			GetPointerStyle?.Invoke(this, e);
			return e;
		}
	}

	public class Line : CustomPoint
	{
		public Line()
		{
		}

		public Line(Chart chart)
		{
			chart.Series.Add(this);
		}
	}

	/// <summary>
	/// A series drawn as vertical bars.
	/// </summary>
	public abstract class CustomBar : Series
	{
		public class GetBarStyleEventArgs : EventArgs
		{
			public GetBarStyleEventArgs(int valueIndex)
			{
				ValueIndex = valueIndex;
			}

			public int ValueIndex { get; }
		}

		public delegate void GetBarStyleEventHandler(CustomBar sender, GetBarStyleEventArgs e);

		/// <summary>
		/// Raised for each bar before it is drawn; a handler may change the series colour for it.
		/// </summary>
		public event GetBarStyleEventHandler GetBarStyle;

		public MultiBars MultiBar { get; set; } = MultiBars.Side;
		public ChartPen Pen { get; } = new ChartPen(Color.Black);
		public int BarWidthPercent { get; set; } = 70;
		public int OffsetPercent { get; set; }
		public bool AutoMarkPosition { get; set; } = true;

		/// <summary>
		/// The colour of each bar, as the series colour stands after GetBarStyle for it.
		/// </summary>
		internal Color[] GetBarColors()
		{
			Color original = Color;
			var colors = new Color[Count];
			for (int i = 0; i < Count; i++)
			{
				GetBarStyle?.Invoke(this, new GetBarStyleEventArgs(i));
				colors[i] = Color;
			}
			Color = original;
			return colors;
		}
	}

	public class Bar : CustomBar
	{
		public Bar()
		{
		}

		public Bar(Chart chart)
		{
			chart.Series.Add(this);
		}
	}

	/// <summary>
	/// Bars with an error value per point, drawn as error whiskers.
	/// </summary>
	public abstract class CustomError : Bar
	{
		public ValueList ErrorValues { get; } = new ValueList();
		public ChartPen ErrorPen { get; } = new ChartPen(Color.Black);
		public int ErrorWidth { get; set; } = 100;

		public int Add(double x, double y, double error)
		{
			ErrorValues.Add(error);
			return base.Add(x, y);
		}

		public int Add(DateTime x, double y, double error)
		{
			XValues.DateTime = true;
			return Add(x.ToOADate(), y, error);
		}

		public override int Add(double x, double y)
		{
			if (ErrorValues.Count < XValues.Count + 1)
				ErrorValues.Add(0);
			return base.Add(x, y);
		}

		public override void Clear()
		{
			ErrorValues.Clear();
			base.Clear();
		}
	}

	public class Error : CustomError
	{
		public Error()
		{
		}

		public Error(Chart chart)
		{
			chart.Series.Add(this);
		}
	}
}
