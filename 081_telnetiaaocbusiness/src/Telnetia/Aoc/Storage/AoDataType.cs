// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoData of Aoc: the data exported with the plot pages.
	/// </summary>
	public class AoDataType : Altova.Xml.Node
	{
		public AoDataType() : base() {}
		public AoDataType(XmlDocument doc) : base(doc) {}
		public AoDataType(XmlNode node) : base(node) {}
		public AoDataType(Altova.Xml.Node node) : base(node) {}

		#region AoPlotPageData accessor methods
		public AoPlotPageDataType AoPlotPageData
		{
			get { return new AoPlotPageDataType(GetDomChildAt(NodeType.Element, "", "AoPlotPageData", 0)); }
		}

		public void AddAoPlotPageData(AoPlotPageDataType newValue)
		{
			AppendDomElement("", "AoPlotPageData", newValue);
		}
		#endregion
	}
}
