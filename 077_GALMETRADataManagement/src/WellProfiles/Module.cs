using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Provides the initialization for the <see cref="Module"/> project.
    /// </summary>
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/>.
        /// </summary>
        /// <param name="rootWorkItem">The root work item for the system.</param>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            // The root work item is injected by ObjectBuilder and kept so Load can add child work
            // items to it.
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// Called to load this module.
        /// </summary>
        public override void Load()
        {
            base.Load();
            // Registers a controlled work item under the root work item and starts its controller,
            // so the module's controller lives as long as the root work item.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }
}
