/*
 * Resolves localized strings and objects from this assembly's embedded "Messages" resources
 * through one shared ResourceManager, which uses the current UI culture. get returns null for a
 * key that has no entry.
 */
using System.Reflection;
using System.Resources;

namespace telnetia.aoc.business.internacionalization
{
	/// <summary>
	/// Summary description for Messages.
	/// </summary>
	public class Messages
	{
		public Messages()
		{
		}

		static ResourceManager resources = new ResourceManager(
			"telnetia.aoc.business.internacionalization.Messages", 
			Assembly.GetExecutingAssembly()
			);

		public static string get(string key)
		{
			return resources.GetString(key);
		}

		/// <summary>
		/// Returns resource's object
		/// </summary>
		public static object getObject(string key)
		{
			return resources.GetObject(key);
		}
	}
}
