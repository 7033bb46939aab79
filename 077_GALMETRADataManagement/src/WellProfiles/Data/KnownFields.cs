/*
 * Exposes Field handles for the well-profile template and annotation tables, each looked up by
 * column name from the matching KnownTables entry, and adds them to the core KnownFields set.
 */
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.WellProfiles.Data
{
    class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
                public KnownFields() { }

                public static class WellProfileTemplate
                {
                            /// <summary>
                            /// Each getter runs the indexer lookup again on every access and keeps
                            /// no Field, so the key strings must match the column names that the
                            /// table entry holds.
                            /// </summary>
                            public static Field Id { get { return KnownTables.WellProfileTemplate["id"]; } }
                            public static Field FolderId { get { return KnownTables.WellProfileTemplate["FolderID"]; } }
                            public static Field Project { get { return KnownTables.WellProfileTemplate["Project"]; } }
                            public static Field Design { get { return KnownTables.WellProfileTemplate["Design"]; } }
                            public static Field Name { get { return KnownTables.WellProfileTemplate["Name"]; } }
                            public static Field Description { get { return KnownTables.WellProfileTemplate["Description"]; } }

                }

                public static class WellProfileAnnotation
                {
                            /// <summary>
                            /// These underscore names differ in style from the template keys and
                            /// must stay equal to the annotation column names in Structure.
                            /// </summary>
                            public static Field StationId { get { return KnownTables.WellProfileAnnotation["Station_Id"]; } }
                            public static Field TemplateId { get { return KnownTables.WellProfileAnnotation["Template_Id"]; } }
                            public static Field Annotations { get { return KnownTables.WellProfileAnnotation["Annotations"]; } }

                }


    }
}
