/*
 * Holds the table and column names of the two well profile tables that have fixed names, as const
 * strings used by KnownTables and KnownFields.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles.Data
{
    internal class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public Structure()
            : base()
        {
        }

        #region Tables

        #region Well Profile

        /// <summary>
        /// TableName BHLP is the table that KnownTables.WellProfileTemplate loads, and the other
        /// constants are its column names. Note that Id is lowercase "id" while FolderId is
        /// "FolderID".
        /// </summary>
        public struct BHLPTemplate
        {
            public const string TableName = "BHLP";
            public const string Id = "id";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string Design = "Design";
            public const string Type = "Type";
            public const string Description = "Description";
            public const string FolderId = "FolderID";
        }

        public struct WellProfileAnnotation
        {
            public const string TableName = "WellProfileAnnotation";
            public const string StationId = "Station_Id";
            public const string TemplateId = "Template_Id";
            public const string Annotations = "Annotations";
        }

        #endregion

        #endregion
    }
}
