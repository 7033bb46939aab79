// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A target schema: the columns a plot type draws from.
	/// </summary>
	public class TAoPlotSchema : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; Caption, Description and PlotType
		/// are stored as element text, while AoPlotColumn is a repeated element child of the
		/// wrapped node.
		/// </summary>
		public TAoPlotSchema() : base() {}
		public TAoPlotSchema(XmlDocument doc) : base(doc) {}
		public TAoPlotSchema(XmlNode node) : base(node) {}
		public TAoPlotSchema(Altova.Xml.Node node) : base(node) {}

		#region Caption accessor methods
		public bool HasCaption()
		{
			return HasDomChild(NodeType.Element, "", "Caption");
		}

		public SchemaString GetCaption()
		{
			// Reads the text of the first Caption element and wraps it as a SchemaString; any
			// later Caption elements are ignored.
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Caption", 0)));
		}

		public SchemaString Caption
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Caption", 0))); }
		}

		public void RemoveCaption()
		{
			// Removes index 0 until no Caption is left, so every Caption goes, and nothing happens
			// when there is none.
			while (HasDomChild(NodeType.Element, "", "Caption"))
				RemoveDomChildAt(NodeType.Element, "", "Caption", 0);
		}

		public void AddCaption(SchemaString newValue)
		{
			// Stores newValue.ToString() as the text of a new Caption appended after any existing
			// one; call RemoveCaption first to keep exactly one.
			AppendDomChild(NodeType.Element, "", "Caption", newValue.ToString());
		}

		public void InsertCaptionAt(SchemaString newValue, int index)
		{
			// index counts only Caption siblings, so index 0 places the new Caption before the
			// first existing one.
			InsertDomChildAt(NodeType.Element, "", "Caption", index, newValue.ToString());
		}
		#endregion

		#region Description accessor methods
		public bool HasDescription()
		{
			return HasDomChild(NodeType.Element, "", "Description");
		}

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

		public void ReplaceDescriptionAt(SchemaString newValue, int index)
		{
			// Overwrites the Description at index among Description siblings and keeps its
			// position; index 0 is the Description that the property reads.
			ReplaceDomChildAt(NodeType.Element, "", "Description", index, newValue.ToString());
		}
		#endregion

		#region PlotType accessor methods
		public SchemaLong GetPlotType()
		{
			return new SchemaLong(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "PlotType", 0)));
		}

		public SchemaLong PlotType
		{
			// The element text goes through SchemaLong, so PlotType is read as a whole number.
			get { return new SchemaLong(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "PlotType", 0))); }
		}

		public void AddPlotType(SchemaLong newValue)
		{
			AppendDomChild(NodeType.Element, "", "PlotType", newValue.ToString());
		}
		#endregion

		#region AoPlotColumn accessor methods
		public int GetAoPlotColumnCount()
		{
			return DomChildCount(NodeType.Element, "", "AoPlotColumn");
		}

		public int AoPlotColumnCount
		{
			// Counts AoPlotColumn children directly; valid indexes for GetAoPlotColumnAt run from
			// 0 to this count minus one.
			get { return DomChildCount(NodeType.Element, "", "AoPlotColumn"); }
		}

		public TAoPlotColumn GetAoPlotColumnAt(int index)
		{
			return new TAoPlotColumn(GetDomChildAt(NodeType.Element, "", "AoPlotColumn", index));
		}

		public TAoPlotColumn AoPlotColumn
		{
			get { return new TAoPlotColumn(GetDomChildAt(NodeType.Element, "", "AoPlotColumn", 0)); }
		}

		public void AddAoPlotColumn(TAoPlotColumn newValue)
		{
			// Appends the column after the existing ones, so its index becomes the
			// AoPlotColumnCount read just before the call, e.g. 3 when three columns exist.
			AppendDomElement("", "AoPlotColumn", newValue);
		}

		public AoPlotColumnCollection MyAoPlotColumns
		{
			get { return new AoPlotColumnCollection(this); }
		}

		/// <summary>
		/// The AoPlotColumn children, in document order.
		/// </summary>
		public class AoPlotColumnCollection : IEnumerable
		{
			private readonly TAoPlotSchema parent;

			public AoPlotColumnCollection(TAoPlotSchema parent)
			{
				this.parent = parent;
			}

			public IEnumerator GetEnumerator()
			{
				// Counted once at the start; each column is then fetched by its position and
				// yielded as a new TAoPlotColumn wrapper.
				int count = parent.DomChildCount(NodeType.Element, "", "AoPlotColumn");
				for (int i = 0; i < count; i++)
					yield return new TAoPlotColumn(parent.GetDomChildAt(NodeType.Element, "", "AoPlotColumn", i));
			}
		}
		#endregion
	}
}
