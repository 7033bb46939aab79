using System.ComponentModel;
using System.Drawing;
using DotSpatial.Symbology;

namespace DotSpatial.Symbology
{
    /// <summary>
    /// Legend item that draws an image as its symbol.
    /// </summary>
    [ToolboxItem(false)]
    public class ImageLegendItem : LegendItem
    {
        private System.Drawing.Image _image;

        /// <summary>
        /// Creates a new instance of the ImageLegendItem
        /// </summary>
        public ImageLegendItem()
            : base()
        {
            this.Configure();
        }

        /// <summary>
        /// Gets or sets the image drawn as the legend symbol.
        /// </summary>
        public virtual System.Drawing.Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        public override Size GetLegendSymbolSize()
        {
            // Same 64 by 16 symbol size as the colour ramp item, so the two line up in the legend.
            return new Size(64, 16);
        }

        public override void LegendSymbolPainted(Graphics g, Rectangle box)
        {
            if (_image != null)
            {
                Size psize = GetLegendSymbolSize();
                // The offset is the symbol width less 16, which gives 48 with the 64 pixel width,
                // the same shift as the colour ramp item.
                Rectangle r = new Rectangle(box.X + psize.Width - 16, box.Y, box.Width, box.Height);
                g.DrawImage(_image, r);
            }
        }

        private void Configure()
        {
            this.LegendSymbolMode = SymbolMode.Symbol;

            // A custom legend type makes the legend paint this item through LegendSymbolPainted.
            this.LegendType = LegendType.Custom;
        }
    }
}
