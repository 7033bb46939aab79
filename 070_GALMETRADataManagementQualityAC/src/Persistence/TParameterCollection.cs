/*
 * Wraps an XML element that holds a repeated Parameter child and exposes it as a list of
 * TParameter wrappers. Every accessor goes straight to the DOM through the base node, so counts
 * and items are read live on each call and nothing is cached. Items can be reached by index, by a
 * cursor node walked from GetStartingParameterCursor through GetAdvancedParameterCursor, or by
 * foreach over MyParameters. Every constructor must call SetCollectionParents so MyParameters can
 * hand this object to its enumerators.
 */
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
 // TParameterCollection

 [global::System.Runtime.InteropServices.ComVisible(false)]
 public class TParameterCollection : global::Altova.Xml.Node
 {
  #region Constructors
  public TParameterCollection() {
  SetCollectionParents();
  }

  public TParameterCollection(global::System.Xml.XmlDocument doc) : base(doc)
  {
  SetCollectionParents();
  }

  public TParameterCollection(global::System.Xml.XmlNode node) : base(node)
  {
  SetCollectionParents();
  }

  public TParameterCollection(global::Altova.Xml.Node node) : base(node)
  {
  SetCollectionParents();
  }

  /// <summary>
  /// Visits every Parameter child, adjusts its own prefix with the true flag used for element
  /// children (attributes pass false), then recurses through a fresh TParameter wrapper so nested
  /// content is adjusted as well.
  /// </summary>
  public override void AdjustPrefix()
  {
   for (int i = 0; i < DomChildCount(NodeType.Element, "", "Parameter"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Element, "", "Parameter", i);
     InternalAdjustPrefix(curNode, true);
    {global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter inst = new global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter(curNode); inst.AdjustPrefix(); }
   }
  }

  #endregion // Constructors

  // Parameter accessor methods
  public int GetParameterMinCount()
  {
  	// Zero means the element may hold no Parameter at all; the add and remove methods below never
  	// consult this value.
  	return 0;
  }

  public int ParameterMinCount
  {
  	get
  	{
  		return 0;
  	}
  }

  public int GetParameterMaxCount()
  {
  	// Int32.MaxValue is the upper limit, so any count an int can hold passes.
  	return System.Int32.MaxValue;
  }

  public int ParameterMaxCount
  {
  	get
  	{
  		return System.Int32.MaxValue;
  	}
  }

  public int GetParameterCount()
  {
  	return DomChildCount(NodeType.Element, "", "Parameter");
  }

  public int ParameterCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Element, "", "Parameter");
  	}
  }

  public bool HasParameter()
  {
  	return HasDomChild(NodeType.Element, "", "Parameter");
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter GetParameterAt(int index)
  {
  	// Builds a new TParameter around the DOM node on each call, so two calls with one index give
  	// distinct wrappers over the same node; the index is passed on without a range check here.
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter(GetDomChildAt(NodeType.Element, "", "Parameter", index));
  }

  public global::System.Xml.XmlNode GetStartingParameterCursor()
  {
  	return GetDomFirstChild(NodeType.Element, "", "Parameter");
  }

  public global::System.Xml.XmlNode GetAdvancedParameterCursor(global::System.Xml.XmlNode curNode)
  {
  	return GetDomNextChild(NodeType.Element, "", "Parameter", curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter GetParameterValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	// A null cursor is turned into an Out of range exception instead of wrapping nothing.
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	return new global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter(curNode);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter GetParameter()
  {
  	// Asks for index 0 even when no Parameter exists; call HasParameter first if the list may be
  	// empty.
  	return GetParameterAt(0);
  }

  public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter Parameter
  {
  	get
  	{
  	return GetParameterAt(0);
  	}
  }

  public void RemoveParameterAt(int index)
  {
  	RemoveDomChildAt(NodeType.Element, "", "Parameter", index);
  }

  public void RemoveParameter()
  {
  	// Always removes index 0 because each removal shifts later children down; with three
  	// Parameters the loop runs three times, then HasParameter is false.
  	while (HasParameter())
  		RemoveParameterAt(0);
  }

  public void AddParameter(global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter newValue)
  {
  	AppendDomElement("", "Parameter", newValue);
  }

  public void InsertParameterAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter newValue, int index)
  {
  	InsertDomElementAt("", "Parameter", index, newValue);
  }

  public void ReplaceParameterAt(global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter newValue, int index)
  {
  	ReplaceDomElementAt("", "Parameter", index, newValue);
  }

  // Parameter collection
  public ParameterCollection MyParameters = new ParameterCollection();

  /// <summary>
  /// Enumerable whose only state is the owning object; the field initializer creates it before any
  /// constructor body runs, and SetCollectionParents fills in its write-only Parent later.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class ParameterCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection Parent {
      set {
        parent = value;
      }
    }

    public ParameterEnumerator GetEnumerator()
    {
     return new ParameterEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  /// <summary>
  /// nIndex starts at -1 and MoveNext increments it before comparing with ParameterCount, read anew
  /// each time. With two Parameters it yields 0 and 1, then the third call returns false; adding or
  /// removing children during a foreach changes what is visited.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class ParameterEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      return nIndex < parent.ParameterCount;
    }

    public void Reset()
    {
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection parent;
    public ParameterEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TParameterCollection par)
    {
      parent = par;
      nIndex = -1;
    }

    /// <summary>
    /// Each read creates a new TParameter wrapper for the node at nIndex.
    /// </summary>
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TParameter Current
    {
      get
      {
        return parent.GetParameterAt(nIndex);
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
   // Without this the collection's parent stays null and every enumerator it creates would have no
   // object to count.
   MyParameters.Parent = this;
  }
 }
}
