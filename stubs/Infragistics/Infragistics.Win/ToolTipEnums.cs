// Stands in for Infragistics.Win.ToolTipDisplayStyle, ToolTipImage and Infragistics.Win.ToolTip (added
// with the UltraWinToolTip stand-in): how a tool tip is drawn, which icon it shows, and a tool tip
// shown on demand at a screen point over a control.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007 }
    public enum ToolTipImage { None, Default, Info, Warning, Error }

    public class ToolTip
    {
        readonly Control owner;
        readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
        public ToolTip(Control owner) { this.owner = owner; }
        public string ToolTipText { get; set; } = "";
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        /// <summary>Shows the text at a point in screen coordinates for five seconds.</summary>
        public void Show(Point screenPoint)
        {
            tip.IsBalloon = DisplayStyle == ToolTipDisplayStyle.BalloonTip;
            tip.Show(ToolTipText, owner, owner.PointToClient(screenPoint), 5000);
        }
        public void Hide() => tip.Hide(owner);
    }
}
