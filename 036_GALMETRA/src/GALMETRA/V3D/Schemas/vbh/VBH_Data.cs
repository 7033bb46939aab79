/*
 * Maps an XML document rooted at VBH_DATA onto a tree of classes, with XmlSerializer reading and
 * writing the public double-underscore fields while the same-named properties, each marked
 * XmlIgnore, serve code and data binding. Scalar setters store the value, set the matching
 * Specified flag where there is one, and raise PropertyChanged. Child-object and list getters
 * create an empty instance on first read. MakeSchemaCompliant starts at the root and reaches
 * children through those getters, so it also fills in missing children. DepthFirstTraversal walks
 * the fields pre-order, raising each type's static DepthFirstTraversalEvent with node, parent and
 * a caller-supplied context before visiting children.
 */
#pragma warning disable 1591

namespace GALMETRA.V3D.Schemas.vbh {
    /// <summary>
    /// Root element of the document; the class-level XmlRoot fixes the element name VBH_DATA when
    /// an instance is serialized as the top object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="VBH_DATA", IsNullable=false)]
    public class VBH_DATA : System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Because the member is named __Exaggeration, XmlSerializer pairs it with
        /// __ExaggerationSpecified below and emits the Exaggeration attribute only while that flag
        /// is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Exaggeration", DataType="float")]
        public float __Exaggeration;
        
        /// <summary>
        /// Set true by the constructor and by the Exaggeration setter, so a new root writes
        /// Exaggeration="0" even if never assigned; setting it false drops the attribute from the
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __ExaggerationSpecified;

        /// <summary>
        /// A string attribute needs no Specified flag: a null __Name writes no Name attribute,
        /// while an empty string writes Name="".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
        public string __Name;

        /// <summary>
        /// Child elements use IsNullable=false, so a null field is omitted on write instead of
        /// appearing with xsi:nil; a non-null but empty child still produces an empty element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Model), ElementName="Model", IsNullable=false)]
        public Model __Model;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Interpretation_Types), ElementName="Interpretation_Types", IsNullable=false)]
        public Interpretation_Types __Interpretation_Types;
        
        [System.Xml.Serialization.XmlElement(Type = typeof(Textures), ElementName = "Textures", IsNullable = false)]
        public Textures __Textures;
        
        [System.Xml.Serialization.XmlElement(Type = typeof(Maps), ElementName = "Maps", IsNullable = false)]
        public Maps __Maps;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Wells), ElementName="Wells", IsNullable=false)]
        public Wells __Wells;

        [System.Xml.Serialization.XmlElement(Type = typeof(Cross_Section_Data), ElementName = "Cross_Section_Data", IsNullable = false)]
        public Cross_Section_Data __Cross_Section_Data;

        [System.Xml.Serialization.XmlElement(Type = typeof(Surfaces), ElementName = "Surfaces", IsNullable = false)]
        public Surfaces __Surfaces;

        [System.Xml.Serialization.XmlElement(Type = typeof(Data_Sources), ElementName = "Data_Sources", IsNullable = false)]
        public Data_Sources __Data_Sources;

        /// <summary>
        /// Assign through this property rather than the field so the Specified flag and the change
        /// notification stay in step with the value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public float Exaggeration {
            get {
                return this.__Exaggeration;
            }
            set {
                this.__Exaggeration = value;
                this.__ExaggerationSpecified = true;
                // Value and flag are stored before the notification, so a handler that reads
                // Exaggeration back sees the new value and knows it will be written.
                RaisePropertyChanged("Exaggeration");
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Reading Model creates an empty Model when none is set, so even a read-only access makes
        /// a Model element appear on the next serialization. The child setters here raise no
        /// PropertyChanged, unlike the scalar ones.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Model Model {
            get {
                if (this.__Model == null)
                    this.__Model = new Model();

                return this.__Model;
            }
            set {
                this.__Model = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Interpretation_Types Interpretation_Types {
            get {
                if (this.__Interpretation_Types == null)
                    this.__Interpretation_Types = new Interpretation_Types();

                return this.__Interpretation_Types;
            }
            set {
                this.__Interpretation_Types = value;
            }
        }

        /// <summary>
        /// Example: on a fresh root, reading Textures.Count returns 0 but leaves __Textures
        /// non-null, so the serializer then writes an empty Textures element where before it wrote
        /// none.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Textures Textures {
            get {
                if (this.__Textures == null)
                    this.__Textures = new Textures();

                return this.__Textures;
            }
            set {
                this.__Textures = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public Maps Maps {
            get {
                if (this.__Maps == null)
                    this.__Maps = new Maps();

                return this.__Maps;
            }
            set {
                this.__Maps = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Wells Wells {
            get {
                if (this.__Wells == null)
                    this.__Wells = new Wells();

                return this.__Wells;
            }
            set {
                this.__Wells = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Cross_Section_Data Cross_Section_Data {
            get {
                if (this.__Cross_Section_Data == null)
                    this.__Cross_Section_Data = new Cross_Section_Data();

                return this.__Cross_Section_Data;
            }
            set {
                this.__Cross_Section_Data = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Surfaces Surfaces {
            get {
                if (this.__Surfaces == null)
                    this.__Surfaces = new Surfaces();

                return this.__Surfaces;
            }
            set {
                this.__Surfaces = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Data_Sources Data_Sources
        {
            get
            {
                if (this.__Data_Sources == null)
                    this.__Data_Sources = new Data_Sources();

                return this.__Data_Sources;
            }
            set
            {
                this.__Data_Sources = value;
            }
        }

        /// <summary>
        /// Only the Exaggeration flag needs setting; every child field starts null and is created
        /// on first read through its property.
        /// </summary>
        public VBH_DATA() {
            this.__ExaggerationSpecified = true;
        }

        /// <summary>
        /// Reaches children through the creating properties, so Model, Interpretation_Types, Wells
        /// and Cross_Section_Data are all non-null afterwards and will be written; each child's own
        /// MakeSchemaCompliant then runs in this order.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            this.Model.MakeSchemaCompliant();
            this.Interpretation_Types.MakeSchemaCompliant();
            this.Wells.MakeSchemaCompliant();
            this.Cross_Section_Data.MakeSchemaCompliant();
        }

        /// <summary>
        /// Static, so one subscription receives every VBH_DATA visited by any traversal, whichever
        /// instance it started from.
        /// </summary>
        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// The event for this node fires before any child is visited; each child receives this as
        /// its parent, and context is passed unchanged to every level. Example: a root holding only
        /// a Wells with one Well raises the root event with the caller's parent, then Wells with
        /// the root as parent, then the Well with the Wells as parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            // With no subscribers the walk still descends; a handler receives the node, its parent
            // and the context in that order.
            if (VBH_DATA.DepthFirstTraversalEvent != null)
                VBH_DATA.DepthFirstTraversalEvent(this, parent, context);

            // Fields are read here, not properties, so absent children are skipped instead of
            // being created as a side effect of traversal. Children are visited in this fixed
            // order, with Surfaces ahead of Wells, which is the order subscribers observe.
            if (__Model != null)
                __Model.DepthFirstTraversal(this, context);

            if (__Interpretation_Types != null)
                __Interpretation_Types.DepthFirstTraversal(this, context);

            if (__Textures != null)
                __Textures.DepthFirstTraversal(this, context);
            
            if (__Maps != null) 
                __Maps.DepthFirstTraversal(this, context);

            if (__Surfaces != null) 
                __Surfaces.DepthFirstTraversal(this, context);

            if (__Wells != null)
                __Wells.DepthFirstTraversal(this, context);

            if (__Cross_Section_Data != null)
                __Cross_Section_Data.DepthFirstTraversal(this, context);
        }

        /// <summary>
        /// [field: NonSerialized] keeps attached handlers out of binary serialization of this
        /// [Serializable] object; XmlSerializer writes no events at all.
        /// </summary>
        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; the name passed must match the property name
        /// exactly for bindings to pick up the change.
        /// </summary>
        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }

    /// <summary>
    /// Four float bounds written as attributes of the Model element, each with its own Specified
    /// flag.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Model", IsNullable=false)]
    public class Model : System.ComponentModel.INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Left", DataType = "float")]
        public float __Left;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __LeftSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Right", DataType = "float")]
        public float __Right;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __RightSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Top", DataType = "float")]
        public float __Top;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __TopSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Bottom", DataType = "float")]
        public float __Bottom;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __BottomSpecified;

        /// <summary>
        /// Each bound setter stores the value, marks it specified and notifies, in that order, like
        /// Exaggeration on the root.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Left {
            get {
                return this.__Left;
            }
            set {
                this.__Left = value;
                this.__LeftSpecified = true;
                RaisePropertyChanged("Left");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Right {
            get {
                return this.__Right;
            }
            set {
                this.__Right = value;
                this.__RightSpecified = true;
                RaisePropertyChanged("Right");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Top {
            get {
                return this.__Top;
            }
            set {
                this.__Top = value;
                this.__TopSpecified = true;
                RaisePropertyChanged("Top");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Bottom {
            get {
                return this.__Bottom;
            }
            set {
                this.__Bottom = value;
                this.__BottomSpecified = true;
                RaisePropertyChanged("Bottom");
            }
        }

        /// <summary>
        /// All four flags start true, so a new Model writes Left="0" Right="0" Top="0" Bottom="0"
        /// until real values are assigned; setting any flag false drops just that attribute.
        /// </summary>
        public Model() {
            this.__LeftSpecified = true;
            this.__RightSpecified = true;
            this.__TopSpecified = true;
            this.__BottomSpecified = true;
        }

        /// <summary>
        /// Has no body; VBH_DATA.MakeSchemaCompliant still calls it as part of its pass.
        /// </summary>
        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized()]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Leaf node: fires its own event and has no children to visit.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Model.DepthFirstTraversalEvent != null)
                Model.DepthFirstTraversalEvent(this, parent, context);
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }

    /// <summary>
    /// Wrapper whose only content is a list of Map children; it offers list-style members that all
    /// forward to that list.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Maps", IsNullable=false)]
    public class Maps : System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// XmlElement on a List writes each item as a sibling Map element directly inside Maps,
        /// with no extra wrapper; an empty or null list writes no Map elements.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Map), ElementName = "Map", IsNullable = false)]
        public System.Collections.Generic.List<Map> __Map;

        /// <summary>
        /// Creates the list on first read, so Add, Count, the indexer and Clear never see null;
        /// after assigning null the next read installs a new empty list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<Map> Map {
            get {
                if (this.__Map == null)
                    this.__Map = new System.Collections.Generic.List<Map>();

                return this.__Map;
            }
            set {
                this.__Map = value;
            }
        }

        public Maps() {}

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized()]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Visits items in list order, each receiving this Maps as parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Maps.DepthFirstTraversalEvent != null)
                Maps.DepthFirstTraversalEvent(this, parent, context);

            if (__Map != null)
            {
                foreach (Map item in __Map)
                    item.DepthFirstTraversal(this, context);
            }
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }

        /// <summary>
        /// DispId -4 marks this as the COM enumerator member; a public GetEnumerator also lets C#
        /// foreach iterate a Maps directly even though the class implements no enumerable
        /// interface. The cast boxes the List enumerator.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return (System.Collections.IEnumerator) this.Map.GetEnumerator();
        }

        public void Add(Map obj) {
            this.Map.Add(obj);
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list; XmlIgnore keeps
        /// the indexer and Count out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Map this[int index] {
            get {
                return this.Map[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.Map.Count;
            }
        }

        /// <summary>
        /// Empties the list but keeps the Maps object, so an empty Maps element is still written.
        /// </summary>
        public void Clear() {
            this.Map.Clear();
        }

        /// <summary>
        /// Fetches by index, then removes by value: List.Remove takes out the first element equal
        /// to the fetched one, and Map does not override Equals. Example: with [a, b, a], Remove(2)
        /// returns a and leaves [b, a]. An out-of-range index throws before anything is removed.
        /// </summary>
        public Map Remove(int index) {
            Map item = this.Map[index];
            this.Map.Remove(item);
            return item;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the item is not present.
        /// </summary>
        public bool Remove(Map obj) {
            return this.Map.Remove(obj);
        }
    }

    /// <summary>
    /// A single map entry carrying a Type attribute and a Name attribute.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Map", IsNullable=false)]
    public class Map : System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// __Type is of the type named Type in this namespace scope; with __TypeSpecified it
        /// follows the same Specified pairing as the float attributes.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type")]
        public Type __Type;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __TypeSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
        public string __Name;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Type Type {
            get {
                return this.__Type;
            }
            set {
                this.__Type = value;
                this.__TypeSpecified = true;
                RaisePropertyChanged("Type");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// __TypeSpecified starts true, so the Type attribute is written whenever the Map is
        /// serialized. Name is set through the property to an empty string, so a new Map writes
        /// Name="" instead of omitting it; no handler can be attached yet, so no notification is
        /// seen.
        /// </summary>
        public Map() : base() {
            this.__TypeSpecified = true;
            this.Name = string.Empty;
        }

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        public void DepthFirstTraversal(object parent, object context)
        {
            if (Map.DepthFirstTraversalEvent != null)
                Map.DepthFirstTraversalEvent(this, parent, context);
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }

    /// <summary>
    /// List wrapper for Texture children with the same forwarding members as Maps.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Textures", IsNullable=false)]
    public class Textures : System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Each Texture is written as a repeated Texture element directly inside Textures.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Texture), ElementName = "Texture", IsNullable = false)]
        public System.Collections.Generic.List<Texture> __Texture;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<Texture> Texture {
            get {
                if (this.__Texture == null)
                    this.__Texture = new System.Collections.Generic.List<Texture>();

                return this.__Texture;
            }
            set {
                this.__Texture = value;
            }
        }

        public Textures() {}

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Visits textures in list order; each Texture then descends into its Texture_Data if one
        /// is set.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Textures.DepthFirstTraversalEvent != null)
                Textures.DepthFirstTraversalEvent(this, parent, context);

            if (__Texture != null)
            {
                foreach (Texture item in __Texture)
                    item.DepthFirstTraversal(this, context);
            }
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }

        /// <summary>
        /// Enables foreach over a Textures directly, yielding its Texture items.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return (System.Collections.IEnumerator) this.Texture.GetEnumerator();
        }

        public void Add(Texture obj) {
            this.Texture.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Texture this[int index] {
            get {
                return this.Texture[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.Texture.Count;
            }
        }

        public void Clear() {
            this.Texture.Clear();
        }

        /// <summary>
        /// Same index-then-value removal as Maps.Remove(int); Texture does not override Equals, so
        /// a repeated reference loses its first occurrence.
        /// </summary>
        public Texture Remove(int index) {
            Texture item = this.Texture[index];
            this.Texture.Remove(item);
            return item;
        }

        public bool Remove(Texture obj) {
            return this.Texture.Remove(obj);
        }
    }

    #region Textures
    /// <summary>
    /// One texture: a Size float, an Image string, an Id using the XML Schema ID datatype, and an
    /// optional Texture_Data child element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Texture", IsNullable=false)]
    public class Texture : System.ComponentModel.INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Size", DataType="float")]
        public float __Size;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __SizeSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Image", DataType="string")]
        public string __Image;

        /// <summary>
        /// DataType ID maps the string to xs:ID; the constructor starts it as an empty string, so
        /// Id is written even when never assigned.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Id", DataType="ID")]
        public string __Id;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Texture_Data), ElementName="Texture_Data", IsNullable=false)]
        public Texture_Data __Texture_Data;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Size {
            get {
                return this.__Size;
            }
            set {
                this.__Size = value;
                this.__SizeSpecified = true;
                RaisePropertyChanged("Size");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Image {
            get {
                return this.__Image;
            }
            set {
                this.__Image = value;
                RaisePropertyChanged("Image");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Id {
            get {
                return this.__Id;
            }
            set {
                this.__Id = value;
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Created on first read like the root's children; traversal checks the field, so a texture
        /// whose Texture_Data was never read or set gets no visit below it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Texture_Data Texture_Data {
            get {
                if (this.__Texture_Data == null)
                    this.__Texture_Data = new Texture_Data();

                return this.__Texture_Data;
            }
            set {
                this.__Texture_Data = value;
            }
        }

        /// <summary>
        /// Size is written from the start with value 0; Id goes through its setter and starts
        /// empty.
        /// </summary>
        public Texture() {
            this.__SizeSpecified = true;
            this.Id = string.Empty;
        }

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Fires before visiting Texture_Data, which receives this Texture as parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Texture.DepthFirstTraversalEvent != null)
                Texture.DepthFirstTraversalEvent(this, parent, context);

            if (__Texture_Data != null)
                __Texture_Data.DepthFirstTraversal(this, context);
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }
    #endregion

    /// <summary>
    /// List wrapper for Cross_Section children, written as repeated Cross_Section elements.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Cross_Section_Data", IsNullable=false)]
    public class Cross_Section_Data : System.ComponentModel.INotifyPropertyChanged {
        [System.Xml.Serialization.XmlElement(Type = typeof(Cross_Section), ElementName = "Cross_Section", IsNullable = false)]
        public System.Collections.Generic.List<Cross_Section> __Cross_Section;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<Cross_Section> Cross_Section {
            get {
                if (this.__Cross_Section == null)
                    this.__Cross_Section = new System.Collections.Generic.List<Cross_Section>();

                return this.__Cross_Section;
            }
            set {
                this.__Cross_Section = value;
            }
        }

        public Cross_Section_Data() {}

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Each Cross_Section receives this wrapper as parent and then descends into its own
        /// Points, Cross_Section_Wells and Interpretations.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Cross_Section_Data.DepthFirstTraversalEvent != null)
                Cross_Section_Data.DepthFirstTraversalEvent(this, parent, context);

            if (__Cross_Section != null)
            {
                foreach (Cross_Section item in __Cross_Section)
                    item.DepthFirstTraversal(this, context);
            }
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }

        /// <summary>
        /// Enables foreach over a Cross_Section_Data directly, yielding its Cross_Section items.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return (System.Collections.IEnumerator) this.Cross_Section.GetEnumerator();
        }

        public void Add(Cross_Section obj) {
            this.Cross_Section.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Cross_Section this[int index] {
            get {
                return this.Cross_Section[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.Cross_Section.Count;
            }
        }

        public void Clear() {
            this.Cross_Section.Clear();
        }

        /// <summary>
        /// Index-then-value removal; Cross_Section does not override Equals, so a repeated
        /// reference loses its first occurrence rather than the one at index.
        /// </summary>
        public Cross_Section Remove(int index) {
            Cross_Section item = this.Cross_Section[index];
            this.Cross_Section.Remove(item);
            return item;
        }

        public bool Remove(Cross_Section obj) {
            return this.Cross_Section.Remove(obj);
        }
    }

    /// <summary>
    /// One named cross section with three optional child elements; only Name is an attribute.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Cross_Section", IsNullable=false)]
    public class Cross_Section : System.ComponentModel.INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
        public string __Name;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Points), ElementName="Points", IsNullable=false)]
        public Points __Points;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Cross_Section_Wells), ElementName="Cross_Section_Wells", IsNullable=false)]
        public Cross_Section_Wells __Cross_Section_Wells;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Interpretations), ElementName="Interpretations", IsNullable=false)]
        public Interpretations __Interpretations;
     
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Points, Cross_Section_Wells and Interpretations are each created on first read, so any
        /// access through these properties makes the element appear on write.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Points Points {
            get {
                if (this.__Points == null)
                    this.__Points = new Points();

                return this.__Points;
            }
            set {
                this.__Points = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Cross_Section_Wells Cross_Section_Wells {
            get {
                if (this.__Cross_Section_Wells == null)
                    this.__Cross_Section_Wells = new Cross_Section_Wells();

                return this.__Cross_Section_Wells;
            }
            set {
                this.__Cross_Section_Wells = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Interpretations Interpretations {
            get {
                if (this.__Interpretations == null)
                    this.__Interpretations = new Interpretations();

                return this.__Interpretations;
            }
            set {
                this.__Interpretations = value;
            }
        }

        public Cross_Section() {}

        /// <summary>
        /// Reads through the creating properties, so all three children exist afterwards and will
        /// be written as elements, even if empty; their own MakeSchemaCompliant calls run in this
        /// order.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            this.Points.MakeSchemaCompliant();
            this.Cross_Section_Wells.MakeSchemaCompliant();
            this.Interpretations.MakeSchemaCompliant();
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Visits Points, then Cross_Section_Wells, then Interpretations, each skipped when its
        /// field is null and each given this Cross_Section as parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Cross_Section.DepthFirstTraversalEvent != null)
                Cross_Section.DepthFirstTraversalEvent(this, parent, context);

            if (__Points != null)
                __Points.DepthFirstTraversal(this, context);

            if (__Cross_Section_Wells != null)
                __Cross_Section_Wells.DepthFirstTraversal(this, context);

            if (__Interpretations != null)
                __Interpretations.DepthFirstTraversal(this, context);
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }

    /// <summary>
    /// Raw texture content: Width and Height attributes plus the element's own text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Texture_Data", IsNullable=false)]
    public class Texture_Data : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Width and Height are strings mapped to the xs:integer datatype, so values travel as text
        /// and callers convert them to numbers themselves.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Width", DataType = "integer")]
        public string __Width ;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Height", DataType = "integer")]
        public string __Height ;
      
        /// <summary>
        /// XmlText makes this the character content of the Texture_Data element itself rather than
        /// an attribute or child element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute(DataType = "string")]
        public string __MixedValue;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Width
        {
            get
            {
                return this.__Width;
            }
            set
            {
                this.__Width = value;
                RaisePropertyChanged("Width");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Height
        {
            get
            {
                return this.__Height;
            }
            set
            {
                this.__Height = value;
                RaisePropertyChanged("Height");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string MixedValue
        {
            get
            {
                return this.__MixedValue;
            }
            set
            {
                this.__MixedValue = value;
                RaisePropertyChanged("MixedValue");
            }
        }

        /// <summary>
        /// Both dimensions start as empty strings through their setters; MixedValue stays null,
        /// leaving the element without text content.
        /// </summary>
        public Texture_Data()
        {
            this.Width = string.Empty;
            this.Height = string.Empty;
        }

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Leaf node: fires its own event and has no children to visit.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Texture_Data.DepthFirstTraversalEvent != null)
                Texture_Data.DepthFirstTraversalEvent(this, parent, context);
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }
    }

    /// <summary>
    /// List wrapper for Well children with the same forwarding members as the other wrappers.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Wells", IsNullable=false)]
    public class Wells : System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Each Well is written as a repeated Well element directly inside Wells.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Well), ElementName = "Well", IsNullable = false)]
        public System.Collections.Generic.List<Well> __Well;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<Well> Well {
            get {
                if (this.__Well == null)
                    this.__Well = new System.Collections.Generic.List<Well>();

                return this.__Well;
            }
            set {
                this.__Well = value;
            }
        }

        public Wells() {}

        public void MakeSchemaCompliant()
        {
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Each Well receives this wrapper as parent and then walks its own Interval list.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Wells.DepthFirstTraversalEvent != null)
                Wells.DepthFirstTraversalEvent(this, parent, context);

            if (__Well != null)
            {
                foreach (Well item in __Well)
                    item.DepthFirstTraversal(this, context);
            }
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return (System.Collections.IEnumerator) this.Well.GetEnumerator();
        }

        public void Add(Well obj) {
            this.Well.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Well this[int index] {
            get {
                return this.Well[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.Well.Count;
            }
        }

        public void Clear() {
            this.Well.Clear();
        }

        /// <summary>
        /// Index-then-value removal; Well does not override Equals, so a Well stored twice loses
        /// its first occurrence.
        /// </summary>
        public Well Remove(int index) {
            Well item = this.Well[index];
            this.Well.Remove(item);
            return item;
        }

        public bool Remove(Well obj) {
            return this.Well.Remove(obj);
        }
    }

    /// <summary>
    /// A well location with X, Y and Z floats, a Name, an xs:ID Id and a list of Interval elements;
    /// it also acts as a collection wrapper over those intervals.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Well", IsNullable=false)]
    public class Well : System.ComponentModel.INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "X", DataType = "float")]
        public float __X;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __XSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Y", DataType = "float")]
        public float __Y;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __YSpecified;

        /// <summary>
        /// The constructor leaves this flag false, so Z is written only after __ZSpecified becomes
        /// true, for example through the Z setter.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Z", DataType = "float")]
        public float __Z;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __ZSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
        public string __Name;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Id", DataType="ID")]
        public string __Id;

        /// <summary>
        /// Intervals are written as repeated Interval elements directly inside the Well element.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Interval), ElementName = "Interval", IsNullable = false)]
        public System.Collections.Generic.List<Interval> __Interval;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float X {
            get {
                return this.__X;
            }
            set {
                this.__X = value;
                this.__XSpecified = true;
                RaisePropertyChanged("X");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Y {
            get {
                return this.__Y;
            }
            set {
                this.__Y = value;
                this.__YSpecified = true;
                RaisePropertyChanged("Y");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public float Z {
            get {
                return this.__Z;
            }
            set {
                this.__Z = value;
                this.__ZSpecified = true;
                RaisePropertyChanged("Z");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
                RaisePropertyChanged("Name");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Id {
            get {
                return this.__Id;
            }
            set {
                this.__Id = value;
                RaisePropertyChanged("Id");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<Interval> Interval {
            get {
                if (this.__Interval == null)
                    this.__Interval = new System.Collections.Generic.List<Interval>();

                return this.__Interval;
            }
            set {
                this.__Interval = value;
            }
        }

        /// <summary>
        /// X and Y start specified, so a new Well writes X="0" Y="0" while Z is omitted; Id starts
        /// empty through its setter.
        /// </summary>
        public Well() {
            this.__XSpecified = true;
            this.__YSpecified = true;
            this.Id = string.Empty;
        }

        /// <summary>
        /// Reads through the Interval property, so a Well with no list gets an empty one here; each
        /// interval's MakeSchemaCompliant runs in list order, and changing the list during that
        /// loop makes the foreach throw InvalidOperationException.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            foreach (Interval interval in this.Interval)
                interval.MakeSchemaCompliant();
        }

        [field: System.NonSerialized]
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Fires for the Well before any Interval and passes this Well as the parent of each one.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Well.DepthFirstTraversalEvent != null)
                Well.DepthFirstTraversalEvent(this, parent, context);

            if (__Interval != null)
            {
                foreach (Interval item in __Interval)
                    item.DepthFirstTraversal(this, context);
            }
        }

        [field: System.NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler
        PropertyChanged;

        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (propertyName));
        }

        /// <summary>
        /// Enables foreach over a Well directly, yielding its Interval items.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return (System.Collections.IEnumerator) this.Interval.GetEnumerator();
        }

        public void Add(Interval obj) {
            this.Interval.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Interval this[int index] {
            get {
                return this.Interval[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.Interval.Count;
            }
        }

        public void Clear() {
            this.Interval.Clear();
        }

        /// <summary>
        /// Index-then-value removal through List.Remove; which duplicate goes depends on how
        /// Interval defines equality.
        /// </summary>
        public Interval Remove(int index) {
            Interval item = this.Interval[index];
            this.Interval.Remove(item);
            return item;
        }

        public bool Remove(Interval obj) {
            return this.Interval.Remove(obj);
        }
    }
}

#pragma warning restore 1591
