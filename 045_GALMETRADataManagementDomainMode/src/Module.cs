/*
 * Module entry point for CompositeUI: it receives the root WorkItem by injection, and on Load adds
 * a child ControlledWorkItem for ModuleController and calls that controller's Load.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.DomainModel
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            this._rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>()
                                        .Controller.Load();
        }
    }
}
