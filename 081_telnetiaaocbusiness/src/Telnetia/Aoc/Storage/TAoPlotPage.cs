// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A plot page: its settings and its plots.
	/// </summary>
	public class TAoPlotPage : Altova.Xml.Node
	{
		/// <summary>
		/// Each constructor passes its argument to Altova.Xml.Node; the accessors below read and
		/// write child elements of that node, all with an empty namespace.
		/// </summary>
		public TAoPlotPage() : base() {}
		public TAoPlotPage(XmlDocument doc) : base(doc) {}
		public TAoPlotPage(XmlNode node) : base(node) {}
		public TAoPlotPage(Altova.Xml.Node node) : base(node) {}

		#region AoPageSettings accessor methods
		public bool HasAoPageSettings()
		{
			return HasDomChild(NodeType.Element, "", "AoPageSettings");
		}

		public TAoPageSettings AoPageSettings
		{
			// Builds a new TAoPageSettings wrapper on every read and always takes the first
			// AoPageSettings child, so call HasAoPageSettings first when the element may be
			// absent.
			get { return new TAoPageSettings(GetDomChildAt(NodeType.Element, "", "AoPageSettings", 0)); }
		}

		public void AddAoPageSettings(TAoPageSettings newValue)
		{
			// Appends another AoPageSettings element and leaves any existing one in place, so
			// adding twice gives two elements and the getter still returns the first.
			AppendDomElement("", "AoPageSettings", newValue);
		}
		#endregion

		#region AoPlots accessor methods
		public bool HasAoPlots()
		{
			return HasDomChild(NodeType.Element, "", "AoPlots");
		}

		public AoPlotsType GetAoPlots()
		{
			return new AoPlotsType(GetDomChildAt(NodeType.Element, "", "AoPlots", 0));
		}

		public AoPlotsType AoPlots
		{
			// Same lookup as GetAoPlots: the first AoPlots child, wrapped in a new AoPlotsType on
			// each read.
			get { return new AoPlotsType(GetDomChildAt(NodeType.Element, "", "AoPlots", 0)); }
		}

		public void AddAoPlots(AoPlotsType newValue)
		{
			AppendDomElement("", "AoPlots", newValue);
		}

		public AoPlotsCollection MyAoPlotss
		{
			// Each read returns a new collection over this page, and no child is read until it is
			// enumerated.
			get { return new AoPlotsCollection(this); }
		}

		/// <summary>
		/// The AoPlots children, in document order.
		/// </summary>
		public class AoPlotsCollection : IEnumerable
		{
			private readonly TAoPlotPage parent;

			public AoPlotsCollection(TAoPlotPage parent)
			{
				this.parent = parent;
			}

			public IEnumerator GetEnumerator()
			{
				// The count is taken once when enumeration starts, so AoPlots elements appended
				// during the loop are not visited.
				int count = parent.DomChildCount(NodeType.Element, "", "AoPlots");
				for (int i = 0; i < count; i++)
					yield return new AoPlotsType(parent.GetDomChildAt(NodeType.Element, "", "AoPlots", i));
			}
		}
		#endregion
	}
}
