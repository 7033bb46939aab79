/*
 * Holds the ActivePlotSymbol name as a static string field that can be reassigned.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
    class ProjectProperties
    {
        public ProjectProperties() { }

        public static string ActivePlotSymbol = "ActivePlotSymbol";
    }
}
