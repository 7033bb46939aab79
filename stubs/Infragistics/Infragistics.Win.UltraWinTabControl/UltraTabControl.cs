// Stands in for Infragistics.Win.UltraWinTabControl: UltraTabControl, UltraTab, UltraTabsCollection,
// UltraTabPageControl and UltraTabSharedControlsPage. The control draws a row of tab headers and shows
// the selected tab's page; the controls of the shared page move onto whichever page is shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : Panel
    {
        internal readonly List<Control> SharedControls = new List<Control>();
    }

    public class UltraTab
    {
        string text = "";
        bool visible = true;
        UltraTabPageControl page;

        public UltraTab() { }
        public UltraTab(string key, string text) { Key = key; this.text = text ?? ""; }

        public string Key { get; set; }
        public object Tag { get; set; }
        public UltraTabControl TabControl { get; internal set; }
        public int Index => TabControl == null ? -1 : TabControl.Tabs.IndexOf(this);
        public string Text { get => text; set { text = value ?? ""; TabControl?.LayoutTabs(); } }
        public bool Visible { get => visible; set { visible = value; TabControl?.TabVisibilityChanged(this); } }
        /// <summary>
        /// Setting Enabled here does not repaint the strip, so a header keeps its old text colour
        /// until some other change invalidates the control, unlike the real tab control, which
        /// redraws on the change.
        /// </summary>
        public bool Enabled { get; set; } = true;
        public bool Selected => TabControl != null && TabControl.SelectedTab == this;

        /// <summary>The page shown for this tab; made on first use when the designer gave none.</summary>
        public UltraTabPageControl TabPage
        {
            get { if (page == null) { TabPage = new UltraTabPageControl(); } return page; }
            set { page = value; if (page != null) { page.Tab = this; TabControl?.AdoptPage(page); } }
        }
        internal Rectangle HeaderBounds;
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        readonly UltraTabControl owner;
        readonly List<UltraTab> tabs = new List<UltraTab>();
        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public int Count => tabs.Count;
        public UltraTab this[int index] => tabs[index];
        public UltraTab this[string key] => tabs.Find(t => t.Key == key) ?? throw new ArgumentException($"No tab has the key '{key}'.", nameof(key));
        public bool Exists(string key) => tabs.Exists(t => t.Key == key);
        public int IndexOf(UltraTab tab) => tabs.IndexOf(tab);

        public UltraTab Add(string key, string text) => Insert(tabs.Count, key, text);
        public UltraTab Insert(int index, string key, string text) { var tab = new UltraTab(key, text); Insert(index, tab); return tab; }
        public void AddRange(UltraTab[] newTabs) { foreach (var t in newTabs) Insert(tabs.Count, t); }

        void Insert(int index, UltraTab tab)
        {
            if (tab.Key != null && Exists(tab.Key)) throw new ArgumentException($"A tab with the key '{tab.Key}' already exists.", nameof(tab));
            tabs.Insert(index, tab);
            tab.TabControl = owner;
            owner.AdoptPage(tab.TabPage);
            owner.TabAdded(tab);
        }

        public void Remove(UltraTab tab)
        {
            if (!tabs.Remove(tab)) return;
            owner.Controls.Remove(tab.TabPage);
            tab.TabControl = null;
            owner.TabAdded(null);
        }

        public IEnumerator<UltraTab> GetEnumerator() => tabs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraTabControl : Control, ISupportInitialize
    {
        const int HeaderHeight = 24;
        UltraTab selected;
        UltraTabSharedControlsPage shared;

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(200, 150);
        }

        public UltraTabsCollection Tabs { get; }
        public event EventHandler SelectedTabChanged;

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get => shared;
            set { shared = value; if (shared != null) { if (!Controls.Contains(shared)) Controls.Add(shared); shared.Visible = false; } }
        }

        public UltraTab SelectedTab
        {
            get => selected;
            set
            {
                if (value == selected || (value != null && value.TabControl != this)) return;
                selected = value;
                foreach (var t in Tabs) t.TabPage.Visible = t == selected;
                if (selected != null && shared != null)
                {
                    if (shared.SharedControls.Count == 0) shared.SharedControls.AddRange(Cast(shared.Controls));
                    foreach (var c in shared.SharedControls) selected.TabPage.Controls.Add(c);
                }
                LayoutTabs();
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public UltraTab ActiveTab { get => SelectedTab; set => SelectedTab = value; }

        static List<Control> Cast(ControlCollection controls) { var list = new List<Control>(); foreach (Control c in controls) list.Add(c); return list; }

        internal void AdoptPage(UltraTabPageControl page)
        {
            if (page.Parent != this) Controls.Add(page);
            page.Visible = page.Tab != null && page.Tab == selected;
            LayoutTabs();
        }

        internal void TabAdded(UltraTab tab)
        {
            if (selected == null || selected.TabControl != this || !selected.Visible) SelectFirstVisible();
            else LayoutTabs();
        }

        internal void TabVisibilityChanged(UltraTab tab)
        {
            if (tab == selected && !tab.Visible) { selected = null; SelectFirstVisible(); }
            else if (selected == null) SelectFirstVisible();
            else LayoutTabs();
        }

        void SelectFirstVisible()
        {
            foreach (var t in Tabs) if (t.Visible) { SelectedTab = t; return; }
            SelectedTab = null;
        }

        internal void LayoutTabs()
        {
            Rectangle pageArea = PageArea;
            int x = 2;
            foreach (var t in Tabs)
            {
                t.TabPage.Bounds = pageArea;
                if (!t.Visible) { t.HeaderBounds = Rectangle.Empty; continue; }
                int w = TextRenderer.MeasureText(t.Text, Font).Width + 16;
                t.HeaderBounds = new Rectangle(x, 2, w, HeaderHeight - 2);
                x += w;
            }
            if (shared != null) shared.Bounds = pageArea;
            Invalidate();
        }

        Rectangle PageArea => new Rectangle(1, HeaderHeight, Math.Max(0, ClientSize.Width - 2), Math.Max(0, ClientSize.Height - HeaderHeight - 1));

        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); if (IsHandleCreated || Tabs.Count > 0) LayoutTabs(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, HeaderHeight - 1, Width - 1, Height - HeaderHeight);
            foreach (var t in Tabs)
            {
                if (!t.Visible) continue;
                var r = t.HeaderBounds;
                if (t == selected) { r.Y -= 2; r.Height += 2; }
                e.Graphics.FillRectangle(t == selected ? SystemBrushes.Window : SystemBrushes.Control, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                TextRenderer.DrawText(e.Graphics, t.Text, Font, r, t.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (var t in Tabs)
                if (t.Visible && t.Enabled && t.HeaderBounds.Contains(e.Location)) { SelectedTab = t; break; }
        }

        public void BeginInit() { }
        public void EndInit() { if (selected == null) SelectFirstVisible(); else LayoutTabs(); }
    }
}
