/*
 * Walks from a control up its Parent chain and returns true at the first one sited in design mode,
 * false past the top.
 */
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public static class ControlExtensions
    {
        public static bool IsDesignerHosted(this Control ctrl)
        {
            while (ctrl != null)
            {
                if (ctrl.Site != null && ctrl.Site.DesignMode)
                    return true;

                ctrl = ctrl.Parent;
            }

            return false;
        }
    }
}
