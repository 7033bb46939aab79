/*
 * Holds string keys that name one project property and two project settings entries.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
    internal class ProjectProperties
    {
        public static string ActivePlotSymbol = "ActivePlotSymbol";
    }

    /// <summary>
    /// Static constants
    /// </summary>
    public class ProjectSettings
    {
        public static string ParameterSettings = "ParameterSettings";

        public static string QAQCSettings = "QAQCSettings";
    }
}
