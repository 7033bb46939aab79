/*
 * Copies a Font's family name, unit, size and style into settable properties for serialization;
 * ToFont passes the same unit back, so Size keeps its meaning.
 */
using System.Drawing;

namespace GALMETRA.Common {
  public class SerializableFont {
    public string FontFamily { get; set; }
    public GraphicsUnit GraphicsUnit { get; set; }
    public float Size { get; set; }
    public FontStyle Style { get; set; }

    private SerializableFont() { }
    public SerializableFont(Font f) {
      FontFamily = f.FontFamily.Name;
      GraphicsUnit = f.Unit;
      Size = f.Size;
      Style = f.Style;
    }

    public static SerializableFont FromFont(Font f) {
      return new SerializableFont(f);
    }
    public Font ToFont() {
      return new Font(FontFamily, Size, Style, GraphicsUnit);
    }
  }
}
