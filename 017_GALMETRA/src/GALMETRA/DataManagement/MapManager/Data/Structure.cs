/*
 * Nests the "Map" table name and its column names as constants inside a subclass of the core
 * Structure class, so code can reach them as Structure.Map.Name.
 */
using System;

namespace GALMETRA.DataManagement.MapManager.Data
{
    public class Structure : Core.Data.Structure
    {
        public struct Map
        {
            public const string TableName = "Map";
            public const string Id = "id";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string FolderId = "FolderID";
            public const string Data = "Data";
            public const string Version = "Version";
        }
    }
}
