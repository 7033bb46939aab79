/*
 * Wraps one XML element that describes a parameter and gives typed access to its seven child
 * elements: ParameterUID, Caption, Description, Valence, FormulaWeight, UnitCategory and Unit.
 * Every accessor goes through the inherited Altova.Xml.Node DOM helpers and selects children by
 * element name, so the XML tree is the only state for values and nothing is cached here. Reads
 * wrap a child's text in a SchemaString, SchemaLong or SchemaDecimal, and writes store the new
 * value's ToString text. Each child name also gets a nested collection and enumerator pair that
 * re-queries this node on every step, and every constructor links those collections back through
 * SetCollectionParents.
 */
using Altova.Xml;
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	/// <summary>
	/// Keeps this class out of COM type export even when the assembly as a whole is exposed to COM.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TParameter : Altova.Xml.Node
	{
		#region Constructors and Destructors
		/// <summary>
		/// Each constructor forwards to the matching base constructor and then wires the
		/// collections. The My... field initializers run before any constructor body, so the
		/// collections already exist when SetCollectionParents assigns their parent. Without that
		/// call, a foreach over any collection would fail on a null parent at its first MoveNext.
		/// </summary>
		public TParameter() : base() { SetCollectionParents(); }
		public TParameter(System.Xml.XmlDocument doc) : base(doc) { SetCollectionParents(); }
		public TParameter(System.Xml.XmlNode node) : base(node) { SetCollectionParents(); }
		public TParameter(Altova.Xml.Node node) : base(node) { SetCollectionParents(); }
		/// <summary>
		/// Visits every child element of each of the seven known names, one name after another, and
		/// passes each one to the base InternalAdjustPrefix with false. Children with other names
		/// are not touched. Because the loop condition recounts on every pass, the count always
		/// matches the current tree.
		/// </summary>
		public override void AdjustPrefix() 
		{
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "ParameterUID"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Caption"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Caption", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Description"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Description", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Valence"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Valence", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "UnitCategory"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", i), false);
			}
			for (int i = 0; i < DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Unit"); ++i)
			{
				Altova.Xml.Node.InternalAdjustPrefix(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Unit", i), false);
			}

		}
		#endregion // Constructors and Destructors

		#region ParameterUID accessor methods
		/// <summary>
		/// The min and max counts of 1 mean ParameterUID is expected exactly once. These values are
		/// only reported: no add, insert or remove method here reads them before changing the tree.
		/// </summary>
		public int GetParameterUIDMinCount()
		{
			return 1;
		}
		public int ParameterUIDMinCount
		{
			get
			{
				return 1;
			}
		}

		public int GetParameterUIDMaxCount()
		{
			return 1;
		}
		public int ParameterUIDMaxCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Counts the ParameterUID children in the DOM on each call. The result therefore includes
		/// children added through any route, not only through this class.
		/// </summary>
		public int GetParameterUIDCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "ParameterUID");
		}
		public int ParameterUIDCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "ParameterUID");
			}
		}

		/// <summary>
		/// Becomes true as soon as one ParameterUID child exists. RemoveParameterUID uses it as its
		/// loop test.
		/// </summary>
		public bool HasParameterUID()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "ParameterUID");
		}

		/// <summary>
		/// Takes the index-th ParameterUID child, counting from zero among children of that name
		/// only, reads its text with GetDomNodeValue and wraps it in a new SchemaString. The base
		/// GetDomChildAt decides what an index outside the count does.
		/// </summary>
		public Altova.Types.SchemaString GetParameterUIDAt(int index)
		{
			return new Altova.Types.SchemaString(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "ParameterUID",index)));
		}

		/// <summary>
		/// Returns the first ParameterUID child. Together with GetAdvancedParameterUIDCursor,
		/// callers can walk the children node by node instead of looking each one up by index.
		/// </summary>
		public System.Xml.XmlNode GetStartingParameterUIDCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "ParameterUID");
		}

		/// <summary>
		/// Moves from curNode to the next sibling that has the same element name. Siblings with
		/// other names are skipped.
		/// </summary>
		public System.Xml.XmlNode GetAdvancedParameterUIDCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", curNode);
		}

		/// <summary>
		/// A null cursor is rejected with an XmlException reading "Out of range" instead of being
		/// passed on to GetDomNodeValue.
		/// </summary>
		public Altova.Types.SchemaString GetParameterUIDValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaString(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Reads occurrence 0, which is the only occurrence when the max count of 1 is kept.
		/// Callers can check HasParameterUID first, because the result on a missing element depends
		/// on GetDomChildAt.
		/// </summary>
		public Altova.Types.SchemaString GetParameterUID()
		{
			return GetParameterUIDAt(0);
		}

		public Altova.Types.SchemaString ParameterUID
		{
			get
			{
				return GetParameterUIDAt(0);
			}
		}

		/// <summary>
		/// Deletes one ParameterUID child by its zero-based position among the ParameterUID
		/// children. Later occurrences move down one index.
		/// </summary>
		public void RemoveParameterUIDAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", index);
		}
		/// <summary>
		/// Removes index 0 until none is left, so it clears every occurrence, including extras
		/// beyond the max count. On an element without ParameterUID the loop body never runs.
		/// </summary>
		public void RemoveParameterUID()
		{
			while (HasParameterUID())
				RemoveParameterUIDAt(0);
		}

		/// <summary>
		/// Appends a new ParameterUID child whose text is newValue's ToString result. Nothing
		/// checks the max count, so calling this twice leaves two ParameterUID children and
		/// ParameterUIDCount returns 2.
		/// </summary>
		public void AddParameterUID(Altova.Types.SchemaString newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", ((object)newValue).ToString());
		}
		/// <summary>
		/// Places a new ParameterUID child at the given position among the existing ParameterUID
		/// children, with the same ToString text that AddParameterUID writes.
		/// </summary>
		public void InsertParameterUIDAt(Altova.Types.SchemaString newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", index, ((object)newValue).ToString());
		}

		/// <summary>
		/// Overwrites the occurrence at index with newValue's text. The number of ParameterUID
		/// children stays the same.
		/// </summary>
		public void ReplaceParameterUIDAt(Altova.Types.SchemaString newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "ParameterUID", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Supports foreach over the ParameterUID values. It holds no values itself; its parent
		/// link is set by SetCollectionParents in every constructor.
		/// </summary>
		public ParameterUIDCollection MyParameterUIDs = new ParameterUIDCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class ParameterUIDCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			/// <summary>
			/// Write-only, and assigned only by SetCollectionParents. The collection has no other
			/// way to reach the node it belongs to.
			/// </summary>
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			/// <summary>
			/// The non-generic interface method hands back the typed enumerator. A foreach over the
			/// field's declared type binds to the public GetEnumerator and gets a SchemaString
			/// Current.
			/// </summary>
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			/// <summary>
			/// Each call builds a fresh enumerator starting before the first element, so nested or
			/// repeated loops do not share a position.
			/// </summary>
			public ParameterUIDEnumerator GetEnumerator()
			{
				return new ParameterUIDEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class ParameterUIDEnumerator: System.Collections.IEnumerator
		{
			/// <summary>
			/// Holds -1 before the first MoveNext, and then the zero-based index of the current
			/// ParameterUID child.
			/// </summary>
			private int nIndex;
			private TParameter parent;
			public ParameterUIDEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Increments the index and then compares it with the live count. With one
			/// ParameterUID, the first call checks 0 &lt; 1 and returns true, and the second checks
			/// 1 &lt; 1 and returns false. Because the count is re-read each time, removing
			/// children during a loop shortens it.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.ParameterUIDCount);
			}

			/// <summary>
			/// Looks up the child by index on every access and wraps its current text, so it
			/// reflects edits made since MoveNext. It is meaningful only after MoveNext has
			/// returned true.
			/// </summary>
			public Altova.Types.SchemaString Current
			{
				get
				{
					return(parent.GetParameterUIDAt(nIndex) );
				}
			}
			/// <summary>
			/// Gives the same value as the typed Current, as an object, for non-generic callers.
			/// </summary>
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class ParameterUIDEnumerator

		#endregion
		#endregion // ParameterUID accessor methods

		#region Caption accessor methods
		/// <summary>
		/// Caption is also required exactly once. As with ParameterUID, these counts are reported
		/// only and are never enforced on writes.
		/// </summary>
		public int GetCaptionMinCount()
		{
			return 1;
		}
		public int CaptionMinCount
		{
			get
			{
				return 1;
			}
		}

		public int GetCaptionMaxCount()
		{
			return 1;
		}
		public int CaptionMaxCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Counts Caption children directly in the tree, so the count is current even right after
		/// an append or a removal.
		/// </summary>
		public int GetCaptionCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Caption");
		}
		public int CaptionCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Caption");
			}
		}

		public bool HasCaption()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Caption");
		}

		/// <summary>
		/// Wraps the text of the index-th Caption child in a new SchemaString. The index counts
		/// only Caption children, not all children of the element.
		/// </summary>
		public Altova.Types.SchemaString GetCaptionAt(int index)
		{
			return new Altova.Types.SchemaString(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Caption",index)));
		}

		/// <summary>
		/// A cursor walk over Caption children: start here, then call GetAdvancedCaptionCursor with
		/// the previous node to get the next Caption sibling.
		/// </summary>
		public System.Xml.XmlNode GetStartingCaptionCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Caption");
		}

		public System.Xml.XmlNode GetAdvancedCaptionCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Caption", curNode);
		}

		/// <summary>
		/// Rejects a null cursor with an XmlException before any text is read.
		/// </summary>
		public Altova.Types.SchemaString GetCaptionValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaString(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Returns occurrence 0, which is the only Caption when the element follows its max count
		/// of 1.
		/// </summary>
		public Altova.Types.SchemaString GetCaption()
		{
			return GetCaptionAt(0);
		}

		public Altova.Types.SchemaString Caption
		{
			get
			{
				return GetCaptionAt(0);
			}
		}

		public void RemoveCaptionAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Caption", index);
		}
		/// <summary>
		/// Deletes index 0 repeatedly until HasCaption is false, removing every Caption child. If
		/// there are none, it does nothing.
		/// </summary>
		public void RemoveCaption()
		{
			while (HasCaption())
				RemoveCaptionAt(0);
		}

		/// <summary>
		/// Appends a Caption child holding newValue's ToString text. An existing Caption is kept,
		/// so this can produce a second occurrence; use ReplaceCaptionAt(value, 0) to change the
		/// existing one.
		/// </summary>
		public void AddCaption(Altova.Types.SchemaString newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "Caption", ((object)newValue).ToString());
		}
		public void InsertCaptionAt(Altova.Types.SchemaString newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Caption", index, ((object)newValue).ToString());
		}

		public void ReplaceCaptionAt(Altova.Types.SchemaString newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Caption", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Enumerable view over the Caption children, linked to its node in SetCollectionParents.
		/// </summary>
		public CaptionCollection MyCaptions = new CaptionCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class CaptionCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			/// <summary>
			/// Builds a new enumerator on every call, so each foreach starts from the beginning.
			/// </summary>
			public CaptionEnumerator GetEnumerator()
			{
				return new CaptionEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class CaptionEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public CaptionEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Advances and checks against the live CaptionCount. With no Caption children, the
			/// first call checks 0 &lt; 0 and returns false.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.CaptionCount);
			}

			/// <summary>
			/// Reads the child at the current index afresh each time it is accessed. It should only
			/// be used after MoveNext has returned true.
			/// </summary>
			public Altova.Types.SchemaString Current
			{
				get
				{
					return(parent.GetCaptionAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class CaptionEnumerator

		#endregion
		#endregion // Caption accessor methods

		#region Description accessor methods
		/// <summary>
		/// A min count of 0 makes Description optional, with at most one occurrence. Only Caption
		/// and ParameterUID report a min count of 1.
		/// </summary>
		public int GetDescriptionMinCount()
		{
			return 0;
		}
		public int DescriptionMinCount
		{
			get
			{
				return 0;
			}
		}

		public int GetDescriptionMaxCount()
		{
			return 1;
		}
		public int DescriptionMaxCount
		{
			get
			{
				return 1;
			}
		}

		public int GetDescriptionCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Description");
		}
		public int DescriptionCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Description");
			}
		}

		/// <summary>
		/// Because Description may be absent, test this before GetDescription or the Description
		/// property. Those read index 0 regardless of whether it exists.
		/// </summary>
		public bool HasDescription()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Description");
		}

		/// <summary>
		/// Wraps the text of the index-th Description child in a SchemaString.
		/// </summary>
		public Altova.Types.SchemaString GetDescriptionAt(int index)
		{
			return new Altova.Types.SchemaString(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Description",index)));
		}

		public System.Xml.XmlNode GetStartingDescriptionCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Description");
		}

		public System.Xml.XmlNode GetAdvancedDescriptionCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Description", curNode);
		}

		/// <summary>
		/// Throws an XmlException for a null cursor instead of reading from it.
		/// </summary>
		public Altova.Types.SchemaString GetDescriptionValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaString(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Reads occurrence 0. On an element with no Description, the outcome is whatever
		/// GetDomChildAt does for index 0.
		/// </summary>
		public Altova.Types.SchemaString GetDescription()
		{
			return GetDescriptionAt(0);
		}

		public Altova.Types.SchemaString Description
		{
			get
			{
				return GetDescriptionAt(0);
			}
		}

		public void RemoveDescriptionAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Description", index);
		}
		/// <summary>
		/// Clears every Description child by deleting index 0 until none remain. On an element
		/// where Description is absent, this has no effect.
		/// </summary>
		public void RemoveDescription()
		{
			while (HasDescription())
				RemoveDescriptionAt(0);
		}

		/// <summary>
		/// Appends Description text from newValue's ToString. It does not check for an existing
		/// Description.
		/// </summary>
		public void AddDescription(Altova.Types.SchemaString newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "Description", ((object)newValue).ToString());
		}
		public void InsertDescriptionAt(Altova.Types.SchemaString newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Description", index, ((object)newValue).ToString());
		}

		public void ReplaceDescriptionAt(Altova.Types.SchemaString newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Description", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Foreach support over Description values. It yields nothing when the element has no
		/// Description.
		/// </summary>
		public DescriptionCollection MyDescriptions = new DescriptionCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class DescriptionCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			public DescriptionEnumerator GetEnumerator()
			{
				return new DescriptionEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class DescriptionEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public DescriptionEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Compares the incremented index with the live DescriptionCount. For an absent
			/// Description, the first call returns false (0 &lt; 0).
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.DescriptionCount);
			}

			public Altova.Types.SchemaString Current
			{
				get
				{
					return(parent.GetDescriptionAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class DescriptionEnumerator

		#endregion
		#endregion // Description accessor methods

		#region Valence accessor methods
		/// <summary>
		/// Valence is optional, with at most one occurrence, like Description.
		/// </summary>
		public int GetValenceMinCount()
		{
			return 0;
		}
		public int ValenceMinCount
		{
			get
			{
				return 0;
			}
		}

		public int GetValenceMaxCount()
		{
			return 1;
		}
		public int ValenceMaxCount
		{
			get
			{
				return 1;
			}
		}

		public int GetValenceCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Valence");
		}
		public int ValenceCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Valence");
			}
		}

		public bool HasValence()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Valence");
		}

		/// <summary>
		/// Unlike the text fields, the child's text is handed to the SchemaLong string constructor.
		/// How that text is interpreted is up to SchemaLong.
		/// </summary>
		public Altova.Types.SchemaLong GetValenceAt(int index)
		{
			return new Altova.Types.SchemaLong(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Valence",index)));
		}

		public System.Xml.XmlNode GetStartingValenceCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Valence");
		}

		public System.Xml.XmlNode GetAdvancedValenceCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Valence", curNode);
		}

		/// <summary>
		/// Null cursors are refused with an XmlException. Otherwise the node's text goes to a new
		/// SchemaLong.
		/// </summary>
		public Altova.Types.SchemaLong GetValenceValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaLong(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Reads occurrence 0 as a SchemaLong. Check HasValence first, because Valence may be
		/// missing.
		/// </summary>
		public Altova.Types.SchemaLong GetValence()
		{
			return GetValenceAt(0);
		}

		public Altova.Types.SchemaLong Valence
		{
			get
			{
				return GetValenceAt(0);
			}
		}

		public void RemoveValenceAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Valence", index);
		}
		/// <summary>
		/// Removes all Valence children by repeatedly deleting index 0.
		/// </summary>
		public void RemoveValence()
		{
			while (HasValence())
				RemoveValenceAt(0);
		}

		/// <summary>
		/// Stores the ToString form of the SchemaLong as the text of a new Valence element. This is
		/// the same text that GetValenceAt later passes back to a SchemaLong.
		/// </summary>
		public void AddValence(Altova.Types.SchemaLong newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "Valence", ((object)newValue).ToString());
		}
		public void InsertValenceAt(Altova.Types.SchemaLong newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Valence", index, ((object)newValue).ToString());
		}

		public void ReplaceValenceAt(Altova.Types.SchemaLong newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Valence", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Foreach support over Valence values. Each Current builds a new SchemaLong from the
		/// child's text.
		/// </summary>
		public ValenceCollection MyValences = new ValenceCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class ValenceCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			public ValenceEnumerator GetEnumerator()
			{
				return new ValenceEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class ValenceEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public ValenceEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Re-reads ValenceCount on each step, so the loop ends at the current number of
			/// Valence children.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.ValenceCount);
			}

			/// <summary>
			/// Builds a SchemaLong from the text of the child at nIndex each time it is read.
			/// </summary>
			public Altova.Types.SchemaLong Current
			{
				get
				{
					return(parent.GetValenceAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class ValenceEnumerator

		#endregion
		#endregion // Valence accessor methods

		#region FormulaWeight accessor methods
		/// <summary>
		/// FormulaWeight is optional, with at most one occurrence.
		/// </summary>
		public int GetFormulaWeightMinCount()
		{
			return 0;
		}
		public int FormulaWeightMinCount
		{
			get
			{
				return 0;
			}
		}

		public int GetFormulaWeightMaxCount()
		{
			return 1;
		}
		public int FormulaWeightMaxCount
		{
			get
			{
				return 1;
			}
		}

		public int GetFormulaWeightCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight");
		}
		public int FormulaWeightCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight");
			}
		}

		public bool HasFormulaWeight()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight");
		}

		/// <summary>
		/// Passes the child's text to the SchemaDecimal string constructor. Interpreting the text
		/// is up to that type.
		/// </summary>
		public Altova.Types.SchemaDecimal GetFormulaWeightAt(int index)
		{
			return new Altova.Types.SchemaDecimal(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight",index)));
		}

		public System.Xml.XmlNode GetStartingFormulaWeightCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight");
		}

		public System.Xml.XmlNode GetAdvancedFormulaWeightCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", curNode);
		}

		/// <summary>
		/// Refuses a null cursor with an XmlException. Otherwise it builds a SchemaDecimal from the
		/// node's text.
		/// </summary>
		public Altova.Types.SchemaDecimal GetFormulaWeightValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaDecimal(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Returns occurrence 0 as a SchemaDecimal. Check HasFormulaWeight first, because
		/// FormulaWeight may be absent.
		/// </summary>
		public Altova.Types.SchemaDecimal GetFormulaWeight()
		{
			return GetFormulaWeightAt(0);
		}

		public Altova.Types.SchemaDecimal FormulaWeight
		{
			get
			{
				return GetFormulaWeightAt(0);
			}
		}

		public void RemoveFormulaWeightAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", index);
		}
		/// <summary>
		/// Deletes index 0 until no FormulaWeight child is left.
		/// </summary>
		public void RemoveFormulaWeight()
		{
			while (HasFormulaWeight())
				RemoveFormulaWeightAt(0);
		}

		/// <summary>
		/// Writes the SchemaDecimal's ToString text into a newly appended FormulaWeight element.
		/// </summary>
		public void AddFormulaWeight(Altova.Types.SchemaDecimal newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", ((object)newValue).ToString());
		}
		public void InsertFormulaWeightAt(Altova.Types.SchemaDecimal newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", index, ((object)newValue).ToString());
		}

		public void ReplaceFormulaWeightAt(Altova.Types.SchemaDecimal newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "FormulaWeight", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Foreach support over FormulaWeight values, each returned as a SchemaDecimal.
		/// </summary>
		public FormulaWeightCollection MyFormulaWeights = new FormulaWeightCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class FormulaWeightCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			public FormulaWeightEnumerator GetEnumerator()
			{
				return new FormulaWeightEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class FormulaWeightEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public FormulaWeightEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Stops once the index reaches the live FormulaWeightCount.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.FormulaWeightCount);
			}

			public Altova.Types.SchemaDecimal Current
			{
				get
				{
					return(parent.GetFormulaWeightAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class FormulaWeightEnumerator

		#endregion
		#endregion // FormulaWeight accessor methods

		#region UnitCategory accessor methods
		/// <summary>
		/// UnitCategory is optional, with at most one occurrence.
		/// </summary>
		public int GetUnitCategoryMinCount()
		{
			return 0;
		}
		public int UnitCategoryMinCount
		{
			get
			{
				return 0;
			}
		}

		public int GetUnitCategoryMaxCount()
		{
			return 1;
		}
		public int UnitCategoryMaxCount
		{
			get
			{
				return 1;
			}
		}

		public int GetUnitCategoryCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "UnitCategory");
		}
		public int UnitCategoryCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "UnitCategory");
			}
		}

		public bool HasUnitCategory()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "UnitCategory");
		}

		/// <summary>
		/// Wraps the index-th UnitCategory child's text in a SchemaString.
		/// </summary>
		public Altova.Types.SchemaString GetUnitCategoryAt(int index)
		{
			return new Altova.Types.SchemaString(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "UnitCategory",index)));
		}

		public System.Xml.XmlNode GetStartingUnitCategoryCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "UnitCategory");
		}

		public System.Xml.XmlNode GetAdvancedUnitCategoryCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", curNode);
		}

		/// <summary>
		/// A null cursor raises an XmlException instead of being read.
		/// </summary>
		public Altova.Types.SchemaString GetUnitCategoryValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaString(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Reads occurrence 0. Check HasUnitCategory first, because UnitCategory may be missing.
		/// </summary>
		public Altova.Types.SchemaString GetUnitCategory()
		{
			return GetUnitCategoryAt(0);
		}

		public Altova.Types.SchemaString UnitCategory
		{
			get
			{
				return GetUnitCategoryAt(0);
			}
		}

		public void RemoveUnitCategoryAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", index);
		}
		/// <summary>
		/// Removes all UnitCategory children, one at index 0 at a time.
		/// </summary>
		public void RemoveUnitCategory()
		{
			while (HasUnitCategory())
				RemoveUnitCategoryAt(0);
		}

		/// <summary>
		/// Appends a UnitCategory element holding newValue's ToString text, without checking the
		/// max count.
		/// </summary>
		public void AddUnitCategory(Altova.Types.SchemaString newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", ((object)newValue).ToString());
		}
		public void InsertUnitCategoryAt(Altova.Types.SchemaString newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", index, ((object)newValue).ToString());
		}

		public void ReplaceUnitCategoryAt(Altova.Types.SchemaString newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "UnitCategory", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// The field name MyUnitCategorys is the name SetCollectionParents uses. Renaming it means
		/// updating that method as well.
		/// </summary>
		public UnitCategoryCollection MyUnitCategorys = new UnitCategoryCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class UnitCategoryCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			public UnitCategoryEnumerator GetEnumerator()
			{
				return new UnitCategoryEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class UnitCategoryEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public UnitCategoryEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// Compares the incremented index with the live UnitCategoryCount.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.UnitCategoryCount);
			}

			public Altova.Types.SchemaString Current
			{
				get
				{
					return(parent.GetUnitCategoryAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class UnitCategoryEnumerator

		#endregion
		#endregion // UnitCategory accessor methods

		#region Unit accessor methods
		/// <summary>
		/// Unit is optional, with at most one occurrence, and is stored as plain text.
		/// </summary>
		public int GetUnitMinCount()
		{
			return 0;
		}
		public int UnitMinCount
		{
			get
			{
				return 0;
			}
		}

		public int GetUnitMaxCount()
		{
			return 1;
		}
		public int UnitMaxCount
		{
			get
			{
				return 1;
			}
		}

		public int GetUnitCount()
		{
			return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Unit");
		}
		public int UnitCount
		{
			get
			{
				return DomChildCount(Altova.Xml.Node.NodeType.Element, "", "Unit");
			}
		}

		public bool HasUnit()
		{
			return HasDomChild(Altova.Xml.Node.NodeType.Element, "", "Unit");
		}

		/// <summary>
		/// Wraps the text of the index-th Unit child in a SchemaString. The index counts only Unit
		/// children, so UnitCategory children are not included.
		/// </summary>
		public Altova.Types.SchemaString GetUnitAt(int index)
		{
			return new Altova.Types.SchemaString(GetDomNodeValue(GetDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Unit",index)));
		}

		public System.Xml.XmlNode GetStartingUnitCursor()
		{
			return GetDomFirstChild(Altova.Xml.Node.NodeType.Element, "", "Unit");
		}

		public System.Xml.XmlNode GetAdvancedUnitCursor(System.Xml.XmlNode curNode)
		{
			return GetDomNextChild(Altova.Xml.Node.NodeType.Element, "", "Unit", curNode);
		}

		/// <summary>
		/// Throws an XmlException for a null cursor. Otherwise it wraps the node's text.
		/// </summary>
		public Altova.Types.SchemaString GetUnitValueAtCursor(System.Xml.XmlNode curNode)
		{
			if (curNode == null)
				throw new Altova.Xml.XmlException("Out of range");
			else
				return new Altova.Types.SchemaString(GetDomNodeValue(curNode));
		}

		/// <summary>
		/// Reads occurrence 0. Check HasUnit first, because Unit may be missing.
		/// </summary>
		public Altova.Types.SchemaString GetUnit()
		{
			return GetUnitAt(0);
		}

		public Altova.Types.SchemaString Unit
		{
			get
			{
				return GetUnitAt(0);
			}
		}

		public void RemoveUnitAt(int index)
		{
			RemoveDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Unit", index);
		}
		/// <summary>
		/// Deletes index 0 until HasUnit is false, clearing every Unit child.
		/// </summary>
		public void RemoveUnit()
		{
			while (HasUnit())
				RemoveUnitAt(0);
		}

		/// <summary>
		/// Appends Unit text from newValue's ToString. Any existing Unit child is left in place.
		/// </summary>
		public void AddUnit(Altova.Types.SchemaString newValue)
		{
			AppendDomChild(Altova.Xml.Node.NodeType.Element, "", "Unit", ((object)newValue).ToString());
		}
		public void InsertUnitAt(Altova.Types.SchemaString newValue, int index)
		{
			InsertDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Unit", index, ((object)newValue).ToString());
		}

		public void ReplaceUnitAt(Altova.Types.SchemaString newValue, int index)
		{
			ReplaceDomChildAt(Altova.Xml.Node.NodeType.Element, "", "Unit", index, ((object)newValue).ToString());
		}

		#region Parent related methods and classes
		/// <summary>
		/// Foreach support over Unit values, linked to this node by SetCollectionParents.
		/// </summary>
		public UnitCollection MyUnits = new UnitCollection();
		[System.Runtime.InteropServices.ComVisible(false)]
		public class UnitCollection : System.Collections.IEnumerable
		{
			private TParameter parent;
			public TParameter Parent
			{
				set
				{
					parent = value;
				}
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator) GetEnumerator();
			}

			public UnitEnumerator GetEnumerator()
			{
				return new UnitEnumerator(parent);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		public class UnitEnumerator: System.Collections.IEnumerator
		{
			private int nIndex;
			private TParameter parent;
			public UnitEnumerator(TParameter par)
			{
				parent = par;
				nIndex = -1;
			}

			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// With two Unit children, calls return true for indexes 0 and 1 and then false once
			/// the index reaches 2.
			/// </summary>
			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < parent.UnitCount);
			}

			/// <summary>
			/// Reads the Unit child at nIndex afresh on each access.
			/// </summary>
			public Altova.Types.SchemaString Current
			{
				get
				{
					return(parent.GetUnitAt(nIndex) );
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		} // End of enumerator class UnitEnumerator

		#endregion
		#endregion // Unit accessor methods

		#region Convenience methods
		/// <summary>
		/// Gives each of the seven collections a reference to this instance. Every constructor
		/// calls it, after the field initializers have created the collections. Any new child
		/// collection needs a matching line here, or its enumerator will hit a null parent.
		/// </summary>
		private void SetCollectionParents()
		{
			MyParameterUIDs.Parent = this;
			MyCaptions.Parent = this;
			MyDescriptions.Parent = this;
			MyValences.Parent = this;
			MyFormulaWeights.Parent = this;
			MyUnitCategorys.Parent = this;
			MyUnits.Parent = this;
			
		}
		#endregion // Convenience methods


	} // End of TParameter Node class

} // End of namespace
