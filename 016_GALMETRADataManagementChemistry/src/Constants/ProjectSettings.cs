/*
 * Holds two static string names, ParameterSettings and QAQCSettings, each equal to its own field
 * name.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
    public class ProjectSettings
    {
        public ProjectSettings()
        {
        }

        public static string ParameterSettings = "ParameterSettings";
        public static string QAQCSettings = "QAQCSettings";
    }
}
