// Stands in for Steema.TeeChart.Drawing of TeeChart for .NET: pens, brushes, fonts, shadows,
// bevels and the Graphics3D canvas handed to the drawing events.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	public enum BevelStyles
	{
		None,
		Lowered,
		Raised,
	}

	public class Shadow
	{
		public bool Visible { get; set; }
		public int Width { get; set; } = 3;
		public int Height { get; set; } = 3;
		public Color Color { get; set; } = Color.DarkGray;
	}

	public class ChartBrush
	{
		private readonly System.Func<Color> getColor;
		private readonly System.Action<Color> setColor;
		private Color color;

		public ChartBrush(Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// A brush whose colour is that of its owner (a series).
		/// </summary>
		public ChartBrush(System.Func<Color> getColor, System.Action<Color> setColor)
		{
			this.getColor = getColor;
			this.setColor = setColor;
		}

		public Color Color
		{
			get { return getColor != null ? getColor() : color; }
			set { if (setColor != null) setColor(value); else color = value; }
		}

		/// <summary>
		/// Transparency in percent (0 opaque, 100 invisible).
		/// </summary>
		public int Transparency { get; set; }

		public bool Visible { get; set; } = true;

		/// <summary>
		/// The colour with the transparency applied as alpha.
		/// </summary>
		public Color ApplyTransparency()
		{
			int alpha = (int)System.Math.Round(255 * (100 - System.Math.Max(0, System.Math.Min(100, Transparency))) / 100.0);
			return Color.FromArgb(alpha, Color);
		}
	}

	public class ChartPen
	{
		public ChartPen(Color color)
		{
			Color = color;
		}

		public bool Visible { get; set; } = true;
		public int Width { get; set; } = 1;
		public Color Color { get; set; }
		public DashStyle Style { get; set; } = DashStyle.Solid;
		public int Length { get; set; }
	}

	public class ChartFont
	{
		public ChartFont(string name, int size)
		{
			Name = name;
			Size = size;
		}

		public Shadow Shadow { get; } = new Shadow();
		public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
		public string Name { get; set; }
		public int Size { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Strikeout { get; set; }
		public bool Underline { get; set; }

		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}

		/// <summary>
		/// The System.Drawing font this font describes.
		/// </summary>
		public Font DrawingFont
		{
			get
			{
				FontStyle style = FontStyle.Regular;
				if (Bold) style |= FontStyle.Bold;
				if (Italic) style |= FontStyle.Italic;
				if (Strikeout) style |= FontStyle.Strikeout;
				if (Underline) style |= FontStyle.Underline;
				return new Font(Name, Size, style);
			}
			set
			{
				Name = value.Name;
				Size = (int)System.Math.Round(value.Size);
				Bold = value.Bold;
				Italic = value.Italic;
				Strikeout = value.Strikeout;
				Underline = value.Underline;
			}
		}
	}

	public class Bevel
	{
		public BevelStyles Outer { get; set; } = BevelStyles.None;
		public BevelStyles Inner { get; set; } = BevelStyles.None;
		public int Width { get; set; } = 1;
	}

	/// <summary>
	/// The canvas the chart draws on, passed to BeforeDraw, AfterDraw and BeforeDrawValues.
	/// </summary>
	public class Graphics3D
	{
		public Graphics3D(System.Drawing.Graphics graphics)
		{
			Graphics = graphics;
		}

		public System.Drawing.Graphics Graphics { get; }
	}
}
