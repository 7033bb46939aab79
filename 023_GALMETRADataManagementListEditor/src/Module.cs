/*
 * Composite UI module entry point that keeps the injected root work item and, on load, creates a
 * child work item owning a ModuleController, then starts that controller.
 */
#region


using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

using GALMETRA.DataManagement.Interface;

#endregion

namespace GALMETRA.DataManagement.ListEditorModule
{
    public class Module : ModuleInit
    {
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // Added under the root work item, the child can reach the root's services; the
            // controller is started only after this step.
            ControlledWorkItem<ModuleController> moduleController = this._rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            moduleController.Controller.Load();
        }

        private WorkItem _rootWorkItem;
    }
}
