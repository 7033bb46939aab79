// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The data of one series: an id, the plot it belongs to and its values as a base64 array.
	/// </summary>
	public class TAoSeriesData : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; Id, DesignId and AoVArray are all
		/// kept as element text.
		/// </summary>
		public TAoSeriesData() : base() {}
		public TAoSeriesData(XmlDocument doc) : base(doc) {}
		public TAoSeriesData(XmlNode node) : base(node) {}
		public TAoSeriesData(Altova.Xml.Node node) : base(node) {}

		#region Id accessor methods
		public int IdCount
		{
			get { return DomChildCount(NodeType.Element, "", "Id"); }
		}

		public bool HasId()
		{
			return HasDomChild(NodeType.Element, "", "Id");
		}

		public SchemaString GetId()
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Id", 0)));
		}

		public SchemaString Id
		{
			// Reads only the first Id, even when IdCount is greater than one.
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Id", 0))); }
		}

		public void AddId(SchemaString newValue)
		{
			// Appends another Id and leaves existing ones in place; ReplaceIdAt changes one in
			// place instead.
			AppendDomChild(NodeType.Element, "", "Id", newValue.ToString());
		}

		public void InsertIdAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}

		public void ReplaceIdAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}
		#endregion

		#region DesignId accessor methods
		public SchemaString DesignId
		{
			// Reads the text of the first DesignId element and wraps it as a SchemaString.
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "DesignId", 0))); }
		}

		public void AddDesignId(SchemaString newValue)
		{
			// Appends a DesignId, so a second call leaves two and the property still reads the
			// first.
			AppendDomChild(NodeType.Element, "", "DesignId", newValue.ToString());
		}
		#endregion

		#region AoVArray accessor methods
		public SchemaBase64Binary AoVArray
		{
			// The element text of the first AoVArray is handed to SchemaBase64Binary.
			get { return new SchemaBase64Binary(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "AoVArray", 0))); }
		}

		public void AddAoVArray(SchemaBase64Binary newValue)
		{
			// newValue.ToString() becomes the element text, so the array is stored in that string
			// form and read back through the property.
			AppendDomChild(NodeType.Element, "", "AoVArray", newValue.ToString());
		}
		#endregion
	}
}
