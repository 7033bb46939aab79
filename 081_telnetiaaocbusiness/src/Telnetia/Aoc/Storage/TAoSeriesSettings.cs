// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The settings of one series (or of the template lines): named serialized items.
	/// </summary>
	public class TAoSeriesSettings : Altova.Xml.Node
	{
		/// <summary>
		/// Constructors pass their argument to Altova.Xml.Node; the settings hold Id text elements
		/// and an AoSettingsItems element child.
		/// </summary>
		public TAoSeriesSettings() : base() {}
		public TAoSeriesSettings(XmlDocument doc) : base(doc) {}
		public TAoSeriesSettings(XmlNode node) : base(node) {}
		public TAoSeriesSettings(Altova.Xml.Node node) : base(node) {}

		#region Id accessor methods
		public int IdCount
		{
			// Counts every Id; Id and GetId read only the first one.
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
			// Appends a further Id text element and does not replace the first.
			AppendDomChild(NodeType.Element, "", "Id", newValue.ToString());
		}

		public void InsertIdAt(SchemaString newValue, int index)
		{
			InsertDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}

		public void ReplaceIdAt(SchemaString newValue, int index)
		{
			// Replaces the Id at index among Id siblings; index 0 is the Id that the property
			// reads.
			ReplaceDomChildAt(NodeType.Element, "", "Id", index, newValue.ToString());
		}
		#endregion

		#region AoSettingsItems accessor methods
		public bool HasAoSettingsItems()
		{
			return HasDomChild(NodeType.Element, "", "AoSettingsItems");
		}

		public AoSettingsItemsType GetAoSettingsItems()
		{
			// Wraps the first AoSettingsItems child in a new AoSettingsItemsType; check
			// HasAoSettingsItems when it may be absent.
			return new AoSettingsItemsType(GetDomChildAt(NodeType.Element, "", "AoSettingsItems", 0));
		}

		public AoSettingsItemsType AoSettingsItems
		{
			get { return new AoSettingsItemsType(GetDomChildAt(NodeType.Element, "", "AoSettingsItems", 0)); }
		}

		public void AddAoSettingsItems(AoSettingsItemsType newValue)
		{
			// Appends after any existing AoSettingsItems, so adding twice leaves two and the
			// getters still return the first.
			AppendDomElement("", "AoSettingsItems", newValue);
		}
		#endregion
	}
}
