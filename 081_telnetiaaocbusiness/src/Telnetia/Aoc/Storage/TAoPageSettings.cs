// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The settings of a plot page: serialized items (PlotPageSettings).
	/// </summary>
	public class TAoPageSettings : Altova.Xml.Node
	{
		public TAoPageSettings() : base() {}
		public TAoPageSettings(XmlDocument doc) : base(doc) {}
		public TAoPageSettings(XmlNode node) : base(node) {}
		public TAoPageSettings(Altova.Xml.Node node) : base(node) {}

		#region AoSettingsItems accessor methods
		public bool HasAoSettingsItems()
		{
			return HasDomChild(NodeType.Element, "", "AoSettingsItems");
		}

		public TStringList2 GetAoSettingsItems()
		{
			return new TStringList2(GetDomChildAt(NodeType.Element, "", "AoSettingsItems", 0));
		}

		public TStringList2 AoSettingsItems
		{
			get { return new TStringList2(GetDomChildAt(NodeType.Element, "", "AoSettingsItems", 0)); }
		}

		public void AddAoSettingsItems(TStringList2 newValue)
		{
			AppendDomElement("", "AoSettingsItems", newValue);
		}
		#endregion
	}
}
