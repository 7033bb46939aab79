/*
 * Holds the raw table and column names for the well-profile template and annotation tables as
 * compile-time constants, on top of the core Structure.
 */
using System;

namespace GALMETRA.DataManagement.WellProfiles.Data
{
    class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public Structure() { }

        public struct BHLPTemplate
        {
            /// <summary>
            /// Template rows are named under the table BHLP, and this set lists a Type column that
            /// the KnownFields template group has no handle for.
            /// </summary>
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

            /// <summary>
            /// These strings equal the keys KnownFields uses for its annotation lookups, so
            /// renaming one side alone breaks those lookups.
            /// </summary>
            public const string StationId = "Station_Id";
            public const string TemplateId = "Template_Id";
            public const string Annotations = "Annotations";
        }


    }
}
