// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using System;
using System.Collections;
using System.Xml;
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The settings of a plot: serialized items (PlotSettings, then the ND factor).
	/// </summary>
	public class TAoPlotSettings : Altova.Xml.Node
	{
		public TAoPlotSettings() : base() {}
		public TAoPlotSettings(XmlDocument doc) : base(doc) {}
		public TAoPlotSettings(XmlNode node) : base(node) {}
		public TAoPlotSettings(Altova.Xml.Node node) : base(node) {}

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
