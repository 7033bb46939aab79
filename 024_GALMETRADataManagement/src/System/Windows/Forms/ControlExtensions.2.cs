namespace System.Windows.Forms
{
    using ComponentModel;

    /// <summary>
    /// Defines control extensions
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Is design mode check
        /// </summary>
        /// <param name="ctrl">The control</param>
        /// <returns>True, when the control is in design mode; otherwise false.</returns>
        public static bool IsDesignerHosted(this Control ctrl)
        {
            // Walks up the parent chain because DesignMode on a single control is only true for
            // the control sited directly on the designer surface.
            for (; ctrl != null; ctrl = ctrl.Parent)
            {
                // Controls without a site are not designer hosted, so the check moves on to the
                // parent.
                if ((ctrl.Site != null) && ctrl.Site.DesignMode)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
