// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The data of one plot.
	/// </summary>
	public class AoPlotDataType : Altova.Xml.Node
	{
		public AoPlotDataType() : base() {}
		public AoPlotDataType(XmlDocument doc) : base(doc) {}
		public AoPlotDataType(XmlNode node) : base(node) {}
		public AoPlotDataType(Altova.Xml.Node node) : base(node) {}

		#region AoSeriesData accessor methods
		public void AddAoSeriesData(TAoSeriesData newValue)
		{
			AppendDomElement("", "AoSeriesData", newValue);
		}
		#endregion
	}
}
