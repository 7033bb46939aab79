/*
 * Legend entry whose symbol is a color ramp. The creator sets ColorRamp, and LegendSymbolPainted
 * draws it with a dark gray border. Nothing is drawn while the ramp is null.
 */
using System.ComponentModel;
using System.Drawing;
using DotSpatial.Symbology;
using GALMETRA.Common;

namespace DotSpatial.Symbology
{
    [ToolboxItem(false)]
    public class ColorRampLegendItem : LegendItem
    {
        private ColorRamp _colorRamp;

        public ColorRampLegendItem()
            : base()
        {
            this.Configure();
        }

        /// <summary>
        /// Gets or sets the color ramp drawn as the legend symbol.
        /// </summary>
        public virtual ColorRamp ColorRamp
        {
            get { return _colorRamp; }
            set { _colorRamp = value; }
        }

        public override Size GetLegendSymbolSize()
        {
            return new Size(64, 16);
        }

        public override void LegendSymbolPainted(Graphics g, Rectangle box)
        {
            if (_colorRamp != null)
            {
                // The ramp is placed 48 pixels to the right of the box origin and keeps the box's
                // own width and height.
                Rectangle r = new Rectangle(box.X + 48, box.Y, box.Width, box.Height);
                _colorRamp.DrawTo(g, r);

                g.DrawRectangle(Pens.DarkGray, r);
            }
        }

        private void Configure()
        {
            this.LegendSymbolMode = SymbolMode.Symbol;


            this.LegendType = LegendType.Custom;
        }
    }
}
