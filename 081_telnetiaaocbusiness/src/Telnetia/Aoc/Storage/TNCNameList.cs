// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A whitespace-separated list of NCNames (the unit categories of a column).
	/// </summary>
	public class TNCNameList : SchemaString
	{
		public TNCNameList() : base() {}
		public TNCNameList(string newValue) : base(newValue) {}
		public TNCNameList(SchemaString newValue) : base(newValue) {}
	}
}
