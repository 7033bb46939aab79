/*
 * Holds a chart marker's shape, colours, size, connecting-line style and range label, and draws
 * the marker into a cached bitmap. Setting the shape, fill, outline or size raises m_changed,
 * which makes the next GetImage redraw; connecting-line and range properties do not. Colours are
 * kept out of JSON and travel instead through the ARGB integer *Store properties. That is what
 * lets Clone copy a symbol with a JSON round trip. Random builds a symbol with a generated colour
 * and, unless one is given, a random shape.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Core.Services;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.Core.Services
{
    [JsonObject]
    public class Symbol
    {
        /// <summary>
        /// One shared generator for every Random call, so symbols created in quick succession still
        /// get different values.
        /// </summary>
        private static Random m_random = new Random();

        /// <summary>
        /// Starts true so the first GetImage always draws. Only GetImage clears it.
        /// </summary>
        protected bool m_changed = true;

        private string m_shape = Shapes.Triangle;

        private Color m_fillColor = Color.Black;

        private Color m_outlineColor = Color.Black;

        private float m_outlineThickness = 1;

        private int m_size = 10; 

        [ReadOnly(true)]
        public int Id { get; set; }

        [Category("Symbol")]
        public virtual string Shape
        {
            get { return m_shape; }
            set { m_shape = value; m_changed = true; }
        }

        [JsonIgnore]
        [Category("Symbol")]
        [DisplayName("Color")]
        public virtual Color FillColor
        {
            get { return m_fillColor; }
            set { m_fillColor = value; m_changed = true; }
        }

        /// <summary>
        /// Serialized in place of FillColor. The setter goes through FillColor, so loading JSON
        /// also marks the image as changed.
        /// </summary>
        [Browsable(false)]
        public int FillColorStore
        {
            get { return FillColor.ToArgb(); }
            set { FillColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// Does not touch m_changed because the connecting line is not part of the marker bitmap.
        /// </summary>
        [JsonIgnore]
        [Category("Connecting line")]
        [DisplayName("Color")]
        public Color LineColor { get; set; } = Color.Black;      

        [JsonIgnore]
        [Category("Symbol")]
        [DisplayName("Outline color")]
        public virtual Color OutlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; m_changed = true; }
        }

        [Browsable(false)]
        public int OutlineColorStore
        {
            get { return OutlineColor.ToArgb(); }
            set { OutlineColor = Color.FromArgb(value); }
        }

        [Category("Symbol")]
        [DisplayName("Outline thickness")]
        public virtual float OutlineThickness
        {
            get { return m_outlineThickness; }
            set { m_outlineThickness = value; m_changed = true; }
        }

        [Category("Symbol")]
        public virtual int Size
        {
            get { return m_size; }
            set { m_size = value; m_changed = true; }
        }
            
        [Browsable(false)]
        public int LineColorStore
        {
            get { return LineColor.ToArgb(); }
            set { LineColor = Color.FromArgb(value); }
        }

        [Category("Connecting line")]
        [DisplayName("Thickness")]
        public float LineThickness { get; set; }

        [Category("Connecting line")]
        [DisplayName("Style")]
        public int LineStyle { get; set; }

        [Category("Range")]
        [DisplayName("From")]
        public string Value1 { get; set; }

        [Category("Range")]
        [DisplayName("To")]
        public string Value2 { get; set; }

        [Category("Range")]
        public string Label { get; set; }

        /// <summary>
        /// Creates a new random symbol
        /// </summary>
        public static Symbol Random(string shape = null, string label = null, string value1 = null, string value2 = null)
        {
            int colorValue = 0;
            Color color;

            // Don't select something too light
            do
            {
                // Each R+G+B sum above 600 is rejected and redrawn. For example, (250,200,180)
                // sums to 630 and is rejected, while (200,200,180) sums to 580 and is kept.
                color = m_random.NextNonBlackColor();
                colorValue = color.R + color.G + color.B;
            } while (colorValue > 600);

            if (shape == null)
            {
                var shapes = Shapes.GetAll();
                // Picks one of the sixteen codes with equal chance.
                shape = shapes[m_random.Next(shapes.Count)];
            }

            return new Symbol
            {
                Value1 = string.IsNullOrWhiteSpace(value1) ? label : value1,
                Value2 = string.IsNullOrWhiteSpace(value2) ? null : value2,
                Label = label,
                Size = 10,
                FillColor = Shapes.HasFill(shape) ? color : Color.Transparent,
                OutlineColor = color,
                OutlineThickness = 1,
                LineColor = color,
                Shape = shape,
            };
        }

        public Symbol()
        { }

        /// <summary>
        /// The char is turned into a one-letter code, so 'C' becomes the Circle code. LineColor
        /// keeps its Black default here.
        /// </summary>
        public Symbol(string label, string value1, string value2, Color color, char shape)
        {
            this.Label = label;
            this.Value1 = value1;
            this.Value2 = value2;
            this.Size = 10;
            this.FillColor = color;
            this.OutlineColor = color;
            this.OutlineThickness = 1;
            this.Shape = shape.ToString();
        }

        public Image GetSelectedImage()
        {
            // Rebuilds whenever m_changed is set. GetImage also drops this cache, so the next call
            // after a redraw builds it again.
            if (m_selectedImage == null || m_changed)
            {
                var activeSymbol = Services.ChemicalServices.Symbols.GetActiveSymbol();
                // Hands this symbol to the shared active symbol, which then draws the highlighted
                // version.
                activeSymbol.SourceSymbol = this;
                m_selectedImage = activeSymbol.GetImage();
            }
            return m_selectedImage;
        }

        private Image m_image, m_selectedImage;

        public Image GetImage()
        {
            if (m_image == null || m_changed)
            {
                // A square bitmap of Size pixels. Most coordinates stop at Size - 1 so outlines
                // stay inside the last pixel row and column.
                var bitmap = new Bitmap(Size, Size);
                bitmap.MakeTransparent();

                PointF[] points = null;
                // The pen is at least 1 wide. The line-only shapes below draw with it even when
                // OutlineThickness is 0, while filled shapes skip their outline.
                var pen = new Pen(OutlineColor, Math.Max(OutlineThickness, 1));
                var brush = new SolidBrush(FillColor);

                using (var g = Graphics.FromImage(bitmap))
                {
					// An unknown code matches no case and leaves a blank transparent bitmap.
					switch (Shape)
					{
						case Shapes.Triangle:
							// Size / 2 is integer division here, so with Size 11 the apex sits at
							// x = 5. The other shapes use 2.0f and would place it at 5.5.
							points = new PointF[]
							{
								new PointF(Size / 2, 0),
								new PointF(0, Size - 1),
								new PointF(Size - 1, Size - 1)
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
						case Shapes.UpsideDownTriangle:
							points = new PointF[]
							{
								new PointF(Size / 2.0f, Size - 1),
								new PointF(0, 0),
								new PointF(Size - 1, 0)
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
						case Shapes.Circle:
							g.FillEllipse(brush, 0, 0, Size - 1, Size - 1);
							if (OutlineThickness > 0) g.DrawEllipse(pen, 0, 0, Size - 1, Size - 1);
							break;
						case Shapes.Square:
							g.FillRectangle(brush, 0, 0, Size - 1, Size - 1);
							if (OutlineThickness > 0) g.DrawRectangle(pen, 0, 0, Size - 1, Size - 1);
							break;
						case Shapes.Diamond:
							// Corners sit at the edge midpoints. With Size 10 they are (5,0),
							// (9,5), (5,9) and (0,5).
							points = new PointF[]
							{
								new PointF(Size / 2.0f, 0),
								new PointF(Size - 1, Size / 2.0f),
								new PointF(Size / 2.0f, Size - 1),
								new PointF(0, Size / 2.0f),
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
						case Shapes.Plus:
							// Covers the whole bitmap with the fill colour, which stays invisible
							// when Random has made the fill Transparent.
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							g.DrawLine(pen, 0, Size / 2.0f, Size - 1, Size / 2.0f);
							break;
						case Shapes.Cross:
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, 0, 0, Size - 1, Size - 1);
							g.DrawLine(pen, 0, Size - 1, Size - 1, 0);
							break;
						case Shapes.Asterisk:
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							// The two diagonals run from a quarter to three quarters of the
							// height, so with Size 10 they go from y = 2.5 to y = 7.5.
							g.DrawLine(pen, 0, Size * 0.25f, Size - 1, Size * 0.75f);
							g.DrawLine(pen, 0, Size * 0.75f, Size - 1, Size * 0.25f);
							break;
						case Shapes.LineStar:
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							g.DrawLine(pen, 0, Size / 2.0f, Size - 1, Size / 2.0f);
							g.DrawLine(pen, 0, 0, Size - 1, Size - 1);
							g.DrawLine(pen, 0, Size - 1, Size - 1, 0);
							break;
						case Shapes.Star:
							// The star is two overlapping triangles. The upward one has its base
							// at 4/5 of the height, and the downward one has its top edge at 1/5.
							// With Size 10 these are y = 8 and y = 2.
							points = new PointF[]
							{
								new PointF(Size / 2.0f, 0),
								new PointF(0, Size / 5.0f * 4),
								new PointF(Size - 1, Size / 5.0f * 4)
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0)
							{
								g.DrawPolygon(pen, points);
							}

							points = new PointF[]
							{
								new PointF(0, Size / 5.0f),
								new PointF(Size - 1, Size / 5.0f),
								new PointF(Size / 2.0f, Size - 1)
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
						case Shapes.FilledReticle:
							g.DrawLine(pen, 0, Size / 2.0f, Size - 1, Size / 2.0f);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							// The filled circle has half the bitmap's width and is centred on the
							// crosshair, spanning 2.5 to 7.5 for Size 10.
							g.FillEllipse(brush, Size / 4.0f, Size / 4.0f, Size / 2.0f, Size / 2.0f);
							if (OutlineThickness > 0) g.DrawEllipse(pen, Size / 4.0f, Size / 4.0f, Size / 2.0f, Size / 2.0f);
							break;
						case Shapes.Target:
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, 0, Size / 2.0f, Size - 1, Size / 2.0f);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							g.DrawEllipse(pen, 0, 0, Size - 1, Size - 1);
							break;
						case Shapes.Reticle:
							g.FillRectangle(brush, 0, 0, Size, Size);
							g.DrawLine(pen, 0, Size / 2.0f, Size - 1, Size / 2.0f);
							g.DrawLine(pen, Size / 2.0f, 0, Size / 2.0f, Size - 1);
							g.DrawEllipse(pen, Size / 4.0f, Size / 4.0f, Size / 2.0f, Size / 2.0f);
							break;
						case Shapes.HalfBox:
							// Fills the lower-left triangle, then outlines the full square around
							// it.
							points = new PointF[]
							{
								new PointF(0, 0),
								new PointF(0, Size - 1),
								new PointF(Size - 1, Size - 1),
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							g.DrawRectangle(pen, 0, 0, Size - 1, Size - 1);
							break;
						case Shapes.VerticleDiamond:
							// Uses only the middle half of the width. With Size 10, x runs from
							// 2.5 to 7.5.
							points = new PointF[]
							{
								new PointF(Size/2.0f, 0),
								new PointF(Size/4.0f, Size/2.0f),
								new PointF(Size/2.0f, Size- 1),
								new PointF(Size/4.0f*3, Size/2.0f),
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
						case Shapes.HorizontalDiamond:
							// Uses only the middle half of the height. With Size 10, y runs from
							// 2.5 to 7.5.
							points = new PointF[]
							{
								new PointF(0, Size / 2.0f),
								new PointF(Size / 2.0f, Size / 4.0f),
								new PointF(Size - 1, Size / 2.0f),
								new PointF(Size / 2.0f, Size / 4.0f * 3),
							};
							g.FillPolygon(brush, points);
							if (OutlineThickness > 0) g.DrawPolygon(pen, points);
							break;
					}
				}

                m_changed = false;
                m_image = bitmap;
                // Drawing a new image makes the cached highlighted image stale, so it is dropped
                // here.
                m_selectedImage = null;
            }

            return m_image;
        }

        public Symbol Clone()
        {
            // Only public state survives the round trip, so the clone has empty image caches and
            // m_changed set. Colours are copied through the *Store integers, and Id is copied as
            // well.
            return JsonConvert.DeserializeObject<Symbol>(JsonConvert.SerializeObject(this));
        }

        [ReadOnly(true)]
        [JsonIgnore]
        public Image Preview => GetImage();
    }
}
