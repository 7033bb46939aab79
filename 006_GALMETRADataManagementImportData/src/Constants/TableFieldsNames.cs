/*
 * Shared string constants naming the location table, its coordinate, coordinate type and unit
 * columns, the project ID field and a file name.
 */
namespace GALMETRA.DataManagement.ImportData.Constants
{
	public class TableFieldsNames
	{
		public const string LocationTable = "plocation";

		public const string CoordinateField = "Coordinate";

		public const string CoordinateTypeField = "CoordinateType";

		public const string UnitField = "Unit";

		public const string ProjectID = "ID";

		public const string HGBFile = "hgb.telnetia";
	}
}
