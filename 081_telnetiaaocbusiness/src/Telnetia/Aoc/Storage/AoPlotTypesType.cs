// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoPlotTypes of Aoc: the schemas of the plot types.
	/// </summary>
	public class AoPlotTypesType : Altova.Xml.Node
	{
		public AoPlotTypesType() : base() {}
		public AoPlotTypesType(XmlDocument doc) : base(doc) {}
		public AoPlotTypesType(XmlNode node) : base(node) {}
		public AoPlotTypesType(Altova.Xml.Node node) : base(node) {}

		#region PlotSchema accessor methods
		public int GetPlotSchemaCount()
		{
			return DomChildCount(NodeType.Element, "", "PlotSchema");
		}

		public TAoPlotSchema GetPlotSchemaAt(int index)
		{
			return new TAoPlotSchema(GetDomChildAt(NodeType.Element, "", "PlotSchema", index));
		}

		public TAoPlotSchema PlotSchema
		{
			get { return new TAoPlotSchema(GetDomChildAt(NodeType.Element, "", "PlotSchema", 0)); }
		}

		public void AddPlotSchema(TAoPlotSchema newValue)
		{
			AppendDomElement("", "PlotSchema", newValue);
		}
		#endregion
	}
}
