/*
 * Stores a Color as one packed ARGB integer in a settable property, so it can be kept as a plain
 * number, and ToColor rebuilds the Color from it.
 */
using System.Drawing;
using System.Xml.Serialization;
using GALMETRA.Common;

namespace GALMETRA.Common
{
    public class SerializableColor
    {
        public int Argb { get; set; }

        private SerializableColor() { }

        public SerializableColor(Color color)
        {
            // Alpha goes in the top byte, so an opaque color has the sign bit set and Argb is
            // negative. Color.FromArgb reads the same layout back.
            Argb = (color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B << 0);
        }

        public static SerializableColor FromFont(Color color)
        {
            return new SerializableColor(color);
        }

        public Color ToColor()
        {
            return Color.FromArgb(Argb);
        }
    }
}
