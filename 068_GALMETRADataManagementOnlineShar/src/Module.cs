/*
 * Module entry point for the Composite UI framework. It keeps the injected root work item, and
 * Load uses it to add a child work item whose ModuleController is then run.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.OnlineSharing
{

    public class Module : ModuleInit
    {
        private readonly WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            // The base Load runs before the child work item is created and started.
            base.Load();
            var wi = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            wi.Controller.Run();
        }
    }
}
