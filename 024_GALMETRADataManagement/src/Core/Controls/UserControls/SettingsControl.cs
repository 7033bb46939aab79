/*
 * Abstract base for settings controls; subclasses must supply Key and SaveChanges, while
 * ResetToDefault does nothing and ProjectReloadRequired starts false unless overridden.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public abstract class SettingsControl : UserControl
    {
        public virtual bool ProjectReloadRequired { get; set; }

        public virtual void ResetToDefault() { }

        public abstract bool SaveChanges();

        public abstract string Key { get; }
    }
}
