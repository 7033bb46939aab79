/*
 * Adds no logic of its own: readiness goes to the base presenter's OnViewReady, and a close
 * request calls the base CloseView.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel.Interface.Views;

namespace GALMETRA.DataManagement.DomainModel
{
    class AccessConnectionViewPresenter : Presenter<IAccessConnectionView>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        public override void OnCloseView()
        {
            base.CloseView();
        }
    }
}
