// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A column of a query: name, caption, XML schema type, its mappings to plot columns, its grouping flags and units.
	/// </summary>
	public class TAoColumn : Altova.Xml.Node
	{
		/// <summary>
		/// Built empty, on a document, or around an existing DOM node.
		/// </summary>
		public TAoColumn() : base() {}
		public TAoColumn(XmlDocument doc) : base(doc) {}
		public TAoColumn(XmlNode node) : base(node) {}
		public TAoColumn(Altova.Xml.Node node) : base(node) {}

		#region Name accessor methods
		/// <summary>
		/// Reads the first Name child's text on every access and caches nothing.
		/// </summary>
		public SchemaString Name
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Name", 0))); }
		}

		public void AddName(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Name", newValue.ToString());
		}
		#endregion

		#region Caption accessor methods
		/// <summary>
		/// The Caption members read, remove or insert text children. GetCaption and Caption return
		/// the same first element.
		/// </summary>
		public bool HasCaption()
		{
			return HasDomChild(NodeType.Element, "", "Caption");
		}

		public SchemaString GetCaption()
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Caption", 0)));
		}

		public SchemaString Caption
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Caption", 0))); }
		}

		/// <summary>
		/// Removes every Caption, not just the first.
		/// </summary>
		public void RemoveCaption()
		{
			while (HasDomChild(NodeType.Element, "", "Caption"))
				RemoveDomChildAt(NodeType.Element, "", "Caption", 0);
		}

		/// <summary>
		/// Appends a Caption after any existing ones.
		/// </summary>
		public void AddCaption(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Caption", newValue.ToString());
		}

		/// <summary>
		/// Inserts at the given position among Caption elements.
		/// </summary>
		public void InsertCaptionAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Caption", index, newValue.ToString());
		}
		#endregion

		#region Type2 accessor methods
		/// <summary>
		/// Type2 maps to the element named "Type".
		/// </summary>
		public SchemaString GetType2()
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Type", 0)));
		}

		public SchemaString Type2
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Type", 0))); }
		}

		public void AddType2(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Type", newValue.ToString());
		}
		#endregion

		#region IsPlotGrouping accessor methods
		/// <summary>
		/// The IsPlotGrouping members follow the same pattern as Caption but carry a SchemaBoolean.
		/// </summary>
		public bool HasIsPlotGrouping()
		{
			return HasDomChild(NodeType.Element, "", "IsPlotGrouping");
		}

		/// <summary>
		/// The text of the first IsPlotGrouping element is parsed as a SchemaBoolean.
		/// </summary>
		public SchemaBoolean IsPlotGrouping
		{
			get { return new SchemaBoolean(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "IsPlotGrouping", 0))); }
		}

		/// <summary>
		/// Removes every IsPlotGrouping child.
		/// </summary>
		public void RemoveIsPlotGrouping()
		{
			while (HasDomChild(NodeType.Element, "", "IsPlotGrouping"))
				RemoveDomChildAt(NodeType.Element, "", "IsPlotGrouping", 0);
		}

		public void AddIsPlotGrouping(SchemaBoolean newValue)
		{
			AppendDomChild(NodeType.Element, "", "IsPlotGrouping", newValue.ToString());
		}

		public void InsertIsPlotGroupingAt(SchemaBoolean newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "IsPlotGrouping", index, newValue.ToString());
		}
		#endregion

		#region IsSeriesGouping accessor methods
		/// <summary>
		/// IsSeriesGouping is the element name used here, spelled as it stands, and it works like
		/// IsPlotGrouping.
		/// </summary>
		public bool HasIsSeriesGouping()
		{
			return HasDomChild(NodeType.Element, "", "IsSeriesGouping");
		}

		public SchemaBoolean IsSeriesGouping
		{
			get { return new SchemaBoolean(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "IsSeriesGouping", 0))); }
		}

		public void RemoveIsSeriesGouping()
		{
			while (HasDomChild(NodeType.Element, "", "IsSeriesGouping"))
				RemoveDomChildAt(NodeType.Element, "", "IsSeriesGouping", 0);
		}

		public void AddIsSeriesGouping(SchemaBoolean newValue)
		{
			AppendDomChild(NodeType.Element, "", "IsSeriesGouping", newValue.ToString());
		}

		public void InsertIsSeriesGoupingAt(SchemaBoolean newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "IsSeriesGouping", index, newValue.ToString());
		}
		#endregion

		#region MapTo accessor methods
		/// <summary>
		/// MapTo is the only repeated element child of a column; these members count it, read it by
		/// index, remove it and append it.
		/// </summary>
		public int GetMapToCount()
		{
			return DomChildCount(NodeType.Element, "", "MapTo");
		}

		public int MapToCount
		{
			get { return DomChildCount(NodeType.Element, "", "MapTo"); }
		}

		public bool HasMapTo()
		{
			return HasDomChild(NodeType.Element, "", "MapTo");
		}

		/// <summary>
		/// Wraps the MapTo element at the given index.
		/// </summary>
		public MapToType GetMapToAt(int index)
		{
			return new MapToType(GetDomChildAt(NodeType.Element, "", "MapTo", index));
		}

		/// <summary>
		/// Always the first MapTo.
		/// </summary>
		public MapToType MapTo
		{
			get { return new MapToType(GetDomChildAt(NodeType.Element, "", "MapTo", 0)); }
		}

		/// <summary>
		/// Later MapTo indexes shift down by one after a removal.
		/// </summary>
		public void RemoveMapToAt(int index)
		{
			RemoveDomChildAt(NodeType.Element, "", "MapTo", index);
		}

		/// <summary>
		/// Clears all MapTo children by repeatedly removing index 0.
		/// </summary>
		public void RemoveMapTo()
		{
			while (HasDomChild(NodeType.Element, "", "MapTo"))
				RemoveDomChildAt(NodeType.Element, "", "MapTo", 0);
		}

		/// <summary>
		/// Appends the given element wrapper after the existing MapTo children.
		/// </summary>
		public void AddMapTo(MapToType newValue)
		{
			AppendDomElement("", "MapTo", newValue);
		}
		#endregion

		#region Categories accessor methods
		public bool HasCategories()
		{
			return HasDomChild(NodeType.Element, "", "Categories");
		}

		/// <summary>
		/// The Categories element's text is read as a TNCNameList.
		/// </summary>
		public TNCNameList GetCategories()
		{
			return new TNCNameList(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Categories", 0)));
		}

		public TNCNameList Categories
		{
			get { return new TNCNameList(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Categories", 0))); }
		}

		public void RemoveCategories()
		{
			while (HasDomChild(NodeType.Element, "", "Categories"))
				RemoveDomChildAt(NodeType.Element, "", "Categories", 0);
		}

		/// <summary>
		/// Writes newValue's text as a new Categories element at that position.
		/// </summary>
		public void InsertCategoriesAt(TNCNameList newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Categories", index, newValue.ToString());
		}
		#endregion

		#region Powers accessor methods
		public bool HasPowers()
		{
			return HasDomChild(NodeType.Element, "", "Powers");
		}

		/// <summary>
		/// The Powers element's text is read as a TDoubleList.
		/// </summary>
		public TDoubleList Powers
		{
			get { return new TDoubleList(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Powers", 0))); }
		}

		/// <summary>
		/// Inserts Powers at the given position, storing newValue's text.
		/// </summary>
		public void InsertPowersAt(TDoubleList newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Powers", index, newValue.ToString());
		}
		#endregion

		#region Ids accessor methods
		public bool HasIds()
		{
			return HasDomChild(NodeType.Element, "", "Ids");
		}

		/// <summary>
		/// The Ids element's text is read as a TIntegerList.
		/// </summary>
		public TIntegerList Ids
		{
			get { return new TIntegerList(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Ids", 0))); }
		}

		public void RemoveIds()
		{
			while (HasDomChild(NodeType.Element, "", "Ids"))
				RemoveDomChildAt(NodeType.Element, "", "Ids", 0);
		}

		/// <summary>
		/// Inserts Ids at the given position, storing newValue's text.
		/// </summary>
		public void InsertIdsAt(TIntegerList newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Ids", index, newValue.ToString());
		}
		#endregion
	}
}
