// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A whitespace-separated list of integers (the unit ids of a column).
	/// </summary>
	public class TIntegerList : SchemaString
	{
		public TIntegerList() : base() {}
		public TIntegerList(string newValue) : base(newValue) {}
		public TIntegerList(SchemaString newValue) : base(newValue) {}
	}
}
