/*
 * Wraps nodes of an XML DOM in typed classes, so callers read and write schema-defined elements
 * and attributes without handling XmlNode directly. TBlankMeasurement holds string content, and
 * TBound and TCoefficientOfVariation hold decimal content. Each of these three also carries one
 * attribute: IsViolation as a boolean, or Operation as a TBoundOperation. TDataSchema holds a list
 * of Field child elements. Every accessor goes through base Node helpers keyed by node type, an
 * empty namespace and a local name, so the DOM is the only store and values are parsed again on
 * each read. Every constructor links the nested collection back to its owner, which enumeration
 * relies on.
 */
using System;
using System.Xml;
using Altova.Xml;
using Altova.Schema;
using Altova.Types;

namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	#region Declarations of schema element classes

	/// <summary>
	/// Element whose text content is read as a string, plus one boolean IsViolation attribute;
	/// nothing is cached, so each getter parses the current DOM text.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
	public class TBlankMeasurement : Altova.Xml.Node
	{
		public void Assign(Altova.Types.ISchemaType newValue)
		{
			SetValue(newValue);
		}

		/// <summary>
		/// Each constructor ends by pointing MyIsViolations at this instance; without that step the
		/// collection's enumerators would have no parent to query.
		/// </summary>
		public TBlankMeasurement(	)
		{
			SetCollectionParents();
		}

		public TBlankMeasurement(	System.Xml.XmlDocument doc	)
			: base(doc)
		{
			SetCollectionParents();
		}

		public TBlankMeasurement(	System.Xml.XmlNode node	)
			: base(node)
		{
			SetCollectionParents();
		}

		public TBlankMeasurement(	Altova.Xml.Node node	)
			:base(node)
		{
			SetCollectionParents();
		}

		

		// Methods associated with the actual element content (if any)
		public Altova.Types.SchemaString GetValue()
		{
				// Wraps the node's current text in a new SchemaString on every call, so edits made
				// through SetValue or directly on the DOM are seen at once.
				return new Altova.Types.SchemaString(Altova.Xml.Node.GetDomNodeValue(domNode));
		}

		public void SetValue(Altova.Types.ISchemaType newValue)
		{
			// Writes newValue.ToString() as the node text; a null newValue throws a
			// NullReferenceException before the DOM is touched.
			Altova.Xml.Node.SetDomNodeValue(domNode, newValue.ToString());
		}

		public Altova.Types.SchemaString Value
		{
			get 			
			{					return new Altova.Types.SchemaString(Altova.Xml.Node.GetDomNodeValue(domNode));
			}

			set 			
			{			Altova.Xml.Node.SetDomNodeValue(domNode, value.ToString());
			}

		}

		public override void AdjustPrefix()
		{
			// Passes each IsViolation attribute node to InternalAdjustPrefix with the flag false,
			// whereas TDataSchema passes true for its Field elements and then recurses into them.
			for (int i = 0; i < DomChildCount(NodeType.Attribute, "", "IsViolation");++i)
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "IsViolation", i), false);
		}
		// Methods associated with the IsViolation attribute
		////////////////////////////

		public int GetIsViolationMinCount()
		{
			// The minimum and maximum occurrence counts are fixed constants, both 1, so the
			// attribute is expected exactly once; no code here checks the real count against them.
			return 1;
		}

		public int IsViolationMinCount
		{
			get {
			return 1;
			}
		}


		public int GetIsViolationMaxCount()
		{
			return 1;
		}

		public int IsViolationMaxCount
		{
			get {
			return 1;
			}
		}


		public int GetIsViolationCount()
		{
			// Counts IsViolation attributes in the empty namespace on this node, giving 0 when the
			// attribute is absent.
			return DomChildCount(NodeType.Attribute, "", "IsViolation");
		}

		public int IsViolationCount
		{
			get {
			return DomChildCount(NodeType.Attribute, "", "IsViolation");
			}
		}

		public bool HasIsViolation()
		{
			return HasDomChild(NodeType.Attribute, "", "IsViolation");
		}

		public Altova.Types.SchemaBoolean GetIsViolationAt(int index)
		{
			// Builds a SchemaBoolean from the attribute text at the given index; the index is
			// passed straight to GetDomChildAt, so an out-of-range index is handled there, not
			// here.
			return new Altova.Types.SchemaBoolean(Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "IsViolation", index)));
		}

		public System.Xml.XmlNode GetStartingIsViolationCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "IsViolation");
		}

		public System.Xml.XmlNode GetAdvancedIsViolationCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "IsViolation", curNode);
		}

		public Altova.Types.SchemaBoolean GetIsViolationValueAtCursor(System.Xml.XmlNode curNode)
		{
			// A null cursor means the starting or advancing cursor method found no further
			// attribute, so cursor loops must stop at null before calling this, or it throws "Out
			// of range".
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new Altova.Types.SchemaBoolean(curNode.Value);
		}

		public Altova.Types.SchemaBoolean GetIsViolation()	// Represents attribute IsViolation
		{
			// Reads only index 0, which, given a maximum of one occurrence, is the single
			// IsViolation value.
			return GetIsViolationAt(0);
		}

		public Altova.Types.SchemaBoolean IsViolation
		{
			get {
				return GetIsViolationAt(0);
			}
		}
		public void RemoveIsViolationAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "IsViolation", index);
		} 

		public void RemoveIsViolation()
		{
			// Removes index 0 until HasIsViolation reports none left, so every matching attribute
			// goes, not just the first; does nothing when none exists.
			while (HasIsViolation())
				RemoveIsViolationAt(0);
		}

		public void AddIsViolation(Altova.Types.SchemaBoolean newValue)
		{
			// Stores the boolean as its ToString text; this method does not check the maximum
			// count of 1 before appending.
			AppendDomChild(NodeType.Attribute, "", "IsViolation", newValue.ToString());
		} 

		public void InsertIsViolationAt(Altova.Types.SchemaBoolean newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		} 

		public void ReplaceIsViolationAt(Altova.Types.SchemaBoolean newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		}
		
		/// <summary>
		/// Index-based enumerator: nIndex starts at -1, and MoveNext increments it and compares it
		/// with the live IsViolationCount, so attributes added or removed during a loop change
		/// where it stops. Example: with one attribute, the first MoveNext gives 0 &lt; 1, true,
		/// and the second gives 1 &lt; 1, false.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class IsViolationEnumerator : System.Collections.IEnumerator
		{
			public Altova.Types.SchemaBoolean Current
			{
				get {
					return parent.GetIsViolationAt(nIndex);
				}
			}
			object System.Collections.IEnumerator.Current {
				get {
					return Current;
				}
			}

			public IsViolationEnumerator(TBlankMeasurement par)
			{
				parent = par;
				// -1 places the enumerator before the first item, as IEnumerator requires; Reset
				// restores this same state.
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			public bool MoveNext()
			{
				++nIndex;
				return (nIndex < (int)parent.IsViolationCount);
			}

			private int nIndex;
			private TBlankMeasurement parent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class IsViolationCollection : System.Collections.IEnumerable
		{
			public TBlankMeasurement Parent
			{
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

			private TBlankMeasurement parent;
		}

		/// <summary>
		/// Lets callers use foreach over MyIsViolations; its parent is set only through
		/// SetCollectionParents in the constructors.
		/// </summary>
		public IsViolationCollection	MyIsViolations = new IsViolationCollection();

		#region "Element collection setup"
		private void SetCollectionParents()
		{
			MyIsViolations.Parent = this;
		}
		#endregion
	}

	/// <summary>
	/// Element whose decimal text is one side of a limit, with an Operation attribute holding the
	/// comparison operator; ToDisplayString combines the two into text.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
	public class TBound : Altova.Xml.Node
	{
		[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
		public enum DisplayStyle
		{
			LOWER_BOUND = 0,
			/// <summary>
			/// LOWER_BOUND and UPPER_BOUND choose the order of value and operator in
			/// ToDisplayString.
			/// </summary>
			UPPER_BOUND = 1
		}

		public void Assign(Altova.Types.ISchemaType newValue)
		{
			SetValue(newValue);
		}

		public TBound(	)
		{
			SetCollectionParents();
		}

		public TBound(	System.Xml.XmlDocument doc	)
			: base(doc)
		{
			SetCollectionParents();
		}

		public TBound(	System.Xml.XmlNode node	)
			: base(node)
		{
			SetCollectionParents();
		}

		public TBound(	Altova.Xml.Node node	)
			:base(node)
		{
			SetCollectionParents();
		}

		

		// Methods associated with the actual element content (if any)
		public Altova.Types.SchemaDecimal GetValue()
		{
				return new Altova.Types.SchemaDecimal(Altova.Xml.Node.GetDomNodeValue(domNode));
		}

		public void SetValue(Altova.Types.ISchemaType newValue)
		{
			Altova.Xml.Node.SetDomNodeValue(domNode, newValue.ToString());
		}

		public Altova.Types.SchemaDecimal Value
		{
			get 			
			{					return new Altova.Types.SchemaDecimal(Altova.Xml.Node.GetDomNodeValue(domNode));
			}

			set 			
			{			Altova.Xml.Node.SetDomNodeValue(domNode, value.ToString());
			}

		}

		public override void AdjustPrefix()
		{
			for (int i = 0; i < DomChildCount(NodeType.Attribute, "", "Operation");++i)
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "Operation", i), false);
		}
		public string ToDisplayString( TBound.DisplayStyle style )
		{
			// Stays empty, and is returned empty, when the Operation attribute is missing or when
			// style matches neither case.
			string sMsg = "";

			if (HasOperation())
			{
				switch( style )
				{
					case TBound.DisplayStyle.LOWER_BOUND:
						// A lower bound puts the value first: value 10 with operation "<" gives
						// "10 <", with the value taken from SchemaDecimal.ToString.
						sMsg += GetValue().ToString();
						sMsg += " ";
						sMsg += this.GetOperation();
						break;

					case TBound.DisplayStyle.UPPER_BOUND:
						sMsg += this.GetOperation();
						sMsg += " ";
						// An upper bound puts the operator first, giving "< 10" for the same
						// inputs; here the value is appended through DoubleValue, so its text
						// follows double formatting rather than the decimal text used for the
						// lower bound.
						sMsg += GetValue().DoubleValue();
						break;

					default:
						break;
				}
			}

			return sMsg;
		}
		// Methods associated with the Operation attribute
		////////////////////////////

		public int GetOperationMinCount()
		{
			return 1;
		}

		public int OperationMinCount
		{
			get {
			return 1;
			}
		}


		public int GetOperationMaxCount()
		{
			return 1;
		}

		public int OperationMaxCount
		{
			get {
			return 1;
			}
		}


		public int GetOperationCount()
		{
			return DomChildCount(NodeType.Attribute, "", "Operation");
		}

		public int OperationCount
		{
			get {
			return DomChildCount(NodeType.Attribute, "", "Operation");
			}
		}

		public bool HasOperation()
		{
			return HasDomChild(NodeType.Attribute, "", "Operation");
		}

		public TBoundOperation GetOperationAt(int index)
		{
			// Reading goes through the TBoundOperation constructor, which runs Validate, so an
			// Operation attribute whose text is not one of the five listed operators throws here
			// instead of returning a value.
			return new TBoundOperation(Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "Operation", index)));
		}

		public System.Xml.XmlNode GetStartingOperationCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "Operation");
		}

		public System.Xml.XmlNode GetAdvancedOperationCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "Operation", curNode);
		}

		public TBoundOperation GetOperationValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			// Same null-cursor rule as the other cursor readers, and the same validation as
			// GetOperationAt, since a TBoundOperation is built from the node text.
			return new TBoundOperation(curNode.Value);
		}

		public TBoundOperation GetOperation()	// Represents attribute Operation
		{
			return GetOperationAt(0);
		}

		public TBoundOperation Operation
		{
			get {
				return GetOperationAt(0);
			}
		}
		public void RemoveOperationAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "Operation", index);
		} 

		public void RemoveOperation()
		{
			while (HasOperation())
				RemoveOperationAt(0);
		}

		public void AddOperation(TBoundOperation newValue)
		{
			// Values built with the parameterless TBoundOperation constructor skip Validate, and
			// nothing here rechecks the text before it is written.
			AppendDomChild(NodeType.Attribute, "", "Operation", newValue.ToString());
		} 

		public void InsertOperationAt(TBoundOperation newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "Operation", index, newValue.ToString());
		} 

		public void ReplaceOperationAt(TBoundOperation newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "Operation", index, newValue.ToString());
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperationEnumerator : System.Collections.IEnumerator
		{
			public TBoundOperation Current
			{
				get {
					return parent.GetOperationAt(nIndex);
				}
			}
			object System.Collections.IEnumerator.Current {
				get {
					return Current;
				}
			}

			public OperationEnumerator(TBound par)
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
				++nIndex;
				// Re-reads OperationCount on every step, as the IsViolation enumerators do.
				return (nIndex < (int)parent.OperationCount);
			}

			private int nIndex;
			private TBound parent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class OperationCollection : System.Collections.IEnumerable
		{
			public TBound Parent
			{
				set {
					parent = value;
				}
			}

			public OperationEnumerator GetEnumerator()
			{
				return new OperationEnumerator(parent);
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private TBound parent;
		}

		public OperationCollection	MyOperations = new OperationCollection();

		#region "Element collection setup"
		private void SetCollectionParents()
		{
			MyOperations.Parent = this;
		}
		#endregion
	}

	[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
	public partial class TBoundOperation : Altova.Types.SchemaString
	{
		/// <summary>
		/// Each value's number is the index of its text in sEnumValues, and EnumValueCount, 5,
		/// equals that array's length; for example GREATER_THAN_EQUAL_TO = 3 maps to "&gt;=".
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
		public enum EnumValues
		{
			LESS_THAN = 0,
			LESS_THAN_EQUAL_TO = 1,
			EQUAL_TO = 2,
			GREATER_THAN_EQUAL_TO = 3,
			GREATER_THAN = 4,
			EnumValueCount = 5
		}


		/// <summary>
		/// Public and mutable, so changing an entry changes what IsValidEnumerationValue accepts
		/// for every instance.
		/// </summary>
		public static string[] sEnumValues = new string[]
			{
				"<",
				"=<",
				"=",
				">=",
				">"
			};

		public static int GetEnumerationCount()
		{
			return sEnumValues.Length;
		}

		public static string GetEnumerationValue(int index)
		{
			// Indexes the array directly, so any index outside 0 to 4 throws
			// IndexOutOfRangeException.
			return sEnumValues[index];
		}

		public static bool IsValidEnumerationValue(string val)
		{
			// Uses string ==, an exact, case-sensitive ordinal match, so "<=" is rejected because
			// the table spells it "=<"; a null val matches nothing and gives false.
			foreach( string sVal in sEnumValues )
			{
				if (val == sVal)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Creates an instance without running Validate, unlike the two constructors below.
		/// </summary>
		public TBoundOperation()
		{
		}

		public TBoundOperation(string newValue)
			: base(newValue)
		{
			// Validate checks ToString() of the text the base constructor stored; an invalid value
			// throws a plain Exception, so the caller gets no instance.
			Validate();
		}

		public TBoundOperation(Altova.Types.SchemaString newValue)
			: base(newValue)
		{
			Validate();
		}

		public void Validate()
		{
			// Check restrictions for simple types
			if (!IsValidEnumerationValue(ToString()))
				throw new Exception("Invalid value");
		}

	}

	/// <summary>
	/// Same shape as TBlankMeasurement, but the element text is parsed as a SchemaDecimal.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
	public class TCoefficientOfVariation : Altova.Xml.Node
	{
		public void Assign(Altova.Types.ISchemaType newValue)
		{
			SetValue(newValue);
		}

		public TCoefficientOfVariation(	)
		{
			SetCollectionParents();
		}

		public TCoefficientOfVariation(	System.Xml.XmlDocument doc	)
			: base(doc)
		{
			SetCollectionParents();
		}

		public TCoefficientOfVariation(	System.Xml.XmlNode node	)
			: base(node)
		{
			SetCollectionParents();
		}

		public TCoefficientOfVariation(	Altova.Xml.Node node	)
			:base(node)
		{
			SetCollectionParents();
		}

		

		// Methods associated with the actual element content (if any)
		public Altova.Types.SchemaDecimal GetValue()
		{
				// Parses the node text as a decimal on each call; how text that is not a decimal
				// is handled is decided by SchemaDecimal.
				return new Altova.Types.SchemaDecimal(Altova.Xml.Node.GetDomNodeValue(domNode));
		}

		public void SetValue(Altova.Types.ISchemaType newValue)
		{
			Altova.Xml.Node.SetDomNodeValue(domNode, newValue.ToString());
		}

		public Altova.Types.SchemaDecimal Value
		{
			get 			
			{					return new Altova.Types.SchemaDecimal(Altova.Xml.Node.GetDomNodeValue(domNode));
			}

			set 			
			{			Altova.Xml.Node.SetDomNodeValue(domNode, value.ToString());
			}

		}

		public override void AdjustPrefix()
		{
			for (int i = 0; i < DomChildCount(NodeType.Attribute, "", "IsViolation");++i)
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "IsViolation", i), false);
		}
		// Methods associated with the IsViolation attribute
		////////////////////////////

		public int GetIsViolationMinCount()
		{
			return 1;
		}

		public int IsViolationMinCount
		{
			get {
			return 1;
			}
		}


		public int GetIsViolationMaxCount()
		{
			return 1;
		}

		public int IsViolationMaxCount
		{
			get {
			return 1;
			}
		}


		public int GetIsViolationCount()
		{
			return DomChildCount(NodeType.Attribute, "", "IsViolation");
		}

		public int IsViolationCount
		{
			get {
			return DomChildCount(NodeType.Attribute, "", "IsViolation");
			}
		}

		public bool HasIsViolation()
		{
			return HasDomChild(NodeType.Attribute, "", "IsViolation");
		}

		public Altova.Types.SchemaBoolean GetIsViolationAt(int index)
		{
			return new Altova.Types.SchemaBoolean(Altova.Xml.Node.GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "IsViolation", index)));
		}

		public System.Xml.XmlNode GetStartingIsViolationCursor()
		{
			return GetDomFirstChild(NodeType.Attribute, "", "IsViolation");
		}

		public System.Xml.XmlNode GetAdvancedIsViolationCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Attribute, "", "IsViolation", curNode);
		}

		public Altova.Types.SchemaBoolean GetIsViolationValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new Altova.Types.SchemaBoolean(curNode.Value);
		}

		public Altova.Types.SchemaBoolean GetIsViolation()	// Represents attribute IsViolation
		{
			return GetIsViolationAt(0);
		}

		public Altova.Types.SchemaBoolean IsViolation
		{
			get {
				return GetIsViolationAt(0);
			}
		}
		public void RemoveIsViolationAt(int index)
		{
			RemoveDomChildAt(NodeType.Attribute, "", "IsViolation", index);
		} 

		public void RemoveIsViolation()
		{
			while (HasIsViolation())
				RemoveIsViolationAt(0);
		}

		public void AddIsViolation(Altova.Types.SchemaBoolean newValue)
		{
			AppendDomChild(NodeType.Attribute, "", "IsViolation", newValue.ToString());
		} 

		public void InsertIsViolationAt(Altova.Types.SchemaBoolean newValue, int index)
		{
			InsertDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		} 

		public void ReplaceIsViolationAt(Altova.Types.SchemaBoolean newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Attribute, "", "IsViolation", index, newValue.ToString());
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		public class IsViolationEnumerator : System.Collections.IEnumerator
		{
			public Altova.Types.SchemaBoolean Current
			{
				get {
					return parent.GetIsViolationAt(nIndex);
				}
			}
			object System.Collections.IEnumerator.Current {
				get {
					return Current;
				}
			}

			public IsViolationEnumerator(TCoefficientOfVariation par)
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
				++nIndex;
				return (nIndex < (int)parent.IsViolationCount);
			}

			private int nIndex;
			private TCoefficientOfVariation parent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class IsViolationCollection : System.Collections.IEnumerable
		{
			public TCoefficientOfVariation Parent
			{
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

			private TCoefficientOfVariation parent;
		}

		public IsViolationCollection	MyIsViolations = new IsViolationCollection();

		#region "Element collection setup"
		private void SetCollectionParents()
		{
			MyIsViolations.Parent = this;
		}
		#endregion
	}

	/// <summary>
	/// Container element with no text content of its own, only a list of Field child elements, each
	/// wrapped as a TDataSchemaField.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]	// Designed for use within Altova only
	public class TDataSchema : Altova.Xml.Node
	{

		public TDataSchema(	)
		{
			SetCollectionParents();
		}

		public TDataSchema(	System.Xml.XmlDocument doc	)
			: base(doc)
		{
			SetCollectionParents();
		}

		public TDataSchema(	System.Xml.XmlNode node	)
			: base(node)
		{
			SetCollectionParents();
		}

		public TDataSchema(	Altova.Xml.Node node	)
			:base(node)
		{
			SetCollectionParents();
		}

		

		public override void AdjustPrefix()
		{
			// Each pass re-counts the Field elements, adjusts the element itself with the flag
			// true, then wraps it in a TDataSchemaField and calls its AdjustPrefix so that nested
			// nodes are handled too.
			for (int i = 0; i < DomChildCount(NodeType.Element, "", "Field");++i)
			{
				System.Xml.XmlNode domChildNode = GetDomChildAt(NodeType.Element, "", "Field", i);
				InternalAdjustPrefix(domChildNode, true);
				TDataSchemaField field = new TDataSchemaField(domChildNode);
				field.AdjustPrefix();
			}
		}
		// Methods associated with the Field element
		////////////////////////////

		public int GetDataSchemaFieldMinCount()
		{
			return 0;
		}

		public int DataSchemaFieldMinCount
		{
			get {
			return 0;
			}
		}


		public int GetDataSchemaFieldMaxCount()
		{
			// The maximum is Int32.MaxValue and the minimum is 0, so an empty Field list is within
			// range.
			return Int32.MaxValue;
		}

		public int DataSchemaFieldMaxCount
		{
			get {
			return Int32.MaxValue;
			}
		}


		public int GetDataSchemaFieldCount()
		{
			return DomChildCount(NodeType.Element, "", "Field");
		}

		public int DataSchemaFieldCount
		{
			get {
			return DomChildCount(NodeType.Element, "", "Field");
			}
		}

		public bool HasDataSchemaField()
		{
			return HasDomChild(NodeType.Element, "", "Field");
		}

		public TDataSchemaField GetDataSchemaFieldAt(int index)
		{
			// Each call wraps the DOM node in a new TDataSchemaField, so two calls for the same
			// index return separate wrapper objects over the same node.
			return new TDataSchemaField(GetDomChildAt(NodeType.Element, "", "Field", index));
		}

		public System.Xml.XmlNode GetStartingDataSchemaFieldCursor()
		{
			return GetDomFirstChild(NodeType.Element, "", "Field");
		}

		public System.Xml.XmlNode GetAdvancedDataSchemaFieldCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(NodeType.Element, "", "Field", curNode);
		}

		public TDataSchemaField GetDataSchemaFieldValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			return new TDataSchemaField(curNode);
		}

		public TDataSchemaField GetDataSchemaField()	// Represents child element Field[1]
		{
			// Returns only the first Field; check HasDataSchemaField first when the list may be
			// empty.
			return GetDataSchemaFieldAt(0);
		}

		public TDataSchemaField DataSchemaField
		{
			get {
				return GetDataSchemaFieldAt(0);
			}
		}
		public void RemoveDataSchemaFieldAt(int index)
		{
			RemoveDomChildAt(NodeType.Element, "", "Field", index);
		} 

		public void RemoveDataSchemaField()
		{
			while (HasDataSchemaField())
				RemoveDataSchemaFieldAt(0);
		}

		public void AddDataSchemaField(TDataSchemaField newValue)
		{
			// Elements are added by passing the wrapper object itself to AppendDomElement, whereas
			// the attributes above are added as text.
			AppendDomElement("", "Field", newValue);
		} 

		public void InsertDataSchemaFieldAt(TDataSchemaField newValue, int index)
		{
			InsertDomElementAt("", "Field", index, newValue);
		} 

		public void ReplaceDataSchemaFieldAt(TDataSchemaField newValue, int index)
		{
			ReplaceDomElementAt("", "Field", index, newValue);
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		public class DataSchemaFieldEnumerator : System.Collections.IEnumerator
		{
			public TDataSchemaField Current
			{
				get {
					return parent.GetDataSchemaFieldAt(nIndex);
				}
			}
			object System.Collections.IEnumerator.Current {
				get {
					return Current;
				}
			}

			public DataSchemaFieldEnumerator(TDataSchema par)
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
				++nIndex;
				return (nIndex < (int)parent.DataSchemaFieldCount);
			}

			private int nIndex;
			private TDataSchema parent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class DataSchemaFieldCollection : System.Collections.IEnumerable
		{
			public TDataSchema Parent
			{
				set {
					parent = value;
				}
			}

			public DataSchemaFieldEnumerator GetEnumerator()
			{
				return new DataSchemaFieldEnumerator(parent);
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private TDataSchema parent;
		}

		/// <summary>
		/// Supports foreach over the Field elements; each step builds a new TDataSchemaField
		/// through GetDataSchemaFieldAt.
		/// </summary>
		public DataSchemaFieldCollection	MyDataSchemaFields = new DataSchemaFieldCollection();

		#region "Element collection setup"
		private void SetCollectionParents()
		{
			MyDataSchemaFields.Parent = this;
		}
		#endregion
	}
	#endregion
}
