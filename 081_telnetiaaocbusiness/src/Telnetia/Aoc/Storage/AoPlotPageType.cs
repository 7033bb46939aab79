// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoPlotPage of Aoc.
	/// </summary>
	public class AoPlotPageType : TAoPlotPage
	{
		public AoPlotPageType() : base() {}
		public AoPlotPageType(XmlDocument doc) : base(doc) {}
		public AoPlotPageType(XmlNode node) : base(node) {}
		public AoPlotPageType(Altova.Xml.Node node) : base(node) {}
	}
}
