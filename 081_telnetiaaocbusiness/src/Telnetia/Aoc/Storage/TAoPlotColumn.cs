// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A column of a plot type: name, caption, XML schema type, and for the units column its unit or conversion coefficient.
	/// </summary>
	public class TAoPlotColumn : Altova.Xml.Node
	{
		/// <summary>
		/// Built empty, on a document, or around an existing DOM node.
		/// </summary>
		public TAoPlotColumn() : base() {}
		public TAoPlotColumn(XmlDocument doc) : base(doc) {}
		public TAoPlotColumn(XmlNode node) : base(node) {}
		public TAoPlotColumn(Altova.Xml.Node node) : base(node) {}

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
		/// The Caption members read, remove, append or insert text children. GetCaption and Caption
		/// return the same first element.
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

		public void RemoveCaption()
		{
			while (HasDomChild(NodeType.Element, "", "Caption"))
				RemoveDomChildAt(NodeType.Element, "", "Caption", 0);
		}

		public void AddCaption(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Caption", newValue.ToString());
		}

		public void InsertCaptionAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Caption", index, newValue.ToString());
		}
		#endregion

		#region Description accessor methods
		/// <summary>
		/// The Description members follow the Caption pattern but replace by index instead of
		/// inserting.
		/// </summary>
		public bool HasDescription()
		{
			return HasDomChild(NodeType.Element, "", "Description");
		}

		/// <summary>
		/// Reads the first Description element's text.
		/// </summary>
		public SchemaString Description
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Description", 0))); }
		}

		public void RemoveDescription()
		{
			while (HasDomChild(NodeType.Element, "", "Description"))
				RemoveDomChildAt(NodeType.Element, "", "Description", 0);
		}

		public void AddDescription(SchemaString newValue)
		{
			AppendDomChild(NodeType.Element, "", "Description", newValue.ToString());
		}

		/// <summary>
		/// Overwrites the Description at that index, counted among Description elements only.
		/// </summary>
		public void ReplaceDescriptionAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Element, "", "Description", index, newValue.ToString());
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

		#region Coefficient accessor methods
		/// <summary>
		/// The Coefficient members hold a SchemaDecimal in element text.
		/// </summary>
		public bool HasCoefficient()
		{
			return HasDomChild(NodeType.Element, "", "Coefficient");
		}

		/// <summary>
		/// The first Coefficient element's text is parsed as a SchemaDecimal.
		/// </summary>
		public SchemaDecimal Coefficient
		{
			get { return new SchemaDecimal(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Coefficient", 0))); }
		}

		/// <summary>
		/// Removes every Coefficient child.
		/// </summary>
		public void RemoveCoefficient()
		{
			while (HasDomChild(NodeType.Element, "", "Coefficient"))
				RemoveDomChildAt(NodeType.Element, "", "Coefficient", 0);
		}

		public void AddCoefficient(SchemaDecimal newValue)
		{
			AppendDomChild(NodeType.Element, "", "Coefficient", newValue.ToString());
		}

		/// <summary>
		/// Overwrites the Coefficient at that index with newValue's text.
		/// </summary>
		public void ReplaceCoefficientAt(SchemaDecimal newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Element, "", "Coefficient", index, newValue.ToString());
		}
		#endregion

		#region Categories accessor methods
		/// <summary>
		/// Categories are handled exactly as in TAoColumn, as a TNCNameList in element text.
		/// </summary>
		public bool HasCategories()
		{
			return HasDomChild(NodeType.Element, "", "Categories");
		}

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
