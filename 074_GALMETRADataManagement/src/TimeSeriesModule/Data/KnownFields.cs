/*
 * Exposes the plot columns as Field objects. Each property looks up its column by the name in
 * Structure, from the matching KnownTables table, every time it is read. This lets
 * TimeSeriesService build query conditions without raw column strings.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TimeSeriesModule.Data
{
    class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        public static class PlotDesign
        {
            public static Field Id => KnownTables.PlotDesign[Structure.PlotDesign.Id];
            public static Field Name => KnownTables.PlotDesign[Structure.PlotDesign.Name];
            /// <summary>
            /// Resolves to the Project column, which the design queries filter on to limit results
            /// to the current project.
            /// </summary>
            public static Field ProjectId => KnownTables.PlotDesign[Structure.PlotDesign.Project];
        }
        public static class PlotTemplate
        {
            public static Field Id => KnownTables.PlotTemplate[Structure.PlotTemplate.Id];
            public static Field Name => KnownTables.PlotTemplate[Structure.PlotTemplate.Name];
            public static Field ProjectId => KnownTables.PlotTemplate[Structure.PlotTemplate.Project];
        }
        public static class PlotType
        {
            public static Field Id => KnownTables.PlotType[Structure.PlotType.Id];
            /// <summary>
            /// Used with PlotType.Id as the two columns written when FixTimeSeriesDatabase inserts
            /// the default plot type.
            /// </summary>
            public static Field Description => KnownTables.PlotType[Structure.PlotType.Description];
        }
    }
}
