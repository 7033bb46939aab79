/*
 * Module entry point: the injected root WorkItem is kept so that Load can add a child work item
 * for ModuleController under it and start that controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.PlotModule {
    public class Module: ModuleInit {
        private WorkItem _rootWorkItem;
        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem) { 
            this._rootWorkItem = rootWorkItem;  
        }
        public override void Load() {
            // Stored user settings are upgraded only when the shell sets its flag, and this
            // happens before base loading.
            if (ShellApplication.UpgradeUserSettings) Properties.Settings.Default.Upgrade();
            base.Load();
            //Initialize and run main controller
            var mainController = this._rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // The controller is loaded only after AddNew has created the child work item under the
            // root.
            mainController.Controller.Load();
        }
    }
}
