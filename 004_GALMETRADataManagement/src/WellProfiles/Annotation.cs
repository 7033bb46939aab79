/*
 * Holds one text-box annotation: its text, box position and size, an optional target point, the
 * target and annotation depths, line thickness, colors and font. The colors are stored in the
 * public ARGB int fields and the font in SerializableFont, which are the members XmlSerializer
 * writes. The XmlIgnore Color and Font properties convert to and from that stored form on every
 * get and set.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class Annotation : IAnnotation
    {
        /// <summary>
        /// These three ints are the stored form of the colors. For example, setting TextColor to
        /// Color.Black stores -16777216, and the getter rebuilds a Color from that ARGB value.
        /// </summary>
        public int TextColorInt;
        public int BoxColorInt;
        public int LineColorInt;

        public SerializableFont SerializableFont { get; set; }
        public string Text { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Point Target { get; set; }
        [XmlIgnore]
        public Color TextColor { get { return Color.FromArgb(TextColorInt); } set { TextColorInt = value.ToArgb(); } }
        [XmlIgnore]
        public Color LineColor { get { return Color.FromArgb(LineColorInt); } set { LineColorInt = value.ToArgb(); } }
        [XmlIgnore]
        public Color BoxColor { get { return Color.FromArgb(BoxColorInt); } set { BoxColorInt = value.ToArgb(); } }
        /// <summary>
        /// TargetColumn and TargetColumnHorizontalRatio are not written to XML, and the copying
        /// constructor does not copy them, so both cases leave them at 0.
        /// </summary>
        [XmlIgnore]
        public int TargetColumn { get; set; }
        [XmlIgnore]
        public double TargetColumnHorizontalRatio { get; set; }
        public float LineThickness { get; set; }
        public bool ShowTarget { get; set; }
        public double TargetDepth { get; set; }
        public double AnnotationDepth { get; set; }

        [XmlIgnore]
        public Font Font { get { return SerializableFont.ToFont(); } set { SerializableFont = new SerializableFont(value); } }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and the stored values then replace
        /// these defaults. Target, TargetDepth and AnnotationDepth keep their zero values.
        /// </summary>
        public Annotation()
        {
            Text = "Annotation";
            TextColor = Color.Black;
            LineColor = Color.Black;
            BoxColor = Color.White;
            LineThickness = 1;
            ShowTarget = false;
            Font = SystemFonts.DefaultFont;
            Location = new Point(0, 0);
            Size = new Size(200, 60);

        }

        public Annotation(IAnnotation annotation)
        {
            if (annotation == null) { throw new ArgumentNullException("annotation", "Source annotation object cannot be null"); }

            Text = annotation.Text;
            Location = new Point(annotation.Location.X, annotation.Location.Y);
            Size = annotation.Size;
            Target = new Point(annotation.Target.X, annotation.Target.Y);
            // Builds a separate Font with the source's style rather than sharing the source's
            // object. The Font setter then keeps it as a SerializableFont.
            Font = new Font(annotation.Font, annotation.Font.Style);
            TextColor = annotation.TextColor;
            LineColor = annotation.LineColor;
            BoxColor = annotation.BoxColor;
            LineThickness = annotation.LineThickness;
            ShowTarget = annotation.ShowTarget;
            TargetDepth = annotation.TargetDepth;
            AnnotationDepth = annotation.AnnotationDepth;
        }
    }
}
