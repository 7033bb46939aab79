/*
 * Wraps an XML element whose text is a decimal and which carries an IsViolation boolean attribute.
 * The value accessors parse the element's text as a SchemaDecimal and write any schema-typed value
 * back as its string form. The IsViolation members use the same pattern as repeated children but
 * target attributes, so the count is 0 or 1 in practice, since an XML element cannot hold two
 * attributes with one name. Every constructor calls SetCollectionParents so that MyIsViolations
 * can enumerate through this object.
 */
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
 // TPercentRecovery

 [global::System.Runtime.InteropServices.ComVisible(false)]
 public class TPercentRecovery : global::Altova.Xml.Node
 {
  #region Text Value Accessors
  public global::Altova.Types.SchemaDecimal GetValue()
  {
   // Parses the current text on each call; nothing is cached between reads.
   return new Altova.Types.SchemaDecimal(global::Altova.Xml.Node.GetDomNodeValue(domNode));
  }

  public void SetValue(global::Altova.Types.ISchemaType newValue)
  {
   // Accepts any ISchemaType, not only decimals; whatever its ToString gives becomes the text, and
   // the next GetValue parses that string as a decimal.
   global::Altova.Xml.Node.SetDomNodeValue(domNode, newValue.ToString());
  }

  public void Assign(global::Altova.Types.ISchemaType newValue)
  {
   // Alias of SetValue with identical behaviour.
   SetValue(newValue);
  }

  public global::Altova.Types.SchemaDecimal Value
  {
   get
    {
     return new Altova.Types.SchemaDecimal(global::Altova.Xml.Node.GetDomNodeValue(domNode));
    }
    set
    {
      // Same store path as SetValue, limited to a SchemaDecimal.
      global::Altova.Xml.Node.SetDomNodeValue(domNode, value.ToString());
    }
  }
  #endregion // Text Value Accessors

  #region Constructors
  public TPercentRecovery() {
  SetCollectionParents();
  }

  public TPercentRecovery(global::System.Xml.XmlDocument doc) : base(doc)
  {
  SetCollectionParents();
  }

  public TPercentRecovery(global::System.Xml.XmlNode node) : base(node)
  {
  SetCollectionParents();
  }

  public TPercentRecovery(global::Altova.Xml.Node node) : base(node)
  {
  SetCollectionParents();
  }

  public override void AdjustPrefix()
  {
   // Only the IsViolation attribute is adjusted; false marks it as an attribute, and there is no
   // subtree to recurse into.
   for (int i = 0; i < DomChildCount(NodeType.Attribute, "", "IsViolation"); ++i)
   {
    global::System.Xml.XmlNode curNode = GetDomChildAt(NodeType.Attribute, "", "IsViolation", i);
    InternalAdjustPrefix(curNode, false);
   }
  }

  #endregion // Constructors

  // IsViolation accessor methods
  public int GetIsViolationMinCount()
  {
  	// Minimum and maximum are both 1, so the attribute is required exactly once; the add, insert
  	// and remove methods below do not check this.
  	return 1;
  }

  public int IsViolationMinCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetIsViolationMaxCount()
  {
  	return 1;
  }

  public int IsViolationMaxCount
  {
  	get
  	{
  		return 1;
  	}
  }

  public int GetIsViolationCount()
  {
  	return DomChildCount(NodeType.Attribute, "", "IsViolation");
  }

  public int IsViolationCount
  {
  	get
  	{
  		return DomChildCount(NodeType.Attribute, "", "IsViolation");
  	}
  }

  public bool HasIsViolation()
  {
  	return HasDomChild(NodeType.Attribute, "", "IsViolation");
  }

  public global::Altova.Types.SchemaBoolean GetIsViolationAt(int index)
  {
  	// Reads the attribute's string through GetDomNodeValue and wraps it as a SchemaBoolean;
  	// IsViolation and GetIsViolation use index 0, the only slot that can exist.
  	return new global::Altova.Types.SchemaBoolean(global::Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "IsViolation", index)));
  }

  public global::System.Xml.XmlNode GetStartingIsViolationCursor()
  {
  	return GetDomFirstChild(NodeType.Attribute, "", "IsViolation");
  }

  public global::System.Xml.XmlNode GetAdvancedIsViolationCursor(global::System.Xml.XmlNode curNode)
  {
  	return GetDomNextChild(NodeType.Attribute, "", "IsViolation", curNode);
  }

  public global::Altova.Types.SchemaBoolean GetIsViolationValueAtCursor(global::System.Xml.XmlNode curNode)
  {
  	if (curNode == null)
  		throw new global::Altova.Xml.XmlException("Out of range");
  
  	// Takes the text from XmlNode.Value, which for an attribute node is its value, rather than
  	// going through GetDomNodeValue.
  	return new global::Altova.Types.SchemaBoolean(curNode.Value);
  }

  public global::Altova.Types.SchemaBoolean GetIsViolation()
  {
  	return GetIsViolationAt(0);
  }

  public global::Altova.Types.SchemaBoolean IsViolation
  {
  	get
  	{
  	return GetIsViolationAt(0);
  	}
  }

  public void RemoveIsViolationAt(int index)
  {
  	RemoveDomChildAt(NodeType.Attribute, "", "IsViolation", index);
  }

  public void RemoveIsViolation()
  {
  	// Removes at index 0 until HasIsViolation is false; with a single attribute the loop runs at
  	// most once.
  	while (HasIsViolation())
  		RemoveIsViolationAt(0);
  }

  public void AddIsViolation(global::Altova.Types.SchemaBoolean newValue)
  {
  	// The boolean is stored as the attribute text in its string form.
  	AppendDomChild(NodeType.Attribute, "", "IsViolation", newValue.ToString());
  }

  public void InsertIsViolationAt(global::Altova.Types.SchemaBoolean newValue, int index)
  {
  	InsertDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
  }

  public void ReplaceIsViolationAt(global::Altova.Types.SchemaBoolean newValue, int index)
  {
  	ReplaceDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
  }

  // IsViolation collection
  public IsViolationCollection MyIsViolations = new IsViolationCollection();

  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class IsViolationCollection : System.Collections.IEnumerable
  {
    // Parent property
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TPercentRecovery parent;
    public global::GALMETRA.DataManagement.QualityAC.Persistence.TPercentRecovery Parent {
      set {
        parent = value;
      }
    }

    public IsViolationEnumerator GetEnumerator()
    {
     return new IsViolationEnumerator(parent);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
     return GetEnumerator();
    }
  }
  /// <summary>
  /// nIndex starts at -1 and MoveNext increments before checking the live IsViolationCount, so with
  /// the attribute present it yields index 0 once and then returns false.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class IsViolationEnumerator : System.Collections.IEnumerator
  {
    public bool MoveNext()
    {
      ++nIndex;
      return nIndex < parent.IsViolationCount;
    }

    public void Reset()
    {
      nIndex = -1;
    }

    private int nIndex;
    private global::GALMETRA.DataManagement.QualityAC.Persistence.TPercentRecovery parent;
    public IsViolationEnumerator(global::GALMETRA.DataManagement.QualityAC.Persistence.TPercentRecovery par)
    {
      parent = par;
      nIndex = -1;
    }

    public global::Altova.Types.SchemaBoolean Current
    {
      get
      {
        return parent.GetIsViolationAt(nIndex);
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
   // Without this the enumerator would get a null parent.
   MyIsViolations.Parent = this;
  }
 }
}
