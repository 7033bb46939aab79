using System.ComponentModel;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Raised before the station list moves to another page; a handler sets Cancel to stay on the
    /// current page.
    /// </summary>
    public class PageChangingEventArgs : CancelEventArgs
    {
    }
}
