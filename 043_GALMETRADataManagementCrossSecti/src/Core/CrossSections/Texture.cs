using System.Drawing;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// A fill of interpretation polygons and well intervals: a pattern bitmap (a soil's image) or,
    /// made from a colour, a plain 32x32 bitmap of that colour. Id is the layer or soil item id.
    /// </summary>
    public class Texture : ITexture
    {
        public Texture(int id)
        {
            Id = id;
        }

        public Texture(int id, Color color) : this(id)
        {
            Color = color;
            Bitmap = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(Bitmap))
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 0, 0, 32, 32);
            }
        }

        public int Id { get; private set; }

        public string Name { get; set; }

        public Color Color { get; set; }

        public Bitmap Bitmap { get; set; }

        public override string ToString() { return Name; }
    }
}
