/*
 * Exposes the text key "MapSettings" as a static string field.
 */
namespace GALMETRA.DataManagement.MapManager.Constants
{
	public class ProjectSettings
	{
		public static string MapSettings = "MapSettings";
	}
}
