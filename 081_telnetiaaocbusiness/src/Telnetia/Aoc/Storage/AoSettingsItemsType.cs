// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoSettingsItems of series settings: named items.
	/// </summary>
	public class AoSettingsItemsType : Altova.Xml.Node
	{
		/// <summary>
		/// Built empty, on a document, or around an existing DOM node.
		/// </summary>
		public AoSettingsItemsType() : base() {}
		public AoSettingsItemsType(XmlDocument doc) : base(doc) {}
		public AoSettingsItemsType(XmlNode node) : base(node) {}
		public AoSettingsItemsType(Altova.Xml.Node node) : base(node) {}

		#region Item accessor methods
		/// <summary>
		/// Both the method and the property count the Item children afresh on each call.
		/// </summary>
		public int GetItemCount()
		{
			return DomChildCount(NodeType.Element, "", "Item");
		}

		public int ItemCount
		{
			get { return DomChildCount(NodeType.Element, "", "Item"); }
		}

		public ItemType GetItemAt(int index)
		{
			return new ItemType(GetDomChildAt(NodeType.Element, "", "Item", index));
		}

		/// <summary>
		/// Always the first Item. Each read wraps the DOM node anew and caches nothing.
		/// </summary>
		public ItemType Item
		{
			get { return new ItemType(GetDomChildAt(NodeType.Element, "", "Item", 0)); }
		}

		/// <summary>
		/// Indexes count only Item elements, so removing one shifts the later ones down by one.
		/// </summary>
		public void RemoveItemAt(int index)
		{
			RemoveDomChildAt(NodeType.Element, "", "Item", index);
		}

		/// <summary>
		/// Appends after any existing Item children.
		/// </summary>
		public void AddItem(ItemType newValue)
		{
			AppendDomElement("", "Item", newValue);
		}

		/// <summary>
		/// The index counts only Item elements.
		/// </summary>
		public void ReplaceItemAt(ItemType newValue, int index)
		{
			ReplaceDomElementAt("", "Item", index, newValue);
		}
		#endregion
	}
}
