/*
 * Extends the chemistry project settings with two extra setting key strings, one for regional
 * chemistry settings and one for function settings.
 */
namespace GALMETRA.DataManagement.SampleModule.Constants
{
    internal class ProjectSettings : Chemistry.Constants.ProjectSettings
    {
        public ProjectSettings() : base()
        {

        }

        public static string RegionalChemistrySettings = "RegionalChemistrySettings";
        public static string FunctionSettings = "FunctionSettings";
    }
}
