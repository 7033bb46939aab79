using System;
using System.Runtime.InteropServices;
using Altova.Xml;
using System.Xml;
using Altova.Types;
using XmlException = Altova.Xml.XmlException;

namespace GALMETRA.DataManagement.QualityAC.Persistence
{

	#region TRelativePercentDifference Class

	[ComVisible(false)]
	public class TRelativePercentDifference : Node
	{

		#region Constructors

        public TRelativePercentDifference() : base()
		{
			SetCollectionParents();
		}

        public TRelativePercentDifference(XmlDocument doc) : base(doc)
        {
			SetCollectionParents();
        }
		
        public TRelativePercentDifference(XmlNode node) : base(node)
        {
			SetCollectionParents();
        }

		public TRelativePercentDifference(Node node) : base(node)
        {
			SetCollectionParents();
		}
		
		#endregion // Constructors

		#region Value accessor methods

		/// <summary>
		/// Parses the node text on every read, so repeated reads cost a parse each time and reflect
		/// the current DOM.
		/// </summary>
		public SchemaDecimal GetValue()
		{
            return new SchemaDecimal(GetDomNodeValue(this.domNode));
		}

		/// <summary>
		/// Stores the value's ToString text. The value must not be null.
		/// </summary>
		public void SetValue(ISchemaType newValue)
		{
			SetDomNodeValue(this.domNode, newValue.ToString());
		}

		/// <summary>
		/// Same effect as SetValue.
		/// </summary>
		public void Assign(ISchemaType newValue)
		{
			SetValue(newValue);
		}

        // Value property
        public SchemaDecimal Value 
		{
			get { return (GetValue()); }
            set { SetValue(value); }
		}

		#endregion // Value accessor methods


		#region AdjustPrefix method
		
		/// <summary>
		/// Attributes are adjusted with false because they have no child nodes to descend into.
		/// </summary>
		public override void AdjustPrefix()
		{
			int nCount;
			
			nCount = DomChildCount(NodeType.Attribute, "", "IsViolation");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Attribute, "", "IsViolation", i);
				InternalAdjustPrefix(domNode, false);
			}
		}

		#endregion // AdjustPrefix method


		// IsViolation accessor methods

		#region IsViolation Min/Max Occurs
		
		// Returns minOccurs value for 'IsViolation'
		public int GetIsViolationMinCount()
		{
			return 1;
		}

		// Property wrapper around GetIsViolationMinCount() method
        public int IsViolationMinCount 
		{
            get { return GetIsViolationMinCount(); }
        }

		// Returns maxOccurs value for 'IsViolation'
		public int GetIsViolationMaxCount()
		{
			return 1;
		}

		// Property wrapper around GetIsViolationMaxCount() method
        public int IsViolationMaxCount 
		{
            get { return GetIsViolationMaxCount(); }
        }
        #endregion // IsViolation Min/Max Occurs

        #region IsViolation Accessor Methods

        // Returns the number of 'IsViolation' child element 
		public int GetIsViolationCount()
		{
			return DomChildCount(NodeType.Attribute, "", "IsViolation");
		}

        // Property wrapper around GetIsViolationCount() method
        public int IsViolationCount 
		{
            get { return GetIsViolationCount(); }
        }

		// Returns true if a 'IsViolation' child element exists
		public bool HasIsViolation()
		{
			return HasDomChild(NodeType.Attribute, "", "IsViolation");
		}

		// Returns the 'IsViolation' child element at the specified index
		public SchemaBoolean GetIsViolationAt(int index)
		{
			return new SchemaBoolean(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "IsViolation", index)));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingIsViolationCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "IsViolation");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedIsViolationCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "IsViolation", curNode);
		}

		// Returns the value of the 'IsViolation' child node 
		// addressed by a cursor
		public SchemaBoolean GetIsViolationValueAtCursor(XmlNode curNode)
		{
			// A null cursor means the end of the list was reached, so reading it is rejected.
			if (curNode == null)
				throw new XmlException("Out of range");

			return new SchemaBoolean(curNode.Value);
		}
		// Returns the first 'IsViolation' child element in the list
		public SchemaBoolean GetIsViolation()
		{
			// Reads index 0. This assumes the attribute is present, as its minimum count of 1
			// requires.
			return GetIsViolationAt(0);
		}

		// Property wrapper for the first 'IsViolation' child element
        public SchemaBoolean IsViolation 
		{
			get { return GetIsViolation(); }
		}

		// Removes the 'IsViolation' child element at the specified index
		public void RemoveIsViolationAt(int index)
		{
			 RemoveDomChildAt(NodeType.Attribute, "", "IsViolation", index);
		}

		// Removes all 'IsViolation' child elements 
		public void RemoveIsViolation()
		{
			// Always removes index 0, because the remaining children shift down after each
			// removal. The loop stops once none are left, and an empty list is a no-op.
			while(HasIsViolation())
				RemoveIsViolationAt(0);
		}

		// Appends the specified 'IsViolation' child element
		public void AddIsViolation(SchemaBoolean newValue)
		{
			// Adds another IsViolation attribute. Since at most one may occur, use
			// ReplaceIsViolationAt when one already exists.
			AppendDomChild(NodeType.Attribute, "", "IsViolation", newValue.ToString());
		}

		// Inserts the specified 'IsViolation' child element at the specified index
		public void InsertIsViolationAt(SchemaBoolean newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		}

		// Replaces the 'IsViolation' child element at the specified index by a new value
		public void ReplaceIsViolationAt(SchemaBoolean newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		}
		#endregion // IsViolation Accessor Methods

		#region Collection class for IsViolationMyIsViolations;

		/// <summary>
		/// Initialized here and given its parent in each constructor.
		/// </summary>
		public IsViolationCollection MyIsViolations = new IsViolationCollection();

		// Collection class for IsViolation
		[ComVisible(false)]
		public class IsViolationCollection : System.Collections.IEnumerable
		{
            private TRelativePercentDifference parent;
            public TRelativePercentDifference Parent 
			{
                set { parent = value; }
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

		// Enumerator class for IsViolation
		[ComVisible(false)]
		public class IsViolationEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRelativePercentDifference parent;

            public IsViolationEnumerator(TRelativePercentDifference par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            /// <summary>
            /// Re-reads the count on every call, so children added or removed during iteration
            /// change where the loop ends.
            /// </summary>
            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.IsViolationCount);
            }
			
            /// <summary>
            /// Reading Current before the first MoveNext uses index -1 and so does not address a
            /// child.
            /// </summary>
            public SchemaBoolean Current 
			{
				get
				{
                	return(parent.GetIsViolationAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for IsViolation

		#region SetCollectionParents method

		/// <summary>
		/// Binds the collection to this node so its enumerators can read counts and items. Every
		/// constructor must call this. Otherwise the parent stays null and the first MoveNext
		/// throws.
		/// </summary>
		private void SetCollectionParents()
		{
			this.MyIsViolations.Parent = this;
		}

		#endregion // SetCollectionParents method


	}
	#endregion // TRelativePercentDifference Class


	#region TSetting Class

	[ComVisible(false)]
	public class TSetting : Node
	{

		#region Constructors

        public TSetting() : base()
		{
		}

        public TSetting(XmlDocument doc) : base(doc)
        {
        }
		
        public TSetting(XmlNode node) : base(node)
        {
        }

		public TSetting(Node node) : base(node)
        {
		}
		
		#endregion // Constructors

		#region AdjustPrefix method
		
		public override void AdjustPrefix()
		{
			int nCount;
			
			nCount = DomChildCount(NodeType.Attribute, "", "Key");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Attribute, "", "Key", i);
				InternalAdjustPrefix(domNode, false);
			}

			nCount = DomChildCount(NodeType.Attribute, "", "Value");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Attribute, "", "Value", i);
				InternalAdjustPrefix(domNode, false);
			}
		}

		#endregion // AdjustPrefix method

		#region Custom Methods

		/// <summary>
		/// Always returns an empty string for a setting.
		/// </summary>
		public String ToDisplayString()
		{
			return "";
		}

		/// <summary>
		/// Sets the Key and Value attributes, creating each one if it is absent and overwriting it
		/// otherwise.
		/// </summary>
		public void SetValues(String key, String value)
		{
		    if(!HasDomChild(NodeType.Attribute, "", "Key"))
		    AppendDomChild(NodeType.Attribute, "", "Key", key);
		    else
					SetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Key", 0), key);
      
		    if(!HasDomChild(NodeType.Attribute, "", "Value"))
		    AppendDomChild(NodeType.Attribute, "", "Value", value);
		    else
					SetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Value", 1), value);
		}

		/// <summary>
		/// Returns the Key and Value attribute texts through the ref parameters.
		/// </summary>
		public void GetValues(ref String key, ref String value)
		{
		    XmlNode theFirstNode = GetDomChildAt(NodeType.Attribute,"","Key", 0);
		    key = GetDomNodeValue(theFirstNode);
      
		    theFirstNode = GetDomChildAt(NodeType.Attribute,"","Value", 1);
		    value = GetDomNodeValue(theFirstNode);
		}

		#endregion // Custom Methods
	}
	#endregion // TSetting Class

	#region TRule Class

	[ComVisible(false)]
	public class TRule : Node
	{

		#region Constructors

        public TRule() : base()
		{
			SetCollectionParents();
		}

        public TRule(XmlDocument doc) : base(doc)
        {
			SetCollectionParents();
        }
		
        public TRule(XmlNode node) : base(node)
        {
			SetCollectionParents();
        }

		public TRule(Node node) : base(node)
        {
			SetCollectionParents();
		}
		
		#endregion // Constructors

		#region AdjustPrefix method
		
		/// <summary>
		/// Attributes are adjusted with false. Elements are adjusted with true and then have their
		/// own AdjustPrefix called, so the whole subtree under each Bound and Formula is covered.
		/// </summary>
		public override void AdjustPrefix()
		{
			
			int nCount;
			
			nCount = DomChildCount(NodeType.Attribute, "", "RuleID");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Attribute, "", "RuleID", i);
				InternalAdjustPrefix(domNode, false);
			}

			nCount = DomChildCount(NodeType.Attribute, "", "Name");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Attribute, "", "Name", i);
				InternalAdjustPrefix(domNode, false);
			}

			nCount = DomChildCount(NodeType.Element, "", "Bound");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Element, "", "Bound", i);
				InternalAdjustPrefix(domNode, true);
				new TBound(domNode).AdjustPrefix();
			}

			nCount = DomChildCount(NodeType.Element, "", "Formula");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Element, "", "Formula", i);
				InternalAdjustPrefix(domNode, true);
				new TFormula(domNode).AdjustPrefix();
			}
		}

		#endregion // AdjustPrefix method

		#region Custom Methods

		/// <summary>
		/// Builds one line for the rule from up to two bounds and the formula. With one bound, that
		/// bound is the upper one and no lower text is written. With two, index 0 is the lower and
		/// index 1 the upper, and any further bounds are ignored. Two bounds around formula F give
		/// "L (F) U", where L and U are the bounds' own text.
		/// </summary>
		public String ToDisplayString()
		{
      String strDisplay = "";
      
      TBound leftBnd = null;
      TBound rightBnd = null;
 
		  if(HasBound())
		  {
		      // A single bound goes on the right, so the text reads "(F) U" rather than "L (F)".
		      if(BoundCount == 1) rightBnd = GetBoundAt(0);
		      else
		      {
		          leftBnd = GetBoundAt(0);
		          rightBnd = GetBoundAt(1);       
		      }
		  }
      
      if(leftBnd != null)
      {
          strDisplay += leftBnd.ToDisplayString(TBound.DisplayStyle.LOWER_BOUND);      
      }
      
		  if(HasFormula())
		  {
		      // The space is added only when a lower bound was written, so a rule without one
		      // starts directly with "(".
		      if(strDisplay.Length>0) strDisplay += " ";
		      strDisplay += "(";
		      strDisplay += this.GetFormula().ToDisplayString();
		      // The trailing space separates the formula from the upper bound. It also stays at
		      // the end of the text when no upper bound follows.
		      strDisplay += ") ";
		  }

      if(rightBnd != null)
      {
          strDisplay += rightBnd.ToDisplayString(TBound.DisplayStyle.UPPER_BOUND);      
      }
      

      return strDisplay;
    }

		#endregion // Custom Methods

		#region RuleID accessor methods

		// RuleID accessor methods

		#region RuleID Min/Max Occurs
		
		// Returns minOccurs value for 'RuleID'
		public int GetRuleIDMinCount()
		{
			return 1;
		}

		// Property wrapper around GetRuleIDMinCount() method
        public int RuleIDMinCount 
		{
            get { return GetRuleIDMinCount(); }
        }

		// Returns maxOccurs value for 'RuleID'
		public int GetRuleIDMaxCount()
		{
			return 1;
		}

		// Property wrapper around GetRuleIDMaxCount() method
        public int RuleIDMaxCount 
		{
            get { return GetRuleIDMaxCount(); }
        }
        #endregion // RuleID Min/Max Occurs

        #region RuleID Accessor Methods

        // Returns the number of 'RuleID' child element 
		public int GetRuleIDCount()
		{
			return DomChildCount(NodeType.Attribute, "", "RuleID");
		}

        // Property wrapper around GetRuleIDCount() method
        public int RuleIDCount 
		{
            get { return GetRuleIDCount(); }
        }

		// Returns true if a 'RuleID' child element exists
		public bool HasRuleID()
		{
			return HasDomChild(NodeType.Attribute, "", "RuleID");
		}

		// Returns the 'RuleID' child element at the specified index
		public SchemaString GetRuleIDAt(int index)
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "RuleID", index)));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingRuleIDCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "RuleID");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedRuleIDCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "RuleID", curNode);
		}

		// Returns the value of the 'RuleID' child node 
		// addressed by a cursor
		public SchemaString GetRuleIDValueAtCursor(XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");

			return new SchemaString(curNode.Value);
		}
		// Returns the first 'RuleID' child element in the list
		public SchemaString GetRuleID()
		{
			// Index 0 is always the single RuleID, because at most one may occur.
			return GetRuleIDAt(0);
		}

		// Property wrapper for the first 'RuleID' child element
        public SchemaString RuleID 
		{
			get { return GetRuleID(); }
		}

		// Removes the 'RuleID' child element at the specified index
		public void RemoveRuleIDAt(int index)
		{
			 RemoveDomChildAt(NodeType.Attribute, "", "RuleID", index);
		}

		// Removes all 'RuleID' child elements 
		public void RemoveRuleID()
		{
			while(HasRuleID())
				RemoveRuleIDAt(0);
		}

		// Appends the specified 'RuleID' child element
		public void AddRuleID(SchemaString newValue)
		{
			// Adds another RuleID attribute. Since at most one may occur, use ReplaceRuleIDAt when
			// one already exists.
			AppendDomChild(NodeType.Attribute, "", "RuleID", newValue.ToString());
		}

		// Inserts the specified 'RuleID' child element at the specified index
		public void InsertRuleIDAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "RuleID", index, newValue.ToString());
		}

		// Replaces the 'RuleID' child element at the specified index by a new value
		public void ReplaceRuleIDAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "RuleID", index, newValue.ToString());
		}
		#endregion // RuleID Accessor Methods

		#region Collection class for RuleIDMyRuleIDs;

		/// <summary>
		/// Each collection field is bound to this rule by SetCollectionParents in every
		/// constructor.
		/// </summary>
		public RuleIDCollection MyRuleIDs = new RuleIDCollection();

		// Collection class for RuleID
		[ComVisible(false)]
		public class RuleIDCollection : System.Collections.IEnumerable
		{
            private TRule parent;
            public TRule Parent 
			{
                set { parent = value; }
            }
			public RuleIDEnumerator GetEnumerator() 
			{
				return new RuleIDEnumerator(parent);
			}

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}
		}

		// Enumerator class for RuleID
		[ComVisible(false)]
		public class RuleIDEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRule parent;

            public RuleIDEnumerator(TRule par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.RuleIDCount);
            }
			
            public SchemaString Current 
			{
				get
				{
                	return(parent.GetRuleIDAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for RuleID
		#endregion // RuleID accessor methods

		#region Name accessor methods

		// Name accessor methods

		#region Name Min/Max Occurs
		
		// Returns minOccurs value for 'Name'
		public int GetNameMinCount()
		{
			return 0;
		}

		// Property wrapper around GetNameMinCount() method
        public int NameMinCount 
		{
            get { return GetNameMinCount(); }
        }

		// Returns maxOccurs value for 'Name'
		public int GetNameMaxCount()
		{
			return 1;
		}

		// Property wrapper around GetNameMaxCount() method
        public int NameMaxCount 
		{
            get { return GetNameMaxCount(); }
        }
        #endregion // Name Min/Max Occurs

        #region Name Accessor Methods

        // Returns the number of 'Name' child element 
		public int GetNameCount()
		{
			return DomChildCount(NodeType.Attribute, "", "Name");
		}

        // Property wrapper around GetNameCount() method
        public int NameCount 
		{
            get { return GetNameCount(); }
        }

		// Returns true if a 'Name' child element exists
		public bool HasName()
		{
			return HasDomChild(NodeType.Attribute, "", "Name");
		}

		// Returns the 'Name' child element at the specified index
		public SchemaString GetNameAt(int index)
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Name", index)));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingNameCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Name");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedNameCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Name", curNode);
		}

		// Returns the value of the 'Name' child node 
		// addressed by a cursor
		public SchemaString GetNameValueAtCursor(XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");

			return new SchemaString(curNode.Value);
		}
		// Returns the first 'Name' child element in the list
		public SchemaString GetName()
		{
			// Name may be absent (minimum 0), so check HasName before reading.
			return GetNameAt(0);
		}

		// Property wrapper for the first 'Name' child element
        public SchemaString Name 
		{
			get { return GetName(); }
		}

		// Removes the 'Name' child element at the specified index
		public void RemoveNameAt(int index)
		{
			 RemoveDomChildAt(NodeType.Attribute, "", "Name", index);
		}

		// Removes all 'Name' child elements 
		public void RemoveName()
		{
			while(HasName())
				RemoveNameAt(0);
		}

		// Appends the specified 'Name' child element
		public void AddName(SchemaString newValue)
		{
			AppendDomChild(NodeType.Attribute, "", "Name", newValue.ToString());
		}

		// Inserts the specified 'Name' child element at the specified index
		public void InsertNameAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
		}

		// Replaces the 'Name' child element at the specified index by a new value
		public void ReplaceNameAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
		}
		#endregion // Name Accessor Methods

		#region Collection class for NameMyNames;

		public NameCollection MyNames = new NameCollection();

		// Collection class for Name
		[ComVisible(false)]
		public class NameCollection : System.Collections.IEnumerable
		{
            private TRule parent;
            public TRule Parent 
			{
                set { parent = value; }
            }
			public NameEnumerator GetEnumerator() 
			{
				return new NameEnumerator(parent);
			}

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}
		}

		// Enumerator class for Name
		[ComVisible(false)]
		public class NameEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRule parent;

            public NameEnumerator(TRule par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.NameCount);
            }
			
            public SchemaString Current 
			{
				get
				{
                	return(parent.GetNameAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for Name
		#endregion // Name accessor methods

		#region Bound accessor methods

		// Bound accessor methods

		#region Bound Min/Max Occurs
		
		// Returns minOccurs value for 'Bound'
		public int GetBoundMinCount()
		{
			// A rule needs at least one bound and may have at most two. ToDisplayString relies on
			// this range.
			return 1;
		}

		// Property wrapper around GetBoundMinCount() method
        public int BoundMinCount 
		{
            get { return GetBoundMinCount(); }
        }

		// Returns maxOccurs value for 'Bound'
		public int GetBoundMaxCount()
		{
			// Only the first two bounds are shown by ToDisplayString.
			return 2;
		}

		// Property wrapper around GetBoundMaxCount() method
        public int BoundMaxCount 
		{
            get { return GetBoundMaxCount(); }
        }
        #endregion // Bound Min/Max Occurs

        #region Bound Accessor Methods

        // Returns the number of 'Bound' child element 
		public int GetBoundCount()
		{
			return DomChildCount(NodeType.Element, "", "Bound");
		}

        // Property wrapper around GetBoundCount() method
        public int BoundCount 
		{
            get { return GetBoundCount(); }
        }

		// Returns true if a 'Bound' child element exists
		public bool HasBound()
		{
			return HasDomChild(NodeType.Element, "", "Bound");
		}

		// Returns the 'Bound' child element at the specified index
		public TBound GetBoundAt(int index)
		{
			return new TBound(GetDomChildAt(NodeType.Element, "", "Bound", index));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingBoundCursor()
		{
			return GetDomFirstChild(NodeType.Element, "", "Bound");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedBoundCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Element, "", "Bound", curNode);
		}

		// Returns the value of the 'Bound' child node 
		// addressed by a cursor
		public TBound GetBoundValueAtCursor(XmlNode curNode)
		{
			// The cursor must come from GetStartingBoundCursor or GetAdvancedBoundCursor and must
			// not be null.
			if (curNode == null)
				throw new XmlException("Out of range");

			return new TBound(curNode);
		}
		// Returns the first 'Bound' child element in the list
		public TBound GetBound()
		{
			return GetBoundAt(0);
		}

		// Property wrapper for the first 'Bound' child element
        public TBound Bound 
		{
			get { return GetBound(); }
		}

		// Removes the 'Bound' child element at the specified index
		public void RemoveBoundAt(int index)
		{
			 RemoveDomChildAt(NodeType.Element, "", "Bound", index);
		}

		// Removes the first 'Bound' child element 
		public void RemoveBound()
		{
            // Removes only the first bound. Since at least one bound is expected, removing the
            // last one leaves the rule below its minimum.
            RemoveBoundAt(0);
		}

		// Appends the specified 'Bound' child element
		public void AddBound(TBound newValue)
		{
			// The new bound is placed last, so with one existing bound it becomes the upper bound
			// in ToDisplayString.
			AppendDomElement("", "Bound", newValue);
		}

		// Inserts the specified 'Bound' child element at the specified index
		public void InsertBoundAt(TBound newValue, int index)
		{
			// Inserting at index 0 makes the new bound the lower bound when two are present.
			InsertDomElementAt("", "Bound", index, newValue);
		}

		// Replaces the 'Bound' child element at the specified index by a new value
		public void ReplaceBoundAt(TBound newValue, int index)
		{
			ReplaceDomElementAt("", "Bound", index, newValue);
		}
		#endregion // Bound Accessor Methods

		#region Collection class for BoundMyBounds;

		public BoundCollection MyBounds = new BoundCollection();

		// Collection class for Bound
		[ComVisible(false)]
		public class BoundCollection : System.Collections.IEnumerable
		{
            private TRule parent;
            public TRule Parent 
			{
                set { parent = value; }
            }
			public BoundEnumerator GetEnumerator() 
			{
				return new BoundEnumerator(parent);
			}

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}
		}

		// Enumerator class for Bound
		[ComVisible(false)]
		public class BoundEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRule parent;

            public BoundEnumerator(TRule par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            /// <summary>
            /// The count is read from the DOM on every step, so a rule with at most two bounds ends
            /// after two iterations.
            /// </summary>
            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.BoundCount);
            }
			
            /// <summary>
            /// Each read returns a new TBound wrapper over the same DOM node, so two reads are not
            /// the same object.
            /// </summary>
            public TBound Current 
			{
				get
				{
                	return(parent.GetBoundAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for Bound
		#endregion // Bound accessor methods

		#region Formula accessor methods

		// Formula accessor methods

		#region Formula Min/Max Occurs
		
		// Returns minOccurs value for 'Formula'
		public int GetFormulaMinCount()
		{
			return 1;
		}

		// Property wrapper around GetFormulaMinCount() method
        public int FormulaMinCount 
		{
            get { return GetFormulaMinCount(); }
        }

		// Returns maxOccurs value for 'Formula'
		public int GetFormulaMaxCount()
		{
			return 1;
		}

		// Property wrapper around GetFormulaMaxCount() method
        public int FormulaMaxCount 
		{
            get { return GetFormulaMaxCount(); }
        }
        #endregion // Formula Min/Max Occurs

        #region Formula Accessor Methods

        // Returns the number of 'Formula' child element 
		public int GetFormulaCount()
		{
			return DomChildCount(NodeType.Element, "", "Formula");
		}

        // Property wrapper around GetFormulaCount() method
        public int FormulaCount 
		{
            get { return GetFormulaCount(); }
        }

		// Returns true if a 'Formula' child element exists
		public bool HasFormula()
		{
			return HasDomChild(NodeType.Element, "", "Formula");
		}

		// Returns the 'Formula' child element at the specified index
		public TFormula GetFormulaAt(int index)
		{
			return new TFormula(GetDomChildAt(NodeType.Element, "", "Formula", index));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingFormulaCursor()
		{
			return GetDomFirstChild(NodeType.Element, "", "Formula");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedFormulaCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Element, "", "Formula", curNode);
		}

		// Returns the value of the 'Formula' child node 
		// addressed by a cursor
		public TFormula GetFormulaValueAtCursor(XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");

			return new TFormula(curNode);
		}
		// Returns the first 'Formula' child element in the list
		public TFormula GetFormula()
		{
			return GetFormulaAt(0);
		}

		// Property wrapper for the first 'Formula' child element
        public TFormula Formula 
		{
			get { return GetFormula(); }
		}

		// Removes the 'Formula' child element at the specified index
		public void RemoveFormulaAt(int index)
		{
			 RemoveDomChildAt(NodeType.Element, "", "Formula", index);
		}

		// Removes all 'Formula' child elements 
		public void RemoveFormula()
		{
			// Repeats removal at index 0 until no Formula element remains.
			while(HasFormula())
				RemoveFormulaAt(0);
		}

		// Appends the specified 'Formula' child element
		public void AddFormula(TFormula newValue)
		{
			AppendDomElement("", "Formula", newValue);
		}

		// Inserts the specified 'Formula' child element at the specified index
		public void InsertFormulaAt(TFormula newValue, int index)
		{
			InsertDomElementAt("", "Formula", index, newValue);
		}

		// Replaces the 'Formula' child element at the specified index by a new value
		public void ReplaceFormulaAt(TFormula newValue, int index)
		{
			ReplaceDomElementAt("", "Formula", index, newValue);
		}
		#endregion // Formula Accessor Methods

		#region Collection class for FormulaMyFormulas;

		/// <summary>
		/// Iterating yields at most one formula, because its maximum count is 1.
		/// </summary>
		public FormulaCollection MyFormulas = new FormulaCollection();

		// Collection class for Formula
		[ComVisible(false)]
		public class FormulaCollection : System.Collections.IEnumerable
		{
            private TRule parent;
            public TRule Parent 
			{
                set { parent = value; }
            }
			public FormulaEnumerator GetEnumerator() 
			{
				return new FormulaEnumerator(parent);
			}

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}
		}

		// Enumerator class for Formula
		[ComVisible(false)]
		public class FormulaEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRule parent;

            public FormulaEnumerator(TRule par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.FormulaCount);
            }
			
            public TFormula Current 
			{
				get
				{
                	return(parent.GetFormulaAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for Formula
		#endregion // Formula accessor methods

		#region SetCollectionParents method

		/// <summary>
		/// Binds each collection to this rule. Every constructor calls it so that foreach over
		/// MyRuleIDs, MyNames, MyBounds or MyFormulas reaches this node's DOM.
		/// </summary>
		private void SetCollectionParents()
		{
			this.MyRuleIDs.Parent = this;
			this.MyNames.Parent = this;
			this.MyBounds.Parent = this;
			this.MyFormulas.Parent = this;
		}

		#endregion // SetCollectionParents method


	}
	#endregion // TRule Class

	#region TRuleCollection Class

	[ComVisible(false)]
	public class TRuleCollection : Node
	{

		#region Constructors

        public TRuleCollection() : base()
		{
			SetCollectionParents();
		}

        public TRuleCollection(XmlDocument doc) : base(doc)
        {
			SetCollectionParents();
        }
		
        public TRuleCollection(XmlNode node) : base(node)
        {
			SetCollectionParents();
        }

		public TRuleCollection(Node node) : base(node)
        {
			SetCollectionParents();
		}
		
		#endregion // Constructors

		#region AdjustPrefix method
		
		/// <summary>
		/// Each Rule element is adjusted and then recursed into, which in turn reaches its Bound
		/// and Formula children.
		/// </summary>
		public override void AdjustPrefix()
		{
			
			int nCount;
			
			nCount = DomChildCount(NodeType.Element, "", "Rule");
			for (int i = 0; i < nCount; i++)
			{
				XmlNode domNode = GetDomChildAt(NodeType.Element, "", "Rule", i);
				InternalAdjustPrefix(domNode, true);
				new TRule(domNode).AdjustPrefix();
			}
		}

		#endregion // AdjustPrefix method

		#region Custom Methods

		/// <summary>
		/// Joins the display text of every rule with Environment.NewLine, with no newline after the
		/// last one. No rules give an empty string, and three rules give two line breaks.
		/// </summary>
		public String ToDisplayString()
		{
      String strDisplay = "";
              
      // The enumerator reads RuleCount on every step, so the loop follows the live DOM rather than
      // a snapshot.
      RuleEnumerator rEnum = new RuleEnumerator(this);
      
      while ( rEnum.MoveNext() )
      {
          TRule currRule = rEnum.Current;
          // GetRuleAt always wraps a node in a new TRule, so this check only guards the loop
          // shape.
          if(currRule != null)
          {
              if(strDisplay.Length > 0) strDisplay += Environment.NewLine;
              strDisplay += currRule.ToDisplayString();
          }
      }
      
      return strDisplay;
    }

		#endregion // Custom Methods

		#region Rule accessor methods

		// Rule accessor methods

		#region Rule Min/Max Occurs
		
		// Returns minOccurs value for 'Rule'
		public int GetRuleMinCount()
		{
			// An empty collection is allowed and displays as an empty string.
			return 0;
		}

		// Property wrapper around GetRuleMinCount() method
        public int RuleMinCount 
		{
            get { return GetRuleMinCount(); }
        }

		// Returns maxOccurs value for 'Rule'
		public int GetRuleMaxCount()
		{
			// int.MaxValue stands for an unlimited number of rules.
			return int.MaxValue;
		}

		// Property wrapper around GetRuleMaxCount() method
        public int RuleMaxCount 
		{
            get { return GetRuleMaxCount(); }
        }
        #endregion // Rule Min/Max Occurs

        #region Rule Accessor Methods

        // Returns the number of 'Rule' child element 
		public int GetRuleCount()
		{
			return DomChildCount(NodeType.Element, "", "Rule");
		}

        // Property wrapper around GetRuleCount() method
        public int RuleCount 
		{
            get { return GetRuleCount(); }
        }

		// Returns true if a 'Rule' child element exists
		public bool HasRule()
		{
			return HasDomChild(NodeType.Element, "", "Rule");
		}

		// Returns the 'Rule' child element at the specified index
		public TRule GetRuleAt(int index)
		{
			return new TRule(GetDomChildAt(NodeType.Element, "", "Rule", index));
		}

		// Returns a cursor (i.e. the first child node) to iterate through the list
		public XmlNode GetStartingRuleCursor()
		{
			return GetDomFirstChild(NodeType.Element, "", "Rule");
		}

		// Advances to the next child node
		public XmlNode GetAdvancedRuleCursor(XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Element, "", "Rule", curNode);
		}

		// Returns the value of the 'Rule' child node 
		// addressed by a cursor
		public TRule GetRuleValueAtCursor(XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");

			return new TRule(curNode);
		}
		// Returns the first 'Rule' child element in the list
		public TRule GetRule()
		{
			return GetRuleAt(0);
		}

		// Property wrapper for the first 'Rule' child element
        public TRule Rule 
		{
			get { return GetRule(); }
		}

		// Removes the 'Rule' child element at the specified index
		public void RemoveRuleAt(int index)
		{
			 RemoveDomChildAt(NodeType.Element, "", "Rule", index);
		}

		// Removes all 'Rule' child elements 
		public void RemoveRule()
		{
			// Clears every Rule element one by one. With no rules it does nothing.
			while(HasRule())
				RemoveRuleAt(0);
		}

		// Appends the specified 'Rule' child element
		public void AddRule(TRule newValue)
		{
			AppendDomElement("", "Rule", newValue);
		}

		// Inserts the specified 'Rule' child element at the specified index
		public void InsertRuleAt(TRule newValue, int index)
		{
			InsertDomElementAt("", "Rule", index, newValue);
		}

		// Replaces the 'Rule' child element at the specified index by a new value
		public void ReplaceRuleAt(TRule newValue, int index)
		{
			ReplaceDomElementAt("", "Rule", index, newValue);
		}
		#endregion // Rule Accessor Methods

		#region Collection class for RuleMyRules;

		public RuleCollection MyRules = new RuleCollection();

		// Collection class for Rule
		[ComVisible(false)]
		public class RuleCollection : System.Collections.IEnumerable
		{
            private TRuleCollection parent;
            public TRuleCollection Parent 
			{
                set { parent = value; }
            }
			public RuleEnumerator GetEnumerator() 
			{
				return new RuleEnumerator(parent);
			}

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
			{
				return GetEnumerator();
			}
		}

		// Enumerator class for Rule
		[ComVisible(false)]
		public class RuleEnumerator : System.Collections.IEnumerator
		{
            private int nIndex;
            private TRuleCollection parent;

            public RuleEnumerator(TRuleCollection par) 
			{
                this.parent = par;
                this.nIndex = -1;
            }

            public void Reset()
            {
                this.nIndex = -1;
            }

            public bool MoveNext()
            {
                this.nIndex++;
                return(this.nIndex < parent.RuleCount);
            }
			
            public TRule Current 
			{
				get
				{
                	return(parent.GetRuleAt(this.nIndex));
				}
            }

            object System.Collections.IEnumerator.Current 
			{
				get { return (Current); }
            }
		}

		#endregion // Collection class for Rule
		#endregion // Rule accessor methods

		#region SetCollectionParents method

		/// <summary>
		/// Binds MyRules to this node. ToDisplayString does not need it, because it builds its own
		/// enumerator with an explicit parent.
		/// </summary>
		private void SetCollectionParents()
		{
			this.MyRules.Parent = this;
		}

		#endregion // SetCollectionParents method


	}
	#endregion // TRuleCollection Class

}
