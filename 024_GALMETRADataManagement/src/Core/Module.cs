using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.Core
{
    public class Module : Microsoft.Practices.CompositeUI.ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        // This method gets called during the construction of the
        // module.  You can use it to perform any registration
        // tasks that you need.  The dependency injection framework
        // will take care of calling the right constructors.
        public override void Load()
        {
            // This creates a child work item under the root and runs its controller.
            base.Load();
            // The controller is built together with the work item, so it is ready when Run is
            // called.
            ControlledWorkItem<ModuleController> controlled = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // The module starts here, once, while it is loading.
            controlled.Controller.Load();
        }
    }
}
