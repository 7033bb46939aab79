// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A list of strings.
	/// </summary>
	public class TStringList2 : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; each string is the text of one Item
		/// child, in document order.
		/// </summary>
		public TStringList2() : base() {}
		public TStringList2(XmlDocument doc) : base(doc) {}
		public TStringList2(XmlNode node) : base(node) {}
		public TStringList2(Altova.Xml.Node node) : base(node) {}

		#region Item accessor methods
		public int GetItemCount()
		{
			return DomChildCount(NodeType.Element, "", "Item");
		}

		public int ItemCount
		{
			// Valid indexes for the At methods run from 0 to this count minus one.
			get { return DomChildCount(NodeType.Element, "", "Item"); }
		}

		public SchemaString GetItemAt(int index)
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Item", index)));
		}

		public SchemaString Item
		{
			// Reads the first Item only, the same value as GetItemAt(0).
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Item", 0))); }
		}

		public void RemoveItemAt(int index)
		{
			// Later items shift down by one, so removing index 0 of three makes the old index 1
			// the new first item.
			RemoveDomChildAt(NodeType.Element, "", "Item", index);
		}

		public void AddItem(SchemaString newValue)
		{
			// The new item goes last, at index ItemCount minus one after the call.
			AppendDomChild(NodeType.Element, "", "Item", newValue.ToString());
		}

		public void ReplaceItemAt(SchemaString newValue, int index)
		{
			// Overwrites the text of the item at index and keeps its position in the list.
			ReplaceDomChildAt(NodeType.Element, "", "Item", index, newValue.ToString());
		}
		#endregion
	}
}
