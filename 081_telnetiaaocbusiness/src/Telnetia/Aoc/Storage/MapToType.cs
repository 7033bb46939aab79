// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A mapping of a source column to a plot column.
	/// </summary>
	public class MapToType : Altova.Xml.Node
	{
		public MapToType() : base() {}
		public MapToType(XmlDocument doc) : base(doc) {}
		public MapToType(XmlNode node) : base(node) {}
		public MapToType(Altova.Xml.Node node) : base(node) {}

		#region SrcName accessor methods
		public SchemaString SrcName
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "SrcName", 0))); }
		}

		public void AddSrcName(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "SrcName", newValue.ToString());
		}
		#endregion

		#region TgtName accessor methods
		public SchemaString GetTgtName()
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "TgtName", 0)));
		}

		public SchemaString TgtName
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "TgtName", 0))); }
		}

		public void AddTgtName(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "TgtName", newValue.ToString());
		}
		#endregion
	}
}
