/*
 * Declares table and column name constants for the plot, plot collection, plot template and plot
 * theme tables, each table as a nested struct of string constants under the base data structure
 * type.
 */
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    class Structure : Core.Data.Structure
    {
        public struct Plot
        {
            public const string TableName = "SYS_Plot";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string CollectionId = "Collection_Id";

            public const string Data = "Data";

            /// <summary>
            /// The column is named Order, which is also an SQL keyword, so queries using it may
            /// need it quoted.
            /// </summary>
            public const string Order = "Order";
        }

        public struct PlotCollection
        {
            public const string TableName = "SYS_PlotCollection";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Project = "Project";

            public const string Data = "Data";

            public const string FolderId = "FolderId";
        }

        /// <summary>
        /// Declares no Id or Name column, only Type, Project and Data.
        /// </summary>
        public struct PlotTemplate
        {
            public const string TableName = "SYS_PlotTemplate";

            public const string Type = "Type";

            public const string Project = "Project";

            public const string Data = "Data";
        }

        public struct PlotTheme
        {
            public const string TableName = "SYS_PlotTheme";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Project = "Project";

            public const string Data = "Data";
        }
    }
}
