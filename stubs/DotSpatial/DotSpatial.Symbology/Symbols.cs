// Stands in for DotSpatial.Symbology's symbols, strokes and patterns (DotSpatial): Size2D,
// Position2D, PointShape, ScaleMode, ISymbol with SimpleSymbol, CharacterSymbol and PictureSymbol,
// IStroke with SimpleStroke, IPattern with SimplePattern and HatchPattern, drawn with GDI+ around
// the origin of the graphics they are given.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace DotSpatial.Symbology
{
    public class Size2D
    {
        public Size2D()
        {
        }

        public Size2D(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public class Position2D
    {
        public Position2D()
        {
        }

        public Position2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public enum PointShape
    {
        Undefined,
        Diamond,
        Ellipse,
        Hexagon,
        Pentagon,
        Rectangle,
        Star,
        Triangle
    }

    /// <summary>How symbol sizes are read: in pixels (Simple, Symbolic) or in map units (Geographic).</summary>
    public enum ScaleMode
    {
        Simple,
        Symbolic,
        Geographic
    }

    public interface ISymbol
    {
        /// <summary>Pixels right (X) and up (Y) from the point to the centre of the symbol.</summary>
        Position2D Offset { get; set; }
        Size2D Size { get; set; }
        /// <summary>Draws the symbol centred on the origin of g, its size multiplied by scale.</summary>
        void Draw(Graphics g, double scale);
    }

    public abstract class Symbol : ISymbol
    {
        public Position2D Offset { get; set; } = new Position2D();

        public Size2D Size { get; set; } = new Size2D(4, 4);

        public void Draw(Graphics g, double scale)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform((float)(Offset.X * scale), (float)(-Offset.Y * scale));
            OnDraw(g, (float)(Size.Width * scale), (float)(Size.Height * scale));
            g.Restore(state);
        }

        protected abstract void OnDraw(Graphics g, float width, float height);

        /// <summary>The fill colour of the symbol.</summary>
        public abstract Color GetColor();

        public abstract void SetColor(Color color);
    }

    public class SimpleSymbol : Symbol
    {
        public SimpleSymbol()
        {
        }

        public SimpleSymbol(Color color, PointShape shape, double size)
        {
            Color = color;
            PointShape = shape;
            Size = new Size2D(size, size);
        }

        public Color Color { get; set; } = Color.Blue;

        public PointShape PointShape { get; set; } = PointShape.Ellipse;

        public bool UseOutline { get; set; } = true;

        public Color OutlineColor { get; set; } = Color.Black;

        public double OutlineWidth { get; set; } = 1;

        public override Color GetColor() => Color;

        public override void SetColor(Color color) => Color = color;

        protected override void OnDraw(Graphics g, float width, float height)
        {
            using (GraphicsPath path = ShapePath(PointShape, width, height))
            using (var brush = new SolidBrush(Color))
            {
                g.FillPath(brush, path);
                if (UseOutline && OutlineWidth > 0)
                {
                    using (var pen = new Pen(OutlineColor, (float)OutlineWidth))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        internal static GraphicsPath ShapePath(PointShape shape, float width, float height)
        {
            var path = new GraphicsPath();
            float w = width / 2, h = height / 2;
            switch (shape)
            {
                case PointShape.Rectangle:
                    path.AddRectangle(new RectangleF(-w, -h, width, height));
                    break;
                case PointShape.Diamond:
                    path.AddPolygon(new[] { new PointF(0, -h), new PointF(w, 0), new PointF(0, h), new PointF(-w, 0) });
                    break;
                case PointShape.Triangle:
                    path.AddPolygon(new[] { new PointF(0, -h), new PointF(w, h), new PointF(-w, h) });
                    break;
                case PointShape.Pentagon:
                case PointShape.Hexagon:
                case PointShape.Star:
                    int corners = shape == PointShape.Pentagon ? 5 : shape == PointShape.Hexagon ? 6 : 10;
                    var points = new PointF[corners];
                    for (int i = 0; i < corners; i++)
                    {
                        double angle = -Math.PI / 2 + 2 * Math.PI * i / corners;
                        float r = shape == PointShape.Star && i % 2 == 1 ? 0.4f : 1f;
                        points[i] = new PointF((float)(w * r * Math.Cos(angle)), (float)(h * r * Math.Sin(angle)));
                    }
                    path.AddPolygon(points);
                    break;
                default:
                    path.AddEllipse(-w, -h, width, height);
                    break;
            }
            return path;
        }
    }

    public class CharacterSymbol : Symbol
    {
        public CharacterSymbol()
        {
        }

        public CharacterSymbol(char character, string fontFamilyName, Color color)
        {
            Character = character;
            FontFamilyName = fontFamilyName;
            Color = color;
        }

        public char Character { get; set; } = '+';

        public string FontFamilyName { get; set; } = "Arial";

        public Color Color { get; set; } = Color.Black;

        public override Color GetColor() => Color;

        public override void SetColor(Color color) => Color = color;

        protected override void OnDraw(Graphics g, float width, float height)
        {
            using (var font = new Font(FontFamilyName, Math.Max(1f, height), GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(Color))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(Character.ToString(), font, brush, PointF.Empty, format);
            }
        }
    }

    public class PictureSymbol : Symbol
    {
        public PictureSymbol()
        {
        }

        public PictureSymbol(Image image, double size)
        {
            Image = image;
            Size = new Size2D(size, size * (image == null || image.Width == 0 ? 1 : (double)image.Height / image.Width));
        }

        public Image Image { get; set; }

        /// <summary>The image as PNG bytes, so that it can be stored with the symbology.</summary>
        public byte[] ImageData
        {
            get
            {
                if (Image == null)
                {
                    return null;
                }
                using (var stream = new MemoryStream())
                {
                    Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            set
            {
                Image = value == null ? null : Image.FromStream(new MemoryStream(value));
            }
        }

        public override Color GetColor() => Color.Empty;

        public override void SetColor(Color color)
        {
        }

        protected override void OnDraw(Graphics g, float width, float height)
        {
            if (Image != null)
            {
                g.DrawImage(Image, -width / 2, -height / 2, width, height);
            }
        }
    }

    public interface IStroke
    {
        Color Color { get; set; }
        double Width { get; set; }
        Pen ToPen(double scale);
    }

    public class SimpleStroke : IStroke
    {
        public SimpleStroke()
        {
        }

        public SimpleStroke(double width, Color color)
        {
            Width = width;
            Color = color;
        }

        public Color Color { get; set; } = Color.Black;

        public double Width { get; set; } = 1;

        public DashStyle DashStyle { get; set; } = DashStyle.Solid;

        public Pen ToPen(double scale)
        {
            return new Pen(Color, (float)Math.Max(0.5, Width * scale)) { DashStyle = DashStyle };
        }
    }

    public interface IPattern
    {
        Brush CreateBrush();
        Color GetFillColor();
        void SetFillColor(Color color);
    }

    public class SimplePattern : IPattern
    {
        public SimplePattern()
        {
        }

        public SimplePattern(Color fillColor)
        {
            FillColor = fillColor;
        }

        public Color FillColor { get; set; } = Color.LightGreen;

        public Brush CreateBrush() => new SolidBrush(FillColor);

        public Color GetFillColor() => FillColor;

        public void SetFillColor(Color color) => FillColor = color;
    }

    public class HatchPattern : IPattern
    {
        public HatchStyle HatchStyle { get; set; } = HatchStyle.Horizontal;

        public Color ForeColor { get; set; } = Color.Black;

        public Color BackColor { get; set; } = Color.Transparent;

        public Brush CreateBrush() => new HatchBrush(HatchStyle, ForeColor, BackColor);

        public Color GetFillColor() => ForeColor;

        public void SetFillColor(Color color) => ForeColor = color;
    }
}
