/*
 * Abstract base for user controls that turn their settings into a string and back, expose a title,
 * and run a publish step that reports a PublishResult.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.OnlineSharing;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public abstract class OnlineSharingSettingsControl : UserControl
    {
        public abstract string SerializeSettings();

        public abstract void DeserializeSettings(string source);

        public abstract PublishResult Publish(IPublishProcess process);

        public abstract string Title { get; }
    }
}
