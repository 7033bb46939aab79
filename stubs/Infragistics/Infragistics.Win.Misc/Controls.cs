// Stands in for Infragistics.Win.Misc UltraPanel, UltraLabel, UltraButton,
// UltraSplitter, UltraGridBagLayoutManager and Infragistics.Win.UltraWinProgressBar.UltraProgressBar:
// Windows Forms controls that take an Appearance.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    internal static class AppearanceUse
    {
        /// <summary>Copies an appearance's set colours, font and text alignment onto a control.</summary>
        public static void Apply(Control c, Appearance a, Action<ContentAlignment> align = null)
        {
            if (a == null) return;
            if (!a.BackColor.IsEmpty) c.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) c.ForeColor = a.ForeColor;
            var f = a.FontData.ToFont(c.Font);
            if (f != null) c.Font = f;
            if (align != null && (a.TextHAlign != HAlign.Default || a.TextVAlign != VAlign.Default))
            {
                int h = a.TextHAlign == HAlign.Center ? 1 : a.TextHAlign == HAlign.Right ? 2 : 0;
                int v = a.TextVAlign == VAlign.Top ? 0 : a.TextVAlign == VAlign.Bottom ? 2 : 1;
                align((ContentAlignment)(1 << (h + 4 * v)));
            }
        }
    }

    /// <summary>A panel whose children go in its ClientArea.</summary>
    public class UltraPanel : Control
    {
        public UltraPanel()
        {
            ClientArea = new UltraPanelClientArea { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }
        public UltraPanelClientArea ClientArea { get; }
    }

    public class UltraPanelClientArea : Panel { }

    public class UltraLabel : Label
    {
        Appearance appearance;
        public UltraLabel() { AutoSize = false; }
        public Appearance Appearance { get => appearance ?? (appearance = new Appearance()); set { appearance = value; AppearanceUse.Apply(this, value, a => TextAlign = a); } }
        public bool WrapText { get; set; } = true;
        protected override void OnCreateControl() { base.OnCreateControl(); AppearanceUse.Apply(this, appearance, a => TextAlign = a); }
    }

    public class UltraButton : Button
    {
        Appearance appearance;
        public Appearance Appearance { get => appearance ?? (appearance = new Appearance()); set { appearance = value; Apply(); } }
        public new Size Padding { get => new Size(base.Padding.Left, base.Padding.Top); set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); }
        void Apply()
        {
            AppearanceUse.Apply(this, appearance, a => TextAlign = a);
            if (appearance?.Image is Image img) { Image = img; TextImageRelation = TextImageRelation.ImageBeforeText; }
        }
        protected override void OnCreateControl() { base.OnCreateControl(); Apply(); }
    }

    /// <summary>A splitter; a double click collapses the control it sizes and a second one restores RestoreExtent.</summary>
    public class UltraSplitter : Splitter
    {
        public int RestoreExtent { get; set; }
        public bool Collapsed { get; private set; }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Control target = Target();
            if (target == null) return;
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            if (!Collapsed) { RestoreExtent = vertical ? target.Width : target.Height; if (vertical) target.Width = 0; else target.Height = 0; }
            else if (vertical) target.Width = RestoreExtent; else target.Height = RestoreExtent;
            Collapsed = !Collapsed;
        }

        /// <summary>The control docked on the same side just before the splitter.</summary>
        Control Target()
        {
            if (Parent == null) return null;
            for (int i = Parent.Controls.GetChildIndex(this) + 1; i < Parent.Controls.Count; i++)
                if (Parent.Controls[i].Dock == Dock && Parent.Controls[i].Visible) return Parent.Controls[i];
            return null;
        }
    }

    /// <summary>Lays out a container's controls; the plain Windows Forms layout is kept (no constraints are set by the code).</summary>
    public class UltraGridBagLayoutManager : Component, ISupportInitialize
    {
        public UltraGridBagLayoutManager() { }
        public UltraGridBagLayoutManager(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar
    {
        /// <summary>The text the real control draws over the bar ("[Formatted]" shows the percentage).</summary>
        [Browsable(true)] public override string Text { get => base.Text; set => base.Text = value; }
    }
}
