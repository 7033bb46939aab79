/*
 * Contract for a project explorer view: clear, enable and refresh its display, expose its project
 * tree, and host labelled controls that carry a show/hide image.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using System.Drawing;

namespace GALMETRA.DataManagement.Core.Controls
{
    public interface IProjectExplorer
    {
        void ClearView();
        void EnableView();
        void RefreshList();
        IProjectTree ProjectTree { get; }
        void AddControl(string label, Control control, Image showHideImage);
    }
}
