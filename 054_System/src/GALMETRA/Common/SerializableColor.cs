/*
 * Stores a Color as one packed int, alpha in the top byte then red, green and blue, and rebuilds
 * it with Color.FromArgb.
 */
using System.Drawing;

namespace GALMETRA.Common {
  public class SerializableColor {
    public int Argb { get; set; }

    private SerializableColor() { }
    public SerializableColor(Color color) {
      Argb = (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
    }
    public static SerializableColor FromFont(Color color) {
      return new SerializableColor(color);
    }
    public Color ToColor() {
      return Color.FromArgb(Argb);
    }
  }
}
