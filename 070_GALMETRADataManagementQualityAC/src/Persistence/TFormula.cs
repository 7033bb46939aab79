/*
 * Wraps an XML node holding a sequence of Expression child elements and reads each one back as a
 * TExpression wrapper. Indexed, cursor and foreach access all go through the Node base class by
 * element name. ToDisplayString joins each expression's own display text in document order.
 * AdjustPrefix descends into every child and hands each one to TExpression.AdjustPrefix, so the
 * child's attributes are adjusted as well.
 */
using System;
using System.Collections;
using Altova;
using Altova.Xml;
using Altova.Types;
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	#region TFormula

	[System.Runtime.InteropServices.ComVisible(false)]
	public class TFormula: Altova.Xml.Node
	{
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class ExpressionEnumerator: IEnumerator
		{
			/// <summary>
			/// Index before the first Expression; MoveNext moves it to 0.
			/// </summary>
			private int nIndex;
			private TFormula parent;
			public ExpressionEnumerator(TFormula par)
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
			  	return(nIndex < parent.ExpressionCount);
			}
			public TExpression Current
			{
			  	get
			  	{
			  		// Each access builds a new TExpression around the child node at the index, so
			  		// two reads of Current give distinct wrapper objects.
			  		return(parent.GetExpressionAt(nIndex));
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
		public class ExpressionCollection: IEnumerable
		{
		  	private TFormula parent;
		  	public TFormula Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			public ExpressionEnumerator GetEnumerator()
			{
				return new ExpressionEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Element collection 'Expression' 
		public ExpressionCollection		MyExpressions = new ExpressionCollection();		
		
		// Default constructor
		public TFormula() 
		{
			// Links MyExpressions to this node; every constructor needs this call for foreach to
			// reach GetExpressionAt.
			SetCollectionParents();
		}
		
		// Copy constructor
		public TFormula(System.Xml.XmlDocument doc) : base(doc) 
		{			
			SetCollectionParents();
		}

		// Node-copy constructor
		public TFormula(System.Xml.XmlNode node) : base(node) 
		{			
			SetCollectionParents();
		}		

		// Node-copy constructor
		public TFormula(Altova.Xml.Node node) : base(node) 
		{			
			SetCollectionParents();
		}		

		public override void AdjustPrefix()
		{
			
			int nCount;
			nCount = DomChildCount(NodeType.Element, "","Expression");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Element, "","Expression",i);
				// Element children use the flag true, unlike the attribute nodes in TExpression.
				InternalAdjustPrefix(root, true);
				// The child is wrapped so that its own Operand and Operator attributes are
				// adjusted too.
				new TExpression(root).AdjustPrefix();
			}
		}
		public string ToDisplayString()
		{
			string s = "";
			// The count is read again on each pass. For example, expressions (A, +) and (B) build
			// "A +" and then "A + B".
			for (int i =0; i<GetExpressionCount(); i++)
			{
			// The separator is added only once text exists, so the result never starts with a
			// space.
			if (s.Length > 0)
				s+= ' ';

			TExpression exp = GetExpressionAt(i);
			s+=exp.ToDisplayString();
			}
			return s;
		}
			
		// Element 'Expression' getter and setter methods
		
		
		public int GetExpressionMinCount()
		{
			return(1);
		}
		
		public int ExpressionMinCount
		{
			get
			{
				return(1);
			}
		}
		
		public int GetExpressionMaxCount()
		{
			// Expression elements have no practical upper bound, while at least one is expected.
			return(System.Int32.MaxValue);
		}
		
		public int ExpressionMaxCount
		{
			get
			{
				return(System.Int32.MaxValue);
			}
		}
		
		
		public int GetExpressionCount()
		{
			return(DomChildCount(NodeType.Element, "", "Expression"));				
		}
		
		public int ExpressionCount
		{
			get
			{
				return(DomChildCount(NodeType.Element, "", "Expression"));				
			}
		}
		
		public bool HasExpression()
		{
			return(HasDomChild(NodeType.Element, "", "Expression"));
		}
		
		public TExpression GetExpressionAt(int index)
		{
			// Returns a fresh TExpression on each call; the index runs from 0 to ExpressionCount -
			// 1.
			return new TExpression(GetDomChildAt(NodeType.Element, "", "Expression", index));
		}
		
		public System.Xml.XmlNode GetStartingExpressionCursor()
		{
			return GetDomFirstChild(NodeType.Element, "", "Expression" );
		}
		
		public System.Xml.XmlNode GetAdvancedExpressionCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Element, "", "Expression", curNode ); 
		}
		
		public TExpression GetExpressionValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");
			return new TExpression(curNode);
		}
		
		public TExpression GetExpression()
		{
			return GetExpressionAt(0);
		}
		
		public TExpression Expression
		{
			get
			{
				return GetExpressionAt(0);
			}
		}
		
		public void RemoveExpressionAt(int index)
		{
			RemoveDomChildAt(NodeType.Element, "", "Expression", index);
		}
		
		public void RemoveExpression()
		{
			// Removes index 0 over and over until no Expression element is left.
			while (HasExpression())
				RemoveExpressionAt(0);
		}
		
		// generic element add method
		public void AddExpression(TExpression newValue)
		{
			// Adds newValue as a new Expression element after any existing ones.
			AppendDomElement("", "Expression",newValue);
		}
		
		public void InsertExpressionAt(TExpression newValue, int index)
		{
			InsertDomElementAt("", "Expression", index, newValue);
		}
		
		public void ReplaceExpressionAt(TExpression newValue, int index)
		{
			ReplaceDomElementAt("", "Expression", index, newValue);
		}
		
		
		// Parent setters
		private void SetCollectionParents()
		{
			MyExpressions.Parent = this;
		}
	}

	#endregion TFormula
}
