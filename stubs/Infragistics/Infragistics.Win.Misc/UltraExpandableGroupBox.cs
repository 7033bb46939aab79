// Stands in for Infragistics.Win.Misc.UltraExpandableGroupBox and UltraExpandableGroupBoxPanel: a
// group box whose header (caption and expansion indicator) collapses it to the header and expands it
// back to ExpandedSize, raising ExpandedStateChanging (cancelable) and ExpandedStateChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum GroupBoxViewStyle { Default, Office2003, Office2007, Trapezoid, VisualStudio2005, XP }
    public enum GroupBoxHeaderPosition { Default, TopLeft, TopRight, TopOnBorder, TopInsideBorder, TopOutsideBorder, BottomOnBorder, BottomInsideBorder, BottomOutsideBorder, LeftOnBorder, LeftInsideBorder, LeftOutsideBorder, LeftTop, Left, RightOnBorder, RightInsideBorder, RightOutsideBorder }
    public enum GroupBoxCaptionAlignment { Default, Near, Center, Far, Left }
    public enum GroupBoxVerticalTextOrientation { Default, Horizontal, Up, BottomToTop, VerticalFacingInside, VerticalLeftToRight }

    public class UltraExpandableGroupBoxPanel : Panel { }

    public class UltraExpandableGroupBox : Control, ISupportInitialize
    {
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so every property set between them takes
        /// effect at once; the Infragistics control uses them to hold back its work until
        /// initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        const int HeaderExtent = 22;
        bool expanded = true;
        Size expandedSize;
        Appearance header, content;

        public UltraExpandableGroupBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            UpdatePadding();
        }

        public event CancelEventHandler ExpandedStateChanging;
        public event EventHandler ExpandedStateChanged;

        public Image ExpansionIndicatorCollapsed { get; set; }
        public Image ExpansionIndicatorExpanded { get; set; }
        /// <summary>
        /// ViewStyle, and VerticalTextOrientation below, are only stored: OnPaint draws the same
        /// flat header for every value, while Infragistics draws the header and border in the look
        /// each view style names.
        /// </summary>
        public GroupBoxViewStyle ViewStyle { get; set; }
        public GroupBoxCaptionAlignment CaptionAlignment { get; set; }
        public GroupBoxVerticalTextOrientation VerticalTextOrientation { get; set; }
        public Appearance HeaderAppearance { get => header ?? (header = new Appearance()); set => header = value; }
        public Appearance ContentAreaAppearance { get => content ?? (content = new Appearance()); set { content = value; if (Panel != null) AppearanceUse.Apply(Panel, value); } }

        GroupBoxHeaderPosition position;
        public GroupBoxHeaderPosition HeaderPosition { get => position; set { position = value; UpdatePadding(); Invalidate(); } }

        /// <summary>The size the box takes while expanded.</summary>
        public Size ExpandedSize { get => expandedSize.IsEmpty ? Size : expandedSize; set { expandedSize = value; if (expanded) Size = value; } }

        public UltraExpandableGroupBoxPanel Panel { get; private set; }

        bool Vertical => position.ToString().StartsWith("Left") || position.ToString().StartsWith("Right") || position == GroupBoxHeaderPosition.Left;
        bool AtBottom => position.ToString().StartsWith("Bottom");
        bool AtRight => position.ToString().StartsWith("Right");

        Rectangle HeaderBounds =>
            Vertical ? new Rectangle(AtRight ? Width - HeaderExtent : 0, 0, HeaderExtent, Height)
                     : new Rectangle(0, AtBottom ? Height - HeaderExtent : 0, Width, HeaderExtent);

        void UpdatePadding() =>
            Padding = Vertical ? (AtRight ? new Padding(1, 1, HeaderExtent, 1) : new Padding(HeaderExtent, 1, 1, 1))
                               : (AtBottom ? new Padding(1, 1, 1, HeaderExtent) : new Padding(1, HeaderExtent, 1, 1));

        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                var e = new CancelEventArgs();
                ExpandedStateChanging?.Invoke(this, e);
                if (e.Cancel) return;
                if (!value && expandedSize.IsEmpty) expandedSize = Size;
                expanded = value;
                if (Panel != null) Panel.Visible = value;
                if (Dock == DockStyle.None || Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Left || Dock == DockStyle.Right)
                    Size = value ? ExpandedSize : Vertical ? new Size(HeaderExtent + 2, Height) : new Size(Width, HeaderExtent + 2);
                Invalidate();
                ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The content area beside the header, where the panel is docked.</summary>
        public override Rectangle DisplayRectangle
        {
            get { var r = ClientRectangle; var p = Padding; return new Rectangle(r.X + p.Left, r.Y + p.Top, Math.Max(0, r.Width - p.Horizontal), Math.Max(0, r.Height - p.Vertical)); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is UltraExpandableGroupBoxPanel p) { Panel = p; p.Dock = DockStyle.Fill; p.Visible = expanded; if (content != null) AppearanceUse.Apply(p, content); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            Rectangle h = HeaderBounds;
            Color back = header != null && !header.BackColor.IsEmpty ? header.BackColor : SystemColors.ControlLight;
            using (var b = new SolidBrush(back)) g.FillRectangle(b, h);
            g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            Image indicator = expanded ? ExpansionIndicatorExpanded : ExpansionIndicatorCollapsed;
            var glyph = new Rectangle(h.X + 3, h.Y + 3, 16, 16);
            if (indicator != null) g.DrawImage(indicator, glyph);
            else TextRenderer.DrawText(g, expanded ? "\u25B2" : "\u25BC", Font, glyph, ForeColor);
            Color fore = header != null && !header.ForeColor.IsEmpty ? header.ForeColor : ForeColor;
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | (CaptionAlignment == GroupBoxCaptionAlignment.Center ? TextFormatFlags.HorizontalCenter : CaptionAlignment == GroupBoxCaptionAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left);
            if (!Vertical) TextRenderer.DrawText(g, Text, Font, new Rectangle(h.X + 22, h.Y, h.Width - 26, h.Height), fore, flags);
            else
            {
                var state = g.Save();
                g.TranslateTransform(h.X + h.Width / 2f, h.Y + h.Height / 2f);
                g.RotateTransform(-90);
                using (var brush = new SolidBrush(fore))
                using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(Text, Font, brush, new RectangleF(-h.Height / 2f + 22, -h.Width / 2f, h.Height - 22, h.Width), sf);
                g.Restore(state);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (HeaderBounds.Contains(e.Location)) Expanded = !Expanded;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
    }
}
