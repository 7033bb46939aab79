/*
 * Ties the trend analysis view to the project lifecycle: the presenter enables the module when a
 * project opens, and clears and disables it when a project closes.
 */
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.TrendAnalysis.Views
{
    class TrendAnalysisControlPresenter : ProjectListener
    {
        private TrendAnalysisControl m_view;

        public TrendAnalysisControlPresenter(TrendAnalysisControl view)
        {
            m_view = view;
        }

        protected override void OnProjectClosed()
        {
            m_view.Clear();
            m_view.SetModuleEnabled(false);
        }

        protected override void OnProjectOpened()
        {
            m_view.SetModuleEnabled(true);
        }
    }
}
