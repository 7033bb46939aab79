/*
 * Describes a plot symbol (shape, fill and outline colors, size, connecting line, value range and
 * label) and renders it into a cached bitmap. The attributes drive a property grid and JSON. Each
 * Color is JsonIgnore'd and persisted as an int ARGB "Store" property. The setters that affect
 * drawing raise m_changed, which GetImage checks before redrawing. GetSelectedImage renders this
 * symbol through the ActiveSymbol from ChemistryServices. Random builds symbols with random darker
 * colors, and Clone copies a symbol by a JSON round trip.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;

using Newtonsoft.Json;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    [JsonObject]
    public class Symbol
    {
        /// <summary>
        /// One generator is shared by every call to Random, so symbols made in quick succession
        /// still get different colors and shapes.
        /// </summary>
        private static Random m_random = new Random();

        private Image m_image;
        private Image m_selectedImage;
        /// <summary>
        /// Starts true so that the first GetImage draws. It is protected so the ActiveSymbol
        /// setters can raise it too. GetImage clears it, and that same flag also drives the rebuild
        /// of the selected image.
        /// </summary>
        protected bool m_changed = true;


        private string m_shape = Shapes.Triangle;
        private Color m_fillColor = Color.Black;
        private Color m_outlineColor = Color.Black;
        private float m_outlineThickness = 1;
        private int m_size = 10;
        /// <summary>
        /// Changing this does not mark the image changed, since GetImage never draws the connecting
        /// line. It is persisted through LineColorStore.
        /// </summary>
        [JsonIgnore]
        [Category("Connecting line")]
        [DisplayName("Color")]
        public Color LineColor { get; set; } = Color.Black ;
        /// <summary>
        /// ReadOnly only affects the property grid; the value is still serialized and set by JSON.
        /// </summary>
        [ReadOnly(true)]
        public int Id { get; set; }


        [Category("Symbol")]
		public virtual string Shape
		{ 
			get { return m_shape; } 
			set 
			{ 
				m_shape = value;
				m_changed = true;
			} 
		}


        [JsonIgnore]
        [DisplayName("Color")]
        [Category("Symbol")]
        public virtual Color FillColor 
        { 
            get
            {
                return m_fillColor;
            }
            set
            {
                m_fillColor = value;
                m_changed = true;
            }
        }


        /// <summary>
        /// JSON stores the color as a signed ARGB int, for example Color.Black becomes -16777216.
        /// Reading back goes through FillColor, so it marks the image changed. The round trip keeps
        /// the ARGB value but not a named color, so comparing the Color values of an original and a
        /// copy can fail where comparing their ToArgb values succeeds.
        /// </summary>
        [Browsable(false)]
        public int FillColorStore
        {
            get
            {
                return FillColor.ToArgb();
            }
            set
            {
                FillColor = Color.FromArgb(value);
            }
        }


        [JsonIgnore]
        [DisplayName("Outline color")]
        [Category("Symbol")]
        public virtual Color OutlineColor 
        { 
            get
            {
                return m_outlineColor;
            }
            set
            {
                m_outlineColor = value;
                m_changed = true;
            }
        }


        [Browsable(false)]
        public int OutlineColorStore
        {
            get
            {
                return OutlineColor.ToArgb();
            }
            set
            {
                OutlineColor = Color.FromArgb(value);
            }
        }


        [Category("Symbol")]
        [DisplayName("Outline thickness")]
        public virtual float OutlineThickness
        {
            get
            {
                return m_outlineThickness;
            }
            set
            {
                m_outlineThickness = value;
                m_changed = true;
            }
        }


        [Category("Symbol")]
        public virtual int Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
                m_changed = true;
            }
        }

        /// <summary>
        /// Same ARGB round trip as FillColorStore. It writes the auto-property directly, so
        /// m_changed is left alone.
        /// </summary>
        [Browsable(false)]
        public int LineColorStore
        {
            get
            {
                return LineColor.ToArgb();
            }
            set
            {
                LineColor = Color.FromArgb(value);
            }
        }

        /// <summary>
        /// LineThickness and LineStyle are stored only and have no part in drawing. Their defaults
        /// are 0.
        /// </summary>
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
        /// Each read calls GetImage, so it shares that method's cache and redraw rules.
        /// </summary>
        [ReadOnly(true)]
        [JsonIgnore]
        public Image Preview 
        { 
            get
            {
                return GetImage();
            }
            
        }

        public Symbol()
        { }

        /// <summary>
        /// Draws colors from NextNonBlackColor until R+G+B is at most 600, which rejects very light
        /// colors. For example (250,250,200) sums to 700 and is retried, while (200,150,100) sums
        /// to 450 and is kept.
        /// </summary>
        public static Symbol Random(string shape = null, string label = null, string value1 = null, string value2 = null)
        {
            Color color;
            int total = 0;
            do
            {
                color = m_random.NextNonBlackColor();
                total = color.R + color.G + color.B;
            }
            while (total > 600); // totaly black is 0 and totally white is 765

            // Only a null shape gets a random pick, taken uniformly from the sixteen codes. An
            // explicit shape string is used as given without checking.
            if (shape == null)
            {
                var shapes = Shapes.GetAll();
                shape = shapes[m_random.Next(shapes.Count)];
            }
            // A blank value1 falls back to the label and a blank value2 becomes null. Shapes
            // without fill get a transparent fill, so the random color shows only in the outline
            // and the connecting line.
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
                Shape = shape
            };
        }

        

        /// <summary>
        /// The char shape becomes a one-letter code, so 'C' gives a circle. LineColor stays black
        /// and the line thickness and style stay 0.
        /// </summary>
        public Symbol(string label, string value1, string value2, Color color, char shape)
        {
            Label = label;
            Value1 = value1;
            Value2 = value2;
            Size = 10;
            FillColor = color;
            OutlineColor = color;
            OutlineThickness = 1;
            Shape = shape.ToString();
        }

        /// <summary>
        /// Fetches the ActiveSymbol from the service, points it at this symbol and renders it. The
        /// ActiveSymbol's own SourceSymbol setter forces it to redraw. This method does not clear
        /// this symbol's m_changed, so until GetImage has run, every call renders again.
        /// </summary>
        public Image GetSelectedImage()
        {
            if (m_selectedImage == null || m_changed)
            {
                ActiveSymbol active = ChemistryServices.Symbols.GetActiveSymbol();
                active.SourceSymbol = this;

                m_selectedImage = active.GetImage();
            }
            return m_selectedImage;
        }

        /// <summary>
        /// Redraws only when there is no cached bitmap or a drawing property has changed. The
        /// bitmap is Size by Size pixels, so a Size of zero or less makes the Bitmap constructor
        /// throw.
        /// </summary>
        public Image GetImage()
        {
            if (m_image == null || m_changed)
            {
                Bitmap image = new Bitmap(Size, Size);
                image.MakeTransparent();

                PointF[] polygonPoints = null;
                // The pen width is at least 1 even when OutlineThickness is 0 or negative. Closed
                // shapes skip their outline when the thickness is not positive, but the line-based
                // shapes always draw with this pen.
                Pen outlinePen = new Pen(OutlineColor, (float)Math.Max(OutlineThickness, 1));
                Brush fillBrush = new SolidBrush(FillColor);

                using (Graphics dc = Graphics.FromImage((Image)image))
                {
                    // A null or unknown code falls to default and is drawn as the triangle.
                    switch (Shape)
                    {
                        case Shapes.Triangle:
                        default:

                            // Far edges use Size - 1 so they stay inside the bitmap. Size / 2 is
                            // integer division here; with Size 10 the apex is at (5,0) and the
                            // base runs from (0,9) to (9,9).
                            polygonPoints = new PointF[] { 
									new PointF(Size / 2, 0), 
									new PointF(0, Size - 1), 
									new PointF(Size - 1, Size - 1) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            break;

                        case Shapes.UpsideDownTriangle:

                            polygonPoints = new PointF[] { 
									new PointF(Size / 2F, Size - 1), 
									new PointF(0, 0), 
									new PointF(Size - 1, 0) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            break;

                        case Shapes.Circle:

                            dc.FillEllipse(fillBrush, 0, 0, Size - 1, Size - 1);
                            if (OutlineThickness > 0) dc.DrawEllipse(outlinePen, 0, 0, Size - 1, Size - 1);
                            break;

                        case Shapes.Square:

                            dc.FillRectangle(fillBrush, 0, 0, Size - 1, Size - 1);
                            if (OutlineThickness > 0) dc.DrawRectangle(outlinePen, 0, 0, Size - 1, Size - 1);
                            break;

                        case Shapes.Diamond:

                            polygonPoints = new PointF[] { 
									new PointF(Size / 2.0F, 0), 
									new PointF(Size - 1, Size / 2.0F), 
									new PointF(Size / 2.0F, Size - 1), 
									new PointF(0, Size / 2.0F) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            break;

                        // The line shapes first paint the whole bitmap with the fill brush. With
                        // the transparent fill that Random gives them, only the strokes show; an
                        // opaque fill colors the full square.
                        case Shapes.Plus:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            dc.DrawLine(outlinePen, 0, Size / 2.0F, Size - 1, Size / 2.0F);
                            break;

                        case Shapes.Cross:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, 0, 0, Size - 1, Size - 1);
                            dc.DrawLine(outlinePen, 0, Size - 1, Size - 1, 0);
                            break;

                        case Shapes.Asterisk:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            // The diagonals run between quarter and three-quarter height. With
                            // Size 10 one goes from (0,2.5) to (9,7.5).
                            dc.DrawLine(outlinePen, 0, (float)(Size * 0.25), Size - 1, (float)(Size * 0.75));
                            dc.DrawLine(outlinePen, 0, (float)(Size * 0.75), Size - 1, (float)(Size * 0.25));
                            break;

                        case Shapes.LineStar:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            dc.DrawLine(outlinePen, 0, Size / 2.0F, Size - 1, Size / 2.0F);
                            dc.DrawLine(outlinePen, 0, 0, Size - 1, Size - 1);
                            dc.DrawLine(outlinePen, 0, Size - 1, Size - 1, 0);
                            break;

                        // Two overlapping triangles form the star. With Size 10 the upward one is
                        // (5,0),(0,8),(9,8) and the downward one is (0,2),(9,2),(5,9).
                        case Shapes.Star:

                            polygonPoints = new PointF[] { 
									new PointF(Size / 2.0F, 0), 
									new PointF(0, Size / 5.0F * 4), 
									new PointF(Size - 1, Size / 5.0F * 4) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);

                            polygonPoints = new PointF[] { 
									new PointF(0, Size / 5.0F), 
									new PointF(Size - 1, Size / 5.0F), 
									new PointF(Size / 2.0F, Size - 1) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);

                            break;

                        case Shapes.FilledReticle:

                            // The cross lines are drawn before the circle, so the filled circle
                            // covers their middle. The circle spans the central half, from 2.5 to
                            // 7.5 when Size is 10.
                            dc.DrawLine(outlinePen, 0, Size / 2.0F, Size - 1, Size / 2.0F);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            dc.FillEllipse(fillBrush, Size / 4.0F, Size / 4.0F, Size / 2.0F, Size / 2.0F);
                            if (OutlineThickness > 0) dc.DrawEllipse(outlinePen, Size / 4.0F, Size / 4.0F, Size / 2.0F, Size / 2.0F);
                            break;

                        case Shapes.Target:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, 0, Size / 2.0F, Size - 1, Size / 2.0F);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            dc.DrawEllipse(outlinePen, 0, 0, Size - 1, Size - 1);
                            break;

                        case Shapes.Reticle:

                            dc.FillRectangle(fillBrush, 0, 0, Size, Size);
                            dc.DrawLine(outlinePen, 0, Size / 2.0F, Size - 1, Size / 2.0F);
                            dc.DrawLine(outlinePen, Size / 2.0F, 0, Size / 2.0F, Size - 1);
                            dc.DrawEllipse(outlinePen, Size / 4.0F, Size / 4.0F, Size / 2.0F, Size / 2.0F);
                            break;

                        // The lower-left triangle is filled. The full square outline is drawn even
                        // when OutlineThickness is not positive, using the minimum pen width of 1.
                        case Shapes.HalfBox:

                            polygonPoints = new PointF[] { 
									new PointF(0, 0), 
									new PointF(0, Size - 1), 
									new PointF(Size - 1, Size - 1) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            dc.DrawRectangle(outlinePen, 0, 0, Size - 1, Size - 1);
                            break;

                        // A narrow diamond, full height and spanning x from Size/4 to 3*Size/4.
                        case Shapes.VerticleDiamond:

                            polygonPoints = new PointF[] { 
									new PointF(Size / 2F, 0), 
									new PointF(Size / 4F, Size / 2F), 
									new PointF(Size / 2F, Size - 1),
									new PointF(Size / 4F * 3, Size / 2F) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            break;

                        case Shapes.HorizontalDiamond:

                            polygonPoints = new PointF[] { 
									new PointF(0, Size / 2F), 
									new PointF(Size / 2F, Size / 4F), 
									new PointF(Size - 1,Size / 2F),
									new PointF(Size / 2F, Size / 4F * 3) };

                            dc.FillPolygon(fillBrush, polygonPoints);
                            if (OutlineThickness > 0) dc.DrawPolygon(outlinePen, polygonPoints);
                            break;
                    }
                }

                // Clearing the flag makes later calls reuse m_image. Dropping m_selectedImage
                // makes the next GetSelectedImage render again from the new state.
                m_changed = false;
                m_image = image;
                m_selectedImage = null;
            }

            return m_image;
        }

        /// <summary>
        /// Copies only what JSON sees. Colors travel through their Store ints, the cached images
        /// are not copied, and the copy starts with m_changed true. The result is always a plain
        /// Symbol, so cloning an ActiveSymbol keeps its effective values but loses its source and
        /// override flags.
        /// </summary>
        public Symbol Clone()
        {
            return JsonConvert.DeserializeObject<Symbol>(JsonConvert.SerializeObject(this));
        }
    }
}
