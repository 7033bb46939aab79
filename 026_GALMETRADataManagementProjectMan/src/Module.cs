using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.Core;


namespace GALMETRA.DataManagement.ProjectManager
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        /// <summary>
        /// Create and add one instance of the ModuleController to the current work item
        /// </summary>
        /// <param name="rootWorkItem"></param>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// Runs the controller once the Module has been loaded.
        /// </summary>
        public override void Load()
        {
            base.Load();

            // Upgrade copies user settings saved by an earlier build of the application, so it
            // must run before the controller reads any settings.
            if (ShellApplication.UpgradeUserSettings == true)
            {
                GALMETRA.DataManagement.ProjectManager.Properties.Settings.Default.Upgrade();
            }

            // Each call adds a new child work item with its own ModuleController and starts it at
            // once.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Load();
        }
    }
}
