namespace GALMETRA.DataManagement.OnlineSharing.Data
{
	public class Structure : Core.Data.Structure
	{
		public class OnlineSharing
        {
            /// <summary>
            /// Database table name; the constants below must match its column names.
            /// </summary>
            public static string TableName = "OnlineSharingConfiguration";

            public const string Id = "Id";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string FolderId = "FolderId";
            public const string Configuration = "Configuration";
        }
	}
}
