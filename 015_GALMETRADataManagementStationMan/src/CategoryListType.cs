/*
 * Defines two category list kinds, splitting station-related from non-station-related categories.
 */
namespace GALMETRA.DataManagement.StationManager
{
	public enum CategoryListType
	{
		StationRelated = 0,
		NonStationRelated = 1,
	}
}
