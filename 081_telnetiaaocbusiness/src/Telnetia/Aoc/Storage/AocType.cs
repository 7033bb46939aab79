// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The root element Aoc of a stored chart design: its plot pages, the plot types it may use and exported plot data.
	/// </summary>
	public class AocType : Altova.Xml.Node
	{
		/// <summary>
		/// Built empty, on a document, or around an existing DOM node.
		/// </summary>
		public AocType() : base() {}
		public AocType(XmlDocument doc) : base(doc) {}
		public AocType(XmlNode node) : base(node) {}
		public AocType(Altova.Xml.Node node) : base(node) {}

		#region AoPlotPage accessor methods
		/// <summary>
		/// Counts the AoPlotPage children afresh on each call.
		/// </summary>
		public int GetAoPlotPageCount()
		{
			return DomChildCount(NodeType.Element, "", "AoPlotPage");
		}

		public int AoPlotPageCount
		{
			get { return DomChildCount(NodeType.Element, "", "AoPlotPage"); }
		}

		public bool HasAoPlotPage()
		{
			return HasDomChild(NodeType.Element, "", "AoPlotPage");
		}

		public AoPlotPageType GetAoPlotPageAt(int index)
		{
			return new AoPlotPageType(GetDomChildAt(NodeType.Element, "", "AoPlotPage", index));
		}

		/// <summary>
		/// Both GetAoPlotPage and the AoPlotPage property return the first page.
		/// </summary>
		public AoPlotPageType GetAoPlotPage()
		{
			return new AoPlotPageType(GetDomChildAt(NodeType.Element, "", "AoPlotPage", 0));
		}

		public AoPlotPageType AoPlotPage
		{
			get { return new AoPlotPageType(GetDomChildAt(NodeType.Element, "", "AoPlotPage", 0)); }
		}

		/// <summary>
		/// Keeps removing the first page until none is left, so every page goes.
		/// </summary>
		public void RemoveAoPlotPage()
		{
			while (HasDomChild(NodeType.Element, "", "AoPlotPage"))
				RemoveDomChildAt(NodeType.Element, "", "AoPlotPage", 0);
		}

		public void AddAoPlotPage(AoPlotPageType newValue)
		{
			AppendDomElement("", "AoPlotPage", newValue);
		}

		/// <summary>
		/// Creates a new view on each call. Nothing is read until enumeration starts.
		/// </summary>
		public AoPlotPageCollection MyAoPlotPages
		{
			get { return new AoPlotPageCollection(this); }
		}

		/// <summary>
		/// The AoPlotPage children, in document order.
		/// </summary>
		public class AoPlotPageCollection : IEnumerable
		{
			private readonly AocType parent;

			public AoPlotPageCollection(AocType parent)
			{
				this.parent = parent;
			}

			public IEnumerator GetEnumerator()
			{
				// The count is taken once, when enumeration starts. Adding or removing pages while
				// enumerating shifts the indexes that are read.
				int count = parent.DomChildCount(NodeType.Element, "", "AoPlotPage");
				for (int i = 0; i < count; i++)
					yield return new AoPlotPageType(parent.GetDomChildAt(NodeType.Element, "", "AoPlotPage", i));
			}
		}
		#endregion

		#region AoPlotTypes accessor methods
		/// <summary>
		/// The method and the property both read the first AoPlotTypes child.
		/// </summary>
		public AoPlotTypesType GetAoPlotTypes()
		{
			return new AoPlotTypesType(GetDomChildAt(NodeType.Element, "", "AoPlotTypes", 0));
		}

		public AoPlotTypesType AoPlotTypes
		{
			get { return new AoPlotTypesType(GetDomChildAt(NodeType.Element, "", "AoPlotTypes", 0)); }
		}

		public void AddAoPlotTypes(AoPlotTypesType newValue)
		{
			AppendDomElement("", "AoPlotTypes", newValue);
		}
		#endregion

		#region AoData accessor methods
		public int GetAoDataCount()
		{
			return DomChildCount(NodeType.Element, "", "AoData");
		}

		public AoDataType AoData
		{
			get { return new AoDataType(GetDomChildAt(NodeType.Element, "", "AoData", 0)); }
		}

		/// <summary>
		/// Removes every AoData child, always taking index 0.
		/// </summary>
		public void RemoveAoData()
		{
			while (HasDomChild(NodeType.Element, "", "AoData"))
				RemoveDomChildAt(NodeType.Element, "", "AoData", 0);
		}

		public void AddAoData(AoDataType newValue)
		{
			AppendDomElement("", "AoData", newValue);
		}
		#endregion
	}
}
