/*
 * Supplies project settings controls to the host it is given.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectSettingsListener
    {
        void GetProjectSettings(ISettingsHost settingsHost);
    }
}
