/*
 * Wraps an XML node that describes one schema field and exposes its three attributes, Name,
 * DataType and Caption, as counted, indexed, cursor-based and enumerable values. Every accessor
 * forwards to the Node base class with the attribute node type, an empty namespace and the
 * attribute's local name, so no state is kept beyond the underlying node. The three nested
 * collection fields let callers use foreach over each attribute. They only work after
 * SetCollectionParents has pointed them back at this instance, which each constructor does.
 * AdjustPrefix walks all three attributes in turn.
 */
using System;
using System.Collections;
using Altova;
using Altova.Xml;
using Altova.Types;
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	#region TDataSchemaField

	[System.Runtime.InteropServices.ComVisible(false)]
	public class TDataSchemaField: Altova.Xml.Node
	{
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class NameEnumerator: IEnumerator
		{
			/// <summary>
			/// Position of the enumerator, where -1 means before the first item, so Current only
			/// has meaning after MoveNext has returned true.
			/// </summary>
			private int nIndex;
			private TDataSchemaField parent;
			public NameEnumerator(TDataSchemaField par)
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
			  	// The count is read again from the node on every step, so adding or removing Name
			  	// attributes during a foreach moves where iteration stops instead of working from
			  	// a snapshot.
			  	return(nIndex < parent.NameCount);
			}
			public SchemaString Current
			{
			  	get
			  	{
			  		// Reads the value fresh from the node at the current index on each access; the
			  		// enumerator caches nothing.
			  		return(parent.GetNameAt(nIndex));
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
		public class NameCollection: IEnumerable
		{
		  	/// <summary>
		  	/// Set only through Parent by SetCollectionParents; while it is still null, an
		  	/// enumerator made from this collection would throw a NullReferenceException when
		  	/// MoveNext reads NameCount.
		  	/// </summary>
		  	private TDataSchemaField parent;
		  	public TDataSchemaField Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			/// <summary>
			/// Each call returns a new enumerator positioned before the first item, so separate
			/// foreach loops never share a position.
			/// </summary>
			public NameEnumerator GetEnumerator()
			{
				return new NameEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Attribute collection 'Name' 
		public NameCollection		MyNames = new NameCollection();		
		
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class FieldDataTypeEnumerator: IEnumerator
		{
			/// <summary>
			/// Same before-first convention as the Name enumerator: -1 until MoveNext advances it.
			/// </summary>
			private int nIndex;
			private TDataSchemaField parent;
			public FieldDataTypeEnumerator(TDataSchemaField par)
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
			  	// Bounded by the live DataTypeCount, which is read again on each step.
			  	return(nIndex < parent.DataTypeCount);
			}
			public SchemaString Current
			{
			  	get
			  	{
			  		return(parent.GetDataTypeAt(nIndex));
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
		public class FieldDataTypeCollection: IEnumerable
		{
		  	private TDataSchemaField parent;
		  	public TDataSchemaField Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			public FieldDataTypeEnumerator GetEnumerator()
			{
				return new FieldDataTypeEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Attribute collection 'DataType' 
		public FieldDataTypeCollection		MyDataTypes = new FieldDataTypeCollection();		
		
		// Enumerator support

		[System.Runtime.InteropServices.ComVisible(false)]
		public class CaptionEnumerator: IEnumerator
		{
			private int nIndex;
			private TDataSchemaField parent;
			public CaptionEnumerator(TDataSchemaField par)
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
			  	// Stops once the index reaches the live Caption count; with no Caption attribute
			  	// the first call returns false and a foreach body never runs.
			  	return(nIndex < parent.CaptionCount);
			}
			public SchemaString Current
			{
			  	get
			  	{
			  		return(parent.GetCaptionAt(nIndex));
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
		public class CaptionCollection: IEnumerable
		{
		  	private TDataSchemaField parent;
		  	public TDataSchemaField Parent
		  	{
		  		set
		  		{
		  			parent = value;
		  		}
		  	}
			public CaptionEnumerator GetEnumerator()
			{
				return new CaptionEnumerator(parent);
			}
		  
			// explicit interface implementation for ienumerable
			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	
		// Attribute collection 'Caption' 
		public CaptionCollection		MyCaptions = new CaptionCollection();		
		
		// Default constructor
		public TDataSchemaField() 
		{
			// Must run in every constructor, because the three collection fields are created by
			// their initialisers but have no parent until this call.
			SetCollectionParents();
		}
		
		// Copy constructor
		public TDataSchemaField(System.Xml.XmlDocument doc) : base(doc) 
		{			
			SetCollectionParents();
		}

		// Node-copy constructor
		public TDataSchemaField(System.Xml.XmlNode node) : base(node) 
		{			
			SetCollectionParents();
		}		

		// Node-copy constructor
		public TDataSchemaField(Altova.Xml.Node node) : base(node) 
		{			
			SetCollectionParents();
		}		

		public override void AdjustPrefix()
		{
			
			int nCount;
			// Each attribute kind is counted and adjusted separately; attribute nodes pass false
			// to InternalAdjustPrefix, whereas the element children in TFormula pass true.
			nCount = DomChildCount(NodeType.Attribute, "","Name");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Attribute, "","Name",i);
				InternalAdjustPrefix(root, false);
			}
			
			nCount = DomChildCount(NodeType.Attribute, "","DataType");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Attribute, "","DataType",i);
				InternalAdjustPrefix(root, false);
			}
			
			nCount = DomChildCount(NodeType.Attribute, "","Caption");
			for (int i = 0; i < nCount; i++)
			{
				System.Xml.XmlNode root = GetDomChildAt(NodeType.Attribute, "","Caption",i);
				InternalAdjustPrefix(root, false);
			}
		}
			
		// Attribute 'Name' getter and setter methods
		
		
		
		public int GetNameMinCount()
		{
			// The bounds are fixed constants, so Name is expected exactly once (minimum 1, maximum
			// 1); AddName and InsertNameAt do not consult these values.
			return(1);
		}
		
		public int NameMinCount
		{
			get
			{
				return(1);
			}
		}
		
		public int GetNameMaxCount()
		{
			return(1);
		}
		
		public int NameMaxCount
		{
			get
			{
				return(1);
			}
		}
		
		
		public int GetNameCount()
		{
			// Counted live on every call, giving 1 for a field within its bounds and 0 when the
			// attribute is absent.
			return(DomChildCount(NodeType.Attribute, "", "Name"));				
		}
		
		public int NameCount
		{
			get
			{
				return(DomChildCount(NodeType.Attribute, "", "Name"));				
			}
		}
		
		public bool HasName()
		{
			return(HasDomChild(NodeType.Attribute, "", "Name"));
		}
		
		public SchemaString GetNameAt(int index)
		{
			// The index goes straight to GetDomChildAt with no range check here, so valid indexes
			// run from 0 to NameCount - 1.
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Name", index)));
		}
		
		/// <summary>
		/// Cursor walk: start from this node, pass it to GetAdvancedNameCursor to move on, and read
		/// each node with GetNameValueAtCursor instead of using indexed lookups.
		/// </summary>
		public System.Xml.XmlNode GetStartingNameCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Name" );
		}
		
		public System.Xml.XmlNode GetAdvancedNameCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Name", curNode ); 
		}
		
		public SchemaString GetNameValueAtCursor(System.Xml.XmlNode curNode)
		{
			// A null cursor is rejected with an XmlException rather than producing an empty value.
			if (curNode == null)
				throw new XmlException("Out of range");
			return new SchemaString(curNode.Value);
		}
		
		public SchemaString GetName()
		{
			// Index 0 is the only position the bounds allow, since the maximum count is 1.
			return GetNameAt(0);
		}
		
		public SchemaString Name
		{
			get
			{
				return GetNameAt(0);
			}
		}
		
		public void RemoveNameAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "Name", index);
		}
		
		public void RemoveName()
		{
			// Removes from the front until HasName reports none, so it clears every Name attribute
			// and does nothing when there is none.
			while (HasName())
				RemoveNameAt(0);
		}
		
		// generic attribute add method
		public void AddName(SchemaString newValue)
		{
			// The value is stored as its ToString text; a null newValue throws a
			// NullReferenceException before anything is appended.
			AppendDomChild(NodeType.Attribute, "", "Name", newValue.ToString());
		}
		
		public void InsertNameAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
		}
		
		public void ReplaceNameAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Name", index, newValue.ToString());
		}
		
		// Attribute 'DataType' getter and setter methods
		
		
		
		public int GetDataTypeMinCount()
		{
			// DataType, like Name, has fixed bounds of exactly one occurrence.
			return(1);
		}
		
		public int DataTypeMinCount
		{
			get
			{
				return(1);
			}
		}
		
		public int GetDataTypeMaxCount()
		{
			return(1);
		}
		
		public int DataTypeMaxCount
		{
			get
			{
				return(1);
			}
		}
		
		
		public int GetDataTypeCount()
		{
			return(DomChildCount(NodeType.Attribute, "", "DataType"));				
		}
		
		public int DataTypeCount
		{
			get
			{
				return(DomChildCount(NodeType.Attribute, "", "DataType"));				
			}
		}
		
		public bool HasDataType()
		{
			return(HasDomChild(NodeType.Attribute, "", "DataType"));
		}
		
		public SchemaString GetDataTypeAt(int index)
		{
			// Returns the raw attribute text wrapped in a SchemaString, with no conversion to any
			// type.
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "DataType", index)));
		}
		
		public System.Xml.XmlNode GetStartingDataTypeCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "DataType" );
		}
		
		public System.Xml.XmlNode GetAdvancedDataTypeCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "DataType", curNode ); 
		}
		
		public SchemaString GetDataTypeValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");
			return new SchemaString(curNode.Value);
		}
		
		public SchemaString GetDataType()
		{
			return GetDataTypeAt(0);
		}
		
		public SchemaString DataType
		{
			get
			{
				return GetDataTypeAt(0);
			}
		}
		
		public void RemoveDataTypeAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "DataType", index);
		}
		
		public void RemoveDataType()
		{
			// Same front-removal loop as RemoveName, clearing every DataType attribute.
			while (HasDataType())
				RemoveDataTypeAt(0);
		}
		
		// generic attribute add method
		public void AddDataType(SchemaString newValue)
		{
			AppendDomChild(NodeType.Attribute, "", "DataType", newValue.ToString());
		}
		
		public void InsertDataTypeAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "DataType", index, newValue.ToString());
		}
		
		/// <summary>
		/// Replaces the DataType attribute at index with the text of newValue, targeting the same
		/// attribute as the other DataType methods.
		/// </summary>
		public void ReplaceFieldDataTypeAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "DataType", index, newValue.ToString());
		}
		
		// Attribute 'Caption' getter and setter methods
		
		
		
		public int GetCaptionMinCount()
		{
			// Caption is also fixed at exactly one occurrence.
			return(1);
		}
		
		public int CaptionMinCount
		{
			get
			{
				return(1);
			}
		}
		
		public int GetCaptionMaxCount()
		{
			return(1);
		}
		
		public int CaptionMaxCount
		{
			get
			{
				return(1);
			}
		}
		
		
		public int GetCaptionCount()
		{
			return(DomChildCount(NodeType.Attribute, "", "Caption"));				
		}
		
		public int CaptionCount
		{
			get
			{
				return(DomChildCount(NodeType.Attribute, "", "Caption"));				
			}
		}
		
		public bool HasCaption()
		{
			return(HasDomChild(NodeType.Attribute, "", "Caption"));
		}
		
		public SchemaString GetCaptionAt(int index)
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Caption", index)));
		}
		
		public System.Xml.XmlNode GetStartingCaptionCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Caption" );
		}
		
		public System.Xml.XmlNode GetAdvancedCaptionCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Caption", curNode ); 
		}
		
		public SchemaString GetCaptionValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new XmlException("Out of range");
			return new SchemaString(curNode.Value);
		}
		
		public SchemaString GetCaption()
		{
			return GetCaptionAt(0);
		}
		
		public SchemaString Caption
		{
			get
			{
				return GetCaptionAt(0);
			}
		}
		
		public void RemoveCaptionAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "Caption", index);
		}
		
		public void RemoveCaption()
		{
			// Clears every Caption attribute by removing index 0 over and over until HasCaption is
			// false.
			while (HasCaption())
				RemoveCaptionAt(0);
		}
		
		// generic attribute add method
		public void AddCaption(SchemaString newValue)
		{
			AppendDomChild(NodeType.Attribute, "", "Caption", newValue.ToString());
		}
		
		public void InsertCaptionAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Caption", index, newValue.ToString());
		}
		
		public void ReplaceCaptionAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Caption", index, newValue.ToString());
		}
		
		
		
		// Parent setters
		private void SetCollectionParents()
		{
			// Points each collection back at this node, so the enumerators they create can read
			// counts and values through it.
			MyNames.Parent = this;
			MyDataTypes.Parent = this;
			MyCaptions.Parent = this;
		}
	}

	#endregion TDataSchemaField
}
