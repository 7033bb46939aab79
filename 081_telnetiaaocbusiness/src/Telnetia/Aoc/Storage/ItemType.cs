// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A named item holding a serialized value.
	/// </summary>
	public class ItemType : Altova.Xml.Node
	{
		/// <summary>
		/// Built empty, on a document, or around an existing DOM node.
		/// </summary>
		public ItemType() : base() {}
		public ItemType(XmlDocument doc) : base(doc) {}
		public ItemType(XmlNode node) : base(node) {}
		public ItemType(Altova.Xml.Node node) : base(node) {}

		#region Name accessor methods
		/// <summary>
		/// Reads the text of the first Name child, wrapped as a SchemaString.
		/// </summary>
		public SchemaString Name
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Name", 0))); }
		}

		public void AddName(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Name", newValue.ToString());
		}
		#endregion

		#region Value2 accessor methods
		/// <summary>
		/// Value2 maps to the element named "Value".
		/// </summary>
		public SchemaString Value2
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Value", 0))); }
		}

		public void AddValue2(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Value", newValue.ToString());
		}

		/// <summary>
		/// Writes newValue's text into the Value element at that index, counted among Value
		/// elements only.
		/// </summary>
		public void ReplaceValue2At(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Element, "", "Value", index, newValue.ToString());
		}
		#endregion
	}
}
