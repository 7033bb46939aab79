using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Base of the product's forms and dialogs.
    /// </summary>
    public class BaseForm : Form
    {
    }
}
