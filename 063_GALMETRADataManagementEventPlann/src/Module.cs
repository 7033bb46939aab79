/*
 * Loads the event-planning module by upgrading saved settings when the shell asks, then adding a
 * controlled child work item to the root and loading its controller.
 */
using Microsoft.Practices.CompositeUI;

using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.EventPlanningModule
{
	public class Module : ModuleInit
	{
		private WorkItem _rootWorkItem;

		[Microsoft.Practices.ObjectBuilder.InjectionConstructor]
		public Module([ServiceDependency] WorkItem rootWorkItem)
		{
			_rootWorkItem = rootWorkItem;
		}

		public override void Load()
		{
			base.Load();

			// Settings are upgraded before the child work item exists.
			if (Core.ShellApplication.UpgradeUserSettings)
				Properties.Settings.Default.Upgrade();

			var wi = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
			wi.Controller.Load();
		}
	}
}
