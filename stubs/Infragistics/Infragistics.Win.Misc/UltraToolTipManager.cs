// Stands in for Infragistics.Win.UltraWinToolTip.UltraToolTipManager and UltraToolTipInfo: tool tips
// (title and text) set per control, shown when the mouse rests on the control or on demand at a point.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        { ToolTipText = toolTipText; ToolTipImage = toolTipImage; ToolTipTitle = toolTipTitle; Enabled = enabled; }
        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public DefaultableBoolean Enabled { get; set; }
    }

    public class UltraToolTipManager : Component
    {
        readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
        readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
        Control shownOn;

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        public Control ContainingControl { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }

        /// <summary>Sets the tip a control shows when the mouse rests on it.</summary>
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
            bool on = info != null && info.Enabled != DefaultableBoolean.False;
            // A single ToolTip serves every control and only the text is set here, so hover tips
            // show no image and carry whatever title ShowToolTip last set, unlike the real
            // manager, which shows each control's own title on hover.
            tip.SetToolTip(control, on ? info.ToolTipText : null);
        }

        /// <summary>Shows a control's tip now at a point in screen coordinates.</summary>
        public void ShowToolTip(Control control, Point screenPoint)
        {
            if (!infos.TryGetValue(control, out var info) || info == null || info.Enabled == DefaultableBoolean.False) return;
            tip.ToolTipTitle = info.ToolTipTitle ?? "";
            tip.IsBalloon = DisplayStyle == ToolTipDisplayStyle.BalloonTip;
            tip.ToolTipIcon = info.ToolTipImage == ToolTipImage.Info || info.ToolTipImage == ToolTipImage.Default ? ToolTipIcon.Info : info.ToolTipImage == ToolTipImage.Warning ? ToolTipIcon.Warning : info.ToolTipImage == ToolTipImage.Error ? ToolTipIcon.Error : ToolTipIcon.None;
            tip.Show(info.ToolTipText ?? "", control, control.PointToClient(screenPoint));
            shownOn = control;
        }

        public void HideToolTip()
        {
            if (shownOn != null) tip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }
}
