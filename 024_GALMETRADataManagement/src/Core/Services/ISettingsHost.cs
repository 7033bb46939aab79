/*
 * Host that accepts settings controls added to it.
 */
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ISettingsHost
    {
        void AddSettingsControl(SettingsControl control);
    }
}
