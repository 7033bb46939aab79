// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A plot template: its name, plot type, target schema (plot columns), source schema (query columns and their mapping), plot settings and series settings.
	/// </summary>
	public class TAoPlotTemplate : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; Id and AoPlotType are element text,
		/// the two schemas and the plot settings are single element children, and AoSeriesSettings
		/// repeats.
		/// </summary>
		public TAoPlotTemplate() : base() {}
		public TAoPlotTemplate(XmlDocument doc) : base(doc) {}
		public TAoPlotTemplate(XmlNode node) : base(node) {}
		public TAoPlotTemplate(Altova.Xml.Node node) : base(node) {}

		#region Id accessor methods
		public int IdCount
		{
			// More than one Id element may exist: this counts them all, while Id and GetId read
			// only the first.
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
			// Appends a further Id text element and keeps the existing ones, so a template that
			// already has an Id ends up with two.
			AppendDomChild(NodeType.Element, "", "Id", newValue.ToString());
		}

		public void InsertIdAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}

		public void ReplaceIdAt(SchemaString newValue, int index)
		{
			// Replaces the text of the Id at index among Id siblings only; index 0 is the Id that
			// the property reads.
			ReplaceDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}
		#endregion

		#region AoPlotType accessor methods
		public AoPlotTypeType GetAoPlotType()
		{
			// Reads the text of the first AoPlotType element and converts it through
			// AoPlotTypeType.
			return new AoPlotTypeType(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "AoPlotType", 0)));
		}

		public AoPlotTypeType AoPlotType
		{
			get { return new AoPlotTypeType(GetDomNodeValue(GetDomChildAt(NodeType.Element, "", "AoPlotType", 0))); }
		}

		public void AddAoPlotType(AoPlotTypeType newValue)
		{
			AppendDomChild(NodeType.Element, "", "AoPlotType", newValue.ToString());
		}
		#endregion

		#region AoTgtSchema accessor methods
		public AoTgtSchemaType GetAoTgtSchema()
		{
			return new AoTgtSchemaType(GetDomChildAt(NodeType.Element, "", "AoTgtSchema", 0));
		}

		public AoTgtSchemaType AoTgtSchema
		{
			// Wraps the first AoTgtSchema child in a new AoTgtSchemaType on every read, so two
			// reads give two distinct objects.
			get { return new AoTgtSchemaType(GetDomChildAt(NodeType.Element, "", "AoTgtSchema", 0)); }
		}

		public void AddAoTgtSchema(AoTgtSchemaType newValue)
		{
			AppendDomElement("", "AoTgtSchema", newValue);
		}
		#endregion

		#region AoSrcSchema accessor methods
		public bool HasAoSrcSchema()
		{
			return HasDomChild(NodeType.Element, "", "AoSrcSchema");
		}

		public AoSrcSchemaType GetAoSrcSchema()
		{
			return new AoSrcSchemaType(GetDomChildAt(NodeType.Element, "", "AoSrcSchema", 0));
		}

		public AoSrcSchemaType AoSrcSchema
		{
			get { return new AoSrcSchemaType(GetDomChildAt(NodeType.Element, "", "AoSrcSchema", 0)); }
		}

		public void RemoveAoSrcSchema()
		{
			// Loops on index 0 so that every AoSrcSchema child is removed; when there is none it
			// does nothing.
			while (HasDomChild(NodeType.Element, "", "AoSrcSchema"))
				RemoveDomChildAt(NodeType.Element, "", "AoSrcSchema", 0);
		}

		public void AddAoSrcSchema(AoSrcSchemaType newValue)
		{
			// Appends after any existing AoSrcSchema; to swap the source schema, call
			// RemoveAoSrcSchema first or use ReplaceAoSrcSchemaAt.
			AppendDomElement("", "AoSrcSchema", newValue);
		}

		public void ReplaceAoSrcSchemaAt(AoSrcSchemaType newValue, int index)
		{
			// Puts newValue in place of the AoSrcSchema at index, so its position among its
			// siblings is kept.
			ReplaceDomElementAt("", "AoSrcSchema", index, newValue);
		}
		#endregion

		#region AoPlotSettings accessor methods
		public bool HasAoPlotSettings()
		{
			return HasDomChild(NodeType.Element, "", "AoPlotSettings");
		}

		public TAoPlotSettings AoPlotSettings
		{
			get { return new TAoPlotSettings(GetDomChildAt(NodeType.Element, "", "AoPlotSettings", 0)); }
		}

		public void AddAoPlotSettings(TAoPlotSettings newValue)
		{
			AppendDomElement("", "AoPlotSettings", newValue);
		}
		#endregion

		#region AoSeriesSettings accessor methods
		public int GetAoSeriesSettingsCount()
		{
			return DomChildCount(NodeType.Element, "", "AoSeriesSettings");
		}

		public int AoSeriesSettingsCount
		{
			// Valid indexes for GetAoSeriesSettingsAt and RemoveAoSeriesSettingsAt run from 0 to
			// this count minus one.
			get { return DomChildCount(NodeType.Element, "", "AoSeriesSettings"); }
		}

		public bool HasAoSeriesSettings()
		{
			return HasDomChild(NodeType.Element, "", "AoSeriesSettings");
		}

		public TAoSeriesSettings GetAoSeriesSettingsAt(int index)
		{
			return new TAoSeriesSettings(GetDomChildAt(NodeType.Element, "", "AoSeriesSettings", index));
		}

		public TAoSeriesSettings AoSeriesSettings
		{
			get { return new TAoSeriesSettings(GetDomChildAt(NodeType.Element, "", "AoSeriesSettings", 0)); }
		}

		public void RemoveAoSeriesSettingsAt(int index)
		{
			// Later series settings shift down by one: with three elements, removing index 0 turns
			// the former index 1 into index 0, so remove from the end when deleting several.
			RemoveDomChildAt(NodeType.Element, "", "AoSeriesSettings", index);
		}

		public void AddAoSeriesSettings(TAoSeriesSettings newValue)
		{
			// New series settings go after the existing ones and are reached at the previous count
			// as their index.
			AppendDomElement("", "AoSeriesSettings", newValue);
		}

		public AoSeriesSettingsCollection MyAoSeriesSettingss
		{
			get { return new AoSeriesSettingsCollection(this); }
		}

		/// <summary>
		/// The AoSeriesSettings children, in document order.
		/// </summary>
		public class AoSeriesSettingsCollection : IEnumerable
		{
			private readonly TAoPlotTemplate parent;

			public AoSeriesSettingsCollection(TAoPlotTemplate parent)
			{
				this.parent = parent;
			}

			public IEnumerator GetEnumerator()
			{
				// The count is fixed when enumeration begins, so appending or removing series
				// settings during the loop changes which elements the indexes reach.
				int count = parent.DomChildCount(NodeType.Element, "", "AoSeriesSettings");
				for (int i = 0; i < count; i++)
					yield return new TAoSeriesSettings(parent.GetDomChildAt(NodeType.Element, "", "AoSeriesSettings", i));
			}
		}
		#endregion
	}
}
