/*
 * Presenter for the data source picker: once the view is ready it passes the supported data source
 * types from the core data service to the view, and closing just closes the view.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.DomainModel
{
   public class DataSourcePickerPresenter : Presenter<IDataSourcePicker>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
            this.View.LoadDataSourceTypes(CoreServices.Data.SupportedDatasourceTypes);
        }

        public override void OnCloseView()
        {
            CloseView();
        }
    }
}
