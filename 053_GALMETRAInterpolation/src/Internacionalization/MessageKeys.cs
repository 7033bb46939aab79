/*
 * Looks up localized strings and objects by key in the executing assembly's embedded Messages
 * resources, through one shared static ResourceManager.
 */
namespace GALMETRA.Interpolation.Internacionalization
{
    using System.Reflection;
	using System.Resources;

	/// <summary>
	/// Summary description for MessageKeys.
	/// </summary>
	internal class MessageKeys
	{
		private static ResourceManager resources = new ResourceManager("GALMETRA.Interpolation.Internacionalization.Messages", Assembly.GetExecutingAssembly());

		/// <summary>
		/// GetString returns null when the key is absent from the resources.
		/// </summary>
		public static string get(string key)
		{
			return resources.GetString(key);
		}

		public static object getObject(string key)
		{
			return MessageKeys.resources.GetObject(key);
		}
	}
}
