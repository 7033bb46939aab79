/*
 * Connects the project tree's trend test records to the trend analysis tab. Records come from
 * ChemicalServices. Activating or creating a record either opens the tab with a new
 * TrendAnalysisControl or reuses the open control once CanCloseView allows it. m_activeControl is
 * the only link between tree actions and that tab.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.TrendAnalysis.Views;


namespace GALMETRA.DataManagement.TrendAnalysis
{
    class TrendTestTreeManager : ProjectTreeManager<ModuleDataRecord<TrendTestSettings>>, ITreeReload
    {
        /// <summary>
        /// Set when this manager creates the tab, and used afterwards whenever SelectTab finds the
        /// tab open.
        /// </summary>
        TrendAnalysisControl m_activeControl;
        protected override ModuleId ModuleId => ModuleId.TrendTest;
        protected override string ItemName => Properties.Resources.TrendTestTreeNode;
        public TrendTestTreeManager() : base(Properties.Resources.TrendTestTreeNode, "TrendTestSettings ") { }

		protected override void ActivateItem(ModuleDataRecord<TrendTestSettings> item)
		{
			if (!CoreServices.Shell.SelectTab("TrendAnalysis"))
			{
				m_activeControl = new TrendAnalysisControl(this, item);
				CoreServices.Shell.CreateModuleForm(m_activeControl, "TrendAnalysis", Properties.Resources.TrendAnalysisModuleName, true, Core.AnonymousUsageAPI.Module.TrendAnalysis);
			}
			else
			{
				if (m_activeControl.CanCloseView())
					m_activeControl.LoadSettings(item);
			}
		}

		protected override List<ModuleDataRecord<TrendTestSettings>> GetAllItems()
		{
			return ChemicalServices.TrendTest.GetAllTrendTests();
		}

		protected override void ProjectItemDeleted(ModuleDataRecord<TrendTestSettings> item)
		{
			// Clears the view only when the deleted record is the test it currently shows.
			if (m_activeControl != null && m_activeControl.CurrentTest != null && m_activeControl.CurrentTest.Id == item.Id)
				m_activeControl.Clear();
		}

		public override void NewItem()
		{
			if (!CoreServices.Shell.SelectTab("TrendAnalysis"))
			{
				m_activeControl = new TrendAnalysisControl(this);
				CoreServices.Shell.CreateModuleForm(m_activeControl, "TrendAnalysis", Properties.Resources.TrendAnalysisModuleName, true, Core.AnonymousUsageAPI.Module.TrendAnalysis);
			}
			else
			{
				if (m_activeControl.CanCloseView())
					m_activeControl.CreateNewTest();
			}
		}
	}
}
