/*
 * Presenter for the database upgrade view; it adds nothing to the base behaviour when the view is
 * ready and closes the view when asked.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.DomainModel
{
    internal class DatabaseUpgradeViewPresenter : Presenter<IDatabaseUpgradeView>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }
    }
}
