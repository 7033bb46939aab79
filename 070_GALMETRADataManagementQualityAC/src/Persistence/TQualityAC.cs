/*
 * Wraps the top-level element of this persistence model, which holds Templates, DataSchema,
 * HighlightSettings and Mappings children, each read through its own wrapper type. For each of
 * those four names the class offers the same family of members: cardinality constants, live count
 * and presence checks, indexed and cursor access, removal, and append, insert and replace, all
 * passed straight to the DOM through the base node. Each name also has a nested enumerable and
 * enumerator pair reached through a My field, and SetCollectionParents wires all four to this
 * object from every constructor. AdjustPrefix walks the child names in a fixed order and recurses
 * into each child's wrapper.
 */
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
 // TQualityAC

 [global::System.Runtime.InteropServices.ComVisible(false)]
 public class TQualityAC : global::Altova.Xml.Node
 {
  #region Constructors
  public TQualityAC() {
  SetCollectionParents();
  }

  public TQualityAC(global::System.Xml.XmlDocument doc) : base(doc)
  {
  SetCollectionParents();
  }

  public TQualityAC(global::System.Xml.XmlNode node) : base(node)
  {
  SetCollectionParents();
  }

  public TQualityAC(global::Altova.Xml.Node node) : base(node)
  {
  SetCollectionParents();
  }

  /// <summary>
  /// Handles Templates, Parameters, DataSchema, HighlightSettings and Mappings in that order; for
  /// each match it adjusts the child's own prefix as an element (true), then calls AdjustPrefix on
  /// a wrapper of the matching type so the whole subtree is covered. Each loop bound is re-read on
  /// every pass, and children with other names are not visited here.
  /// </summary>
  public override void AdjustPrefix()
  {
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "Templates"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "Templates", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection(curNode); inst.AdjustPrefix(); }
   }
   // Parameters children are wrapped as TParameterCollection, whose own AdjustPrefix then walks
   // each Parameter item inside them.
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "Parameters"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "Parameters", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection(curNode); inst.AdjustPrefix(); }
   }
   // DataSchema, HighlightSettings and Mappings follow the same two steps, each with its own
   // wrapper type.
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "DataSchema"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "DataSchema", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema(curNode); inst.AdjustPrefix(); }
   }
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "HighlightSettings"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "HighlightSettings", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection(curNode); inst.AdjustPrefix(); }
   }
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "Mappings"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "Mappings", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection(curNode); inst.AdjustPrefix(); }
   }
  }

  #endregion // Constructors

  // Templates accessor methods
  public int GetTemplatesMinCount()
  {
  	// Minimum and maximum are both 1, so the schema allows exactly one Templates child. These
  	// constants are informational only; the count, add, insert and remove members below never
  	// consult them.
  	return 1;
  }

  public int TemplatesMinCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetTemplatesMaxCount()
  {
  	return 1;
  }

  public int TemplatesMaxCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetTemplatesCount()
  {
  	// Counts Templates elements in no namespace directly in the DOM on every call, so the result
  	// reflects any add or remove made since the last call.
  	return DomChildCount(NodeType.Element, "", "Templates");
  }

  public int TemplatesCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Element, "", "Templates");
  	}
  }

  public bool HasTemplates()
  {
  	// True as soon as one Templates child exists; RemoveTemplates uses it as its loop test.
  	return HasDomChild(NodeType.Element, "", "Templates");
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection GetTemplatesAt(int index)
  {
  	// A new TTemplateCollection is built around the DOM node on each call, so repeated calls give
  	// different wrapper objects over one node; the index is passed on without a range check here.
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection(GetDomChildAt(NodeType.Element, "", "Templates", index));
  }

  public global::System.Xml.XmlNode GetStartingTemplatesCursor()
  {
  	// Starts a cursor walk: step with GetAdvancedTemplatesCursor and wrap each step with
  	// GetTemplatesValueAtCursor, moving from node to node instead of looking each child up by
  	// index.
  	return GetDomFirstChild(NodeType.Element, "", "Templates");
  }

  public global::System.Xml.XmlNode GetAdvancedTemplatesCursor(global::System.Xml.XmlNode curNode)
  {
  	return GetDomNextChild(NodeType.Element, "", "Templates", curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection GetTemplatesValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	// A null cursor is rejected with an Out of range exception instead of building a wrapper over
  	// nothing.
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection(curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection GetTemplates()
  {
  	// Index 0 is the single child the schema allows; call HasTemplates first if the element may
  	// lack it.
  	return GetTemplatesAt(0);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection Templates
  {
  	get
  	{
  	return GetTemplatesAt(0);
  	}
  }

  public void RemoveTemplatesAt(int index)
  {
  	RemoveDomChildAt(NodeType.Element, "", "Templates", index);
  }

  public void RemoveTemplates()
  {
  	// Always removes at index 0 because each removal shifts later Templates down; with two
  	// children the loop runs twice, then HasTemplates is false.
  	while (HasTemplates())
  		RemoveTemplatesAt(0);
  }

  public void AddTemplates(global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection newValue)
  {
  	// The new child gets an empty namespace and the name Templates, the same pair every lookup in
  	// this class uses, so the count and index members find it.
  	AppendDomElement("", "Templates", newValue);
  }

  public void InsertTemplatesAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection newValue, int index)
  {
  	InsertDomElementAt("", "Templates", index, newValue);
  }

  public void ReplaceTemplatesAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection newValue, int index)
  {
  	ReplaceDomElementAt("", "Templates", index, newValue);
  }

  // DataSchema accessor methods
  public int GetDataSchemaMinCount()
  {
  	// Exactly one DataSchema is expected, as the 1 returned for both minimum and maximum shows;
  	// the mutators below do not check it.
  	return 1;
  }

  public int DataSchemaMinCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetDataSchemaMaxCount()
  {
  	return 1;
  }

  public int DataSchemaMaxCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetDataSchemaCount()
  {
  	return DomChildCount(NodeType.Element, "", "DataSchema");
  }

  public int DataSchemaCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Element, "", "DataSchema");
  	}
  }

  public bool HasDataSchema()
  {
  	// This is the guard to use before DataSchema or GetDataSchema, which both ask for index 0.
  	return HasDomChild(NodeType.Element, "", "DataSchema");
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema GetDataSchemaAt(int index)
  {
  	// Wraps the indexed DataSchema node in a fresh TDataSchema on every call.
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema(GetDomChildAt(NodeType.Element, "", "DataSchema", index));
  }

  public global::System.Xml.XmlNode GetStartingDataSchemaCursor()
  {
  	return GetDomFirstChild(NodeType.Element, "", "DataSchema");
  }

  public global::System.Xml.XmlNode GetAdvancedDataSchemaCursor(global::System.Xml.XmlNode curNode)
  {
  	// Returns the DataSchema sibling after curNode; passing each result back in walks every
  	// DataSchema child.
  	return GetDomNextChild(NodeType.Element, "", "DataSchema", curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema GetDataSchemaValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	// Guards the wrapper against a null node, as the other ValueAtCursor methods do.
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema(curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema GetDataSchema()
  {
  	return GetDataSchemaAt(0);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema DataSchema
  {
  	get
  	{
  	return GetDataSchemaAt(0);
  	}
  }

  public void RemoveDataSchemaAt(int index)
  {
  	RemoveDomChildAt(NodeType.Element, "", "DataSchema", index);
  }

  public void RemoveDataSchema()
  {
  	// Removes at 0 until HasDataSchema is false, which clears every DataSchema child.
  	while (HasDataSchema())
  		RemoveDataSchemaAt(0);
  }

  public void AddDataSchema(global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema newValue)
  {
  	AppendDomElement("", "DataSchema", newValue);
  }

  public void InsertDataSchemaAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema newValue, int index)
  {
  	// Insert and replace take the value first and the index second, whereas the Get and Remove
  	// methods take the index alone.
  	InsertDomElementAt("", "DataSchema", index, newValue);
  }

  public void ReplaceDataSchemaAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema newValue, int index)
  {
  	ReplaceDomElementAt("", "DataSchema", index, newValue);
  }

  // HighlightSettings accessor methods
  public int GetHighlightSettingsMinCount()
  {
  	// HighlightSettings is likewise a single required child by these constants, wrapped as
  	// THighlightSettingsCollection.
  	return 1;
  }

  public int HighlightSettingsMinCount
  {
  	get
  	{
  		return 1;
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
  	// Live DOM count; it is also the bound HighlightSettingsEnumerator checks on every MoveNext.
  	return DomChildCount(NodeType.Element, "", "HighlightSettings");
  }

  public int HighlightSettingsCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Element, "", "HighlightSettings");
  	}
  }

  public bool HasHighlightSettings()
  {
  	return HasDomChild(NodeType.Element, "", "HighlightSettings");
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection GetHighlightSettingsAt(int index)
  {
  	// A new THighlightSettingsCollection wrapper is made per call over the child at index.
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection(GetDomChildAt(NodeType.Element, "", "HighlightSettings", index));
  }

  public global::System.Xml.XmlNode GetStartingHighlightSettingsCursor()
  {
  	return GetDomFirstChild(NodeType.Element, "", "HighlightSettings");
  }

  public global::System.Xml.XmlNode GetAdvancedHighlightSettingsCursor(global::System.Xml.XmlNode curNode)
  {
  	return GetDomNextChild(NodeType.Element, "", "HighlightSettings", curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection GetHighlightSettingsValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection(curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection GetHighlightSettings()
  {
  	return GetHighlightSettingsAt(0);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection HighlightSettings
  {
  	get
  	{
  	// Property form of GetHighlightSettings; both read index 0.
  	return GetHighlightSettingsAt(0);
  	}
  }

  public void RemoveHighlightSettingsAt(int index)
  {
  	RemoveDomChildAt(NodeType.Element, "", "HighlightSettings", index);
  }

  public void RemoveHighlightSettings()
  {
  	// Clears all HighlightSettings children by removing the first one until none is left.
  	while (HasHighlightSettings())
  		RemoveHighlightSettingsAt(0);
  }

  public void AddHighlightSettings(global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection newValue)
  {
  	AppendDomElement("", "HighlightSettings", newValue);
  }

  public void InsertHighlightSettingsAt(global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection newValue, int index)
  {
  	InsertDomElementAt("", "HighlightSettings", index, newValue);
  }

  public void ReplaceHighlightSettingsAt(global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection newValue, int index)
  {
  	ReplaceDomElementAt("", "HighlightSettings", index, newValue);
  }

  // Mappings accessor methods
  public int GetMappingsMinCount()
  {
  	// Mappings has the same one-and-only-one constants; its wrapper type is TMappingCollection.
  	return 1;
  }

  public int MappingsMinCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetMappingsMaxCount()
  {
  	return 1;
  }

  public int MappingsMaxCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetMappingsCount()
  {
  	// Counted from the DOM on each call; MappingsEnumerator uses this count as its stop bound.
  	return DomChildCount(NodeType.Element, "", "Mappings");
  }

  public int MappingsCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Element, "", "Mappings");
  	}
  }

  public bool HasMappings()
  {
  	return HasDomChild(NodeType.Element, "", "Mappings");
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection GetMappingsAt(int index)
  {
  	// Builds a fresh TMappingCollection wrapper over the indexed Mappings node.
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection(GetDomChildAt(NodeType.Element, "", "Mappings", index));
  }

  public global::System.Xml.XmlNode GetStartingMappingsCursor()
  {
  	return GetDomFirstChild(NodeType.Element, "", "Mappings");
  }

  public global::System.Xml.XmlNode GetAdvancedMappingsCursor(global::System.Xml.XmlNode curNode)
  {
  	// Steps from curNode to the next Mappings sibling; the result is what GetMappingsValueAtCursor
  	// expects.
  	return GetDomNextChild(NodeType.Element, "", "Mappings", curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection GetMappingsValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection(curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection GetMappings()
  {
  	return GetMappingsAt(0);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection Mappings
  {
  	get
  	{
  	// Reads index 0, the single Mappings child the constants allow.
  	return GetMappingsAt(0);
  	}
  }

  public void RemoveMappingsAt(int index)
  {
  	RemoveDomChildAt(NodeType.Element, "", "Mappings", index);
  }

  public void RemoveMappings()
  {
  	// Removes index 0 until HasMappings turns false.
  	while (HasMappings())
  		RemoveMappingsAt(0);
  }

  public void AddMappings(global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection newValue)
  {
  	// Adds newValue as a Mappings child in no namespace.
  	AppendDomElement("", "Mappings", newValue);
  }

  public void InsertMappingsAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection newValue, int index)
  {
  	InsertDomElementAt("", "Mappings", index, newValue);
  }

  public void ReplaceMappingsAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection newValue, int index)
  {
  	ReplaceDomElementAt("", "Mappings", index, newValue);
  }

  // Templates collection
  public TemplatesCollection MyTemplatess = new TemplatesCollection();

  /// <summary>
  /// Enumerable view over the Templates children; it keeps only the owning TQualityAC, set through
  /// the write-only Parent property by SetCollectionParents, and hands that object to every
  /// enumerator it creates.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class TemplatesCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC Parent {
      set {
        parent = value;
      }
    }

    /// <summary>
    /// Returns the typed enumerator, so foreach over MyTemplatess yields TTemplateCollection items
    /// without a cast; the non-generic interface method below forwards here.
    /// </summary>
    public TemplatesEnumerator GetEnumerator()
    {
     return new TemplatesEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  /// <summary>
  /// Walks Templates children by index: nIndex starts at -1 and MoveNext increments it before
  /// comparing with the live TemplatesCount. With one child, the first MoveNext gives 0 &lt; 1 and
  /// returns true, the second gives 1 &lt; 1 and returns false.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class TemplatesEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      return nIndex < parent.TemplatesCount;
    }

    public void Reset()
    {
      // Puts nIndex back to -1 so the next MoveNext starts at index 0 again.
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public TemplatesEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC par)
    {
      parent = par;
      nIndex = -1;
    }

    public global::GALMETRA.DataManagement.QualityAC.Persistence.TTemplateCollection Current
    {
      get
      {
        // Builds a new wrapper for the child at nIndex on each read of Current.
        return parent.GetTemplatesAt(nIndex);
      }
    }

    object System.Collections.IEnumerator.Current {
      get { return Current; }
    }
  }

  // DataSchema collection
  public DataSchemaCollection MyDataSchemas = new DataSchemaCollection();

  /// <summary>
  /// Same pattern as TemplatesCollection, for DataSchema children.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class DataSchemaCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC Parent {
      set {
        parent = value;
      }
    }

    public DataSchemaEnumerator GetEnumerator()
    {
     return new DataSchemaEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class DataSchemaEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      // The count is re-read on every step, so DataSchema children added or removed during a
      // foreach change how far the walk goes.
      return nIndex < parent.DataSchemaCount;
    }

    public void Reset()
    {
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public DataSchemaEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC par)
    {
      parent = par;
      nIndex = -1;
    }

    public global::GALMETRA.DataManagement.QualityAC.Persistence.TDataSchema Current
    {
      get
      {
        return parent.GetDataSchemaAt(nIndex);
      }
    }

    object System.Collections.IEnumerator.Current {
      get { return Current; }
    }
  }

  // HighlightSettings collection
  public HighlightSettingsCollection MyHighlightSettingss = new HighlightSettingsCollection();

  /// <summary>
  /// Enumerable over HighlightSettings children; it works only once SetCollectionParents has set
  /// its parent.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class HighlightSettingsCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC Parent {
      set {
        parent = value;
      }
    }

    public HighlightSettingsEnumerator GetEnumerator()
    {
     return new HighlightSettingsEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class HighlightSettingsEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      // Stops once nIndex reaches HighlightSettingsCount; with no children the first MoveNext
      // already returns false.
      return nIndex < parent.HighlightSettingsCount;
    }

    public void Reset()
    {
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public HighlightSettingsEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC par)
    {
      parent = par;
      nIndex = -1;
    }

    public global::GALMETRA.DataManagement.QualityAC.Persistence.THighlightSettingsCollection Current
    {
      get
      {
        return parent.GetHighlightSettingsAt(nIndex);
      }
    }

    object System.Collections.IEnumerator.Current {
      get { return Current; }
    }
  }

  // Mappings collection
  public MappingsCollection MyMappingss = new MappingsCollection();

  /// <summary>
  /// Enumerable over Mappings children, sharing this object as its parent like the other three.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class MappingsCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC Parent {
      set {
        parent = value;
      }
    }

    public MappingsEnumerator GetEnumerator()
    {
     return new MappingsEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class MappingsEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      // Same live-count test as the other enumerators, checked against MappingsCount.
      return nIndex < parent.MappingsCount;
    }

    public void Reset()
    {
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC parent;
    public MappingsEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TQualityAC par)
    {
      parent = par;
      nIndex = -1;
    }

    public global::GALMETRA.DataManagement.QualityAC.Persistence.TMappingCollection Current
    {
      get
      {
        // Reads index nIndex through GetMappingsAt, so it relies on MoveNext having returned true
        // first.
        return parent.GetMappingsAt(nIndex);
      }
    }

    object System.Collections.IEnumerator.Current {
      get { return Current; }
    }
  }

  /// <summary>
  /// Sets the Parent property of all collection objects to the appropriate value.
  /// This function must be called in all constructors after the constructor of the base class has been called.
  /// </summary>
  private void SetCollectionParents()
  {
   // All four collections get this object as their parent. Field initializers create them before
   // any constructor runs, so they exist here; leaving one out would give its enumerators a null
   // parent.
   MyTemplatess.Parent = this;
   MyDataSchemas.Parent = this;
   MyHighlightSettingss.Parent = this;
   MyMappingss.Parent = this;
  }
 }
}
