/*
 * Base class for the wizard's pages, holding the project ID and a validation hook that accepts by
 * default.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class MyWizardControlTabs : UserControl
    {
        public string ProjectID { get; set; }

        /// <summary>
        /// The wizard calls this before moving forward, and returning false keeps the user on the
        /// page.
        /// </summary>
        public virtual bool PerformValidation() { return true; }
    }
}
