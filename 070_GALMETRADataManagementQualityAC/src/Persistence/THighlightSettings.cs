/*
 * Wraps one XML element node and reads and writes eight optional attributes on it: CategoryID,
 * BackgroundColor, FontName, FontSize, FontColor, FontStyle, OutlineColor and OutlineStyle. Every
 * accessor finds its attribute with the inherited DOM helpers, passing NodeType.Attribute, an
 * empty namespace string and the attribute name. Reading passes the attribute text to the
 * constructor of a typed wrapper (SchemaString, SchemaDecimal, SchemaInt or TOutlineStyle), and
 * writing stores that wrapper's ToString text. Each attribute can be reached three ways: by index,
 * by an XmlNode cursor, or through a nested collection whose enumerator walks indices from 0 up to
 * the live count. The eight collection fields hold a back reference to this object, and every
 * constructor sets it through SetCollectionParents.
 */
namespace GALMETRA.DataManagement.QualityAC.Persistence {
	using System;
	using System.Collections;
	using System.Drawing.Design;
	using System.Runtime.InteropServices;
	using Altova.Types;
	using Altova.Xml;

	/// <summary>
	/// A C# class which represents the &lt;HighlightSettings&gt; element.
	/// </summary>
	[ComVisible(false)]
	public class THighlightSettings : Node {
		#region Construction
		/// <summary>
		/// Each of the four constructors passes its argument to the matching Node constructor and
		/// then calls SetCollectionParents. The collection fields are created by field
		/// initializers, which run before any constructor body, so they already exist when their
		/// Parent is assigned.
		/// </summary>
		public	THighlightSettings() : base() {
			SetCollectionParents();
		}
		public	THighlightSettings(System.Xml.XmlDocument doc) : base(doc) {
			SetCollectionParents();
		}
		public	THighlightSettings(System.Xml.XmlNode node) : base(node) {
			SetCollectionParents();
		}
		public	THighlightSettings(Altova.Xml.Node node) : base(node) {
			SetCollectionParents();
		}
	
		/// <summary>
		/// Walks the attributes in the order CategoryID, BackgroundColor, FontName, FontSize,
		/// FontColor, FontStyle, OutlineColor, OutlineStyle. For each name it passes every node
		/// found, by index from 0 to its count minus one, to InternalAdjustPrefix with false. An
		/// attribute added to this class needs its own loop here as well as its own accessor
		/// region, or this pass skips it.
		/// </summary>
		public override void AdjustPrefix() {
			// nCount is reused for every attribute name but is reassigned before each loop, so a
			// count taken for one name never bounds the loop of another.
			int nCount; nCount = DomChildCount(NodeType.Attribute, "", "CategoryID");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "CategoryID", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "BackgroundColor");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "BackgroundColor", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "FontName");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "FontName", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "FontSize");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "FontSize", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "FontColor");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "FontColor", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "FontStyle");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "FontStyle", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "OutlineColor");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "OutlineColor", i), false);
			}
			nCount = DomChildCount(NodeType.Attribute, "", "OutlineStyle");
			for (int i = 0; i < nCount; i++) {
				InternalAdjustPrefix(GetDomChildAt(NodeType.Attribute, "", "OutlineStyle", i), false);
			}
		}
		#endregion // Construction
	


		#region CategoryID accessor methods
		
		/// <summary>
		/// The minimum and maximum counts are fixed numbers, not read from the document: 0 means
		/// the attribute may be absent, and 1 means at most one occurrence is expected. The method
		/// form and the property form return the same constants.
		/// </summary>
		public int GetCategoryIDMinCount() {
			return 0;
		}
		public int CategoryIDMinCount {
			get {
				return 0;
			}
		}
		
		public int GetCategoryIDMaxCount() {
			return 1;
		}
		public int CategoryIDMaxCount {
			get {
				return 1;
			}
		}

		/// <summary>
		/// Unlike the minimum and maximum, the count is requested from the DOM on each call, so it
		/// reflects adds and removals made since the last call; the property below makes the same
		/// call.
		/// </summary>
		public int GetCategoryIDCount() {
			return DomChildCount(NodeType.Attribute, "", "CategoryID");
		}
		public int CategoryIDCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "CategoryID");
			}
		}

		/// <summary>
		/// RemoveCategoryID uses this presence test as its loop condition.
		/// </summary>
		public bool HasCategoryID() {
			return HasDomChild(NodeType.Attribute, "", "CategoryID");
		}
		
		/// <summary>
		/// Reads the attribute text at the given position and wraps it in a new SchemaString. The
		/// index goes to GetDomChildAt with no check here, and both the enumerator and
		/// GetCategoryID reach the data through this method.
		/// </summary>
		public SchemaString GetCategoryIDAt(int index) {
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "CategoryID", index)));
		}
		
		/// <summary>
		/// To walk with a cursor, start here, read with GetCategoryIDValueAtCursor, then pass the
		/// current node to GetAdvancedCategoryIDCursor to get the next one. Stop when the cursor is
		/// null, because reading a null cursor throws.
		/// </summary>
		public System.Xml.XmlNode GetStartingCategoryIDCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "CategoryID");
		}

		public System.Xml.XmlNode GetAdvancedCategoryIDCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "CategoryID", curNode);
		}
		
		public SchemaString GetCategoryIDValueAtCursor(System.Xml.XmlNode curNode) {
			// A null cursor, as at the end of a walk, is refused with XmlException("Out of
			// range"); any other node has its Value read directly.
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaString(curNode.Value);
		}

		/// <summary>
		/// GetCategoryID and the CategoryID property both read index 0 and do no presence check of
		/// their own, so call HasCategoryID first when the attribute may be missing.
		/// </summary>
		public SchemaString GetCategoryID() {
			return GetCategoryIDAt(0);
		}

		public SchemaString CategoryID {
			get {
				return GetCategoryIDAt(0);
			}
		}

		/// <summary>
		/// Removes by position. After index 0 is removed, any remaining occurrences each move down
		/// one place.
		/// </summary>
		public void RemoveCategoryIDAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "CategoryID", index);
		}

		/// <summary>
		/// Clears CategoryID by removing index 0 until HasCategoryID is false. With one attribute
		/// present the loop runs once; with none it does not run at all.
		/// </summary>
		public void RemoveCategoryID() {
			while (HasCategoryID())
				RemoveCategoryIDAt(0);
		}

		/// <summary>
		/// Appends the value's ToString text as another CategoryID. The count is not compared with
		/// CategoryIDMaxCount here, so when a value already exists, use ReplaceCategoryIDAt(value,
		/// 0) to keep a single occurrence.
		/// </summary>
		public void AddCategoryID(SchemaString newValue) {
			AppendDomChild(NodeType.Attribute, "", "CategoryID", newValue.ToString());
		}
		
		/// <summary>
		/// Insert places the new text at the given position, and Replace overwrites the occurrence
		/// there. Both take the value first and the index second, the reverse of the order used by
		/// the get and remove methods.
		/// </summary>
		public void InsertCategoryIDAt(SchemaString newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "CategoryID", index, newValue.ToString());
		}
		public void ReplaceCategoryIDAt(SchemaString newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "CategoryID", index, newValue.ToString());
		}

		/// <summary>
		/// Lets foreach run over the CategoryID values. It holds only the back reference that
		/// SetCollectionParents fills, and it builds a fresh enumerator on each GetEnumerator call,
		/// so separate loops do not share a position.
		/// </summary>
		[ComVisible(false)]
		public class CategoryIDCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			/// <summary>
			/// The typed GetEnumerator lets foreach yield SchemaString values directly; the
			/// explicit interface version below returns the same kind of enumerator typed as
			/// IEnumerator.
			/// </summary>
			public	CategoryIDEnumerator GetEnumerator() {
				return new CategoryIDEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class CategoryIDEnumerator : IEnumerator {
			/// <summary>
			/// nIndex is the position in the parent's CategoryID list. The value -1 means before
			/// the first item, which is why both the constructor and Reset set it.
			/// </summary>
			int nIndex;
			THighlightSettings parent;
			public CategoryIDEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Advances first, then compares with the live CategoryIDCount. With one CategoryID,
			/// the first call moves nIndex from -1 to 0 and returns true; the second moves it to 1
			/// and returns false. Because the count is read again on every step, adding or removing
			/// CategoryID attributes during a foreach changes where the loop stops.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.CategoryIDCount);
			}
			/// <summary>
			/// Calls parent.GetCategoryIDAt on every access, so Current is a new SchemaString built
			/// from the attribute text at that moment; MoveNext caches no value.
			/// </summary>
			public SchemaString Current {
				get {
					return(parent.GetCategoryIDAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // CategoryID accessor methods
	
		#region BackgroundColor accessor methods
		
		/// <summary>
		/// BackgroundColor has the same fixed bounds as every attribute in this class: optional,
		/// and expected at most once.
		/// </summary>
		public int GetBackgroundColorMinCount() {
			return 0;
		}
		public int BackgroundColorMinCount {
			get {
				return 0;
			}
		}
		
		public int GetBackgroundColorMaxCount() {
			return 1;
		}
		public int BackgroundColorMaxCount {
			get {
				return 1;
			}
		}

		public int GetBackgroundColorCount() {
			return DomChildCount(NodeType.Attribute, "", "BackgroundColor");
		}
		public int BackgroundColorCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "BackgroundColor");
			}
		}

		public bool HasBackgroundColor() {
			return HasDomChild(NodeType.Attribute, "", "BackgroundColor");
		}
		
		/// <summary>
		/// Background color text is handed to the SchemaDecimal constructor instead of being kept
		/// as a string, so whatever that type does with non-numeric text happens here on read.
		/// </summary>
		public SchemaDecimal GetBackgroundColorAt(int index) {
			return new SchemaDecimal(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "BackgroundColor", index)));
		}
		
		public System.Xml.XmlNode GetStartingBackgroundColorCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "BackgroundColor");
		}

		public System.Xml.XmlNode GetAdvancedBackgroundColorCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "BackgroundColor", curNode);
		}
		
		/// <summary>
		/// Applies the same null-cursor refusal as the other cursor readers, but builds a
		/// SchemaDecimal from the node text.
		/// </summary>
		public SchemaDecimal GetBackgroundColorValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaDecimal(curNode.Value);
		}

		/// <summary>
		/// Reads index 0 with no presence check; test HasBackgroundColor first when the attribute
		/// is optional in the source document.
		/// </summary>
		public SchemaDecimal GetBackgroundColor() {
			return GetBackgroundColorAt(0);
		}

		public SchemaDecimal BackgroundColor {
			get {
				return GetBackgroundColorAt(0);
			}
		}

		public void RemoveBackgroundColorAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "BackgroundColor", index);
		}

		/// <summary>
		/// Repeatedly removes index 0, so when it returns, HasBackgroundColor is false.
		/// </summary>
		public void RemoveBackgroundColor() {
			while (HasBackgroundColor())
				RemoveBackgroundColorAt(0);
		}

		/// <summary>
		/// Stores the decimal as its ToString text, so the attribute holds whatever textual form
		/// SchemaDecimal produces, not the text originally read.
		/// </summary>
		public void AddBackgroundColor(SchemaDecimal newValue) {
			AppendDomChild(NodeType.Attribute, "", "BackgroundColor", newValue.ToString());
		}
		
		public void InsertBackgroundColorAt(SchemaDecimal newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "BackgroundColor", index, newValue.ToString());
		}
		public void ReplaceBackgroundColorAt(SchemaDecimal newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "BackgroundColor", index, newValue.ToString());
		}

		[ComVisible(false)]
		public class BackgroundColorCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	BackgroundColorEnumerator GetEnumerator() {
				return new BackgroundColorEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class BackgroundColorEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public BackgroundColorEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// With a single BackgroundColor present, index 0 is the only one that returns true,
			/// because the bound is BackgroundColorCount read again on each step.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.BackgroundColorCount);
			}
			public SchemaDecimal Current {
				get {
					return(parent.GetBackgroundColorAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // BackgroundColor accessor methods
	
		#region FontName accessor methods
		
		/// <summary>
		/// FontName is bounded by the same fixed 0 and 1 as the other attributes.
		/// </summary>
		[ComVisible(false)]
		public int GetFontNameMinCount() {
			return 0;
		}
		public int FontNameMinCount {
			get {
				return 0;
			}
		}
		
		public int GetFontNameMaxCount() {
			return 1;
		}
		public int FontNameMaxCount {
			get {
				return 1;
			}
		}

		public int GetFontNameCount() {
			return DomChildCount(NodeType.Attribute, "", "FontName");
		}
		public int FontNameCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "FontName");
			}
		}

		public bool HasFontName() {
			return HasDomChild(NodeType.Attribute, "", "FontName");
		}
		
		/// <summary>
		/// FontName text is wrapped unchanged in a SchemaString, with no conversion of its content.
		/// </summary>
		public SchemaString GetFontNameAt(int index) {
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "FontName", index)));
		}
		
		public System.Xml.XmlNode GetStartingFontNameCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "FontName");
		}

		public System.Xml.XmlNode GetAdvancedFontNameCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "FontName", curNode);
		}
		
		/// <summary>
		/// Returns the node's text as a SchemaString after refusing a null cursor.
		/// </summary>
		public SchemaString GetFontNameValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaString(curNode.Value);
		}

		/// <summary>
		/// Like the other single-value getters, this reads index 0 directly; HasFontName tells
		/// whether that index exists.
		/// </summary>
		public SchemaString GetFontName() {
			return GetFontNameAt(0);
		}

		public SchemaString FontName {
			get {
				return GetFontNameAt(0);
			}
		}

		public void RemoveFontNameAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "FontName", index);
		}

		/// <summary>
		/// Loops on HasFontName and removes the first occurrence each time, until none is left.
		/// </summary>
		public void RemoveFontName() {
			while (HasFontName())
				RemoveFontNameAt(0);
		}

		/// <summary>
		/// Adds one more FontName occurrence from the value's ToString text.
		/// </summary>
		public void AddFontName(SchemaString newValue) {
			AppendDomChild(NodeType.Attribute, "", "FontName", newValue.ToString());
		}
		
		public void InsertFontNameAt(SchemaString newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "FontName", index, newValue.ToString());
		}
		public void ReplaceFontNameAt(SchemaString newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "FontName", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates FontName values; the parent reference it relies on comes from
		/// SetCollectionParents.
		/// </summary>
		[ComVisible(false)]
		public class FontNameCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	FontNameEnumerator GetEnumerator() {
				return new FontNameEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class FontNameEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public FontNameEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Stops once nIndex reaches FontNameCount, so a missing FontName gives a loop that
			/// yields nothing.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.FontNameCount);
			}
			public SchemaString Current {
				get {
					return(parent.GetFontNameAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // FontName accessor methods
	
		#region FontSize accessor methods
		
		public int GetFontSizeMinCount() {
			return 0;
		}
		public int FontSizeMinCount {
			get {
				return 0;
			}
		}
		
		public int GetFontSizeMaxCount() {
			return 1;
		}
		public int FontSizeMaxCount {
			get {
				return 1;
			}
		}

		public int GetFontSizeCount() {
			return DomChildCount(NodeType.Attribute, "", "FontSize");
		}
		public int FontSizeCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "FontSize");
			}
		}

		public bool HasFontSize() {
			return HasDomChild(NodeType.Attribute, "", "FontSize");
		}
		
		/// <summary>
		/// The FontSize text goes straight to the SchemaInt constructor, so numeric parsing of the
		/// size is left to that type.
		/// </summary>
		public SchemaInt GetFontSizeAt(int index) {
			return new SchemaInt(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "FontSize", index)));
		}
		
		public System.Xml.XmlNode GetStartingFontSizeCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "FontSize");
		}

		public System.Xml.XmlNode GetAdvancedFontSizeCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "FontSize", curNode);
		}
		
		/// <summary>
		/// Reads a SchemaInt from the node's text after the same null check as the other cursor
		/// readers.
		/// </summary>
		public SchemaInt GetFontSizeValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaInt(curNode.Value);
		}

		public SchemaInt GetFontSize() {
			return GetFontSizeAt(0);
		}

		public SchemaInt FontSize {
			get {
				return GetFontSizeAt(0);
			}
		}

		public void RemoveFontSizeAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "FontSize", index);
		}

		/// <summary>
		/// Empties FontSize by removing index 0 until HasFontSize returns false.
		/// </summary>
		public void RemoveFontSize() {
			while (HasFontSize())
				RemoveFontSizeAt(0);
		}

		/// <summary>
		/// The SchemaInt's ToString output becomes the stored FontSize text.
		/// </summary>
		public void AddFontSize(SchemaInt newValue) {
			AppendDomChild(NodeType.Attribute, "", "FontSize", newValue.ToString());
		}
		
		public void InsertFontSizeAt(SchemaInt newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "FontSize", index, newValue.ToString());
		}
		public void ReplaceFontSizeAt(SchemaInt newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "FontSize", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates FontSize values as SchemaInt instances.
		/// </summary>
		[ComVisible(false)]
		public class FontSizeCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	FontSizeEnumerator GetEnumerator() {
				return new FontSizeEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class FontSizeEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public FontSizeEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Moves nIndex forward, then checks it against the current FontSizeCount; the first
			/// call lands on index 0.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.FontSizeCount);
			}
			public SchemaInt Current {
				get {
					return(parent.GetFontSizeAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // FontSize accessor methods
	
		#region FontColor accessor methods
		
		public int GetFontColorMinCount() {
			return 0;
		}
		public int FontColorMinCount {
			get {
				return 0;
			}
		}
		
		public int GetFontColorMaxCount() {
			return 1;
		}
		public int FontColorMaxCount {
			get {
				return 1;
			}
		}

		public int GetFontColorCount() {
			return DomChildCount(NodeType.Attribute, "", "FontColor");
		}
		public int FontColorCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "FontColor");
			}
		}

		public bool HasFontColor() {
			return HasDomChild(NodeType.Attribute, "", "FontColor");
		}
		
		/// <summary>
		/// Like BackgroundColor and OutlineColor, FontColor is read as a SchemaDecimal, not as a
		/// string.
		/// </summary>
		public SchemaDecimal GetFontColorAt(int index) {
			return new SchemaDecimal(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "FontColor", index)));
		}
		
		public System.Xml.XmlNode GetStartingFontColorCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "FontColor");
		}

		public System.Xml.XmlNode GetAdvancedFontColorCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "FontColor", curNode);
		}
		
		/// <summary>
		/// Builds a SchemaDecimal from the cursor node's text after checking that the cursor is not
		/// null.
		/// </summary>
		public SchemaDecimal GetFontColorValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaDecimal(curNode.Value);
		}

		public SchemaDecimal GetFontColor() {
			return GetFontColorAt(0);
		}

		public SchemaDecimal FontColor {
			get {
				return GetFontColorAt(0);
			}
		}

		public void RemoveFontColorAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "FontColor", index);
		}

		/// <summary>
		/// Removes the first FontColor until HasFontColor is false; with nothing present it removes
		/// nothing.
		/// </summary>
		public void RemoveFontColor() {
			while (HasFontColor())
				RemoveFontColorAt(0);
		}

		/// <summary>
		/// Writes the SchemaDecimal as text, so the stored color is in SchemaDecimal's string form.
		/// </summary>
		public void AddFontColor(SchemaDecimal newValue) {
			AppendDomChild(NodeType.Attribute, "", "FontColor", newValue.ToString());
		}
		
		public void InsertFontColorAt(SchemaDecimal newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "FontColor", index, newValue.ToString());
		}
		public void ReplaceFontColorAt(SchemaDecimal newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "FontColor", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates FontColor values as SchemaDecimal instances.
		/// </summary>
		[ComVisible(false)]
		public class FontColorCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	FontColorEnumerator GetEnumerator() {
				return new FontColorEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class FontColorEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public FontColorEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Each step reads FontColorCount again before deciding whether Current is valid.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.FontColorCount);
			}
			public SchemaDecimal Current {
				get {
					return(parent.GetFontColorAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // FontColor accessor methods
	
		#region FontStyle accessor methods
		
		public int GetFontStyleMinCount() {
			return 0;
		}
		public int FontStyleMinCount {
			get {
				return 0;
			}
		}
		
		public int GetFontStyleMaxCount() {
			return 1;
		}
		public int FontStyleMaxCount {
			get {
				return 1;
			}
		}

		public int GetFontStyleCount() {
			return DomChildCount(NodeType.Attribute, "", "FontStyle");
		}
		public int FontStyleCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "FontStyle");
			}
		}

		public bool HasFontStyle() {
			return HasDomChild(NodeType.Attribute, "", "FontStyle");
		}
		
		/// <summary>
		/// FontStyle is kept as plain text in a SchemaString, unlike OutlineStyle, which is read
		/// into TOutlineStyle.
		/// </summary>
		public SchemaString GetFontStyleAt(int index) {
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "FontStyle", index)));
		}
		
		public System.Xml.XmlNode GetStartingFontStyleCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "FontStyle");
		}

		public System.Xml.XmlNode GetAdvancedFontStyleCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "FontStyle", curNode);
		}
		
		/// <summary>
		/// Refuses a null cursor, then returns the node text as a SchemaString.
		/// </summary>
		public SchemaString GetFontStyleValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaString(curNode.Value);
		}

		public SchemaString GetFontStyle() {
			return GetFontStyleAt(0);
		}

		public SchemaString FontStyle {
			get {
				return GetFontStyleAt(0);
			}
		}

		public void RemoveFontStyleAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "FontStyle", index);
		}

		/// <summary>
		/// Removes FontStyle occurrences from the front until none is found.
		/// </summary>
		public void RemoveFontStyle() {
			while (HasFontStyle())
				RemoveFontStyleAt(0);
		}

		/// <summary>
		/// Appends the value's ToString text as a further FontStyle occurrence.
		/// </summary>
		public void AddFontStyle(SchemaString newValue) {
			AppendDomChild(NodeType.Attribute, "", "FontStyle", newValue.ToString());
		}
		
		public void InsertFontStyleAt(SchemaString newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "FontStyle", index, newValue.ToString());
		}
		public void ReplaceFontStyleAt(SchemaString newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "FontStyle", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates FontStyle values as SchemaString instances.
		/// </summary>
		[ComVisible(false)]
		public class FontStyleCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	FontStyleEnumerator GetEnumerator() {
				return new FontStyleEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class FontStyleEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public FontStyleEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Increments first, so the enumerator never reads index -1, then compares with the
			/// live FontStyleCount.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.FontStyleCount);
			}
			public SchemaString Current {
				get {
					return(parent.GetFontStyleAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // FontStyle accessor methods
	
		#region OutlineColor accessor methods
		
		public int GetOutlineColorMinCount() {
			return 0;
		}
		public int OutlineColorMinCount {
			get {
				return 0;
			}
		}
		
		public int GetOutlineColorMaxCount() {
			return 1;
		}
		public int OutlineColorMaxCount {
			get {
				return 1;
			}
		}

		public int GetOutlineColorCount() {
			return DomChildCount(NodeType.Attribute, "", "OutlineColor");
		}
		public int OutlineColorCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "OutlineColor");
			}
		}

		public bool HasOutlineColor() {
			return HasDomChild(NodeType.Attribute, "", "OutlineColor");
		}
		
		/// <summary>
		/// OutlineColor text is passed to SchemaDecimal, the same conversion used for the other two
		/// color attributes.
		/// </summary>
		public SchemaDecimal GetOutlineColorAt(int index) {
			return new SchemaDecimal(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "OutlineColor", index)));
		}
		
		public System.Xml.XmlNode GetStartingOutlineColorCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "OutlineColor");
		}

		public System.Xml.XmlNode GetAdvancedOutlineColorCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "OutlineColor", curNode);
		}
		
		/// <summary>
		/// Turns the cursor node's text into a SchemaDecimal; a null cursor throws XmlException.
		/// </summary>
		public SchemaDecimal GetOutlineColorValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new SchemaDecimal(curNode.Value);
		}

		public SchemaDecimal GetOutlineColor() {
			return GetOutlineColorAt(0);
		}

		public SchemaDecimal OutlineColor {
			get {
				return GetOutlineColorAt(0);
			}
		}

		public void RemoveOutlineColorAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "OutlineColor", index);
		}

		/// <summary>
		/// Deletes index 0 repeatedly, so any number of OutlineColor occurrences are all gone when
		/// it returns.
		/// </summary>
		public void RemoveOutlineColor() {
			while (HasOutlineColor())
				RemoveOutlineColorAt(0);
		}

		/// <summary>
		/// Stores the SchemaDecimal's ToString text as a new OutlineColor occurrence.
		/// </summary>
		public void AddOutlineColor(SchemaDecimal newValue) {
			AppendDomChild(NodeType.Attribute, "", "OutlineColor", newValue.ToString());
		}
		
		public void InsertOutlineColorAt(SchemaDecimal newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "OutlineColor", index, newValue.ToString());
		}
		public void ReplaceOutlineColorAt(SchemaDecimal newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "OutlineColor", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates OutlineColor values as SchemaDecimal instances.
		/// </summary>
		[ComVisible(false)]
		public class OutlineColorCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	OutlineColorEnumerator GetEnumerator() {
				return new OutlineColorEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class OutlineColorEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public OutlineColorEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Bounded by OutlineColorCount, which is read again each time the enumerator moves.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.OutlineColorCount);
			}
			public SchemaDecimal Current {
				get {
					return(parent.GetOutlineColorAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // OutlineColor accessor methods
	
		#region OutlineStyle accessor methods
		
		public int GetOutlineStyleMinCount() {
			return 0;
		}
		public int OutlineStyleMinCount {
			get {
				return 0;
			}
		}
		
		public int GetOutlineStyleMaxCount() {
			return 1;
		}
		public int OutlineStyleMaxCount {
			get {
				return 1;
			}
		}

		public int GetOutlineStyleCount() {
			return DomChildCount(NodeType.Attribute, "", "OutlineStyle");
		}
		public int OutlineStyleCount {
			get {
				return DomChildCount(NodeType.Attribute, "", "OutlineStyle");
			}
		}

		public bool HasOutlineStyle() {
			return HasDomChild(NodeType.Attribute, "", "OutlineStyle");
		}
		
		/// <summary>
		/// OutlineStyle is the only attribute here that is read into TOutlineStyle. The raw
		/// attribute text goes to that type's constructor, and the writers below store its ToString
		/// text, so the value round-trips through TOutlineStyle.
		/// </summary>
		public TOutlineStyle GetOutlineStyleAt(int index) {
			return new TOutlineStyle(GetDomNodeValue(GetDomChildAt(NodeType.Attribute, "", "OutlineStyle", index)));
		}
		
		public System.Xml.XmlNode GetStartingOutlineStyleCursor() {
			return GetDomFirstChild(NodeType.Attribute, "", "OutlineStyle");
		}

		public System.Xml.XmlNode GetAdvancedOutlineStyleCursor(System.Xml.XmlNode curNode) {
			return GetDomNextChild(NodeType.Attribute, "", "OutlineStyle", curNode);
		}
		
		/// <summary>
		/// Refuses a null cursor and builds a TOutlineStyle from the node text.
		/// </summary>
		public TOutlineStyle GetOutlineStyleValueAtCursor(System.Xml.XmlNode curNode) {
			if ( curNode == null ) throw new XmlException ("Out of range");
			return new TOutlineStyle(curNode.Value);
		}

		/// <summary>
		/// Reads the OutlineStyle at index 0 with no presence check; test HasOutlineStyle first.
		/// </summary>
		public TOutlineStyle GetOutlineStyle() {
			return GetOutlineStyleAt(0);
		}

		public TOutlineStyle OutlineStyle {
			get {
				return GetOutlineStyleAt(0);
			}
		}

		public void RemoveOutlineStyleAt(int index) {
			RemoveDomChildAt(NodeType.Attribute, "", "OutlineStyle", index);
		}

		/// <summary>
		/// Removes index 0 until HasOutlineStyle is false.
		/// </summary>
		public void RemoveOutlineStyle() {
			while (HasOutlineStyle())
				RemoveOutlineStyleAt(0);
		}

		/// <summary>
		/// The TOutlineStyle's ToString text is what gets stored in the attribute.
		/// </summary>
		public void AddOutlineStyle(TOutlineStyle newValue) {
			AppendDomChild(NodeType.Attribute, "", "OutlineStyle", newValue.ToString());
		}
		
		public void InsertOutlineStyleAt(TOutlineStyle newValue, int index) {
			InsertDomChildAt(NodeType.Attribute, "", "OutlineStyle", index, newValue.ToString());
		}
		public void ReplaceOutlineStyleAt(TOutlineStyle newValue, int index) {
			ReplaceDomChildAt(NodeType.Attribute, "", "OutlineStyle", index, newValue.ToString());
		}

		/// <summary>
		/// Enumerates OutlineStyle values as TOutlineStyle instances.
		/// </summary>
		[ComVisible(false)]
		public class OutlineStyleCollection : IEnumerable {
			private THighlightSettings parent;
			public THighlightSettings Parent { set { parent = value; } }
			public	OutlineStyleEnumerator GetEnumerator() {
				return new OutlineStyleEnumerator(parent);
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
		}
			
		[ComVisible(false)]
		public class OutlineStyleEnumerator : IEnumerator {
			int nIndex;
			THighlightSettings parent;
			public OutlineStyleEnumerator(THighlightSettings par) {
				parent = par;
				nIndex = -1;
			}
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// Advances, then compares with OutlineStyleCount, so a missing OutlineStyle ends the
			/// loop on the first call.
			/// </summary>
			public bool MoveNext() {
				nIndex++;
				return(nIndex < parent.OutlineStyleCount);
			}
			/// <summary>
			/// Builds a fresh TOutlineStyle from the current attribute text on each access.
			/// </summary>
			public TOutlineStyle Current {
				get {
					return(parent.GetOutlineStyleAt(nIndex));
				}
			}
			object IEnumerator.Current {
				get { return(Current); }
			}
		}
		#endregion // OutlineStyle accessor methods
	
		#region Collection Properties
		/// <summary>
		/// There is one collection per attribute, created here by field initializers. Each gets its
		/// parent only through SetCollectionParents, which every constructor calls.
		/// </summary>
		public CategoryIDCollection MyCategoryIDs = new CategoryIDCollection();
		public BackgroundColorCollection MyBackgroundColors = new BackgroundColorCollection();
		[ComVisible(false)]
		public FontNameCollection MyFontNames = new FontNameCollection();
		public FontSizeCollection MyFontSizes = new FontSizeCollection();
		public FontColorCollection MyFontColors = new FontColorCollection();
		public FontStyleCollection MyFontStyles = new FontStyleCollection();
		public OutlineColorCollection MyOutlineColors = new OutlineColorCollection();
		public OutlineStyleCollection MyOutlineStyles = new OutlineStyleCollection();
		#endregion


		#region Set Collection Parent Helper Method
		/// <summary>
		/// Gives each of the eight collections a back reference to this object. The enumerators
		/// read counts and values through that reference, so a collection added to this class must
		/// be listed here too.
		/// </summary>
		private void SetCollectionParents() {
			MyCategoryIDs.Parent = this;
			MyBackgroundColors.Parent = this;
			MyFontNames.Parent = this;
			MyFontSizes.Parent = this;
			MyFontColors.Parent = this;
			MyFontStyles.Parent = this;
			MyOutlineColors.Parent = this;
			MyOutlineStyles.Parent = this;
		}
		#endregion
	
	}
}
