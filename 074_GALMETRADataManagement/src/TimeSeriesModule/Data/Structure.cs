/*
 * Holds the table and column names for plot designs, templates and types as constants, used by
 * KnownTables, KnownFields and TimeSeriesService.
 */
namespace GALMETRA.DataManagement.TimeSeriesModule.Data
{
    class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public struct PlotDesign
        {
            public const string TableName = "plotdesign";
            public const string Id = "id";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string Design = "Design";
            /// <summary>
            /// GetPlots reads this column by the literal "FolderID" rather than through this
            /// constant, so a change here must be matched there.
            /// </summary>
            public const string FolderId = "FolderID";
        }

        public struct PlotTemplate
        {
            public const string TableName = "plottemplate";
            public const string Id = "id";
            public const string PlotTypeId = "PlotTypeId";
            public const string Name = "Name";
            public const string Project = "Project";
            public const string Template = "Template";
        }

        public struct PlotType
        {
            public const string TableName = "plottype";
            /// <summary>
            /// This key is spelled "Id" while the other two tables use "id"; FixTimeSeriesDatabase
            /// reads and writes row["Id"] with this exact spelling.
            /// </summary>
            public const string Id = "Id";
            public const string Description = "Description";
        }


    }
}
