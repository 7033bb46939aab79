using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Infrastructure.Interface.Interfaces
{
    /// <summary>
    /// What a product puts in its new-project wizard: the pages, and the parameters (such as
    /// "DefaultTemplate") they start from.
    /// </summary>
    public interface IProjectWizardSettings
    {
        Dictionary<string, object> Parameters { get; }

        List<Control> Controls { get; }
    }
}
