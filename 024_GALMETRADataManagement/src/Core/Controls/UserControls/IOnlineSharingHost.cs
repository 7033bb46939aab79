/*
 * Host contract that accepts online sharing settings controls added to it.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public interface IOnlineSharingHost
    {
        void AddSettingsControl(OnlineSharingSettingsControl control);
    }

}
