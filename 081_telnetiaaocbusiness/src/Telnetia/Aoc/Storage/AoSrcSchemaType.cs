// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoSrcSchema of a plot template.
	/// </summary>
	public class AoSrcSchemaType : TAoSchema2
	{
		public AoSrcSchemaType() : base() {}
		public AoSrcSchemaType(XmlDocument doc) : base(doc) {}
		public AoSrcSchemaType(XmlNode node) : base(node) {}
		public AoSrcSchemaType(Altova.Xml.Node node) : base(node) {}
	}
}
