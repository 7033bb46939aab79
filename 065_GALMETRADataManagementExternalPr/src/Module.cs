/*
 * Module entry point that, when loaded, creates a child work item controlled by ModuleController
 * under the injected root work item and starts that controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.ExternalProgramsModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }


        public override void Load()
        {
            base.Load();

            // The child is added to the root's WorkItems, so its controller runs once per module
            // load.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }
}
