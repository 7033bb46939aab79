// Stands in for Steema.TeeChart.TChart of TeeChart for .NET: the chart control. It draws its
// Chart with ZedGraph, reports clicks on series and legend, zooms by dragging, exports to bitmap,
// metafile and clipboard, and shows a property editor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using ZedGraph;

namespace Steema.TeeChart
{
	/// <summary>
	/// Draws its Chart through Renderer on every paint and keeps the resulting pane and curve-owner
	/// map. Mouse handling uses them. A press inside the legend raises ClickLegend, and a press
	/// near a point raises ClickSeries. Otherwise a left-button drag draws a dotted rectangle. On
	/// release it zooms to that area, or undoes the zoom when the drag went leftwards.
	/// </summary>
	public class TChart : UserControl
	{
		public delegate void SeriesEventHandler(object sender, Series s, int valueIndex, MouseEventArgs e);

		public event PaintChartEventHandler BeforeDraw;
		public event PaintChartEventHandler AfterDraw;
		public event SeriesEventHandler ClickSeries;
		public event MouseEventHandler ClickLegend;
		public event EventHandler Zoomed;
		public event EventHandler UndoneZoom;

		private Chart chart;
		private GraphPane lastPane;
		private Dictionary<CurveItem, Series> lastOwners = new Dictionary<CurveItem, Series>();
		private Point? dragStart;
		private Rectangle dragRect;

		public TChart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Export = new Export.Exporter(this);
			Chart = new Chart();
		}

		/// <summary>
		/// The chart drawn; setting another chart shows that one (shared, not copied).
		/// </summary>
		public Chart Chart
		{
			get { return chart; }
			set
			{
				if (chart != null)
				{
					chart.Changed -= ChartChanged;
					chart.ZoomedEvent -= ChartZoomed;
					chart.UndoneZoomEvent -= ChartUndoneZoom;
				}
				chart = value;
				chart.Changed += ChartChanged;
				chart.ZoomedEvent += ChartZoomed;
				chart.UndoneZoomEvent += ChartUndoneZoom;
				Invalidate();
			}
		}

		public Axes Axes => chart.Axes;
		public SeriesCollection Series => chart.Series;
		public Legend Legend => chart.Legend;
		public Walls Walls => chart.Walls;
		public Title Header => chart.Header;
		public Title SubHeader => chart.SubHeader;
		public Title Footer => chart.Footer;
		public Title SubFooter => chart.SubFooter;
		public TChartPanel Panel => chart.Panel;
		public Zoom Zoom => chart.Zoom;
		public Aspect Aspect => chart.Aspect;
		public Export.Exporter Export { get; }

		/// <summary>
		/// The chart drawn on a new bitmap of the control's size.
		/// </summary>
		public Bitmap Bitmap
		{
			get
			{
				var bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Panel.Brush.Color);
					Draw(g);
				}
				return bitmap;
			}
		}

		/// <summary>
		/// The chart recorded as an enhanced metafile of the control's size.
		/// </summary>
		public Metafile Metafile
		{
			get
			{
				using (var reference = new Bitmap(1, 1))
				using (Graphics rg = Graphics.FromImage(reference))
				{
					IntPtr hdc = rg.GetHdc();
					try
					{
						var metafile = new Metafile(hdc, new Rectangle(0, 0, Math.Max(Width, 1), Math.Max(Height, 1)), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
						using (Graphics g = Graphics.FromImage(metafile))
							Draw(g);
						return metafile;
					}
					finally
					{
						rg.ReleaseHdc(hdc);
					}
				}
			}
		}

		/// <summary>
		/// Draws the chart on g over the control's client area.
		/// </summary>
		public void Draw(Graphics g)
		{
			Draw(g, new Rectangle(0, 0, Math.Max(Width, 1), Math.Max(Height, 1)));
		}

		public void Draw(Graphics g, Rectangle bounds)
		{
			var g3d = new Graphics3D(g);
			BeforeDraw?.Invoke(this, g3d);
			lastPane = Renderer.Draw(chart, g, bounds, out lastOwners);
			AfterDraw?.Invoke(this, g3d);
		}

		/// <summary>
		/// Shows the chart's settings in a property editor.
		/// </summary>
		public void ShowEditor()
		{
			// Shows a plain PropertyGrid on the Chart object, not TeeChart's own chart editor
			// dialog.
			using (var form = new Form { Text = "Chart editor", Width = 420, Height = 520, StartPosition = FormStartPosition.CenterParent })
			{
				form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = chart });
				form.ShowDialog(this);
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Panel.Brush.Color);
			Draw(e.Graphics);
			if (dragStart.HasValue)
			{
				using (var pen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
					e.Graphics.DrawRectangle(pen, dragRect);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (lastPane == null)
				return;
			if (Legend.Visible && Legend.ShapeBounds.Contains(e.Location))
			{
				ClickLegend?.Invoke(this, e);
				return;
			}
			if (lastPane.FindNearestPoint(e.Location, out CurveItem curve, out int index) && curve != null
				&& lastOwners.TryGetValue(curve, out Series s))
			{
				ClickSeries?.Invoke(this, s, index, e);
				return;
			}
			if (Zoom.Allow && e.Button == MouseButtons.Left)
			{
				dragStart = e.Location;
				dragRect = new Rectangle(e.Location, Size.Empty);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragStart.HasValue)
			{
				Point p = dragStart.Value;
				dragRect = Rectangle.FromLTRB(Math.Min(p.X, e.X), Math.Min(p.Y, e.Y), Math.Max(p.X, e.X), Math.Max(p.Y, e.Y));
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!dragStart.HasValue)
				return;
			Point start = dragStart.Value;
			dragStart = null;
			if (e.X < start.X)
			{
				Zoom.Undo();
			}
			else if (e.X - start.X > 3 && Math.Abs(e.Y - start.Y) > 3)
			{
				lastPane.ReverseTransform(start, out double x1, out double y1);
				lastPane.ReverseTransform(e.Location, out double x2, out double y2);
				Zoom.ZoomRect(x1, x2, y1, y2);
			}
			Invalidate();
		}

		private void ChartChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void ChartZoomed(object sender, EventArgs e)
		{
			Zoomed?.Invoke(this, EventArgs.Empty);
		}

		private void ChartUndoneZoom(object sender, EventArgs e)
		{
			UndoneZoom?.Invoke(this, EventArgs.Empty);
		}
	}
}
