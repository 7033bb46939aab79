namespace GALMETRA.DataManagement.OnlineSharing.Data
{
	public class Structure : Core.Data.Structure
	{
		public class OnlineSharing
        {
            /// <summary>
            /// Database table name; the constants below must match its column names. The
            /// configurations are module data (ModuleId 10, online sharing): opening a project
            /// moves those of the former OnlineSharingConfiguration table there (ModuleDataPorter).
            /// </summary>
            public static string TableName = "SYS_ModuleData";

            public const string Id = "Id";
            public const string Project = "Project_Id";
            public const string Name = "Name";
            public const string FolderId = "Folder_Id";
            public const string Configuration = "Data";
            public const string ModuleId = "ModuleId";
        }
	}
}
