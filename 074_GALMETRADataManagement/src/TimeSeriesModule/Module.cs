/*
 * Initializes the time series feature inside the composite UI: the root work item arrives through
 * constructor injection, and on load a new controlled child work item is added to it and its
 * ModuleController is run.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.TimeSeriesModule
{
    public class Module : ModuleInit
    {
        private readonly WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            var ControlledWI = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            ControlledWI.Controller.Run();
        }
    }
}
