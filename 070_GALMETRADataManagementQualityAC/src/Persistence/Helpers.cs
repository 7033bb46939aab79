/*
 * Wraps XML DOM nodes as typed objects. TTemplate reads and edits a template element's Name and
 * Description attributes and its Rules, HighlightSettings and Settings child elements, and
 * TTemplateCollection does the same for a list of Template elements. Every accessor goes through
 * the Altova.Xml.Node base on each call, so counts and values are re-read from the DOM and
 * returned children are new wrapper objects around the child nodes. The nested collection and
 * enumerator classes make these children usable in foreach, and each constructor calls
 * SetCollectionParents so those collections know which node to walk. Settings elements are read
 * back as Key/Value attribute pairs into a dictionary.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Persistence
{
    [ComVisible(false)]
    public partial class TTemplate : Altova.Xml.Node
    {
        // Collection wrapper class
        [ComVisible(false)]
        public class NameCollection : IEnumerable
        {
            /// <summary>
            /// Null until the owning TTemplate assigns Parent in SetCollectionParents; enumerating
            /// before that dereferences null in MoveNext when it reads NameCount.
            /// </summary>
            private TTemplate parent;
            /// <summary>
            /// Write-only setter: the owner binds itself here once per construction, and nothing
            /// can read the owner back out of the collection.
            /// </summary>
            public TTemplate Parent
            {
                set { parent = value; }
            }
            /// <summary>
            /// Each call returns a fresh enumerator positioned before the first Name, so repeated
            /// or nested foreach loops do not share a position.
            /// </summary>
            public NameEnumerator GetEnumerator()
            {
                return new NameEnumerator(parent);
            }

            /// <summary>
            /// Serves non-generic IEnumerable callers; the cast always succeeds because
            /// NameEnumerator implements IEnumerator.
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)GetEnumerator();
            }
        }

        // Collection wrapper class
        [ComVisible(false)]
        public class NameEnumerator : IEnumerator
        {
            /// <summary>
            /// Starts at -1 so the first MoveNext moves to index 0; Reset returns it there, making
            /// the enumerator reusable.
            /// </summary>
            private int nIndex;
            private TTemplate parent;
            public NameEnumerator(TTemplate par)
            {
                parent = par;
                nIndex = -1;
            }
            public void Reset()
            {
                nIndex = -1;
            }
            /// <summary>
            /// Increments first, then compares with the live NameCount, which is re-read from the
            /// DOM on every step. With no Name attribute the count is 0 and the first call returns
            /// false; adding or removing Name attributes mid-loop moves the stopping point.
            /// </summary>
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < parent.NameCount);
            }
            /// <summary>
            /// Not cached: each read calls GetNameAt(nIndex) again and wraps the value in a new
            /// SchemaString. Reading before the first MoveNext or after it returned false passes an
            /// index outside 0..NameCount-1.
            /// </summary>
            public Altova.Types.SchemaString Current
            {
                get
                {
                    return (parent.GetNameAt(nIndex));
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
        }
        /// <summary>
        /// Enumerable view over this element's Name attributes, usable with foreach once
        /// SetCollectionParents has bound it; every TTemplate constructor does that.
        /// </summary>
        public NameCollection MyNames = new NameCollection();

        // Collection wrapper class
        [ComVisible(false)]
        public class DescriptionCollection : IEnumerable
        {
            /// <summary>
            /// Same binding rule as NameCollection: null until SetCollectionParents assigns it.
            /// </summary>
            private TTemplate parent;
            public TTemplate Parent
            {
                set { parent = value; }
            }
            /// <summary>
            /// Fresh enumerator per call over the Description attribute.
            /// </summary>
            public DescriptionEnumerator GetEnumerator()
            {
                return new DescriptionEnumerator(parent);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)GetEnumerator();
            }
        }

        // Collection wrapper class
        [ComVisible(false)]
        public class DescriptionEnumerator : IEnumerator
        {
            private int nIndex;
            private TTemplate parent;
            public DescriptionEnumerator(TTemplate par)
            {
                parent = par;
                nIndex = -1;
            }
            public void Reset()
            {
                nIndex = -1;
            }
            /// <summary>
            /// Description has a minimum count of 0, so a template without one gives a foreach that
            /// runs zero times: nIndex becomes 0, DescriptionCount is 0, and MoveNext returns
            /// false.
            /// </summary>
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < parent.DescriptionCount);
            }
            public Altova.Types.SchemaString Current
            {
                get
                {
                    return (parent.GetDescriptionAt(nIndex));
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
        }
        /// <summary>
        /// Enumerable view over the optional Description attribute.
        /// </summary>
        public DescriptionCollection MyDescriptions = new DescriptionCollection();

        // Collection wrapper class
        [ComVisible(false)]
        public class RulesCollection : IEnumerable
        {
            private TTemplate parent;
            public TTemplate Parent
            {
                set { parent = value; }
            }
            /// <summary>
            /// Each call starts a new index-based walk over the Rules child elements.
            /// </summary>
            public RulesEnumerator GetEnumerator()
            {
                return new RulesEnumerator(parent);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)GetEnumerator();
            }
        }

        // Collection wrapper class
        [ComVisible(false)]
        public class RulesEnumerator : IEnumerator
        {
            private int nIndex;
            private TTemplate parent;
            public RulesEnumerator(TTemplate par)
            {
                parent = par;
                nIndex = -1;
            }
            public void Reset()
            {
                nIndex = -1;
            }
            /// <summary>
            /// For a template holding one Rules element, the first call returns true (0 &lt; 1) and
            /// the second returns false (1 &lt; 1 fails), so the loop body runs once.
            /// </summary>
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < parent.RulesCount);
            }
            /// <summary>
            /// Each read builds a new TRuleCollection over the Rules element at nIndex, so two
            /// reads of Current give two distinct wrapper objects.
            /// </summary>
            public TRuleCollection Current
            {
                get
                {
                    return (parent.GetRulesAt(nIndex));
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
        }
        /// <summary>
        /// Enumerable view over Rules child elements; bound in SetCollectionParents.
        /// </summary>
        public RulesCollection MyRuless = new RulesCollection();

        // Collection wrapper class
        [ComVisible(false)]
        public class HighlightSettingsCollection : IEnumerable
        {
            private TTemplate parent;
            public TTemplate Parent
            {
                set { parent = value; }
            }
            /// <summary>
            /// Fresh enumerator per call over HighlightSettings child elements.
            /// </summary>
            public HighlightSettingsEnumerator GetEnumerator()
            {
                return new HighlightSettingsEnumerator(parent);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)GetEnumerator();
            }
        }

        // Collection wrapper class
        [ComVisible(false)]
        public class HighlightSettingsEnumerator : IEnumerator
        {
            private int nIndex;
            private TTemplate parent;
            public HighlightSettingsEnumerator(TTemplate par)
            {
                parent = par;
                nIndex = -1;
            }
            public void Reset()
            {
                nIndex = -1;
            }
            /// <summary>
            /// Compares against HighlightSettingsCount; since that element is optional, a template
            /// without one yields no iterations.
            /// </summary>
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < parent.HighlightSettingsCount);
            }
            /// <summary>
            /// Wraps the element at nIndex in a new THighlightSettingsCollection on every access.
            /// </summary>
            public THighlightSettingsCollection Current
            {
                get
                {
                    return (parent.GetHighlightSettingsAt(nIndex));
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
        }
        /// <summary>
        /// Enumerable view over the optional HighlightSettings child element.
        /// </summary>
        public HighlightSettingsCollection MyHighlightSettingss = new HighlightSettingsCollection();
    }

    /// <summary>
    /// Two key names kept as constants, each equal to its own identifier; nothing in this class
    /// ties Settings entries to them.
    /// </summary>
    public class SettingsNames
    {
        public const string BlankComparison = "BlankComparison";
        public const string MDLComparison = "MDLComparison";
    }

    public partial class TTemplate
    {
        /// <summary>
        /// Reads every Settings child element into a new dictionary, using its Key attribute as the
        /// key and its Value attribute as the value. An element lacking either attribute makes the
        /// Attributes indexer return null, so the .Value access throws NullReferenceException; two
        /// elements with the same Key make Add throw ArgumentException. Example: elements
        /// Key=BlankComparison Value=1 and Key=MDLComparison Value=0 give a two-entry dictionary;
        /// with no Settings elements the dictionary is empty.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetSettings()
        {
            System.Collections.Generic.Dictionary<string, string> result =
                new System.Collections.Generic.Dictionary<string, string>();
            // The count is re-read on each pass, but the loop only reads the DOM, so it stays
            // fixed.
            for (int i = 0; i < base.DomChildCount(NodeType.Element, "", "Settings"); i++)
            {
                System.Xml.XmlNode node = base.GetDomChildAt(NodeType.Element, "", "Settings", i);
                string key = node.Attributes["Key"].Value;
                string value = node.Attributes["Value"].Value;
                result.Add(key, value);
            }
            return result;
        }
    }

    [ComVisible(false)]
    public partial class TTemplateCollection : Altova.Xml.Node
    {
        // Collection wrapper class
        [ComVisible(false)]
        public class TemplateCollection : IEnumerable
        {
            private TTemplateCollection parent;
            public TTemplateCollection Parent
            {
                set { parent = value; }
            }
            public TemplateEnumerator GetEnumerator()
            {
                return new TemplateEnumerator(parent);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)GetEnumerator();
            }
        }

        // Collection wrapper class
        [ComVisible(false)]
        public class TemplateEnumerator : IEnumerator
        {
            private int nIndex;
            private TTemplateCollection parent;
            public TemplateEnumerator(TTemplateCollection par)
            {
                parent = par;
                nIndex = -1;
            }
            public void Reset()
            {
                nIndex = -1;
            }
            public bool MoveNext()
            {
                nIndex++;
                return (nIndex < parent.TemplateCount);
            }
            public TTemplate Current
            {
                get
                {
                    return (parent.GetTemplateAt(nIndex));
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
        }
        public TemplateCollection MyTemplates = new TemplateCollection();
    }

    public partial class TTemplate
    {
        // Constructor with Xml document initialization
        public TTemplate(System.Xml.XmlDocument doc) : base(doc)
        {
            // Runs in each constructor so the four nested collections enumerate this node and not
            // a null parent.
            SetCollectionParents();
        }

        // Constructor with Node initialization
        public TTemplate(System.Xml.XmlNode node) : base(node)
        {
            SetCollectionParents();
        }

        // Constructor with Node initialization
        public TTemplate(Altova.Xml.Node node) : base(node)
        {
            SetCollectionParents();
        }

        /// <summary>
        /// Walks the known child kinds in the order Name, Description, Rules, HighlightSettings.
        /// Attributes go to InternalAdjustPrefix with false and stop there. Elements go with true
        /// and are then wrapped in their typed class, so that class's AdjustPrefix handles their
        /// descendants. Children not listed here are left untouched by this method.
        /// </summary>
        public override void AdjustPrefix()
        {
            int nCount;

            nCount = base.DomChildCount(NodeType.Attribute, "", "Name");
            for (int i = 0; i < nCount; i++)
            {
                System.Xml.XmlNode childNode = base.GetDomChildAt(NodeType.Attribute, "", "Name", i);
                Altova.Xml.Node.InternalAdjustPrefix(childNode, false);
            }

            nCount = base.DomChildCount(NodeType.Attribute, "", "Description");
            for (int i = 0; i < nCount; i++)
            {
                System.Xml.XmlNode childNode = base.GetDomChildAt(NodeType.Attribute, "", "Description", i);
                Altova.Xml.Node.InternalAdjustPrefix(childNode, false);
            }

            nCount = base.DomChildCount(NodeType.Element, "", "Rules");
            for (int i = 0; i < nCount; i++)
            {
                System.Xml.XmlNode childNode = base.GetDomChildAt(NodeType.Element, "", "Rules", i);
                Altova.Xml.Node.InternalAdjustPrefix(childNode, true);

                // The wrapper exists only to reach TRuleCollection.AdjustPrefix; the local goes
                // out of scope after the call.
                TRuleCollection childValue = new TRuleCollection(childNode);
                childValue.AdjustPrefix();
            }

            nCount = base.DomChildCount(NodeType.Element, "", "HighlightSettings");
            for (int i = 0; i < nCount; i++)
            {
                System.Xml.XmlNode childNode = base.GetDomChildAt(NodeType.Element, "", "HighlightSettings", i);
                Altova.Xml.Node.InternalAdjustPrefix(childNode, true);

                THighlightSettingsCollection childValue = new THighlightSettingsCollection(childNode);
                childValue.AdjustPrefix();
            }
        }

        /// <summary>
        /// Name is required exactly once: min and max are fixed constants, not computed from the
        /// DOM, and AddName does not check them.
        /// </summary>
        public int GetNameMinCount()
        {
            return 1;
        }

        public int NameMinCount
        {
            get
            {
                return 1;
            }
        }

        public int GetNameMaxCount()
        {
            return 1;
        }

        public int NameMaxCount
        {
            get
            {
                return 1;
            }
        }

        public int GetNameCount()
        {
            return base.DomChildCount(NodeType.Attribute, "", "Name");
        }

        public int NameCount
        {
            get
            {
                return base.DomChildCount(NodeType.Attribute, "", "Name");
            }
        }

        /// <summary>
        /// Use this before GetName or the Name property, which read index 0 whether or not the
        /// attribute exists.
        /// </summary>
        public bool HasName()
        {
            return base.HasDomChild(NodeType.Attribute, "", "Name");
        }

        public Altova.Types.SchemaString GetNameAt(int index)
        {
            return new Altova.Types.SchemaString(Altova.Xml.Node.GetDomNodeValue(base.GetDomChildAt(NodeType.Attribute, "", "Name", index)));
        }

        /// <summary>
        /// Cursor walk: start here, step with GetAdvancedNameCursor, and read with
        /// GetNameValueAtCursor; the read throws XmlException "Out of range" when handed a null
        /// cursor.
        /// </summary>
        public System.Xml.XmlNode GetStartingNameCursor()
        {
            return base.GetDomFirstChild(NodeType.Attribute, "", "Name");
        }

        public System.Xml.XmlNode GetAdvancedNameCursor(System.Xml.XmlNode curNode)
        {
            return base.GetDomNextChild(NodeType.Attribute, "", "Name", curNode);
        }

        /// <summary>
        /// Reads curNode.Value directly instead of going through GetDomNodeValue as GetNameAt does.
        /// </summary>
        public Altova.Types.SchemaString GetNameValueAtCursor(System.Xml.XmlNode curNode)
        {
            if (curNode == null)
                throw new Altova.Xml.XmlException("Out of range");
            return new Altova.Types.SchemaString(curNode.Value);
        }

        public Altova.Types.SchemaString GetName()
        {
            return GetNameAt(0);
        }

        public Altova.Types.SchemaString Name
        {
            get
            {
                return GetNameAt(0);
            }
        }

        public void RemoveNameAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Attribute, "", "Name", index);
        }

        /// <summary>
        /// Removes index 0 until HasName is false, so it clears any number of Name attributes and
        /// returns at once when there is none.
        /// </summary>
        public void RemoveName()
        {
            while (HasName())
                RemoveNameAt(0);
        }

        /// <summary>
        /// Appends newValue.ToString() as a Name attribute; the max count of 1 is not consulted
        /// here.
        /// </summary>
        public void AddName(Altova.Types.SchemaString newValue)
        {
            base.AppendDomChild(NodeType.Attribute, "", "Name", newValue.ToString());
        }

        public void InsertNameAt(Altova.Types.SchemaString newValue, int index)
        {
            base.InsertDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
        }

        public void ReplaceNameAt(Altova.Types.SchemaString newValue, int index)
        {
            base.ReplaceDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
        }

        /// <summary>
        /// Description is optional: 0 to 1 occurrence, unlike Name's fixed 1.
        /// </summary>
        public int GetDescriptionMinCount()
        {
            return 0;
        }

        public int DescriptionMinCount
        {
            get
            {
                return 0;
            }
        }

        public int GetDescriptionMaxCount()
        {
            return 1;
        }

        public int DescriptionMaxCount
        {
            get
            {
                return 1;
            }
        }

        public int GetDescriptionCount()
        {
            return base.DomChildCount(NodeType.Attribute, "", "Description");
        }

        public int DescriptionCount
        {
            get
            {
                return base.DomChildCount(NodeType.Attribute, "", "Description");
            }
        }

        public bool HasDescription()
        {
            return base.HasDomChild(NodeType.Attribute, "", "Description");
        }

        /// <summary>
        /// Same lookup as GetNameAt; since Description may be absent, check HasDescription before
        /// reading index 0.
        /// </summary>
        public Altova.Types.SchemaString GetDescriptionAt(int index)
        {
            return new Altova.Types.SchemaString(Altova.Xml.Node.GetDomNodeValue(base.GetDomChildAt(NodeType.Attribute, "", "Description", index)));
        }

        public System.Xml.XmlNode GetStartingDescriptionCursor()
        {
            return base.GetDomFirstChild(NodeType.Attribute, "", "Description");
        }

        public System.Xml.XmlNode GetAdvancedDescriptionCursor(System.Xml.XmlNode curNode)
        {
            return base.GetDomNextChild(NodeType.Attribute, "", "Description", curNode);
        }

        public Altova.Types.SchemaString GetDescriptionValueAtCursor(System.Xml.XmlNode curNode)
        {
            if (curNode == null)
                throw new Altova.Xml.XmlException("Out of range");
            return new Altova.Types.SchemaString(curNode.Value);
        }

        public Altova.Types.SchemaString GetDescription()
        {
            return GetDescriptionAt(0);
        }

        public Altova.Types.SchemaString Description
        {
            get
            {
                return GetDescriptionAt(0);
            }
        }

        public void RemoveDescriptionAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Attribute, "", "Description", index);
        }

        /// <summary>
        /// Same loop as RemoveName, leaving no Description attribute.
        /// </summary>
        public void RemoveDescription()
        {
            while (HasDescription())
                RemoveDescriptionAt(0);
        }

        /// <summary>
        /// Appends newValue.ToString() as the Description attribute; the max count of 1 is not
        /// consulted.
        /// </summary>
        public void AddDescription(Altova.Types.SchemaString newValue)
        {
            base.AppendDomChild(NodeType.Attribute, "", "Description", newValue.ToString());
        }

        public void InsertDescriptionAt(Altova.Types.SchemaString newValue, int index)
        {
            base.InsertDomChildAt(NodeType.Attribute, "", "Description", index, newValue.ToString());
        }

        public void ReplaceDescriptionAt(Altova.Types.SchemaString newValue, int index)
        {
            base.ReplaceDomChildAt(NodeType.Attribute, "", "Description", index, newValue.ToString());
        }

        /// <summary>
        /// Rules is required exactly once; no method here checks these fixed values against the
        /// DOM.
        /// </summary>
        public int GetRulesMinCount()
        {
            return 1;
        }

        public int RulesMinCount
        {
            get
            {
                return 1;
            }
        }

        public int GetRulesMaxCount()
        {
            return 1;
        }

        public int RulesMaxCount
        {
            get
            {
                return 1;
            }
        }

        public int GetRulesCount()
        {
            return base.DomChildCount(NodeType.Element, "", "Rules");
        }

        public int RulesCount
        {
            get
            {
                return base.DomChildCount(NodeType.Element, "", "Rules");
            }
        }

        public bool HasRules()
        {
            return base.HasDomChild(NodeType.Element, "", "Rules");
        }

        /// <summary>
        /// Settings has no min/max accessors; GetSettings and AddSettings handle any number of
        /// Settings elements.
        /// </summary>
        public bool HasSettings()
        {
            return base.HasDomChild(NodeType.Element, "", "Settings");
        }

        /// <summary>
        /// Wraps the Rules element at index in a new TRuleCollection on each call.
        /// </summary>
        public TRuleCollection GetRulesAt(int index)
        {
            return new TRuleCollection(base.GetDomChildAt(NodeType.Element, "", "Rules", index));
        }

        public System.Xml.XmlNode GetStartingRulesCursor()
        {
            return base.GetDomFirstChild(NodeType.Element, "", "Rules");
        }

        public System.Xml.XmlNode GetAdvancedRulesCursor(System.Xml.XmlNode curNode)
        {
            return base.GetDomNextChild(NodeType.Element, "", "Rules", curNode);
        }

        /// <summary>
        /// A null cursor throws XmlException; otherwise the node is wrapped as GetRulesAt would
        /// wrap it.
        /// </summary>
        public TRuleCollection GetRulesValueAtCursor(System.Xml.XmlNode curNode)
        {
            if (curNode == null)
                throw new Altova.Xml.XmlException("Out of range");
            return new TRuleCollection(curNode);
        }

        /// <summary>
        /// GetRules and the Rules property read index 0; check HasRules first when the element may
        /// be missing.
        /// </summary>
        public TRuleCollection GetRules()
        {
            return GetRulesAt(0);
        }

        public TRuleCollection Rules
        {
            get
            {
                return GetRulesAt(0);
            }
        }

        public void RemoveRulesAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Element, "", "Rules", index);
        }

        public void RemoveSettingAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Element, "", "Settings", index);
        }

        public void RemoveRules()
        {
            while (HasRules())
                RemoveRulesAt(0);
        }

        /// <summary>
        /// Clears every Settings element by removing index 0 until none remain. AddSettings only
        /// appends, so calling it twice with the key BlankComparison leaves two elements with that
        /// Key, and GetSettings then throws on the second Add; clear first to replace.
        /// </summary>
        public void RemoveSettings()
        {
            while (HasSettings())
                RemoveSettingAt(0);
        }

        /// <summary>
        /// Appends one Settings element per dictionary entry, built by TSetting.SetValues from the
        /// key and its value, in the dictionary's key enumeration order. An empty dictionary adds
        /// nothing.
        /// </summary>
        public void AddSettings(System.Collections.Generic.Dictionary<string, string> settings)
        {
            foreach (string key in settings.Keys)
            {
                var s = new TSetting();
                s.SetValues(key, settings[key]);
                base.AppendDomElement("", "Settings", s);
            }
        }

        /// <summary>
        /// Appends even when a Rules element already exists; to swap the single Rules element, use
        /// ReplaceRulesAt with index 0.
        /// </summary>
        public void AddRules(TRuleCollection newValue)
        {
            base.AppendDomElement("", "Rules", newValue);
        }

        public void InsertRulesAt(TRuleCollection newValue, int index)
        {
            base.InsertDomElementAt("", "Rules", index, newValue);
        }

        public void ReplaceRulesAt(TRuleCollection newValue, int index)
        {
            base.ReplaceDomElementAt("", "Rules", index, newValue);
        }

        /// <summary>
        /// HighlightSettings is optional, 0 to 1 occurrence.
        /// </summary>
        public int GetHighlightSettingsMinCount()
        {
            return 0;
        }

        public int HighlightSettingsMinCount
        {
            get
            {
                return 0;
            }
        }

        public int GetHighlightSettingsMaxCount()
        {
            return 1;
        }

        public int HighlightSettingsMaxCount
        {
            get
            {
                return 1;
            }
        }

        public int GetHighlightSettingsCount()
        {
            return base.DomChildCount(NodeType.Element, "", "HighlightSettings");
        }

        public int HighlightSettingsCount
        {
            get
            {
                return base.DomChildCount(NodeType.Element, "", "HighlightSettings");
            }
        }

        public bool HasHighlightSettings()
        {
            return base.HasDomChild(NodeType.Element, "", "HighlightSettings");
        }

        public THighlightSettingsCollection GetHighlightSettingsAt(int index)
        {
            return new THighlightSettingsCollection(base.GetDomChildAt(NodeType.Element, "", "HighlightSettings", index));
        }

        public System.Xml.XmlNode GetStartingHighlightSettingsCursor()
        {
            return base.GetDomFirstChild(NodeType.Element, "", "HighlightSettings");
        }

        public System.Xml.XmlNode GetAdvancedHighlightSettingsCursor(System.Xml.XmlNode curNode)
        {
            return base.GetDomNextChild(NodeType.Element, "", "HighlightSettings", curNode);
        }

        public THighlightSettingsCollection GetHighlightSettingsValueAtCursor(System.Xml.XmlNode curNode)
        {
            if (curNode == null)
                throw new Altova.Xml.XmlException("Out of range");
            return new THighlightSettingsCollection(curNode);
        }

        /// <summary>
        /// Reads index 0; check HasHighlightSettings first since the element is optional.
        /// </summary>
        public THighlightSettingsCollection GetHighlightSettings()
        {
            return GetHighlightSettingsAt(0);
        }

        public THighlightSettingsCollection HighlightSettings
        {
            get
            {
                return GetHighlightSettingsAt(0);
            }
        }

        public void RemoveHighlightSettingsAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Element, "", "HighlightSettings", index);
        }

        /// <summary>
        /// Same remove-at-0 loop as RemoveRules, leaving no HighlightSettings element.
        /// </summary>
        public void RemoveHighlightSettings()
        {
            while (HasHighlightSettings())
                RemoveHighlightSettingsAt(0);
        }

        /// <summary>
        /// Appends without checking the max count of 1; ReplaceHighlightSettingsAt with index 0
        /// swaps an existing one instead.
        /// </summary>
        public void AddHighlightSettings(THighlightSettingsCollection newValue)
        {
            base.AppendDomElement("", "HighlightSettings", newValue);
        }

        public void InsertHighlightSettingsAt(THighlightSettingsCollection newValue, int index)
        {
            base.InsertDomElementAt("", "HighlightSettings", index, newValue);
        }

        public void ReplaceHighlightSettingsAt(THighlightSettingsCollection newValue, int index)
        {
            base.ReplaceDomElementAt("", "HighlightSettings", index, newValue);
        }

        // Set the parent of all members of collections to the "main" class
        private void SetCollectionParents()
        {
            this.MyNames.Parent = this;
            this.MyDescriptions.Parent = this;
            this.MyRuless.Parent = this;
            this.MyHighlightSettingss.Parent = this;
        }
    }

    public partial class TTemplateCollection
    {
        /// <summary>
        /// Handles only Template children: each is adjusted with true, then wrapped in a TTemplate
        /// whose AdjustPrefix continues down to Rules and HighlightSettings.
        /// </summary>
        public override void AdjustPrefix()
        {
            int nCount;

            nCount = base.DomChildCount(NodeType.Element, "", "Template");
            for (int i = 0; i < nCount; i++)
            {
                System.Xml.XmlNode childNode = base.GetDomChildAt(NodeType.Element, "", "Template", i);
                Altova.Xml.Node.InternalAdjustPrefix(childNode, true);

                TTemplate childValue = new TTemplate(childNode);
                childValue.AdjustPrefix();
            }
        }

        public int GetTemplateMinCount()
        {
            return 0;
        }

        public int TemplateMinCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Template may repeat from zero up to int.MaxValue times; as with TTemplate, the add
        /// methods do not enforce these counts.
        /// </summary>
        public int GetTemplateMaxCount()
        {
            return int.MaxValue;
        }

        public int TemplateMaxCount
        {
            get
            {
                return int.MaxValue;
            }
        }

        public int GetTemplateCount()
        {
            return base.DomChildCount(NodeType.Element, "", "Template");
        }

        /// <summary>
        /// Re-read from the DOM on each access, which TemplateEnumerator.MoveNext relies on to know
        /// when to stop.
        /// </summary>
        public int TemplateCount
        {
            get
            {
                return base.DomChildCount(NodeType.Element, "", "Template");
            }
        }

        public bool HasTemplate()
        {
            return base.HasDomChild(NodeType.Element, "", "Template");
        }

        /// <summary>
        /// Builds a new TTemplate per call; its constructor binds the nested collections, so
        /// foreach over the result's MyNames or MyRuless works at once.
        /// </summary>
        public TTemplate GetTemplateAt(int index)
        {
            return new TTemplate(base.GetDomChildAt(NodeType.Element, "", "Template", index));
        }

        public System.Xml.XmlNode GetStartingTemplateCursor()
        {
            return base.GetDomFirstChild(NodeType.Element, "", "Template");
        }

        public System.Xml.XmlNode GetAdvancedTemplateCursor(System.Xml.XmlNode curNode)
        {
            return base.GetDomNextChild(NodeType.Element, "", "Template", curNode);
        }

        /// <summary>
        /// Throws XmlException "Out of range" for a null cursor; otherwise wraps the node like
        /// GetTemplateAt.
        /// </summary>
        public TTemplate GetTemplateValueAtCursor(System.Xml.XmlNode curNode)
        {
            if (curNode == null)
                throw new Altova.Xml.XmlException("Out of range");
            return new TTemplate(curNode);
        }

        /// <summary>
        /// GetTemplate and the Template property return only the first Template; use GetTemplateAt
        /// or MyTemplates for the rest.
        /// </summary>
        public TTemplate GetTemplate()
        {
            return GetTemplateAt(0);
        }

        public TTemplate Template
        {
            get
            {
                return GetTemplateAt(0);
            }
        }

        public void RemoveTemplateAt(int index)
        {
            base.RemoveDomChildAt(NodeType.Element, "", "Template", index);
        }

        /// <summary>
        /// Clears every Template child by repeatedly removing index 0; does nothing on an empty
        /// collection.
        /// </summary>
        public void RemoveTemplate()
        {
            while (HasTemplate())
                RemoveTemplateAt(0);
        }

        /// <summary>
        /// Appends newValue as another Template element, after any existing ones.
        /// </summary>
        public void AddTemplate(TTemplate newValue)
        {
            base.AppendDomElement("", "Template", newValue);
        }

        public void InsertTemplateAt(TTemplate newValue, int index)
        {
            base.InsertDomElementAt("", "Template", index, newValue);
        }

        public void ReplaceTemplateAt(TTemplate newValue, int index)
        {
            base.ReplaceDomElementAt("", "Template", index, newValue);
        }

        // Set the parent of all members of collections to the "main" class
        private void SetCollectionParents()
        {
            // There is only one nested collection here, bound to this instance so MyTemplates can
            // enumerate.
            this.MyTemplates.Parent = this;
        }
    }

    public partial class TTemplate
    {
        public TTemplate() : base()
        {
            // Parameterless construction also binds the four collections, like every other
            // TTemplate constructor.
            SetCollectionParents();
        }
    }

    public partial class TTemplateCollection
    {
        public TTemplateCollection() : base()
        {
            // Every TTemplateCollection constructor, this one included, binds MyTemplates before
            // returning.
            SetCollectionParents();
        }

        // Constructor with Xml document initialization
        public TTemplateCollection(System.Xml.XmlDocument doc) : base(doc)
        {
            SetCollectionParents();
        }

        // Constructor with Node initialization
        public TTemplateCollection(System.Xml.XmlNode node) : base(node)
        {
            SetCollectionParents();
        }

        public TTemplateCollection(Altova.Xml.Node node) : base(node)
        {
            SetCollectionParents();
        }
    }
}
