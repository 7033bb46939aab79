// Stands in for Infragistics.Win.IGControls.IGMenuItem: a context-menu item that also carries an image
// (drawn beside its text) and clones as an IGMenuItem.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.IGControls
{
    /// <summary>
    /// A MenuItem that draws itself once it is given an image: a 16-pixel image on the left, then
    /// the text. Clones keep the image.
    /// </summary>
    public class IGMenuItem : MenuItem
    {
        Image image;
        public IGMenuItem() { }
        public IGMenuItem(string text, EventHandler onClick) : base(text, onClick) { }

        public Image Image { get => image; set { image = value; OwnerDraw = value != null; } }

        public override MenuItem CloneMenu()
        {
            var clone = new IGMenuItem();
            clone.CloneMenu(this);
            clone.Image = image;
            return clone;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            var size = TextRenderer.MeasureText(Text, SystemFonts.MenuFont);
            e.ItemWidth = size.Width + 24; e.ItemHeight = Math.Max(size.Height + 4, 20);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            e.DrawBackground();
            if (image != null) e.Graphics.DrawImage(image, new Rectangle(e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16));
            TextRenderer.DrawText(e.Graphics, Text, SystemFonts.MenuFont, new Rectangle(e.Bounds.X + 22, e.Bounds.Y, e.Bounds.Width - 22, e.Bounds.Height),
                (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : SystemColors.MenuText, TextFormatFlags.VerticalCenter);
        }
    }
}
