/*
 * Gives typed access to the columns of the four plot tables. Each getter looks its column up by
 * name in the matching KnownTables table on every read, so no Field is cached here. Deriving from
 * the core KnownFields keeps the core field groups reachable through this class. The column-name
 * strings must match the table definitions exactly, including case and underscores.
 */
using System;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    internal class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        /// <summary>
        /// Columns of the SYS_Plot table. CollectionId reads the column spelled Collection_Id,
        /// while PlotCollection.FolderId reads a column whose name has no underscore.
        /// </summary>
        public static class Plot
        {
            public static Field Id
            {
                get
                {
                    return KnownTables.Plot["Id"];
                }
            }

            public static Field CollectionId
            {
                get
                {
                    return KnownTables.Plot["Collection_Id"];
                }
            }

            public static Field Name
            {
                get
                {
                    return KnownTables.Plot["Name"];
                }
            }

            public static Field Data
            {
                get
                {
                    return KnownTables.Plot["Data"];
                }
            }

            public static Field Order
            {
                get
                {
                    return KnownTables.Plot["Order"];
                }
            }
        }

        public static class PlotTheme
        {
            public static Field Id
            {
                get
                {
                    return KnownTables.PlotTheme["Id"];
                }
            }

            /// <summary>
            /// PlotTheme, PlotTemplate and PlotCollection each carry a Project column; Plot has
            /// none and has Collection_Id instead.
            /// </summary>
            public static Field Project
            {
                get
                {
                    return KnownTables.PlotTheme["Project"];
                }
            }

            public static Field Name
            {
                get
                {
                    return KnownTables.PlotTheme["Name"];
                }
            }

            public static Field Data
            {
                get
                {
                    return KnownTables.PlotTheme["Data"];
                }
            }
        }

        /// <summary>
        /// Exposes only Type, Project and Data. Unlike the other groups there is no Id accessor, so
        /// callers have no Id field to select on for this table.
        /// </summary>
        public static class PlotTemplate
        {
            public static Field Type
            {
                get
                {
                    return KnownTables.PlotTemplate["Type"];
                }
            }

            public static Field Project
            {
                get
                {
                    return KnownTables.PlotTemplate["Project"];
                }
            }

            public static Field Data
            {
                get
                {
                    return KnownTables.PlotTemplate["Data"];
                }
            }
        }

        public static class PlotCollection
        {
            public static Field Id
            {
                get
                {
                    return KnownTables.PlotCollection["Id"];
                }
            }

            public static Field Name
            {
                get
                {
                    return KnownTables.PlotCollection["Name"];
                }
            }

            public static Field Project
            {
                get
                {
                    return KnownTables.PlotCollection["Project"];
                }
            }

            public static Field Data
            {
                get
                {
                    return KnownTables.PlotCollection["Data"];
                }
            }

            public static Field FolderId
            {
                get
                {
                    return KnownTables.PlotCollection["FolderId"];
                }
            }
        }
    }
}
