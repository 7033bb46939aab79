/*
 * A single pie-slice row: a clickable swatch whose background is the slice colour, with a label
 * beside it. Clicking the swatch opens a colour dialog seeded with the current colour, and the
 * Color property reads and writes the swatch directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// One row of the pie settings: a slice's label and its colour, changed by clicking the colour.
    /// </summary>
    public class PieSliceColorControl : UserControl
    {
        private readonly Panel panelColor = new Panel { Location = new Point(6, 3), Size = new Size(40, 18), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
        private readonly Label labelName = new Label { Location = new Point(52, 5), AutoSize = true };

        public PieSliceColorControl()
        {
            // A fixed row height lets rows stack evenly; the swatch is 18 high at y 3.
            Height = 24;
            Controls.Add(panelColor);
            Controls.Add(labelName);
            panelColor.Click += PanelColor_Click;
        }

        public Color Color
        {
            get { return panelColor.BackColor; }
            set { panelColor.BackColor = value; }
        }

        public string Label
        {
            get { return labelName.Text; }
            set { labelName.Text = value; }
        }

        private void PanelColor_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts on the current colour; only OK replaces it, and Cancel leaves
                // the swatch unchanged.
                using (var colorDialog = new Infragistics.UltraColorDialog { Color = Color, StartPosition = FormStartPosition.CenterParent })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                        Color = colorDialog.Color;
                }
            }
            catch (Exception ex)
            {
                // Any failure while showing the dialog is logged and reported here instead of
                // escaping the click handler.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
