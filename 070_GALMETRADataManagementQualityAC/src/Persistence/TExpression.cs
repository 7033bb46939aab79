/*
 * Wraps an XML node holding one expression term: an Operand attribute, which the bounds require
 * exactly once, and an optional Operator attribute. Accessors forward to the Node base class by
 * attribute local name with an empty namespace. Two nested collections let callers use foreach
 * over each attribute once SetCollectionParents has linked them to this instance. ToDisplayString
 * joins the two values into text, and TFormula uses it to render a whole formula.
 */
using System;
using System.Collections;
using Altova;
using Altova.Xml;
using Altova.Types;
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	#region TExpression

	[System.Runtime.InteropServices.ComVisible(false)]
	public class TExpression: Altova.Xml.Node
	{
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperandEnumerator: IEnumerator
		{
			/// <summary>
			/// Starts at -1 so that the first MoveNext lands on index 0.
			/// </summary>
			private int nIndex;
			private TExpression parent;
			public OperandEnumerator(TExpression par)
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
			  	// Compared with the live OperandCount on each step, so changes made during
			  	// enumeration move the end point.
			  	return(nIndex < parent.OperandCount);
			}
			public SchemaString Current
			{
			  	get
			  	{
			  		return(parent.GetOperandAt(nIndex));
			  	}
			}

			
			// explicit interface implementation for ienumerator
			object System.Collections.IEnumerator.Current
			{
			  	get
			  	{
			  		return(Current);
			  	}
			}
		}

		// Collection for abstract members

		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperandCollection: IEnumerable
		{
		  	/// <summary>
		  	/// Null until SetCollectionParents runs; an enumerator created before that would fail
		  	/// on its first MoveNext.
		  	/// </summary>
		  	private TExpression parent;
		  	public TExpression Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			public OperandEnumerator GetEnumerator()
			{
				return new OperandEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Attribute collection 'Operand' 
		public OperandCollection		MyOperands = new OperandCollection();		
		
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperatorEnumerator: IEnumerator
		{
			private int nIndex;
			private TExpression parent;
			public OperatorEnumerator(TExpression par)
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
			  	// With no Operator attribute the count is 0 and enumeration ends at once, which is
			  	// a valid state since Operator is optional.
			  	return(nIndex < parent.OperatorCount);
			}
			public SchemaString Current
			{
			  	get
			  	{
			  		return(parent.GetOperatorAt(nIndex));
			  	}
			}

			
			// explicit interface implementation for ienumerator
			object System.Collections.IEnumerator.Current
			{
			  	get
			  	{
			  		return(Current);
			  	}
			}
		}

		// Collection for abstract members

		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperatorCollection: IEnumerable
		{
		  	private TExpression parent;
		  	public TExpression Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			public OperatorEnumerator GetEnumerator()
			{
				return new OperatorEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Attribute collection 'Operator' 
		public OperatorCollection		MyOperators = new OperatorCollection();		
		
		// Default constructor
		public TExpression() 
		{
			// Links both collections to this node; every constructor needs this call for foreach
			// over MyOperands or MyOperators to work.
			SetCollectionParents();
		}
		
		// Copy constructor
		public TExpression(System.Xml.XmlDocument doc) : base(doc) 
		{			
			SetCollectionParents();
		}

		// Node-copy constructor
		public TExpression(System.Xml.XmlNode node) : base(node) 
		{			
			SetCollectionParents();
		}		

		// Node-copy constructor
		public TExpression(Altova.Xml.Node node) : base(node) 
		{			
			SetCollectionParents();
		}		

		public override void AdjustPrefix()
		{
			
			int nCount;
			nCount = DomChildCount(NodeType.Attribute, "","Operand");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Attribute, "","Operand",i);
				// Attribute nodes are adjusted with the flag false, and there are no child
				// elements to recurse into.
				InternalAdjustPrefix(root, false);
			}
			
			nCount = DomChildCount(NodeType.Attribute, "","Operator");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Attribute, "","Operator",i);
				InternalAdjustPrefix(root, false);
			}
		}
		public string ToDisplayString()
		{
			// The operator is appended only when an operand is present. For example, Operand "A"
			// with Operator "+" gives "A +", Operand "A" alone gives "A", and an Operator without
			// an Operand gives an empty string.
			string s = "";
			if (HasOperand())
			{
			s+= GetOperand().ToString();
			if (HasOperator())
			{
				// A single space separates the operand from the operator.
				s+= ' ';
				s+= GetOperator().ToString();
			}
			}
			return s;
		}
			
		// Attribute 'Operand' getter and setter methods
		
		
		
		public int GetOperandMinCount()
		{
			// Operand bounds are exactly one occurrence.
			return(1);
		}
		
		public int OperandMinCount
		{
			get
			{
				return(1);
			}
		}
		
		public int GetOperandMaxCount()
		{
			return(1);
		}
		
		public int OperandMaxCount
		{
			get
			{
				return(1);
			}
		}
		
		
		public int GetOperandCount()
		{
			// Live count of Operand attributes, which is 0 or 1 for a node within the bounds.
			return(DomChildCount(NodeType.Attribute, "", "Operand"));				
		}
		
		public int OperandCount
		{
			get
			{
				return(DomChildCount(NodeType.Attribute, "", "Operand"));				
			}
		}
		
		public bool HasOperand()
		{
			return(HasDomChild(NodeType.Attribute, "", "Operand"));
		}
		
		public SchemaString GetOperandAt(int index)
		{
			// Reads the attribute text at index; valid indexes run from 0 to OperandCount - 1, and
			// nothing here checks the range.
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Operand", index)));
		}
		
		public System.Xml.XmlNode GetStartingOperandCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Operand" );
		}
		
		public System.Xml.XmlNode GetAdvancedOperandCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Operand", curNode ); 
		}
		
		public SchemaString GetOperandValueAtCursor(System.Xml.XmlNode curNode)
		{
			// A null cursor raises an XmlException instead of yielding a value.
			if (curNode == null)
				throw new XmlException("Out of range");
			return new SchemaString(curNode.Value);
		}
		
		public SchemaString GetOperand()
		{
			return GetOperandAt(0);
		}
		
		public SchemaString Operand
		{
			get
			{
				return GetOperandAt(0);
			}
		}
		
		public void RemoveOperandAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "Operand", index);
		}
		
		public void RemoveOperand()
		{
			// Keeps removing index 0 until no Operand remains.
			while (HasOperand())
				RemoveOperandAt(0);
		}
		
		// generic attribute add method
		public void AddOperand(SchemaString newValue)
		{
			// Stores the text of newValue; nothing here checks it against OperandMaxCount.
			AppendDomChild(NodeType.Attribute, "", "Operand", newValue.ToString());
		}
		
		public void InsertOperandAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Operand", index, newValue.ToString());
		}
		
		public void ReplaceOperandAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Operand", index, newValue.ToString());
		}
		
		// Attribute 'Operator' getter and setter methods
		
		
		
		public int GetOperatorMinCount()
		{
			// Operator is optional, with a minimum of 0 and a maximum of 1.
			return(0);
		}
		
		public int OperatorMinCount
		{
			get
			{
				return(0);
			}
		}
		
		public int GetOperatorMaxCount()
		{
			return(1);
		}
		
		public int OperatorMaxCount
		{
			get
			{
				return(1);
			}
		}
		
		
		public int GetOperatorCount()
		{
			return(DomChildCount(NodeType.Attribute, "", "Operator"));				
		}
		
		public int OperatorCount
		{
			get
			{
				return(DomChildCount(NodeType.Attribute, "", "Operator"));				
			}
		}
		
		public bool HasOperator()
		{
			return(HasDomChild(NodeType.Attribute, "", "Operator"));
		}
		
		public SchemaString GetOperatorAt(int index)
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Operator", index)));
		}
		
		public System.Xml.XmlNode GetStartingOperatorCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Operator" );
		}
		
		public System.Xml.XmlNode GetAdvancedOperatorCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Operator", curNode ); 
		}
		
		public SchemaString GetOperatorValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");
			return new SchemaString(curNode.Value);
		}
		
		public SchemaString GetOperator()
		{
			// Since Operator may be absent, callers test HasOperator first, as ToDisplayString
			// does.
			return GetOperatorAt(0);
		}
		
		public SchemaString Operator
		{
			get
			{
				return GetOperatorAt(0);
			}
		}
		
		public void RemoveOperatorAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "Operator", index);
		}
		
		public void RemoveOperator()
		{
			// Clears the Operator and leaves a bare operand; does nothing when there is no
			// Operator.
			while (HasOperator())
				RemoveOperatorAt(0);
		}
		
		// generic attribute add method
		public void AddOperator(SchemaString newValue)
		{
			AppendDomChild(NodeType.Attribute, "", "Operator", newValue.ToString());
		}
		
		public void InsertOperatorAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Operator", index, newValue.ToString());
		}
		
		public void ReplaceOperatorAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Operator", index, newValue.ToString());
		}
		
		
		// Parent setters
		private void SetCollectionParents()
		{
			// Sets the back-reference for both collections.
			MyOperands.Parent = this;
			MyOperators.Parent = this;
		}
	}

	#endregion TExpression
}
