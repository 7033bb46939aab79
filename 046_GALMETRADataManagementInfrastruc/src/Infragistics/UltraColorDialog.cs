using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics
{
    /// <summary>
    /// Colour picker shown as a form, so callers can place it (StartPosition) and read the chosen
    /// Color after OK. A palette of swatches picks at once; "More colours..." opens the system
    /// colour dialog for any other colour.
    /// </summary>
    public class UltraColorDialog : Form
    {
        private static readonly Color[] PaletteColors =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.DarkGray, Color.Silver, Color.LightGray, Color.Gainsboro, Color.White,
            Color.Maroon, Color.DarkRed, Color.Red, Color.OrangeRed, Color.Orange, Color.Gold, Color.Yellow, Color.LightYellow,
            Color.DarkGreen, Color.Green, Color.ForestGreen, Color.LimeGreen, Color.Lime, Color.YellowGreen, Color.PaleGreen, Color.Honeydew,
            Color.Navy, Color.DarkBlue, Color.Blue, Color.RoyalBlue, Color.DodgerBlue, Color.DeepSkyBlue, Color.LightBlue, Color.AliceBlue,
            Color.Indigo, Color.Purple, Color.DarkViolet, Color.Magenta, Color.Violet, Color.Pink, Color.Brown, Color.Tan,
        };

        private readonly Panel m_preview;
        private Color m_color = Color.Black;

        public UltraColorDialog()
        {
            Text = "Color";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(8 * 24 + 16, 5 * 24 + 80);

            for (int i = 0; i < PaletteColors.Length; i++)
            {
                var swatch = new Panel
                {
                    BackColor = PaletteColors[i],
                    BorderStyle = BorderStyle.FixedSingle,
                    Bounds = new Rectangle(8 + (i % 8) * 24, 8 + (i / 8) * 24, 20, 20),
                };
                swatch.Click += (s, e) => Color = ((Panel)s).BackColor;
                swatch.DoubleClick += (s, e) => { Color = ((Panel)s).BackColor; DialogResult = DialogResult.OK; };
                Controls.Add(swatch);
            }

            int y = 8 + 5 * 24 + 4;
            m_preview = new Panel { BorderStyle = BorderStyle.FixedSingle, Bounds = new Rectangle(8, y, 44, 24), BackColor = m_color };
            var more = new Button { Text = "More colours...", Bounds = new Rectangle(60, y, 8 * 24 - 52, 24) };
            more.Click += MoreColours_Click;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(8, y + 32, 90, 24) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(8 * 24 + 8 - 90, y + 32, 90, 24) };
            Controls.AddRange(new Control[] { m_preview, more, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The colour shown selected; set it before ShowDialog to seed the dialog.
        /// </summary>
        public Color Color
        {
            get { return m_color; }
            set
            {
                m_color = value;
                m_preview.BackColor = value;
            }
        }

        private void MoreColours_Click(object sender, EventArgs e)
        {
            using (var dialog = new ColorDialog { Color = m_color, FullOpen = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Color = dialog.Color;
                }
            }
        }
    }
}
