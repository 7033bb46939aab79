// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoPlots of a plot page: the plot templates on the page.
	/// </summary>
	public class AoPlotsType : Altova.Xml.Node
	{
		public AoPlotsType() : base() {}
		public AoPlotsType(XmlDocument doc) : base(doc) {}
		public AoPlotsType(XmlNode node) : base(node) {}
		public AoPlotsType(Altova.Xml.Node node) : base(node) {}

		#region AoPlot accessor methods
		/// <summary>
		/// GetAoPlotCount and the AoPlotCount property make the same call, so either can be used to
		/// count the AoPlot children.
		/// </summary>
		public int GetAoPlotCount()
		{
			return DomChildCount(NodeType.Element, "", "AoPlot");
		}

		public int AoPlotCount
		{
			get { return DomChildCount(NodeType.Element, "", "AoPlot"); }
		}

		public bool HasAoPlot()
		{
			return HasDomChild(NodeType.Element, "", "AoPlot");
		}

		/// <summary>
		/// The index counts only AoPlot children, so index 0 is the first AoPlot whatever other
		/// elements come before it.
		/// </summary>
		public TAoPlotTemplate GetAoPlotAt(int index)
		{
			return new TAoPlotTemplate(GetDomChildAt(NodeType.Element, "", "AoPlot", index));
		}

		/// <summary>
		/// Same element as GetAoPlotAt(0).
		/// </summary>
		public TAoPlotTemplate AoPlot
		{
			get { return new TAoPlotTemplate(GetDomChildAt(NodeType.Element, "", "AoPlot", 0)); }
		}

		public void RemoveAoPlotAt(int index)
		{
			RemoveDomChildAt(NodeType.Element, "", "AoPlot", index);
		}

		public void AddAoPlot(TAoPlotTemplate newValue)
		{
			AppendDomElement("", "AoPlot", newValue);
		}

		/// <summary>
		/// The new value comes first and the index second here, while the base call takes the index
		/// before the value, so keep the two orders apart when editing.
		/// </summary>
		public void ReplaceAoPlotAt(TAoPlotTemplate newValue, int index)
		{
			ReplaceDomElementAt("", "AoPlot", index, newValue);
		}
		#endregion
	}
}
