using Infragistics;
using Infragistics.Win;
using Infragistics.Win.Misc;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Defines Panel extension
    /// </summary>
    public static class PanelExtensions
    {
        /// <summary>
        /// Adjust background color of panel with ColorDialog
        /// </summary>
        /// <param name="panel">Pasnel to Adjust</param>
        public static void ChangeColor(this Panel panel)
        {
            // Starts from the current colour so that cancelling leaves the panel unchanged.
            UltraColorDialog dlg = new UltraColorDialog();
            dlg.Color = panel.BackColor;
            dlg.StartPosition = FormStartPosition.CenterParent;

            // Disposes the dialog after use; the colour is applied only when the user confirms
            // with OK.
            using (UltraColorDialog dialog = dlg)
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    panel.BackColor = dialog.Color;
                }
            }
        }
    }
}
