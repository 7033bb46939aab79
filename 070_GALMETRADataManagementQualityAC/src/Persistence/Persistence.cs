/*
 * Wraps elements of an XML document as typed nodes for a persistence format: a collection of
 * highlight settings, a mapping holding one Entity and one EntitySource text child, a collection
 * of mappings, and an outline-style string restricted to three values. Each wrapper derives from
 * Altova.Xml.Node and reaches its child elements by local name with an empty namespace prefix
 * through the base-class DOM helpers, keeping no copies of element values itself. Parents build
 * child wrappers on demand around existing DOM nodes, and AdjustPrefix walks down from the mapping
 * collection into each mapping and its leaf elements. Every constructor hands each nested
 * collection its parent so the enumerators can index the live DOM children.
 */
using System;
using System.Collections;
using Altova.Xml;
using Altova.Types;
using System.Xml.Schema;

namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	#region THighlightSettingsCollection Class

	/// <summary>
	/// Wraps an element whose HighlightSetting children the cardinality methods describe as
	/// optional and single (0 to 1); those counts are only reported, and the add and insert methods
	/// below do not consult them.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class THighlightSettingsCollection : Altova.Xml.Node
	{
		#region Public member variables
		/// <summary>
		/// Enumerable view over the live HighlightSetting children, usable with foreach; it only
		/// works after SetCollectionParents has given it this node as parent.
		/// </summary>
		public THighlightSettingsCollection.HighlightSettingCollection MyHighlightSettings = new THighlightSettingsCollection.HighlightSettingCollection();
		#endregion

		#region Constructors
		// Default DOM constructor
		public THighlightSettingsCollection() : base()
		{
			// Each constructor makes this call; without it the collection's parent stays null and
			// the first MoveNext of its enumerator throws a NullReferenceException.
			SetCollectionParents();
		}

		// Contructor for impl
		public THighlightSettingsCollection(System.Xml.XmlDocument doc) : base(doc)
		{
			SetCollectionParents();
		}

		// Constructor wrapping a DOM node
		public THighlightSettingsCollection(System.Xml.XmlNode node) : base(node)
		{
			SetCollectionParents();
		}

		// Copy constructors
		public THighlightSettingsCollection(Altova.Xml.Node node) : base(node)
		{
			SetCollectionParents();
		}

		// Adjust prefixes of child nodes; called by parents
		public override void AdjustPrefix()
		{
			int nCount;

			// The count is read once before the loop, then each child element gets its prefix
			// adjusted and AdjustPrefix is called on a THighlightSettings wrapped around the same
			// DOM node.
			nCount = DomChildCount(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting");
			for (int i = 0; i < nCount; i += 1)
			{
				System.Xml.XmlNode inode = GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting", i);
				Altova.Xml.Node.InternalAdjustPrefix(inode, true);
				new THighlightSettings(inode).AdjustPrefix();
			}
		}

		#endregion

		#region Element get and set methods
		// Methods for HighlightSetting

		// Cardinality
		public int GetHighlightSettingMinCount() {return 0;}
		/// <summary>
		/// Fixed schema limits: minimum 0 and maximum 1 mean the HighlightSetting element is
		/// optional and appears at most once.
		/// </summary>
		public int HighlightSettingMinCount {get {return 0;}}

		public int GetHighlightSettingMaxCount() {return 1;}
		public int HighlightSettingMaxCount {get {return 1;}}

		/// <summary>
		/// Counted from the DOM on every call, so the value reflects children added or removed
		/// since the last read.
		/// </summary>
		public int GetHighlightSettingCount() {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting");}
		public int HighlightSettingCount {get {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting");}}

		public bool HasHighlightSetting() {return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting");}

		// Item accessor methods
		public THighlightSettings GetHighlightSettingAt(int index)
		{return new THighlightSettings(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting", index));}

		/// <summary>
		/// Cursor walk: start with this node, advance with GetAdvancedHighlightSettingCursor until
		/// it returns null, and read each step with GetHighlightSettingValueAtCursor.
		/// </summary>
		public System.Xml.XmlNode GetStartingHighlightSettingCursor()
		{return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting");}

		public System.Xml.XmlNode GetAdvancedHighlightSettingCursor(System.Xml.XmlNode curNode)
		{return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting", curNode);}

		/// <summary>
		/// A null cursor means the walk has ended, so reading it throws "Out of range" instead of
		/// returning a wrapper.
		/// </summary>
		public THighlightSettings GetHighlightSettingValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new THighlightSettings(curNode);
		}

		/// <summary>
		/// Shortcut for index 0, which with a maximum count of 1 is the only position the schema
		/// allows.
		/// </summary>
		public THighlightSettings GetHighlightSetting()
		{return GetHighlightSettingAt(0);}

		public THighlightSettings HighlightSetting
		{
			get { return GetHighlightSettingAt(0);}
		}

		public void RemoveHighlightSettingAt(int index)
		{RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "HighlightSetting", index);}
		/// <summary>
		/// Always removes index 0 until none remain, so later children shifting down never get
		/// skipped; with three children this makes three removals.
		/// </summary>
		public void RemoveHighlightSetting()
		{
			while (HasHighlightSetting())
				RemoveHighlightSettingAt(0);
		}

		/// <summary>
		/// Element-valued children are passed as THighlightSettings nodes, unlike the text children
		/// of TMapping, which are passed as strings.
		/// </summary>
		public void AddHighlightSetting(THighlightSettings newValue)
		{AppendDomElement("", "HighlightSetting", newValue);}
		public void InsertHighlightSettingAt(THighlightSettings newValue, int index)
		{InsertDomElementAt("", "HighlightSetting", index, newValue);}
		public void ReplaceHighlightSettingAt(THighlightSettings newValue, int index)
		{ReplaceDomElementAt("", "HighlightSetting", index, newValue);}

		#endregion

		#region Collection properties, helpers, enumerators
		void SetCollectionParents()
		{
			MyHighlightSettings.Parent = this;
		}

		/// <summary>
		/// Holds only a write-only back-reference to its parent; each GetEnumerator call creates a
		/// fresh enumerator over that parent.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class HighlightSettingCollection : System.Collections.IEnumerable
		{
			private THighlightSettingsCollection parent;
			public THighlightSettingsCollection Parent
			{
				set { this.parent = value; }
			}
			public HighlightSettingEnumerator GetEnumerator()
			{
				return new HighlightSettingEnumerator(this.parent);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}
		}

		/// <summary>
		/// The index starts at -1 so the first MoveNext moves to 0; with one child, MoveNext yields
		/// 0 &lt; 1 (true) and then 1 &lt; 1 (false).
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class HighlightSettingEnumerator : System.Collections.IEnumerator
		{
			private int nIndex;
			private THighlightSettingsCollection parent;
			public HighlightSettingEnumerator(THighlightSettingsCollection par)
			{
				this.parent = par;
				nIndex = -1;
			}
			public void Reset()
			{
				nIndex = -1;
			}
			public bool MoveNext()
			{
				nIndex++;
				// The count is re-read from the DOM on every step, so removing children during
				// enumeration shortens the run.
				return(nIndex < parent.HighlightSettingCount);
			}
			public THighlightSettings Current
			{
				// Builds a new wrapper on each read instead of caching one, so reading Current
				// twice gives two wrapper objects.
				get { return(parent.GetHighlightSettingAt(nIndex)); }
			}
			object System.Collections.IEnumerator.Current
			{
				get { return(Current); }
			}
		}
		#endregion
	}
	#endregion // THighlightSettingsCollection Class

	#region TMapping Class

	/// <summary>
	/// Wraps an element that, by its cardinality methods, must hold exactly one Entity and exactly
	/// one EntitySource, both plain text.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TMapping : Altova.Xml.Node
	{
		#region Public member variables
		/// <summary>
		/// Two enumerable views, one per child element name, both wired to this node in every
		/// constructor.
		/// </summary>
		public TMapping.EntityCollection MyEntitys = new TMapping.EntityCollection();
		public TMapping.EntitySourceCollection MyEntitySources = new TMapping.EntitySourceCollection();
		#endregion

		#region Constructors
		// Default DOM constructor
		public TMapping() : base()
		{
			SetCollectionParents();
		}

		// Contructor for impl
		public TMapping(System.Xml.XmlDocument doc) : base(doc)
		{
			SetCollectionParents();
		}

		// Constructor wrapping a DOM node
		public TMapping(System.Xml.XmlNode node) : base(node)
		{
			SetCollectionParents();
		}

		// Copy constructors
		public TMapping(Altova.Xml.Node node) : base(node)
		{
			SetCollectionParents();
		}

		// Adjust prefixes of child nodes; called by parents
		public override void AdjustPrefix()
		{
			int nCount;

			// Leaf elements are only prefix-adjusted and not recursed into, since their content is
			// read as text into a SchemaString.
			nCount = DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Entity");
			for (int i = 0; i < nCount; i += 1)
			{
				System.Xml.XmlNode inode = GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Entity", i);
				Altova.Xml.Node.InternalAdjustPrefix(inode, true);
			}

			nCount = DomChildCount(Altova.Xml.Node.NodeType.Element, "", "EntitySource");
			for (int i = 0; i < nCount; i += 1)
			{
				System.Xml.XmlNode inode = GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "EntitySource", i);
				Altova.Xml.Node.InternalAdjustPrefix(inode, true);
			}
		}

		#endregion

		#region Element get and set methods
		// Methods for Entity

		// Cardinality
		public int GetEntityMinCount() {return 1;}
		/// <summary>
		/// Minimum and maximum are both 1: Entity is required and may appear only once.
		/// </summary>
		public int EntityMinCount {get {return 1;}}

		public int GetEntityMaxCount() {return 1;}
		public int EntityMaxCount {get {return 1;}}

		public int GetEntityCount() {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Entity");}
		public int EntityCount {get {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Entity");}}

		public bool HasEntity() {return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Entity");}

		// Item accessor methods
		public SchemaString GetEntityAt(int index)
		{return new SchemaString(Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Entity", index)));}

		/// <summary>
		/// The cursor methods walk Entity children in document order and return null after the last
		/// one.
		/// </summary>
		public System.Xml.XmlNode GetStartingEntityCursor()
		{return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Entity");}

		public System.Xml.XmlNode GetAdvancedEntityCursor(System.Xml.XmlNode curNode)
		{return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Entity", curNode);}

		/// <summary>
		/// Reads the InnerText of the given node, whereas GetEntityAt goes through GetDomNodeValue.
		/// </summary>
		public SchemaString GetEntityValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new SchemaString(curNode.InnerText);
		}

		public SchemaString GetEntity()
		{return GetEntityAt(0);}

		/// <summary>
		/// Reads index 0, the single position that the Entity limits allow.
		/// </summary>
		public SchemaString Entity
		{
			get { return GetEntityAt(0);}
		}

		public void RemoveEntityAt(int index)
		{RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Entity", index);}
		/// <summary>
		/// Removes index 0 repeatedly until HasEntity is false, leaving the element below its
		/// minimum of 1.
		/// </summary>
		public void RemoveEntity()
		{
			while (HasEntity())
				RemoveEntityAt(0);
		}

		/// <summary>
		/// The SchemaString is turned into text with ToString and stored as the new element's
		/// content.
		/// </summary>
		public void AddEntity(SchemaString newValue)
		{AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "Entity", newValue.ToString());}
		public void InsertEntityAt(SchemaString newValue, int index)
		{InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Entity", index, newValue.ToString());}
		public void ReplaceEntityAt(SchemaString newValue, int index)
		{ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Entity", index, newValue.ToString());}
		// Methods for EntitySource

		// Cardinality
		public int GetEntitySourceMinCount() {return 1;}
		/// <summary>
		/// Same limits as Entity: required, once.
		/// </summary>
		public int EntitySourceMinCount {get {return 1;}}

		public int GetEntitySourceMaxCount() {return 1;}
		public int EntitySourceMaxCount {get {return 1;}}

		public int GetEntitySourceCount() {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "EntitySource");}
		public int EntitySourceCount {get {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "EntitySource");}}

		public bool HasEntitySource() {return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "EntitySource");}

		// Item accessor methods
		public SchemaString GetEntitySourceAt(int index)
		{return new SchemaString(Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "EntitySource", index)));}

		public System.Xml.XmlNode GetStartingEntitySourceCursor()
		{return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "EntitySource");}

		public System.Xml.XmlNode GetAdvancedEntitySourceCursor(System.Xml.XmlNode curNode)
		{return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "EntitySource", curNode);}

		public SchemaString GetEntitySourceValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new SchemaString(curNode.InnerText);
		}

		public SchemaString GetEntitySource()
		{return GetEntitySourceAt(0);}

		public SchemaString EntitySource
		{
			get { return GetEntitySourceAt(0);}
		}

		public void RemoveEntitySourceAt(int index)
		{RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "EntitySource", index);}
		public void RemoveEntitySource()
		{
			// Removes index 0 until no EntitySource remains, as RemoveEntity does for Entity.
			while (HasEntitySource())
				RemoveEntitySourceAt(0);
		}

		/// <summary>
		/// Stored as text via ToString, as with AddEntity.
		/// </summary>
		public void AddEntitySource(SchemaString newValue)
		{AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "EntitySource", newValue.ToString());}
		public void InsertEntitySourceAt(SchemaString newValue, int index)
		{InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "EntitySource", index, newValue.ToString());}
		public void ReplaceEntitySourceAt(SchemaString newValue, int index)
		{ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "EntitySource", index, newValue.ToString());}

		#endregion

		#region Collection properties, helpers, enumerators
		/// <summary>
		/// Sets the parent of both collections; one left unset would make its enumerator fail on
		/// first use.
		/// </summary>
		void SetCollectionParents()
		{
			MyEntitys.Parent = this;
			MyEntitySources.Parent = this;
		}

		/// <summary>
		/// Iterates Entity values through EntityEnumerator, which yields SchemaString items.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class EntityCollection : System.Collections.IEnumerable
		{
			private TMapping parent;
			public TMapping Parent
			{
				set { this.parent = value; }
			}
			public EntityEnumerator GetEnumerator()
			{
				return new EntityEnumerator(this.parent);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class EntityEnumerator : System.Collections.IEnumerator
		{
			private int nIndex;
			private TMapping parent;
			public EntityEnumerator(TMapping par)
			{
				this.parent = par;
				nIndex = -1;
			}
			public void Reset()
			{
				nIndex = -1;
			}
			public bool MoveNext()
			{
				nIndex++;
				// Compares against the current Entity count on every step; an element with one
				// Entity gives one iteration.
				return(nIndex < parent.EntityCount);
			}
			public SchemaString Current
			{
				get { return(parent.GetEntityAt(nIndex)); }
			}
			object System.Collections.IEnumerator.Current
			{
				get { return(Current); }
			}
		}

		/// <summary>
		/// Iterates EntitySource values through EntitySourceEnumerator, built the same way as
		/// EntityCollection.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class EntitySourceCollection : System.Collections.IEnumerable
		{
			private TMapping parent;
			public TMapping Parent
			{
				set { this.parent = value; }
			}
			public EntitySourceEnumerator GetEnumerator()
			{
				return new EntitySourceEnumerator(this.parent);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class EntitySourceEnumerator : System.Collections.IEnumerator
		{
			private int nIndex;
			private TMapping parent;
			public EntitySourceEnumerator(TMapping par)
			{
				this.parent = par;
				nIndex = -1;
			}
			public void Reset()
			{
				nIndex = -1;
			}
			public bool MoveNext()
			{
				nIndex++;
				// Re-reads the EntitySource count on every step so the loop follows the DOM as it
				// changes.
				return(nIndex < parent.EntitySourceCount);
			}
			public SchemaString Current
			{
				get { return(parent.GetEntitySourceAt(nIndex)); }
			}
			object System.Collections.IEnumerator.Current
			{
				get { return(Current); }
			}
		}
		#endregion
	}
	#endregion // TMapping Class

	#region TMappingCollection Class

	/// <summary>
	/// Wraps an element holding any number of Mapping children, each exposed as a TMapping.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TMappingCollection : Altova.Xml.Node
	{
		#region Public member variables
		public TMappingCollection.MappingCollection MyMappings = new TMappingCollection.MappingCollection();
		#endregion

		#region Constructors
		// Default DOM constructor
		public TMappingCollection() : base()
		{
			SetCollectionParents();
		}

		// Contructor for impl
		public TMappingCollection(System.Xml.XmlDocument doc) : base(doc)
		{
			SetCollectionParents();
		}

		// Constructor wrapping a DOM node
		public TMappingCollection(System.Xml.XmlNode node) : base(node)
		{
			SetCollectionParents();
		}

		// Copy constructors
		public TMappingCollection(Altova.Xml.Node node) : base(node)
		{
			SetCollectionParents();
		}

		// Adjust prefixes of child nodes; called by parents
		public override void AdjustPrefix()
		{
			int nCount;

			// For each Mapping, first adjusts its own prefix and then calls TMapping.AdjustPrefix,
			// which handles its Entity and EntitySource children.
			nCount = DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Mapping");
			for (int i = 0; i < nCount; i += 1)
			{
				System.Xml.XmlNode inode = GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Mapping", i);
				Altova.Xml.Node.InternalAdjustPrefix(inode, true);
				new TMapping(inode).AdjustPrefix();
			}
		}

		#endregion

		#region Element get and set methods
		// Methods for Mapping

		// Cardinality
		public int GetMappingMinCount() {return 0;}
		public int MappingMinCount {get {return 0;}}

		/// <summary>
		/// int.MaxValue stands for an unbounded maximum; the minimum of 0 allows an empty
		/// collection.
		/// </summary>
		public int GetMappingMaxCount() {return int.MaxValue;}
		public int MappingMaxCount {get {return int.MaxValue;}}

		public int GetMappingCount() {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Mapping");}
		public int MappingCount {get {return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Mapping");}}

		public bool HasMapping() {return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Mapping");}

		// Item accessor methods
		public TMapping GetMappingAt(int index)
		{return new TMapping(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Mapping", index));}

		public System.Xml.XmlNode GetStartingMappingCursor()
		{return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Mapping");}

		public System.Xml.XmlNode GetAdvancedMappingCursor(System.Xml.XmlNode curNode)
		{return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Mapping", curNode);}

		/// <summary>
		/// Throws "Out of range" on a null cursor, the value GetAdvancedMappingCursor returns after
		/// the last Mapping.
		/// </summary>
		public TMapping GetMappingValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new TMapping(curNode);
		}

		public TMapping GetMapping()
		{return GetMappingAt(0);}

		public TMapping Mapping
		{
			get { return GetMappingAt(0);}
		}

		public void RemoveMappingAt(int index)
		{RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Mapping", index);}
		/// <summary>
		/// Clears every Mapping by always deleting index 0, so no child is skipped when indices
		/// shift.
		/// </summary>
		public void RemoveMapping()
		{
			while (HasMapping())
				RemoveMappingAt(0);
		}

		/// <summary>
		/// Appends the given TMapping node as a new Mapping element after any existing ones.
		/// </summary>
		public void AddMapping(TMapping newValue)
		{AppendDomElement("", "Mapping", newValue);}
		public void InsertMappingAt(TMapping newValue, int index)
		{InsertDomElementAt("", "Mapping", index, newValue);}
		public void ReplaceMappingAt(TMapping newValue, int index)
		{ReplaceDomElementAt("", "Mapping", index, newValue);}

		#endregion

		#region Collection properties, helpers, enumerators
		void SetCollectionParents()
		{
			MyMappings.Parent = this;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class MappingCollection : System.Collections.IEnumerable
		{
			private TMappingCollection parent;
			public TMappingCollection Parent
			{
				set { this.parent = value; }
			}
			public MappingEnumerator GetEnumerator()
			{
				return new MappingEnumerator(this.parent);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class MappingEnumerator : System.Collections.IEnumerator
		{
			private int nIndex;
			private TMappingCollection parent;
			public MappingEnumerator(TMappingCollection par)
			{
				this.parent = par;
				nIndex = -1;
			}
			public void Reset()
			{
				nIndex = -1;
			}
			public bool MoveNext()
			{
				nIndex++;
				// The count comes from the DOM on every step; with zero mappings the first
				// MoveNext gives 0 < 0 and ends at once.
				return(nIndex < parent.MappingCount);
			}
			public TMapping Current
			{
				get { return(parent.GetMappingAt(nIndex)); }
			}
			object System.Collections.IEnumerator.Current
			{
				get { return(Current); }
			}
		}
		#endregion
	}
	#endregion // TMappingCollection Class

	#region TOutlineStyle Item

	/// <summary>
	/// A SchemaString limited to the values "None", "Thin" and "Thick"; the parameterless
	/// constructor skips validation, the value-taking ones check it.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TOutlineStyle : SchemaString
	{

		// Contructors
		public TOutlineStyle() : base() {}

		/// <summary>
		/// An unlisted value makes Validate throw System.Exception("Invalid value") here, so no
		/// instance holding it is returned.
		/// </summary>
		public TOutlineStyle(string newValue) : base(newValue)
		{
			Validate();
		}

		public TOutlineStyle(SchemaString newValue) : base(newValue)
		{
			Validate();
		}

		// Validation helpers
		public static int GetEnumerationCount() {return sEnumValues.Length;}
		/// <summary>
		/// Indexes sEnumValues directly, so an index outside 0 to 2 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static string GetEnumerationValue(int index) {return sEnumValues[index];}
		/// <summary>
		/// Linear, case-sensitive comparison: "Thin" passes, "thin" fails, and null matches none of
		/// the values and returns false.
		/// </summary>
		public static bool IsValidEnumerationValue(string val)
		{
			foreach (string enumVal in sEnumValues)
			{
				if (val == enumVal)
					return true;
			}
			return false;
		}

		// Validation method
		public void Validate()
		{
			if (!IsValidEnumerationValue(this.ToString()))
				throw new System.Exception("Invalid value");
		}

		/// <summary>
		/// Each number equals the index of its text in sEnumValues, for example THIN = 1 gives
		/// sEnumValues[1] = "Thin", and EnumValueCount equals the array length of 3.
		/// </summary>
		public enum EnumValues : int
		{
			NONE =  0,
			THIN =  1,
			THICK =  2,
			EnumValueCount = 3
		}

		/// <summary>
		/// Validation reads this array, so its order must stay in step with EnumValues.
		/// </summary>
		public static string[] sEnumValues = {"None","Thin","Thick"};
	}

	#endregion // TOutlineStyle Item
}
