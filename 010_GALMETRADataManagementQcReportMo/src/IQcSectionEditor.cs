using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Per-section editor shown in the builder's editor pane.
    /// </summary>
    public interface IQcSectionEditor
    {
        /// <summary>The editor surface; fills the builder's editor pane.</summary>
        Control Control { get; }

        /// <summary>
        /// Restore persisted config into the visible controls.
        /// </summary>
        void Load(JObject config);

        /// <summary>Current config JSON.</summary>
        JObject Save();

        /// <summary>Raised on any user change.</summary>
        event System.EventHandler Changed;
    }
}
