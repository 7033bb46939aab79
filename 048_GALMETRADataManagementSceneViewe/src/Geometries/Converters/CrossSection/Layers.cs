/*
 * Defines an XML-serializable object tree rooted at NewDataSet: Layer, Item and root elements
 * under the root, Orders grouping Model, Geology and HydroGeology lists, and Layouts, Layout and
 * LayoutBHLPDisp nesting layout entries. Each class keeps public double-underscore fields that
 * XmlSerializer reads and writes, each wrapped by an [XmlIgnore] property, and the list properties
 * create their list on first read. DepthFirstTraversal raises the type's static
 * DepthFirstTraversalEvent for the node, then recurses into each child list in field order,
 * passing the node as parent and the same context down. Classes with a single child list also
 * offer Add, an indexer, Count, Clear, Remove and an enumerator over that list.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    
    /// <summary>
    /// XML type Layers; its Layer entries are written as repeated Layer elements directly inside
    /// it, with no extra wrapping element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Layers")]
    [Serializable]
    public class Layers : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one subscription receives every Layers node visited in any tree, and the
        /// handler stays attached until removed with -=. Each class in this file has its own
        /// separate event, so a visitor subscribes once per type it cares about.
        /// </summary>
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// The field XmlSerializer fills and writes, one Layer element per entry; a null field
        /// writes no Layer elements.
        /// </summary>
        [XmlElement(Type = typeof(Layer), ElementName = "Layer", IsNullable = false)]
        public List<Layer> __Layer;
        /// <summary>
        /// The getter creates an empty list when the field is null, so callers never get null;
        /// setting null is allowed, and the next read replaces it with a new empty list. XmlIgnore
        /// keeps the same data from being mapped a second time through the property.
        /// </summary>
        [XmlIgnore]
        public List<Layer> Layer { get { if (__Layer == null) __Layer = new List<Layer>(); return __Layer; } set { __Layer = value; } }
        
        public Layers() {
        }

        /// <summary>
        /// Has no body for this type, so calling it changes nothing.
        /// </summary>
        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Pre-order walk: the event sees this node before any child, then each Layer is visited
        /// with this object as its parent. It reads __Layer rather than Layer, so a list that was
        /// never created is skipped and no empty list is allocated.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__Layer != null) {
            foreach (Layer i in __Layer) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        /// <summary>
        /// [field: NonSerialized] keeps subscribers out of binary serialization of the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// DispId -4 marks this as the COM enumerator member; a public GetEnumerator also lets C#
        /// foreach walk a Layers directly, with items typed as object.
        /// </summary>
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.Layer.GetEnumerator();
        }

        /// <summary>
        /// Goes through the lazy property, so it works on a new or freshly loaded instance; null
        /// and repeated entries are accepted as List&lt;T&gt; accepts them.
        /// </summary>
        public void Add(Layer obj)
        {
            this.Layer.Add(obj);
        }

        /// <summary>
        /// Read-only; an index outside 0 to Count-1 throws ArgumentOutOfRangeException from the
        /// underlying list.
        /// </summary>
        [XmlIgnore]
        public Layer this[int index]
        {
            get
            {
                return this.Layer[index];
            }
        }

        /// <summary>
        /// Reading it creates the list if absent, so a new instance reports 0.
        /// </summary>
        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.Layer.Count;
            }
        }

        public void Clear()
        {
            this.Layer.Clear();
        }

        /// <summary>
        /// Looks the item up by index and then removes by equality, which drops the first equal
        /// entry. For [A, B, A], Remove(2) fetches A, removes index 0 and leaves [B, A].
        /// </summary>
        public Layer Remove(int index)
        {
            Layer x = this.Layer[index];
            this.Layer.Remove(x);
            return x;
        }

        /// <summary>
        /// Removes the first entry equal to obj; returns false and leaves the list unchanged when
        /// there is none.
        /// </summary>
        public bool Remove(Layer obj)
        {
            return this.Layer.Remove(obj);
        }
    }

    /// <summary>
    /// Same members and behavior as Layers, but mapped to XML type XLayers and with its own static
    /// event, so Layers handlers do not see XLayers nodes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="XLayers")]
    [Serializable]
    public class XLayers : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        [XmlElement(Type = typeof(Layer), ElementName = "Layer", IsNullable = false)]
        public List<Layer> __Layer;
        [XmlIgnore]
        public List<Layer> Layer { get { if (__Layer == null) __Layer = new List<Layer>(); return __Layer; } set { __Layer = value; } }
        
        public XLayers() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Raises XLayers' event, not the Layers event, before visiting the Layer children.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__Layer != null) {
            foreach (Layer i in __Layer) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.Layer.GetEnumerator();
        }

        public void Add(Layer obj)
        {
            this.Layer.Add(obj);
        }

        [XmlIgnore]
        public Layer this[int index]
        {
            get
            {
                return this.Layer[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.Layer.Count;
            }
        }

        public void Clear()
        {
            this.Layer.Clear();
        }

        public Layer Remove(int index)
        {
            Layer x = this.Layer[index];
            this.Layer.Remove(x);
            return x;
        }

        public bool Remove(Layer obj)
        {
            return this.Layer.Remove(obj);
        }
    }

    /// <summary>
    /// XML type Orders with three independent lists written as Model, Geology and HydroGeology
    /// elements; it has no list helpers, so callers work through the list properties.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Orders")]
    [Serializable]
    public class Orders : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// All three lists follow the same pattern of a serialized field plus an ignored property
        /// that creates an empty list on first read.
        /// </summary>
        [XmlElement(Type=typeof(Model), ElementName="Model", IsNullable=false)]
        public List<Model> __Model;
        [XmlIgnore]
        public List<Model> Model { get { if (__Model == null) __Model = new List<Model>(); return __Model; } set { __Model = value; } }
        [XmlElement(Type = typeof(Geology), ElementName = "Geology", IsNullable = false)]
        public List<Geology> __Geology;
        [XmlIgnore]
        public List<Geology> Geology { get { if (__Geology == null) __Geology = new List<Geology>(); return __Geology; } set { __Geology = value; } }
        [XmlElement(Type = typeof(HydroGeology), ElementName = "HydroGeology", IsNullable = false)]
        public List<HydroGeology> __HydroGeology;
        [XmlIgnore]
        public List<HydroGeology> HydroGeology { get { if (__HydroGeology == null) __HydroGeology = new List<HydroGeology>(); return __HydroGeology; } set { __HydroGeology = value; } }
        
        public Orders() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Visits this node, then every Model, then every Geology, then every HydroGeology, each
        /// group in list order, and skips a list that is still null. With Model [m1] and Geology
        /// [g1, g2], handlers see Orders, m1, then m1's items, then g1 with its items, then g2 with
        /// its items.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__Model != null) {
            foreach (Model i in __Model) {
                i.DepthFirstTraversal(this, context);
            }
        }
        if (__Geology != null) {
            foreach (Geology i in __Geology) {
                i.DepthFirstTraversal(this, context);
            }
        }
        if (__HydroGeology != null) {
            foreach (HydroGeology i in __HydroGeology) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// XML type Model holding PItem entries, with the same list helpers as Layers.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Model")]
    [Serializable]
    public class Model : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// The element name is Item, not the C# type name, so changing ElementName changes which
        /// tag is read and written.
        /// </summary>
        [XmlElement(Type=typeof(PItem), ElementName="Item", IsNullable=false)]
        public List<PItem> __PItem;
        [XmlIgnore]
        public List<PItem> PItem { get { if (__PItem == null) __PItem = new List<PItem>(); return __PItem; } set { __PItem = value; } }
        
        public Model() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Raises Model's event, then walks each PItem with this Model as the parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__PItem != null) {
            foreach (PItem i in __PItem) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.PItem.GetEnumerator();
        }

        public void Add(PItem obj)
        {
            this.PItem.Add(obj);
        }

        [XmlIgnore]
        public PItem this[int index]
        {
            get
            {
                return this.PItem[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.PItem.Count;
            }
        }

        public void Clear()
        {
            this.PItem.Clear();
        }

        /// <summary>
        /// Same first-equal-entry rule as Layers.Remove(int) when an object appears more than once.
        /// </summary>
        public PItem Remove(int index)
        {
            PItem x = this.PItem[index];
            this.PItem.Remove(x);
            return x;
        }

        public bool Remove(PItem obj)
        {
            return this.PItem.Remove(obj);
        }
    }

    /// <summary>
    /// Same shape as Model under XML type Geology, with its own static event; its entries also use
    /// the Item tag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Geology")]
    [Serializable]
    public class Geology : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        [XmlElement(Type = typeof(PItem), ElementName = "Item", IsNullable = false)]
        public List<PItem> __PItem;
        [XmlIgnore]
        public List<PItem> PItem { get { if (__PItem == null) __PItem = new List<PItem>(); return __PItem; } set { __PItem = value; } }

        public Geology() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Reads the field directly, so walking an untouched Geology allocates nothing.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__PItem != null) {
            foreach (PItem i in __PItem) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.PItem.GetEnumerator();
        }

        public void Add(PItem obj)
        {
            this.PItem.Add(obj);
        }

        [XmlIgnore]
        public PItem this[int index]
        {
            get
            {
                return this.PItem[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.PItem.Count;
            }
        }

        public void Clear()
        {
            this.PItem.Clear();
        }

        public PItem Remove(int index)
        {
            PItem x = this.PItem[index];
            this.PItem.Remove(x);
            return x;
        }

        public bool Remove(PItem obj)
        {
            return this.PItem.Remove(obj);
        }
    }

    /// <summary>
    /// Same layout as Model and Geology under XML type HydroGeology. Because all three use the Item
    /// tag, the enclosing element decides which list an item is loaded into.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="HydroGeology")]
    [Serializable]
    public class HydroGeology : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        [XmlElement(Type = typeof(PItem), ElementName = "Item", IsNullable = false)]
        public List<PItem> __PItem;
        [XmlIgnore]
        public List<PItem> PItem { get { if (__PItem == null) __PItem = new List<PItem>(); return __PItem; } set { __PItem = value; } }

        public HydroGeology() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Raises HydroGeology's event, then visits its items in list order.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__PItem != null) {
            foreach (PItem i in __PItem) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.PItem.GetEnumerator();
        }

        public void Add(PItem obj)
        {
            this.PItem.Add(obj);
        }

        [XmlIgnore]
        public PItem this[int index]
        {
            get
            {
                return this.PItem[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.PItem.Count;
            }
        }

        public void Clear()
        {
            this.PItem.Clear();
        }

        public PItem Remove(int index)
        {
            PItem x = this.PItem[index];
            this.PItem.Remove(x);
            return x;
        }

        public bool Remove(PItem obj)
        {
            return this.PItem.Remove(obj);
        }
    }

    /// <summary>
    /// XML type Layouts wrapping Layout entries written as repeated Layout elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Layouts")]
    [Serializable]
    public class Layouts : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        [XmlElement(Type=typeof(Layout), ElementName="Layout", IsNullable=false)]
        public List<Layout> __Layout;
        [XmlIgnore]
        public List<Layout> Layout { get { if (__Layout == null) __Layout = new List<Layout>(); return __Layout; } set { __Layout = value; } }
        
        public Layouts() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Raises the Layouts event, then walks each Layout, which in turn walks its LayoutBHLPDisp
        /// children.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__Layout != null) {
            foreach (Layout i in __Layout) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.Layout.GetEnumerator();
        }

        public void Add(Layout obj)
        {
            this.Layout.Add(obj);
        }

        [XmlIgnore]
        public Layout this[int index]
        {
            get
            {
                return this.Layout[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.Layout.Count;
            }
        }

        public void Clear()
        {
            this.Layout.Clear();
        }

        public Layout Remove(int index)
        {
            Layout x = this.Layout[index];
            this.Layout.Remove(x);
            return x;
        }

        public bool Remove(Layout obj)
        {
            return this.Layout.Remove(obj);
        }
    }

    /// <summary>
    /// XML type Layout: three string attributes plus a LayoutBHLPDisp list. Unlike the list-only
    /// classes, its setters raise PropertyChanged.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Layout")]
    [Serializable]
    public class Layout : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Attributes are kept as raw strings, so nothing here parses or checks values such as
        /// Visible, and a null value is left out of the written XML.
        /// </summary>
        [XmlAttribute(AttributeName = "ShapeFile", DataType = "string")]
        public string __ShapeFile;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// Writing the __ field directly, as XmlSerializer does on load, raises nothing.
        /// </summary>
        [XmlIgnore]
        public string ShapeFile { get { return __ShapeFile; } set { __ShapeFile = value; RaisePropertyChanged("ShapeFile"); } }
        [XmlAttribute(AttributeName="Type", DataType="string")]
        public string __Type;
        [XmlIgnore]
        public string Type { get { return __Type; } set { __Type = value; RaisePropertyChanged("Type"); } }
        [XmlAttribute(AttributeName="Visible", DataType="string")]
        public string __Visible;
        [XmlIgnore]
        public string Visible { get { return __Visible; } set { __Visible = value; RaisePropertyChanged("Visible"); } }
        
        [XmlElement(Type=typeof(LayoutBHLPDisp), ElementName="LayoutBHLPDisp", IsNullable=false)]
        public List<LayoutBHLPDisp> __LayoutBHLPDisp;
        [XmlIgnore]
        public List<LayoutBHLPDisp> LayoutBHLPDisp { get { if (__LayoutBHLPDisp == null) __LayoutBHLPDisp = new List<LayoutBHLPDisp>(); return __LayoutBHLPDisp; } set { __LayoutBHLPDisp = value; } }
        
        public Layout() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// Visits this Layout, then each LayoutBHLPDisp, which only raises its own event.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__LayoutBHLPDisp != null) {
            foreach (LayoutBHLPDisp i in __LayoutBHLPDisp) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers; otherwise passes the name string given by
        /// the setter, which must match the property name for listeners that compare names.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.LayoutBHLPDisp.GetEnumerator();
        }

        public void Add(LayoutBHLPDisp obj)
        {
            this.LayoutBHLPDisp.Add(obj);
        }

        [XmlIgnore]
        public LayoutBHLPDisp this[int index]
        {
            get
            {
                return this.LayoutBHLPDisp[index];
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return this.LayoutBHLPDisp.Count;
            }
        }

        public void Clear()
        {
            this.LayoutBHLPDisp.Clear();
        }

        public LayoutBHLPDisp Remove(int index)
        {
            LayoutBHLPDisp x = this.LayoutBHLPDisp[index];
            this.LayoutBHLPDisp.Remove(x);
            return x;
        }

        public bool Remove(LayoutBHLPDisp obj)
        {
            return this.LayoutBHLPDisp.Remove(obj);
        }
    }

    /// <summary>
    /// XML type LayoutBHLPDisp: a leaf with five string attributes and change notification, and no
    /// child list.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="LayoutBHLPDisp")]
    [Serializable]
    public class LayoutBHLPDisp : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Width and XOffset are strings as well; any numeric meaning is applied by whatever reads
        /// them.
        /// </summary>
        [XmlAttribute(AttributeName = "Width", DataType = "string")]
        public string __Width;
        [XmlIgnore]
        public string Width { get { return __Width; } set { __Width = value; RaisePropertyChanged("Width"); } }
        [XmlAttribute(AttributeName="Visible", DataType="string")]
        public string __Visible;
        [XmlIgnore]
        public string Visible { get { return __Visible; } set { __Visible = value; RaisePropertyChanged("Visible"); } }
        [XmlAttribute(AttributeName = "BHLPTemplate", DataType = "string")]
        public string __BHLPTemplate;
        [XmlIgnore]
        public string BHLPTemplate { get { return __BHLPTemplate; } set { __BHLPTemplate = value; RaisePropertyChanged("BHLPTemplate"); } }
        [XmlAttribute(AttributeName = "XOffset", DataType = "string")]
        public string __XOffset;
        [XmlIgnore]
        public string XOffset { get { return __XOffset; } set { __XOffset = value; RaisePropertyChanged("XOffset"); } }
        [XmlAttribute(AttributeName = "BGTransparent", DataType = "string")]
        public string __BGTransparent;
        [XmlIgnore]
        public string BGTransparent { get { return __BGTransparent; } set { __BGTransparent = value; RaisePropertyChanged("BGTransparent"); } }

        public LayoutBHLPDisp() {
        }

        public void MakeSchemaCompliant() {
        }

        /// <summary>
        /// A leaf node that raises its event and returns, ending every branch under Layout.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    /// <summary>
    /// XML root element NewDataSet, the top object for XmlSerializer; its direct children are
    /// Layer, Item and root elements.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "NewDataSet", IsNullable = false)]
    [Serializable]
    public class NewDataSet : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        [XmlElement(Type=typeof(Layer), ElementName="Layer", IsNullable=false)]
        public List<Layer> __Layer;
        [XmlIgnore]
        public List<Layer> Layer { get { if (__Layer == null) __Layer = new List<Layer>(); return __Layer; } set { __Layer = value; } }
        [XmlElement(Type=typeof(PItem), ElementName="Item", IsNullable=false)]
        public List<PItem> __PItem;
        [XmlIgnore]
        public List<PItem> PItem { get { if (__PItem == null) __PItem = new List<PItem>(); return __PItem; } set { __PItem = value; } }
        /// <summary>
        /// The element name root maps to VcpFile entries, and the property keeps the lowercase name
        /// root.
        /// </summary>
        [XmlElement(Type=typeof(VcpFile), ElementName="root", IsNullable=false)]
        public List<VcpFile> __root;
        [XmlIgnore]
        public List<VcpFile> root { get { if (__root == null) __root = new List<VcpFile>(); return __root; } set { __root = value; } }
        
        public NewDataSet() {
        }

        /// <summary>
        /// Calls MakeSchemaCompliant on every Layer, then every PItem, then every VcpFile child. It
        /// goes through the properties, so a null list is replaced by an empty one first, and after
        /// the call all three fields are non-null.
        /// </summary>
        public void MakeSchemaCompliant() {
            foreach (Layer i in this.Layer) {
                i.MakeSchemaCompliant();
            }
            foreach (PItem i in this.PItem) {
                i.MakeSchemaCompliant();
            }
            foreach (VcpFile i in root) {
                i.MakeSchemaCompliant();
            }
        }

        /// <summary>
        /// The entry point for a full walk: raises NewDataSet's event, then visits Layer, Item and
        /// root children in that order. Unlike MakeSchemaCompliant it reads the fields, so lists
        /// that are still null stay null.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
        if (__Layer != null) {
            foreach (Layer i in __Layer) {
                i.DepthFirstTraversal(this, context);
            }
        }
        if (__PItem != null) {
            foreach (PItem i in __PItem) {
                i.DepthFirstTraversal(this, context);
            }
        }
        if (__root != null) {
            foreach (VcpFile i in __root) {
                i.DepthFirstTraversal(this, context);
            }
        }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires only when someone has subscribed; no member of NewDataSet calls it.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
