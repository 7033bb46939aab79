// Stands in for the layout object model of Infragistics.Win.UltraWinGrid: UltraGridLayout,
// UltraGridOverride, GroupByBox, bands, groups and their collections. Settings that the inner
// DataGridView can show are handed to it by the grid (UltraGridBase.Sync*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Win.SupportDialogs.FilterUIProvider;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGridBase grid) { Grid = grid; Bands = new BandsCollection(this); Override.Changed = () => Grid?.SyncAll(); }
        internal UltraGridBase Grid { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public BandsCollection Bands { get; }
        /// <summary>Bands set up at design time: their columns' settings are taken over when the grid binds.</summary>
        public BandsCollection BandsSerializer => serializer ?? (serializer = new BandsCollection(this));
        BandsCollection serializer;
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public AppearancesCollection Appearances { get; } = new AppearancesCollection();
        public Appearance Appearance { get; set; } = new Appearance();
        public RowSelectorImages RowSelectorImages { get; } = new RowSelectorImages();
        public ScrollBounds ScrollBounds { get; set; }
        AutoFitStyle autoFit;
        public AutoFitStyle AutoFitStyle { get => autoFit; set { autoFit = value; Grid?.SyncAll(); } }
        public ScrollStyle ScrollStyle { get; set; }
        public int MaxColScrollRegions { get; set; } = 10;
        public int MaxRowScrollRegions { get; set; } = 10;
        public int MaxBandDepth { get; set; } = 100;
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public ViewStyle ViewStyle { get; set; } = ViewStyle.MultiBand;
        public ViewStyleBand ViewStyleBand { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public bool UseFixedHeaders { get; set; }
        public LoadStyle LoadStyle { get; set; }
        public RowsCollection Rows => Grid?.Rows;
        public RowScrollRegionsCollection RowScrollRegions => Grid?.RowScrollRegions;
        public UIElement UIElement => Grid?.GetUIElement();

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType type)
        { foreach (var b in Bands) b.PerformAutoResizeColumns(sizeHiddenColumns, type); }

        // Layout files: an XML document of the bands' column settings (and the override's).
        public void Save(string fileName) { using (var s = File.Create(fileName)) Save(s); }
        public void Save(Stream stream) => Save(stream, PropertyCategories.All);
        /// <summary>
        /// Save writes a small XML document holding five override settings and each band's column
        /// settings, not the library's full serialized layout. Files from the real grid and from
        /// this stub can't be read by each other, and Load expects every attribute written here.
        /// </summary>
        public void Save(Stream stream, PropertyCategories categories)
        {
            var root = new XElement("UltraGridLayout", new XAttribute("Categories", categories),
                new XElement("Override",
                    new XAttribute("AllowRowFiltering", Override.AllowRowFiltering),
                    new XAttribute("HeaderClickAction", Override.HeaderClickAction),
                    new XAttribute("AllowUpdate", Override.AllowUpdate),
                    new XAttribute("AllowDelete", Override.AllowDelete),
                    new XAttribute("AllowAddNew", Override.AllowAddNew)));
            if (categories != PropertyCategories.Override)
                foreach (var b in Bands)
                    root.Add(new XElement("Band", new XAttribute("Key", b.Key ?? ""),
                        b.Columns.Select(c => new XElement("Column", new XAttribute("Key", c.Key),
                            new XAttribute("Hidden", c.Hidden), new XAttribute("Width", c.Width),
                            new XAttribute("Caption", c.Header.Caption ?? ""), new XAttribute("VisiblePosition", c.Header.VisiblePosition),
                            new XAttribute("SortIndicator", c.SortIndicator), new XAttribute("Format", c.Format ?? "")))));
            root.Save(stream);
        }

        public void Load(string fileName) { using (var s = File.OpenRead(fileName)) Load(s); }
        public void Load(Stream stream) => Load(stream, PropertyCategories.All);
        public void Load(Stream stream, PropertyCategories categories)
        {
            // One layout is read, as the grid reads one saved object: bytes that an earlier, longer
            // layout left behind it in the file (written over with OpenOrCreate) are not read.
            XElement root;
            using (var reader = System.Xml.XmlReader.Create(stream, new System.Xml.XmlReaderSettings { ConformanceLevel = System.Xml.ConformanceLevel.Fragment, CloseInput = false }))
            {
                reader.MoveToContent();
                root = (XElement)XNode.ReadFrom(reader);
            }
            T E<T>(XElement x, string n) => (T)Enum.Parse(typeof(T), (string)x.Attribute(n));
            var o = root.Element("Override");
            if (o != null)
            {
                Override.AllowRowFiltering = E<DefaultableBoolean>(o, "AllowRowFiltering");
                Override.HeaderClickAction = E<HeaderClickAction>(o, "HeaderClickAction");
                Override.AllowUpdate = E<DefaultableBoolean>(o, "AllowUpdate");
                Override.AllowDelete = E<DefaultableBoolean>(o, "AllowDelete");
                Override.AllowAddNew = E<AllowAddNew>(o, "AllowAddNew");
            }
            if (categories != PropertyCategories.Override)
                foreach (var bx in root.Elements("Band"))
                {
                    var band = Bands.FirstOrDefault(b => (b.Key ?? "") == (string)bx.Attribute("Key"));
                    if (band == null) continue;
                    foreach (var cx in bx.Elements("Column"))
                    {
                        string key = (string)cx.Attribute("Key");
                        if (!band.Columns.Exists(key)) continue;
                        var c = band.Columns[key];
                        c.Hidden = (bool)cx.Attribute("Hidden");
                        c.Width = (int)cx.Attribute("Width");
                        c.Header.Caption = (string)cx.Attribute("Caption");
                        c.Header.VisiblePosition = (int)cx.Attribute("VisiblePosition");
                        c.Format = (string)cx.Attribute("Format") is string f && f.Length > 0 ? f : null;
                        c.SortIndicator = E<SortIndicator>(cx, "SortIndicator");
                    }
                }
            Grid?.SyncAll();
        }
    }

    public class UltraGridOverride
    {
        internal Action Changed;
        /// <summary>
        /// Only properties whose setters go through Set re-sync the grid. Changing the others, such
        /// as HeaderClickAction, AllowDelete or the appearances, triggers no re-sync, whereas the
        /// library's grid reacts to every override setting.
        /// </summary>
        T Set<T>(ref T field, T value) { field = value; Changed?.Invoke(); return value; }
        CellClickAction cellClick; public CellClickAction CellClickAction { get => cellClick; set => Set(ref cellClick, value); }
        public HeaderClickAction HeaderClickAction { get; set; }
        DefaultableBoolean filtering; public DefaultableBoolean AllowRowFiltering { get => filtering; set => Set(ref filtering, value); }
        public FilterUIType FilterUIType { get; set; }
        public UltraGridFilterUIProvider FilterUIProvider { get; set; }
        DefaultableBoolean rowSelectors; public DefaultableBoolean RowSelectors { get => rowSelectors; set => Set(ref rowSelectors, value); }
        AllowAddNew addNew; public AllowAddNew AllowAddNew { get => addNew; set => Set(ref addNew, value); }
        DefaultableBoolean allowUpdate; public DefaultableBoolean AllowUpdate { get => allowUpdate; set => Set(ref allowUpdate, value); }
        public DefaultableBoolean AllowDelete { get; set; }
        public int CellPadding { get; set; }
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance FilterRowAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
        public Appearance AddRowAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public Appearance DataErrorCellAppearance { get; set; } = new Appearance();
        public MergedCellStyle MergedCellStyle { get; set; }
        public SelectType SelectTypeCol { get; set; }
        SelectType selectRow; public SelectType SelectTypeRow { get => selectRow; set => Set(ref selectRow, value); }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeGroupByRow { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public RowSizing RowSizing { get; set; }
        public int RowSizingAutoMaxLines { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public DefaultableBoolean WrapHeaderText { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public AllowGroupMoving AllowGroupMoving { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public FixedRowIndicator FixedRowIndicator { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public ColumnSizingArea ColumnSizingArea { get; set; }
        public int DefaultRowHeight { get; set; } = -1;
    }

    public class GroupByBox
    {
        public UIElementBorderStyle BorderStyle { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public bool Hidden { get; set; }
    }

    public class RowSelectorImages
    {
        public Image ActiveAndDataChangedImage { get; set; }
        public Image DataChangedImage { get; set; }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        readonly List<UltraGridBand> items = new List<UltraGridBand>();
        internal BandsCollection(UltraGridLayout layout) { Layout = layout; }
        internal UltraGridLayout Layout { get; }
        public void Add(UltraGridBand band) { band.Layout = Layout; band.Override.Changed = () => Layout?.Grid?.SyncAll(); items.Add(band); }
        internal void Clear() => items.Clear();
        UltraGridBand unboundRoot;
        /// <summary>Band 0 is there before the grid is bound too (with no columns), as the real grid's root band.</summary>
        public UltraGridBand this[int index] => index == 0 && items.Count == 0 ? (unboundRoot ?? (unboundRoot = new UltraGridBand("", -1) { Layout = Layout })) : items[index];
        public UltraGridBand this[string key] => items.FirstOrDefault(b => b.Key == key) ?? throw new ArgumentException("No band " + key);
        public bool Exists(string key) => items.Any(b => b.Key == key);
        public int Count => items.Count;
        public IEnumerator<UltraGridBand> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex) { Key = key; ParentIndex = parentIndex; Columns = new ColumnsCollection(this); ColumnFilters = new ColumnFiltersCollection(this); SortedColumns = new SortedColumnsCollection(this); }
        public string Key { get; internal set; }
        internal int ParentIndex { get; set; }
        internal string RelationName { get; set; }
        public UltraGridLayout Layout { get; internal set; }
        public int Index => Layout == null ? 0 : Layout.Bands.ToList().IndexOf(this);
        internal UltraGridBand ParentBand => ParentIndex < 0 || Layout == null ? null : Layout.Bands[ParentIndex];
        public ColumnsCollection Columns { get; }
        public ColumnFiltersCollection ColumnFilters { get; }
        public SortedColumnsCollection SortedColumns { get; }
        public GroupsCollection Groups => groups ?? (groups = new GroupsCollection(this));
        GroupsCollection groups;
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public BandHeader Header { get; } = new BandHeader();
        public bool ColHeadersVisible { get; set; } = true;
        public bool HeaderVisible { get; set; }
        public bool GroupHeadersVisible { get; set; } = true;
        public bool Hidden { get; set; }
        public int Indentation { get; set; }
        public int LevelCount { get; set; } = 1;
        public RowLayoutStyle RowLayoutStyle { get; set; }

        /// <summary>Adds a new row to this band's list (through the grid, with its events).</summary>
        public UltraGridRow AddNew() => Layout?.Grid?.AddNewRow(this);

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType type)
        { foreach (var c in Columns) if (sizeHiddenColumns || !c.Hidden) c.PerformAutoResize(type); }

        internal UltraGridBase Grid => Layout?.Grid;
    }

    public class BandHeader
    {
        public string Caption { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
    }

    public class GroupsCollection : IEnumerable<UltraGridGroup>
    {
        readonly List<UltraGridGroup> items = new List<UltraGridGroup>();
        readonly UltraGridBand band;
        internal GroupsCollection(UltraGridBand band) { this.band = band; }
        public UltraGridGroup Add(string key) => Add(key, key);
        public UltraGridGroup Add(string key, string caption) { var g = new UltraGridGroup(key, band); g.Header.Caption = caption; items.Add(g); return g; }
        public void Clear() { foreach (var c in band.Columns) c.RowLayoutColumnInfo.ParentGroup = null; items.Clear(); }
        public int Count => items.Count;
        public UltraGridGroup this[int index] => items[index];
        /// <summary>
        /// A key with no group gives null here, whereas the library's keyed collections throw for
        /// an unknown key, as the band indexer above does.
        /// </summary>
        public UltraGridGroup this[string key] => items.Find(g => g.Key == key);
        public IEnumerator<UltraGridGroup> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class UltraGridGroup
    {
        internal UltraGridGroup(string key, UltraGridBand band) { Key = key; Band = band; }
        public string Key { get; }
        public UltraGridBand Band { get; }
        public GroupHeader Header { get; } = new GroupHeader();
        public RowLayoutColumnInfo RowLayoutGroupInfo { get; } = new RowLayoutColumnInfo();
        public GroupColumnsCollection Columns => new GroupColumnsCollection(this);
    }

    public class GroupHeader
    {
        public string Caption { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public bool Fixed { get; set; }
    }

    /// <summary>The columns whose row-layout parent is a group.</summary>
    public class GroupColumnsCollection : IEnumerable<UltraGridColumn>
    {
        readonly UltraGridGroup group;
        internal GroupColumnsCollection(UltraGridGroup group) { this.group = group; }
        public void Clear() { foreach (var c in this.ToList()) c.RowLayoutColumnInfo.ParentGroup = null; }
        public IEnumerator<UltraGridColumn> GetEnumerator() => group.Band.Columns.Where(c => c.RowLayoutColumnInfo.ParentGroup == group).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowLayoutColumnInfo
    {
        public UltraGridGroup ParentGroup { get; set; }
    }

    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        readonly List<UltraGridColumn> items = new List<UltraGridColumn>();
        readonly UltraGridBand band;
        internal SortedColumnsCollection(UltraGridBand band) { this.band = band; }
        public void Clear()
        {
            foreach (var c in items) c.sortIndicator = SortIndicator.None;
            items.Clear(); band.Grid?.ApplySort(band);
        }
        public void Add(UltraGridColumn column, bool descending)
        {
            column.sortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (!items.Contains(column)) items.Add(column);
            band.Grid?.ApplySort(band);
        }
        internal void Set(UltraGridColumn column)
        {
            if (column.sortIndicator == SortIndicator.None) items.Remove(column);
            else if (!items.Contains(column)) items.Add(column);
        }
        public int Count => items.Count;
        public IEnumerator<UltraGridColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
