/*
 * Loads the module: when the shell asks for it, it first upgrades the stored user settings, then
 * adds a new controlled child work item under the injected root work item and loads that item's
 * controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.StationManager
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructorAttribute]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            if (ShellApplication.UpgradeUserSettings)
            {
                Properties.Settings.Default.Upgrade();
            }

            // The settings upgrade runs before this step, so the controller starts with the
            // settings already upgraded.
            _rootWorkItem.WorkItems
                .AddNew<GALMETRA.DataManagement.Interface.ControlledWorkItem<ModuleController>>()
                .Controller.Load();
        }
    }
}
