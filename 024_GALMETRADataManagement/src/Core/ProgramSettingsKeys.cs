/*
 * Holds the names of program settings sections as static string fields, read as lookup keys;
 * instances carry no state.
 */
namespace GALMETRA.DataManagement.Core
{
  public class ProgramSettingsKeys
  {
    public ProgramSettingsKeys()
    {}

    public static string GeneralSettings = "GeneralSettings";
    public static string Help = "HelpSettings";
    public static string StartPage = "StartPageSettings";
    public static string ExternalPrograms = "ExternalPrograms";
    public static string Templates = "TemplateFiles";
    public static string Modules = "Modules";
  }
}
