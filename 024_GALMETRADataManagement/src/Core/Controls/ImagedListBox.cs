/*
 * A list box that draws its items itself, with an optional image left of the text. OnDrawItem
 * draws the background and the focus first. For an ImagedListBoxItem whose ImageIndex is valid in
 * ImageList, it draws that image and moves the text to the right of it. Any other item is drawn as
 * plain text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Controls
{
    /// <summary>
    /// A list box that draws each <see cref="ImagedListBoxItem"/> with its image from
    /// <see cref="ImageList"/> before the text; other items are drawn as text.
    /// </summary>
    public class ImagedListBox : ListBox
    {
        private ImageList m_imageList;

        public ImagedListBox()
        {
            // Fixed owner drawing makes every item go through OnDrawItem at one shared height.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// The images the items' ImageIndex refers to.
        /// </summary>
        public ImageList ImageList
        {
            get { return m_imageList; }
            set
            {
                m_imageList = value;
                if (m_imageList != null && DrawMode == DrawMode.OwnerDrawFixed)
                {
                    // Rows grow to fit the images but never shrink. For example, an ItemHeight of
                    // 13 with 16-pixel images becomes 16.
                    ItemHeight = System.Math.Max(ItemHeight, m_imageList.ImageSize.Height);
                }
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 when an empty list is drawn, so only the background and the focus are
            // painted then.
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }

            object item = Items[e.Index];
            Rectangle bounds = e.Bounds;
            ImagedListBoxItem imagedItem = item as ImagedListBoxItem;
            if (imagedItem != null && m_imageList != null && imagedItem.ImageIndex >= 0 && imagedItem.ImageIndex < m_imageList.Images.Count)
            {
                m_imageList.Draw(e.Graphics, bounds.Left, bounds.Top, imagedItem.ImageIndex);
                // The text starts 2 pixels after the image. A 16-pixel image moves the text from
                // Left to Left + 18 and makes it 18 narrower.
                bounds = new Rectangle(bounds.Left + m_imageList.ImageSize.Width + 2, bounds.Top, bounds.Width - m_imageList.ImageSize.Width - 2, bounds.Height);
            }

            // GetItemText gives the same text the list box would show for the item, and text that
            // does not fit is cut with an ellipsis.
            TextRenderer.DrawText(e.Graphics, GetItemText(item), e.Font, bounds, e.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawItem(e);
        }
    }
}
