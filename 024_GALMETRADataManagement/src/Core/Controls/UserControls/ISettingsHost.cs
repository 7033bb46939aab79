/*
 * Contract for a host that accepts settings controls added to it.
 */
namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public interface ISettingsHost
    {
        void AddSettingsControl(SettingsControl control);
    }
}
