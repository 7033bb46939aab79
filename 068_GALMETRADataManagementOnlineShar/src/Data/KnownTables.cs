/*
 * Resolves the online sharing table by its Structure name through the base GetTable, anew on every
 * access.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.OnlineSharing.Data
{
	public class KnownTables : Core.Data.KnownTables
	{
		public static Table OnlineSharing
		{
			get { return Core.Data.KnownTables.GetTable(Structure.OnlineSharing.TableName); }
		}
	}
}
