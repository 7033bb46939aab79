/*
 * Draws a ternary plot of three concentrations, by default K, Na and Mg, all on one axis locked to
 * mg/L, and overlays two curves computed from temperature. Each sample is divided by a
 * configurable denominator or square-rooted, placed by Triangle.GetTernaryPoint, and then
 * stretched onto the m_ternary corners. Points, labels and curves all share that mapping. The
 * options live in a GiggenbachTriangleSettings read from JSON. Axis titles add their denominator
 * and Sqrt( decorations only at draw time, and AfterSettingsRestored strips those decorations from
 * restored labels.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Linq;

	using Chemistry;
	using Chemistry.Data;


	using Core.Services;
	using Core.Units;
	using Core.WinForms;

	using Infragistics.Win.UltraWinGrid;

	using Newtonsoft.Json;

	using Symbol = DataManagement.Core.Services.Symbol;
	using Views.PlotSettings;

	public class GiggenbachTriangle : Ternary
	{
		/// <summary>
		/// The single axis shared by all three parameters: the constructor locks its unit, and
		/// ResetParameters attaches each parameter to it by name.
		/// </summary>
		private PlotAxis Axis
		{
			get { return Settings.Axes[0]; }
		}

		/// <inheritdoc />
		public override PlotType PlotType
		{
			get
			{
				return PlotType.GiggenbachTernary;
			}
		}

		/// <summary>
		/// Minimum and maximum are both 3, and the code below indexes parameters 0 to 2 directly.
		/// </summary>
		public override int MaximumNumberOfParameters
		{
			get
			{
				return 3;
			}
		}

		public override int MinimumNumberOfParameters
		{
			get
			{
				return 3;
			}
		}

		/// <inheritdoc />
		public GiggenbachTriangle()
		{
			Title = Name;
			Axis.Unit = ConcentrationUnits.mgPerL;
			Axis.LockUnit = true;
		}

		/// <summary>
		/// Rebuilds the list in the fixed order K, Na, Mg. The drawing code maps index 0 to the
		/// left value, index 1 to the top value and index 2 to the square-rooted value.
		/// </summary>
		public override void ResetParameters()
		{
			DataSettings.Parameters.Clear();
			AddPlotParameter(0, new List<IParameter>() { KnownParameters.K }, Axis.Name);
			// A null InternalName leaves an empty label, which DrawAxisTitles later fills with the
			// parameter name.
			DataSettings.Parameters[0].Label = KnownParameters.K.InternalName ?? "";

			AddPlotParameter(1, new List<IParameter>() { KnownParameters.Na }, Axis.Name);
			DataSettings.Parameters[1].Label = KnownParameters.Na.InternalName ?? "";

			AddPlotParameter(2, new List<IParameter>() { KnownParameters.Mg }, Axis.Name);
			DataSettings.Parameters[2].Label = KnownParameters.Mg.InternalName ?? "";
		}

		/// <inheritdoc />
		protected override void DrawPoints(Graphics g, RectangleF boundary)
		{
			// The early return also skips the equilibrium curves.
			if (Series == null)
			{
				return;
			}

			foreach (var s in Series)
			{
				foreach (var p in s.Points)
				{
					// With the default denominators, K 500, Na 2000 and Mg 16 give l = 5, t = 2
					// and r = 4.
					var l = p[0] / Convert.ToSingle(m_customSettings.LeftDenominator);
					var t = p[1] / Convert.ToSingle(m_customSettings.TopDenominator);
					var r = Convert.ToSingle(Math.Pow(p[2], 0.5)); // applying root(Mg) function as prescribed by the triangle

					// get point on the triangle
					var drawingPoint = Triangle.GetTernaryPoint(l, r, t);

					// The returned point is used as fractions of the triangle: X spans Left.X to
					// Right.X, and Y rises from the base toward Top.Y. Y is therefore subtracted,
					// because screen Y grows downward.
					drawingPoint.X = drawingPoint.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X;
					drawingPoint.Y = m_ternary.Left.Y - drawingPoint.Y * (m_ternary.Left.Y - m_ternary.Top.Y);

					DrawPoint(g, drawingPoint.X, drawingPoint.Y, boundary, s, p, null);
				}
			}

			// Show equlibrium lines
			if (m_customSettings.ShowFullEquilibriumLine || m_customSettings.ShowMatureDividingLine)
			{
				// create drawing tools
				var penEqls = new Pen(m_customSettings.EquilibriumLineColor, m_customSettings.EquilibriumLineThickness) { DashStyle = m_customSettings.EquilibriumLineStyle };
				var temperatureColorBrush = new SolidBrush(m_customSettings.TemperatureColor);
				var penMature = new Pen(m_customSettings.ImmatureWatersLineColor, m_customSettings.ImmatureWatersLineThickness) { DashStyle = m_customSettings.ImmatureWatersLineStyle };

				// Triangle angular points
				PointF previousPoint = m_ternary.Left;
				// Both curves start their first segment at the left corner.
				PointF previousPoint2 = m_ternary.Left;

				// List temperature markers points and temperatures
				var points = false;
				// Holds the curve points that get a marker or label, keyed by screen position,
				// with the value in °C.
				var tempPoints = new Dictionary<PointF, float>();


				// Temperature is in kelvin. It starts at 773.15 (500 °C) and drops in 20 K steps
				// while it stays at or above 293.15.
				for (float temperature = 500 + 273.15f; temperature >= 20 + 273.15f; temperature -= 20)
				{
					// At T = 773.15: 1390/T ≈ 1.798 and 10^(1.75 − 1.798) ≈ 0.896, so l ≈
					// 1/0.896/10 ≈ 0.112.
					float l = 1 / Convert.ToSingle(Math.Pow(10, 1.75 - 1390 / temperature)) / 10;
					// At T = 773.15: 4410/T ≈ 5.704 and 10^(14 − 5.704) ≈ 1.98e8, so t =
					// sqrt(10000/1.98e8) ≈ 0.0071.
					float t = Convert.ToSingle(Math.Sqrt(10000 / Convert.ToSingle(Math.Pow(10, 14 - 4410 / temperature))));

					// Full equlibrium line drawing tools
					if (m_customSettings.ShowFullEquilibriumLine)
					{
						// calculate line point
						var triPoint = Triangle.GetTernaryPoint(1, t, l);
						var equilibriumLinePoint = new PointF()
						{
							X = triPoint.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X,
							Y = m_ternary.Left.Y - triPoint.Y * (m_ternary.Left.Y - m_ternary.Top.Y)
						};

						// Markers and labels are gathered only from the full equilibrium curve, so
						// they are absent when that curve is hidden. Because points starts false
						// and toggles each step, the collected temperatures are 480, 440, 400 °C
						// and so on.
						if ((m_customSettings.ShowTemperatureLabels || m_customSettings.ShowTemperatureMarkers) & points)
						{
							tempPoints.Add(equilibriumLinePoint, temperature - 273.15f);
						}

						// Each segment joins the previous point to this one, and previousPoint
						// then carries over to the next, cooler step.
						g.DrawLine(penEqls, previousPoint, equilibriumLinePoint);
						previousPoint = equilibriumLinePoint;
					}

					if (m_customSettings.ShowMatureDividingLine)
					{
						// calculate immature waters sensitivity line point
						var point9 = Triangle.GetTernaryPoint(0.09f, t, l * 0.09f);
						// The dividing curve uses the same t but scales the first and third
						// arguments by 0.09. It has its own pen and running point, previousPoint2.
						var point2 = new PointF()
						{
							X = point9.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X,
							Y = m_ternary.Left.Y - point9.Y * (m_ternary.Left.Y - m_ternary.Top.Y)
						};

						g.DrawLine(penMature, previousPoint2, point2);
						previousPoint2 = point2;
					}

					points = !points;
				}

				// Draw temperature markers and labels
				var ternaryCenterX = (m_ternary.Right.X - m_ternary.Left.X) * 0.6f + m_ternary.Left.X;
				foreach (var key in tempPoints.Keys)
				{
					if (m_customSettings.ShowTemperatureMarkers)
					{
						DrawSymbol(g, key.X, key.Y, m_customSettings.TemperatureMarkerSymbol);
					}

					if (m_customSettings.ShowTemperatureLabels)
					{
						var alignment = ContentAlignment.TopLeft;
						// ternaryCenterX lies 60% of the way from Left.X to Right.X, not at the
						// midpoint. Points to the right of it switch to TopRight alignment.
						if (key.X > ternaryCenterX)
						{
							alignment = ContentAlignment.TopRight;
						}

						g.DrawText($"{tempPoints[key]:0}°C", m_customSettings.TemperatureFont,
							temperatureColorBrush, key, alignment);
					}
				}
			}
		}

		/// <inheritdoc />
		protected override void DrawLabels(Graphics g)
		{
			// Uses the same point mapping as DrawPoints, so each label lands on its point.
			foreach (var s in Series)
			{
				foreach (var p in s.Points)
				{
					// Labels.Points acts as an exception list: with DefaultShow on, listed points
					// are skipped; with it off, only listed points are labelled.
					if (Labels.DefaultShow && Labels.Points.Contains(p.HashKey))
					{
						continue;
					}

					if (!Labels.DefaultShow && !Labels.Points.Contains(p.HashKey))
					{
						continue;
					}

					var l = p[0] / Convert.ToSingle(m_customSettings.LeftDenominator);
					var t = p[1] / Convert.ToSingle(m_customSettings.TopDenominator);
					var r = Convert.ToSingle(Math.Pow(p[2], 0.5)); // applying root(Mg) function as prescribed by the triangle

					// get point on the triangle
					var drawingPoint = Triangle.GetTernaryPoint(l, r, t);

					// fit it to the plot area
					drawingPoint.X = drawingPoint.X * (m_ternary.Right.X - m_ternary.Left.X) + m_ternary.Left.X; // convert ternary space to drawing space
					drawingPoint.Y = m_ternary.Left.Y - drawingPoint.Y * (m_ternary.Left.Y - m_ternary.Top.Y);

					// draw label
					Labels.DrawLabel(g, p.Label, new PointF(drawingPoint.X, drawingPoint.Y));
				}
			}
		}

		/// <inheritdoc />
		protected override void DrawAxisTitles(Graphics g, float labelWidth)
		{
			// draw axis titles
			if (!Axis.AxisTitle.Show)
			{
				return;
			}

			var brush = new SolidBrush(Axis.AxisTitle.Color);

			// l, t and r are display strings. The stored label is written only when it is empty,
			// and then gets the parameter name. The decoration goes on the local copy only: for
			// example, K with LeftDenominator 100 shows as K/100.
			var l = DataSettings.Parameters[0].Label;
			if (string.IsNullOrEmpty(DataSettings.Parameters[0].Label))
			{
				DataSettings.Parameters[0].Label = DataSettings.Parameters[0].Parameter;
			}
			// This check keeps a label that already ends with the suffix from getting it twice.
			if (!DataSettings.Parameters[0].Label.EndsWith($"/{m_customSettings.LeftDenominator}"))
			{
				l = DataSettings.Parameters[0].Label + "/" + m_customSettings.LeftDenominator;
			}

			var t = DataSettings.Parameters[1].Label;
			if (string.IsNullOrEmpty(DataSettings.Parameters[1].Label))
			{
				DataSettings.Parameters[1].Label = DataSettings.Parameters[1].Parameter;
			}
			if (!DataSettings.Parameters[1].Label.EndsWith($"/{m_customSettings.TopDenominator}"))
			{
				t = DataSettings.Parameters[1].Label + "/" + m_customSettings.TopDenominator;
			}

			var r = DataSettings.Parameters[2].Label;
			if (string.IsNullOrEmpty(DataSettings.Parameters[2].Label))
			{
				DataSettings.Parameters[2].Label = DataSettings.Parameters[2].Parameter;
			}
			if (!DataSettings.Parameters[2].Label.StartsWith("Sqrt("))
			{
				r = "Sqrt(" + DataSettings.Parameters[2].Label + ")";
			}

			var p = new PointF((m_ternary.Right.X - m_ternary.Left.X) / 2 + m_ternary.Left.X, m_ternary.Left.Y + labelWidth);
			g.DrawText(t, Axis.AxisTitle.Font, brush, p, ContentAlignment.TopCenter);

			// The left title is centred near the left edge's midpoint, offset by labelWidth and
			// rotated −60°.
			p = new PointF((m_ternary.Top.X - m_ternary.Left.X) / 2 + m_ternary.Left.X - labelWidth, (m_ternary.Left.Y - m_ternary.Top.Y) / 2 + m_ternary.Top.Y - labelWidth);
			g.DrawText(l, Axis.AxisTitle.Font, brush, p, ContentAlignment.MiddleCenter, -60);

			// The right title keeps the left title's Y and takes only a new X near the right
			// edge's midpoint.
			p.X = (m_ternary.Right.X - m_ternary.Top.X) / 2 + m_ternary.Top.X + labelWidth;
			g.DrawText(r, Axis.AxisTitle.Font, brush, p, ContentAlignment.MiddleCenter, 60);
		}

		public override CustomSettingsControl GetCustomControl()
		{
			// Passes the same settings instance the draw methods read, not a copy.
			return new GiggenbachTriangleSettingsControl(m_customSettings);
		}

		public override void AfterSettingsRestored()
		{
			// Any restored label that carries a decoration is reset to the bare parameter name.
			if (DataSettings.Parameters[0].Label.EndsWith($"/{m_customSettings.LeftDenominator}"))
			{
				DataSettings.Parameters[0].Label = DataSettings.Parameters[0].Parameter;
			}
			if (DataSettings.Parameters[1].Label.EndsWith($"/{m_customSettings.TopDenominator}"))
			{
				DataSettings.Parameters[1].Label = DataSettings.Parameters[1].Parameter;
			}
			if (DataSettings.Parameters[2].Label.StartsWith("Sqrt("))
			{
				DataSettings.Parameters[2].Label = DataSettings.Parameters[2].Parameter;
			}
		}

		/// <inheritdoc />
		protected override void DeserializeCustomSettings()
		{
			if (string.IsNullOrWhiteSpace(CustomSettings))
			{
				m_customSettings = new GiggenbachTriangleSettings();
			}
			else
			{
				m_customSettings = JsonConvert.DeserializeObject<GiggenbachTriangleSettings>(CustomSettings);
			}

		}

		protected override string GenerateTitle()
		{
			return Name;
		}

		/// <summary>
		/// Holds defaults until DeserializeCustomSettings replaces it.
		/// </summary>
		private GiggenbachTriangleSettings m_customSettings = new GiggenbachTriangleSettings();
	}

	public class GiggenbachTriangleSettings : CustomPlotSettings
	{
		/// <summary>
		/// Divisors for parameter 1 (top) and parameter 0 (left); they also appear in the axis
		/// titles.
		/// </summary>
		public int TopDenominator { get; set; } = 1_000;
		public int LeftDenominator { get; set; } = 100;

		public bool ShowFullEquilibriumLine { get; set; } = true;
		public bool ShowMatureDividingLine { get; set; } = true;

		public float EquilibriumLineThickness { get; set; } = 1;
		/// <summary>
		/// The color is skipped by JSON and round-trips as an ARGB integer through
		/// EquilibriumLineColorStore. Every color and dash style below follows the same pattern.
		/// </summary>
		[JsonIgnore]
		public Color EquilibriumLineColor { get; set; } = Color.Black;
		public int EquilibriumLineColorStore
		{
			get
			{
				return EquilibriumLineColor.ToArgb();
			}
			set
			{
				EquilibriumLineColor = Color.FromArgb(value);
			}
		}

		/// <summary>
		/// Without an initializer this starts as DashStyle.Solid, enum value 0.
		/// </summary>
		[JsonIgnore] public DashStyle EquilibriumLineStyle { get; set; }
		public int EquilibriumLineStyleStore
		{
			get
			{
				return (int)EquilibriumLineStyle;
			}
			set
			{
				EquilibriumLineStyle = (DashStyle)value;
			}
		}

		public float ImmatureWatersLineThickness { get; set; } = 1;
		[JsonIgnore] public Color ImmatureWatersLineColor { get; set; } = Color.Black;
		public int ImmatureWatersLineColorStore
		{
			get
			{
				return ImmatureWatersLineColor.ToArgb();
			}
			set
			{
				ImmatureWatersLineColor = Color.FromArgb(value);
			}
		}

		[JsonIgnore] public DashStyle ImmatureWatersLineStyle { get; set; }
		public int ImmatureWatersLineStyleStore
		{
			get
			{
				return (int)ImmatureWatersLineStyle;
			}
			set
			{
				ImmatureWatersLineStyle = (DashStyle)value;
			}
		}

		public bool ShowTemperatureLabels { get; set; } = true;
		public Font TemperatureFont { get; set; } = SystemFonts.DefaultFont;
		[JsonIgnore]
		public Color TemperatureColor { get; set; } = Color.Black;
		public int TemperatureColorStore
		{
			get
			{
				return TemperatureColor.ToArgb();
			}
			set
			{
				TemperatureColor = Color.FromArgb(value);
			}
		}

		public bool ShowTemperatureMarkers { get; set; } = true;
		/// <summary>
		/// Set in the constructor, so each settings instance gets its own Symbol object.
		/// </summary>
		public Symbol TemperatureMarkerSymbol { get; set; }

		/// <inheritdoc />
		public GiggenbachTriangleSettings()
		{
			TemperatureMarkerSymbol = new Symbol()
			{
				Shape = "C",
				FillColor = Color.Red,
				OutlineColor = Color.Black,
				Size = 6
			};
		}

		public override string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
