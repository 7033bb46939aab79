/*
 * Builds the About dialog in code. The product's about image sits at the top, a text block in the
 * middle gives name, edition, bitness, version, build and licence serial, and an OK button at the
 * bottom both accepts and cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Help > About: the product's about image, name, edition, version, build and licence serial.
    /// </summary>
    public class AboutForm : BaseForm
    {
        public AboutForm()
        {
            IProduct product = Product.CurrentProduct;

            // A product without an about image gets a picture box of zero height, so only the text
            // and the button take space.
            PictureBox picture = new PictureBox
            {
                Dock = DockStyle.Top,
                Image = product.AboutScreen,
                SizeMode = PictureBoxSizeMode.Zoom,
                Height = product.AboutScreen != null ? product.AboutScreen.Height : 0
            };
            // The name and edition are joined, then trimmed so an empty edition leaves no trailing
            // space before the bitness.
            Label details = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = string.Join(Environment.NewLine,
                    (product.ProductName + " " + product.Edition).Trim() + " " + product.Bitness,
                    "Version " + product.ProductVersion + " (build " + Application.ProductVersion + ")",
                    "Licence " + Licensing.Instance.GetSerialNumber())
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

            // Docked controls are laid out from the last one added, so the fill label is added
            // first and takes whatever the picture and the button leave free.
            Controls.Add(details);
            Controls.Add(picture);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
            // The width is the image width but at least 400, and the height is the picture plus
            // 120 for the text and the button. For example, a 300 by 200 image gives a client area
            // of 400 by 320.
            ClientSize = new Size(Math.Max(picture.Image?.Width ?? 0, 400), picture.Height + 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + product.ProductName;
        }
    }
}
