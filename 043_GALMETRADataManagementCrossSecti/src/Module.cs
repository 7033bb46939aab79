/*
 * Module initializer: the builder passes the root work item to the constructor, and Load later
 * uses it to create a child work item and start its controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.CrossSectionViewer
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        #region IModule methods
        public override void Load()
        {
            base.Load();
            // The settings upgrade runs before the controller starts, so it never reads settings
            // that have not been upgraded.
            if (ShellApplication.UpgradeUserSettings)
            {
                Settings.Default.Upgrade();
            }
            // The new child work item is registered under the root before its ModuleController
            // runs.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
        }
        #endregion
    }
}
