using System.Windows.Forms;

namespace GALMETRA.Common
{
    /// <summary>
    /// Opens a topic of the product's help for the given owner control. Dialogs of this library
    /// take one to show their Help button.
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>
        /// Shows the help topic; an empty topic opens the help at its start page.
        /// </summary>
        void ShowHelpTopic(Control owner, string topicPage);
    }
}
