using System.Collections;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// The property commands of an adapter, kept in name order (CommandComparer, case-insensitive)
	/// and found by their name, "full type name.property".
	/// </summary>
	public class PropertyCommands : CollectionBase
	{
		private static readonly IComparer comparer = new CommandComparer();

		/// <summary>
		/// Adds a command at its place in name order and returns that index.
		/// </summary>
		public int Add(PropertyCommand command)
		{
			int index = 0;
			while (index < InnerList.Count && comparer.Compare(InnerList[index], command) < 0)
				index++;
			InnerList.Insert(index, command);
			return index;
		}

		public PropertyCommand this[int index]
		{
			get { return (PropertyCommand)InnerList[index]; }
		}

		/// <summary>
		/// The command of that name, or null.
		/// </summary>
		public PropertyCommand this[string name]
		{
			get
			{
				int index = InnerList.BinarySearch(new PropertyCommand(name), comparer);
				return index < 0 ? null : (PropertyCommand)InnerList[index];
			}
		}
	}
}
