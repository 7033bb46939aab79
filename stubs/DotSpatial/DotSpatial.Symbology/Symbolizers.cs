// Stands in for DotSpatial.Symbology's symbolizers (DotSpatial): how a point (its symbols), a line
// (its strokes), a polygon (its fill patterns and outline), an image (its opacity) and a label
// (font, colour, halo) are drawn.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DotSpatial.Symbology
{
    public interface IFeatureSymbolizer
    {
        ScaleMode ScaleMode { get; set; }
        /// <summary>Draws the symbolizer's legend symbol inside the box.</summary>
        void Draw(Graphics g, Rectangle box);
        void SetFillColor(Color color);
        Color GetFillColor();
    }

    public interface IPointSymbolizer : IFeatureSymbolizer
    {
        IList<ISymbol> Symbols { get; set; }
        Size2D GetSize();
        void SetSize(Size2D size);
        void SetOutline(Color outlineColor, double width);
    }

    public class PointSymbolizer : IPointSymbolizer
    {
        public PointSymbolizer()
            : this(new SimpleSymbol())
        {
        }

        public PointSymbolizer(ISymbol symbol)
        {
            Symbols = new List<ISymbol> { symbol };
        }

        public PointSymbolizer(Color color, PointShape shape, double size)
            : this(new SimpleSymbol(color, shape, size))
        {
        }

        public PointSymbolizer(Image image, double size)
            : this(new PictureSymbol(image, size))
        {
        }

        public IList<ISymbol> Symbols { get; set; }

        public ScaleMode ScaleMode { get; set; } = ScaleMode.Symbolic;

        /// <summary>The size of the largest symbol.</summary>
        public Size2D GetSize()
        {
            return new Size2D(Symbols.Select(s => s.Size.Width).DefaultIfEmpty(0).Max(), Symbols.Select(s => s.Size.Height).DefaultIfEmpty(0).Max());
        }

        public void SetSize(Size2D size)
        {
            foreach (ISymbol symbol in Symbols)
            {
                symbol.Size = new Size2D(size.Width, size.Height);
            }
        }

        public void SetFillColor(Color color)
        {
            foreach (Symbol symbol in Symbols.OfType<Symbol>())
            {
                symbol.SetColor(color);
            }
        }

        public Color GetFillColor()
        {
            return Symbols.OfType<Symbol>().Select(s => s.GetColor()).FirstOrDefault();
        }

        public void SetOutline(Color outlineColor, double width)
        {
            foreach (SimpleSymbol symbol in Symbols.OfType<SimpleSymbol>())
            {
                symbol.UseOutline = true;
                symbol.OutlineColor = outlineColor;
                symbol.OutlineWidth = width;
            }
        }

        public void Draw(Graphics g, Rectangle box)
        {
            Size2D size = GetSize();
            double scale = size.Width <= 0 ? 1 : System.Math.Min(1.0, System.Math.Min(box.Width, box.Height) / System.Math.Max(size.Width, size.Height));
            var state = g.Save();
            g.TranslateTransform(box.X + box.Width / 2f, box.Y + box.Height / 2f);
            foreach (ISymbol symbol in Symbols)
            {
                symbol.Draw(g, scale);
            }
            g.Restore(state);
        }
    }

    public interface ILineSymbolizer : IFeatureSymbolizer
    {
        IList<IStroke> Strokes { get; set; }
        bool IsVisible { get; set; }
        void SetWidth(double width);
    }

    public class LineSymbolizer : ILineSymbolizer
    {
        public LineSymbolizer()
            : this(Color.Black, 1)
        {
        }

        public LineSymbolizer(Color color, double width)
        {
            Strokes = new List<IStroke> { new SimpleStroke(width, color) };
        }

        public IList<IStroke> Strokes { get; set; }

        public bool IsVisible { get; set; } = true;

        public ScaleMode ScaleMode { get; set; } = ScaleMode.Symbolic;

        public void SetWidth(double width)
        {
            foreach (IStroke stroke in Strokes)
            {
                stroke.Width = width;
            }
        }

        public void SetFillColor(Color color)
        {
            foreach (IStroke stroke in Strokes)
            {
                stroke.Color = color;
            }
        }

        public Color GetFillColor()
        {
            return Strokes.Select(s => s.Color).FirstOrDefault();
        }

        public void Draw(Graphics g, Rectangle box)
        {
            if (!IsVisible)
            {
                return;
            }
            foreach (IStroke stroke in Strokes)
            {
                using (Pen pen = stroke.ToPen(1))
                {
                    g.DrawLine(pen, box.Left, box.Top + box.Height / 2, box.Right, box.Top + box.Height / 2);
                }
            }
        }
    }

    public interface IPolygonSymbolizer : IFeatureSymbolizer
    {
        IList<IPattern> Patterns { get; set; }
        ILineSymbolizer OutlineSymbolizer { get; set; }
        void SetOutline(Color outlineColor, double width);
    }

    public class PolygonSymbolizer : IPolygonSymbolizer
    {
        public PolygonSymbolizer()
            : this(Color.LightGreen)
        {
        }

        public PolygonSymbolizer(Color fillColor)
        {
            Patterns = new List<IPattern> { new SimplePattern(fillColor) };
        }

        public PolygonSymbolizer(Color fillColor, Color outlineColor)
            : this(fillColor)
        {
            OutlineSymbolizer = new LineSymbolizer(outlineColor, 1);
        }

        public IList<IPattern> Patterns { get; set; }

        public ILineSymbolizer OutlineSymbolizer { get; set; } = new LineSymbolizer(Color.DarkGray, 1);

        public ScaleMode ScaleMode { get; set; } = ScaleMode.Symbolic;

        public void SetFillColor(Color color)
        {
            foreach (IPattern pattern in Patterns)
            {
                pattern.SetFillColor(color);
            }
        }

        public Color GetFillColor()
        {
            return Patterns.Select(p => p.GetFillColor()).FirstOrDefault();
        }

        public void SetOutline(Color outlineColor, double width)
        {
            OutlineSymbolizer = new LineSymbolizer(outlineColor, width) { IsVisible = OutlineSymbolizer?.IsVisible ?? true };
        }

        public void Draw(Graphics g, Rectangle box)
        {
            var inner = new Rectangle(box.X + 1, box.Y + 1, box.Width - 2, box.Height - 2);
            foreach (IPattern pattern in Patterns)
            {
                using (Brush brush = pattern.CreateBrush())
                {
                    g.FillRectangle(brush, inner);
                }
            }
            if (OutlineSymbolizer != null && OutlineSymbolizer.IsVisible)
            {
                foreach (IStroke stroke in OutlineSymbolizer.Strokes)
                {
                    using (Pen pen = stroke.ToPen(1))
                    {
                        g.DrawRectangle(pen, inner);
                    }
                }
            }
        }
    }

    public interface IImageSymbolizer
    {
        /// <summary>0 (transparent) to 1 (opaque).</summary>
        float Opacity { get; set; }
    }

    public class ImageSymbolizer : IImageSymbolizer
    {
        public float Opacity { get; set; } = 1f;
    }

    /// <summary>How labels are written: font, colour and an optional halo.</summary>
    public class LabelSymbolizer
    {
        public string FontFamily { get; set; } = "Arial";

        public float FontSize { get; set; } = 10f;

        public FontStyle FontStyle { get; set; } = FontStyle.Regular;

        public Color FontColor { get; set; } = Color.Black;

        public bool HaloEnabled { get; set; }

        public Color HaloColor { get; set; } = Color.White;

        public float OffsetX { get; set; } = 4f;

        public float OffsetY { get; set; }

        public Font GetFont()
        {
            return new Font(FontFamily, FontSize, FontStyle);
        }
    }
}
