using System.Windows.Forms;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// The window (tab) the shell creates around a module's control; before the shell closes it,
    /// the hosted views are asked whether they may close.
    /// </summary>
    public class CanCloseHostForm : BaseForm
    {
        /// <summary>
        /// True when every hosted view that can refuse (<see cref="ICanCloseView"/>) agrees to close.
        /// </summary>
        public bool CanClose()
        {
            foreach (Control control in Controls)
            {
                if (control is ICanCloseView view && !view.CanCloseView())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
