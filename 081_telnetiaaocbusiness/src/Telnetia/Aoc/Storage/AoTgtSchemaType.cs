// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoTgtSchema of a plot template.
	/// </summary>
	public class AoTgtSchemaType : TAoPlotSchema
	{
		public AoTgtSchemaType() : base() {}
		public AoTgtSchemaType(XmlDocument doc) : base(doc) {}
		public AoTgtSchemaType(XmlNode node) : base(node) {}
		public AoTgtSchemaType(Altova.Xml.Node node) : base(node) {}
	}
}
