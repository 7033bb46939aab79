// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
using Altova.Types;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// A whitespace-separated list of doubles (the unit powers of a column).
	/// </summary>
	public class TDoubleList : SchemaString
	{
		public TDoubleList() : base() {}
		public TDoubleList(string newValue) : base(newValue) {}
		public TDoubleList(SchemaString newValue) : base(newValue) {}
	}
}
