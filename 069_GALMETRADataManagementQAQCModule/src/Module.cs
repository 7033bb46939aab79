/*
 * Loads the quality-control module into the host. The constructor stores the injected root
 * WorkItem, and Load adds a child WorkItem under it whose ModuleController is then run.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.QAQCModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // Create a child WorkItem to execute the module.
            ControlledWorkItem<ModuleController> workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Start the module's execution.
            workItem.Controller.Run();
        }
    }
}
