/*
 * Lets the user pick a panel's background colour in an UltraColorDialog centred on its parent and
 * opened on the current colour; the panel changes only when the dialog returns OK.
 */
using System.Windows.Forms;
using Infragistics;

namespace System.Windows.Forms
{
    public static class PanelExtensions
    {
        public static void ChangeColor(this Panel panel)
        {
            using (var dialog = new UltraColorDialog())
            {
                dialog.Color = panel.BackColor;
                dialog.StartPosition = FormStartPosition.CenterParent;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    panel.BackColor = dialog.Color;
                }
            }
        }
    }
}
