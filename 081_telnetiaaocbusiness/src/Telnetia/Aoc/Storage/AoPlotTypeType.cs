// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The element AoPlotType of a plot template: the plot type (telnetia.aoc.Shared.enPlotTypes) as xs:long.
	/// </summary>
	public class AoPlotTypeType : SchemaLong
	{
		public AoPlotTypeType() : base() {}
		public AoPlotTypeType(string newValue) : base(newValue) {}
		public AoPlotTypeType(SchemaLong newValue) : base(newValue) {}
	}
}
