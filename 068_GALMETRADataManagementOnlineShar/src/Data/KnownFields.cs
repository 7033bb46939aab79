/*
 * Exposes each column of the online sharing table as a Field for building queries. Every getter
 * resolves the table through KnownTables.OnlineSharing on each access and indexes it with the
 * matching Structure column-name constant, so a column name is kept in one place only.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.OnlineSharing.Data
{
	public class KnownFields : Core.Data.KnownFields
	{
		public static class OnlineSharing
		{
			public static Field Id
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.Id]; }
			}

			public static Field Project
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.Project]; }
			}

			public static Field FolderId
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.FolderId]; }
			}

			public static Field Configuration
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.Configuration]; }
			}

			public static Field Name
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.Name]; }
			}

			public static Field ModuleId
			{
				get { return KnownTables.OnlineSharing[Structure.OnlineSharing.ModuleId]; }
			}
		}
	}
}
