/*
 * Adds a DotSpatial-based projection service to the composite UI application. When the module
 * loads, a child work item holding a ModuleController is added under the root work item, and the
 * controller's Run registers the service with BaseServices.Projection.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    public class Module : ModuleInit
    {
        private readonly WorkItem _rootWorkItem;

        /// <summary>
        /// ObjectBuilder supplies the root WorkItem through the service dependency attribute, and
        /// Load needs it later.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            // Add controller
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }

    /// <summary>
    /// A typical controller class. 
    /// </summary>
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// My user entry point
        /// </summary>
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        void AddServices()
        {
            // Each call to Run creates a new DotSpatialProjectionService instance and passes it to
            // BaseServices.Projection.
            BaseServices.Projection.RegisterProjectionService(new DotSpatialProjectionService());
        }

        void ExtendMenu()
        {
        }

        void ExtendToolStrip()
        {
        }

        void AddViews()
        {
        }
    }
}
