// Stands in for Infragistics.Win.UltraWinTabbedMdi: UltraTabbedMdiManager, MdiTab, MdiTabGroup(s) and
// the tab event arguments. The manager shows each visible MDI child of its MdiParent as a tab on a
// strip above the MDI area; each tab group takes a column of that area. A tab click activates its
// form, the close glyph or the context menu's Close raises TabClosing, dragging a tab raises
// TabDragging and, on release, moves it to the group under the mouse or raises TabDropped. With a
// SettingsKey the layout is saved when the MdiParent closes (StoreTab for each tab) and read back
// once it is shown (RestoreTab for each saved tab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.IGControls;

namespace Infragistics.Win.UltraWinTabbedMdi
{
    public class MdiTab
    {
        internal MdiTab(Form form) { Form = form; }
        public Form Form { get; internal set; }
        public MdiTabGroup TabGroup { get; internal set; }
        /// <summary>What StoreTab keeps for the tab in the saved layout, and RestoreTab gets back.</summary>
        public object PersistedInfo { get; set; }
        /// <summary>True for a tab without a form of its own.</summary>
        public bool IsCustomTab => Form == null;
        internal string Text => Form?.Text ?? "";
        internal Rectangle HeaderBounds, CloseBounds;

        public void MoveToGroup(MdiTabGroup group)
        {
            if (group == null || group == TabGroup) return;
            var manager = group.Manager;
            TabGroup?.TabsList.Remove(this);
            TabGroup = group;
            group.TabsList.Add(this);
            manager.RemoveEmptyGroups();
            manager.LayoutTabs();
        }
    }

    public class MdiTabGroup
    {
        internal MdiTabGroup(UltraTabbedMdiManager manager) { Manager = manager; TabManager = new TabStripManager(); }
        internal UltraTabbedMdiManager Manager { get; }
        internal readonly List<MdiTab> TabsList = new List<MdiTab>();
        internal Rectangle Area, Strip;
        /// <summary>The group's drag handling (reached by the shell through reflection to change the cursor).</summary>
        internal TabStripManager TabManager { get; }
        internal MdiTab SelectedTab { get; set; }
    }

    internal class TabStripManager
    {
        internal TabDragManager DragManager { get; } = new TabDragManager();
    }

    internal class TabDragManager
    {
        Cursor noDragCursor = Cursors.No;
        internal Cursor DragCursor { get; } = Cursors.SizeAll;
        /// <summary>The cursor for a point: the drag cursor over the MDI parent, else the no-drag cursor.</summary>
        internal Cursor CursorFor(bool overParent) => overParent ? DragCursor : noDragCursor;
    }

    public class MdiTabGroupsCollection : IEnumerable<MdiTabGroup>
    {
        internal readonly List<MdiTabGroup> List = new List<MdiTabGroup>();
        public int Count => List.Count;
        public MdiTabGroup this[int index] => List[index];
        public IEnumerator<MdiTabGroup> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraTabbedMdiManager : Component, ISupportInitialize
    {
        const int StripHeight = 24;
        Form parent;
        MdiClient client;
        readonly TabStrip strip;
        readonly Dictionary<Form, MdiTab> tabs = new Dictionary<Form, MdiTab>();
        readonly Dictionary<Form, FormBorderStyle> borders = new Dictionary<Form, FormBorderStyle>();
        bool layoutRestored;
        Form lastOpened;
        bool parentShown;

        public UltraTabbedMdiManager() { strip = new TabStrip(this) { Height = StripHeight }; }
        public UltraTabbedMdiManager(IContainer container) : this() { container?.Add(this); }

        public MdiTabGroupsCollection TabGroups { get; } = new MdiTabGroupsCollection();
        /// <summary>
        /// In this stub True only lets a dropped tab start a new group, and groups always sit side
        /// by side as columns of the MDI area and never nest, unlike the real manager, where nested
        /// groups can split a group in the other direction.
        /// </summary>
        public DefaultableBoolean AllowNestedTabGroups { get; set; }
        public string SettingsKey { get; set; } = "";

        public event CancelableMdiTabEventHandler TabClosing;
        public event CancelableMdiTabEventHandler TabDragging;
        public event MdiTabDroppedEventHandler TabDropped;
        public event MdiTabContextMenuEventHandler InitializeContextMenu;
        public event StoreTabEventHandler StoreTab;
        public event RestoreTabEventHandler RestoreTab;

        public Form MdiParent
        {
            get => parent;
            set
            {
                if (parent != null) { parent.MdiChildActivate -= ChildActivated; parent.Shown -= ParentShown; parent.FormClosing -= ParentClosing; parent.Layout -= ParentLayout; parent.Controls.Remove(strip); }
                parent = value;
                if (parent == null) return;
                parent.MdiChildActivate += ChildActivated; parent.Shown += ParentShown; parent.FormClosing += ParentClosing; parent.Layout += ParentLayout;
                AttachClient();
            }
        }

        /// <summary>The tab of the active MDI child.</summary>
        public MdiTab ActiveTab => parent?.ActiveMdiChild != null && tabs.TryGetValue(parent.ActiveMdiChild, out var t) ? t : null;

        /// <summary>The group whose part of the MDI area holds a point in screen coordinates, or null.</summary>
        public MdiTabGroup TabGroupFromPoint(Point screenPoint)
        {
            if (client == null) return null;
            Point p = client.PointToClient(screenPoint);
            foreach (var g in TabGroups) if (g.Area.Contains(p)) return g;
            p = strip.PointToClient(screenPoint);
            foreach (var g in TabGroups) if (g.Strip.Contains(p)) return g;
            return null;
        }

        public void BeginInit() { }
        public void EndInit() => AttachClient();

        void AttachClient()
        {
            if (parent == null || client != null) return;
            client = parent.Controls.OfType<MdiClient>().FirstOrDefault();
            if (client == null) return;
            client.ControlAdded += (s, e) => { if (e.Control is Form f) Adopt(f); };
            client.ControlRemoved += (s, e) => { if (e.Control is Form f) Release(f); };
            client.Resize += (s, e) => { PlaceStrip(); LayoutTabs(); };
            parent.Controls.Add(strip);
            PlaceStrip();
            client.LocationChanged += (s, e) => PlaceStrip();
            foreach (Control c in client.Controls) if (c is Form f) Adopt(f);
        }

        void ParentLayout(object sender, LayoutEventArgs e) { if (client == null) AttachClient(); else PlaceStrip(); }

        /// <summary>Lays the strip over the top of the MDI area.</summary>
        void PlaceStrip()
        {
            strip.Bounds = new Rectangle(client.Left, client.Top, client.Width, StripHeight);
            strip.BringToFront();
        }

        void Adopt(Form form)
        {
            if (tabs.ContainsKey(form)) return;
            if (TabGroups.Count == 0) TabGroups.List.Add(new MdiTabGroup(this));
            var tab = new MdiTab(form) { TabGroup = TabGroups[0] };
            TabGroups[0].TabsList.Add(tab);
            tabs[form] = tab;
            borders[form] = form.FormBorderStyle;
            form.FormBorderStyle = FormBorderStyle.None;
            form.WindowState = FormWindowState.Normal;
            form.VisibleChanged += ChildShown;
            form.TextChanged += ChildChanged;
            lastOpened = form;
            LayoutTabs();
        }

        void Release(Form form)
        {
            if (!tabs.TryGetValue(form, out var tab)) return;
            tab.TabGroup?.TabsList.Remove(tab);
            tabs.Remove(form);
            form.VisibleChanged -= ChildShown;
            form.TextChanged -= ChildChanged;
            if (!form.IsDisposed && borders.TryGetValue(form, out var b)) form.FormBorderStyle = b;
            borders.Remove(form);
            RemoveEmptyGroups();
            LayoutTabs();
        }

        void ChildChanged(object sender, EventArgs e) => LayoutTabs();
        /// <summary>A child shown once the parent is up becomes its group's selected tab and the active form.</summary>
        void ChildShown(object sender, EventArgs e)
        {
            var form = (Form)sender;
            bool select = parentShown && form.Visible && tabs.ContainsKey(form);
            if (select) tabs[form].TabGroup.SelectedTab = tabs[form];
            LayoutTabs();
            if (select) form.Activate();
        }

        void ChildActivated(object sender, EventArgs e)
        {
            var tab = ActiveTab;
            if (tab != null) tab.TabGroup.SelectedTab = tab;
            LayoutTabs();
        }

        internal void RemoveEmptyGroups()
        {
            if (TabGroups.Count > 1) TabGroups.List.RemoveAll(g => g.TabsList.Count == 0);
        }

        internal MdiTabGroup NewGroup()
        {
            var g = new MdiTabGroup(this);
            TabGroups.List.Add(g);
            return g;
        }

        /// <summary>Splits the MDI area into one column per group and shows each group's selected form over its column.</summary>
        internal void LayoutTabs()
        {
            if (client == null) return;
            var groups = TabGroups.Where(g => g.TabsList.Any(t => t.Form.Visible)).ToList();
            Size size = client.ClientSize;
            for (int i = 0; i < groups.Count; i++)
            {
                var g = groups[i];
                int x0 = size.Width * i / groups.Count, x1 = size.Width * (i + 1) / groups.Count;
                g.Area = new Rectangle(x0, StripHeight, x1 - x0, Math.Max(0, size.Height - StripHeight));
                g.Strip = new Rectangle(x0, 0, x1 - x0, StripHeight);
                if (g.SelectedTab == null || !g.TabsList.Contains(g.SelectedTab) || !g.SelectedTab.Form.Visible) g.SelectedTab = g.TabsList.FirstOrDefault(t => t.Form.Visible);
                foreach (var t in g.TabsList)
                    if (t.Form.Visible && !t.Form.IsDisposed) { t.Form.Bounds = g.Area; if (t == g.SelectedTab) t.Form.BringToFront(); }
            }
            foreach (var g in TabGroups.Except(groups)) { g.Area = g.Strip = Rectangle.Empty; }
            strip.Visible = groups.Count > 0;
            if (strip.Visible) strip.BringToFront();
            strip.Invalidate();
        }

        internal IEnumerable<MdiTab> VisibleTabs(MdiTabGroup g) => g.TabsList.Where(t => t.Form.Visible && !t.Form.IsDisposed);

        internal void Select(MdiTab tab)
        {
            tab.TabGroup.SelectedTab = tab;
            tab.Form.Activate();
            LayoutTabs();
        }

        /// <summary>Raises TabClosing; unless cancelled, a form that is still shown is closed.</summary>
        internal void Close(MdiTab tab)
        {
            var e = new CancelableMdiTabEventArgs(tab);
            TabClosing?.Invoke(this, e);
            if (!e.Cancel && tab.Form != null && !tab.Form.IsDisposed && tab.Form.Visible) tab.Form.Close();
            LayoutTabs();
        }

        internal bool OnDragging(MdiTab tab) { var e = new CancelableMdiTabEventArgs(tab); TabDragging?.Invoke(this, e); return !e.Cancel; }

        internal void OnDropped(MdiTab tab, Point screenPoint)
        {
            var group = TabGroupFromPoint(screenPoint);
            if (group != null && group != tab.TabGroup) tab.MoveToGroup(group);
            else if (group == null && parent.Bounds.Contains(screenPoint) && AllowNestedTabGroups == DefaultableBoolean.True && tab.TabGroup.TabsList.Count > 1)
                tab.MoveToGroup(NewGroup());
            TabDropped?.Invoke(this, new MdiTabDroppedEventArgs(tab));
        }

        internal void ShowContextMenu(MdiTab tab, Point location)
        {
            var menu = new ContextMenu();
            // This menu starts with Close as its only item, unlike the real manager, whose tab
            // context menu also offers commands for new horizontal and vertical tab groups and for
            // moving the tab to another group.
            menu.MenuItems.Add(new IGMenuItem("&Close", (s, e) => Close(tab)));
            InitializeContextMenu?.Invoke(this, new MdiTabContextMenuEventArgs(tab, menu));
            menu.Show(strip, location);
        }

        // ---- saved layout ----------------------------------------------------------------------

        string LayoutFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            string.IsNullOrEmpty(Application.ProductName) ? "Application" : Application.ProductName, "TabbedMdi", SettingsKey + ".xml");

        void ParentClosing(object sender, FormClosingEventArgs e)
        {
            if (string.IsNullOrEmpty(SettingsKey) || e.Cancel) return;
            try
            {
                var root = new XElement("TabbedMdiLayout");
                foreach (var g in TabGroups)
                {
                    var ge = new XElement("Group");
                    foreach (var t in g.TabsList)
                    {
                        StoreTab?.Invoke(this, new StoreTabEventArgs(t));
                        if (t.PersistedInfo == null) continue;
                        ge.Add(new XElement("Tab", new XAttribute("Info", t.PersistedInfo.ToString()), new XAttribute("Visible", t.Form != null && t.Form.Visible), new XAttribute("Selected", g.SelectedTab == t)));
                    }
                    root.Add(ge);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(LayoutFile));
                root.Save(LayoutFile);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        void ParentShown(object sender, EventArgs e)
        {
            // The children shown while the parent was loading become visible with it; the last opened one is active.
            parentShown = true;
            if (lastOpened != null && !lastOpened.IsDisposed && lastOpened.Visible && tabs.TryGetValue(lastOpened, out var last)) Select(last);
            if (layoutRestored || string.IsNullOrEmpty(SettingsKey) || !File.Exists(LayoutFile)) return;
            layoutRestored = true;
            XElement root;
            try { root = XElement.Load(LayoutFile); } catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException) { return; }
            var groups = new List<MdiTabGroup>();
            foreach (var ge in root.Elements("Group"))
            {
                MdiTabGroup group = null;
                foreach (var te in ge.Elements("Tab"))
                {
                    var stored = new MdiTab(null) { PersistedInfo = (string)te.Attribute("Info") };
                    var args = new RestoreTabEventArgs(stored, (bool?)te.Attribute("Visible") ?? true);
                    RestoreTab?.Invoke(this, args);
                    if (args.Form == null || !tabs.TryGetValue(args.Form, out var tab)) continue;
                    tab.PersistedInfo = stored.PersistedInfo;
                    if (group == null) group = groups.Count < TabGroups.Count ? TabGroups[groups.Count] : NewGroup();
                    if (tab.TabGroup != group) { tab.TabGroup.TabsList.Remove(tab); tab.TabGroup = group; group.TabsList.Add(tab); }
                    else { group.TabsList.Remove(tab); group.TabsList.Add(tab); }
                    if ((bool?)te.Attribute("Selected") == true) group.SelectedTab = tab;
                }
                if (group != null) groups.Add(group);
            }
            RemoveEmptyGroups();
            LayoutTabs();
        }

        protected override void Dispose(bool disposing) { if (disposing) strip.Dispose(); base.Dispose(disposing); }

        /// <summary>The strip of tab headers above the MDI area.</summary>
        class TabStrip : Control
        {
            readonly UltraTabbedMdiManager manager;
            MdiTab pressed;
            Point pressPoint;
            bool dragging;

            public TabStrip(UltraTabbedMdiManager manager)
            {
                this.manager = manager;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var g = e.Graphics;
                g.Clear(SystemColors.Control);
                var active = manager.ActiveTab;
                foreach (var group in manager.TabGroups)
                {
                    if (group.Strip.IsEmpty) continue;
                    int x = group.Strip.X + 2;
                    foreach (var t in manager.VisibleTabs(group))
                    {
                        int w = Math.Min(220, TextRenderer.MeasureText(t.Text, Font).Width + 30);
                        t.HeaderBounds = new Rectangle(x, 2, w, Height - 2);
                        t.CloseBounds = new Rectangle(x + w - 16, (Height - 12) / 2 + 1, 12, 12);
                        bool selected = t == group.SelectedTab;
                        g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.ControlLight, t.HeaderBounds);
                        g.DrawRectangle(SystemPens.ControlDark, t.HeaderBounds);
                        using (var font = t == active ? new Font(Font, FontStyle.Bold) : null)
                            TextRenderer.DrawText(g, t.Text, font ?? Font, new Rectangle(x + 4, 2, w - 22, Height - 2), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                        g.DrawLine(SystemPens.ControlDarkDark, t.CloseBounds.Left + 2, t.CloseBounds.Top + 2, t.CloseBounds.Right - 2, t.CloseBounds.Bottom - 2);
                        g.DrawLine(SystemPens.ControlDarkDark, t.CloseBounds.Left + 2, t.CloseBounds.Bottom - 2, t.CloseBounds.Right - 2, t.CloseBounds.Top + 2);
                        x += w + 1;
                    }
                    if (group.Strip.X > 0) g.DrawLine(SystemPens.ControlDarkDark, group.Strip.X, 0, group.Strip.X, Height);
                }
            }

            MdiTab TabAt(Point p) => manager.TabGroups.SelectMany(manager.VisibleTabs).FirstOrDefault(t => t.HeaderBounds.Contains(p));

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                var tab = TabAt(e.Location);
                if (tab == null) return;
                if (e.Button == MouseButtons.Right) { manager.Select(tab); manager.ShowContextMenu(tab, e.Location); return; }
                if (e.Button != MouseButtons.Left) return;
                if (tab.CloseBounds.Contains(e.Location)) { manager.Close(tab); return; }
                manager.Select(tab);
                pressed = tab; pressPoint = e.Location; dragging = false;
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (pressed == null || e.Button != MouseButtons.Left) return;
                if (!dragging)
                {
                    var d = SystemInformation.DragSize;
                    if (Math.Abs(e.X - pressPoint.X) <= d.Width && Math.Abs(e.Y - pressPoint.Y) <= d.Height) return;
                    if (!manager.OnDragging(pressed)) { pressed = null; return; }
                    dragging = true;
                    Capture = true;
                }
                Point screen = PointToScreen(e.Location);
                Cursor = pressed.TabGroup.TabManager.DragManager.CursorFor(manager.parent.Bounds.Contains(screen));
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                var tab = pressed;
                pressed = null;
                if (!dragging || tab == null) return;
                dragging = false;
                Capture = false;
                Cursor = Cursors.Default;
                manager.OnDropped(tab, PointToScreen(e.Location));
            }
        }
    }

    public class CancelableMdiTabEventArgs : CancelEventArgs
    {
        public CancelableMdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; }
    }
    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);

    public class MdiTabDroppedEventArgs : EventArgs
    {
        public MdiTabDroppedEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; }
    }
    public delegate void MdiTabDroppedEventHandler(object sender, MdiTabDroppedEventArgs e);

    public class MdiTabContextMenuEventArgs : EventArgs
    {
        public MdiTabContextMenuEventArgs(MdiTab tab, ContextMenu menu) { Tab = tab; ContextMenu = menu; }
        public MdiTab Tab { get; }
        public ContextMenu ContextMenu { get; }
    }
    public delegate void MdiTabContextMenuEventHandler(object sender, MdiTabContextMenuEventArgs e);

    public class StoreTabEventArgs : EventArgs
    {
        public StoreTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; }
    }
    public delegate void StoreTabEventHandler(object sender, StoreTabEventArgs e);

    public class RestoreTabEventArgs : EventArgs
    {
        public RestoreTabEventArgs(MdiTab tab, bool wasVisible) { Tab = tab; WasVisible = wasVisible; }
        public MdiTab Tab { get; }
        /// <summary>The form for the saved tab; a handler sets it when the manager has none.</summary>
        public Form Form { get; set; }
        public bool WasVisible { get; }
    }
    public delegate void RestoreTabEventHandler(object sender, RestoreTabEventArgs e);
}
