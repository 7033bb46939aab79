// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The data of one plot page.
	/// </summary>
	public class AoPlotPageDataType : Altova.Xml.Node
	{
		public AoPlotPageDataType() : base() {}
		public AoPlotPageDataType(XmlDocument doc) : base(doc) {}
		public AoPlotPageDataType(XmlNode node) : base(node) {}
		public AoPlotPageDataType(Altova.Xml.Node node) : base(node) {}

		#region AoPlotData accessor methods
		public AoPlotDataType AoPlotData
		{
			get { return new AoPlotDataType(GetDomChildAt(NodeType.Element, "", "AoPlotData", 0)); }
		}

		public void AddAoPlotData(AoPlotDataType newValue)
		{
			AppendDomElement("", "AoPlotData", newValue);
		}
		#endregion
	}
}
