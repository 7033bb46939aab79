/*
 * Copies a Font's family name, unit, size and style into plain settable properties so the font can
 * be stored as simple values. ToFont builds a new Font from those same four values, so no other
 * font details are kept.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace GALMETRA.Common
{
    public class SerializableFont
    {
        public string FontFamily { get; set; }
        public GraphicsUnit GraphicsUnit { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }

        private SerializableFont() { }

        public SerializableFont(Font f)
        {
            FontFamily = f.FontFamily.Name;
            GraphicsUnit = f.Unit;
            Size = f.Size;
            Style = f.Style;
        }

        public static SerializableFont FromFont(Font f)
        {
            return new SerializableFont(f);
        }

        public Font ToFont()
        {
            // The family is passed by name, so rebuilding depends on a family of that name being
            // available on the machine.
            return new Font(FontFamily, Size, Style, GraphicsUnit);
        }
    }
}
