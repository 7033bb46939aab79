/*
 * Presenter for the image selection step; it adds no behaviour and only passes the ready and close
 * calls to the base presenter.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.ImportData.Views
{
    public class SelectImagesPresenter : Presenter<ISelectImages>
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
