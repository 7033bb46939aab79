// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A source schema: the columns of a query, each with its mapping to plot columns.
	/// </summary>
	public class TAoSchema2 : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; the schema has Id text elements and
		/// a repeated AoColumn element child.
		/// </summary>
		public TAoSchema2() : base() {}
		public TAoSchema2(XmlDocument doc) : base(doc) {}
		public TAoSchema2(XmlNode node) : base(node) {}
		public TAoSchema2(Altova.Xml.Node node) : base(node) {}

		#region Id accessor methods
		public int IdCount
		{
			// Counts every Id element; Id and GetId read only the first of them.
			get { return DomChildCount(NodeType.Element, "", "Id"); }
		}

		public bool HasId()
		{
			return HasDomChild(NodeType.Element, "", "Id");
		}

		public SchemaString GetId()
		{
			return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Id", 0)));
		}

		public SchemaString Id
		{
			get { return new SchemaString(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "Id", 0))); }
		}

		public void AddId(SchemaString newValue)
		{
			// Appends another Id element after any existing one and does not replace it.
			AppendDomChild(NodeType.Element, "", "Id", newValue.ToString());
		}

		public void InsertIdAt(SchemaString newValue, int index)
		{
			// index counts only Id siblings, so index 0 puts the new Id before the current first
			// one.
			InsertDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}

		public void ReplaceIdAt(SchemaString newValue, int index)
		{
			ReplaceDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}
		#endregion

		#region AoColumn accessor methods
		public int GetAoColumnCount()
		{
			return DomChildCount(NodeType.Element, "", "AoColumn");
		}

		public int AoColumnCount
		{
			// Valid indexes for GetAoColumnAt run from 0 to this count minus one.
			get { return DomChildCount(NodeType.Element, "", "AoColumn"); }
		}

		public TAoColumn GetAoColumnAt(int index)
		{
			// Wraps the AoColumn at index, in document order among AoColumn siblings, in a new
			// TAoColumn.
			return new TAoColumn(GetDomChildAt(NodeType.Element, "", "AoColumn", index));
		}

		public TAoColumn AoColumn
		{
			get { return new TAoColumn(GetDomChildAt(NodeType.Element, "", "AoColumn", 0)); }
		}

		public AoColumnCollection MyAoColumns
		{
			get { return new AoColumnCollection(this); }
		}

		/// <summary>
		/// The AoColumn children, in document order.
		/// </summary>
		public class AoColumnCollection : IEnumerable
		{
			private readonly TAoSchema2 parent;

			public AoColumnCollection(TAoSchema2 parent)
			{
				this.parent = parent;
			}

			public IEnumerator GetEnumerator()
			{
				// Counted once when enumeration starts; each column is then fetched by position,
				// so the collection yields columns in the order GetAoColumnAt numbers them.
				int count = parent.DomChildCount(NodeType.Element, "", "AoColumn");
				for (int i = 0; i < count; i++)
					yield return new TAoColumn(parent.GetDomChildAt(NodeType.Element, "", "AoColumn", i));
			}
		}
		#endregion
	}
}
